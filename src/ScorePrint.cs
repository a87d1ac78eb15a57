/*
 * Shows a floating score, combo or bonus popup over the tracked object and runs it on a timeline
 * counted in physics ticks. A Set method fills the digit sprites or the label and starts the count
 * at 0; while the count is -1, FixedUpdate does nothing. For the first 35 ticks the popup follows
 * the object on screen and rises. At tick 10 it shrinks, starts fading and reveals its text; at 35
 * it collapses the text and flies to the upper left; at 100 it destroys itself.
 */
using UnityEngine;

public class ScorePrint : MonoBehaviour
{
	public UISprite [] m_ScoreSprite;

	Transform m_Transform;

	public GameObject m_Flare;
	public UILabel m_BonusLabel;

	int m_nStringLength = 0;
	int m_nTimeCount = -1;

	void Start()
	{
		m_Transform = transform;
	}

	void FixedUpdate()
	{
		if ( m_nTimeCount < 0 ) return;

		if ( m_nTimeCount < 35 )
		{
      	  // 3D의 UI 붙이기
			Vector2 pos = Camera.main.WorldToScreenPoint(Singleton<GameManager>.Instance.m_ObjectRalratro.GetPosition());

			UIRoot root = transform.root.GetComponentInChildren<UIRoot>();
			
			float x = pos.x * (root.manualHeight * 1.78f / Screen.width ) - root.manualHeight * 1.78f / 2f;
			// The rise grows with the square of the tick and caps at 60: tick 10 adds 10, tick 24
			// adds 57.6, and tick 25 onward adds 60.
			float y = pos.y * (root.manualHeight                / (float)Screen.height) - root.manualHeight                / 2f + Mathf.Clamp(m_nTimeCount * m_nTimeCount * 0.1f, 0f, 60f);

				transform.localPosition = new Vector3(x, Singleton<GameManager>.Instance.m_ObjectRalratro.GetTransform() ? y + 250 : y + 80, 0f);
		}

		switch ( m_nTimeCount )
		{
		case 0:
			m_Transform.localScale = new Vector3(2.2f, 0.5f, 2.2f);
			break;

		case 10:
			Singleton<TweenManager>.Instance.TSBegin(gameObject, 0.1f, Vector3.one * 0.8f);
			Singleton<TweenManager>.Instance.TABegin(gameObject, 1f, 0.3f);
			
				// A bonus sets the length to 0, so it shows the label instead of any digit
				// sprites.
				for ( int i = 0; i < m_nStringLength; ++ i ) m_ScoreSprite[i].gameObject.SetActive(true);
			
			if ( m_nStringLength == 0 ) m_BonusLabel.gameObject.SetActive(true);
			break;

		case 35:
			Destroy(gameObject.GetComponent<TweenAlpha>());

				gameObject.GetComponent<UIWidget>().alpha = 1f;

				// All five sprites are collapsed whatever the length, so m_ScoreSprite needs at
				// least five entries.
				for ( int i = 0; i < 5; ++ i )
			{
				Singleton<TweenManager>.Instance.TSBegin(m_ScoreSprite[i].gameObject, 0.3f, Vector3.zero);
				Singleton<TweenManager>.Instance.TPBegin(m_ScoreSprite[i].gameObject, 0.3f, Vector3.zero);
			}

			Singleton<TweenManager>.Instance.TSBegin(m_BonusLabel.gameObject, 0.3f, Vector3.zero);
			Singleton<TweenManager>.Instance.TPBegin(m_BonusLabel.gameObject, 0.3f, Vector3.zero);

			Singleton<TweenManager>.Instance.TSBegin(m_Flare, 0.5f, Vector3.one * 1.5f, UITweener.Method.BounceIn);

			Singleton<TweenManager>.Instance.TPBegin(gameObject,  0.3f, 0.5f, new Vector3(-340f, 300f, 0f));

			Singleton<TweenManager>.Instance.TSBegin(gameObject,  1f, 0.5f, Vector3.zero, UITweener.Method.EaseInOut);
			break;

		case 100:
			Destroy(gameObject);
			break;
		}

		++ m_nTimeCount;
	}

	public void SetCombo(int combo)
	{
		m_nTimeCount = 0;

			// The extra slot holds the COMBO sprite, which goes after the digits.
			m_nStringLength = combo.ToString().Length + 1;		// Add string ' COMBO '

			for ( int i = 0; i < m_nStringLength; ++ i )
		{
			// Sprite i shows the i-th digit from the right: combo 42 at i = 1 gives 42 / 10 % 10 =
			// 4, so the name ends in 004.
			m_ScoreSprite[i].spriteName = "ingamescene_effect_num" + (combo / Mathf.FloorToInt(Mathf.Pow(10f, i)) % 10).ToString("000");
			m_ScoreSprite[i].color = new Color(0.25f, 1f, 1f, 1f);
			
			m_ScoreSprite[i].transform.localPosition += new Vector3((m_nStringLength - 1) * 20f + 80f, 0f, 0f);
		}

		m_ScoreSprite[m_nStringLength - 1].spriteName = "ingamescene_effect_combo001";

		m_ScoreSprite[m_nStringLength - 1].MakePixelPerfect ();
		m_ScoreSprite[m_nStringLength - 1].transform.localPosition -= new Vector3(100, 0, 0);
	}

	public void SetScore(int score)
	{
		m_nTimeCount = 0;

			m_nStringLength = score.ToString().Length;

			for ( int i = 0; i < m_nStringLength; ++ i )
		{
			m_ScoreSprite[i].spriteName = "ingamescene_effect_num" + (score / Mathf.FloorToInt(Mathf.Pow(10f, i)) % 10).ToString("000");
			
			m_ScoreSprite[i].transform.localPosition += new Vector3((m_nStringLength - 1) * 20f, 0f, 0f);
		}
	}

	public void SetBonus(string text)
	{
		m_nTimeCount = 0;
		
		m_nStringLength = 0;

		m_BonusLabel.text = text;
	}
}

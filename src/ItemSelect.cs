/*
 * Runs a three-reel item lottery in the lobby. Update calls Init once the lobby reaches state 3.
 * GetItem charges gold and rolls one reward code per reel, then Update spins the reels from a
 * shared timer and reveals their labels. NextStep writes the codes into RalratroData, and
 * StartGame spends a cube and loads the game scene. A code is group * 3 + tier and indexes
 * m_ItemList, with 30 meaning no item; reels 0 and 1 stay locked until the saved OpenMode reaches
 * 15 and 5.
 */
using UnityEngine;
using System.Collections;

// 게임 시작 화면을 조작하는 클래스
public class ItemSelect : MonoBehaviour {
	/// <summary>
	/// Thirty-one labels: ten groups of three tiers indexed by reward code, then entry 30, which
	/// NextStep never grants.
	/// </summary>
	private static string[] m_ItemList = {"스킬카드(적) +1장",  "스킬카드(적) +2장", "스킬카드(적) +3장", 
										  "스킬카드(청) +1장", "스킬카드(청) +2장", "스킬카드(청) +3장",
										  "충돌방어 +1회", "충돌방어 +2회", "충돌방어 +3회",
										  "내구도 +30", "내구도 +60", "내구도 +90",
										  "제한 시간 +10초", "제한 시간 +20초", "제한 시간 +30초",
										  "부스터 게이지 +25%", "부스터 게이지 +50%", "부스터 게이지 +75%",
										  "점수 +5%", "점수 +10%", "점수 +15%",
										  "획득 골드 X2", "획득 골드 X4", "획득 골드 X6",
										  "부스터 증가량 +10%", "부스터 증가량 +20%", "부스터 증가량 +30%",
										  "좌우 이동속도 +10%", "좌우 이동속도 +20%", "좌우 이동속도 +30%",
										  "다음 기회에~"};
	private int[] m_Reward = new int[3];
	public bool m_bEnabled;
	public LobbyControl m_LobbyControl;
	
	public GameObject[] m_LockLabel;
	public Transform[] m_ItemObject;
	public GameObject[] m_ItemLabel;
	public GameObject[] m_ItemEffect;
	public GameObject m_BackGroundEffect;
	
	private bool m_bReelStart;
	private float m_fReelTimer;
	/// <summary>
	/// Draws made so far, clamped to 5; at zero a draw costs 2,000 gold, and each draw raises the
	/// tier-upgrade odds.
	/// </summary>
	private int m_Repeat;
	public GameObject[] m_Button;
	
	public UILabel m_ButtonLabel;
	public PopupControl m_PopupGold;
	
	// 초기화
	void Init()
	{
		m_bEnabled = true;
		
		m_ButtonLabel.text = "2,000골드로 아이템 뽑기";
		for(int i = 0; i < 3; ++i)
		{
			// Icons and item counts are reset, so a lobby visit starts with nothing granted.
			Singleton<RalratroData>.Instance.m_nInstantIcon[i] = 30;
			m_Reward[i] = 30;
		}
		for(int i = 0; i < 10; ++i) 
			Singleton<RalratroData>.Instance.m_nInstantItem[i] = 0;
		
		if(PlayerPrefs.GetInt("OpenMode") >= 15)
		{
			m_LockLabel[0].SetActive(false);
			m_ItemObject[0].gameObject.SetActive(true);
			m_ItemObject[1].gameObject.SetActive(true);
			m_ItemObject[2].gameObject.SetActive(true);
		}
		
		if(PlayerPrefs.GetInt("OpenMode") >= 5)
		{
			m_LockLabel[1].SetActive(false);
			m_ItemObject[3].gameObject.SetActive(true);
			m_ItemObject[4].gameObject.SetActive(true);
			m_ItemObject[5].gameObject.SetActive(true);
		}
	}
	
	// 업데이트
	void Update () 
	{
		if(!m_bEnabled)
		{
			if(m_LobbyControl.m_nLobbyState == 3) Init();
			else return;
		}
		
		if(m_bReelStart)
		{	
			m_fReelTimer += Time.deltaTime * 25f;
			
			for(int i = 0; i < 9; ++i)
			{
				// Column i / 3 starts after a stagger of 4 timer units per column: reel 0 at 0,
				// reel 1 at 4, reel 2 at 8.
				if(m_fReelTimer > i / 3 * 4f) 
				{
					// Each object falls by the timer value, so the spin speeds up. Once the
					// column's stop mark 45 + column * 6 has passed and its third object is at or
					// below 0, every object instead moves by a quarter of that third object's
					// offset, easing it to y = 0.
					if(m_fReelTimer < 45f + i / 3 * 6 || m_ItemObject[i / 3 * 3 + 2].localPosition.y > 0f) 
						m_ItemObject[i].localPosition -= new Vector3(0f, m_fReelTimer , 0f);
					else 
						m_ItemObject[i].localPosition -= Vector3.Lerp(m_ItemObject[i / 3 * 3 + 2].localPosition, Vector3.zero, 0.75f);
					// At a low frame rate the last reel may make no wrap after its 35 mark, so from
					// the stop mark it shows the drawn reward all the same.
					if(i == i / 3 * 3 + 2 && m_fReelTimer >= 45f + i / 3 * 6)
						m_ItemObject[i].GetComponent<UISprite>().spriteName = "lobyscene_lucky_" + m_Reward[i / 3].ToString("000");
				}
				
				// Three objects span 630 units. One that falls below -210 wraps to the top with a
				// random face, but after 35 + column * 6 the column's third object gets the drawn
				// reward instead.
				if(m_ItemObject[i].localPosition.y < -210f)
				{
					m_ItemObject[i].localPosition += new Vector3(0f, 630f, 0f);
					m_ItemObject[i].GetComponent<UISprite>().spriteName = "lobyscene_lucky_0" + Random.Range(0, 31).ToString("00");
					if(i == i / 3 * 3 + 2 && m_fReelTimer > 35f + i / 3 * 6)
						m_ItemObject[i].GetComponent<UISprite>().spriteName = "lobyscene_lucky_" + m_Reward[i / 3].ToString("000");
				}
			}
			
			for(int i = 0; i < 3; ++i)
			{
				if(i == 0 && PlayerPrefs.GetInt("OpenMode") < 15) continue;
				if(i == 1 && PlayerPrefs.GetInt("OpenMode") < 5) continue;
				if(m_fReelTimer > 48f + i * 6)
				{
					// A missing TweenScale marks a label not yet revealed in this draw; GetItem
					// destroys that component before the next draw.
					if(m_ItemLabel[i].GetComponent<TweenScale>() == null)
					{
						m_ItemLabel[i].SetActive(true);
						// Substring(17) drops the 16-character prefix and the leading zero, so
						// "lobyscene_lucky_029" reads entry 29.
						m_ItemLabel[i].GetComponent<UILabel>().text = m_ItemList[int.Parse(m_ItemObject[i * 3 + 2].GetComponent<UISprite>().spriteName.Substring(17))];
						Singleton<TweenManager>.Instance.TSBegin(m_ItemLabel[i], 0.2f, Vector3.one);
					}
					if(m_ItemEffect[i].GetComponent<TweenAlpha>() == null)
					{
						m_ItemEffect[i].SetActive(true);
						Singleton<SoundManager>.Instance.PlaySound(8);
						Singleton<TweenManager>.Instance.TABegin(m_ItemEffect[i], 0.2f, 1f, UITweener.Method.BounceIn);
					}
				}
			}
			if(m_fReelTimer > 65f)
			{
				if(m_BackGroundEffect.GetComponent<TweenAlpha>() == null)
				{
					Singleton<SoundManager>.Instance.PlaySound(9);
					m_BackGroundEffect.SetActive(true);
					Singleton<TweenManager>.Instance.TABegin(m_BackGroundEffect, 0.05f, 0f, UITweener.Method.BounceIn);
					m_BackGroundEffect.GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
				}
				m_BackGroundEffect.transform.Rotate(0f, 0f, 2f);
			}
			
			// At 90, which takes 3.6 s at 25 units per second, the spin ends, the buttons come
			// back and a redraw costs 1,000.
			if(m_fReelTimer > 90f)
			{
				m_Button[0].collider.enabled = true;
				m_Button[1].collider.enabled = true;
				m_bReelStart = false;
				m_fReelTimer = 0f;
				m_ButtonLabel.text = "1,000골드로 다시 뽑기";
				if(m_BackGroundEffect.GetComponent<TweenAlpha>() != null)
				{
					Destroy(m_BackGroundEffect.GetComponent<TweenAlpha>());
					m_BackGroundEffect.GetComponent<UITexture>().alpha = 0.25f;
					m_BackGroundEffect.SetActive(false);
				}
			}
		}
	}
	
	// 빽뽑 시작
	void GetItem()
	{
		int price = (m_Repeat == 0)? 2000 : 1000;
		if(PlayerPrefs.GetInt("Gold") < price)
		{
			m_PopupGold.PopupOn();
			return;
		}
		PlayerPrefs.SetInt("Gold", Mathf.Clamp(PlayerPrefs.GetInt("Gold") - price, 0, int.MaxValue));
		
		m_Button[0].collider.enabled = false;
		m_Button[1].collider.enabled = false;
		if(!m_bReelStart)
		{
			m_bReelStart = true;
			// Each reel has a 1-in-5 chance of code 30. Otherwise it gets a base code from 0 to 27
			// in steps of 3, redrawn until it differs from earlier reels, so no two reels share a
			// group.
			if(Random.Range(0, 5) == 0) m_Reward[0] = 30;
			else m_Reward[0] = Random.Range(0, 10) * 3;
			if(Random.Range(0, 5) == 0) m_Reward[1] = 30;
			else 
			while(true)
			{
				m_Reward[1] = Random.Range(0, 10) * 3;
				if(m_Reward[0] != m_Reward[1]) break;
			}
			if(Random.Range(0, 5) == 0) m_Reward[2] = 30;
			else 
			while(true)
			{
				m_Reward[2] = Random.Range(0, 10) * 3;
				if(m_Reward[0] != m_Reward[2] && m_Reward[1] != m_Reward[2]) break;
			}
			// The upgrade roll uses m_Repeat before its increment. On the first draw, +2 comes on
			// 4 of 100 rolls and +1 on 12; at m_Repeat 5 the figures are 14 and 42. Example: base
			// 9 plus 2 gives code 11.
			for(int i = 0; i < 3; ++i)
			{
				if(m_Reward[i] == 30) continue;
				int nRandom = Random.Range(0, 100);
				if(nRandom < 4 + m_Repeat * 2) m_Reward[i] += 2;
				else if(nRandom < 16 + m_Repeat * 8) m_Reward[i] += 1;
			}
			
			m_Repeat++;
			m_Repeat = Mathf.Clamp(m_Repeat, 0, 5);
			
			Singleton<SoundManager>.Instance.PlaySound(7);
			// Effects and labels still holding tweens from the previous draw are reset and hidden.
			foreach(GameObject go in m_ItemEffect)
			{
				if(go.GetComponent<TweenAlpha>() != null)
				{
					Destroy(go.GetComponent<TweenAlpha>());
					go.GetComponent<UISprite>().alpha = 0f;
					go.SetActive(false);
				}
			}
			foreach(GameObject go in m_ItemLabel)
			{
				if(go.GetComponent<TweenScale>() != null)
				{
					Destroy(go.GetComponent<TweenScale>());
					go.transform.localScale = new Vector3(1f, 0f, 1f);
					go.SetActive(false);
				}
			}
		}
	}
	
	// 다음 진행
	void NextStep()
	{
		m_Button[0].collider.enabled = false;
		m_Button[1].collider.enabled = false;
		
		// Code 11 sets m_nInstantItem[3] to 3. Reel 0 fills icon slot 2 and reel 2 fills slot 0,
		// and locked reels grant nothing.
		if(m_Reward[0] != 30 && PlayerPrefs.GetInt("OpenMode") >= 15) 
		{
			Singleton<RalratroData>.Instance.m_nInstantItem[m_Reward[0] / 3] = (m_Reward[0] % 3) + 1;
			Singleton<RalratroData>.Instance.m_nInstantIcon[2] = m_Reward[0];
		}
		if(m_Reward[1] != 30 && PlayerPrefs.GetInt("OpenMode") >= 5) 
		{
			Singleton<RalratroData>.Instance.m_nInstantItem[m_Reward[1] / 3] = (m_Reward[1] % 3) + 1;
			Singleton<RalratroData>.Instance.m_nInstantIcon[1] = m_Reward[1];
		}
		if(m_Reward[2] != 30) 
		{
			Singleton<RalratroData>.Instance.m_nInstantItem[m_Reward[2] / 3] = (m_Reward[2] % 3) + 1;
			Singleton<RalratroData>.Instance.m_nInstantIcon[0] = m_Reward[2];
		}
		Singleton<SoundManager>.Instance.PlaySound(2);
		StartCoroutine(StartGame());
	}
	
	// 게임 시작
	IEnumerator StartGame()
	{
		yield return new WaitForSeconds(1.3f);
		PlayerPrefs.SetInt("GameMap", Random.Range(0, 4));
		// If cubes stood at 5 before this spend, the current time is saved as TimeToFullOfCube;
		// the count then drops by one, never below 0.
		if(PlayerPrefs.GetInt("Cube") == 5)
		{
			PlayerPrefs.SetString("TimeToFullOfCube", System.DateTime.Now.ToString());
		}
		PlayerPrefs.SetInt("Cube", Mathf.Clamp(PlayerPrefs.GetInt("Cube") - 1, 0, int.MaxValue));
		Singleton<SceneManager>.Instance.LoadGameScene();
	}
}

/*
 * Handles choosing one of three Ralratro. Update runs Init when the lobby reaches SELECT_STAGE,
 * and SelectRalratro pulses the chosen frame and slides up its prompt. ChangeRalratro toggles the
 * car and robot models, and NextStep stores the choice and opens a popup. When the popup reports
 * OK, Update adds 10000 Gold and moves the lobby to READY_STAGE.
 */
using UnityEngine;

public class CampSelect : MonoBehaviour
{
	public LobbyControl m_LobbyControl;

	public bool m_bEnabled;
	public PopupControl m_PopupControl;
	public GameObject[] m_SelectCamera;
	public GameObject[] m_SelectCar;
	public GameObject[] m_SelectRobot;
	public UISprite[] m_UIFrame;
	public UILabel m_SelectInfo;
	public GameObject m_fxTransform;

	private int m_nSelectRalratro;

	void Init()
	{
		m_bEnabled = true;
		for (int i = 0; i < 3; i++)
		{
			m_SelectCamera[i].SetActive(true);
			m_SelectCar[i].SetActive(false);
			m_SelectRobot[i].SetActive(true);
			m_UIFrame[i].alpha = 0f;
		}

		m_SelectInfo.transform.parent.localPosition = new Vector3(0f, -400f, 0f);
	}

	void Update()
	{
		if (m_bEnabled == false)
		{
			if (m_LobbyControl.m_nLobbyState == LobbyControl.STATE.SELECT_STAGE) Init();
			else return;
		}

		// m_bEnabled is cleared so the gold is added once; Update then returns until SELECT_STAGE
		// comes back.
		if (m_PopupControl.m_eResult == PopupControl.ePOPUP_RESULT.OK)
		{
			m_bEnabled = false;

			PlayerPrefs.SetInt("Gold", Mathf.Clamp(PlayerPrefs.GetInt("Gold") + 10000, 0, int.MaxValue));

			m_LobbyControl.SetState(LobbyControl.STATE.READY_STAGE);
		}
	}

	void SelectRalratro(GameObject go)
	{
		// Button objects must be named "0", "1" or "2", since the value indexes the arrays and
		// infoText.
		m_nSelectRalratro = int.Parse(go.name);

		// 타이틀
		string[] infoText = new string[]
		{
			"레드홀 : 타이탄으로 게임을 시작하시겠습니까?",
			"블루랜드 : 에반으로 게임을 시작하시겠습니까?",
			"블랙미러 : 타나토스로 게임을 시작하시겠습니까?"
		};
		// With no TweenAlpha this frame is not the pulsing one, so its prompt slides from -400 to
		// -290. Tapping the pulsing frame again slides the prompt back down, though the frame is
		// pulsed again below.
		if (m_UIFrame[m_nSelectRalratro].GetComponent<TweenAlpha>() == null)
		{
			// 명칭
			m_SelectInfo.text = infoText[m_nSelectRalratro];

			// 트윈 이동
			m_SelectInfo.transform.parent.localPosition = new Vector3(0f, -400f, 0f);
			Singleton<TweenManager>.Instance.TPBegin(m_SelectInfo.transform.parent.gameObject, 0.2f, new Vector3(0f, -290f, 0f));
		}
		else Singleton<TweenManager>.Instance.TPBegin(m_SelectInfo.transform.parent.gameObject, 0.1f, new Vector3(0f, -400f, 0f));

		//리셋
		for (int i = 0; i < 3; i++)
		{
			// Clears every frame so that only one pulses at a time.
			if (m_UIFrame[i].GetComponent<TweenAlpha>() != null) Destroy(m_UIFrame[i].GetComponent<TweenAlpha>());
			m_UIFrame[i].alpha = 0f;
		}
		// 프레임활성
		Singleton<TweenManager>.Instance.TABegin(m_UIFrame[m_nSelectRalratro].gameObject, 0.2f, 1f, UITweener.Method.EaseInOut);
		m_UIFrame[m_nSelectRalratro].GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;

		// 사운드
		Singleton<SoundManager>.Instance.PlaySound(5);
	}

	void ChangeRalratro(GameObject go)
	{
		int index = int.Parse(go.name);
		m_SelectCar[index].SetActive(!m_SelectCar[index].activeSelf);
		m_SelectRobot[index].SetActive(!m_SelectRobot[index].activeSelf);

		GameObject effect = Instantiate(m_fxTransform) as GameObject;
		effect.transform.parent = m_SelectCar[index].transform.parent;
		// Layer 29 + index, e.g. 31 for index 2. Only the effect and its direct children are set.
		effect.layer = 29 + index;
		for (int i = 0; i < effect.transform.childCount; i++)
		{
			effect.transform.GetChild(i).gameObject.layer = 29 + index;
		}
		effect.transform.localPosition = Vector3.zero;
		effect.transform.localScale = Vector3.one * 0.7f;
		effect.AddComponent<AutoDestroyer>().DELAY = 2f;

		Singleton<SoundManager>.Instance.PlaySound(3);
	}

	void NextStep()
	{
		for (int i = 0; i < 3; i++)
		{
			m_SelectCamera[i].SetActive(false);
		}

		// Remaps the button order to the stored order: button 0 becomes 2, 1 becomes 0 and 2
		// becomes 1.
		switch (m_nSelectRalratro)
		{
			case 0: m_nSelectRalratro = 2; break;
			case 1: m_nSelectRalratro = 0; break;
			case 2: m_nSelectRalratro = 1; break;
		}
		int nRalratroInventory = PlayerPrefs.GetInt("RalratroInventory");
		// The stored id is index*3: button 0 sets bit 6 of RalratroInventory and sets Ralratro to
		// 6.
		nRalratroInventory |= 1 << (m_nSelectRalratro * 3);
		PlayerPrefs.SetInt("RalratroInventory", nRalratroInventory);
		PlayerPrefs.SetInt("Ralratro", (m_nSelectRalratro * 3));

		// 사운드
		Singleton<SoundManager>.Instance.PlaySound(5);
		// The gold and the state change wait for this popup's OK, which Update checks.
		m_PopupControl.PopupOn();
	}
}

/*
 * Runs the bonus popup through an EventState stored in PlayerPrefs: 0 while choosing, then 1 or 2
 * while the granted cards are revealed. Start forces state 0 and Init builds the choice screen,
 * while the page buttons and SeleteItem drive ChangeList and ChangeUI, which keep
 * m_nSelectRalratro current. GetRalratro writes the cards into the CardInventory, CardBook and
 * RalratroInventory keys and picks state 1 or 2. Update then advances m_GetCardState on
 * m_SceneTimer to slide and open the cards. Finish destroys them, returns the state to 0 and
 * closes the popup.
 */
using UnityEngine;

/// <summary>
/// Bonus event popup. The player picks a ralratro and receives two random cards plus one card of that
/// ralratro. The player also gets its S-grade, or an extra S-grade card if the S-grade is already
/// owned.
/// </summary>
public class EventControl : MonoBehaviour {
	
	public LobbyControl m_LobbyControl;
	public RalratroSelect m_RalratroSelect;
	public int	m_nSelectRalratro;
	/// <summary>
	/// Page 0 shows entries 0 to 8, page 1 shows 9 to 17 and page 2 shows 18 and 19.
	/// </summary>
	public int	m_nSelectPage;
	public UILabel[] m_RightInfo;
	public UISprite[]	m_StatusGage;
	private static string[]	s_name = new string[20] {"에반", "타나토스", "타이탄", "피닉스",
		"테로", "윙톡", "베노사", "킹죠스", "캉시", "나백작", "슈마", "알타", "미리내", "무간", "크로키", "타돌",
		"피코", "쿠루기", "크라켄", "카이온"};
	private static string[]	s_type = new string[20] {"블루랜드", "블랙미러", "레드홀", "레드홀", "블루랜드",
		"레드홀", "블랙미러", "블루랜드", "블랙미러", "블랙미러", "레드홀", "레드홀", "블루랜드",
		"블랙미러", "블루랜드", "블루랜드", "레드홀", "블랙미러", "블루랜드", "블루랜드"};
		
	/// <summary>
	/// Two skills per ralratro: index * 2 is red and index * 2 + 1 is blue.
	/// </summary>
	private static string[] skillname = new string[40] {
		"블리자드 소드", "미스릴 아머",
		"네크로맨서", "볼트 스파이크",
		"자이언트 슬랩", "모래 회오리",
		"플레임 댄스", "파이어 데거",
		"프리징 팡", "윙 블레이드",
		"섬광 폭발", "번개의 화살",
		"베놈 스프레이", "어둠의 창",
		"샤크 로드", "아이스 샷",
		"폭발 부적", "트윈스 아바타",
		"서먼 배트", "블러드 카니발",
		"마하 스피드", "블레이징 로드",
		"크리티컬 범프", "데저트 템페스트",
		"광속 이동", "광포한 해일",
		"지옥불의 부름", "도깨비 방망이",
		"스파클링 썬더", "크로키 커터",
		"슈퍼 터보", "해일의 습격",
		"페더 슛", "하이 피치",
		"타이 바인", "페이탈 크로커",
		"스트림 슈터", "스티키 샷",
		"로어 가드", "테일 썬더"
	};
		
	public EventItem[]	m_EventItem;
	
	// State 0 : 게임 전 상태
	// State 1 : 성공
	// State 2 : 추가 카드 획득
	
	public GameObject m_MiddleL;
	public GameObject m_MiddleR;
	public GameObject m_EffectReward;
	public UILabel[] m_InfoLabel;
	
	/// <summary>
	/// Update adds to this only while EventState is nonzero, and each step zeroes it, so every
	/// threshold is measured from the previous step.
	/// </summary>
	private float m_SceneTimer;
	
	public GameObject m_CardPrefab;
	public CardItem[] m_CardItem;
	/// <summary>
	/// Reveal step within the current state; it stops at 5 in state 1 and at 6 in state 2, where no
	/// case matches and Update idles until Finish.
	/// </summary>
	private int m_GetCardState;
	public GameObject m_SelectBTN;
	public GameObject m_FinishBTN;
	public GameObject m_Car;
	// Use this for initialization
	void Start () {
		PlayerPrefs.SetInt("EventState", 0);
		Init();
	}
	
	// Update is called once per frame
	void Update () {
		
		if(PlayerPrefs.GetInt("EventState") != 0)
			m_SceneTimer += Time.deltaTime;
		
		switch(PlayerPrefs.GetInt("EventState")) {
		case 1:
						
			// In state 1, after 1.0 s the three cards spread to x -320, 0 and 320 while m_Car
			// crosses. The first opens after 0.8 s, the next two 0.2 s apart, and the finish
			// button follows 1.5 s later, at least 3.7 s in all.
			switch(m_GetCardState) {
			case 0:
				if(m_SceneTimer > 1.0f) {
					TweenPosition.Begin(m_CardItem[0].gameObject, 0.3f, new Vector3(-320, 0, 0));
					TweenPosition.Begin(m_CardItem[1].gameObject, 0.3f, Vector3.zero);
					TweenPosition.Begin(m_CardItem[2].gameObject, 0.3f, new Vector3(320, 0, 0));
					m_GetCardState++;
					m_SceneTimer = 0;
					Singleton<TweenManager>.Instance.TPBegin(m_Car, 0.8f, 1.0f, new Vector3(750, 0, 0));
					// State 1 hides the select camera only here, while state 2 already hid it in
					// GetRalratro.
					m_RalratroSelect.m_SelectCamera.SetActive(false);
					Singleton<SoundManager>.Instance.PlaySound(12, 0.8f);
				}
			break;
				
			case 1:
				if(m_SceneTimer > 0.8f) {
					m_CardItem[0].OpenCard();
					m_GetCardState++;
					m_SceneTimer = 0;
					Singleton<SoundManager>.Instance.PlaySound(14, 0.4f);
				}
			break;
			
			case 2:
				if(m_SceneTimer > 0.2f) {
					m_CardItem[1].OpenCard();
					m_GetCardState++;
					m_SceneTimer = 0;
					Singleton<SoundManager>.Instance.PlaySound(14, 0.4f);
				}
			break;
			
			case 3:
				if(m_SceneTimer > 0.2f) {
					m_CardItem[2].OpenCard();
					m_GetCardState++;
					m_SceneTimer = 0;
					Singleton<SoundManager>.Instance.PlaySound(14, 0.4f);
				}
			break;
			
			case 4:
				if(m_SceneTimer > 1.5f) {
					Singleton<SoundManager>.Instance.PlaySound(11);
					m_FinishBTN.SetActive(true);
					m_GetCardState++;
					m_SceneTimer = 0;
				}
			break;
			
			}
			break;
		case 2:
			
			// State 2 runs the same steps with a fourth card, spreads the cards to x -450, -150,
			// 150 and 450, and adds one more 0.2 s opening step.
			switch(m_GetCardState) {
			case 0:
				if(m_SceneTimer > 1.0f) {
					TweenPosition.Begin(m_CardItem[0].gameObject, 0.3f, new Vector3(-450, 0, 0));
					TweenPosition.Begin(m_CardItem[1].gameObject, 0.3f, new Vector3(-150, 0, 0));
					TweenPosition.Begin(m_CardItem[2].gameObject, 0.3f, new Vector3(150, 0, 0));
					TweenPosition.Begin(m_CardItem[3].gameObject, 0.3f, new Vector3(450, 0, 0));
					
					m_GetCardState++;
					m_SceneTimer = 0;
					
					Singleton<TweenManager>.Instance.TPBegin(m_Car, 0.8f, 1.0f, new Vector3(750, 0, 0));
					Singleton<SoundManager>.Instance.PlaySound(12, 0.8f);
				}
			break;
				
			case 1:
				if(m_SceneTimer > 0.8f) {
					m_CardItem[0].OpenCard();
					m_GetCardState++;
					m_SceneTimer = 0;
					Singleton<SoundManager>.Instance.PlaySound(14, 0.4f);
				}
			break;
			
			case 2:
				if(m_SceneTimer > 0.2f) {
					m_CardItem[1].OpenCard();
					m_GetCardState++;
					m_SceneTimer = 0;
					Singleton<SoundManager>.Instance.PlaySound(14, 0.4f);
				}
			break;
			
			case 3:
				if(m_SceneTimer > 0.2f) {
					m_CardItem[2].OpenCard();
					m_GetCardState++;
					m_SceneTimer = 0;
					Singleton<SoundManager>.Instance.PlaySound(14, 0.4f);
				}
			break;
			
			case 4:
				if(m_SceneTimer > 0.2f) {
					m_CardItem[3].OpenCard();
					m_GetCardState++;
					m_SceneTimer = 0;
					Singleton<SoundManager>.Instance.PlaySound(14, 0.4f);
				}
			break;
			
			
			case 5:
				if(m_SceneTimer > 1.5f) {
					Singleton<SoundManager>.Instance.PlaySound(11);
					m_FinishBTN.SetActive(true);
					m_GetCardState++;
					m_SceneTimer = 0;
				}
			break;
			
			}
			break;
		}
	}
	
	public void GetRalratro() {
		// A nonzero state means a grant was already made, so taps do nothing until Finish resets
		// it.
		if(PlayerPrefs.GetInt("EventState") != 0)
			return;
		
		Singleton<SoundManager>.Instance.PlaySound(5);
		
		m_Car.SetActive(true);
		m_Car.transform.localPosition = new Vector3(-750, 0, 0);
		
		// All four card objects are created on every grant, even when only three are dealt, so
		// Finish can destroy four.
		for(int i=0;i<4;i++) {
			GameObject go = Instantiate(m_CardPrefab) as GameObject;
			m_CardItem[i] = go.GetComponent<CardItem>();
			go.transform.parent = transform;
			go.transform.localPosition = new Vector3(800, 0, 0);
			go.transform.localScale = Vector3.one * 0.6f;
		}
		
		// 일반카드 2장
		for(int i=0;i<2;i++) {
			// Integer Random.Range excludes its upper bound, so ids run 0 to 191 and their
			// ralratro id/12 runs 0 to 15.
			int id = Random.Range(0, 192);
			// Each card is written at index Card in three digits (7 gives CardInventory007) before
			// Card is incremented; reversing the order would overwrite the previous card. Cards
			// are stored ungraded and unequipped.
			PlayerPrefs.SetInt("CardInventory" + PlayerPrefs.GetInt("Card").ToString("000"), id);
			// CardBook keeps one bit per card, 1 << id, under its ralratro (id / 12), as GetCard and
			// CardControl write it.
			PlayerPrefs.SetInt("CardBook" + (id / 12).ToString("000"), 1 <<id | PlayerPrefs.GetInt("CardBook" + (id / 12).ToString("000")));
			PlayerPrefs.SetInt("Card", PlayerPrefs.GetInt("Card") + 1);
			m_CardItem[i].SetCard(id / 12, id % 4, (id / 4)%3, 0, false, true);
			m_CardItem[i].SetEffect(2);
		}
		
		// 메카니멀 1장
		int select2 = Random.Range(0, 12);
		PlayerPrefs.SetInt("CardInventory" + PlayerPrefs.GetInt("Card").ToString("000"), select2 + m_nSelectRalratro * 12);
		PlayerPrefs.SetInt("CardBook" + m_nSelectRalratro.ToString("000"), 1 <<(select2 + m_nSelectRalratro * 12) | PlayerPrefs.GetInt("CardBook" + m_nSelectRalratro.ToString("000")));
		PlayerPrefs.SetInt("Card", PlayerPrefs.GetInt("Card") + 1);
		m_CardItem[2].SetCard(m_nSelectRalratro, select2 % 4, (select2 / 4) % 3, 0, false, true);
		m_CardItem[2].SetEffect(2);
		
		// 추가 S등급 획득
		
		int nInventory = PlayerPrefs.GetInt("RalratroInventory");
		
		if(m_nSelectRalratro >= 10)
			nInventory = PlayerPrefs.GetInt("RalratroInventory1");
		
		// RalratroInventory keeps 3 bits per ralratro. Bit index*3 + 2 records that the S-grade is
		// owned. Mecards 10 and up are read from RalratroInventory1.
		if(((nInventory >> (m_nSelectRalratro * 3 + 2)) & 1) == 1) {
			// Adding 8 limits the pick to codes 8 to 11, whose tier (code/4)%3 is always 2, hence
			// the literal 2 given to SetCard. For example, ralratro 2 with select3 1 gives code 33
			// and slot 1.
			int select3 = Random.Range(0, 4);
			PlayerPrefs.SetInt("CardInventory" + PlayerPrefs.GetInt("Card").ToString("000"), select3 + m_nSelectRalratro * 12 + 8);
			PlayerPrefs.SetInt("CardBook" + m_nSelectRalratro.ToString("000"), 1 <<(select3 + m_nSelectRalratro * 12 + 8) | PlayerPrefs.GetInt("CardBook" + m_nSelectRalratro.ToString("000")));
			PlayerPrefs.SetInt("Card", PlayerPrefs.GetInt("Card") + 1);
			m_CardItem[3].SetCard(m_nSelectRalratro, select3 % 4, 2, 0, false, true);
			m_CardItem[3].SetEffect(2);
			
			// Card 3 starts centred, and step 0 of state 2 then spreads it to x 450.
			TweenPosition.Begin(m_CardItem[3].gameObject, 0.3f, Vector3.zero);
			
			m_InfoLabel[0].text = "[FFE514]S등급 카드[-]를 한 장 추가로 받습니다";
			m_RalratroSelect.m_SelectCamera.SetActive(false);
			PlayerPrefs.SetInt("EventState", 2);
		} else {
			// When the S-grade bit is not yet set, the bit is set and no fourth card is dealt, so
			// state 1 reveals three cards.
			if(m_nSelectRalratro < 10)
				PlayerPrefs.SetInt("RalratroInventory", (1 << (m_nSelectRalratro * 3 + 2)) | PlayerPrefs.GetInt("RalratroInventory"));
			else
				PlayerPrefs.SetInt("RalratroInventory1", (1 << (m_nSelectRalratro * 3 + 2)) | PlayerPrefs.GetInt("RalratroInventory1"));
			m_InfoLabel[0].text = "[FFE514]S등급 " + s_name[m_nSelectRalratro] + "("+s_type[m_nSelectRalratro]+")[-] 획득 성공!";
			PlayerPrefs.SetInt("EventState", 1);
		}
		
		m_InfoLabel[1].gameObject.SetActive(false);
		m_SelectBTN.SetActive(false);
		
		// The side panels slide to x ±1000 and the reward fades to alpha 0.3, the same layout Init
		// restores for states 1 and 2.
		TweenPosition.Begin(m_MiddleL, 0.3f, new Vector3(-1000, 0, 0));
		TweenPosition.Begin(m_MiddleR, 0.3f, new Vector3(1000, 0, 0));
		
		TweenAlpha.Begin(m_EffectReward, 0.3f, 0.3f);
	}
	
	public void Finish() {
		Singleton<SoundManager>.Instance.PlaySound(5);
		// Destroys the four objects GetRalratro created, then resets EventState to 0 so
		// GetRalratro accepts a new choice.
		Destroy(m_CardItem[0].gameObject);
		Destroy(m_CardItem[1].gameObject);
		Destroy(m_CardItem[2].gameObject);
		Destroy(m_CardItem[3].gameObject);
		PlayerPrefs.SetInt("EventState", 0);
		m_RalratroSelect.m_bEnabled = false;
		GetComponent<PopupControl>().PopupOff();
		m_LobbyControl.SetState(m_LobbyControl.m_nLobbyState);
	}
	
	public void Init() {
		
		// Case 0 builds the choice screen, while cases 1 and 2 reproduce the layout GetRalratro
		// leaves behind, for a call made mid-reveal.
		switch(PlayerPrefs.GetInt("EventState")) {
		case 0:
			m_RalratroSelect.m_SelectCamera.SetActive(true);
			m_Car.SetActive(false);
			
			for(int i=0;i<20;i++) {
				int nInventory = PlayerPrefs.GetInt("RalratroInventory");
				if(i>=10)
					nInventory = PlayerPrefs.GetInt("RalratroInventory1");

				// The hold marker is shown for each ralratro whose S-grade bit is set.
				if(((nInventory >> (i * 3 + 2)) & 1) == 1) {
					m_EventItem[i].m_MecaHold.SetActive(true);
				} else {
					m_EventItem[i].m_MecaHold.SetActive(false);
				}
				m_EventItem[i].m_SelectFrame.SetActive(false);
			}
			
			m_EventItem[9].gameObject.SetActive(false);
			
			m_MiddleL.transform.localPosition = new Vector3(-424, 0, 0);
			m_MiddleR.transform.localPosition = new Vector3(424, 0, 0);
			m_EffectReward.GetComponent<UISprite>().alpha = 0;
			m_InfoLabel[0].text = "선택한 메카니멀을 획득할 수 있는 기회입니다. 신중히 선택해 주십시요!";
			m_InfoLabel[1].gameObject.SetActive(true);
			
			m_SelectBTN.SetActive(true);
			m_FinishBTN.SetActive(false);
			
			// Resetting the page, step and timer lets a later grant replay the reveal from step 0.
			m_nSelectPage = 0;
			m_GetCardState = 0;
			m_SceneTimer = 0;
			
			ChangeUI(0);
			break;
		case 1:
			m_RalratroSelect.m_SelectCamera.SetActive(false);
			m_MiddleL.transform.localPosition = new Vector3(-1000, 0, 0);
			m_MiddleR.transform.localPosition = new Vector3(1000, 0, 0);
			m_EffectReward.GetComponent<UISprite>().alpha = 0.3f;
			m_InfoLabel[1].gameObject.SetActive(false);
			break;
		case 2:
			m_RalratroSelect.m_SelectCamera.SetActive(false);
			m_MiddleL.transform.localPosition = new Vector3(-1000, 0, 0);
			m_MiddleR.transform.localPosition = new Vector3(1000, 0, 0);
			m_EffectReward.GetComponent<UISprite>().alpha = 0.3f;
			m_InfoLabel[1].gameObject.SetActive(false);
			break;
		}
		
	}
	
	public void ChangePageR() {
		Singleton<SoundManager>.Instance.PlaySound(5);
		// Pages wrap: right goes 0, 1, 2, 0 and left goes 0, 2, 1, 0.
		if(m_nSelectPage==0)
			m_nSelectPage = 1;
		else if(m_nSelectPage==1)
			m_nSelectPage = 2;
		else if(m_nSelectPage==2)
			m_nSelectPage = 0;
		
		ChangeList(m_nSelectPage);
	}
	
	public void ChangePageL() {
		Singleton<SoundManager>.Instance.PlaySound(5);
		if(m_nSelectPage==0)
			m_nSelectPage = 2;
		else if(m_nSelectPage==1)
			m_nSelectPage = 0;
		else if(m_nSelectPage==2)
			m_nSelectPage = 1;
		
		ChangeList(m_nSelectPage);
	}
	
	public void ChangeList(int page) {
		// Shows only the chosen page's entries; any other page value changes nothing.
		if(page == 0) {
			for(int i=0;i<20;i++) {
				if(i < 9)
					m_EventItem[i].gameObject.SetActive(true);
				else
					m_EventItem[i].gameObject.SetActive(false);
			}
		} else if(page == 1) {
			for(int i=0;i<20;i++) {
				if(i < 9)
					m_EventItem[i].gameObject.SetActive(false);
				else if(i < 18)
					m_EventItem[i].gameObject.SetActive(true);
				else
					m_EventItem[i].gameObject.SetActive(false);
			}
		} else if(page == 2) {
			for(int i=0;i<20;i++) {
				if(i < 18)
					m_EventItem[i].gameObject.SetActive(false);
				else
					m_EventItem[i].gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// The item name must end in the ralratro index after a 4-character prefix.
	/// </summary>
	public void SeleteItem(GameObject go) {
		Singleton<SoundManager>.Instance.PlaySound(5);
		ChangeUI(int.Parse(go.name.Substring(4)));
	}
	
	public void ChangeUI(int index) {
		// Also moves m_RalratroSelect to the index and puts the select frame on that entry alone.
		m_nSelectRalratro = index;
		m_RalratroSelect.SetPosition(index);
		for(int i=0;i<20;i++) {
			m_EventItem[i].m_SelectFrame.SetActive(false);
		}
		
		m_EventItem[index].m_SelectFrame.SetActive(true);
		m_RightInfo[0].text = s_name[m_nSelectRalratro] + "(S등급)";
		m_RightInfo[1].text = s_type[m_nSelectRalratro];
		
		m_RightInfo[2].text = "[FD89C5]스킬(레드)";
		m_RightInfo[3].text = "[FD89C5]" + skillname[m_nSelectRalratro*2] + "[-]";
		m_RightInfo[4].text = "[89D8FD]스킬(블루)";
		m_RightInfo[5].text = "[89D8FD]" + skillname[m_nSelectRalratro*2+1] + "[-]";
		
		// The gauges read entry index*3+2 of each RalratroData array, the same position as the
		// S-grade bit, and their widths are floored: a speed of 150 gives 74, and an armor of 400
		// gives 74.
		m_StatusGage[0].width = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nSpeed[m_nSelectRalratro*3+2] * 0.49333334f);
		m_StatusGage[1].width = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nAccel[m_nSelectRalratro*3+2] * 0.74f);
		m_StatusGage[2].width = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nMaxSpeed[m_nSelectRalratro*3+2] * 0.185f);
		m_StatusGage[3].width = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nArmor[m_nSelectRalratro*3+2] * 0.185f);
	}
}

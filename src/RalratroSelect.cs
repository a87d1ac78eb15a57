/*
 * Runs a lobby selection screen where the player browses twenty ralratro models shown as robot or
 * vehicle, picks one of three grades and a pilot, and buys missing grades with gold, mineral or
 * exchange tickets, all kept in PlayerPrefs. Update polls every frame: it regenerates cubes and,
 * while m_bEnabled is false, waits for LobbyControl's m_nLobbyState to reach 2 before calling
 * Init. Init decodes the saved selection, lays out the models and mode labels, then calls
 * ChangeUI. ChangeUI is the one refresh point, and each handler that changes the selection, grade
 * or inventory ends by calling it. StartGame and BackStep clear m_bEnabled and hand control back
 * to LobbyControl, so Init runs again on the next entry.
 */
using UnityEngine;
using System;
using LitJson;
using Facebook;

public class RalratroSelect : MonoBehaviour {
	public LobbyControl m_LobbyControl;
	public MiniPopup m_MiniPopup;
	/// <summary>
	/// Stays false until Init runs. While false, Update skips the currency labels and drag input.
	/// StartGame and BackStep set it false again.
	/// </summary>
	public bool m_bEnabled;

	public GameObject m_SelectCamera;

	public UISprite m_SkillIcon1;
	public UISprite m_SkillIcon2;
	public UISprite[] m_GradeIcon;
	public UISprite[] m_GradeLock;
	public UISprite m_InfoIcon;
	public UILabel m_ModeName;
	public UILabel m_MissionLabel;

	public Transform m_RalratroRoot;
	public GameObject m_Robot;
	public GameObject m_Vehicle;
	public GameObject[] RalratroRobotList;
	public GameObject[] RalratroVehicleList;
	public GameObject[] RalratroListIcon;
	/// <summary>
	/// Index 0..19 into every per-model array. Grade is 0..2, and the pair forms stat and inventory
	/// index ralratro * 3 + grade.
	/// </summary>
	int m_nSelectRalratro;
	int m_nSelectGrade;
	/// <summary>
	/// Set by MacardPress and cleared by MacardRelease. m_fFirstX is the drag anchor in screen
	/// pixels, and Update compares it against the pointer.
	/// </summary>
	bool m_bRalratroPress;
	float m_fFirstX;
	public GameObject m_fxTransform;

	/// <summary>
	/// True while the colour buttons are spread out. OpenColorPanel toggles it, and the
	/// selection-changing handlers call OpenColorPanel first when it is true so the panel closes.
	/// </summary>
	bool m_bSelectColor;
	/// <summary>
	/// Entries 0-11 are colour buttons chosen through colorIndex. Entry 12 is faded by ChangeUI
	/// depending on whether the ralratro is 16 or above. Entry 13 is the notice OpenColorPanel
	/// flashes for those models.
	/// </summary>
	public GameObject[] m_ColorList;
	public Texture[] m_ColorTexture;
	/// <summary>
	/// Two materials per ralratro and six textures per ralratro, addressed in ChangeColor.
	/// </summary>
	public Material[] m_MaterialList;

	public GameObject[] m_SideUIPanel;
	public UILabel[] m_PurchaseInfo;
	public UILabel[] m_RalratroInfo;
	public UILabel[] m_StatusInfo;
	public UISprite[] m_StatusGage;
	public UISprite m_PilotIcon;
	public GameObject m_PurchaseButton, m_ReadyButton;

	public GameObject m_GameBottomBar, m_RankBottomBar, m_NoneBottomBar;
	public Transform m_MyRanking;
	public Transform m_MyRankingClone;
	public UIPanel m_RankingList;
	public Transform m_RankingListBG;

	public UILabel m_GoldLabel;
	public UILabel m_MineralLabel;
	public UILabel m_CubeLabel;
	public UILabel m_TimeLabel;
	public UILabel[] m_RightInfo;

	public PopupControl m_PopupShop;
	public PopupControl m_PopupOption;
	public PopupControl m_PopupCube;
	public PopupControl m_PopupGold;
	public PopupControl m_PopupMineral;
	public PopupControl m_PopupEquip;
	public PopupControl m_PopupCardControl;

	public GameObject m_TutorialImage;

	/// <summary>
	/// 0 is the model tab and 1 is the pilot tab. Dragging switches models only while tab 0 is
	/// active.
	/// </summary>
	int m_CurrTap;
	public UISprite[] m_TapSprite;
	public GameObject[] m_TapObject;
	/// <summary>
	/// Seven blocks of six strings with one slot per pilot: a list sprite, a portrait sprite, then
	/// five label texts. SetupPilot reads entry index + 6 * block, so each block must keep the same
	/// pilot order.
	/// </summary>
	static string[] m_PilotData = {
		"shopscene_list_character_001", "shopscene_list_character_006", "shopscene_list_character_002", "shopscene_list_character_004", "shopscene_list_character_005", "shopscene_list_character_003",
		"Character_00_Chan", "Character_01_Ryan", "Character_02_Isobel", "Character_04_Dabi", "Character_03_Vandyne", "Character_05_Dana",
		"이름 : 나 찬", "이름 : 리 안", "이름 : 이소벨", "이름 : 다 비", "이름 : 반다인", "이름 : 다 나",
		"모든 속성의 메카니멀을 다룰 수 있는 지구인 유일의 메카니멀 테이머",
		"종말 전쟁으로 황폐해진 고향을 부흥시키려는 레드홀의 열혈 소년",
		"머리가 좋고 냉정 침착한 블루랜드 소녀. 주어진 사명과 현실 사이에서 갈등하고 있다.",
		"반다인을 동경하여 더욱 강해지고 싶은, 도깨비단의 꽃미남 소년",
		"뛰어난 메카니멀 전투 능력을 가진 블랙미러의 신비한 소년",
		"응석꾸러기이며 울보이지만, 메카니멀 배틀의 재능이 있는 얼짱 소녀",
		"나찬", "리안", "이소벨", "다비", "반다인", "다나",
		"지구인", "레드홀", "블루랜드", "블랙미러", "블랙미러", "블랙미러",
		"[67D0FC]골드 획득량 +10%[-]", "[67D0FC]부스터 충전량 +10%[-]", "[67D0FC]스테이지 점수 획득 +30%[-]", "[67D0FC]골드 획득량 +30%[-]", "[67D0FC]스킬 카드 1매 지급(랜덤)[-]", "[67D0FC]골드 획득량 +100%[-]" };
	public UISprite[] m_PilotSprite;
	public UILabel[] m_PilotLabel;
	public UILabel m_PilotDescription;
	public GameObject m_SelectPilotBTN;
	int m_nSelectPilot;

	/// <summary>
	/// Wrap count for every ring lookup. The hard-coded offset 19 in ChangeRalratro and SetPosition
	/// equals this minus one, so both must change together.
	/// </summary>
	int m_MaxMecaNum = 20;

	//Coupon
	public UILabel m_Exchange;

	/// <summary>
	/// Sets m_bEnabled first so Update calls this only once per visit to lobby state 2.
	/// </summary>
	void Init() {
		m_bEnabled = true;
		SetupTap(0);
		// A stored -1 falls back to pilot 0.
		if (PlayerPrefs.GetInt("Pilot") == -1) m_nSelectPilot = 0;
		else m_nSelectPilot = PlayerPrefs.GetInt("Pilot");

		// Moving the flag from 1 to 2 shows the tutorial image on one entry only.
		if (PlayerPrefs.GetInt("Tutorial") == 1) {
			PlayerPrefs.SetInt("Tutorial", 2);
			TweenAlpha.Begin(m_TutorialImage, 0.2f, 1.0f).delay = 0.3f;
			TweenScale.Begin(m_TutorialImage, 0.2f, Vector3.one).delay = 0.0f;
		}
		
		// Mode 6 shows a ranking bar, or a fallback bar when FacebookManager reports no login.
		// Every other mode shows the game bar.
		if (PlayerPrefs.GetInt("GameMode") == 6) {
			if (Singleton<FacebookManager>.Instance.IsLoggedIn()) {
				m_RankBottomBar.SetActive(true);
				m_NoneBottomBar.SetActive(false);
			} else {
				m_RankBottomBar.SetActive(false);
				m_NoneBottomBar.SetActive(true);
			}
			m_GameBottomBar.SetActive(false);
		} else {
			m_RankBottomBar.SetActive(false);
			m_NoneBottomBar.SetActive(false);
			m_GameBottomBar.SetActive(true);
		}
		m_RankingList.gameObject.SetActive(true);

		m_SelectCamera.SetActive(true);
		// The saved "Ralratro" value packs ralratro and grade as ralratro * 3 + grade; e.g. 14 decodes
		// to ralratro 4, grade 2. StartGame writes it back with the same packing.
		m_nSelectRalratro = PlayerPrefs.GetInt("Ralratro") / 3;
		m_nSelectGrade = PlayerPrefs.GetInt("Ralratro") % 3;

		// Places every model and icon off to the side, then centres the selected one so
		// ChangeRalratro starts from a known layout.
		SetPosition(m_nSelectRalratro);

		string[] modeIcon = {
			"title_mode_time001", 
			"title_mode_gold001", 
			"title_mode_hurdle001", 
			"title_mode_chase001", 
			"title_mode_ball001",
			string.Empty,
			"lv_bg002"
		};
		// The array is indexed directly by GameMode, so values outside 0..6 throw. Mode 5 yields
		// just "lobyscene_".
		m_InfoIcon.spriteName = "lobyscene_" + (modeIcon[PlayerPrefs.GetInt("GameMode")]);

		string[] modeName = {
			"마라톤모드", 
			"아이템모드", 
			"장애물모드", 
			"추격전", 
			"에너지볼",
			string.Empty,
			"랭킹전"
		};
		// PlayStage is zero-based, so 0 displays "Stage 1".
		m_ModeName.text = "Stage " + (PlayerPrefs.GetInt("PlayStage") + 1);
		if (PlayerPrefs.GetInt("GameMode") != 6){
		// Mission kinds rotate every five stages. For example, PlayStage 7 gives case 2, and its
		// target m_nMission[7] is comma-formatted into the text.
		switch (PlayerPrefs.GetInt("PlayStage") % 5) {
		case 0:
			m_MissionLabel.text = "Mission : " + AddComma(Singleton<RalratroData>.Instance.m_nMission[PlayerPrefs.GetInt("PlayStage")].ToString()) + "m 주행";
			break;
		case 1:
			m_MissionLabel.text = "Mission : 아이템 " + AddComma(Singleton<RalratroData>.Instance.m_nMission[PlayerPrefs.GetInt("PlayStage")].ToString()) + "개 획득";
			break;
		case 2:
			m_MissionLabel.text = "Mission : " + AddComma(Singleton<RalratroData>.Instance.m_nMission[PlayerPrefs.GetInt("PlayStage")].ToString()) + "개 장애물 회피";
			break;
		case 3:
			m_MissionLabel.text = "Mission : " + AddComma(Singleton<RalratroData>.Instance.m_nMission[PlayerPrefs.GetInt("PlayStage")].ToString()) + "대 목표 파괴";
			break;
		case 4:
			m_MissionLabel.text = "Mission : 에너지볼로 " + AddComma(Singleton<RalratroData>.Instance.m_nMission[PlayerPrefs.GetInt("PlayStage")].ToString()) + "대 파괴";
			break;
		default:
			break;
		}
	}
		// Side panels 2 and 3 return to their start positions on each entry.
		m_SideUIPanel[2].transform.localPosition = new Vector3(-432, -32.0f, 0.0f);
		m_SideUIPanel[3].transform.localPosition = new Vector3(-900, -32.0f, 0.0f);

		ChangeUI();
	}

	public void ChangeUI() {
		// Skill sprites are keyed only by ralratro, so they do not change with grade.
		m_SkillIcon1.spriteName = "mecascene_skill_" + m_nSelectRalratro.ToString();
		m_SkillIcon2.spriteName = "mecascene_skill_" + (m_nSelectRalratro).ToString() + "_1";

		int nInventory = PlayerPrefs.GetInt("RalratroInventory");
		// Mecards 10 and up read a second inventory int. The bit index stays ralratro * 3 + grade,
		// so a ralratro at or above 10 uses bit 30 or higher, and C# takes the shift count modulo
		// 32.
		if (m_nSelectRalratro >= 10) nInventory = PlayerPrefs.GetInt("RalratroInventory1");
		for (int i = 0; i < 3; ++i) {
			// Bit ralratro * 3 + grade set means that grade is owned; e.g. ralratro 2, grade 1 tests
			// bit 7.
			if (((nInventory >> (m_nSelectRalratro * 3 + i)) & 1) == 0) m_GradeLock[i].alpha = 1.0f;
			else m_GradeLock[i].alpha = 0.0f;

			// All three grade icons reset to the unselected sprite, and then the selected grade is
			// overwritten.
			m_GradeIcon[i].spriteName = "mecascene_grade_002";
		}
		m_GradeIcon[m_nSelectGrade].spriteName = "mecascene_grade_001";

		// The same ownership bit decides between the purchase and ready buttons. The prices shown
		// match what PurchaseFinish deducts: 20,000 gold, 40 mineral or 80 mineral.
		if (((nInventory >> (m_nSelectRalratro * 3 + m_nSelectGrade)) & 1) == 0) {
			m_PurchaseButton.SetActive(true);
			m_ReadyButton.SetActive(false);

			m_RightInfo[0].text = "구입 가격";
			if (m_nSelectGrade == 0) {
				m_RightInfo[1].text = "[FBEC55]  골드         20,000[-]";
			}
			if (m_nSelectGrade == 1) {
				m_RightInfo[1].text = "[67D0FC]  미네랄             40[-]";
			}
			if (m_nSelectGrade == 2) {
				m_RightInfo[1].text = "[67D0FC]  미네랄             80[-]";
			}
		} else {
			m_PurchaseButton.SetActive(false);
			m_ReadyButton.SetActive(true);

			// Two skills per ralratro, read at ralratro * 2 and ralratro * 2 + 1. For example,
			// ralratro 3 uses entries 6 and 7.
			string[] skillName = new string[] {
				"블리자드 소드", "미스릴 아머", "네크로맨서", "볼트 스파이크", "자이언트 슬랩", "모래 회오리", "플레임 댄스", "파이어 데거", "프리징 팡", "윙 블레이드",
				"섬광 폭발", "번개의 화살", "베놈 스프레이", "어둠의 창", "샤크 로드", "아이스 샷", "폭발 부적", "트윈스 아바타", "서먼 배트", "블러드 카니발",
				"마하 스피드", "블레이징 로드", "크리티컬 범프", "데저트 템페스트", "광속 이동", "광포한 해일", "지옥불의 부름", "도깨비 방망이", "스파클링 썬더", "크로키 커터",
				"슈퍼 터보", "해일의 습격", "페더 슛", "하이 피치", "타이 바인", "페이탈 크로커", "스트림 슈터", "스티키 샷", "로어 가드", "테일 썬더"
			};
			m_RightInfo[ 0].text = "[FD89C5]스킬(적) : " + skillName[ m_nSelectRalratro * 2] + "[-]";
			m_RightInfo[ 1].text = "[89D8FD]스킬(청) : " + skillName[ m_nSelectRalratro * 2 + 1] + "[-]";
		}

		string[] gradeName = new string[] { "B", "A", "S", "50M", "150M", "300M", "1,000원", "3,000원" , "6,000원"};
		// These name tables each hold twenty entries indexed by ralratro. colorList holds one
		// colour per grade 0..2.
		string[] ralratroName = new string[] { "에반", "타나토스", "타이탄", "피닉스", "테로", "윙톡", "베노사", "킹죠스", "캉시", "나백작", "슈마", "알타", 
			"미리내", "무간", "크로키", "타돌", "피코", "쿠루기", "크라켄", "카이온"};
		string[] nickName = new string[] {"나찬", "반다인", "리안", "나찬", "이소벨", "나찬", "반다인", "이소벨", "다비", "다나", "나찬",
			"나찬", "나찬", "나찬", "나찬", "나찬", "나찬", "나찬", "나찬", "나찬"};
		string[] pilotIcon = new string[] { "ch001", "ch002", "ch004", "ch001", "ch005", "ch001", "ch002", "ch005", "ch006", "ch003", "ch001",
			"ch001", "ch001", "ch001", "ch001", "ch001", "ch001", "ch001", "ch001", "ch001"};
		string[] nationName = new string[] { "블루랜드", "블랙미러", "레드홀", "레드홀", "블루랜드", "레드홀", "블랙미러", "블루랜드", "블랙미러", "블랙미러", "레드홀",
			"레드홀", "블루랜드", "블랙미러", "블루랜드", "블루랜드", "레드홀", "블랙미러", "블루랜드", "블루랜드" };
		Color[] colorList = new Color[] {
			new Color(0.298f, 0.714f, 0.996f, 1.0f),
			new Color(0.302f, 0.686f, 0.169f, 1.0f),
			new Color(0.878f, 0.678f, 0.122f, 1.0f)
		};
		m_PurchaseInfo[0].text = gradeName[m_nSelectGrade];
		m_PurchaseInfo[1].text = ralratroName[m_nSelectRalratro] + "(" + gradeName[m_nSelectGrade] + "등급)";
		m_PurchaseInfo[2].text = nationName[m_nSelectRalratro];

		m_RalratroInfo[0].text = "메카니멀 : " + ralratroName[m_nSelectRalratro] + "(" + gradeName[m_nSelectGrade] + "등급)";
		m_RalratroInfo[1].text = "닉네임 : " + nickName[m_nSelectRalratro];

		m_PurchaseInfo[0].color = colorList[m_nSelectGrade];
		m_PurchaseInfo[1].color = colorList[m_nSelectGrade];
		m_RalratroInfo[0].color = colorList[m_nSelectGrade];

		m_PilotIcon.spriteName = "mecascene_info_r_" + pilotIcon[m_nSelectRalratro];

		int[] cardBonus = new int[4];
		// Each saved card sits under "CardInventory" plus a three-digit index, for example
		// CardInventory007, with "Card" as the count.
		for (int i = 0; i < PlayerPrefs.GetInt("Card"); ++i) {
			int nCard = PlayerPrefs.GetInt("CardInventory" + i.ToString("000"));
			bool bUse = false;
			int nLevel = 0;
			{
				// The card value packs a level in the hundred-thousands, an in-use flag at 10000
				// and the card type below that. For example, 310025 becomes level 3, then 10025 is
				// in use, leaving type 25, which is ralratro 25 / 12 = 2, slot 25 % 4 = 1.
				if (nCard >= 500000) {
					nCard -= 500000;
					nLevel = 5;
				}
				if (nCard >= 400000) {
					nCard -= 400000;
					nLevel = 4;
				}
				if (nCard >= 300000) {
					nCard -= 300000;
					nLevel = 3;
				}
				if (nCard >= 200000) {
					nCard -= 200000;
					nLevel = 2;
				}
				if (nCard >= 100000) {
					nCard -= 100000;
					nLevel = 1;
				}
				if (nCard >= 10000) {
					bUse = true;
					nCard -= 10000;
				}
			}
			if (bUse) {
				// Each ralratro owns 12 consecutive card types, and type % 4 picks the stat slot
				// (speed, accel, max speed, armor). A later matching card overwrites an earlier
				// one in the same slot instead of adding to it.
				if (nCard / 12 == m_nSelectRalratro) {
					// The option value grows 20% per level. For example, option 10 at level 5
					// gives floor(10 * 2.0) = 20.
					cardBonus[nCard % 4] = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nCardOption[nCard] * (1.0f + 0.2f * nLevel));
				}
			}
		}

		// Shows the base stat from the ralratro * 3 + grade table, followed by the card bonus in a
		// coloured tag.
		m_StatusInfo[0].text = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nSpeed[m_nSelectRalratro * 3 + m_nSelectGrade]).ToString() + "[FFE514]+" + cardBonus[0].ToString() + "[-]";
		m_StatusInfo[1].text = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nAccel[m_nSelectRalratro * 3 + m_nSelectGrade]).ToString() + "[FFE514]+" + cardBonus[1].ToString() + "[-]";
		m_StatusInfo[2].text = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nMaxSpeed[m_nSelectRalratro * 3 + m_nSelectGrade]).ToString() + "[FFE514]+" + cardBonus[2].ToString() + "[-]";
		m_StatusInfo[3].text = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nArmor[m_nSelectRalratro * 3 + m_nSelectGrade]).ToString() + "[FFE514]+" + cardBonus[3].ToString() + "[-]";
		
		// The factors are 216 divided by 300, 200, 800 and 800. A base stat at that divisor fills
		// 216 pixels. For example, speed 300 gives floor(300 * 0.72) = 216.
		m_StatusGage[0].width = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nSpeed[m_nSelectRalratro * 3 + m_nSelectGrade] * 0.72f);
		m_StatusGage[1].width = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nAccel[m_nSelectRalratro * 3 + m_nSelectGrade] * 1.08f);
		m_StatusGage[2].width = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nMaxSpeed[m_nSelectRalratro * 3 + m_nSelectGrade] * 0.27f);
		m_StatusGage[3].width = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nArmor[m_nSelectRalratro * 3 + m_nSelectGrade] * 0.27f);
		
		// This second gauge adds 1.5 pixels per bonus point to the same 216 scale. With speed 300
		// and bonus 20, floor(300 * 246 / 300) = 246. With bonus 0 it equals the base gauge.
		m_StatusGage[4].width = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nSpeed[m_nSelectRalratro * 3 + m_nSelectGrade] * ((216 + cardBonus[0] * 1.5f) / 300));
		m_StatusGage[5].width = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nAccel[m_nSelectRalratro * 3 + m_nSelectGrade] * ((216 + cardBonus[1] * 1.5f) / 200));
		m_StatusGage[6].width = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nMaxSpeed[m_nSelectRalratro * 3 + m_nSelectGrade] * ((216 + cardBonus[2] * 1.5f) / 800));
		m_StatusGage[7].width = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nArmor[m_nSelectRalratro * 3 + m_nSelectGrade] * ((216 + cardBonus[3] * 1.5f) / 800));
		// Uses the same cutoff of 16 as OpenColorPanel. Models from 16 up have no colour options,
		// and this element is shown for them.
		if (m_nSelectRalratro < 16) {
			TweenAlpha.Begin(m_ColorList[12], 0.2f, 0);
		} else {
			TweenAlpha.Begin(m_ColorList[12], 0.2f, 1);		
		}
	}

	void ChangeGrade(GameObject go) {
		// The grade comes from the clicked object's name, so grade buttons must be named "0", "1"
		// and "2". Other names throw or index out of range.
		m_nSelectGrade = int.Parse(go.name);

		Singleton<SoundManager>.Instance.PlaySound(5);
		ChangeUI();
	}

	void PurchaseRalratro() {
		// An S grade (2) with at least one exchange ticket offers the ticket path. Otherwise the
		// currency purchase is confirmed, and the popup then runs the chosen method.
		if (m_nSelectGrade == 2 && PlayerPrefs.GetInt("Exchange") > 0){
			m_MiniPopup.SetupPopup("S등급 메카니멀 교환권으로 구매하시겠습니까?", ExchangeMeca);
		} else {
		m_MiniPopup.SetupPopup("메카니멀을 구매하시겠습니까?", PurchaseFinish);
	}
	}

	void PurchaseFinish() {
		// A shortfall opens the matching top-up popup and returns before any change. Otherwise the
		// cost is deducted, and Clamp keeps the stored amount at zero or above.
		if (m_nSelectGrade == 0) {
			if (PlayerPrefs.GetInt("Gold") < 20000) {
				m_PopupGold.PopupOn();
				return;
			}
			PlayerPrefs.SetInt("Gold", Mathf.Clamp(PlayerPrefs.GetInt("Gold") - 20000, 0, int.MaxValue));
		}
		if (m_nSelectGrade == 1) {
			if (PlayerPrefs.GetInt("Mineral") < 40) {
				m_PopupMineral.PopupOn();
				return;
			}
			PlayerPrefs.SetInt("Mineral", Mathf.Clamp(PlayerPrefs.GetInt("Mineral") - 40, 0, int.MaxValue));
		}
		if (m_nSelectGrade == 2) {
			if (PlayerPrefs.GetInt("Mineral") < 80) {
				m_PopupMineral.PopupOn();
				return;
			}
			PlayerPrefs.SetInt("Mineral", Mathf.Clamp(PlayerPrefs.GetInt("Mineral") - 80, 0, int.MaxValue));
		}

		// Models below 10 store their bits in "RalratroInventory", the rest in
		// "RalratroInventory1". OR-ing the bit leaves an already-owned grade unchanged.
		if (m_nSelectRalratro < 10) {
			if (((PlayerPrefs.GetInt("RalratroInventory") >> (m_nSelectRalratro * 3 + m_nSelectGrade)) & 1) == 0) {
				Singleton<SoundManager>.Instance.PlaySound(4);

				PlayerPrefs.SetInt("RalratroInventory", (1 << (m_nSelectRalratro * 3 + m_nSelectGrade)) | PlayerPrefs.GetInt("RalratroInventory"));
			}
		} else {
			if (((PlayerPrefs.GetInt("RalratroInventory1") >> (m_nSelectRalratro * 3 + m_nSelectGrade)) & 1) == 0) {
				Singleton<SoundManager>.Instance.PlaySound(4);

				PlayerPrefs.SetInt("RalratroInventory1", (1 << (m_nSelectRalratro * 3 + m_nSelectGrade)) | PlayerPrefs.GetInt("RalratroInventory1"));
			}
		}

		ChangeUI();
	}

	/// <summary>
	/// Sets the same ownership bit as PurchaseFinish, but spends one "Exchange" ticket instead of
	/// currency. The ticket count drops only when the bit was still clear.
	/// </summary>
	void ExchangeMeca() {
		if (m_nSelectRalratro < 10) {
			if (((PlayerPrefs.GetInt("RalratroInventory") >> (m_nSelectRalratro * 3 + m_nSelectGrade)) & 1) == 0) {
				Singleton<SoundManager>.Instance.PlaySound(4);

				PlayerPrefs.SetInt("RalratroInventory", (1 << (m_nSelectRalratro * 3 + m_nSelectGrade)) | PlayerPrefs.GetInt("RalratroInventory"));
				PlayerPrefs.SetInt("Exchange", PlayerPrefs.GetInt("Exchange") - 1);
			}
		} else {
			if (((PlayerPrefs.GetInt("RalratroInventory1") >> (m_nSelectRalratro * 3 + m_nSelectGrade)) & 1) == 0) {
				Singleton<SoundManager>.Instance.PlaySound(4);

				PlayerPrefs.SetInt("RalratroInventory1", (1 << (m_nSelectRalratro * 3 + m_nSelectGrade)) | PlayerPrefs.GetInt("RalratroInventory1"));
				PlayerPrefs.SetInt("Exchange", PlayerPrefs.GetInt("Exchange") - 1);
			}
		}
		ChangeUI();
	}

	void RankingList() {
	}

	void StartGame(GameObject go) {
		// At least one cube is needed. Otherwise the cube popup opens and nothing else changes.
		if (PlayerPrefs.GetInt("Cube") > 0) {
			// Disabling the pressed button's collider stops a second tap from running this again.
			go.collider.enabled = false;

			Singleton<SoundManager>.Instance.PlaySound(5);
			m_bEnabled = false;
			// The colour panel is closed before the camera is hidden, so its buttons do not stay
			// spread out.
			if (m_bSelectColor) OpenColorPanel();

			m_SelectCamera.SetActive(false);
			// The selection is saved in the same ralratro * 3 + grade packing that Init decodes.
			PlayerPrefs.SetInt("Ralratro", m_nSelectRalratro * 3 + m_nSelectGrade);
			m_LobbyControl.SetState(3);
			ChangeUI();
		} else {
			m_PopupCube.PopupOn();
		}
	}

	/// <summary>
	/// Mirrors StartGame's teardown without the cube check or saving the selection.
	/// </summary>
	void BackStep() {
		m_bEnabled = false;
		if (m_bSelectColor) OpenColorPanel();

		m_SelectCamera.SetActive(false);
		m_LobbyControl.SetState(LobbyControl.STATE.READY_STAGE);
		ChangeUI();

		Singleton<SoundManager>.Instance.PlaySound(5);
	}

	void Update() {
		m_Exchange.text = PlayerPrefs.GetInt("Exchange").ToString();
		// Cubes regenerate every frame, even while the screen is disabled. Below 5 cubes, each
		// full 300 seconds since the stored time adds one. For example, 700 s adds 2, and the
		// stamp resets to now.
		if (PlayerPrefs.GetInt("Cube") < 5) {
			// The stored string must be one DateTime.Parse can read, as written by ToString below.
			DateTime lastTime = DateTime.Parse(PlayerPrefs.GetString("TimeToFullOfCube"));
			if ((int)((DateTime.Now - lastTime).TotalSeconds) >= 300) {
				PlayerPrefs.SetInt("Cube", PlayerPrefs.GetInt("Cube") + (int)((DateTime.Now - lastTime).TotalSeconds) / 300);
				lastTime = DateTime.Now;
				PlayerPrefs.SetString("TimeToFullOfCube", lastTime.ToString());
			} else {
				// Shows the countdown to the next cube. For example, 125 s elapsed shows "02:55".
				m_TimeLabel.text = PrintTime(300.0f - (float)(DateTime.Now - lastTime).TotalSeconds);
			}
		} else {
			m_TimeLabel.text = PrintTime(0);
		}

		// Until lobby state 2 is reached, the frame ends here, after the cube logic but before the
		// labels and drag handling.
		if (!m_bEnabled) {
			if (m_LobbyControl.m_nLobbyState == 2) Init();
			else return;
		}

		m_GoldLabel.text = AddComma(PlayerPrefs.GetInt("Gold").ToString());
		m_MineralLabel.text = AddComma(PlayerPrefs.GetInt("Mineral").ToString());
		m_CubeLabel.text = "X " + AddComma(PlayerPrefs.GetInt("Cube").ToString());
		RankingList();
		if (m_CurrTap == 0 && m_bRalratroPress) {
			// A drag wider than 20% of the screen switches one ralratro. The anchor resets
			// afterwards, so a long drag can step several times.
			if (Input.mousePosition.x - m_fFirstX > Screen.width * 0.2f) {
				RalratroPickR();
				m_fFirstX = Input.mousePosition.x;
			} else if (m_fFirstX - Input.mousePosition.x > Screen.width * 0.2f) {
				RalratroPickL();
				m_fFirstX = Input.mousePosition.x;
			}
		}
	}

	void ChangeColor(GameObject go) {
		if (m_bSelectColor) OpenColorPanel();

		// Recovers the button slot from the y positions OpenColorPanel uses, 70 * i + 78. For
		// example, y 218 gives floor(198) / 70 = 2, while y 78 gives 0.
		int index = Mathf.FloorToInt(go.transform.localPosition.y - 20) / 70;

		// Each ralratro has two materials and six textures, that is three colours times two parts.
		m_MaterialList[m_nSelectRalratro * 2].mainTexture = m_ColorTexture[m_nSelectRalratro * 6 + index * 2];
		m_MaterialList[m_nSelectRalratro * 2 + 1].mainTexture = m_ColorTexture[m_nSelectRalratro * 6 + index * 2 + 1];
	}

	void OpenColorPanel() {
		Singleton<SoundManager>.Instance.PlaySound(5);
		if (m_nSelectRalratro < 16) {
		// These are three colour-button indices per ralratro, read at ralratro * 3 + i, which is why
		// this runs only for mecards under 16.
		int[] colorIndex = new int[] { 2, 4, 7, 0, 11,
		2, 3, 9, 4, 8,
		6, 0, 4, 10, 7,
		2, 11, 0, 0, 4,
		2, 1, 0, 11, 11,
		10, 1, 0, 4, 2,
		8, 2, 4, 8, 2,
		7, 10, 2, 0, 0,
		2, 8, 4, 3, 7,
		4, 8, 2 };
		for (int i = 0; i < 3; ++i) {
			// Closing pulls all three chosen buttons to zero position and scale. Opening stacks
			// them at y 78, 148 and 218 at full scale. Each button starts 0.02 s after the
			// previous one.
			if (m_bSelectColor) {
				Singleton<TweenManager>.Instance.TPBegin(m_ColorList[colorIndex[m_nSelectRalratro * 3 + i]], 0.1f, i * 0.02f, Vector3.zero);
				Singleton<TweenManager>.Instance.TSBegin(m_ColorList[colorIndex[m_nSelectRalratro * 3 + i]], 0.1f, i * 0.02f, Vector3.zero);
			} else {
				Singleton<TweenManager>.Instance.TPBegin(m_ColorList[colorIndex[m_nSelectRalratro * 3 + i]], 0.1f, i * 0.02f, new Vector3(0, 70.0f * i + 78.0f, 0));
				Singleton<TweenManager>.Instance.TSBegin(m_ColorList[colorIndex[m_nSelectRalratro * 3 + i]], 0.1f, i * 0.02f, Vector3.one);
			}
		}
		m_bSelectColor = !m_bSelectColor;
	} else {
			// For models 16 and up, the notice at index 13 snaps in, scales up and fades out after
			// 0.8 s. m_bSelectColor is left unchanged.
			TweenScale.Begin(m_ColorList[13], 0, Vector3.zero);
			TweenAlpha.Begin(m_ColorList[13], 0, 1).delay =0;
			TweenScale.Begin(m_ColorList[13], 0.2f, Vector3.one);
			TweenAlpha.Begin(m_ColorList[13], 0.2f, 0).delay = 0.8f;
		}
	}

	/// <summary>
	/// Starts a drag that Update measures against the pointer's x at press time.
	/// </summary>
	void MacardPress() {
		m_bRalratroPress = true;
		m_fFirstX = Input.mousePosition.x;
	}

	void MacardRelease() {
		m_bRalratroPress = false;
		// Ends the drag so Update stops switching models.
		m_fFirstX = 0;
	}

	void RalratroPickL() {
		ChangeRalratro(true);
	}

	void RalratroPickR() {
		ChangeRalratro(false);
	}

	void TransformMacard() {
		// Snaps the neighbours into place, then swaps which form is visible.
		SetPosition();
		m_Robot.SetActive(!m_Robot.activeSelf);
		m_Vehicle.SetActive(!m_Vehicle.activeSelf);
		
		GameObject effect = GameObject.Instantiate(m_fxTransform) as GameObject;
		effect.transform.parent = m_RalratroRoot;
		// Only the effect and its direct children get layer 11. Deeper descendants keep their own
		// layer.
		effect.layer = 11;
		for (int i = 0; i < effect.transform.childCount; i++) {
			effect.transform.GetChild(i).gameObject.layer = 11;
		}
		effect.transform.localPosition = new Vector3(0, -0.12f, 0.7f);
		effect.transform.localScale = Vector3.one * 0.4f;
		effect.AddComponent<AutoDestroyer>().DELAY = 2;

		Singleton<SoundManager>.Instance.PlaySound(3);
	}

	void ChangeRalratro(bool isLeft) {
		// Offset 19 is one step back modulo 20. For example, moving right from 0 gives (0 + 19) %
		// 20 = 19. The leaving model slides to x = 2 * side, the opposite edge from the one the
		// incoming model comes from.
		int plus = (isLeft ? 1 : 19);
		int side = (isLeft ? 1 : -1);
		if (m_bSelectColor) OpenColorPanel();
		// Snapping positions first means repeated fast switches always tween from the layout
		// SetPosition builds.
		SetPosition();
		// Only the visible form is animated. SetPosition keeps the hidden form's positions in
		// step.
		if (m_Robot.activeSelf) {
			Singleton<TweenManager>.Instance.TPBegin(RalratroRobotList[m_nSelectRalratro % m_MaxMecaNum], 0.3f, new Vector3(2.0f * side, 0, 0));
			Singleton<TweenManager>.Instance.TPBegin(RalratroRobotList[(m_nSelectRalratro + plus) % m_MaxMecaNum], 0.3f, new Vector3(0, 0, 0));
		}
		if (m_Vehicle.activeSelf) {
			Singleton<TweenManager>.Instance.TPBegin(RalratroVehicleList[m_nSelectRalratro % m_MaxMecaNum], 0.3f, new Vector3(2.0f * side, 0, 0));
			Singleton<TweenManager>.Instance.TPBegin(RalratroVehicleList[(m_nSelectRalratro + plus) % m_MaxMecaNum], 0.3f, new Vector3(0, 0, 0));
		}
		Singleton<TweenManager>.Instance.TSBegin(RalratroListIcon[m_nSelectRalratro % m_MaxMecaNum], 0.2f, Vector3.one);
		Singleton<TweenManager>.Instance.TSBegin(RalratroListIcon[(m_nSelectRalratro + plus) % m_MaxMecaNum], 0.2f, Vector3.one * 1.5f);
		Singleton<TweenManager>.Instance.TABegin(RalratroListIcon[m_nSelectRalratro % m_MaxMecaNum].transform.GetChild(0).gameObject, 0.2f, 0);
		Singleton<TweenManager>.Instance.TABegin(RalratroListIcon[(m_nSelectRalratro + plus) % m_MaxMecaNum].transform.GetChild(0).gameObject, 0.2f, 1);
		// The index updates after the tweens so they can address both the old and the new model.
		m_nSelectRalratro = (m_nSelectRalratro + plus) % m_MaxMecaNum;

		Singleton<SoundManager>.Instance.PlaySound(0);
		Singleton<SoundManager>.Instance.PlaySound(1);
		ChangeUI();
	}

	void SetPosition() {
		RalratroRobotList[m_nSelectRalratro % m_MaxMecaNum].transform.localPosition = new Vector3(0, 0, 0);
		// The same 1 and 19 offsets as ChangeRalratro: the next ralratro sits at -2 and the previous
		// one at +2.
		RalratroRobotList[(m_nSelectRalratro + 1) % m_MaxMecaNum].transform.localPosition = new Vector3(-2.0f, 0, 0);
		RalratroRobotList[(m_nSelectRalratro + 19) % m_MaxMecaNum].transform.localPosition = new Vector3(2.0f, 0, 0);

		RalratroVehicleList[m_nSelectRalratro % m_MaxMecaNum].transform.localPosition = new Vector3(0, 0, 0);
		RalratroVehicleList[(m_nSelectRalratro + 1) % m_MaxMecaNum].transform.localPosition = new Vector3(-2.0f, 0, 0);
		RalratroVehicleList[(m_nSelectRalratro + 19) % m_MaxMecaNum].transform.localPosition = new Vector3(2.0f, 0, 0);
	}

	public void SetPosition(int index) {
		// Resets all twenty robots, vehicles and icons, then centres the given index. The icon is
		// enlarged to 1.5 and its child highlight is shown, which is the end state ChangeRalratro
		// tweens toward.
		m_nSelectRalratro = index;
		for (int i = 0; i < m_MaxMecaNum; i++) {
			RalratroRobotList[i].transform.localPosition = new Vector3(2.0f, 0, 0);
			RalratroVehicleList[i].transform.localPosition = new Vector3(2.0f, 0, 0);
			RalratroListIcon[i].transform.localScale = Vector3.one;
			RalratroListIcon[i].transform.GetChild(0).GetComponent<UISprite>().alpha = 0;
		}
		RalratroRobotList[index].transform.localPosition = new Vector3(0, 0, 0);
		RalratroVehicleList[index].transform.localPosition = new Vector3(0, 0, 0);
		RalratroListIcon[index].transform.localScale = Vector3.one * 1.5f;
		RalratroListIcon[index].transform.GetChild(0).GetComponent<UISprite>().alpha = 1;
	}

	void ShopM() {
		// The three top-up popups close before the shop opens. The tab number given to ShopControl
		// differs per method: 0, 1 or 2.
		Singleton<SoundManager>.Instance.PlaySound(5);
		m_PopupCube.PopupOff();
		m_PopupGold.PopupOff();
		m_PopupMineral.PopupOff();
		m_PopupShop.PopupOn();
		m_PopupShop.GetComponent<ShopControl>().SetupTap(0);
	}

	void ShopG() {
		Singleton<SoundManager>.Instance.PlaySound(5);
		m_PopupCube.PopupOff();
		m_PopupGold.PopupOff();
		m_PopupMineral.PopupOff();
		m_PopupShop.PopupOn();
		m_PopupShop.GetComponent<ShopControl>().SetupTap(1);
	}

	void ShopC() {
		Singleton<SoundManager>.Instance.PlaySound(5);
		m_PopupCube.PopupOff();
		m_PopupGold.PopupOff();
		m_PopupMineral.PopupOff();
		m_PopupShop.PopupOn();
		m_PopupShop.GetComponent<ShopControl>().SetupTap(2);
	}

	void Option() {
		Singleton<SoundManager>.Instance.PlaySound(5);
		m_PopupOption.PopupOn();
	}

	void CardControl() {
		Singleton<SoundManager>.Instance.PlaySound(5);
		// The card popup is initialised before it opens. EquipCard below is instead given the
		// current ralratro after opening.
		m_PopupCardControl.GetComponent<CardControl>().init();
		m_PopupCardControl.PopupOn();
	}

	void EquipCard() {
		Singleton<SoundManager>.Instance.PlaySound(5);
		m_PopupEquip.PopupOn();
		m_PopupEquip.GetComponent<EquipCard>().Init(m_nSelectRalratro);
	}

	void TutorialImage() {
		TweenAlpha.Begin(m_TutorialImage, 0.2f, 0.0f).delay = 0.0f;
		TweenScale.Begin(m_TutorialImage, 0.2f, Vector3.zero).delay = 0.3f;
	}

	///////////////////////////////////////////////////////////////////////////

	void SelectTap(GameObject go) {
		Singleton<SoundManager>.Instance.PlaySound(5);
		// The tab index follows the first three characters of the button's name. For example,
		// "Tap1" gives 1.
		int index = int.Parse(go.name.Substring(3));
		SetupTap(index);
	}

	public void SetupTap(int index) {
		m_CurrTap = index;
		foreach (UISprite tap in m_TapSprite) tap.alpha = 0.5f;
		m_TapSprite[index].alpha = 1.0f;
		// Only tabs 0 and 1 switch content objects. Any other index still highlights its sprite.
		switch (index) {
		case 0:
			m_TapObject[0].SetActive(true);
			m_TapObject[1].SetActive(false);
			break;
		case 1:
			// Opening the pilot tab redraws the last selected pilot.
			SetupPilot(m_nSelectPilot);
			m_TapObject[0].SetActive(false);
			m_TapObject[1].SetActive(true);
			break;
		}
	}

	///////////////////////////////////////////////////////////////////////////

	void PilotListL() {
		Singleton<SoundManager>.Instance.PlaySound(5);
		// Adding 5 modulo 6 steps back without going negative. For example, 0 becomes 5.
		SetupPilot((m_nSelectPilot + 5) % 6);
	}

	void PilotListR() {
		Singleton<SoundManager>.Instance.PlaySound(5);
		SetupPilot((m_nSelectPilot + 1) % 6);
	}

	void SetupPilot(int index) {
		m_nSelectPilot = index;
		m_PilotSprite[0].spriteName = m_PilotData[index];
		m_PilotSprite[1].spriteName = m_PilotData[index+6];
		m_PilotSprite[1].MakePixelPerfect();
		m_PilotSprite[1].transform.localScale = Vector3.one * 0.7f;

		m_PilotLabel[0].text = m_PilotData[index + 12];
		m_PilotLabel[1].text = m_PilotData[index + 18];
		m_PilotLabel[2].text = m_PilotData[index + 24];
		m_PilotLabel[3].text = m_PilotData[index + 30];
		m_PilotLabel[4].text = m_PilotData[index + 36];

		// The select button appears only when "Pilot" plus the three-digit index, for example
		// "Pilot002", equals 1.
		if (PlayerPrefs.GetInt("Pilot" + index.ToString("000")) == 1){
			m_SelectPilotBTN.SetActive(true);
		} else {
			m_SelectPilotBTN.SetActive(false);
		}
	}

	void CancelPilot() {
		SetupTap(0);
		Singleton<SoundManager>.Instance.PlaySound(5);
	}

	void SelectPilot() {
		SetupTap(0);
		Singleton<SoundManager>.Instance.PlaySound(5);

		m_MiniPopup.SetupPopup("파일럿이 설정되었습니다.");
		// Init reads this key on the next entry to restore the pilot.
		PlayerPrefs.SetInt("Pilot", m_nSelectPilot);
	}

	void PurchasePilot() {
		Singleton<SoundManager>.Instance.PlaySound(5);
		m_PopupShop.PopupOn();
		m_PopupShop.GetComponent<ShopControl>().SetupTap(3);
	}

	void PurchaseSet() {
		Singleton<SoundManager>.Instance.PlaySound(5);
		m_PopupShop.PopupOn();
		m_PopupShop.GetComponent<ShopControl>().SetupTap(5);
	}

	///////////////////////////////////////////////////////////////////////////

	string AddComma(string number) {
		// Commas go in from the right. Each earlier comma shifts later positions by one, hence (i
		// + 1) * 3 + i. For example, "1234567" gets a comma at 4, giving "1234,567", then at 1,
		// giving "1,234,567", then returns.
		for (int i = 0; i < 100; ++i) {
			if (number.Length - ((i + 1)* 3 + i) > 0) {
				number = number.Insert(number.Length - ((i + 1) * 3 + i), ",");
			} else {
				return number;
			}
		}
		return number;
	}

	string PrintTime(float time) {
		string tmpStr = string.Empty;
		// Whole minutes and seconds, each padded to two digits. For example, 175.4 gives "02:55".
		// Minutes above 99 print more digits.
		tmpStr += (Mathf.FloorToInt(time) / 60).ToString("00");
		tmpStr += ":";
		tmpStr += (Mathf.FloorToInt(time) % 60).ToString("00");
		return tmpStr;
	}
}

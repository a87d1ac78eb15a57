/*
 * Drives the lobby's stage map. Update waits until LobbyControl reaches READY_STAGE, then Init
 * runs once: it shows at most one event popup, lights earned stars, brightens unlocked stages and
 * bonus modes, and scrolls the map to the last played stage. Map buttons call SelectGameMode,
 * which opens StageInfo or BonusInfo and records the choice through SetGameMode. NextStep and
 * BonusGame clear m_bEnabled and hand control back to LobbyControl, so Init runs again when the
 * lobby returns. The other handlers open popups, grant event rewards and post coupon codes.
 */
using System;
using System.Collections;
using UnityEngine;

public class StageSelect : MonoBehaviour {

	public LobbyControl m_LobbyControl;

	/// <summary>
	/// Gates Update and SetGameMode; false until Init runs, and cleared again by NextStep and
	/// BonusGame.
	/// </summary>
	public bool m_bEnabled;

	public PopupControl m_PopupShop;

	/// <summary>
	/// Entries 0 to 34 are stage nodes and entries from 35 are bonus modes; m_StageEffect is
	/// indexed in parallel.
	/// </summary>
	public GameObject[] m_SelectMode;
	public GameObject m_InfoBar;
	public UISprite   m_InfoIcon;

	public UILabel RankingInfo;
	public UISprite RankingButton;

	public PopupControl m_PopupOption;
	public PopupControl m_PopupAD;
	public PopupControl m_PopupFB;
	public PopupControl m_PopupCoupon;
	public PopupControl m_PopupResult;
	public PopupControl m_ExitPopup;
	public PopupControl m_TutorialPopup;

	public UILabel      m_ResultCoupon;
	public UISprite[]   m_RewardSprite;
	public UIInput[]    m_CodeInput;

	public StageInfo    m_StageInfo;
	public BonusInfo	m_BonusInfo;

	public UIPanel m_MapPanel;
	public UISprite[] m_StarScore;
	public GameObject[] m_StageEffect;

	public PopupControl m_PopupStar;
	public PopupControl m_PopupGetCard;
	public PopupControl m_PopupEvent;
	public PopupControl m_PopupBook;

	public GameObject m_TutorialImage;

	public PopupControl m_PopupHello;

	public PopupControl m_PopupTVEvent;
	public PopupControl m_PopupTVEventR;
	public PopupControl m_PopupReviewEvent;
	public PopupControl m_PopupReviewEventR;


	public GameObject m_ActiveBanner;
	public PopupControl m_PopupRalratroSDEvent;

	/// <summary>
	/// 0 for a serial coupon, 1 for a sticker coupon; set by the popup opener and read by
	/// SendProcess.
	/// </summary>
	private int m_CouponType;

	void Init() {

		m_bEnabled = true;

		// The flag is saved at once, so the tutorial image fades in only on the first entry.
		if(PlayerPrefs.GetInt("Tutorial") == 0) {

			PlayerPrefs.SetInt("Tutorial", 1);

			TweenAlpha.Begin(m_TutorialImage, 0.2f, 1.0f).delay = 0.3f;
			TweenScale.Begin(m_TutorialImage, 0.2f, Vector3.one).delay = 0;
		}

		if(Singleton<FacebookManager>.Instance.IsLoggedIn())
			Singleton<FacebookManager>.Instance.Logout();

		// The else-if chain shows at most one popup per Init. TVEvent is stored as 2 so it never
		// returns. The review popup has a 1 in 10 chance, because Range(0,10) yields 0 to 9, and
		// it keeps being offered until ReviewEvent sets its flag.
		if(PlayerPrefs.GetInt("TVEvent") == 0) {
			m_PopupTVEvent.PopupOn();
			PlayerPrefs.SetInt("TVEvent",2);
		}
		else if(PlayerPrefs.GetInt("ADView") == 0) {
			m_PopupAD.PopupOn();
			PlayerPrefs.SetInt("ADView", 1);
		}
		else if(PlayerPrefs.GetInt("ReviewEvent") == 0 && UnityEngine.Random.Range(0,10) == 0) {
			m_PopupReviewEvent.PopupOn();
		}

		if(PlayerPrefs.GetInt("RalratroSDEvent") == 0) {
			m_ActiveBanner.SetActive(true);
		}

		// Three star sprites per stage sit at i*3, i*3+1 and i*3+2; a star lights only when the
		// best score is strictly above its threshold, so an equal score is not enough.
		for(int i=0; i<35; ++i) {

			if(Singleton<RalratroData>.Instance.m_nScoreStar1[i] < PlayerPrefs.GetInt("BestScore" + i.ToString())) {

				m_StarScore[i*3].enabled = true;
			}

			if(Singleton<RalratroData>.Instance.m_nScoreStar2[i] < PlayerPrefs.GetInt("BestScore" + i.ToString())) {
				
				m_StarScore[i*3+1].enabled = true;
			}

			if(Singleton<RalratroData>.Instance.m_nScoreStar3[i] < PlayerPrefs.GetInt("BestScore" + i.ToString())) {
				
				m_StarScore[i*3+2].enabled = true;
			}
		}

		// Brightens stages up to and including OpenMode, so OpenMode 12 lights 0 through 12. One
		// bonus mode unlocks per five opened stages, so the next loop lights entries 35 and 36 for
		// OpenMode 12.
		for(int j=0; j<Mathf.Clamp(PlayerPrefs.GetInt("OpenMode")+1, 0, 35); ++j) {
			
			m_SelectMode[j].GetComponent<UISprite>().color = Color.white;
		}

		for(int k=0; k<Mathf.Clamp(PlayerPrefs.GetInt("OpenMode")/5, 0, 7); ++k) {
			
			m_SelectMode[k + 35].GetComponent<UISprite>().color = Color.white;
		}

		if(PlayerPrefs.GetInt("OpenMode") >= 5) {

			RankingButton.color = Color.white;
			RankingButton.collider.enabled = true;
		}

		string[] tips = { "스테이지 클리어 시 획득한 별로 보너스 게임을 즐길 수 있어요.", 
						  "합성에 사용된 재료는 사라집니다. 카드 선택은 신중하게!", 
						  "합성을 통해 한 단계 높은 등급의 카드를 획득하실 수 있습니다.",
						  "일정 카드를 모으면 도감 효과를 받을 수 있습니다.",
						  "게임이 어렵다면 시작 전에 아이템을 뽑아보세요!",
						  "빠른 것이 언제나 좋은 것만은 아닙니다.",
						  "스킬을 사용하여 변신 중에는 무적 상태입니다.",
						  "부스터는 무적과 속도 상승 이외 모드에 따른 추가 효과가 있습니다.",
						  "보너스 게임에서 A급 메카니멀이나 미네랄을 얻을 수도 있습니다.",
						  "메카니멀은 최고속도 능력치 이상으로 빨라지지 않습니다.",
						  "메카니멀의 색상은 3가지가 있습니다. 자유롭게 선택 가능합니다.",
						  "Mix모드는 스테이지 5를 클리어 한 후에 즐길 수 있습니다.",
						  "스테이지 15를 클리어하시면 아이템을 3개까지 뽑을 수 있습니다.",
						  "럭키 아이템은 연속으로 뽑을 때 가격이 할인됩니다.",
						  "추격전과 에너지볼에서 스킬로 파괴해도 인정됩니다.",
						  "아이템 모드에서 차를 스킬로 파괴해도 아이템을 획득할 수 있습니다.",
						  "변신 지속시간은 스킬마다 다릅니다.", 
						  "에너지 볼은 놓쳐도 계속 중앙에서 소환됩니다."};

		// The integer Range excludes its maximum, giving 0 to 17, one index for each of the 18
		// tips.
		RankingInfo.text = tips[UnityEngine.Random.Range(0,18)];

		m_StageInfo.CloseStageInfo();
		m_BonusInfo.CloseStageInfo();

		// Must come after m_bEnabled is set, because SetGameMode returns early while it is false.
		SetGameMode(PlayerPrefs.GetInt("PlayStage"));

		// Centres the map on the last played node by moving the panel opposite to the node's
		// position, clamped to the map bounds. The clip centre shifts by the same amount the other
		// way, so the 1280x720 window stays still on screen while the content scrolls.
		Vector3 framePosition = m_SelectMode[PlayerPrefs.GetInt("PlayStage")].transform.localPosition*-1;
		framePosition = new Vector3(Mathf.Clamp(framePosition.x, -360, 360), Mathf.Clamp(framePosition.y, -440.5f, 255.5f), 0);

		m_MapPanel.baseClipRegion = new Vector4(m_MapPanel.baseClipRegion.x + m_MapPanel.transform.localPosition.x - framePosition.x,
												m_MapPanel.baseClipRegion.y + m_MapPanel.transform.localPosition.y - framePosition.y, 
												1280,720);
		m_MapPanel.transform.localPosition = framePosition;
	}

	void Update () {

		if(m_bEnabled == false) {

			if(m_LobbyControl.m_nLobbyState == LobbyControl.STATE.READY_STAGE) {

				Init();
			}
			else {

				return;
			}
		}

		if(Input.GetKeyDown(KeyCode.Escape)) {

			ExitPopupOn();
		}
	}

	/// <summary>
	/// Clicks are ignored while either info panel is open. The index is the number after the first
	/// five characters of the button name, so "Stage12" gives 12. Locked stages above OpenMode, and
	/// bonus modes not yet unlocked by OpenMode/5, are rejected without sound.
	/// </summary>
	private void SelectGameMode(GameObject go) {

		if(m_StageInfo.m_bEnabled == true) {
			return;
		}
		if(m_BonusInfo.m_bEnabled == true) {
			return;
		}

		if(go.name.Contains("Stage")) {

			int stage = int.Parse(go.name.Substring(5));

			if(stage > PlayerPrefs.GetInt("OpenMode"))
				return;

			m_StageInfo.SetStageInfo(stage);

			SetGameMode(stage);
		}
		else {

			int mode = int.Parse(go.name.Substring(5));

			if(mode >= PlayerPrefs.GetInt("OpenMode")/5)
				return;

			m_BonusInfo.SetBonusInfo(mode, 50);

			SetGameMode(mode+35);
		}

		Singleton<SoundManager>.Instance.PlaySound(5);
	}

	private void SetRankignMode() {

		PlayerPrefs.SetInt("GameMode", 6);

		NextStep();
	}

	/// <summary>
	/// Stores GameMode as select%5, so bonus entry 37 maps to mode 2, and PlayStage as the raw
	/// index. The pulsing tween is added only when the node has none, so selecting the same node
	/// again adds no second tween. Every other node loses its tween and effect and returns to full
	/// alpha, and locked stages below 35 are hidden.
	/// </summary>
	private void SetGameMode(int select) {

		if(m_bEnabled == false) {
			return;
		}

		PlayerPrefs.SetInt("GameMode", select%5);
		PlayerPrefs.SetInt("PlayStage", select);

		if(m_SelectMode[select].GetComponent<TweenAlpha>() == null) {

			Singleton<TweenManager>.Instance.TABegin(m_SelectMode[select], 0.3f, 0.6f, UITweener.Method.EaseInOut);
			m_SelectMode[select].GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;

			m_StageEffect[select].SetActive(true);
		}

		for (int i=0; i<m_SelectMode.Length; ++i) {

			if(select != i) {

				m_StageEffect[i].SetActive(false);
				
				if(m_SelectMode[i].GetComponent<TweenAlpha>() != null)
					Destroy(m_SelectMode[i].GetComponent<TweenAlpha>());
				m_SelectMode[i].GetComponent<UISprite>().alpha = 1.0f;

				if(PlayerPrefs.GetInt("OpenMode") < i && i<35) {
					m_SelectMode[i].GetComponent<UISprite>().alpha = 0.0f;
				}
			}
		}
	}

	private void OpenShop() {

		Singleton<SoundManager>.Instance.PlaySound(5);

		m_PopupShop.PopupOn();
		m_PopupShop.GetComponent<ShopControl>().SetupTap(5);
	}

	private void ExitPopupOn() {

		Singleton<SoundManager>.Instance.PlaySound(5);

		m_ExitPopup.PopupOn();
	}
	private void ExitO() {

		Singleton<SoundManager>.Instance.PlaySound(5);
		Application.Quit();
	}
	private void ExitX() {

		Singleton<SoundManager>.Instance.PlaySound(5);
		m_ExitPopup.PopupOff();
	}

	private void BookView() {
		Singleton<SoundManager>.Instance.PlaySound(5);
		
		m_PopupBook.GetComponent<CardBookControl>().init();
		m_PopupBook.PopupOn();
	}

	private void ADPopupOn() {

		Singleton<SoundManager>.Instance.PlaySound(5);

		m_PopupOption.PopupOff();
		m_PopupAD.PopupOn();
	}

	private void FBPopupOn() {

		Singleton<SoundManager>.Instance.PlaySound(5);
		
		m_PopupFB.PopupOn();
	}

	private void HelloPopup() {

		Singleton<SoundManager>.Instance.PlaySound(5);
	
		m_PopupHello.PopupOn();
	}

	private void HelloLink() {

		Singleton<SoundManager>.Instance.PlaySound(5);

		m_PopupHello.PopupOff();
		UnityEngine.Application.OpenURL("market://details?id=com.example.friendapp");
	}

	/// <summary>
	/// Passes the stored GameMode, 0 to 4 after a normal stage, to pick the tutorial page.
	/// </summary>
	private void Tutorial() {

		Singleton<SoundManager>.Instance.PlaySound(5);

		m_TutorialPopup.PopupOn();
		m_TutorialPopup.GetComponent<TutorialControl>().SetTutorial(PlayerPrefs.GetInt("GameMode"));
	}
	/// <summary>
	/// The scale collapses only after the 0.2 s fade, through the 0.3 s delay.
	/// </summary>
	private void TutorialImage() {
		TweenAlpha.Begin(m_TutorialImage, 0.2f, 0).delay = 0;
		TweenScale.Begin(m_TutorialImage, 0.2f, Vector3.zero).delay = 0.3f;
	}

	/// <summary>
	/// The clicked button's collider is disabled first, so repeated clicks cannot grant the 30
	/// Mineral reward again.
	/// </summary>
	private void TVEvent(GameObject go) {

		go.collider.enabled = false;

		Singleton<SoundManager>.Instance.PlaySound(5);

		m_PopupTVEvent.PopupOff();
		m_PopupTVEventR.PopupOn();

		PlayerPrefs.SetInt("Mineral", Mathf.Clamp(PlayerPrefs.GetInt("Mineral") + 30,0,int.MaxValue));
	}

	private void ReviewEvent(GameObject go) {

		go.collider.enabled = false;

		UnityEngine.Application.OpenURL("market://details?id=com.example.mainapp");
		
		Singleton<SoundManager>.Instance.PlaySound(5);
		
		m_PopupReviewEvent.PopupOff();
		m_PopupReviewEventR.PopupOn();

		PlayerPrefs.SetInt("Mineral", Mathf.Clamp(PlayerPrefs.GetInt("Mineral") + 10,0,int.MaxValue));
		// Stops Init from offering the review popup again.
		PlayerPrefs.SetInt("ReviewEvent", 1);
	}

	private void RalratroSDEvent(GameObject go) {

		go.collider.enabled = false;
		
		UnityEngine.Application.OpenURL("market://details?id=com.example.sdapp");
		
		Singleton<SoundManager>.Instance.PlaySound(5);
		
		m_PopupRalratroSDEvent.PopupOn();
		
		PlayerPrefs.SetInt("Mineral", Mathf.Clamp(PlayerPrefs.GetInt("Mineral") + 30,0,int.MaxValue));
		// Keeps the banner hidden on later visits, since Init shows it only while this flag is 0.
		PlayerPrefs.SetInt("RalratroSDEvent", 1);
	}

	/// <summary>
	/// Both coupon openers share the popup and its four input fields; only m_CouponType differs.
	/// </summary>
	private void InputCoupon() {	

		m_CouponType = 0;

		Singleton<SoundManager>.Instance.PlaySound(5);

		m_PopupOption.PopupOff();
		m_PopupAD.PopupOff();
		m_PopupCoupon.PopupOn();

		for(int i=0; i<4; ++i) {

			m_CodeInput[i].text = string.Empty;
		}
	}

	private void InputBookCoupon() {	

		m_CouponType = 1;
		
		Singleton<SoundManager>.Instance.PlaySound(5);
		
		m_PopupOption.PopupOff();
		m_PopupAD.PopupOff();
		m_PopupCoupon.PopupOn();
		
		for(int i=0; i<4; ++i) {
			
			m_CodeInput[i].text = string.Empty;
		}
	}

	private void CouponResult() {

		Singleton<SoundManager>.Instance.PlaySound(5);

		StartCoroutine(SendProcess());
	}

	/// <summary>
	/// Posts the code as four upper-cased fields joined by hyphens, so ab12, cd34, ef56 and gh78
	/// become AB12-CD34-EF56-GH78. It sends a request id chosen by m_CouponType and the device
	/// identifier, then waits for the reply. "0" means accepted, "1" a wrong code, "2" a code
	/// already used, and any other text is shown as a send error.
	/// </summary>
	private IEnumerator SendProcess() {

		WWWForm form = new WWWForm();

		string serial = m_CodeInput[0].text.ToUpper()+"-"+m_CodeInput[1].text.ToUpper()+"-"+m_CodeInput[2].text.ToUpper()+"-"+m_CodeInput[3].text.ToUpper();
		
		if(m_CouponType == 0) {

			form.AddField("req_id", "register_serial");
		}
		else {

			form.AddField("req_id", "register_sticker");
		}

		form.AddField("serial", serial);
		form.AddField("user", SystemInfo.deviceUniqueIdentifier);
		
		WWW www = new WWW("http://coupon.game.example:8282", form);
		yield return www;

		if(www.text != null) {

			string result = www.text;

			switch(result) {
				
			case "0" :
				
				m_PopupCoupon.PopupOff();
				// The lobby is paused before the reward popup opens. A serial coupon opens the
				// event popup; a sticker coupon grants a card and sets StickerBook.
				m_LobbyControl.PauseLobby ();

				if(m_CouponType == 0) {
					
					m_PopupEvent.PopupOn();
					m_PopupEvent.GetComponent<EventControl>().Init();
				}

				if(m_CouponType == 1) {
					
					m_PopupGetCard.PopupOn();
					m_PopupGetCard.GetComponent<GetCard>().SetCard(3, 1);
					UnityEngine.PlayerPrefs.SetInt("StickerBook", 1);
				}
				break;
				
			case "1" :
				
				m_ResultCoupon.text = "쿠폰 번호를 잘못 입력하셨습니다!";
				m_ResultCoupon.transform.localPosition = new Vector3(0,40,0);
				
				for(int i=0; i<m_RewardSprite.Length; ++i) {
					
					m_RewardSprite[i].gameObject.SetActive(false);
				}
				
				m_PopupResult.PopupOn();
				m_PopupCoupon.PopupOff();
				break;
				
			case "2" :
				
				m_ResultCoupon.text = "이미 사용하신 쿠폰 번호를 입력하셨습니다!";
				m_ResultCoupon.transform.localPosition = new Vector3(0,40,0);
				
				for(int i=0; i<m_RewardSprite.Length; ++i) {
					
					m_RewardSprite[i].gameObject.SetActive(false);
				}
				
				m_PopupResult.PopupOn();
				m_PopupCoupon.PopupOff();
				break;
				
			default:
				
				m_ResultCoupon.text = "전송 오류.. 다시 시도해주세요.";
				m_ResultCoupon.transform.localPosition = new Vector3(0,40,0);
				
				for(int i=0; i<m_RewardSprite.Length; ++i) {
					
					m_RewardSprite[i].gameObject.SetActive(false);
				}
				
				m_PopupResult.PopupOn();
				m_PopupCoupon.PopupOff();
				break;
			}
		}
	}

	/// <summary>
	/// Clearing m_bEnabled makes Update wait for READY_STAGE again, so Init runs on the next return
	/// to the map.
	/// </summary>
	private void NextStep() {

		m_bEnabled = false;
		m_StageInfo.CloseStageInfo();

		m_LobbyControl.SetState(2);

		Singleton<SoundManager>.Instance.PlaySound(5);
	}

	private void BonusGame() {

		if(m_bEnabled == false)
			return;

		// Bonus entries start at 35, so PlayStage 36 reads StarScore1. Entering costs 5 stars;
		// with fewer, the star popup opens and nothing is spent.
		string starScore = "StarScore"+(PlayerPrefs.GetInt("PlayStage")-35).ToString();

		if(PlayerPrefs.GetInt(starScore) < 5) {

			m_PopupStar.PopupOn();
		}
		else {

			m_bEnabled = false;

			m_BonusInfo.CloseStageInfo();

			m_LobbyControl.SetState(LobbyControl.STATE.LUCKY_SELECT);

			Singleton<SoundManager>.Instance.PlaySound(5);

			PlayerPrefs.SetInt(starScore, Mathf.Clamp(PlayerPrefs.GetInt(starScore) - 5, 0, int.MaxValue));

		}
	}

	private string AddComma(string number) {
		
		for(int j=0; j<100; ++j) {
			
			if(number.Length - ((j+1)*3 + j) > 0) {
				
				number = number.Insert(number.Length - ((j+1)*3 + j), ",");	
			}
			else {
				break;
			}
		}
		
		return number;
	}
}

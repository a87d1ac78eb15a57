/*
 * Fills and shows a stage detail panel. SetStageInfo reads one stage's mission target, rewards and
 * star thresholds from the RalratroData singleton and its best score from PlayerPrefs. It writes
 * them into the labels and sprites, then tweens the panel in; CloseStageInfo tweens it out. The
 * background's collider works as the open flag: SetStageInfo refuses to run while it is enabled,
 * and only CloseStageInfo disables it, so the two calls must alternate.
 */
using UnityEngine;

public class StageInfo : MonoBehaviour {

	public UILabel m_StageLabel;
	public UILabel[] m_ScoreLimit;
	public UILabel[] m_RewardList;
	public UISprite[] m_RewardIcon;
	public UISprite  m_ModeIcon;
	public UILabel  m_MissionLabel;
	public UILabel m_BestScore;
	public GameObject m_BackGround;

	/// <summary>
	/// True between SetStageInfo and CloseStageInfo; StageSelect reads it to ignore map clicks
	/// while the panel is open.
	/// </summary>
	public bool m_bEnabled;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetStageInfo(int stage) {

		if(m_BackGround.collider.enabled == true) {
			return;
		}

		m_bEnabled = true;

		string[] StageMode = {
			"time001", 
			"gold001",  
			"hurdle001", 
			"chase001", 
			"ball001"
		};

		// stage%5 picks the mission wording, since stages cycle through five modes; stage 7 gets
		// the third wording with m_nMission[7].
		switch(stage%5) {
			case 0:
				m_MissionLabel.text = AddComma(Singleton<RalratroData>.Instance.m_nMission[stage].ToString()) + "m 주행";
				break;
			case 1:
				m_MissionLabel.text = "아이템 " + AddComma(Singleton<RalratroData>.Instance.m_nMission[stage].ToString()) + "개 획득";
				break;
			case 2:
				m_MissionLabel.text = AddComma(Singleton<RalratroData>.Instance.m_nMission[stage].ToString()) + "개 장애물 회피";
				break;
			case 3:
				m_MissionLabel.text = AddComma(Singleton<RalratroData>.Instance.m_nMission[stage].ToString()) + "대 목표 파괴";
				break;
			case 4:
				m_MissionLabel.text = "에너지볼로 " + AddComma(Singleton<RalratroData>.Instance.m_nMission[stage].ToString()) + "대 파괴";
				break;
		}
			
		// Rewards are stored three per group of five stages: stage 7 gives 7/5*3 = 3, so indices
		// 3, 4 and 5. The F table with three distinct icons is used only when stage equals the
		// stored OpenMode value; any other stage uses the R table with one repeated icon.
		if(PlayerPrefs.GetInt("OpenMode") == stage) {

			m_RewardList[0].text = "X " + AddComma(Singleton<RalratroData>.Instance.m_nRewardF[stage/5*3].ToString());
			m_RewardList[1].text = "X " + AddComma(Singleton<RalratroData>.Instance.m_nRewardF[stage/5*3+1].ToString());
			m_RewardList[2].text = "X " + AddComma(Singleton<RalratroData>.Instance.m_nRewardF[stage/5*3+2].ToString());
			m_RewardIcon[0].spriteName = "lobyscene_bonus_icon_000";
			m_RewardIcon[1].spriteName = "lobyscene_bonus_icon_001";
			m_RewardIcon[2].spriteName = "lobyscene_bonus_icon_002";
		}
		else {
			m_RewardList[0].text = "X " + AddComma(Singleton<RalratroData>.Instance.m_nRewardR[stage/5*3].ToString());
			m_RewardList[1].text = "X " + AddComma(Singleton<RalratroData>.Instance.m_nRewardR[stage/5*3+1].ToString());
			m_RewardList[2].text = "X " + AddComma(Singleton<RalratroData>.Instance.m_nRewardR[stage/5*3+2].ToString());

			m_RewardIcon[0].spriteName = "lobyscene_bonus_icon_001";
			m_RewardIcon[1].spriteName = "lobyscene_bonus_icon_001";
			m_RewardIcon[2].spriteName = "lobyscene_bonus_icon_001";
		}

		m_ScoreLimit[0].text = AddComma(Singleton<RalratroData>.Instance.m_nScoreStar1[stage].ToString())+ "점";
		m_ScoreLimit[1].text = AddComma(Singleton<RalratroData>.Instance.m_nScoreStar2[stage].ToString())+ "점";
		m_ScoreLimit[2].text = AddComma(Singleton<RalratroData>.Instance.m_nScoreStar3[stage].ToString())+ "점";

		m_StageLabel.text = "STAGE " + (stage+1).ToString();

		m_ModeIcon.spriteName = "lobyscene_stage_mode_" + StageMode[stage%5];

		m_BestScore.text = AddComma(PlayerPrefs.GetInt("BestScore" + stage.ToString()).ToString()) +"점";

		m_BackGround.collider.enabled = true;

		Singleton<TweenManager>.Instance.TABegin(m_BackGround, 0.2f, 0.5f);
		Singleton<TweenManager>.Instance.TABegin(gameObject, 0.2f, 1.0f);
		Singleton<TweenManager>.Instance.TSBegin(gameObject, 0.2f, Vector3.one);
	}

	public void CloseStageInfo() {

		m_bEnabled = false;

		m_BackGround.collider.enabled = false;

		Singleton<TweenManager>.Instance.TABegin(m_BackGround, 0.2f, 0);
		Singleton<TweenManager>.Instance.TABegin(gameObject, 0.2f, 0);
		Singleton<TweenManager>.Instance.TSBegin(gameObject, 0.2f, Vector3.zero);
	}

	/// <summary>
	/// Inserts a comma before every third digit from the right. For "1234567", j=0 inserts at 7-3=4
	/// giving "1234,567", j=1 inserts at 8-7=1 giving "1,234,567", and j=2 finds 9-11 not positive
	/// and stops; "123" comes back unchanged.
	/// </summary>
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

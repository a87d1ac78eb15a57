/*
 * Fills and opens a stage bonus popup. SetBonusInfo writes the stage title, the stored star score,
 * the stage range text and the eight reward rows of one stage group, then fades the panel in;
 * CloseStageInfo fades it out. The background's collider is the open flag shared by both methods,
 * so SetBonusInfo does nothing while the popup is already open.
 */
using UnityEngine;

public class BonusInfo : MonoBehaviour
{
	public UILabel m_StageLabel;// 제목 : 스테이지이름
	public UILabel m_StarScore; // 정보 : 현재획득 점수
	public UILabel m_InfoLabel; // 정보 : 안내 문구

	public UILabel[] m_RewardList; // 보상 : 목록 UILabel
	public UISprite[] m_RewardIcon; // 보상 : 목록 카드타입 표시

	public GameObject m_BackGround;

	public bool m_bEnabled;

	/// <summary>
	/// Same rows as BonusGame's m_nBonusItemIcon; keep them identical so the popup lists what the
	/// reel can pay.
	/// </summary>
	private static int[] m_nBonusIcon = new int[] {
		// 스테이지1 보상목록
		0,1,2,5,7,11,3,14,
		// 스테이지2 보상목록
		0,1,3,4,6,15,18,19,
		// 스테이지3 보상목록
		0,1,6,8,9,16,20,21,
		// 스테이지4 보상목록
		0,1,8,10,12,16,17,22,
		// 스테이지5 보상목록
		0,1,9,12,13,17,23,24,
		// 스테이지6 보상목록
		0,1,12,13,25,27,28,29,
		// 스테이지7 보상목록
		0,1,13,25,26,27,30,31,
	};
	/// <summary>
	/// Icon category per slot, aligned with m_nBonusIcon: 0 for cube ids, 1 for gold, 2 for mineral
	/// and 3 for card ids, so id 15 maps to 2.
	/// </summary>
	private static int[] m_nBonusCategory = new int[] {
		// 스테이지1 보상목록
		0,0,1,1,1,1,1,2,
		// 스테이지2 보상목록
		0,0,1,1,1,2,3,3,
		// 스테이지3 보상목록
		0,0,1,1,1,2,3,3,
		// 스테이지4 보상목록
		0,0,1,1,1,2,2,3,
		// 스테이지5 보상목록
		0,0,1,1,1,2,3,3,
		// 스테이지6 보상목록
		0,0,1,1,1,2,3,3,
		// 스테이지7 보상목록
		0,0,1,1,1,2,3,3,
	};
	private static string[] m_nBonusList = new string[] { 
		"큐브 +1",
		"큐브 +2",
		"골드 +100",
		"골드 +1,000",
		"골드 +1,500",
		"골드 +200",
		"골드 +2,000",
		"골드 +300",
		"골드 +3,000",
		"골드 +4,000",
		"골드 +4,500",
		"골드 +500",
		"골드 +6,000",
		"골드 +8,000",
		"미네랄 +1",
		"미네랄 +2",
		"미네랄 +3",
		"미네랄 +5",
		"테로 B급",
		"베노사 B급",
		"나백작 B급",
		"윙톡 B급",
		"타나토스 A급",
		"타이탄 A급",
		"에반 A급",
		"골드 +10,000",
		"골드 +12,000",
		"미네랄 +10",
		"테로 A급",
		"베노사 A급",
		"킹죠스 A급",
		"피닉스 A급"
	};

	void Start()
	{

	}

	void Update()
	{

	}
	
	public void SetBonusInfo(int stage, int star)
	{
		if (m_BackGround.GetComponent<Collider>().enabled == true) return;

		m_bEnabled = true;
		
		m_StageLabel.text = "STAGE " + (stage + 1);
		// The key is "StarScore" followed by the stage number, e.g. "StarScore2".
		m_StarScore.text = PlayerPrefs.GetInt("StarScore" + stage) + "P";

		// Each group covers five stages, so stage 2 reads "11~15".
		m_InfoLabel.text = (stage * 5 + 1) + "~" + (stage * 5 + 5) + " 스테이지에서 획득한 포인트로 특별한 보상을 얻을 수 있습니다.";
		// stage must be 0-6 to keep stage*8+7 inside the 56-entry tables. Row k shows the name of
		// slot k's reward id.
		m_RewardList[0].text = m_nBonusList[m_nBonusIcon[0 + stage * 8]];
		m_RewardList[1].text = m_nBonusList[m_nBonusIcon[1 + stage * 8]];
		m_RewardList[2].text = m_nBonusList[m_nBonusIcon[2 + stage * 8]];
		m_RewardList[3].text = m_nBonusList[m_nBonusIcon[3 + stage * 8]];
		m_RewardList[4].text = m_nBonusList[m_nBonusIcon[4 + stage * 8]];
		m_RewardList[5].text = m_nBonusList[m_nBonusIcon[5 + stage * 8]];
		m_RewardList[6].text = m_nBonusList[m_nBonusIcon[6 + stage * 8]];
		m_RewardList[7].text = m_nBonusList[m_nBonusIcon[7 + stage * 8]];

		// Category 1 gives "lobyscene_bonus_icon_001".
		m_RewardIcon[0].spriteName = "lobyscene_bonus_icon_" + m_nBonusCategory[0 + stage * 8].ToString("000");
		m_RewardIcon[1].spriteName = "lobyscene_bonus_icon_" + m_nBonusCategory[1 + stage * 8].ToString("000");
		m_RewardIcon[2].spriteName = "lobyscene_bonus_icon_" + m_nBonusCategory[2 + stage * 8].ToString("000");
		m_RewardIcon[3].spriteName = "lobyscene_bonus_icon_" + m_nBonusCategory[3 + stage * 8].ToString("000");
		m_RewardIcon[4].spriteName = "lobyscene_bonus_icon_" + m_nBonusCategory[4 + stage * 8].ToString("000");
		m_RewardIcon[5].spriteName = "lobyscene_bonus_icon_" + m_nBonusCategory[5 + stage * 8].ToString("000");
		m_RewardIcon[6].spriteName = "lobyscene_bonus_icon_" + m_nBonusCategory[6 + stage * 8].ToString("000");
		m_RewardIcon[7].spriteName = "lobyscene_bonus_icon_" + m_nBonusCategory[7 + stage * 8].ToString("000");
		
		// Set only after the rows are filled; this is the flag checked at the top.
		m_BackGround.GetComponent<Collider>().enabled = true;

		Singleton<TweenManager>.Instance.TABegin(m_BackGround, 0.2f, 0.5f);
		Singleton<TweenManager>.Instance.TABegin(gameObject, 0.2f, 1f);
		Singleton<TweenManager>.Instance.TSBegin(gameObject, 0.2f, Vector3.one);
	}

	public void CloseStageInfo()
	{
		m_bEnabled = false;
		m_BackGround.GetComponent<Collider>().enabled = false;

		Singleton<TweenManager>.Instance.TABegin(m_BackGround, 0.2f, 0f);
		Singleton<TweenManager>.Instance.TABegin(gameObject, 0.2f, 0f);
		Singleton<TweenManager>.Instance.TSBegin(gameObject, 0.2f, Vector3.zero);
	}

	string AddComma(string number) //scoreLabel를 3자리 단위로 ,로 구분하기
	{
		for (int i = 0; i < 100; i++)
		{
			// Each comma lengthens the string, so the offset from the end is 3 digits per group
			// plus the i commas already added. For "1234567", i=0 inserts at 4, i=1 inserts at 1
			// giving "1,234,567", and i=2 returns. Strings of three or fewer characters come back
			// unchanged.
			if (number.Length - ((i + 1) * 3 + i) > 0) number = number.Insert(number.Length - ((i + 1) * 3 + i), ",");
			else return number;
		}
		return number;
	}
}

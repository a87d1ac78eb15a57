/*
 * Runs the player's racing character for one play session, both in staged missions and in the
 * endless ranking run. Start picks the matching character object, builds its stats from saved
 * choices, equipped cards and item counts, and sets the mission; Update then drives the HUD,
 * steering, booster gauge, robot skill ticks and the per-mode mission check every frame.
 * Collisions in OnTriggerEnter and the two self-restarting coroutines Slipstream and Slingshot
 * feed the counters, scores and booster gauge that the mission checks read. TransformMacard turns
 * the car into a robot and SkillProcess plays the character's skill until ReturnVehicle turns it
 * back. When a run ends, MissionClear or MissionFail starts SetGameResultUI, which computes final
 * scores, grants rewards and writes progress back to PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// The speed, armor, acceleration and transform state this class changes (m_fSpeed, m_nArmor,
/// m_nAccel, m_nMaxSpeed, m_nAddMaxSpeed, m_bTransform and others) are inherited members, along
/// with helpers such as MakeEffect and GetPosition.
/// </summary>
public class ObjectRalratro : ObjectBase
{
	/// <summary>
	/// Member order must follow the character order of the saved selection, since Start matches the
	/// enum's integer against it: EVAN is 0 and KAION is 19.
	/// </summary>
	public enum eRALRATRO_TYPE
	{
		EVAN,
		TANATOS,
		TITAN,
		PHOENIX,
		TERO,
		WINGTOK,
		VENOSA,
		KINGJAWS,
		KANGSI,
		IEARL,
		SHUMA,
		ALTA,
		MIRINAE,
		MUGAN,
		CROKY,
		TADOR,
		PICO,
		KURUGI,
		KRAKEN,
		KAION,
	};

	/// <summary>
	/// Set per scene object; it decides which SkillProcess branch runs and whether this object
	/// stays active.
	/// </summary>
	public eRALRATRO_TYPE	m_eRalratroType;

	public Transform	m_UIRoot;

	public GameObject	m_Emoticon;

	public UILabel		m_BestTimeLabel;
	public UILabel		m_TimeLabel;
	public UILabel		m_CoinLabel;
	public UILabel		m_SpeedLabel;
	public UILabel		m_ScoreLabel;
	public UILabel		m_CarMileage;

	/// <summary>
	/// Coins picked up this run. AddBonus can add 15 or 30, and SetGameResultUI multiplies the
	/// total before crediting it to "Gold".
	/// </summary>
	public int			m_nCoinCount;
	/// <summary>
	/// Seconds left in the run. Start sets it to m_fMissionTime, the mission methods count it down
	/// each frame, each new ranking level adds 20 and AddBonus can add 10 or 15.
	/// </summary>
	public float		m_fPlayTime;
	/// <summary>
	/// Distance in metres, recomputed each playing frame in Update as the z position times 5 minus
	/// m_fStartPos.
	/// </summary>
	int					m_nMileage;
	int					m_nItemCount;
	public int			m_nObstacleCount;
	public int			m_nChaseCount;
	int					m_nBestBallCombo;
	public int			m_nBallCombo;
	public int			m_nScore;
	/// <summary>
	/// The value of the current mission counter that has already been turned into score. Each frame
	/// the mission method adds (counter minus m_nScoreBackup) times a rate and then catches this
	/// up, so each rise of the counter is scored once; SetGameMission sets it back to 0 together
	/// with the counters.
	/// </summary>
	int					m_nScoreBackup;
	/// <summary>
	/// Score of a ranking run, kept apart from m_nScore; bumps, coins and slingshots add to both,
	/// at different rates.
	/// </summary>
	int					m_nScoreRanking;
	/// <summary>
	/// Target the active mission compares against. The 7900 start value is replaced in Start from
	/// the stage table, or by SetGameMission in ranking play, and when a stage run ends the mission
	/// methods overwrite it with the value actually reached.
	/// </summary>
	int					m_nMission = 7900;
	/// <summary>
	/// Coin set of the last coin touched; a coin from a different set restarts m_nCoinCombo at 0 in
	/// OnTriggerEnter.
	/// </summary>
	int					m_nLastCoinSet;
	int					m_nCoinCombo;
	/// <summary>
	/// Overwritten in Start with 90 seconds plus 10 per unit of instant item 4.
	/// </summary>
	float				m_fMissionTime = 150.0f;

	public GameObject	m_Vehicle;
	public GameObject	m_Robot;
	/// <summary>
	/// Top speed and acceleration from the character table plus card options. ReturnVehicle
	/// restores m_nMaxSpeed and m_nAccel to these after a skill, and Slipstream resets m_nAccel to
	/// the base on every tick.
	/// </summary>
	public int			m_nBaseMaxSpeed = 173;
	public int			m_nBaseAccelSpeed = 32;

	/// <summary>
	/// Set by the Slipstream coroutine while an NPC or rival is within 15 units straight ahead;
	/// m_fSpaceStream keeps the last measured gap until Slingshot consumes it.
	/// </summary>
	bool				m_bSlipstream;
	float				m_fSpaceStream = 0f;
	int					m_nLimit;

	public GameObject	m_UIClear;
	public GameObject	m_UIFail;
	public GameObject	m_ResultStage;
	public GameObject	m_ResultRanking;
	public GameObject	m_GameResultBG;

	public UILabel		m_MissionLabel;


	/// <summary>
	/// Mileage origin, stored already multiplied by 5 so it subtracts directly in the mileage
	/// formula. Update keeps moving it until the game starts, and SetGameMission resets it for each
	/// new ranking level.
	/// </summary>
	public float		m_fStartPos;

	public Transform	m_GoalLine;

	public bool			m_bSkillRed	= false;
	public bool			m_bSkillBlue	= false;
	/// <summary>
	/// m_bSkillBlack, when true, makes front NPC contacts cost no armor in OnTriggerEnter;
	/// transforming, booster mode and MissionClear raise it, and ReturnVehicle or the end of
	/// booster mode lowers it.
	/// </summary>
	public bool			m_bSkillBlack	= false;

	/// <summary>
	/// Set by MissionClear and MissionFail; only the first of these calls starts the result flow,
	/// later ones just reapply the slowdown.
	/// </summary>
	bool				m_bGameOver		= false;

	public GameObject	m_fxCarBooster;
	public GameObject	m_fxSpeedTrail;
	public GameObject	m_fxTransform;
	public GameObject	m_fxCrash;

	public GameObject	m_fxSkillRed;
	public GameObject	m_fxSkillBlue;
	public GameObject	m_fxSkillBlack;

	public GameObject	m_fxSkillA;
	public GameObject	m_fxSkillB;
	public GameObject	m_fxSkillC;
	public GameObject	m_fxSkillD;
	public GameObject	m_fxSkillE;

	public GameObject	m_fxBoosterStreamBlue;
	public GameObject	m_fxBoosterTrailBlue;

	public AudioSource	m_EngineSource;
	public AudioClip[]	m_EngineSound;

	public ObjectRival	m_ObjectRival;
	/// <summary>
	/// m_fVehicleTimer is the phase of the car's vertical bob, advanced with speed each frame.
	/// </summary>
	float				m_fVehicleTimer;
	/// <summary>
	/// Seconds since the current transform. Update advances it only while it is 0 or more, so a
	/// skill tick that sets it to -1 freezes it and that tick's threshold cannot pass again until
	/// the next transform resets it to 0.
	/// </summary>
	float				m_fRobotTimer;
	
	/// <summary>
	/// Booster gauge, filled in steps by bumps, coin combos, items, slingshots and bonuses. At 1.0
	/// or more Update enters booster mode, which drains it by 0.2 per second, so a gauge of exactly
	/// 1.0 lasts about 5 seconds.
	/// </summary>
	float				m_fBooster;
	public UISprite		m_BoosterGage;
	public GameObject	m_BoosterEffect;
	public bool			m_bBoostermode = false;

	public UISkillGage	m_SkillGage;

	public TechniqueUI	m_TechniqueUI;

	public GameObject	m_ScorePrint;

	/// <summary>
	/// Maximum armor, shown after the slash of the armor label; crashes and bonuses change m_nArmor
	/// only.
	/// </summary>
	int					m_nBaseArmor;
	int					m_nBaseEnergy;
	/// <summary>
	/// Hard speed cap, applied to m_fSpeed at the end of every playing Update frame.
	/// </summary>
	int					m_nLimitSpeed;

	public Transform	m_WheelBase;
	public Transform	m_WheelFront;
	public Transform	m_WheelRear;

	/// <summary>
	/// Bumps and slingshots performed; the results show it, and stage scoring weighs it 5 times a
	/// coin.
	/// </summary>
	int					m_nTechnique;
	float				m_fTapTimer;
	float				m_fBallTimer;

	/// <summary>
	/// Skill card stocks; PlaySkill1 and PlaySkill2 spend them, SKILLCARD pickups and AddBonus
	/// refill them.
	/// </summary>
	public int			m_nSkillCount1;
	public int			m_nSkillCount2;

	/// <summary>
	/// Which skill, 0 or 1, the robot is running; Update ticks SkillProcess with m_nSkillIndex × 2
	/// + 1.
	/// </summary>
	int					m_nSkillIndex;

	/// <summary>
	/// -1 during stage play. In ranking play SetGameMission sets it to the drawn mission type 0 to
	/// 5, and several branches test it against -1 to choose stage or ranking behaviour.
	/// </summary>
	public int			m_nRankingMode = -1;
	/// <summary>
	/// Levels cleared in the current ranking run; it selects the mission target, the time shown on
	/// results and how many level_bonus entries are paid.
	/// </summary>
	int					m_nRankingLevel;
	/// <summary>
	/// Slingshots performed; it is the counter of ranking mission type 5 and is reset at each new
	/// level.
	/// </summary>
	int					m_nSlingshotCount;

	public GameObject	m_LevelUpTexture;
	public GameObject	m_MissionTexture;
	public GameObject	m_MissionEffect;

	public UISprite		m_RalratroSprite;

	public TweenScale	m_TeroShadow;

	/// <summary>
	/// Bonus texts shown by AddBonus; the position of each text matches the case of the same number
	/// in its switch, so one cannot be reordered without the other.
	/// </summary>
	string[]			m_BonusList = new string[] { "골드 +15", "골드 +30", "내구도 +10", "내구도 +15", "부스터 +10%", "부스터 +15%", "스킬카드 +1", "스킬카드 +2", "시간 +10초", "시간 +15초" };

	void Start ()
	{
		// PlayerPrefs "Ralratro" holds three consecutive entries per character, so dividing by 3
		// gives the eRALRATRO_TYPE index. Every character object in the scene runs this check, and
		// only the one that matches stays active.
		if(PlayerPrefs.GetInt("Ralratro") / 3 != (int)m_eRalratroType)
		{
			gameObject.SetActive(false);
			return;
		}

		// Character portrait sprite with the index formatted to three digits: index 4 gives
		// "ingamescene_ch_ch004".
		m_RalratroSprite.spriteName = "ingamescene_ch_ch" + (PlayerPrefs.GetInt("Ralratro") / 3).ToString("000");
		
		// Instant item counts from RalratroData are used by slot throughout this class: 0 and 1
		// start the skill stocks, 2 absorbs crashes, 3 adds armor, 4 adds time, 5 pre-fills the
		// booster, 6 raises final scores, 7 multiplies coins and 8 speeds up booster gain.
		m_nSkillCount1 = (Singleton<RalratroData>.Instance.m_nInstantItem[0]);
		m_nSkillCount2 = (Singleton<RalratroData>.Instance.m_nInstantItem[1]);

		// Pilot 4 gets one extra card of a random kind; integer Random.Range excludes its upper
		// bound, so it returns 0 or 1 with equal chance.
		if(PlayerPrefs.GetInt("Pilot") == 4)
		{
			if(UnityEngine.Random.Range(0, 2) == 0)
			{
				m_nSkillCount1++;
			}
			else
			{
				m_nSkillCount2++;
			}
		}

		// One bonus per stat slot: 0 top speed, 1 acceleration, 2 speed limit, 3 armor; slots with
		// no equipped card stay 0.
		int[] nCardOption = new int[4];
		// Each saved card value packs a level in steps of 100000 and an equipped flag of 10000 on
		// top of the card index.
		for(int i = 0; i < PlayerPrefs.GetInt("Card"); i ++)
		{
			int nCardIndex = PlayerPrefs.GetInt("CardInventory" + i.ToString("000"));

			bool bEquip = false;
			int nLevel = 0;

			// At most one level check can match, since subtracting the larger step leaves less
			// than 100000. Tracing 310025: it is at least 300000, so level 3 with 10025 left; that
			// is at least 10000, so the card is equipped with index 25.
			if(nCardIndex >= 500000)	{ nCardIndex -= 500000; nLevel = 5; }
			if(nCardIndex >= 400000)	{ nCardIndex -= 400000; nLevel = 4; }
			if(nCardIndex >= 300000)	{ nCardIndex -= 300000; nLevel = 3; }
			if(nCardIndex >= 200000)	{ nCardIndex -= 200000; nLevel = 2; }
			if(nCardIndex >= 100000)	{ nCardIndex -= 100000; nLevel = 1; }
			if(nCardIndex >= 10000)	{ bEquip = true; nCardIndex -= 10000; }

			// Cards come in blocks of 12 per character and index % 4 picks the stat slot, so index
			// 25 belongs to character 2 and fills slot 1. When two equipped cards share a slot,
			// the later one in the inventory replaces the earlier.
			if(bEquip && (nCardIndex / 12) == PlayerPrefs.GetInt("Ralratro") / 3)
			{
				// Each level adds 20% before flooring: a base option of 10 at level 3 gives
				// floor(10 × 1.6) = 16.
				nCardOption[nCardIndex % 4] = Mathf.FloorToInt(Singleton<RalratroData>.Instance.m_nCardOption[nCardIndex] * (1 + (nLevel * 0.2f)));
			}
		}

		// The character stat tables are indexed by the full "Ralratro" value, not the value divided
		// by 3, so each of the three entries per character has its own stats.
		m_nBaseMaxSpeed = Singleton<RalratroData>.Instance.m_nSpeed[PlayerPrefs.GetInt("Ralratro")] + nCardOption[0];
		m_nBaseAccelSpeed = Singleton<RalratroData>.Instance.m_nAccel[PlayerPrefs.GetInt("Ralratro")] + nCardOption[1];
		m_nLimitSpeed = Singleton<RalratroData>.Instance.m_nMaxSpeed[PlayerPrefs.GetInt("Ralratro")] + nCardOption[2];
		// Armor also gains 30 per unit of instant item 3, so 2 units on a base of 100 give 160
		// before the card bonus.
		m_nBaseArmor = Singleton<RalratroData>.Instance.m_nArmor[PlayerPrefs.GetInt("Ralratro")] + Singleton<RalratroData>.Instance.m_nInstantItem[3] * 30 + nCardOption[3];
		m_nBaseEnergy = 500;
		// Armor and energy start full; m_nArmor is the value crashes lower and the mission checks
		// test against 0.
		m_nArmor = m_nBaseArmor;
		m_fEnergy = 500;

		// Two units of item 4 give 90 + 20 = 110 seconds.
		m_fMissionTime = 90 + Singleton<RalratroData>.Instance.m_nInstantItem[4] * 10;
		m_fPlayTime = m_fMissionTime;

		// Each unit pre-fills a quarter of the gauge; four units reach 1.0, so booster mode starts
		// on the first playing frame.
		m_fBooster = Singleton<RalratroData>.Instance.m_nInstantItem[5] * 0.25f;

		// These labels are set here because Update returns before refreshing them until the game
		// starts.
		m_BestTimeLabel.text = PrintTime(Mathf.Clamp(m_fPlayTime, 0, float.MaxValue));
		m_TimeLabel.text = Mathf.Clamp(m_nArmor, 0, int.MaxValue) + "/" + m_nBaseArmor;

		// Game mode 6 is the ranking run, whose target comes from SetGameMission instead of the
		// per-stage table.
		if(PlayerPrefs.GetInt("GameMode") != 6)
		{
			m_nMission = Singleton<RalratroData>.Instance.m_nMission[PlayerPrefs.GetInt("PlayStage")];
		}

		switch(PlayerPrefs.GetInt("GameMode"))
		{
			case 0:
				m_MissionLabel.text = "Mission : " + AddComma(m_nMission.ToString()) + "m를 주행하세요.";
				m_CarMileage.transform.parent.GetComponent<UILabel>().text = "주행거리";
				m_CarMileage.text = AddComma(m_nMileage.ToString()) + "m";
				break;
			case 1:
				m_MissionLabel.text = "Mission : 아이템 " + AddComma(m_nMission.ToString()) + "개를 획득하세요.";
				m_CarMileage.transform.parent.GetComponent<UILabel>().text = "획득아이템";
				m_CarMileage.text = AddComma(m_nItemCount.ToString()) + "개";
				break;
			case 2:
				m_MissionLabel.text = "Mission : " + AddComma(m_nMission.ToString()) + "개의 장애물을 피하세요.";
				m_CarMileage.transform.parent.GetComponent<UILabel>().text = "회피성공";
				m_CarMileage.text = AddComma(m_nObstacleCount.ToString()) + "개";
				break;
			case 3:
				m_MissionLabel.text = "Mission : " + AddComma(m_nMission.ToString()) + "대의 목표를 따라잡아 파괴하세요.";
				m_CarMileage.transform.parent.GetComponent<UILabel>().text = "파괴차량";
				m_CarMileage.text = AddComma(m_nChaseCount.ToString()) + "대";
				break;
			case 4:
				m_MissionLabel.text = "Mission : 에너지볼을 이용하여 " + AddComma(m_nMission.ToString()) + "대의 적을 파괴하세요.";
				m_CarMileage.transform.parent.GetComponent<UILabel>().text = "파괴차량";
				m_CarMileage.text = AddComma(m_nBallCombo.ToString()) + "대";
				break;
			case 6:
				// m_nRankingLevel is still 0 here, so this draws the first ranking mission without
				// the level-up resets and extra time.
				SetGameMission(m_nRankingLevel);
				break;
		}

		m_CoinLabel.text = "X" + 0;
		m_SpeedLabel.text = "0";
		m_ScoreLabel.text = "0";

		Singleton<GameManager>.Instance.m_ObjectRalratro = this;

		// Each coroutine starts a fresh copy of itself when it finishes, so starting them once
		// here keeps both running every 0.05 seconds for as long as the object runs coroutines.
		StartCoroutine(Slipstream(0.05f));
		StartCoroutine(Slingshot(0.05f));

		m_eType = eObject_TYPE.RALRATRO;

		// Hands the computed armor, acceleration and top speed to SetDriveMode after all card and
		// item bonuses are in.
		SetDriveMode(2, m_nArmor, m_nBaseAccelSpeed, m_nBaseMaxSpeed);
	}
	
	/// <summary>
	/// There are six rows of 15 levels, one row per ranking mode in SetGameMission's order:
	/// distance, items, dodges, chase, ball, slingshot. The target is mission_data[level + mode *
	/// 15], levels past the fifteenth keeping the row's last. Level 2 in mode 3 reads index 47,
	/// which is 8.
	/// </summary>
	static int[] mission_data = new int[]
	{
		2000,	2400,	2800,	3200,	3600,	4000,	4600,	5200,	5800,	6400,	7000,	7500,	8000,	8500,	9000,
		14,		17,		20,		24,		28,		32,		36,		40,		44,		48,		52,		56,		60,		65,		70,		
		15,		21,		27,		33,		39,		45,		50,		55,		60,		65,		70,		75,		80,		85,		90,		
		4,		6,		8,		10,		12,		14,		16,		18,		20,		22,		24,		26,		28,		30,		32,		
		22,		28,		34,		40,		45,		50,		55,		60,		65,		70,		76,		82,		88,		94,		100,	
		5,		7,		9,		11,		13,		15,		17,		19,		21,		23,		26,		28,		31,		32,		35,		
	};

	/// <summary>
	/// The bonus for each cleared ranking level. SetGameResultUI adds up the first m_nRankingLevel
	/// entries, the last one for each level past the fifteenth. Three cleared levels give 1000 +
	/// 5000 + 10000 = 16000.
	/// </summary>
	static int[] level_bonus = new int[]
	{
		1000,	5000,	10000,	30000,	50000,	80000,	100000,	150000,	200000,	250000,	300000,	350000,	400000,	450000,	500000	,
	};

	/// <summary>
	/// Starts ranking level `level`: resets all traffic NPCs and both balls, and for every level
	/// after the first clears the counters, moves the mileage origin to the car and adds 20
	/// seconds. It then draws a random mission type, looks up its target and rewrites the HUD
	/// labels for it.
	/// </summary>
	public void SetGameMission(int level)
	{
		for(int i = 0; i < Singleton<GameManager>.Instance.m_CarNPCPrefab.Length; i ++)
		{
			Singleton<GameManager>.Instance.m_CarNPCPrefab[i].GetComponent<ObjectNPC>().ResetNPC();
		}

		Singleton<GameManager>.Instance.m_BallPrefab[0].GetComponent<ObjectBall>().ResetBall();
		Singleton<GameManager>.Instance.m_BallPrefab[1].GetComponent<ObjectBall>().ResetBall();

		// Level 0 comes from Start, where the counters are still fresh; later levels come from
		// MissionRankingGame after a target was met.
		if(level != 0)
		{
			m_nMileage = 0;
			m_nItemCount = 0;
			m_nObstacleCount = 0;
			m_nChaseCount = 0;
			m_nBallCombo = 0;
			m_nSlingshotCount = 0;
			// Clearing the backup together with the counters keeps the next frame's score delta at
			// zero instead of negative.
			m_nScoreBackup = 0;

			// Same z × 5 scale as the mileage formula in Update, so the distance restarts at 0
			// from here.
			m_fStartPos = GetPosition().z * 5;

			m_fPlayTime += 20f;

			Singleton<TweenManager>.Instance.TABegin(m_LevelUpTexture, 0.2f, 1.0f);
			Singleton<TweenManager>.Instance.TSBegin(m_LevelUpTexture, 0.2f, Vector3.one);
		}

		Singleton<TweenManager>.Instance.TPBegin(m_MissionTexture, 0.2f, 1.2f, Vector3.up * -236.0f);
		// The last two arguments pass this object and the name of NextLvUIEnd, which shrinks and
		// fades the level texture and moves the mission texture back.
		Singleton<TweenManager>.Instance.TSBegin(m_MissionTexture, 0.2f, 1.2f, Vector3.one * 1.6f, gameObject, "NextLvUIEnd");

		// Integer Range(0, 6) yields 0 to 5, one per row of mission_data.
		m_nRankingMode = UnityEngine.Random.Range(0, 6);

		// "GameMode" follows the drawn type so Update's label switch, the slingshot gap and the
		// mode-0 speed bonus match it; type 5 stores 0, and Update then overwrites the label with
		// the slingshot count.
		PlayerPrefs.SetInt("GameMode", m_nRankingMode % 5);

		m_nMission = mission_data[Mathf.Min(level, 14) + m_nRankingMode * 15];

		switch(m_nRankingMode)
		{
			case 0:
				m_MissionLabel.text = "Level " + (level + 1) + " : " + AddComma(m_nMission.ToString()) + "m를 주행하세요.";
				m_CarMileage.transform.parent.GetComponent<UILabel>().text = "주행거리";
				m_CarMileage.text = AddComma(m_nMileage.ToString()) + "m";
				break;
			case 1:
				m_MissionLabel.text = "Level " + (level + 1) + " : 아이템 " + AddComma(m_nMission.ToString()) + "개를 획득하세요.";
				m_CarMileage.transform.parent.GetComponent<UILabel>().text = "획득아이템";
				m_CarMileage.text = AddComma(m_nItemCount.ToString()) + "개";
				break;
			case 2:
				m_MissionLabel.text = "Level " + (level + 1) + " : " + AddComma(m_nMission.ToString()) + "개의 장애물을 피하세요.";
				m_CarMileage.transform.parent.GetComponent<UILabel>().text = "회피성공";
				m_CarMileage.text = AddComma(m_nObstacleCount.ToString()) + "개";
				break;
			case 3:
				m_MissionLabel.text = "Level " + (level + 1) + " : " + AddComma(m_nMission.ToString()) + "대의 목표를 따라잡아 파괴하세요.";
				m_CarMileage.transform.parent.GetComponent<UILabel>().text = "파괴차량";
				m_CarMileage.text = AddComma(m_nChaseCount.ToString()) + "대";
				break;
			case 4:
				m_MissionLabel.text = "Level " + (level + 1) + " : 에너지볼을 이용하여 " + AddComma(m_nMission.ToString()) + "대의 적을 파괴하세요.";
				m_CarMileage.transform.parent.GetComponent<UILabel>().text = "파괴차량";
				m_CarMileage.text = AddComma(m_nBallCombo.ToString()) + "대";
				break;
			case 5:
				m_MissionLabel.text = "Level " + (level + 1) + " : 슬링샷을 " + AddComma(m_nMission.ToString()) + "회성공하세요.";
				m_CarMileage.transform.parent.GetComponent<UILabel>().text = "슬링샷";
				m_CarMileage.text = AddComma(m_nSlingshotCount.ToString()) + "회";
				break;
		}
	}

	/// <summary>
	/// Moves both announcement textures back: the level-up texture to zero scale and alpha, the
	/// mission texture to normal scale lower on screen; Update hides m_MissionEffect once that
	/// scale is exactly one.
	/// </summary>
	void NextLvUIEnd()
	{
		Singleton<TweenManager>.Instance.TSBegin(m_LevelUpTexture, 0.2f, 2.0f, Vector3.zero);
		Singleton<TweenManager>.Instance.TABegin(m_LevelUpTexture, 0.2f, 2.0f, 0f);

		Singleton<TweenManager>.Instance.TSBegin(m_MissionTexture, 0.2f, 2.0f, Vector3.one * 1);
		Singleton<TweenManager>.Instance.TPBegin(m_MissionTexture, 0.2f, 2.0f, Vector3.up * -336.0f);
	}

	/// <summary>
	/// Ends the run as cleared. Stage play shows the clear banner and opens stage results after 2
	/// seconds; ranking play opens ranking results after 1 second without the banner. Setting
	/// m_bEndGame stops Update from calling the mission checks again.
	/// </summary>
	void MissionClear()
	{
		if(m_bGameOver == false)
		{
			// TITAN's skill B effect is a fixed object toggled on and off rather than spawned, so
			// it is hidden here in case the run ends during the skill.
			if(m_eRalratroType == eRALRATRO_TYPE.TITAN && m_fxSkillB.activeSelf)
			{
				m_fxSkillB.SetActive(false);
			}

			Singleton<SoundManager>.Instance.PlaySound(28);
			if(m_nRankingMode == -1)
			{
				StartCoroutine(FadeInUI(0, m_UIClear));
				StartCoroutine(SetGameResultUI(2, true));
			}
			else
			{
				StartCoroutine(SetGameResultUI(1, true));
			}
	
			Singleton<GameManager>.Instance.m_bEndGame = true;
		}
		// Runs even when the run has already ended: top speed drops to 120, the slipstream bonus
		// is removed and m_bSkillBlack keeps crashes from costing armor.
		m_nMaxSpeed = 120;
		m_nAddMaxSpeed = 0;

		m_bSkillBlack = true;

		m_bGameOver = true;
	}

	/// <summary>
	/// Ends the run as failed, always with the stage result screen and mission false, so
	/// SetGameResultUI zeroes the score. Remaining time and energy are zeroed as well.
	/// </summary>
	void MissionFail ()
	{
		if(m_bGameOver == false)
		{
			Singleton<SoundManager>.Instance.PlaySound(29);
			StartCoroutine(FadeInUI(0, m_UIFail));
			StartCoroutine(SetGameResultUI(2, false));
			Singleton<GameManager>.Instance.m_bEndGame = true;
		}
		m_nMaxSpeed = 120;
		m_nAddMaxSpeed = 0;
		m_fPlayTime = 0;
		m_fEnergy = 0;
		m_bGameOver = true;
	}

	/// <summary>
	/// Distance mission, called each playing frame. Armor at 0 fails at once; otherwise time counts
	/// down and, once it is used up, the run clears if mileage reached the target and fails if not.
	/// After either end Update stops calling here, because m_bEndGame is set.
	/// </summary>
	void MissionTimeAttack()
	{
		if(m_nArmor <= 0)
		{
			MissionFail();
			// Once the run ends the target is replaced with the distance actually reached.
			m_nMission = m_nMileage;
		}
		else
		{
			if(m_fPlayTime > 0)
			{
				m_fPlayTime -= Time.deltaTime;
			}
			else
			{
				if(m_nMission <= m_nMileage)
				{
					MissionClear();
					m_nMission = m_nMileage;
				}
				else
				{
					MissionFail();
					m_nMission = m_nMileage;
				}
			}
		}

		// 20 points per new metre: mileage going from 100 to 103 with backup 100 adds 60.
		m_nScore += (m_nMileage - m_nScoreBackup) * 20;
		m_nScoreBackup = m_nMileage;
	}

	/// <summary>
	/// Same flow as MissionTimeAttack, with the item count as counter; each new item is worth 3000
	/// points.
	/// </summary>
	void MissionCollectItem()
	{
		if(m_nArmor <= 0)
		{
			MissionFail();
			m_nMission = m_nItemCount;
		}
		else
		{
			if(m_fPlayTime > 0)
			{
				m_fPlayTime -= Time.deltaTime;
			}
			else
			{
				if(m_nMission <= m_nItemCount)
				{
					MissionClear();
					m_nMission = m_nItemCount;
				}
				else
				{
					MissionFail();
					m_nMission = m_nItemCount;
				}
			}
		}

		m_nScore += (m_nItemCount - m_nScoreBackup) * 3000;
		m_nScoreBackup = m_nItemCount;
	}

	/// <summary>
	/// Same flow as MissionTimeAttack, with the obstacle count as counter; each new one is worth
	/// 2000 points.
	/// </summary>
	void MissionObstacleRace()
	{
		if(m_nArmor <= 0)
		{
			MissionFail();
			m_nMission = m_nObstacleCount;
		}
		else
		{
			if(m_fPlayTime > 0)
			{
				m_fPlayTime -= Time.deltaTime;
			}
			else
			{
				if(m_nMission <= m_nObstacleCount)
				{
					MissionClear();
					m_nMission = m_nObstacleCount;
				}
				else
				{
					MissionFail();
					m_nMission = m_nObstacleCount;
				}
			}
		}

		m_nScore += (m_nObstacleCount - m_nScoreBackup) * 2000;
		m_nScoreBackup = m_nObstacleCount;
	}

	/// <summary>
	/// Same flow as MissionTimeAttack, with the chase count as counter; each new one is worth 7000
	/// points.
	/// </summary>
	void MissionChaseRace()
	{
		if(m_nArmor <= 0)
		{
			MissionFail();
			m_nMission = m_nChaseCount;
		}
		else
		{
			if(m_fPlayTime > 0)
			{
				m_fPlayTime -= Time.deltaTime;
			}
			else
			{
				if(m_nMission <= m_nChaseCount)
				{
					MissionClear();
					m_nMission = m_nChaseCount;
				}
				else
				{
					MissionFail();
					m_nMission = m_nChaseCount;
				}
			}
		}

		m_nScore += (m_nChaseCount - m_nScoreBackup) * 7000;
		m_nScoreBackup = m_nChaseCount;
	}

	/// <summary>
	/// Same flow as MissionTimeAttack, with the ball combo as counter; each new one is worth 3000
	/// points.
	/// </summary>
	void MissionBounceBall()
	{
		if(m_nArmor <= 0)
		{
			MissionFail();
			m_nMission = m_nBallCombo;
		}
		else
		{
			if(m_fPlayTime > 0)
			{
				m_fPlayTime -= Time.deltaTime;
			}
			else
			{
				if(m_nMission <= m_nBallCombo)
				{
					MissionClear();
					m_nMission = m_nBallCombo;
				}
				else
				{
					MissionFail();
					m_nMission = m_nBallCombo;
				}
			}
		}

		m_nScore += (m_nBallCombo - m_nScoreBackup) * 3000;
		m_nScoreBackup = m_nBallCombo;
	}

	/// <summary>
	/// Ranking check for each playing frame. Running out of armor or time clears rather than fails,
	/// so a ranking run always ends with ranking results. The drawn type's counter is scored at its
	/// own rate and, once it reaches the target, the level rises and SetGameMission starts the next
	/// mission.
	/// </summary>
	void MissionRankingGame()
	{
		// Time must go below zero, not just reach it; the frame whose decrement crosses zero ends
		// the run on the next frame.
		if(m_nArmor <= 0 || m_fPlayTime < 0)
		{
			MissionClear();
		}
		else
		{
			m_fPlayTime -= Time.deltaTime;
		}

		switch(m_nRankingMode)
		{
			case 0:
				m_nScoreRanking += (m_nMileage - m_nScoreBackup) * 29;
				m_nScoreBackup = m_nMileage;
				if(m_nMission <= m_nMileage)
				{
					// Pre-increment passes the new level: meeting the level-2 target of 8 chases
					// in type 3 calls SetGameMission(3), which draws a new type and adds 20
					// seconds.
					SetGameMission(++m_nRankingLevel);
				}
				break;
			case 1:
				m_nScoreRanking += (m_nItemCount - m_nScoreBackup) * 4002;
				m_nScoreBackup = m_nItemCount;
				if(m_nMission <= m_nItemCount)
				{
					SetGameMission(++m_nRankingLevel);
				}
				break;
			case 2:
				m_nScoreRanking += (m_nObstacleCount - m_nScoreBackup) * 2958;
				m_nScoreBackup = m_nObstacleCount;
				if(m_nMission <= m_nObstacleCount)
				{
					SetGameMission(++m_nRankingLevel);
				}
				break;
			case 3:
				m_nScoreRanking += (m_nChaseCount - m_nScoreBackup) * 8903;
				m_nScoreBackup = m_nChaseCount;
				if(m_nMission <= m_nChaseCount)
				{
					SetGameMission(++m_nRankingLevel);
				}
				break;
			case 4:
				m_nScoreRanking += (m_nBallCombo - m_nScoreBackup) * 2639;
				m_nScoreBackup = m_nBallCombo;
				if(m_nMission <= m_nBallCombo)
				{
					SetGameMission(++m_nRankingLevel);
				}
				break;
			case 5:
				m_nScoreRanking += (m_nSlingshotCount - m_nScoreBackup) * 8439;
				m_nScoreBackup = m_nSlingshotCount;
				if(m_nMission <= m_nSlingshotCount)
				{
					SetGameMission(++m_nRankingLevel);
				}
				break;
		}
	}

	/// <summary>
	/// Frame loop. Effects, engine sound and wheel animation always run; HUD updates, steering, the
	/// skill tick, the mission check, booster logic and the final speed clamp run only between game
	/// start and game end.
	/// </summary>
	void Update ()
	{
		// Keys 1 and 2 transform directly, skipping the card decrement of PlaySkill1 and
		// PlaySkill2, and they work before the start since they sit above the early return.
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			TransformMacard(0);
		}

		if(Input.GetKeyDown(KeyCode.Alpha2))
		{
			TransformMacard(1);
		}

		// The engine loops only above speed 50; Play is called only when the source is not already
		// playing, so the clip does not restart every frame.
		if(m_fSpeed <= 50f)
		{
			m_EngineSource.Stop();
		}
		else if(m_EngineSource.isPlaying == false)
		{
			m_EngineSource.Play();
		}

		if(m_MissionTexture.transform.localScale == Vector3.one)
			m_MissionEffect.SetActive(false);
		else
			m_MissionEffect.SetActive(true);

		if(GetSpeed() > 250f)
		{
			// The trail is raised by 0.5 while transformed, the same offset other effects use for
			// the robot.
			m_fxSpeedTrail.transform.localPosition = new Vector3(0, m_bTransform ? 0.5f : 0, 0);

			m_fxSpeedTrail.SetActive(true);
		}
		else
		{
			m_fxSpeedTrail.SetActive(false);
		}

		// The phase grows with speed times a random 0.12 to 0.28 each frame, so the bob below gets
		// faster and slightly uneven as the car speeds up.
		m_fVehicleTimer += Time.deltaTime * GetSpeed() * UnityEngine.Random.Range(0.12f, 0.28f);

		if(m_WheelBase != null)
			m_WheelBase.localPosition = new Vector3(0, Mathf.Sin(m_fVehicleTimer) * 0.0015f, 0);

		if(m_WheelFront != null)	m_WheelFront.Rotate(GetSpeed() * 0.08f, 0, 0);
		if(m_WheelRear != null)		m_WheelRear.Rotate(GetSpeed() * 0.08f, 0, 0);

		// Until the start the mileage origin follows the car, so distance counts from where the
		// car stands when the game starts.
		if(Singleton<GameManager>.Instance.m_bStartGame == false)
		{
			m_fStartPos = GetPosition().z * 5;
		}

		if( Singleton<GameManager>.Instance.m_bStartGame == false ||
			Singleton<GameManager>.Instance.m_bEndGame == true)
			return;

		m_BestTimeLabel.text = PrintTime(Mathf.Clamp(m_fPlayTime, 0, float.MaxValue));
		m_TimeLabel.text = Mathf.Clamp(m_nArmor, 0, int.MaxValue) + "/" + m_nBaseArmor;

		// An origin of 50 (z 10) and a car at z 30 give 150 − 50 = 100 m.
		m_nMileage = Mathf.RoundToInt((GetPosition().z * 5) - m_fStartPos);

		switch(PlayerPrefs.GetInt("GameMode"))
		{
			case 0:
				m_CarMileage.text = AddComma(m_nMileage.ToString()) + "m";
				break;
			case 1:
				m_CarMileage.text = AddComma(m_nItemCount.ToString()) + "개";
				break;
			case 2:
				m_CarMileage.text = AddComma(m_nObstacleCount.ToString()) + "개";
				break;
			case 3:
				m_CarMileage.text = AddComma(m_nChaseCount.ToString()) + "대";
				break;
			case 4:
				m_CarMileage.text = AddComma(m_nBallCombo.ToString()) + "대";
				break;
		}

		// Slingshot missions store "GameMode" 0, so the distance text just written is replaced
		// here.
		if(m_nRankingMode == 5)
		{
			m_CarMileage.text = AddComma(m_nSlingshotCount.ToString()) + "회";
		}
		
		// The HUD label holds a comma-grouped number from AddComma. float.Parse with the invariant
		// culture reads those commas as group separators on any device, so the label value can be
		// read back and animated.
		float fScore = float.Parse(m_ScoreLabel.text, System.Globalization.CultureInfo.InvariantCulture);
		float fScoreTarget = float.Parse(AddComma(m_nScoreRanking.ToString()), System.Globalization.CultureInfo.InvariantCulture);

		// Stage play animates the stage score instead of the ranking score.
		if(m_nRankingMode == -1)
		{
			fScoreTarget = float.Parse(AddComma(m_nScore.ToString()), System.Globalization.CultureInfo.InvariantCulture);
		}

		// Each frame the label moves 20% of the way toward the real score, rounded up so that the
		// last few points are reached too, which gives a counting-up effect.
		m_ScoreLabel.text = AddComma(Mathf.CeilToInt(Mathf.Lerp(fScore, fScoreTarget, 0.2f)).ToString());
		m_CoinLabel.text = "X" + AddComma(m_nCoinCount.ToString());
		m_SpeedLabel.text = AddComma(Mathf.RoundToInt(m_fSpeed).ToString());

		// Holding both A and D steers neither way.
		if(Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.D))
		{

		}
		else
		{
			if(Input.GetKey(KeyCode.A))
			{
				TurnLeft();
			}
			if(Input.GetKey(KeyCode.D))
			{
				TurnRight();
			}
		}

		// While the robot is out, the skill gets its per-frame tick, the robot falls back to idle
		// when its clip ends, and the skill clock advances unless a tick froze it at -1.
		if(m_Robot.activeSelf == true)
		{
			SkillProcess(m_nSkillIndex * 2 + 1);
			
			if(m_Robot.transform.GetComponentInChildren<Animation>().isPlaying == false)
			{
				m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("idle");
			}
			
			if(m_fRobotTimer >= 0)
			{
				m_fRobotTimer += Time.deltaTime;
			}
		}

		// Stage play picks the check by "GameMode"; a ranking run always uses MissionRankingGame,
		// whatever type was drawn.
		if(m_nRankingMode == -1)
		{
			switch(PlayerPrefs.GetInt("GameMode"))
			{
				case 0:
					MissionTimeAttack();
					break;
				case 1:
					MissionCollectItem();
					break;
				case 2:
					MissionObstacleRace();
					break;
				case 3:
					MissionChaseRace();
					break;
				case 4:
					MissionBounceBall();
					break;
				case 6:
					MissionRankingGame();
					break;
			}
		}
		else
		{
			MissionRankingGame();
		}

		if(m_bBoostermode == false)
		{
			// Outside booster mode, speed above the soft cap round(base + base × 1.1), plus 150 in
			// mode 0, is pulled 10% of the way back each frame; with a base of 173 the cap is
			// round(363.3) = 363, or 513 in mode 0. Below the cap speed is left alone.
			float fBonusSpeed = PlayerPrefs.GetInt("GameMode") == 0 ? 150 : 0;

			if(m_fSpeed >= Mathf.Round(m_nBaseMaxSpeed + (m_nBaseMaxSpeed + m_nBaseMaxSpeed * 0.1f)) + fBonusSpeed)
			{
				m_fSpeed = Mathf.Lerp (m_fSpeed, Mathf.Round(m_nBaseMaxSpeed + (m_nBaseMaxSpeed + m_nBaseMaxSpeed * 0.1f)) + fBonusSpeed, 0.1f);
			}
			
			m_LocalScale = Vector3.Lerp(m_LocalScale, Vector3.one * 1, 0.1f);
			
			// A full gauge switches on booster mode, which also raises m_bSkillBlack so front
			// contacts cost no armor.
			if(m_fBooster >= 1.0f)
			{
				Singleton<SoundManager>.Instance.PlaySound(44);
				
				m_BoosterEffect.SetActive(true);
				
				m_bBoostermode = true;
				m_bSkillBlack = true;
				
				MakeEffect(m_fxBoosterStreamBlue, new Vector3(0, 0, 0), Vector3.one, 5f);
				MakeEffect(m_fxBoosterTrailBlue, new Vector3(0, 0.05f, 0.2f), Vector3.one * 0.7f, 5f);
			}
		}
		else
		{
			// Boosting multiplies speed by 1.005 every frame, compounding up to the clamp at the
			// end, and grows the car toward 1.5 scale.
			m_fSpeed *= 1.005f;
			m_fBooster -= Time.deltaTime * 0.2f;
			
			m_LocalScale = Vector3.Lerp(m_LocalScale, Vector3.one * 1.5f, 0.1f);
			
			if(m_fBooster <= 0.0f)
			{
				m_BoosterEffect.SetActive(false);
				// When the boost ends, crash protection stays on if the robot is still out, since
				// ReturnVehicle lowers it later.
				if(m_bTransform == false)
				{
					m_bSkillBlack = false;
				}
				m_bBoostermode = false;
			}
		}
		
		// The gauge image eases 20% per frame toward the value, and its frame grows to 1.2 scale
		// while the two still differ by more than 0.01.
		m_BoosterGage.fillAmount = Mathf.Lerp (m_BoosterGage.fillAmount, m_fBooster, 0.2f);
		if(Mathf.Abs(m_BoosterGage.fillAmount - m_fBooster) > 0.01f)
		{
			Singleton<TweenManager>.Instance.TSBegin(m_BoosterGage.transform.parent.gameObject, 0.2f, Vector3.one * 1.2f);
		}
		else
		{
			Singleton<TweenManager>.Instance.TSBegin(m_BoosterGage.transform.parent.gameObject, 0.2f, Vector3.one);
		}

		// Hard cap applied after this frame's multipliers; raises made in OnTriggerEnter or
		// Slingshot are clamped on the next playing frame.
		m_fSpeed = Mathf.Clamp (m_fSpeed, 0, m_nLimitSpeed);
	}

	/// <summary>
	/// Spends one first-kind card, never going below 0, and transforms with skill 0.
	/// </summary>
	public void PlaySkill1()
	{
		m_nSkillCount1 = Mathf.Clamp(m_nSkillCount1 - 1, 0, int.MaxValue);

		TransformMacard(0);
	}
	
	/// <summary>
	/// Spends one second-kind card, never going below 0, and transforms with skill 1.
	/// </summary>
	public void PlaySkill2()
	{
		m_nSkillCount2 = Mathf.Clamp(m_nSkillCount2 - 1, 0, int.MaxValue);

		TransformMacard(1);
	}

	/// <summary>
	/// Swaps the car for the robot and starts skill `skillindex`: switches the engine to the robot
	/// clip, raises crash protection, zeroes the skill clock, shows the skill gauge and runs the
	/// start step SkillProcess(skillindex × 2). ReturnVehicle, scheduled by that start step, undoes
	/// these changes.
	/// </summary>
	void TransformMacard(int skillindex)
	{
		m_Vehicle.SetActive(false);
		m_Robot.SetActive(true);

		if(m_eRalratroType == eRALRATRO_TYPE.TERO)
			m_TeroShadow.enabled = skillindex == 0 ? false : true;

		m_EngineSource.clip = m_EngineSound[1];
		m_EngineSource.Play();

		MakeEffect(m_fxTransform, new Vector3(0, 0.01f, 0), Vector3.one, 2.0f);

		m_bTransform = true;
		m_bSkillBlack = true;
		m_fRobotTimer = 0;

		m_SkillGage.gameObject.SetActive(true);

		m_nSkillIndex = skillindex;
		SkillProcess(skillindex * 2 + 0);
	}

	/// <summary>
	/// Runs one step of the current character's skill. index is skill × 2 plus phase: 0 and 2 are
	/// the one-time start steps of skills 0 and 1, called from TransformMacard, and 1 and 3 are the
	/// per-frame ticks Update calls while the robot is active. Start steps set the clip, banner,
	/// effects and gauge and schedule ReturnVehicle with the same duration as the gauge.
	/// </summary>
	void SkillProcess(int index)
	{
		switch(m_eRalratroType)
		{
			case eRALRATRO_TYPE.EVAN:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("transform");
						// Each start step begins its clip 0.075 seconds in.
						m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_evan001");

						MakeEffect(m_fxSkillA, new Vector3(0.161f, 0.569f, -0.207f), Vector3.one * 2.3f, 1f);
						MakeEffect(m_fxSkillB, new Vector3(0, 0.5f, 0), Vector3.one * 2.3f, 1.8f);
						
						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(36);

						m_SkillGage.SetGage(3);

						StartCoroutine(ReturnVehicle(3f));
						break;
					case 1:
						// Ticks that fire once wait for the skill clock to pass a threshold and
						// then set it to -1, which stops Update advancing it; here speed doubles
						// once, 1.5 seconds after transforming.
						if(m_fRobotTimer > 1.5f)
						{
							m_fRobotTimer = -1;

							m_fSpeed *= 2.0f;

							Singleton<SoundManager>.Instance.PlaySound(21);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.5f, 0), Vector3.one, 5.2f);
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("mythril_armour");
						m_Robot.transform.GetComponentInChildren<Animation>()["mythril_armour"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_evan002");

						MakeEffect(m_fxSkillC, Vector3.up * 0.5f, Vector3.one, 5f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(70);

						m_SkillGage.SetGage(5);

						StartCoroutine(ReturnVehicle(5f));
						break;
					case 3:
						if(m_fRobotTimer > 1.5f)
						{
							m_fRobotTimer = -1;
							
							m_fSpeed *= 2.0f;

							Singleton<SoundManager>.Instance.PlaySound(21);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.5f, 0), Vector3.one, 5.2f);
						}
						break;
				}
				break;
			case eRALRATRO_TYPE.TANATOS:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("transform");
						m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_tanatos001");
						
						Singleton<SoundManager>.Instance.PlaySound(37);

						m_SkillGage.SetGage(3.5f);

						StartCoroutine(ReturnVehicle(3.5f));
						break;
					case 1:
						// Multiplying every frame compounds: 1.01 per frame is about 1.82 per
						// second at 60 frames per second, bounded by the m_nLimitSpeed clamp in
						// Update.
						m_fSpeed *= 1.01f;

						if(m_fRobotTimer > 0.7f)
						{
							m_fRobotTimer = -1;
							
							// Five pairs of projectiles fan out: x runs −1, −0.5, 0, 0.5, 1 and z
							// alternates 1 and 1.5 through i % 2 × 0.5.
							for(int i = 0; i < 5; i ++)
							{
								MakeEffect(m_fxSkillA, GetPosition() + new Vector3(0, 0.5f, 0), new Vector3(0.4f, 0.5f, 0.5f), 1).GetComponent<SkillControl>().m_Destination = new Vector3(i * 0.5f - 1.0f, 0.5f, 1 + (i % 2 * 0.5f));
								MakeEffect(m_fxSkillB, GetPosition() + new Vector3(0, 0, 0), Vector3.one * 1.5f, 15).GetComponent<SkillControl>().m_Destination = new Vector3(i * 0.5f - 1.0f, 0, 1 + (i % 2 * 0.5f));
							}
							
							MakeEffect(m_fxSkillC, new Vector3(0, 0, 0), Vector3.one, 5f);
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("bolt_spike");
						m_Robot.transform.GetComponentInChildren<Animation>()["bolt_spike"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_tanatos002");

						Singleton<SoundManager>.Instance.PlaySound(6);

						m_SkillGage.SetGage(3);

						StartCoroutine(ReturnVehicle(3f));
						break;
					case 3:
						if(m_fRobotTimer > 1.0f)
						{
							m_fRobotTimer = -1;

							Singleton<SoundManager>.Instance.PlaySound(71);

							// The spawned effect's local rotation is reset to zero after
							// MakeEffect places it.
							GameObject obj = MakeEffect(m_fxSkillD, new Vector3(0, 0.5f, 0.5f), Vector3.one, 2f);
							obj.transform.localEulerAngles = Vector3.zero;
						}
						break;
				}
				break;
			case eRALRATRO_TYPE.TITAN:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("transform");
						m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;

						m_TechniqueUI.Reset("ingamescene_skill_titan001");

						// TITAN's first skill halves speed and sets top speed to 0 until
						// ReturnVehicle restores m_nMaxSpeed; its two effects are placed 10 units
						// ahead of the car's z and passed transform.parent.
						m_fSpeed *= 0.5f;
						m_nMaxSpeed = 0;
					
						MakeEffect(m_fxSkillA, new Vector3(0, 0, GetPosition().z + 10), Vector3.one * 1.5f, 5f, transform.parent);
						MakeEffect(m_fxSkillC, new Vector3(0, 0, GetPosition().z + 10), Vector3.one, 3f, transform.parent);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(38);

						m_SkillGage.SetGage(2.6f);

						StartCoroutine(ReturnVehicle(2.6f));
						break;
					case 1:
						// This tick never freezes the clock and works in time windows instead:
						// effect B shows from 1.2 to 2.51 seconds, speed is held at 25 until 0.9
						// seconds and then multiplies by 1.15 each frame, and the camera height
						// shakes by sin(t × 100) × 0.04 around 1.4 until 1.3 seconds. The
						// 2.6-second ReturnVehicle ends it.
						if(m_fRobotTimer > 2.51f)
						{
							m_fxSkillB.SetActive(false);
						}
						else if(m_fRobotTimer > 1.2f)
						{
							m_fxSkillB.SetActive(true);
						}

						if(m_fRobotTimer < 0.9f)
						{
							m_fSpeed = 25;
						}
						else
						{
							m_fSpeed *= 1.15f;
							
							if(m_fRobotTimer < 1.3f)
							{
								Camera.main.transform.localPosition = new Vector3(Camera.main.transform.localPosition.x, 1.4f + Mathf.Sin(m_fRobotTimer * 100) * 0.04f, Camera.main.transform.localPosition.z);
							}
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("sand_storm");
						m_Robot.transform.GetComponentInChildren<Animation>()["sand_storm"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_titan002");

						MakeEffect(m_fxSkillD, new Vector3(0, 0, 0), Vector3.one, 3.5f);

						Singleton<SoundManager>.Instance.PlaySound(72);

						m_SkillGage.SetGage(3.5f);

						StartCoroutine(ReturnVehicle(3.5f));
						break;
					case 3:
						// From 1.2 to 3.5 seconds speed multiplies by 1.5 per frame with effect B
						// shown; ReturnVehicle, also at 3.5 seconds, hides B for TITAN.
						if(m_fRobotTimer > 3.5f)
						{
							m_fxSkillB.SetActive(false);
						}
						else if(m_fRobotTimer > 1.2f)
						{
							m_fSpeed *= 1.5f;
							m_fxSkillB.SetActive(true);
						}
						break;
				}
				break;
			case eRALRATRO_TYPE.PHOENIX:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("transform");
						m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_phoenix001");

						MakeEffect(m_fxSkillA, new Vector3(0, 0, 0), Vector3.one * 0.5f, 5f);
						MakeEffect(m_fxSkillB, new Vector3(0, 0.5f, 0), Vector3.one, 5f);
						MakeEffect(m_fxSkillC, new Vector3(0, 0.5f, 0), Vector3.one, 5f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(60);

						m_SkillGage.SetGage(5);

						StartCoroutine(ReturnVehicle(5f));
						break;
					case 1:
						if(m_fRobotTimer > 1.5f)
						{
							m_fRobotTimer = -1;
							
							m_fSpeed *= 2.0f;

							Singleton<SoundManager>.Instance.PlaySound(21);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.5f, 0), Vector3.one, 5.2f);
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("transform");
						m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_phoenix002");
						
						Singleton<SoundManager>.Instance.PlaySound(73);

						m_SkillGage.SetGage(2);

						StartCoroutine(ReturnVehicle(2f));
						break;
					case 3:
						m_fSpeed *= 1.01f;
						if(m_fRobotTimer > 0.4f)
						{
							m_fRobotTimer = -1;
							
							for(int i = 0; i < 5; i ++)
							{
								// Five projectiles at x from −1 to 1 in steps of 0.5, with z
								// alternating 0.2 and 0.95.
								MakeEffect(m_fxSkillD, GetPosition() + new Vector3(0, 0.2f, 0), Vector3.one * 0.5f, 12).GetComponent<SkillControl>().m_Destination = new Vector3(i * 0.5f - 1.0f, 0.2f, 0.2f + (i % 2 * 0.75f));
							}
						}
						break;
				}
				break;
			case eRALRATRO_TYPE.TERO:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("transform");
						m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_tero001");

						MakeEffect(m_fxSkillA, new Vector3(0, 0.01f, 0), Vector3.one * 0.5f, 3f);
						MakeEffect(m_fxSkillB, new Vector3(0, 0, 0), Vector3.one * 1.2f, 3f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(66);

						m_SkillGage.SetGage(3);

						StartCoroutine(ReturnVehicle(3f));
						break;
					case 1:
						if(m_fRobotTimer > 1.5f)
						{
							m_fRobotTimer = -1;
							
							m_fSpeed *= 2.0f;

							Singleton<SoundManager>.Instance.PlaySound(21);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.5f, 0), Vector3.one, 5.2f);
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("wing_blade");
						m_Robot.transform.GetComponentInChildren<Animation>()["wing_blade"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_tero002");

						MakeEffect(m_fxSkillD, new Vector3(0, 0.5f, 1), Vector3.one * 3f, 3f);

						Singleton<SoundManager>.Instance.PlaySound(74);
						Singleton<SoundManager>.Instance.PlaySound(6);

						m_SkillGage.SetGage(3);

						StartCoroutine(ReturnVehicle(3f));
						break;
					case 3:
						// No timed event; speed just compounds by 1.02 per frame, about 3.3 times
						// per second at 60 frames per second.
						m_fSpeed *= 1.02f;
						break;
				}
				break;
			case eRALRATRO_TYPE.WINGTOK:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("transform");
						m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_wingtok001");

						MakeEffect(m_fxSkillA, new Vector3(0, 0.5f, 0), Vector3.one, 3.5f);
						MakeEffect(m_fxSkillB, new Vector3(0, 0.62f, 0), Vector3.one, 3.5f);
						
						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(61);

						m_SkillGage.SetGage(3.5f);

						StartCoroutine(ReturnVehicle(3.5f));
						break;
					case 1:
						if(m_fRobotTimer > 1.5f)
						{
							m_fRobotTimer = -1;
							
							m_fSpeed *= 2.0f;

							Singleton<SoundManager>.Instance.PlaySound(21);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.5f, 0), Vector3.one, 5.2f);
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("transform");
						m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_wingtok002");
						
						Singleton<SoundManager>.Instance.PlaySound(75);

						m_SkillGage.SetGage(3.5f);

						StartCoroutine(ReturnVehicle(3.5f));
						break;
					case 3:
						if(m_fRobotTimer > 0.8f)
						{
							m_fRobotTimer = -1;

							m_fSpeed *= 2.0f;
							MakeEffect(m_fxSkillRed, new Vector3(0, 0.01f, 0), Vector3.one, 5.2f);

							// One homing effect per enabled traffic NPC: it starts at zero scale,
							// takes that NPC's transform as target and grows to 1.5 over 0.3
							// seconds.
							for(int i = 0; i < Singleton<GameManager>.Instance.m_CarNPCPrefab.Length; i ++)
							{
								if(Singleton<GameManager>.Instance.m_CarNPCPrefab[i].GetComponent<ObjectNPC>().m_bEnabled)
								{
									GameObject obj = MakeEffect(m_fxSkillC, GetPosition() + new Vector3(0, 0.2f, 0), Vector3.zero, 10f);
									obj.GetComponent<SkillControl>().m_TargetTransform = Singleton<GameManager>.Instance.m_CarNPCPrefab[i].transform;
									Singleton<TweenManager>.Instance.TSBegin(obj, 0.3f, Vector3.one * 1.5f);
								}
							}
						}
						break;
				}
				break;
			case eRALRATRO_TYPE.VENOSA:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("transform");
						m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_venosa001");

						MakeEffect(m_fxSkillA, new Vector3(0, 0.01f, 0), Vector3.one * 1.5f, 3.5f);
						// VENOSA also keeps effect B as a fixed object, switched on here and off
						// by the tick after 0.8 seconds.
						m_fxSkillB.SetActive(true);
						
						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(62);

						m_SkillGage.SetGage(3.5f);

						StartCoroutine(ReturnVehicle(3.5f));
						break;
					case 1:
						// The 0.8 check comes before the 1.5 check, so B hides first; once the
						// clock is frozen at -1 neither check passes again.
						if(m_fRobotTimer > 0.8f)
						{
							m_fxSkillB.SetActive(false);
						}
						if(m_fRobotTimer > 1.5f)
						{
							m_fRobotTimer = -1;

							m_fSpeed *= 2.0f;

							Singleton<SoundManager>.Instance.PlaySound(21);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.5f, 0), Vector3.one, 5.2f);
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("transform");
						m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;

						m_TechniqueUI.Reset("ingamescene_skill_venosa002");
						
						MakeEffect(m_fxSkillE, new Vector3(0, 0.01f, 0), Vector3.one * 1.5f, 3.5f);
						m_fxSkillB.SetActive(true);
						
						Singleton<SoundManager>.Instance.PlaySound(76);

						m_SkillGage.SetGage(3.5f);

						StartCoroutine(ReturnVehicle(3.5f));
						break;
					case 3:
						if(m_fRobotTimer > 0.8f)
						{
							m_fxSkillB.SetActive(false);
							m_fRobotTimer = -1;

							m_fSpeed *= 2.0f;
							MakeEffect(m_fxSkillRed, new Vector3(0, 0.01f, 0), Vector3.one, 5.2f);

							MakeEffect(m_fxSkillD, new Vector3(0, 0.1f, 0), Vector3.one, 3.5f);
							for(int i = 0; i < Singleton<GameManager>.Instance.m_CarNPCPrefab.Length; i ++)
							{
								if(Singleton<GameManager>.Instance.m_CarNPCPrefab[i].GetComponent<ObjectNPC>().m_bEnabled)
								{
									GameObject obj = MakeEffect(m_fxSkillC, GetPosition() + new Vector3(0, 0.2f, 0), Vector3.zero, 10f);
									obj.GetComponent<SkillControl>().m_TargetTransform = Singleton<GameManager>.Instance.m_CarNPCPrefab[i].transform;
									Singleton<TweenManager>.Instance.TSBegin(obj, 0.3f, Vector3.one * 1.5f);
								}
							}
						}
						break;
				}
				break;
			case eRALRATRO_TYPE.KINGJAWS:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("transform");
						m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;
						
						m_TechniqueUI.Reset("ingamescene_skill_kingjaws001");

						MakeEffect(m_fxSkillA, new Vector3(0, 0.01f, 0), Vector3.one, 3.5f);
						MakeEffect(m_fxSkillB, new Vector3(0, 0.01f, 0), Vector3.one, 3.5f);
						
						Singleton<SoundManager>.Instance.PlaySound(63);

						// KINGJAWS boosts in the start step itself and freezes the clock at once,
						// so its skill-0 tick never sees the clock advance.
						m_fRobotTimer = -1;

						m_fSpeed *= 2.0f;

						Singleton<SoundManager>.Instance.PlaySound(21);

						MakeEffect(m_fxSkillRed, new Vector3(0, 0.01f, 0), Vector3.one, 5.2f);

						m_SkillGage.SetGage(3.5f);

						StartCoroutine(ReturnVehicle(3.5f));
						break;
					case 1:
						if(m_fRobotTimer > 1.5f)
						{
							
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("transform");
						m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_kingjaws002");
						
						Singleton<SoundManager>.Instance.PlaySound(77);

						m_SkillGage.SetGage(3.5f);

						StartCoroutine(ReturnVehicle(3.5f));
						break;
					case 3:
						if(m_fRobotTimer > 0.8f)
						{
							m_fRobotTimer = -1;

							m_fSpeed *= 2.0f;
							MakeEffect(m_fxSkillRed, new Vector3(0, 0.01f, 0), Vector3.one, 5.2f);

							for(int i = 0; i < Singleton<GameManager>.Instance.m_CarNPCPrefab.Length; i ++)
							{
								if(Singleton<GameManager>.Instance.m_CarNPCPrefab[i].GetComponent<ObjectNPC>().m_bEnabled)
								{
									GameObject obj = MakeEffect(m_fxSkillC, GetPosition() + new Vector3(0, 0.2f, 0), Vector3.zero, 10f);
									obj.GetComponent<SkillControl>().m_TargetTransform = Singleton<GameManager>.Instance.m_CarNPCPrefab[i].transform;
									Singleton<TweenManager>.Instance.TSBegin(obj, 0.3f, Vector3.one * 1.5f);
								}
							}
						}
						break;
				}
				break;
			case eRALRATRO_TYPE.KANGSI:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("transform");
						m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_kangsi001");
						
						Singleton<SoundManager>.Instance.PlaySound(6);

						m_SkillGage.SetGage(3.5f);

						StartCoroutine(ReturnVehicle(3.5f));
						break;
					case 1:
						if(m_fRobotTimer > 1.2f)
						{
							m_fRobotTimer = -1;

							m_fSpeed *= 2.0f;

							Singleton<SoundManager>.Instance.PlaySound(21);
							Singleton<SoundManager>.Instance.PlaySound(65);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.01f, 0), Vector3.one, 5.2f);
							MakeEffect(m_fxSkillA, new Vector3(0, 0.1f, 0), Vector3.one, 3.5f);

							for(int i = 0; i < Singleton<GameManager>.Instance.m_CarNPCPrefab.Length; i ++)
							{
								if(Singleton<GameManager>.Instance.m_CarNPCPrefab[i].GetComponent<ObjectNPC>().m_bEnabled)
								{
									GameObject obj = MakeEffect(m_fxSkillB, GetPosition() + new Vector3(0, 0.2f, 0), Vector3.zero, 10f);
									obj.GetComponent<SkillControl>().m_TargetTransform = Singleton<GameManager>.Instance.m_CarNPCPrefab[i].transform;
									Singleton<TweenManager>.Instance.TSBegin(obj, 0.3f, Vector3.one * 1.5f);
								}
							}
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("transform");
						m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_kangsi002");
						
						Singleton<SoundManager>.Instance.PlaySound(78);
						Singleton<SoundManager>.Instance.PlaySound(6);

						m_SkillGage.SetGage(3.5f);

						StartCoroutine(ReturnVehicle(3.5f));
						break;
					case 3:
						m_fSpeed *= 1.01f;

						if(m_fRobotTimer > 0.7f)
						{
							m_fRobotTimer = -1;
							
							for(int i = 0; i < 5; i ++)
							{
								MakeEffect(m_fxSkillC, GetPosition() + new Vector3(0, 0.5f, 0), new Vector3(0.4f, 0.5f, 0.5f), 1).GetComponent<SkillControl>().m_Destination = new Vector3(i * 0.5f - 1.0f, 0.5f, 1 + (i % 2 * 0.5f));
								MakeEffect(m_fxSkillD, GetPosition() + new Vector3(0, 0, 0), Vector3.one * 1.5f, 15).GetComponent<SkillControl>().m_Destination = new Vector3(i * 0.5f - 1.0f, 0, 1 + (i % 2 * 0.5f));
							}
							
							MakeEffect(m_fxSkillE, new Vector3(0, 0, 0), Vector3.one, 5f);
						}
						break;
				}
				break;
			case eRALRATRO_TYPE.IEARL:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("transform");
						m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_naearl001");
						
						Singleton<SoundManager>.Instance.PlaySound(6);

						m_SkillGage.SetGage(3.5f);

						StartCoroutine(ReturnVehicle(3.5f));
						break;
					case 1:
						if(m_fRobotTimer > 1.2f)
						{
							m_fRobotTimer = -1;

							m_fSpeed *= 2.0f;
							Singleton<SoundManager>.Instance.PlaySound(21);
							Singleton<SoundManager>.Instance.PlaySound(64);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.01f, 0), Vector3.one, 5.2f);
							MakeEffect(m_fxSkillA, new Vector3(0, 0.1f, 0), Vector3.one, 3.5f);

							for(int i = 0; i < Singleton<GameManager>.Instance.m_CarNPCPrefab.Length; i ++)
							{
								if(Singleton<GameManager>.Instance.m_CarNPCPrefab[i].GetComponent<ObjectNPC>().m_bEnabled)
								{
									GameObject obj = MakeEffect(m_fxSkillB, GetPosition() + new Vector3(0, 0.2f, 0), Vector3.zero, 10f);
									obj.GetComponent<SkillControl>().m_TargetTransform = Singleton<GameManager>.Instance.m_CarNPCPrefab[i].transform;
									// IEARL's homing effects grow to 3.5 instead of 1.5.
									Singleton<TweenManager>.Instance.TSBegin(obj, 0.3f, Vector3.one * 3.5f);
								}
							}
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("transform");
						m_Robot.transform.GetComponentInChildren<Animation>()["transform"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_naearl002");
						
						Singleton<SoundManager>.Instance.PlaySound(79);
						Singleton<SoundManager>.Instance.PlaySound(6);

						m_SkillGage.SetGage(4.5f);

						StartCoroutine(ReturnVehicle(4.5f));
						break;
					case 3:
						if(m_fRobotTimer > 1)
						{
							m_fRobotTimer = -1;
							
							m_fSpeed *= 2.0f;
							Singleton<SoundManager>.Instance.PlaySound(21);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.5f, 0), Vector3.one, 5.2f);

							MakeEffect(m_fxSkillC, new Vector3(0, 0, 0), Vector3.one, 3.5f);
						}
						break;
				}
				break;
			case eRALRATRO_TYPE.SHUMA:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("mach_speed");
						m_Robot.transform.GetComponentInChildren<Animation>()["mach_speed"].time = 0.075f;

						m_TechniqueUI.Reset("ingamescene_skill_shuma001");

						MakeEffect(m_fxSkillA, new Vector3(0, 0.15f, 0), Vector3.one, 4f);
						MakeEffect(m_fxSkillC, new Vector3(0, 0.0f, 0), Vector3.one, 4f);
						MakeEffect(m_fxSkillD, new Vector3(0, 0.0f, 0), Vector3.one, 4f);
						MakeEffect(m_fxSkillE, new Vector3(0, 0.0f, 0), Vector3.one, 4f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(96);

						m_SkillGage.SetGage(4);

						StartCoroutine(ReturnVehicle(4f));
						break;
					case 1:
						if(m_fRobotTimer > 1)
						{
							m_fRobotTimer = -1;
							
							m_fSpeed *= 2.0f;
							Singleton<SoundManager>.Instance.PlaySound(21);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.5f, 0), Vector3.one, 5.2f);
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("idle");
						m_Robot.transform.GetComponentInChildren<Animation>()["idle"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_shuma002");

						MakeEffect(m_fxSkillA, new Vector3(0, 0.15f, 0), Vector3.one, 3f);
						MakeEffect(m_fxSkillB, new Vector3(0, 0.0f, 0), Vector3.one, 3f);
						MakeEffect(m_fxSkillC, new Vector3(0, 0.0f, 0), Vector3.one, 3f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(90);

						m_SkillGage.SetGage(3);

						StartCoroutine(ReturnVehicle(3f));
						break;
					case 3:
						m_fSpeed *= 1.02f;
						break;
				}
				break;
			case eRALRATRO_TYPE.ALTA:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("critical_bunp");
						m_Robot.transform.GetComponentInChildren<Animation>()["critical_bunp"].time = 0.075f;

						m_TechniqueUI.Reset("ingamescene_skill_alta001");

						MakeEffect(m_fxSkillA, new Vector3(0, 0.15f, 0), Vector3.one, 3f);
						MakeEffect(m_fxSkillB, new Vector3(0, 0.0f, 0), Vector3.one, 3f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(60);

						m_SkillGage.SetGage(3);

						StartCoroutine(ReturnVehicle(3f));
						break;
					case 1:
						m_fSpeed *= 1.03f;
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("desert_tempest");
						m_Robot.transform.GetComponentInChildren<Animation>()["desert_tempest"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_alta002");

						MakeEffect(m_fxSkillC, new Vector3(0, 0f, 0), Vector3.one, 3f);
						MakeEffect(m_fxSkillD, new Vector3(0, 0.0f, 0), Vector3.one, 3f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(72);

						m_SkillGage.SetGage(3);

						StartCoroutine(ReturnVehicle(3f));
						break;
					case 3:
						if(m_fRobotTimer > 1.5f)
						{
							m_fRobotTimer = -1;
							
							m_fSpeed *= 2.0f;
							Singleton<SoundManager>.Instance.PlaySound(21);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.5f, 0), Vector3.one, 5.2f);
						}
						break;
				}
				break;
			case eRALRATRO_TYPE.MIRINAE:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("speed of light");
						m_Robot.transform.GetComponentInChildren<Animation>()["speed of light"].time = 0.075f;

						m_TechniqueUI.Reset("ingamescene_skill_mirinae001");

						MakeEffect(m_fxSkillA, new Vector3(0, 0.0f, 0), Vector3.one, 4f);
						MakeEffect(m_fxSkillB, new Vector3(0, 0.0f, 0), Vector3.one, 4f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(94);

						m_SkillGage.SetGage(4);

						StartCoroutine(ReturnVehicle(4f));
						break;
					case 1:
						if(m_fRobotTimer > 1)
						{
							m_fRobotTimer = -1;
							
							m_fSpeed *= 2.0f;
							Singleton<SoundManager>.Instance.PlaySound(21);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.5f, 0), Vector3.one, 5.2f);
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("idle");
						m_Robot.transform.GetComponentInChildren<Animation>()["idle"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_mirinae002");

						MakeEffect(m_fxSkillC, new Vector3(0, 0f, 0), Vector3.one, 3f);
						MakeEffect(m_fxSkillD, new Vector3(0, 0.0f, 0), Vector3.one, 3f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(95);

						m_SkillGage.SetGage(3);

						StartCoroutine(ReturnVehicle(3f));
						break;
					case 3:
						if(m_fRobotTimer > 1.5f)
						{
							m_fRobotTimer = -1;
							
							m_fSpeed *= 2.0f;
							Singleton<SoundManager>.Instance.PlaySound(21);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.5f, 0), Vector3.one, 5.2f);
						}
						break;
				}
				break;
			case eRALRATRO_TYPE.MUGAN:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("hell_fire");
						m_Robot.transform.GetComponentInChildren<Animation>()["hell_fire"].time = 0.075f;

						m_TechniqueUI.Reset("ingamescene_skill_mugan001");

						MakeEffect(m_fxSkillB, new Vector3(0, 2f, 0), Vector3.one * 3f, 3f);
						MakeEffect(m_fxSkillC, new Vector3(0, 0.0f, 0), Vector3.one, 3f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(92, 0.5f);

						m_SkillGage.SetGage(3);

						StartCoroutine(ReturnVehicle(3f));
						break;
					case 1:
						if(m_fRobotTimer > 1.5f)
						{
							m_fRobotTimer = -1;
							
							m_fSpeed *= 2.0f;
							Singleton<SoundManager>.Instance.PlaySound(21);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.5f, 0), Vector3.one, 5.2f);
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("mugan_bat");
						m_Robot.transform.GetComponentInChildren<Animation>()["mugan_bat"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_mugan002");

						MakeEffect(m_fxSkillA, new Vector3(0, 0.0f, 0), Vector3.one, 3f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(93);

						m_SkillGage.SetGage(3);

						StartCoroutine(ReturnVehicle(3f));
						break;
					case 3:
						m_fSpeed *= 1.02f;
						break;
				}
				break;
			case eRALRATRO_TYPE.CROKY:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("sparkling_thunder");
						m_Robot.transform.GetComponentInChildren<Animation>()["sparkling_thunder"].time = 0.075f;

						m_TechniqueUI.Reset("ingamescene_skill_croky001");

						Singleton<SoundManager>.Instance.PlaySound(6);

						m_SkillGage.SetGage(3);

						StartCoroutine(ReturnVehicle(3f));
						break;
					case 1:
						if(m_fRobotTimer > 0.5)
						{
							m_fRobotTimer = -1;

							Singleton<SoundManager>.Instance.PlaySound(71);

							GameObject obj = MakeEffect(m_fxSkillA, new Vector3(0, 0.5f, 0.5f), Vector3.one, 2.5f);
							obj.transform.localEulerAngles = Vector3.zero;
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("crocky_cutter");
						m_Robot.transform.GetComponentInChildren<Animation>()["crocky_cutter"].time = 0.075f;

						m_TechniqueUI.Reset("ingamescene_skill_croky002");

						MakeEffect(m_fxSkillB, new Vector3(0, 0.25f, 0), Vector3.one * 3f, 3f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(91);

						m_SkillGage.SetGage(3);

						StartCoroutine(ReturnVehicle(3f));
						break;
					case 3:
						m_fSpeed *= 1.03f;
						break;
				}
				break;
			case eRALRATRO_TYPE.TADOR:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("super_turbo");
						m_Robot.transform.GetComponentInChildren<Animation>()["super_turbo"].time = 0.075f;

						m_TechniqueUI.Reset("ingamescene_skill_tadol001");

						MakeEffect(m_fxSkillA, new Vector3(0, 0.0f, 0), Vector3.one, 4f);
						MakeEffect(m_fxSkillB, new Vector3(0, 0.0f, 0), Vector3.one, 4f);
						MakeEffect(m_fxSkillC, new Vector3(0, 0.0f, 0), Vector3.one, 4f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(97);

						m_SkillGage.SetGage(4);

						StartCoroutine(ReturnVehicle(4f));
						break;
					case 1:
						if(m_fRobotTimer > 1)
						{
							m_fRobotTimer = -1;
							
							m_fSpeed *= 2.0f;
							Singleton<SoundManager>.Instance.PlaySound(21);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.5f, 0), Vector3.one, 5.2f);
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("idle");
						m_Robot.transform.GetComponentInChildren<Animation>()["idle"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_tadol002");

						MakeEffect(m_fxSkillD, new Vector3(0, 0f, 0), Vector3.one, 3f);
						MakeEffect(m_fxSkillE, new Vector3(0, 0.0f, 0), Vector3.one, 3f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(98);

						m_SkillGage.SetGage(3);

						StartCoroutine(ReturnVehicle(3f));
						break;
					case 3:
						if(m_fRobotTimer > 1.5f)
						{
							m_fRobotTimer = -1;
							
							m_fSpeed *= 2.0f;
							Singleton<SoundManager>.Instance.PlaySound(21);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.5f, 0), Vector3.one, 5.2f);
						}
						break;
				}
				break;
			case eRALRATRO_TYPE.PICO:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("feather_shoot");
						m_Robot.transform.GetComponentInChildren<Animation>()["feather_shoot"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_pico001");

						Singleton<SoundManager>.Instance.PlaySound(37);

						m_SkillGage.SetGage(3.5f);

						StartCoroutine(ReturnVehicle(3.5f));
						break;
					case 1:
						m_fSpeed *= 1.01f;

						if(m_fRobotTimer > 0.7f)
						{
							m_fRobotTimer = -1;
							
							for(int i = 0; i < 5; i ++)
							{
								MakeEffect(m_fxSkillA, GetPosition() + new Vector3(0, -0.25f, 0), new Vector3(0.3f, 0.3f, 0.3f), 3).GetComponent<SkillControl>().m_Destination = new Vector3(i * 0.5f - 1.0f, 0, 1 + (i % 2 * 0.5f));
								MakeEffect(m_fxSkillB, GetPosition() + new Vector3(0, 0, 0), Vector3.one * 1.5f, 15).GetComponent<SkillControl>().m_Destination = new Vector3(i * 0.5f - 1.0f, 0, 1 + (i % 2 * 0.5f));
							}
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("high_pitch");
						m_Robot.transform.GetComponentInChildren<Animation>()["high_pitch"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_pico002");

						Singleton<SoundManager>.Instance.PlaySound(6);

						m_SkillGage.SetGage(4);

						StartCoroutine(ReturnVehicle(4f));
						break;
					case 3:
						if(m_fRobotTimer > 1.5f)
						{
							m_fRobotTimer = -1;

							Singleton<SoundManager>.Instance.PlaySound(71);

							GameObject obj = MakeEffect(m_fxSkillC, new Vector3(0, 0.5f, 0.5f), Vector3.one * 0.8f, 2.5f);
							obj.transform.localEulerAngles = Vector3.zero;
						}
						break;
				}
				break;
			case eRALRATRO_TYPE.KURUGI:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("tie_bind");
						m_Robot.transform.GetComponentInChildren<Animation>()["tie_bind"].time = 0.075f;
						
						m_TechniqueUI.Reset("ingamescene_skill_kurugy001");

						MakeEffect(m_fxSkillA, new Vector3(0, 0f, 0), Vector3.one, 4f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(88);

						m_SkillGage.SetGage(4f);

						StartCoroutine(ReturnVehicle(4f));
						break;
					case 1:
						m_fSpeed *= 1.02f;
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("fatal_croco");
						m_Robot.transform.GetComponentInChildren<Animation>()["fatal_croco"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_kurugy002");

						MakeEffect(m_fxSkillB, new Vector3(0, 0.15f, 0), Vector3.one, 3.2f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(91, 0.2f, false, 0.7f);

						m_SkillGage.SetGage(3.2f);

						StartCoroutine(ReturnVehicle(3.2f));
						break;
					case 3:
						if(m_fRobotTimer > 1)
						{
							m_fRobotTimer = -1;
							
							// KURUGI's second skill triples speed once, 1 second after
							// transforming.
							m_fSpeed *= 3.0f;
							Singleton<SoundManager>.Instance.PlaySound(21);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.5f, 0), Vector3.one, 5.2f);
						}
						break;
				}
				break;
			case eRALRATRO_TYPE.KRAKEN:
				switch (index)
				{
					case 0:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("stream_shooter");
						m_Robot.transform.GetComponentInChildren<Animation>()["stream_shooter"].time = 0.075f;

						m_TechniqueUI.Reset("ingamescene_skill_kraken001");

						Singleton<SoundManager>.Instance.PlaySound(6);

						m_SkillGage.SetGage(3);

						StartCoroutine(ReturnVehicle(3f));
						break;
					case 1:
						if(m_fRobotTimer > 1)
						{
							m_fRobotTimer = -1;

							Singleton<SoundManager>.Instance.PlaySound(87);

							GameObject obj = MakeEffect(m_fxSkillA, new Vector3(0, 0.5f, 0.5f), Vector3.one, 2f);
							obj.transform.localEulerAngles = Vector3.zero;
						}
						break;
					case 2:
						m_Robot.transform.GetComponentInChildren<Animation>().CrossFade("sticky_shot");
						m_Robot.transform.GetComponentInChildren<Animation>()["sticky_shot"].time = 0.075f;
					
						m_TechniqueUI.Reset("ingamescene_skill_kraken002");
						
						Singleton<SoundManager>.Instance.PlaySound(37);

						m_SkillGage.SetGage(3.5f);

						StartCoroutine(ReturnVehicle(3.5f));
						break;
					case 3:
						m_fSpeed *= 1.01f;

						if(m_fRobotTimer > 0.7f)
						{
							m_fRobotTimer = -1;
							
							for(int i = 0; i < 5; i ++)
							{
								MakeEffect(m_fxSkillB, GetPosition() + new Vector3(0, -0.25f, 0), new Vector3(0.3f, 0.3f, 0.3f), 3).GetComponent<SkillControl>().m_Destination = new Vector3(i * 0.5f - 1.0f, 0, 1 + (i % 2 * 0.5f));
								MakeEffect(m_fxSkillC, GetPosition() + new Vector3(0, 0, 0), Vector3.one * 1.5f, 15).GetComponent<SkillControl>().m_Destination = new Vector3(i * 0.5f - 1.0f, 0, 1 + (i % 2 * 0.5f));
							}
						}
						break;
				}
				break;
			case eRALRATRO_TYPE.KAION:
				switch (index)
				{
					case 0:
						// KAION's start steps play no clip of their own, leaving the robot to
						// Update's idle fallback whenever its Animation is not playing.
						m_TechniqueUI.Reset("ingamescene_skill_kaion001");

						MakeEffect(m_fxSkillA, new Vector3(0, 0.01f, 0.2f), Vector3.one * 2f, 4.5f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(86);

						m_SkillGage.SetGage(4.5f);

						StartCoroutine(ReturnVehicle(4.5f));
						break;
					case 1:
						if(m_fRobotTimer > 1.5f)
						{
							m_fRobotTimer = -1;
							
							m_fSpeed *= 2.0f;
							Singleton<SoundManager>.Instance.PlaySound(21);

							MakeEffect(m_fxSkillRed, new Vector3(0, 0.5f, 0), Vector3.one, 5.2f);
						}
						break;
					case 2:
						m_TechniqueUI.Reset("ingamescene_skill_kaion002");

						MakeEffect(m_fxSkillB, new Vector3(0, 0.01f, 0.2f), Vector3.one * 2f, 5f);
						MakeEffect(m_fxSkillC, new Vector3(0, 0.25f, 0), Vector3.one * 4f, 3f);

						Singleton<SoundManager>.Instance.PlaySound(6);
						Singleton<SoundManager>.Instance.PlaySound(93);

						m_SkillGage.SetGage(3f);

						StartCoroutine(ReturnVehicle(3f));
						break;
					case 3:
						m_fSpeed *= 1.02f;
						break;
				}
				break;
		}
	}

	/// <summary>
	/// Handles the car touching any object; the touched object's ObjectBase type decides the
	/// outcome.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		GameObject scoreprint;

		ObjectBase objbase = col.GetComponent<ObjectBase>();
		switch (objbase.m_ObjectType)
		{
			case eObject_TYPE.NPC:
				// An NPC whose z is below the car's counts as a bump: technique +1, booster gain,
				// speed × 1.14 and score. Any other NPC contact is a crash unless crash protection
				// or one of the NPC's two flags excuses it.
				if(objbase.GetPosition().z < GetPosition().z)
				{
					m_nTechnique++;
					
					m_TechniqueUI.Reset("ingamescene_eff_bump_001");
					
					if(m_bBoostermode == false)
					{
						// Booster gain is 0.075 × (1 + 0.1 × item 8), times 1.1 for pilot 1: with
						// 2 units and pilot 1 it is 0.075 × 1.2 × 1.1 = 0.099, so 11 such events
						// fill an empty gauge. Nothing is added while boosting.
						m_fBooster += 0.075f * (1 + Singleton<RalratroData>.Instance.m_nInstantItem[8] * 0.1f) * (PlayerPrefs.GetInt("Pilot") == 1 ? 1.1f : 1f);
					}
					m_fSpeed *= 1.14f;
					// Scores use the speed after the 1.14 boost: 200 becomes 228, adding 456 to
					// m_nScore and 2280 to the ranking score, and the popup shows 1505.
					m_nScore += Mathf.RoundToInt(m_fSpeed * 2f);
					m_nScoreRanking += Mathf.RoundToInt(m_fSpeed * 10f);
					
					scoreprint = Instantiate(m_ScorePrint) as GameObject;
					scoreprint.GetComponent<ScorePrint>().SetScore(Mathf.RoundToInt(m_fSpeed * 6.6f));
					
					Singleton<SoundManager>.Instance.PlaySound(31);
					Singleton<SoundManager>.Instance.PlaySound(21, 0.1f);

					MakeEffect(m_fxCarBooster, new Vector3(0, m_bTransform ? 0.5f : 0.1f, -0.15f), Vector3.one, 2);
				}
				else
				{
					if(m_bSkillBlack == false && col.GetComponent<ObjectNPC>().m_bIceBreak == false && col.GetComponent<ObjectNPC>().m_bChase == false)
					{
						// Each unit of instant item 2 absorbs one crash and is used up; with none
						// left the crash costs 35 armor, floored at 0, cuts speed to 30% and
						// zeroes acceleration. The count lives in the shared RalratroData
						// instance.
						if(Singleton<RalratroData>.Instance.m_nInstantItem[2] == 0)
						{
							m_nArmor = Mathf.Clamp(m_nArmor - 35, 0, int.MaxValue);

							m_fSpeed *= 0.3f;
							m_fAcceleration = 0;

							MakeEffect(m_fxCrash, new Vector3(0, 0, 0.4f), Vector3.one, 0);

							Singleton<SoundManager>.Instance.PlaySound(3, 0.2f);
						}
						else
						{
							Singleton<RalratroData>.Instance.m_nInstantItem[2]--;
						}
					}
				}
				// Played on every NPC contact, whether bump, crash or excused.
				Singleton<SoundManager>.Instance.PlaySound(2);
				break;
			case eObject_TYPE.COIN:
				ObjectCoin coin = col.GetComponent<ObjectCoin>();
				// The combo counts consecutive coins of one set; touching a coin of another set
				// restarts it.
				if(coin.CoinSet != m_nLastCoinSet)
				{
					m_nLastCoinSet = coin.CoinSet;
					m_nCoinCombo = 0;
				}

				// Only the 10th coin of a set triggers the bonus, since the count keeps rising
				// after it; the popup shows 10 × speed × 0.06, so 120 at speed 200.
				if(++m_nCoinCombo == 10)
				{
					m_TechniqueUI.Reset("ingamescene_eff_bonus_001");
					
					if(m_bBoostermode == false)
					{
						m_fBooster += 0.075f * (1 + Singleton<RalratroData>.Instance.m_nInstantItem[8] * 0.1f) * (PlayerPrefs.GetInt("Pilot") == 1 ? 1.1f : 1f);
					}
					
					Singleton<SoundManager>.Instance.PlaySound(1);
					Singleton<SoundManager>.Instance.PlaySound(21, 0.3f);
					MakeEffect(m_fxCarBooster, new Vector3(0, m_bTransform ? 0.5f : 0.1f, -0.15f), Vector3.one, 2);
					m_nScore += 570;
					m_nScoreRanking += 5000;
					
					scoreprint = Instantiate(m_ScorePrint) as GameObject;
					scoreprint.GetComponent<ScorePrint>().SetScore(Mathf.RoundToInt(m_nCoinCombo * m_fSpeed * 0.06f));
				}

				// Every coin, the 10th included, adds 57 score, 500 ranking score, one coin and a
				// 5% speed gain.
				Singleton<SoundManager>.Instance.PlaySound(0);
				m_nScore += 57;
				m_nScoreRanking += 500;
				m_fSpeed *= 1.05f;
				m_nCoinCount += 1;
			break;
			case eObject_TYPE.ITEM:
				ObjectItem item = col.GetComponent<ObjectItem>();

				// m_bDestroy makes the same item count once even if the trigger fires again; after
				// the run has ended the count stays put but the booster still fills.
				if(item.m_bDestroy == false)
				{
					item.m_bDestroy = true;
					
					if(Singleton<GameManager>.Instance.m_bEndGame == false)
					{
						m_nItemCount++;
					}
					
					Singleton<SoundManager>.Instance.PlaySound(34);
					if(m_bBoostermode == false)
					{
						m_fBooster += 0.075f * (1 + Singleton<RalratroData>.Instance.m_nInstantItem[8] * 0.1f) * (PlayerPrefs.GetInt("Pilot") == 1 ? 1.1f : 1f);
					}
				}
				break;
			case eObject_TYPE.SKILLCARD1:
				Singleton<SoundManager>.Instance.PlaySound(20);
				m_nSkillCount1 = Mathf.Clamp(m_nSkillCount1 + 1, 0, int.MaxValue);
				break;
			case eObject_TYPE.SKILLCARD2:
				Singleton<SoundManager>.Instance.PlaySound(20);
				m_nSkillCount2 = Mathf.Clamp(m_nSkillCount2 + 1, 0, int.MaxValue);
				break;
			case eObject_TYPE.GOALLINE:
				// Reaching the goal line clears the run regardless of the mission counter.
				MissionClear();
				break;
		}
	}

	/// <summary>
	/// Every 0.05 seconds checks for drafting: the bonuses are reset first, then a 15-unit raycast
	/// goes straight ahead; an NPC or rival hit raises acceleration to 100, adds 50 top speed and
	/// records the gap. Anything else, or no hit, ends the slipstream but leaves the last gap for
	/// Slingshot.
	/// </summary>
	IEnumerator Slipstream(float sec)
	{
		yield return new WaitForSeconds(sec);

		m_nAccel = m_nBaseAccelSpeed;
		m_nAddMaxSpeed = 0;
		
		RaycastHit hit;
		if(Physics.Raycast(transform.position, Vector3.forward, out hit, 15))
		{
			if(hit.transform.GetComponent<ObjectBase>().m_ObjectType == eObject_TYPE.NPC || hit.transform.GetComponent<ObjectBase>().m_ObjectType == eObject_TYPE.RIVAL)
			{
				m_nAccel = 100;
				m_nAddMaxSpeed = 50;
				m_bSlipstream = true;
				m_fSpaceStream = hit.distance;
			}
			else
			{
				m_bSlipstream = false;
			}
		}
		else
		{
			m_bSlipstream = false;
		}
		
		// Starts a new copy of itself, keeping the 0.05-second loop going.
		StartCoroutine(Slipstream(0.05f));
	}
	
	/// <summary>
	/// Every 0.05 seconds looks for the end of a slipstream: m_bSlipstream false with a gap still
	/// recorded means the car has just left the draft, and a last gap under 1.8 units (4.2 in game
	/// mode 2) counts as a slingshot. The gap is then cleared, so each slipstream gives at most
	/// one.
	/// </summary>
	IEnumerator Slingshot(float sec)
	{
		yield return new WaitForSeconds(sec);

		if(m_bSlipstream == false && m_fSpaceStream != 0)
		{
			// Leaving the draft 1.5 units behind the target scores in any mode; leaving it at 3
			// units scores only in mode 2.
			if(m_fSpaceStream < (PlayerPrefs.GetInt("GameMode") == 2 ? 4.2f : 1.8f))
			{
				m_nTechnique++;
				m_nSlingshotCount++;
				m_TechniqueUI.Reset("ingamescene_eff_sling_001");

				if(m_bBoostermode == false)
				{
					m_fBooster += 0.075f * (1 + Singleton<RalratroData>.Instance.m_nInstantItem[8] * 0.1f) * (PlayerPrefs.GetInt("Pilot") == 1 ? 1.1f : 1f);
				}
				// The scores use the raised speed: 200 becomes 228 outside mode 2, adding 114 to
				// m_nScore and 1140 to the ranking score.
				m_fSpeed *= PlayerPrefs.GetInt("GameMode") == 2 ? 1.05f : 1.14f;
				m_nScore += Mathf.RoundToInt(m_fSpeed * 0.5f);
				m_nScoreRanking += Mathf.RoundToInt(m_fSpeed * 5f);

				GameObject scoreprint = Instantiate(m_ScorePrint) as GameObject;
				scoreprint.GetComponent<ScorePrint>().SetScore(Mathf.RoundToInt(m_fSpeed * 6.6f));

				Singleton<SoundManager>.Instance.PlaySound(32);
				Singleton<SoundManager>.Instance.PlaySound(21, 0.1f);

				MakeEffect(m_fxCarBooster, new Vector3(0, m_bTransform ? 0.5f : 0.1f, -0.15f), Vector3.one, 2);
			}
			m_fSpaceStream = 0.0f;
		}
		
		StartCoroutine(Slingshot(0.05f));
	}

	/// <summary>
	/// After `sec` seconds turns the robot back into the car and undoes TransformMacard and the
	/// skill's changes: engine clip 0, skill flags off, gauge hidden, acceleration and top speed
	/// back to base. Crash protection stays on while boosting, since booster mode lowers it when it
	/// ends.
	/// </summary>
	IEnumerator ReturnVehicle(float sec)
	{
		yield return new WaitForSeconds(sec);

		m_Vehicle.SetActive(true);
		m_Robot.SetActive(false);
		m_EngineSource.clip = m_EngineSound[0];
		m_EngineSource.Play();

		Singleton<SoundManager>.Instance.PlaySound(6);
		MakeEffect(m_fxTransform, new Vector3(0, 0.01f, 0), Vector3.one, 2.0f);

		m_bTransform = false;
		m_bSkillRed = false;
		m_bSkillBlue = false;

		if(m_bBoostermode == false)
		{
			m_bSkillBlack = false;
		}

		if(m_eRalratroType == eRALRATRO_TYPE.TITAN)
		{
			m_fxSkillB.SetActive(false);
		}

		m_SkillGage.gameObject.SetActive(false);
		
		m_nAccel = m_nBaseAccelSpeed;
		m_nMaxSpeed = m_nBaseMaxSpeed;
	}

	/// <summary>
	/// Picks one of the ten bonuses and applies it. Each step i stops with chance 1 / (15 + grade);
	/// if ten steps pass without stopping the pick falls back to 0. With grade 5 the chance is
	/// 1/20, so index 0 comes out about 65% of the time (5% at the first step plus 0.95^10 ≈ 60%
	/// with no stop).
	/// </summary>
	public void AddBonus(int grade)
	{
		int i = 0;
		while(true)
		{
			if(i == 10) { i = 0; break; }
			// Integer Range excludes its upper bound, so it returns 0 to 14 + grade; a larger
			// grade makes each stop less likely and the fallback to 0 more likely.
			if(UnityEngine.Random.Range(0, 15 + grade) == 0) break;
			i++;
		}
		
		GameObject bonus = Instantiate(m_ScorePrint) as GameObject;
		bonus.GetComponent<ScorePrint>().SetBonus(m_BonusList[i]);
		
		// Booster is added even during booster mode, armor can rise above m_nBaseArmor, and both
		// card bonuses go to the first skill stock.
		switch(i)
		{
			case 0: m_nCoinCount += 15; break;
			case 1: m_nCoinCount += 30; break;
			case 2: m_nArmor += 10; break;
			case 3: m_nArmor += 15; break;
			case 4: m_fBooster += 0.10f; break;
			case 5: m_fBooster += 0.15f; break;
			case 6: m_nSkillCount1++; break;
			case 7: m_nSkillCount1 += 2; break;
			case 8: m_fPlayTime += 10f; break;
			case 9: m_fPlayTime += 15f; break;
		}
	}

	/// <summary>
	/// Inserts thousands commas from the right. The comma of pass i goes 3(i + 1) + i characters
	/// from the end, the + i stepping over commas already added. "1234567": the first lands at 7 −
	/// 3 = 4, giving "1234,567", the second at 8 − 7 = 1, giving "1,234,567", and the next test 9 −
	/// 11 is not positive, so it returns.
	/// </summary>
	string AddComma(string number)
	{
		for(int i = 0; i < 100; i ++)
		{
			if(number.Length - ((i + 1) * 3 + i) > 0)
			{
				number = number.Insert(number.Length - ((i + 1) * 3 + i), ",");
			}
			else
			{
				return number;
			}
		}

		return number;
	}

	/// <summary>
	/// After `sec` seconds shows the results. Ranking play scores the cleared levels and may write
	/// "RankingScore"; stage play scores the run, awards stars and rewards, may unlock the next
	/// stage and may write "BestScore". Both then add the final coin count to "Gold".
	/// </summary>
	IEnumerator SetGameResultUI(float sec, bool mission)
	{
		yield return new WaitForSeconds(sec);

		Singleton<TweenManager>.Instance.TABegin(m_GameResultBG, 0.2f, 1f);
		m_GameResultBG.collider.enabled = true;

		if(m_nRankingMode != -1)
		{
			Singleton<TweenManager>.Instance.TSBegin(m_ResultRanking.transform.GetChild(0).gameObject, 0.2f, Vector3.one);
			Singleton<TweenManager>.Instance.TABegin(m_ResultRanking.transform.GetChild(0).gameObject, 0.2f, 1f);
			
			// The HUD labels show the raw values before the multipliers below change them.
			m_ScoreLabel.text = AddComma(m_nScoreRanking.ToString());
			m_CoinLabel.text = "X" + AddComma(m_nCoinCount.ToString());

			// Instant item 7 multiplies coins by twice its count, then pilots 0, 3 and 5 add 10%,
			// 30% or 100%: 40 coins with one unit and pilot 3 become 80 and then 104.
			if(Singleton<RalratroData>.Instance.m_nInstantItem[7] != 0)
			{
				m_nCoinCount = m_nCoinCount * (Singleton<RalratroData>.Instance.m_nInstantItem[7] * 2);
			}

			if(PlayerPrefs.GetInt("Pilot") == 0)
				m_nCoinCount = Mathf.RoundToInt(m_nCoinCount * 1.1f);
			if(PlayerPrefs.GetInt("Pilot") == 3)
				m_nCoinCount = Mathf.RoundToInt(m_nCoinCount * 1.3f);
			if(PlayerPrefs.GetInt("Pilot") == 5)
				m_nCoinCount = Mathf.RoundToInt(m_nCoinCount * 2.0f);

			int missionScore = 0;
			// The mission score sums level_bonus over the cleared levels, reusing the last entry
			// past the fifteenth.
			for(int i = 0; i < m_nRankingLevel; i ++)
			{
				missionScore += level_bonus[Mathf.Min(i, 14)];
			}
			
			// Each unit of instant item 6 adds 5% to both scores and pilot 2 adds 30% more: 10000
			// with 2 units and pilot 2 gives 11000, then 14300.
			m_nScoreRanking = Mathf.RoundToInt((m_nScoreRanking * (1 + Singleton<RalratroData>.Instance.m_nInstantItem[6] * 0.05f)));
			missionScore = Mathf.RoundToInt((missionScore * (1 + Singleton<RalratroData>.Instance.m_nInstantItem[6] * 0.05f)));

			if(PlayerPrefs.GetInt("Pilot") == 2)
				m_nScoreRanking = Mathf.RoundToInt(m_nScoreRanking * 1.3f);
			if(PlayerPrefs.GetInt("Pilot") == 2)
				missionScore = Mathf.RoundToInt(missionScore * 1.3f);

			int totalScore = m_nScoreRanking + missionScore;

			bool newRecord = false;
			// Only a total above the stored best is saved and passed to FacebookManager.SendScore.
			if(PlayerPrefs.GetInt("RankingScore") < totalScore)
			{
				newRecord = true;
				PlayerPrefs.SetInt("RankingScore", totalScore);

				Singleton<FacebookManager>.Instance.SendScore(totalScore);
			}

			// GameResult.SetGameResult reads these seven strings by position. The time entry is
			// the allotted 90 + 10 × item 4 + 20 per level, minus the time left if armor ran out:
			// with no items, 2 levels and 12.5 seconds left that is 130 − 12.49 = 117.51, shown as
			// "01:57:51".
			string[] score =	{	
									AddComma(m_nScoreRanking.ToString()),
									PrintTime(90 + (Singleton<RalratroData>.Instance.m_nInstantItem[4] * 10) + m_nRankingLevel * 20 - (m_nArmor <= 0 ? m_fPlayTime - 0.01f : 0)),
									AddComma(m_nTechnique.ToString()),
									AddComma(m_nCoinCount.ToString()),
									AddComma(missionScore.ToString()),
									"Level " + (m_nRankingLevel + 1),
									AddComma(totalScore.ToString())
								};

			m_ResultRanking.GetComponent<GameResult>().SetGameResult(score, newRecord, 0);
 		}
		else
		{
			Singleton<TweenManager>.Instance.TSBegin(m_ResultStage.transform.GetChild(0).gameObject, 0.2f, Vector3.one);
			Singleton<TweenManager>.Instance.TABegin(m_ResultStage.transform.GetChild(0).gameObject, 0.2f, 1f);
			
			m_ScoreLabel.text = AddComma(m_nScore.ToString());
			m_CoinLabel.text = "X" + AddComma(m_nCoinCount.ToString());

			if(Singleton<RalratroData>.Instance.m_nInstantItem[7] != 0)
			{
				m_nCoinCount = m_nCoinCount * (Singleton<RalratroData>.Instance.m_nInstantItem[7] * 2);
			}

			if(PlayerPrefs.GetInt("Pilot") == 0)
				m_nCoinCount = Mathf.RoundToInt(m_nCoinCount * 1.1f);
			if(PlayerPrefs.GetInt("Pilot") == 3)
				m_nCoinCount = Mathf.RoundToInt(m_nCoinCount * 1.3f);
			if(PlayerPrefs.GetInt("Pilot") == 5)
				m_nCoinCount = Mathf.RoundToInt(m_nCoinCount * 2.0f);
			
			// Stage bonus from techniques and the multiplied coins: 12 techniques and 40 coins
			// give (60 + 40) × 53 = 5300.
			int missionScore = (m_nTechnique * 5 + m_nCoinCount) * 53;

			// A failed run zeroes both scores, so its total is 0 and it cannot set a record.
			m_nScore = mission ? Mathf.RoundToInt(m_nScore * (1 + Singleton<RalratroData>.Instance.m_nInstantItem[6] * 0.05f)) : 0;
			missionScore = mission ? Mathf.RoundToInt((missionScore * (1 + Singleton<RalratroData>.Instance.m_nInstantItem[6] * 0.05f))) : 0;

			if(PlayerPrefs.GetInt("Pilot") == 2)
				m_nScore = Mathf.RoundToInt(m_nScore * 1.3f);
			if(PlayerPrefs.GetInt("Pilot") == 2)
				missionScore = Mathf.RoundToInt(missionScore * 1.3f);
			
			int totalScore = m_nScore + missionScore;

			bool newRecord = false;
			// The best score is stored per stage under "BestScore" followed by the stage number,
			// and only cleared runs can replace it.
			if(mission && PlayerPrefs.GetInt("BestScore" + PlayerPrefs.GetInt("PlayStage")) < totalScore)
			{
				newRecord = true;
				PlayerPrefs.SetInt("BestScore" + PlayerPrefs.GetInt("PlayStage"), totalScore);
			}

			string missionString = string.Empty;
			switch(PlayerPrefs.GetInt("GameMode"))
			{
				case 0: missionString = AddComma(m_nMileage.ToString()) + "m"; break;
				case 1: missionString = AddComma(m_nItemCount.ToString()) + "개"; break;
				case 2: missionString = AddComma(m_nObstacleCount.ToString()) + "개"; break;
				case 3: missionString = AddComma(m_nChaseCount.ToString()) + "대"; break;
				case 4: missionString = AddComma(m_nBallCombo.ToString()) + "대"; break;
			}

			string[] score =	{	
									AddComma(m_nScore.ToString()),
									AddComma(m_nTechnique.ToString()),
									AddComma(m_nCoinCount.ToString()),
									AddComma(missionScore.ToString()),
									missionString,
									AddComma(PlayerPrefs.GetInt("BestScore" + PlayerPrefs.GetInt("PlayStage")).ToString()),
									AddComma(totalScore.ToString())
								};

			int starScore = 0;
			// A star level needs a total strictly above that stage's threshold; the highest level
			// passed wins.
			if(Singleton<RalratroData>.Instance.m_nScoreStar3[PlayerPrefs.GetInt("PlayStage")] < totalScore)
			{
				starScore = 3;
			}
			else if(Singleton<RalratroData>.Instance.m_nScoreStar2[PlayerPrefs.GetInt("PlayStage")] < totalScore)
			{
				starScore = 2;
			}
			else if(Singleton<RalratroData>.Instance.m_nScoreStar1[PlayerPrefs.GetInt("PlayStage")] < totalScore)
			{
				starScore = 1;
			}

			// Stars are kept per group of five stages, so stage 7 adds to "StarScore1"; this run's
			// stars are added to the stored count.
			PlayerPrefs.SetInt("StarScore" + (PlayerPrefs.GetInt("PlayStage") / 5), Mathf.Clamp(PlayerPrefs.GetInt("StarScore" + (PlayerPrefs.GetInt("PlayStage") / 5)) + starScore, 0, int.MaxValue) );

			// Rewards come in triples per group of five stages, so stage 7 reads entries 3, 4 and
			// 5. On the newest unlocked stage the F table pays Cube, Gold and Mineral for one, two
			// and three stars; other stages use the R table and pay only Gold. Each star level
			// reached adds its own entry.
			if(PlayerPrefs.GetInt("OpenMode") == PlayerPrefs.GetInt("PlayStage"))
			{
				m_ResultStage.GetComponent<GameResult>().m_RewardList[0].text = "X " + AddComma(Singleton<RalratroData>.Instance.m_nRewardF[PlayerPrefs.GetInt("PlayStage") / 5  * 3].ToString());
				m_ResultStage.GetComponent<GameResult>().m_RewardList[1].text = "X " + AddComma(Singleton<RalratroData>.Instance.m_nRewardF[PlayerPrefs.GetInt("PlayStage") / 5 * 3 + 1].ToString());
				m_ResultStage.GetComponent<GameResult>().m_RewardList[2].text = "X " + AddComma(Singleton<RalratroData>.Instance.m_nRewardF[PlayerPrefs.GetInt("PlayStage") / 5 * 3 + 2].ToString());
				m_ResultStage.GetComponent<GameResult>().m_RewardIcon[0].spriteName = "lobyscene_bonus_icon_000";
				m_ResultStage.GetComponent<GameResult>().m_RewardIcon[1].spriteName = "lobyscene_bonus_icon_001";
				m_ResultStage.GetComponent<GameResult>().m_RewardIcon[2].spriteName = "lobyscene_bonus_icon_002";
				if(starScore >= 1) PlayerPrefs.SetInt("Cube", Mathf.Clamp(PlayerPrefs.GetInt("Cube") + Singleton<RalratroData>.Instance.m_nRewardF[PlayerPrefs.GetInt("PlayStage") / 5 * 3], 0, int.MaxValue));
				if(starScore >= 2) PlayerPrefs.SetInt("Gold", Mathf.Clamp(PlayerPrefs.GetInt("Gold") + Singleton<RalratroData>.Instance.m_nRewardF[PlayerPrefs.GetInt("PlayStage") / 5 * 3 + 1], 0, int.MaxValue));
				if(starScore >= 3) PlayerPrefs.SetInt("Mineral", Mathf.Clamp(PlayerPrefs.GetInt("Mineral") + Singleton<RalratroData>.Instance.m_nRewardF[PlayerPrefs.GetInt("PlayStage") / 5 * 3 + 2], 0, int.MaxValue));
			}
			else
			{
				m_ResultStage.GetComponent<GameResult>().m_RewardList[0].text = "X " + AddComma(Singleton<RalratroData>.Instance.m_nRewardR[PlayerPrefs.GetInt("PlayStage") / 5  * 3].ToString());
				m_ResultStage.GetComponent<GameResult>().m_RewardList[1].text = "X " + AddComma(Singleton<RalratroData>.Instance.m_nRewardR[PlayerPrefs.GetInt("PlayStage") / 5 * 3 + 1].ToString());
				m_ResultStage.GetComponent<GameResult>().m_RewardList[2].text = "X " + AddComma(Singleton<RalratroData>.Instance.m_nRewardR[PlayerPrefs.GetInt("PlayStage") / 5 * 3 + 2].ToString());
				m_ResultStage.GetComponent<GameResult>().m_RewardIcon[0].spriteName = "lobyscene_bonus_icon_001";
				m_ResultStage.GetComponent<GameResult>().m_RewardIcon[1].spriteName = "lobyscene_bonus_icon_001";
				m_ResultStage.GetComponent<GameResult>().m_RewardIcon[2].spriteName = "lobyscene_bonus_icon_001";
				if(starScore >= 1) PlayerPrefs.SetInt("Gold", Mathf.Clamp(PlayerPrefs.GetInt("Gold") + Singleton<RalratroData>.Instance.m_nRewardR[PlayerPrefs.GetInt("PlayStage") / 5 * 3], 0, int.MaxValue));
				if(starScore >= 2) PlayerPrefs.SetInt("Gold", Mathf.Clamp(PlayerPrefs.GetInt("Gold") + Singleton<RalratroData>.Instance.m_nRewardR[PlayerPrefs.GetInt("PlayStage") / 5 * 3 + 1], 0, int.MaxValue));
				if(starScore >= 3) PlayerPrefs.SetInt("Gold", Mathf.Clamp(PlayerPrefs.GetInt("Gold") + Singleton<RalratroData>.Instance.m_nRewardR[PlayerPrefs.GetInt("PlayStage") / 5 * 3 + 2], 0, int.MaxValue));
			}

			// Clearing the newest unlocked stage unlocks the next one, capped at 35, and makes it
			// the selected stage.
			if(mission && PlayerPrefs.GetInt("OpenMode") == PlayerPrefs.GetInt("PlayStage"))
			{
				PlayerPrefs.SetInt("OpenMode", Mathf.Clamp(PlayerPrefs.GetInt("PlayStage") + 1, 0, 35));
				PlayerPrefs.SetInt("PlayStage", PlayerPrefs.GetInt("OpenMode"));
			}

			m_ResultStage.GetComponent<GameResult>().m_bGetCard = mission;
			m_ResultStage.GetComponent<GameResult>().SetGameResult(score, newRecord, starScore);
		}

		// Coins after the multipliers go into "Gold" for every result, cleared or failed.
		PlayerPrefs.SetInt("Gold", Mathf.Clamp(PlayerPrefs.GetInt("Gold") + m_nCoinCount, 0, int.MaxValue));
	}

	/// <summary>
	/// After `sec` seconds fades and scales the object in, then starts FadeOutUI to hide it again
	/// 1.8 seconds later.
	/// </summary>
	IEnumerator FadeInUI(float sec, GameObject go)
	{
		yield return new WaitForSeconds(sec);

		Singleton<TweenManager>.Instance.TABegin(go, 0.2f, 1f);
		Singleton<TweenManager>.Instance.TSBegin(go, 0.2f, Vector3.one);

		StartCoroutine(FadeOutUI(1.8f, go));
	}
	
	IEnumerator FadeOutUI(float sec, GameObject go)
	{
		yield return new WaitForSeconds(sec);

		Singleton<TweenManager>.Instance.TABegin(go, 0.2f, 0f);
		Singleton<TweenManager>.Instance.TSBegin(go, 0.2f, Vector3.zero);
	}

	/// <summary>
	/// Formats seconds as minutes:seconds:hundredths, each at least two digits: 75.456 gives
	/// "01:15:45". Minutes are not wrapped, so 6000 seconds shows "100:00:00".
	/// </summary>
	string PrintTime( float time )
	{
		string str = string.Empty;
		
		str += (Mathf.FloorToInt(time) / 60).ToString("00");
		str += ":";
		str += (Mathf.FloorToInt(time) % 60).ToString("00");
		str += ":";
		str += (Mathf.FloorToInt(time * 100) % 100).ToString("00");
		
		return str;
	}
}

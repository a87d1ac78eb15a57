/*
 * Holds fixed stat and stage tables in a singleton that survives scene loads. Awake points the
 * public arrays at the private static tables, so a write through either name changes the same
 * array. Update copies PlayStage, OpenMode and GameMode from PlayerPrefs every frame. Those fields
 * can therefore lag a PlayerPrefs write by up to one frame.
 */
using UnityEngine;

/// <summary>
/// Ralratro data. 메카 스탯
/// </summary>
public class RalratroData : Singleton<RalratroData>
{
	private static int[] m_nDataSpeed = {120,140,180,150,170,210,150,170,210,180,200,240,130,150,190,160,180,220,160,180,220,140,160,200,200,220,260,170,190,230,220,240,280,190,210,250,160,180,220,160,180,220,150,170,210,130,150,190,190,210,250,150,170,210,150,170,210,160,180,220};
	private static int[] m_nDataAccel = {30,40,60,50,70,110,20,40,80,60,80,120,20,30,50,60,80,120,60,80,120,70,80,100,70,90,130,30,50,90,80,100,140,70,90,130,50,60,80,20,40,80,30,40,60,10,20,40,70,90,130,40,60,100,50,60,80,50,60,80};
	private static int[] m_nDataMaxSpeed = {400,420,460,410,430,470,420,450,510,450,480,540,440,460,500,430,460,520,380,400,440,390,410,450,370,390,430,400,420,460,470,500,560,420,450,510,450,470,510,400,420,460,420,440,480,380,400,440,450,480,540,420,440,480,450,470,510,420,440,480};
	private static int[] m_nDataArmor = {540,570,630,450,470,510,410,420,440,330,340,360,450,480,540,370,380,400,460,480,520,500,530,590,470,490,530,460,480,520,230,240,260,350,360,380,380,410,470,480,500,540,420,450,510,600,630,690,360,370,390,460,480,520,420,450,510,520,550,610};
	private static int[] m_nDataCardOption = {12,8,12,8,18,12,18,12,30,20,30,20,8,12,12,8,12,18,18,12,20,30,30,20,8,12,8,12,12,18,12,18,20,30,20,30,8,12,8,12,12,18,12,18,20,30,20,30,12,8,12,8,18,12,18,12,30,20,30,20,8,12,8,12,12,18,12,18,20,30,20,30,8,12,12,8,12,18,18,12,20,30,30,20,
		12,8,12,8,18,12,18,12,30,20,30,20,8,12,12,8,12,18,18,12,20,30,30,20,8,12,12,8,12,18,18,12,20,30,30,20,8,12,8,12,12,18,12,18,20,30,20,30,8,12,8,12,12,18,12,18,20,30,20,30,
		12,8,12,8,18,12,18,12,30,20,30,20,8,12,12,8,12,18,18,12,20,30,30,20,12,8,12,8,18,12,18,12,30,20,30,20,12,8,12,8,18,12,18,12,30,20,30,20,8,12,8,12,12,18,12,18,20,30,20,30,8,12,12,8,12,18,18,12,20,30,30,20,12,8,12,8,18,12,18,12,30,20,30,20,12,8,12,8,18,12,18,12,30,20,30,20};
	/// <summary>
	/// Each score table has 35 entries, one per stage, as does m_nStageMission; these score values
	/// change only every five entries.
	/// </summary>
	private static int[] m_nStageScore1 = {50000,50000,50000,50000,50000,70000,70000,70000,70000,70000,100000,100000,100000,100000,100000,130000,130000,130000,130000,130000,160000,160000,160000,160000,160000,180000,180000,180000,180000,180000,200000,200000,200000,200000,200000};
	private static int[] m_nStageScore2 = {65000,65000,65000,65000,65000,95000,95000,95000,95000,95000,135000,135000,135000,135000,135000,175000,175000,175000,175000,175000,215000,215000,215000,215000,215000,240000,240000,240000,240000,240000,250000,250000,250000,250000,250000};
	private static int[] m_nStageScore3 = {75000,75000,75000,75000,75000,105000,105000,105000,105000,105000,150000,150000,150000,150000,150000,195000,195000,195000,195000,195000,240000,240000,240000,240000,240000,270000,270000,270000,270000,270000,300000,300000,300000,300000,300000};
	private static int[] m_nStageMission = {2500,17,25,8,17,3500,24,35,10,24,5000,30,45,13,35,6500,45,60,18,45,8000,60,90,25,55,9500,70,120,30,70,11000,70,150,35,90};
	/// <summary>
	/// m_nStageRewardF and m_nStageRewardR each hold 21 entries laid out as seven groups of three,
	/// matching the seven StarScore keys LogoControl seeds.
	/// </summary>
	private static int[] m_nStageRewardF = {1,1000,2, 1,2000,3, 1,3000,4, 1,5000,5, 1,8000,6, 1,10000,8, 1,15000,10};
	private static int[] m_nStageRewardR = {100,200,300, 200,400,600, 500,1000,1500, 800,1600,2400, 1000,2000,3000, 1500,3000,4500, 2000,4000,6000};
	
	/// <summary>
	/// These public arrays stay null until Awake assigns them, so a read from another object's
	/// Awake can see null.
	/// </summary>
	public int[] m_nSpeed;
	public int[] m_nMaxSpeed;
	public int[] m_nAccel;
	public int[] m_nArmor;
	public int[] m_nCardOption;
	public int[] m_nScoreStar1;
	public int[] m_nScoreStar2;
	public int[] m_nScoreStar3;
	public int[] m_nMission;
	public int[] m_nRewardF;
	public int[] m_nRewardR;
	
	/// <summary>
	/// These two are the only arrays here with their own storage, sized 3 and 10, and every element
	/// starts at 0.
	/// </summary>
	public int[] m_nInstantIcon=new int[3];
	public int[] m_nInstantItem=new int[10];
	
	public int m_nPlayStage;
	public int m_nOpenMode;
	
	public int m_nGameMode;	
	void Awake () 
	{
		// Keeps this object across Application.LoadLevel, so the cached Singleton instance stays
		// valid in later scenes.
		DontDestroyOnLoad(this);
		
		// These lines assign references, not copies. For example, m_nSpeed[0] = 1 also changes
		// m_nDataSpeed[0], and because the tables are static, any other RalratroData sees the
		// change too.
		m_nSpeed = m_nDataSpeed;
		m_nMaxSpeed = m_nDataMaxSpeed;
		m_nAccel = m_nDataAccel;
		m_nArmor = m_nDataArmor;
		m_nCardOption = m_nDataCardOption;
		m_nScoreStar1 = m_nStageScore1;
		m_nScoreStar2 = m_nStageScore2;
		m_nScoreStar3 = m_nStageScore3;
		m_nMission = m_nStageMission;
		m_nRewardF = m_nStageRewardF;
		m_nRewardR = m_nStageRewardR;
	}
	
	void Start () {
		
	}
	
	void Update () {
		
		// These values are re-read every frame, so a value written to PlayerPrefs elsewhere
		// reaches these fields on the next Update.
		m_nPlayStage = PlayerPrefs.GetInt("PlayStage");
		m_nOpenMode = PlayerPrefs.GetInt("OpenMode");
		m_nGameMode = PlayerPrefs.GetInt("GameMode");
	}
}

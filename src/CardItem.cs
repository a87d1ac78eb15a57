/*
 * Displays one card. SetCard stores a CARD_INFO and fills the image, name, skill text, stat text,
 * grade and level sprites, equip flag, glow frame and cover from target (clamped to 0..19), skill,
 * grade and level. SetEffect then toggles the info frame and glow. OpenCard plays the cover's
 * child tweens to reveal the face.
 */
using UnityEngine;

public class CardItem : MonoBehaviour {
	/// <summary>
	/// The fixed glow frames of SetEffect: GRADEC is mode 2 (glory001), EPIC mode 3 (glory005).
	/// </summary>
	public enum eGradeEffect {
		GRADEC = 2,
		EPIC = 3
	}

	/// <summary>
	/// Card values passed by value. GetCardInfo returns a copy, so editing that copy does not
	/// change the item.
	/// </summary>
	public struct CARD_INFO {
		public int target;
		public int skill;
		public int grade;
		public int level;
		public bool equip;
		public bool cover;
	}

	private static string[] s_name = { "에반", "타나토스", "타이탄", "피닉스", "테로", "윙톡", "베노사", "킹죠스", "캉시", "나백작",
		"슈마", "알타", "미리내", "무간", "크로키", "타돌", "피코", "쿠루기", "크라켄", "카이온" };
	/// <summary>
	/// Indexed by target*4+skill, with four skills per target across 20 targets.
	/// </summary>
	private static string[] s_skill = { "블리자드 소드", "슈퍼대쉬", "미스릴 아머", "어스퀘이크", 
		"네크로맨서", "커스 스펠", "볼트 스파이크", "투 핸드 슬래시", 
		"자이언트 슬랩", "쓰나미 스톤", "모래 회오리", "록 블래스트",
		"플레임 댄스", "리바이벌", "파이어 데거", "창공의 돌격",
		"프리징 팡", "드래곤 피어", "윙 블레이드", "사이클론", 
		"섬광 폭발", "벌떼의 습격", "번개의 화살", "폭발 독침",
		"베놈 스프레이", "인페르노 서클", "어둠의 창", "마스터 초크", 
		"샤크 로드", "죠스 투스", "아이스 샷", "파워 바이트",
		"폭발 부적", "독가스 분출", "트윈스 아바타", "컨퓨전 타임", 
		"서먼 배트", "공중 곡예", "블러드 카니발", "뱀파이어 랩소디", 
		"블레이징 로드", "소닉 펀치", "마하 스피드", "버닝스파크",
		"카펫 버밍", "썬더볼트", "크리티컬 범프", "데저트 템페스트", 
		"에테르 어택", "아쿠아 애로우", "광속 이동", "광포한 해일", 
		"도깨비 방망이", "지옥불의 부름", "낙뢰 소환", "강령 빙의", 
		"스파닝 바이트", "메가톤 테일", "스파클링 썬더", "크로키 커터", 
		"슈퍼 터보", "느릿느릿", "해일의 습격", "쉘프로텍트", 
		"피콕 패닉", "페더 슛", "하이 피치", "테일 슬랩", 
		"타이 바인", "페이탈 크로커", "프로그 슬라임", "깜짝 폴짝", 
		"스트림 슈터", "레그 윕", "스티키 샷", "워터 범", 
		"윈드 스윙", "테일 썬더", "파워 브레스", "로어 가드" };

	/// <summary>
	/// Stat prefix table. SetCard indexes it with (target*12+grade*4+skill)%4, which equals skill
	/// for skill 0..3 because 12 and grade*4 are multiples of 4.
	/// </summary>
	private static string[] s_skillOption = { "속도+", "가속도+", "최대속도+", "내구도+", 
		"속도+18", "가속도+12", "최대속도+18", "내구도+12", 
		"속도+30", "가속도+20", "최대속도+30", "내구도+20", 
		"속도+8", "가속도+12", "최대속도+12", "내구도+8", 
		"속도+12", "가속도+18", "최대속도+18", "내구도+12", 
		"속도+20", "가속도+30", "최대속도+30", "내구도+20", 
		"속도+8", "가속도+12", "최대속도+8", "내구도+12", 
		"속도+12", "가속도+18", "최대속도+12", "내구도+18", 
		"속도+20", "가속도+30", "최대속도+20", "내구도+30", 
		"속도+8", "가속도+12", "최대속도+8", "내구도+12", 
		"속도+12", "가속도+18", "최대속도+12", "내구도+18", 
		"속도+20", "가속도+30", "최대속도+20", "내구도+30", 
		"속도+12", "가속도+8", "최대속도+12", "내구도+8", 
		"속도+18", "가속도+12", "최대속도+18", "내구도+12", 
		"속도+30", "가속도+20", "최대속도+30", "내구도+20", 
		"속도+8", "가속도+12", "최대속도+8", "내구도+12", 
		"속도+12", "가속도+18", "최대속도+12", "내구도+18", 
		"속도+20", "가속도+30", "최대속도+20", "내구도+30", 
		"속도+8", "가속도+12", "최대속도+12", "내구도+8", 
		"속도+12", "가속도+18", "최대속도+18", "내구도+12", 
		"속도+20", "가속도+30", "최대속도+30", "내구도+20", 
		"속도+12", "가속도+8", "최대속도+12", "내구도+8", 
		"속도+18", "가속도+12", "최대속도+18", "내구도+12", 
		"속도+30", "가속도+20", "최대속도+30", "내구도+20", 
		"속도+8", "가속도+12", "최대속도+12", "내구도+8", 
		"속도+12", "가속도+18", "최대속도+18", "내구도+12", 
		"속도+20", "가속도+30", "최대속도+30", "내구도+20", 
		"속도+8", "가속도+12", "최대속도+12", "내구도+8", 
		"속도+12", "가속도+18", "최대속도+18", "내구도+12", 
		"속도+20", "가속도+30", "최대속도+30", "내구도+20", 
		"속도+8", "가속도+12", "최대속도+12", "내구도+8", 
		"속도+12", "가속도+18", "최대속도+18", "내구도+12", 
		"속도+20", "가속도+30", "최대속도+30", "내구도+20" };

	public Texture[] m_CardImageList;
	public UITexture m_CardImage;
	public UILabel m_ObjectName;
	public UILabel m_SkillName;
	public UILabel m_SkillOption;
	public UISprite m_GradeIcon;
	public UISprite m_BuildLevel;
	public GameObject m_EquipFlag;
	public UISprite m_CardEffect;
	public GameObject m_InfoFrame;
	public GameObject m_CardCover;

	/// <summary>
	/// Position of this card in the CardInventory store, set by CardControl so its actions can find
	/// the stored entry.
	/// </summary>
	public int m_nCardIndex;
	public CARD_INFO m_CardInfo;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetCard( CARD_INFO info ) {
		SetCard( info.target, info.skill, info.grade, info.level, info.equip, info.cover );
	}

	public CARD_INFO GetCardInfo() {
		return m_CardInfo;
	}

	/// <summary>
	/// Only target is clamped. Skill must stay in 0..3 for the image and skill tables, and
	/// target*12+grade*4+skill must be a valid index into m_nCardOption.
	/// </summary>
	public void SetCard( int target, int skill, int grade, int level, bool equip, bool cover ) {
		target = Mathf.Clamp( target, 0, 19 );
		m_CardInfo.target = target;
		m_CardInfo.skill = skill;
		m_CardInfo.grade = grade;
		m_CardInfo.level = level;
		m_CardInfo.equip = equip;
		m_CardInfo.cover = cover;
		m_CardImage.mainTexture = m_CardImageList[target * 4 + skill];
		m_ObjectName.text = s_name[ target ];
		m_SkillName.text = s_skill[ target * 4 + skill];
		// The stat number is the table value times 1+0.2 per level, floored: a base of 10 at level
		// 2 gives 10*1.4 = 14.
		m_SkillOption.text = s_skillOption[ (target * 12 + grade * 4 + skill) % 4 ] + 
			Mathf.FloorToInt( Singleton<RalratroData>.Instance.m_nCardOption[target * 12 + grade * 4 + skill] * (1+level*0.2f) );
		// Grade is formatted with two digits and level with three, so grade 1 at level 2 gives
		// cards_m_img_grade_01 and cards_m_img_st_002. The glow frame is grade+2, so grade 0 uses
		// glory002.
		m_GradeIcon.spriteName = "cards_m_img_grade_"+grade.ToString("00");
		m_BuildLevel.spriteName = "cards_m_img_st_"+level.ToString("000");
		m_EquipFlag.SetActive( equip );
		m_CardEffect.spriteName = "event_effect_card_glory"+(grade+2).ToString("000");
		m_CardCover.SetActive( cover );
	}

	/// <summary>
	/// Mode 0 hides only the info frame and leaves the glow as it was. Mode 1 shows the frame and
	/// hides the glow. Other values change nothing.
	/// </summary>
	public void SetEffect( int index ) {
		switch( index ) {
			case 0:
				m_InfoFrame.SetActive( false );
				break;
			case 1:
				m_InfoFrame.SetActive( true );
				m_CardEffect.gameObject.SetActive( false );
				break;
			case 2:
				m_InfoFrame.SetActive( false );
				m_CardEffect.spriteName = "event_effect_card_glory001";
				m_CardEffect.gameObject.SetActive( true );
				break;
			case 3:
				m_InfoFrame.SetActive( false );
				m_CardEffect.spriteName = "event_effect_card_glory005";
				m_CardEffect.gameObject.SetActive( true );
				break;
		}
	}

	/// <summary>
	/// Enables every position, alpha, scale and rotation tween under the cover so they play.
	/// CardControl calls this in the second step of its reveal.
	/// </summary>
	public void OpenCard() {
		TweenPosition[] tp = m_CardCover.GetComponentsInChildren<TweenPosition>();
		foreach( TweenPosition p in tp ) p.enabled = true;
		TweenAlpha[] ta = m_CardCover.GetComponentsInChildren<TweenAlpha>();
		foreach( TweenAlpha a in ta ) a.enabled = true;
		TweenScale[] ts = m_CardCover.GetComponentsInChildren<TweenScale>();
		foreach( TweenScale s in ts ) s.enabled = true;
		TweenRotation[] tr = m_CardCover.GetComponentsInChildren<TweenRotation>();
		foreach( TweenRotation r in tr ) r.enabled = true;
	}
}

/*
 * Fills the tutorial popup for one game mode from three parallel five-entry tables: text, title
 * sprite and image sprite.
 */
using UnityEngine;

public class TutorialControl : MonoBehaviour {

	public UILabel m_TutorialLabel;
	public UISprite m_TitleSprite;
	public UISprite m_ImageSprite;

	private string[] m_TutorialText = {

		"제한 시간 내에 일정 거리 이상을 주행하는 미션입니다.\n\n앞 차와 부딪히지 않게 주의하면서 달려보세요!",
		"차 주위에 빙글빙글 돌고 있는 아이템을 모으는 모드입니다.\n\n아이템을 모으기 힘들다면 부스터 모드를 발동시켜보세요!",
		"거꾸로 달려오는 차와 불쑥 불쑥 나오는 장애물을 피하며 진행하는 모드입니다.\n\n내 차가 너무 빠르다면 피하기 힘들 수도 있어요!",
		"말풍선을 달고 있는 차와 충돌하여 목표 수만큼 파괴하는 모드입니다.\n\n요리조리 피해 다니는 얄미운 차들을 끝까지 추격해요!",
		"메카니멀에 닿으면 통통 튕겨 나가는 에너지볼을 이용하여 목표수만큼 차를 파괴하는 모드입니다.\n\n에너지볼을 놓쳤다고 상심하지 마세요. 금방 또 나오니까요."
	};

	private string[] m_ModeTitle = {

		"mode_tutorial_marathon mode_font",
		"mode_tutorial_item mode_font",
		"mode_tutorial_obstacle mode_font",
		"mode_tutorial_chase mode_font",
		"mode_tutorial_energyball mode_font"
	};

	private string[] m_ModeImage = {
		
		"mode_tutorial_marathon mode_image",
		"mode_tutorial_item mode_image",
		"mode_tutorial_obstacle mode_image",
		"mode_tutorial_chase mode_image",
		"mode_tutorial_energyball mode_image"
	};

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// index picks the same slot in all three tables, 0 to 4 in the order marathon, item, obstacle,
	/// chase and energy ball, matching the stage%5 value stored as GameMode. Any other index throws
	/// an IndexOutOfRangeException.
	/// </summary>
	public void SetTutorial(int index) {

		m_TutorialLabel.text = m_TutorialText[index];
		m_TitleSprite.spriteName = m_ModeTitle[index];
		m_ImageSprite.spriteName = m_ModeImage[index];
	}
}

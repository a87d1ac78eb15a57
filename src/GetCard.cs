/*
 * Deals a batch of new cards in the lobby. SetCard rolls each card, saves it to PlayerPrefs,
 * builds it off-screen and starts Update. Update then lays the cards out, drives the car across,
 * opens every card and shows the finish button, one state at a time on m_SceneTimer. Finish
 * destroys the cards, closes the popup and passes the lobby its current state again.
 */
using UnityEngine;

public class GetCard : MonoBehaviour 
{
	public LobbyControl m_LobbyControl;
	int m_GetCardState = 0;
	float m_SceneTimer;
	public GameObject m_CardPrefab;
	public CardItem[] m_CardItem;
	public GameObject m_Car;
	public GameObject m_FinishBTN;
	public GameObject m_EffectReward;
	int m_CardNum;
	int m_SGrade;

	bool m_StartGet = false;

	void Start () 
	{

	}

	void Update () 
	{
		if(!m_StartGet)
			return;
		m_SceneTimer += Time.deltaTime;
		// State 3 has no case, so the sequence idles there until Finish.
		switch(m_GetCardState)
		{
			case 0 :
				if(m_SceneTimer > 1)
				{
					// Only counts 3, 6 and 10 have a layout: one row, or two rows at y -175 and
					// 175. Any other count leaves the cards at x 800, where SetCard put them.
					if(m_CardNum == 3)
					{
						TweenPosition.Begin(m_CardItem[0].gameObject, 0.3f, new Vector3(-250,0,0));
						TweenPosition.Begin(m_CardItem[1].gameObject, 0.3f, new Vector3(0,0,0));
						TweenPosition.Begin(m_CardItem[2].gameObject, 0.3f, new Vector3(250,0,0));
					}

					if(m_CardNum == 6)
					{
						TweenPosition.Begin(m_CardItem[0].gameObject, 0.3f, new Vector3(-250,-175,0));
						TweenPosition.Begin(m_CardItem[1].gameObject, 0.3f, new Vector3(0,-175,0));
						TweenPosition.Begin(m_CardItem[2].gameObject, 0.3f, new Vector3(250,-175,0));
						TweenPosition.Begin(m_CardItem[3].gameObject, 0.3f, new Vector3(-250, 175,0));
						TweenPosition.Begin(m_CardItem[4].gameObject, 0.3f, new Vector3(0, 175,0));
						TweenPosition.Begin(m_CardItem[5].gameObject, 0.3f, new Vector3(250, 175,0));
					}
					if(m_CardNum == 10)
					{
						TweenPosition.Begin(m_CardItem[0].gameObject, 0.3f, new Vector3(-500,-175,0));
						TweenPosition.Begin(m_CardItem[1].gameObject, 0.3f, new Vector3(-250,-175,0));
						TweenPosition.Begin(m_CardItem[2].gameObject, 0.3f, new Vector3(0,-175,0));
						TweenPosition.Begin(m_CardItem[3].gameObject, 0.3f, new Vector3(250,-175,0));
						TweenPosition.Begin(m_CardItem[4].gameObject, 0.3f, new Vector3(500,-175,0));
						TweenPosition.Begin(m_CardItem[5].gameObject, 0.3f, new Vector3(-500,175,0));
						TweenPosition.Begin(m_CardItem[6].gameObject, 0.3f, new Vector3(-250,175,0));
						TweenPosition.Begin(m_CardItem[7].gameObject, 0.3f, new Vector3(0,175,0));
						TweenPosition.Begin(m_CardItem[8].gameObject, 0.3f, new Vector3(250,175,0));
						TweenPosition.Begin(m_CardItem[9].gameObject, 0.3f, new Vector3(500,175,0));
					}
					m_GetCardState ++;
					m_SceneTimer = 0;
					Singleton<TweenManager>.Instance.TPBegin(m_Car, 0.8f, 1, new Vector3(750,0,0));
					Singleton<SoundManager>.Instance.PlaySound(12, 0.8f);
				}
				break;
			case 1 :
				if(m_SceneTimer > 0.8f)
				{
					for(int i=0; i< m_CardNum; i++)
					{
						m_CardItem[i].OpenCard();
					}
					m_GetCardState ++;
					m_SceneTimer = 0;
					Singleton<SoundManager>.Instance.PlaySound(14, 0.4f);
				}
				break;
			case 2 :
				if(m_SceneTimer > 2.5f)
				{
					Singleton<SoundManager>.Instance.PlaySound(11);
					m_FinishBTN.SetActive(true);
					m_GetCardState ++;
					m_SceneTimer = 0;
				}
				break;
		}
	}
	
	public void Finish()
	{
		Singleton<SoundManager>.Instance.PlaySound(5);
		m_StartGet=false;
		m_Car.SetActive(false);
		// Clears ten slots, so m_CardItem needs at least ten entries; the null check skips empty
		// slots.
		for(int i=0; i<10; i++)
		{
			if(m_CardItem[i]!=null) Destroy(m_CardItem[i].gameObject);
		}
		GetComponent<PopupControl>().PopupOff();
		m_LobbyControl.SetState(m_LobbyControl.m_nLobbyState);
	}



	/// <summary>
	/// index is the number of cards to deal. sgrade is how many of the first cards get the fixed
	/// grade 2, and it counts down per card. The state, timer and m_StartGet are set only after
	/// every card exists, so Update starts on a full set.
	/// </summary>
	public void SetCard(int index, int sgrade)
	{
		m_CardNum = index;
		m_SGrade = sgrade;
		m_Car.SetActive(true);
		m_Car.transform.localPosition = new Vector3(-750,0,0);
		m_FinishBTN.SetActive(false);
		for(int i=0; i<m_CardNum; i++)
		{
			GameObject obj = Instantiate(m_CardPrefab) as GameObject;
			m_CardItem[i] = obj.GetComponent<CardItem>();
			obj.transform.parent = transform;
			obj.transform.localPosition = new Vector3(800,0,0);
			obj.transform.localScale = Vector3.one*0.5f;
			if(m_SGrade > 0)
			{
				int grade = Random.Range(0,4);
				int card = Random.Range(0,20);
				// Uses the card*12 + grade*4 + sub-grade packing with grade 2, so the 8 is 2*4 and
				// the rolled value named grade fills the sub-grade slot. Card 3 with value 1 packs
				// to 45.
				PlayerPrefs.SetInt("CardInventory"+PlayerPrefs.GetInt("Card").ToString("000"),card*12+grade+8);
				PlayerPrefs.SetInt("CardBook"+card.ToString("000"),1<<(card*12+grade+8) | PlayerPrefs.GetInt("CardBook"+card.ToString("000")));
				PlayerPrefs.SetInt("Card",PlayerPrefs.GetInt("Card")+1);
				m_CardItem[i].SetCard(card, grade % 4, 2, 0, false, true);
				m_CardItem[i].SetEffect((int)CardItem.eGradeEffect.GRADEC);
				m_SGrade --;
			}
			else
			{
				// Any packed value from 0 to 191, so only card indexes 0 to 15 appear here.
				// Unpacking 77 gives card 77/12 = 6, sub-grade 77 % 4 = 1 and grade 77/4 % 3 = 19
				// % 3 = 1.
				int randomNum = Random.Range(0,192);
				PlayerPrefs.SetInt("CardInventory"+PlayerPrefs.GetInt("Card").ToString("000"),randomNum);
				PlayerPrefs.SetInt("CardBook"+(randomNum/12).ToString("000"),1<<randomNum | PlayerPrefs.GetInt("CardBook"+(randomNum/12).ToString("000")));
				PlayerPrefs.SetInt("Card",PlayerPrefs.GetInt("Card")+1);
				m_CardItem[i].SetCard(randomNum/12, randomNum % 4, randomNum/4 % 3, 0, false, true);
				m_CardItem[i].SetEffect((int)CardItem.eGradeEffect.GRADEC);
			}
		}
		m_GetCardState = 0;
		m_SceneTimer = 0;
		m_StartGet = true;
		m_EffectReward.GetComponent<UISprite>().alpha=0.3f;
	}
}

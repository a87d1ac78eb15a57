/*
 * Shows end-of-game results in two components. GameResult starts a reveal when SetGameResult is
 * called: Update fades in the content labels and then the earned stars, one per 0.15 s tick.
 * GameRestart does nothing until that reveal is done; then it either loads the main scene or
 * builds three hidden cards and starts a card-pick sequence. Update steps through that sequence
 * with m_SceneTimer and m_GetCardState, and SelectCard and Premium let the player move it on. The
 * picked card is stored in PlayerPrefs. GameResultOld fills its labels in one call, staggers their
 * tweens and picks a rank sprite from the score.
 */
using UnityEngine;
using System.Collections;

public class GameResult : MonoBehaviour 
{
	public UILabel[] m_Content;
	public Transform[] m_StarScore;
	public GameObject[] m_ResultIcon;
	public UILabel[] m_RewardList;
	public UISprite[] m_RewardIcon;
	bool m_bResultStart;
	/// <summary>
	/// Counts the reveal steps already played. Values below m_Content.Length are labels, and the
	/// rest are star slots.
	/// </summary>
	int m_nResultIndex;
	int m_nStarScore;
	float m_fResultTimer;

	void Start () 
	{
		// Labels start invisible and squashed to zero width, so the reveal tweens can fade and
		// scale them back to full size.
		foreach (UILabel Label in m_Content)
		{
			Label.alpha = 0;
			Label.transform.localScale = new Vector3(0,1,1);
		}
		isPremium = false;
	}

	void Update () 
	{
		if(m_bResultStart)
		{
			m_fResultTimer += Time.deltaTime;
			// A step runs when the index differs from the number of whole 0.15 s periods passed.
			// At timer 0.1 the quotient is 0 and index 0 waits; at 0.16 it is 1, so label 0
			// appears and the index becomes 1. A slow frame still advances only one step, so later
			// frames catch up.
			if(m_nResultIndex < m_Content.Length + m_StarScore.Length && m_nResultIndex != (int)(m_fResultTimer/0.15f))
			{
				if(m_nResultIndex < m_Content.Length)
				{
					Singleton<TweenManager>.Instance.TABegin(m_Content[m_nResultIndex].gameObject, 0.2f, 1);
					Singleton<TweenManager>.Instance.TSBegin(m_Content[m_nResultIndex].gameObject, 0.2f, Vector3.one);
					Singleton<SoundManager>.Instance.PlaySound(26);
				}
				else if(m_nStarScore > m_nResultIndex - m_Content.Length)
				{
					Singleton<TweenManager>.Instance.TABegin(m_StarScore[m_nResultIndex - m_Content.Length].gameObject, 0.3f, 1);
					Singleton<TweenManager>.Instance.TSBegin(m_StarScore[m_nResultIndex - m_Content.Length].gameObject, 0.3f, Vector3.one);
					// The sound number rises with the star slot, starting at 52 for the first
					// star.
					Singleton<SoundManager>.Instance.PlaySound(m_nResultIndex - m_Content.Length + 52);
				}
				m_nResultIndex ++;
			}
		}
		// A negative m_SceneTimer, starting at -1, keeps the card-pick sequence idle. GameRestart
		// and Premium start it by setting the timer to 0.
		if(m_SceneTimer>=0)
		{
			m_SceneTimer += Time.deltaTime;
			// State 1 has no case, so the sequence waits there for SelectCard to move it to 2
			// while the timer keeps running.
			switch(m_GetCardState)
			{
				case 0 :
					// Shows the three cards built off-screen and slides them into a row at x -320,
					// 0 and 320, then waits in state 1 for a pick.
					if(m_SceneTimer > 0.2f)
					{
						m_GetCardState ++;
						m_SceneTimer = 0;
						m_CardItem[0].gameObject.SetActive(true);
						m_CardItem[1].gameObject.SetActive(true);
						m_CardItem[2].gameObject.SetActive(true);
						TweenPosition.Begin(m_CardItem[0].gameObject, 0.3f, new Vector3(-320,0,0));
						TweenPosition.Begin(m_CardItem[1].gameObject, 0.3f, Vector3.zero);
						TweenPosition.Begin(m_CardItem[2].gameObject, 0.3f, new Vector3(320,0,0));
						m_InfoLabel[1].text=  "카드를 선택해주세요.";
					}
					break;
				case 2 :
					// Opens only the picked card, 0.8 s after the pick.
					if(m_SceneTimer > 0.8f)
					{
						m_GetCardState ++;
						m_SceneTimer = 0;
						m_CardItem[m_nSelectCard].OpenCard();
						Singleton<SoundManager>.Instance.PlaySound(18, 0.4f);
					}
					break;
				case 3:
					if(m_SceneTimer > 1.5f)
					{
						// Resetting the state to 0 and the timer to -1 stops the sequence, and
						// lets Premium restart it from state 0. The premium offer appears only
						// while premium is unused.
						m_GetCardState = 0;
						m_SceneTimer = -1;
						if(!isPremium)
						{
							m_PremiumBTN.SetActive(true);
							m_InfoLabel[1].text = "프리미엄 버튼을 사용하면 보다 [FFFF80]높은 등급[-]의 카드를 획득 할 수 있습니다.";
						}
						m_FinishBTN.SetActive(true);
						Singleton<SoundManager>.Instance.PlaySound(16);				
					}
					break;
			}
		}
	}

	/// <summary>
	/// Starts the reveal that Update plays, so text needs at least as many entries as m_Content.
	/// Icons 0 and 1 show m_nInstantItem[6] times 5 as a percent, and icon 2 shows
	/// m_nInstantItem[7] times 2. For example, values 3 and 2 give "15%" and "X4".
	/// </summary>
	public void SetGameResult (string[] text, bool newrecord, int starscore)
	{
		m_bResultStart = true;
	
		for(int i=0; i<m_Content.Length; i++)
		{
			m_Content[i].text = text[i];
		}

		if(Singleton<RalratroData>.Instance.m_nInstantItem[6] != 0)
		{
			m_ResultIcon[0].SetActive(true);
			m_ResultIcon[1].SetActive(true);
			m_ResultIcon[0].GetComponentInChildren<UILabel>().text = (Singleton<RalratroData>.Instance.m_nInstantItem[6] * 5) + "%";
			m_ResultIcon[1].GetComponentInChildren<UILabel>().text = (Singleton<RalratroData>.Instance.m_nInstantItem[6] * 5) + "%";
		}
		if(Singleton<RalratroData>.Instance.m_nInstantItem[7] != 0)
		{
			m_ResultIcon[2].SetActive(true);
			m_ResultIcon[2].GetComponentInChildren<UILabel>().text = "X" + (Singleton<RalratroData>.Instance.m_nInstantItem[7] * 2);
		}
		if(newrecord)
		{
			m_ResultIcon[3].SetActive(true);
		}
		m_nStarScore = starscore;
	}
	

	/// <summary>
	/// Ignored until the reveal has passed every label and every earned star, so a tap during the
	/// animation does nothing. Unearned star slots are not waited for.
	/// </summary>
	void GameRestart()
	{
		if(m_nResultIndex >= m_Content.Length + m_nStarScore)
		{
			Singleton<SoundManager>.Instance.PlaySound(5);
			// The object named ResultRanking, or any result with m_bGetCard false, goes straight
			// to the main scene; all others begin the card pick.
			if(gameObject.name == "ResultRanking" || !m_bGetCard)
			{
				Singleton<SceneManager>.Instance.LoadMainScene();
			}
			else
			{
				m_PopupGetCard.PopupOn();
				m_Car.SetActive(false);
				m_Car.transform.localPosition = new Vector3(-750,0,0);
				for(int i=0; i<3; i++)
				{
					// Each card is built to the right at x 800, scaled to 0.6 and left inactive.
					// Update's state 0 activates it and tweens it in once the timer starts.
					GameObject obj = Instantiate(m_CardPrefab) as GameObject;
					// A card is named after its slot, the index that SelectCard reads back.
					obj.name = i.ToString();
					m_CardItem[i] = obj.GetComponent<CardItem>();
					m_CardItem[i].SetEffect((int)CardItem.eGradeEffect.EPIC);
					obj.transform.parent = m_PopupGetCard.m_PopupObject.transform;
					obj.transform.localPosition = new Vector3(800,0,0);
					obj.transform.localScale = Vector3.one*0.6f;
					obj.SetActive(false);
				}
				m_SceneTimer = 0;
			}
		}
	}

	public bool m_bGetCard;
	public PopupControl m_PopupGetCard;
	public GameObject m_CardPrefab;
	public int m_GetCardState = 0;
	public CardItem[] m_CardItem;
	public GameObject m_Car;
	public bool isPremium;
	public int m_nSelectCard;
	public GameObject m_PremiumBTN;
	public GameObject m_FinishBTN;


	public UISprite m_TopBar;
	public UILabel[] m_InfoLabel;
	public PopupControl m_PopupMineral;
	public PopupControl m_PopupPremium;
	public float m_SceneTimer = -1;
	/// <summary>
	/// Receives the clicked card's GameObject and reads the slot from its name. A pick is accepted
	/// only in state 1, so taps before the cards settle, or after a pick, are ignored.
	/// </summary>
	void SelectCard(GameObject go)
	{
		if(m_GetCardState == 1)
		{
			Singleton<SoundManager>.Instance.PlaySound(5);

			m_GetCardState = 2;
			m_SceneTimer = 0;
			m_nSelectCard = int.Parse(go.name);
			m_Car.SetActive(true);
			Singleton<TweenManager>.Instance.TPBegin(m_Car, 0.8f, 1, new Vector3(750,0,0));
			// Rolls card 0 to 19 and sub-grade 0 to 3. Grade is Random.Range(0,100)/90: rolls 0 to
			// 89 give 0 and 90 to 99 give 1, a 10 percent chance of grade 1. Premium adds 1,
			// giving grade 1 or 2.
			int card = Random.Range(0,20);
			int sgrade = Random.Range(0,4);
			int grade = 0;
			if(isPremium)
				grade = Random.Range(0,100) / 90 + 1;
			else
				grade = Random.Range(0,100) / 90;
			// The card is packed as card*12 + grade*4 + sub-grade, so card 5, grade 1, sub-grade 2
			// becomes 66. It is stored under the current Card count padded to three digits, so
			// count 7 writes CardInventory007, and the count is raised afterwards so the next pick
			// uses a new key. The CardBook entry for the card ORs in a bit shifted by the packed
			// value and keeps the bits already set.
			PlayerPrefs.SetInt("CardInventory"+PlayerPrefs.GetInt("Card").ToString("000"),(card*12+grade*4+sgrade));
			PlayerPrefs.SetInt("CardBook"+card.ToString("000"),1<<(card*12+grade*4+sgrade) | PlayerPrefs.GetInt("CardBook"+card.ToString("000")));
			PlayerPrefs.SetInt("Card",PlayerPrefs.GetInt("Card")+1);
			m_CardItem[m_nSelectCard].SetCard(card, sgrade, grade, 0, false, true);
			Singleton<SoundManager>.Instance.PlaySound(17, 0.8f);
		}
	}

	string AddComma(string number)
	{
		for(int i=0; i<100; i++)
		{
			if(number.Length - ((i+1)*3 + i) > 0)
			{
				number = number.Insert(number.Length - ((i+1)*3 + i), ",");

			}
			else
			{
				return number;
			}
		}
		return number;
	}

	/// <summary>
	/// Premium costs 10 Mineral. With fewer than 10, the mineral popup opens instead of the premium
	/// one.
	/// </summary>
	void PremiumPopup()
	{
		if(PlayerPrefs.GetInt("Mineral") < 10)
		{
			m_PopupMineral.PopupOn();
		}
		else
		{
			m_PopupPremium.PopupOn();
		}
	}

	/// <summary>
	/// The isPremium guard limits this to one use per screen. It charges 10 Mineral, clamped so the
	/// stored value does not drop below 0. It then hides the buttons, replaces the three cards with
	/// new hidden ones and sets the timer to 0, so the next pick rolls with the grade bonus.
	/// </summary>
	void Premium()
	{
		if(!isPremium)
		{
			Singleton<SoundManager>.Instance.PlaySound(5);

			m_PopupPremium.PopupOff();
			PlayerPrefs.SetInt("Mineral",Mathf.Clamp(PlayerPrefs.GetInt("Mineral")-10, 0, int.MaxValue));
			isPremium = true;
			m_TopBar.spriteName = "result_img_title_bg001";
			m_InfoLabel[0].text = "프리미엄 카드선택";
			m_PremiumBTN.SetActive(false);
			m_FinishBTN.SetActive(false);
			m_Car.SetActive(false);
			m_Car.transform.localPosition = new Vector3(-750,0,0);
			for(int i=0; i<3; i++)
			{
				Destroy(m_CardItem[i].gameObject);
				GameObject obj = Instantiate(m_CardPrefab) as GameObject;
				// A card is named after its slot, the index that SelectCard reads back.
				obj.name = i.ToString();
				m_CardItem[i] = obj.GetComponent<CardItem>();
				m_CardItem[i].SetEffect((int)CardItem.eGradeEffect.EPIC);
				obj.transform.parent = m_PopupGetCard.m_PopupObject.transform;
				obj.transform.localPosition = new Vector3(800,0,0);
				obj.transform.localScale = Vector3.one*0.6f;
				obj.SetActive(false);
			}
			m_SceneTimer = 0;
		}
	}


	/// <summary>
	/// Unlike GameRestart, loads the main scene at once, without waiting for the reveal or offering
	/// cards.
	/// </summary>
	void GameRestart2()
	{
		Singleton<SoundManager>.Instance.PlaySound(5);

		Singleton<SceneManager>.Instance.LoadMainScene();
	}
}


public class GameResultOld : MonoBehaviour 
{
	public UILabel[] m_Content;
	public UILabel[] m_ContentLabel;
	public UILabel[] m_ContentAddScore;
	public UILabel m_TotalGold;
	public UILabel m_TotalScore;
	public int m_ResultStep = 0;
	public UISprite m_RankSprite;

	/// <summary>
	/// Hides every content label and sets the score fields and totals to zero text before
	/// SetGameResult fills them.
	/// </summary>
	void Start () 
	{
		foreach (UILabel Label in m_Content)
		{
			Label.transform.localScale = new Vector3(0,1,1);
			Label.alpha = 0;
		}
		foreach (UILabel Label2 in m_ContentAddScore)
		{
			Label2.text = "+ 0";
		}
		m_TotalGold.text = "0G";
		m_TotalScore.text = "0";
	}

	/// <summary>
	/// name indexes a fixed list of ten labels, so it must be 0 to 9. The ranking score shown comes
	/// from PlayerPrefs, not from a parameter.
	/// </summary>
	public void SetGameResult (int name, int record, int score, int coin, int technique, int armor, bool mission, int distance)
	{
		string[] ralratro = new string[] {"에반", "타나토스", "타이탄", "피닉스", "테로", "윙톡", "베노사", "킹죠스", "캉시", "나백작"}; 
		m_ContentAddScore[0].text = ralratro[name];
		m_ContentAddScore[1].text = AddComma(PlayerPrefs.GetInt("RankingScore").ToString());
		m_ContentAddScore[2].text = AddComma(score.ToString());
		m_ContentAddScore[3].text = AddComma(coin.ToString());
		m_ContentAddScore[4].text = AddComma(technique.ToString());
		m_ContentAddScore[5].text = AddComma(armor.ToString());
		m_ContentAddScore[6].text = (mission) ?  "성공" : "실패";
		m_ContentAddScore[7].text = AddComma(distance.ToString());
		// Each label fades and scales in 0.1 s after the previous one, with its own sound.
		for(int i=0; i<m_Content.Length; i++)
		{
			Singleton<TweenManager>.Instance.TSBegin(m_Content[i].gameObject, 0.2f, i*0.1f, Vector3.one);
			Singleton<TweenManager>.Instance.TABegin(m_Content[i].gameObject, 0.2f, i*0.1f, 1);
			Singleton<SoundManager>.Instance.PlaySound(26, i*0.1f);
		}

		// The thresholds are strict: exactly 1,200,000 gets the a sprite, and so does 950,000,
		// while 300,000 or less gets f.
		if(score > 1200000)
			m_RankSprite.spriteName = "ingamescene_result_rank_s001";
		else if(score > 900000)
			m_RankSprite.spriteName = "ingamescene_result_rank_a001";
		else if(score > 600000)
			m_RankSprite.spriteName = "ingamescene_result_rank_b001";
		else if(score > 300000)
			m_RankSprite.spriteName = "ingamescene_result_rank_c001";
		else
			m_RankSprite.spriteName = "ingamescene_result_rank_f001";
		Singleton<TweenManager>.Instance.TSBegin(m_RankSprite.gameObject, 0.2f, Vector3.one);
		Singleton<TweenManager>.Instance.TABegin(m_RankSprite.gameObject, 0.2f, 1);
		Singleton<TweenManager>.Instance.TSBegin(m_TotalScore.gameObject, 0.2f, 0.2f, Vector3.one);
		Singleton<TweenManager>.Instance.TABegin(m_TotalScore.gameObject, 0.2f, 0.2f, 1);
		Singleton<TweenManager>.Instance.TSBegin(m_TotalGold.gameObject, 0.2f, 0.3f, Vector3.one);
		Singleton<TweenManager>.Instance.TABegin(m_TotalGold.gameObject, 0.2f, 0.3f, 1);
		Singleton<SoundManager>.Instance.PlaySound(25, 0.1f);
		Singleton<SoundManager>.Instance.PlaySound(26, 0.2f);
		Singleton<SoundManager>.Instance.PlaySound(26, 0.3f);
		StartCoroutine(GameRestart(3));
	}


	/// <summary>
	/// Sets m_ResultStep to 8 after sec seconds; SetGameResult passes 3.
	/// </summary>
	IEnumerator GameRestart(float sec)
	{
		yield return new WaitForSeconds(sec);
		
		m_ResultStep = 8;
	}

	IEnumerator SetGameResultScore(float sec, int sTotal, int sDistance, int sTime, int sCoin, int sAspeed)
	{
		yield return new WaitForSeconds(sec);
		
		float NextDelay = 0;
		switch(m_ResultStep)
		{
			case 0:
				for(int i=0; i<m_Content.Length; i++)
				{
					Singleton<TweenManager>.Instance.TSBegin(m_Content[i].gameObject, 0.2f, i*0.1f, Vector3.one);
					Singleton<TweenManager>.Instance.TABegin(m_Content[i].gameObject, 0.2f, i*0.1f, 1);
					Singleton<SoundManager>.Instance.PlaySound(26, i*0.1f);
				}
				NextDelay = 1;
			break;
			
			case 1:
				StartCoroutine(AddNumber(m_ContentAddScore[0], sDistance, "+"));
				SoundPlayer Source = Singleton<SoundManager>.Instance.PlaySound(27, true);
				Source.gameObject.AddComponent<AutoDestroyer>().DELAY = 2.4f;

				NextDelay = 0.3f;
			break;
			case 2:
				StartCoroutine(AddNumber(m_ContentAddScore[1], sTime, "+"));
				NextDelay = 0.3f;
			break;
			case 3:
				StartCoroutine(AddNumber(m_ContentAddScore[2], sCoin, "+"));
				NextDelay = 0.3f;
			break;
			case 4:
				StartCoroutine(AddNumber(m_ContentAddScore[3], sAspeed, "+"));
				NextDelay = 0.3f;
			break;
			case 5:
				StartCoroutine(AddNumber(m_ContentAddScore[4], sTotal, "+"));
				NextDelay = 1.2f;
			break;
			case 6:
				if(sTotal > 100000)
					m_RankSprite.spriteName = "ingamescene_result_rank_s001";
					
				else if(sTotal > 80000)
					m_RankSprite.spriteName = "ingamescene_result_rank_a001";
					
				else if(sTotal > 60000)
					m_RankSprite.spriteName = "ingamescene_result_rank_b001";
					
				else if(sTotal > 40000)
					m_RankSprite.spriteName = "ingamescene_result_rank_c001";
					
				else
					m_RankSprite.spriteName = "ingamescene_result_rank_f001";
				Singleton<TweenManager>.Instance.TSBegin(m_RankSprite.gameObject, 0.2f, Vector3.one);
				Singleton<TweenManager>.Instance.TABegin(m_RankSprite.gameObject, 0.2f, 1);
				Singleton<TweenManager>.Instance.TSBegin(m_TotalScore.gameObject, 0.2f, 0.2f, Vector3.one);
				Singleton<TweenManager>.Instance.TABegin(m_TotalScore.gameObject, 0.2f, 0.2f, 1);
				Singleton<TweenManager>.Instance.TSBegin(m_TotalGold.gameObject, 0.2f, 0.3f, Vector3.one);
				Singleton<TweenManager>.Instance.TABegin(m_TotalGold.gameObject, 0.2f, 0.3f, 1);
				Singleton<SoundManager>.Instance.PlaySound(25, 0.1f);
				Singleton<SoundManager>.Instance.PlaySound(26, 0.2f);
				Singleton<SoundManager>.Instance.PlaySound(26, 0.3f);
				NextDelay = 2;
			break;
		}
		if(m_ResultStep < 8)
		{
			m_ResultStep++;
			StartCoroutine(SetGameResultScore(NextDelay, sTotal, sDistance, sTime, sCoin, sAspeed));
		}
	}

	IEnumerator AddNumber(UILabel label, int number, string addstring)
	{
		yield return new WaitForSeconds(0.02f);
		
		int currnumber = int.Parse(label.text.Substring(addstring.Length).Replace(",", string.Empty));
		int addnumber = Mathf.RoundToInt((number-currnumber) * 0.3f);
		if(addnumber < 1)
		{
			label.text = addstring + AddComma(number.ToString());
		}
		else
		{
			label.text = addstring + AddComma((currnumber+addnumber).ToString());
			StartCoroutine(AddNumber(label, number, addstring));
		}
	}

	/// <summary>
	/// Inserts a comma before every third digit from the right. The position also subtracts i,
	/// because each comma already added lengthens the string. For "1234567", the first insert at 4
	/// gives "1234,567", the next at 8-7=1 gives "1,234,567", and then 9-11 is not positive, so the
	/// string is returned.
	/// </summary>
	string AddComma(string number)
	{
		for(int i=0; i<100; i++)
		{
			if(number.Length - ((i+1)*3 + i) > 0)
			{
				number = number.Insert(number.Length - ((i+1)*3 + i), ",");

			}
			else
			{
				return number;
			}
		}
		return number;
	}
}

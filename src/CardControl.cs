/*
 * Runs a three-tab card screen (inventory, compose, strengthen) over cards stored in PlayerPrefs:
 * "Card" holds the count, and numbered "CardInventory" keys each hold one packed int made of
 * target*12+grade*4+skill, plus 10000 for list 1 and 100000 per level. Handlers that take a
 * GameObject read a number from that object's name. They fill the compose or strengthen slots and
 * set m_nPrice. The payment popup then leads to StartStr, which acts by m_nSelectPayment.
 * Composing deletes three cards, appends a random one and starts the timed reveal that Update
 * steps through. Each stored change is followed by SetCardList, which rebuilds both six-slot
 * lists.
 */
using UnityEngine;

public class CardControl : MonoBehaviour {
	public UISprite[] m_TabImage;
	public GameObject[] m_TabObject;

	/// <summary>
	/// Active tab: 0 inventory, 1 compose, 2 strengthen. SelectCard and CancelCard branch on it.
	/// </summary>
	public int m_nCurrTab;
	/// <summary>
	/// Counts from SetCardList's first pass, of stored cards with and without the 10000 flag.
	/// NextList1 and NextList2 compare page offsets against them.
	/// </summary>
	public int m_nCardCount1;
	public int m_nCardCount2;
	/// <summary>
	/// Page offsets are card positions within each list, stepped by 6, not page numbers. SetCardTab
	/// resets both to 0.
	/// </summary>
	public int m_nListPage1;
	public int m_nListPage2;

	/// <summary>
	/// Six display slots per list. A card at list position n goes to slot n%6.
	/// </summary>
	public CardItem[] m_CardItem1;
	public CardItem[] m_CardItem2;
	public UILabel m_CardCountLabel;

	/// <summary>
	/// Three compose slots and two strengthen slots (the current card and its level+1 preview). A
	/// slot counts as filled while its GameObject is active.
	/// </summary>
	public CardItem[] m_ComCard;
	public CardItem[] m_StrCard;
	/// <summary>
	/// One delete button per inventory slot, with at most one shown at a time. A shown button turns
	/// the next SelectCard on that slot into a sell request.
	/// </summary>
	public GameObject[] m_DeleteBTN;
	public PopupControl m_PopupGold;
	public PopupControl m_PopupMineral;
	public PopupControl m_PopupPayment;
	public UILabel m_PaymentLabel;
	public PopupControl m_PopupCardInfo;
	public UILabel m_CardInfoLabel;

	/// <summary>
	/// Cost of the pending action, set per grade by SelectCard, GoldStr or CashStr. StartStr also
	/// reads it to choose the compose grade odds, and SellCard reuses it for the sale amount.
	/// </summary>
	public int m_nPrice;
	/// <summary>
	/// Selects the StartStr branch: 0 composes for gold, 1 strengthens for gold, 2 strengthens for
	/// minerals.
	/// </summary>
	public int m_nSelectPayment;

	public PopupControl m_PopupGetCard;
	public GameObject m_CardPrefab;
	/// <summary>
	/// Step of the reveal that Update advances. An m_SceneTimer of -1 means idle, and StartStr sets
	/// the timer to 0 to begin.
	/// </summary>
	public int m_GetCardState;
	public float m_SceneTimer = -1f;
	/// <summary>
	/// The card instance shown in the reveal. It is created per compose, and Update destroys it at
	/// the end.
	/// </summary>
	public CardItem m_GetCardItem;
	public GameObject m_Car;

	/// <summary>
	/// The inventory card picked for selling, kept from SelectCard until SellCard.
	/// </summary>
	public GameObject m_CellCard;
	public PopupControl m_PopupCellCard;

	// Use this for initialization
	void Start () {
		init();
	}
	
	public void init() {
		SetCardTab( 0 );
	}

	// Update is called once per frame
	void Update () {
		// Each state waits on m_SceneTimer, which is reset to 0 at every step: state 0 holds 1 s,
		// state 1 0.8 s and state 2 3 s before the popup closes. Setting the timer back to -1
		// stops the sequence until StartStr starts it again.
		if( m_SceneTimer >= 0f ) {
			m_SceneTimer += Time.deltaTime;
			switch( m_GetCardState ) {
				case 0:
					if( m_SceneTimer > 1f ) {
						// Shows the car, which StartStr parked at x -750, and the card, then
						// tweens the card from x 800 to the popup center.
						m_Car.SetActive( true );
						m_GetCardItem.gameObject.SetActive( true );
						m_GetCardState++;
						m_SceneTimer = 0f;
						TweenPosition.Begin( m_GetCardItem.gameObject, 0.3f, new Vector3(0f, 0f, 0f ) );
						Singleton<TweenManager>.Instance.TPBegin( m_Car, 0.8f, 1f, new Vector3(750f, 0f, 0f ) );
						Singleton<SoundManager>.Instance.PlaySound( 12, 0.8f );
					}
					break;
				case 1:
					if( m_SceneTimer > 0.8f ) {
						m_GetCardState++;
						m_SceneTimer = 0f;
						// Plays the cover tweens on the new card so its face is revealed.
						m_GetCardItem.OpenCard();
						Singleton<SoundManager>.Instance.PlaySound( 14, 0.4f );
					}
					break;
				case 2:
					if( m_SceneTimer > 3f ) {
						m_GetCardState = 0;
						m_SceneTimer = -1f;
						m_Car.SetActive( false );
						m_GetCardItem.gameObject.SetActive( false );
						Destroy( m_GetCardItem.gameObject );
						m_PopupGetCard.PopupOff();
						Singleton<SoundManager>.Instance.PlaySound( 11 );
					}
					break;
			}
		}
	}

	/// <summary>
	/// Empties the compose slot named by the number starting at character 8 of the object name, or
	/// both strengthen slots at once. On the inventory tab it does nothing. The name is parsed on
	/// every tab, so it must hold an integer there.
	/// </summary>
	void CancelCard( GameObject go ) {
		Singleton<SoundManager>.Instance.PlaySound( 5 );
		int index = int.Parse( go.name.Substring(8) );
		switch( m_nCurrTab ) {
			case 0:
				break;
			case 1:
				m_ComCard[index].gameObject.SetActive( false );
				break;
			case 2:
				m_StrCard[0].gameObject.SetActive( false );
				m_StrCard[1].gameObject.SetActive( false );
				break;
		}
	}

	/// <summary>
	/// Inventory tab: the first pick shows that slot's delete button, and a second pick while it is
	/// shown opens the sell popup. Compose tab: the card goes into the first empty slot if its
	/// grade matches the filled slots. Strengthen tab: the card fills the current/preview pair
	/// unless its level is already 5 or more.
	/// </summary>
	void SelectCard( GameObject go ) {
		Singleton<SoundManager>.Instance.PlaySound( 5 );
		switch( m_nCurrTab ) {
			case 0:
				if( m_DeleteBTN[int.Parse( go.name.Substring(8) )].activeSelf ) {
					m_CellCard = go;
					m_PopupCellCard.PopupOn();
					Singleton<SoundManager>.Instance.PlaySound( 5 );
				}
				else {
					for( int i=0; i<6; i++ ) 
						m_DeleteBTN[i].SetActive( false );
					m_DeleteBTN[int.Parse( go.name.Substring(8) )].SetActive( true );
				}
				break;
			case 1:
				// Only filled slots are compared. A grade mismatch shows the info popup and stops,
				// and a card already in a slot (same stored index) is ignored silently.
				for( int i=0; i<3; i++ ) {
					if( m_ComCard[i].gameObject.activeSelf ) {
						if( m_ComCard[i].GetCardInfo().grade != go.GetComponent<CardItem>().GetCardInfo().grade ) {
							m_CardInfoLabel.text = "같은 등급의 카드만 선택할 수 있습니다.";
							m_PopupCardInfo.PopupOn();
							return;
						}
						else if( m_ComCard[i].m_nCardIndex == go.GetComponent<CardItem>().m_nCardIndex ) return;
					}
				}
				// If all three slots are filled, no empty slot is found and nothing changes.
				for( int i=0; i<3; i++ ) {
					if( !m_ComCard[i].gameObject.activeSelf ) {
						m_ComCard[i].gameObject.SetActive( true );
						m_ComCard[i].m_nCardIndex = go.GetComponent<CardItem>().m_nCardIndex;
						CardItem.CARD_INFO info = go.GetComponent<CardItem>().GetCardInfo();
						m_ComCard[i].SetCard( info );
						// All slots share one grade, so the price set by the last card fits all
						// three: grade 0 costs 1000, grade 1 costs 2000, grade 2 costs 0. StartStr
						// later reads these exact values to choose the result grade.
						if( info.grade == 0 ) m_nPrice = 1000;
						else if( info.grade == 1 ) m_nPrice = 2000;
						else if( info.grade == 2 ) m_nPrice = 0;
						return;
					}
				}
				break;
			case 2:
				CardItem.CARD_INFO info2 = go.GetComponent<CardItem>().GetCardInfo();
				if( info2.level >= 5 ) {
					m_CardInfoLabel.text = " 더 이상 강화할 수 없습니다.";
					m_PopupCardInfo.PopupOn();
					return;
				}
				m_StrCard[0].gameObject.SetActive( true );
				m_StrCard[1].gameObject.SetActive( true );
				m_StrCard[0].m_nCardIndex = go.GetComponent<CardItem>().m_nCardIndex;
				m_StrCard[0].SetCard( info2 );
				// The preview shows the same card one level higher, so a level 2 card previews as
				// level 3.
				m_StrCard[1].SetCard( info2.target, info2.skill, info2.grade, info2.level+1, info2.equip, info2.cover );
				break;
		}
	}

	/// <summary>
	/// Opens the gold payment for composing only when all three compose slots are filled. A price
	/// of 0 (grade 2 cards) shows a warning text instead of a cost.
	/// </summary>
	void GoldCom() {
		Singleton<SoundManager>.Instance.PlaySound( 5 );
		for( int i=0; i<3; i++ ) {
			if( !m_ComCard[i].gameObject.activeSelf ) {
				m_CardInfoLabel.text = "3장의 카드를 선택하세요.";
				m_PopupCardInfo.PopupOn();
				return;
			}
		}
		m_nSelectPayment = 0;
		if( m_nPrice == 0 )
			m_PaymentLabel.text = "주의 : S등급의 카드를 합성하면 같은 등급의 카드 한 장을 얻을 수 있습니다.";
		else
			m_PaymentLabel.text = "카드를 합성하시겠습니까?\n비용 : 골드 "+m_nPrice.ToString();
		m_PopupPayment.PopupOn();
	}

	/// <summary>
	/// Prices strengthening in minerals by the grade of the card in slot 0 (2, 5 or 20) and opens
	/// the payment popup with mode 2.
	/// </summary>
	void CashStr() {
		Singleton<SoundManager>.Instance.PlaySound( 5 );

		if( !m_StrCard[0].gameObject.activeSelf ) {
			m_CardInfoLabel.text = "카드를 선택하세요.";
			m_PopupCardInfo.PopupOn();
			return;
		}
		
		if( m_StrCard[0].m_CardInfo.grade == 0 ) m_nPrice = 2;
		else if( m_StrCard[0].m_CardInfo.grade == 1 ) m_nPrice = 5;
		else if( m_StrCard[0].m_CardInfo.grade == 2 ) m_nPrice = 20;

		m_nSelectPayment = 2;
		m_PaymentLabel.text = "카드를 강화하시겠습니까?\n비용 : 미네랄 "+m_nPrice.ToString();
		m_PopupPayment.PopupOn();
	}

	/// <summary>
	/// Prices strengthening in gold by the grade of the card in slot 0 (3000, 7500 or 30000) and
	/// opens the payment popup with mode 1.
	/// </summary>
	void GoldStr() {
		Singleton<SoundManager>.Instance.PlaySound( 5 );
		
		if( !m_StrCard[0].gameObject.activeSelf ) {
			m_CardInfoLabel.text = "카드를 선택하세요.";
			m_PopupCardInfo.PopupOn();
			return;
		}
		
		if( m_StrCard[0].m_CardInfo.grade == 0 ) m_nPrice = 3000;
		else if( m_StrCard[0].m_CardInfo.grade == 1 ) m_nPrice = 7500;
		else if( m_StrCard[0].m_CardInfo.grade == 2 ) m_nPrice = 30000;
		
		m_nSelectPayment = 1;
		m_PaymentLabel.text = "카드를 강화하시겠습니까?\n비용 : 골드 "+m_nPrice.ToString();
		m_PopupPayment.PopupOn();
	}

	/// <summary>
	/// Each branch checks the balance first and opens the matching shortage popup if it is too low.
	/// Otherwise it deducts the price, clamped at 0, and applies the result. SetCardList runs
	/// afterwards in every case.
	/// </summary>
	void StartStr() {
		Singleton<SoundManager>.Instance.PlaySound( 5 );
		m_PopupPayment.PopupOff();
		switch( m_nSelectPayment ) {
			case 0:
				if( PlayerPrefs.GetInt( "Gold" ) < m_nPrice ) {
					m_PopupGold.PopupOn();
				}
				else {
					PlayerPrefs.SetInt( "Gold", Mathf.Clamp( PlayerPrefs.GetInt("Gold")-m_nPrice, 0, int.MaxValue ) );
					// Collects the stored indices of the three compose cards and sorts them in
					// descending order. Deleting the highest first keeps the lower indices valid
					// after DeleteCard shifts later entries down. For example, 2, 7, 4 becomes 7,
					// 4, 2.
					int[] index = new int[3];
					for( int i=0; i<3; i++ ) {
						m_ComCard[i].gameObject.SetActive( false );
						index[i] = m_ComCard[i].m_nCardIndex;
					}
					for( int i=0; i<2; i++ ) {
						for( int j=i; j<3; j++ ) {
							if( index[i] < index[j] ) {
								int temp = index[i];
								index[i] = index[j];
								index[j] = temp;
							}
						}
					}
					for( int i=0; i<3; i++ ) DeleteCard( index[i] );
					Singleton<SoundManager>.Instance.PlaySound( 5 );
					m_PopupGetCard.PopupOn();
					m_Car.SetActive( false );
					// Parks the car at the left. The new card starts hidden at x 800, and Update
					// brings both in.
					m_Car.transform.localPosition = new Vector3(-750f, 0f, 0f);
					GameObject resource = Instantiate( m_CardPrefab ) as GameObject;
					m_GetCardItem = resource.GetComponent<CardItem>();
					resource.transform.parent = m_PopupGetCard.m_PopupObject.transform;
					resource.transform.localPosition = new Vector3( 800f, 0f, 0f );
					resource.transform.localScale = Vector3.one * 0.6f;
					resource.SetActive( false );

					// Target is 0..9 and skill is 0..3. At price 1000, Random.Range(0,100)/70 maps
					// 0..69 to grade 0 and 70..99 to grade 1 (30%). At price 2000, /85+1 gives
					// grade 2 for 85..99 (15%) and grade 1 otherwise. Price 0 gives grade 2.
					int target = Random.Range(0, 10);
					int skill = Random.Range(0, 4);
					int grade = 0;
					if( m_nPrice == 1000 ) grade = Random.Range(0, 100) / 70;
					else if( m_nPrice == 2000 ) grade = Random.Range(0, 100) / 85 + 1;
					else grade = 2;

					// Appends the new card at slot index "Card", packed with no level or flag:
					// target 3, grade 1, skill 2 stores 3*12+4+2 = 42. The same packed number
					// selects the bit OR-ed into that target's CardBook entry before the count
					// grows.
					PlayerPrefs.SetInt( "CardInventory"+PlayerPrefs.GetInt("Card").ToString("000"), target * 12 + grade * 4 + skill );
					PlayerPrefs.SetInt( "CardBook"+target.ToString("000"), 1 << (target * 12 + grade * 4 + skill) | PlayerPrefs.GetInt( "CardBook"+target.ToString("000") ) );
					PlayerPrefs.SetInt( "Card", PlayerPrefs.GetInt("Card") + 1 );
					m_GetCardItem.SetCard( target, skill, grade, 0, false, true );
					m_GetCardItem.SetEffect( 2 );
					m_SceneTimer = 0f;
				}
				break;
			case 1:
				if( PlayerPrefs.GetInt( "Gold" ) < m_nPrice ) {
					m_PopupGold.PopupOn();
				}
				else {
					PlayerPrefs.SetInt( "Gold", Mathf.Clamp( PlayerPrefs.GetInt("Gold")-m_nPrice, 0, int.MaxValue ) );
					m_StrCard[0].gameObject.SetActive( false );
					m_StrCard[1].gameObject.SetActive( false );
					m_CardInfoLabel.text = "카드를 강화했습니다!";
					m_PopupCardInfo.PopupOn();
					// Adding 100000 raises the stored level by one, and SetCardList decodes it.
					// SelectCard refuses cards at level 5 or more, so a strengthened card reaches
					// at most level 5.
					PlayerPrefs.SetInt( "CardInventory"+m_StrCard[0].m_nCardIndex.ToString("000"), 
					                   PlayerPrefs.GetInt("CardInventory"+m_StrCard[0].m_nCardIndex.ToString("000"))+100000 );
				}
				break;
			case 2:
				if( PlayerPrefs.GetInt( "Mineral" ) < m_nPrice ) {
					m_PopupMineral.PopupOn();
				}
				else {
					Debug.Log( PlayerPrefs.GetInt("Mineral") );
					PlayerPrefs.SetInt( "Mineral", Mathf.Clamp( PlayerPrefs.GetInt("Mineral")-m_nPrice, 0, int.MaxValue ) );
					Debug.Log( PlayerPrefs.GetInt("Mineral") );
					m_StrCard[0].gameObject.SetActive( false );
					m_StrCard[1].gameObject.SetActive( false );
					m_CardInfoLabel.text = "카드를 강화했습니다!";
					m_PopupCardInfo.PopupOn();
					PlayerPrefs.SetInt( "CardInventory"+m_StrCard[0].m_nCardIndex.ToString("000"), 
					                   PlayerPrefs.GetInt("CardInventory"+m_StrCard[0].m_nCardIndex.ToString("000"))+100000 );
				}
				break;
		}
		SetCardList();
	}

	/// <summary>
	/// Base price by grade is 200, 1000 or 5000, multiplied by level+1, so grade 1 at level 2 sells
	/// for 3000. The price is read from the UI item before DeleteCard removes the stored entry.
	/// Then the gold is added and the slot's delete button is hidden.
	/// </summary>
	void SellCard() {
		m_PopupCellCard.PopupOff();
		if( m_CellCard.GetComponent<CardItem>().m_CardInfo.grade == 0 ) m_nPrice = 200;
		else if( m_CellCard.GetComponent<CardItem>().m_CardInfo.grade == 1 ) m_nPrice = 1000;
		else if( m_CellCard.GetComponent<CardItem>().m_CardInfo.grade == 2 ) m_nPrice = 5000;
		m_nPrice = m_nPrice * (m_CellCard.GetComponent<CardItem>().m_CardInfo.level+1);
		DeleteCard( m_CellCard.GetComponent<CardItem>().m_nCardIndex );
		PlayerPrefs.SetInt("Gold", Mathf.Clamp( PlayerPrefs.GetInt("Gold")+m_nPrice, 0, int.MaxValue) );
		m_CardInfoLabel.text = "카드를 "+m_nPrice.ToString()+"골드에 판매하였습니다.";
		m_PopupCardInfo.PopupOn();
		m_DeleteBTN[int.Parse( m_CellCard.name.Substring(8) )].SetActive( false );
		SetCardList();
	}

	/// <summary>
	/// Removes a card by shifting every later CardInventory entry down one slot and lowering
	/// "Card". The key of the old last slot keeps its value. Callers deleting several cards must go
	/// from the highest index to the lowest.
	/// </summary>
	void DeleteCard( int index ) {
		for( int i=index; i<PlayerPrefs.GetInt("Card")-1; i++ ) 
			PlayerPrefs.SetInt( "CardInventory"+i.ToString("000"), PlayerPrefs.GetInt("CardInventory"+(i+1).ToString("000")) );
		PlayerPrefs.SetInt( "Card", PlayerPrefs.GetInt("Card")-1 );
	}

	/// <summary>
	/// The tab number is read from the object name starting at character 3.
	/// </summary>
	void SetCardTab( GameObject go ) {
		Singleton<SoundManager>.Instance.PlaySound( 5 );
		SetCardTab( int.Parse( go.name.Substring(3) ) );
	}

	/// <summary>
	/// Resets both page offsets, swaps tab sprites and panels, empties all compose and strengthen
	/// slots and rebuilds the lists. An index outside 0..2 changes no panel but is still stored as
	/// m_nCurrTab.
	/// </summary>
	public void SetCardTab( int index ) {
		m_nListPage1 = 0;
		m_nListPage2 = 0;
		switch( index ) {
			case 0:
				Inventory();
				break;
			case 1:
				Compose();
				break;
			case 2:
				Strengthen();
				break;
		}
		m_nCurrTab = index;
		m_ComCard[0].gameObject.SetActive( false );
		m_ComCard[1].gameObject.SetActive( false );
		m_ComCard[2].gameObject.SetActive( false );
		m_StrCard[0].gameObject.SetActive( false );
		m_StrCard[1].gameObject.SetActive( false );
		SetCardList();
	}

	/// <summary>
	/// Rebuilds both lists from PlayerPrefs. After counting, it hides all delete buttons and clears
	/// all twelve slots, then walks the store again and decodes each card into the slots of the
	/// current page of its list.
	/// </summary>
	public void SetCardList() {
		m_nCardCount1 = m_nCardCount2 = 0;

		// The first pass counts the two groups. A value of 10000 or more after the level is stripped
		// goes to list 1, and anything else goes to list 2.
		for( int i=0; i<PlayerPrefs.GetInt("Card"); i++ ) {
			int data = PlayerPrefs.GetInt( "CardInventory"+i.ToString("000") );
			// Levels are stored as multiples of 100000 (1..5). Stripping the level leaves the
			// 10000 flag plus the packed card, so 210042 becomes 10042.
			if( data >= 500000 ) data -= 500000;
			if( data >= 400000 ) data -= 400000;
			if( data >= 300000 ) data -= 300000;
			if( data >= 200000 ) data -= 200000;
			if( data >= 100000 ) data -= 100000;
			
			if( data >= 10000 ) {
				m_nCardCount1++;
			}
			else {
				m_nCardCount2++;
			}
		}

		for( int i=0; i<6; i++ ) m_DeleteBTN[i].SetActive( false );

		int count1 = 0;
		int count2 = 0;
		m_CardCountLabel.text = "보유 카드 : "+PlayerPrefs.GetInt("Card").ToString()+" / 50";
		for( int i=0; i<6; i++ ) {
			m_CardItem1[i].gameObject.SetActive( false );
			m_CardItem2[i].gameObject.SetActive( false );
		}
		// count1 and count2 are positions within each list. Only positions from the page offset to
		// offset+5 are shown, and the guards stop decoding once a list's cards are all counted.
		for( int i=0; i<PlayerPrefs.GetInt("Card"); i++ ) {
			if( count1 < m_nCardCount1 ) {
				int data = PlayerPrefs.GetInt( "CardInventory"+i.ToString("000") );
				int nLevel = 0;
				if( data >= 500000 ) {
					data -= 500000;
					nLevel = 5;
				}
				if( data >= 400000 ) {
					data -= 400000;
					nLevel = 4;
				}
				if( data >= 300000 ) {
					data -= 300000;
					nLevel = 3;
				}
				if( data >= 200000 ) {
					data -= 200000;
					nLevel = 2;
				}
				if( data >= 100000 ) {
					data -= 100000;
					nLevel = 1;
				}
				if( data >= 10000 ) {
					if( count1 >= m_nListPage1 && count1 < m_nListPage1 + 6 ) {
						data -= 10000;
						m_CardItem1[count1%6].gameObject.SetActive( true );
						m_CardItem1[count1%6].m_nCardIndex = i;
						// Decodes target = data/12, skill = data%4 and grade = data/4%3. For
						// example, 42 gives target 3, skill 2 and grade 1 (42/4 = 10, 10%3 = 1).
						// Cards in list 1 are shown with the equip flag.
						m_CardItem1[count1%6].SetCard( data / 12 , data % 4, data / 4 % 3, nLevel, true, false);
						m_CardItem1[count1%6].SetEffect( 0 );
					}
					count1++;
				}
			}
			if( count2 < m_nCardCount2 ) {
				int data = PlayerPrefs.GetInt( "CardInventory"+i.ToString("000") );
				int nLevel = 0;
				if( data >= 500000 ) {
					data -= 500000;
					nLevel = 5;
				}
				if( data >= 400000 ) {
					data -= 400000;
					nLevel = 4;
				}
				if( data >= 300000 ) {
					data -= 300000;
					nLevel = 3;
				}
				if( data >= 200000 ) {
					data -= 200000;
					nLevel = 2;
				}
				if( data >= 100000 ) {
					data -= 100000;
					nLevel = 1;
				}
				// List 2 takes values below 10000 after the level is stripped and shows them
				// without the equip flag.
				if( data < 10000 ) {
					if( count2 >= m_nListPage2 && count2 < m_nListPage2 + 6 ) {
						m_CardItem2[count2%6].gameObject.SetActive( true );
						m_CardItem2[count2%6].m_nCardIndex = i;
						m_CardItem2[count2%6].SetCard( data / 12 , data % 4, data / 4 % 3, nLevel, false, false);
						m_CardItem2[count2%6].SetEffect( 0 );
					}
					count2++;
				}
			}
		}
	}

	/// <summary>
	/// Steps back six cards unless already at the first page.
	/// </summary>
	void PrevList1() {
		if( m_nListPage1 > 0 )	{
			Singleton<SoundManager>.Instance.PlaySound( 5 );
			m_nListPage1 -= 6;
			SetCardList();
		}
	}

	/// <summary>
	/// Steps forward only while a card lies past the current page. With 13 cards the offsets run 0,
	/// 6, 12.
	/// </summary>
	void NextList1() {
		if( m_nListPage1 + 6 < m_nCardCount1 ) {
			Singleton<SoundManager>.Instance.PlaySound( 5 );
			m_nListPage1 += 6;
			SetCardList();
		}
	}

	void PrevList2() {
		if( m_nListPage2 > 0 )	{
			Singleton<SoundManager>.Instance.PlaySound( 5 );
			m_nListPage2 -= 6;
			SetCardList();
		}
	}
	
	void NextList2() {
		if( m_nListPage2 + 6 < m_nCardCount2 ) {
			Singleton<SoundManager>.Instance.PlaySound( 5 );
			m_nListPage2 += 6;
			SetCardList();
		}
	}

	/// <summary>
	/// Marks tab 0 as clicked and shows only its panel. Compose and Strengthen do the same for tabs
	/// 1 and 2.
	/// </summary>
	void Inventory() {
		m_TabImage[0].spriteName = "inventory_button_inven_click001";
		m_TabImage[1].spriteName = "inventory_button_com_idle001";
		m_TabImage[2].spriteName = "inventory_button_st_idle001";
		m_TabObject[0].SetActive( true );
		m_TabObject[1].SetActive( false );
		m_TabObject[2].SetActive( false );
	}

	void Compose() {
		m_TabImage[0].spriteName = "inventory_button_inven_idle001";
		m_TabImage[1].spriteName = "inventory_button_com_click001";
		m_TabImage[2].spriteName = "inventory_button_st_idle001";
		m_TabObject[0].SetActive( false );
		m_TabObject[1].SetActive( true );
		m_TabObject[2].SetActive( false );
	}

	void Strengthen() {
		m_TabImage[0].spriteName = "inventory_button_inven_idle001";
		m_TabImage[1].spriteName = "inventory_button_com_idle001";
		m_TabImage[2].spriteName = "inventory_button_st_click001";
		m_TabObject[0].SetActive( false );
		m_TabObject[1].SetActive( false );
		m_TabObject[2].SetActive( true );
	}
}

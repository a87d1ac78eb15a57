/*
 * Lets the player equip and unequip cards for one ralratro, with each card's state kept in
 * PlayerPrefs as a count under "Card" plus one encoded int per inventory index. Init resets the
 * view and calls SetList. SetList decodes the current page of eight cards, then rescans the whole
 * inventory to fill the four equip slots, then calls ChangeUI on m_RalratroSelect. SelectCard
 * decodes the tapped card, handles a select tap followed by a commit tap, and rewrites the stored
 * int. PrevList and NextList step the page by eight, and m_CurrEquip and m_Select carry state
 * between these calls.
 */
using UnityEngine;

/// <summary>
/// Equip screen for one ralratro. Shows owned cards eight per page and up to four equipped cards, one
/// per slot.
/// </summary>
public class EquipCard : MonoBehaviour {
	
	public RalratroSelect m_RalratroSelect;
	
	public CardItem[] m_CardItem;
	public CardItem[] m_EquipItem;
	public UITexture[]   m_EquipBG;
	public GameObject[] m_EquipBTN;
	public GameObject[] m_CancelBTN;
	public GameObject m_InfoObject;
	
	/// <summary>
	/// Inventory index held in each of the four equip slots, or -1 when empty; a card's slot is its
	/// base code % 4.
	/// </summary>
	private int[] m_CurrEquip = new int[4];
	/// <summary>
	/// On-page position (0 to 7) of the card awaiting its second tap, or -1; it is not an inventory
	/// index, so page turns reset it.
	/// </summary>
	public int m_Select = -1;
	/// <summary>
	/// Index of the first card shown; it moves only in steps of 8 from 0, so i % 8 in SetList gives
	/// each card's on-page position.
	/// </summary>
	private int m_nListPage;
	
	public int m_Ralratro;
	
	public Shader[] m_CardShader;
	
	// Use this for initialization
	void Start () {
		Init(0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// index is the ralratro whose cards can be equipped. Background textures are taken from
	/// m_CardImageList[index * 4 + slot].
	/// </summary>
	public void Init(int index) {
		m_Ralratro = index;
		m_Select = -1;
		
		// Every card returns to scale 0.28 at y -273 with its buttons hidden; SelectCard lifts
		// only the chosen one to 0.35 at y -251.
		for(int i=0;i<8;i++) {
			TweenScale.Begin(m_CardItem[i].gameObject, 0.1f, Vector3.one * 0.28f);
			TweenPosition.Begin(m_CardItem[i].gameObject, 0.1f, new Vector3(m_CardItem[i].transform.localPosition.x, -273, 0));
			m_EquipBTN[i].SetActive(false);
			m_CancelBTN[i].SetActive(false);
		}
		
		if(PlayerPrefs.GetInt("Card") == 0)
			m_InfoObject.SetActive(true);
		else
			m_InfoObject.SetActive(false);
		
		// Slots are emptied here because SetList only fills slots holding an equipped card and
		// never clears one.
		for(int i=0;i<4;i++) {
			m_CurrEquip[i] = -1;
			m_EquipItem[i].gameObject.SetActive(false);
			m_EquipBG[i].mainTexture = m_EquipItem[i].m_CardImageList[index * 4 + i];
		}
		
		SetList();
	}
	
	/// <summary>
	/// The first tap on a card of the current ralratro selects it. A second tap on the same card
	/// commits the equip or unequip.
	/// </summary>
	public void SelectCard(GameObject go) {
		
		Singleton<SoundManager>.Instance.PlaySound(5);
		
		// The name carries the on-page position after an 8-character prefix; adding m_nListPage
		// gives the inventory index.
		int select = int.Parse(go.name.Substring(8));
		// Stored value = grade * 100000 + 10000 if equipped + base code. For example, 310025 is
		// grade 3, equipped, base 25, which gives ralratro 25/12 = 2, slot 25%4 = 1 and tier
		// (25/4)%3 = 0.
		int code = PlayerPrefs.GetInt("CardInventory" + (select+m_nListPage).ToString("000"));
		bool equip = false;
		
		int grade = 0;
		
		// Grades are stripped from the top down, each test seeing the previous remainder, so the
		// stored value must stay below 600000 to decode.
		if(code >= 500000) {
			code -= 500000;
			grade = 5;
		}
		if(code >= 400000) {
			code -= 400000;
			grade = 4;
		}
		if(code >= 300000) {
			code -= 300000;
			grade = 3;
		}
		if(code >= 200000) {
			code -= 200000;
			grade = 2;
		}
		if(code >= 100000) {
			code -= 100000;
			grade = 1;
		}
		if(code >= 10000) {
			equip = true;
			code -= 10000;
		}
		
		for(int i=0;i<8;i++) {
			TweenScale.Begin(m_CardItem[i].gameObject, 0.1f, Vector3.one * 0.28f);
			TweenPosition.Begin(m_CardItem[i].gameObject, 0.1f, new Vector3(m_CardItem[i].transform.localPosition.x, -273, 0));
			m_EquipBTN[i].SetActive(false);
			m_CancelBTN[i].SetActive(false);
		}
		
		if(code / 12 == m_Ralratro) {
			
			// A first tap on this position remembers it and shows Cancel for an equipped card or
			// Equip otherwise; a second tap on the same position commits.
			if(m_Select != select) {
				m_Select = select;
				if(equip)
					m_CancelBTN[select].SetActive(true);
				else
					m_EquipBTN[select].SetActive(true);
				
				TweenScale.Begin(m_CardItem[select].gameObject, 0.1f, Vector3.one * 0.35f);
				TweenPosition.Begin(m_CardItem[select].gameObject, 0.1f, new Vector3(m_CardItem[select].transform.localPosition.x, -251, 0));
			} else {
				m_Select = -1;
				if(equip) {
					// Unequipping drops the 10000 flag, so 310025 becomes 300025, and empties the
					// slot here since SetList will not.
					PlayerPrefs.SetInt("CardInventory" + (select+m_nListPage).ToString("000"), code+grade*100000);
					m_EquipItem[code%4].gameObject.SetActive(false);
					m_CurrEquip[code%4] = -1;
				} else {

					// An occupied slot first loses the flag on its current card, so each slot
					// holds at most one equipped card of this ralratro.
					if(m_CurrEquip[code%4] != -1) {
						PlayerPrefs.SetInt("CardInventory" + m_CurrEquip[code%4].ToString("000"),
							PlayerPrefs.GetInt("CardInventory" + m_CurrEquip[code%4].ToString("000")) - 10000);
						m_CurrEquip[code%4] = -1;
					}
					PlayerPrefs.SetInt("CardInventory" + (select+m_nListPage).ToString("000"), code+10000+grade*100000);
				}
				SetList();
			}
		}
	}
	
	private void SetList() {
		// Positions past the count are hidden: with 11 cards on page 8, indexes 8 to 10 fill
		// positions 0 to 2 and positions 3 to 7 are hidden.
		for(int i=m_nListPage;i<m_nListPage+8;i++) {
			if(i >= PlayerPrefs.GetInt("Card")) {
				m_CardItem[i%8].gameObject.SetActive(false);
			} else {
				
				m_CardItem[i%8].gameObject.SetActive(true);
				int code = PlayerPrefs.GetInt("CardInventory" + i.ToString("000"));
				bool equip = false;
				
				int grade = 0;
				
				if(code >= 500000) {
					code -= 500000;
					grade = 5;
				}
				if(code >= 400000) {
					code -= 400000;
					grade = 4;
				}
				if(code >= 300000) {
					code -= 300000;
					grade = 3;
				}
				if(code >= 200000) {
					code -= 200000;
					grade = 2;
				}
				if(code >= 100000) {
					code -= 100000;
					grade = 1;
				}
				if(code >= 10000) {
					equip = true;
					code -= 10000;
				}
				
				m_CardItem[i%8].SetCard(code/12, code%4, (code/4)%3, grade, equip, false);
				m_CardItem[i%8].SetEffect(0);
				
				// Shader 0 marks cards usable by the current ralratro. Shader 1 marks all the
				// others.
				if(code / 12 == m_Ralratro)
					m_CardItem[i%8].GetComponent<UITexture>().shader = m_CardShader[0];
				else
					m_CardItem[i%8].GetComponent<UITexture>().shader = m_CardShader[1];
			}
		}
		
		// This pass covers the whole inventory, so equipped cards on other pages still appear in
		// their slots.
		for(int i=0;i<PlayerPrefs.GetInt("Card");i++) {
			int code = PlayerPrefs.GetInt("CardInventory" + i.ToString("000"));
			bool equip = false;
			int grade = 0;
			
			if(code >= 500000) {
				code -= 500000;
				grade = 5;
			}
			if(code >= 400000) {
				code -= 400000;
				grade = 4;
			}
			if(code >= 300000) {
				code -= 300000;
				grade = 3;
			}
			if(code >= 200000) {
				code -= 200000;
				grade = 2;
			}
			if(code >= 100000) {
				code -= 100000;
				grade = 1;
			}
			if(code >= 10000) {
				equip = true;
				code -= 10000;
			}
			
			if(code / 12 == m_Ralratro && equip) {
				m_CurrEquip[code%4] = i;
				m_EquipItem[code%4].gameObject.SetActive(true);
				m_EquipItem[code%4].SetCard(code/12, code%4, (code/4)%3, grade, equip, false);
			}
		}
		
		m_RalratroSelect.ChangeUI();
	}
	
	private void PrevList() {
		
		Singleton<SoundManager>.Instance.PlaySound(5);
		
		for(int i=0;i<8;i++) {
			TweenScale.Begin(m_CardItem[i].gameObject, 0.1f, Vector3.one * 0.28f);
			TweenPosition.Begin(m_CardItem[i].gameObject, 0.1f, new Vector3(m_CardItem[i].transform.localPosition.x, -273, 0));
			m_EquipBTN[i].SetActive(false);
			m_CancelBTN[i].SetActive(false);
		}
		m_Select = -1;
		
		if(m_nListPage <= 0) return;
		
		m_nListPage -= 8;
		SetList();
	}
	
	private void NextList() {

		Singleton<SoundManager>.Instance.PlaySound(5);
		
		for(int i=0;i<8;i++) {
			TweenScale.Begin(m_CardItem[i].gameObject, 0.1f, Vector3.one * 0.28f);
			TweenPosition.Begin(m_CardItem[i].gameObject, 0.1f, new Vector3(m_CardItem[i].transform.localPosition.x, -273, 0));
			m_EquipBTN[i].SetActive(false);
			m_CancelBTN[i].SetActive(false);
		}
		m_Select = -1;
		
		// With 16 cards, page 0 moves to 8, while page 8 stays because 16 >= 16.
		if(m_nListPage + 8 >= PlayerPrefs.GetInt("Card")) return;
		
		m_nListPage += 8;
		SetList();
	}
}

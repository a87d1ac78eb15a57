/*
 * Runs a shop screen with six tabs held in m_nSelectTap. Tabs 0–2 and 4 share one item list, tab 3
 * shows pilots and tab 5 a set-item panel. Button handlers parse an index from the clicked
 * object's name and call SetupTap, SetupItem or SetupPilot, which fill labels and sprites from the
 * static tables by fixed strides. Purchase opens a confirmation popup whose callback, PurchaseOK,
 * either calls the Android in-app purchase or spends Mineral or Gold from PlayerPrefs, depending
 * on the tab. SetupItem reads m_nSelectTap, so the tab has to be set first.
 */
using UnityEngine;

public class ShopControl : MonoBehaviour
{
	public MiniPopup m_MiniPopup;

	/// <summary>
	/// Three panels switched by SetupTap: 0 is the item list (tabs 0–2 and 4), 1 the pilot list
	/// (tab 3), 2 the set-item panel (tab 5).
	/// </summary>
	public GameObject[] m_TapObject;

	public GameObject m_PilotList;

	public GameObject[] m_SelectPItem;

	/// <summary>
	/// Four objects per pilot, 24 for the six pilots SetupPilot loops over. Slot i*4+1 shows when
	/// the pilot is owned and slot i*4+2 when it is not. Slot i*4 shows while its unlock condition
	/// is unmet, and slot i*4+3 once it is met.
	/// </summary>
	public GameObject[] m_PilotObject;

	public GameObject m_PilotGoldBTN;

	public GameObject m_PilotCashBTN;

	private int m_PilotPage;

	public int m_nSelectPilot;

	/// <summary>
	/// 0 makes PurchaseOK charge Gold for a pilot; any other value sends it to the in-app store.
	/// </summary>
	private int m_PilotPurchaseType;

	/// <summary>
	/// Three strings per item (title, amount, price label) and twelve per tab, so entry k of an
	/// item is tab*12 + item*3 + k. Tabs 0–2 use entries 0–35 and the card tab uses 36–47; for
	/// example, tab 1 item 2 has its price label at 12 + 6 + 2 = 20.
	/// </summary>
	private static string[] m_PurchaseList = new string[]
	{
		"[67D0FC]미네랄 묶음 1[-]",
		"10개\n+0개(Bonus)[-]",
		"\\1,100",
		"[67D0FC]미네랄 묶음 2[-]",
		"30개\n+3개(Bonus)[-]",
		"\\3,300",
		"[67D0FC]미네랄 묶음 3[-]",
		"90개\n+14개(Bonus)[-]",
		"\\9,900",
		"[67D0FC]미네랄 묶음 4[-]",
		"150개\n+30개(Bonus)[-]",
		"\\16,500",
		"[FBEC55]골드 묶음 1[-]",
		"1,000G\n+0G(Bonus)[-]",
		"[67D0FC]미네랄 1[-]",
		"[FBEC55]골드 묶음 2[-]",
		"10,000G\n+1,000G(Bonus)[-]",
		"[67D0FC]미네랄 10[-]",
		"[FBEC55]골드 묶음 3[-]",
		"25,000G\n+5,000G(Bonus)[-]",
		"[67D0FC]미네랄 25[-]",
		"[FBEC55]골드 묶음 4[-]",
		"50,000G\n+15,000G(Bonus)[-]",
		"[67D0FC]미네랄 50[-]",
		"[7E87FF]큐브 1[-]",
		"1개\n+0개(Bonus)[-]",
		"[67D0FC]미네랄 1[-]",
		"[7E87FF]큐브 5[-]",
		"5개\n+1개(Bonus)[-]",
		"[67D0FC]미네랄 5[-]",
		"[7E87FF]큐브 10[-]",
		"10개\n+3개(Bonus)[-]",
		"[67D0FC]미네랄 10[-]",
		"[7E87FF]큐브 20[-]",
		"20개\n+10개(Bonus)[-]",
		"[67D0FC]미네랄 20[-]",
		"[67D0FC]일반 카드팩[-]",
		"일반카드 3장",
		"\\1,100",
		"[67D0FC]일반 카드팩[-]",
		"일반카드 10장",
		"\\3,300",
		"[FBEC55]고급 카드팩[-]",
		"고급카드 3장",
		"\\3,300",
		"[FBEC55]고급 카드팩[-]",
		"고급카드 10장",
		"\\9,900"
	};

	/// <summary>
	/// One summary per item, read at item + tab*4 for tabs 0–2, so tab 1 item 2 is entry 6.
	/// </summary>
	private static string[] m_TargetList = new string[]
	{
		"[67D0FC]미네랄\n+10개[-]",
		"[67D0FC]미네랄\n+33개[-]",
		"[67D0FC]미네랄\n+104개[-]",
		"[67D0FC]미네랄\n+180개[-]",
		"[FBEC55]골드\n+1,000G[-]",
		"[FBEC55]골드\n+11,000G[-]",
		"[FBEC55]골드\n+30,000G[-]",
		"[FBEC55]골드\n+65,000G[-]",
		"[7E87FF]큐브\n+1개[-]",
		"[7E87FF]큐브\n+6개[-]",
		"[7E87FF]큐브\n+13개[-]",
		"[7E87FF]큐브\n+30개[-]"
	};

	/// <summary>
	/// Entries 0–2 are list icons and 3–5 panel backgrounds for tabs 0–2. Entries 6–9 are the card
	/// list icons, 10–11 the card-pack panel images, and 12–17 one image per pilot (index + 12).
	/// </summary>
	private static string[] m_SpriteName = new string[]
	{
		"shopscene_mineral_icon_001",
		"shopscene_gold_icon_001",
		"shopscene_cube_icon_001",
		"mecascene_buy_meca_bg001",
		"mecascene_buy_gold_bg001",
		"mecascene_buy_cube_bg001",
		"shopscene_card_icon_003",
		"shopscene_card_icon_004",
		"shopscene_card_icon_001",
		"shopscene_card_icon_002",
		"shopscene_card_info_002",
		"shopscene_card_info_001",
		"shopscene_list_character_001",
		"shopscene_list_character_006",
		"shopscene_list_character_002",
		"shopscene_list_character_004",
		"shopscene_list_character_005",
		"shopscene_list_character_003"
	};

	public UISprite[] m_TapSprite;

	public UISprite[] m_SelectItem;

	public UILabel[] m_ListLabel;

	public UISprite[] m_ListSprite;

	public UILabel[] m_TargetLabel;

	public UISprite[] m_TargetSprite;

	public int m_nSelectTap;

	public int m_nSelectItem;

	/// <summary>
	/// Mineral cost per item, indexed item + tab*4 in step with m_Goods; tab 1 item 2 (entry 6)
	/// costs 25 Mineral and gives 30,000 Gold.
	/// </summary>
	private static int[] m_Price = new int[]
	{
		1100,
		3300,
		9900,
		16500,
		1,
		10,
		25,
		50,
		1,
		5,
		10,
		20
	};

	/// <summary>
	/// Amount granted per item; the Gold and Cube figures equal the base plus bonus shown in
	/// m_PurchaseList (25,000 + 5,000 = 30,000).
	/// </summary>
	private static int[] m_Goods = new int[]
	{
		10,
		33,
		104,
		180,
		1000,
		11000,
		30000,
		65000,
		1,
		6,
		13,
		30
	};

	/// <summary>
	/// Five strings per pilot, read at index*5 + 0..4 into m_TargetLabel[2..6]. The fourth is the
	/// Gold price and has to agree with goldPrice in PurchaseOK.
	/// </summary>
	private static string[] m_PilotLabel = new string[]
	{
		"나찬",
		"지구인",
		"[67D0FC]골드 획득량 +10%[-]",
		"3,000",
		"\\1,100",
		"리안",
		"레드홀",
		"[67D0FC]부스터 충전량 +10%[-]",
		"50,000",
		"\\1,100",
		"이소벨",
		"블루랜드",
		"[67D0FC]스테이지 점수 획득 +30%[-]",
		"500,000",
		"\\11,000",
		"다비",
		"블랙미러",
		"[67D0FC]골드 획득량 +30%[-]",
		"100,000",
		"\\3,300",
		"반다인",
		"블랙미러",
		"[67D0FC]스킬 카드 1매 지급(랜덤)[-]",
		"200,000",
		"\\5,500",
		"다나",
		"블랙미러",
		"[67D0FC]골드 획득량 +100%[-]",
		"450,000",
		"\\11,000"
	};

	public PopupControl m_PopupGold;

	public PopupControl m_PopupMineral;

	public PopupControl m_PopupGetCard;

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Acts only from page 1. It selects pilot 0 and slides the list back to the origin over 0.3 s;
	/// PilotListR mirrors it, selecting pilot 3 and sliding to x = -750.
	/// </summary>
	private void PilotListL()
	{
		if (this.m_PilotPage == 1)
		{
			this.SetupPilot(0);
			this.m_PilotPage = 0;
			TweenPosition.Begin(this.m_PilotList, 0.3f, Vector3.zero);
		}
	}

	private void PilotListR()
	{
		if (this.m_PilotPage == 0)
		{
			this.SetupPilot(3);
			this.m_PilotPage = 1;
			TweenPosition.Begin(this.m_PilotList, 0.3f, new Vector3(-750f, 0f, 0f));
		}
	}

	private void SelectPilot(GameObject go)
	{
		Singleton<SoundManager>.Instance.PlaySound(5);
		// The digits after the first six characters of the clicked object's name are the pilot
		// index; int.Parse throws if they are not a number.
		int index = int.Parse(go.name.Substring(6));
		this.SetupPilot(index);
	}

	/// <summary>
	/// Rebuilds the highlight, the detail labels and every pilot's ownership and unlock markers
	/// from PlayerPrefs, which is why purchases call it again afterwards.
	/// </summary>
	private void SetupPilot(int index)
	{
		this.m_nSelectPilot = index;
		for (int i = 0; i < this.m_SelectPItem.Length; i++)
		{
			this.m_SelectPItem[i].SetActive(false);
		}
		this.m_SelectPItem[index].SetActive(true);
		// Pilot 3, for example, gets sprite 15 and labels 15–19, which show the Gold price
		// 100,000.
		this.m_TargetSprite[2].spriteName = ShopControl.m_SpriteName[index + 12];
		this.m_TargetLabel[2].text = ShopControl.m_PilotLabel[index * 5];
		this.m_TargetLabel[3].text = ShopControl.m_PilotLabel[index * 5 + 1];
		this.m_TargetLabel[4].text = ShopControl.m_PilotLabel[index * 5 + 2];
		this.m_TargetLabel[5].text = ShopControl.m_PilotLabel[index * 5 + 3];
		this.m_TargetLabel[6].text = ShopControl.m_PilotLabel[index * 5 + 4];
		// All four slots are made active first. An owned pilot (key such as "Pilot003" equal to 1)
		// then hides slots 0, 2 and 3, and an unowned one hides slot 1.
		for (int i = 0; i < 6; i++)
		{
			this.m_PilotObject[i * 4].SetActive(true);
			this.m_PilotObject[i * 4 + 1].SetActive(true);
			this.m_PilotObject[i * 4 + 2].SetActive(true);
			this.m_PilotObject[i * 4 + 3].SetActive(true);
			if (PlayerPrefs.GetInt("Pilot" + i.ToString("000")) == 1)
			{
				this.m_PilotObject[i * 4].SetActive(false);
				this.m_PilotObject[i * 4 + 2].SetActive(false);
				this.m_PilotObject[i * 4 + 3].SetActive(false);
			}
			else
			{
				this.m_PilotObject[i * 4 + 1].SetActive(false);
			}
		}
		// Each pilot has its own check: pilot 0 needs OpenMode ≥ 1, pilot 1 a nonzero
		// RankingScore, pilot 2 StickerBook = 1, and pilots 3–5 OpenMode ≥ 10, 25 and 35. A met
		// check hides slot 0 and an unmet one hides slot 3.
		if (PlayerPrefs.GetInt("OpenMode") >= 1)
		{
			this.m_PilotObject[0].SetActive(false);
		}
		else
		{
			this.m_PilotObject[3].SetActive(false);
		}
		if (PlayerPrefs.GetInt("RankingScore") != 0)
		{
			this.m_PilotObject[4].SetActive(false);
		}
		else
		{
			this.m_PilotObject[7].SetActive(false);
		}
		if (PlayerPrefs.GetInt("StickerBook") == 1)
		{
			this.m_PilotObject[8].SetActive(false);
		}
		else
		{
			this.m_PilotObject[11].SetActive(false);
		}
		if (PlayerPrefs.GetInt("OpenMode") >= 10)
		{
			this.m_PilotObject[12].SetActive(false);
		}
		else
		{
			this.m_PilotObject[15].SetActive(false);
		}
		if (PlayerPrefs.GetInt("OpenMode") >= 25)
		{
			this.m_PilotObject[16].SetActive(false);
		}
		else
		{
			this.m_PilotObject[19].SetActive(false);
		}
		if (PlayerPrefs.GetInt("OpenMode") >= 35)
		{
			this.m_PilotObject[20].SetActive(false);
		}
		else
		{
			this.m_PilotObject[23].SetActive(false);
		}
		// An owned pilot shows no buy buttons. Otherwise, slot index*4 still being active means
		// the check is unmet, so the Gold button is faded to half alpha with its collider off; the
		// cash button stays shown.
		if (PlayerPrefs.GetInt("Pilot" + index.ToString("000")) == 1)
		{
			this.m_PilotGoldBTN.SetActive(false);
			this.m_PilotCashBTN.SetActive(false);
		}
		else
		{
			this.m_PilotGoldBTN.SetActive(true);
			this.m_PilotCashBTN.SetActive(true);
			if (this.m_PilotObject[index * 4].activeSelf)
			{
				this.m_PilotGoldBTN.collider.enabled = false;
				TweenAlpha.Begin(this.m_PilotGoldBTN, 0.05f, 0.5f);
			}
			else
			{
				this.m_PilotGoldBTN.collider.enabled = true;
				TweenAlpha.Begin(this.m_PilotGoldBTN, 0.05f, 1f);
			}
		}
	}

	private void SelectItem(GameObject go)
	{
		Singleton<SoundManager>.Instance.PlaySound(5);
		int index = int.Parse(go.name.Substring(6));
		this.SetupItem(index);
	}

	/// <summary>
	/// Shows only the chosen item's highlight by alpha and fills the detail panel with strides that
	/// depend on m_nSelectTap.
	/// </summary>
	private void SetupItem(int index)
	{
		this.m_nSelectItem = index;
		for (int i = 0; i < this.m_SelectItem.Length; i++)
		{
			this.m_SelectItem[i].alpha = 0f;
		}
		this.m_SelectItem[index].alpha = 1f;
		// For card packs, items 0–1 share sprite 10 and items 2–3 share sprite 11 (index / 2 +
		// 10). The summary and second sprite are blanked, and index*3 + 38 is the pack's price
		// label (item 1 → 41).
		if (this.m_nSelectTap == 4)
		{
			this.m_TargetSprite[0].spriteName = ShopControl.m_SpriteName[index / 2 + 10];
			this.m_TargetSprite[1].spriteName = "  ";
			this.m_TargetLabel[0].text = "  ";
			this.m_TargetLabel[1].text = ShopControl.m_PurchaseList[index * 3 + 38];
		}
		else
		{
			// For tab 1 item 2, the summary is entry 6 and the price label is entry 2 + 6 + 12 =
			// 20.
			this.m_TargetLabel[0].text = ShopControl.m_TargetList[index + this.m_nSelectTap * 4];
			this.m_TargetLabel[1].text = ShopControl.m_PurchaseList[2 + index * 3 + this.m_nSelectTap * 12];
		}
	}

	private void SelectTap(GameObject go)
	{
		Singleton<SoundManager>.Instance.PlaySound(5);
		// The digits after the first three characters of the name give the tab.
		int index = int.Parse(go.name.Substring(3));
		this.SetupTap(index);
	}

	public void SetupTap(int index)
	{
		this.m_nSelectTap = index;
		for (int i = 0; i < this.m_TapSprite.Length; i++)
		{
			this.m_TapSprite[i].alpha = 0.5f;
		}
		this.m_TapSprite[index].alpha = 1f;
		switch (index)
		{
		case 0:
		case 1:
		case 2:
		{
			this.m_TapObject[0].SetActive(true);
			this.m_TapObject[1].SetActive(false);
			this.m_TapObject[2].SetActive(false);
			// Runs after m_nSelectTap is updated, so item 0 of the new tab is selected using that
			// tab's strides.
			this.SetupItem(0);
			// The twelve labels take the tab's whole block, so tab 2 reads entries 24–35, and all
			// four list icons get the tab's one icon.
			for (int i = 0; i < 12; i++)
			{
				this.m_ListLabel[i].text = ShopControl.m_PurchaseList[i + index * 12];
			}
			for (int j = 0; j < 4; j++)
			{
				this.m_ListSprite[j].spriteName = ShopControl.m_SpriteName[index];
				this.m_ListSprite[j].MakePixelPerfect();
			}
			this.m_TargetSprite[0].spriteName = ShopControl.m_SpriteName[index + 3];
			this.m_TargetSprite[1].spriteName = ShopControl.m_SpriteName[index];
			break;
		}
		case 3:
			this.m_TapObject[0].SetActive(false);
			this.m_TapObject[1].SetActive(true);
			this.m_TapObject[2].SetActive(false);
			this.SetupPilot(0);
			break;
		case 4:
		{
			this.m_TapObject[0].SetActive(true);
			this.m_TapObject[1].SetActive(false);
			this.m_TapObject[2].SetActive(false);
			this.SetupItem(0);
			// Fills the card block 36–47; each card row gets its own icon, 6–9, while the panel
			// sprites were already set by SetupItem(0).
			for (int k = 0; k < 12; k++)
			{
				this.m_ListLabel[k].text = ShopControl.m_PurchaseList[k + 36];
			}
			for (int l = 0; l < 4; l++)
			{
				this.m_ListSprite[l].spriteName = ShopControl.m_SpriteName[l + 6];
				this.m_ListSprite[l].MakePixelPerfect();
			}
			break;
		}
		// Only the panel changes, and m_nSelectItem keeps its previous value until SelectSetItem
		// sets it.
		case 5:
			this.m_TapObject[0].SetActive(false);
			this.m_TapObject[1].SetActive(false);
			this.m_TapObject[2].SetActive(true);
			break;
		}
	}

	private void SelectSetItem(GameObject go)
	{
		// Takes the item from the name after eight characters and goes straight to confirmation,
		// without going through SetupItem.
		this.m_nSelectItem = int.Parse(go.name.Substring(8));
		this.Purchase();
	}

	private void PilotGoldPurchase()
	{
		this.Purchase();
		// Sets the payment type read by PurchaseOK's pilot branch; PilotCashPurchase sets 1 for
		// the store.
		this.m_PilotPurchaseType = 0;
	}

	private void PilotCashPurchase()
	{
		this.Purchase();
		this.m_PilotPurchaseType = 1;
	}

	/// <summary>
	/// Only opens a prompt chosen by tab, with PurchaseOK as the callback; nothing is spent here,
	/// and a tab outside 0–5 opens nothing.
	/// </summary>
	private void Purchase()
	{
		switch (this.m_nSelectTap)
		{
		case 0:
			this.m_MiniPopup.SetupPopup("미네랄을 구입하시겠습니까?", this.PurchaseOK);
			break;
		case 1:
			this.m_MiniPopup.SetupPopup("골드를 구입하시겠습니까?", this.PurchaseOK);
			break;
		case 2:
			this.m_MiniPopup.SetupPopup("큐브를 구입하시겠습니까?", this.PurchaseOK);
			break;
		case 3:
			this.m_MiniPopup.SetupPopup("파일럿을 구입하시겠습니까?", this.PurchaseOK);
			break;
		case 4:
			this.m_MiniPopup.SetupPopup("카드팩을 구입하시겠습니까?", this.PurchaseOK);
			break;
		case 5:
			this.m_MiniPopup.SetupPopup("세트 아이템을 구입하시겠습니까?", this.PurchaseOK);
			break;
		}
	}

	private void PurchaseOK()
	{
		// Uses m_nSelectTap and m_nSelectItem (or m_nSelectPilot) as they stand when the callback
		// runs.
		switch (this.m_nSelectTap)
		{
		case 0:
			// Tabs 0, 4 and 5 only request a store purchase, with an ID made from a fixed prefix
			// and the item index (item 2 ends in "002"); nothing is granted in this method.
			Singleton<AndroidManager>.Instance.InAppBuyItem("ralratro_mineral_00" + this.m_nSelectItem.ToString());
			break;
		case 1:
			// Gold is bought with Mineral. With too little, the Mineral popup opens and nothing
			// changes; otherwise the price is deducted and the goods added, each clamped to at
			// least zero. Gold item 2 spends 25 and adds 30,000.
			if (PlayerPrefs.GetInt("Mineral") < ShopControl.m_Price[this.m_nSelectItem + this.m_nSelectTap * 4])
			{
				this.m_PopupMineral.PopupOn();
			}
			else
			{
				PlayerPrefs.SetInt("Mineral", Mathf.Clamp(PlayerPrefs.GetInt("Mineral") - ShopControl.m_Price[this.m_nSelectItem + this.m_nSelectTap * 4], 0, int.MaxValue));
				PlayerPrefs.SetInt("Gold", Mathf.Clamp(PlayerPrefs.GetInt("Gold") + ShopControl.m_Goods[this.m_nSelectItem + this.m_nSelectTap * 4], 0, int.MaxValue));
			}
			break;
		case 2:
			// Same steps for cubes: item 3 (entry 11) spends 20 Mineral and adds 30 Cube.
			if (PlayerPrefs.GetInt("Mineral") < ShopControl.m_Price[this.m_nSelectItem + this.m_nSelectTap * 4])
			{
				this.m_PopupMineral.PopupOn();
			}
			else
			{
				PlayerPrefs.SetInt("Mineral", Mathf.Clamp(PlayerPrefs.GetInt("Mineral") - ShopControl.m_Price[this.m_nSelectItem + this.m_nSelectTap * 4], 0, int.MaxValue));
				PlayerPrefs.SetInt("Cube", Mathf.Clamp(PlayerPrefs.GetInt("Cube") + ShopControl.m_Goods[this.m_nSelectItem + this.m_nSelectTap * 4], 0, int.MaxValue));
			}
			break;
		case 3:
		{
			if (this.m_PilotPurchaseType == 0)
			{
				// Gold price per pilot, indexed by m_nSelectPilot, the figures m_PilotLabel shows, so
				// it must keep six entries in pilot order.
				int[] goldPrice = new int[]
				{
					3000,
					50000,
					500000,
					100000,
					200000,
					450000
				};
				// With too little Gold, the Gold popup opens. Otherwise the price is spent and the
				// "Pilot00N" key is set to 1, which SetupPilot reads as owned.
				if (PlayerPrefs.GetInt("Gold") < goldPrice[this.m_nSelectPilot])
				{
					this.m_PopupGold.PopupOn();
				}
				else
				{
					PlayerPrefs.SetInt("Gold", Mathf.Clamp(PlayerPrefs.GetInt("Gold") - goldPrice[this.m_nSelectPilot], 0, int.MaxValue));
					PlayerPrefs.SetInt("Pilot" + this.m_nSelectPilot.ToString("000"), 1);
				}
			}
			else
			{
				Singleton<AndroidManager>.Instance.InAppBuyItem("ralratro_pilot_00" + this.m_nSelectPilot.ToString());
			}
			// Runs on both payment paths, so a Gold purchase hides the buy buttons at once.
			this.SetupPilot(this.m_nSelectPilot);
			break;
		}
		case 4:
			Singleton<AndroidManager>.Instance.InAppBuyItem("ralratro_cardpack_00" + this.m_nSelectItem.ToString());
			break;
		case 5:
			Singleton<AndroidManager>.Instance.InAppBuyItem("ralratro_setitem_00" + this.m_nSelectItem.ToString());
			break;
		}
	}
}

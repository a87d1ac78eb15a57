/*
 * Runs the lobby's garage, lucky-item draw and shop for a returning player. The helpers write
 * prefs, enter the lobby and go from stage 00 to the garage, or open the gold shop. Tests then
 * send commands and check printed labels, scene objects, the lobby state number and the
 * PlayerPrefs that the screens write. A popup counts as open only when its window's scale is
 * exactly one, so checks after a command wait for it to scale up.
 */
using UnityEngine;
using Xunit;

/// <summary>The lobby's garage, lucky items and shop, through the host's Lobby builder and its commands.</summary>
public class GarageTests
{
	/// <summary>
	/// Prefs that every garage test starts from. A test's own prefs follow these in the file, and a
	/// later line for the same key is the one that takes effect, as Cube=0 below shows against
	/// Entered's Cube=5.
	/// </summary>
	static readonly string[] Returning = { "RalratroInventory=1", "Service_Agree=1", "TVEvent=2", "ADView=1", "ReviewEvent=1", "Tutorial=2", "Pilot=-1" };

	/// <summary>
	/// The lobby state is 2 in the garage, 3 after a race starts and 1 after going back.
	/// </summary>
	static int State() { return UnityEngine.Object.FindObjectOfType<LobbyControl>().m_nLobbyState; }

	static bool Open(string popup) { return Host.Runner.Find(popup).GetComponent<PopupControl>().m_PopupObject.transform.localScale == Vector3.one; }

	/// <summary>
	/// Mini popups scale their own window object, not a PopupControl's.
	/// </summary>
	static bool MiniOpen() { return UnityEngine.Object.FindObjectOfType<MiniPopup>().m_PopupWindow.transform.localScale == Vector3.one; }

	/// <summary>The host in the garage, from the stage map's first stage.</summary>
	static Host.Runner Garage(params string[] prefs)
	{
		string[] all = new string[Returning.Length + prefs.Length];
		Returning.CopyTo(all, 0);
		prefs.CopyTo(all, Returning.Length);
		Host.Runner host = Fresh.Entered("Lobby", all);
		// Stage 00 and NextStep open the garage, and half a second lets the transition finish.
		host.Run("send StageSelect SelectGameMode Stage00", "send StageSelect NextStep", "wait 0.5");
		return host;
	}

	[Fact]
	public void GarageBrowsesTransformsShowsGradesCardBonusColoursAndGoesBack()
	{
		// The one card in slot 000 shows as +11 on the second stat and +0 on the first.
		Host.Runner host = Garage("Card=1", "CardInventory000=210001");
		string shown = host.Run("show");
		Assert.Contains("StatusInfo0: 120[FFE514]+0[-]", shown);
		Assert.Contains("StatusInfo1: 30[FFE514]+11[-]", shown);
		Assert.Contains("RightInfo0: [FD89C5]스킬(적) : 블리자드 소드[-]", shown);

		// RalratroPickL steps to the previous mecanimal. A drag from x 300 to x 600 steps again
		// and centres vehicle 0.
		Assert.Contains("PurchaseInfo1: 타나토스(B등급)", host.Run("send RalratroSelect RalratroPickL", "wait 0.4", "show"));
		Assert.Contains("PurchaseInfo1: 에반(B등급)", host.Run("mouse 300 300", "send RalratroSelect MacardPress", "mouse 600 300", "send RalratroSelect MacardRelease", "wait 0.4", "show"));
		RalratroSelect garage = UnityEngine.Object.FindObjectOfType<RalratroSelect>();
		Assert.Equal(Vector3.zero, garage.RalratroVehicleList[0].transform.localPosition);

		// Transforming shows the robot, hides the vehicle and spawns an object carrying an
		// AutoDestroyer under the root.
		host.Run("send RalratroSelect TransformMacard");
		Assert.True(garage.m_Robot.activeSelf);
		Assert.False(garage.m_Vehicle.activeSelf);
		Assert.NotNull(garage.m_RalratroRoot.GetComponentInChildren<AutoDestroyer>());

		// Grade 2 is S. The first stat rises from 120 to 180, the price is 80 minerals, and an
		// unowned grade shows the purchase button.
		shown = host.Run("send RalratroSelect ChangeGrade 2", "show");
		Assert.Contains("PurchaseInfo1: 에반(S등급)", shown);
		Assert.Contains("StatusInfo0: 180[FFE514]+0[-]", shown);
		Assert.Contains("RightInfo1: [67D0FC]  미네랄             80[-]", shown);
		Assert.Contains("PurchaseButton", shown);

		// Colour 4 opens at y 148. Choosing it puts texture color2 on the first material and
		// shrinks the entries to zero scale.
		host.Run("send RalratroSelect OpenColorPanel", "wait 0.3");
		Assert.Equal(new Vector3(0f, 148f, 0f), garage.m_ColorList[4].transform.localPosition);
		host.Run("send RalratroSelect ChangeColor Color4", "wait 0.3");
		Assert.Equal("color2", garage.m_MaterialList[0].mainTexture.name);
		Assert.Equal(Vector3.zero, garage.m_ColorList[4].transform.localScale);

		// BackStep returns the lobby to state 1 and disables the garage.
		host.Run("send RalratroSelect BackStep", "wait 0.3");
		Assert.Equal(1, State());
		Assert.False(garage.m_bEnabled);
	}

	[Fact]
	public void PilotsPageAndOnlyAnOwnedOneIsSelected()
	{
		Host.Runner host = Garage("Pilot001=1");
		RalratroSelect garage = UnityEngine.Object.FindObjectOfType<RalratroSelect>();
		Assert.Contains("PilotLabel0: 이름 : 나 찬", host.Run("send RalratroSelect SelectTap Tab1", "show"));
		Assert.False(garage.m_SelectPilotBTN.activeSelf);
		Assert.Contains("PilotLabel0: 이름 : 다 나", host.Run("send RalratroSelect PilotListL", "show"));
		// From the first pilot, one page left and then two right lands on owned pilot 001, so the
		// select button shows.
		host.Run("send RalratroSelect PilotListR", "send RalratroSelect PilotListR");
		Assert.True(garage.m_SelectPilotBTN.activeSelf);
		host.Run("send RalratroSelect SelectPilot", "wait 0.3");
		Assert.Equal(1, PlayerPrefs.GetInt("Pilot"));
		Assert.True(MiniOpen());
		Assert.True(garage.m_TapObject[0].activeSelf);
		// CancelPilot on another pilot keeps Pilot at 1 and hides the pilot tab.
		host.Run("send RalratroSelect SelectTap Tab1", "send RalratroSelect PilotListR", "send RalratroSelect CancelPilot");
		Assert.Equal(1, PlayerPrefs.GetInt("Pilot"));
		Assert.False(garage.m_TapObject[1].activeSelf);
	}

	[Fact]
	public void StartGameNeedsACubeAndSavesTheChoice()
	{
		// With zero cubes and the refill clock at now, StartGame opens the cube popup and the
		// lobby stays in state 2.
		Host.Runner host = Garage("RalratroInventory=3", "Cube=0", "TimeToFullOfCube=" + System.DateTime.Now);
		host.Run("send RalratroSelect StartGame ReadyButton", "wait 0.3");
		Assert.True(Open("m_PopupCube"));
		Assert.Equal(2, State());

		PlayerPrefs.SetInt("Cube", 1);
		// With one cube and grade 1 owned through RalratroInventory=3, the race starts. The state
		// becomes 3, Ralratro is saved as 1, and the ready collider turns off so a second tap does
		// nothing.
		host.Run("send RalratroSelect ChangeGrade 1", "send RalratroSelect StartGame ReadyButton", "wait 0.3");
		Assert.Equal(3, State());
		Assert.Equal(1, PlayerPrefs.GetInt("Ralratro"));
		Assert.False(Host.Runner.Find("ReadyButton").collider.enabled);
	}

	[Fact]
	public void CubesRefillOnePerFiveMinutesBelowFive()
	{
		// A clock 700 s old refills 3 cubes to 5. With 4 cubes and 175 s gone, 300 − 175 = 125 s
		// shows as 02:05, so the "02:0" prefix allows a few seconds' drift, and the count stays 4.
		Host.Runner host = Garage("Cube=3", "TimeToFullOfCube=" + System.DateTime.Now.AddSeconds(-700));
		Assert.Equal(5, PlayerPrefs.GetInt("Cube"));
		PlayerPrefs.SetInt("Cube", 4);
		PlayerPrefs.SetString("TimeToFullOfCube", System.DateTime.Now.AddSeconds(-175).ToString());
		Assert.Contains("m_TimeLabel: 02:0", host.Run("wait 0.1", "show"));
		Assert.Equal(4, PlayerPrefs.GetInt("Cube"));
	}

	[Fact]
	public void GradesCostGoldOrMineralsOrAVoucher()
	{
		// 19999 gold is one short of the 20000 price, so the gold popup opens and the inventory
		// stays 1.
		Host.Runner host = Garage("Gold=19999", "Mineral=80");
		host.Run("send RalratroSelect RalratroPickL", "send RalratroSelect PurchaseRalratro", "send MiniPopup OK", "wait 0.3");
		Assert.True(Open("GoldPopup"));
		Assert.Equal(1, PlayerPrefs.GetInt("RalratroInventory"));
		PlayerPrefs.SetInt("Gold", 20000);
		host.Run("send RalratroSelect PurchaseRalratro", "send MiniPopup OK");
		Assert.Equal(0, PlayerPrefs.GetInt("Gold"));
		// Grades of this mecanimal take bits 3 to 5, so 1 | 1 << 3 is 9, meaning grade 0 is owned.
		// 1 | 7 << 3 = 57 would mean all three grades.
		Assert.Equal(1 | 1 << 3, PlayerPrefs.GetInt("RalratroInventory"));
		Assert.Contains("ReadyButton", host.Run("show"));

		// Grade 1 costs 40 of the 80 minerals. Grade 2 then needs more than the 40 left, so it
		// opens the mineral popup.
		host.Run("send RalratroSelect ChangeGrade 1", "send RalratroSelect PurchaseRalratro", "send MiniPopup OK");
		Assert.Equal(40, PlayerPrefs.GetInt("Mineral"));
		host.Run("send RalratroSelect ChangeGrade 2", "send RalratroSelect PurchaseRalratro", "send MiniPopup OK", "wait 0.3");
		Assert.True(Open("MineralPopup"));
		Assert.Equal(1 | 3 << 3, PlayerPrefs.GetInt("RalratroInventory"));

		// With an exchange voucher, the S grade is bought with it. The voucher count drops to 0
		// and minerals stay at 40.
		PlayerPrefs.SetInt("Exchange", 1);
		Assert.Contains("Label: S등급 메카니멀 교환권으로 구매하시겠습니까?", host.Run("send RalratroSelect PurchaseRalratro", "wait 0.3", "show"));
		host.Run("send MiniPopup OK");
		Assert.Equal(1 | 7 << 3, PlayerPrefs.GetInt("RalratroInventory"));
		Assert.Equal(0, PlayerPrefs.GetInt("Exchange"));
		Assert.Equal(40, PlayerPrefs.GetInt("Mineral"));
	}

	[Theory]
	[InlineData(1f)]
	[InlineData(2.5f)]
	public void LuckyItemsCostGoldStopOnThreeItemsAndStartTheRace(float frameScale)
	{
		// 2500 gold covers the 2,000 draw and leaves 500, which is short of the 1,000 redraw.
		Host.Runner host = Garage("Gold=2500", "OpenMode=15");
		// 2.5 gives frames of 0.05 s, as a slow device runs, where a last reel can make no wrap
		// between its mark and its stop.
		Time.timeScale = frameScale;
		host.Run("send RalratroSelect StartGame ReadyButton", "wait 0.3");
		ItemSelect items = UnityEngine.Object.FindObjectOfType<ItemSelect>();
		Assert.Contains("Label: 2,000골드로 아이템 뽑기", host.Run("show"));
		// Seed 5 makes the three reels stop on the same items every run.
		Random.seed = 5;
		host.Run("send ItemSelect GetItem ItemGetButton");
		Assert.Equal(500, PlayerPrefs.GetInt("Gold"));
		Assert.False(items.m_Button[1].collider.enabled);
		string shown = host.Run("wait 4", "show");
		Assert.Contains("Label: 1,000골드로 다시 뽑기", shown);
		string[] won = new string[3];
		for (int i = 0; i < 3; i++)
		{
			// Index i * 3 + 2 is the sprite that reel i's third item ended on.
			won[i] = items.m_ItemObject[i * 3 + 2].GetComponent<UISprite>().spriteName;
			Assert.Contains("ItemLabel" + i + ": ", shown);
		}
		host.Run("send ItemSelect GetItem ItemGetButton", "wait 0.3");
		Assert.True(Open("GoldPopup"));
		Assert.Equal(500, PlayerPrefs.GetInt("Gold"));

		// Next starts the race, loading MapB and spending one of the 5 cubes.
		host.Run("send ItemSelect NextStep ItemNextButton", "wait 1.6");
		Assert.Equal("MapB", PlayerLoop.loadedScene);
		Assert.Equal(4, PlayerPrefs.GetInt("Cube"));
		int[] icons = Singleton<RalratroData>.Instance.m_nInstantIcon;
		// The race stores the won icons in reverse reel order, so icon 0 is reel 2's.
		for (int i = 0; i < 3; i++) Assert.Equal(won[2 - i], "lobyscene_lucky_" + icons[i].ToString("000"));
	}
}

public class ShopTests
{
	static ShopControl Shop() { return Object.FindObjectOfType<ShopControl>(); }

	/// <summary>
	/// Enters the lobby, then opens the gold shop with the garage's ShopG.
	/// </summary>
	static Host.Runner Lobby(params string[] prefs)
	{
		Host.Runner host = Fresh.Entered("Lobby", prefs);
		host.Run("send RalratroSelect ShopG", "wait 0.3");
		return host;
	}

	[Fact]
	public void GoldAndCubesCostMinerals()
	{
		// Goods_1 costs 10 minerals: 15 drops to 5, and 11,000 gold is added.
		Host.Runner host = Lobby("RalratroInventory=1", "TVEvent=2", "ADView=1", "ReviewEvent=1", "Mineral=15", "Gold=0");
		string shown = host.Run("send ShopPopup SelectItem Goods_1", "show");
		Assert.Contains("Label0: [FBEC55]골드 묶음 2[-]", shown);
		Assert.Contains("TargetLabel0: [FBEC55]골드\\n+11,000G[-]", shown);
		host.Run("send ShopPopup Purchase", "send MiniPopup OK");
		Assert.Equal(5, PlayerPrefs.GetInt("Mineral"));
		Assert.Equal(11000, PlayerPrefs.GetInt("Gold"));

		// Tab2's Goods_1 gives 6 cubes for 5 minerals, so 5 + 6 = 11. The next buy, with 0
		// minerals, opens the mineral popup and adds nothing.
		Assert.Contains("TargetLabel0: [7E87FF]큐브\\n+6개[-]", host.Run("send ShopPopup SelectTap Tab2", "send ShopPopup SelectItem Goods_1", "show"));
		host.Run("send ShopPopup Purchase", "send MiniPopup OK");
		Assert.Equal(0, PlayerPrefs.GetInt("Mineral"));
		Assert.Equal(11, PlayerPrefs.GetInt("Cube"));
		host.Run("send ShopPopup Purchase", "send MiniPopup OK", "wait 0.3");
		Assert.Equal(11, PlayerPrefs.GetInt("Cube"));
		Assert.True(Host.Runner.Find("MineralPopup").GetComponent<PopupControl>().m_PopupObject.transform.localScale == Vector3.one);
	}

	[Fact]
	public void PilotsForGoldAtTheirShownPriceOnlyWhenUnlocked()
	{
		Host.Runner host = Lobby("RalratroInventory=1", "TVEvent=2", "ADView=1", "ReviewEvent=1", "OpenMode=10", "Gold=60000");
		// With OpenMode=10, Pilot_4 on the right page is locked, so its gold button is off and
		// tapping it opens no mini popup.
		host.Run("send ShopPopup SelectTap Tab3", "send ShopPopup PilotListR", "send ShopPopup SelectPilot Pilot_4", "wait 0.1");
		Assert.False(Shop().m_PilotGoldBTN.collider.enabled);
		host.Run("send ShopPopup PilotGoldPurchase PilotGoldButton", "wait 0.3");
		Assert.False(Object.FindObjectOfType<MiniPopup>().m_PopupWindow.transform.localScale == Vector3.one);

		// One page back, the price label reads 3,000 and the button works: 60000 − 3000 = 57000,
		// and Pilot000 is owned with its button hidden.
		Assert.Contains("TargetLabel5: 3,000", host.Run("send ShopPopup PilotListL", "show"));
		Assert.True(Shop().m_PilotGoldBTN.collider.enabled);
		host.Run("send ShopPopup PilotGoldPurchase PilotGoldButton", "send MiniPopup OK");
		Assert.Equal(57000, PlayerPrefs.GetInt("Gold"));
		Assert.Equal(1, PlayerPrefs.GetInt("Pilot000"));
		Assert.False(Shop().m_PilotGoldBTN.activeSelf);

		// Pilot_3 can't be paid from 57000, so the gold popup opens and nothing changes.
		host.Run("send ShopPopup SelectPilot Pilot_3", "send ShopPopup PilotGoldPurchase PilotGoldButton", "send MiniPopup OK", "wait 0.3");
		Assert.Equal(57000, PlayerPrefs.GetInt("Gold"));
		Assert.Equal(0, PlayerPrefs.GetInt("Pilot003"));
		Assert.True(Host.Runner.Find("GoldPopup").GetComponent<PopupControl>().m_PopupObject.transform.localScale == Vector3.one);
	}

	[Fact]
	public void BillingAnswersUnpaidAndGrantsNothingUnlessATestPays()
	{
		Host.Runner host = Lobby("RalratroInventory=1", "TVEvent=2", "ADView=1", "ReviewEvent=1", "OpenMode=40");
		string said = host.Run("send ShopPopup SelectTap Tab0", "send ShopPopup SelectItem Goods_1", "send ShopPopup Purchase", "send MiniPopup OK", "wait 0.1",
			"send ShopPopup SelectTap Tab3", "send ShopPopup PilotCashPurchase PilotCashButton", "send MiniPopup OK", "wait 0.1",
			"send ShopPopup SelectTap Tab4", "send ShopPopup SelectItem Goods_2", "send ShopPopup Purchase", "send MiniPopup OK", "wait 0.1",
			"send ShopPopup SelectTap Tab5", "send ShopPopup SelectSetItem SetItem_1", "send MiniPopup OK", "wait 0.1");
		// Each of the four cash purchases calls billing with its ralratro_ SKU and is answered
		// unpaid, so nothing is granted.
		foreach (string sku in new[] { "mineral_001", "pilot_000", "cardpack_002", "setitem_001" }) Assert.Contains("[Billing] InAppBuyItem_U ralratro_" + sku, said);
		// Split yields one more piece than there are matches, so subtracting one counts exactly
		// four failures.
		Assert.Equal(4, said.Split("InAppBuyItem Failed").Length - 1);
		Assert.Equal(0, PlayerPrefs.GetInt("Mineral"));
		Assert.Equal(0, PlayerPrefs.GetInt("Pilot000"));

		// AnswerPaid for the mineral SKU is consumed on the next frame and adds 33 minerals.
		Billing.AnswerPaid("ralratro_mineral_001");
		Assert.Contains("InAppConsume Success.test-orderralratro_mineral_001", host.Run("wait 0.1"));
		Assert.Equal(33, PlayerPrefs.GetInt("Mineral"));
	}
}

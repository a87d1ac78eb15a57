/*
 * Drives the lobby's card screens through the host runner. Each test starts a fresh player from
 * the cards.txt prefs beside the test binary and opens a garage screen with scripted commands. It
 * then checks the printed UI text, the scene objects and the PlayerPrefs keys that the screens
 * write. Commands run in the order given, and "wait" advances the game loop, so a popup counts as
 * open only after a wait lets its scale reach one.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The card screens, for the player of host/prefs/cards.txt, through the host's Lobby builder
/// and its commands.</summary>
public class CardTests
{
	/// <summary>
	/// A popup counts as open only when its popup object's local scale is exactly one, so a popup
	/// that is closed or still scaling up reads false.
	/// </summary>
	static bool Open(string popup) { return Host.Runner.Find(popup).GetComponent<PopupControl>().m_PopupObject.transform.localScale == Vector3.one; }

	/// <summary>
	/// Enters the lobby with the cards.txt prefs, picks stage 00, steps on, then sends the screen's
	/// name to RalratroSelect. The waits let each transition finish before the next command.
	/// </summary>
	static Host.Runner Garage(string screen)
	{
		Host.Runner host = Fresh.Entered("Lobby", File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "cards.txt")));
		host.Run("send StageSelect SelectGameMode Stage00", "send StageSelect NextStep", "wait 0.5", "send RalratroSelect " + screen, "wait 0.3");
		return host;
	}

	[Fact]
	public void InventoryPagesAndSellsOnTheSecondTap()
	{
		Host.Runner host = Garage("CardControl");
		// show prints object paths with their labels, so the checks match on paths such as
		// UsedCard0/m_SkillName.
		string shown = host.Run("show");
		Assert.Contains("UsedCard0/m_SkillName: 슈퍼대쉬", shown);
		Assert.Contains("FreeCard5/m_SkillOption: 속도+30", shown);
		Assert.Contains("m_CardCountLabel: 보유 카드 : 10 / 50", shown);
		// The second page of free cards holds FreeCard0 to FreeCard2 and no FreeCard3, so
		// PrevList2 is sent to return to the first page before selling.
		shown = host.Run("send CardPopup NextList2", "show");
		Assert.Contains("FreeCard2/m_ObjectName: 타이탄", shown);
		Assert.DoesNotContain("FreeCard3/", shown);
		host.Run("send CardPopup PrevList2");

		// The first tap on a card only shows its sell button. A second tap on the same card opens
		// the sell popup.
		host.Run("send CardPopup SelectCard FreeCard5");
		Assert.True(Host.Runner.Find("SellButton5").activeSelf);
		host.Run("send CardPopup SelectCard FreeCard5", "wait 0.3");
		Assert.True(Open("SellPopup"));
		// The sale at 5000 gold leaves 55000, so cards.txt starts at 50000 gold. The card count
		// drops from the label's 10 to 9.
		Assert.Contains("Label: 카드를 5000골드에 판매하였습니다.", host.Run("send CardPopup SellCard", "wait 0.3", "show"));
		Assert.Equal(55000, PlayerPrefs.GetInt("Gold"));
		Assert.Equal(9, PlayerPrefs.GetInt("Card"));
		Assert.Equal(500002, PlayerPrefs.GetInt("CardInventory006"));
	}

	[Fact]
	public void ComposingThreeOfAGradeCostsGoldAndRevealsANewCard()
	{
		Host.Runner host = Garage("CardControl");
		// Tab1 with GoldCom puts the screen into gold composition, which asks for three cards.
		host.Run("send CardPopup SetCardTab Tab1", "send CardPopup GoldCom", "wait 0.3");
		Assert.Equal("3장의 카드를 선택하세요.", Object.FindObjectOfType<CardControl>().m_CardInfoLabel.text);
		// Tapping FreeCard0 twice fills only one compose slot, and FreeCard3 is refused as another
		// grade, so slot 1 stays hidden.
		host.Run("send CardPopup SelectCard FreeCard0", "send CardPopup SelectCard FreeCard0", "send CardPopup SelectCard FreeCard3");
		Assert.Equal("같은 등급의 카드만 선택할 수 있습니다.", Object.FindObjectOfType<CardControl>().m_CardInfoLabel.text);
		Assert.False(Object.FindObjectOfType<CardControl>().m_ComCard[1].gameObject.activeSelf);
		// Cancelling Composed0 empties slot 0 again, so the three picks below start from an empty
		// set.
		host.Run("send CardPopup CancelCard Composed0");
		Assert.False(Object.FindObjectOfType<CardControl>().m_ComCard[0].gameObject.activeSelf);

		// A fixed seed makes the composed card the same on every run.
		Random.seed = 1;
		Assert.Contains("Label: 카드를 합성하시겠습니까?\\n비용 : 골드 1000", host.Run("send CardPopup SelectCard FreeCard0", "send CardPopup SelectCard FreeCard1", "send CardPopup SelectCard FreeCard2", "send CardPopup GoldCom", "wait 0.3", "show"));
		// StartStr confirms the composition: 1000 gold leaves 49000, and three cards in with one
		// out takes the count from 10 to 8.
		host.Run("send CardPopup StartStr");
		Assert.Equal(49000, PlayerPrefs.GetInt("Gold"));
		Assert.Equal(8, PlayerPrefs.GetInt("Card"));
		Assert.Equal(4, PlayerPrefs.GetInt("CardInventory001"));
		// The new card's id is read from slot 007. The book key is CardBook plus id / 12 in three
		// digits, and the bit is 1 << id, which C# masks to id % 32. For example, id 14 gives
		// CardBook001 and 1 << 14.
		int made = PlayerPrefs.GetInt("CardInventory007");
		Assert.NotEqual(0, PlayerPrefs.GetInt("CardBook" + (made / 12).ToString("000")) & 1 << made);
		CardItem reveal = Object.FindObjectOfType<CardControl>().m_GetCardItem;
		// At two seconds the reveal card shows with its cover fading. After 3.5 s more, the reveal
		// object is destroyed, which Unity's bool conversion reads as false, and the compose popup
		// has closed.
		host.Run("wait 2");
		Assert.True(reveal.gameObject.activeSelf);
		Assert.True(reveal.m_CardCover.GetComponentInChildren<TweenAlpha>().enabled);
		host.Run("wait 3.5");
		Assert.False(reveal);
		Assert.False(Open("ComposePopup"));
	}

	[Fact]
	public void StrengtheningCostsGoldOrMineralsUpToLevelFive()
	{
		Host.Runner host = Garage("CardControl");
		// Tab2 with GoldStr starts gold strengthening, which first asks for a card.
		host.Run("send CardPopup SetCardTab Tab2", "send CardPopup GoldStr");
		Assert.Equal("카드를 선택하세요.", Object.FindObjectOfType<CardControl>().m_CardInfoLabel.text);
		// FreeCard0 on page two is refused as unable to strengthen further, so strengthening slot
		// 0 stays hidden.
		host.Run("send CardPopup NextList2", "send CardPopup SelectCard FreeCard0");
		Assert.Equal(" 더 이상 강화할 수 없습니다.", Object.FindObjectOfType<CardControl>().m_CardInfoLabel.text);
		Assert.False(Object.FindObjectOfType<CardControl>().m_StrCard[0].gameObject.activeSelf);

		host.Run("send CardPopup PrevList2", "send CardPopup SelectCard FreeCard5");
		Assert.Contains("Strength1/m_BuildLevel: cards_m_img_st_001", host.Run("show"));
		// Gold strengthening costs 30000 here, from cards.txt's 50000 down to 20000.
		host.Run("send CardPopup GoldStr", "send CardPopup StartStr");
		Assert.Equal(20000, PlayerPrefs.GetInt("Gold"));
		Assert.Equal(100008, PlayerPrefs.GetInt("CardInventory006"));
		// With 19 minerals, strengthening FreeCard5 by minerals is refused: the mineral popup
		// opens and slot 006 keeps its value. FreeCard0 then costs 2 minerals, taking 19 down to
		// 17.
		PlayerPrefs.SetInt("Mineral", 19);
		host.Run("send CardPopup SelectCard FreeCard5", "send CardPopup CashStr", "send CardPopup StartStr", "wait 0.3");
		Assert.True(Open("MineralPopup"));
		Assert.Equal(100008, PlayerPrefs.GetInt("CardInventory006"));
		host.Run("send CardPopup SelectCard FreeCard0", "send CardPopup CashStr", "send CardPopup StartStr");
		Assert.Equal(17, PlayerPrefs.GetInt("Mineral"));
		Assert.Equal(100000, PlayerPrefs.GetInt("CardInventory001"));
	}

	[Fact]
	public void EquippingTakesTheCardsStatSlotAndTheGarageFollows()
	{
		Host.Runner host = Garage("EquipCard");
		EquipCard equip = Object.FindObjectOfType<EquipCard>();
		Assert.True(equip.m_EquipItem[1].gameObject.activeSelf);
		// The first tap on CardSlot1 shows its equip button. The second tap equips the card,
		// putting +12 on the first stat.
		host.Run("send EquipPopup SelectCard CardSlot1");
		Assert.True(equip.m_EquipBTN[1].activeSelf);
		Assert.Contains("StatusInfo0: 120[FFE514]+12[-]", host.Run("send EquipPopup SelectCard CardSlot1", "show"));
		Assert.Equal(10000, PlayerPrefs.GetInt("CardInventory001"));
		Assert.True(equip.m_EquipItem[0].gameObject.activeSelf);

		// Equipping CardSlot4 clears slot 001 and raises the first stat's bonus to +18, so the new
		// card replaces the one that held that stat.
		host.Run("send EquipPopup SelectCard CardSlot4", "send EquipPopup SelectCard CardSlot4");
		Assert.Equal(0, PlayerPrefs.GetInt("CardInventory001"));
		Assert.Equal(10004, PlayerPrefs.GetInt("CardInventory004"));
		Assert.Contains("StatusInfo0: 120[FFE514]+18[-]", host.Run("show"));

		// CardSlot0 sets slot 000 to 1 and hides equip item 1, leaving the second stat at +0.
		host.Run("send EquipPopup SelectCard CardSlot0", "send EquipPopup SelectCard CardSlot0");
		Assert.Equal(1, PlayerPrefs.GetInt("CardInventory000"));
		Assert.False(equip.m_EquipItem[1].gameObject.activeSelf);
		Assert.Contains("StatusInfo1: 30[FFE514]+0[-]", host.Run("show"));
		// After CardSlot8 and NextList, the next page shows card item 1 but not card item 2.
		host.Run("send EquipPopup SelectCard CardSlot8", "send EquipPopup NextList");
		Assert.True(equip.m_CardItem[1].gameObject.activeSelf);
		Assert.False(equip.m_CardItem[2].gameObject.activeSelf);
	}

	[Fact]
	public void PaidCardPackDealsItsCardsRevealsThemAndFinishes()
	{
		Host.Runner host = Garage("ShopM");
		Billing.AnswerPaid("ralratro_cardpack_002");
		host.Run("wait 0.3");
		Assert.True(Open("GetCardPopup"));
		// The pack adds three cards to the 10 that cards.txt starts with.
		Assert.Equal(13, PlayerPrefs.GetInt("Card"));
		int first = PlayerPrefs.GetInt("CardInventory010");
		// id % 12 / 4 groups each twelve ids in fours, so ids 8 to 11 of a twelve give 2. For
		// example, id 22 gives 22 % 12 = 10, and 10 / 4 = 2.
		Assert.Equal(2, first % 12 / 4);
		Assert.NotEqual(0, PlayerPrefs.GetInt("CardBook" + (first / 12).ToString("000")) & 1 << first);
		GetCard reveal = Object.FindObjectOfType<GetCard>();
		Assert.False(reveal.m_FinishBTN.activeSelf);
		host.Run("wait 4.5");
		// After 4.5 s the first dealt card has settled at x = -250 and the finish button shows.
		Assert.Equal(new Vector3(-250f, 0f, 0f), reveal.m_CardItem[0].transform.localPosition);
		Assert.True(reveal.m_FinishBTN.activeSelf);
		// Finish closes the popup so show no longer lists its children, destroys the dealt cards
		// and leaves the lobby in state 2.
		Assert.DoesNotContain("GetCardPopup/", host.Run("send GetCardPopup Finish FinishButton", "wait 0.3", "show"));
		Assert.False(Open("GetCardPopup"));
		Assert.False(reveal.m_CardItem[2]);
		Assert.Equal(2, Object.FindObjectOfType<LobbyControl>().m_nLobbyState);
	}
}

/*
 * Drives the Lobby scene through a host runner. Each test builds a fresh player from PlayerPrefs
 * strings, then runs text commands that send messages, hold keys, wait and print visible labels.
 * It then checks the lobby state, popup scales and the prefs the lobby writes. State reads
 * m_nLobbyState from the scene's LobbyControl. The Mecanimal pick moves the lobby from 0 to 1,
 * stage info's NextStep to 2, and the bonus game to 4 and back to 1.
 */
using UnityEngine;
using Xunit;

/// <summary>The lobby's first jobs, through the host's Lobby builder and its commands.</summary>
public class LobbyTests
{
	/// <summary>
	/// The pref set several tests share. It differs from the AD test's prefs in ADView=1, which
	/// keeps the AD popup shut on entry.
	/// </summary>
	static readonly string[] Returning = { "RalratroInventory=1", "Service_Agree=1", "TVEvent=2", "ADView=1", "ReviewEvent=1", "Tutorial=1" };

	static int State() { return Object.FindObjectOfType<LobbyControl>().m_nLobbyState; }

	/// <summary>
	/// A popup counts as open only at exactly unit scale, so one still animating reads as closed;
	/// callers wait about 0.3s after opening or closing.
	/// </summary>
	static bool Open(string popup) { return Host.Runner.Find(popup).GetComponent<PopupControl>().m_PopupObject.transform.localScale == Vector3.one; }

	[Fact]
	public void StarterMecanimalGivesItsOwnerBitAndGoldOnce()
	{
		// With no prefs this is a brand-new player, who starts in state 0, where CampSelect takes
		// input.
		Host.Runner host = Fresh.Entered("Lobby");
		Assert.Equal(0, State());
		Assert.Contains("SelectInfo: 블루랜드 : 에반으로 게임을 시작하시겠습니까?", host.Run("send CampSelect SelectRalratro 1", "wait 0.3", "show"));
		// Fetched before ChangeRalratro so the check below looks at the car object that the change
		// activates.
		GameObject car = Object.FindObjectOfType<CampSelect>().m_SelectCar[1];
		host.Run("send CampSelect ChangeRalratro 1");
		Assert.True(car.activeSelf);
		host.Run("send CampSelect NextStep", "wait 0.3");
		Assert.True(Open("CampPopup"));
		host.Run("send CampPopup PopupOff", "wait 1");
		// Picking the starter sets the inventory flag to 1, leaves Ralratro at index 0, puts Gold
		// at 10000 and moves the lobby to state 1.
		Assert.Equal(1, PlayerPrefs.GetInt("RalratroInventory"));
		Assert.Equal(0, PlayerPrefs.GetInt("Ralratro"));
		Assert.Equal(10000, PlayerPrefs.GetInt("Gold"));
		Assert.Equal(1, State());
	}

	[Fact]
	public void StageMapShowsStarsUnlockedTilesPopupsAndTheExitPopup()
	{
		// OpenMode=5 opens tiles through index 5. BestScore0=70000 lies between the 65,000 and
		// 75,000 thresholds shown for stage 1, so two of the three stars light.
		Host.Runner host = Fresh.Entered("Lobby", "RalratroInventory=1", "Tutorial=1", "TVEvent=0", "OpenMode=5", "BestScore0=70000");
		StageSelect map = Object.FindObjectOfType<StageSelect>();
		Assert.Equal(new[] { true, true, false }, new[] { map.m_StarScore[0].enabled, map.m_StarScore[1].enabled, map.m_StarScore[2].enabled });
		// Unlocked tiles are drawn white. Tile 5 and tile 35 are unlocked while tile 6 and tile 36
		// stay tinted.
		Assert.Equal(Color.white, map.m_SelectMode[5].GetComponent<UISprite>().color);
		Assert.NotEqual(Color.white, map.m_SelectMode[6].GetComponent<UISprite>().color);
		Assert.Equal(Color.white, map.m_SelectMode[35].GetComponent<UISprite>().color);
		Assert.NotEqual(Color.white, map.m_SelectMode[36].GetComponent<UISprite>().color);
		// Ranking is open here at OpenMode 5, while the AD test, with no OpenMode pref, finds it
		// locked.
		Assert.True(map.RankingButton.collider.enabled);
		Assert.NotEqual("", map.RankingInfo.text);
		// TVEvent=0 opens the TV event popup on entry and bumps the pref to 2, the value the other
		// tests seed.
		Assert.True(Open("TVEventPopup"));
		Assert.Equal(2, PlayerPrefs.GetInt("TVEvent"));

		// Holding Escape for 0.3s opens the exit popup. ExitX closes it, and ExitO asks the host
		// to quit, which the test sees as host.Quit.
		host.Run("key Escape 0.3");
		Assert.True(Open("m_ExitPopup"));
		host.Run("send StageSelect ExitX", "wait 0.3");
		Assert.False(Open("m_ExitPopup"));
		host.Run("send StageSelect ExitO");
		Assert.True(host.Quit);
	}

	[Fact]
	public void AdPopupShowsOnceAndRankingStaysLockedBeforeStageFive()
	{
		Fresh.Entered("Lobby", "RalratroInventory=1", "Tutorial=1", "TVEvent=2", "ADView=0", "ReviewEvent=1");
		// ADView=0 opens the AD popup on entry and sets the pref to 1.
		Assert.True(Open("m_PopupAD"));
		Assert.Equal(1, PlayerPrefs.GetInt("ADView"));
		Assert.False(Object.FindObjectOfType<StageSelect>().RankingButton.collider.enabled);
	}

	[Fact]
	public void StageInfoShowsTheStageAndNextStepGoesToTheGarage()
	{
		Host.Runner host = Fresh.Entered("Lobby", Returning);
		// Stage00 is stage 1. Its panel shows a 2,500m mission, a reward of 1,000, star thresholds
		// of 50,000, 65,000 and 75,000, and a best score of 0.
		string shown = host.Run("send StageSelect SelectGameMode Stage00", "wait 0.3", "show");
		foreach (string part in new[] { "STAGE 1", "2,500m 주행", "X 1,000", "50,000점", "65,000점", "75,000점", "m_BestScore: 0점" }) Assert.Contains(part, shown);

		// With no OpenMode pref, Stage05 is locked. Selecting it leaves the panel closed and still
		// on STAGE 1, and PlayStage stays 0.
		host.Run("send StageInfo CloseStageInfo", "send StageSelect SelectGameMode Stage05", "wait 0.3");
		StageInfo info = Object.FindObjectOfType<StageInfo>();
		Assert.False(info.m_bEnabled);
		Assert.Equal("STAGE 1", info.m_StageLabel.text);
		Assert.Equal(0, PlayerPrefs.GetInt("PlayStage"));

		host.Run("send StageSelect SelectGameMode Stage00", "send StageSelect NextStep", "wait 0.3");
		Assert.Equal(2, State());
	}

	[Fact]
	public void BonusGameNeedsFiveStarsThenSpinsAndPays()
	{
		// StarScore0=3 is short of what the bonus game costs, so BonusGame only opens the star
		// popup and the lobby stays in state 1.
		Host.Runner host = Fresh.Entered("Lobby", "RalratroInventory=1", "Tutorial=1", "TVEvent=2", "ADView=1", "ReviewEvent=1", "OpenMode=5", "StarScore0=3", "Gold=0");
		string shown = host.Run("send StageSelect SelectGameMode Bonus0", "wait 0.3", "show");
		Assert.Contains("Reward0: 큐브 +1", shown);
		Assert.Contains("Reward7: 미네랄 +1", shown);
		host.Run("send StageSelect BonusGame", "wait 0.3");
		Assert.True(Open("m_PopupStar"));
		Assert.Equal(1, State());

		// With 7 stars, entering spends 5, leaving 2, and moves the lobby to state 4.
		PlayerPrefs.SetInt("StarScore0", 7);
		host.Run("send StageSelect BonusGame", "wait 0.3");
		Assert.Equal(4, State());
		Assert.Equal(2, PlayerPrefs.GetInt("StarScore0"));
		// Seeding Random fixes where the wheel stops; seed 3 lands on the 100-gold prize.
		Random.seed = 3;
		shown = host.Run("send BonusGame GetItem", "wait 4", "show");
		Assert.Contains("RewardLabel0: 축하합니다!!", shown);
		Assert.Contains("RewardLabel1: 골드 +100 상품을 획득하셨습니다.", shown);
		// Gold goes from 0 to 100 only on NextStep, which also returns the lobby to state 1.
		host.Run("send BonusGame NextStep", "wait 0.3");
		Assert.Equal(100, PlayerPrefs.GetInt("Gold"));
		Assert.Equal(1, State());
	}

	[Fact]
	public void EventRewardsPayOnceAndOpenTheirPages()
	{
		Host.Runner host = Fresh.Entered("Lobby", Returning);
		// Tapped twice, the TV event still pays 30 Mineral in total, so the second tap pays
		// nothing.
		host.Run("send StageSelect TVEvent TVEventButton", "send StageSelect TVEvent TVEventButton");
		Assert.Equal(30, PlayerPrefs.GetInt("Mineral"));
		Assert.Contains("[OpenURL] market://details?id=com.example.mainapp", host.Run("send StageSelect ReviewEvent ReviewEventButton"));
		Assert.Equal(1, PlayerPrefs.GetInt("ReviewEvent"));
		// The SD event, also tapped twice, adds 40 Mineral once: 30 becomes 70.
		Assert.Contains("[OpenURL] market://details?id=com.example.sdapp", host.Run("send StageSelect RalratroSDEvent SDEventButton", "send StageSelect RalratroSDEvent SDEventButton"));
		Assert.Equal(70, PlayerPrefs.GetInt("Mineral"));
		Assert.Contains("[OpenURL] market://details?id=com.example.friendapp", host.Run("send StageSelect HelloLink"));
	}

	[Fact]
	public void TutorialCardBookAndOptions()
	{
		Host.Runner host = Fresh.Entered("Lobby", "RalratroInventory=1", "Tutorial=0", "TVEvent=2", "ADView=1", "ReviewEvent=1", "OpenMode=3", "PlayStage=3");
		Assert.Contains("TutorialImage: tutorial_image", host.Run("show"));
		// Tapping the tutorial image hides it within 0.6s.
		Assert.DoesNotContain("TutorialImage", host.Run("send StageSelect TutorialImage", "wait 0.6", "show"));
		Assert.Contains("mode_tutorial_chase mode_font", host.Run("send StageSelect Tutorial", "wait 0.3", "show"));

		Assert.Contains("Info2: 에반 카드 도감", host.Run("send StageSelect BookView", "wait 0.3", "show"));
		Assert.Contains("Info2: 타나토스 카드 도감", host.Run("send BookPopup NextList", "show"));
		// From the second page, two steps back wrap past the first page to the last, so the card
		// book list wraps both ways.
		Assert.Contains("Info2: 카이온 카드 도감", host.Run("send BookPopup PrevList", "send BookPopup PrevList", "show"));

		AudioSource music = Object.FindObjectOfType<LobbyControl>().m_BGM;
		Assert.True(music.isPlaying);
		// In BGM_ON and SE_ON, 1 means off. Option1 writes BGM_ON=1 and stops the music, and
		// Option3 writes SE_ON=1, after which PlaySound hands back a player with no clip.
		host.Run("send OptionPopup CheckBox Option1");
		Assert.Equal(1, PlayerPrefs.GetInt("BGM_ON"));
		Assert.False(music.isPlaying);
		host.Run("send OptionPopup CheckBox Option3");
		Assert.Equal(1, PlayerPrefs.GetInt("SE_ON"));
		Assert.Null(Singleton<SoundManager>.Instance.PlaySound(5).m_Clip);
		// Option2 and Option0 set the flags back: SE_ON returns to 0 and the music plays again.
		host.Run("send OptionPopup CheckBox Option2", "send OptionPopup CheckBox Option0");
		Assert.Equal(0, PlayerPrefs.GetInt("SE_ON"));
		Assert.True(music.isPlaying);
		Assert.Equal("페이스북에 로그인하세요", Object.FindObjectOfType<OptionControl>().m_FaceBookInfo.text);
	}
}

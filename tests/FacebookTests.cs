using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game's Facebook jobs through FacebookManager and Util, against the sign-in stand-in.</summary>
public class FacebookTests
{
	/// <summary>
	/// Asks the manager to log in, then runs 0.6 s of frames so the login reply and the friend load
	/// can finish before the checks.
	/// </summary>
	static FacebookManager SignedIn()
	{
		PlayerLoop.Reset();
		FB.Logout();
		FacebookManager manager = Singleton<FacebookManager>.Instance;
		manager.Login();
		PlayerLoop.Run(0.6f);
		return manager;
	}

	[Fact]
	public void LoginWithPublishPermissionLoadsTheFriends()
	{
		FacebookManager manager = SignedIn();
		Assert.True(manager.IsLoggedIn());
		// Each friend is a parsed JSON object, a Dictionary with a name key.
		List<string> names = manager.Friends.ConvertAll(f => (string)((Dictionary<string, object>)f)["name"]);
		Assert.Equal(new[] { "Ann", "Bob" }, names);
	}

	[Fact]
	public void PostedScoreJoinsTheFriendsRanking()
	{
		FacebookManager manager = SignedIn();
		manager.SendScore(1200);
		bool refreshed = false;
		// refreshed is checked right after GetScore returns, so the callback has run by the time
		// the call returns.
		manager.GetScore(() => refreshed = true);
		Assert.True(refreshed);
		Dictionary<string, int> byName = new Dictionary<string, int>();
		// Names are pulled from the friend objects, and xUnit compares the dictionaries by their
		// pairs, not their order.
		foreach (KeyValuePair<object, int> kv in manager.FriendsRank) byName[(string)((Dictionary<string, object>)kv.Key)["name"]] = kv.Value;
		Assert.Equal(new Dictionary<string, int> { { "Bob", 2500 }, { "Player", 1200 }, { "Ann", 900 } }, byName);
		Assert.True(manager.IsRanked("100"));
		Assert.False(manager.IsRanked("999"));
	}

	[Fact]
	public void PictureReplyGivesItsAddress()
	{
		SignedIn();
		string url = null;
		// The request's reply text yields the picture address, which ends with the user id and
		// picture.jpg.
		FB.API(Util.GetPictureURL("200"), Facebook.HttpMethod.GET, r => url = Util.DeserializePictureURLString(r.Text));
		Assert.EndsWith("200/picture.jpg", url);
	}

	[Fact]
	public void RepliesWithoutTheirListParseAsEmpty()
	{
		// A reply without its list parses to an empty list, not null, because Assert.Empty would
		// throw on null.
		Assert.Empty(Util.DeserializeJSONFriends("{\"id\":\"100\",\"name\":\"Me\"}"));
		Assert.Empty(Util.DeserializeScores("{}"));
	}

	[Fact]
	public void OrdinalsFollowEnglishSuffixes()
	{
		// 11, 12 and 13, and 111, take th, while 21, 101 and the like keep st, nd or rd.
		string[] expected = { "1st", "2nd", "3rd", "4th", "11th", "12th", "13th", "21st", "22nd", "23rd", "111th", "101st" };
		int[] numbers = { 1, 2, 3, 4, 11, 12, 13, 21, 22, 23, 111, 101 };
		Assert.Equal(expected, Array.ConvertAll(numbers, Util.Ordinal));
	}

	/// <summary>
	/// Taps reach the NGUI screens only while the UICamera's useMouse is on.
	/// </summary>
	static bool Taps() { return UnityEngine.Object.FindObjectOfType<UICamera>().useMouse; }

	[Fact]
	public void LoginFromTheStageMapHoldsTapsThenSaysLoggedInAndLogOutEndsIt()
	{
		Host.Runner host = Fresh.Entered("Lobby", "RalratroInventory=1", "TVEvent=2", "ADView=1", "ReviewEvent=1", "Tutorial=2");
		// Logging in from the stage map turns taps off at once. After 0.6 s they are back on, and
		// the option popup sent during the login has not opened.
		host.Run("send StageSelect FBPopupOn", "wait 0.3", "send FacebookManager Login LoginButton");
		Assert.False(Taps());
		host.Run("send OptionPopup PopupOn", "wait 0.6");
		Assert.False(Host.Runner.Find("OptionPopup").GetComponent<PopupControl>().m_PopupObject.transform.localScale == Vector3.one);
		Assert.True(Taps());
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(2, Singleton<FacebookManager>.Instance.Friends.Count);
		Assert.Contains("FaceBookInfo: 페이스북에 로그인 되었습니다", host.Run("send OptionPopup PopupOn", "wait 0.3", "show"));
		host.Run("send OptionPopup LogOut");
		Assert.False(FB.IsLoggedIn);

		// This login is sent without FBPopupOn first and leaves FB signed out through the garage
		// and back.
		host.Run("send FacebookManager Login LoginButton", "wait 0.6", "send StageSelect SelectGameMode Stage00", "send StageSelect NextStep", "wait 0.5", "send RalratroSelect BackStep", "wait 0.5");
		Assert.False(FB.IsLoggedIn);
	}

	[Fact]
	public void RankingRunPostsTheBestAndTheGarageRanksThePlayerWithTheFriends()
	{
		Host.Runner host = Fresh.Entered("Lobby", "RalratroInventory=1", "TVEvent=2", "ADView=1", "ReviewEvent=1", "Tutorial=2", "OpenMode=6", "RankingScore=0", "Gold=0");
		// Ranking mode while signed out shows the plain bottom bar, not the ranking bar.
		host.Run("send StageSelect SetRankignMode", "wait 0.5");
		Assert.False(UnityEngine.Object.FindObjectOfType<RalratroSelect>().m_RankBottomBar.activeSelf);
		Assert.True(UnityEngine.Object.FindObjectOfType<RalratroSelect>().m_NoneBottomBar.activeSelf);
		host.Run("send RalratroSelect BackStep", "wait 0.5", "send StageSelect FBPopupOn", "send FacebookManager Login LoginButton", "wait 0.6",
			"send StageSelect SetRankignMode", "wait 0.5", "send RalratroSelect StartGame ReadyButton", "wait 0.5", "send ItemSelect NextStep ItemNextButton", "wait 2", "wait 6");
		// Forces the race's ranking score to 4000 and sets a negative play time. After three
		// seconds the saved best is at least 4000.
		RaceTests.Set("m_nScoreRanking", 4000);
		Singleton<GameManager>.Instance.m_ObjectRalratro.m_fPlayTime = -1f;
		host.Run("wait 3");
		int best = PlayerPrefs.GetInt("RankingScore");
		Assert.True(best >= 4000);
		host.Run("send ResultRanking GameRestart", "wait 1", "send StageSelect FBPopupOn", "send FacebookManager Login LoginButton", "wait 0.6", "send StageSelect SetRankignMode", "wait 1");
		UIFriendUnitForRank[] rows = UnityEngine.Object.FindObjectsOfType<UIFriendUnitForRank>();
		// Rows are found in scene order, so they are sorted by rank label before the order checks.
		System.Array.Sort(rows, (a, b) => a.mRankLabel.text.CompareTo(b.mRankLabel.text));
		Assert.Equal(new[] { "1st", "2nd", "3rd" }, System.Array.ConvertAll(rows, r => r.mRankLabel.text));
		// The "#,0" format gives thousands separators, as in 4,000 for 4000.
		Assert.Contains(rows, r => r.mProfileNameLabel.text == "Player" && r.mScoreLabel.text == best.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture));
		Assert.Equal(new[] { "Player", "Bob", "Ann" }, System.Array.ConvertAll(rows, r => r.mProfileNameLabel.text));
		Assert.All(rows, r => Assert.EndsWith("/picture.jpg", r.mProfilePicture.mainTexture.name));
	}

	[Fact]
	public void AppRequestAndBragReachTheStandIn()
	{
		Host.Runner host = Fresh.Entered("Lobby", "RalratroInventory=1", "TVEvent=2", "ADView=1", "ReviewEvent=1");
		string said = host.Run("send FacebookManager SendAppRequest", "send FacebookManager OnBragClicked");
		Assert.Contains("[Facebook] request \"hello\"", said);
		Assert.Contains("Request sent", said);
		Assert.Contains("onBragClicked", said);
		Assert.Contains("[Facebook] feed linkName http://google.com/", said);
	}
}

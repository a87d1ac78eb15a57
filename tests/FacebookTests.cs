using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game's Facebook jobs through FacebookManager and Util, against the sign-in stand-in.</summary>
public class FacebookTests
{
	static FacebookTests()
	{
		string file = Path.Combine(Path.GetTempPath(), "game-tests-facebook.txt");
		File.WriteAllLines(file, new[] { "100,Me", "200,Ann,900", "300,Bob,2500" });
		Environment.SetEnvironmentVariable("GAME_FB_PLAYERS", file);
	}

	static FacebookManager SignedIn()
	{
		PlayerLoop.Reset();
		FB.Logout();
		FacebookManager manager = Singleton<FacebookManager>.Instance;
		manager.Login();
		return manager;
	}

	[Fact]
	public void LoginWithPublishPermissionLoadsTheFriends()
	{
		FacebookManager manager = SignedIn();
		Assert.True(manager.IsLoggedIn());
		List<string> names = manager.Friends.ConvertAll(f => (string)((Dictionary<string, object>)f)["name"]);
		Assert.Equal(new[] { "Ann", "Bob" }, names);
	}

	[Fact]
	public void PostedScoreJoinsTheFriendsRanking()
	{
		FacebookManager manager = SignedIn();
		manager.SendScore(1200);
		bool refreshed = false;
		manager.GetScore(() => refreshed = true);
		Assert.True(refreshed);
		Dictionary<string, int> byName = new Dictionary<string, int>();
		foreach (KeyValuePair<object, int> kv in manager.FriendsRank) byName[(string)((Dictionary<string, object>)kv.Key)["name"]] = kv.Value;
		Assert.Equal(new Dictionary<string, int> { { "Bob", 2500 }, { "Me", 1200 }, { "Ann", 900 } }, byName);
		Assert.True(manager.IsRanked("100"));
		Assert.False(manager.IsRanked("999"));
	}

	[Fact]
	public void PictureReplyGivesItsAddress()
	{
		SignedIn();
		string url = null;
		FB.API(Util.GetPictureURL("200"), Facebook.HttpMethod.GET, r => url = Util.DeserializePictureURLString(r.Text));
		Assert.EndsWith("200/picture.jpg", url);
	}

	[Fact]
	public void RepliesWithoutTheirListParseAsEmpty()
	{
		Assert.Empty(Util.DeserializeJSONFriends("{\"id\":\"100\",\"name\":\"Me\"}"));
		Assert.Empty(Util.DeserializeScores("{}"));
	}

	[Fact]
	public void OrdinalsFollowEnglishSuffixes()
	{
		string[] expected = { "1st", "2nd", "3rd", "4th", "11th", "12th", "13th", "21st", "22nd", "23rd", "111th", "101st" };
		int[] numbers = { 1, 2, 3, 4, 11, 12, 13, 21, 22, 23, 111, 101 };
		Assert.Equal(expected, Array.ConvertAll(numbers, Util.Ordinal));
	}
}

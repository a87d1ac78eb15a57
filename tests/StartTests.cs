/*
 * Covers launch from the Logo scene and the terms screen on Title. A first launch writes the
 * default save, logs the movie and moves to Title between 3.9 and 4.1 s, while a later launch
 * keeps the existing save and only adjusts a few keys. The Title tests tick terms, agree, disagree
 * and reopen on the same runner, checking sprite names in the shown text and the Service_Agree
 * pref.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Launch and title, from the start scene through the host's builders and commands.</summary>
public class StartTests
{
	[Fact]
	public void FirstLaunchResetsTheSavePlaysTheMovieAndLoadsTitleAfterFourSeconds()
	{
		Host.Runner host = Fresh.Host("Logo");
		Assert.Contains("[Movie] 14inter_ci_landscap.mp4", host.Run("wait 3.9"));
		Assert.Equal("Logo", PlayerLoop.loadedScene);
		Assert.Equal(5, PlayerPrefs.GetInt("Cube"));
		Assert.Equal(-1, PlayerPrefs.GetInt("Pilot"));
		// The fallback of 9 tells a written zero apart from a missing key.
		Assert.Equal(0, PlayerPrefs.GetInt("BestScore34", 9));
		Assert.Equal(0, PlayerPrefs.GetInt("StarScore6", 9));
		Assert.NotEqual("", PlayerPrefs.GetString("TimeToFullOfCube"));
		host.Run("wait 0.2");
		Assert.Equal("Title", PlayerLoop.loadedScene);
		// The save file stores each entry as name, type letter and value, separated by tabs.
		Assert.Contains("Cube\ti\t5", File.ReadAllText(PlayerPrefs.FilePath));
	}

	[Fact]
	public void LaterLaunchKeepsTheSaveResetsADViewAndCapsCubes()
	{
		Fresh.Player();
		// The prefs file is written before the runner starts, so Logo reads it as an existing
		// save.
		File.WriteAllLines(PlayerPrefs.FilePath, new[] { "RalratroInventory\ti\t1", "Cube\ti\t150", "ADView\ti\t3", "Gold\ti\t777" });
		Host.Runner host = new Host.Runner(TextWriter.Null);
		host.Start("Logo");
		host.Run("wait 0.1");
		// 150 is capped to 99, ADView is reset, Gold is kept and Pilot stays unset, so none of the
		// first-launch defaults are written.
		Assert.Equal(99, PlayerPrefs.GetInt("Cube"));
		Assert.Equal(0, PlayerPrefs.GetInt("ADView"));
		Assert.Equal(777, PlayerPrefs.GetInt("Gold"));
		Assert.Equal(-9, PlayerPrefs.GetInt("Pilot", -9));
	}

	[Fact]
	public void AgreeingToBothTermsSavesItAndEntersTheLobby()
	{
		Host.Runner host = Fresh.Entered("Title");
		string shown = host.Run("send Title LogoOut", "wait 0.3", "show");
		Assert.Contains("AgreeLabel: 게임을 이용 하시려면 이용약관에 동의 하셔야 합니다.", shown);
		Assert.Contains("Service: racing_terms05", shown);

		// With only Service ticked, agreeing stays on Title and leaves Service_Agree unset.
		shown = host.Run("send Title TouchAgree Service", "send Title Agree", "wait 1", "show");
		Assert.Equal("Title", PlayerLoop.loadedScene);
		Assert.Equal(-1, PlayerPrefs.GetInt("Service_Agree", -1));
		Assert.Contains("Service: racing_terms04", shown);
		Assert.Contains("AgreeButton: racing_terms07", shown);

		shown = host.Run("send Title TouchAgree Privacy", "show");
		Assert.Contains("Privacy: racing_terms04", shown);
		Assert.Contains("AgreeButton: racing_terms06", shown);

		// With both ticked, Service_Agree is saved as 1 and Lobby loads between 0.4 and 0.6 s.
		host.Run("send Title Agree", "wait 0.4");
		Assert.Equal(1, PlayerPrefs.GetInt("Service_Agree"));
		Assert.Equal("Title", PlayerLoop.loadedScene);
		host.Run("wait 0.2");
		Assert.Equal("Lobby", PlayerLoop.loadedScene);
	}

	[Fact]
	public void TermsUntickTermsPagesDisagreeAndTheSecondVisit()
	{
		Host.Runner host = Fresh.Entered("Title");
		Assert.Contains("[OpenURL] http://m.studio.example/apps/service.html", host.Run("send Title TouchContext Service"));
		Assert.Contains("[OpenURL] http://m.studio.example/apps/privacy.html", host.Run("send Title TouchContext Privacy"));
		// Ticking Service twice unticks it again.
		Assert.Contains("Service: racing_terms05", host.Run("send Title LogoOut", "send Title TouchAgree Service", "send Title TouchAgree Service", "wait 0.3", "show"));
		host.Run("send Title Disagree");
		Assert.True(host.Quit);

		// With the agreement saved, restarting Title on the same runner skips the terms and goes
		// straight to Lobby.
		PlayerPrefs.SetInt("Service_Agree", 1);
		PlayerPrefs.Save();
		host.Start("Title");
		host.Run("wait 0.5", "send Title LogoOut", "wait 0.6");
		Assert.Equal("Lobby", PlayerLoop.loadedScene);
	}
}

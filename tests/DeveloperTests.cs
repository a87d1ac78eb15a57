/*
 * Runs the developers' scenes through the host and checks some small scripts by their visible
 * effects. SelectGame and LobbyOld pick a mode, a map and a mecanimal, then load a race map. Each
 * part starts a fresh host, so prefs and scene objects from one part don't reach the next.
 * Time.timeScale is set directly to compare frame lengths.
 */
using UnityEngine;
using Xunit;

/// <summary>The developers' scenes and the small helper scripts, through the host's builders and runner.</summary>
public class DeveloperTests
{
	/// <summary>
	/// The tint of a chosen mode or mecanimal button. Unchosen buttons are white.
	/// </summary>
	static readonly Color Picked = new Color(0f, 0.86f, 1f, 1f);

	[Fact]
	public void SelectGameStartsFromThePresetsAndRacesWithThePickedModeAndMecanimal()
	{
		// With only Cube set, SelectGame saves its own presets: mode 3, mecanimal 6 and map 2.
		Host.Runner host = Fresh.Entered("SelectGame", "Cube=5");
		SelectGame select = Object.FindObjectOfType<SelectGame>();
		Assert.Equal(new[] { 3, 6, 2 }, new[] { PlayerPrefs.GetInt("GameMode"), PlayerPrefs.GetInt("Ralratro"), PlayerPrefs.GetInt("GameMap") });
		Assert.Equal(Picked, select.m_ModeButton[3].color);
		Assert.Equal(Picked, select.m_RalratroButton[6].color);

		host.Run("send SelectGame SelectGameMode 1", "send SelectGame SelectRalratro 12");
		Assert.Equal(Picked, select.m_ModeButton[1].color);
		Assert.Equal(Color.white, select.m_ModeButton[3].color);
		Assert.Equal(new[] { 1, 12 }, new[] { PlayerPrefs.GetInt("GameMode"), PlayerPrefs.GetInt("Ralratro") });
		// SelectA loads MapA, and the race's mecanimal comes from the 12 saved above, which is
		// TERO.
		host.Run("send SelectGame SelectA", "wait 0.5");
		Assert.Equal("MapA", PlayerLoop.loadedScene);
		Assert.Equal(ObjectRalratro.eRALRATRO_TYPE.TERO, Singleton<GameManager>.Instance.m_ObjectRalratro.m_eRalratroType);
		Assert.StartsWith("Mission : 아이템", Singleton<GameManager>.Instance.m_ObjectRalratro.m_MissionLabel.text);
	}

	[Fact]
	public void OldLobbyPicksAStageAndAMecanimalThenRacesOrStartsAMode()
	{
		Host.Runner host = Fresh.Entered("LobbyOld", "Cube=5");
		// A press at x 600 and a release at x 300 turn the stage wheel. StageSelect then removes
		// the Stages object and saves mode 0.
		host.Run("mouse 600 300", "send LobbyControlOld StagePress", "mouse 300 300", "send LobbyControlOld StageRelease", "wait 0.4", "send LobbyControlOld StageSelect", "wait 0.4");
		Assert.Equal(0, PlayerPrefs.GetInt("GameMode"));
		Assert.False(GameObject.Find("Stages"));
		// A drag on the mecanimal list, then transforming, shows the robot with mecanimal 2
		// centred at zero.
		host.Run("send LobbyControlOld MacardPress", "mouse 600 300", "send LobbyControlOld MacardRelease", "send LobbyControlOld TransformMacard", "wait 0.4");
		LobbyControlOld lobby = Object.FindObjectOfType<LobbyControlOld>();
		Assert.True(lobby.m_Robot.activeSelf);
		Assert.Equal(Vector3.zero, lobby.RalratroRobotList[2].transform.localPosition);
		// Starting the race loads MapB after 1.6 s with mecanimal 2 saved.
		host.Run("send LobbyControlOld StartGame StartButton", "send LobbyControlOld StartGame StartButton", "wait 1.6");
		Assert.Equal("MapB", PlayerLoop.loadedScene);
		Assert.Equal(2, PlayerPrefs.GetInt("Ralratro"));

		host = Fresh.Entered("LobbyOld", "Cube=5");
		// A fresh lobby that calls StartGame2 with 2 saves mode 2 and loads MapB.
		host.Run("send LobbyControlOld StageSelect", "send LobbyControlOld StartGame2 2", "wait 1.6");
		Assert.Equal(2, PlayerPrefs.GetInt("GameMode"));
		Assert.Equal("MapB", PlayerLoop.loadedScene);
	}

	[Fact]
	public void PrototypeCarTestScriptsScrollingTextureUpperCaseLabelAndUprightTrail()
	{
		Host.Runner host = Fresh.Entered("SelectGame");
		// The expected text is formatted here the same way, so it matches what the scene printed.
		Assert.Contains(Mathf.Sin(7.2f).ToString(), Fresh.Output.ToString());
		Assert.Equal(3f, Object.FindObjectOfType<TestAni>().animation["Take 001"].speed);
		PlayerControl car = Object.FindObjectOfType<PlayerControl>();
		// Holding A for 0.2 s moves the car both forward and to the right.
		host.Run("key A 0.2");
		Assert.True(car.transform.localPosition.z > 0.2f);
		Assert.True(car.transform.localPosition.x > 0f);
		// Let go, the car returns to the lane beside it and drives straight.
		host.Run("wait 1");
		Assert.Equal(PlayerControl.eSTEERING_STATE.STRAIGHT, car.STATE);
		Assert.Equal(0.5f, car.transform.localPosition.z, 1);
		// Frames twice as long drive the car as far in the same time.
		float[] driven = new float[2];
		for (int k = 0; k < 2; k++)
		{
			host = Fresh.Host("SelectGame");
			Time.timeScale = 1 + k;
			// Time scale 2 with half the wait covers the same game time: 0.75 × 2 = 1.5 s.
			host.Run(k == 0 ? "wait 1.5" : "wait 0.75");
			driven[k] = Object.FindObjectOfType<PlayerControl>().transform.localPosition.x;
		}
		Assert.InRange(driven[1] / driven[0], 0.9f, 1.1f);

		host = Fresh.Entered("Title");
		UITexture sky = GameObject.Find("Background").GetComponent<UITexture>();
		host.Run("wait 1");
		// After a second, the Title background's UV rect has scrolled past x 0.04.
		Assert.True(sky.uvRect.x > 0.04f);

		host = Fresh.Entered("Lobby", "RalratroInventory=1", "TVEvent=2", "ADView=1", "ReviewEvent=1", "Tutorial=2");
		Assert.Contains("ModeName: STAGE 1", host.Run("send StageSelect SelectGameMode Stage00", "send StageSelect NextStep", "wait 0.5", "show"));

		host = Fresh.Entered("MapB", "Ralratro=0");
		ObjectRalratro racer = Singleton<GameManager>.Instance.m_ObjectRalratro;
		// Speed 300 and a 20° yaw turn the speed trail on, and the trail keeps an identity world
		// rotation despite the yaw.
		RaceTests.Set("m_fSpeed", 300f);
		racer.transform.localRotation = Quaternion.Euler(0f, 20f, 0f);
		host.Run("wait 0.04");
		Transform trail = racer.m_fxSpeedTrail.transform;
		Assert.True(trail.gameObject.activeSelf);
		Assert.Equal(Quaternion.identity, trail.rotation);
	}
}

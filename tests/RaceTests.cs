/*
 * Runs the MapB race scene. Race adds each test's prefs after one owned Mecanimal, map 1, no pilot
 * and a fixed purse, seeds Random and builds the host. Car then reads the GameManager's
 * ObjectRalratro. Tests wait out the roughly six-second countdown. They then force outcomes by
 * writing fields through Set or by cutting m_fPlayTime. Last, they check banners, HUD labels and
 * the prefs the result screens write. Steer moves the car lane by lane with short key taps, and
 * Shown counts a banner as visible once its alpha is above 0.9.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The race, through the host's MapB builder and its commands, for a player whose prefs
/// pick the Mecanimal, the stage and its mode.</summary>
public class RaceTests
{
	static ObjectRalratro Car { get { return Singleton<GameManager>.Instance.m_ObjectRalratro; } }

	/// <summary>The host at the race's first frame, Random seeded so the traffic repeats.</summary>
	static Host.Runner Race(params string[] prefs)
	{
		// Cube=5, Gold=0 and Mineral=0 are the baseline the clear test reads: a clear brings Cube
		// to 6, Mineral to 2 and Gold to 1000.
		List<string> all = new List<string> { "RalratroInventory=1", "Ralratro=0", "GameMap=1", "Pilot=-1", "Cube=5", "Gold=0", "Mineral=0" };
		all.AddRange(prefs);
		// Seeded before the host is built, so traffic and coins spawn the same way on every run.
		Random.seed = 1;
		return Fresh.Host("MapB", all.ToArray());
	}

	/// <summary>Taps the steering keys until the car is in the lane at x.</summary>
	static void Steer(Host.Runner host, float x)
	{
		// A 0.02s tap moves one lane, 0.5 to the side. The loop makes at most 8 taps with a 0.3s
		// settle each, stops within 0.1 of x, and returns without error if the lane is never
		// reached.
		for (int i = 0; i < 8 && Mathf.Abs(Car.GetPosition().x - x) > 0.1f; i++) host.Run(Car.GetPosition().x < x ? "key D 0.02" : "key A 0.02", "wait 0.3");
	}

	[Fact]
	public void CountdownSteeringCoinsCombosCrashesAndTheLastSeconds()
	{
		// On a device whose decimal mark is a comma, as the HUD score's group mark.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		Host.Runner host = Race("GameMode=0", "PlayStage=0");
		// At 2.9s the first countdown sprite is up and the race has not begun; by 5.9s it has.
		Assert.Contains("StartCount1: ingamescene_start_count001", host.Run("wait 2.9", "show"));
		Assert.False(Singleton<GameManager>.Instance.m_bStartGame);
		host.Run("wait 3");
		Assert.True(Singleton<GameManager>.Instance.m_bStartGame);
		host.Run("key A 0.02", "wait 0.3");
		// One A tap puts the car a lane left at x = -0.5 (checked to one decimal), and a
		// RightButton press and release brings it back to 0.
		Assert.Equal(-0.5f, Car.GetPosition().x, 1);
		host.Run("press RightButton", "wait 0.1", "release RightButton", "wait 0.3");
		Assert.Equal(0f, Car.GetPosition().x, 1);

		HashSet<string> shown = new HashSet<string>();
		// This runs up to 60 rounds of 0.3s, chasing the first live coin. It goes on while fewer
		// than 10 coins are taken or armor still reads 540/540, and gathers every printed line for
		// the combo, score and armor checks below.
		for (int i = 0; i < 60 && (Car.m_nCoinCount < 10 || Car.GetComponent<ObjectRalratro>().m_TimeLabel.text == "540/540"); i++)
		{
			foreach (GameObject coin in Singleton<GameManager>.Instance.m_CoinPrefab)
				if (coin.GetComponent<ObjectCoin>().m_bEnabled) { Steer(host, coin.transform.localPosition.x); break; }
			foreach (string line in host.Run("wait 0.3", "show").Split('\n')) shown.Add(line.Trim());
		}
		Assert.Contains("UI Root/Technique: ingamescene_eff_bonus_001", shown);
		Assert.Contains(shown, line => line.StartsWith("ScorePrint(Clone)/Digit0: ingamescene_effect_num"));
		Assert.True(Car.m_nCoinCount >= 10);
		// A crash cost 35 armor: 540 became 505.
		Assert.Contains(shown, line => line.StartsWith("UI Root/Armor: 505/540"));
		string hud = host.Run("show");
		Assert.Contains("UI Root/Coins: X" + Car.m_nCoinCount, hud);
		// The HUD label is parsed with its group marks stripped, and is accepted anywhere from 80%
		// to 100% of m_nScore.
		Assert.InRange(int.Parse(Car.m_ScoreLabel.text.Replace(",", "")), Car.m_nScore * 0.8f, Car.m_nScore);
		Assert.True(Car.m_nScore > 1000);
		System.Globalization.CultureInfo.CurrentCulture = culture;
		Assert.DoesNotContain("UI Root/Counter/Count: 0m", hud);
		Assert.True(Car.m_BoosterGage.fillAmount > 0f);

		// With the clock forced to 9.5s, the last-seconds countdown shows digit 9 after one 0.1s
		// wait.
		Car.m_fPlayTime = 9.5f;
		Assert.Contains("UI Root/CountDown: ingamescene_effect_num009", host.Run("wait 0.1", "show"));
	}

	/// <summary>Sets a counter or setting of the Mecanimal's, public or not, as the race would.</summary>
	internal static void Set(string field, object value)
	{
		// Looks the name up first on ObjectRalratro, public or private, and then among
		// ObjectBase's private fields. ChangeType lets an int from InlineData fill a field of
		// another numeric type. A name found on neither leaves f null, and the call throws.
		System.Reflection.FieldInfo f = typeof(ObjectRalratro).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
			?? typeof(ObjectBase).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		f.SetValue(Car, System.Convert.ChangeType(value, f.FieldType));
	}

	static bool Shown(GameObject banner) { return banner.GetComponent<UIWidget>().alpha > 0.9f; }

	[Theory]
	[InlineData(0, "m_fStartPos", -100000)]
	[InlineData(1, "m_nItemCount", 99)]
	[InlineData(2, "m_nObstacleCount", 99)]
	[InlineData(3, "m_nChaseCount", 99)]
	[InlineData(4, "m_nBallCombo", 99)]
	public void EachModeClearsWhenItsCounterReachesTheMissionAndFailsShortOfIt(int mode, string counter, int reached)
	{
		// OpenMode equal to the mode makes this stage the newest open one, so a clear raises the
		// pref by one.
		Host.Runner host = Race("GameMode=" + mode, "PlayStage=" + mode, "OpenMode=" + mode);
		host.Run("wait 6");
		// Cutting the clock to 0.05s ends the race within 0.3s with the mission unmet, so Fail
		// shows and OpenMode stays.
		Car.m_fPlayTime = 0.05f;
		host.Run("wait 0.3");
		Assert.True(Shown(Car.m_UIFail));
		Assert.True(Singleton<GameManager>.Instance.m_bEndGame);
		Assert.Equal(mode, PlayerPrefs.GetInt("OpenMode"));

		host = Race("GameMode=" + mode, "PlayStage=" + mode, "OpenMode=" + mode);
		host.Run("wait 6");
		// The mode's counter is set to its reached value: a start position of -100000, or 99 for
		// the others. That meets the mission before the clock runs out.
		Set(counter, reached);
		Car.m_fPlayTime = 0.05f;
		host.Run("wait 0.3");
		Assert.True(Shown(Car.m_UIClear));
		Assert.False(Shown(Car.m_UIFail));
		host.Run("wait 2");
		// OpenMode rises only some time after the clear banner, hence the 2s wait.
		Assert.Equal(mode + 1, PlayerPrefs.GetInt("OpenMode"));
	}

	[Fact]
	public void AFrozenTargetCountsOnceThoughTouchedTwiceBeforeItShatters()
	{
		Host.Runner host = Race("GameMode=3", "PlayStage=3", "OpenMode=3");
		host.Run("wait 8");
		ObjectNPC target = System.Array.Find(Object.FindObjectsOfType<ObjectNPC>(), npc => npc.m_bEnabled && npc.m_bTarget);
		// The target is marked already frozen and then touched twice by the car's collider; the
		// chase count rises only once.
		target.m_bIceBreak = true;
		int chased = Car.m_nChaseCount;
		target.SendMessage("OnTriggerEnter", Car.collider);
		target.SendMessage("OnTriggerEnter", Car.collider);
		Assert.Equal(chased + 1, Car.m_nChaseCount);
	}

	[Fact]
	public void ArmorRunningOutFailsAtOnceAndTheGoalLineClears()
	{
		Host.Runner host = Race("GameMode=0", "PlayStage=0");
		host.Run("wait 6");
		// Armor at 0 fails the race on the next frames and zeroes the clock, without waiting for
		// time to run out.
		Set("m_nArmor", 0);
		host.Run("wait 0.3");
		Assert.True(Shown(Car.m_UIFail));
		Assert.True(Car.m_fPlayTime == 0f);

		// GameMode=5 starts on a 90s clock and clears at the goal line, which is moved here 3
		// units ahead of the car.
		host = Race("GameMode=5", "PlayStage=0");
		host.Run("wait 6");
		Assert.Equal(90f, Car.m_fPlayTime);
		GameObject.Find("GoalLine").transform.localPosition = Car.GetPosition() + new Vector3(0f, 0f, 3f);
		host.Run("wait 1");
		Assert.True(Shown(Car.m_UIClear));
	}

	[Fact]
	public void RankingLevelsUpOnEachTargetAndEndsWithItsOwnResult()
	{
		Host.Runner host = Race("GameMode=6", "PlayStage=0", "RankingScore=0");
		host.Run("wait 6");
		// Indexed by m_nRankingMode, the counter the current level targets. Mode 0 is met with a
		// start position of -100000, and the others with 99.
		string[] counters = { "m_fStartPos", "m_nItemCount", "m_nObstacleCount", "m_nChaseCount", "m_nBallCombo", "m_nSlingshotCount" };
		Assert.StartsWith("Level 1 : ", Car.m_MissionLabel.text);
		Set(counters[Car.m_nRankingMode], Car.m_nRankingMode == 0 ? -100000 : 99);
		host.Run("wait 0.3");
		Assert.StartsWith("Level 2 : ", Car.m_MissionLabel.text);
		Assert.True(Shown(Car.m_LevelUpTexture));
		// Past the fifteenth level each mode keeps its last target, and the result its last bonus.
		int[] last = { 9000, 70, 90, 32, 100, 35 };
		// The label shows m_nRankingLevel plus one: level 14 plus one target reads Level 16, and
		// the next target reads Level 17.
		Set("m_nRankingLevel", 14);
		for (int level = 16; level <= 17; level++)
		{
			Set(counters[Car.m_nRankingMode], Car.m_nRankingMode == 0 ? -100000 : 99);
			host.Run("wait 0.3");
			Assert.StartsWith("Level " + level + " : ", Car.m_MissionLabel.text);
			// Each target is printed with invariant group marks, e.g. 9000 as 9,000.
			Assert.Contains(" " + last[Car.m_nRankingMode].ToString("N0", System.Globalization.CultureInfo.InvariantCulture), Car.m_MissionLabel.text);
		}
		// A negative clock ends the ranking run; its result panel opens and saves a RankingScore
		// of at least 1000.
		Car.m_fPlayTime = -1f;
		host.Run("wait 2");
		Assert.Equal(Vector3.one, Car.m_ResultRanking.transform.GetChild(0).localScale);
		Assert.Contains("Level 17", host.Run("show"));
		Assert.True(PlayerPrefs.GetInt("RankingScore") >= 1000);
		host.Run("wait 1.5", "send ResultRanking GameRestart", "wait 0.5");
		Assert.Equal("Lobby", PlayerLoop.loadedScene);
	}

	[Fact]
	public void ClearedStagePaysStarsRewardsAndTheCardPickWithPremium()
	{
		Host.Runner host = Race("GameMode=0", "PlayStage=0", "OpenMode=0", "Card=0");
		host.Run("wait 6");
		// A start position of -100000 scores past the 75,000 threshold, so stage 0 earns 3 stars,
		// and OpenMode and PlayStage move from 0 to 1.
		Set("m_fStartPos", -100000);
		Car.m_fPlayTime = 0.05f;
		host.Run("wait 4");
		Assert.Equal(3, PlayerPrefs.GetInt("StarScore0"));
		Assert.True(PlayerPrefs.GetInt("BestScore0") > 75000);
		Assert.Equal(1, PlayerPrefs.GetInt("OpenMode"));
		Assert.Equal(1, PlayerPrefs.GetInt("PlayStage"));
		Assert.Equal(6, PlayerPrefs.GetInt("Cube"));
		Assert.Equal(2, PlayerPrefs.GetInt("Mineral"));
		Assert.Equal(1000, PlayerPrefs.GetInt("Gold"));
		Assert.Contains("Reward1: X 1,000", host.Run("show"));

		host.Run("send ResultStage GameRestart", "wait 1");
		// A tap on a dealt card hands SelectCard the card itself.
		GameResult result = GameObject.Find("ResultStage").GetComponent<GameResult>();
		result.SendMessage("SelectCard", result.m_CardItem[1].gameObject);
		host.Run("wait 3");
		Assert.Equal(1, result.m_nSelectCard);
		Assert.Equal(1, PlayerPrefs.GetInt("Card"));
		Assert.True(PlayerPrefs.GetInt("CardInventory000") % 12 / 4 < 2);
		// With 0 Mineral, PremiumPopup only opens the mineral popup. With 10, Premium spends all
		// 10 and deals another pick, raising Card to 2.
		host.Run("send ResultStage PremiumPopup", "wait 0.3");
		Assert.Equal(Vector3.one, GameObject.Find("MineralPopup").GetComponent<PopupControl>().m_PopupObject.transform.localScale);
		PlayerPrefs.SetInt("Mineral", 10);
		host.Run("send ResultStage PremiumPopup", "wait 0.3", "send ResultStage Premium", "wait 1", "send ResultStage SelectCard 0", "wait 3");
		Assert.Equal(0, PlayerPrefs.GetInt("Mineral"));
		Assert.Equal(2, PlayerPrefs.GetInt("Card"));
		Assert.True(PlayerPrefs.GetInt("CardInventory001") % 12 / 4 >= 1);
		host.Run("send ResultStage GameRestart2", "wait 0.5");
		Assert.Equal("Lobby", PlayerLoop.loadedScene);
	}

	[Fact]
	public void SkillsSpendAChargeTransformShareTheCooldownAndCardsComeEveryThirtyCoins()
	{
		Host.Runner host = Race("GameMode=0", "PlayStage=0");
		// One charge for each skill; using skill 1 drops its count to 0.
		Singleton<RalratroData>.Instance.m_nInstantItem[0] = 1;
		Singleton<RalratroData>.Instance.m_nInstantItem[1] = 1;
		host.Run("wait 6", "send GameManager PlaySkill1");
		Assert.Equal(0, Car.m_nSkillCount1);
		Assert.True(Car.m_Robot.activeSelf);
		Assert.True(Car.m_SkillGage.gameObject.activeSelf);
		float speed = Car.GetSpeed();
		host.Run("wait 1.6");
		// After 1.6s the transformed car runs at more than 1.5 times its speed, and the skill
		// gauge has drained past half.
		Assert.True(Car.GetSpeed() > speed * 1.5f);
		Assert.True(Car.m_SkillGage.m_Sprite.fillAmount < 0.5f);
		// Skill 2 fired while skill 1 is still active spends nothing, and its count stays 1.
		host.Run("send GameManager PlaySkill2 Skill2");
		Assert.Equal(1, Car.m_nSkillCount2);
		host.Run("wait 1.5");
		Assert.False(Car.m_Robot.activeSelf);
		// At 30 coins, three skill cards are dealt within 0.1s.
		Car.m_nCoinCount = 30;
		host.Run("wait 0.1");
		Assert.Equal(3, Object.FindObjectsOfType<ObjectSkillCard>().Length);
		// After 7s the cooldown is over, so Skill2 now spends a charge and transforms the car.
		host.Run("wait 7");
		int charges = Car.m_nSkillCount2;
		host.Run("send GameManager PlaySkill2 Skill2");
		Assert.Equal(charges - 1, Car.m_nSkillCount2);
		Assert.True(Car.m_Robot.activeSelf);
		host.Run("send GameManager CarHorn");
		Assert.Contains(Object.FindObjectsOfType<SoundPlayer>(), p => p.m_Clip != null && p.m_Clip.name == "sound" + (int)ESOUND.SOUND_CAR_HORN);
	}

	/// <summary>Tanatos's summoned necromancers early on, and Titan's giant slap far into a race.</summary>
	[Theory]
	[InlineData("Ralratro=3", "wait 12")]
	[InlineData("Ralratro=6", "wait 60")]
	public void SkillOneBlowsUpTrafficAhead(string mecanimal, string wait)
	{
		// The Ralratro pref picks the Mecanimal, and the wait chooses how far into the race the
		// skill fires.
		Host.Runner host = Race("GameMode=0", "PlayStage=0", mecanimal);
		Singleton<RalratroData>.Instance.m_nInstantItem[0] = 1;
		host.Run(wait, "send GameManager PlaySkill1");
		bool ahead = false;
		// This looks for up to 4s, in 0.1s steps, for an explosion effect whose parent is more
		// than 2 units ahead of the car.
		for (int i = 0; i < 40 && !ahead; i++)
		{
			host.Run("wait 0.1");
			foreach (Transform fx in Object.FindObjectsOfType<Transform>())
				ahead |= fx.name.StartsWith("m_fxExplosion") && fx.parent.position.z > Car.GetPosition().z + 2f;
		}
		Assert.True(ahead);
	}

	[Fact]
	public void TheRivalRacesAlongside()
	{
		Host.Runner host = Race("GameMode=0", "PlayStage=0");
		ObjectRival rival = Object.FindObjectOfType<ObjectRival>();
		// After 20s the rival is past z = 20 and within 15 units of the car.
		host.Run("wait 20");
		Assert.True(rival.GetPosition().z > 20f);
		Assert.True(Mathf.Abs(rival.GetPosition().z - Car.GetPosition().z) < 15f);
	}
}

using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The fields every Mecanimal points at the same HUD and result objects with.</summary>
		static readonly string[] SharedHud = { "m_UIRoot", "m_Emoticon", "m_BestTimeLabel", "m_TimeLabel", "m_CoinLabel", "m_SpeedLabel",
			"m_ScoreLabel", "m_CarMileage", "m_UIClear", "m_UIFail", "m_ResultStage", "m_ResultRanking", "m_GameResultBG", "m_MissionLabel",
			"m_GoalLine", "m_BoosterGage", "m_BoosterEffect", "m_SkillGage", "m_TechniqueUI", "m_ScorePrint", "m_LevelUpTexture",
			"m_MissionTexture", "m_MissionEffect", "m_RalratroSprite", "m_ObjectRival" };

		/// <summary>The skill effects of each Mecanimal's own that act, by field letter (m_fxSkillA..E),
		/// with the SkillControl type their spawning code implies; the others only show. The pairs given an m_Destination are a
		/// short-lived summon and the necromancer that stays; Phoenix's lone one is the fire dagger; the
		/// bolt spike's spawn (at +(0, 0.5, 0.5), turned straight) is shared by Croky, Pico and Kraken;
		/// the ones given an m_TargetTransform fly at a car; the sand storm goes with "sand_storm" and
		/// Alta's "desert_tempest" and its sound; the rest follow the enum's names.</summary>
		static readonly string[] SkillTypes = { "B BLIZARDSWORD", "A SUMMON_NECROMANCER B NECROMANCER D BOLT_SPIKE",
			"A GIANT_SLAP D SANDSTORM", "D FIRE_DAGGER", "", "C CONFUSION_TIME", "C CONFUSION_TIME D POISON_GAS",
			"A FREEZING_FANG B FREEZING_ICE C CONFUSION_TIME", "B CONFUSION_TIME C SUMMON_NECROMANCER D NECROMANCER",
			"B CONFUSION_TIME", "", "D SANDSTORM", "", "", "A BOLT_SPIKE", "", "A SUMMON_NECROMANCER B NECROMANCER C BOLT_SPIKE",
			"", "A BOLT_SPIKE B SUMMON_NECROMANCER C NECROMANCER", "" };

		/// <summary>The race (MapB, and MapA): GameManager and its pools, the 20 Mecanimals of which the
		/// saved one drives, the rival, four maps of road parts, the camera, the HUD with the steering
		/// buttons "LeftButton" and "RightButton" and the skill buttons "Skill1" and "Skill2", and the
		/// stage and ranking results. The HUD sits far above the road, so its button boxes never meet
		/// the cars.</summary>
		static void Race()
		{
			Sound();
			Child<TweenManager>(null, "TweenManager");
			Singleton<FacebookManager>.Instance.name = "FacebookManager";
			Transform root = UIRoot();
			root.localPosition = new Vector3(0f, 1000f, 0f);
			GameObject card = CardPrefab();
			PopupControl mineral = Popup(root, "MineralPopup");
			Dictionary<string, GameObject> effects = new Dictionary<string, GameObject>();

			GameObject camera = Child<Camera>(null, "Main Camera").gameObject;
			camera.tag = "MainCamera";
			camera.transform.localPosition = new Vector3(0f, 1.4f, -2.5f);
			camera.transform.localRotation = Quaternion.Euler(15f, 0f, 0f);
			camera.AddComponent<CameraControl>();

			GameManager game = Child<GameManager>(null, "GameManager");
			game.m_Audio = Music(game.transform, "BGM");
			game.m_BGM = new AudioClip[4];
			for (int i = 0; i < 4; i++) game.m_BGM[i] = new AudioClip { name = "bgm" + i, length = 60f };
			game.m_CoinPrefab = new GameObject[10];
			for (int i = 0; i < 10; i++) game.m_CoinPrefab[i] = Pooled<ObjectCoin>("Coin" + i, new Vector3(0.3f, 0.3f, 0.1f)).gameObject;
			game.m_ItemPrefab = new GameObject[12];
			for (int i = 0; i < 12; i++)
			{
				ObjectItem item = Pooled<ObjectItem>("Item" + i, Vector3.zero);
				BoxCollider box = item.gameObject.AddComponent<BoxCollider>();
				box.isTrigger = true;
				box.size = Vector3.one * 0.3f;
				item.m_fxItemboxGet = Effect(effects, "m_fxItemboxGet");
				game.m_ItemPrefab[i] = item.gameObject;
			}
			GameObject target = Child<UIRoot>(null, "TargetUI").gameObject;
			target.AddComponent<UISprite>().spriteName = "ingamescene_target";
			target.AddComponent<TargetUI>().m_Distance = Child<UILabel>(target.transform, "Distance");
			PlayerLoop.MakeAsset(target);
			game.m_CarNPCPrefab = new GameObject[20];
			for (int i = 0; i < 20; i++)
			{
				ObjectNPC npc = Pooled<ObjectNPC>("Car" + i, new Vector3(0.4f, 0.3f, 0.9f));
				npc.m_NPCModel = npc.transform.GetChild(0).gameObject;
				npc.m_ConeModel = Model(npc.transform, "Cone", new Vector3(0.3f, 0.4f, 0.3f));
				npc.m_ConeModel.SetActive(false);
				npc.m_TargetUI = target;
				npc.m_fxExplosion = Effect(effects, "m_fxExplosion");
				npc.m_fxIceObject = new[] { Effect(effects, "m_fxIceObject0"), Effect(effects, "m_fxIceObject1") };
				npc.m_fxIceEffect = Effect(effects, "m_fxIceEffect");
				game.m_CarNPCPrefab[i] = npc.gameObject;
			}
			game.m_SkillCardPrefab = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				ObjectSkillCard skillCard = Pooled<ObjectSkillCard>("SkillCard" + (i + 1), new Vector3(0.3f, 0.3f, 0.05f));
				skillCard.m_nCardColor = (i + 1) * 100;
				PlayerLoop.MakeAsset(skillCard.gameObject);
				game.m_SkillCardPrefab[i] = skillCard.gameObject;
			}
			game.m_BallPrefab = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				ObjectBall ball = Pooled<ObjectBall>("Ball" + i, Vector3.zero);
				ball.m_nBallIndex = i;
				ball.m_nBallSphere = Child(ball.transform, "Sphere").transform;
				SphereCollider sphere = ball.gameObject.AddComponent<SphereCollider>();
				sphere.isTrigger = true;
				sphere.radius = 0.2f;
				game.m_BallPrefab[i] = ball.gameObject;
			}
			game.m_SkillCooldown = new UISprite[2];
			game.m_SkillNumber = new UILabel[2];
			for (int i = 0; i < 2; i++)
			{
				game.m_SkillCooldown[i] = Button(root, "Skill" + (i + 1)).GetComponent<UISprite>();
				game.m_SkillNumber[i] = Child<UILabel>(game.m_SkillCooldown[i].transform, "Count");
			}
			game.m_InstantIcon = Many<UISprite>(root, "InstantIcon", 3);

			for (int m = 0; m < 4; m++)
			{
				MapControl map = Child<MapControl>(null, "Map" + m);
				map.m_MapIndex = m;
				map.m_RoadParts = new GameObject[6];
				map.m_RoadLength = new int[6];
				for (int i = 0; i < 6; i++)
				{
					map.m_RoadParts[i] = Child<ObjectMapParts>(map.transform, "Road" + i).gameObject;
					map.m_RoadLength[i] = 50;
				}
			}

			GameObject goal = Child<ObjectGoalLine>(null, "GoalLine").gameObject;
			goal.transform.localPosition = new Vector3(0f, 0f, 2400f);
			BoxCollider line = goal.AddComponent<BoxCollider>();
			line.isTrigger = true;
			line.size = new Vector3(3f, 1f, 0.5f);

			ObjectRival rival = Child<ObjectRival>(null, "Rival");
			Drivable(rival, effects);

			Hud(root);
			ObjectRalratro first = null;
			for (int i = 0; i < 20; i++)
			{
				ObjectRalratro car = Child<ObjectRalratro>(null, "Ralratro" + i);
				car.m_eRalratroType = (ObjectRalratro.eRALRATRO_TYPE)i;
				// Titan's and Venosa's B is switched on and off in place, so it is the car's own child.
				bool toggled = car.m_eRalratroType == ObjectRalratro.eRALRATRO_TYPE.TITAN || car.m_eRalratroType == ObjectRalratro.eRALRATRO_TYPE.VENOSA;
				if (toggled) (car.m_fxSkillB = Child(car.transform, "m_fxSkillB")).SetActive(false);
				List<string> types = new List<string>(SkillTypes[i].Split(' '));
				foreach (char letter in toggled ? "ACDE" : "ABCDE")
				{
					int at = types.IndexOf(letter.ToString());
					SkillControl.eSKILL_TYPE type = at < 0 ? SkillControl.eSKILL_TYPE.NONE : (SkillControl.eSKILL_TYPE)System.Enum.Parse(typeof(SkillControl.eSKILL_TYPE), types[at + 1]);
					typeof(ObjectRalratro).GetField("m_fxSkill" + letter).SetValue(car, Effect(effects, car.name + "/m_fxSkill" + letter, type));
				}
				Drivable(car, effects);
				car.m_WheelBase = Child(car.m_Vehicle.transform, "WheelBase").transform;
				car.m_WheelFront = Child(car.m_WheelBase, "WheelFront").transform;
				car.m_WheelRear = Child(car.m_WheelBase, "WheelRear").transform;
				GameObject shadow = Child<ShadowControl>(car.transform, "Shadow").gameObject;
				shadow.GetComponent<ShadowControl>().m_Target = car.transform;
				car.m_TeroShadow = shadow.AddComponent<TweenScale>();
				car.m_TeroShadow.enabled = false;
				if (first == null) HudOf(car, root, rival, goal.transform, card, mineral);
				else foreach (string field in SharedHud) typeof(ObjectRalratro).GetField(field).SetValue(car, typeof(ObjectRalratro).GetField(field).GetValue(first));
				first = first ?? car;
			}
		}

		/// <summary>A pool object of the race, parked behind the start, with a model of that size when
		/// it is given one.</summary>
		static T Pooled<T>(string name, Vector3 size) where T : Component
		{
			T pooled = Child<T>(null, name);
			if (size != Vector3.zero) Model(pooled.transform, "Model", size);
			pooled.transform.localPosition = new Vector3(0f, 0f, -100f);
			return pooled;
		}

		/// <summary>A model: an object whose mesh, of the given size, stands on the road.</summary>
		static GameObject Model(Transform parent, string name, Vector3 size)
		{
			GameObject model = Child(parent, name);
			GameObject mesh = Child(model.transform, "Mesh");
			mesh.AddComponent<MeshRenderer>();
			mesh.transform.localScale = size;
			mesh.transform.localPosition = new Vector3(0f, size.y / 2f, 0f);
			return model;
		}

		/// <summary>An effect prefab, made once a name: a SkillControl of the skill type it plays, NONE for
		/// one that only shows, and the part its skill shows. One that acts has a trigger box, or the
		/// giant slap's sphere, which the skill switches on itself.</summary>
		static GameObject Effect(Dictionary<string, GameObject> effects, string name, SkillControl.eSKILL_TYPE type = SkillControl.eSKILL_TYPE.NONE)
		{
			GameObject fx;
			if (effects.TryGetValue(name, out fx)) return fx;
			fx = new GameObject(name);
			fx.AddComponent<SkillControl>().m_eSkillType = type;
			if (type != SkillControl.eSKILL_TYPE.NONE)
			{
				bool slap = type == SkillControl.eSKILL_TYPE.GIANT_SLAP;
				Collider trigger = slap ? fx.AddComponent<SphereCollider>() : (Collider)fx.AddComponent<BoxCollider>();
				trigger.isTrigger = true;
				trigger.enabled = !slap;
			}
			Child(fx.transform, "Part").SetActive(false);
			PlayerLoop.MakeAsset(fx);
			return effects[name] = fx;
		}

		/// <summary>A Mecanimal's or the rival's vehicle and robot models, engine, speed trail and effects.</summary>
		static void Drivable(Component car, Dictionary<string, GameObject> effects)
		{
			System.Type type = car.GetType();
			GameObject vehicle = Model(car.transform, "Vehicle", new Vector3(0.4f, 0.3f, 0.9f));
			GameObject robot = Model(car.transform, "Robot", new Vector3(0.4f, 0.8f, 0.5f));
			robot.AddComponent<Animation>();
			robot.SetActive(false);
			type.GetField("m_Vehicle").SetValue(car, vehicle);
			type.GetField("m_Robot").SetValue(car, robot);
			GameObject trail = Child(car.transform, "SpeedTrail");
			trail.AddComponent<SetRotation>();
			trail.SetActive(false);
			type.GetField("m_fxSpeedTrail").SetValue(car, trail);
			AudioSource engine = Child<AudioSource>(car.transform, "Engine");
			engine.loop = true;
			type.GetField("m_EngineSource").SetValue(car, engine);
			type.GetField("m_EngineSound").SetValue(car, new[] { new AudioClip { name = "engine_car", length = 2f }, new AudioClip { name = "engine_robot", length = 2f } });
			foreach (System.Reflection.FieldInfo f in type.GetFields())
				if (f.Name.StartsWith("m_fx") && f.GetValue(car) == null) f.SetValue(car, Effect(effects, f.Name));
		}

		/// <summary>The HUD's own parts: the start count, the steering buttons, the last seconds' count
		/// and the frame rate.</summary>
		static void Hud(Transform root)
		{
			GameUIManager ui = Child<GameUIManager>(root, "GameUIManager");
			ui.m_StartCount = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				UISprite count = Child<UISprite>(root, "StartCount" + i);
				count.spriteName = "ingamescene_start_count" + i.ToString("000");
				count.alpha = 0f;
				count.transform.localScale = Vector3.zero;
				ui.m_StartCount[i] = count.gameObject;
			}
			for (int i = 0; i < 2; i++)
			{
				InputButton steer = Button(root, i == 0 ? "LeftButton" : "RightButton").AddComponent<InputButton>();
				steer.m_bIsLeft = i == 0;
			}
			Child<UISprite>(root, "CountDown").gameObject.AddComponent<UICountDown>();
			Child<FPSDisplayScript>(root, "FPS").m_FPSLabel = Child<UILabel>(root, "FPSLabel");
		}

		/// <summary>The HUD objects the first Mecanimal is given, and the others share.</summary>
		static void HudOf(ObjectRalratro car, Transform root, ObjectRival rival, Transform goal, GameObject card, PopupControl mineral)
		{
			car.m_UIRoot = root;
			car.m_ObjectRival = rival;
			UISprite emoticon = Child<UISprite>(root, "Emoticon");
			emoticon.spriteName = "ingamescene_emoticon";
			emoticon.gameObject.AddComponent<EmoticonControl>().m_EmoticonSprite = emoticon;
			car.m_Emoticon = emoticon.gameObject;
			car.m_ResultStage = Result(root, "ResultStage", card, mineral);
			car.m_ResultRanking = Result(root, "ResultRanking", card, mineral);
			car.m_BestTimeLabel = Child<UILabel>(root, "PlayTime");
			car.m_TimeLabel = Child<UILabel>(root, "Armor");
			car.m_CoinLabel = Child<UILabel>(root, "Coins");
			car.m_SpeedLabel = Child<UILabel>(root, "Speed");
			car.m_ScoreLabel = Child<UILabel>(root, "Score");
			car.m_CarMileage = Child<UILabel>(Child<UILabel>(root, "Counter").transform, "Count");
			car.m_MissionLabel = Child<UILabel>(root, "Mission");
			car.m_UIClear = Hidden(root, "Clear");
			car.m_UIFail = Hidden(root, "Fail");
			car.m_LevelUpTexture = Hidden(root, "LevelUp");
			car.m_GameResultBG = Child<UISprite>(root, "ResultBG").gameObject;
			car.m_GameResultBG.GetComponent<UISprite>().alpha = 0f;
			car.m_GameResultBG.AddComponent<BoxCollider>().enabled = false;
			car.m_MissionTexture = Child<UISprite>(root, "MissionBanner").gameObject;
			car.m_MissionTexture.GetComponent<UISprite>().spriteName = "ingamescene_mission";
			car.m_MissionTexture.transform.localPosition = new Vector3(0f, -336f, 0f);
			car.m_MissionEffect = Child(car.m_MissionTexture.transform, "MissionEffect");
			car.m_BoosterGage = Child<UISprite>(Child(root, "Booster").transform, "BoosterGage");
			car.m_BoosterGage.spriteName = "ingamescene_booster";
			car.m_BoosterGage.fillAmount = 0f;
			car.m_BoosterEffect = Child<UISprite>(root, "BoosterEffect").gameObject;
			car.m_BoosterEffect.GetComponent<UISprite>().spriteName = "ingamescene_booster_effect";
			car.m_BoosterEffect.SetActive(false);
			UISprite gauge = Child<UISprite>(root, "SkillGage");
			gauge.spriteName = "ingamescene_skill_gage";
			car.m_SkillGage = gauge.gameObject.AddComponent<UISkillGage>();
			gauge.gameObject.SetActive(false);
			UISprite technique = Child<UISprite>(root, "Technique");
			technique.alpha = 0f;
			car.m_TechniqueUI = technique.gameObject.AddComponent<TechniqueUI>();
			car.m_RalratroSprite = Child<UISprite>(root, "Pilot");
			car.m_GoalLine = goal;

			GameObject print = Child<UIRoot>(null, "ScorePrint").gameObject;
			print.AddComponent<UISprite>();
			ScorePrint score = print.AddComponent<ScorePrint>();
			score.m_ScoreSprite = Many<UISprite>(print.transform, "Digit", 8);
			foreach (UISprite digit in score.m_ScoreSprite) digit.gameObject.SetActive(false);
			score.m_Flare = Child<UISprite>(print.transform, "Flare").gameObject;
			score.m_BonusLabel = Child<UILabel>(print.transform, "Bonus");
			score.m_BonusLabel.gameObject.SetActive(false);
			PlayerLoop.MakeAsset(print);
			car.m_ScorePrint = print;
		}

		/// <summary>A banner faded and scaled to nothing.</summary>
		static GameObject Hidden(Transform parent, string name)
		{
			UISprite banner = Child<UISprite>(parent, name);
			banner.spriteName = "ingamescene_" + name.ToLowerInvariant();
			banner.alpha = 0f;
			banner.transform.localScale = Vector3.zero;
			return banner.gameObject;
		}

		/// <summary>A result screen: its window (child 0) with seven lines, three stars, four icons and
		/// the rewards, and the card pick popup with its buttons "0".."2".</summary>
		static GameObject Result(Transform root, string name, GameObject card, PopupControl mineral)
		{
			GameResult result = Child<GameResult>(root, name);
			Transform window = Hidden(result.transform, name + "Window").transform;
			result.m_Content = Many<UILabel>(window, "Line", 7);
			result.m_StarScore = new Transform[3];
			for (int i = 0; i < 3; i++) result.m_StarScore[i] = Hidden(window, "Star" + i).transform;
			result.m_ResultIcon = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				result.m_ResultIcon[i] = Child<UISprite>(window, "Icon" + i).gameObject;
				Child<UILabel>(result.m_ResultIcon[i].transform, "Label");
				result.m_ResultIcon[i].SetActive(false);
			}
			result.m_RewardList = Many<UILabel>(window, "Reward", 3);
			result.m_RewardIcon = Many<UISprite>(window, "RewardIcon", 3);
			result.m_PopupGetCard = Popup(root, name + "Cards");
			Transform pick = result.m_PopupGetCard.m_PopupObject.transform;
			for (int i = 0; i < 3; i++) Button(pick, i.ToString());
			result.m_CardPrefab = card;
			result.m_CardItem = new CardItem[3];
			result.m_Car = Child<UISprite>(pick, "Car").gameObject;
			result.m_Car.SetActive(false);
			result.m_PremiumBTN = Button(pick, "PremiumButton");
			result.m_PremiumBTN.SetActive(false);
			result.m_FinishBTN = Button(pick, "FinishButton");
			result.m_FinishBTN.SetActive(false);
			result.m_TopBar = Child<UISprite>(pick, "TopBar");
			result.m_InfoLabel = Many<UILabel>(pick, "Info", 2);
			result.m_PopupMineral = mineral;
			return Fill(result, window).gameObject;
		}
	}
}

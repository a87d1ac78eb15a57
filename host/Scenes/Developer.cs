using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The developers' race picker: GameStarter's presets, SelectGame with its seven mode
		/// buttons and a Mecanimal button for each saved value (Mecanimal * 3 + grade), all named by the
		/// number they store; and the early prototypes: PlayerControl on a car, Test and TestAni.</summary>
		static void SelectGame()
		{
			Sound();
			Child<TweenManager>(null, "TweenManager");
			Transform root = UIRoot();
			GameStarter starter = Child<GameStarter>(null, "GameStarter");
			starter.m_eGameSelect = GameStarter.eGAME_SELECT.CHASERACE;
			starter.m_eRalratroSelect = GameStarter.eRALRATRO_SELECT.TITAN;
			starter.m_eMapSelect = GameStarter.eMAP_SELECT.MAP_3;
			SelectGame select = Child<SelectGame>(root, "SelectGame");
			select.m_Button1 = Button(select.transform, "ButtonA").GetComponent<UISprite>();
			select.m_Button2 = Button(select.transform, "ButtonB").GetComponent<UISprite>();
			select.m_ModeButton = Buttons(Child(select.transform, "Modes").transform, "", 7);
			select.m_RalratroButton = Buttons(Child(select.transform, "Mecanimals").transform, "", 60);

			PlayerControl car = Model(null, "PrototypeCar", new Vector3(0.9f, 0.3f, 0.4f)).AddComponent<PlayerControl>();
			car.m_bIsPlayer = true;
			car.m_fMaxSpeed = 0.05f;
			car.m_fLateralSpeed = 1.5f;
			Child<Test>(null, "Test").m_Target = car.transform;
			Model(null, "AnimatedModel", Vector3.one).AddComponent<Animation>().gameObject.AddComponent<TestAni>();
		}

		/// <summary>The older lobby: LobbyControlOld with its four stage cards, the three Mecanimals as
		/// robots and vehicles, the info panels, the start button and the mode buttons "0".."3" that
		/// StartGame2 reads.</summary>
		static void LobbyOld()
		{
			Sound();
			Child<TweenManager>(null, "TweenManager");
			Transform root = UIRoot();
			LobbyControlOld lobby = Child<LobbyControlOld>(root, "LobbyControlOld");
			lobby.m_StageObject = Child<UIPanel>(root, "Stages").gameObject;
			lobby.StageList = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				UISprite stage = Child<UISprite>(lobby.m_StageObject.transform, "Stage" + i);
				stage.spriteName = "lobyscene_stage_card" + i;
				stage.depth = 100 + i;
				lobby.StageList[i] = stage.gameObject;
			}
			lobby.m_RalratroObject = Child<UIPanel>(root, "Mecanimals").gameObject;
			lobby.m_RalratroObject.GetComponent<UIPanel>().alpha = 0f;
			lobby.m_InfoPanel = new GameObject[3];
			for (int i = 0; i < 3; i++) lobby.m_InfoPanel[i] = Child<UISprite>(lobby.m_RalratroObject.transform, "InfoPanel" + i).gameObject;
			lobby.m_InfoPanel[2].GetComponent<UISprite>().alpha = 0f;
			lobby.m_StartButton = Button(lobby.m_RalratroObject.transform, "StartButton");
			lobby.m_StartButton.GetComponent<UISprite>().alpha = 0f;
			for (int i = 0; i < 4; i++) Button(lobby.m_RalratroObject.transform, i.ToString());
			lobby.m_RalratroObject.SetActive(false);
			lobby.m_Ralratro = Child(null, "Ralratro");
			lobby.m_Robot = Child(lobby.m_Ralratro.transform, "Robot");
			lobby.m_Robot.SetActive(false);
			lobby.m_Vehicle = Child(lobby.m_Ralratro.transform, "Vehicle");
			lobby.RalratroRobotList = Many(lobby.m_Robot.transform, "Robot", 3);
			lobby.RalratroVehicleList = Many(lobby.m_Vehicle.transform, "Vehicle", 3);
			lobby.m_Ralratro.SetActive(false);
			lobby.m_RalratroBG = Child<UITexture>(root, "RalratroBG").gameObject;
			lobby.m_RalratroBG.SetActive(false);
			lobby.m_fxTransform = Child(null, "TransformEffect");
			Child(lobby.m_fxTransform.transform, "Spark");
			PlayerLoop.MakeAsset(lobby.m_fxTransform);
		}
	}
}

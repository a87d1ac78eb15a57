/*
 * Builds the Lobby scene. It makes the shared managers and UI root, and a LobbyControl with five
 * panels that start clear. It then builds every screen and popup in an order set by their
 * references to one another. Each screen builder adds its script to its lobby panel and fills the
 * arrays by hand, because Fill leaves array fields null. Button and Buttons, used by every builder
 * here, make the tappable sprites whose colliders Runner's send command checks. Card and Info make
 * the cards and the closed info windows that several screens share.
 */
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The lobby: LobbyControl with its five screens (0 CampSelect, 1 StageSelect,
		/// 2 RalratroSelect, 3 ItemSelect, 4 BonusGame), their popups and panels, the music and the
		/// scene's managers.</summary>
		static void Lobby()
		{
			Sound();
			Child<TweenManager>(null, "TweenManager");
			// The one the scripts find, kept from an earlier scene or made here.
			Singleton<FacebookManager>.Instance.name = "FacebookManager";
			Transform root = UIRoot();
			LobbyControl lobby = Child<LobbyControl>(root, "LobbyControl");
			lobby.m_BGM = Music(lobby.transform, "BGM");
			string[] screens = { "CampSelect", "StageSelect", "RalratroSelect", "ItemSelect", "BonusGame" };
			lobby.m_UIPanelObject = new GameObject[screens.Length];
			// The builders below read panels 0 to 4 by index, so this names array fixes their
			// order and count. Each panel starts at alpha 0, which hides everything under it from
			// Show.
			for (int i = 0; i < screens.Length; i++)
			{
				lobby.m_UIPanelObject[i] = Child(root, screens[i]);
				lobby.m_UIPanelObject[i].AddComponent<UIPanel>().alpha = 0f;
			}

			// The mini popup starts closed: its window scaled to nothing, its background clear,
			// and three buttons Button0..Button2 inside the window.
			MiniPopup mini = Child<MiniPopup>(root, "MiniPopup");
			mini.m_PopupWindow = Child<UISprite>(mini.transform, "Window").gameObject;
			mini.m_PopupWindow.transform.localScale = Vector3.zero;
			mini.m_PopupBG = Child<UISprite>(mini.transform, "BG").gameObject;
			mini.m_PopupBG.GetComponent<UISprite>().alpha = 0f;
			mini.m_PopupLabel = Child<UILabel>(mini.m_PopupWindow.transform, "Label");
			mini.m_PopupBTN = Many(mini.m_PopupWindow.transform, "Button", 3);

			// The build order follows the references. The shop needs the gold and mineral popups,
			// and the reveal and coupon need the card prefab. The stage map needs the shop and
			// both of those. The garage needs the camp's transform effect and the stage map's
			// option popup, so it comes after both.
			PopupControl gold = Popup(root, "GoldPopup"), mineral = Popup(root, "MineralPopup");
			PopupControl shop = Shop(root, mini, gold, mineral);
			GameObject card = CardPrefab();
			PopupControl getCard = PackReveal(root, lobby, card);
			EventControl coupon = CouponEvent(root, lobby, card);
			CampSelect camp = CampSelect(lobby);
			StageSelect stage = StageSelect(root, lobby, shop, getCard, coupon.GetComponent<PopupControl>());
			// The coupon event gets its garage only here, once the garage exists.
			coupon.m_RalratroSelect = Garage(lobby, mini, camp.m_fxTransform, shop, stage.m_PopupOption, gold, mineral, card);
			Items(lobby, gold);
			BonusGame(lobby);
			// The shop and AndroidManager get the stage map's reveal popup, which is the reveal
			// built above.
			shop.GetComponent<ShopControl>().m_PopupGetCard = stage.m_PopupGetCard;

			AndroidManager android = Child<AndroidManager>(null, "AndroidManager");
			android.m_PopupGetCard = stage.m_PopupGetCard;
		}

		/// <summary>A button the player taps: a sprite with an enabled collider.</summary>
		static GameObject Button(Transform parent, string name)
		{
			GameObject button = Child<UISprite>(parent, name).gameObject;
			// The sprite takes the button's own name, so Show prints that name for a visible
			// button.
			button.GetComponent<UISprite>().spriteName = name;
			// Runner's send delivers a message with this button only while this collider is
			// enabled; with it off, as on the ranking button, send skips the message.
			button.AddComponent<BoxCollider>();
			return button;
		}

		/// <summary>Count buttons named by the prefix and their index, and their sprites.</summary>
		static UISprite[] Buttons(Transform parent, string prefix, int count)
		{
			UISprite[] made = new UISprite[count];
			// With an empty prefix the names are bare indexes: "0", "1" and so on.
			for (int i = 0; i < count; i++) made[i] = Button(parent, prefix + i).GetComponent<UISprite>();
			return made;
		}

		static CampSelect CampSelect(LobbyControl lobby)
		{
			Transform screen = lobby.m_UIPanelObject[0].transform;
			CampSelect camp = screen.gameObject.AddComponent<CampSelect>();
			camp.m_LobbyControl = lobby;
			// Unlike most popups, the camp popup hangs under its screen rather than under the UI
			// root.
			camp.m_PopupControl = Popup(screen, "CampPopup");
			camp.m_SelectCamera = Many(screen, "SelectCamera", 3);
			camp.m_SelectCar = new GameObject[3];
			camp.m_SelectRobot = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				Transform place = Child(screen, "Camp" + i).transform;
				camp.m_SelectCar[i] = Child(place, "Car");
				camp.m_SelectRobot[i] = Child(place, "Robot");
				// Buttons "0".."2", one per camp, kept in no field.
				Button(screen, i.ToString());
			}
			camp.m_UIFrame = Many<UISprite>(screen, "Frame", 3);
			foreach (UISprite frame in camp.m_UIFrame) frame.spriteName = "frame";
			camp.m_SelectInfo = Child<UILabel>(Child(screen, "InfoPanel").transform, "SelectInfo");
			// Built with no parent and passed to MakeAsset; the lobby builder also gives this
			// effect to the garage.
			camp.m_fxTransform = Child(null, "TransformEffect");
			Child(camp.m_fxTransform.transform, "Spark");
			PlayerLoop.MakeAsset(camp.m_fxTransform);
			return camp;
		}

		static StageSelect StageSelect(Transform root, LobbyControl lobby, PopupControl shop, PopupControl getCard, PopupControl couponEvent)
		{
			Transform screen = lobby.m_UIPanelObject[1].transform;
			StageSelect stage = screen.gameObject.AddComponent<StageSelect>();
			stage.m_LobbyControl = lobby;
			stage.m_PopupShop = shop;
			stage.m_PopupGetCard = getCard;
			stage.m_PopupEvent = couponEvent;
			stage.m_PopupFB = Popup(root, "FBPopup");
			Button(stage.m_PopupFB.m_PopupObject.transform, "LoginButton");
			stage.m_MapPanel = Child<UIPanel>(screen, "Map");
			stage.m_SelectMode = new GameObject[42];
			stage.m_StageEffect = new GameObject[42];
			stage.m_StarScore = new UISprite[105];
			for (int i = 0; i < 42; i++)
			{
				// Entries 0 to 34 are Stage00..Stage34 and entries 35 to 41 are Bonus0..Bonus6.
				// All start grey, seven to a row. For example, entry 9 sits at x = 2 * 160 - 480 =
				// -160, y = 300 - 1 * 120 = 180.
				stage.m_SelectMode[i] = Button(stage.m_MapPanel.transform, i < 35 ? "Stage" + i.ToString("00") : "Bonus" + (i - 35));
				stage.m_SelectMode[i].GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
				stage.m_SelectMode[i].transform.localPosition = new Vector3(i % 7 * 160f - 480f, 300f - i / 7 * 120f, 0f);
				stage.m_StageEffect[i] = Child(stage.m_SelectMode[i].transform, "Effect");
				stage.m_StageEffect[i].SetActive(false);
			}
			for (int i = 0; i < 105; i++)
			{
				// Three stars for each of the 35 stages and none for the bonus entries. Star i is
				// Star(i % 3) under stage i / 3, so star 100 is Star1 of Stage33. Each starts with
				// its sprite disabled, which Show skips.
				stage.m_StarScore[i] = Child<UISprite>(stage.m_SelectMode[i / 3].transform, "Star" + i % 3);
				stage.m_StarScore[i].spriteName = "star";
				stage.m_StarScore[i].enabled = false;
			}
			stage.RankingButton = Button(screen, "RankingButton").GetComponent<UISprite>();
			stage.RankingButton.color = new Color(0.5f, 0.5f, 0.5f);
			// Grey with its collider off, so send drops any message involving it until the
			// collider is turned on.
			stage.RankingButton.collider.enabled = false;
			stage.m_ActiveBanner = Button(screen, "SDBanner");
			stage.m_ActiveBanner.SetActive(false);
			stage.m_TutorialImage = Child<UISprite>(root, "TutorialImage").gameObject;
			stage.m_TutorialImage.GetComponent<UISprite>().spriteName = "tutorial_image";
			stage.m_TutorialImage.GetComponent<UISprite>().alpha = 0f;
			stage.m_TutorialImage.transform.localScale = Vector3.zero;

			stage.m_PopupTVEvent = Popup(root, "TVEventPopup");
			Button(stage.m_PopupTVEvent.m_PopupObject.transform, "TVEventButton");
			stage.m_PopupReviewEvent = Popup(root, "ReviewEventPopup");
			Button(stage.m_PopupReviewEvent.m_PopupObject.transform, "ReviewEventButton");
			stage.m_PopupRalratroSDEvent = Popup(root, "SDEventPopup");
			// This button sits inside the banner, which starts inactive, so Find cannot reach it
			// until the banner is active.
			Button(stage.m_ActiveBanner.transform, "SDEventButton");
			stage.m_PopupOption = Popup(root, "OptionPopup");
			OptionControl option = stage.m_PopupOption.gameObject.AddComponent<OptionControl>();
			option.m_BGM = lobby.m_BGM;
			option.m_CheckBox = Buttons(stage.m_PopupOption.m_PopupObject.transform, "Option", 4);
			foreach (UISprite box in option.m_CheckBox) box.spriteName = "check";
			option.m_LogOut = Button(stage.m_PopupOption.m_PopupObject.transform, "LogOut").GetComponent<UISprite>();
			option.m_LogOut.gameObject.AddComponent<UIButtonColor>();
			option.m_FaceBookInfo = Child<UILabel>(stage.m_PopupOption.m_PopupObject.transform, "FaceBookInfo");
			stage.m_TutorialPopup = Popup(root, "TutorialPopup");
			Fill(stage.m_TutorialPopup.gameObject.AddComponent<TutorialControl>(), stage.m_TutorialPopup.m_PopupObject.transform);
			stage.m_PopupBook = Popup(root, "BookPopup");
			CardBook(stage.m_PopupBook);
			stage.m_PopupCoupon = Popup(root, "CouponPopup");
			// Four inputs, Code0..Code3, which the type command fills by name.
			stage.m_CodeInput = Many<UIInput>(stage.m_PopupCoupon.m_PopupObject.transform, "Code", 4);
			stage.m_PopupResult = Popup(root, "CouponResultPopup");
			stage.m_ResultCoupon = Child<UILabel>(stage.m_PopupResult.m_PopupObject.transform, "Result");
			stage.m_RewardSprite = Many<UISprite>(stage.m_PopupResult.m_PopupObject.transform, "CouponReward", 2);
			stage.m_StageInfo = Info<StageInfo>(root, "StageInfo");
			// The info windows' arrays must be set before Fill, which gives array fields nothing;
			// Fill then adds blanks for the rest under the window.
			stage.m_StageInfo.m_ScoreLimit = Many<UILabel>(stage.m_StageInfo.transform, "ScoreLimit", 3);
			stage.m_StageInfo.m_RewardList = Many<UILabel>(stage.m_StageInfo.transform, "Reward", 3);
			stage.m_StageInfo.m_RewardIcon = Many<UISprite>(stage.m_StageInfo.transform, "RewardIcon", 3);
			Fill(stage.m_StageInfo);
			stage.m_BonusInfo = Info<BonusInfo>(root, "BonusInfo");
			stage.m_BonusInfo.m_RewardList = Many<UILabel>(stage.m_BonusInfo.transform, "Reward", 8);
			stage.m_BonusInfo.m_RewardIcon = Many<UISprite>(stage.m_BonusInfo.transform, "RewardIcon", 8);
			Fill(stage.m_BonusInfo);
			// Fill runs last, so it only adds blanks under the screen for fields none of the steps
			// above set.
			return Fill(stage);
		}

		/// <summary>A stage or bonus info window, closed: scaled to nothing, with a clear background
		/// whose collider marks it open.</summary>
		static T Info<T>(Transform root, string name) where T : MonoBehaviour
		{
			T info = Child<T>(root, name);
			// Closed twice over: its panel at alpha 0 and its scale at zero.
			info.gameObject.AddComponent<UIPanel>().alpha = 0f;
			info.transform.localScale = Vector3.zero;
			// The background is a sibling on the UI root, not a child, so the window's zero scale
			// does not apply to it. Its collider starts disabled.
			GameObject background = Child<UISprite>(root, name + "BG").gameObject;
			background.GetComponent<UISprite>().alpha = 0f;
			background.AddComponent<BoxCollider>().enabled = false;
			// T must declare a public instance field named m_BackGround; otherwise GetField
			// returns null and the SetValue call throws.
			typeof(T).GetField("m_BackGround").SetValue(info, background);
			return info;
		}

		/// <summary>A card: its face, labels and icons, with a placeholder image for each of the 80
		/// target and skill pairs.</summary>
		static CardItem Card(Transform parent, string name)
		{
			CardItem card = Child<CardItem>(parent, name);
			// The 80 placeholders are set before Fill, which would leave this array null. Fill
			// then adds blanks for the card's other public object fields under the card.
			card.m_CardImageList = new Texture[80];
			for (int i = 0; i < 80; i++) card.m_CardImageList[i] = new Texture2D { name = "card" + i };
			return Fill(card);
		}

		static void CardBook(PopupControl popup)
		{
			CardBookControl book = popup.gameObject.AddComponent<CardBookControl>();
			book.m_CardImage = new UITexture[12];
			// Each image is a UITexture added to a full card, so each of the twelve entries also
			// carries the card's filled parts.
			for (int i = 0; i < 12; i++) book.m_CardImage[i] = Card(popup.m_PopupObject.transform, "Card" + i).gameObject.AddComponent<UITexture>();
			book.m_CardShader = new[] { new Shader { name = "Collected" }, new Shader { name = "Missing" } };
			book.m_InfoLabel = Many<UILabel>(popup.m_PopupObject.transform, "Info", 6);
		}

		static void BonusGame(LobbyControl lobby)
		{
			Transform screen = lobby.m_UIPanelObject[4].transform;
			BonusGame bonus = screen.gameObject.AddComponent<BonusGame>();
			bonus.m_LobbyControl = lobby;
			bonus.m_ItemObject = new Transform[9];
			// Item i is Item(i % 3) of reel i / 3. Child makes a new Reel holder for each item, so
			// three objects share each reel name.
			for (int i = 0; i < 9; i++) bonus.m_ItemObject[i] = Child<UISprite>(Child(screen, "Reel" + i / 3).transform, "Item" + i % 3).transform;
			bonus.m_ItemEffect = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				bonus.m_ItemEffect[i] = Child<UISprite>(screen, "ItemEffect" + i).gameObject;
				bonus.m_ItemEffect[i].GetComponent<UISprite>().spriteName = "lobyscene_bonus_effect";
				bonus.m_ItemEffect[i].SetActive(false);
			}
			bonus.m_BackGroundEffect = Child<UITexture>(screen, "BackGroundEffect").gameObject;
			bonus.m_BackGroundEffect.SetActive(false);
			bonus.m_Button = new[] { Button(screen, "GetItemButton"), Button(screen, "NextStepButton") };
			// The reward icon and its two labels hang under the reward background, so they follow
			// its active state.
			bonus.m_RewardBG = Child<UISprite>(screen, "RewardBG").gameObject;
			bonus.m_RewardIcon = Child<UISprite>(bonus.m_RewardBG.transform, "RewardIcon");
			bonus.m_RewardLabel = Many<UILabel>(bonus.m_RewardBG.transform, "RewardLabel", 2);
		}
	}
}

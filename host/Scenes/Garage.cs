/*
 * Builds three parts of the host's Lobby scene: the garage, lucky-item and shop screens. Each
 * builder adds its script either to a lobby panel or to a new popup, then hangs named children in
 * the arrays and fields that script reads. Garage takes popups and the transform effect made
 * earlier by the lobby builder. It then builds the card and equip screens on the UI root, and
 * gives the equip screen the finished garage. Anything that starts hidden is hidden the ways
 * Runner.Show checks: scaled to nothing, alpha under 0.01, inactive, or a disabled widget.
 */
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The garage (lobby screen 2): the 20 Mecanimals with their robot and vehicle models
		/// and list icons, grade buttons "0".."2", colour buttons, stat labels and gauges, the pilot tab
		/// (tabs "Tab0", "Tab1") and the ranking bar with the friends' rows.</summary>
		static RalratroSelect Garage(LobbyControl lobby, MiniPopup mini, GameObject fxTransform, PopupControl shop, PopupControl option, PopupControl gold, PopupControl mineral, GameObject card)
		{
			// Screen 2 of the lobby's panels. The lobby builder must have filled m_UIPanelObject
			// before this call. The garage script goes on that panel itself, not on a child.
			Transform screen = lobby.m_UIPanelObject[2].transform;
			RalratroSelect garage = screen.gameObject.AddComponent<RalratroSelect>();
			garage.m_LobbyControl = lobby;
			garage.m_MiniPopup = mini;
			garage.m_fxTransform = fxTransform;
			garage.m_PopupShop = shop;
			garage.m_PopupOption = option;
			garage.m_PopupGold = gold;
			garage.m_PopupMineral = mineral;
			garage.m_SelectCamera = Child(screen, "GarageCamera");
			garage.m_SelectCamera.SetActive(false);
			garage.m_RalratroRoot = Child(screen, "RalratroRoot").transform;
			garage.m_Robot = Child(garage.m_RalratroRoot, "Robot");
			garage.m_Robot.SetActive(false);
			garage.m_Vehicle = Child(garage.m_RalratroRoot, "Vehicle");
			// Twenty models in each list, under an inactive Robot root and an active Vehicle root,
			// so index i of both lists and of the icons below stands for the same Mecanimal.
			garage.RalratroRobotList = Many(garage.m_Robot.transform, "Robot", 20);
			garage.RalratroVehicleList = Many(garage.m_Vehicle.transform, "Vehicle", 20);
			garage.RalratroListIcon = new GameObject[20];
			for (int i = 0; i < 20; i++)
			{
				garage.RalratroListIcon[i] = Child<UISprite>(screen, "Icon" + i).gameObject;
				garage.RalratroListIcon[i].GetComponent<UISprite>().spriteName = "mecascene_icon_" + i;
				Child<UISprite>(garage.RalratroListIcon[i].transform, "Highlight").spriteName = "mecascene_icon_select";
			}
			// With an empty prefix these buttons are named "0", "1" and "2" under a Grade holder.
			// Only their full paths set them apart from other screens' buttons with the same
			// names.
			garage.m_GradeIcon = Buttons(Child(screen, "Grade").transform, "", 3);
			garage.m_GradeLock = new UISprite[3];
			for (int i = 0; i < 3; i++)
			{
				garage.m_GradeLock[i] = Child<UISprite>(garage.m_GradeIcon[i].transform, "Lock");
				garage.m_GradeLock[i].spriteName = "mecascene_grade_lock";
			}
			// Twelve colour buttons (scaled to nothing until the panel opens), then the "no colours"
			// mark and its notice.
			garage.m_ColorList = new GameObject[14];
			// All fourteen start scaled to zero, which Show treats as invisible. Slot 12 is then
			// put back to full scale but kept clear, and slot 13 stays scaled to zero with a clear
			// sprite too.
			for (int i = 0; i < 14; i++)
			{
				garage.m_ColorList[i] = Button(screen, "Color" + i);
				garage.m_ColorList[i].transform.localScale = Vector3.zero;
			}
			garage.m_ColorList[12].transform.localScale = Vector3.one;
			garage.m_ColorList[12].GetComponent<UISprite>().alpha = 0f;
			garage.m_ColorList[13].GetComponent<UISprite>().alpha = 0f;
			// Placeholders named by index, so a printed name shows which entry was picked. Any
			// index past 119 or 39 would throw.
			garage.m_ColorTexture = new Texture[120];
			for (int i = 0; i < 120; i++) garage.m_ColorTexture[i] = new Texture2D { name = "color" + i };
			garage.m_MaterialList = new Material[40];
			for (int i = 0; i < 40; i++) garage.m_MaterialList[i] = new Material { name = "material" + i };
			garage.m_SideUIPanel = Many(screen, "SidePanel", 4);
			garage.m_PurchaseInfo = Many<UILabel>(screen, "PurchaseInfo", 3);
			garage.m_RalratroInfo = Many<UILabel>(screen, "RalratroInfo", 2);
			garage.m_StatusInfo = Many<UILabel>(screen, "StatusInfo", 4);
			garage.m_StatusGage = Many<UISprite>(screen, "StatusGage", 8);
			foreach (UISprite gauge in garage.m_StatusGage) gauge.spriteName = "mecascene_gage";
			garage.m_RightInfo = Many<UILabel>(screen, "RightInfo", 2);
			garage.m_PurchaseButton = Button(screen, "PurchaseButton");
			garage.m_ReadyButton = Button(screen, "ReadyButton");
			garage.m_TutorialImage = Child<UISprite>(screen, "GarageTutorial").gameObject;
			garage.m_TutorialImage.GetComponent<UISprite>().spriteName = "tutorial_garage";
			// Both clear and scaled to nothing, so Show lists it only after both alpha and scale
			// have been raised.
			garage.m_TutorialImage.GetComponent<UISprite>().alpha = 0f;
			garage.m_TutorialImage.transform.localScale = Vector3.zero;
			// Tab0 and Tab1 pair by index with GaragePage0 and GaragePage1. The pilot controls are
			// built under page 1, so they share its active state.
			garage.m_TapSprite = Buttons(screen, "Tab", 2);
			garage.m_TapObject = Many(screen, "GaragePage", 2);
			Transform pilots = garage.m_TapObject[1].transform;
			garage.m_PilotSprite = Many<UISprite>(pilots, "PilotSprite", 2);
			garage.m_PilotLabel = Many<UILabel>(pilots, "PilotLabel", 5);
			garage.m_SelectPilotBTN = Button(pilots, "SelectPilotButton");
			garage.m_ModeName = Child<UILabel>(screen, "ModeName");
			garage.m_ModeName.gameObject.AddComponent<UpperCase>();
			garage.m_RankBottomBar = Child(screen, "RankBottomBar");
			// The friend row has no parent and is passed to MakeAsset, like the card prefab, and
			// then given to UIFriendsRank as the row it copies.
			GameObject row = Child<UIFriendUnitForRank>(null, "FriendRow").gameObject;
			UIFriendUnitForRank unit = row.GetComponent<UIFriendUnitForRank>();
			unit.mRankLabel = Child<UILabel>(row.transform, "Rank");
			unit.mProfileNameLabel = Child<UILabel>(row.transform, "Name");
			unit.mScoreLabel = Child<UILabel>(row.transform, "Score");
			unit.mProfilePicture = Child<UITexture>(row.transform, "Picture");
			PlayerLoop.MakeAsset(row);
			Child<UIFriendsRank>(garage.m_RankBottomBar.transform, "FriendsRank").mFriendUnitForRankPrefab = row;
			// Both screens sit on the UI root beside the other popups. The equip screen is given
			// this garage, so it can only be built after the garage script exists. Both are
			// assigned before Fill, which keeps any field already set.
			garage.m_PopupCardControl = CardScreen(screen.root, card, gold, mineral);
			garage.m_PopupEquip = EquipScreen(screen.root, garage);
			// Fill gives every public object field still unset a blank child under the screen.
			// Blank returns null for array types, so every array above has to be set by hand.
			return Fill(garage);
		}

		/// <summary>The lucky items (lobby screen 3): three slots of three reel sprites, slots 0 and 1
		/// locked until opened, their labels and effects, and the draw and start buttons.</summary>
		static void Items(LobbyControl lobby, PopupControl gold)
		{
			// Screen 3. The item script goes on the panel itself.
			Transform screen = lobby.m_UIPanelObject[3].transform;
			ItemSelect items = screen.gameObject.AddComponent<ItemSelect>();
			items.m_LobbyControl = lobby;
			items.m_PopupGold = gold;
			items.m_LockLabel = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				items.m_LockLabel[i] = Child<UISprite>(screen, "Lock" + i).gameObject;
				items.m_LockLabel[i].GetComponent<UISprite>().spriteName = "lobyscene_lucky_lock";
			}
			items.m_ItemObject = new Transform[9];
			for (int i = 0; i < 9; i++)
			{
				// Reel i belongs to slot i / 3 at row i % 3. For example, i = 7 is Reel1 of Slot2
				// at y = 210. Child makes a new Slot holder for each reel, so three objects share
				// each slot name.
				UISprite reel = Child<UISprite>(Child(screen, "Slot" + i / 3).transform, "Reel" + i % 3);
				reel.spriteName = "lobyscene_lucky_000";
				reel.transform.localPosition = new Vector3(0f, 210f * (i % 3), 0f);
				// Only slot 2's reels, indices 6 to 8, start active; slots 0 and 1 stay inactive.
				reel.gameObject.SetActive(i >= 6);
				items.m_ItemObject[i] = reel.transform;
			}
			items.m_ItemLabel = new GameObject[3];
			items.m_ItemEffect = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				items.m_ItemLabel[i] = Child<UILabel>(screen, "ItemLabel" + i).gameObject;
				// A height of zero makes Show skip the label even after it is made active.
				items.m_ItemLabel[i].transform.localScale = new Vector3(1f, 0f, 1f);
				items.m_ItemLabel[i].SetActive(false);
				items.m_ItemEffect[i] = Child<UISprite>(screen, "ItemEffect" + i).gameObject;
				items.m_ItemEffect[i].GetComponent<UISprite>().spriteName = "lobyscene_lucky_effect";
				items.m_ItemEffect[i].GetComponent<UISprite>().alpha = 0f;
				items.m_ItemEffect[i].SetActive(false);
			}
			items.m_BackGroundEffect = Child<UITexture>(screen, "LuckyBackGroundEffect").gameObject;
			items.m_BackGroundEffect.SetActive(false);
			// The label goes under index 0, the draw button; index 1 is the next button.
			items.m_Button = new[] { Button(screen, "ItemGetButton"), Button(screen, "ItemNextButton") };
			items.m_ButtonLabel = Child<UILabel>(items.m_Button[0].transform, "Label");
		}

		/// <summary>The shop popup: tabs "Tab0".."Tab5"; page 0 lists four goods "Goods_0".."Goods_3"
		/// with three labels each, page 1 the six pilots "Pilot_0".."Pilot_5" with their lock, owned,
		/// price and open marks, page 2 the set items "SetItem_0" and "SetItem_1".</summary>
		static PopupControl Shop(Transform root, MiniPopup mini, PopupControl gold, PopupControl mineral)
		{
			// ShopControl is not passed to Fill, so any field this method leaves unset stays
			// unset. The exception is m_PopupGetCard, which the lobby builder assigns afterwards.
			PopupControl popup = Popup(root, "ShopPopup");
			Transform window = popup.m_PopupObject.transform;
			ShopControl shop = popup.gameObject.AddComponent<ShopControl>();
			shop.m_MiniPopup = mini;
			shop.m_PopupGold = gold;
			shop.m_PopupMineral = mineral;
			// Six tabs but only three pages; the two arrays are separate and their lengths need
			// not match.
			shop.m_TapSprite = Buttons(window, "Tab", 6);
			shop.m_TapObject = Many(window, "Page", 3);
			shop.m_ListSprite = new UISprite[4];
			shop.m_SelectItem = new UISprite[4];
			shop.m_ListLabel = new UILabel[12];
			for (int i = 0; i < 4; i++)
			{
				Transform row = Button(shop.m_TapObject[0].transform, "Goods_" + i).transform;
				shop.m_ListSprite[i] = Child<UISprite>(row, "Icon");
				shop.m_SelectItem[i] = Child<UISprite>(row, "Selected");
				shop.m_SelectItem[i].spriteName = "shopscene_select";
				shop.m_SelectItem[i].alpha = 0f;
				// Labels are stored three per row, so row i's label k sits at i * 3 + k; row 2's
				// Label1 is entry 7.
				for (int k = 0; k < 3; k++) shop.m_ListLabel[i * 3 + k] = Child<UILabel>(row, "Label" + k);
			}
			Transform target = Child(window, "Target").transform;
			shop.m_TargetLabel = new UILabel[7];
			// Target labels 0 and 1 sit in the Target box, and labels 2 to 6 on the pilot page.
			// The third target sprite, the portrait, is also on the pilot page.
			for (int i = 0; i < 7; i++) shop.m_TargetLabel[i] = Child<UILabel>(i < 2 ? target : shop.m_TapObject[1].transform, "TargetLabel" + i);
			shop.m_TargetSprite = new[] { Child<UISprite>(target, "TargetBG"), Child<UISprite>(target, "TargetIcon"), Child<UISprite>(shop.m_TapObject[1].transform, "Portrait") };
			shop.m_PilotList = Child(shop.m_TapObject[1].transform, "PilotList");
			shop.m_SelectPItem = new GameObject[6];
			shop.m_PilotObject = new GameObject[24];
			string[] marks = { "Lock", "Owned", "Price", "Open" };
			for (int i = 0; i < 6; i++)
			{
				Transform pilot = Button(shop.m_PilotList.transform, "Pilot_" + i).transform;
				shop.m_SelectPItem[i] = Child<UISprite>(pilot, "Selected").gameObject;
				shop.m_SelectPItem[i].GetComponent<UISprite>().spriteName = "shopscene_select";
				for (int k = 0; k < 4; k++)
				{
					// Marks are stored four per pilot in the order Lock, Owned, Price, Open. Pilot
					// 3's Price mark is entry 3 * 4 + 2 = 14, with the sprite
					// "shopscene_pilot_price".
					shop.m_PilotObject[i * 4 + k] = Child<UISprite>(pilot, marks[k]).gameObject;
					shop.m_PilotObject[i * 4 + k].GetComponent<UISprite>().spriteName = "shopscene_pilot_" + marks[k].ToLowerInvariant();
				}
			}
			shop.m_PilotGoldBTN = Button(shop.m_TapObject[1].transform, "PilotGoldButton");
			shop.m_PilotCashBTN = Button(shop.m_TapObject[1].transform, "PilotCashButton");
			// The set-item buttons are kept in no field; commands reach them by name.
			for (int i = 0; i < 2; i++) Button(shop.m_TapObject[2].transform, "SetItem_" + i);
			return popup;
		}
	}
}

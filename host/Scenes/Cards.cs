using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The card prefab the reveals copy: a card whose cover holds the stopped tween that
		/// OpenCard starts.</summary>
		static GameObject CardPrefab()
		{
			CardItem card = Card(null, "CardPrefab");
			UISprite cover = Child<UISprite>(card.m_CardCover.transform, "CoverImage");
			cover.spriteName = "cards_m_img_cover";
			TweenAlpha open = cover.gameObject.AddComponent<TweenAlpha>();
			open.to = 0f;
			open.duration = 0.3f;
			open.enabled = false;
			PlayerLoop.MakeAsset(card.gameObject);
			return card.gameObject;
		}

		/// <summary>The card screen: tabs "Tab0".."Tab2" over the two lists of six cards that every tab
		/// picks from, "UsedCard0".. for the equipped ones and "FreeCard0".. for the rest; the tabs'
		/// pages hold the sell marks, the compose slots "Composed0".."Composed2" and the strengthen
		/// slots "Strength0" and "Strength1"; and its popups.</summary>
		static PopupControl CardScreen(Transform root, GameObject prefab, PopupControl gold, PopupControl mineral)
		{
			PopupControl popup = Popup(root, "CardPopup");
			Transform window = popup.m_PopupObject.transform;
			CardControl cards = popup.gameObject.AddComponent<CardControl>();
			cards.m_PopupGold = gold;
			cards.m_PopupMineral = mineral;
			cards.m_CardPrefab = prefab;
			cards.m_TabImage = Buttons(window, "Tab", 3);
			cards.m_TabObject = Many(window, "CardPage", 3);
			cards.m_CardItem1 = new CardItem[6];
			cards.m_CardItem2 = new CardItem[6];
			cards.m_DeleteBTN = new GameObject[6];
			for (int i = 0; i < 6; i++)
			{
				cards.m_CardItem1[i] = Card(window, "UsedCard" + i);
				cards.m_CardItem2[i] = Card(window, "FreeCard" + i);
				cards.m_DeleteBTN[i] = Button(cards.m_TabObject[0].transform, "SellButton" + i);
			}
			cards.m_ComCard = new CardItem[3];
			for (int i = 0; i < 3; i++) cards.m_ComCard[i] = Card(cards.m_TabObject[1].transform, "Composed" + i);
			cards.m_StrCard = new[] { Card(cards.m_TabObject[2].transform, "Strength0"), Card(cards.m_TabObject[2].transform, "Strength1") };
			cards.m_PopupPayment = Popup(root, "PaymentPopup");
			cards.m_PaymentLabel = Child<UILabel>(cards.m_PopupPayment.m_PopupObject.transform, "Label");
			cards.m_PopupCardInfo = Popup(root, "CardInfoPopup");
			cards.m_CardInfoLabel = Child<UILabel>(cards.m_PopupCardInfo.m_PopupObject.transform, "Label");
			cards.m_PopupCellCard = Popup(root, "SellPopup");
			cards.m_PopupGetCard = Popup(root, "ComposePopup");
			cards.m_Car = Child<UISprite>(cards.m_PopupGetCard.m_PopupObject.transform, "Car").gameObject;
			cards.m_Car.GetComponent<UISprite>().spriteName = "getcard_car";
			cards.m_Car.SetActive(false);
			return Fill(cards, window).GetComponent<PopupControl>();
		}

		/// <summary>The equip screen: eight cards "CardSlot0".."CardSlot7" with their textures, the
		/// four equipped slots and their backgrounds, and the equip and cancel marks.</summary>
		static PopupControl EquipScreen(Transform root, RalratroSelect garage)
		{
			PopupControl popup = Popup(root, "EquipPopup");
			Transform window = popup.m_PopupObject.transform;
			EquipCard equip = popup.gameObject.AddComponent<EquipCard>();
			equip.m_RalratroSelect = garage;
			equip.m_CardItem = new CardItem[8];
			for (int i = 0; i < 8; i++)
			{
				equip.m_CardItem[i] = Card(window, "CardSlot" + i);
				equip.m_CardItem[i].gameObject.AddComponent<UITexture>();
				equip.m_CardItem[i].transform.localPosition = new Vector3(i * 140f - 490f, -273f, 0f);
			}
			equip.m_EquipItem = new CardItem[4];
			for (int i = 0; i < 4; i++) equip.m_EquipItem[i] = Card(window, "Equipped" + i);
			equip.m_EquipBG = Many<UITexture>(window, "EquipBG", 4);
			equip.m_EquipBTN = Many(window, "EquipMark", 8);
			equip.m_CancelBTN = Many(window, "CancelMark", 8);
			equip.m_CardShader = new[] { new Shader { name = "Usable" }, new Shader { name = "Other" } };
			return Fill(equip, window).GetComponent<PopupControl>();
		}

		/// <summary>The card pack reveal, on the popup AndroidManager and the stage map open: room for
		/// the ten cards of the largest pack, and the car, the finish button and the glow in its window.</summary>
		static PopupControl PackReveal(Transform root, LobbyControl lobby, GameObject prefab)
		{
			PopupControl popup = Popup(root, "GetCardPopup");
			Transform window = popup.m_PopupObject.transform;
			GetCard reveal = popup.gameObject.AddComponent<GetCard>();
			reveal.m_LobbyControl = lobby;
			reveal.m_CardPrefab = prefab;
			reveal.m_CardItem = new CardItem[10];
			reveal.m_Car = Child<UISprite>(window, "Car").gameObject;
			reveal.m_Car.GetComponent<UISprite>().spriteName = "getcard_car";
			reveal.m_Car.SetActive(false);
			reveal.m_FinishBTN = Button(window, "FinishButton");
			reveal.m_FinishBTN.SetActive(false);
			reveal.m_EffectReward = Child<UISprite>(window, "EffectReward").gameObject;
			reveal.m_EffectReward.GetComponent<UISprite>().spriteName = "getcard_effect";
			reveal.m_EffectReward.GetComponent<UISprite>().alpha = 0f;
			return popup;
		}

		/// <summary>The coupon event, on the popup the stage map opens: the 20 Mecanimals to choose from,
		/// "Meca0".."Meca19" with their owned and selected marks, the S-grade info and gauges, the four
		/// cards it deals, the car and the GetRalratro and Finish buttons. Its garage is set once the
		/// garage is built.</summary>
		static EventControl CouponEvent(Transform root, LobbyControl lobby, GameObject prefab)
		{
			PopupControl popup = Popup(root, "EventPopup");
			Transform window = popup.m_PopupObject.transform;
			EventControl coupon = popup.gameObject.AddComponent<EventControl>();
			coupon.m_LobbyControl = lobby;
			coupon.m_CardPrefab = prefab;
			coupon.m_CardItem = new CardItem[4];
			coupon.m_EventItem = new EventItem[20];
			for (int i = 0; i < 20; i++)
			{
				EventItem item = Button(window, "Meca" + i).AddComponent<EventItem>();
				item.m_MecaHold = Child<UISprite>(item.transform, "Hold").gameObject;
				item.m_MecaHold.GetComponent<UISprite>().spriteName = "event_meca_hold";
				item.m_SelectFrame = Child<UISprite>(item.transform, "Selected").gameObject;
				item.m_SelectFrame.GetComponent<UISprite>().spriteName = "event_meca_select";
				coupon.m_EventItem[i] = item;
				// Init hides only item 9: the first page, Meca0..Meca8, is all that shows at first.
				item.gameObject.SetActive(i < 9);
			}
			coupon.m_RightInfo = Many<UILabel>(window, "RightInfo", 6);
			coupon.m_StatusGage = Many<UISprite>(window, "StatusGage", 4);
			coupon.m_InfoLabel = Many<UILabel>(window, "Info", 2);
			coupon.m_EffectReward = Child<UISprite>(window, "EffectReward").gameObject;
			coupon.m_SelectBTN = Button(window, "GetRalratroButton");
			coupon.m_FinishBTN = Button(window, "EventFinishButton");
			coupon.m_Car = Child<UISprite>(window, "Car").gameObject;
			coupon.m_Car.GetComponent<UISprite>().spriteName = "getcard_car";
			coupon.m_MiddleL = Child(window, "MiddleL");
			coupon.m_MiddleR = Child(window, "MiddleR");
			return coupon;
		}
	}
}

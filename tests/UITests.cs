using UnityEngine;
using Xunit;

/// <summary>The game's popups and screens moved by NGUI tweens.</summary>
public class UITests
{
	static GameObject Widget(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.AddComponent<UISprite>();
		return go;
	}

	[Fact]
	public void PopupSlidesInAndOut()
	{
		PopupControl popup = null;
		Fresh.Scene(() =>
		{
			popup = new GameObject("Popup").AddComponent<PopupControl>();
			popup.m_PopupObject = Widget("Window", popup.transform);
			popup.m_PopupBG = Widget("BG", popup.transform);
			popup.m_OffPosition = new Vector3(0f, 800f, 0f);
			popup.m_PopupObject.transform.localScale = Vector3.zero;
			popup.m_PopupBG.GetComponent<UISprite>().alpha = 0f;
		});
		PlayerLoop.Frame();
		Assert.Equal(new Vector3(0f, 800f, 0f), popup.m_PopupObject.transform.localPosition);

		popup.PopupOn();
		PlayerLoop.Run(0.1f);
		Assert.InRange(popup.m_PopupObject.transform.localPosition.y, 1f, 799f);
		PlayerLoop.Run(0.1f);
		Assert.Equal(Vector3.zero, popup.m_PopupObject.transform.localPosition);
		Assert.Equal(Vector3.one, popup.m_PopupObject.transform.localScale);
		Assert.Equal(0.75f, popup.m_PopupBG.GetComponent<UISprite>().alpha, 3);

		popup.PopupOff();
		PlayerLoop.Run(0.2f);
		Assert.Equal(PopupControl.ePOPUP_RESULT.OK, popup.m_eResult);
		Assert.Equal(new Vector3(0f, 800f, 0f), popup.m_PopupObject.transform.localPosition);
		Assert.Equal(Vector3.zero, popup.m_PopupObject.transform.localScale);
		Assert.Equal(0f, popup.m_PopupBG.GetComponent<UISprite>().alpha, 3);
	}

	static MiniPopup MiniPopupScene()
	{
		MiniPopup mini = null;
		Fresh.Scene(() =>
		{
			Fresh.Sounds(6);
			mini = new GameObject("MiniPopup").AddComponent<MiniPopup>();
			mini.m_PopupWindow = Widget("Window", mini.transform);
			mini.m_PopupBG = Widget("BG", mini.transform);
			mini.m_PopupLabel = new GameObject("Label").AddComponent<UILabel>();
			mini.m_PopupBTN = new[] { Widget("OK", mini.transform), Widget("NO", mini.transform), Widget("Close", mini.transform) };
		});
		return mini;
	}

	[Fact]
	public void MiniPopupOkCallsBackAndCloses()
	{
		MiniPopup mini = MiniPopupScene();
		int calls = 0;
		mini.SetupPopup("Buy?", () => calls++);
		PlayerLoop.Run(0.2f);
		Assert.Equal("Buy?", mini.m_PopupLabel.text);
		Assert.True(mini.m_PopupBTN[0].activeSelf && mini.m_PopupBTN[1].activeSelf && !mini.m_PopupBTN[2].activeSelf);
		Assert.Equal(Vector3.one, mini.m_PopupWindow.transform.localScale);

		mini.OK();
		PlayerLoop.Run(0.2f);
		Assert.Equal(1, calls);
		Assert.Equal(Vector3.zero, mini.m_PopupWindow.transform.localScale);
		Assert.Equal(0f, mini.m_PopupWindow.GetComponent<UISprite>().alpha, 3);
	}

	[Fact]
	public void MiniPopupNoClosesWithoutCallingBack()
	{
		MiniPopup mini = MiniPopupScene();
		int calls = 0;
		mini.SetupPopup("Buy?", () => calls++);
		PlayerLoop.Run(0.2f);
		mini.NO();
		PlayerLoop.Run(0.2f);
		Assert.Equal(0, calls);
		Assert.Equal(Vector3.zero, mini.m_PopupWindow.transform.localScale);
	}

	class Receiver : MonoBehaviour
	{
		public int finished;
		void Arrived() { finished++; }
	}

	[Fact]
	public void TweenManagerCallsTheReceiverWhenThePositionTweenEnds()
	{
		Receiver receiver = null;
		GameObject card = null;
		Fresh.Scene(() =>
		{
			receiver = new GameObject("Receiver").AddComponent<Receiver>();
			card = Widget("Card", null);
		});
		Singleton<TweenManager>.Instance.TPBegin(card, 0.3f, new Vector3(100f, 0f, 0f), receiver.gameObject, "Arrived");
		PlayerLoop.Run(0.2f);
		Assert.Equal(0, receiver.finished);
		PlayerLoop.Run(0.1f);
		Assert.Equal(1, receiver.finished);
		Assert.Equal(new Vector3(100f, 0f, 0f), card.transform.localPosition);
		PlayerLoop.Run(0.2f);
		Assert.Equal(1, receiver.finished);
	}

	[Fact]
	public void LobbySetStateFadesTheOldScreenOutAndTheNewOneIn()
	{
		LobbyControl lobby = null;
		Fresh.Scene(() =>
		{
			lobby = new GameObject("LobbyControl").AddComponent<LobbyControl>();
			lobby.m_BGM = lobby.gameObject.AddComponent<AudioSource>();
			lobby.m_UIPanelObject = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				lobby.m_UIPanelObject[i] = new GameObject("Screen" + i);
				lobby.m_UIPanelObject[i].AddComponent<UIPanel>().alpha = 0f;
			}
		});
		PlayerLoop.Run(0.3f);
		UIPanel camp = lobby.m_UIPanelObject[0].GetComponent<UIPanel>(), map = lobby.m_UIPanelObject[1].GetComponent<UIPanel>();
		Assert.Equal(1f, camp.alpha, 3);

		lobby.SetState(LobbyControl.STATE.READY_STAGE);
		PlayerLoop.Run(0.1f);
		Assert.InRange(camp.alpha, 0.01f, 0.99f);
		PlayerLoop.Run(0.1f);
		Assert.Equal(0f, camp.alpha, 3);
		Assert.Equal(1f, map.alpha, 3);
		Assert.Equal(1, lobby.m_nLobbyState);
	}
}

/*
 * Checks the tween-driven UI in the lobby. Each test advances time with PlayerLoop.Run, reading
 * positions, scales and alphas partway through and at the end. The popups slide or scale in over
 * about 0.2 s, a TweenManager position tween calls its receiver by method name, and
 * LobbyControl.SetState cross-fades two panels.
 */
using UnityEngine;
using Xunit;

/// <summary>The game's popups and screens moved by NGUI tweens, in the lobby the host builds.</summary>
public class UITests
{
	[Fact]
	public void PopupSlidesInAndOut()
	{
		Fresh.Entered("Lobby");
		PopupControl popup = Host.Runner.Find("m_ExitPopup").GetComponent<PopupControl>();
		Transform window = popup.m_PopupObject.transform;
		UISprite background = popup.m_PopupBG.GetComponent<UISprite>();
		Assert.Equal(popup.m_OffPosition, window.localPosition);

		popup.PopupOn();
		PlayerLoop.Run(0.1f);
		// After 0.1 s the window is strictly between its off position and the origin; this range
		// assumes the off position's y is above 2.
		Assert.InRange(window.localPosition.y, 1f, popup.m_OffPosition.y - 1f);
		PlayerLoop.Run(0.1f);
		Assert.Equal(Vector3.zero, window.localPosition);
		Assert.Equal(Vector3.one, window.localScale);
		// Fully open means origin, scale one and a background alpha of 0.75; closing reverses all
		// three and records OK.
		Assert.Equal(0.75f, background.alpha, 3);

		popup.PopupOff();
		PlayerLoop.Run(0.2f);
		Assert.Equal(PopupControl.ePOPUP_RESULT.OK, popup.m_eResult);
		Assert.Equal(popup.m_OffPosition, window.localPosition);
		Assert.Equal(Vector3.zero, window.localScale);
		Assert.Equal(0f, background.alpha, 3);
	}

	[Fact]
	public void MiniPopupOkCallsBackAndCloses()
	{
		Fresh.Entered("Lobby");
		MiniPopup mini = Object.FindObjectOfType<MiniPopup>();
		int calls = 0;
		mini.SetupPopup("Buy?", () => calls++);
		PlayerLoop.Run(0.2f);
		Assert.Equal("Buy?", mini.m_PopupLabel.text);
		// A popup set up with a callback shows the first two buttons and hides the third.
		Assert.True(mini.m_PopupBTN[0].activeSelf && mini.m_PopupBTN[1].activeSelf && !mini.m_PopupBTN[2].activeSelf);
		Assert.Equal(Vector3.one, mini.m_PopupWindow.transform.localScale);

		// OK runs the callback once and closes the popup, while NO in the next test closes it
		// without calling.
		mini.OK();
		PlayerLoop.Run(0.2f);
		Assert.Equal(1, calls);
		Assert.Equal(Vector3.zero, mini.m_PopupWindow.transform.localScale);
		Assert.Equal(0f, mini.m_PopupWindow.GetComponent<UISprite>().alpha, 3);
	}

	[Fact]
	public void MiniPopupNoClosesWithoutCallingBack()
	{
		Fresh.Entered("Lobby");
		MiniPopup mini = Object.FindObjectOfType<MiniPopup>();
		int calls = 0;
		mini.SetupPopup("Buy?", () => calls++);
		PlayerLoop.Run(0.2f);
		mini.NO();
		PlayerLoop.Run(0.2f);
		Assert.Equal(0, calls);
		Assert.Equal(Vector3.zero, mini.m_PopupWindow.transform.localScale);
	}

	/// <summary>
	/// Arrived is private and is reached only through the method name given to TPBegin; finished
	/// counts the calls.
	/// </summary>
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
			card = new GameObject("Card");
		});
		// The 0.3 s tween hasn't called back at 0.2 s, calls once at 0.3 s with the card exactly
		// at (100, 0, 0), and doesn't call again afterwards.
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
		Fresh.Entered("Lobby");
		LobbyControl lobby = Object.FindObjectOfType<LobbyControl>();
		UIPanel camp = lobby.m_UIPanelObject[0].GetComponent<UIPanel>(), map = lobby.m_UIPanelObject[1].GetComponent<UIPanel>();
		Assert.Equal(1f, camp.alpha, 3);
		Assert.Equal(0f, map.alpha, 3);

		// READY_STAGE fades the camp panel out and the map panel in over 0.2 s, with a partial
		// alpha at 0.1 s, and sets the state to 1.
		lobby.SetState(LobbyControl.STATE.READY_STAGE);
		PlayerLoop.Run(0.1f);
		Assert.InRange(camp.alpha, 0.01f, 0.99f);
		PlayerLoop.Run(0.1f);
		Assert.Equal(0f, camp.alpha, 3);
		Assert.Equal(1f, map.alpha, 3);
		Assert.Equal(1, lobby.m_nLobbyState);
	}
}

/*
 * Exercises the game's server-facing jobs (the title's version check, the content bundle download
 * and coupon redemption) against a GameServer run on a free loopback port. Server picks the port,
 * points GAME_SERVER at it and returns the server, so each using block scopes one server. After a
 * block the tests set GAME_SERVER to an address where the test expects the connection to be
 * refused, which drives the error paths. Each test drives a Host.Runner with text commands such as
 * wait, send, type, click and show, then checks the returned text and PlayerPrefs.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>The jobs that talk to the game's servers, with the game-server stand-in started here on a
/// free loopback port.</summary>
public class ServerTests
{
	/// <summary>
	/// Name=value pairs handed to every Fresh call in this class; several match PlayerPrefs keys
	/// the tests read, such as Card and Service_Agree.
	/// </summary>
	static readonly string[] Returning = { "RalratroInventory=1", "TVEvent=2", "ADView=1", "ReviewEvent=1", "Tutorial=2", "Card=0", "Service_Agree=1" };

	/// <summary>The stand-in serving the shipped serials and content, with GAME_SERVER pointing at it.</summary>
	static GameServer Server(string version, string content = null)
	{
		// Binding port 0 lets the OS choose a free port, and the probe is stopped right away so
		// GameServer can bind that same port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// Runners that connect after this call reach this server; the offline cases later
		// overwrite the variable.
		Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + port);
		// With no content folder given, the default climbs four levels up from the test output
		// directory into src/Content.
		content = content ?? Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "src", "Content");
		return new GameServer(port, version, File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "serials.txt")), content);
	}

	/// <summary>
	/// A popup counts as open once its window reaches scale one; UITests shows a closed popup
	/// sitting at scale zero.
	/// </summary>
	static bool Open(string popup) { return Host.Runner.Find(popup).GetComponent<PopupControl>().m_PopupObject.transform.localScale == Vector3.one; }

	[Fact]
	public void TitleOpensTheNewVersionPopupOnlyForAnotherVersion()
	{
		// Server version 0.1.6 leaves the Version pref at 0 with no popup, while 0.1.7 below sets
		// it to 1 and shows New version.
		using (Server("0.1.6"))
		{
			Host.Runner host = Fresh.Host("Logo", Returning);
			host.Run("wait 4.5");
			Assert.Equal(0, PlayerPrefs.GetInt("Version"));
			Assert.DoesNotContain("New version", host.Run("wait 0.5", "show"));
		}
		using (Server("0.1.7"))
		{
			Host.Runner host = Fresh.Host("Logo", Returning);
			host.Run("wait 4.5");
			Assert.Equal(1, PlayerPrefs.GetInt("Version"));
			Assert.Contains("New version", host.Run("wait 0.5", "show"));
		}
	}

	[Fact]
	public void ContentDownloadsEachBundleThenStartsThePlayerDataAndRetriesAfterAnError()
	{
		using (Server("0.1.6"))
		{
			Host.Runner host = Fresh.Host("Logo", Returning);
			// Two 0.02 s steps show the counter at 0% of 2 bundles, and 0.2 s later it reaches
			// 100%, after which PlayerDataLoader is active and two bundle categories are
			// registered.
			Assert.Contains("Progress: 0% 2/2", host.Run("wait 0.02", "wait 0.02", "show"));
			Assert.Contains("Progress: 100% 2/2", host.Run("wait 0.2", "show"));
			Assert.True(GameObject.Find("PlayerDataLoader").activeSelf);
			Assert.Equal(2, AssetBundleManager.assetbundleCategory.Count);
		}
		// With the connection refused, the Error label gets text, a click retries and fails the
		// same way, and PlayerDataLoader never appears.
		Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:9");
		Host.Runner offline = Fresh.Host("Logo", Returning);
		offline.Run("wait 0.1");
		Assert.NotEqual("", Host.Runner.Find("Error").GetComponent<UILabel>().text);
		Assert.Contains("Error: Connection refused", offline.Run("click", "wait 0.1", "show"));
		Assert.Null(GameObject.Find("PlayerDataLoader"));
		// A bundle that the version file lists and the host lacks fails the download, and a tap
		// fetches it again.
		string content = Directory.CreateTempSubdirectory().FullName;
		// The version file lists a single bundle the server doesn't have yet, so the same offline
		// runner now gets 404 on the next click; writing an empty file makes the click after that
		// finish 1/1.
		File.WriteAllText(Path.Combine(content, "ResourceVersion.xml"), "<mr><ResourceVersion><path>http://game.example:8282/retry.unity3d</path><version>1</version><category>retry</category></ResourceVersion></mr>");
		using (Server("0.1.6", content))
		{
			Assert.Contains("Error: 404", offline.Run("click", "wait 0.1", "show"));
			Assert.Null(GameObject.Find("PlayerDataLoader"));
			File.WriteAllText(Path.Combine(content, "retry.unity3d"), "");
			Assert.Contains("Progress: 100% 1/1", offline.Run("click", "wait 0.1", "show"));
			Assert.True(GameObject.Find("PlayerDataLoader").activeSelf);
		}
	}

	/// <summary>
	/// Splits the serial at hyphens and types the four parts into Code0 to Code3, lowercasing only
	/// the first, e.g. AAAA-BBBB-CCCC-0001 types aaaa, BBBB, CCCC, 0001. A serial with fewer than
	/// four parts throws.
	/// </summary>
	static string Coupon(Host.Runner host, string open, string serial)
	{
		string[] part = serial.Split('-');
		host.Run("send StageSelect " + open, "type Code0 " + part[0].ToLowerInvariant(), "type Code1 " + part[1], "type Code2 " + part[2], "type Code3 " + part[3]);
		return host.Run("send StageSelect CouponResult", "wait 0.3", "show");
	}

	[Fact]
	public void CouponsOpenTheEventOrTheStickerPackOnceAndSayWhyOtherwise()
	{
		using (Server("0.1.6"))
		{
			Host.Runner host = Fresh.Entered("Lobby", Returning);
			// A fixed seed makes the card handed out repeatable, which the CardInventory002 checks
			// below depend on.
			UnityEngine.Random.seed = 2;
			Coupon(host, "InputCoupon", "AAAA-BBBB-CCCC-0001");
			Assert.True(Open("EventPopup"));
			string first = host.Run("show");
			Assert.Contains("Meca8", first);
			// The first page shows Meca8 but none of Meca9 to Meca19; two right turns reach
			// Meca19.
			Assert.DoesNotMatch(@"Meca(9|1\d)\b", first);
			string shown = host.Run("send EventPopup ChangePageR", "send EventPopup ChangePageR", "send EventPopup SeleteItem Meca19", "show");
			Assert.Contains("RightInfo0: 카이온(S등급)", shown);
			Assert.False(Host.Runner.Find("EventPopup").GetComponent<EventControl>().m_EventItem[0].gameObject.activeSelf);
			host.Run("send EventPopup ChangePageL", "send EventPopup ChangePageL", "send EventPopup SeleteItem Meca2", "send EventPopup GetRalratro GetRalratroButton", "wait 5");
			Assert.Equal(3, PlayerPrefs.GetInt("Card"));
			// Bit 8 is added to the existing bit 0, giving 257.
			Assert.Equal(1 | 1 << 8, PlayerPrefs.GetInt("RalratroInventory"));
			int third = PlayerPrefs.GetInt("CardInventory002");
			// The drawn card's index divided by 12 is 2, and its own bit is set in CardBook002.
			Assert.Equal(2, third / 12);
			Assert.Equal(1 << third, PlayerPrefs.GetInt("CardBook002") & 1 << third);
			Assert.Contains("EventFinishButton", host.Run("show"));
			host.Run("send EventPopup Finish EventFinishButton", "wait 0.3");
			Assert.False(Open("EventPopup"));
			Assert.Equal(0, PlayerPrefs.GetInt("EventState"));

			// Reusing a serial and an unknown serial give different results; the book coupon then
			// opens GetCardPopup, raises Card from 3 to 6 and sets StickerBook.
			Assert.Contains("Result: 이미 사용하신 쿠폰 번호를 입력하셨습니다!", Coupon(host, "InputCoupon", "AAAA-BBBB-CCCC-0001"));
			Assert.Contains("Result: 쿠폰 번호를 잘못 입력하셨습니다!", Coupon(host, "InputCoupon", "AAAA-BBBB-CCCC-9999"));
			Coupon(host, "InputBookCoupon", "BOOK-STIC-KERS-0001");
			Assert.True(Open("GetCardPopup"));
			Assert.Equal(6, PlayerPrefs.GetInt("Card"));
			Assert.Equal(1, PlayerPrefs.GetInt("StickerBook"));
		}
		Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:9");
		// With the connection refused, the coupon screen shows the transfer-error result.
		Assert.Contains("Result: 전송 오류.. 다시 시도해주세요.", Coupon(Fresh.Entered("Lobby", Returning), "InputCoupon", "AAAA-BBBB-CCCC-0002"));
	}
}

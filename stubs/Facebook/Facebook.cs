// Stand-in for the Facebook SDK (FB, FBResult, Facebook.HttpMethod, Facebook.MiniJSON): a plain
// local sign-in. FB.Login signs in the first player of the file named by the GAME_FB_PLAYERS
// setting (default the facebook.txt shipped beside this file; lines "id,name[,score]"), the other
// lines being the friends, and answers half a second later, as the login dialog would. FB.API answers
// the Graph paths the game asks from this state; anything else answers an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Facebook;
using Facebook.MiniJSON;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate(FBResult result);

	namespace MiniJSON
	{
		/// <summary>Parsing handed to System.Text.Json: objects become Dictionary&lt;string, object&gt;,
		/// arrays List&lt;object&gt;, whole numbers long, other numbers double.</summary>
		public static class Json
		{
			public static object Deserialize(string json)
			{
				if (json == null) return null;
				try
				{
					using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
				}
				catch (JsonException) { return null; }
			}

			static object Convert(JsonElement e)
			{
				switch (e.ValueKind)
				{
					case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
					case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
					case JsonValueKind.String: return e.GetString();
					case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
					case JsonValueKind.True: return true;
					case JsonValueKind.False: return false;
					default: return null;
				}
			}

			internal static string Serialize(object obj) { return JsonSerializer.Serialize(obj); }
		}
	}
}

public class FBResult
{
	public FBResult(string text, string error = null) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	class Player { public string id, name; public int? score; }

	static List<Player> players;
	static string scope;

	static List<Player> Players
	{
		get
		{
			if (players != null) return players;
			players = new List<Player>();
			string file = Environment.GetEnvironmentVariable("GAME_FB_PLAYERS") ?? Path.Combine(AppContext.BaseDirectory, "facebook.txt");
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					string[] part = line.Split(',');
					if (part.Length < 2) continue;
					int score;
					players.Add(new Player { id = part[0].Trim(), name = part[1].Trim(), score = part.Length > 2 && int.TryParse(part[2], out score) ? score : (int?)null });
				}
			return players;
		}
	}

	public static bool IsLoggedIn { get { return scope != null; } }
	static string UserId { get { return IsLoggedIn ? Players[0].id : ""; } }

	/// <summary>
	/// Calls onInitComplete at once, before returning, and never uses onHideUnity; the SDK calls
	/// back only once it has finished initializing.
	/// </summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null) { onInitComplete(); }

	public static void Login(string scope, FacebookDelegate callback = null)
	{
		new UnityEngine.GameObject("[Facebook login]").AddComponent<LoginDialog>().Open(scope, callback);
	}

	/// <summary>Signs the player in and answers half a second after the login was asked.</summary>
	class LoginDialog : UnityEngine.MonoBehaviour
	{
		string asked;
		FacebookDelegate callback;
		float opened;
		public void Open(string scope, FacebookDelegate callback) { asked = scope; this.callback = callback; opened = UnityEngine.Time.time; }
		void Update()
		{
			if (UnityEngine.Time.time - opened < 0.5f) return;
			if (Players.Count > 0) scope = asked;
			if (callback != null) callback(IsLoggedIn ? new FBResult(Json.Serialize(new Dictionary<string, object> { { "user_id", UserId } }))
				: new FBResult("", "no player to sign in"));
			Destroy(gameObject);
		}
	}

	public static void Logout() { scope = null; }

	static Dictionary<string, object> Person(Player p) { return new Dictionary<string, object> { { "id", p.id }, { "name", p.name } }; }

	/// <summary>
	/// The callback runs before API returns, answered from the local player list; the SDK calls
	/// back only after the Graph request completes.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		FBResult result = Answer(query, method, formData);
		if (callback != null) callback(result);
	}

	static FBResult Answer(string query, HttpMethod method, Dictionary<string, string> formData)
	{
		if (!IsLoggedIn) return new FBResult("", "not logged in");
		string path = query.Split('?')[0].TrimStart('/');
		Player me = Players[0];
		object reply = null;
		if (path == "me/permissions")
			reply = new Dictionary<string, object> { { "data", new List<object> { scope.Split(',').ToDictionary(s => s.Trim(), s => (object)1) } } };
		else if (path == "me" && method == HttpMethod.GET)
		{
			Dictionary<string, object> person = Person(me);
			person["friends"] = new Dictionary<string, object> { { "data", Players.Skip(1).Select(p => (object)Person(p)).ToList() } };
			reply = person;
		}
		else if (path == "me/scores" && method == HttpMethod.POST && formData != null && formData.ContainsKey("score"))
		{
			me.score = int.Parse(formData["score"]);
			reply = true;
		}
		else if (path == "app/scores")
			reply = new Dictionary<string, object> { { "data", Players.Where(p => p.score.HasValue).OrderByDescending(p => p.score.Value).Take(20)
				.Select(p => (object)new Dictionary<string, object> { { "score", p.score.Value }, { "user", Person(p) } }).ToList() } };
		else if (path.EndsWith("/picture") && Players.Any(p => p.id + "/picture" == path))
			reply = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", "http://graph.example/" + path + ".jpg" }, { "is_silhouette", false } } } };
		if (reply == null) return new FBResult("", "unsupported request: " + method + " " + query);
		return new FBResult(Json.Serialize(reply));
	}

	/// <summary>
	/// Shows no dialog: it only writes the message and recipients to the console and answers with a
	/// fixed request id of "1", where the SDK opens the request dialog.
	/// </summary>
	public static void AppRequest(string message, string[] to = null, string filters = "", string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		Console.WriteLine("[Facebook] request \"" + message + "\" to " + string.Join(",", to ?? new string[0]));
		if (callback != null) callback(new FBResult(Json.Serialize(new Dictionary<string, object> { { "request", "1" }, { "to", to } })));
	}

	/// <summary>
	/// Shows no dialog and posts nothing: it only writes the link name and link to the console,
	/// where the SDK opens the feed dialog.
	/// </summary>
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "")
	{
		Console.WriteLine("[Facebook] feed " + linkName + " " + link);
	}
}

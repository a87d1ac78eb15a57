/*
 * Connects the game to the Facebook SDK for login, the friend list, scores, profile pictures, app
 * requests and feed posts. Awake keeps the component disabled until FB.Init calls SetInit. An
 * existing session, or a finished login whose permission response has a "publish_actions" entry,
 * leads to OnLoggedIn, and APICallback then fills mFriends. SendScore posts a score and raises
 * IsRankChanged. GetScore keeps a one-shot callback that ScoresCallback runs after it rebuilds
 * mFriendsRank, and IsRanked searches that ranking by user id.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class FacebookManager : Singleton<FacebookManager>
{
	/// <summary>
	/// Holds whatever Util.DeserializeJSONFriends returns in APICallback, and stays null until that
	/// request succeeds.
	/// </summary>
	private List<object> mFriends;
	/// <summary>
	/// Keys are the "user" dictionaries from the scores response and values are their integer
	/// scores. The keys compare by reference, so IsRanked scans the entries instead of looking up a
	/// key.
	/// </summary>
	private Dictionary<object, int> mFriendsRank = new Dictionary<object, int>();
	/// <summary>
	/// Set true each time a score post completes; nothing in this class sets it back to false.
	/// </summary>
	public bool IsRankChanged = true;

	public Dictionary<object, int> FriendsRank
	{
		get
		{
			return this.mFriendsRank;
		}
		set
		{
			this.mFriendsRank = value;
		}
	}
	public List<object> Friends
	{
		get
		{
			return this.mFriends;
		}
		set
		{
			this.mFriends = value;
		}
	}

	private void Awake()
	{
		DontDestroyOnLoad (gameObject);

		// SetInit enables the component again once FB.Init completes.
		enabled = false;

		FB.Init(SetInit, OnHideUnity);
	}
	
	private void SetInit()
	{
		enabled = true;

		// An existing session goes straight to fetching friends without the permission check that
		// LoginCallback runs.
		if(FB.IsLoggedIn)
		{
			OnLoggedIn();
		}
	}
	
	private void OnHideUnity(bool isGameShown)
	{
		Util.Log("OnHideUnity");
		// Stops game time while the Facebook UI hides the game and restores normal speed when the
		// game is shown again.
		if(!isGameShown)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}
	
	public void Login()
	{
		// Mouse and touch input on every UICamera is turned off while the login dialog is open,
		// and LoginCallback turns it back on.
		UICamera[] cams = FindObjectsOfType<UICamera>();
		foreach(UICamera cam in cams)
		{
			cam.useMouse = false;
			cam.useTouch = false;
		}
		FB.Login("email,publish_actions", LoginCallback);
	}
	
	public void Logout()
	{
		FB.Logout();
	}
	
	public bool IsLoggedIn()
	{
		return FB.IsLoggedIn;
	}
	
	private void LoginCallback(FBResult result)
	{
		// Input comes back whether or not the login succeeded, so a cancelled login still leaves
		// the UI usable.
		UICamera[] cams = FindObjectsOfType<UICamera>();
		foreach(UICamera cam in cams)
		{
			cam.useMouse = true;
			cam.useTouch = true;
		}

		if(FB.IsLoggedIn)
		{
			CheckPermissions();
		}
	}

	private void CheckPermissions()
	{
		FB.API("/me/permissions", Facebook.HttpMethod.GET, PermissionCallback);
	}
	
	private void PermissionCallback(FBResult result)
	{
		// Only the first element of the "data" array is examined. The presence of a
		// "publish_actions" key is enough to continue, and its value is never read.
		Dictionary<string, object> json = Json.Deserialize(result.Text) as Dictionary<string, object>;
		object data;
		List<object> permissions = new List<object>();
		
		if(json.TryGetValue("data", out data))
		{
			permissions = (List<object>)data;
		}
		Dictionary<string, object> permission = (Dictionary<string, object>)permissions[0];
		object granted;
		if(permission.TryGetValue("publish_actions", out granted))
		{
			OnLoggedIn();
		}
	}
	
	private void OnLoggedIn()
	{
		// Asks for the user's id and name plus up to 150 friends, each with a name and id.
		FB.API("/me?fields=id,name,friends.limit(150).fields(name,id)",Facebook.HttpMethod.GET, APICallback);
	}
	
	private void APICallback(FBResult result)
	{
		if(result.Error != null)
		{
			Util.LogError(result.Error);
			return;
		}
		// An error returns before this line, so a failed request keeps the earlier friend list.
		mFriends = Util.DeserializeJSONFriends(result.Text);
	}

	public delegate void LoadPictureCallback(Texture texture);
	public void LoadPicture(string url, LoadPictureCallback callback)
	{
		// The given path returns JSON that holds the real picture URL. That URL is downloaded in a
		// second step, so the callback gets the texture on a later frame.
		FB.API(url, Facebook.HttpMethod.GET, delegate(FBResult result)
		{
			if(result.Error != null)
			{
				Debug.LogError(result.Error);
				return;
			}
			
			string pictureUrl = Util.DeserializePictureURLString(result.Text);
			StartCoroutine(LoadPictureEnumerator(pictureUrl, callback));
		});
	}
	
	IEnumerator LoadPictureEnumerator(string url, LoadPictureCallback callback)
	{
		WWW www = new WWW (url);
		yield return www;
		callback (www.texture);
	}
	
	private void MyPictureCallback(Texture texture)
	{
	}

	public void SendScore(int score)
	{
		// Does nothing when no one is logged in. The completion handler logs the response and
		// flags the ranking as changed without checking result.Error.
		if(FB.IsLoggedIn)
		{
			Dictionary<string, string> formD = new Dictionary<string, string>();
			formD.Add("score", score.ToString());
			
			FB.API ("/me/scores", Facebook.HttpMethod.POST, delegate (FBResult result) 
			{
				Util.Log ("Result: " + result.Text);

				IsRankChanged = true;
			}, formD);
		}
	}

	public delegate void RefreshCallback();
	/// <summary>
	/// Only one pending callback is kept, so a second GetScore call before the response replaces
	/// the first.
	/// </summary>
	private RefreshCallback mRefreshCallback;
	public void GetScore(RefreshCallback callback)
	{
		mRefreshCallback = callback;

		GetScore ();
	}

	private void GetScore()
	{
		FB.API ("/app/scores?fields=score,user.limit(20)", Facebook.HttpMethod.GET, ScoresCallback);
	}

	private void ScoresCallback(FBResult result)
	{
		if(result.Error != null)
		{
			Util.LogError(result.Error);
			return;
		}

		// The map is cleared only after an error-free response, so a failed refresh keeps the
		// previous ranking.
		mFriendsRank.Clear ();

		List<object> scores = Util.DeserializeScores (result.Text);
		foreach(object score in scores)
		{
			Dictionary<string, object> entry = (Dictionary<string, object>)score;
			Dictionary<string, object> user = (Dictionary<string, object>)entry["user"];

			int nScore = System.Convert.ToInt32(entry["score"]);
			mFriendsRank.Add(user, nScore);
		}

		if(mRefreshCallback != null)
		{
			mRefreshCallback();
			// Don't call twice
			mRefreshCallback = null;
		}
	}

	public bool IsRanked(string id)
	{
		// Compares the id with each user dictionary's "id" value through ToString, reading the
		// singleton instance's ranking.
		foreach(KeyValuePair<object, int> kv in Singleton<FacebookManager>.Instance.FriendsRank)
		{
			Dictionary<string, object> entry = (Dictionary<string, object>)kv.Key;
			if (id == entry["id"].ToString())
			{
				return true;
			}
		}
		return false;
	}

	public void SendAppRequest(string userId)
	{
		FB.AppRequest (
		   "hello",
		   new[] {userId},
		   "",
		   null,
		   null,
		   "GAME",
		   "TITLE",
		   AppRequestCallback
		   );
	}

		private void AppRequestCallback (FBResult result)
		{
				// Logs a cancel or a sent request; a response that has neither key logs nothing.
				if (result != null) {
						Dictionary<string, object> resultD = Json.Deserialize (result.Text) as Dictionary<string, object>;
						object value = 0;

						if (resultD.TryGetValue ("cancelled", out value)) {
								Util.Log ("Request cancelled");
						} else if (resultD.TryGetValue ("request", out value)) {
								Util.Log ("Request sent");
						}
				}
		}

	public void OnBragClicked()
	{
		Util.Log ("onBragClicked");
		// Opens the feed dialog with fixed link, name, caption, description and picture values,
		// and passes no callback, so the outcome is not observed.
		FB.Feed(
			"",
			"http://google.com/",
			"linkName",
			"linkCaption",
			"linkDescription",
			"http://www.friendsmash.com/images/logo_large.jpg",
			"",
			"",
			"",
			"");
	}
}

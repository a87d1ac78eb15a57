using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;

/// <summary>
/// Logging and the parsing of the Graph replies that FacebookManager and UIFriendsRank read.
/// </summary>
public static class Util
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}

	/// <summary>
	/// The friends.data list of the /me?fields=id,name,friends... reply; empty when there is none.
	/// </summary>
	public static List<object> DeserializeJSONFriends(string response)
	{
		Dictionary<string, object> responseObject = Json.Deserialize(response) as Dictionary<string, object>;
		object friendsH;
		List<object> friends = new List<object>();
		if (responseObject != null && responseObject.TryGetValue("friends", out friendsH))
		{
			friends = (List<object>)(((Dictionary<string, object>)friendsH)["data"]);
		}
		return friends;
	}

	/// <summary>
	/// The data.url of a picture reply.
	/// </summary>
	public static string DeserializePictureURLString(string response)
	{
		Dictionary<string, object> responseObject = Json.Deserialize(response) as Dictionary<string, object>;
		Dictionary<string, object> data = (Dictionary<string, object>)responseObject["data"];
		return (string)data["url"];
	}

	/// <summary>
	/// The data list of the /app/scores reply, each entry {score, user:{id, name}}.
	/// </summary>
	public static List<object> DeserializeScores(string response)
	{
		Dictionary<string, object> responseObject = Json.Deserialize(response) as Dictionary<string, object>;
		object scoresH;
		List<object> scores = new List<object>();
		if (responseObject != null && responseObject.TryGetValue("data", out scoresH))
		{
			scores = (List<object>)scoresH;
		}
		return scores;
	}

	/// <summary>
	/// 1st, 2nd, 3rd, 4th ... 11th, 12th, 13th ... 21st.
	/// </summary>
	public static string Ordinal(int number)
	{
		if (number % 100 >= 11 && number % 100 <= 13)
		{
			return number + "th";
		}
		switch (number % 10)
		{
		case 1:
			return number + "st";
		case 2:
			return number + "nd";
		case 3:
			return number + "rd";
		default:
			return number + "th";
		}
	}

	/// <summary>
	/// The Graph path of a user's picture, which FB.API answers with its data.url.
	/// </summary>
	public static string GetPictureURL(string id)
	{
		return "/" + id + "/picture?type=square&redirect=false";
	}
}

/*
 * Rebuilds a row of friend ranking units from FacebookManager's FriendsRank whenever the manager
 * flags a rank change while logged in.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIFriendsRank : MonoBehaviour
{
	public GameObject mFriendUnitForRankPrefab;
	
	void Start()
	{
	}
	
	void Update()
	{
		if (FB.IsLoggedIn && Singleton<FacebookManager>.Instance.IsRankChanged)
		{
			Refresh();
			Singleton<FacebookManager>.Instance.IsRankChanged = false;
		}
	}
	
	public void Refresh()
	{
		Singleton<FacebookManager>.Instance.GetScore(RefreshProcess);
	}
	
	void RefreshProcess()
	{
		// Old rows are removed first. Unity's Destroy takes effect at the end of the frame, so
		// childCount stays steady during this loop.
		for(int i = 0; i < transform.childCount; i++)
			Destroy(transform.GetChild(i).gameObject);
		
		int count = 1;
		foreach (KeyValuePair<object, int> pair in Singleton<FacebookManager>.Instance.FriendsRank)
		{
			Dictionary<string, object> friendInfo = (Dictionary<string, object>)pair.Key;
			
			string name = friendInfo["name"].ToString();
			string profileID = friendInfo["id"].ToString();
			
			SetUnit(count++, name, pair.Value, profileID);
		}
	}
	
	void SetUnit(int rank, string name, int score, string userId)
	{
		GameObject obj = (GameObject)GameObject.Instantiate(mFriendUnitForRankPrefab);
		UIFriendUnitForRank unit = obj.GetComponent<UIFriendUnitForRank>();
		
		unit.mProfileNameLabel.text = name;
		unit.mScoreLabel.text = AddComma(score.ToString());
		unit.mRankLabel.text = Util.Ordinal(rank);
		
		string pictureURL = Util.GetPictureURL(userId);
		Singleton<FacebookManager>.Instance.LoadPicture(pictureURL, unit.SetProfilePic);
		
		obj.transform.parent = this.transform;
		// Each rank steps 260 units to the right: rank 1 sits at x -390 and rank 2 at -130.
		obj.transform.localPosition = new Vector3(-650 + 260 * rank, -202, 0);
		obj.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Inserts a comma every three digits from the right, and the +i skips commas already added.
	/// For 1234567, inserting at 4 gives 1234,567, inserting at 1 gives 1,234,567, and then 9-11 is
	/// negative, so it returns.
	/// </summary>
	string AddComma(string number)
	{
		for(int i = 0; i < 100; i++) {
			if(number.Length - ((i + 1) * 3 + i)> 0) {
				number = number.Insert(number.Length - ((i + 1) * 3 + i), ",");
			}
			else {
				return number;
			}
		}
		return number;
	}
}

/*
 * Holds one ranking row's labels and picture; SetProfilePic is the callback that fills the
 * picture.
 */
using UnityEngine;

public class UIFriendUnitForRank : MonoBehaviour
{
	public UILabel mRankLabel;
	public UILabel mProfileNameLabel;
	public UILabel mScoreLabel;
	public UITexture mProfilePicture;
	
	public void SetProfilePic(Texture texture)
	{
		mProfilePicture.mainTexture = texture;
	}
}

/*
 * Runs one Facebook operation, chosen by action, when clicked while the component is enabled: wall
 * share, friend invite, friend query, a gift, or opening a fixed page; Unknown only logs an error.
 */
using UnityEngine;
using Facebook;

public class FacebookAction : MonoBehaviour
{
	public enum Action { Unknown, Share, Invite, Query, Gift, Url }
	public Action action = Action.Unknown;
	public FBGifts gift;
	public int num = 1;

	private void OnClick()
	{
		if (enabled)
		{
			switch (action)
			{
				case Action.Share:
					FacebookInitialize.Utils.ShareToMyWall(true);
					break;
				case Action.Invite:
					FacebookInitialize.Utils.InviteMyFriends();
					break;
				case Action.Query:
					FacebookInitialize.Utils.GetAppUserInMyFriends(false);
					break;
				case Action.Gift:
					// Sends a one-entry gift map, gift to num, to the fixed user id.
					FacebookInitialize.Gifting.SendGiftToMyFriend("1", new System.Collections.Generic.Dictionary<FBGifts, int>() { { gift, num } });
					break;
				case Action.Url:
					Application.OpenURL("https://www.facebook.com/examplegamepage");
					break;
				default:
					Debug.LogError("Unknown Facebook action!");
					break;
			}
		}
	}
}

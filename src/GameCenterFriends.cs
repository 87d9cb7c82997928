///
/// GameCenter Friends.
///

using System;
using UnityEngine;

/// <summary>
/// On each enable, asks the Social API for the local user's friends when logged in and logs every
/// friend's name.
/// </summary>
public class GameCenterFriends : MonoBehaviour
{
	void OnEnable()
	{
		if (GameCenterInitialize.IsLoggedIn)
		{
			// GC Friends
			GetFriends();
		}
	}

	// ----- Friends ----- //
	void GetFriends()
	{
		Social.localUser.LoadFriends(onLoadFriends);
	}
	
	void onLoadFriends(bool success)
	{
		Debug.Log("onLoadFriends: success = " + success);
		// Logs whatever friend list the local user holds, whether or not loading succeeded.
		foreach (var item in Social.localUser.friends)
		{
			Debug.Log("friend = " + item.userName);
		}
	}
}

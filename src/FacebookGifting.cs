/*
 * Keeps a stored bin of received gifts and gift requests keyed by sender id, fills it from the
 * user's app requests, and sends gifts or gift requests through the request dialog. QueryGifts
 * loads or creates the bin before asking the server, and Bin is set nowhere else, so it must run
 * before the send callbacks or ReceiveGiftFromMyFriend touch Bin. onQueryGifts sorts each item
 * into Reqs or Gifts and deletes it on the server. Each send method has its own busy flag, cleared
 * in its callback, and reports success through doAction.
 */
using Facebook;
using Facebook.MiniJSON;
using System.Collections.Generic;
using UnityEngine;

public class FacebookGifting
{
	public FBGiftsBin Bin;

	public void QueryGifts(bool force = false)
	{
		if (Bin == null)
		{
			Bin = xDataPrefs.GetClassInstance<FBGiftsBin>("FBGiftsBin");
			if (Bin == null)
			{
				// A new bin gets one marker entry in each dictionary and is stored under the key
				// it was looked up by.
				Bin = new FBGiftsBin();
				Bin.Gifts.Add("FBGiftsInited", true);
				Bin.Reqs.Add("FBReqsInited", true);
				xDataPrefs.SetClassInstance<FBGiftsBin>("FBGiftsBin", Bin);
			}
		}
		// Only one query runs at a time. onQueryGifts clears the flag first, so a failed parse still allows
		// the next query.
		if (!isQuerying)
		{
			if (FacebookInitialize.IsLoggedIn || force)
			{
				isQuerying = true;
				Debug.Log("QueryGifts...");
				FB.API("/me/apprequests", HttpMethod.GET, onQueryGifts);
			}
		}
	}

	bool isQuerying;
	void onQueryGifts(FBResult result)
	{
		isQuerying = false;
		Debug.Log("QueryGifts:");
		Dictionary<string, object> data;
		if (result.TryParse(out data))
		{
			var ary = data["data"].ToFBList();
			// An empty list leaves the bin unchanged.
			if (ary.Count <= 0)
				return;
			foreach (var item in ary)
			{
				var fbItem = item.ToFBGift();
				// Items whose data holds the request key, as RequestGiftFromMyFriend sends, go to
				// Reqs; all others count as gifts.
				var dict = fbItem.data.ContainsKey(FBGifts.request) ? Bin.Reqs : Bin.Gifts;
				if (dict.ContainsKey(fbItem.from_id))
				{
					// Only the newest item per sender is kept: a stored item from time 5 is
					// replaced by one from time 8, but one from time 3 is dropped.
					if (dict[fbItem.from_id].ToFBGift().created_time < fbItem.created_time)
						dict[fbItem.from_id] = Json.Serialize(item);
				}
				else dict.Add(fbItem.from_id, Json.Serialize(item));
				// Every parsed item is deleted on the server, including ones dropped as older.
				FacebookInitialize.Utils.DeleteRequest(fbItem.req_id);
			}
		}
	}

	bool isSending;
	public bool SendGiftToMyFriend(string user_id, Dictionary<FBGifts, int> gifts, System.Action<bool> action = null)
	{
		// Returns false without sending while a send is open or the user is not logged in.
		if (!isSending && FacebookInitialize.IsLoggedIn)
		{
			if (string.IsNullOrEmpty(user_id))
			{
				Debug.LogWarning("[giftGiftToMyFriend] user_id is null or empty.");
				return false;
			}
			if (gifts == null)
			{
				Debug.LogWarning("[giftGiftToMyFriend] gifts is null.");
				return false;
			}
			// Set only after the checks pass, so bad input never leaves the flag stuck.
			isSending = true;
			Debug.Log("SendGiftToMyFriend...");
			var title = Localization.Localize("FB-giftGift-Title");
			var array = new string[gifts.Count];
			var i = 0;
			foreach (var g in gifts)
			{
				// The key is built from the enum's number and a plural suffix: a gift numbered 2
				// with count 3 reads key "FB-Gifts-2s" and fills in 3; count 1 reads "FB-Gifts-2".
				array[i] = string.Format(Localization.Localize(string.Format("FB-Gifts-{0}{1}", (int)g.Key, g.Value == 1 ? string.Empty : "s")), g.Value);
				i++;
			}
			// Two gifts read "A and B" inside the localized message.
			var message = string.Format(Localization.Localize("FB-giftGift-Message"), string.Join(" and ", array));
			var data = gifts.ToFBGiftData();
			FB.AppRequest(message: message, to: new[] { user_id }, data: data, title: title, callback: result =>
			{
				isSending = false;
				Debug.Log("giftGiftToMyFriend:");
				Dictionary<string, object> d;
				if (result.TryParse(out d))
				{
					if (d.ContainsKey("cancelled"))
					{
						Debug.Log("gift gift cancelled.");
					}
					else if (d.ContainsKey("request") && d.ContainsKey("to"))
					{
						// A successful gift answers that friend's pending request, so it is
						// dropped from Reqs.
						Bin.Reqs.Remove(user_id);
						doAction(action, true);
						return;
					}
				}
				doAction(action, false);
			});
			// True means the dialog was opened; the outcome arrives later through action.
			return true;
		}
		return false;
	}

	bool isRequesting;
	public bool RequestGiftFromMyFriend(string user_id, System.Action<bool> action = null)
	{
		if (!isRequesting && FacebookInitialize.IsLoggedIn)
		{
			if (string.IsNullOrEmpty(user_id))
			{
				Debug.LogWarning("[RequestGiftFromMyFriend] user_id is null or empty.");
				return false;
			}
			isRequesting = true;
			Debug.Log("RequestGiftFromMyFriend...");
			var title = Localization.Localize("FB-RequestGift-Title");
			var message = Localization.Localize("FB-RequestGift-Message");
			// Marks the request with the request key, which routes it into Reqs on the receiving
			// side.
			var data = new Dictionary<FBGifts, int>() { { FBGifts.request, 1 } }.ToFBGiftData();
			FB.AppRequest(message: message, to: new[] { user_id }, data: data, title: title, callback: result =>
			{
				isRequesting = false;
				Debug.Log("RequestGiftFromMyFriend:");
				Dictionary<string, object> d;
				if (result.TryParse(out d))
				{
					if (d.ContainsKey("cancelled"))
					{
						Debug.Log("Request gift cancelled.");
					}
					else if (d.ContainsKey("request") && d.ContainsKey("to"))
					{
						doAction(action, true);
						return;
					}
				}
				doAction(action, false);
			});
			return true;
		}
		return false;
	}

	public bool ReceiveGiftFromMyFriend(string user_id, out FBGift gift)
	{
		// Removing the entry lets each stored gift be claimed only once.
		if (Bin.Gifts.ContainsKey(user_id))
		{
			gift = Bin.Gifts[user_id].ToFBGift();
			Bin.Gifts.Remove(user_id);
			return true;
		}
		else
		{
			gift = null;
			return false;
		}
	}

	void doAction<T>(System.Action<T> action, T result)
	{
		if (action != null)
			action(result);
	}
}

///
/// Utils for Facebook APIs, ex:
/// Share, Post, Invite, etc.
///

using System;
using System.Linq;
using System.Collections.Generic;
using Facebook;
using Lanbenex;

public class FacebookUtils
{
	/// <summary>
	/// Set when a share starts and cleared in its callback; while it is true, ShareToMyWall returns
	/// false instead of starting a second request. isPosting does the same for PostToMyWall, and
	/// isInviting is shared by both invite methods, so only one invite can be pending.
	/// </summary>
	bool isSharing = false;
	bool isPosting = false;
	bool isInviting = false;

	/// <summary>
	/// Starts a friends-and-scores fetch with no completion callback; it does nothing if the user
	/// is not logged in when this object is built.
	/// </summary>
	public FacebookUtils()
	{
		// Init FriendsAndScores
		GetFriendsAndScores(null);
	}

	public void OpenAppWeb()
	{
		// Opens the app center page for the configured FB.AppId.
		UnityEngine.Application.OpenURL(string.Format("https://www.facebook.com/appcenter/{0}", FB.AppId));
	}

	/// <summary>
	/// Packs named queries into the JSON object string that the fql endpoint takes as a multiquery,
	/// e.g. {query1: A, query2: B} becomes {"query1":"A","query2":"B"}; keys and values are
	/// inserted as is, in the dictionary's enumeration order.
	/// </summary>
	string Multiquery(Dictionary<string, string> dict)
	{
		List<string> itemList = new List<string>();
		foreach (var item in dict)
		{ 
			itemList.Add(string.Format(@"""{0}"":""{1}""", item.Key, item.Value));
		}
		return string.Format("{{{0}}}", string.Join(",", itemList.ToArray()));
	}

	// ----- Share or Post ----- //
	enum SPType
	{
		Share, Post
	}
	/// <summary>
	/// Time of the last rewarded share, kept in xDataPrefs under the Facebook section;
	/// onShareOrPost compares it with network time to decide whether a reward is given.
	/// </summary>
	public DateTime ShareDT
	{
		get { return xDataPrefs.Get<DateTime>("Facebook", "ShareDT"); }
		set { xDataPrefs.Set("Facebook", "ShareDT", value); }
	}

	/// <summary>
	/// Returns true when a share request was started, and false when one is already pending or the
	/// login, app link or logo URL is missing. The outcome arrives later through action, which gets
	/// true only if the response parsed and contains an id.
	/// </summary>
	public bool ShareToMyWall(bool frictionless, int reward = 0, Action<bool> action = null)
	{
		if (!isSharing && FacebookInitialize.IsLoggedIn && 
		    !string.IsNullOrEmpty(FacebookInitialize.AppLink) && 
		    !string.IsNullOrEmpty(FacebookInitialize.AppLogoUrl))
		{
			isSharing = true;
			UnityEngine.Debug.Log("ShareToMyWall...");
			
			FacebookDelegate onCallback = delegate(FBResult result) {
				isSharing = false;
				UnityEngine.Debug.Log("ShareToMyWall:");
				
				Dictionary<string, object> dict;
				// A response counts as success only when it parses to a dictionary with an id key;
				// a cancelled dialog or an error response goes to the else branch.
				if (result.TryParse(out dict) && dict.ContainsKey("id"))
				{
					onShareOrPost(SPType.Share, reward);
					doAction(action, true);
				}
				else
				{
					// Passing no reward makes onShareOrPost show the failure alert instead of
					// starting the reward flow.
					onShareOrPost(SPType.Share);
					doAction(action, false);
				}
			};
			
			// Frictionless posts straight to the feed through the Graph API and shows the activity
			// indicator; the dialog path shows Facebook's own UI instead. In both cases doAction
			// hides the indicator when the callback runs.
			if (frictionless) {
				UIManager.Instance.ShowActivityIndicator();
				FeedFrictionless(onCallback);
			} else {
				FeedDialog(onCallback);
			}
			return true;
		}
		return false;
	}

	void FeedFrictionless(FacebookDelegate onCallback)
	{
		FB.API("/me/feed", HttpMethod.POST, onCallback, 
			new Dictionary<string, string> {
					{ "message", Localization.Localize("FB-Share-Message") },
					{ "link", FacebookInitialize.AppLink } 
			}
		);
	}

	void FeedDialog(FacebookDelegate onCallback)
	{
		FB.Feed (string.Empty, FacebookInitialize.AppLink, 
		        Localization.Localize("FB-Share-Name"), 
		        Localization.Localize("FB-Share-Caption"), 
		        Localization.Localize("FB-Share-Description"), 
		        FacebookInitialize.AppLogoUrl, 
		        string.Empty, string.Empty, string.Empty, string.Empty, null, onCallback);
	}

	// to Reward Coins
	public DateTime PostDT
	{
		get { return xDataPrefs.Get<DateTime>("Facebook", "PostDT"); }
		set { xDataPrefs.Set("Facebook", "PostDT", value); }
	}

	/// <summary>
	/// Uploads the image bytes as a photo whose caption is the localized message plus the app link;
	/// returns false without sending if a post is pending or the login or app link is missing.
	/// </summary>
	public bool PostToMyWall(byte[] bytes, int reward = 0, Action<bool> action = null)
	{
		if (!isPosting && FacebookInitialize.IsLoggedIn && !string.IsNullOrEmpty(FacebookInitialize.AppLink))
		{
			isPosting = true;
			UnityEngine.Debug.Log("PostToMyWall...");
			
			FacebookDelegate onCallback = delegate(FBResult result) {
				isPosting = false;
				UnityEngine.Debug.Log("PostToMyWall:");
				
				Dictionary<string, object> dict;
				if (result.TryParse(out dict) && dict.ContainsKey("id"))
				{
					onShareOrPost(SPType.Post, reward);
					doAction(action, true);
				}
				else
				{
					onShareOrPost(SPType.Post);
					doAction(action, false);
				}
			};
			
			UnityEngine.WWWForm form = new UnityEngine.WWWForm();
			form.AddField("message", Localization.Localize("FB-Share-Message") + "\n" + FacebookInitialize.AppLink);
			// The bytes are sent as a multipart form field, so they must hold an encoded image
			// such as a PNG.
			form.AddBinaryData("image", bytes);
			UIManager.Instance.ShowActivityIndicator();
			FB.API("/me/photos", HttpMethod.POST, onCallback, form);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// A non-null reward means the share or post succeeded, even when the reward is zero: the OK
	/// alert still shows and the date check still runs, but the coin change is skipped. A null
	/// reward shows the failure alert.
	/// </summary>
	void onShareOrPost(SPType spType, int? reward = null)
	{
		if (reward != null)
		{
			UIManager.Instance.ShowAlert(string.Empty, "FB-Share-OK", "OK", delegate() {
				ADManager.Singleton.PlayHavenRequestContent("click_share_on_facebook");
				// Reward Coins...
				NetworkTime.Run((datetime) => {
					if (datetime != null) {
						// Both enum values overwrite this default, so MaxValue is only a fallback.
						DateTime _DT = DateTime.MaxValue;
						switch (spType)
						{
						case SPType.Share:
							_DT = ShareDT;
							break;
						case SPType.Post:
							_DT = PostDT;
							break;
						}
						// The stored date and the coins change together, and only when
						// NetworkTime.IsNewDay returns true for the previous date; shares and
						// posts keep separate dates.
						if (NetworkTime.IsNewDay(_DT)) {
							switch (spType)
							{
							case SPType.Share:
								ShareDT = (DateTime)datetime;
								break;
							case SPType.Post:
								PostDT = (DateTime)datetime;
								break;
							}
							if (reward.Value != 0) {
								// The reward is negated before the call, so a reward of 50 is
								// passed as -50.
								DataManager.Instance.DecreaseCoins(-reward.Value);
							}
						}
					}
				});
			});
		}
		else
		{
			UIManager.Instance.ShowAlert("FB-Share-Failed");
		}
	}

	// ----- Get Friends ----- //
	List<object> AppUserInMyFriends = new List<object>();
	List<object> AllMyFriends = new List<object>();
	
	/// <summary>
	/// Returns the cached list at once and refreshes it when the query answers, so the first call
	/// after login gets whatever was cached before, often an empty list. Without login or force it
	/// returns a new empty list.
	/// </summary>
	public List<object> GetAppUserInMyFriends(bool force = false)
	{
		if (FacebookInitialize.IsLoggedIn || force)
		{
			UnityEngine.Debug.Log("GetAppUserInMyFriends...");
			FB.API ("/fql", HttpMethod.GET, delegate(FBResult result) {
				UnityEngine.Debug.Log("GetAppUserInMyFriends:");
				
				Dictionary<string, object> dict;
				if (result.TryParse(out dict)) {
					// Clears the list object that earlier callers hold, then replaces the field
					// with a new list, so callers must call again to see the fresh data.
					AppUserInMyFriends.Clear();
					AppUserInMyFriends = dict["data"].ToFBList();
					
					UnityEngine.Debug.Log("The latest count of AppUserInMyFriends is " + AppUserInMyFriends.Count);
				}
			}, new Dictionary<string, string> {
				{"q", "SELECT uid, name, pic_square FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1 = me()) AND is_app_user = 1"}
			});
			return AppUserInMyFriends;
		}
		return new List<object>();
	}

	/// <summary>
	/// Same pattern as GetAppUserInMyFriends but covers all friends; after each successful refresh
	/// every friend's picture is downloaded and saved to disk.
	/// </summary>
	public List<object> GetAllMyFriends(bool force = false)
	{
		if (FacebookInitialize.IsLoggedIn || force)
		{
			UnityEngine.Debug.Log("GetAllMyFriends...");
			FB.API ("/fql", HttpMethod.GET, delegate(FBResult result) {
				UnityEngine.Debug.Log("GetAllMyFriends:");
				
				Dictionary<string, object> dict;
				if (result.TryParse(out dict)) {
					AllMyFriends.Clear();
					AllMyFriends = dict["data"].ToFBList();
					
					UnityEngine.Debug.Log("The latest count of AllMyFriends is " + AllMyFriends.Count);

					// Fetch And Save Images
					GetAllMyFriendsFBImage();
				}
			}, new Dictionary<string, string> {
				{"q", "SELECT uid, name, pic_square FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1 = me())"}
			});
			return AllMyFriends;
		}
		return new List<object>();
	}

	// ----- Invite ----- //
	public void InviteMyFriends()
	{
		if (isInviting) return;
		
		if (FacebookInitialize.IsLoggedIn)
		{
			isInviting = true;
			UnityEngine.Debug.Log("InviteMyFriends...");
			
			FacebookDelegate onCallback = delegate(FBResult result) {
				isInviting = false;
				UnityEngine.Debug.Log("InviteMyFriends:");

				Dictionary<string, object> dict;
				// A cancelled dialog is only logged; success needs both the request and to keys
				// and shows the OK alert. A result that does not parse only clears isInviting.
				if (result.TryParse(out dict)) {
					if (dict.ContainsKey("cancelled")) {
						UnityEngine.Debug.Log("Invited friends cancelled.");
					} else if (dict.ContainsKey("request") && dict.ContainsKey("to")) {
						List<object> uids = dict["to"].ToFBList();
						UnityEngine.Debug.Log(string.Format("Invited {0} friends.", uids.Count));
						UIManager.Instance.ShowAlert("FB-Invite-OK");
					}
				}
			};
			
			// Recipients are picked in the dialog, filtered to app_non_users; no recipient list is
			// passed.
			FB.AppRequest(Localization.Localize("FB-Invite-Message"), null, 
			              "app_non_users", null, null, string.Empty, 
			              Localization.Localize("FB-Invite-Title"), onCallback);
		}
	}
	
	public void InviteMyFriend(string uid)
	{
		if (isInviting) return;
		
		if (FacebookInitialize.IsLoggedIn)
		{
			isInviting = true;
			UnityEngine.Debug.Log("InviteMyFriend...");
			string myTitle = Localization.Localize("FB-Invite-Title");
			
			FacebookDelegate onCallback = delegate(FBResult result) {
				isInviting = false;
				UnityEngine.Debug.Log("InviteMyFriend:");

				Dictionary<string, object> dict;
				if (result.TryParse(out dict)) {
					if (dict.ContainsKey("cancelled")) {
						UnityEngine.Debug.Log(string.Format("Invited friend [uid:{0}] cancelled.", uid));
					} else if (dict.ContainsKey("request") && dict.ContainsKey("to")) {
						List<object> uids = dict["to"].ToFBList();
						UnityEngine.Debug.Log(string.Format("Invited friend [uid:{0}] succeed.", uids[0].ToString()));
						UIManager.Instance.ShowAlert("FB-Invite-OK");
					}
				}
			};
			
			// The single uid is passed as the recipient list, and the success log reports the
			// first entry of to.
			FB.AppRequest(Localization.Localize("FB-Invite-Message"), new string[] {uid}, 
			              "app_non_users", null, null, string.Empty, myTitle, onCallback);
		}
	}

	// ----- Scores ----- //
	void FQL(string multiquery, Action<Dictionary<string, object>> onComplete)
	{
		// Runs a query through the fql endpoint and passes the parsed dictionary to onComplete; if
		// parsing fails, or onComplete is null, nothing is called.
		FB.API ("/fql", HttpMethod.GET, delegate(FBResult result) {
			UnityEngine.Debug.Log("FQL:");
			
			Dictionary<string, object> dict;
			if (result.TryParse(out dict) && onComplete != null)
			{
				onComplete(dict);
			}
		}, new Dictionary<string, string> {
			{"q", multiquery}
		});
	}

	/// <summary>
	/// Joins each score row, up to the length of the shorter list, to the user row whose uid is its
	/// user_id, and merges the pair into one dictionary. A key that appears in both rows would throw.
	/// </summary>
	void AnalyzeScores(List<Dictionary<string, object>> scores, string multiquery, Action onComplete)
	{
		FQL(multiquery, (response) => {
			UnityEngine.Debug.Log("AnalyzeScores:");
			// The response data holds one result set per named query in request order, so list[0]
			// is query1 (scores) and list[1] is query2 (users); both callers build their queries
			// in that order.
			List<object> list = response["data"].ToFBList();
			List<object> score_list = list[0].ToFBDict()["fql_result_set"].ToFBList();
			List<object> user_list = list[1].ToFBDict()["fql_result_set"].ToFBList();
			
			// The target list is cleared only when the response arrives, so it keeps its old rows
			// until then; on a parse failure it is left as it was and onComplete never runs.
			scores.Clear();
			for (int i = 0; i < Math.Min(score_list.Count, user_list.Count); i++)
			{
				Dictionary<string, object> one = new Dictionary<string, object>();
				foreach (var item in score_list[i].ToFBDict())
				{
					one.Add(item.Key, item.Value);
				}
				// Both ids are turned into strings before comparing, so matching does not depend
				// on how each result set types them.
				foreach (var item in user_list.Find(u => u.ToFBDict()["uid"].ToString() == one["user_id"].ToString()).ToFBDict())
				{
					one.Add(item.Key, item.Value);
				}
				scores.Add(one);
			}
			UnityEngine.Debug.Log("The count of Scores is " + scores.Count);
			
			if (onComplete != null) onComplete();
		});
	}

	/// <summary>
	/// Filled by GetAllScores: one row per app score, highest first, each holding user_id, value,
	/// uid, name and pic_square.
	/// </summary>
	public List<Dictionary<string, object>> AllScores = new List<Dictionary<string, object>>();
	
	public void GetAllScores(Action onComplete)
	{
		if (FacebookInitialize.IsLoggedIn)
		{
			UnityEngine.Debug.Log("GetAllScores...");
			Dictionary<string, string> query = new Dictionary<string, string> {
				{"query1", "SELECT user_id, value FROM score WHERE app_id = app() ORDER BY value DESC"},
				{"query2", "SELECT uid, name, pic_square FROM user WHERE uid IN (SELECT user_id FROM #query1)"}
			};
			string multiquery = Multiquery(query);
			AnalyzeScores(AllScores, multiquery, onComplete);
		}
	}

	/// <summary>
	/// Same row shape as AllScores, but only for the player and their friends.
	/// </summary>
	public List<Dictionary<string, object>> FriendsScores = new List<Dictionary<string, object>>();

	public void GetFriendsScores(Action onComplete)
	{
		if (FacebookInitialize.IsLoggedIn)
		{
			UnityEngine.Debug.Log("GetFriendsScores...");
			Dictionary<string, string> query = new Dictionary<string, string> {
				{"query1", "SELECT user_id, value FROM score WHERE (user_id IN (SELECT uid2 FROM friend WHERE uid1 = me()) OR user_id = me()) AND app_id = app() ORDER BY value DESC"},
				{"query2", "SELECT uid, name, pic_square FROM user WHERE uid IN (SELECT user_id FROM #query1)"}
			};
			string multiquery = Multiquery(query);
			AnalyzeScores(FriendsScores, multiquery, onComplete);
		}
	}
	
	/// <summary>
	/// Holds the player and every friend: users with a score first, by descending value, then users
	/// without one, given a value of -1.
	/// </summary>
	public List<Dictionary<string, object>> FriendsAndScores = new List<Dictionary<string, object>>();

	public void GetFriendsAndScores(Action onComplete)
	{
		if (FacebookInitialize.IsLoggedIn)
		{
			UnityEngine.Debug.Log("GetFriendsAndScores...");
			Dictionary<string, string> query = new Dictionary<string, string> {
				{"query1", "SELECT uid, name, pic_square FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1 = me()) OR uid = me() ORDER BY uid"},
				{"query2", "SELECT user_id, value FROM score WHERE user_id IN (SELECT uid FROM #query1) AND app_id = app() ORDER BY value DESC"}
			};
			string multiquery = Multiquery(query);

			FQL(multiquery, (response) => {
				UnityEngine.Debug.Log("GetFriendsAndScores:");
				List<object> list = response["data"].ToFBList();
				// Here query1 returns users and query2 returns scores, the reverse of
				// AnalyzeScores, so list[0] is the user set.
				List<object> user_list = list[0].ToFBDict()["fql_result_set"].ToFBList();
				List<object> score_list = list[1].ToFBDict()["fql_result_set"].ToFBList();

				FriendsAndScores.Clear();
				// Dictionary<uid, dict>
				Dictionary<string, Dictionary<string, object>> dict = new Dictionary<string, Dictionary<string, object>>();
				// Starts with every uid and drops each one that has a score; the uids left over
				// get the placeholder rows below.
				List<string> userMaySetLast = new List<string>();
				for (int i = 0; i < user_list.Count; i++)
				{
					var one = user_list[i].ToFBDict();
					var one_uid = one["uid"].ToString();
					// Add throws if the user set repeats a uid.
					dict.Add(one_uid, one);
					userMaySetLast.Add(one_uid);
				}
				Dictionary<string, object> scoreHash = new Dictionary<string, object>();
				for (int i = 0; i < score_list.Count; i++)
				{
					Dictionary<string, object> one = new Dictionary<string, object>();
					var one_score = score_list[i].ToFBDict();
					
					foreach (var item in one_score)
					{
						one.Add(item.Key, item.Value);
					}
					string uid = one_score["user_id"].ToString();
					// Looks up the user by the score's user_id; query2 selects only scores of uids
					// returned by query1.
					foreach (var item in dict[uid])
					{
						one.Add(item.Key, item.Value);
					}
					userMaySetLast.Remove(uid);
					FriendsAndScores.Add(one);
				}
				// Users who may set score lastly
				foreach (var uid in userMaySetLast)
				{
					Dictionary<string, object> one = new Dictionary<string, object>();
					one.Add("user_id", uid);
					// -1 marks a user with no score. Example: users A, B and C with scores C 30
					// and A 10 give the rows C 30, A 10, then B -1.
					one.Add("value", -1);
					foreach (var item in dict[uid])
					{
						one.Add(item.Key, item.Value);
					}
					FriendsAndScores.Add(one);
				}

				UnityEngine.Debug.Log("The count of FriendsAndScores is " + FriendsAndScores.Count);
				
				if (onComplete != null) onComplete();
			});
		}
	}

	/// <summary>
	/// Reads the player's scores and, if the list is empty, posts 0 so the player has a score
	/// entry. force skips the login check, and the private reportScore is used so that no second
	/// login check is made.
	/// </summary>
	public void InitMyScore(bool force = false)
	{
		if (FacebookInitialize.IsLoggedIn || force)
		{
			UnityEngine.Debug.Log("InitMyScore...");
			FB.API("/me/scores", HttpMethod.GET, (result) => {
				Dictionary<string, object> dict;
				if (result.TryParse(out dict)) {
					UnityEngine.Debug.Log("InitMyScore:");
					List<object> data = dict["data"].ToFBList();
					if (data.Count == 0)
					{	
						reportScore(0, (success) => {
							UnityEngine.Debug.Log(string.Format("Init Score to FB: {0}", success));
						});
					}
				}
			}, (Dictionary<string, string>)null);
		}
	}

	public void ReportScore(float score, Action<bool> callback = null)
	{
		if (FacebookInitialize.IsLoggedIn)
		{
			reportScore (score, callback);
		}
	}

	/// <summary>
	/// Posts the score as a string field. callback gets the parsed success flag and is not called
	/// if the response does not parse as a bool.
	/// </summary>
	void reportScore(float score, Action<bool> callback = null)
	{
		UnityEngine.Debug.Log("ReportScore...");
		FB.API("/me/scores", HttpMethod.POST, delegate(FBResult result) {
			UnityEngine.Debug.Log("ReportScore:");

			// {success: true}
			bool success;
			if (result.TryParse(out success) && callback != null)
			{	
				callback(success);
			}
		}, new Dictionary<string, string> {
			{"score", score.ToString()}
		});
	}

	// ----- Requests ----- //
	public void DeleteRequest(string id)
	{
		if (FacebookInitialize.IsLoggedIn)
		{
			UnityEngine.Debug.Log("DeleteRequest...");
			// Sends a Graph API delete for the object with the given id, such as an app request.
			FB.API("/" + id, HttpMethod.DELETE, (result) => {
				UnityEngine.Debug.Log("DeleteRequest:");
				
				Dictionary<string, object> dict;
				if (result.TryParse(out dict)) {
				}
			}, (Dictionary<string, string>)null);
		}
	}
	
	/// <summary>
	/// Downloads each cached friend's pic_square through InitCoroutine and writes it to disk under
	/// that friend's uid, where GetFBImage can load it later.
	/// </summary>
	void GetAllMyFriendsFBImage()
	{
		AllMyFriends.ForEach((obj) => {
			
			var dict = obj.ToFBDict();
			string uid = dict["uid"].ToString();
			string name = dict["name"].ToString();
			string urlpath = dict["pic_square"].ToString();
			
			InitCoroutine.FetchAndShowRemoteImage(urlpath, (texture) => {
				UnityEngine.Debug.Log(string.Format("[uid:{0}][name:{1}] FBImage is OK", uid, name));
				SaveFBImage(uid, texture);
			});
		});
	}
	
	/// ----- FB Image ----- ///
	string ImageFilePath(string id) {
		// Files live under persistentDataPath/TEMP with an FB_ prefix, apart from the GC_ files
		// written by GameCenterInitialize.
		return string.Format("{0}/TEMP/FB_{1}.jpg", UnityEngine.Application.persistentDataPath, id);
	}

	public void SaveFBImage(string uid, UnityEngine.Texture2D texture)
	{
		// The path built for "temp" is used only to get the TEMP directory, which CreateDirectory
		// creates if it is missing.
		System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(ImageFilePath("temp")));
		// The bytes are PNG-encoded though the name ends in .jpg; LoadImage in GetFBImage decodes
		// either format.
		System.IO.File.WriteAllBytes(ImageFilePath(uid), texture.EncodeToPNG());
	}

	public UnityEngine.Texture2D GetFBImage(string id)
	{
		if (System.IO.File.Exists(ImageFilePath(id)))
		{
			// The 1x1 size is replaced by the decoded image's size when LoadImage succeeds.
			UnityEngine.Texture2D texture = new UnityEngine.Texture2D(1, 1);
			texture.LoadImage(System.IO.File.ReadAllBytes(ImageFilePath(id)));
			return texture;
		}
		UnityEngine.Debug.Log(string.Format("No FBImage for [uid:{0}] {1}", id, ImageFilePath(id)));
		return null;
	}

	/// <summary>
	/// Runs the caller's callback, if there is one, and always hides the activity indicator
	/// afterwards.
	/// </summary>
	void doAction<T>(Action<T> action, T result)
	{
		if (action != null) action(result);
		UIManager.Instance.HideActivityIndicator();
	}
}

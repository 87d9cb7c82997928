using Facebook;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives Facebook enabling, login and session data from one singleton component. Enjoy asks the
/// user to enable Facebook if needed and then calls Initialize, which stores the caller's action in
/// fbcallback and starts a FacebookLogin component on the singleton's object. OnLoggedIn finishes
/// the attempt: on success it fetches app info, starts gift, score and friend queries, and
/// completes after user info and picture load; on failure it completes at once. isInited stays null
/// until OnLoggedIn runs, and IsLoggedIn also needs permissible and the SDK's login state.
/// </summary>
public class FacebookInitialize : MonoBehaviour
{
	public bool EditorAutoLogin;
	public string TestAccessToken;
	public int RewardFBLogin;
	public static FacebookInitialize Singleton { get; private set; }
	public static FacebookUtils Utils = new FacebookUtils();
	public static FacebookGifting Gifting = new FacebookGifting();
	public static bool permissible = true;
	public static bool? isInited = null;

	void Awake()
	{
		if (Singleton == null)
		{
			Singleton = this;
		}
		else
		{
			// Removes only the duplicate component, not its GameObject, so the first instance
			// stays the singleton.
			Destroy(this);
			return;
		}
		Debug.Log(">>>Awake::FacebookInitialize<<<");
	}

	public static bool IsEnabled
	{
		get
		{
			return xDataPrefs.Get<bool>("Facebook", "IsEnabled");
		}
		set
		{
			xDataPrefs.Set("Facebook", "IsEnabled", value);
		}
	}

	public static int LoginCount
	{
		get
		{
			return xDataPrefs.Get<int>("Facebook", "LoginCount");
		}
		set
		{
			xDataPrefs.Set("Facebook", "LoginCount", value);
		}
	}

	public static void Enjoy(System.Action action = null)
	{
		if (IsEnabled)
		{
			Initialize(action);
		}
		else
		{
			// Passes an empty callback; on Yes, AskEnjoy sets IsEnabled and calls Enjoy again,
			// which then reaches Initialize.
			AskEnjoy(b => {}, action);
		}
	}

	public static void AskEnjoy(System.Action<bool> callback, System.Action action = null)
	{
		Lanbenex.UIManager.Instance.ShowConform(string.Empty, "EnableFacebook", "Yes", "No", () =>
		{
			IsEnabled = true;
			callback(true);
			Enjoy(action);
		}, () =>
		{
			IsEnabled = false;
			callback(false);
		});
	}

	static FacebookLogin fblogin;
	static System.Action fbcallback;
	public static void Initialize(System.Action action = null)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			// Each call replaces the stored action, so only the latest one runs when login ends.
			fbcallback = action;
			// The login component is added once to the singleton's object and reused; Singleton
			// must already be set by Awake.
			if (!fblogin)
			{
				fblogin = Singleton.gameObject.AddComponent<FacebookLogin>();
			}
			fblogin.Initialize();
		}
		else
		{
			// Offline, the action is not stored and never runs.
			Debug.LogError("[FB] Internet is not reachable!");
		}
	}

	public static bool IsInited
	{
		// Only null counts as not inited, so this turns true after a failed login as well.
		get { return isInited != null; }
	}

	public static bool IsLoggedIn
	{
		get { return FB.IsLoggedIn && IsInited && permissible; }
	}

	public void OnLoggedIn(bool IsOK)
	{
		if (IsOK)
		{
			GetAppInfo();
			Gifting.QueryGifts(true);
			Utils.InitMyScore(true);
			Utils.GetAppUserInMyFriends(true);
			Utils.GetAllMyFriends(true);
			GetUserInfo(() =>
			{
				// Runs once the picture has loaded, or at once when the user info is already cached or
				// /me fails, so the login always completes.
				isInited = true;
				LoginCount++;
				Debug.Log("[FB][LoginCount]: " + LoginCount);
				if (fbcallback != null)
					fbcallback();
				Lanbenex.UIManager.Instance.HideActivityIndicator();
				// The reward is given only when the count first reaches 1, passed negated to
				// DecreaseCoins.
				if (LoginCount == 1)
				{
					DataManager.Instance.DecreaseCoins(-RewardFBLogin);
					Lanbenex.UIManager.Instance.ShowAlert(string.Format(Localization.Localize("FBLoginRewardMsg"), RewardFBLogin));
				}
			});
		}
		else
		{
			// Sets false rather than null, so IsInited becomes true while IsLoggedIn still depends
			// on the SDK's login state.
			isInited = false;
			if (fbcallback != null)
				fbcallback();
			Lanbenex.UIManager.Instance.HideActivityIndicator();
		}
	}

	static Dictionary<string, object> AppInfos = new Dictionary<string, object>();
	static string GetAppInfoValueByKey(string key)
	{
		// A missing key gives an empty string instead of throwing.
		return AppInfos.ContainsKey(key) ? AppInfos[key].ToString() : string.Empty;
	}
	public static string AppLink { get { return GetAppInfoValueByKey("link"); } }
	public static string AppLogoUrl { get { return GetAppInfoValueByKey("logo_url"); } }
	void GetAppInfo()
	{
		// Fetched while the cache is empty; a failed answer leaves it empty, so the next login asks
		// again. AppLink and AppLogoUrl return an empty string until the result arrives.
		if (AppInfos.Count == 0)
		{
			Debug.Log("GetAppInfo...");
			FB.API("/app", HttpMethod.GET, result =>
			{
				Debug.Log("GetAppInfo:");
				Debug.Log(result);
				Dictionary<string, object> infos;
				if (result.TryParse(out infos))
				{
					AppInfos = infos;
				}
			});
		}
	}

	public static Texture2D UserImage {get; private set;}
	static Dictionary<string, object> UserInfos = new Dictionary<string, object>();
	static string GetUserInfoValueByKey(string key)
	{
		return UserInfos.ContainsKey(key) ? UserInfos[key].ToString() : string.Empty;
	}
	public static string UserName { get { return GetUserInfoValueByKey("name"); } }
	void GetUserInfo(System.Action onComplete = null)
	{
		if (UserInfos.Count == 0)
		{
			Debug.Log("GetUserInfo...");
			FB.API("/me", HttpMethod.GET, result =>
			{
				Debug.Log("GetUserInfo:");
				Debug.Log(result);
				Dictionary<string, object> infos;
				if (result.TryParse(out infos))
				{
					UserInfos = infos;
					if (!string.IsNullOrEmpty(FB.UserId)) {
						// The picture is saved under the user id before completion; with no user
						// id the step is skipped.
						InitCoroutine.FetchAndShowRemoteImage(FBImageUrl(FB.UserId), texture => {
							UserImage = texture;
							Utils.SaveFBImage(FB.UserId, texture);
							if (onComplete != null)
								onComplete();
						});
					}
					else if (onComplete != null)
						onComplete();
				}
				else if (onComplete != null)
					onComplete();
			});
		}
		else if (onComplete != null)
			onComplete();
	}

	public static string FBImageUrl(string id)
	{
		// Builds the square profile picture address for the given user id.
		return string.Format("http://graph.facebook.com/{0}/picture?type=square", id);
	}
}

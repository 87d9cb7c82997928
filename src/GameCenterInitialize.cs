///
/// Unified Social GC|GPGS.
///

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using com.tinylabproductions.u3d_gps_bridge;

/// <summary>
/// Signs in to Google Play game services through the bridge Client, keeps IsLoggedIn in step with
/// its connection events, and forwards score, achievement and UI calls to it.
/// </summary>
public class GameCenterInitialize : MonoBehaviour
{
	Client client;
	/// <summary>
	/// One callback slot each: every ReportScore or ReportProgress call replaces the previous
	/// callback, and each result event goes to whichever callback was set last.
	/// </summary>
	Action<bool> onSubmitScore;
	Action<bool> onUnlockAchievement;

	public static GameCenterInitialize Singleton { get; private set; }
	void Awake()
	{
		// The first instance becomes Singleton; a later one removes this component and returns.
		if (Singleton == null) Singleton = this;
		else { Destroy(this); return; }
		
		Debug.Log(">>>Awake::GameCenterInitialize<<<");
	}

	void Start()
	{
		
	}

	public static bool IsLoggedIn { get; private set; }

	/// <summary>
	/// Uses Singleton, so an instance must have run Awake before this is called; without reachable
	/// internet it only logs an error and IsLoggedIn keeps its value.
	/// </summary>
	public static void Initialize()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			Singleton.Login();
		}
		else
		{
			Debug.LogError("[GC|GPGS|AGS] Internet is not reachable!");
		}
	}

	void Login()
	{
		Debug.Log("[GC|GPGS|AGS] Authenticating...");
		InitGPGS();
	}

	void InitGPGS()
	{
		client = new Client();
		
		// An unsupported device reports a failed login at once and registers no callbacks.
		if (!client.supported)
		{
			Debug.LogWarning(
				"Play game services client on this device is not available: "+ client.serviceStatus
			);
			onAuthenticate(false);
			return;
		}
		
		// Every connection event sets IsLoggedIn from client.connected, not from which event
		// fired, so a disconnect after sign-in also sets it to false.
		client.callbacks.OnConnected += delegate() {
			Debug.Log ("[GPGS] OnConnected");
			onAuthenticate(client.connected);
		};
		client.callbacks.OnDisconnected += delegate() {
			Debug.Log("[GPGS] OnDisconnected");
			onAuthenticate(client.connected);
		};
		client.callbacks.OnSignIn += delegate() {
			Debug.Log("[GPGS] OnSignIn");
			onAuthenticate(client.connected);
		};
		client.callbacks.OnSignInFailed += delegate() {
			Debug.Log("[GPGS] OnSignInFailed");
			onAuthenticate(client.connected);
		};
		client.callbacks.OnConnectionFailed += delegate(int errorCode) {
			Debug.Log("[GPGS] OnConnectionFailed: " + errorCode);
			onAuthenticate(client.connected);
		};
		
		client.callbacks.OnSubmitScore += (result) => {
			if (onSubmitScore != null) onSubmitScore (result);
		};
		client.callbacks.OnUnlockAchievement += (result) => {
			if (onUnlockAchievement != null) onUnlockAchievement (result);
		};
		
		if (!client.connected)
		{
			client.connect();
		}
	}

	void onAuthenticate(bool success)
	{
		Debug.Log("Authenticated: success = " + success);
		// On success, all achievements are reported and GetAllMyFriends is called.
		IsLoggedIn = success;
		if (success)
		{
			AchievementsManager.ReportAll();
			GetAllMyFriends();
		}
	}

	Dictionary<string, IUserProfile> AllMyFriends = new Dictionary<string, IUserProfile>();

	/// <summary>
	/// Returns the cached dictionary when logged in and a new empty one otherwise.
	/// </summary>
	public Dictionary<string, IUserProfile> GetAllMyFriends()
	{
		if (IsLoggedIn)
		{
			Debug.Log("GetAllMyFriends...");
			Debug.LogWarning("Not Support for Android");
			return AllMyFriends;
		}
		return new Dictionary<string, IUserProfile>();
	}

	/// ----- GC Image ----- ///
	string ImageFilePath(string id) {
		return string.Format("{0}/TEMP/GC_{1}.jpg", Application.persistentDataPath, id);
	}
	
	public void SaveGCImage(string id, Texture2D texture)
	{
		// Same directory step as SaveFBImage; files here get a GC_ prefix and hold PNG bytes.
		System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(ImageFilePath("temp")));
		System.IO.File.WriteAllBytes(ImageFilePath(id), texture.EncodeToPNG());
	}
	
	public Texture2D GetGCImage(string id)
	{
		if (System.IO.File.Exists(ImageFilePath(id)))
		{
			Texture2D texture = new Texture2D(1, 1);
			texture.LoadImage(System.IO.File.ReadAllBytes(ImageFilePath(id)));
			return texture;
		}
		Debug.Log(string.Format("No GCImage for [uid:{0}] {1}", id, ImageFilePath(id)));
		return null;
	}

	/// ----- ReportScore ReportProgress ----- ///
	public void ReportScore(long score, string board, Action<bool> callback = null)
	{
		// Returns silently when logged out or when board is empty; callback is not stored or
		// called then.
		if (!IsLoggedIn || string.IsNullOrEmpty(board))
		{
			return;
		}

		Debug.Log(string.Format("ReportScore [{0}] to [{1}]", score, board));

		onSubmitScore = callback;
		client.submitScore(board, score);
	}
	
	/// <summary>
	/// As 2014.05.22, Achievements call this function
	/// </summary>
	/// <param name="achievementID"></param>
	/// <param name="progress"></param>
	public void ReportProgress(string achievementID, double progress, Action<bool> callback = null)
	{
		if (!IsLoggedIn || string.IsNullOrEmpty(achievementID))
		{
			return;
		}

		Debug.Log(string.Format("ReportProgress [{0}] to [{1}]", progress, achievementID));

		onUnlockAchievement = callback;
		// progress is only logged; the achievement is unlocked outright.
		client.unlockAchievement(achievementID);
	}

	/// ----- UI ----- ///
	public void ShowLeaderboardUI(string leaderboardId = "")
	{
		if (IsLoggedIn)
		{
			Debug.Log(string.Format("Show Leaderboard UI [{0}]", leaderboardId));

			// Show All
			if (string.IsNullOrEmpty(leaderboardId))
				client.showLeaderBoards();
			else
				client.showLeaderboard(leaderboardId);
		}
	}
	
	public void ShowAchievementsUI()
	{
		if (IsLoggedIn)
		{
			Debug.Log("Show Achievements UI");
			client.showAchievements();
		}
	}

	/// ----- Singleton ----- ///
	public static string UserId { get { return Social.localUser.id; } }
	
	/// <summary>
	/// Only avaliable after getting user info
	/// </summary>
	public static Texture2D UserImage {
		get {
			var image = Social.localUser.image;
			// Only a 256x256 image counts as loaded; any other size returns null.
			if (image != null && image.width == 256 && image.height == 256) {
				return image;
			} else {
				return null;
			}
		}
	}
}

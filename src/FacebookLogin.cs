/*
 * Drives one Facebook sign-in attempt: Initialize runs FB.Init once per component, logs in if
 * needed, then queries /me/permissions, and reports the result to
 * FacebookInitialize.Singleton.OnLoggedIn through Finish. A timeout timer, started on entry and
 * restarted between stages, shows an alert and calls Finish(false) if a stage stalls. Each
 * callback continues only while FacebookInitialize.isInited is null. Consecutive failures persist
 * in xDataPrefs and disable Facebook once they reach disableAfterInitFailed.
 */
using UnityEngine;
using Facebook;

using System.Collections.Generic;
using System;

using Lanbenex;

public class FacebookLogin : MonoBehaviour
{
	#region Helpers
	
	/// <summary>
	/// Joined with commas for FB.Login; each entry must also be a key in the first /me/permissions
	/// record for the check to pass.
	/// </summary>
	[SerializeField] List<string> Permissions = new List<string> { "publish_actions" };
	public float timeout = 15f;
	public int disableAfterInitFailed = 3;
	
	void Start()
	{
	}
	
	/// <summary>
	/// Stored in xDataPrefs, so the failure streak survives restarts.
	/// </summary>
	int InitFailed { get { return xDataPrefs.Get<int>("Facebook", "InitFailed"); } set { xDataPrefs.Set("Facebook", "InitFailed", value); } }
	bool? isInited { get { return FacebookInitialize.isInited; } set { FacebookInitialize.isInited = value; } }
	/// <summary>
	/// Null starts the timer; a result closes it. True resets InitFailed to 0, false increments it;
	/// with the default 3, the third failure in a row disables Facebook.
	/// </summary>
	bool? initOutcome { set {
		if (value == null)
		{
			if (initTimer != null) initTimer.Start();
		}
		else
		{
			if (initTimer != null) initTimer.Close();
			if (value == true)
			{
				InitFailed = 0;
			}
			else
			{
				InitFailed++;
				if (InitFailed >= disableAfterInitFailed)
				{
					Debug.Log("Facebook init to much fail.");
					FacebookInitialize.IsEnabled = false;
				}
			}
		}
	} }
	
	public void Initialize()
	{
		if (FacebookInitialize.IsEnabled)
		{
			UIManager.Instance.ShowActivityIndicator();
			
			initTimer = InitCoroutine.Timer(timeout, delegate
			{
				UIManager.Instance.HideActivityIndicator();
				UIManager.Instance.ShowAlert(string.Empty, "FacebookLoginTimeout", "OK", delegate { Finish(false); });
			}, ICTType.Idle, true);
			
			// Must follow the initTimer assignment, since setting initOutcome to null starts that
			// timer.
			isInited = null; initOutcome = null;
			
			Debug.Log("Facebook enabled.");
			// FB.Init runs only on this component's first attempt; later attempts go straight to
			// the login stage.
			if (!inited)
			{
				Debug.Log("FB.Init");
				FB.Init(onInitComplete, onHideUnity);
			}
			else afterInitComplete();
		}
		else
		{
			Debug.Log("Facebook disabled.");
			FinishDisabled();
		}
	}
	
	bool inited;
	ICT initTimer;
	
	void onInitComplete()
	{
		Debug.Log("FB.Init completed");
		inited = true;
		afterInitComplete();
	}
	
	void onHideUnity(bool isGameShown)
	{
		Debug.Log("Is game showing? " + isGameShown);
	}
	
	void afterInitComplete()
	{
		// Once isInited is no longer null, a late callback starts no further stage.
		if (isInited == null)
		{
			initTimer.Restart();
			Login();
		}
	}
	
	#endregion
	
	#region Login
	
	int CheckPermissions = 1;
	int checkPermissions;
	
	void Login()
	{
		// Reset here, not in login(), so the re-login retry in onPermissions still counts.
		checkPermissions = 0;
		if (FB.IsLoggedIn) onLoggedIn(); else login();
	}
	
	void login()
	{
		Debug.Log("FB.Login");
		FB.Login(string.Join(",", Permissions.ToArray()), onLogin);
	}
	
	void onLogin(FBResult result)
	{
		Debug.Log("FB.Login completed");
		
		if (result.TryParse())
		{
			if (FB.IsLoggedIn)
			{			
				Debug.Log(FB.UserId);
				
				if (isInited == null)
				{
					initTimer.Restart();
					
					onLoggedIn();
				}
			}
			else
			{
				Debug.Log("User cancelled login");
				
				Finish(false);
			}
		}
		else
		{
			Finish(false);
		}
	}
	
	void onLoggedIn()
	{
		Debug.Log("CheckPermissions...");
		
		FB.API("/me/permissions", HttpMethod.GET, onPermissions);
	}
	
	void Finish(bool IsOK)
	{
		initOutcome = IsOK;
		
		FacebookInitialize.Singleton.OnLoggedIn(IsOK);
	}
	void FinishDisabled()
	{
		InitFailed = 0;
		
		FacebookInitialize.Singleton.OnLoggedIn(false);
	}
	
	void onPermissions(FBResult result)
	{
		Debug.Log("CheckPermissions:");
		
		// Stopped rather than restarted because the outcome may wait on a user alert.
		if (isInited == null) initTimer.Stop(); else return;
		
		bool IsOK = false;
		
		Dictionary<string, object> dict;
		if (result.TryParse(out dict))
		{
			Dictionary<string,object> permissions = dict["data"].ToFBList()[0].ToFBDict();
			
			List<string> unpermitted = new List<string>();
			foreach (var p in Permissions)
				if (!permissions.ContainsKey(p)) unpermitted.Add(p);
			
			if (unpermitted.Count == 0) IsOK = true;
		}
		
		if (IsOK)
		{
			FacebookInitialize.permissible = true;
			Finish(true);
		}
		else if (++checkPermissions <= CheckPermissions)
		{
			// With CheckPermissions 1, the first failed check makes the count 1 and retries after
			// logout; a second makes it 2 and falls to the failure alert.
			UIManager.Instance.ShowAlert(string.Empty, "FB-Permissions", "OK", delegate
			{
				FB.Logout();
				initTimer.Start();
				login();
			});
		}
		else
		{
			Debug.Log("Permissions check failed.");
			
			UIManager.Instance.HideActivityIndicator();
			UIManager.Instance.ShowAlert(string.Empty, "FB-PermissionsFail", "OK", delegate
			{
				FacebookInitialize.permissible = false;
				Finish(false);
			});
		}
	}

	#endregion
}

using UnityEngine;
using System.Collections;
using SponsorPay;
using System;

public class SponsorPayInitialize : MonoBehaviour
{

	// ASSIGN THE VALUES CORRESPONDING TO YOUR APP!!!
	public String[] ios = { "AppId", "SecurityToken" };
	public String[] android = { "AppId", "SecurityToken" };
	public string customCurrencyName = "CustomCurrencyName";

	public bool showNotification = true;

	static public SponsorPayInitialize Singleton{get; private set;}

	private SponsorPayPlugin sponsorPayPlugin = null;

	// VCS:
	// When enter background, request new coins immediately will cause a EXCEPTION, which we catch-up with Exception-EventHandler.
	// Then we delay 2^tag seconds(maximum error-tag is 6) to request new coins repeatedly.
	// After reward processing or exceed MaximumError, we reset error-tag to -1(unable).

	private bool vcsCoroutine = false;
	private int vcsTag = -1;

	void Awake()
	{
		if(!Singleton) {
			DontDestroyOnLoad(gameObject);
			Singleton = this;
		} else {
			Destroy(this);
		}
	}

	void Start()
	{


		gameObject.AddComponent("SponsorPayPluginMonoBehaviour");
		sponsorPayPlugin = SponsorPayPluginMonoBehaviour.PluginInstance;

		if (sponsorPayPlugin != null) {

			String IFA = SystemInfo.deviceUniqueIdentifier;
			#if UNITY_IPHONE
			sponsorPayPlugin.Start (ios [0], IFA, ios [1]); 
			#endif
			#if UNITY_ANDROID 
			sponsorPayPlugin.Start (android [0], IFA, android [1]);
			#endif

			sponsorPayPlugin.OnNativeExceptionReceived += OnNativeExceptionReceivedFromSDK;

			sponsorPayPlugin.OnDeltaOfCoinsReceived += OnSPDeltaOfCoinsReceived;
			sponsorPayPlugin.OnDeltaOfCoinsRequestFailed += OnSPDeltaOfCoinsRequestFailed;

			sponsorPayPlugin.OnBrandEngageRequestResponseReceived += OnSPBrandEngageResponseReceived;
			sponsorPayPlugin.OnBrandEngageRequestErrorReceived += OnSPBrandEngageErrorReceived;
			sponsorPayPlugin.OnBrandEngageResultReceived += OnMBEResultReceived;

			sponsorPayPlugin.OnOfferWallResultReceived += OnOFWResultReceived;

			sponsorPayPlugin.ShowVCSNotifications (showNotification);

			sponsorPayPlugin.ShowBrandEngageRewardNotification (showNotification);


			Debug.Log("[SponsorPay] Initialized.");
			
		}
		else
		{
			Debug.LogError("[SponsorPay] Uninitialized.");
		}
	}



	IEnumerator RequestNewCoinsCoroutine (float delay) {
		yield return new WaitForSeconds(delay);
		sponsorPayPlugin.RequestNewCoins();
		vcsTag ++;
		vcsCoroutine = false;
	}

	private void createVCSCoroutine() {
		if(vcsTag != -1 && !vcsCoroutine) {
			// We set MaximumError vcsTag = 6, which means We delay 64 seconds totally. That's enough.
			if(vcsTag <= 6) {
				float delay = Mathf.Pow(2f, vcsTag);
				StartCoroutine("RequestNewCoinsCoroutine", delay);
				vcsCoroutine = true;
			} else {
				vcsTag = -1;
				vcsCoroutine = false;
			}
		}
	}
	
	void OnApplicationPause(bool isPause){
		if (sponsorPayPlugin != null) {
			 
			if (isPause) {
				vcsTag = -1;
				if (vcsCoroutine){
					StopCoroutine("RequestNewCoinsCoroutine");
					vcsCoroutine = false;
				}
			} else {
				vcsTag = 0;
				createVCSCoroutine();
			}
		}
	}
	
	//--------------SponsorPay SDK event handlers

	void OnNativeExceptionReceivedFromSDK(string message)
	{
		Debug.LogError("[SponsorPay][SDK]: " + message);
	}

	
	//VCS

	void OnSPDeltaOfCoinsReceived(double deltaOfCoins, string lastTransactionId)
	{
		string debugMessage = String.Format("Delta of coins request succeeded.\n" +
		                                      "Delta of coins: {0}\nTransaction ID: {1}", deltaOfCoins.ToString(), lastTransactionId);
		Debug.Log("[SponsorPay][VCS]: " + debugMessage);

		OnReward(deltaOfCoins, lastTransactionId);

		createVCSCoroutine();
	}
	
	void OnSPDeltaOfCoinsRequestFailed(RequestError error)
	{
		string debugMessage = String.Format("Delta of coins request failed.\n" +
		                                      "Error Type: {0}\nError Code: {1}\nError Message: {2}",
		                                      error.Type, error.Code, error.Message);
		Debug.LogWarning("[SponsorPay][VCS]: " + debugMessage);

		createVCSCoroutine();
	}

	private  string LastTransactionId
	{
		get {
			return PlayerPrefs.GetString("SP_LastTransactionId");
		} 
		set {
			PlayerPrefs.SetString("SP_LastTransactionId", value);
		}
	}
	
	private void OnReward(double rewards, string lastTransactionId) {
		if (lastTransactionId != LastTransactionId)
		{
			DataManager.Instance.DecreaseCoins(-(int)rewards);
			LastTransactionId = lastTransactionId;
		}
	}

	//MBE

	void OnSPBrandEngageResponseReceived(bool offersAvailable)
	{
		string debugMessage = offersAvailable ? "Offers are available" : "No offers";

		Debug.Log("[SponsorPay][MBE]: " + debugMessage);

		if (offersAvailable)
		{
			sponsorPayPlugin.StartBrandEngage();
		}
	}

	void OnSPBrandEngageErrorReceived(string message)
	{
		Debug.LogWarning("[SponsorPay][MBE]: " + message);
	}

	private void OnMBEResultReceived(string message) {
		Debug.Log("[SponsorPay][MBE]: " + message);
	}

	//OfferWall

	private void OnOFWResultReceived(string message) {
		Debug.Log("[SponsorPay][OFW]: " + message);
	}





	public void RequestNewCoins()
	{	
		sponsorPayPlugin.RequestNewCoins(customCurrencyName);
	}

	public void ShowOfferWall() 
	{
		sponsorPayPlugin.LaunchOfferWall (customCurrencyName);
	}

	public void ShowBrandEngage() 
	{
		sponsorPayPlugin.RequestBrandEngageOffers (customCurrencyName, true);
	}

	public void ShowInterstitial()
	{
		Debug.LogWarning("Unsupport SponsorPay Interstitial Ads!");
	}
}

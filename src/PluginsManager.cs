/*
 * Gathers the game's outside-service hooks behind static calls: per-project key arrays, store
 * purchases, interstitial cache flags, the review-prompt answer, a share link and network
 * reachability. Start runs SetAllKeys, then asks IapAdapter for the StoreKitKeys products, then
 * caches the more-apps page through ChartBoostInitialize. Ad calls are gated on
 * ADManager.Singleton.IsActive or DataManager.Instance.isAdDisabled. Their results live in public
 * static flags that the callback methods set and other code reads. Instance callbacks handle
 * purchase events, review answers and tournament start and end, writing to static state shared by
 * all instances.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class PluginsManager : MonoBehaviour
{

	/// <summary>
	/// Length of each per-project key array; SetAllKeys sets it to 1 before allocating them.
	/// </summary>
	static int NumberOfProjects;
	
	/// <summary>
	/// Selects the slot in the per-project arrays; SetAllKeys resets it to 0, the only valid index
	/// while NumberOfProjects is 1.
	/// </summary>
	public static int ProjectIndex;

	/// <summary>
	/// Product ids handed to IapAdapter.RequestProducts; nothing in this class assigns it, so Start
	/// sends whatever other code stored here beforehand.
	/// </summary>
	public static string[] StoreKitKeys;

	public static string FacebookLink = "http://www.facebook.com/examplestudio";
	
	public static string TwitterLink = string.Empty;
	
	public static string[] FlurryLiveApiKey;
	public static string[] FlurryDevApiKey;
	
	public static string[] ChartboostAppID;
	public static string[] ChartboostAppSignature;
	
	public static string[] RevmobAppID;
	public static string[] RevmobPlacementId;
	public static string RevmobEventListenerName = "PluginsManager";
	
	public static string TwitterConsumerKey = string.Empty;
	public static string TwitterConsumerSecret = string.Empty;
	
	public static string[] ReviewAppIds;
	
	/// <summary>
	/// Built only by SetAllKeys, so it stays null until that has run.
	/// </summary>
	public static string ReviewLink;
	public static string ReviewDefault = "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=";
	
	public static string[] PlayHavenToken;
	public static string[] PlayHavenSecretKey;
	
	public static string GameCenterLeaderboard1;
	public static string GameCenterLeaderboard2;
	
	public static AdsStates[] AllAdsStates;

	private static readonly Dictionary<string,string> REVMOB_APP_IDS = new Dictionary<string, string>() 
	{ 
		{ "Android","YOUR_REVMOB_ANDROID_APP_ID" }, 
		{ "IOS",string.Empty } 
	};	
	private static string FlurryKeyForAndroid = "YOUR_FLURRY_ANDROID_API_KEY";
	//Chartboost ids
	public static bool chartboostWasShown = false;
	
	public static bool reviewPopupCanOpen = true;
	
	//handling internet 
	private static bool revmobWasFaild = false;
	private static bool chartboostWasFaild = false;
	
	/// <summary>
	/// These cache flags are set to true by the Chartboost_InterstitialCached and
	/// Chartboost_MoreAppsCached callbacks; nothing in this class sets them back to false.
	/// </summary>
	public static bool ChartboostIsCached = false;
	public static bool ChartboostDeathAdCached = false;
	public static bool ChartboostMoreAppsIsCached = false;
	public static bool FlurryAdIsCached = false;
	
	///------localnotification --------
	public static bool willSchedualRevmobNotification = false;
	public static bool ninjaceleratePackageHasBeenGet = false;
	
	private static bool nextPeerTournmentGoingOn = false;
	public static bool testingLocalNotficationToSchedual = false;// NOTE: make this false before submit app;
	public static bool allMsgAfterOneMin = false;
	public static string currentflurryId = " ";
	/// <summary>
	/// Read by OnPHPurchase to pick a branch; within this class it is only assigned false, in
	/// OnEnable.
	/// </summary>
	private bool phTransactionHasBeenGet=false;
	/// <summary>
	/// Its productid is what OnPHPurchase compares incoming ids against.
	/// </summary>
	private PHVGCData phPreviouseTransaction;
	private PHVGCData phTransaction;
	public static int TwitterScore = 0;
	private static bool _isNextPeerToRun;
	/// <summary>
	/// Runs on each enable, so re-enabling the component discards any product id or quantity
	/// OnPHPurchase wrote into phTransaction.
	/// </summary>
	private void OnEnable()
	{
		phTransactionHasBeenGet=false;
		phTransaction = new PHVGCData();
        phTransaction.productid="currentTransaction";
		phTransaction.ProductTitle="currentTransaction";
        phTransaction.quantity=0;
        phPreviouseTransaction= new PHVGCData();
        phPreviouseTransaction.productid="previousTransaction";
		phPreviouseTransaction.ProductTitle="previousTransaction";
        phPreviouseTransaction.quantity=0;
	}
	void OnDisable()
	{
	}
	/// <summary>
	/// The keys are set, the store's products asked for and Chartboost started once, at start.
	/// </summary>
	void Start()
	{
		SetAllKeys();
		RequestPackage();
		Chartboost_init();
	}
	/// <summary>
	/// Reallocates every per-project array on each call, so values other code wrote into them
	/// earlier are lost; call it before reading ReviewLink or any key.
	/// </summary>
	public static void  SetAllKeys()
	{
		NumberOfProjects=1;
		ProjectIndex=0;
		FlurryLiveApiKey = new string[NumberOfProjects];
		FlurryDevApiKey = new string[NumberOfProjects];
		
		ChartboostAppID = new string[NumberOfProjects];
		ChartboostAppSignature = new string[NumberOfProjects];
		
		RevmobAppID = new string[NumberOfProjects];
		RevmobPlacementId = new string[NumberOfProjects];
		
		ReviewAppIds = new string[NumberOfProjects];
		
		PlayHavenToken = new string[NumberOfProjects];
		PlayHavenSecretKey = new string[NumberOfProjects];
		
		// Fills each slot with a single space, so no entry is null after this loop.
		for(int i = 0 ; i < NumberOfProjects ; i++)
		{
			FlurryLiveApiKey[i] = " ";
			FlurryDevApiKey[i] = " ";
			
			ChartboostAppID[i] = " ";
			ChartboostAppSignature[i] = " ";
			
			RevmobAppID[i] = " ";
			RevmobPlacementId[i] = " ";
			
			ReviewAppIds[i] = " ";
			
			PlayHavenToken[i] = " ";
			PlayHavenSecretKey[i] = " ";
		}
		
		// Joins the review prefix with the current project's app id; with ProjectIndex 0 and one
		// project this reads ReviewAppIds[0].
		ReviewLink = string.Empty + ReviewDefault + ReviewAppIds[ProjectIndex];
		
	}

	//Facebook methods
	public static void OpenFacebookLike() {
		Application.OpenURL(FacebookLink);
	}
	public static void OpenFacebookShare(){

	}
	public static void SendFBRequests( string messageTitle , string messageDiscription , Dictionary<string , string> values){

	}
	public static void GetFBRequests(){
	}
	/// <summary>
	/// Expects obj to be a dictionary with a "data" entry holding a list of dictionaries; any other
	/// shape makes a cast yield null and the next indexing or loop throw.
	/// </summary>
	private void GraphRequestCompleted(object obj){
		
		Debug.Log("Using this one: "+ obj);
		
		Dictionary<string,object> result = obj as Dictionary<string,object>;
		
		Debug.Log("dict[data]: "+result["data"]);
		
		List<object> dataContent = result["data"] as List<object>;
		
		foreach(object item in dataContent){
			Debug.Log("Dict item: "+ item);
			
			// An item that is not a string-keyed dictionary becomes null here, and the ContainsKey
			// call below then throws.
			Dictionary<string,object> itemDict = item as Dictionary<string,object>;
		
			if(itemDict.ContainsKey("id")){
				Debug.Log("id: "+itemDict["id"]);
			}
			if(itemDict.ContainsKey("data")){
				Debug.Log("data: "+itemDict["data"]);
			}
			
			if(itemDict.ContainsKey("message")){
				Debug.Log("message: "+itemDict["message"]);
			}

		}

	}
	//----
	public static void InitTwitter(){
	}
	
	public static void TwiterShare( int Score , bool postHightScore){
		Debug.Log("TwitterScore:"+Score);	
		// The score forms the whole tweet text; for example Score 42 opens the tweet intent with
		// text=42.
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + Score);
	}
	
	//gameCenter methods
	public static void InitializeGameCenter () {
	}
	
	public static void OpenGameCenter (int Score) {
		GameCenterInitialize.Singleton.ShowLeaderboardUI(string.Empty);
	}
	public static void GameCenterDoneInitialization(){
	}
	//Store manager methods
	public static void RequestPackage( string productid =" " ){
		// Requests the whole StoreKitKeys list on every call.
		IapAdapter.RequestProducts(StoreKitKeys);
	}
	
	public static void RestoreStoreKitTransactions(){
		IapAdapter.Restore();
	}
	
	/// <summary>
	/// The index is 1-based: index 1 buys packagesPricesData[0].ID, and index 0 reads element -1,
	/// which throws.
	/// </summary>
	public static void PurchasePackage(int index){
		PurchasePackage(DataManager.Instance.packagesPricesData[index - 1].ID);
	}

   public static void PurchasePackage(string productID){
        IapAdapter.Purchase(productID);
    }
	
	//Flurry methods
	public static void Flurry_StartSession(){
		Debug.Log("Flurry Android Session Start");
	}
	public static void Flurry_ShowAd(){
		
	}
	public static void Flurry_CacheAd(){
		
	}
	public static void Flurry_LogEvent(string EventName){
		Debug.Log("Flurry Android Event Log:"+EventName);
	}
	
	public static void Flurry_LogEvent(string EventName , bool timed){
		
	}
	
	public static void Flurry_LogPageView(){
		
	}
	
	public static void Flurry_SetAge(int age){
		
	}
	
	public static void Flurry_SetGender(string gender){
		
	}
	



	public static void spaceDidDismissEvent( string message )
	{
	
	}


	public void spaceWillLeaveApplicationEvent( string message )
	{
	
	}


	public void spaceDidFailToRenderEvent( string message )
	{
	
	}


	public void spaceDidFailToReceiveAdEvent( string message )
	{
	
	}


	public void spaceDidReceiveAdEvent( string message )
	{
	
	}


	//ChartBoost
	public static void Chartboost_init(){
		Chartboost_CacheMoreApps();
	}

	public static void Chartboost_MoreAppsCached(){
		ChartboostMoreAppsIsCached = true;
	}

	public static void Chartboost_CacheInterstitial( string location = null){
		// When the ad manager is inactive the call is silently dropped and no cache callback will
		// follow.
		if(ADManager.Singleton.IsActive)
			ChartBoostInitialize.Singleton.CacheInterstitial(location);
	}
	
	public static void Chartboost_ShowInterstitial( string location = null){
		if(ADManager.Singleton.IsActive)
			ChartBoostInitialize.Singleton.ShowInterstitial(location);
	}
	
	/// <summary>
	/// Unlike the interstitial calls, the more-apps cache and show calls are not gated on
	/// ADManager.Singleton.IsActive.
	/// </summary>
	public static void Chartboost_CacheMoreApps(){
		ChartBoostInitialize.Singleton.CacheMoreApps();
	}
	
	public static void Chartboost_ShowMoreApps(){
		ChartBoostInitialize.Singleton.ShowMoreApps();
	}
	
	public static void Chartboost_InterstitialCached( string loc ){
		// The comparison is exact and case-sensitive; any other location, null included, marks the
		// general interstitial as cached.
		if(loc=="DeathHighScore")
		{
			ChartboostDeathAdCached = true;
		}else
		{
			ChartboostIsCached = true;
		}
		Debug.Log("Chartboost:Cached:Loc"+loc);
	}
	public static void Chartboost_InterstitialFailToLoad( string loc ){
		Debug.Log("Chartboost:CachFailed:Loc"+loc);
	}
	
	//RevMob
	
	public static void Revmob_init(){
	
	}
	
	public static void Revmob_LoadInterstitial(){
		if(! DataManager.Instance.isAdDisabled)
		{
			
		}
	}
	
	public static void Revmob_ShowInterstitial(){
		if( ! DataManager.Instance.isAdDisabled)
		{
			
		}
	}

	public static void Revmob_ShowInterstitialWithoutLoad(){
		if( ! DataManager.Instance.isAdDisabled)
		{
			
		}
	}

	public static void Revmob_SchedualLocalNotification(){
	
	}

	public static void Revmob_ShowInterstitialWithPlacementId(string PlacementID){
	}
	
	public static void Revmob_ShowAddLink(){
	}
	
	public static void CancelAllLocalNotifications(){
	
	}

	public static bool revombIsCached {
		get {
				 return false;
			}

	}

	

	public void revmobAdDidReceive(string loc)
	{
		
		Debug.Log("Revmob:AdCached:Loc"+loc);
	}
	public void revmobAdDisplayed()
	{
		
	}
	public void revmobAdDidFailWithError(string loc)
	{
		
		Debug.Log("Revmob:CachFailed:Loc"+loc);
	}


	

	
	public void AdDidReceive(string revMobAdType)
	{
		// This event happens when the RevMob's SDK receives AD successfully
		
		Debug.Log("Ad did receive.");
	}
	
	public void AdDidFail(string revMobAdType)
	{
		// This event happens when the RevMob's SDK receives NO AD successfully
		
		Debug.Log("Ad did fail.");
	}
	
	public void AdDisplayed(string revMobAdType)
	{
		// This event happens when the RevMob's SDK displayed AD successfully
		
		Debug.Log("Ad displayed.");
	}
	
	public void UserClickedInTheAd(string revMobAdType)
	{
		// This event happens when the user clicked in the AD
		
		Debug.Log("Ad clicked.");
	}
	
	public void UserClosedTheAd(string revMobAdType)
	{
		// This event happens when the user clicked in the AD close button
		
		Debug.Log("Ad closed.");
	}
	
	
	
	void  InstallDidReceive ( string message  )
	{
		 Debug.Log("InstallDidReceive");
	}
	
	void InstallDidFail ( string message  ){
		Debug.Log("InstallDidFail");
	}

	


	
	//version Manager
	public static bool isVersionLessThen( string Version ){
		
		return false;
	}



	public static bool CanTweent(){
			return false;
	}
	
	
	
	//---------------------------------------------------------
	//Entry methods...
	//--------------------------------------------------------------------------
	public static void ReviewNotification( string ReviewPopupTitle , string ReviewPopupMsg , string ReviewUrl , string ReviewCancleTitle , string ReviewAcceptTitle){
		
	}
	
	//REVIEW BUTTON LISTNER...
	public void ReviewButtonClicked( string isAccepted ){
		// Reset on either answer so the prompt may be shown again.
		reviewPopupCanOpen = true;
		// Only the exact text "True", as bool.ToString produces it, counts as acceptance; "true"
		// or anything else takes the decline branch.
		if( isAccepted == "True"){		
			// The coin change happens only when acceptance follows an earlier stored decline.
			if ( PlayerPrefs.HasKey("FirstReviewWasCanceled")){
				DataManager.Instance.DecreaseCoins(-500);
			}
			PlayerPrefs.SetInt("ReviewHasBeenSubmitted", 1);
			
		}else{
			PlayerPrefs.SetInt("FirstReviewWasCanceled" , 1);
			// Stores the local time as DateTime.ToBinary text; read it back with long.Parse and
			// DateTime.FromBinary.
			PlayerPrefs.SetString("FirstTimeRunTime" , DateTime.Now.ToBinary().ToString());
         }
	}


	//--------PlayHaven------------------

	public static void PlayHaven_StartSession()
	{
	}

	/// <summary>
	/// One shared flag for both ad kinds: OnSuccessPreloadRequest sets it, and caching or showing a
	/// death ad clears it.
	/// </summary>
	static bool _PlayHaven_IsAdCached_Var=false;
	public void OnSuccessPreloadRequest(int requestID)
	{
		_PlayHaven_IsAdCached_Var=true;
		Debug.Log("PH:OnSuccessPreloadRequest:Death");
	}
	
	public static void PlayHaven_CacheAd( bool deathAd )
	{
		if( ! DataManager.Instance.isAdDisabled)
		{
            if(deathAd)
            {
			// Cleared before the new preload so PlayHaven_IsAdCached reports false until
			// OnSuccessPreloadRequest fires again.
			_PlayHaven_IsAdCached_Var=false;
			Debug.Log("PH:PlayHaven_CacheAd:Death");
            }else
            {
				Debug.Log("PH:PlayHaven_CacheAd:App_Open");
            }
		}
	}
	public static void PlayHaven_ShowAd(bool deathAd)
	{
		if( ! DataManager.Instance.isAdDisabled)
		{
            if(deathAd)
            {
				_PlayHaven_IsAdCached_Var=false;
				Debug.Log("PH:PlayHaven_ShowAd:Death");
            }else
            {
			Debug.Log("PH:PlayHaven_ShowAd:App_Open");
            }
		}
	}
	
	/// <summary>
	/// Returns the single shared flag whatever deathAd is.
	/// </summary>
	public static bool PlayHaven_IsAdCached(bool deathAd)
	{
		return _PlayHaven_IsAdCached_Var;
	}
	
	public void PlayHaven_RequestDidGetContent( string loc)
	{
		Debug.Log("PlayHaven:FullScreenCached:Loc:"+loc);
	}
	
	
	public void PlayHaven_RequestDidFailWithError( string loc)
	{
		Debug.Log("PlayHaven:FullScreenFail:Loc:"+loc);
	}
	
	void OnPHPurchase(string productid)
	{
		// With the values OnEnable sets, any id other than "previousTransaction" takes this
		// branch: the id and a quantity of 10 are recorded and the product list is requested
		// again; an id of "previousTransaction" is bought directly instead.
		if(productid!=phPreviouseTransaction.productid || phTransactionHasBeenGet)
		{
		phTransaction.productid 	= productid;
		phTransaction.quantity 		= 10;
		
		Debug.Log("Value:"+phTransaction.quantity);
		RequestPackage(" ");
		}
		else
		{
			PurchasePackage(productid);
		}
	}
	//===================-----SkyCide-----=====================

	public static void NextPeer_Initialize () {
	}

	public static void NextPeer_Launch () {
	}
	
	public static void NextPeer_UpdateScore( int Score ) {
	}
	
	public static void NextPeer_OnDeath( int FinalScore ) {
	}

	public static void NextPeer_UserWishesToExit() {
	}

	public static bool isNextPeerToRun {
		get {
			return false;
		}
	}
	
	/// <summary>
	/// The flag is set here and cleared by tournament end or dashboard close, so it reads true only
	/// between those callbacks.
	/// </summary>
	public void nextpeerDidTournamentStartWithDetails () {
		if (!nextPeerTournmentGoingOn) {
			nextPeerTournmentGoingOn = true;
		}
		
	}
	
	public void nextpeerDidTournamentEnd () {
		nextPeerTournmentGoingOn = false;
	}
	
	public void nextpeerDashboardDidDisappear () {
		nextPeerTournmentGoingOn = false;
	}
	
	public void nextpeerDashboardDidReturnToGame () {
	}

	public static string AppVersion() { 
		return " ";
	}
	
	
	
	
	public static bool isAppLive
	{ 
		
		get {	
			return false;
		}
	
	}

    public static bool isInternetConnected {
		get{
			// Any reachability other than NotReachable counts as connected; it only reports that a
			// network route may exist, not that a server answers.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				return false;
			} 
			else {
				return true;
			}
		}
	}

	
	
	public static bool isJailBreak(){
		return false;
	}//end jailBreak
	
	public static bool isAppLauncedFromNotification(){
		return false;
	}

	public static void RepeatingLocalNotification( int intervalInDays ,int intervalInHours , string message ){
	}

	public static bool IsQABuild(){
		return true;
	}
}

/*
 * Runs the coin store menu. ShowMenu plays the open tween and hides the buttons until
 * TweenFinished replays them. It also hides the free social offers already used, fills the package
 * price rows from DataManager and resets the scroll list. The purchase handlers pass package
 * numbers 1 to 4 to DataManager. The Facebook and tweet handlers credit coins once, set their done
 * flag and hide their offer, then refresh the scroller and values. HideMenu restores the start
 * position and rewinds every tween, so the next show starts from the beginning.
 */
using UnityEngine;

public class MoreCoinMenuScript : Menu 
{
	private UITweener MoreCoinsMenuTweener;
	private bool isOpen;
	public UITweener[] AllMenuButtons;
	/// <summary>
	/// World position captured at init and restored in HideMenu, undoing any movement from the open
	/// tween.
	/// </summary>
	private Vector3 defaultPosition;

	public GameObject FacebookPackage;
	public GameObject TwitterPackage;
	public GameObject FreeOfferTitle;
	
	public UIScrollView moreMenuScroll;
	/// <summary>
	/// Overwritten in InitializeMenu with the scroll view's local position; ReFreshScroller
	/// restores it.
	/// </summary>
	public Vector3 moreMenuScrollDefaultPos;
	public UIGrid moreScrollUIGrid;
	
	/// <summary>
	/// Label i shows packagesPricesData[i]; the label's parent is the whole package row that gets
	/// shown or hidden.
	/// </summary>
	public UILabel[] PackagesPriceLable;
	
	public ValueEditScript coinsCounter;
	string DebugInfo = " ";
	
	protected override void InitializeMenu()
	{
		ID = "MoreCoinsMenu";
		if(MenuManager.Instance != null)
			MenuManager.Instance.AddMenu(ID,this);
		
		NGUITools.SetActive(gameObject, false);
		
		MoreCoinsMenuTweener = gameObject.GetComponent<UITweener>();
		defaultPosition = gameObject.transform.position;
		moreMenuScrollDefaultPos = moreMenuScroll.transform.localPosition;
	}

	public override void ShowMenu()
	{		
		MoreCoinsMenuTweener.Toggle();
		isOpen = true;
		// Play(true) runs the open tween forward after Toggle re-enables it.
		MoreCoinsMenuTweener.Play(isOpen);
		NGUITools.SetActive(gameObject, true);
		
		// The buttons stay hidden until TweenFinished turns them back on and plays their own
		// tweens.
		foreach(UITweener btn in AllMenuButtons){
			btn.gameObject.SetActiveRecursively(false);
		}
		// The Twitter offer is dropped when the tweet is already done or the plugin reports that
		// tweeting is unavailable.
		if(DataManager.Instance.isTweetDone || !PluginsManager.CanTweent())
		{
			if(TwitterPackage != null)
				TwitterPackage.SetActiveRecursively(false);
		}
		
		if(DataManager.Instance.isFacebookShared){
			if(FacebookPackage != null)
			{
				// When the Facebook row is removed, a still-visible Twitter row moves into its
				// slot so no gap is left.
				if(TwitterPackage.active)
					TwitterPackage.transform.localPosition = FacebookPackage.transform.localPosition;
				FacebookPackage.SetActiveRecursively(false);
			}
		}

		// The "free offer" title is hidden only when both social rows are gone.
		if(!FacebookPackage.active && !TwitterPackage.active)
		{
			FreeOfferTitle.SetActiveRecursively(false);
		}

		SetValues();
		ReFreshScroller();
		
		DataManager.Instance.Play_MenuOpenSound();
	}
	
	public void SetValues()
	{
		// The format groups thousands, so 1234567 shows as "1,234,567" and 0 shows as "0".
		coinsCounter.SetValue(string.Format("{0:#,###0}",DataManager.Instance.GetTotalCoins()));
		
		if(DataManager.Instance.packagesPricesData != null)
		{
			Debug.Log("@@@@@@ Packages Price Data Length : " + DataManager.Instance.packagesPricesData.Length);
			
			int Length;
			
			// With fewer prices than labels, every row is hidden first and only the first Length
			// rows can come back. For example, 3 prices and 4 labels leave row 4 hidden. With as
			// many prices as labels or more, the extra prices are ignored.
			if(DataManager.Instance.packagesPricesData.Length < PackagesPriceLable.Length)
			{
				Length = DataManager.Instance.packagesPricesData.Length ;
				
				for(int i = 0 ; i < PackagesPriceLable.Length ; i++)
				{
					PackagesPriceLable[i].gameObject.transform.parent.gameObject.SetActiveRecursively(false);
				}

			}
			else
				Length = PackagesPriceLable.Length;
			for(int i = 0 ; i < Length ; i++)
			{
				if(DataManager.Instance.packagesPricesData[i] != null)
				{
					// A blank price (empty or a single space) hides the row instead of showing an
					// empty label.
					if(DataManager.Instance.packagesPricesData[i].price != " " && DataManager.Instance.packagesPricesData[i].price != string.Empty)
					{
						PackagesPriceLable[i].gameObject.transform.parent.gameObject.SetActiveRecursively(true);
						PackagesPriceLable[i].text = DataManager.Instance.packagesPricesData[i].price;
					}
					else
					{
						PackagesPriceLable[i].gameObject.transform.parent.gameObject.SetActiveRecursively(false);
					}
				}
				else
				{
					Debug.Log("@@@@@@@@ Packages Prices Data item# " + i + " is null");
					PackagesPriceLable[i].gameObject.transform.parent.gameObject.SetActiveRecursively(false);
				}
			}
		}
		else
		{
			Debug.Log("@@@@@@@@ Packages Prices Data list is null");
		}
	}
	
	/// <summary>
	/// Restores the saved local position before ResetPosition, then has the grid lay out its
	/// children again after rows were shown or hidden.
	/// </summary>
	void ReFreshScroller()
	{
		moreMenuScroll.transform.localPosition = moreMenuScrollDefaultPos;
		moreMenuScroll.ResetPosition();
		moreMenuScroll.SetValue(1);
		moreScrollUIGrid.repositionNow = true;
		moreScrollUIGrid.Reposition();
	}
	
	public override void HideMenu()
	{
		// Returns the menu to its captured start position and rewinds all tweens so the next
		// ShowMenu plays from the start.
		gameObject.transform.position = defaultPosition;
		MoreCoinsMenuTweener.ResetToBeginning();
		foreach(UITweener btn in AllMenuButtons)
			btn.ResetToBeginning();
		NGUITools.SetActive(gameObject, false);
	}
	
	/// <summary>
	/// Runs only while isOpen is set. It re-enables each button ShowMenu hid and plays its tween
	/// forward.
	/// </summary>
	void TweenFinished(){
		if(isOpen){
			foreach(UITweener btn in AllMenuButtons){
				btn.gameObject.SetActiveRecursively(true);
				btn.enabled = true;
				btn.Play(true);
			}
		}
	}
	
	
	public override void DrawDebugGUI()
	{
	}
	
	void BackBtnClicked()
	{
		if(MenuManager.Instance!=null)
		{
			DebugInfo="BackBtnClicked";
			DataManager.Instance.Play_ButtonClickSound();
			MenuManager.Instance.ShowPreviousMenu();
		}
	}
	
	void CoinsPackage1Clicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		// The package number picks the purchase; all four handlers log the same "CoinPurchase"
		// event, and only the console line differs.
		DataManager.Instance.StoreKitPackagePurchase(1);
		
		PluginsManager.Flurry_LogEvent("CoinPurchase");
		Debug.Log("Flurry: Apsalar:CoinPurchase1");
	}
	
	void CoinsPackage2Clicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		DataManager.Instance.StoreKitPackagePurchase(2);
		
		PluginsManager.Flurry_LogEvent("CoinPurchase");
		Debug.Log("Flurry: Apsalar:CoinPurchase2");
	}
	
	void CoinsPackage3Clicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		DataManager.Instance.StoreKitPackagePurchase(3);
		
		PluginsManager.Flurry_LogEvent("CoinPurchase");
		Debug.Log("Flurry: Apsalar:CoinPurchase3");
	}
	
	void CoinsPackage4Clicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		DataManager.Instance.StoreKitPackagePurchase(4);
		
		PluginsManager.Flurry_LogEvent("CoinPurchase");
		Debug.Log("Flurry: Apsalar:CoinPurchase4");
	}
	/// <summary>
	/// The reward is credited only once and only when online. Setting isFacebookShared stops a
	/// repeat click from paying again. When offline, a popup appears instead. The scroller and
	/// values are refreshed in every case.
	/// </summary>
	void FacebookPackageClicked()
	{
		if(!DataManager.Instance.isFacebookShared && PluginsManager.isInternetConnected)
		{
			DataManager.Instance.Play_ButtonClickSound();
			DataManager.Instance.OpenFacebookLike();
			// The reward is passed negated, e.g. DecreaseCoins(-50) for a reward of 50, to credit
			// the coins.
			DataManager.Instance.DecreaseCoins(-DataManager.Instance.coinsOnFBShare);
			DataManager.Instance.isFacebookShared = true;
			FacebookPackage.SetActiveRecursively(false);
			PluginsManager.Flurry_LogEvent("LikeOnFacebook");
			Debug.Log("Flurry: Apsalar:LikeOnFacebook");
			// If the tweet is also done, no offer remains, so the title goes too.
			if(DataManager.Instance.isTweetDone)
				FreeOfferTitle.SetActiveRecursively(false);
			else
				//Sharing menu banner Y-axis jugaar
				TwitterPackage.transform.localPosition = FacebookPackage.transform.localPosition;
		}
		else if(!PluginsManager.isInternetConnected)
		{
			DataManager.Instance.ShowPopup(string.Empty,"Not Connected To Internet",null,null,PopUpType.Ok);
		}
		
		ReFreshScroller();
		moreScrollUIGrid.repositionNow = true;
		SetValues();
	}
	
	void TweetPackageClicked()
	{
		Debug.Log("isTweeter:" + DataManager.Instance.isTweetDone);
		// Setting isTweetDone right after the credit makes later clicks skip the reward and only
		// refresh.
		if(!DataManager.Instance.isTweetDone)
		{
			DataManager.Instance.Play_ButtonClickSound();
			DataManager.Instance.Tweet(true);
			DataManager.Instance.DecreaseCoins(-DataManager.Instance.coinsOnTweet);
			DataManager.Instance.isTweetDone = true;
			TwitterPackage.SetActiveRecursively(false);
			PluginsManager.Flurry_LogEvent("ShareTweet");
			Debug.Log("Flurry: Apsalar:ShareTweet");
			if(DataManager.Instance.isFacebookShared)
				FreeOfferTitle.SetActiveRecursively(false);
		}
		ReFreshScroller();
		moreScrollUIGrid.repositionNow = true;
		SetValues();
	}
	
	void RestorePurchaseClicked()
	{
		// Hands the restore entirely to the plugin; this menu is not refreshed here.
		PluginsManager.RestoreStoreKitTransactions();
	}
}

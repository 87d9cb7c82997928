/*
 * Store screen with two panels, Store and EarnCoins, switched by a toggle, and the title follows
 * whichever is active. Its earning options are a wall post, which logs in first when needed and
 * calls ShoppingMonitor.DoShop on success, and an offer wall.
 */
using UnityEngine;


namespace Lanbenex {
public class StoreUIState : UIState {
	public GameObject Store;
	public GameObject EarnCoins;
	public UILabel labTitle;

	protected override void Awake() {
		base.Awake();
	}

	public override void update (float deltaTime) 
	{
		base.update (deltaTime);
	}
	
	public override void begin (){
		base.begin ();
		
		ADManager.Singleton.PlayHavenRequestContent("click_store");
	}
	
	public override void end (){
		base.end ();
	}
	
	public override void reason (){
		base.reason ();
	}

	#region public functions
	public void OnToggleValueChange() {
		DataManager.Instance.Play_ButtonClickSound();
		// The title depends only on Store.activeSelf: active gives "Store", inactive gives "Earn
		// Coins".
		labTitle.text = (Store.activeSelf) ? "Store" : "Earn Coins";
	}
	
	public void OnFacebookClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		Debug.Log ("StoreUI::FacebookClicked");
		if(FacebookInitialize.IsLoggedIn) {
			ShareToFB();
		}else{
			// When not logged in, the share runs from the login callback.
			FacebookInitialize.Enjoy(() => {
				ShareToFB();
			});
		}
	}
	
	void ShareToFB() {
			FacebookInitialize.Utils.ShareToMyWall(true, 500, result => {
				// DoShop runs only when the share callback reports success.
				if(result) {
					ShoppingMonitor.DoShop();
				}
			});
	}

	public void OnSponsorpayClicked () {
		DataManager.Instance.Play_ButtonClickSound();
		Debug.Log ("StoreUI::SponsorpayClicked");
		ADManager.Singleton.SponsorPayShowOfferWall();
	}
	
	public void AddCoinsForTest(){
		// Passes a negative amount to DecreaseCoins.
		DataManager.Instance.DecreaseCoins(-99999999);
	}
	#endregion
}
}

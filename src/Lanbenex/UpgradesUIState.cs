/*
 * Upgrade-store screen in the UI state system. It fills eight item widgets from DataManager's
 * utility and power-up data, then sets each buy button from its price label. Each purchase handler
 * plays the click feedback and asks DataManager to buy. It then redraws the screen through
 * SetAllValue, checks a max-level achievement for power-ups, and logs an analytics event.
 */
using UnityEngine;

namespace Lanbenex
{
public class UpgradesUIState : UIState
{

		public MultipleDataHandlerScript Resurrection;
		public MultipleDataHandlerScript Boost;
		public MultipleDataHandlerScript MegaBoost;
		public MultipleDataHandlerScript MegaCoin;
		public MultipleDataHandlerScript Magnet;
		public MultipleDataHandlerScript Invisibility;
		public MultipleDataHandlerScript BoostValue;
		public MultipleDataHandlerScript CoinValue;

		/// <summary>
		/// These are parallel arrays, with entry i of each belonging to the same item. SetAllValue
		/// walks btnBuyLabel and reads the matching coinRequiredLabel, so that array must be at
		/// least as long.
		/// </summary>
		public UILabel[]  coinRequiredLabel;

		public UILabel[]  btnBuyLabel;
		
		// Use this for initialization
		protected override  void Awake ()
		{
			base.Awake ();
		
		}
		
	
	
		/// <summary>
		/// Only defers to the base state; nothing upgrade-specific runs per frame.
		/// </summary>
		public override void update (float deltaTime)
		{
		
			
			
			base.update (deltaTime);
		}
	
		public override void begin ()
		{

			base.begin ();
			
			// Requests ad content for the upgrade placement each time the screen opens.
			ADManager.Singleton.PlayHavenRequestContent("click_upgrade");

		}
	
		public override void end ()
		{
			base.end ();

		}
	
		public override void reason ()
		{
			base.reason ();


			
		}
		
		
		
		/// <summary>
		/// Rebuilds the whole screen from saved data. Every purchase handler calls it after buying,
		/// so counts and prices reflect the purchase.
		/// </summary>
		protected override  void SetAllValue ()
		{
			base.SetAllValue ();


			// Utility data uses purchasedCount/purchaseAmount, and power-up data below uses
			// purchaseCount/purchaseAmout.
			Resurrection.SetValue (DataManager.Instance.GetUtilityData(UtilitiesTypes.SmokeAndMirrors).purchasedCount, DataManager.Instance.GetUtilityData(UtilitiesTypes.SmokeAndMirrors).purchaseAmount);

			Boost.SetValue (DataManager.Instance.GetUtilityData(UtilitiesTypes.NinjaDash).purchasedCount, DataManager.Instance.GetUtilityData(UtilitiesTypes.NinjaDash).purchaseAmount);
			
			MegaBoost.SetValue (DataManager.Instance.GetUtilityData(UtilitiesTypes.NinjaSprint).purchasedCount, DataManager.Instance.GetUtilityData(UtilitiesTypes.NinjaSprint).purchaseAmount);
			
			// Power-up widgets also get a description based on the current purchase count.
			MegaCoin.SetValue (DataManager.Instance.GetPowerUpData(PowerUpTypes.MegaCoin).purchaseCount, DataManager.Instance.GetPowerUpData(PowerUpTypes.MegaCoin).purchaseAmout);
			MegaCoin.SetItemDescription(	DataManager.Instance.GetPowerUpData(PowerUpTypes.MegaCoin).purchaseCount);
			
			Magnet.SetValue (DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinMagnet).purchaseCount, DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinMagnet).purchaseAmout);
			Magnet.SetItemDescription(	DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinMagnet).purchaseCount);			
	
			Invisibility.SetValue (DataManager.Instance.GetPowerUpData(PowerUpTypes.Invisibility).purchaseCount, DataManager.Instance.GetPowerUpData(PowerUpTypes.Invisibility).purchaseAmout);
			Invisibility.SetItemDescription(	DataManager.Instance.GetPowerUpData(PowerUpTypes.Invisibility).purchaseCount);			
			
			
			// BoostValue and CoinValue read the TurboRun and CoinsValue power-ups. They do not
			// read the utilities behind Boost and MegaBoost.
			BoostValue.SetValue (DataManager.Instance.GetPowerUpData(PowerUpTypes.TurboRun).purchaseCount, DataManager.Instance.GetPowerUpData(PowerUpTypes.TurboRun).purchaseAmout);
			BoostValue.SetItemDescription(	DataManager.Instance.GetPowerUpData(PowerUpTypes.TurboRun).purchaseCount);			
			
			
			CoinValue.SetValue (DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinsValue).purchaseCount, DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinsValue).purchaseAmout);
			CoinValue.SetItemDescription(	DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinsValue).purchaseCount);			
			
			
			// Decides each button's state from the text its price label currently shows.
			for (int i=0; i<btnBuyLabel.Length;i++)
			{
			
				string requireLabel	=	coinRequiredLabel[i].text;
				
					
				// A price of "0" or "FULL" means the item is maxed: the price is hidden, the
				// button shows the localized Max caption and it is disabled. Any other text
				// re-enables the button with the Upgrade caption.
				if (requireLabel=="0" ||	requireLabel=="FULL" )
				{
				
					coinRequiredLabel[i].transform.parent.gameObject.SetActive(false);
					
					btnBuyLabel[i].text	=	Localization.Localize("Max");

					// The button is the label's parent and must carry a UIButtonEnabled component.
					btnBuyLabel[i].transform.parent.GetComponent<UIButtonEnabled>().isEnabled	=	false;
					
					
				}else{
				
					
					coinRequiredLabel[i].transform.parent.gameObject.SetActive(true);
					
					btnBuyLabel[i].text	=	Localization.Localize("Upgrade");

					btnBuyLabel[i].transform.parent.GetComponent<UIButtonEnabled>().isEnabled	=	true;
					
				}
				
				
				
			}
		}
		
		
		
		

		/// <summary>
		/// Shared first step of every purchase handler: an ad request for the buy placement plus
		/// the click sound.
		/// </summary>
		private void doClick(){
		
			ADManager.Singleton.PlayHavenRequestContent("click_buy");	
		
			DataManager.Instance.Play_ButtonClickSound();
		}	
		
		/// <summary>
		/// The utility handlers (this one, Boost and MegaBoost) refresh the screen but check no
		/// achievement.
		/// </summary>
		public void ResurrectionClicked ()
		{
		
		
			doClick ();
			// DataManager decides what happens when coins are short. This handler redraws the
			// screen either way.
			DataManager.Instance.PurchaseUtility (UtilitiesTypes.SmokeAndMirrors);
			this.SetAllValue ();
			
			
	// Analytics event for the resurrection item. The Debug.Log line only echoes it to the console.
	PluginsManager.Flurry_LogEvent("StoreMenu_Resurrection");	
	Debug.Log("Flurry: Apsalar:StoreMenu_Resurrection");
		
		}
		
		public void BoostClicked ()
		{
		
		
			doClick ();
			DataManager.Instance.PurchaseUtility (UtilitiesTypes.NinjaDash);
			this.SetAllValue ();
			
			
		PluginsManager.Flurry_LogEvent("StoreMenu_Boost");
	Debug.Log("Flurry: Apsalar:StoreMenu_Boost");
		
	
		}
		
		public void MegaBoostClicked ()
		{
		doClick ();
			DataManager.Instance.PurchaseUtility (UtilitiesTypes.NinjaSprint);
			this.SetAllValue ();
			
			
		PluginsManager.Flurry_LogEvent("StoreMenu_MegaBoost");	
	Debug.Log("Flurry: Apsalar:StoreMenu_MegaBoost");
		}
		
		public void MegaCoinClicked ()
		{
		
			doClick ();
			DataManager.Instance.PurchasePowerUp (PowerUpTypes.MegaCoin);
			// SetAllValue runs before the achievement check, which then reads the count after the
			// purchase. The check fires on every click once the count reaches maxPowerUp.
			this.SetAllValue ();
			
			// Achievement : Fully Upgrade Golden Helmet Powerup
			if( DataManager.Instance.GetPowerUpData(PowerUpTypes.MegaCoin).purchaseCount >= DataManager.Instance.maxPowerUp )
			{
				//Achievement
		    	AchievementManager.Instance.SetAchievmentCompleted("Fully Upgrade Golden Helmet Powerup");
			}
			
	
		
		PluginsManager.Flurry_LogEvent("Upgrades_GoldenHelmet");	
	Debug.Log("Flurry: Apsalar:Upgrades_GoldenHelmet");
		
		}
		
		public void MagnetClicked ()
		{
		doClick ();
			// Applies the same purchase, redraw and max-level check as MegaCoinClicked, for the
			// coin magnet.
			DataManager.Instance.PurchasePowerUp (PowerUpTypes.CoinMagnet);
			SetAllValue ();
			
			// Achievement : Fully Upgrade Vortex Powerup
			if( DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinMagnet).purchaseCount >= DataManager.Instance.maxPowerUp )
			{
				//Achievement
		    	AchievementManager.Instance.SetAchievmentCompleted("Fully Upgrade Vortex Powerup");
			}
			
		
			
		PluginsManager.Flurry_LogEvent("Upgrades_Vortex");	
	Debug.Log("Flurry: Apsalar:Upgrades_Vortex");
		}
		
		public void InvisiblityClicked ()
		{
		doClick ();
			// Runs the same purchase and Shadow Form achievement check as the other power-up
			// handlers.
			DataManager.Instance.PurchasePowerUp (PowerUpTypes.Invisibility);
			SetAllValue ();
			
			// Achievement : Fully Upgrade Shadow Form Powerup
			if( DataManager.Instance.GetPowerUpData(PowerUpTypes.Invisibility).purchaseCount >= DataManager.Instance.maxPowerUp )
			{
				//Achievement
		    	AchievementManager.Instance.SetAchievmentCompleted("Fully Upgrade Shadow Form Powerup");
			}
			
	
		
		PluginsManager.Flurry_LogEvent("Upgrades_ShadowForm");
	Debug.Log("Flurry: Apsalar:Upgrades_ShadowForm");
		}
		
		public void BoostPowerClicked ()
		{
		doClick ();
			// The TurboRun purchase is shown by the BoostValue widget.
			DataManager.Instance.PurchasePowerUp (PowerUpTypes.TurboRun);
			SetAllValue ();
			
			
			// Achievement : Fully Upgrade Ninja Sprint Powerup
			if( DataManager.Instance.GetPowerUpData(PowerUpTypes.TurboRun).purchaseCount >= DataManager.Instance.maxPowerUp )
			{
				//Achievement
		    	AchievementManager.Instance.SetAchievmentCompleted("Fully Upgrade Ninja Sprint Powerup");
			}
			
	
			
		PluginsManager.Flurry_LogEvent("Upgrades_NinjaRunner");
	Debug.Log("Flurry: Apsalar:Upgrades_NinjaRunner");
		}
		
		public void CoinValueClicked ()
		{
		doClick ();
			// Last of the power-up handlers. Like the others, it writes a Debug.Log line alongside
			// the analytics event.
			DataManager.Instance.PurchasePowerUp (PowerUpTypes.CoinsValue);
			SetAllValue ();
			
			// Achievement : Fully Upgrade Ninja Stars Powerup
			if( DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinsValue).purchaseCount >= DataManager.Instance.maxPowerUp )
			{
				//Achievement
		    	AchievementManager.Instance.SetAchievmentCompleted("Fully Upgrade Ninja Stars Powerup");
			}
		
			
		PluginsManager.Flurry_LogEvent("Upgrades_CoinValue");	
	Debug.Log("Flurry: Apsalar:Upgrades_CoinValue");
		}
}
}

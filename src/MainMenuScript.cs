/*
 * Runs the main menu screen. InitializeMenu registers it with MenuManager under its ID and starts
 * it hidden. Each ShowMenu shows the more-apps button only when that content is cached. The click
 * handlers play a click sound, move MenuManager.currentMenuState to another menu and log an
 * analytics event. PlayGameClicked starts play either at once or, with the tutorial on and the
 * game scene not yet loaded, through a loading screen that calls PlayButtonExecute when it
 * finishes. While the menu is active, a debug GUI clears preferences, switches notification test
 * modes and, in QA builds, opens the QA menu.
 */
using UnityEngine;

public class MainMenuScript : Menu 
{	
	/// <summary>
	/// Shown or hidden on each ShowMenu according to whether the more-apps content is cached.
	/// </summary>
	public UIImageButton	MoreCoinsButton;
	public UILabel 			moreAppLable;
	/// <summary>
	/// Read once in InitializeMenu; DrawDebugGUI uses this cached value on every GUI pass.
	/// </summary>
	bool isQABuild;
	string DebugInfo = " ";

	protected override void InitializeMenu()
	{
		ID = "MainMenu";
		// Without a MenuManager the menu is not registered, but it is still deactivated below.
		if(MenuManager.Instance != null)
			MenuManager.Instance.AddMenu(ID,this);
		
		NGUITools.SetActive(gameObject, false);
		
		isQABuild = PluginsManager.IsQABuild();
	}

	public override void ShowMenu()
	{
		GameManager.Instance.CheckPopup();
		
		isActive = true;
		NGUITools.SetActive(gameObject, true);
		// This is checked on every show, so content that finishes caching while the menu is closed
		// makes the button appear on the next visit.
		if(PluginsManager.ChartboostMoreAppsIsCached){			
			MoreCoinsButton.gameObject.SetActiveRecursively(true);
		}else{
			MoreCoinsButton.gameObject.SetActiveRecursively(false);
		}
		
		// Resets the sprite and the fixed caption each time so the button never reopens in a
		// pressed state.
		MoreCoinsButton.ResetSprite();
		moreAppLable.text = "FREE APPS";
	}
	
	public override void HideMenu()
	{
		isActive = false;
		NGUITools.SetActive(gameObject, false);
	}
	
	/// <summary>
	/// Buttons are stacked on the left edge, 100x50 each, centred on 1/4, 1/2, 0.65, 0.8 and 0.9 of
	/// screen height; on an 800 px screen the first one starts at y = 175.
	/// </summary>
	public override void DrawDebugGUI()
	{
		if(isActive)
		{
			if(GUI.Button(new Rect(0,Screen.height/4-25,100,50), "DeletePrefs" )){
				PlayerPrefs.DeleteAll();
			}
			
			// The two flags form three modes: one-minute test (true, false), all messages (false,
			// true) and normal (false, false).
			if(GUI.Button(new Rect(0,Screen.height/2-25,100,50), "1 Min. Test\nNotification" )){
				PluginsManager.testingLocalNotficationToSchedual = true;
				PluginsManager.allMsgAfterOneMin = false;
			}
			
			if(GUI.Button(new Rect(0,Screen.height*0.65f-25,100,50), "1 Hour. All\nNotification" )){
				PluginsManager.testingLocalNotficationToSchedual = false;
				PluginsManager.allMsgAfterOneMin = true;
			}
			
			if(GUI.Button(new Rect(0,Screen.height*0.8f-25,100,50), "Normal\nNotification" )){
				PluginsManager.testingLocalNotficationToSchedual = false;
				PluginsManager.allMsgAfterOneMin = false;
			}
			
			// Because of the short-circuit, GUI.Button is never called outside QA builds, so the
			// QA button is not drawn there at all.
			if(isQABuild && GUI.Button(new Rect(0, Screen.height*0.9f-25, 100, 50), "QAMenu")){
				MenuManager.Instance.currentMenuState = MenuStates.QAMenu;
			}
		}
	}
	
	/// <summary>
	/// With the tutorial on and the scene not loaded, play waits for the loading screen callback.
	/// Without the tutorial, play starts at once even while the loading screen shows.
	/// </summary>
	void PlayGameClicked()
	{
		if(MenuManager.Instance!=null)
		{
			if(DataManager.Instance.isTutorialOn)
			{
				if(LoadGameSceneWithProgressScript.Instance.isGameSceneLoaded)
				{
					Debug.Log("GameScene is Loaded");
					
					if(GameManager.Instance.Player != null)
						GameManager.Instance.Player.DisableShurikanThrowForSometime();
					MenuManager.Instance.PlayButtonClicked();
				}
				else
				{
					SimpleLoadingScreen.Instance.Show();
					// Assigning the callback replaces any earlier one, so PlayButtonExecute runs
					// once loading completes rather than now.
					SimpleLoadingScreen.Instance.LoadingCompleted = PlayButtonExecute;
				}
			}
			else
			{
				if(LoadGameSceneWithProgressScript.Instance.isGameSceneLoaded)
				{
					Debug.Log("GameScene is Loaded");
				}
				else
				{
					SimpleLoadingScreen.Instance.Show();
				}
				
				if(GameManager.Instance.Player != null)
						GameManager.Instance.Player.DisableShurikanThrowForSometime();
				MenuManager.Instance.PlayButtonClicked();
			}
			
			// Logged on both branches, but only when a MenuManager exists.
			PluginsManager.Flurry_LogEvent("MainMenu_PlayGame");
			Debug.Log("Flurry: Apsalar:MainMenu_PlayGame");
		}
	}
	
	/// <summary>
	/// Same steps as the immediate path in PlayGameClicked; the Player null check covers a scene
	/// with no player yet.
	/// </summary>
	void PlayButtonExecute()
	{
		if(GameManager.Instance.Player != null)
			GameManager.Instance.Player.DisableShurikanThrowForSometime();
		MenuManager.Instance.PlayButtonClicked();
	}
	
	void ObjectivesClicked()
	{
		if(MenuManager.Instance!=null)
		{
			DebugInfo="Objectives";
			DataManager.Instance.Play_ButtonClickSound();
			MenuManager.Instance.currentMenuState = MenuStates.ObjectivesMenu;
			
			// This event name matches the Multipliers_Back event logged by ObjectivesMenuScript's
			// back button.
			PluginsManager.Flurry_LogEvent("MainMenu_Multipliers");
			Debug.Log("Flurry: Apsalar:MainMenu_Multipliers");
		}
	}
	
	void StatsClicked()
	{
		if(MenuManager.Instance!=null)
		{
			DebugInfo="Stats";
			DataManager.Instance.Play_ButtonClickSound();
			MenuManager.Instance.currentMenuState = MenuStates.StatsMenu;
			
			PluginsManager.Flurry_LogEvent("MainMenu_Stats");
			Debug.Log("Flurry: Apsalar:MainMenu_Stats");
		}
	}
	
	void StoreClicked()
	{
		if(MenuManager.Instance!=null)
		{
			DebugInfo="Store";
			DataManager.Instance.Play_ButtonClickSound();
			MenuManager.Instance.currentMenuState = MenuStates.StoreMenu;
			
			PluginsManager.Flurry_LogEvent("MainMenu_Store");
			Debug.Log("Flurry: Apsalar:MainMenu_Store");
		}
	}
	
	void OptionsClicked()
	{
		if(MenuManager.Instance!=null)
		{			
			DebugInfo="Options";
			DataManager.Instance.Play_ButtonClickSound();
			
			MenuManager.Instance.currentMenuState = MenuStates.OptionsMenu;
			
			PluginsManager.Flurry_LogEvent("MainMenu_Options");
			Debug.Log("Flurry: Apsalar:MainMenu_Options");
		}
	}
	
	/// <summary>
	/// Unlike the other handlers, this changes no menu state; it only asks the plugin to show the
	/// more-apps content.
	/// </summary>
	void MoreCoinsClicked()
	{
		if(MenuManager.Instance!=null)
		{
			DebugInfo="MoreCoins";
			DataManager.Instance.Play_ButtonClickSound();
				Debug.Log("MainMenuScript:MoreCoinsClicked");
				PluginsManager.Chartboost_ShowMoreApps(); // as discussed, button need to be invisible, if the "More Apps" elements from the Chartboost dashboard are still not loaded at the moment the button is clicked.
			
			PluginsManager.Flurry_LogEvent("MainMenu_ChartboostMoreApps");
			Debug.Log("Flurry: Apsalar:MainMenu_ChartboostMoreApps");
		}
	}
}

/*
 * Pause menu shown during a run. Entering it requests the pause ad content, sets DataManager's
 * paused flag and stops the countdown sound. Main Menu and New Game both ask for confirmation
 * through UIManager.ShowConform, and only the Yes callback does the work. Resume returns to the
 * HUD with isGameWasResumed set true, while the other two paths set it false before asking.
 */
using UnityEngine;


namespace Lanbenex {
public class PauseUIState : UIState {
	protected override void Awake() { 
		base.Awake(); 
	}
	
	public override void update (float deltaTime) 
	{
		base.update (deltaTime);
	}
	
	public override void begin (){
		base.begin ();
		ADManager.Singleton.PlayHavenRequestContent("pause_screen");
		
		if(DataManager.Instance!=null) {
			DataManager.Instance.isGamePaused = true;
		}
		SoundsManager.Instance.StopSound(SoundsManager.LevelSoundsEnum.CountDown);
	}
	
	public override void end (){
		base.end ();
	}
	
	public override void reason (){
		base.reason ();
	}
	
	#region public functions
	public void MainMenuClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		DataManager.Instance.isGameWasResumed = false;
		// GoBackToMainMenu runs only when the player confirms; the No callback is null, so
		// declining just returns here.
		UIManager.Instance.ShowConform("ExitGame", "ExitGameMsg", "Yes", "No", GoBackToMainMenu, null);
		
		PluginsManager.Flurry_LogEvent("PauseMenu_MainMenu");
		Debug.Log("Flurry: Apsalar:PausetMenu_MainMenu");
	}
	
	void GoBackToMainMenu() {
		DataManager.Instance.Play_ButtonClickSound();
		
		// Ends the peer session first when isNextPeerToRun is set, then resets enemies and opens
		// the main menu.
		if(PluginsManager.isNextPeerToRun) {
			PluginsManager.NextPeer_UserWishesToExit();
		}
		EnemiesHandlerScript.Instance.Reset();
		DataManager.Instance.OpenMainMenu();
	}
	
	public void NewGameClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		DataManager.Instance.isGameWasResumed = false;
		UIManager.Instance.ShowConform("RestartGame", "RestartGameMsg", "Yes", "No", ResetRun, null);
		
		PluginsManager.Flurry_LogEvent("PauseMenu_NewGame");
		Debug.Log("Flurry: Apsalar:PausetMenu_NewGame");
	}
	
	void ResetRun() {
		EnemiesHandlerScript.Instance.Reset();
		GameManager.Instance.Player.DisableShurikanThrowForSometime();
		// Compares the game state's name as a string: a restart during the tutorial cancels it and
		// goes straight to the HUD, while any other run ends the peer session if one is flagged
		// and goes through PreGameUIState, which starts the new run.
		if(GameManager.Instance.currentState.Name=="playingTutorial"){
			TutorialManager.Instance.TutorialCancelled();
			_machine.changeState<GameHudUIState>(true);
		}else{
			
			if(PluginsManager.isNextPeerToRun){
				PluginsManager.NextPeer_UserWishesToExit();
			}
			_machine.changeState<PreGameUIState>(true);
		}
		// Music resumes in both branches, after the state change.
		DataManager.Instance.Resume_BGSound();
	}
	
	public void ResumeClicked() {
		DataManager.Instance.Resume_BGSound();
		DataManager.Instance.Play_ButtonClickSound();
		DataManager.Instance.isGameWasResumed = true;
		
		_machine.changeState<GameHudUIState>(true);
		PluginsManager.Flurry_LogEvent("PauseMenu_Resume");
		Debug.Log("Flurry: Apsalar:PausetMenu_Resume");
	}
	
	public void SettingsClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		_machine.changeState<SettingsUIState>(false);
	}
	#endregion
}
}

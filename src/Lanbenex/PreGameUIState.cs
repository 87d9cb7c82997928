/*
 * Transitional state before a run. Entering it pauses the game, resets the continue count and the
 * high-score flag, then calls PlayGameClicked at once, which starts the run unless the loading
 * screen is still up.
 */
using UnityEngine;


namespace Lanbenex {
public class PreGameUIState : UIState {
	
	public override void update (float deltaTime) 
	{
		base.update (deltaTime);
	}
	
	public override void begin (){
		base.begin ();
		GameManager.Instance.PauseGame();
		DataManager.Instance.continueCount = 0;
		GameManager.Instance.HighScoreWasAchived = false;
		
		PlayGameClicked();
	}
	
	public override void end (){
		base.end ();
	}
	
	public override void reason (){
		base.reason ();
	}
	
	#region public functions
	void PlayGameClicked() {
		// Returns early while the loading screen object is active, and the machine stays in this
		// state.
		if(SimpleLoadingScreen.Instance.gameObject.active) {
			return;
		}
		if(UIManager.Instance != null) {
			DataManager.Instance.Play_ButtonClickSound();
			
			GameManager.Instance.Player.DisableShurikanThrowForSometime();
			
			// The peer launch replaces the move to the HUD only when the platform is iPhone, the
			// network is reachable and isNextPeerToRun is set; otherwise the HUD opens directly.
			if (Application.platform == RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.OSXEditor && Application.internetReachability != NetworkReachability.NotReachable&& PluginsManager.isNextPeerToRun) 
			{
				PluginsManager.NextPeer_Launch();
			}else{
				_machine.changeState<GameHudUIState>(true);
			}
			EnemiesHandlerScript.Instance.PositionForStartingRun();
		}
		
		// The analytics event is sent even when UIManager.Instance is null.
		PluginsManager.Flurry_LogEvent("PreGameBoostMenu_Play");
		Debug.Log("Flurry: Apsalar:PreGameBoostMenu_Play");
	}
	#endregion
}
}

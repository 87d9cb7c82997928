/*
 * Settings screen, entered without leaving the underlying state and closed with
 * changeToPreviousState. Its buttons open the store, the leaderboard and achievement views, a
 * social page and a developer page. Two toggles write the tutorial and friend-marker flags
 * straight into DataManager.
 */
using System;
using UnityEngine;


namespace Lanbenex {
public class SettingsUIState : UIState {
	
	public override void update (float deltaTime) 
	{
		base.update (deltaTime);
	}
	
	public override void begin (){
		base.begin ();
		
		ADManager.Singleton.PlayHavenRequestContent("click_settings");
	}
	
	public override void end (){
		base.end ();
	}
	
	public override void reason (){
		base.reason ();
	}
	
	#region public functions
	public void OnButtonCloseClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		_machine.changeToPreviousState();
	}
	
	public void OnButtonStoreClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		_machine.changeState<StoreUIState>(false);
	}
	
	public void OnButtonLeaderboardClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		GameCenterInitialize.Singleton.ShowLeaderboardUI(String.Empty);
	}
	
	public void OnButtonAchievementClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		GameCenterInitialize.Singleton.ShowAchievementsUI();
	}
	
	public void OnButtonFacebookClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		
		FacebookInitialize.Utils.OpenAppWeb();
	}
	
	public void OnButtonMoreClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		
		Reviews.OpenDeveloperURL();
	}
	
	public void OnTutorialChanged(bool status) {
		// TutorialReactivated is set only on an off-to-on change. For example, off→on sets it,
		// while on→on and on→off leave it untouched.
		if (status != DataManager.Instance.isTutorialOn && status == true) {
			UIManager.Instance.TutorialReactivated = true;
		}
		// The flag is stored whatever the branch above did.
		DataManager.Instance.isTutorialOn = status;
	}
	
	public void OnFriendsMarkerChanged(bool status) {
		DataManager.Instance.isFriendMarkerOn = status;
	}
	#endregion
}
}

/*
 * Drives the character-select main menu. While this state is current it shows the ChoosePlayer
 * model, and left and right page through the characters. SetAllValue keeps the price label and the
 * Play/Unlock buttons in step with ChoosePlayer's current index. The other buttons hand control to
 * sibling UI states through the shared state machine. Play first runs UnlockCharacter, then starts
 * a run either at once or when the loading screen reports completion, going to GameHudUIState with
 * the tutorial on and PreGameUIState otherwise.
 */
using UnityEngine;
using Lanbenex;


namespace Lanbenex {
public class MainUIState : UIState {
	
	public GameObject btnPlay;
	public GameObject btnUnlock;
	public UILabel labPrice;
	
	/// <summary>
	/// Prices indexed by ChoosePlayer.Instance.CurrentIndex; it needs an entry for every selectable
	/// character, because SetAllValue and UnlockCharacter read it with that index.
	/// </summary>
	public int[] AllCharacterPurchaseAmount;
	
	public override void update(float deltaTime) {
		base.update(deltaTime);
	}
	
	public override void begin() {
		base.begin();
		
		ChoosePlayer.Instance.ShowCharacter();
	}
	
	public override void end() {
		base.end();
		
		// hide ChoosePlayerModel
		ChoosePlayer.Instance.HideCharacter();
	}
	
	public override void reason() {
		base.reason();
	}
	
	/// <summary>
	/// Unity frame callback, separate from the machine's update, so the model's visibility is
	/// re-checked every frame against UIManager's current state.
	/// </summary>
	void Update() {
		if(UIManager.Instance.currentState is MainUIState)
			ChoosePlayer.Instance.ShowCharacter();
		else
			ChoosePlayer.Instance.HideCharacter();
	}
	
	protected override void SetAllValue() {
		base.SetAllValue();
		// Example: with CurrentIndex 2 the label shows AllCharacterPurchaseAmount[2], and Play is
		// shown when DataManager reports character 2 as owned.
		labPrice.text = AllCharacterPurchaseAmount[ChoosePlayer.Instance.CurrentIndex].ToString();
		btnPlay.SetActive(DataManager.Instance.GetCharactersStatus((PlayerCharacters)ChoosePlayer.Instance.CurrentIndex));
		// Reads btnPlay.activeSelf as set just above, so exactly one of Play and Unlock is
		// visible.
		btnUnlock.SetActive(!btnPlay.activeSelf);
	}
	
	#region public functions
	public void OnButtonDailyChallengeClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		_machine.changeState<DailyChallengeUIState>(false);
	}
	
	public void OnButtonMissionsClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		_machine.changeState<MissionUIState>(false);
		
		ADManager.Singleton.PlayHavenRequestContent("click_mission");
	}
	
	public void OnButtonSettingsClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		_machine.changeState<SettingsUIState>(false);
	}
	
	public void OnButtonFriendsClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		_machine.changeState<FriendsUIState>(true);
	}
	
	public void OnButtonUpgradesClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		_machine.changeState<UpgradesUIState>(true);
	}
	
	void PlayButtonClicked(){
		DataManager.Instance.continueCount = 0;
		DataManager.Instance.Play_StartGame();
		DataManager.Instance.Resume_BGSound();

		// Tutorial runs go straight to the HUD and place the enemies here; other runs go through
		// PreGameUIState, whose begin does the placing.
		if(DataManager.Instance.isTutorialOn) {
			_machine.changeState<GameHudUIState>(true);
			EnemiesHandlerScript.Instance.PositionForStartingRun();
		}else{
			_machine.changeState<PreGameUIState>(true);
		}
	}

	void PlayButtonExecute(){
		if(GameManager.Instance.Player!=null)
			GameManager.Instance.Player.DisableShurikanThrowForSometime();
		PlayButtonClicked();
	}

	public void OnButtonPlayClicked() {
		// Runs the purchase attempt for the selected character before any run starts, and
		// refreshes the buttons.
		UnlockCharacter();
		if(UIManager.Instance != null){
			if(DataManager.Instance.isTutorialOn){
				if(LoadGameSceneWithProgressScript.Instance.isGameSceneLoaded){
					Debug.Log("GameScene is Loaded");
					PlayButtonExecute();
				}else{
					// Tutorial with the scene not loaded yet: the run start is deferred by storing
					// PlayButtonExecute as the loading screen's completion callback.
					SimpleLoadingScreen.Instance.Show();
					SimpleLoadingScreen.Instance.LoadingCompleted = PlayButtonExecute;
				}
			}else{
				if(LoadGameSceneWithProgressScript.Instance.isGameSceneLoaded){
					Debug.Log("GameScene is Loaded");
				}else{
					// Outside the tutorial the loading screen is only shown; PlayButtonExecute
					// still runs at once below.
					SimpleLoadingScreen.Instance.Show();
				}
				PlayButtonExecute();
			}
			PluginsManager.Flurry_LogEvent("MainMenu_PlayGame");
			Debug.Log("Flurry: Apsalar:MainMenu_PlayGame");
		}
	}
	
	public void OnUnlockClicked(){
		DataManager.Instance.Play_ButtonClickSound();
		UnlockCharacter();
	}
	
	void UnlockCharacter(){
		// Sends the selected character and its price to DataManager, then SetAllValue redraws the
		// price and buttons from the resulting status.
		DataManager.Instance.PurchaseCharactersStatus((PlayerCharacters)ChoosePlayer.Instance.CurrentIndex, AllCharacterPurchaseAmount[ChoosePlayer.Instance.CurrentIndex]);
		SetAllValue();
	}
	
	public void OnLeftClicked(){
		DataManager.Instance.Play_ButtonClickSound();
		ChoosePlayer.Instance.ShowLastCharacter();
		// Refresh after the index changes so the label and buttons match the newly shown
		// character.
		SetAllValue();
	}
	
	public void OnRightClicked(){
		DataManager.Instance.Play_ButtonClickSound();
		ChoosePlayer.Instance.ShowNextCharacter();
		SetAllValue();
	}
	#endregion
}
}

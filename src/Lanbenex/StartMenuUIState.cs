/*
 * Title screen. On entry it shows a launch ad that depends on Platforms.Current: a content request
 * on iOS and Android, an interstitial on Amazon, and none on other platforms. It then caches the
 * more-games content and initializes the social SDK when that is enabled. Tap to play moves to
 * MainUIState.
 */
using UnityEngine;


namespace Lanbenex {
public class StartMenuUIState : UIState {
	
	public override void update (float deltaTime) 
	{
		base.update (deltaTime);
	}
	
	public override void begin (){
		base.begin ();
		switch(Platforms.Current) {
		case Platforms.Platform.iOS:
		case Platforms.Platform.Android:
			ADManager.Singleton.PlayHavenRequestContent("game_launch");
			break;
		case Platforms.Platform.Amazon:
			ADManager.Singleton.ShowInterstitial(ADManager.ADProvider.ChartBoost);
			break;
		}
		ADManager.Singleton.CacheMoreGames(ADManager.ADProvider.Default);
		
		if(FacebookInitialize.IsEnabled){
			FacebookInitialize.Initialize(null);
		}
	}
	
	public override void end (){
		base.end ();
	}
	
	public override void reason (){
		base.reason ();
	}
	
	#region public functions
	public void OnButtonTapToPlayClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		_machine.changeState<MainUIState>(true);
	}
	
	public void OnButtonMoreGameClicked() {
		DataManager.Instance.Play_ButtonClickSound();
		ADManager.Singleton.ShowMoreGames(ADManager.ADProvider.Default);
	}
	#endregion
}
}

/*
 * Tutorial overlay over the game HUD. Entering it hides every hint element, and its public Show
 * methods display a fixed message, a tweened flying message, arrows or the tiledPhoneSprite hint.
 * Most Show methods do nothing while isTutorialOn is false, and reason leaves the state once the
 * flag turns off. Timed messages share one pending DisableTutorialMsg invoke. Skipping hides all
 * hints, shows a closing message for two seconds and turns auto-run on for those same two seconds.
 */
using UnityEngine;


namespace Lanbenex {
public class TutorialHudUIState : UIState {
	public UILabel tutorialMsg;
	public UILabel tutorialFlyingMsg;
	public GameObject tiledPhoneSprite;
	/// <summary>
	/// Indexed by (int)TutorialArrowsOptions in ShowArrow, so the array order must match the enum
	/// and cover every value used.
	/// </summary>
	public GameObject[] tutorialArrowsTweener;
	public UITweener tutorialFlyingMsgTween;
	public GameObject SkipTutorialBtn;
	
	public override void update (float deltaTime) 
	{
		base.update (deltaTime);
	}
	
	public override void begin (){
		base.begin ();
		DisableObjectsNotNeeded();
	}
	
	public override void end (){
		base.end ();
	}
	
	public override void reason (){
		base.reason ();
		// Runs on every reason pass, so switching the tutorial off from settings returns the
		// machine to the previous state.
		if(!DataManager.Instance.isTutorialOn)
			_machine.changeToPreviousState();
	}
	
	#region local functions
	public void DisableObjectsNotNeeded() {
		SkipTutorialBtn.SetActive(false);
		
		tutorialMsg.text = string.Empty;
		NGUITools.SetActive(tutorialMsg.gameObject, false);
		NGUITools.SetActive(tutorialFlyingMsg.gameObject, false);
		NGUITools.SetActive(tiledPhoneSprite.gameObject, false);
		foreach (GameObject go in tutorialArrowsTweener) {
			NGUITools.SetActive(go, false);
		}
	}
	
	public void ShowTutorialFlyingMsg(string textToShow) {
		if(DataManager.Instance.isTutorialOn) {
			NGUITools.SetActive(tutorialFlyingMsg.gameObject, true);
			tutorialFlyingMsg.text = Localization.Localize(textToShow);
			// Resets the tween before playing so each new message replays the animation from its
			// start.
			tutorialFlyingMsgTween.ResetToBeginning();
			tutorialFlyingMsgTween.Toggle();
			tutorialFlyingMsgTween.Play(true);
		}
	}
	
	public void ShowTutoiralMsg(string textToShow) {
		if(DataManager.Instance.isTutorialOn) {
			Debug.Log("ShowTutorialMsgCalled");
			NGUITools.SetActive(tutorialMsg.gameObject, true);
			tutorialMsg.text = Localization.Localize(textToShow);
		}
	}
	
	/// <summary>
	/// Has no isTutorialOn check, unlike ShowTutoiralMsg, so it shows regardless of the flag.
	/// </summary>
	public void ShowTutorialEndOnSkip(string textToShow) {
		NGUITools.SetActive(tutorialMsg.gameObject, true);
		tutorialMsg.text = Localization.Localize(textToShow);
	}
	
	public void ShowTutorialEndOnSkip(string textToShow, float timeToShow) {
		// Cancels the pending hide so an older timer cannot hide this message early. Example: a 2
		// s message followed 1 s later by a 3 s one would otherwise vanish after 1 s.
		CancelInvoke("DisableTutorialMsg");
		ShowTutorialEndOnSkip(textToShow);
		Invoke("DisableTutorialMsg", timeToShow);
	}
	
	public void ShowTutoiralMsg(string textToShow, float timeToShow) {
		if(DataManager.Instance.isTutorialOn) {
			// The cancel sits inside the tutorial check, so with the tutorial off an earlier timer
			// stays pending.
			CancelInvoke("DisableTutorialMsg");
			ShowTutoiralMsg(textToShow);
			Invoke("DisableTutorialMsg", timeToShow);
		}
	}
	
	void DisableTutorialMsg() {
		NGUITools.SetActive(tutorialMsg.gameObject, false);
	}
	
	public void ShowArrow(TutorialArrowsOptions ArrowToShow) {
		if(DataManager.Instance.isTutorialOn) {
			Debug.Log("HudMenuScript::ShowArrow:ArrowToShow : " + ArrowToShow);
			// An arrow with a UITweener is activated and replayed from its start; an arrow without
			// one is just activated.
			UITweener tween = tutorialArrowsTweener[(int)ArrowToShow].GetComponent<UITweener>();
			if (tween) {
				NGUITools.SetActive(tween.gameObject, true);
				tween.ResetToBeginning();
				tween.Toggle();
				tween.Play(true);
			} else {
				NGUITools.SetActive(tutorialArrowsTweener[(int)ArrowToShow], true);
			}
		}
	}
	public void ShowTiledPhone() {
		if(DataManager.Instance.isTutorialOn) {
			NGUITools.SetActive(tiledPhoneSprite.gameObject, true);
		}
	}
	#endregion
	
	#region public functions
	public void SkipTutorialButtonClicked() {
		GameManager.Instance.Player.DisableShurikanThrowForSometime();
		TutorialManager.Instance.SkipTutorial();
		tutorialMsg.gameObject.SetActive(false);
		tutorialFlyingMsg.gameObject.SetActive(false);
		tiledPhoneSprite.gameObject.SetActive(false);
		for (int i = 0; i < tutorialArrowsTweener.Length; i++) {
			tutorialArrowsTweener[i].SetActive(false);
		}
		// The closing message and the auto-run both last two seconds; ResetAutoRun clears the
		// auto-run flag afterwards.
		ShowTutorialEndOnSkip("Good Luck\nNow You are\nready To Play", 2.0f);
		GameManager.Instance.RunInAutoMode = true;
		Invoke("ResetAutoRun", 2.0f);
	}
	
	void ResetAutoRun() {
		GameManager.Instance.RunInAutoMode = false;
	}
	#endregion
}
}

/*
 * Drives the in-run heads-up display as a UIState. begin prepares a fresh or resumed run: it
 * resets counters and meters, re-parents the dust effect to the player and wires the wings and
 * boost buttons. For the rest of the run, outside code pushes score, coins, multipliers, banners
 * and dust through the public methods. Timed effects use MonoBehaviour Invoke by method name, with
 * CancelInvoke where a newer request must replace a pending one. Flags persist between calls:
 * ignoreDoubleTap blocks double taps for a second, activeFromMenu mutes the first wings sound
 * after begin, and showingWings must be set before a double tap can spend wings.
 */
using System;
using UnityEngine;

namespace Lanbenex
{
	public class GameHudUIState : UIState
	{

		#region Public Vars
		/// <summary>
		/// The new modifier hides the inherited member of the same name, so code typed as UIState
		/// reaches the base member while this class writes the score label through this field.
		/// </summary>
		public new ValueEditScript scoreCount;
		
		public ValueEditScript coinsCount;
		
		/// <summary>
		/// Receives the current bonus meter fill as a fraction from 0 to 1, set in SetCoins.
		/// </summary>
		public ValueEditScript bonusMeter1;
		
		/// <summary>
		/// Receives the fill streak divided by 4, so a streak of 2 shows as 0.5.
		/// </summary>
		public ValueEditScript bonusMeter2;
		
		public UITweener bonusScore;
		
		public GameObject dustParticles;
		
		/// <summary>
		/// Kept out of the inspector; it is switched on only by StartCountDown and hidden again by
		/// DisableObjectsNotNeeded.
		/// </summary>
		[HideInInspector]
		public CountDownScript CountDown;
		
		public UITweener achivementTweener;
		
		public UILabel achivementsMsgLable;
		
		public UITweener HighScoreObject;
		
		public FlyingCoinGeneratorScript flyingCoinsObj;
		
		public GameObject wingsSprite;
		
		public GameObject boostSprite;
		
		public GameObject megaBoostSprite;
		
		public UpdateScaleScript scoresBGRef;
		
		public UpdateScaleScript coinsBGRef;
		
		public ValueEditScript objectiveMultiplier;

		public ValueEditScript thisRunMultiplier;
		
		public ValueEditScript multiplierGain;
		
		public int[] milestonesLimit;
		
		/// <summary>
		/// Zeroed together with previousMilestone by ResetMeter at each begin.
		/// </summary>
		private int mileStoneCompleted;
		
		private int previousMilestone;
		
		/// <summary>
		/// Local offsets relative to the player, since begin parents the dust object to the player;
		/// ShowDust picks one per dust category.
		/// </summary>
		public Vector3 dustPosDefault;
		
		public Vector3 dustPosOnTrip;
		
		public Vector3 dustPosOnDeath;
		
		public UISpriteAnimation multiplierBurnSprite;
		
		public UISpriteAnimation multiplierFireWorkSprite;
		#endregion Public Vars
		
		#region Private Vars
		private UILabel topTitle;
		#endregion Private Vars
		
		#region Variables ported from previous singleton version
		private bool activeFromMenu;

		/// <summary>
		/// Created once in Awake from the dustParticles prefab and reused for every run.
		/// </summary>
		private GameObject dustParticlesObj;
		#endregion Variables ported from previous singleton version


		//Variables ported from gameHudScript
		public float targetTimeToSendScoreToNP;
		private bool ignoreDoubleTap;

		/// <summary>
		/// Set by ShowWings and cleared by disableWings; OnDoubleTap spends wings only while it is
		/// true.
		/// </summary>
		private bool showingWings;

		/// <summary>
		/// Scratch value shared by SetUtilities and CheckWings, so it holds whichever of them ran
		/// last.
		/// </summary>
		private bool utilityTempStatusBool;

		private bool boostWasTrue;
		
		

		#region public methods
		
		// If a touch happend within a wrong time, tell the GameHud to ignore it.
		internal void IgnoreDoubleTouch()
		{
			// Cancelling first means repeated calls restart the one-second window instead of
			// letting an earlier pending reset end it early.
			CancelInvoke("ResetDoubleTap");
			ignoreDoubleTap = true;
			Invoke("ResetDoubleTap", 1.0f);
		}

		private void ResetDoubleTap()
		{
			ignoreDoubleTap = false;
		}
		
		#endregion public methods
		
		public override void update (float deltaTime)
		{
			base.update (deltaTime);
		
		}
		public override void begin ()
		{
			base.begin ();
			Debug.Log("begin Game Hud");
			
			// A resumed game keeps its run state; only a fresh entry clears the high-score flag
			// and may start or reset the level.
			if(!DataManager.Instance.isGameWasResumed)
			{
				DataManager.Instance.isHighScoreWasDone = false;
				// Coming back from the continue screen carries on the same run, so the cut scene
				// and level start are skipped.
				if(!(lastState is ContinueUIState))
				{
					DataManager.Instance.isGamePaused = false;
					GameManager.Instance.PlayStartRunCutScene();
					GameManager.Instance.StartLevel();			
					DataManager.Instance.ShowWings();  //Must be before the reset method, and it was more logical here
				}
				
				// Returning from game over or pause needs the run data reset after ShowWings has
				// run above.
				if(lastState is GameOverUIState|| lastState is PauseUIState)
				{
					DataManager.Instance.ResetGame();	
				}
			}
			flyingCoinsObj.ResetFlyCoinGenerator();
			
			GameManager.Instance.enableDeathTrigger = false;
			
			//Ported Code from previous awake() method
			targetTimeToSendScoreToNP = 0.0f;
			
			
			// Makes the ShowWings call below skip the activation sound; ShowWings then clears this
			// flag so later calls play it.
			activeFromMenu = true;
			
			ResetMeter();
			
			// The dust object follows the player from here on, which is why the dustPos vectors
			// are local offsets.
			dustParticlesObj.transform.parent = GameManager.Instance.Player.transform;
			dustParticlesObj.transform.localPosition = new Vector3(0, 0.25f, -0.25f);
			dustParticlesObj.transform.localEulerAngles = new Vector3(0,180,0);
			
			SetThisRunMultiplier(DataManager.Instance.thisRunMultiplier);
			
			
			ResetStats();
			// Activation comes before DisableObjectsNotNeeded, so the HUD shows with the optional
			// banners, meters and countdown hidden.
			NGUITools.SetActive(gameObject, true);
			DisableObjectsNotNeeded();
			
			// After a resume, play continues only when the countdown finishes and calls
			// ResumeGame.
			if(DataManager.Instance.isGameWasResumed)
			{
				StartCountDown();
			}

			// Both boost buttons start hidden; SetUtilities decides later which of them to show.
			boostSprite.SetActiveRecursively(false);
			megaBoostSprite.SetActiveRecursively(false);
			
			if(DataManager.Instance.GetUtilityData(UtilitiesTypes.SmokeAndMirrors).purchaseAmount > 0)
			{
				ShowWings();
			}
			
			SetCoins(GameManager.Instance.CoinsCollected);
			// Plain assignment replaces any earlier handler, so calling begin again does not stack
			// click callbacks.
			UIEventListener.Get(wingsSprite).onClick = delegate(GameObject go)
			{
				OnDoubleTap(Vector2.zero);
			};
			
			UIEventListener.Get(boostSprite).onClick = delegate(GameObject go)
			{
				BoostClicked();
			};
			
			UIEventListener.Get(megaBoostSprite).onClick = delegate(GameObject go)
			{
				MegaBoostClicked();
			};
		}

		public override void end ()
		{
			base.end ();
		}
		
		public override void reason ()
		{
			base.reason ();
			if(DataManager.Instance.isTutorialOn)
			{
				// While the tutorial is on, this HUD hands control to the tutorial HUD state on
				// every reason pass.
				_machine.changeState<TutorialHudUIState>(false);
			}
		}
		
		#region getsEvents
		
		protected override void Awake ()
		{
			base.Awake ();
			ignoreDoubleTap = false;
			

			
			// The instance starts inactive; EnableDust and DisableDust toggle it later.
			dustParticlesObj = Instantiate(dustParticles) as GameObject;
			dustParticlesObj.SetActive(false);
			
			
			// The high-score tweener's object also carries the label reused for both the
			// high-score and friend-passed titles.
			topTitle = HighScoreObject.gameObject.GetComponent<UILabel>();
		}
		
		private void FingerGestures_OnTap(Vector2 fingerPos, int tapCount)
		{
			// Only double taps count, and none while the one-second ignore window from
			// IgnoreDoubleTouch is open.
			if (tapCount == 2 && !ignoreDoubleTap)
			{
				Debug.Log("Time Taken For Double Tap : " + (Time.time - GameManager.Instance.Player.SingleTapTime));
				OnDoubleTap(fingerPos);
			}
		}
		#endregion getsEvents
		
		#region perform specific actions


		private void OnDoubleTap (Vector2 fingerPos)
		{
			// Each guard returns silently, so wings are spent only while the HUD is visible, the
			// game state is named playingGame and player input is enabled.
			if (!_gameObject.activeInHierarchy)
				return;
			
			if(GameManager.Instance == null)
			{
				return;
			}
			if(GameManager.Instance.currentState == null)
			{
				return;
			}
				
			if(GameManager.Instance.currentState.Name != "playingGame")
			{
				return;
			}
			
			if(! GameManager.Instance.PlayerController.enablePlayerInput)
			{
				return;
			}
			
			// The resurrection check stops a second double tap from spending wings while a
			// resurrection is already running.
			if(DataManager.Instance.CheckWings() && showingWings && !(PowerUpsManager.Instance.IsRessurectionActivated))
			{
				SoundsManager.Instance.PlaySoundEffect(SoundsManager.LevelSoundsEnum.ResurrectionUsed, false);
				PowerUpsManager.Instance.PickedPowerUp(PowerUpTypes.Ressurection, 30);
				DataManager.Instance.WingsUsed();
				Debug.Log("Double TAP recieved: Wings Used!");
			}
		}
		
		public void DisableObjectsNotNeeded ()
		{
			// The achievement label is hidden through its parent, which holds the whole
			// achievement banner.
			NGUITools.SetActive(multiplierGain.gameObject, false);
			NGUITools.SetActive(CountDown.gameObject, false);
			NGUITools.SetActive(achivementsMsgLable.gameObject.transform.parent.gameObject, false);
			NGUITools.SetActive(HighScoreObject.gameObject, false);
			NGUITools.SetActive(bonusScore.gameObject, false);
			NGUITools.SetActive(multiplierBurnSprite.gameObject, false);			
			NGUITools.SetActive(multiplierFireWorkSprite.gameObject, false);	
		}
		
		
		public void SetUtilities ()
		{
			// Shows each boost button only when at least one of that utility has been bought.
			utilityTempStatusBool = DataManager.Instance.GetUtilityData(UtilitiesTypes.NinjaDash).purchasedCount > 0 ? true : false;
			NGUITools.SetActive(boostSprite.gameObject, utilityTempStatusBool);
			boostWasTrue = utilityTempStatusBool;
			
			utilityTempStatusBool = DataManager.Instance.GetUtilityData(UtilitiesTypes.NinjaSprint).purchasedCount > 0 ? true : false;
			NGUITools.SetActive(megaBoostSprite.gameObject, utilityTempStatusBool);
			
			// With both buttons shown they sit side by side at x -125 and 125; with one or none
			// they are centred at x 0. The y and z values are kept.
			if(boostWasTrue && utilityTempStatusBool)
			{
				boostSprite.gameObject.transform.localPosition = new Vector3(-125, boostSprite.gameObject.transform.localPosition.y,boostSprite.gameObject.transform.localPosition.z);
				megaBoostSprite.gameObject.transform.localPosition = new Vector3(125, megaBoostSprite.gameObject.transform.localPosition.y,megaBoostSprite.gameObject.transform.localPosition.z);
			}else
			{
				boostSprite.gameObject.transform.localPosition = new Vector3(0, boostSprite.gameObject.transform.localPosition.y,boostSprite.gameObject.transform.localPosition.z);
				megaBoostSprite.gameObject.transform.localPosition = new Vector3(0, megaBoostSprite.gameObject.transform.localPosition.y,megaBoostSprite.gameObject.transform.localPosition.z);
			}
			
		}
		
		public void ShowMultiplierBurn ()
		{
			// The parameterless form always hides the burn again after 0.5 seconds.
			ShowMultiplierBurn(true);
		}
		
		public void ShowMultiplierBurn (bool disableAfterDelay)
		{
			NGUITools.SetActive(multiplierBurnSprite.gameObject, true);
			// Passing false leaves the burn visible until DisableMultiplierBurn is called.
			if(disableAfterDelay)
			{
				Invoke("DisableMultiplierBurn", 0.5f);
			}
		}
		
		public void DisableMultiplierBurn ()
		{
			NGUITools.SetActive(multiplierBurnSprite.gameObject, false);			
		}
		
		public void SetObjectiveMultiplier (int value)
		{
			// A value of 3 shows as "3x+".
			objectiveMultiplier.SetValue(value+"x+");
		}
		
		public void DisableMultiplierFireWork ()
		{
			NGUITools.SetActive(multiplierFireWorkSprite.gameObject, false);
		}
		
		public void SetThisRunMultiplier (int value)
		{
			thisRunMultiplier.SetValue(value.ToString());
			// The firework is hidden again 0.75 seconds later by DisableMultiplierFireWork.
			NGUITools.SetActive(multiplierFireWorkSprite.gameObject, true);
			Invoke("DisableMultiplierFireWork",0.75f);
		}
		
		public void ResetThisRunMultiplier ()
		{
			// DontRequireReceiver means nothing fails if no component on that object handles
			// ResetValue.
			thisRunMultiplier.SendMessage("ResetValue", SendMessageOptions.DontRequireReceiver);
		}
		
		public void ShowMultiplierGain ()
		{
			NGUITools.SetActive(multiplierGain.gameObject, true);
			multiplierGain.SetValue("+1");
		}
		
		public void ShowWings ()
		{
			showingWings = true;
			// The sound needs wings to be available and must not be the first call after begin;
			// the sprite's visibility follows CheckWings either way.
			if(CheckWings() && !activeFromMenu)
			{
				DataManager.Instance.Play_ActiveWingsSound();
			}
			activeFromMenu = false;
			
			NGUITools.SetActive(wingsSprite.gameObject,CheckWings());
		}
		
		public bool CheckWings ()
		{
			// if wings, set visible if not in tutorial
			utilityTempStatusBool = DataManager.Instance.GetUtilityData(UtilitiesTypes.SmokeAndMirrors).purchasedCount > 0 ? true : false;
			// Wings count as available only when purchased and the tutorial is off.
			return utilityTempStatusBool && !DataManager.Instance.isTutorialOn;
		}
		
		public void disableWings ()
		{
			showingWings = false;
			NGUITools.SetActive(wingsSprite.gameObject,false);
		}
		
		public void StartCountDown ()
		{
			NGUITools.SetActive(CountDown.gameObject, true);
			SoundsManager.Instance.PlayMenuSoundEffects(SoundsManager.LevelSoundsEnum.CountDown);
			
			CountDown.StartCountDown();
			// When the countdown ends, ResumeGame resumes play and clears the resumed flag.
			CountDown.CountDownFinishedDelegate = ResumeGame;
		}
		
		private void ResumeGame ()
		{
			DataManager.Instance.ResumeGame();
			DataManager.Instance.isGameWasResumed = false;
		}
		
		public void SetScore (int val)
		{
			if(!isActived)
			{
				return;
			}
			// Uses real time, which keeps running while the game is paused, to push the score at
			// most once every 2 seconds; the label below updates on every call.
			if(targetTimeToSendScoreToNP<Time.realtimeSinceStartup)
			{
				PluginsManager.NextPeer_UpdateScore(val);
				targetTimeToSendScoreToNP = Time.realtimeSinceStartup + 2.0f;
			}
			
			scoreCount.SetValue(val.ToString());
		}
		
		public void SetCoins (int val)
		{
			coinsCount.SetValue(val.ToString());

			// Casting both values to float gives a fraction: 30 of 50 shows as 0.6.
			bonusMeter1.SetValue(((float)BonusMeter.Instance.MeterFilledValue / (float)BonusMeter.Instance.MeterMaxValue));		
			bonusMeter2.SetValue(BonusMeter.Instance.MeterFillStreak / 4f);
			
			// The multiplier rises only when the meter sits exactly on a multiple of its maximum,
			// the streak is non-zero and differs from the current multiplier. For example, fill
			// 100 with max 50, streak 2 and multiplier 1 raises it to 2.
			if(BonusMeter.Instance.MeterFilledValue % BonusMeter.Instance.MeterMaxValue == 0
				&& BonusMeter.Instance.MeterFillStreak !=0
					&& BonusMeter.Instance.MeterFillStreak != DataManager.Instance.thisRunMultiplier)
			{
				DataManager.Instance.thisRunMultiplier++;
				ShowMultiplierGain();
			}
			
		}
		
		public void ShowBonusScore (int val)
		{
			NGUITools.SetActive(bonusScore.gameObject, true);
			// Reset, Toggle and Play replay the tween from its start on each call, so back-to-back
			// bonuses each animate.
			bonusScore.SendMessage("SetValue", val.ToString(), SendMessageOptions.DontRequireReceiver);
			bonusScore.ResetToBeginning();
			bonusScore.Toggle();
			bonusScore.Play(true);
		}
		
		public void ShowHighScore ()
		{
			// Entries from the continue screen skip the banner and the content request.
			if(lastState is ContinueUIState)
			{
				return;
			}
			
			topTitle.text = "*High Score*";
			NGUITools.SetActive(HighScoreObject.gameObject, true);
			HighScoreObject.ResetToBeginning();
			HighScoreObject.Toggle();
			HighScoreObject.Play(true);
			ADManager.Singleton.PlayHavenRequestContent("new_high_score");
		}
		
		public void ShowFriendMakerTitle (string FriendName)
		{
			// Reuses the high-score banner with a two-line text such as "You passed\nName!".
			topTitle.text = "You passed\n" + FriendName + "!";
			NGUITools.SetActive(HighScoreObject.gameObject, true);
			HighScoreObject.ResetToBeginning();
			HighScoreObject.Toggle();
			HighScoreObject.Play(true);
		}
		
		public void ShowAchievmentMsg (string textToShow)
		{
			SoundsManager.Instance.PlayMenuSoundEffects(SoundsManager.LevelSoundsEnum.MileMarker);

			achivementsMsgLable.text = textToShow;
			NGUITools.SetActive(achivementTweener.gameObject, true);
			achivementTweener.ResetToBeginning();
			achivementTweener.Toggle();
			achivementTweener.Play(true);
		}
		
		public void ShowDust (DustCategories type)
		{
			// Cancelling a pending disable first keeps an earlier timer from cutting the new dust
			// short.
			CancelInvoke("DisableDust");
			bool enableForAWhile = false;
			switch (type) {
				// Slide dust has no timed disable; it stays on until a later call turns it off.
				case DustCategories.OnSlide:
				dustParticlesObj.transform.localPosition = dustPosDefault;
				EnableDust();
				break;
				
				case DustCategories.OnJump:
				dustParticlesObj.transform.localPosition = dustPosDefault;
				EnableDust();
				// Jump and trip dust switch off 0.5 seconds after they start.
				enableForAWhile = true;
				break;
				
				case DustCategories.OnTrip:
				dustParticlesObj.transform.localPosition = dustPosOnTrip;
				EnableDust();
				enableForAWhile = true;
				break;
				
				case DustCategories.OnDeath:
				dustParticlesObj.transform.localPosition = dustPosOnDeath;
				// Death dust appears after 0.25 seconds and is gone at 1.0 second, so it shows for
				// about three quarters of a second.
				Invoke("EnableDust",0.25f);
				Invoke("DisableDust",1.0f);
				break;
			}
			
			if(enableForAWhile)
			{
				Invoke("DisableDust",0.5f);
			}
		}
		
		public void EnableDust ()
		{
			// Checking the current state avoids a recursive activation call when nothing would
			// change.
			if(!dustParticlesObj.active)
			{
				dustParticlesObj.SetActiveRecursively(true);
			}
		}
		
		public void DisableDust ()
		{
			if(dustParticlesObj.active)
			{
				dustParticlesObj.SetActiveRecursively(false);
			}
		}
		
		public void ResetMeter ()
		{
			bonusMeter1.SetValue(0f);
			bonusMeter2.SetValue(0f);
			mileStoneCompleted = 0;
			previousMilestone = 0;	
		}
		
		private void ResetStats ()
		{
			scoreCount.SetValue("0");
			coinsCount.SetValue("0");
		}
		
		public void ShowFlyingCoin (CoinSpawner.CoinSpawnerLevels CoinLevel)
		{
			// DontRequireReceiver lets the call pass quietly if no component handles
			// InstantiateCoin.
			flyingCoinsObj.gameObject.SendMessage("InstantiateCoin", (int)CoinLevel, SendMessageOptions.DontRequireReceiver);
		}
		
		public void PauseButtonClicked ()
		{
			
			// Shuriken throwing is paused even when the pause menu is not allowed, and the
			// analytics event is logged in both cases.
			GameManager.Instance.Player.DisableShurikanThrowForSometime();
			if(DataManager.Instance.canShowPauseMenu)
			{
				DataManager.Instance.Pause_BGSound();
				DataManager.Instance.Play_ButtonClickSound();
				_machine.changeState<PauseUIState>(true);
			}
			PluginsManager.Flurry_LogEvent("HudMenu_Pause");
			Debug.Log("Flurry: Apsalar:HudMenu_Pause");
		}
		
		public void BoostClicked ()
		{
			GameManager.Instance.Player.DisableShurikanThrowForSometime();
			Debug.Log("HudMenuScript::BoostClicked");
			if(DataManager.Instance != null)
			{
				DataManager.Instance.Play_ButtonClickSound();
				DataManager.Instance.BoostUsed();
				AchievementManager.Instance.SetAchievmentCompleted("Use a Ninja Dash Powerup");
				// Both boost buttons are hidden after either one is used, so only one boost can be
				// taken per showing.
				NGUITools.SetActive(boostSprite.gameObject, false);
				NGUITools.SetActive(megaBoostSprite.gameObject, false);
				EnemiesHandlerScript.Instance.Reset();	
			}
			PluginsManager.Flurry_LogEvent("HudMenu_Boost");
			Debug.Log("Flurry: Apsalar:HudMenu_Boost");
		}
		
		public void MegaBoostClicked ()
		{
			GameManager.Instance.Player.DisableShurikanThrowForSometime();
			Debug.Log("HudMenuScript::MegaBoostClicked");
			if(DataManager.Instance != null)
			{
				DataManager.Instance.Play_ButtonClickSound();
				DataManager.Instance.MegaBoostUsed();
				NGUITools.SetActive(boostSprite.gameObject, false);			
				NGUITools.SetActive(megaBoostSprite.gameObject, false);
				// Enemies are reset just as with the regular boost; only the regular boost also
				// records the achievement.
				EnemiesHandlerScript.Instance.Reset();	
			}
			PluginsManager.Flurry_LogEvent("HudMenu_MegaBoost");
			Debug.Log("Flurry: Apsalar:HudMenu_MegaBoost");
		}
		
		public void ResetAutoRun ()
		{
			GameManager.Instance.RunInAutoMode = false;
		}
		
		#endregion perform specific actions
	}
}

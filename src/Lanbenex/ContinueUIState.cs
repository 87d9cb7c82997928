/*
 * Lets the player keep running after dying, or ends the game. On begin it checks DataManager's
 * DeathCounter: below 3 it ends the game at once, at exactly 3 it pauses and offers a free
 * continue with only the OK button, and above 3 it shows a coin price with Yes and Skip plus a
 * countdown tween. Continuing returns the state machine to the previous state and resurrects the
 * player. Paid continues raise a counter stored in DataManager that scales each next price.
 * Running short of coins opens a confirm popup that leads either to the store or to the end of the
 * game.
 */
using UnityEngine;

namespace Lanbenex
{
    public class ContinueUIState : UIState
    {
        #region Private members
        public TweenProgress tweenProgress;

        public UILabel labTitle;
        public UILabel labContent;
        public UILabel labPrice;
        public UIButton btnOK;
        public UIButton btnYes;
        public UIButton btnSkip;

        /// <summary>
        /// This is backed by DataManager.continueCount rather than a field, so the count is shared
        /// with any other code reading that value.
        /// </summary>
        private int continueCounter
        {
            get
            {
                return DataManager.Instance.continueCount;
            }
            set
            {
                DataManager.Instance.continueCount = value;
            }
        }

        private int defaultContinuePrice
        {
            get
            {
                // Rounds the coins spawned in the level down to a multiple of 100 and adds 100:
                // 250 gives 300, and 300 gives 400.
                return GameManager.Instance.CoinsSpawnedInLevel - GameManager.Instance.CoinsSpawnedInLevel % 100 + 100;
            }
        }
        #endregion


        #region MonoBehaviour functions
        protected override void Awake()
        {
            base.Awake();
        }

        public override void update(float deltaTime)
        {
            base.update(deltaTime);

            // On every frame with a zero delta, the countdown tween is restarted from the
            // beginning.
            if (deltaTime == 0)
            {
                tweenProgress.ResetToBeginning();
                tweenProgress.Play(true);
            }
        }
        #endregion


        #region UIState functions
        public override void begin()
        {
            base.begin();

            if (DataManager.Instance.DeathCounter < 3)
            {
                // Early deaths skip the menu. ContinueCountdownFinished ends the game only while
                // this state is still current.
                ContinueCountdownFinished();
            }
            else
            {
                GameManager.Instance.PauseGame();
				
                if (DataManager.Instance.DeathCounter == 3)
                {
                    labTitle.text = Localization.Localize("FreeContinueTitle");
                    labContent.text = Localization.Localize("FreeContinueContent");

                    NGUITools.SetActive(labPrice.gameObject, false);
                    NGUITools.SetActive(btnOK.gameObject, true);
                    NGUITools.SetActive(btnSkip.gameObject, false);
                    NGUITools.SetActive(btnYes.gameObject, false);
                }
                else
                {
                    labTitle.text = Localization.Localize("ContinueTitle");
                    labContent.text = Localization.Localize("ContinueContent");
                    // Price of the next paid continue: with one continue already bought and a base
                    // of 300, the label reads 600.
                    labPrice.text = ((continueCounter + 1) * defaultContinuePrice).ToString();
                    tweenProgress.ResetToBeginning();
                    tweenProgress.Play(true);

                    NGUITools.SetActive(labPrice.gameObject, true);
                    NGUITools.SetActive(btnOK.gameObject, false);
                    NGUITools.SetActive(btnSkip.gameObject, true);
                    NGUITools.SetActive(btnYes.gameObject, true);
                }
            }
        }

        public override void end()
        {
            base.end();
        }

        public override void reason()
        {
            base.reason();
        }
        #endregion

        #region UI functions
        public void ContinueFinished()
        {
            GameManager.Instance.EndGame();
        }

        public void ContinueCountdownFinished()
        {
            // Prevents ending the game once the machine has already moved to another state, such
            // as after continuing.
            if (_machine.currentState is ContinueUIState)
            {
                GameManager.Instance.EndGame();
            }
        }

        public void OnOKClicked()
        {
            DataManager.Instance.Play_ButtonClickSound();
            _machine.changeToPreviousState();
            GameManager.Instance.PlayerController.RessurectAfterDeath();

            // Pushes the counter past 3, so later deaths take the paid path instead of another
            // free continue.
            DataManager.Instance.DeathCounter++;
        }

        public void OnYesClicked()
        {
            DataManager.Instance.Play_ButtonClickSound();    

			// The counter is incremented first, so the cost checked equals the shown price
			// (continueCounter + 1) * defaultContinuePrice. On failure it is rolled back, so the
			// next attempt costs the same.
			continueCounter++;
			if (StatsManager.Instance.TotalGoldCoins >= continueCounter * defaultContinuePrice)
            {
                DataManager.Instance.DecreaseCoins(continueCounter * defaultContinuePrice);
                _machine.changeToPreviousState();
				GameManager.Instance.PlayerController.RessurectAfterDeath();
                //We need to update achievements this way after the second run because part of the distance is spent on the previous run
                //before the sync data from achievements is called in a current game.
                GameManager.Instance.DataForAchievementsProgress.NumberOfTripStartDistance = GameManager.Instance.PlayerController.DistanceTravelled;
                AchievementManager.Instance.UpdateAchievements();
            }
			else
			{
				continueCounter--;
				ShowOutOfMoneyPopup();
			}

            PluginsManager.Flurry_LogEvent("ContinueMenu_Continue");
            Debug.Log("Flurry: Apsalar:ContinueMenu_Continue");
		}

		public void OnSkipClicked()
        {
            DataManager.Instance.Play_ButtonClickSound();

            ContinueFinished();
        }

		private void ShowOutOfMoneyPopup()
		{
			// The empty title leaves the popup model's default title, because its setters ignore
			// empty strings.
			UIManager.Instance.ShowConform(string.Empty, "GetMoreCoins", "Yes", "No", PopupYesClicked, PopupNoClicked);
		}

		//Yes handler
		private void PopupYesClicked()
		{
			// Passes false for endPrevious, so this state is not ended when the store opens.
			_machine.changeState<StoreUIState>(false);
			PluginsManager.Flurry_LogEvent("OutOfMoneyPopUp_Yes");
			Debug.Log("Flurry: Apsalar:OutOfMoneyPopUp_Yes");
		}

		//No handler
		private void PopupNoClicked()
		{
			// Declining the store ends the game, just as Skip does.
			ContinueFinished();
			PluginsManager.Flurry_LogEvent("OutOfMoneyPopUp_No");
			Debug.Log("Flurry: Apsalar:OutOfMoneyPopUp_No");
		}
		#endregion
	}
}

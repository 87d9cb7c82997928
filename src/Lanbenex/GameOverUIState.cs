/*
 * Shows the end-of-run results screen as a UIState. begin fills the score, distance, coin and
 * multiplier labels, reports scores to the leaderboards and slides in the missions panel. When
 * that slide finishes, control passes to the missions list, with ShowDetailsClicked as its
 * callback. The missions and details panels swap through chains of one-shot tween-finish
 * delegates, and end snaps both back to their starting positions so the next begin replays them.
 * Buttons lead to the main menu, a new run, sharing and platform screens. A death-ad routine
 * alternates between two providers and stores the next choice in PlayerPrefs.
 */
using System.Collections;
using UnityEngine;

namespace Lanbenex
{
    public class GameOverUIState : UIState
    {
        public UIMissionItems missions;
        public TweenPosition tweenerMissions;
        public TweenPosition tweenerDetails;
        public TweenScale tweenerBtnMissions;
        public UIButton btnDetails;

        /// <summary>
        /// Reset to zero by TweenFinished, so each call there allows at most two show attempts.
        /// </summary>
        private int DeathAdCounter;   //if player get killed only add get shown twice.
        private bool recallDeathAd;  //If cached add is not present wait for next runthrough or for the imapct in which it was being shown
        /// <summary>
        /// 1 and 2 pick the two ad providers; 0 means nothing is stored yet.
        /// </summary>
        private int adToShow;  //stores type of interlevel ad to show



        public ValueEditScript deathDetail;
        public ValueEditScript thisRunScore;
        public ValueEditScript thisRunDistance;
        public ValueEditScript thisRunCoins;
        public ValueEditScript multiplyer;

        private float PowerVal;
        private int coinAnalyicsMinValue;
        private int coinAnalyicsMaxValue;

        //Variables for debugging on device

        private string DebugInfo=" ";

        protected override void Awake ()
        {
            base.Awake ();
        }

        public override void update (float deltaTime)
        {
            base.update (deltaTime);
        }

        public override void begin ()
        {
            base.begin ();

            ADManager.Singleton.ShowInterstitial();
            // Clearing the resumed flag also covers a death during the 3, 2, 1 countdown.
            DataManager.Instance.isGameWasResumed = false; //If you die while the 3,2,1 countdown, dismiss it and die.
            DataManager.Instance.canShowPauseMenu = true; //Just so we can enable the pause game button on the main menu again.

            SetAllValues();

            // Scale zero hides the missions button until the details chain tweens it back in.
            tweenerBtnMissions.transform.localScale = Vector3.zero;
            btnDetails.gameObject.SetActive(false);

            // The true argument makes the delegate one-shot, so repeated begins do not stack
            // callbacks on the tween's finish event.
            EventDelegate.Add(tweenerMissions.onFinished, delegate() {
                missions.AutoDone(ShowDetailsClicked);
            }, true);

            tweenerMissions.PlayForward();
        }

        public override void end ()
        {
            base.end ();

            tweenerDetails.ResetToBeginning();
            tweenerBtnMissions.ResetToBeginning();

            // Snapping to each tween's from position means the next begin slides the panels in
            // from the start again.
            tweenerMissions.transform.localPosition = tweenerMissions.from;
            tweenerDetails.transform.localPosition = tweenerDetails.from;
        }

        public override void reason ()
        {
            base.reason ();
        }

        private void SetAllValues ()
        {
            // Coins are bucketed into a range: at most 100 gives 0 to 100. Otherwise, 3456 coins
            // gives PowerVal 1000, which leads to 3 and 4, then 3000 and 4000, and finally a range
            // of 3001 to 4000.
            if( DataManager.Instance.GetRecentRunCoins() <= 100 )
            {
                coinAnalyicsMinValue = 0; 
                coinAnalyicsMaxValue = 100;
            } else {
                coinAnalyicsMinValue = DataManager.Instance.GetRecentRunCoins();
                
                PowerVal = Mathf.Pow(10, DataManager.Instance.GetRecentRunCoins().ToString().Length - 1);//just logic for dynamic ranges 
                coinAnalyicsMinValue = (int)(DataManager.Instance.GetRecentRunCoins() / PowerVal);
                coinAnalyicsMaxValue = coinAnalyicsMinValue + 1; //just logic for dynamic ranges
                coinAnalyicsMinValue *= (int)PowerVal;
                coinAnalyicsMaxValue *= (int)PowerVal;
                

                coinAnalyicsMinValue += 1;
            }
            
            if(deathDetail != null)
            {
                deathDetail.SetValue(DataManager.Instance.GetDeathDetail());
            }
            // The format adds thousands separators and keeps a single zero, so 1234567 shows as
            // "1,234,567" and 0 as "0".
            thisRunScore.SetValue(string.Format("{0:#,###0}",DataManager.Instance.GetRecentRunScore()));
            thisRunDistance.SetValue(string.Format("{0:#,###0}",DataManager.Instance.GetRecentRunDistance()));
            thisRunCoins.SetValue(string.Format("{0:#,###0}",DataManager.Instance.GetRecentRunCoins()));
            multiplyer.SetValue("x"+string.Format("{0:#,###0}",DataManager.Instance.GetMultiplier()));
              
            
            if(PluginsManager.isNextPeerToRun)
            {
                PluginsManager.NextPeer_OnDeath(DataManager.Instance.GetRecentRunScore());
                Debug.Log("NEXT PEER ON DEATH CALLED!!!!!!!!!!!!!!!!!!");
            }

            // Game Center Auto Report Score (fire-and-go)
            string leaderboard1 = "YOUR_LEADERBOARD_ID_1";
            string leaderboard2 = "YOUR_LEADERBOARD_ID_2";
            string leaderboard3 = "YOUR_LEADERBOARD_ID_3";
            // Three boards receive the best single-run score, total achievement points and total
            // distance; Facebook below also gets total distance.
            GameCenterInitialize.Singleton.ReportScore(DataManager.Instance.GetSingleRunHighestScore(), leaderboard1);
            GameCenterInitialize.Singleton.ReportScore(AchievementsManager.Singleton.TotalPoints, leaderboard2);
            GameCenterInitialize.Singleton.ReportScore(DataManager.Instance.GetTotalDistance(), leaderboard3);

            // Facebook report leaderboard score
            FacebookInitialize.Utils.ReportScore(DataManager.Instance.GetTotalDistance());
        }
        
        private void UseStarPopupYesClicked ()
        {
            UIManager.Instance.changeState<StoreUIState>();
        }
        
		private void TweenFinished ()
		{
            // Runs only while this state is active, and shows a death ad only after a high score
            // when none has been shown yet.
            if(isActived)
            {
                if(GameManager.Instance.HighScoreWasAchived)
                {
                    Debug.Log("HighScore Acheived");
                }
                if(!GameManager.Instance.ChartboostDeathPopupHasShowed)
                {
                    Debug.Log("ChartboostDeathPopupHasShowed not showed");
                } 

                if(!GameManager.Instance.ChartboostDeathPopupHasShowed && GameManager.Instance.HighScoreWasAchived)
                {
                    DeathAdCounter = 0;
                    ShowDeathAd();
                }
            }
		}
        
        private void ShowDeathAd ()
        {
            Debug.Log("ShowDeathAd Called");
            recallDeathAd = false;
            
            // Two attempts per TweenFinished call are allowed, counting shown and uncached tries.
            if(DeathAdCounter >= 2)//If this is the 3rd time it is shown in same session
            {
                Debug.Log("ShowDeathAd:: DeathCounter = 2 not going to show ad");
                return;
            }
            adToShow = PlayerPrefs.GetInt("DeathAdToShow", 0);
            if(adToShow == 0)//If nothing is stored in the variable
            {
                Debug.Log("Going to show random DeathAd");
                // Range(1,100) yields 1 to 99, so 51 to 99 picks provider 2 and 1 to 50 picks
                // provider 1, close to an even split.
                if(Random.Range(1,100) > 50)
                {
                    adToShow = 2; // Play Haven
                }else {
                    adToShow = 1; //Chartboost
                }
                // The first pass only chooses and stores a provider; the recursive call at the end
                // then tries to show it.
                recallDeathAd = true;//Store the picked ad type and run again to show it
            }
            
            
            // Show Ad based on what was stored of LaunchCounter in PlayerPrefs
            // 1=Chartboost
            // 2=PlayHaven
            // Show Ad
            else if(adToShow == 2)//It was stored that DeathAd has to be of PlayHaven
            {
                Debug.Log("ShowDeathAd::Playhaven Called");
                if(PluginsManager.PlayHaven_IsAdCached(true))
                {
                    Debug.Log("ShowDeathAd::PlayHaven Cache::Going to show PlayHavenDeath Called");
                    PluginsManager.PlayHaven_ShowAd(true);
                }else {
                    Debug.Log("ShowDeathAd::PlayHaven not Cached::Going to show recallDeathAd true set");
                    recallDeathAd = true;
                }
                // A new ad is requested whether or not one was shown, and the next choice flips to
                // the other provider.
                PluginsManager.PlayHaven_CacheAd(true);
                
                DeathAdCounter ++;
                adToShow = 1;  // Next Ad should be Cartboost
                
            }else {  //Only 2 cases TP and Playhaven so in case it was  1
                //so if the death AD should have been of Chartboost
                Debug.Log("ShowDeathAd::Chartboost Called");
                if(PluginsManager.ChartboostDeathAdCached)
                {
                    Debug.Log("ShowDeathAd::Chartboost Cache::Going to show ChartboostDeath Called");
                    PluginsManager.chartboostWasShown = true;
                    PluginsManager.Chartboost_ShowInterstitial("DeathHighScore");
                }else {
                    Debug.Log("ShowDeathAd::Chartboost not Cached:: DeathAddrecall is set to true");
                    recallDeathAd = true;
                }
                PluginsManager.Chartboost_CacheInterstitial("DeathHighScore");
                DeathAdCounter ++;
                adToShow = 2;  //Next Ad should be PLayHaven
                
            }
            
            
            // The flag and the stored next choice are written on every pass that gets past the
            // counter check, including the choosing pass.
            GameManager.Instance.ChartboostDeathPopupHasShowed = true;
            PlayerPrefs.SetInt("DeathAdToShow",adToShow);  //tostore next ad type data in shown.
            
            // Recursion ends because each show attempt raises DeathAdCounter, and a third pass
            // returns at the counter check. For example, an empty preference, then an uncached
            // provider, then the other provider gives three calls and at most two attempts.
            if(recallDeathAd)
            {
                ShowDeathAd();
            }
        }
        
        public void OnMenuClicked ()
        {
            if(UIManager.Instance != null)
            {
                DebugInfo = "MainMenuClicked";
                DataManager.Instance.Play_ButtonClickSound();
                DataManager.Instance.OpenMainMenu();
            }
        }
        
        public void OnPlayAgainClicked ()
        {
            // The state change runs inside the delegate handed to Reviews.Run, so it happens only
            // when that call invokes it.
            Reviews.Run(delegate{
                if(UIManager.Instance != null)
                {
                    DebugInfo = "RunAgainClicked";
                    DataManager.Instance.Play_ButtonClickSound();
                    _machine.changeState<PreGameUIState>(true);
                    ADManager.Singleton.PlayHavenRequestContent("click_play_again");
                }
            });
        }
        
        public void OnGameCenterClicked ()
        {

                DataManager.Instance.Play_ButtonClickSound();
                DataManager.Instance.OpenGameCenter();
                Debug.Log("RestartMenuScript::GameCenterClicked");
            
        }

        public void OnTweetClicked ()
        {
            DataManager.Instance.Play_ButtonClickSound();
            DataManager.Instance.Tweet(true);
            Debug.Log("RestartMenuScript::TweetClicked");
        }
        
        public void OnMoreGamesClicked ()
        {

                DataManager.Instance.Play_ButtonClickSound();
                Debug.Log("RestartMenuScript::MoreGamesClicked");
                ADManager.Singleton.ShowMoreGames();
            
        }

        public void OnFacebookClicked ()
        {
            DataManager.Instance.Play_ButtonClickSound();
            Debug.Log("RestartMenuScript::FacebookClicked");

            // Detect if we are logged or not
            if (FacebookInitialize.IsLoggedIn)
            {
                // Take a screenshot and handle it after that action
                StartCoroutine(PostScreenshotToFB());
            }
            else
            {
                // Pop-up login to Facebook
                FacebookInitialize.Enjoy(delegate() {
                    // Take a screenshot and handle it after that action
                    StartCoroutine(PostScreenshotToFB());
                });
            }
        }
        
        public void OnLeaderboardUIClicked ()
        {

                DataManager.Instance.Play_ButtonClickSound();
                Debug.Log("RestartMenuScript::LeaderboardUIClicked");
                GameCenterInitialize.Singleton.ShowLeaderboardUI(string.Empty);
            
        }
        
        public void OnAchievementsUIClicked ()
        {

                DataManager.Instance.Play_ButtonClickSound();
                Debug.Log("RestartMenuScript::AchievementsUIClicked");
                GameCenterInitialize.Singleton.ShowAchievementsUI();
            
        }

        public void ShowMissionsClicked ()
        {
            DataManager.Instance.Play_ButtonClickSound();
            
            // Hides the missions button and details panel first; the missions panel and details
            // button come back only after the details tween finishes.
            tweenerBtnMissions.PlayReverse();
            tweenerDetails.PlayReverse();
            EventDelegate.Add(tweenerDetails.onFinished, delegate() {
                tweenerMissions.PlayForward();
                btnDetails.gameObject.SetActive(true);
            }, true);
        }

        public void ShowDetailsClicked ()
        {
            DataManager.Instance.Play_ButtonClickSound();
            
            btnDetails.gameObject.SetActive(false);
            tweenerMissions.PlayReverse();
            // Nested one-shot delegates give a strict order: missions out, then details in, then
            // the missions button in.
            EventDelegate.Add(tweenerMissions.onFinished, delegate() {
                tweenerDetails.PlayForward();
                
                EventDelegate.Add(tweenerDetails.onFinished, delegate() {
                    tweenerBtnMissions.PlayForward();
                }, true);
            }, true);
        }
        
        private IEnumerator PostScreenshotToFB ()
        {
            int antiAliasing = QualitySettings.antiAliasing;
            // Anti-aliasing is switched off for the capture and restored after encoding.
            QualitySettings.antiAliasing = 0;
            // Yielding a plain value waits one frame; WaitForEndOfFrame then makes sure the frame
            // is fully rendered before ReadPixels copies it.
            yield return 0.1f;
            yield return new WaitForEndOfFrame();

            // Create a texture the size of the screen, RGB24 format and 'no mipmap chain'
            Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            // Read the screen contents into the texture
            tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            tex.Apply();
            // Finally, convert the texture to PNG. Note: EncodeToPNG converts texture to ARGB32.
            byte[] screenshot = tex.EncodeToPNG();
            // The PNG bytes are already encoded, so the texture can be destroyed before posting.
            Destroy(tex);
            yield return screenshot;

            QualitySettings.antiAliasing = antiAliasing;
            FacebookInitialize.Utils.PostToMyWall(screenshot, 500);
        }
    }
}

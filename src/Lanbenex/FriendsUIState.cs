/*
 * A UI state holding a friends list and a leaderboard that share one title label. Begin requests
 * PlayHaven content under "click_leaderboard". End resets IsLoaded to false on both lists. The
 * toggle handler plays the click sound and picks the title by whether the friends list's
 * GameObject is active.
 */
using UnityEngine;

namespace Lanbenex
{
	public class FriendsUIState : UIState
	{
        #region Private members
        public FacebookScores Friends;
        public LeaderboardScores Leaderboard;
        public UILabel labTitle;
        #endregion


        #region MonoBehaviour functions
        protected override void Awake()
        {
            base.Awake();
        }
        
        public override void update(float deltaTime)
        {
            base.update(deltaTime);
        }
        #endregion

        #region UIState functions
        public override void begin()
        {
            base.begin();

			//To look nice - start Play Haven before starting up Friends and Leaderboard popup
			ADManager.Singleton.PlayHavenRequestContent("click_leaderboard");
		}

        public override void end()
        {
            base.end();
            Friends.IsLoaded = false;
            Leaderboard.IsLoaded = false;
        }

        public override void reason()
        {
            base.reason();
        }

        public void OnToggleValueChange()
        {
            DataManager.Instance.Play_ButtonClickSound();
            labTitle.text = Localization.Localize(Friends.gameObject.activeSelf ? "Title-Friends" : "Title-Leaderboard");
        }
        #endregion
	}
}

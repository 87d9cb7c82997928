/*
 * A UI state whose only behavior beyond UIState is in begin, which asks ADManager for PlayHaven
 * content under the key "click_daily_mission". Update, end and reason just call the base versions.
 */
using UnityEngine;

namespace Lanbenex
{
    public class DailyChallengeUIState : UIState
    {
        #region MonoBehaviour functions
        public override void update(float deltaTime)
        {
            base.update(deltaTime);
        }
        #endregion

        #region UIState functions
        public override void begin()
        {
            base.begin();

			//To look nice - start Play Haven before starting up Daily Challenges popup
            ADManager.Singleton.PlayHavenRequestContent("click_daily_mission");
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

    }
}

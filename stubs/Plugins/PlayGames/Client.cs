// Stand-in for the Google Play Games bridge client: connect signs the local user in; scores and achievements are kept and acknowledged.
using System;
using System.Collections.Generic;

namespace com.tinylabproductions.u3d_gps_bridge
{
    public class Callbacks
    {
        public event Action OnConnected, OnDisconnected, OnSignIn, OnSignInFailed;
        public event Action<int> OnConnectionFailed;
        public event Action<bool> OnSubmitScore, OnUnlockAchievement;

        internal void Connected() { if (OnConnected != null) OnConnected(); }
        internal void Submitted(bool ok) { if (OnSubmitScore != null) OnSubmitScore(ok); }
        internal void Unlocked(bool ok) { if (OnUnlockAchievement != null) OnUnlockAchievement(ok); }
    }

    public class Client
    {
        public readonly Callbacks callbacks = new Callbacks();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly HashSet<string> achievements = new HashSet<string>();

        public bool supported { get { return true; } }
        public string serviceStatus { get { return "SUCCESS"; } }
        public bool connected { get; private set; }

        public void connect()
        {
            connected = true;
            callbacks.Connected();
        }

        // A board keeps the best score submitted to it.
        public void submitScore(string leaderboardId, long score)
        {
            long best;
            if (!scores.TryGetValue(leaderboardId, out best) || score > best) scores[leaderboardId] = score;
            callbacks.Submitted(connected);
        }

        public void unlockAchievement(string achievementId)
        {
            if (connected) achievements.Add(achievementId);
            callbacks.Unlocked(connected);
        }

        /// <summary>
        /// These methods open nothing in this stub, whereas Play Games shows its native leaderboard
        /// and achievement screens.
        /// </summary>
        public void showLeaderBoards() { }
        public void showLeaderboard(string id) { }
        public void showAchievements() { }
    }
}

// Stand-in for Unity's Social API: one local user that signs in at once; scores and achievement progress are kept and acknowledged.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        IUserProfile[] friends { get; }
        void Authenticate(Action<bool> callback);
        void LoadFriends(Action<bool> callback);
    }

    public interface IScore
    {
        string leaderboardID { get; }
        string userID { get; }
        long value { get; }
    }

    public interface ILeaderboard
    {
        string id { get; }
        IScore[] scores { get; }
        void LoadScores(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public string userName { get { return "Player"; } }
            public string id { get { return "local"; } }
            public Texture2D image { get { return null; } }
            public bool authenticated { get; private set; }
            public IUserProfile[] friends { get; private set; } = new IUserProfile[0];
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
            public void LoadFriends(Action<bool> callback) { callback?.Invoke(authenticated); }
        }

        sealed class Score : IScore
        {
            public string leaderboardID { get; set; }
            public string userID { get; set; }
            public long value { get; set; }
        }

        sealed class Local : ISocialPlatform
        {
            public readonly List<IScore> scores = new List<IScore>();
            public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
            public ILocalUser localUser { get; } = new LocalUser();
            public void ReportScore(long score, string board, Action<bool> callback)
            {
                scores.Add(new Score { leaderboardID = board, userID = localUser.id, value = score });
                callback?.Invoke(true);
            }
            public void ReportProgress(string achievementID, double value, Action<bool> callback)
            {
                double old;
                progress[achievementID] = progress.TryGetValue(achievementID, out old) ? Math.Max(old, value) : value;
                callback?.Invoke(true);
            }
            public void ShowAchievementsUI() { }
            public void ShowLeaderboardUI() { }
        }

        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

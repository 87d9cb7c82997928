// Stand-in for Unity's Social API: one local user, never signed in through it, with no friends; leaderboards come from elsewhere.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }

    /// <summary>
    /// Unity's ILocalUser also has authenticated and Authenticate; this one offers only friends and
    /// LoadFriends.
    /// </summary>
    public interface ILocalUser : IUserProfile
    {
        IUserProfile[] friends { get; }
        void LoadFriends(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
    }

    public interface ILeaderboard
    {
        IScore[] scores { get; }
        void LoadScores(Action<bool> callback);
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
            public IUserProfile[] friends { get; } = new IUserProfile[0];
            public void LoadFriends(Action<bool> callback) { callback?.Invoke(false); }
        }

        public static ILocalUser localUser { get; } = new LocalUser();
    }
}

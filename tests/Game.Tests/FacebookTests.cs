/*
 * Plays the Facebook features from the menus against an FBGraph object found in the scene. Its
 * private fields hold app requests, scores from other apps and a set of paths made to fail.
 * LoggedIn does the shared path: open friends, connect, confirm, wait, then close the reward
 * alert. StandIn reads those fields by reflection, and Requests and FriendSends read or add app
 * requests there. Tests then check coins, labels in the Show dump and FacebookInitialize state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Facebook from the start: opt in and log in on the friends screen, rewards, share, post, invite, the friends and leaderboard panels, gifts.
public class FacebookTests
{
    /// <summary>
    /// Ids for the player and three friends, used in the requests and scores the graph object
    /// holds.
    /// </summary>
    const string Me = "100000000000001", Alex = "100000000000002", Sam = "100000000000003", Kim = "100000000000004";

    // Opens the friends screen and logs in through its Facebook button (meanwhile runs as the login is answered), closing the first-login reward alert.
    static Commands LoggedIn(System.Action<Commands> meanwhile = null)
    {
        var c = Kit.Menu();
        c.Run("click OnButtonFriendsClicked");
        c.Run("click btnFacebook");
        // Yes on the confirm alert starts the login.
        c.Run("click OnButtonYesClicked");
        // Runs before the wait, so its requests or failing paths are already in place when the
        // login's reads are answered.
        meanwhile?.Invoke(c);
        c.Run("wait 1");
        c.Run("click OnButtonOKClicked");
        c.Run("frames 3");
        return c;
    }

    // What the Facebook stand-in holds, as its servers would: app requests, scores in other games, paths answered with a service error.
    static T StandIn<T>(string field)
    {
        // FBGraph is found by name in the SDK assembly, so it is reached without a compile-time
        // reference.
        var graph = UnityEngine.Object.FindObjectOfType(typeof(FB).Assembly.GetType("FBGraph"));
        // The field is private and per instance. A wrong name makes GetField return null, and the
        // test then fails here.
        return (T)graph.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(graph);
    }

    static Dictionary<string, Dictionary<string, object>> Requests() => StandIn<Dictionary<string, Dictionary<string, object>>>("requests");

    // A friend sends the player an app request from their own device.
    static void FriendSends(string id, string from, string data, string time)
    {
        // An existing id is overwritten, so each call leaves exactly one request under that id.
        Requests()[id] = new Dictionary<string, object> { { "id", id }, { "from", new Dictionary<string, object> { { "id", from }, { "name", "Alex Rivers" } } },
            { "to", new Dictionary<string, object> { { "id", Me }, { "name", "Local Player" } } }, { "data", data }, { "created_time", time } };
    }

    [Fact]
    public void OptingInLogsInPaysTheFirstLoginRewardAndPostsAZeroScore()
    {
        var c = Kit.Menu();
        c.Run("click OnButtonFriendsClicked");
        // Before login the panel offers the 500-coin connect reward.
        Assert.Contains("labReward: 500", c.Show());
        c.Run("click btnFacebook");
        Assert.Contains("content: Connect to Facebook?", c.Show());
        c.Run("click OnButtonYesClicked");
        c.Run("wait 1");
        var s = c.Show();
        Assert.Contains("content: You got 500 coins for connecting!", s);
        Assert.Contains("coins: 500", s);
        Assert.True(FacebookInitialize.IsLoggedIn);
        Assert.Equal("Local Player", FacebookInitialize.UserName);
        c.Run("click OnButtonOKClicked");
        c.Run("frames 3");
        s = c.Show();
        // After login the reward label is gone, and the list shows friends but not the player.
        Assert.DoesNotContain("labReward", s);
        Assert.Contains("labName: Alex Rivers", s);
        Assert.DoesNotContain("Local Player", s);
        // A new player's score is set to 0, so the player is among the scores rather than unscored (-1).
        var mine = FacebookInitialize.Utils.FriendsAndScores.Single(d => d["user_id"].ToString() == Me);
        Assert.Equal(0, mine["value"].ToInt32());
    }

    [Fact]
    public void ReturningPlayerIsLoggedInAtStartAndSharesForCoinsOnceADay()
    {
        LoggedIn();
        // Relaunch starts again with the saved login, so the login count reaches 2 and the daily
        // share reward is still on offer.
        var c = Kit.Relaunch();
        c.Run("wait 1");
        Assert.True(FacebookInitialize.IsLoggedIn);
        Assert.Equal(2, FacebookInitialize.LoginCount);
        c.Run("click OnButtonTapToPlayClicked");
        c.Run("click OnButtonFriendsClicked");
        Assert.Contains("coins: 500", c.Show());
        Assert.Contains("Reward: +500", c.Show());
        c.Run("click btnShare");
        c.Run("frames 2");
        Assert.Contains("content: Shared!", c.Show());
        c.Run("click OnButtonOKClicked");
        c.Run("frames 2");
        // Sharing pays 500 once, so 500 + 500 = 1000, and the offer label is gone.
        Assert.Contains("coins: 1000", c.Show());
        Assert.DoesNotContain("Reward: +500", c.Show());
    }

    [Fact]
    public void GameOverPostsTheScreenshotWithADailyReward()
    {
        var c = LoggedIn();
        c.Run("click BaseUIGoBack");
        c.Run("click OnButtonPlayClicked");
        c.ToGameOver();
        // ToGameOver ends the run, and thirty frames let the game-over screen settle before
        // posting.
        c.Run("frames 30");
        float coins = c.Get("coins");
        c.Run("click OnFacebookClicked");
        c.Run("frames 3");
        Assert.Contains("content: Shared!", c.Show());
        c.Run("click OnButtonOKClicked");
        c.Run("frames 2");
        // The first post adds 500. The second post on the same day adds nothing.
        Assert.Equal(coins + 500, c.Get("coins"));
        c.Run("click OnFacebookClicked");
        c.Run("frames 3");
        c.Run("click OnButtonOKClicked");
        c.Run("frames 2");
        Assert.Equal(coins + 500, c.Get("coins"));
    }

    [Fact]
    public void FriendNotPlayingYetIsInvited()
    {
        var c = LoggedIn();
        foreach (var button in new[] { "btnInvite", "btnInviteNewFriend" })
        {
            c.Run("click " + button);
            c.Run("frames 2");
            Assert.Contains("content: Invitation sent!", c.Show());
            c.Run("click OnButtonOKClicked");
        }
        // Invites are picked out by their message. Both buttons invite the same friend, the one
        // with no score.
        var invites = Requests().Values.Where(r => (string)r["message"] == "Come and run with me!").Select(r => ((Dictionary<string, object>)r["to"])["id"]);
        Assert.Equal(new object[] { Kim, Kim }, invites.ToArray());
    }

    [Fact]
    public void FriendsPanelListsFriendsAndPaysEachNewFriendBonusOnce()
    {
        var c = LoggedIn();
        var s = c.Show();
        // Carriage returns are dropped so the expected one-per-line order matches on any line
        // ending.
        Assert.Contains("labName: Alex Rivers\n  labName: Sam Hill\n  labName: Kim Lee", s.Replace("\r", ""));
        // Each new-friend bonus pays 100, so 500 + 100 = 600 and then 700. Each row shows that
        // friend's score against 500 m.
        c.Run("click btnReceiveNewFriend");
        s = c.Show();
        Assert.Contains("coins: 600", s);
        Assert.Contains("labUncheck: 1200m/500m", s);
        c.Run("click btnReceiveNewFriend");
        Assert.Contains("labUncheck: 800m/500m", c.Show());
        Assert.Contains("coins: 700", c.Show());
        c.Run("click BaseUIGoBack");
        c.Run("click OnButtonFriendsClicked");
        c.Run("frames 3");
        s = c.Show();
        Assert.Contains("labUncheck: 1200m/500m", s);
        Assert.Contains("labUncheck: 800m/500m", s);
        // After reopening, both rows are still paid, so a third click leaves the coins at 700.
        c.Run("click btnReceiveNewFriend");
        Assert.Contains("coins: 700", c.Show());
    }

    [Fact]
    public void CheckingAFriendsScorePaysCoinsAndSendsAThankYouGift()
    {
        var c = LoggedIn();
        c.Run("click btnReceiveNewFriend");
        // Checking a score pays 50 on top of the 100 bonus: 600 + 50 = 650.
        c.Run("click btnCheck");
        Assert.Contains("coins: 650", c.Show());
        Assert.Contains("content: Send thanks to your friend?", c.Show());
        c.Run("click OnButtonYesClicked");
        c.Run("frames 2");
        Assert.Contains("content: You thanked Alex Rivers.", c.Show());
        var gift = Requests().Values.Single(r => ((Dictionary<string, object>)r["to"])["id"].Equals(Alex));
        // The thanks goes to the checked friend as a request whose data holds one gift.
        Assert.Equal("{\"gift\":1}", gift["data"]);
        c.Run("click OnButtonOKClicked");
        Assert.Contains("labUncheck: 700m/500m", c.Show());
        c.Run("click btnCheck");
        // The next check pays 50 even though the thanks is declined (650 + 50 = 700). After that,
        // the check button is disabled.
        c.Run("click OnButtonNoClicked");
        Assert.Contains("coins: 700", c.Show());
        Assert.Equal("btnCheck is disabled", c.Run("click btnCheck"));
    }

    [Fact]
    public void GiftsFromFriendsAreFetchedParsedAndReceivedOnceForExp()
    {
        // Of a sender's requests the newest is kept; one whose data is not a gift list counts as an unknown gift.
        var c = LoggedIn(l =>
        {
            FriendSends("700_1", Alex, "not a gift", "2024-05-22T09:00:00+0000");
            l.Run("gift Alex Rivers");
            FriendSends("700_3", Sam, "not a gift", "2024-05-22T11:00:00+0000");
        });
        // Fetching the gifts during login removes them from the graph's requests.
        Assert.Empty(Requests());
        var exp = MissionsManager.Singleton.EXPAndLevel.EXP;
        c.Run("click btnReceiveNewFriend");
        c.Run("click btnReceiveNewFriend");
        // Two rows offer 10 EXP each. Split gives one more piece than there are matches.
        Assert.Equal(2, c.Show().Split("labReceive: +10EXP").Length - 1);
        c.Run("click btnReceiveNormal");
        Assert.Contains("content: Your friend thanks you!", c.Show());
        c.Run("click OnButtonOKClicked");
        Assert.Equal(exp + 10, MissionsManager.Singleton.EXPAndLevel.EXP);
        c.Run("click btnReceiveNormal");
        c.Run("click OnButtonOKClicked");
        // The second receive leaves EXP at +10, and afterwards no receive labels remain.
        Assert.Equal(exp + 10, MissionsManager.Singleton.EXPAndLevel.EXP);
        Assert.DoesNotContain("labReceive", c.Show());
    }

    [Fact]
    public void GiftNotYetReceivedIsKeptOverARestart()
    {
        // The gift is sent during login and not received before the relaunch, so it has to be kept
        // across it.
        var c = LoggedIn(l => l.Run("gift Alex Rivers"));
        c.Run("click btnReceiveNewFriend");
        c = Kit.Relaunch();
        c.Run("wait 1");
        c.Run("click OnButtonTapToPlayClicked");
        c.Run("click OnButtonFriendsClicked");
        c.Run("frames 3");
        var exp = MissionsManager.Singleton.EXPAndLevel.EXP;
        c.Run("click btnReceiveNormal");
        c.Run("click OnButtonOKClicked");
        // After the restart, the kept gift still pays its 10 EXP.
        Assert.Equal(exp + 10, MissionsManager.Singleton.EXPAndLevel.EXP);
    }

    [Fact]
    public void LeaderboardRanksFriendsScoresHighestFirst()
    {
        var c = LoggedIn();
        // The toggle switches the panel to the leaderboard, and the second toggle switches it
        // back.
        c.Run("click OnToggleValueChange");
        c.Run("frames 3");
        var s = c.Show().Replace("\r", "");
        Assert.Contains("labTitle: Leaderboard", s);
        // Only friends with scores are ranked, highest first. The unscored friend and the player
        // are not listed.
        Assert.Contains("labIndex: 1\n  labName: Alex Rivers\n  labScore: 1200m\n  labIndex: 2\n  labName: Sam Hill\n  labScore: 800m", s);
        Assert.DoesNotContain("Kim Lee", s);
        Assert.DoesNotContain("Local Player", s);
        c.Run("click OnToggleValueChange");
        Assert.Contains("labTitle: Friends", c.Show());
    }

    [Fact]
    public void LoginCompletesWhenTheProfileCannotBeRead()
    {
        // The profile read fails during login, yet the login and its 500 coins still complete.
        var c = LoggedIn(l => StandIn<HashSet<string>>("down").Add("GET me"));
        Assert.True(FacebookInitialize.IsLoggedIn);
        Assert.Equal(500, c.Get("coins"));
    }

    [Fact]
    public void LoggingInAgainInTheSessionCompletesAndAsksAgainForTheAppLinkThatFailed()
    {
        var c = LoggedIn(l => StandIn<HashSet<string>>("down").Add("GET app"));
        // With the app path failing, AppLink stays empty. The path is then restored and the
        // session logged out before logging in again from the store.
        Assert.Equal("", FacebookInitialize.AppLink);
        StandIn<HashSet<string>>("down").Clear();
        FB.Logout();
        c.Run("click BaseUIGoBack");
        c.Run("click BaseUIStore");
        c.Run("click OnFacebookClicked");
        c.Run("wait 1");
        Assert.True(FacebookInitialize.IsLoggedIn);
        // A share now succeeds, so the new login has fetched the app link again.
        c.Run("click OnFacebookClicked");
        c.Run("frames 2");
        Assert.Contains("content: Shared!", c.Show());
    }

    [Fact]
    public void ScoreListsJoinEachScoreToItsPlayerAndKeepToThisGame()
    {
        var c = LoggedIn();
        // A score from another app, for the unscored friend, must appear in neither list.
        StandIn<Dictionary<string, long>>("otherAppScores")[Kim] = 5000;
        FacebookInitialize.Utils.GetAllScores(null);
        FacebookInitialize.Utils.GetFriendsScores(null);
        c.Run("frames 2");
        // Each row carries the matching player's name, and the player's own 0 is included.
        var expected = new[] { "Alex Rivers 1200", "Sam Hill 800", "Local Player 0" };
        Assert.Equal(expected, FacebookInitialize.Utils.AllScores.Select(d => d["name"] + " " + d["value"]));
        Assert.Equal(expected, FacebookInitialize.Utils.FriendsScores.Select(d => d["name"] + " " + d["value"]));
    }
}

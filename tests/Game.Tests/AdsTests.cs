/*
 * Checks the game's ad wiring through what it logs. Each test sets up a launch state with Kit,
 * drives screens by running command strings (clicks, swipes, waits, backgrounding), then matches
 * log text, saved prefs, coin totals or object state. Mark and Since cut the log so that an
 * assertion sees only what was written after a chosen point, and earlier launches cannot satisfy
 * it. xUnit builds a new instance for each fact and disposes it afterwards, so each test gets its
 * own log.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Lanbenex;
using PlayHaven;
using UnityEngine;
using Xunit;

// The ad jobs: the launch-count gate, interstitials and more games, PlayHaven placements and rewards, SponsorPay polling, the banner.
// The ad stand-ins give nothing, so each test reads what the game logs as it calls them.
// Runs reach the game-over screen frame by frame: its anchors act the very frame it is enabled.
public class AdsTests : IDisposable
{
    readonly Kit.Log log = new Kit.Log();

    public void Dispose() { log.Dispose(); }

    /// <summary>
    /// Takes the log from a length recorded earlier by Mark; a mark past the current length would
    /// make Substring throw.
    /// </summary>
    string Since(int mark) => log.ToString().Substring(mark);

    int Mark => log.ToString().Length;

    // The n-th launch of a returning player, on the start screen.
    static Commands Launch(int n)
    {
        var c = Kit.Returning();
        // Each Relaunch returns new Commands, so only the runner of the last launch is kept;
        // Launch(3) is Returning and two relaunches.
        for (int i = 1; i < n; i++) c = Kit.Relaunch();
        return c;
    }

    [Fact]
    public void AdsStartOnTheThirdLaunch()
    {
        Kit.Fresh();
        for (int launch = 1; launch <= 4; launch++)
        {
            var mark = Mark;
            // The first pass starts the scene right after Fresh; later passes relaunch, so ads are
            // expected off for launches 1 and 2 and on for 3 and 4.
            if (launch > 1) Kit.Relaunch(); else GameScene.Start();
            var on = launch >= 3;
            Assert.Equal(on, ADManager.Singleton.IsActive);
            Assert.Equal(on, ADManager.Singleton.Ads.activeSelf);
            // The bracket holds bool.ToString, so it reads True or False.
            Assert.Contains("[" + on + "] PlayHaven Content Request: game_launch.", Since(mark));
            // A scene loaded later with an ADManager of its own counts no launch.
            new GameObject("ADManager").AddComponent<ADManager>();
        }
        // The stored launch count is expected to stay at 3 after the fourth launch and the extra
        // ADManagers.
        Assert.Equal(3, xDataPrefs.Get<int>("ADdelayStart"));
    }

    [Fact]
    public void MoreGamesComeFromPlayHavenAndGameOverShowsAChartboostInterstitial()
    {
        var c = Launch(3);
        Assert.Contains("[PlayHaven] PreFetch More Games!", log.ToString());
        c.Run("click OnButtonMoreGameClicked");
        Assert.Contains("[PlayHaven] Request More Games!", log.ToString());
        c.Run("click OnButtonTapToPlayClicked");
        c.Run("click OnButtonPlayClicked");
        var mark = Mark;
        c.ToGameOver(1);
        // The four events must appear in this order and back to back, as one substring.
        Assert.Contains("[True] ChartBoost Interstitial show.\ndidShowInterstitialEvent: default\ndidDismissInterstitialEvent: default\n"
            + "didCacheInterstitialEvent: default", Since(mark));
    }

    [Fact]
    public void AHighScoreCachesTheChartboostDeathAdAndTheNextHighScoreShowsIt()
    {
        Launch(2);
        Kit.Restart();
        // A stored high score of 1 before the scene starts lets the first run's game over count as
        // a high score.
        PlayerPrefs.SetInt("highScore", 1);
        var c = GameScene.Start();
        c.Run("click OnButtonTapToPlayClicked");
        c.Run("click OnButtonPlayClicked");
        c.ToGameOver(1);
        // The wait gives the cache and show steps time after game over before the log is read.
        c.Run("wait 0.5");
        Assert.Contains("Chartboost:Cached:LocDeathHighScore", log.ToString());
        Assert.DoesNotContain("didShowInterstitialEvent: DeathHighScore", log.ToString());
        c.Run("click OnPlayAgainClicked");
        c.RunTo(120);
        c.Run("swipe up");
        c.ToGameOver(1);
        c.Run("wait 0.5");
        Assert.Contains("didShowInterstitialEvent: DeathHighScore", log.ToString());
    }

    [Fact]
    public void ScreensRequestTheirPlayHavenPlacements()
    {
        var c = Launch(3);
        foreach (var line in new[] { "OnButtonTapToPlayClicked", "OnButtonMissionsClicked", "BaseUIGoBack", "OnButtonSettingsClicked", "BaseUIGoBack",
            "OnButtonDailyChallengeClicked", "BaseUIGoBack", "OnButtonUpgradesClicked", "BaseUIGoBack", "BaseUIStore", "BaseUIGoBack" })
            c.Run("click " + line);
        // The pattern skips requests logged with False, so only placements sent while ads are on
        // are compared, in order.
        Assert.Equal(new[] { "game_launch", "click_mission", "click_settings", "click_daily_mission", "click_upgrade", "click_store", "store_exit_without_purchase" },
            Regex.Matches(log.ToString(), @"\[True\] PlayHaven Content Request: (\w+)\.").Select(m => m.Groups[1].Value));
    }

    [Fact]
    public void AnAppGratisRewardStopsAdsAndAnchorsDropTheirRequestersTheFrameTheyAreEnabled()
    {
        var c = Launch(3);
        c.Run("click OnButtonTapToPlayClicked");
        c.Run("click OnButtonPlayClicked");
        c.ToGameOver(1);
        var requester = GameObject.Find("game_over").GetComponent<PlayHavenContentRequester>();
        Assert.True(requester != null);
        c.Run("click OnMenuClicked");
        c.Run("click BaseUIStore");
        var coins = DataManager.Instance.GetTotalCoins();
        // SendMessage calls OnPlayHavenRewardGiven on the earn_coins object directly, as PlayHaven
        // would when it gives a reward.
        GameObject.Find("earn_coins").SendMessage("OnPlayHavenRewardGiven", new Reward { name = "AppGratis", quantity = 300 });
        Assert.Equal(coins + 300, DataManager.Instance.GetTotalCoins());
        c.Run("click BaseUIGoBack");
        Assert.False(ADManager.Singleton.Ads.activeSelf);
        c.Run("click OnButtonPlayClicked");
        c.ToGameOver(1);
        // This == is UnityEngine.Object's operator, which in Unity reports a destroyed object as
        // null; Assert.Null would check the raw reference.
        Assert.True(requester == null);
        var mark = Mark;
        Kit.Relaunch();
        // Ads stay off after the reward even on a new launch.
        Assert.Contains("[False] PlayHaven Content Request: game_launch.", Since(mark));
    }

    [Fact]
    public void SponsorPayPollsForCoinsAfterAResumeAndGetsNone()
    {
        var c = Kit.Menu(coins: 100);
        c.Run("click BaseUIStore");
        c.Run("click OnSponsorpayClicked");
        Assert.Contains("[SponsorPay][OFW]: CLOSE_FINISHED", log.ToString());
        c.Run("background");
        // Backgrounding then waiting 200 lets the poll repeat. Seven successes are expected, none
        // with coins, so the total stays at 100 while a transaction id is still saved.
        c.Run("wait 200");
        Assert.Equal(7, Regex.Matches(log.ToString(), "Delta of coins request succeeded").Count);
        Assert.NotEqual("", PlayerPrefs.GetString("SP_LastTransactionId"));
        Assert.Equal(100, DataManager.Instance.GetTotalCoins());
    }

    [Fact]
    public void TheBannerShowsWhileAScreenWithAnAnchorIsUp()
    {
        var c = Launch(3);
        Assert.False(AdMobManager.instance.visible);
        c.Run("click OnButtonTapToPlayClicked");
        // The banner is hidden on the start screen, shows once tap to play opens a screen with an
        // anchor, hides on upgrades and returns on going back.
        Assert.True(AdMobManager.instance.visible);
        c.Run("click OnButtonUpgradesClicked");
        Assert.False(AdMobManager.instance.visible);
        c.Run("click BaseUIGoBack");
        Assert.True(AdMobManager.instance.visible);
    }
}

/*
 * Drives the menu screens through the Kit command helper. Each test builds a scene with Kit.Menu
 * or GameScene.Start, then sends commands such as click, wait and frames through Run. It checks
 * the text dump from Show, the current screen name and saved values. Day-based rules are tested
 * without waiting: PassDays rewrites the saved DailyRewards dates in xDataPrefs, so it only
 * matters once a claim has stored them. Network conditions are set through
 * Application.internetReachability and the NetworkTime component, and a test that changes
 * reachability sets it back afterwards.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Daily rewards over days, and the old menus under MenuManager with their IMGUI debug panels.
public class DailyMenusTests
{
    // Days pass by moving the saved claim and opening dates back.
    static void PassDays(int days)
    {
        // Both stored dates move back by the same amount. PassDays(1) makes the last claim look
        // like yesterday's, and PassDays(2) leaves a whole day with no claim.
        foreach (var key in new[] { "ReceiveTime", "TodayTime" })
            xDataPrefs.Set("DailyRewards", key, xDataPrefs.Get<DateTime>("DailyRewards", key).AddDays(-days));
    }

    /// <summary>
    /// Walks a streak. Day 1 pays 100. The next day shows day 1 as past and pays 200, so 100 + 200
    /// = 300. After a missed day the streak restarts and pays 100 again, so 300 + 100 = 400.
    /// </summary>
    [Fact]
    public void DailyRewardsGrowWithTheStreakOnceADayAndRestartAfterAMissedDay()
    {
        var c = Kit.Menu();
        c.Run("click OnButtonDailyChallengeClicked");
        Assert.Equal("DailyChallengeUIState", c.Screen());
        c.Run("click btnReceive");
        Assert.Equal(100, c.Get("coins"));
        // The countdown is read from the panel dump as hh:mm:ss.
        var left = Regex.Match(c.Show(), @"labRemainTime: Next reward in (\d\d):(\d\d):(\d\d)").Groups;
        // The next reward is due at the next UTC midnight. For example, at 18:30 UTC the label
        // should read about 05:30:00.
        var expected = TimeSpan.FromDays(1) - DateTime.UtcNow.TimeOfDay;
        // The window allows up to 5 s between the claim and this check, and 1 s of rounding the
        // other way.
        Assert.InRange(new TimeSpan(int.Parse(left[1].Value), int.Parse(left[2].Value), int.Parse(left[3].Value)).TotalSeconds,
            expected.TotalSeconds - 5, expected.TotalSeconds + 1);
        // Run returns this text instead of clicking a disabled button, so a second claim on the
        // same day cannot happen.
        Assert.Equal("btnReceive is disabled", c.Run("click btnReceive"));

        // The panel is closed before the dates move and opened again afterwards, so it is built
        // again from the moved dates.
        c.Run("click BaseUIGoBack");
        PassDays(1);
        c.Run("click OnButtonDailyChallengeClicked");
        // The first row is now a past day and the second row is today's, worth 200.
        Assert.Matches(@"labRewards: 100\s+labDay: Day 1\s+labRewards: 200\s+labDay: Today", c.Show());
        c.Run("click btnReceive");
        Assert.Equal(300, c.Get("coins"));

        c.Run("click BaseUIGoBack");
        PassDays(2);
        c.Run("click OnButtonDailyChallengeClicked");
        // Today is back on the first row with the first-day amount, so the streak has started
        // over.
        Assert.Matches(@"labRewards: 100\s+labDay: Today", c.Show());
        c.Run("click btnReceive");
        Assert.Equal(400, c.Get("coins"));
    }

    // Back from the background the time is looked up again; two quick taps before it arrives claim once.
    [Fact]
    public void TwoTapsWhileTheTimeIsLookedUpClaimTheRewardOnce()
    {
        var c = Kit.Menu();
        c.Run("click OnButtonDailyChallengeClicked");
        // With local time off, NetworkTime looks the time up over the network. The registered host
        // answers that look-up with an empty body.
        UnityEngine.Object.FindObjectOfType<NetworkTime>().UseLocalTime = false;
        WWW.RegisterHost("www.google.com", url => new byte[0]);
        // A pause followed by a resume is what starts the new look-up.
        EngineLoop.SendApplicationPause(true);
        EngineLoop.SendApplicationPause(false);
        var receive = GameObject.Find("btnReceive");
        // Both taps go straight to the button in the same frame, before the look-up has been
        // answered.
        receive.SendMessage("OnClick");
        receive.SendMessage("OnClick");
        // After two frames only one claim of 100 has been paid.
        c.Run("frames 2");
        Assert.Equal(100, c.Get("coins"));
    }

    // Opened offline on a fresh install, before any day was counted, the panel shows day 1 and cannot claim.
    [Fact]
    public void OpenedOfflineFirstTheDailyPanelShowsDayOneAndCannotClaim()
    {
        var c = Kit.Menu();
        UnityEngine.Object.FindObjectOfType<NetworkTime>().UseLocalTime = false;
        // With no local time and no network, the panel has no time to count the day from.
        Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            // The app is sent to the background and back before the panel is opened, while no
            // network is reachable.
            c.Run("background");
            c.Run("click OnButtonDailyChallengeClicked");
            Assert.Matches(@"labRewards: 100\s+labDay: Today", c.Show());
            Assert.Equal("btnReceive is disabled", c.Run("click btnReceive"));
        }
        finally
        {
            // Reachability is static and later tests read it, so it is put back even if an
            // assertion throws.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    /// <summary>
    /// Covers the older MenuManager menus from a fresh start: the main menu, objectives with its
    /// debug buttons, a run, the objectives-completed menu after leaving the run, and the
    /// DeletePrefs debug button.
    /// </summary>
    [Fact]
    public void OldMenusOpenFromTheirMainMenuWithDebugPanelsAndShowObjectivesCompletedAfterARun()
    {
        // Kit.Log captures log output until it is disposed at the end of the test.
        using var log = new Kit.Log();
        Kit.Fresh();
        // Both saved values are written before GameScene.Start, so the scene reads them when it
        // starts.
        PlayerPrefs.SetInt("firstRunTutorialIsDone", 1);
        PlayerPrefs.SetInt("utiltitesData1PurchasedCount", 1);
        var c = GameScene.Start();
        Assert.Matches(@"menu: MainMenuScript\s+moreAppLable: FREE APPS", c.Show());
        c.Run("click MoreCoinsClicked");
        // More-coins on this menu raises the more-apps event, which can only be seen in the log.
        Assert.Contains("didShowMoreAppsEvent", log.ToString());

        c.Run("click ObjectivesClicked");
        var s = c.Show();
        Assert.DoesNotContain("menu: MainMenuScript", s);
        Assert.Contains("menu: ObjectivesMenuScript", s);
        Assert.Contains("Complete these objectives", s);
        c.Run("click OK");
        c.Run("wait 0.5");
        c.Run("click Obj Complete");
        // Obj Complete earns the first achievement, and the detail lines show it as Earned.
        // ResetObjectives then clears it.
        Assert.True(AchievementManager.Instance.Achievements[0].Earned);
        Assert.Matches(@"Earned: Earned\s+detailObject: Jump 10 times\s+detailObject: Run 1,000", c.Show());
        c.Run("click ResetObjectives");
        Assert.False(AchievementManager.Instance.Achievements[0].Earned);
        c.Run("click BackBtnClicked");
        s = c.Show();
        Assert.Contains("menu: MainMenuScript", s);
        Assert.DoesNotContain("Complete these objectives", s);

        c.Run("click PlayGameClicked");
        c.Run("wait 1");
        Assert.Equal("GameHudUIState", c.Screen());
        // Once the HUD is up, the dump holds no menu lines, so every old menu is hidden during the
        // run.
        Assert.DoesNotContain("menu: ", c.Show());
        c.Run("wait 2");
        // Using the boost in the run earns the Ninja Dash objective, which the
        // completed-objectives menu lists after the run is left.
        c.Run("click boostSprite");
        c.Run("click PauseButtonClicked");
        c.Run("click MainMenuClicked");
        c.Run("click OnButtonYesClicked");
        s = c.Show();
        Assert.Contains("menu: ObjectivesCompletedMenuScript", s);
        Assert.DoesNotContain("menu: MainMenuScript", s);
        // The completed menu lists the objective just earned, the next one to do, and a one-digit
        // multiplier.
        Assert.Matches(@"detailObject: Use a Ninja Dash Powerup\s+nextObjectiveDetail: Jump 10 times\s+multipler: \d", s);
        c.Run("wait 0.5");
        c.Run("click NextBtnClicked");
        Assert.DoesNotContain("ObjectivesCompleted", c.Show());

        c.Run("click OnButtonPlayClicked");
        Assert.DoesNotContain("menu: ", c.Show());
        // DeletePrefs does nothing during a run: the tutorial flag survives until the button is
        // clicked again from the main menu.
        c.Run("click DeletePrefs");
        Assert.True(PlayerPrefs.HasKey("firstRunTutorialIsDone"));
        c.Run("click PauseButtonClicked");
        c.Run("click MainMenuClicked");
        c.Run("click OnButtonYesClicked");
        c.Run("click DeletePrefs");
        Assert.False(PlayerPrefs.HasKey("firstRunTutorialIsDone"));
    }

    /// <summary>
    /// Create Obstacle places an obstacle at the origin under DebugCollision. Ambient Light sets
    /// the player's light to 0.5. A tap is written to the Result3 text.
    /// </summary>
    [Fact]
    public void TheGameScenesDebugPanelsSpawnSetTheLightAndLogGestures()
    {
        var c = Kit.Menu();
        c.Run("click Create Obstacle");
        Assert.Equal(Vector3.zero, GameObject.Find("DebugCollision").GetComponentInChildren<Obstacle>().transform.position);
        c.Run("click Ambient Light");
        Assert.Equal(0.5f, GameManager.Instance.PlayerGO.GetComponentInChildren<Light>().intensity);
        c.Run("tap");
        Assert.StartsWith("Tapped 1 times with finger 0", GameObject.Find("Result3").GetComponent<GUIText>().text);
    }

    /// <summary>
    /// The shop list starts at its default position and prices arrive after some frames. The free
    /// like needs a connection, pays 500 once, and then disappears.
    /// </summary>
    [Fact]
    public void CoinShopGivesTheFreeLikeOnceAndPutsItsListBackOnEachOpening()
    {
        var c = Kit.Menu();
        c.Run("click StoreClicked");
        var shop = UnityEngine.Object.FindObjectOfType<MoreCoinMenuScript>();
        var list = shop.moreMenuScroll.transform;
        var start = shop.moreMenuScrollDefaultPos;
        Assert.Equal(start, list.localPosition);
        // Twenty frames give the store time to fill in its prices.
        c.Run("frames 20");
        Assert.Contains("price: $0.99", c.Show());
        // Reachability is cut only for this one click, so the not-connected alert is its only
        // effect.
        Application.internetReachability = NetworkReachability.NotReachable;
        c.Run("click FacebookPackageClicked");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.Contains("textLabel: Not Connected To Internet", c.Show());
        c.Run("click OK");
        using (var log = new Kit.Log())
        {
            // Online, the click opens the Facebook page link, logged as OpenURL, and pays 500.
            c.Run("click FacebookPackageClicked");
            Assert.Contains("OpenURL: " + PluginsManager.FacebookLink, log.ToString());
        }
        Assert.Equal(500, c.Get("coins"));
        Assert.Contains("coinsCounter: 500", c.Show());
        Assert.True(GameObject.Find("FacebookPackageClicked") == null);

        // The list is scrolled away from its default position before leaving, so reopening the
        // shop can show that it is put back.
        list.localPosition = start + new Vector3(0, 300, 0);
        c.Run("wait 0.5");
        c.Run("click BackBtnClicked");
        Assert.Contains("menu: MainMenuScript", c.Show());
        c.Run("click StoreClicked");
        Assert.Equal(start, list.localPosition);
        // Once the like has been taken its offer is gone, and clicking that name again pays
        // nothing.
        Assert.True(GameObject.Find("FreeOfferTitle") == null);
        c.Run("click FacebookPackageClicked");
        Assert.Equal(500, c.Get("coins"));
    }
}

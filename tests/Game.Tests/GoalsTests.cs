/*
 * Plays missions, tiered achievements and objectives through Kit runs and menu commands. It checks
 * state in MissionsManager, AchievementsManager, AchievementManager and DataManager. Random.seed
 * is set before the scene is built, so the mission queue comes out the same each time. Active
 * finds an active mission by key and returns null when none matches. Jumps swipes up and then runs
 * 16 frames, once per jump.
 */
using System.Linq;
using System.Reflection;
using com.tinylabproductions.u3d_gps_bridge;
using UnityEngine;
using Xunit;

// Missions, tiered achievements and objectives, reached from the start.
public class GoalsTests
{
    // With this seed the missions are queued as OneCoins, OneJump, OneMeters (active), then OneTurn and TotalMeters.
    const int Seed = 10;

    static MissionInfo Active(MissionEnum key) => MissionsManager.Singleton.GetActiveMission(false).FirstOrDefault(m => m.key == key);

    static void Jumps(Commands c, int n)
    {
        for (int i = 0; i < n; i++) { c.Run("swipe up"); c.Run("frames 16"); }
    }

    [Fact]
    public void MissionsCountInARunAndTheGameOverScreenClaimsTheFinishedOnesForExp()
    {
        // The seed has to be set before Kit.Play builds the scene, or the mission queue differs.
        Random.seed = Seed;
        var c = Kit.Play();
        c.Run("wait 2");
        Jumps(c, 3);
        c.ToGameOver();
        var s = c.Show();
        Assert.Contains("Jump 3 times in one run", s);
        // Three jumps finish the jump mission, and the coin mission also shows as finished.
        Assert.Contains("RateOfProgress: 3/3", s);
        Assert.Contains("RateOfProgress: 50/50", s);
        // The metres mission follows the run's distance to within 5 m.
        Assert.InRange(Active(MissionEnum.OneMeters).current, c.Get("distance") - 5, c.Get("distance") + 5);

        c.Run("wait 2");
        s = c.Show();
        Assert.DoesNotContain("Jump 3 times in one run", s);
        Assert.DoesNotContain("Collect 50 coins in one run", s);
        Assert.Contains("Turn 2 times in one run", s);
        Assert.Contains("Run 1000 m in total", s);
        // After two seconds the game-over screen has claimed both finished missions. The next two
        // from the queue replace them, 200 EXP is paid, and no coins are added beyond those picked
        // up in the run.
        Assert.Equal(200f, MissionsManager.Singleton.EXPAndLevel.EXP);
        Assert.Equal(0f, c.Get("coins") - c.Get("run coins"));

        c.Run("click OnMenuClicked");
        c.Run("click OnButtonMissionsClicked");
        Assert.Contains("Level: X1", c.Show());
        c.Run("frames 2");
        // Afterwards, the level bar stands at 0.8.
        Assert.Equal(0.8f, GameObject.Find("LevelProgress").GetComponent<UISlider>().value, 3);
    }

    [Fact]
    public void ADailyMissionIsListedApartCountsTheMetresRunTodayAndIsClaimedForCoins()
    {
        var c = Kit.Menu();
        c.Run("click OnButtonMissionsClicked");
        // Single fails unless the daily list holds exactly one row.
        var row = GameObject.Find("Daily").GetComponentsInChildren<UIMissionItem>().Single();
        Assert.Equal(MissionEnum.DailyMission1, row.mission.key);
        Assert.Contains("Run 2000 m today", c.Show());

        // 1,990 m run yesterday: the new day starts from 0.
        xDataPrefs.Set("Mission", "DailyMission1-C", 1990f);
        // Moving the saved date back a day makes the relaunch treat the stored metres as
        // yesterday's.
        xDataPrefs.Set("Mission", "Daily-DateTime", xDataPrefs.Get<System.DateTime>("Mission", "Daily-DateTime").AddDays(-1));
        Kit.Relaunch();
        Assert.Equal(0f, MissionsManager.Singleton.GetActiveMission(true).Single().current);

        // 1,990 m run earlier today: a run makes the 2,000.
        xDataPrefs.Set("Mission", "DailyMission1-C", 1990f);
        // The date is left as today, so the stored 1,990 m survive this relaunch.
        c = Kit.Relaunch();
        c.Run("click OnButtonTapToPlayClicked");
        c.Run("click OnButtonPlayClicked");
        c.ToGameOver();
        c.Run("wait 2"); // the game-over screen claims the finished normal missions, so "ok" is the daily row's
        c.Run("click OnMenuClicked");
        c.Run("click OnButtonMissionsClicked");
        Assert.Contains("RateOfProgress: 2000/2000", c.Show());
        float coins = c.Get("coins"), exp = MissionsManager.Singleton.EXPAndLevel.EXP;
        c.Run("click ok");
        c.Run("wait 1.5");
        // The daily reward is 500 coins and no EXP, and the mission then leaves the active daily
        // list.
        Assert.Equal(coins + 500, c.Get("coins"));
        Assert.Equal(exp, MissionsManager.Singleton.EXPAndLevel.EXP);
        Assert.DoesNotContain("Run 2000 m today", c.Show());
        Assert.Empty(MissionsManager.Singleton.GetActiveMission(true));
    }

    [Fact]
    public void AMissionIsSkippedForCoinsAfterTheConfirmAndTheNextComesFromTheQueue()
    {
        Random.seed = Seed;
        // 60 coins cover one 50-coin skip, leaving 10, which is too few for a second skip.
        var c = Kit.Menu(coins: 60);
        c.Run("click OnButtonMissionsClicked");
        c.Run("click btnSkip");
        Assert.Contains("Skip this mission for 50 coins?", c.Show());
        Assert.Equal(60f, c.Get("coins"));
        c.Run("click OnButtonYesClicked");
        c.Run("wait 1.2");
        var s = c.Show();
        Assert.Equal(10f, c.Get("coins"));
        Assert.DoesNotContain("Collect 50 coins in one run", s);
        Assert.Contains("Turn 2 times in one run", s);
        Assert.Null(Active(MissionEnum.OneCoins));

        c.Run("click btnSkip");
        // With 10 coins left, the second skip stops at the not-enough-coins message and charges
        // nothing.
        Assert.Contains("Not enough coins.", c.Show());
        Assert.Equal(10f, c.Get("coins"));
    }

    [Fact]
    public void TieredAchievementsCompleteEveryTierAndReportTheirPointsToPlayGames()
    {
        var c = Kit.Play();
        var jumps = GameObject.Find("Achievement2 - OneJump").GetComponent<AchievementInfo>();
        var coins = GameObject.Find("Achievement1 - TotalCoins").GetComponent<AchievementInfo>();
        c.Run("wait 2");
        Jumps(c, 3);
        Assert.Equal(3f, jumps.current);

        // The rest of the jumps, one call each as the jump code makes it.
        for (int i = 0; i < 247; i++) AchievementsManager.Singleton.Fetch(AchievementEnum.OneJump);
        var client = (Client)typeof(GameCenterInitialize).GetField("client", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameCenterInitialize.Singleton);
        // Each tier is reported to Play Games once, under its own id.
        Assert.Equal(new[] { "CgkI-OneJump1", "CgkI-OneJump2", "CgkI-OneJump3" }, client.achievements.OrderBy(a => a));
        // A tier sent again while its report was pending (several tiers in one jump, or ReportAll) gets a second answer: its points count once.
        typeof(Callbacks).GetMethod("Unlocked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(client.callbacks, new object[] { true });
        // All three tier reports end at -1, and the points total stays at 80 after the extra
        // answer.
        Assert.Equal(new[] { -1, -1, -1 }, jumps.reports);
        Assert.Equal(80, AchievementsManager.Singleton.TotalPoints);
        Assert.Equal("Achievement - Complete", jumps.transform.parent.name);
        Assert.Equal("Jump 250 times", jumps.Description);

        c.ToGameOver();
        // At game over the points total is posted as a leaderboard score, and the coin achievement
        // holds the run's coins.
        Assert.Equal(80, client.scores["YOUR_LEADERBOARD_ID_2"]);
        Assert.Equal(c.Get("run coins"), coins.current);
    }

    [Fact]
    public void ObjectivesAreEarnedByNameInARunAndKeptAsRecentUntilTheNextRun()
    {
        const string dash = "Use a Ninja Dash Powerup";
        var c = Kit.Menu(coins: 600);
        // Buying a boost puts the boost button on the run's HUD.
        c.Run("click OnButtonUpgradesClicked");
        c.Run("click BoostClicked");
        c.Run("click BaseUIGoBack");
        c.Run("click OnButtonPlayClicked");
        c.Run("wait 3");
        Assert.Empty(DataManager.Instance.GetRecentAchievments());
        c.Run("click boostSprite");
        // Using the boost earns the dash objective by name. It becomes recent, sets its objective
        // type, is saved under its name plus _Earned, and raises the multiplier shown.
        Assert.Equal(new[] { dash }, DataManager.Instance.GetRecentAchievments().Select(a => a.Name));
        Assert.True(DataManager.Instance.GetObjectives(ObjectivesTypes.Sprinter));
        Assert.Equal(1, PlayerPrefs.GetInt(dash + "_Earned"));
        Assert.Contains("objectiveMultiplier: 11x+", c.Show());

        c.ToGameOver();
        Assert.Equal(new[] { dash }, DataManager.Instance.GetRecentAchievments().Select(a => a.Name));
        c.Run("click OnPlayAgainClicked");
        c.Run("frames 5");
        // The next run clears the recent list, but the unlock count stays at 1.
        Assert.Empty(DataManager.Instance.GetRecentAchievments());
        Assert.Equal(1, AchievementManager.Instance.numberOfAchievementsUnlocked);

        // Earned in an earlier launch, it still raises the multiplier.
        c = Kit.Relaunch();
        c.Run("click OnButtonTapToPlayClicked");
        c.Run("click OnButtonPlayClicked");
        c.Run("frames 2");
        Assert.Contains("objectiveMultiplier: 11x+", c.Show());
        // The multiplier adds the 11 from objectives to this run's own multiplier.
        Assert.Equal(11 + DataManager.Instance.thisRunMultiplier, GameManager.Instance.GetMutiplier());
    }
}

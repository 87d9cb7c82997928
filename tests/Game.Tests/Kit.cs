using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Lanbenex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts clean: its own data folder, an empty engine, and xData's once-per-process state cleared as a new process would have it.
static class Kit
{
    public static void Fresh()
    {
        var dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        EngineLoop.Reset();
        ClearStatics();
    }

    // Quits (xData writes its files), then starts again on the same data folder.
    public static void Restart()
    {
        EngineLoop.Quit();
        EngineLoop.Reset();
        ClearStatics();
        new GameObject("xData").AddComponent<xData>();
    }

    // Runners and ad wrappers of earlier tests stay subscribed to the static gesture and Chartboost events, the banner anchor count and Chartboost's cached flags stay, and Facebook's login state and caches stay set; a new process would have none of these.
    static void ClearStatics()
    {
        const BindingFlags S = BindingFlags.Static | BindingFlags.NonPublic;
        typeof(xData).GetField("isInstantiated", S).SetValue(null, false);
        typeof(xDataPrefs).GetField("uniqueIdentifier", S).SetValue(null, null);
        ADManager.AdMobAnchors = 0;
        PluginsManager.ChartboostDeathAdCached = PluginsManager.ChartboostMoreAppsIsCached = false;
        foreach (var f in typeof(FingerGestures).GetFields(S).Concat(typeof(Chartboost.CBManager).GetFields(S)).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
            f.SetValue(null, null);
        FacebookInitialize.Utils = new FacebookUtils();
        FacebookInitialize.Gifting = new FacebookGifting();
        FacebookInitialize.permissible = true;
        FacebookInitialize.isInited = null;
        foreach (var n in new[] { "AppInfos", "UserInfos" })
            typeof(FacebookInitialize).GetField(n, S).SetValue(null, new System.Collections.Generic.Dictionary<string, object>());
    }

    // Quits and starts again on the same data, as the next launch.
    public static Commands Relaunch()
    {
        Restart();
        return GameScene.Start();
    }

    // The start as a returning player (tutorial done) with some coins saved, on the start screen.
    public static Commands Returning(int coins = 0, int deaths = 0)
    {
        Fresh();
        PlayerPrefs.SetInt("firstRunTutorialIsDone", 1);
        PlayerPrefs.SetInt("totalCoins", coins);
        PlayerPrefs.SetInt("DeathCounter", deaths);
        return GameScene.Start();
    }

    // The same, on the main menu.
    public static Commands Menu(int coins = 0, int deaths = 0)
    {
        var c = Returning(coins, deaths);
        c.Run("click OnButtonTapToPlayClicked");
        return c;
    }

    public static Commands Play(int coins = 0, int deaths = 0)
    {
        var c = Menu(coins, deaths);
        c.Run("click OnButtonPlayClicked");
        return c;
    }

    public static string Show(this Commands c) => c.Run("show");

    // The first number after "key: " in the show output.
    public static float Get(this Commands c, string key)
    {
        var line = c.Show().Split('\n').First(l => l.TrimStart().StartsWith(key + ": "));
        var v = line.Substring(line.IndexOf(": ") + 2).Split(' ')[0].Replace(",", "");
        return float.Parse(v, CultureInfo.InvariantCulture);
    }

    public static string Player(this Commands c) => c.Show().Split('\n').First(l => l.StartsWith("player: ")).Split(' ')[1];

    public static string Screen(this Commands c) => c.Show().Split('\n')[0].Substring("screen: ".Length);

    // Runs frames until the runner is at x along the track (it runs along +x up to its first turn).
    public static void RunTo(this Commands c, float x)
    {
        for (int i = 0; i < 900 && GameManager.Instance.PlayerGO.transform.position.x < x; i++) c.Run("frames 1");
    }

    // Runs frames, step at a time (half a second unless told; at most a minute), until the game-over screen is up.
    public static void ToGameOver(this Commands c, int step = 15)
    {
        for (int i = 0; i < 1800 / step && !(UIManager.Instance.currentState is GameOverUIState); i++) c.Run("frames " + step);
        Assert.IsType<GameOverUIState>(UIManager.Instance.currentState);
    }

    // Captures what the game logs until disposed.
    public sealed class Log : IDisposable
    {
        readonly TextWriter console = Console.Out;
        readonly StringWriter text = new StringWriter();

        public Log() { Console.SetOut(text); }

        public override string ToString() => text.ToString();

        public void Dispose() { Console.SetOut(console); }
    }
}

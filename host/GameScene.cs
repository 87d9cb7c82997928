/*
 * Builds the game's scenes in code and registers each builder with the engine loop under its name,
 * so loading that name runs the builder. Start points localization at the English file beside the
 * program, registers the builders, loads Loading and steps three frames. The loader made in
 * Loading is given the Main and Game names to load next. BuildMain makes the managers with their
 * inspector data, then the character select, the UI and the menus. AdAnchors comes last because it
 * looks up screens under "UI Root" by name, which the steps before it create.
 */
using System;
using System.IO;
using UnityEngine;
using static Build;

// The game's three scenes, built in code the way the engine would load them: "Loading" (plugins and the loader),
// "MainScene" (managers, data, menus) and "GameScene" (loaded beside it: the runner, the cameras and the track).
public static partial class GameScene
{
    public const string Loading = "Loading", Main = "MainScene", Game = "GameScene";

    // Registers the scenes, loads the first one and runs its first frames; the tests start the same way.
    public static Commands Start()
    {
        Localization.FilePath = Path.Combine(AppContext.BaseDirectory, "Localization", "English.txt");
        EngineLoop.RegisterScene(Loading, BuildLoading);
        EngineLoop.RegisterScene(Main, BuildMain);
        EngineLoop.RegisterScene(Game, BuildGame);
        EngineLoop.LoadScene(Loading, false);
        // Three frames run before any command is read, so the first command meets objects that
        // have already woken and updated.
        EngineLoop.Step(3);
        return new Commands();
    }

    static void BuildLoading()
    {
        Obj("xData").Add<xData>();
        BuildAds();

        // The loader stays inactive until both loading scripts have their scene name and progress
        // bar, so they wake with those fields already set.
        var loader = Obj("Loader", null, false);
        loader.Add<DontDestoryScript>();
        var bar = Obj("progressBar", loader).Add<UISlider>("numberOfSteps", 0);
        loader.Add<LoadGameSceneWithProgressScript>("GameSceneName", Game, "progressBar", bar);
        loader.Add<AddtiveLoadingScript>("SceneNameToLoad", Main, "progressBar", bar);
        loader.SetActive(true);
    }

    static void BuildMain()
    {
        Obj("Language").Add<GetSystemLanguage>();
        // PowerUpsLevelAmmounts has six entries, one more than maxPowerUp, and the last is 0.
        Obj("DataManager").Add<DataManager>(
            "UtitltiesPurchaseAmount", new[] { 1000, 500, 1500 },
            "PowerUpsLevelAmmounts", new[] { 500, 1000, 2000, 4000, 8000, 0 },
            "maxPowerUp", 5, "coinsOnFBShare", 500, "coinsOnTweet", 250);
        Obj("StatsManager").Add<StatsManager>();
        Obj("SoundsManager").Add<SoundsManager>();
        Obj("NetworkTime").Add<NetworkTime>("UseLocalTime", true);
        // Loaded sets the fields before the object wakes. A plain Add on an active object would
        // run Awake before the fields are set.
        Loaded<MissionsManager>("MissionsManager", "missions", Missions());
        Loaded<AchievementsManager>("AchievementsManager", "achievements", AchievementModels());
        Loaded<AchievementManager>("AchievementManager", "Achievements", Objectives());
        Loaded<FacebookInitialize>("Facebook", "RewardFBLogin", 500);
        Obj("GameCenter").Add<GameCenterInitialize>();
        Obj("PluginsManager").Add<PluginsManager>();
        Obj("ShoppingMonitor").Add<ShoppingMonitor>();
        BuildChoosePlayer();
        BuildUI();
        BuildMenus();
        AdAnchors();
    }

    static MissionModel Mission(MissionEnum key, int[] targets, int[] rewards)
    {
        // targets and rewards pair by index, one pair per tier. For OneCoins, tier 2 asks for 150
        // coins and pays 200.
        return new MissionModel { key = key, targets = targets, rewards = rewards };
    }

    static MissionModel[] Missions()
    {
        return new[]
        {
            Mission(MissionEnum.OneCoins, new[] { 50, 150, 300 }, new[] { 100, 200, 400 }),
            Mission(MissionEnum.OneJump, new[] { 3, 10, 25 }, new[] { 100, 200, 400 }),
            Mission(MissionEnum.TotalMeters, new[] { 1000, 5000, 20000 }, new[] { 100, 200, 400 }),
            Mission(MissionEnum.OneMeters, new[] { 500, 1500, 3000 }, new[] { 150, 300, 600 }),
            Mission(MissionEnum.OneTurn, new[] { 2, 5, 10 }, new[] { 100, 200, 400 }),
            Mission(MissionEnum.DailyMission1, new[] { 2000 }, new[] { 500 }),
        };
    }

    static AchievementModel[] AchievementModels()
    {
        // Tier targets are t, 5t and 25t, so TotalMeters 2000 gives 2000, 10000 and 50000. Ids are
        // the enum name plus the tier, e.g. "TotalMeters1".
        Func<AchievementEnum, int, AchievementModel> a = (key, t) => new AchievementModel
        {
            key = key, targets = new[] { t, t * 5, t * 25 }, points = new[] { 10, 20, 50 }, ids = new[] { key + "1", key + "2", key + "3" }
        };
        return new[] { a(AchievementEnum.TotalMeters, 2000), a(AchievementEnum.TotalCoins, 500), a(AchievementEnum.OneJump, 10), a(AchievementEnum.OneTurn, 5) };
    }

    // The objectives in ObjectivesTypes order, named as the code marks them.
    static Achievement[] Objectives()
    {
        // Description repeats Name, and a target of 1 stands for an objective that is either met
        // or not.
        Func<string, float, Achievement> o = (name, target) => new Achievement { Name = name, Description = name, TargetProgress = target };
        return new[]
        {
            o("Jump 10 times", 10), o("Run 1,000 meters without collecting any stars", 1), o("Run 1,000 meters without tripping", 1),
            o("Use a Ninja Dash Powerup", 1), o("Turn 5 times", 5), o("Slide 50 meters", 50), o("Run 4,000 meters without tripping", 1),
            o("Fully Upgrade Golden Helmet Powerup", 1), o("Fully Upgrade Vortex Powerup", 1), o("Fully Upgrade Shadow Form Powerup", 1),
        };
    }

    // The character-select models: one per character, each with its "show" and "run" clips, seen by their own camera.
    static void BuildChoosePlayer()
    {
        // The root is activated only after ChoosePlayer has its camera and models. The camera
        // starts disabled. Each model, Character1 to Character3, holds a 1.5 s "show" and a 0.7 s
        // "run" clip.
        var root = Obj("ChoosePlayer", null, false);
        var cam = Obj("CharacterCamera", root).AddComponent<Camera>();
        cam.enabled = false;
        var models = new GameObject[CharacterCount];
        for (int i = 0; i < models.Length; i++)
            Anim(models[i] = Obj("Character" + (i + 1), root), "show", 1.5f, "run", 0.7f);
        root.Add<ChoosePlayer>("CharacterCamera", cam, "AllCharacter", models);
        root.SetActive(true);
    }

    /// <summary>
    /// CharacterCount sizes the model arrays here and the runner's characters in the game scene.
    /// CharacterPrices gives one price per character index, with the first at 0.
    /// </summary>
    public const int CharacterCount = 3;
    public static readonly int[] CharacterPrices = { 0, 1000, 2500 };
}

using System;
using UnityEngine;
using static Build;

// The game scene: managers of the run, the runner with his characters, the follow and cut-scene cameras,
// the start pagoda and the track generator with its plain segment prefabs (20 m long, entry at the origin, facing +z).
public static partial class GameScene
{
    public const float SegmentLength = 20f;
    // The track runs along +x from the origin, as the runner's lane keeping expects (it takes a zero lateral centre for the other axis).
    static readonly Quaternion Along = Quaternion.Euler(0, 90, 0);
    // The ground's top: a revived runner is put back at (his radius - 1), which this keeps him standing on. The menu puts him at the origin, above it.
    const float GroundY = -0.84f;
    static GameObject prefabs;
    static PowerBall coin;

    static void BuildGame()
    {
        prefabs = Obj("Prefabs", null, false);
        coin = null;
        var game = Obj("GameManager");
        game.Add<GameManager>();
        Obj("LoadingManager").Add<LoadingManager>();
        Obj("TutorialManager").Add<TutorialManager>();
        Obj("TripHandler").Add<TripHandlerScript>();
        Obj("PowerUpsManager").Add<PowerUpsManager>();
        Obj("PowerUpEffectManager").Add<PowerUpEffectManager>();
        Obj("BonusMeter").Add<BonusMeter>();
        Obj("Shadow").Add<Shadow>();
        Obj("DifficultyManager").Add<DifficultyManager>("levels", new[]
        {
            new DifficultyLevel { LevelName = "Easy", StartDistance = 0, playerSettings = new DifficultyLevel.PlayerSettings { MaxSpeed = 20 } },
            new DifficultyLevel { LevelName = "Hard", StartDistance = 1000, playerSettings = new DifficultyLevel.PlayerSettings { MaxSpeed = 26 } },
        });
        var sky = Obj("Skybox", null, false);
        sky.Add<MySkybox>("mainCam", Obj("SkyCamera", sky).AddComponent<Camera>());
        sky.SetActive(true);
        var enemies = Obj("Enemies", null, false);
        enemies.Add<EnemiesHandlerScript>("enemies", new[] { Anim(Obj("Enemy1", enemies), "run", 0.7f, "trip", 0.6f), Anim(Obj("Enemy2", enemies), "run", 0.7f, "trip", 0.6f) });
        enemies.SetActive(true);

        var pagoda = Pagoda();
        var generator = Obj("SegmentsGenerator", null, false);
        generator.transform.position = new Vector3(SegmentLength / 2, GroundY, 0);
        generator.transform.rotation = Along;
        generator.Add<SegmentsGenerator>("categories", new[] { Track() }, "tutorialCategory", Tutorial());
        generator.SetActive(true);

        var player = Player();
        var cam = Obj("Main Camera", null, false);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
        cam.Add<FollowCam>("target", player.GetComponent<PlayerController>().cameraTarget);
        cam.SetActive(true);

        var cut = Obj("CutScene", null, false);
        var cutCamera = Obj("CutSceneCamera", cut);
        cutCamera.AddComponent<Camera>();
        cutCamera.AddComponent<AudioListener>();
        var trigger = pagoda.GetComponent<OnTriggerSendEventToObjectScript>();
        trigger.EventReciverObj = cut;
        // The menu intro's first leg moves along z only, so its midpoint keeps the start's height.
        cut.Add<CutSceneCameraScript>("cutSceneCamera", cutCamera, "mainCamera", cam, "startSegment", trigger,
            "ExtendedSegment", Obj("ExtendedSegment", pagoda), "mySkyboxRef", sky,
            "OnStartGamePos", new Vector3(0, 6, -20), "OnMenuPos", new Vector3(0, 2, 6), "OnMenuWayMiddlePos", new Vector3(0, 6, -5),
            "OnRunAnimationMaxPos", new Vector3(3, 3, 4), "OnMenuRotation", new Vector3(10, 180, 0), "OnRunAnimationMaxRotation", new Vector3(15, 200, 0),
            "StartGameToMenuInterval", 2f, "MenuToRunMaxPosInterval", 1f, "RunMaxPosToPlayerInterval", 1f);
        cut.SetActive(true);
        BuildDebug();
    }

    // The start pagoda: the ground the runner stands on in the menus, which tells the cut scene when he has left it.
    static GameObject Pagoda()
    {
        var pagoda = Obj("Pagoda", null, false);
        Box(pagoda, new Vector3(0, 1, 0), new Vector3(4, 2, SegmentLength), true);
        Box(Obj("Ground", pagoda), new Vector3(0, -0.5f, 0), new Vector3(4, 1, SegmentLength), false);
        pagoda.Add<OnTriggerSendEventToObjectScript>("EventOnEnter", "", "EventOnStay", "", "EventOnExit", "PagodaSegmentExit");
        pagoda.transform.position = new Vector3(0, GroundY, 0);
        pagoda.transform.rotation = Along;
        pagoda.SetActive(true);
        return pagoda;
    }

    static readonly object[] PlayerClips =
    {
        "run", 0.7f, "Slide", 1.5f, "slide_start", 0.2f, "slide_loop", 0.5f, "slide_end", 0.2f, "jump", 0.6f, "trip", 0.6f,
        "fall_start", 0.3f, "fall_loop", 1f, "throw", 0.3f, "super_run", 0.7f, "limp_run", 0.7f, "limp_death", 1.2f,
        "left_wall_run_start", 0.3f, "left_wall_run_loop", 0.6f, "left_wall_run_end", 0.3f,
        "right_wall_run_start", 0.3f, "right_wall_run_loop", 0.6f, "right_wall_run_end", 0.3f,
        "no_sliding_obstacle_death", 1f, "no_jump_obstacle_death", 1f, "jump_death_fall_over", 1f, "Die", 1f,
    };

    static GameObject Player()
    {
        var player = Obj("Player", null, false);
        player.tag = "Player";
        var body = player.AddComponent<CharacterController>();
        body.center = new Vector3(0, 0.26f, 0);
        body.height = 0.7f;
        body.radius = 0.25f;
        Obj("Light", player).AddComponent<Light>();
        var characters = new Transform[CharacterCount];
        AnimationClip jump = null;
        for (int i = 0; i < characters.Length; i++)
        {
            var character = Obj("Character" + (i + 1), player);
            var model = Obj("Model", character);
            model.AddComponent<MeshRenderer>();
            jump = Anim(model, PlayerClips).GetClip("jump");
            var magnet = Obj("Magnet", character);
            var particles = Obj("MagnetParticles", magnet);
            Obj("Particle", particles).transform.localPosition = new Vector3(0, 0.5f, 1);
            character.Add<PlayerCharacter>("boostFireObj", Obj("BoostFire", character),
                "magnetParticleScript", magnet.Add<ParticleAtrractor>("p", particles.transform));
            characters[i] = character.transform;
        }
        var shuriken = Obj("Shuriken", prefabs);
        Box(shuriken, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), true);
        shuriken.AddComponent<Shuriken>();
        var hand = Obj("Hand", player);
        hand.transform.localPosition = new Vector3(0.2f, 0.5f, 0.3f);
        player.Add<Player>("Characters", characters, "defaultJumpAnim", jump, "shurikenPrefab", shuriken, "shurikenSpawningTransform", hand.transform);
        player.Add<PlayerController>("cameraTarget", Obj("CameraTarget").transform, "camDist", 4f, "camPosAngle", 25f,
            "startSpeed", 20f, "MaxSpeed", 20f, "acceleration", 0.02f, "jumpHeight", 1f, "gravity", 30f);
        player.SetActive(true);
        return player;
    }

    // A segment prefab with its trigger, its ground (pieces from/to along z) and its exit at the far end.
    static Segment Segment(string name, Segment.SegmentTypes type = global::Segment.SegmentTypes.Straight, bool tutorial = false, params float[] ground)
    {
        var go = Obj(name, prefabs);
        Box(go, new Vector3(0, 1, SegmentLength / 2), new Vector3(4, 2, SegmentLength), true);
        if (ground.Length == 0) ground = new[] { 0f, SegmentLength };
        for (int i = 0; i + 1 < ground.Length; i += 2)
            Box(Obj("Ground", go), new Vector3(0, -0.5f, (ground[i] + ground[i + 1]) / 2), new Vector3(4, 1, ground[i + 1] - ground[i]), false);
        var exit = Obj("Exit", go).transform;
        exit.localPosition = new Vector3(0, 0, SegmentLength);
        var segment = tutorial ? go.AddComponent<TutorialSegment>() : go.AddComponent<Segment>();
        segment.segmentType = type;
        segment.NextSegmentPoints.Add(exit);
        return segment;
    }

    // A trigger child of a segment at z carrying component T.
    static T Part<T>(Segment segment, string name, float z, Vector3 size, float y = 0.5f, params object[] fields) where T : Component
    {
        var go = Obj(name, segment.gameObject);
        go.transform.localPosition = new Vector3(0, y, z);
        Box(go, Vector3.zero, size, true);
        return go.Add<T>(fields);
    }

    static readonly Vector3 PickupSize = new Vector3(0.6f, 1, 0.6f);

    static Segment Coins(string name)
    {
        var segment = Segment(name);
        if (coin == null)
        {
            coin = Obj("Coin", prefabs).AddComponent<PowerBall>();
            Box(coin.gameObject, Vector3.zero, PickupSize, true);
        }
        var spawner = Obj("Coins", segment.gameObject);
        spawner.transform.localPosition = new Vector3(0, 0.5f, 2);
        spawner.Add<CoinSpawner>("coinPrefab", coin, "coinCount", 5, "spacing", 3f);
        return segment;
    }

    static Segment Pickup<T>(string name, float z = 17) where T : PowerUp
    {
        var segment = Coins(name);
        Part<T>(segment, name + "Pickup", z, PickupSize);
        return segment;
    }

    static Segment Turn()
    {
        var segment = Segment("RightTurn", global::Segment.SegmentTypes.RightTurn, false, 0, SegmentLength + 2);
        var pivot = Obj("Pivot", segment.gameObject);
        pivot.transform.localPosition = new Vector3(0, 0, SegmentLength);
        Box(pivot, Vector3.zero, new Vector3(4, 2, 4), true);
        segment.Pivot = pivot.transform;
        var exit = segment.NextSegmentPoints[0];
        exit.localPosition = new Vector3(2, 0, SegmentLength);
        exit.localRotation = Quaternion.Euler(0, 90, 0);
        // Long and deep enough to catch a runner who goes straight on at boost speed (50 m/s) as well as running.
        Part<DeathTrigger>(segment, "FallAtTurn", SegmentLength + 14, new Vector3(4, 2, 24), -2f, "deathType", global::Player.DeathType.FallAtTurn);
        return segment;
    }

    static Segment WallRun()
    {
        var segment = Coins("WallRun");
        Func<string, float, Transform> point = (n, z) =>
        {
            var t = Obj(n, segment.gameObject).transform;
            t.localPosition = new Vector3(-1.2f, 0.5f, z);
            return t;
        };
        Part<RunOnWallTrigger>(segment, "WallRunTrigger", 5, new Vector3(4, 2, 6), 1, "wallSide", RunOnWallTrigger.WallSide.LeftSide,
            "runStart", point("WallStart", 8), "runEnd", point("WallEnd", 17));
        return segment;
    }

    // Bars across the track: a low one to jump, a high one to slide under.
    static void LowBar(Segment s) { Part<Obstacle>(s, "LowBar", 16, new Vector3(4, 0.4f, 0.5f), 0.2f, "mainActionForDeathAnimation", Obstacle.ObstacleAvoidanceActions.Jump); }

    static void HighBar(Segment s) { Part<Obstacle>(s, "HighBar", 12, new Vector3(4, 1, 0.5f), 1.1f, "mainActionForDeathAnimation", Obstacle.ObstacleAvoidanceActions.Slide); }

    // The track, laid in this order and then again: coins, pickups (mega coin, invisibility, magnet, turbo run), an obstacle to jump, a gap, a wall run, a right turn, an obstacle to slide under.
    static SegmentCategory Track()
    {
        var jump = Coins("JumpObstacle");
        LowBar(jump);
        var gap = Segment("Gap", global::Segment.SegmentTypes.Straight, false, 0, 8, 12, SegmentLength);
        Part<DeathTrigger>(gap, "Hole", 14, new Vector3(4, 1, 12), -1.5f, "deathType", global::Player.DeathType.FallInGap);
        var slide = Segment("SlideObstacle");
        HighBar(slide);
        var segments = new[]
        {
            Coins("Coins"), Pickup<MegaCoin>("MegaCoin"), Pickup<Invisibility>("Invisibility"), Pickup<Magnet>("Magnet", 1), Pickup<TurboRun>("TurboRun"),
            jump, Coins("Coins"), gap, WallRun(), Turn(), slide, Coins("Coins"),
        };
        return new SegmentCategory { segments = segments, count = segments.Length, inOrder = true };
    }

    // The first-run tutorial: one piece per lesson, in order, ending the tutorial on its last piece.
    static SegmentCategory Tutorial()
    {
        var lessons = new[]
        {
            TutorialSegment.LessonTypes.StartTiltLesson, TutorialSegment.LessonTypes.EndTiltLesson,
            TutorialSegment.LessonTypes.StartJumpLesson, TutorialSegment.LessonTypes.Jump, TutorialSegment.LessonTypes.EndJumpLesson,
            TutorialSegment.LessonTypes.StartSlideLesson, TutorialSegment.LessonTypes.Slide, TutorialSegment.LessonTypes.EndSlideLesson,
            TutorialSegment.LessonTypes.StartBreakableObstacleLesson, TutorialSegment.LessonTypes.FatVaseObstacle, TutorialSegment.LessonTypes.EndBreakableObstacleLesson,
            TutorialSegment.LessonTypes.FinalWords, TutorialSegment.LessonTypes.TutorialEnd,
        };
        var segments = new Segment[lessons.Length];
        for (int i = 0; i < lessons.Length; i++)
            ((TutorialSegment)(segments[i] = Segment("Lesson-" + lessons[i], global::Segment.SegmentTypes.Straight, true))).lessonType = lessons[i];
        // The lessons' obstacles: a bar to jump, a bar to slide under, a vase to break with a star.
        LowBar(segments[3]);
        HighBar(segments[6]);
        Part<Obstacle>(segments[9], "Vase", 16, new Vector3(4, 2, 0.5f), 1f, "mainActionForDeathAnimation", Obstacle.ObstacleAvoidanceActions.None);
        return new SegmentCategory { segments = segments, count = segments.Length, inOrder = true, trippingEnabled = false };
    }
}

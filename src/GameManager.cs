using UnityEngine;
using Lanbenex;

/// <summary>
/// Game flow: the menu, a normal run and the tutorial run. Keeps the run's clock, coins and
/// counters, pauses the player, routes swipes to the player and closes a run with its stats.
/// </summary>
public class GameManager : StateImplementor
{
	private static GameManager instance;
	public static GameManager Instance
	{
		get { return instance; }
	}

	#region States
	public State ShowingMenu = new State("ShowingMenu");
	public State PlayingGame = new State("playingGame");
	public State PlayingTutorial = new State("playingTutorial");
	public State GameOver = new State("gameOver");
	#endregion

	#region Registered objects
	public GameObject PlayerGO { get; set; }
	public Player Player { get; set; }
	public PlayerController PlayerController { get; set; }
	public FollowCam mainCamera;
	#endregion

	/// <summary>
	/// A field, not a property: callers change its members in place.
	/// </summary>
	public AchievementsData DataForAchievementsProgress;

	public bool RunInAutoMode { get; set; }
	public bool DoubleCoins { get; set; }
	public bool HighScoreWasAchived { get; set; }
	public bool ChartboostDeathPopupHasShowed { get; set; }

	public int CoinsCollected { get; private set; }
	public int CoinsSpawnedInLevel { get; set; }

	/// <summary>
	/// Seconds of unpaused run time since the run started.
	/// </summary>
	public float TimerTimeInSeconds { get; private set; }

	public float LevelScore
	{
		get { return PlayerController != null ? (int)PlayerController.LevelDistanceScore + CoinsCollected : CoinsCollected; }
	}

	private int selectedPlayerIndex = -1;
	/// <summary>
	/// Index into Player.Characters; until set, the character saved as current.
	/// </summary>
	public int SelectedPlayerIndex
	{
		get
		{
			if (selectedPlayerIndex < 0)
			{
				selectedPlayerIndex = (int)DataManager.Instance.currentCharacter;
			}
			return selectedPlayerIndex;
		}
		set { selectedPlayerIndex = value; }
	}

	private bool deathTriggerEnabled;
	private float deathTriggerOffTime;
	/// <summary>
	/// Set false at a run start or a resurrection; comes back on after one second of running.
	/// </summary>
	public bool enableDeathTrigger
	{
		get { return deathTriggerEnabled; }
		set
		{
			deathTriggerEnabled = value;
			deathTriggerOffTime = TimerTimeInSeconds;
		}
	}

	private bool paused;
	private int powerUpsThisRun;
	private int lastScoreShown = -1;
	private bool objectivesPopupShown;
	private Vector3 startPosition;
	private bool startPositionSaved;

	protected override void Awake()
	{
		instance = this;
		base.Awake();
		UpdateState(ShowingMenu);
	}

	protected override void Start()
	{
		base.Start();
		StatsManager.Instance.GetStatsFromPlayerPrefs();
		DoubleCoins = DataManager.Instance.isNinjacelerateDone;
		FingerGestures.OnSwipe -= OnSwipe;
		FingerGestures.OnSwipe += OnSwipe;
		// The menu intro: the cut-scene camera comes down to the menu.
		InitializeCutScene().PlayStartGameAnimation();
	}

	// Going to the background during a run pauses it, as the HUD's pause button does.
	private void OnApplicationPause(bool pause)
	{
		if (pause && UIManager.Instance.hudUIState.isActived && DataManager.Instance.canShowPauseMenu)
		{
			DataManager.Instance.ShowPauseMenu();
		}
	}

	protected override void SetupStateHandlers()
	{
		base.SetupStateHandlers();
		PlayingGame.Update = Playing_Update;
		PlayingTutorial.Update = Playing_Update;
	}

	// Swipes reach the player only through here; HandleInput ignores them outside a run.
	private static void OnSwipe(Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
	{
		if (instance != null && instance.PlayerController != null)
		{
			instance.PlayerController.HandleInput(direction);
		}
	}

	private void Playing_Update()
	{
		if (paused)
		{
			return;
		}

		TimerTimeInSeconds += Time.deltaTime;

		if (!deathTriggerEnabled && TimerTimeInSeconds - deathTriggerOffTime > 1f)
		{
			deathTriggerEnabled = true;
		}

		int score = (int)LevelScore;
		if (score != lastScoreShown)
		{
			lastScoreShown = score;
			DataManager.Instance.SetScore(score);
		}
	}

	#region Pause
	public bool IsPaused()
	{
		return paused;
	}

	/// <summary>
	/// Stops the run and freezes the player. atGameOver also leaves any slow motion, so the
	/// game-over screens run at normal speed.
	/// </summary>
	public void PauseGame(bool atGameOver = false)
	{
		paused = true;
		if (atGameOver)
		{
			Time.timeScale = 1f;
		}
		SendMessageToPlayer("Pause");
	}

	public void UnpauseGame()
	{
		paused = false;
		SendMessageToPlayer("Unpause");
	}

	public void SendMessageToPlayer(string message)
	{
		if (PlayerGO != null)
		{
			PlayerGO.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}
	#endregion

	#region Run flow
	public void PlayStartRunCutScene()
	{
		CutSceneCameraScript cutScene = InitializeCutScene();
		// Play during the menu intro skips the rest of it.
		if (cutScene.CurrentState == CutSceneState.MovingForMenu)
		{
			cutScene.UpdateToMenu();
		}
		cutScene.PlayRunStartAnimation();
	}

	private CutSceneCameraScript InitializeCutScene()
	{
		CutSceneCameraScript cutScene = CutSceneCameraScript.instance;
		// The begin delegates exist only after the first initialisation, so this adds the
		// hand-over to the player camera once.
		if (cutScene.CutSceneOnBeginEvents == null)
		{
			cutScene.InitializeCutScene();
			cutScene.AddDelegateOnBeginState(CutSceneState.RunStartMaxPosition, cutScene.PlayRunMaxToCameraPos);
			// The HUD offers the bought boosts once the camera has reached the runner.
			cutScene.AddDelegateOnBeginState(CutSceneState.CutSceneFinished, UIManager.Instance.hudUIState.SetUtilities);
		}
		return cutScene;
	}

	/// <summary>
	/// Starts a fresh run from the start of the track, with no old menu shown: the tutorial while it is on, else a game.
	/// </summary>
	public void StartLevel()
	{
		RestartLevel();
		if (MenuManager.Instance != null)
			MenuManager.Instance.HideMenus();
		UpdateState(DataManager.Instance.isTutorialOn ? PlayingTutorial : PlayingGame);
		PlayerController.enablePlayerInput = true;
		Debug.Log("GameManager::StartLevel:" + currentState.Name);
	}

	/// <summary>
	/// Puts the track, the enemies and the player back at the start and clears the run's counters.
	/// </summary>
	public void RestartLevel()
	{
		SegmentsGenerator.Instance.Reset();
		EnemiesHandlerScript.Instance.Reset();
		ResetPlayer();

		TimerTimeInSeconds = 0f;
		CoinsCollected = 0;
		CoinsSpawnedInLevel = 0;
		powerUpsThisRun = 0;
		lastScoreShown = -1;
		objectivesPopupShown = false;
		ChartboostDeathPopupHasShowed = false;
		RunInAutoMode = false;
		enableDeathTrigger = false;
		DataForAchievementsProgress = new AchievementsData();
		DataManager.Instance.ResetMultiplier();
		BonusMeter.Instance.ResetMeterLevel();
		MissionsManager.Singleton.Reset();
		AchievementsManager.Singleton.Reset();
		DataManager.Instance.SetCoins(0);
	}

	private void ResetPlayer()
	{
		if (PlayerController == null)
		{
			return;
		}

		// The start is where the player stood before his first run.
		if (!startPositionSaved)
		{
			startPosition = PlayerGO.transform.position;
			startPositionSaved = true;
		}

		// Keeps the slowed start speed of a run-start cut scene already playing.
		float wantedSpeed = PlayerController.wantedSpeed;
		PlayerGO.transform.position = startPosition;
		// The lane centre goes back to the start piece's, not the last piece of the run before.
		PlayerGO.SendMessage("UpdateSegmentInfo", startPosition);
		PlayerController.DistanceTravelled = 0f;
		PlayerController.Init();
		if (CutSceneCameraScript.instance.CurrentState == CutSceneState.RunStartAnimation)
		{
			PlayerController.wantedSpeed = wantedSpeed;
		}
	}

	/// <summary>
	/// The tutorial is over but the run goes on as a game.
	/// </summary>
	internal void TutorialFinished()
	{
		if (currentState == PlayingTutorial)
		{
			UpdateState(PlayingGame);
		}
	}

	public void UpdateStateToShowingMenu()
	{
		UpdateState(ShowingMenu);
		RunInAutoMode = false;
		// Leaving a run (pause or game over) goes back to the character menu and the old main menu.
		if (UIManager.Instance != null && !(UIManager.Instance.currentState is MainUIState))
		{
			UIManager.Instance.changeState<MainUIState>();
		}
		if (MenuManager.Instance != null)
			MenuManager.Instance.currentMenuState = MenuStates.MainMenu;
		if (PlayerController != null)
		{
			PlayerController.enablePlayerInput = false;
			ResetPlayer();
		}
	}

	/// <summary>
	/// Ends the run: a tutorial run starts over from the start segment; a game is scored, saved and the game-over screen
	/// shown. Calls after the end are ignored.
	/// </summary>
	public void EndGame()
	{
		if (currentState == PlayingTutorial)
		{
			PlayStartRunCutScene();
			StartLevel();
			return;
		}
		if (currentState != PlayingGame)
		{
			return;
		}

		string deathDetail = DeathDetail(Player.currentState == Player.Idle ? Player.prevState : Player.currentState);
		PlayerController.enablePlayerInput = false;
		UpdateState(GameOver);

		DataManager data = DataManager.Instance;
		int score = (int)LevelScore;
		int distance = (int)PlayerController.DistanceTravelled;

		data.DeathCounter++;
		data.SetRecentRunScore(score);
		data.SetRecentRunDistance(distance);
		data.SetRecentRunCoins(CoinsCollected);
		data.SetDeathDetail(deathDetail);
		data.UpdateHighScore(score);

		StatsManager stats = StatsManager.Instance;
		stats.UpdateTotalGold(CoinsCollected);
		stats.UpdateMostCoinsPicked(CoinsCollected);
		stats.UpdateTotalDistanceCovered(distance);
		stats.UpdateLongestRun(distance);
		stats.UpdateTotalGamesPlayed(1);
		stats.SaveStatsToPlayerPrefs();

		AchievementManager.Instance.UpdateAchievements();

		Debug.Log("GameManager::EndGame:Score:" + score + ":Distance:" + distance + ":Coins:" + CoinsCollected
			+ ":PowerUps:" + powerUpsThisRun + ":Death:" + deathDetail);
		data.ShowResetMenu();
	}

	// A death animation ends in Idle; the state before it tells how the player died.
	private string DeathDetail(State deathState)
	{
		if (deathState == Player.TrippingToDeath)
			return "Caught by the enemies";
		if (deathState == Player.NoSlideToDeath)
			return "Forgot to slide";
		if (deathState == Player.NoJumpToDeath)
			return "Forgot to jump";
		if (deathState == Player.BadJumpToDeath)
			return "Bad jump";
		if (deathState == Player.Falling)
			return "Fell off the path";
		return "Hit an obstacle";
	}
	#endregion

	#region Coins and score
	public void AddCoin(int amount)
	{
		if (DoubleCoins)
		{
			amount *= 2;
		}

		CoinsCollected += amount;
		MissionsManager.Singleton.Fetch(MissionEnum.OneCoins, amount);
		MissionsManager.Singleton.Fetch(MissionEnum.TotalCoins, amount);
		AchievementsManager.Singleton.Fetch(AchievementEnum.OneCoins, amount);
		AchievementsManager.Singleton.Fetch(AchievementEnum.TotalCoins, amount);
		DataManager.Instance.SetCoins(CoinsCollected);
	}

	public void AddPowerupCount()
	{
		powerUpsThisRun++;
	}

	/// <summary>
	/// The base multiplier plus what the bonus meter added in this run.
	/// </summary>
	public int GetMutiplier()
	{
		return StatsManager.Instance.Multiplier + DataManager.Instance.thisRunMultiplier;
	}
	#endregion

	/// <summary>
	/// On the main menu, tells once per run about objectives completed in it.
	/// </summary>
	public void CheckPopup()
	{
		if (!objectivesPopupShown && AchievementManager.Instance.achievemntWasEarned)
		{
			objectivesPopupShown = true;
			MenuManager.Instance.currentMenuState = MenuStates.ObjectivesCompletedMenu;
		}
	}
}

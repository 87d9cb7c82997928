/*
 * Plays the main game flows from a fresh start: start-up and menus, character unlocks, running,
 * input, pickups, deaths, pausing, continues and boosts, plus the keyboard mover on its own.
 * Commands drive the scene with click, wait, frames, swipe, tap, tilt, key and RunTo. Get, Show,
 * Screen and Player read back counters, the text dump, the UI state and the runner's state.
 * Several tests step to fixed distances with RunTo before a swipe or check, so they expect the
 * course to be laid out the same on every run.
 */
using System.Linq;
using Lanbenex;
using UnityEngine;
using Xunit;

// The jobs of the game, played from the start through its typed commands on the scene the start builds.
public class JobTests
{
    [Fact]
    public void StartUpLoadsTheGameToTheStartScreenThenTheMainMenu()
    {
        // Kit.Fresh clears saved state, so this start is a first launch.
        Kit.Fresh();
        var c = GameScene.Start();
        Assert.Equal("StartMenuUIState", c.Screen());
        // When the start returns, the game scene is fully loaded, the loading screen is hidden and
        // Game Center is logged in.
        Assert.True(LoadGameSceneWithProgressScript.Instance.isGameSceneLoaded);
        Assert.Equal(1f, LoadGameSceneWithProgressScript.Instance.progressBar.value);
        Assert.False(SimpleLoadingScreen.Instance.gameObject.activeSelf);
        Assert.True(GameCenterInitialize.IsLoggedIn);
        // The menu intro: the cut-scene camera comes down to the menu.
        Assert.Equal(CutSceneState.MovingForMenu, CutSceneCameraScript.instance.CurrentState);
        c.Run("wait 2");
        Assert.Equal(CutSceneState.ShowingMenu, CutSceneCameraScript.instance.CurrentState);
        c.Run("click OnButtonTapToPlayClicked");
        Assert.Equal("MainUIState", c.Screen());
    }

    [Fact]
    public void CharactersAreBrowsedAndUnlockedWithCoins()
    {
        var c = Kit.Menu(coins: 1200);
        // The next character costs 1000, so 1200 - 1000 = 200 is left and it becomes selected at
        // index 1.
        c.Run("click OnRightClicked");
        Assert.Contains("labPrice: 1000", c.Show());
        c.Run("click OnUnlockClicked");
        var s = c.Show();
        Assert.Contains("screen: PopupUIState", s);
        Assert.Contains("Character unlocked!", s);
        Assert.Contains("coins: 200", s);
        c.Run("click OnButtonOKClicked");
        Assert.DoesNotContain("labPrice", c.Show());
        Assert.Equal(1, GameManager.Instance.SelectedPlayerIndex);
        c.Run("click OnRightClicked");
        c.Run("click OnUnlockClicked");
        // The following character is not affordable with 200, so the buy offers more coins
        // instead.
        Assert.Contains("Not enough coins. Get more coins?", c.Show());
    }

    [Fact]
    public void PlayRunsOnGeneratedSegmentsAndTheHudCounts()
    {
        var c = Kit.Play();
        Assert.Equal("GameHudUIState", c.Screen());
        // The HUD follows the pre-game state while the cut-scene camera plays the run start.
        Assert.IsType<PreGameUIState>(UIManager.Instance.hudUIState.lastState);
        Assert.Equal(CutSceneState.RunStartAnimation, CutSceneCameraScript.instance.CurrentState);
        c.Run("wait 1");
        float distance = c.Get("distance"), score = c.Get("score"), coins = c.Get("run coins");
        c.Run("wait 1.5");
        Assert.Equal(CutSceneState.Disable, CutSceneCameraScript.instance.CurrentState);
        // In 1.5 s the runner covers more than 20 m, and the HUD counters match the game's own
        // values.
        Assert.True(c.Get("distance") > distance + 20);
        Assert.True(c.Get("score") > score);
        Assert.True(c.Get("run coins") > coins);
        Assert.Equal(c.Get("scoreCount"), c.Get("score"));
        Assert.Equal(c.Get("coinsCount"), c.Get("run coins"));
        // At least four track segments exist at the same time.
        Assert.True(Object.FindObjectsOfType<Segment>().Length >= 4);
    }

    [Fact]
    public void SwipesTapsAndTiltMoveTheRunnerAndANewRunStartsOnTheCentreLineAfterATurn()
    {
        Random.seed = 0; // OneTurn is an active mission
        var c = Kit.Play();
        c.Run("wait 1");
        float distance = c.Get("distance");
        // A swipe left on a straight trips the runner instead of turning it.
        c.Run("swipe left");
        c.Run("frames 5");
        Assert.Equal("Tripping", c.Player());
        // The trip is recorded: a run without tripping counts from here.
        var data = GameManager.Instance.DataForAchievementsProgress;
        Assert.Equal(1, data.NumberOfTripsWithoutDying);
        Assert.InRange(data.NumberOfTripStartDistance, distance, GameManager.Instance.PlayerController.DistanceTravelled);
        c.Run("frames 25");
        c.Run("swipe up");
        Assert.Equal("Jumping", c.Player());
        c.Run("frames 11");
        // A second swipe up 11 frames into a jump keeps the runner jumping.
        c.Run("swipe up");
        c.Run("frames 14");
        Assert.Equal("Jumping", c.Player());
        c.Run("frames 10");
        c.Run("swipe down");
        Assert.Equal("Sliding", c.Player());
        c.Run("frames 20");
        c.Run("tap");
        c.Run("frames 4");
        Assert.Equal("Throwing", c.Player());
        Assert.NotNull(GameObject.Find("Shuriken(Clone)"));
        // A tilt of 0.2 moves the runner past -0.7 on z within 20 frames, and tilt 0 stops the
        // tilt.
        c.Run("tilt 0.2");
        c.Run("frames 20");
        Assert.True(GameManager.Instance.PlayerGO.transform.position.z < -0.7f);
        c.Run("tilt 0");
        c.RunTo(120);
        c.Run("swipe up");
        c.RunTo(155);
        c.Run("swipe up");
        c.RunTo(173);
        // By 173 m the trip count has gone back to 0.
        Assert.Equal(0, GameManager.Instance.DataForAchievementsProgress.NumberOfTripsWithoutDying);
        // A swipe left at this point starts a wall run.
        c.Run("swipe left");
        c.Run("frames 3");
        Assert.Contains("RunOnWall", c.Player());
        c.RunTo(196);
        c.Run("swipe right");
        c.Run("frames 5");
        // A swipe at the corner turns and does not trip.
        Assert.Equal("Running", c.Player());
        c.Run("frames 25");
        // After the turn the runner faces negative z. One turn is counted by the stats, the
        // OneTurn mission and its achievement.
        Assert.True(GameManager.Instance.PlayerGO.transform.forward.z < -0.99f);
        Assert.Equal(1, GameManager.Instance.DataForAchievementsProgress.NumberOfTurns);
        Assert.Equal(1f, MissionsManager.Singleton.GetActiveMission(false).Single(m => m.key == MissionEnum.OneTurn).current);
        Assert.Equal(1f, GameObject.Find("Achievement3 - OneTurn").GetComponent<AchievementInfo>().current);

        c.Run("click PauseButtonClicked");
        c.Run("click NewGameClicked");
        c.Run("click OnButtonYesClicked");
        c.Run("wait 2");
        // The restarted run puts the runner back at z 0, within one decimal place.
        Assert.Equal(0f, GameManager.Instance.PlayerGO.transform.position.z, 1);
        Assert.Equal("Running", c.Player());
    }

    [Fact]
    public void PickupsPayPowerTheRunnerAndFillTheBonusMeter()
    {
        // 2000 coins buy four upgrades: mega coin, invisibility, boost power and magnet.
        var c = Kit.Menu(coins: 2000);
        c.Run("click OnButtonUpgradesClicked");
        c.Run("click MegaCoinClicked");
        c.Run("click InvisiblityClicked");
        c.Run("click BoostPowerClicked");
        c.Run("click MagnetClicked");
        c.Run("click BaseUIGoBack");
        c.Run("click OnButtonPlayClicked");
        c.RunTo(46);
        float coins = c.Get("run coins");
        c.RunTo(48.5f);
        // The mega coin met between 46 m and 48.5 m pays 50.
        Assert.Equal(coins + 50, c.Get("run coins"));
        c.RunTo(69);
        // Show lists active powers after a leading space.
        Assert.Contains(" invisible", c.Show());
        c.RunTo(72);
        Assert.Contains(" magnet", c.Show());
        c.Run("tilt 0.2");
        coins = c.Get("run coins");
        c.RunTo(88);
        Assert.True(GameManager.Instance.PlayerGO.transform.position.z < -0.6f);
        // With the magnet, tilting off the line still gathers at least 40 coins, and the run
        // multiplier stays at 1.
        Assert.True(c.Get("run coins") >= coins + 40);
        Assert.Equal(1, c.Get("thisRunMultiplier"));
        c.Run("tilt 0");
        c.RunTo(109);
        Assert.Contains(" turbo", c.Show());
        c.RunTo(135);
        Assert.Equal("Running", c.Player());
    }

    [Fact]
    public void DeathsEndTheRunWithItsResultsSavedThenPlayAgainOrBackToTheMenu()
    {
        var c = Kit.Play();
        // With no input the run ends. Score, high score and coins are all saved from it.
        c.Run("wait 10");
        var s = c.Show();
        Assert.Contains("screen: GameOverUIState", s);
        Assert.Contains("deathDetail: Forgot to jump", s);
        Assert.Equal(c.Get("score"), c.Get("thisRunScore"));
        Assert.Equal(c.Get("score"), PlayerPrefs.GetInt("highScore"));
        Assert.Equal(c.Get("run coins"), c.Get("coins"));
        c.Run("click OnPlayAgainClicked");
        Assert.Equal("GameHudUIState", c.Screen());
        c.RunTo(120);
        // A jump at 120 m ends the second run with a fall.
        c.Run("swipe up");
        c.Run("wait 6");
        Assert.Contains("deathDetail: Fell off the path", c.Show());
        c.Run("click OnMenuClicked");
        Assert.Equal("MainUIState", c.Screen());
        c.Run("click OnButtonPlayClicked");
        c.Run("wait 1");
        // A left swipe and then a right swipe here end the third run with a catch, and three games
        // are counted in all.
        c.Run("swipe left");
        c.Run("frames 30");
        c.Run("swipe right");
        c.Run("wait 4");
        Assert.Contains("deathDetail: Caught by the enemies", c.Show());
        Assert.Equal(3, StatsManager.Instance.TotalGamesPlayed);
    }

    [Fact]
    public void GoingToTheBackgroundPausesResumeWaitsForTheCountdownAndRestartAndExitAskFirst()
    {
        var c = Kit.Play();
        c.Run("wait 1");
        // Going to the background pauses the run, and the distance stops growing.
        c.Run("background");
        float distance = c.Get("distance");
        c.Run("wait 1");
        Assert.Equal("PauseUIState", c.Screen());
        Assert.Equal(distance, c.Get("distance"));
        c.Run("click ResumeClicked");
        // Resume starts a 3 s countdown. At 2 s the distance has not moved, and at 3.5 s it has.
        Assert.Equal(3, c.Get("CountDown"));
        c.Run("wait 2");
        Assert.Equal(distance, c.Get("distance"));
        c.Run("wait 1.5");
        Assert.True(c.Get("distance") > distance);
        // As if the run had reached the hard level: the new run's cut scene still starts slowed.
        GameManager.Instance.PlayerController.DistanceTravelled = 1000;
        c.Run("frames 1");
        Assert.Equal("Hard", DifficultyManager.Instance.currentLevel.LevelName);
        c.Run("click PauseButtonClicked");
        c.Run("click NewGameClicked");
        Assert.Contains("content: Restart this run?", c.Show());
        c.Run("click OnButtonYesClicked");
        Assert.Equal("GameHudUIState", c.Screen());
        Assert.True(c.Get("distance") < 2);
        c.Run("frames 5");
        // Five frames into the new run, the wanted speed is still under 0.7 × 20 = 14.
        Assert.True(GameManager.Instance.PlayerController.wantedSpeed < 0.7f * 20);
        c.Run("wait 1");
        c.Run("click PauseButtonClicked");
        c.Run("click MainMenuClicked");
        Assert.Contains("content: Leave this run and go back to the menu?", c.Show());
        c.Run("click OnButtonYesClicked");
        Assert.Equal("MainUIState", c.Screen());
        // Leaving shows the menu, with the cut-scene in its menu state.
        Assert.Contains("game: ShowingMenu", c.Show());
    }

    [Fact]
    public void ContinueIsFreeAfterTheThirdDeathThenPaidWithCoins()
    {
        // deaths: 3 sets the saved death count, so this run's death offers a free continue.
        var c = Kit.Play(coins: 1000, deaths: 3);
        c.Run("wait 10");
        var s = c.Show();
        Assert.Contains("labTitle: Free Continue", s);
        Assert.DoesNotContain("labPrice", s);
        c.Run("click OnOKClicked");
        Assert.Equal("GameHudUIState", c.Screen());
        c.Run("wait 4");
        Assert.Equal("Running", c.Player());
        c.Run("wait 3");
        s = c.Show();
        Assert.Contains("labTitle: Continue", s);
        float price = c.Get("labPrice"), distance = c.Get("distance");
        c.Run("click OnYesClicked");
        // The paid continue costs the labPrice read from the dump, and the coins fall by exactly
        // that.
        Assert.Equal(1000 - price, c.Get("coins"));
        Assert.Equal("GameHudUIState", c.Screen());
        // Runs without tripping count again from where the runner goes on.
        Assert.InRange(GameManager.Instance.DataForAchievementsProgress.NumberOfTripStartDistance, distance - 1, distance + 1);
    }

    [Fact]
    public void HudWingsAndBoostsAreBoughtThenUsedInARun()
    {
        var c = Kit.Menu(coins: 3000);
        c.Run("click OnButtonUpgradesClicked");
        c.Run("click ResurrectionClicked");
        c.Run("click BoostClicked");
        c.Run("click MegaBoostClicked");
        c.Run("click BaseUIGoBack");
        c.Run("click OnButtonPlayClicked");
        c.Run("wait 3");
        // Bought items appear as HUD widgets: wings give resurrection and the boost gives turbo.
        c.Run("click wingsSprite");
        Assert.Contains(" resurrection", c.Show());
        c.Run("click boostSprite");
        Assert.Contains(" turbo", c.Show());
        // The mega boost widget is not shown while the boost is in use.
        Assert.Null(GameObject.Find("megaBoostSprite"));
        c.Run("click PauseButtonClicked");
        c.Run("click NewGameClicked");
        c.Run("click OnButtonYesClicked");
        c.Run("wait 3");
        // In the new run the single boost has been used up, so its widget is gone.
        Assert.Null(GameObject.Find("boostSprite"));
        // Only the HUD's own widgets use the boosts.
        c.Run("click BoostClicked");
        Assert.DoesNotContain(" turbo", c.Show());
        c.Run("click megaBoostSprite");
        Assert.Contains(" turbo", c.Show());
    }

    [Fact]
    public void ABoostedRunnerWhoMissesTheTurnFallsThereAndContinuesFromTheCorner()
    {
        var c = Kit.Menu(coins: 1000, deaths: 3);
        c.Run("click OnButtonUpgradesClicked");
        c.Run("click BoostClicked");
        c.Run("click BaseUIGoBack");
        c.Run("click OnButtonPlayClicked");
        c.Run("wait 3");
        c.Run("click boostSprite");
        // The boosted runner misses the corner and dies within five seconds. The free continue is
        // then taken.
        c.Run("wait 5");
        Assert.Equal("ContinueUIState", c.Screen());
        c.Run("click OnOKClicked");
        c.Run("wait 4");
        // Back on the corner, running on along the new heading.
        Assert.True(GameManager.Instance.PlayerGO.transform.forward.z < -0.99f);
        Assert.True(GameManager.Instance.PlayerGO.transform.position.z < -1);
    }

    [Fact]
    public void TheKeyboardMoverFallsAndJumpsWithTimeAndTurnsOncePerPress()
    {
        Kit.Fresh();
        var c = new Commands();
        // A flat collider serves as the floor, and the mover is built from CharacterController and
        // PlayerMovement, with no scene from Kit.
        new GameObject("Floor").AddComponent<BoxCollider>().size = new Vector3(1000, 0, 1000);
        var mover = new GameObject("Mover");
        mover.AddComponent<CharacterController>();
        mover.AddComponent<PlayerMovement>();
        mover.transform.position = new Vector3(0, 20, 0);
        // Falling from rest: a frame of 1/30 s drops about a hundredth, and gravity takes about two seconds to land it.
        c.Run("frames 1");
        Assert.InRange(mover.transform.position.y, 19.9f, 20f);
        c.Run("wait 1");
        Assert.InRange(mover.transform.position.y, 13f, 16f);
        c.Run("wait 1.5");
        // Once landed, it rests at y 1 to two decimal places.
        Assert.Equal(1f, mover.transform.position.y, 2);
        // A jump gives an upward speed: a little height on the first frame, more on the next.
        c.Run("key Space");
        float y = mover.transform.position.y;
        // Straight after Space the mover is between 1.5 and 3 m up.
        Assert.InRange(y, 1.5f, 3f);
        c.Run("frames 1");
        Assert.True(mover.transform.position.y > y + 1);
        // An arrow key held for several frames turns once.
        Input.SimulateKey(KeyCode.LeftArrow, true);
        c.Run("frames 3");
        Input.SimulateKey(KeyCode.LeftArrow, false);
        // Forward x of -1 is a quarter turn to the left, made only once for the whole hold.
        Assert.Equal(-1f, mover.transform.forward.x, 2);
    }
}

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
        Kit.Fresh();
        var c = GameScene.Start();
        Assert.Equal("StartMenuUIState", c.Screen());
        Assert.True(LoadGameSceneWithProgressScript.Instance.isGameSceneLoaded);
        Assert.Equal(1f, LoadGameSceneWithProgressScript.Instance.progressBar.value);
        Assert.False(SimpleLoadingScreen.Instance.gameObject.activeSelf);
        Assert.True(GameCenterInitialize.IsLoggedIn);
        c.Run("click OnButtonTapToPlayClicked");
        Assert.Equal("MainUIState", c.Screen());
    }

    [Fact]
    public void CharactersAreBrowsedAndUnlockedWithCoins()
    {
        var c = Kit.Menu(coins: 1200);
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
        Assert.Contains("Not enough coins. Get more coins?", c.Show());
    }

    [Fact]
    public void PlayRunsOnGeneratedSegmentsAndTheHudCounts()
    {
        var c = Kit.Play();
        Assert.Equal("GameHudUIState", c.Screen());
        Assert.IsType<PreGameUIState>(UIManager.Instance.hudUIState.lastState);
        Assert.Equal(CutSceneState.RunStartAnimation, CutSceneCameraScript.instance.CurrentState);
        c.Run("wait 1");
        float distance = c.Get("distance"), score = c.Get("score"), coins = c.Get("run coins");
        c.Run("wait 1.5");
        Assert.Equal(CutSceneState.Disable, CutSceneCameraScript.instance.CurrentState);
        Assert.True(c.Get("distance") > distance + 20);
        Assert.True(c.Get("score") > score);
        Assert.True(c.Get("run coins") > coins);
        Assert.Equal(c.Get("scoreCount"), c.Get("score"));
        Assert.Equal(c.Get("coinsCount"), c.Get("run coins"));
        Assert.True(Object.FindObjectsOfType<Segment>().Length >= 4);
    }

    [Fact]
    public void SwipesTapsAndTiltMoveTheRunner()
    {
        var c = Kit.Play();
        c.Run("wait 1");
        c.Run("swipe up");
        Assert.Equal("Jumping", c.Player());
        c.Run("frames 11");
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
        c.Run("tilt 0.2");
        c.Run("frames 20");
        Assert.True(GameManager.Instance.PlayerGO.transform.position.z < -0.7f);
        c.Run("tilt 0");
        c.RunTo(90);
        c.Run("swipe up");
        c.RunTo(134);
        c.Run("swipe up");
        c.RunTo(153);
        c.Run("swipe left");
        c.Run("frames 3");
        Assert.Contains("RunOnWall", c.Player());
        c.RunTo(175);
        c.Run("swipe right");
        c.RunTo(195);
        Assert.Equal(new Vector3(0, 0, -1), GameManager.Instance.PlayerGO.transform.forward);
        c.Run("swipe left");
        c.Run("frames 5");
        Assert.Equal("Tripping", c.Player());
    }
}

/*
 * Drives the game through the Commands returned by Kit's start helpers, and checks the effects on
 * components, on saved PlayerPrefs, in logged output, and after Kit.Relaunch starts again on the
 * same data folder. Settings changes are checked once right away and once after a relaunch, to
 * prove they come from saved prefs rather than from memory. The tutorial test steps frame by frame
 * with Until until each tutorial cue shows. It then carries the runner a set distance further
 * before giving the next gesture.
 */
using System;
using Lanbenex;
using UnityEngine;
using Xunit;

// The settings screen and the first-run tutorial, played from the start.
public class SettingsTutorialTests
{
    // Runs a command and returns what the game logged meanwhile.
    static string Logged(Commands c, string line)
    {
        // Kit.Log swaps Console.Out, so only the text written during this one command is returned;
        // disposing at the end of the method puts the console back.
        using var log = new Kit.Log();
        c.Run(line);
        return log.ToString();
    }

    static AudioSource Music() => SoundsManager.Instance.GetComponent<AudioSource>();

    [Fact]
    public void SettingsSaveAndApplyVolumesAndReachTheirScreens()
    {
        var c = Kit.Menu();
        c.Run("click OnButtonSettingsClicked");
        Assert.Equal("SettingsUIState", c.Screen());
        c.Run("click MusicVolume 0.25");
        Assert.Equal(0.25f, Music().volume);
        c.Run("click SoundToggle");
        Assert.Equal(0f, SoundsManager.Instance.soundEffectsVolume);
        // The default of 1 passed here means the check only passes if the toggle really stored 0
        // under soundVolumn.
        Assert.Equal(0f, PlayerPrefs.GetFloat("soundVolumn", 1));
        c.Run("click OnTutorialChanged");
        Assert.True(DataManager.Instance.isTutorialOn);
        Assert.True(UIManager.Instance.TutorialReactivated);
        c.Run("click OnFriendsMarkerChanged");
        Assert.False(DataManager.Instance.isFriendMarkerOn);
        Assert.Contains("Show Leaderboard UI []", Logged(c, "click OnButtonLeaderboardClicked"));
        Assert.Contains("Show Achievements UI", Logged(c, "click OnButtonAchievementClicked"));
        Assert.Contains("OpenURL: https://www.facebook.com/appcenter/", Logged(c, "click OnButtonFacebookClicked"));
        Assert.Contains("OpenURL: " + Reviews.DeveloperURL, Logged(c, "click OnButtonMoreClicked"));
        c.Run("click OnButtonCloseClicked");
        Assert.Equal("MainUIState", c.Screen());

        // Kit.Relaunch resets the engine and clears the statics, so the volumes seen next can only
        // come from what was saved.
        c = Kit.Relaunch();
        Assert.Equal(0.25f, Music().volume);
        Assert.Equal(0f, SoundsManager.Instance.soundEffectsVolume);
        c.Run("click OnButtonTapToPlayClicked");
        c.Run("click OnButtonSettingsClicked");
        // The toggle shows off because the effects volume was saved at 0; clicking it again brings
        // the effects back to 1.
        Assert.False(GameObject.Find("SoundToggle").GetComponent<UIToggle>().value);
        Assert.Equal(0.25f, GameObject.Find("MusicVolume").GetComponent<UISlider>().value);
        c.Run("click SoundToggle");
        Assert.Equal(1f, SoundsManager.Instance.soundEffectsVolume);
    }

    // Runs frames until the condition holds (at most 15 s), then the frames until the runner has gone metres further.
    static void Until(Commands c, Func<bool> condition, float metres = 0)
    {
        // 450 single frames make the 15-second cap; the following assert fails the test if the cue
        // never appeared.
        for (int i = 0; i < 450 && !condition(); i++) c.Run("frames 1");
        Assert.True(condition());
        // RunTo compares the runner's x position with the shown distance plus metres, so extra
        // frames run only while the runner is short of that point.
        c.RunTo(c.Get("distance") + metres);
    }

    [Fact]
    public void FirstRunPlaysTheLessonsAndSkippingSavesTheTutorialAsDone()
    {
        // No prefs are set after Fresh, so firstRunTutorialIsDone is missing and Play enters the
        // tutorial state.
        Kit.Fresh();
        var c = GameScene.Start();
        c.Run("click OnButtonTapToPlayClicked");
        c.Run("click OnButtonPlayClicked");
        var hud = UIManager.Instance.tutorialUIState;
        Func<TutorialArrowsOptions, bool> arrow = a => hud.tutorialArrowsTweener[(int)a].activeSelf;
        Assert.Equal("TutorialHudUIState", c.Screen());
        Assert.Equal("playingTutorial", GameManager.Instance.currentState.Name);
        Until(c, () => hud.tiledPhoneSprite.activeSelf);
        Assert.Contains("tutorialMsg: Tilt to move across", c.Show());
        Until(c, () => arrow(TutorialArrowsOptions.FrontArrow));
        Assert.Contains("tutorialMsg: Swipe up to jump", c.Show());
        // Hitting the bar starts the tutorial over from the start.
        c.Run("wait 3");
        Assert.True(c.Get("distance") < 40);
        Assert.False(arrow(TutorialArrowsOptions.FrontArrow));
        Assert.Equal("playingTutorial", GameManager.Instance.currentState.Name);
        Until(c, () => arrow(TutorialArrowsOptions.FrontArrow), 12);
        c.Run("swipe up");
        Until(c, () => arrow(TutorialArrowsOptions.BackArrow), 8);
        Assert.Contains("tutorialMsg: Swipe down to slide", c.Show());
        c.Run("swipe down");
        Until(c, () => c.Show().Contains("tutorialMsg: Tap to throw a shuriken"), 23);
        // The skip button is expected to stay hidden until the shuriken lesson has been played.
        Assert.False(hud.SkipTutorialBtn.activeSelf);
        c.Run("tap");
        Until(c, () => hud.SkipTutorialBtn.activeSelf);
        Assert.Equal("playingTutorial", GameManager.Instance.currentState.Name);
        // Finishing the lessons alone records nothing; the key stays absent until the tutorial is
        // skipped.
        Assert.False(PlayerPrefs.HasKey("firstRunTutorialIsDone"));
        c.Run("click SkipTutorialButtonClicked");
        Assert.Equal("GameHudUIState", c.Screen());
        Assert.Equal("playingGame", GameManager.Instance.currentState.Name);
        Assert.True(GameManager.Instance.RunInAutoMode);
        Assert.Equal(1, PlayerPrefs.GetInt("firstRunTutorialIsDone"));

        // This time Play leads straight to normal play, which shows that the saved flag is read at
        // startup.
        c = Kit.Relaunch();
        c.Run("click OnButtonTapToPlayClicked");
        c.Run("click OnButtonPlayClicked");
        c.Run("wait 1");
        Assert.Equal("GameHudUIState", c.Screen());
        Assert.Equal("playingGame", GameManager.Instance.currentState.Name);
    }
}

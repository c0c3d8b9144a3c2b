/*
 * Starts a fresh game through Play and checks what launch leaves behind: the home texts and saved
 * defaults, then the two ways past the intro, letting it run out or tapping skip, both of which
 * mark the intro seen and load scene 2.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LaunchReachesTheHomeWithDefaultsSaved()
    {
        using Play play = new Play();
        string shown = play.Run("wait 3", "show");
        Assert.Contains("TxtNameHero: Rex", shown);
        Assert.Contains("TxtLevelHero: 1", shown);
        Assert.Contains("TxtCoin: 0", shown);
        Assert.Contains("TxtGem: 0", shown);
        Assert.True(PlayerPrefs.HasKey("LevelData"));
        Assert.Equal(5, DataController.Ins.LstLvPP.Count);
    }

    [Fact]
    public void IntroEndEventLoadsTheFirstLevel()
    {
        using Play play = new Play();
        // With no input, eight seconds is enough for the intro to end by itself.
        play.Run("wait 8");
        Assert.Equal(1, PlayerPrefs.GetInt("Intro"));
        Assert.Equal(1, PlayerPrefs.GetInt("Stage"));
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SkippingTheIntroLoadsTheFirstLevel()
    {
        using Play play = new Play();
        play.Run("wait 1", "tap HomeCtrl.BtnSkipOnClick", "wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("Intro"));
        // Skipping also leaves the background music at full volume.
        Assert.Equal(1f, SoundController.Ins.Backgound.volume);
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests
{
    // Quits and launches again on the same prefs file, back at the home screen.
    static void Relaunch(Play play)
    {
        // Quitting and resetting the engine before Program.Start reads play.PrefsFile again makes
        // the new session start from whatever prefs the test set just before this call.
        Engine.Quit();
        Engine.Reset();
        Program.Start(play.PrefsFile);
        // The wait gives the relaunched game time to reach the home screen before the caller's
        // next step.
        play.Run("wait 3");
    }

    [Fact]
    public void DailyGiftPaysOnceAndGreysItsButton()
    {
        using Play play = Play.AtHome();
        // On a fresh profile the first tap claims a gift of 50, Coin becomes 50, and the saved
        // LstDailyGift JSON marks that entry claimed.
        Assert.Contains("TxtCountGiftDaily: 50", play.Run("tap HomeCtrl.BtnDailyGiftClick", "wait 1", "show"));
        Assert.Equal(50, PlayerPrefs.GetInt("Coin"));
        Assert.Contains("\"NumGift\":50,\"IsClaimed\":true", PlayerPrefs.GetString("LstDailyGift"));

        // A second tap on the same day finds the button off and pays nothing, so Coin stays 50.
        Assert.Contains("button ImgBtnDailyGift is off", play.Run("tap HomeCtrl.BtnDailyGiftClick", "wait 1"));
        Assert.Equal(50, PlayerPrefs.GetInt("Coin"));
    }

    [Fact]
    public void TheNextDayBringsTheNextGift()
    {
        using Play play = Play.AtHome();
        play.Run("tap HomeCtrl.BtnDailyGiftClick", "wait 1");
        // OldDailyGift holds a DateTime.ToBinary value as text. Backdating it one day makes the
        // relaunched home screen treat the claim as yesterday's, so GiftDay moves to 2 and the
        // button is enabled again.
        PlayerPrefs.SetString("OldDailyGift", DateTime.Today.AddDays(-1).ToBinary().ToString());
        Relaunch(play);
        Assert.Equal(2, PlayerPrefs.GetInt("GiftDay"));
        Assert.True(HomeCtrl.Ins.ImgBtnDailyGift.GetComponent<Button>().enabled);
        play.Run("tap HomeCtrl.BtnDailyGiftClick", "wait 1");
        // Day 2 pays 5 gems, and day 1's 50 coins are still there.
        Assert.Equal((50, 5), (PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("Gem")));
    }

    [Fact]
    public void MaterialBoxUisucessAddsThreeMaterials()
    {
        using Play play = Play.AtHome();
        // With GiftDay set to 4 the claim is the material box, whose NumBoxMat3 text is showing
        // 1.7 s in.
        PlayerPrefs.SetInt("GiftDay", 4);
        string shown = play.Run("tap HomeCtrl.BtnDailyGiftClick", "wait 1.7", "show");
        Assert.Contains("NumBoxMat3: ", shown);
        // Exactly three material kinds get a count, each 10 or 20, and the saved MaterialNum
        // string matches the JSON of the in-memory list.
        int[] got = DataController.Ins.LstNumMat.Where(n => n > 0).ToArray();
        Assert.Equal(3, got.Length);
        Assert.All(got, n => Assert.Contains(n, new[] { 10, 20 }));
        Assert.Equal(PlayerPrefs.GetString("MaterialNum"), JsonHelper.ToJson(DataController.Ins.LstNumMat));
        Assert.DoesNotContain("NumBoxMat", play.Run("wait 3", "show"));
    }

    [Fact]
    public void StarChestOpensOnlyWithEnoughStars()
    {
        using Play play = Play.AtHome();
        // A fresh profile shows 0 of 3 stars, so the chest tap collects nothing.
        Assert.Contains("TxtStarChest: 0/3", play.Run("show"));
        play.Run("tap HomeCtrl.BtnChestOnClick", "wait 2");
        Assert.Equal(0, PlayerPrefs.GetInt("ChestCollected"));

        // Three normal stars on level 0, saved and read back by the relaunch, open the chest: it
        // pays 50 coins and the target moves on to 6.
        DataController.Ins.LstLvPP[0].NumStarNormal = 3;
        DataController.Ins.SaveDataLevel();
        Relaunch(play);
        string shown = play.Run("tap HomeCtrl.BtnChestOnClick", "wait 1.7", "show");
        Assert.Contains("TxtCountGift: 50 Coin", shown);
        Assert.Contains("TxtStarChest: 3/6", shown);
        Assert.Equal((50, 1), (PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("ChestCollected")));
    }

    [Fact]
    public void OnlineGiftBecomesCollectableAfterItsTime()
    {
        using Play play = Play.AtHome();
        Assert.Contains("TxtTimeOnlineGift: 00:0", play.Run("show"));
        Assert.False(HomeCtrl.Ins.WarningOnlineGift.activeSelf);
        // After eight seconds the warning is on, because the first gift (Time 10 in the saved
        // list) is ready.
        play.Run("wait 8");
        Assert.True(HomeCtrl.Ins.WarningOnlineGift.activeSelf);
        string shown = play.Run("tap HomeCtrl.BtnOnlineGiftOnclick", "wait 1.5", "show");
        Assert.Contains("TxtCountOnlineGift: 20", shown);
        // After the claim the next timer reads 00:4x, and the first saved entry is both collected
        // and claimed.
        Assert.Contains("TxtTimeOnlineGift: 00:4", shown);
        Assert.Equal(20, PlayerPrefs.GetInt("Coin"));
        Assert.StartsWith("{\"Items\":[{\"Time\":10,\"IdGift\":1,\"CountGift\":20,\"IsCollect\":true,\"IsClaim\":true}", PlayerPrefs.GetString("OnlineGiftPrefs"));
        Assert.False(HomeCtrl.Ins.WarningOnlineGift.activeSelf);
    }

    [Fact]
    public void AddCoinGemPaysGemsAndCoins()
    {
        using Play play = Play.AtHome();
        string shown = play.Run("tap HomeCtrl.BtnAddCoinGemOnClick", "show");
        Assert.Contains("TxtCoin: 20", shown);
        Assert.Contains("TxtGem: 10", shown);
    }

    [Fact]
    public void SettingsToggleSoundAndMusic()
    {
        using Play play = Play.AtHome();
        // Each tap flips its setting. After one tap each, both prefs are 0 and the off sprites and
        // volume 0 show; a second music tap brings Music back to 1 and volume back to 1.
        play.Run("tap HomeCtrl.BtnSettingOnClick", "wait 0.1", "tap PopupSetting.BtnSoundOnClick", "tap PopupSetting.BtnMusicOnClick");
        PopupSetting popup = UnityEngine.Object.FindObjectOfType<PopupSetting>();
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("Sound"), PlayerPrefs.GetInt("Music")));
        Assert.Equal((popup.SoundOff, popup.MusicOff), (popup.ImgSound.sprite, popup.ImgMusic.sprite));
        Assert.Equal(0f, SoundController.Ins.Backgound.volume);
        play.Run("tap PopupSetting.BtnMusicOnClick");
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal(1f, SoundController.Ins.Backgound.volume);
        // The first exit closes the popup, so the second tap finds no active PopupSetting and
        // Run's output says so.
        Assert.Contains("no active PopupSetting", play.Run("tap PopupSetting.BtnExitOnClick", "wait 0.1", "tap PopupSetting.BtnExitOnClick"));
    }

    [Fact]
    public void LeaderBoardAndFacebookRunNeverSignedIn()
    {
        using Play play = Play.AtHome();
        // Console output is captured only for these taps. The finally block restores it even if
        // Run throws, so later tests keep the real console.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            // The hero screen reports the hero's power as the leaderboard score.
            play.Run("tap HomeCtrl.BtnLeaderBoardOnClick", "tap LeaderBoard.LogIn", "tap HomeCtrl.BtnHeroOnClick", "wait 0.5",
                "tap LeaderBoard.OnLogOut", "tap FacebookController.LoginFacebook", "tap FacebookController.ShareLink",
                "tap FacebookController.InviteFriend", "wait 0.5");
        }
        finally { Console.SetOut(console); }
        Assert.Contains("Login failed", log.ToString());
        Assert.Contains("User cancelled login", log.ToString());
        Assert.DoesNotContain("Exception", log.ToString());
    }
}

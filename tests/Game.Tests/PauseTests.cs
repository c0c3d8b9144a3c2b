/*
 * Drives the game through Play's device commands to check the pause popup, paid and video revives
 * from the continue popup, the lose popup and a pit death. InLevel and InLevel2 build the starting
 * state from a fresh start. Die lands a lethal trap hit and returns the printed screen. Each test
 * then asserts on Time.timeScale, PlayerPrefs and the player and map singletons. Every test holds
 * its Play in a using, so the engine is quit and the prefs file deleted when the test ends.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PauseTests
{
    /// <summary>
    /// Read through the singleton on each use, so after a restart or a reload these follow
    /// whichever instance the current scene holds.
    /// </summary>
    static MapManager Map => MapManager.Ins;
    static PlayerCrl Player => PlayerCrl.Ins;

    /// <summary>From a fresh start through the intro's skip into Stage 1 Level 1 (Idmap 0), after
    /// the home's free coins and gems button was pressed the given number of times.</summary>
    static Play InLevel(int coinGemPresses = 0)
    {
        Play play = new Play();
        play.Run("wait 3");
        // With the default of zero presses the repeated array is empty and Run issues no taps.
        play.Run(Enumerable.Repeat("tap HomeCtrl.BtnAddCoinGemOnClick", coinGemPresses).ToArray());
        play.Run("tap HomeCtrl.BtnSkipOnClick", "wait 5");
        return play;
    }

    /// <summary>A death on Idmap 0 ends in the win; its Next builds Level 2 (Idmap 1).</summary>
    static Play InLevel2(int coinGemPresses = 0)
    {
        Play play = InLevel(coinGemPresses);
        play.Run("tap PlayerCrl.TrapHit 100000", "wait 2.5");
        Assert.NotNull(Object.FindObjectOfType<PopupWinCtrl>());
        play.Run("tap PopupWinCtrl.BtnNextOnClick", "wait 3");
        // Idmap 1 in PlayerPrefs confirms that Next saved and built the second level.
        Assert.Equal(1, PlayerPrefs.GetInt("Idmap"));
        return play;
    }

    /// <summary>
    /// Returns only what these three commands printed, so callers can search it for popup fields
    /// such as TxtMoney.
    /// </summary>
    static string Die(Play play) => play.Run("tap PlayerCrl.TrapHit 100000", "wait 2.5", "show");

    [Fact]
    public void PauseStopsTimeResumesRestartsTogglesAndGoesHome()
    {
        using Play play = InLevel();
        string shown = play.Run("tap CanvasController.BtnPauseOnClick", "wait 1", "show");
        // While the pause popup is open the game clock is stopped, so waits in this state advance
        // nothing in the level.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("LstTxtMission0: : Complete the level", shown);
        Assert.Contains("LstTxtMission2: : Finish with 50% HP and no revive", shown);
        play.Run("tap PopupPauseCtrl.BtnSoundOnClick", "tap PopupPauseCtrl.BtnMusicOnClick");
        // One tap each turns sound and music from on to off, stored as 0 in PlayerPrefs.
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal(PopupPauseCtrl.Ins.SoundOff, PopupPauseCtrl.Ins.ImgSound.sprite);

        play.Run("tap PopupPauseCtrl.BtnResumeOnClick", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Object.FindObjectOfType<PopupPauseCtrl>());

        float start = Player.transform.position.x;
        // The player walks right for one second, so the restart below has a moved position to
        // undo.
        play.Run("down RightArrow", "wait 1", "up RightArrow", "tap CanvasController.BtnPauseOnClick", "wait 1");
        Assert.NotEqual(start, Player.transform.position.x);
        play.Run("tap PopupPauseCtrl.BtnRestartPauseOnClick", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Object.FindObjectOfType<PopupPauseCtrl>());
        // Precision 1 compares x rounded to one decimal, so small physics drift after the respawn
        // does not fail the check.
        Assert.Equal(start, Player.transform.position.x, 1);

        play.Run("tap CanvasController.BtnPauseOnClick", "wait 1", "tap PopupPauseCtrl.BtnSelectLvPauseOnClick", "wait 5");
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(HomeCtrl.Ins);
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null, a plain
        // reference check, would not.
        Assert.True(MapManager.Ins == null);
    }

    [Fact]
    public void DeathContinuesForCoinsThenGemsUntilTheFifthDeathLoses()
    {
        using Play play = InLevel2(coinGemPresses: 10);
        int coin = PlayerPrefs.GetInt("Coin"), gem = PlayerPrefs.GetInt("Gem");
        // Ten presses of the free button must cover the 200-coin first continue.
        Assert.True(coin >= 200);
        foreach (int price in new[] { 200, 1, 2, 5 })
        {
            // The price follows the revive count: 200 coins for the first, then 1, 2 and 5 gems.
            Assert.Contains("TxtMoney: " + price, Die(play));
            Assert.Equal(0, Time.timeScale);
            play.Run("tap PopupContinue.BtnCoinOnclick", "wait 0.5");
            // Gems fall by 1 + 2 + 5 = 8, the DailyGemUse total checked below.
            if (price == 200) coin -= 200; else gem -= price;
            Assert.Equal(coin, PlayerPrefs.GetInt("Coin"));
            Assert.Equal(gem, PlayerPrefs.GetInt("Gem"));
            Assert.Equal(1, Time.timeScale);
            Assert.False(Player.IsDie);
            Assert.Equal(Player.MaxHp, Player.Hp);
            // Each revive restores full Hp and puts the player back at the checkpoint.
            Assert.Equal(Player.CheckPointPos.x, Player.transform.position.x, 1);
        }
        Assert.Equal(4, Map.Revive);
        Assert.Equal(200, PlayerPrefs.GetInt("DailyCoinUse"));
        Assert.Equal(8, PlayerPrefs.GetInt("DailyGemUse"));

        // After four revives the fifth death skips the continue popup and opens the lose popup.
        Die(play);
        Assert.Null(Object.FindObjectOfType<PopupContinue>());
        Assert.NotNull(Object.FindObjectOfType<PopupLose>());
        play.Run("tap PopupLose.BtnRestartLoseOnClick", "wait 1");
        Assert.Null(Object.FindObjectOfType<PopupLose>());
        // Restarting from the lose popup clears the revive count.
        Assert.Equal(0, Map.Revive);
        Assert.False(Player.IsDie);
    }

    [Fact]
    public void AReviveRefillsTheUpgradedGun()
    {
        using Play play = Play.AtHome();
        play.Run("tap HomeCtrl.BtnAddCoinGemOnClick", "tap HomeCtrl.BtnWeaponOnClick", "wait 1", "tap CanvasWeapon.BtnUpgradeClick",
            "tap CanvasWeapon.BtnExitOnClick", "wait 1", "tap HomeCtrl.BtnCampaignOnClick", "wait 0.5", "tap LevelItemCs#1.BtnLevelOnClick",
            "tap SelectLvCtrl.BtnStartOnClick", "tap SelectLvCtrl.BtnNoX2Dmg", "wait 2");
        // full is the bullet count of the weapon info's entry 1, which must match the clip size
        // after one upgrade to gun level 2.
        int full = DataController.Ins.LstWeapon1Info[1].NumberBull;
        Assert.Equal((2, full), (DataController.Ins.LstGunsPP[0].Level, Player.MaxNumArmor0));
        Die(play);
        // A video revive refills the clip to full, as both the printed TxtNumBull and NumArmor0
        // show.
        Assert.Contains("TxtNumBull: " + full, play.Run("tap PopupContinue.BtnVideoOnclick", "wait 0.5", "show"));
        Assert.Equal((full, full), (Player.NumArmor0, Player.MaxNumArmor0));
    }

    [Fact]
    public void AFallIntoAPitOpensTheContinuePopup()
    {
        // Map1-4 has a gap at x 29-31: the player walks into it, unhurt by the fall itself.
        using Play play = Play.AtLevel(3, false);
        play.Run("tap CanvasController.BtnAutoFire", "down RightArrow", "wait 14");
        Assert.True(Player.IsDie);
        // Hp above zero shows that the pit itself killed the player, not damage.
        Assert.True(Player.Hp > 0);
        Assert.NotNull(Object.FindObjectOfType<PopupContinue>());
    }

    [Fact]
    public void ContinueWithoutCoinsChangesNothingThenVideoRevivesAndNoLosesHome()
    {
        using Play play = InLevel2();
        Die(play);
        // With no coins the coin button neither revives nor charges, so the popup stays open and
        // time stays stopped.
        play.Run("tap PopupContinue.BtnCoinOnclick", "wait 0.5");
        Assert.NotNull(Object.FindObjectOfType<PopupContinue>());
        Assert.Equal(0, Time.timeScale);
        Assert.True(Player.IsDie);
        Assert.Equal(0, Map.Revive);
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));

        play.Run("tap PopupContinue.BtnVideoOnclick", "wait 0.5");
        Assert.Null(Object.FindObjectOfType<PopupContinue>());
        Assert.Equal(1, Time.timeScale);
        Assert.False(Player.IsDie);
        Assert.Equal(1, Map.Revive);

        // One video revive is enough to make the next price 1 gem, as for the second death in the
        // coin test.
        Assert.Contains("TxtMoney: 1", Die(play));
        play.Run("tap PopupContinue.BtnNoOnclick", "wait 0.5");
        Assert.Null(Object.FindObjectOfType<PopupContinue>());
        Assert.NotNull(Object.FindObjectOfType<PopupLose>());
        play.Run("tap PopupLose.BtnSelectLvLoseOnClick", "wait 5");
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(HomeCtrl.Ins);
    }
}

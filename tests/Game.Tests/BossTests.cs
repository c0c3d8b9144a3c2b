// Boss levels, every enemy and boss class, gates and traps (issue 10: J21, J22, J23).
using UnityEngine;
using Xunit;

public class BossTests
{
    static DataController DC => DataController.Ins;

    /// <summary>Walks into the arena, shoots until the boss dies, then waits for its reward box or the win.</summary>
    static Boss1 Fight(Play play)
    {
        Boss1 boss = Object.FindObjectOfType<Boss1>();
        Assert.NotNull(boss);
        play.Run("down RightArrow", "wait 4.5", "up RightArrow", "wait 1");
        Assert.True(boss.IsStopCam);
        play.Run("tap PlayerInput.ShootDown");
        for (int i = 0; i < 120 && !boss.IsDie; i++) play.Run("wait 0.5");
        Assert.True(boss.IsDie);
        Assert.False(PlayerCrl.Ins.IsDie);
        play.Run("tap PlayerInput.ShootUp", "wait 2");
        return boss;
    }

    [Fact]
    public void BossLevelPlaysToRewardAndWinAndReplayWins()
    {
        using Play play = Play.AtHome();
        // A pistol at level 10, bought with the free coins, beats the boss before it beats a new hero.
        for (int i = 0; i < 23; i++) play.Run("tap HomeCtrl.BtnAddCoinGemOnClick");
        play.Run("tap HomeCtrl.BtnWeaponOnClick", "wait 1");
        for (int i = 0; i < 9; i++) play.Run("tap CanvasWeapon.BtnUpgradeClick");
        play.Run("tap CanvasWeapon.BtnExitOnClick", "wait 1", "tap HomeCtrl.BtnBossOnClick", "wait 0.5",
            "tap LevelItemCs#0.BtnLevelOnClick", "tap SelectLvCtrl.BtnStartOnClick", "tap SelectLvCtrl.BtnNoX2Dmg", "wait 2");
        Assert.Equal(2, PlayerPrefs.GetInt("Mode"));
        int coin = PlayerPrefs.GetInt("Coin"), gem = PlayerPrefs.GetInt("Gem");

        Fight(play);
        Assert.Null(Object.FindObjectOfType<PopupWinCtrl>());
        play.Run("tap BoxRewardBoss.OnMouseDown", "wait 5");
        Assert.NotNull(Object.FindObjectOfType<PopupWinCtrl>());
        Assert.True(PlayerPrefs.GetInt("Coin") + PlayerPrefs.GetInt("Gem") > coin + gem);
        Assert.True(DC.LstLvBossPP[0].IsPass);
        Assert.True(DC.LstLvBossPP[1].Unlock);

        // A replay drops the box half the time; without it the win still comes (Invoke("ShowWin")).
        bool noBox = false;
        for (int i = 0; i < 10 && !noBox; i++)
        {
            play.Run("tap PopupWinCtrl.BtnRestartOnClick", "wait 2");
            Fight(play);
            noBox = Object.FindObjectOfType<BoxRewardBoss>() == null;
            if (!noBox) play.Run("tap BoxRewardBoss.OnMouseDown");
            play.Run("wait 5");
            Assert.NotNull(Object.FindObjectOfType<PopupWinCtrl>());
        }
        Assert.True(noBox);
    }
}

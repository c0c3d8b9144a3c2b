// Boss levels, every enemy and boss class, gates and traps (issue 10: J21, J22, J23).
using System.Collections.Generic;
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
        using Play play = Play.BossLevel(0);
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

    [Fact]
    public void GateZoneLocksTheCameraSpawnsWavesAndOpensWhenTheyDie()
    {
        // MapBoss1-2: a zone (CheckEnegate) between two gates that each send one E1.
        using Play play = Play.BossLevel(1);
        CheckEnegate zone = Object.FindObjectOfType<CheckEnegate>();
        EneGate[] gates = Object.FindObjectsOfType<EneGate>();
        var cam = Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
        Assert.Equal(2, gates.Length);
        play.Run("tap PlayerInput.ShootDown", "down RightArrow", "wait 2.8", "up RightArrow", "wait 1");
        Assert.True(zone.IsPlayer);
        Assert.False(cam.enabled);
        Assert.All(gates, g => Assert.True(g.IsAtk && g.NumE == 0));
        // Shooting right kills that gate's enemy, then breaks the gate; the zone holds while the left one lives.
        play.Run("wait 2");
        Assert.Equal(1, MapManager.Ins.NumEKill);
        Assert.False(cam.enabled);
        Assert.True(zone.gameObject.activeSelf);
        play.Run("down LeftArrow", "wait 0.1", "up LeftArrow", "wait 3");
        Assert.Equal(2, MapManager.Ins.NumEKill);
        Assert.True(cam.enabled);
        Assert.False(zone.gameObject.activeSelf);
        Assert.All(gates, g => Assert.False(g.gameObject.activeSelf));
        Assert.False(PlayerCrl.Ins.IsDie);
    }

    [Fact]
    public void Boss1OfARestartedLevelFiresOnceAnEvent()
    {
        // A restart from the pause builds the level again from the pools: the same Boss1, its Init run again.
        using Play play = Play.BossLevel(0);
        play.Run("tap CanvasController.BtnPauseOnClick", "wait 1", "tap PopupPauseCtrl.BtnRestartPauseOnClick", "wait 2");
        Boss1 boss = Object.FindObjectOfType<Boss1>();
        // Woken (its skill count reset as the camera settles), the player out of reach: the first
        // skill1's one "atk" event fires 4 or 5 bullets.
        HashSet<GameObject> shots = new HashSet<GameObject>();
        play.Run("down RightArrow");
        for (int i = 0; i < 100 && !boss.IsStopCam; i++) play.Run("wait 0.1");
        play.Run("up RightArrow", "down LeftArrow", "wait 0.6");
        for (int i = 0; i < 60 && boss.CountSkill1 < 2; i++)
        {
            play.Run("wait 0.1");
            foreach (Transform b in PoolManager.Ins.LstGBullE[5]) if (b.gameObject.activeSelf) shots.Add(b.gameObject);
        }
        Assert.InRange(shots.Count, 4, 5);
    }
}

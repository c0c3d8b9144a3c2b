// scratch
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class TrapTests
{
    readonly ITestOutputHelper o;
    public TrapTests(ITestOutputHelper o) { this.o = o; }

    static Play BossLevel(int n)
    {
        Play play = Play.AtHome();
        for (int i = 0; i < 23; i++) play.Run("tap HomeCtrl.BtnAddCoinGemOnClick");
        play.Run("tap HomeCtrl.BtnWeaponOnClick", "wait 1");
        for (int i = 0; i < 9; i++) play.Run("tap CanvasWeapon.BtnUpgradeClick");
        DataController.Ins.LstLvBossPP[n].Unlock = true;
        play.Run("tap CanvasWeapon.BtnExitOnClick", "wait 1", "tap HomeCtrl.BtnBossOnClick", "wait 0.5",
            $"tap LevelItemCs#{n}.BtnLevelOnClick", "tap SelectLvCtrl.BtnStartOnClick", "tap SelectLvCtrl.BtnNoX2Dmg", "wait 2");
        return play;
    }

    [Fact]
    public void Explore()
    {
        using Play play = BossLevel(0);
        o.WriteLine("Tutorial " + PlayerPrefs.GetInt("Tutorial", -5));
        Boss1 boss = Object.FindObjectOfType<Boss1>();
        var log = new List<string>();
        boss.Ani.AnimationState.Event += (t, e) => { if (e.Data.Name == "atk") log.Add($"{Time.time:F1}:{t.Animation.Name} hp{PlayerCrl.Ins.Hp}"); };
        for (int i = 0; i < 20 && !boss.IsStopCam; i++) play.Run("down RightArrow", "wait 0.2");
        o.WriteLine($"woke p{PlayerCrl.Ins.transform.position.x:F1} b{boss.transform.position.x:F1}");
        play.Run("up RightArrow", "down LeftArrow", "wait 4", "up LeftArrow");
        for (int i = 0; i < 20; i++) { play.Run("wait 1"); o.WriteLine($"{Time.time:F1} p{PlayerCrl.Ins.transform.position.x:F1} b{boss.transform.position.x:F1} bot{boss.IsPlayerBot} hp{PlayerCrl.Ins.Hp} stop{boss.IsStopCam}"); }
        play.Run("down RightArrow");
        for (int i = 0; i < 30; i++) { play.Run("wait 1"); o.WriteLine($"{Time.time:F1} p{PlayerCrl.Ins.transform.position.x:F1} b{boss.transform.position.x:F1} bot{boss.IsPlayerBot} hp{PlayerCrl.Ins.Hp} stop{boss.IsStopCam}"); }
        o.WriteLine(string.Join("\n", log));
    }
}

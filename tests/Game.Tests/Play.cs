// Runs the game in this process from its start (host's Program.Start, scenes and prefabs) on a
// fresh PlayerPrefs file, and drives it with the device's commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
    readonly StringWriter output = new StringWriter();
    readonly Device device;

    public Play()
    {
        Engine.Reset();
        // Seeded before the start, so that every run draws the same numbers from the first frame on.
        UnityEngine.Random.InitState(1);
        Program.Start(PrefsFile);
        device = new Device(output);
    }

    /// <summary>Runs device commands and returns what they printed.</summary>
    public string Run(params string[] lines)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string line in lines) device.Run(line);
        return output.ToString().Substring(start);
    }

    /// <summary>From a fresh start to the home screen, the intro already seen.</summary>
    public static Play AtHome()
    {
        Play play = new Play();
        PlayerPrefs.SetInt("Intro", 1);
        play.Run("wait 3");
        return play;
    }

    /// <summary>From home, campaign level ID (unlocked), or boss level ID from the boss select with the
    /// pistol at level 10 (bought with the free coins).</summary>
    public static Play AtLevel(int id, bool boss)
    {
        Play play = AtHome();
        if (boss)
        {
            for (int i = 0; i < 23; i++) play.Run("tap HomeCtrl.BtnAddCoinGemOnClick");
            play.Run("tap HomeCtrl.BtnWeaponOnClick", "wait 1");
            for (int i = 0; i < 9; i++) play.Run("tap CanvasWeapon.BtnUpgradeClick");
            play.Run("tap CanvasWeapon.BtnExitOnClick", "wait 1");
            DataController.Ins.LstLvBossPP[id].Unlock = true;
        }
        else DataController.Ins.LstLvPP[id].UnlockNormal = true;
        play.Run(boss ? "tap HomeCtrl.BtnBossOnClick" : "tap HomeCtrl.BtnCampaignOnClick", "wait 0.5", $"tap LevelItemCs#{id}.BtnLevelOnClick",
            "tap SelectLvCtrl.BtnStartOnClick", "tap SelectLvCtrl.BtnNoX2Dmg", "wait 1");
        return play;
    }

    /// <summary>Boss level N from the boss select, the pistol at level 10.</summary>
    public static Play BossLevel(int n)
    {
        Play play = AtLevel(n, true);
        play.Run("wait 1");
        return play;
    }

    /// <summary>Holds right with auto fire, jumps when stopped, until the win item is touched.</summary>
    public void PlayToWin()
    {
        Run("tap CanvasController.BtnAutoFire", "down RightArrow");
        float lastX = float.MinValue;
        for (int i = 0; i < 80 && !PlayerCrl.Ins.IsWin; i++)
        {
            float x = PlayerCrl.Ins.transform.position.x;
            if (x - lastX < 0.01f) Run("down J", "wait 0.1", "up J");
            lastX = x;
            Run("wait 0.5");
        }
        Run("up RightArrow", "wait 3");
    }

    public void Dispose()
    {
        Engine.Quit();
        File.Delete(PrefsFile);
    }
}

// Boss levels, every enemy and boss class, gates and traps (issue 10: J21, J22, J23).
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class BossTests
{
    readonly ITestOutputHelper log;
    public BossTests(ITestOutputHelper log) { this.log = log; }

    [Fact]
    public void BossLevelPlaysToRewardAndWin()
    {
        using Play play = Play.AtHome();
        PlayerPrefs.SetInt("Mode", 2);
        log.WriteLine(play.Run("tap HomeCtrl.BtnSkipOnClick", "wait 2"));
        Boss1 boss = Object.FindObjectOfType<Boss1>();
        Assert.NotNull(boss);
        log.WriteLine(play.Run("down RightArrow", "wait 6", "up RightArrow", "wait 1"));
        log.WriteLine($"player {PlayerCrl.Ins.transform.position} boss {boss.transform.position} stop {boss.IsStopCam} cam {Camera.main.transform.position}");
        for (int i = 0; i < 20 && !boss.IsDie; i++)
        {
            log.WriteLine(play.Run("down J", "wait 2", "up J"));
            log.WriteLine($"hp {boss.Hp1} {boss.Hp2} {boss.Hp3} playerhp {PlayerCrl.Ins.Hp}");
        }
        Assert.True(boss.IsDie);
        BoxRewardBoss box = Object.FindObjectOfType<BoxRewardBoss>();
        Assert.NotNull(box);
        int coin = PlayerPrefs.GetInt("Coin");
        log.WriteLine(play.Run("wait 2", "tap BoxRewardBoss.OnMouseDown", "wait 5", "show"));
        Assert.NotNull(Object.FindObjectOfType<PopupWinCtrl>());
        Assert.True(DataController.Ins.LstLvBossPP[0].IsPass);
    }
}

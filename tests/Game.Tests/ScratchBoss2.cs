using System.IO;
using UnityEngine;
using Xunit;
public class ScratchBoss2
{
    [Fact]
    public void Explore()
    {
        using Play play = Play.AtHome();
        var log = new StringWriter();
        PlayerPrefs.SetInt("Mode", 2);
        log.WriteLine(play.Run("tap HomeCtrl.BtnSkipOnClick", "wait 2"));
        Boss1 boss = Object.FindObjectOfType<Boss1>();
        void S(string w) { var p = PlayerCrl.Ins; log.WriteLine($"{w} t={Time.time:F1} p={p.transform.position} hp={p.Hp} boss={boss.transform.position} bhp={boss.Hp} {boss.Hp1} {boss.Hp2} {boss.Hp3} die={boss.IsDie} stop={boss.IsStopCam} bullets={Object.FindObjectsOfType<PlayerBullet>().Length}"); }
        S("start");
        log.WriteLine(play.Run("down RightArrow", "wait 4.5", "up RightArrow", "wait 1", "tap PlayerInput.ShootDown"));
        for (int i = 0; i < 60 && !boss.IsDie; i++) { log.WriteLine(play.Run("wait 0.5")); S("s"); foreach (var b in Object.FindObjectsOfType<PlayerBullet>()) log.WriteLine($"  bullet {b.transform.position}"); }
        foreach (var b in Object.FindObjectsOfType<PlayerBullet>()) log.WriteLine($"bullet {b.name} {b.transform.position} layer={b.gameObject.layer} act={b.gameObject.activeInHierarchy}");
        S("end"); log.WriteLine(play.Run("tap PlayerInput.ShootUp","wait 3")); var box=Object.FindObjectOfType<BoxRewardBoss>(); log.WriteLine($"box {box?.transform.position} coin={PlayerPrefs.GetInt("Coin")}"); for (int k=0;k<6;k++) { log.WriteLine(play.Run("wait 1")); S("after"); }
 log.WriteLine(play.Run("show")); log.WriteLine($"win={Object.FindObjectOfType<PopupWinCtrl>()} pass={DataController.Ins.LstLvBossPP[0].IsPass} coin={PlayerPrefs.GetInt("Coin")}");
 File.WriteAllText("/tmp/bosses2/scratch.txt", log.ToString());
    }
}

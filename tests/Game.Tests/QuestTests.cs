using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuestTests
{
    [Fact]
    public void GunKillsCompleteAnAchievementWhoseClaimPaysAndAdvancesIt()
    {
        using Play play = Play.AtHome();
        for (int i = 0; i < 10; i++) play.Run("tap AchievementCtrl.SetGunKill 2");
        // A level's win or lose popup rechecks the achievements, as the home does when it opens.
        play.Run("tap AchievementCtrl.CheckAchievement", "wait 1.5");
        Assert.True(HomeCtrl.Ins.WarningAcm.activeSelf);

        play.Run("tap HomeCtrl.BtnAcmOnClick", "wait 0.5");
        RectTransform content = CanvasAchievement.Ins.Content;
        Assert.Equal(15, content.childCount);
        AchievementItem shotgun = content.GetChild(0).GetComponent<AchievementItem>();
        Assert.Equal(3, shotgun.IdAcm);

        play.Run("tap AchievementItem#3.BtnClaimClick", "wait 1.5");
        Assert.Equal(30, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(10f, DataController.Ins.LstPlayersPP[0].Exp);
        AchievementCollect acm = AchievementCtrl.Ins.LstAchievementCollect[3];
        Assert.Equal((2, 0), (acm.TimeCollect, acm.ValueCollect));
        Assert.Contains("\"ValueNeed\":2,\"TimeCollect\":2", PlayerPrefs.GetString("AchievementCollect"));
        Assert.Equal(Vector3.zero, shotgun.transform.localScale);
        Assert.Equal(134 * 14 + 6.8f * 13 + 13.6f, content.sizeDelta.y, 3);

        play.Run("tap CanvasAchievement.BtnExitOnClick", "wait 1.5");
        Assert.False(HomeCtrl.Ins.WarningAcm.activeSelf);
    }

    [Fact]
    public void AnUnfinishedAchievementPaysNothing()
    {
        using Play play = Play.AtHome();
        play.Run("tap HomeCtrl.BtnAcmOnClick", "wait 0.5", "tap AchievementItem#0.BtnClaimClick", "wait 1");
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(0f, DataController.Ins.LstPlayersPP[0].Exp);
        Assert.Equal(5, AchievementCtrl.Ins.LstAchievementCollect[0].TimeCollect);
        Assert.Equal(Vector3.one, CanvasAchievement.Ins.LstAcmItem[0].transform.localScale);
    }

    [Fact]
    public void TwoMinutesOnlineCompleteADailyQuestWhoseClaimPays()
    {
        using Play play = Play.AtHome();
        Assert.Equal(5, DailyQuest.Ins.LstDailyQuest.Count);
        Assert.False(HomeCtrl.Ins.WarninDailyQuest.activeSelf);

        play.Run("wait 120");
        Assert.True(HomeCtrl.Ins.WarninDailyQuest.activeSelf);

        play.Run("tap HomeCtrl.BtnDailyQuestOnClick", "wait 0.5");
        int online = DailyQuest.Ins.LstDailyQuest.FindIndex(q => q.IdCollect == 1);
        Transform content = CanvasDailyQuest.Ins.Content;
        Assert.Equal(online, content.GetChild(0).GetComponent<DailyQuestItem>().IdQuest);
        Assert.True(content.GetChild(0).GetComponent<DailyQuestItem>().BtnGetImg.GetComponent<Button>().enabled);
        Assert.False(content.GetChild(1).GetComponent<DailyQuestItem>().BtnGetImg.GetComponent<Button>().enabled);

        play.Run("tap DailyQuestItem#" + online + ".BtnGetClick", "wait 1.5");
        Assert.Equal(20, PlayerPrefs.GetInt("Coin"));
        Assert.Contains("\"IdCollect\":1,\"IdGift\":1,\"NumGift\":20,\"ValueCollect\":2,\"ValueNeed\":0,\"IsComplete\":true,\"IsCollected\":true", PlayerPrefs.GetString("DailyQuest"));
        Assert.False(HomeCtrl.Ins.WarninDailyQuest.activeSelf);
    }
}

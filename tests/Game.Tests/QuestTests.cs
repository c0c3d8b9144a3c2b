/*
 * Checks achievement and daily-quest rewards from the home screen. Each test earns progress by
 * playing levels or by waiting online, opens the canvas, and taps a claim button. It then compares
 * coins, player experience and the stored progress before and after the claim.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuestTests
{
    [Fact]
    public void PistolKillsInALevelCompleteAnAchievementWhoseClaimPaysAndAdvancesIt()
    {
        // Map1-1 holds three enemies: four plays to the win kill ten or more with the pistol.
        using Play play = Play.AtLevel(0, false);
        play.PlayToWin();
        // Three restarts after the first win make four wins in all, enough pistol kills for the
        // achievement.
        for (int i = 0; i < 3; i++)
        {
            play.Run("tap PopupWinCtrl.BtnRestartOnClick", "wait 1");
            play.PlayToWin();
        }
        play.Run("tap PopupWinCtrl.BtnHomeOnClick", "wait 5");
        // The home badge lights once a claimable achievement exists.
        Assert.True(HomeCtrl.Ins.WarningAcm.activeSelf);

        play.Run("tap HomeCtrl.BtnAcmOnClick", "wait 0.5");
        AchievementItem pistol = CanvasAchievement.Ins.LstAcmItem[1];
        int coin = PlayerPrefs.GetInt("Coin");
        float exp = DataController.Ins.LstPlayersPP[0].Exp;
        play.Run("tap AchievementItem#1.BtnClaimClick", "wait 1.5");
        // The pistol achievement pays 30 coins and 10 experience.
        Assert.Equal((coin + 30, exp + 10), (PlayerPrefs.GetInt("Coin"), DataController.Ins.LstPlayersPP[0].Exp));
        AchievementCollect acm = AchievementCtrl.Ins.LstAchievementCollect[1];
        // The claim moves it to its next step and keeps the kills past 10: with 12 pistol kills,
        // ValueCollect becomes 2.
        Assert.Equal((2, DataController.Ins.LstGunsPP[0].NumEKill - 10), (acm.TimeCollect, acm.ValueCollect));
        // A claimed item is hidden by scaling it to zero.
        Assert.Equal(Vector3.zero, pistol.transform.localScale);
    }

    [Fact]
    public void AnUnfinishedAchievementPaysNothing()
    {
        using Play play = Play.AtHome();
        play.Run("tap HomeCtrl.BtnAcmOnClick", "wait 0.5", "tap AchievementItem#0.BtnClaimClick", "wait 1");
        Assert.Equal(0, PlayerPrefs.GetInt("Coin"));
        Assert.Equal(0f, DataController.Ins.LstPlayersPP[0].Exp);
        // An unfinished claim keeps TimeCollect at 5 and the item at full scale.
        Assert.Equal(5, AchievementCtrl.Ins.LstAchievementCollect[0].TimeCollect);
        Assert.Equal(Vector3.one, CanvasAchievement.Ins.LstAcmItem[0].transform.localScale);
    }

    [Fact]
    public void TwoMinutesOnlineCompleteADailyQuestWhoseClaimPays()
    {
        using Play play = Play.AtHome();
        Assert.Equal(5, DailyQuest.Ins.LstDailyQuest.Count);
        Assert.False(HomeCtrl.Ins.WarninDailyQuest.activeSelf);

        // Two minutes online finish the online quest and raise the daily badge.
        play.Run("wait 120");
        Assert.True(HomeCtrl.Ins.WarninDailyQuest.activeSelf);

        // The canvas prefab holds the scale that its screen gives a UI canvas.
        Resources.Load<GameObject>("Prefabs/CanvasDailyQuest").transform.localScale = Vector3.one * 0.01f;
        play.Run("tap HomeCtrl.BtnDailyQuestOnClick", "wait 0.5");
        // Finds the online quest by IdCollect, since its index among the five quests is not fixed.
        int online = DailyQuest.Ins.LstDailyQuest.FindIndex(q => q.IdCollect == 1);
        Transform content = CanvasDailyQuest.Ins.Content;
        // The completed quest is listed first in the content, ahead of unfinished ones.
        Assert.Equal(online, content.GetChild(0).GetComponent<DailyQuestItem>().IdQuest);
        Assert.True(content.GetChild(0).GetComponent<DailyQuestItem>().BtnGetImg.GetComponent<Button>().enabled);
        // An unfinished quest's claim button stays disabled.
        Assert.False(content.GetChild(1).GetComponent<DailyQuestItem>().BtnGetImg.GetComponent<Button>().enabled);
        Assert.Equal(Vector3.one, content.GetChild(1).localScale);

        play.Run("tap DailyQuestItem#" + online + ".BtnGetClick", "wait 1.5");
        Assert.Equal(20, PlayerPrefs.GetInt("Coin"));
        // The stored JSON shows the quest both complete and collected, with its 20-coin gift.
        Assert.Contains("\"IdCollect\":1,\"IdGift\":1,\"NumGift\":20,\"ValueCollect\":2,\"ValueNeed\":0,\"IsComplete\":true,\"IsCollected\":true", PlayerPrefs.GetString("DailyQuest"));
        Assert.False(HomeCtrl.Ins.WarninDailyQuest.activeSelf);
    }
}

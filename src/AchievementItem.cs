/*
 * Drives one achievement card. Given an index into AchievementCtrl's lists, it shows the icon,
 * name, progress toward the current step and the coin or gem and exp reward; the claim button is
 * on once the step's target is reached. Claiming pays the reward, uses up the step, saves and hands
 * the card to CanvasAchievement, which shrinks it away. In the second tutorial the hand points at
 * the first claimable card, then at the exit once it is claimed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour
{
    public int IdAcm;
    public Image ImgAcm;
    public Image Progress;
    public Text TxtNameAcm;
    public Text TxtCollect;
    public GameObject Gem;
    public GameObject Coin;
    public Text TxtCoinGem;
    public Text TxtExp;
    public Image BtnClaimImg;

    /// <summary>
    /// id is an index into AchievementCtrl.Ins.LstAchievementData and LstAchievementCollect.
    /// </summary>
    public void LoadInfoAcm(int id)
    {
        IdAcm = id;
        AchievementData data = AchievementCtrl.Ins.LstAchievementData[IdAcm];
        int value = AchievementCtrl.Ins.LstAchievementCollect[IdAcm].ValueCollect;
        int max = data.ValueCollect;

        ImgAcm.sprite = CanvasAchievement.Ins.LstImgAcm[IdAcm];
        TxtNameAcm.text = data.MissionName;
        Progress.fillAmount = (float)value / max;
        TxtCollect.text = value + "/" + max;
        // IdGift 2 means gems and 1 means coins, as for daily quests.
        Gem.SetActive(data.IdGift == 2);
        Coin.SetActive(data.IdGift == 1);
        TxtCoinGem.text = data.NumGift.ToString();
        TxtExp.text = data.NumExp.ToString();

        bool complete = value >= max;
        BtnClaimImg.color = complete ? new Color(1, 1, 1, 1) : new Color(0.2f, 0.2f, 0.2f, 1);
        BtnClaimImg.GetComponent<Button>().enabled = complete;

        if (complete && PlayerPrefs.GetInt("Tutorial", 1) == 2 && Tutorial.Ins.Step == 2)
        {
            Tutorial.Ins.Tut2Step3(BtnClaimImg.transform);
        }
    }

    /// <summary>
    /// Pays NumGift coins or gems and NumExp exp to the current hero, uses up one step and
    /// recomputes the progress toward the next, then lets CanvasAchievement remove the card. Does
    /// nothing while the current step is not reached.
    /// </summary>
    public void BtnClaimClick()
    {
        AchievementData data = AchievementCtrl.Ins.LstAchievementData[IdAcm];
        AchievementCollect acm = AchievementCtrl.Ins.LstAchievementCollect[IdAcm];
        if (acm.TimeCollect == 0 || acm.ValueCollect < data.ValueCollect)
        {
            return;
        }

        if (data.IdGift == 2)
        {
            PlayerPrefs.SetInt("Gem", PlayerPrefs.GetInt("Gem", 0) + data.NumGift);
        }
        else if (data.IdGift == 1)
        {
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin", 0) + data.NumGift);
        }
        int idHero = PlayerPrefs.GetInt("IdPlayer", 0);
        DataController.Ins.LstPlayersPP[idHero].Exp += data.NumExp;
        DataController.Ins.SaveDataPlayers();

        acm.TimeCollect -= 1;
        AchievementCtrl.Ins.CheckAchievement();

        HomeCtrl.Ins.SetInfo();
        CanvasAchievement.Ins.ClaimAcm(IdAcm);

        if (PlayerPrefs.GetInt("Tutorial", 1) == 2 && Tutorial.Ins.Step == 3)
        {
            Tutorial.Ins.Tut2Step4();
        }
    }
}

/*
 * Drives one quest card. Given a position in DailyQuest's list, it shows the quest's icon, name,
 * progress bar, count text and coin or gem reward. The claim button is enabled once progress
 * reaches the target, and showing the card then marks the quest complete and saves. Clicking the
 * button pays the reward into PlayerPrefs and hands the claim to CanvasDailyQuest.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;

public class DailyQuestItem : MonoBehaviour
{
    public int IdQuest;
    public Image ImgQuest;
    public Image Progress;
    public Text TxtNameQuest;
    public Text TxtCollect;
    public GameObject Gem;
    public GameObject Coin;
    public Text TxtCoinGem;
    public Image BtnGetImg;
    public bool IsComplete = false;
    /// <summary>
    /// id is an index into DailyQuest.Ins.LstDailyQuest, not a quest id. CancelInvoke stops a
    /// refresh left running from an earlier quest on this card. Online time (1) and completed-quest
    /// count (8) can change while the panel is open, so those cards refresh every second.
    /// </summary>
    public void LoadInfoQuest(int id)
    {
        CancelInvoke();
        IdQuest = id;
        if(DailyQuest.Ins.LstDailyQuest[IdQuest].IdCollect == 1 || DailyQuest.Ins.LstDailyQuest[IdQuest].IdCollect == 8)
        {
            InvokeRepeating("ShowInfoQuest", 0, 1);
        } else
        {
            ShowInfoQuest();
        }
    }
    

    public void ShowInfoQuest()
    {
        ImgQuest.sprite = CanvasDailyQuest.Ins.LstImgDailyQuest[DailyQuest.Ins.LstDailyQuest[IdQuest].IdQuest];
        int value = 0;
        if (!DailyQuest.Ins.LstDailyQuest[IdQuest].IsComplete)
        {
            // ValueNeed only picks the kill counter; the target compared against is ValueCollect.
            value = DailyQuest.Ins.CheckValueCollect(DailyQuest.Ins.LstDailyQuest[IdQuest].IdCollect, DailyQuest.Ins.LstDailyQuest[IdQuest].ValueNeed);
        } else
        {
            // A completed quest shows its target, so the bar stays full even after the counters
            // are reset.
            value = DailyQuest.Ins.LstDailyQuest[IdQuest].ValueCollect;
        }
        int needValue = DailyQuest.Ins.LstDailyQuest[IdQuest].ValueCollect;
        // e.g. 3 of 10 gives a 0.3 fill and the text "3/10".
        Progress.fillAmount = (float)value / needValue;
        TxtNameQuest.text = DailyQuest.Ins.LstDailyQuest[IdQuest].QuestName;
        TxtCollect.text = value + "/" + needValue;
        // IdGift 2 means gems and 1 means coins; other values leave both icons as they were.
        if(DailyQuest.Ins.LstDailyQuest[IdQuest].IdGift == 2)
        {
            Gem.SetActive(true);
            Coin.SetActive(false);
        } else if (DailyQuest.Ins.LstDailyQuest[IdQuest].IdGift == 1)
        {
            Gem.SetActive(false);
            Coin.SetActive(true);
        }
        TxtCoinGem.text = DailyQuest.Ins.LstDailyQuest[IdQuest].NumGift.ToString();
        if(value>=needValue)
        {
            BtnGetImg.color = new Color(1, 1, 1, 1);
            BtnGetImg.GetComponent<Button>().enabled = true;
            DailyQuest.Ins.LstDailyQuest[IdQuest].IsComplete = true;
            DailyQuest.Ins.SaveDailyQuest();
        }else
        {
            BtnGetImg.color = new Color(0.2f, 0.2f, 0.2f, 1);
            BtnGetImg.GetComponent<Button>().enabled = false;
        }
    }

    /// <summary>
    /// Adds NumGift to the Gem or Coin total and marks the quest collected. It then refreshes the
    /// home screen, plays a click and lets CanvasDailyQuest handle the claimed card.
    /// </summary>
    public void BtnGetClick()
    {
        if (DailyQuest.Ins.LstDailyQuest[IdQuest].IdGift == 2)
        {
            int gem = PlayerPrefs.GetInt("Gem", 0);
            gem = gem + DailyQuest.Ins.LstDailyQuest[IdQuest].NumGift;
            PlayerPrefs.SetInt("Gem", gem);
        }
        else if (DailyQuest.Ins.LstDailyQuest[IdQuest].IdGift == 1)
        {
            int coin = PlayerPrefs.GetInt("Coin", 0);
            coin = coin + DailyQuest.Ins.LstDailyQuest[IdQuest].NumGift;
            PlayerPrefs.SetInt("Coin", coin);
        }
        if (!DailyQuest.Ins.LstDailyQuest[IdQuest].IsCollected)
        {
            DailyQuest.Ins.LstDailyQuest[IdQuest].IsCollected = true;
            DailyQuest.Ins.SaveDailyQuest();
        }
        HomeCtrl.Ins.SetInfo();
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1);
        CanvasDailyQuest.Ins.ClaimQuest(IdQuest);
    }
}

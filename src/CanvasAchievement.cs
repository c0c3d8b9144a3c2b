/*
 * Achievements screen that rebuilds its list on every enable, placing completed entries before
 * unfinished ones and sizing the scrolling content to the entry count. Claiming shrinks an entry
 * away, slides the entries below it up and removes a row from the content. Exiting reruns the
 * achievement checks, may advance the tutorial and destroys the screen.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CanvasAchievement : MonoBehaviour
{
    public static CanvasAchievement Ins;
    public List<Sprite> LstImgAcm;

    public AchievementItem AcmItem;

    public RectTransform Content;
    public List<AchievementItem> LstAcmItem;

    public int NumAcm;
    public Button BtnExit;

    public GameObject HandTutorial;

    public GameObject Board;

    void Awake()
    {
        Ins = this;
    }

    void OnEnable()
    {
        LoadAcm();
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    public void LoadAcm()
    {
        // Old entries are destroyed and the list is rebuilt. Only achievements with a nonzero
        // TimeCollect are shown and counted in NumAcm.
        NumAcm = 0;
        if (LstAcmItem.Count > 0)
        {
            for (int i = 0; i < LstAcmItem.Count; i++)
            {
                Destroy(LstAcmItem[i].gameObject);
            }
        }

        LstAcmItem = new List<AchievementItem>();

        List<Transform> lsthave = new List<Transform>();
        List<Transform> lstnotcomplete = new List<Transform>();

        for (int i = 0; i < AchievementCtrl.Ins.CountAchievement; i++)
        {
            if (AchievementCtrl.Ins.LstAchievementCollect[i].TimeCollect != 0)
            {
                AchievementItem acmitem = Instantiate(AcmItem);

                LstAcmItem.Add(acmitem);

                acmitem.LoadInfoAcm(i);

                int val = AchievementCtrl.Ins.LstAchievementCollect[i].ValueCollect;
                int max = AchievementCtrl.Ins.LstAchievementData[i].ValueCollect;

                if (val >= max)
                {
                    lsthave.Add(acmitem.transform);
                }
                else
                {
                    lstnotcomplete.Add(acmitem.transform);
                }
                NumAcm++;
            }
        }

        // Completed entries are parented first, which puts them at the top because the grid
        // follows child order.
        for (int i = 0; i < lsthave.Count; i++)
        {
            lsthave[i].SetParent(Content);
            lsthave[i].localScale = Vector3.one;
        }
        for (int i = 0; i < lstnotcomplete.Count; i++)
        {
            lstnotcomplete[i].SetParent(Content);
            lstnotcomplete[i].localScale = Vector3.one;
        }

        LoadSizeContent();
    }

    public void ClaimAcm(int id)
    {
        SoundController.Ins.PlaySound(SoundController.Ins.claim, 1);
        // The grid layout is turned off so it doesn't override the tweened positions.
        Content.GetComponent<GridLayoutGroup>().enabled = false;
        int col = 1;
        int row = NumAcm;
        for (int i = 0; i < LstAcmItem.Count; i++)
        {
            if (LstAcmItem[i].IdAcm == id)
            {
                Vector3 pos = LstAcmItem[i].transform.localPosition;
                LstAcmItem[i].transform.DOScale(Vector3.zero, .5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // Each finished claim removes one row from NumAcm, so a later claim sizes the
                    // content from the rows still shown. Entries lower in the list, with a smaller
                    // local y, move up 134 units.
                    NumAcm -= 1;
                    row = NumAcm;
                    for (int j = 0; j < LstAcmItem.Count; j++)
                    {
                        if (LstAcmItem[j].IdAcm != id && LstAcmItem[j].transform.localPosition.y < pos.y) LstAcmItem[j].transform.DOLocalMoveY(LstAcmItem[j].transform.localPosition.y + 134, .5f);
                    }
                    Content.sizeDelta = new Vector2(849 * col + 17.35f, 134 * row + 6.8f * (row - 1) + 13.6f);
                });
            }
        }
    }
    public void LoadSizeContent()
    {
        int col = 1;
        int row = NumAcm;
        // The content is one column, 866.35 wide. For 5 rows the height is 670 + 27.2 + 13.6 =
        // 710.8.
        Content.sizeDelta = new Vector2(849 * col + 17.35f, 134 * row + 6.8f * (row - 1) + 13.6f);
    }

    public void BtnExitOnClick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1);
        // The checks run before the screen destroys itself, so HomeCtrl sees the updated state.
        AchievementCtrl.Ins.CheckAchievement();

        AchievementCtrl.Ins.CheckCanClaimAcm();
        HomeCtrl.Ins.CheckAcm();
        if (PlayerPrefs.GetInt("Tutorial", 1) == 2)
        {
            if (Tutorial.Ins.Step == 4)
            {
                Tutorial.Ins.Tut2Step5();
            }
        }
        Destroy(gameObject);
    }
}

/*
 * Drives the level-selection map. On enable it reads the play mode and difficulty from PlayerPrefs
 * and finds the highest unlocked level in DataController's progress lists. It stores that level as
 * Idmap, plus a Stage and Level worked out from it, and has each LevelItemCs redraw itself against
 * that maximum. SelectLvCtrl.Ins builds its reward list from the stored Stage and Level, so those
 * keys are written before it is called. A level click restyles every point around the chosen one,
 * and mission texts are refilled from the missions that match the stored Stage and Level.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class SelectLevelGroup : MonoBehaviour
{
    public static SelectLevelGroup Ins;
    /// <summary>
    /// One entry per map point. Index i is read together with index i of LstLvPP or LstLvBossPP, so
    /// those lists need at least as many entries.
    /// </summary>
    public List<LevelItemCs> LevelItem;
    public Sprite LvLock;
    public Sprite LvUnLock;
    public Sprite LvLockBoss;
    public Sprite LvUnlockBoss;
    public Sprite LvPresent;
    public Sprite LvPresentBoss;
    public Sprite StarOn;
    public Sprite StarOff;
    /// <summary>
    /// Index of the last unlocked level found by the latest load. It is not reset between loads, so
    /// if no level is unlocked it keeps its previous or Inspector value.
    /// </summary>
    public int MaxLv;
    public List<Text> LstTxtMission;
    public Transform Content;
    public Transform ScrollView;
    private void Awake()
    {
        Ins = this;
    }
    private void OnEnable()
    {
        LoadLevelPoints();
    }
    IEnumerator WaitData()
    {
        yield return new WaitUntil(() => DataController.Ins != null);
        LoadLevelPoints();
    }
    public void LoadLevelPoints()
    {
        // Mode 1 is the campaign map and mode 2 the boss map. Any other stored value leaves the
        // map untouched.
        int mode = PlayerPrefs.GetInt("Mode", 1);
        if (mode == 1)
        {
            LoadLevelCampaign();
        }
        else
          if (mode == 2)
        {
            LoadLevelBoss();
        }
    }
    public void LoadLevelCampaign()
    {
        for (int i = 0; i < LevelItem.Count; i++)
        {
            bool unlock = false;
            // Difficult 0, 1 and 2 select the normal, hard or crazy unlock flag. Any other value
            // leaves unlock false, so no level counts as unlocked.
            switch (PlayerPrefs.GetInt("Difficult", 0))
            {
                case 0:
                    unlock = DataController.Ins.LstLvPP[i].UnlockNormal;
                    break;
                case 1:
                    unlock = DataController.Ins.LstLvPP[i].UnlockHard;
                    break;
                case 2:
                    unlock = DataController.Ins.LstLvPP[i].UnlockCrazy;
                    break;
            }
            if (unlock)
            {
                // Later indices overwrite earlier ones, so MaxLv ends as the highest unlocked
                // index, not a count of unlocked levels.
                MaxLv = i;
            }
        }
        StartCoroutine(Wait());
        PlayerPrefs.SetInt("Idmap", MaxLv);
        // There are ten levels per campaign stage, and both numbers start at 1. MaxLv 23 gives
        // stage 33/10 = 3 and level 23 - 20 + 1 = 4. MaxLv 9 gives stage 1, level 10.
        int stage = (MaxLv + 10) / 10;
        int level = MaxLv - 10 * (stage - 1) + 1;
        PlayerPrefs.SetInt("Stage", stage);
        PlayerPrefs.SetInt("Level", level);
        // Called only after Stage and Level are saved, because the reward list reads them back
        // from PlayerPrefs. ShowMission reads them the same way.
        SelectLvCtrl.Ins.LoadItemCanReceived();
        ShowMission();
        for (int i = 0; i < LevelItem.Count; i++)
        {
            LevelItem[i].LoadDataLevelPoints(i, MaxLv);
        }
    }
    public void LoadLevelBoss()
    {
        for (int i = 0; i < LevelItem.Count; i++)
        {
            if (DataController.Ins.LstLvBossPP[i].Unlock)
            {
                MaxLv = i;
            }
        }
        StartCoroutine(Wait());
        PlayerPrefs.SetInt("Idmap", MaxLv);
        // There are five levels per boss stage. MaxLv 7 gives stage 12/5 = 2 and level 7 - 5 + 1 =
        // 3.
        int stage = (MaxLv + 5) / 5;
        int level = MaxLv - 5 * (stage - 1) + 1;
        PlayerPrefs.SetInt("Stage", stage);
        PlayerPrefs.SetInt("Level", level);
        SelectLvCtrl.Ins.LoadItemCanReceived();
        for (int i = 0; i < LevelItem.Count; i++)
        {
            LevelItem[i].LoadDataLevelPoints(i, MaxLv);
        }
    }
    /// <summary>
    /// Coroutine that, once its wait ends, scrolls the map so the highest unlocked point is in
    /// view.
    /// </summary>
    public IEnumerator Wait()
    {
        yield return new WaitUntil(() => SelectLvCtrl.Ins.transform.parent.GetComponent<Canvas>().worldCamera = Camera.main);
        // For MaxLv of 5 or less the content is left where it is.
        if (MaxLv > 5)
        {
            // Shifts the content so the item's x lines up with the scroll view's x. With the
            // scroll view at 0 and the item at 1200, the content moves to -1200.
            Content.localPosition = new Vector3(ScrollView.localPosition.x - LevelItem[MaxLv].transform.localPosition.x, 0);
        }
    }
    /// <summary>
    /// Restyles every point around the clicked id. The chosen unlocked point gets the present
    /// sprite at full scale. Other unlocked points get the unlocked sprite at 0.8 scale. Locked
    /// points get the lock sprite and keep their scale.
    /// </summary>
    public void BtnLevelClick(int id)
    {
        int mode = PlayerPrefs.GetInt("Mode", 1);
        if (mode == 1)
        {
            for (int i = 0; i < LevelItem.Count; i++)
            {
                bool unlock = false;
                switch (PlayerPrefs.GetInt("Difficult", 0))
                {
                    case 0:
                        unlock = DataController.Ins.LstLvPP[i].UnlockNormal;
                        break;
                    case 1:
                        unlock = DataController.Ins.LstLvPP[i].UnlockHard;
                        break;
                    case 2:
                        unlock = DataController.Ins.LstLvPP[i].UnlockCrazy;
                        break;
                }
                if (unlock)
                {
                    if (i == id)
                    {
                        // Index 9, the tenth point, uses the boss version of each sprite on the
                        // campaign map.
                        if (i + 1 == 10)
                        {
                            LevelItem[i].ImgLv.sprite = LvPresentBoss;
                        }
                        else
                        {
                            LevelItem[i].ImgLv.sprite = LvPresent;
                        }
                        LevelItem[i].ImgLv.transform.localScale = new Vector3(1, 1);
                    }
                    else
                    {
                        if (i + 1 == 10)
                        {
                            LevelItem[i].ImgLv.sprite = LvUnlockBoss;
                        }
                        else
                        {
                            LevelItem[i].ImgLv.sprite = LvUnLock;
                        }
                        LevelItem[i].ImgLv.transform.localScale = new Vector3(.8f, .8f);
                    }
                }
                else
                {
                    if (i + 1 == 10)
                    {
                        LevelItem[i].ImgLv.sprite = LvLockBoss;
                    }
                    else
                        LevelItem[i].ImgLv.sprite = LvLock;
                }
            }
        }
        else
          if(mode == 2)
        {
            // On the boss map every point uses boss sprites, chosen by its Unlock flag alone.
            for (int i = 0; i < LevelItem.Count; i++)
            {
                if (DataController.Ins.LstLvBossPP[i].Unlock)
                {
                    if (i == id)
                    {
                        LevelItem[i].ImgLv.sprite = LvPresentBoss;
                        LevelItem[i].ImgLv.transform.localScale = new Vector3(1, 1);
                    }
                    else
                    {
                        LevelItem[i].ImgLv.sprite = LvUnlockBoss;
                        LevelItem[i].ImgLv.transform.localScale = new Vector3(.8f, .8f);
                    }
                }
                else
                {
                    LevelItem[i].ImgLv.sprite = LvLockBoss;
                }
            }
        }
        // The mission texts come from the Stage and Level saved in PlayerPrefs, not from id.
        ShowMission();
    }
    /// <summary>
    /// Shows the names of missions whose Stage and Level match the saved pair, in data order. Text
    /// slots beyond the number of matches are hidden, and matches beyond the number of slots are
    /// not shown. The boss map hides every slot.
    /// </summary>
    public void ShowMission()
    {
        int mode = PlayerPrefs.GetInt("Mode", 1);
        if(mode == 1)
        {
            int stage = PlayerPrefs.GetInt("Stage", 1);
            int level = PlayerPrefs.GetInt("Level", 1);
            List<MissionData> lstMission = new List<MissionData>();
            for (int i = 0; i < DataController.Ins.LstMisssionData.Count; i++)
            {
                if (DataController.Ins.LstMisssionData[i].Stage == stage && DataController.Ins.LstMisssionData[i].Level == level)
                {
                    lstMission.Add(DataController.Ins.LstMisssionData[i]);
                }
            }
            for (int i = 0; i < LstTxtMission.Count; i++)
            {
                LstTxtMission[i].gameObject.SetActive(i < lstMission.Count);
                if (i < lstMission.Count) LstTxtMission[i].text = lstMission[i].MissionName;
            }
        }
        else
        if(mode == 2)
        {
            for (int i = 0; i < LstTxtMission.Count; i++)
            {
                LstTxtMission[i].gameObject.SetActive(false);
            }
        }
    }
    [ContextMenu("CreatLstLv")]
    public void CreatLstLv()
    {
    }
}

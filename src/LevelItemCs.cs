/*
 * A level-select button that LoadDataLevelPoints fills in: it reads the saved mode and difficulty
 * from PlayerPrefs, works out the level number within its stage, counts stars from DataController,
 * and sets sprites, scale and star icons for the locked, unlocked or current state. The current
 * level (id equal to maxlv) also calls SelectLvCtrl.CheckSkip. BtnLevelOnClick checks the unlock
 * state again, writes the choice to PlayerPrefs and notifies SelectLvCtrl and SelectLevelGroup. It
 * uses Stage, Lv, NumStar and GemSkip, so LoadDataLevelPoints must run first. Tutorial checks
 * limit which button works in step 5 and move step 6 forward.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelItemCs : MonoBehaviour
{
    public int Id;
    /// <summary>
    /// Must be set before LoadDataLevelPoints, because Lv is derived from it and BtnLevelOnClick
    /// saves it.
    /// </summary>
    public int Stage;
    /// <summary>
    /// Level number inside the stage, starting at 1; it is derived in LoadDataLevelPoints.
    /// </summary>
    public int Lv;
    public Text Txtlevel;
    public SoundController SoundCrl;
    public Image ImgLv;
    public List<Image> LstStar;
    public GameObject GroupStar;
    public GameObject Conect;
    /// <summary>
    /// Stars earned at the current difficulty, from 0 to 3; in mode 2 it is only ever 0 or 3.
    /// </summary>
    public int NumStar = 0;
    /// <summary>
    /// Gem cost passed to CheckSkip: 2, 5 or 10 by difficulty in mode 1, and 2 in mode 2.
    /// </summary>
    public int GemSkip;
    private void OnEnable()
    {
        SoundCrl = SoundController.Ins;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// id is the global level index; the button is drawn as current only when id equals maxlv.
    /// </summary>
    public void LoadDataLevelPoints(int id, int maxlv)
    {
        Id = id;
        int Mode = PlayerPrefs.GetInt("Mode", 1);
        if (Mode == 1)
        {
            // Mode 1 has ten levels per stage: Id 23 in Stage 3 gives Lv = 23 + 1 - 20 = 4.
            Lv = Id + 1 - ((Stage - 1) * 10);
        }
        else if (Mode == 2)
        {
            // Mode 2 has five levels per stage: Id 7 in Stage 2 gives Lv = 7 + 1 - 5 = 3. For any
            // other mode, Lv keeps its earlier value.
            Lv = Id + 1 - ((Stage - 1) * 5);
        }

        bool IsUnlock = false;
        // Reset so that reloading the item does not add to stars counted before.
        NumStar = 0;
        if (Mode == 1)
        {
            // Difficulty 0, 1 or 2 chooses the unlock flag, the star flags and the skip cost; any
            // other value leaves IsUnlock false, NumStar 0 and GemSkip unchanged.
            int Difficult = PlayerPrefs.GetInt("Difficult", 0);
            switch (Difficult)
            {
            case 0:
                IsUnlock = DataController.Ins.LstLvPP[Id].UnlockNormal;
                if (DataController.Ins.LstMissionCampaign[Id].Star1Normal) NumStar++;
                if (DataController.Ins.LstMissionCampaign[Id].Star2Normal) NumStar++;
                if (DataController.Ins.LstMissionCampaign[Id].Star3Normal) NumStar++;
                GemSkip = 2;
                break;
            case 1:
                IsUnlock = DataController.Ins.LstLvPP[Id].UnlockHard;
                if (DataController.Ins.LstMissionCampaign[Id].Star1Hard) NumStar++;
                if (DataController.Ins.LstMissionCampaign[Id].Star2Hard) NumStar++;
                if (DataController.Ins.LstMissionCampaign[Id].Star3Hard) NumStar++;
                GemSkip = 5;
                break;
            case 2:
                IsUnlock = DataController.Ins.LstLvPP[Id].UnlockCrazy;
                if (DataController.Ins.LstMissionCampaign[Id].Star1Crazy) NumStar++;
                if (DataController.Ins.LstMissionCampaign[Id].Star2Crazy) NumStar++;
                if (DataController.Ins.LstMissionCampaign[Id].Star3Crazy) NumStar++;
                GemSkip = 10;
                break;
            }

            // Lights the first NumStar icons: with 2 stars and three icons, icons 0 and 1 get
            // StarOn and icon 2 gets StarOff.
            for (int i = 0; i < LstStar.Count; i++)
            {
                if (i < NumStar)
                {
                    LstStar[i].sprite = SelectLevelGroup.Ins.StarOn;
                }
                else LstStar[i].sprite = SelectLevelGroup.Ins.StarOff;
            }

            // The label shows the global index plus one, not Lv: id 23 shows 24.
            Txtlevel.text = (id + 1).ToString();
            GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;

            // With ten levels per stage, Lv 10 is the last slot and uses the boss sprite set.
            if (Lv != 10)
            {
                if (IsUnlock)
                {
                    ImgLv.sprite = SelectLevelGroup.Ins.LvUnLock;
                    Txtlevel.gameObject.SetActive(true);
                    // Only the current level is shown at full scale and runs the skip check; other
                    // unlocked levels shrink to 0.8.
                    if (id == maxlv)
                    {
                        SelectLvCtrl.Ins.CheckSkip(Id, NumStar, GemSkip);

                        ImgLv.sprite = SelectLevelGroup.Ins.LvPresent;
                        ImgLv.SetNativeSize();
                        ImgLv.transform.localScale = new Vector3(1f, 1f);
                    }
                    else
                    {
                        ImgLv.sprite = SelectLevelGroup.Ins.LvUnLock;
                        ImgLv.SetNativeSize();
                        ImgLv.transform.localScale = new Vector3(0.8f, 0.8f);
                    }

                    GroupStar.SetActive(true);
                }
                else
                {
                    // Locked levels hide their stars but keep the number visible.
                    GroupStar.SetActive(false);
                    ImgLv.sprite = SelectLevelGroup.Ins.LvLock;
                    ImgLv.transform.localScale = new Vector3(0.8f, 0.8f);
                    Txtlevel.gameObject.SetActive(true);
                }
            }
            else
            {
                if (IsUnlock)
                {
                    ImgLv.sprite = SelectLevelGroup.Ins.LvUnlockBoss;
                    Txtlevel.gameObject.SetActive(true);
                    if (id == maxlv)
                    {
                        SelectLvCtrl.Ins.CheckSkip(Id, NumStar, GemSkip);
                        ImgLv.sprite = SelectLevelGroup.Ins.LvPresentBoss;
                        ImgLv.SetNativeSize();
                        ImgLv.transform.localScale = new Vector3(1f, 1f);
                    }
                    else
                    {
                        ImgLv.sprite = SelectLevelGroup.Ins.LvUnlockBoss;
                        ImgLv.SetNativeSize();
                        ImgLv.transform.localScale = new Vector3(0.8f, 0.8f);
                    }

                    GroupStar.SetActive(true);
                }
                else
                {
                    GroupStar.SetActive(false);
                    ImgLv.sprite = SelectLevelGroup.Ins.LvLockBoss;
                    ImgLv.SetNativeSize();
                    ImgLv.transform.localScale = new Vector3(0.8f, 0.8f);
                    Txtlevel.gameObject.SetActive(true);
                }
            }
            // Runs after every branch, so the locked non-boss sprite, which skips SetNativeSize
            // above, still gets its native size.
            ImgLv.SetNativeSize();

            // Tutorial value 2 at step 5 leaves only buttons whose Lv is 2 clickable and passes
            // that button's transform to the tutorial.
            if (PlayerPrefs.GetInt("Tutorial", 1) == 2)
            {
                if (Tutorial.Ins.Step == 5)
                {
                    if (Lv == 2)
                    {
                        Tutorial.Ins.Tut2Step6(this.transform);
                        GetComponent<Button>().enabled = true;
                    }
                    else
                    {
                        GetComponent<Button>().enabled = false;
                    }
                }
            }
        }
        else if (Mode == 2)
        {
            // Mode 2 reads the boss list: a passed level counts as all three stars, otherwise
            // none.
            IsUnlock = DataController.Ins.LstLvBossPP[Id].Unlock;
            if (DataController.Ins.LstLvBossPP[Id].IsPass) NumStar = 3;
            // In mode 2 the skip cost is the same at every difficulty.
            GemSkip = 2;

            for (int i = 0; i < LstStar.Count; i++)
            {
                if (i < NumStar)
                {
                    LstStar[i].sprite = SelectLevelGroup.Ins.StarOn;
                }
                else LstStar[i].sprite = SelectLevelGroup.Ins.StarOff;
            }
            Txtlevel.text = (id + 1).ToString();
            GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;

            // Every mode-2 level uses the boss sprites, whatever its Lv.
            if (IsUnlock)
            {
                ImgLv.sprite = SelectLevelGroup.Ins.LvUnlockBoss;
                Txtlevel.gameObject.SetActive(true);
                if (id == maxlv)
                {
                    SelectLvCtrl.Ins.CheckSkip(Id, NumStar, GemSkip);
                    ImgLv.sprite = SelectLevelGroup.Ins.LvPresentBoss;
                    ImgLv.SetNativeSize();
                    ImgLv.transform.localScale = new Vector3(1f, 1f);
                }
                else
                {
                    ImgLv.sprite = SelectLevelGroup.Ins.LvUnlockBoss;
                    ImgLv.SetNativeSize();
                    ImgLv.transform.localScale = new Vector3(0.8f, 0.8f);
                }

                GroupStar.SetActive(true);
            }
            else
            {
                GroupStar.SetActive(false);
                ImgLv.sprite = SelectLevelGroup.Ins.LvLockBoss;
                ImgLv.SetNativeSize();
                ImgLv.transform.localScale = new Vector3(0.8f, 0.8f);
                Txtlevel.gameObject.SetActive(true);
            }
            ImgLv.SetNativeSize();
        }
    }

    /// <summary>
    /// Checks unlock state again instead of relying on the sprite, so clicking a locked level does
    /// nothing.
    /// </summary>
    public void BtnLevelOnClick()
    {
        bool IsUnlock = false;
        int Difficult = PlayerPrefs.GetInt("Difficult", 0);
        switch (Difficult)
        {
        case 0:
            IsUnlock = DataController.Ins.LstLvPP[Id].UnlockNormal;
            break;
        case 1:
            IsUnlock = DataController.Ins.LstLvPP[Id].UnlockHard;
            break;
        case 2:
            IsUnlock = DataController.Ins.LstLvPP[Id].UnlockCrazy;
            break;
        }
        // In mode 2 the boss unlock flag replaces the difficulty lookup above.
        if (PlayerPrefs.GetInt("Mode", 1) == 2) IsUnlock = DataController.Ins.LstLvBossPP[Id].Unlock;
        if (!IsUnlock) return;

        // These values come from the last LoadDataLevelPoints call; Lv stays 0 if that call never
        // set it.
        PlayerPrefs.SetInt("Stage", Stage);
        PlayerPrefs.SetInt("Level", Lv);
        PlayerPrefs.SetInt("Idmap", Id);

        // Runs the skip check for the clicked level with the star count and cost from the last
        // load, not only for the current level.
        SelectLvCtrl.Ins.CheckSkip(Id, NumStar, GemSkip);
        SelectLvCtrl.Ins.LoadItemCanReceived();
        SelectLevelGroup.Ins.BtnLevelClick(Id);

        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);

        // In tutorial 2, a click during step 6 moves the tutorial on.
        if (PlayerPrefs.GetInt("Tutorial", 1) == 2)
        {
            if (Tutorial.Ins.Step == 6)
            {
                Tutorial.Ins.Tut2Step7();
            }
        }
    }
}

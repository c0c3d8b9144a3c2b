/*
 * Runs the level-selection screen alongside SelectLevelGroup. It styles the difficulty buttons,
 * switches between the campaign and boss scroll views, lists the materials the saved stage and
 * level can award, and handles the start, skip, rate and back buttons. State passes through
 * PlayerPrefs keys such as Mode, Difficult, Stage, Level and Idmap, which SelectLevelGroup writes
 * before calling LoadItemCanReceived. Double-coin and double-exp timers are read from IAPData and
 * refreshed every half second until they run out. Starting a level either advances the tutorial or
 * opens the double-damage popup, and each of these paths ends by spawning the loading canvas.
 */
using DG.Tweening;
using Firebase.Analytics;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectLvCtrl : MonoBehaviour
{
    public static SelectLvCtrl Ins;
    public List<Image> LstBtnDifficult;
    /// <summary>
    /// Resting local position of each difficulty button, captured in OnEnable. The offset for
    /// unselected buttons is always added to these values, so it does not build up over repeated
    /// clicks.
    /// </summary>
    public List<Vector3> LstOldPos;
    public Text TxtDoubleCoin;
    public GameObject DoubleCoin;
    public Text TxtDoubleExp;
    public GameObject DoubleExp;
    public GameObject PopupX2Dmg;
    public List<Sprite> LstMaterialImg;
    public GameObject BtnSkip;
    public GameObject PopupSkip;
    public Text TxtGemSkip;
    public GameObject HandTutorial;

    public Button BtnExit;
    public Button BtnHard;
    public Button BtnNormal;
    public Button BtnCrazy;
    public Button BtnPlay;
    public GameObject ScrollViewCampaign;
    public GameObject ScrollViewBoss;
    public GameObject PopupRate;
    /// <summary>
    /// Reward icons spawned by the last material check. They are destroyed before the next list is
    /// built.
    /// </summary>
    public List<GameObject> LstItemReceived;
    public ItemReceived ItemReceivedPrefab;
    public Transform ContentItemReceived;

    public ItemSkip ItemSkipPrefab;
    public Transform ContentSkip;
    /// <summary>
    /// Reward icons from the last skip. They are destroyed when the skip popup is claimed.
    /// </summary>
    public List<GameObject> LstItemSkip;
    public Text TxtCoinSkip;
    public Text TxtExpSkip;
    private void Awake()
    {
        Ins = this;
    }
    private void OnEnable()
    {
        transform.parent.GetComponent<Canvas>().worldCamera = Camera.main;
        LstOldPos = new List<Vector3>();
        // Positions are cached before ChangeViewBtnDifficult runs, because it indexes LstOldPos by
        // button and needs one entry per button.
        for (int i = 0; i < LstBtnDifficult.Count; i++)
        {
            LstOldPos.Add(LstBtnDifficult[i].transform.localPosition);
        }
        ChangeViewBtnDifficult();
        // Each active timer starts its own half-second repeat, which cancels itself once its
        // seconds reach zero.
        if (IAPData.Ins.SecondX2Exp > 0)
        {
            DoubleExp.SetActive(true);
            InvokeRepeating("ChangeTxtTimeExp", 0, .5f);
        }
        else
        {
            DoubleExp.SetActive(false);
        }
        if (IAPData.Ins.SecondX2Coin > 0)
        {
            DoubleCoin.SetActive(true);
            InvokeRepeating("ChangeTxtTimeCoin", 0, .5f);
        }
        else
        {
            DoubleCoin.SetActive(false);
        }
        CheckRate();
    }
    public void CheckRate()
    {
        // The popup shows only while Rated is 0 and CanRate is 1. Once BtnRateClick stores Rated
        // as 1, it no longer appears.
        int rate = PlayerPrefs.GetInt("Rated", 0);
        int canRate = PlayerPrefs.GetInt("CanRate", 0);
        if(rate == 0 && canRate == 1)
        {
            PopupRate.SetActive(true);
        }
    }
    public void BtnRateClick()
    {
        PlayerPrefs.SetInt("Rated", 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        FirebaseAnalytics.LogEvent("BtnRateClickSelectLv", "BtnRateClickSelectLv", 0.1f);
    }
    public void BtnNoRateClick()
    {
        PopupRate.SetActive(false);
    }
    public void ChangeTxtTimeCoin()
    {
        // Formats seconds as hours:minutes:seconds, so 3725 becomes 01:02:05.
        TimeSpan t = TimeSpan.FromSeconds(IAPData.Ins.SecondX2Coin);
        TxtDoubleCoin.text = t.ToString(@"hh\:mm\:ss");
        // The zero value is still drawn before the badge is hidden and the repeat cancelled.
        if (IAPData.Ins.SecondX2Coin <= 0)
        {
            DoubleCoin.SetActive(false);
            CancelInvoke("ChangeTxtTimeCoin");
        }
    }
    public void ChangeTxtTimeExp()
    {
        TimeSpan t = TimeSpan.FromSeconds(IAPData.Ins.SecondX2Exp);
        TxtDoubleExp.text = t.ToString(@"hh\:mm\:ss");
        if (IAPData.Ins.SecondX2Exp <= 0)
        {
            DoubleExp.SetActive(false);
            CancelInvoke("ChangeTxtTimeExp");
        }
    }
    /// <summary>
    /// In the campaign, the saved difficulty's button is white at its cached position, and the
    /// others are grey and shifted 10 units right. The boss map hides all difficulty buttons. Each
    /// mode shows only its own scroll view.
    /// </summary>
    public void ChangeViewBtnDifficult()
    {
        int mode = PlayerPrefs.GetInt("Mode", 1);
        if (mode == 1)
        {
            int id = PlayerPrefs.GetInt("Difficult", 0);
            for (int i = 0; i < LstBtnDifficult.Count; i++)
            {
                if (i == id)
                {
                    LstBtnDifficult[i].color = Color.white;
                    LstBtnDifficult[i].transform.localPosition = LstOldPos[i];
                }
                else
                {
                    LstBtnDifficult[i].color = new Color(.5f, .5f, .5f, 1f);
                    LstBtnDifficult[i].transform.localPosition = LstOldPos[i] + new Vector3(10f, 0);
                }
            }
            ScrollViewCampaign.SetActive(true);
            ScrollViewBoss.SetActive(false);
        }
        else
                 if (mode == 2)
        {
            for (int i = 0; i < LstBtnDifficult.Count; i++)
            {
                LstBtnDifficult[i].gameObject.SetActive(false);
            }
            ScrollViewCampaign.SetActive(false);
            ScrollViewBoss.SetActive(true);
        }
    }
    /// <summary>
    /// Destroys the previous reward icons, then rebuilds them for the saved Stage and Level, so
    /// callers must store those values first. A null or empty list is replaced by a new one.
    /// </summary>
    public void LoadItemCanReceived()
    {
        if (LstItemReceived != null && LstItemReceived.Count > 0)
        {
            for (int i = 0; i < LstItemReceived.Count; i++)
            {
                Destroy(LstItemReceived[i]);
            }
        }
        else
        {
            LstItemReceived = new List<GameObject>();
        }
        int mode = PlayerPrefs.GetInt("Mode", 1);
        int stage = PlayerPrefs.GetInt("Stage", 1);
        int level = PlayerPrefs.GetInt("Level", 1);
        if (mode == 1)
        {
            MaterialCampaign(stage, level);
        }
        else
        if (mode == 2)
        {
            MaterialBoss(stage, level);
        }
    }
    public void MaterialCampaign(int stage, int level)
    {
        // 0 is normal and 1 is hard. Every other value, not just 2, takes the crazy check.
        int difficult = PlayerPrefs.GetInt("Difficult", 0);
        if (difficult == 0)
        {
            CheckMaterialNormal(stage, level);
        }
        else
                 if (difficult == 1)
        {
            CheckMaterialHard(stage, level);
        }
        else
        {
            CheckMaterialCrazy(stage, level);
        }
    }
    public void CheckMaterialNormal(int stage, int level)
    {
        for (int i = 0; i < DataController.Ins.LstMaterialData.Count; i++)
        {
            // A StageNormal of 0 means the material has no normal-mode source, so it is never
            // listed.
            if (DataController.Ins.LstMaterialData[i].StageNormal != 0)
            {
                // A material is listed once the saved stage and level reach its threshold. With
                // StageNormal 2 and LevelNormal 5, stage 2 level 4 is skipped, while stage 2 level
                // 5 and any level of stage 3 are listed.
                if (stage > DataController.Ins.LstMaterialData[i].StageNormal || (stage == DataController.Ins.LstMaterialData[i].StageNormal && level >= DataController.Ins.LstMaterialData[i].LevelNormal))
                {
                    ItemReceived item = Instantiate(ItemReceivedPrefab);
                    LstItemReceived.Add(item.gameObject);
                    // The material's index in LstMaterialData identifies it to the item.
                    item.LoadInfoItem(i);
                    item.transform.SetParent(ContentItemReceived);
                    // SetParent keeps world scale by default, so local scale is reset to one under
                    // the content.
                    item.transform.localScale = Vector3.one;
                }
            }
        }
    }
    /// <summary>
    /// Same threshold rule as the normal check, applied to the hard columns.
    /// </summary>
    public void CheckMaterialHard(int stage, int level)
    {
        for (int i = 0; i < DataController.Ins.LstMaterialData.Count; i++)
        {
            if (DataController.Ins.LstMaterialData[i].StageHard != 0)
            {
                if (stage > DataController.Ins.LstMaterialData[i].StageHard || (stage == DataController.Ins.LstMaterialData[i].StageHard && level >= DataController.Ins.LstMaterialData[i].LevelHard))
                {
                    ItemReceived item = Instantiate(ItemReceivedPrefab);
                    LstItemReceived.Add(item.gameObject);
                    item.LoadInfoItem(i);
                    item.transform.SetParent(ContentItemReceived);
                    item.transform.localScale = Vector3.one;
                }
            }
        }
    }
    /// <summary>
    /// Same threshold rule, applied to the crazy columns.
    /// </summary>
    public void CheckMaterialCrazy(int stage, int level)
    {
        for (int i = 0; i < DataController.Ins.LstMaterialData.Count; i++)
        {
            if (DataController.Ins.LstMaterialData[i].StageCrazy != 0)
            {
                if (stage > DataController.Ins.LstMaterialData[i].StageCrazy || (stage == DataController.Ins.LstMaterialData[i].StageCrazy && level >= DataController.Ins.LstMaterialData[i].LevelCrazy))
                {
                    ItemReceived item = Instantiate(ItemReceivedPrefab);
                    LstItemReceived.Add(item.gameObject);
                    item.LoadInfoItem(i);
                    item.transform.SetParent(ContentItemReceived);
                    item.transform.localScale = Vector3.one;
                }
            }
        }
    }
    /// <summary>
    /// Same threshold rule, applied to the boss columns. It receives the boss Stage and Level,
    /// which count five levels per stage.
    /// </summary>
    public void MaterialBoss(int stage, int level)
    {
        for (int i = 0; i < DataController.Ins.LstMaterialData.Count; i++)
        {
            if (DataController.Ins.LstMaterialData[i].StageBoss != 0)
            {
                if (stage > DataController.Ins.LstMaterialData[i].StageBoss || (stage == DataController.Ins.LstMaterialData[i].StageBoss && level >= DataController.Ins.LstMaterialData[i].LevelBoss))
                {
                    ItemReceived item = Instantiate(ItemReceivedPrefab);
                    LstItemReceived.Add(item.gameObject);
                    item.LoadInfoItem(i);
                    item.transform.SetParent(ContentItemReceived);
                    item.transform.localScale = Vector3.one;
                }
            }
        }
    }
    public void MaterialTournament()
    {

    }
    public void CheckSkip(int id, int star, int gem)
    {
        // Skipping is offered only for a level cleared with three stars. The gem cost is kept as
        // the button's text and parsed back in BtnSkipClick.
        if (star == 3)
        {
            BtnSkip.SetActive(true);
            TxtGemSkip.text = gem.ToString();
        }
        else
        {
            BtnSkip.SetActive(false);
        }
    }
    public void BtnBackOnClick()
    {
        HomeCtrl.Ins.CheckAll();
        // Destroy takes effect at the end of the frame, so the click sound below still plays.
        Destroy(transform.parent.gameObject);
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
    }
    public void ChangeMode(int difficult)
    {
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
        // Saved before the map reloads, because LoadLevelPoints and the reward list read Difficult
        // from PlayerPrefs.
        PlayerPrefs.SetInt("Difficult", difficult);
        SelectLevelGroup.Ins.LoadLevelPoints();
        ChangeViewBtnDifficult();
        if (difficult == 0)
        {
            FirebaseAnalytics.LogEvent("EasyMode", "EasyMode", 0.1f);
        }
        else
            if (difficult == 1)
        {
            FirebaseAnalytics.LogEvent("NormalMode", "NormalMode", 0.1f);
        }
        else
            if (difficult == 2)
        {
            FirebaseAnalytics.LogEvent("HardMode", "HardMode", 0.1f);
        }
    }
    public void BtnStartOnClick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
        // The active double-exp and double-coin boosts are stored as 1/0 flags for the level about
        // to load.
        if (IAPData.Ins.SecondX2Exp > 0)
        {
            PlayerPrefs.SetInt("X2Exp", 1);
        }
        else
        {
            PlayerPrefs.SetInt("X2Exp", 0);
        }
        if (IAPData.Ins.SecondX2Coin > 0)
        {
            PlayerPrefs.SetInt("X2Coin", 1);
        }
        else
        {
            PlayerPrefs.SetInt("X2Coin", 0);
        }
        // In the second tutorial, only step 7 advances the tutorial and loads straight away; at
        // any other step the button does nothing. Outside that tutorial, the double-damage popup
        // opens first.
        if(PlayerPrefs.GetInt("Tutorial", 1) == 2)
        {
            if(Tutorial.Ins.Step == 7)
            {
                Tutorial.Ins.Tut2Step8();
                Instantiate(Resources.Load("Prefabs/CanvasLoading") as GameObject);
            }
        }
        else
        {
            PopupX2Dmg.SetActive(true);
        }
    }

    public void BtnVideoX2Dmg()
    {
        // On Android the reward requires a watched video, and nothing happens when no video is
        // ready. Other platforms grant it at once.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Advertisements.Instance.IsRewardVideoAvailable())
            {
                Advertisements.Instance.ShowRewardedVideo(VideoX2DmgCallBack);
            }
        }
        else
        {
            VideoX2DmgCallBack(true);
        }
    }
    public void VideoX2DmgCallBack(bool complete)
    {
        // Only a completed video sets the double-damage flag. An incomplete one leaves the popup
        // open.
        if (complete)
        {
            PlayerPrefs.SetInt("X2DmgVideo", 1);
            PopupX2Dmg.SetActive(false);
            Instantiate(Resources.Load("Prefabs/CanvasLoading") as GameObject);
        }
    }
    public void BtnNoX2Dmg()
    {
        PopupX2Dmg.SetActive(false);
        // Loads the level without setting X2DmgVideo.
        Instantiate(Resources.Load("Prefabs/CanvasLoading") as GameObject);
    }
    public void BtnSkipClick()
    {
        // The cost is whatever CheckSkip last wrote into the text. int.Parse throws if that text
        // is not a whole number.
        int gemSkip = int.Parse(TxtGemSkip.text);
        int gem = PlayerPrefs.GetInt("Gem", 0);
        // With 50 gems and a cost of 30, 20 gems are saved and the rewards are granted. With too
        // few gems, the shop canvas opens and nothing is charged.
        if (gemSkip <= gem)
        {
            gem = gem - gemSkip;
            PlayerPrefs.SetInt("Gem", gem);
            HomeCtrl.Ins.SetInfo();
            LstItemSkip = new List<GameObject>();
            PopupSkip.SetActive(true);
            // Idmap is the highest unlocked level saved by SelectLevelGroup, so the skip pays out
            // that level's rewards for the saved difficulty.
            int id = PlayerPrefs.GetInt("Idmap", 0);
            int difficult = PlayerPrefs.GetInt("Difficult", 0);
            List<int> lstMat = new List<int>();
            int coin = 0;
            float exp = 0;
            if (difficult == 0)
            {
                lstMat = DataController.Ins.LstMissionCampaign[id].LstMaterialNormal;
                coin = DataController.Ins.LstMissionCampaign[id].CoinNormal;
                exp = DataController.Ins.LstMissionCampaign[id].ExpNormal;
            }
            else
            if (difficult == 1)
            {
                lstMat = DataController.Ins.LstMissionCampaign[id].LstMaterialHard;
                coin = DataController.Ins.LstMissionCampaign[id].CoinHard;
                exp = DataController.Ins.LstMissionCampaign[id].ExpHard;
            }
            else
            {
                lstMat = DataController.Ins.LstMissionCampaign[id].LstMaterialCrazy;
                coin = DataController.Ins.LstMissionCampaign[id].CoinCrazy;
                exp = DataController.Ins.LstMissionCampaign[id].ExpCrazy;
            }
            int playerId = PlayerPrefs.GetInt("IdPlayer", 0);
            // Exp goes to the selected player's saved record, while coin is added to the Coin key
            // directly.
            DataController.Ins.LstPlayersPP[playerId].Exp += exp;
            DataController.Ins.SaveDataPlayers();
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin", 0) + coin);
            TxtCoinSkip.text = coin.ToString();
            TxtExpSkip.text = exp.ToString();
            for (int i = 0; i < lstMat.Count; i++)
            {
                // lstMat is indexed by material, and entries of 0 give nothing.
                if (lstMat[i] > 0)
                {
                    int numMat = 0;
                    // Grants half the listed amount, rounded down, with a minimum of one: 5 gives
                    // 2, 2 gives 1 and 1 gives 1.
                    if (lstMat[i] > 1)
                    {
                        numMat = lstMat[i] / 2;
                    }
                    else
                    {
                        numMat = 1;
                    }
                    DataController.Ins.LstNumMat[i] += numMat;
                    // Counts are saved after each material, before its icon is spawned.
                    DataController.Ins.SaveNumMaterial();
                    ItemSkip item = Instantiate(ItemSkipPrefab);
                    LstItemSkip.Add(item.gameObject);
                    item.LoadInfoItem(i, numMat);
                    item.transform.SetParent(ContentSkip);
                    item.transform.localScale = Vector3.one;
                }
            }
        }
        else
        {
            Instantiate(Resources.Load("Prefabs/CanvasShop") as GameObject);
        }
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
    }
    public void BtnClaimSkipClick()
    {
        // Destroys the icons from the last skip. The list itself is replaced on the next skip.
        if (LstItemSkip != null && LstItemSkip.Count > 0)
        {
            for (int i = 0; i < LstItemSkip.Count; i++)
            {
                Destroy(LstItemSkip[i]);
            }
        }
        HomeCtrl.Ins.SetInfo();
        PopupSkip.SetActive(false);
    }
}

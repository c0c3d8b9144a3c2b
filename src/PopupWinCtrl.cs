/*
 * Drives the win popup for a finished level. Enabling it calls SetData, which turns MapManager's
 * three star flags and collected coins, exp and materials into saved best records and unlocks the
 * next map. Meanwhile the Show coroutine pops the board in and ShowStar later lights NumStar
 * stars. OnEnable also credits materials, clears the X2 flags, advances tutorial steps and may
 * offer a rewarded video whose callback adds the run's coins and gems to the saved totals. The
 * buttons either go to scene 0, rebuild the level, or advance Stage, Level and Idmap and then
 * rebuild.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopupWinCtrl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the most recently awakened popup is the one reachable through it.
    /// </summary>
    public static PopupWinCtrl Ins;
    public Transform Board;
    /// <summary>
    /// SetData increments it once per earned star instead of assigning it (boss mode sets 3), so
    /// the count starts from whatever value it holds when OnEnable runs; ShowStar reads it
    /// afterwards.
    /// </summary>
    public int NumStar;
    public Sprite StarOn;
    public Sprite StarOff;
    /// <summary>
    /// ShowStar indexes this list from 0 up to NumStar - 1, so it needs at least NumStar entries.
    /// </summary>
    public List<Image> LstStar;
    public Text TxtCoinCollect;
    public Text TxtGemCollect;

    public GameObject BtnVideoX2;
    public Image WarningWeapon;
    public Image WarningProcessing;
    public Image WarningHero;

    public Button BtnMenu;  
    public Button BtnNext;  
    public Button BtnReplay;  
    public Button BtnVideo;  
    public Button BtnGotoUpgrade;  
    public GameObject HandTutorial;

    public ItemSkip ItemMaterialPrefab;
    public Transform ContentMaterial;
    public List<GameObject> LstItemMaterial;

    private void Awake()
    {
        Ins = this;
    }

    private void OnEnable()
    {
        MapManager.Ins.CheckMisssion();

        AchievementCtrl.Ins.CheckAchievement();
        CanvasController.Ins.ResetBtnControl();
        if (PlayerInput.Ins)
        {
            PlayerInput.Ins.ResetInput();
        }

        Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().enabled = false;

        for (var i = 0; i < LstStar.Count; i++)
        {
            LstStar[i].sprite = StarOff;
        }

        transform.parent.GetComponent<Canvas>().worldCamera = Camera.main;
        SoundController.Ins.PlaySound(SoundController.Ins.uiwin);
        // Board starts at scale 2 and hidden; Show reactivates it and tweens it down to 1 for the
        // bounce-in.
        Board.transform.localScale = new Vector3(2, 2, 2);
        Board.gameObject.SetActive(false);
        // Show waits 1.1 seconds before ShowStar reads NumStar, so SetData on the next line has
        // already counted the stars by then.
        StartCoroutine(Show());
        SetData();
        TxtCoinCollect.text = MapManager.Ins.CoinCollect.ToString();
        TxtGemCollect.text = MapManager.Ins.GemCollect.ToString();
        // Hidden until the checks below decide whether the doubled reward can be offered.
        BtnVideoX2.SetActive(false);
        PlayerPrefs.SetInt("X2DmgVideo", 0);
        PlayerPrefs.SetInt("X2Exp", 0);
        PlayerPrefs.SetInt("X2Coin", 0);
        MapManager.Ins.IsX2Exp = false;
        MapManager.Ins.IsX2Coin = false;
        LoadMaterialCollect();

        // Tutorial defaults to 1; stage 1 advances only when its step is exactly 10, while stage 3
        // always runs its first step.
        if (PlayerPrefs.GetInt("Tutorial", 1) == 1)
        {
            if (Tutorial.Ins.Step == 10)
            {
                Tutorial.Ins.Tut1Step11();
            }
            
        }
        else if (PlayerPrefs.GetInt("Tutorial", 1) == 3)
        {
            Tutorial.Ins.Tut3Step1();
        }

        // With no coins and no gems there is nothing to double, so the video button stays hidden.
        if (MapManager.Ins.GemCollect == 0 && MapManager.Ins.CoinCollect == 0) return;

        // On Android the button waits for a rewarded ad; elsewhere it shows at once, and both
        // paths require Tutorial to be at least 5.
        if (Application.platform == RuntimePlatform.Android)
            StartCoroutine(WaitVideo());
        else
        {
            if (PlayerPrefs.GetInt("Tutorial", 1) >= 5)
                BtnVideoX2.SetActive(true);
        }
    }

    IEnumerator WaitVideo()
    {
        // WaitUntil re-checks every frame; if no ad ever becomes available, the coroutine keeps
        // waiting until the object is disabled or destroyed, which stops it.
        yield return new WaitUntil(() => Advertisements.Instance.IsRewardVideoAvailable());

        if (PlayerPrefs.GetInt("Tutorial", 1) >= 5)
            BtnVideoX2.SetActive(true);
    }

    public void SetData()
    {
        var idmap = PlayerPrefs.GetInt("Idmap", 0);
        var stage = PlayerPrefs.GetInt("Stage", 1);
        var level = PlayerPrefs.GetInt("Level", 1);
        var mode = PlayerPrefs.GetInt("Mode", 1);
        if (mode == 1)
        {
            DataController.Ins.LstLvPP[idmap].IsPassNormal = true;

            // Example: Star1 and Star3 true, Star2 false, and NumStar starting at 0 gives 2.
            if (MapManager.Ins.Star1) NumStar++;

            if (MapManager.Ins.Star2) NumStar++;

            if (MapManager.Ins.Star3) NumStar++;

            // LvDifficult 0 writes the Normal fields, 1 the Hard fields, and any other value the
            // Crazy fields; each branch repeats the same steps on its own set.
            if (MapManager.Ins.LvDifficult == 0)
            {
                // Stored best stars only rise; a replay with fewer stars leaves them unchanged.
                if (NumStar > DataController.Ins.LstLvPP[idmap].NumStarNormal)
                {
                    // CanRate becomes 1 only on the first three-star clear in Normal at Level 5; a
                    // first three-star clear at another level sets it to 0, and the else branch
                    // below also sets 0 for any run under three stars.
                    if (DataController.Ins.LstLvPP[idmap].NumStarNormal < 3 && NumStar == 3)
                    {
                        if (level == 5)
                        {
                            PlayerPrefs.SetInt("CanRate", 1);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("CanRate", 0);

                        }
                    }
                        
                    DataController.Ins.LstLvPP[idmap].NumStarNormal = NumStar;
                }


                // The bound keeps idmap + 1 inside the list; the last map unlocks nothing.
                if (idmap < DataController.Ins.CountLevel - 1)
                {
                    DataController.Ins.LstLvPP[idmap + 1].UnlockNormal = true;
                }

                // Best coin, exp and per-material records update only on three-star runs, each
                // kept as the highest value seen; for example, stored 120 coins and 90 collected
                // leaves 120.
                if (NumStar == 3)
                {
                    if (MapManager.Ins.CoinCollect > DataController.Ins.LstMissionCampaign[idmap].CoinNormal)
                    {
                        DataController.Ins.LstMissionCampaign[idmap].CoinNormal = MapManager.Ins.CoinCollect;
                    }

                    if (MapManager.Ins.ExpCollect > DataController.Ins.LstMissionCampaign[idmap].ExpNormal)
                    {
                        DataController.Ins.LstMissionCampaign[idmap].ExpNormal = MapManager.Ins.ExpCollect;
                    }

                    // Iterates over MapManager's material count, so LstMaterialNormal must be at
                    // least that long.
                    for (var i = 0; i < MapManager.Ins.LstMaterialCollect.Count; i++)
                    {
                        if (MapManager.Ins.LstMaterialCollect[i] > DataController.Ins.LstMissionCampaign[idmap].LstMaterialNormal[i])
                        {
                            DataController.Ins.LstMissionCampaign[idmap].LstMaterialNormal[i] = MapManager.Ins.LstMaterialCollect[i];
                        }
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("CanRate", 0);
                }

                // Unlike the best records, these flags are overwritten with this run's values, so
                // a weaker replay clears flags earned earlier.
                DataController.Ins.LstMissionCampaign[idmap].Star1Normal = MapManager.Ins.Star1;
                DataController.Ins.LstMissionCampaign[idmap].Star2Normal = MapManager.Ins.Star2;
                DataController.Ins.LstMissionCampaign[idmap].Star3Normal = MapManager.Ins.Star3;
            }
            else if (MapManager.Ins.LvDifficult == 1)
            {
                if (NumStar > DataController.Ins.LstLvPP[idmap].NumStarHard)
                    DataController.Ins.LstLvPP[idmap].NumStarHard = NumStar;

                if (idmap < DataController.Ins.CountLevel - 1)
                {
                    DataController.Ins.LstLvPP[idmap + 1].UnlockHard = true;
                }

                if (NumStar == 3)
                {
                    if (MapManager.Ins.CoinCollect > DataController.Ins.LstMissionCampaign[idmap].CoinHard)
                    {
                        DataController.Ins.LstMissionCampaign[idmap].CoinHard = MapManager.Ins.CoinCollect;
                    }

                    if (MapManager.Ins.ExpCollect > DataController.Ins.LstMissionCampaign[idmap].ExpHard)
                    {
                        DataController.Ins.LstMissionCampaign[idmap].ExpHard = MapManager.Ins.ExpCollect;
                    }

                    for (var i = 0; i < MapManager.Ins.LstMaterialCollect.Count; i++)
                    {
                        if (MapManager.Ins.LstMaterialCollect[i] > DataController.Ins.LstMissionCampaign[idmap].LstMaterialHard[i])
                        {
                            DataController.Ins.LstMissionCampaign[idmap].LstMaterialHard[i] = MapManager.Ins.LstMaterialCollect[i];
                        }
                    }
                }

                DataController.Ins.LstMissionCampaign[idmap].Star1Hard = MapManager.Ins.Star1;
                DataController.Ins.LstMissionCampaign[idmap].Star2Hard = MapManager.Ins.Star2;
                DataController.Ins.LstMissionCampaign[idmap].Star3Hard = MapManager.Ins.Star3;
            }
            else 
            {
                if (NumStar > DataController.Ins.LstLvPP[idmap].NumStarCrazy)
                    DataController.Ins.LstLvPP[idmap].NumStarCrazy = NumStar;

                if (idmap < DataController.Ins.CountLevel - 1)
                {
                    DataController.Ins.LstLvPP[idmap + 1].UnlockCrazy = true;
                }

                if (NumStar == 3)
                {
                    if (MapManager.Ins.CoinCollect > DataController.Ins.LstMissionCampaign[idmap].CoinCrazy)
                    {
                        DataController.Ins.LstMissionCampaign[idmap].CoinCrazy = MapManager.Ins.CoinCollect;
                    }

                    if (MapManager.Ins.ExpCollect > DataController.Ins.LstMissionCampaign[idmap].ExpCrazy)
                    {
                        DataController.Ins.LstMissionCampaign[idmap].ExpCrazy = MapManager.Ins.ExpCollect;
                    }

                    for (var i = 0; i < MapManager.Ins.LstMaterialCollect.Count; i++)
                    {
                        if (MapManager.Ins.LstMaterialCollect[i] > DataController.Ins.LstMissionCampaign[idmap].LstMaterialCrazy[i])
                        {
                            DataController.Ins.LstMissionCampaign[idmap].LstMaterialCrazy[i] = MapManager.Ins.LstMaterialCollect[i];
                        }
                    }
                }

                DataController.Ins.LstMissionCampaign[idmap].Star1Crazy = MapManager.Ins.Star1;
                DataController.Ins.LstMissionCampaign[idmap].Star2Crazy = MapManager.Ins.Star2;
                DataController.Ins.LstMissionCampaign[idmap].Star3Crazy = MapManager.Ins.Star3;
            }

            // Both saves run once, after whichever difficulty branch was taken.
            DataController.Ins.SaveDataLevel();
            DataController.Ins.SaveDataMissionCampaign();
        }
        else if (mode == 2)
        {
            // Boss levels always count as three stars, so the stored NumStar check only changes a
            // value below 3.
            NumStar = 3;
            DataController.Ins.LstLvBossPP[idmap].IsPass = true;
            if (idmap < DataController.Ins.CountLevelBoss - 1)
            {
                DataController.Ins.LstLvBossPP[idmap + 1].Unlock = true;
            }

            if (NumStar > DataController.Ins.LstLvBossPP[idmap].NumStar)
            {
                DataController.Ins.LstLvBossPP[idmap].NumStar = NumStar;
            }

            DataController.Ins.SaveDataLevelBoss();
        }
    }

    private IEnumerator ShowStar()
    {
        for (var i = 0; i < LstStar.Count; i++)
        {
            LstStar[i].sprite = StarOff;
        }

        // Each earned star spawns pool effect 7, 8 or 9 for index 0, 1 or 2, then switches on
        // after 0.5 s; for example, NumStar 2 lights star 0 at 0.5 s and star 1 at 1.0 s. Indexes
        // past 2 get no effect.
        for (var i = 0; i < NumStar; i++)
        {
            if (i == 0)
            {
                PoolManager.Ins.CreatEffNew(7, LstStar[i].transform.position, default);
            }
            else if (i == 1)
            {
                PoolManager.Ins.CreatEffNew(8, LstStar[i].transform.position, default);
            }
            else if (i == 2)
            {
                PoolManager.Ins.CreatEffNew(9, LstStar[i].transform.position, default);
            }

            yield return new WaitForSeconds(0.5f);
            LstStar[i].sprite = StarOn;
        }
    }

    private IEnumerator Show()
    {
        // WaitForSeconds runs on scaled time, so these delays stall while Time.timeScale is 0.
        yield return new WaitForSeconds(0.1f);
        Board.gameObject.SetActive(true);
        // The tween lasts 0.5 s with a bounce ease; the 1 s wait below lets it finish before the
        // stars appear.
        Board.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBounce).OnComplete(() =>
        {
        });
        yield return new WaitForSeconds(1f);
        StartCoroutine(ShowStar());
        CanvasController.Ins.ResetBtnControl();
        if (PlayerInput.Ins)
        {
            PlayerInput.Ins.ResetInput();
        }
    }

    public void BtnHomeOnClick()
    {
        SceneManager.LoadScene(0);
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
    }

    public void BtnSelectLevelOnClick()
    {
        // LoadScene completes on the next frame, so the sound and the tutorial step below still
        // run in this scene.
        SceneManager.LoadScene(0);
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
        if (PlayerPrefs.GetInt("Tutorial", 1) == 1 && Tutorial.Ins.Step == 11)
            Tutorial.Ins.Tut1Step12();
    }

    /// <summary>
    /// Advances to the next map in campaign (Mode 1) or boss (Mode 2) order, or returns to scene 0
    /// after the last one; any other Mode value only plays the click.
    /// </summary>
    public void BtnNextOnClick()
    {
        
        Time.timeScale = 1;
        var mode = PlayerPrefs.GetInt("Mode", 1);
        if (mode == 1)
        {
            var idmap = PlayerPrefs.GetInt("Idmap", 0);
            if (idmap == DataController.Ins.CountLevel - 1)
            {
                SceneManager.LoadScene(0);
            }
            else
            {
                var stage = PlayerPrefs.GetInt("Stage", 1);
                var level = PlayerPrefs.GetInt("Level", 1);
                // Level wraps at 10 into the next stage: Stage 2 Level 10 becomes Stage 3 Level 1,
                // while Idmap simply rises by one.
                if (level == 10)
                {
                    stage++;
                    level = 1;
                }
                else
                {
                    level++;
                }

                PlayerPrefs.SetInt("Stage", stage);
                PlayerPrefs.SetInt("Level", level);
                PlayerPrefs.SetInt("Idmap", idmap + 1);
                MapManager.Ins.CreateNewLevel();
                Destroy(transform.parent.gameObject);
            }
        }
        else if (mode == 2)
        {
            var idmap = PlayerPrefs.GetInt("Idmap", 0);
            if (idmap == DataController.Ins.CountLevelBoss - 1)
            {
                SceneManager.LoadScene(0);
            }
            else
            {
                var stage = PlayerPrefs.GetInt("Stage", 1);
                var level = PlayerPrefs.GetInt("Level", 1);
                if (level == 10)
                {
                    stage++;
                    level = 1;
                }
                else
                {
                    level++;
                }

                PlayerPrefs.SetInt("Stage", stage);
                PlayerPrefs.SetInt("Level", level);
                PlayerPrefs.SetInt("Idmap", idmap + 1);
                MapManager.Ins.CreateNewLevel();
                Destroy(transform.parent.gameObject);
            }
        }

        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
    }


    public void BtnRestartOnClick()
    {
        Time.timeScale = 1;
        // Destroy is deferred to the end of the frame, so the rest of this method still runs after
        // the canvas is marked for removal.
        Destroy(transform.parent.gameObject);
        MapManager.Ins.CreateNewLevel();
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
    }

    public void BtnVideoX2Click()
    {
        // On Android nothing is granted unless an ad is ready and completes; elsewhere the reward
        // is granted directly. The button hides in every case, so a missing ad ends the offer.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Advertisements.Instance.IsRewardVideoAvailable())
                Advertisements.Instance.ShowRewardedVideo(CallbackVideoX2);
        }
        else
        {
            CallbackVideoX2(true);
        }

        BtnVideoX2.SetActive(false);
    }

    /// <summary>
    /// On completion, counts the use in DailyX2Win and adds this run's coin and gem counts to the
    /// saved Coin and Gem totals; for example, 100 saved and 40 collected stores 140 and animates
    /// the label from 40 to 80 over 1.5 s.
    /// </summary>
    public void CallbackVideoX2(bool isComplete)
    {
        if (isComplete)
        {
            PlayerPrefs.SetInt("DailyX2Win", PlayerPrefs.GetInt("DailyX2Win", 0) + 1);
            var coin = PlayerPrefs.GetInt("Coin", 0);
            var gem = PlayerPrefs.GetInt("Gem", 0);
            coin += MapManager.Ins.CoinCollect;
            gem += MapManager.Ins.GemCollect;
            PlayerPrefs.SetInt("Coin", coin);
            PlayerPrefs.SetInt("Gem", gem);
            // A zero count is skipped, leaving its label at 0.
            if (MapManager.Ins.CoinCollect != 0)
                TxtCoinCollect.DOText((MapManager.Ins.CoinCollect * 2).ToString(), 1.5f, true, ScrambleMode.Numerals).SetEase(Ease.Linear);
            if (MapManager.Ins.GemCollect != 0)
                TxtGemCollect.DOText((MapManager.Ins.GemCollect * 2).ToString(), 1.5f, true, ScrambleMode.Numerals).SetEase(Ease.Linear);
        }
    }

    /// <summary>
    /// Credits each material with a positive count to LstNumMat, saving after each one, and spawns
    /// a row under ContentMaterial showing the amount.
    /// </summary>
    public void LoadMaterialCollect()
    {
        LstItemMaterial = new List<GameObject>();
        for (var i = 0; i < MapManager.Ins.LstMaterialCollect.Count; i++)
        {
            if (MapManager.Ins.LstMaterialCollect[i] > 0)
            {
                var collectNum = 0;
                // Counts above 0 are at least 1, so collectNum always equals the collected count:
                // 1 stays 1 and 4 stays 4.
                if (MapManager.Ins.LstMaterialCollect[i] > 1)
                    collectNum = MapManager.Ins.LstMaterialCollect[i];
                else collectNum = 1;
                DataController.Ins.LstNumMat[i] += collectNum;
                DataController.Ins.SaveNumMaterial();
                var itemMat = Instantiate(ItemMaterialPrefab);
                LstItemMaterial.Add(itemMat.gameObject);
                itemMat.LoadInfoItem(i, collectNum);
                // SetParent keeps the world transform by default, which can change local scale
                // under a scaled canvas, so the scale is reset to one right after.
                itemMat.transform.SetParent(ContentMaterial);
                itemMat.transform.localScale = Vector3.one;
            }
        }
    }
}

/*
 * Drives the pause popup, which is instantiated from a prefab and freezes the game by setting
 * Time.timeScale to 0. Each way out (resume, restart, level select) sets the time scale back to 1
 * before leaving. On enable it points its parent canvas at the main camera, redraws the sound and
 * music icons from PlayerPrefs, and fills the mission texts and stars for the saved stage and
 * level. State is shared through PlayerPrefs keys and the MapManager, Tutorial, SoundController
 * and DataController singletons. The tutorial advances only when the saved step matches: 8 when
 * the popup opens, 9 when play resumes.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopupPauseCtrl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened popup.
    /// </summary>
    public static PopupPauseCtrl Ins;
    public Image ImgSound, ImgMusic;
    public Sprite SoundOn, SoundOff, MusicOn, MusicOff;
    public Sprite StarOn, StarOff;
    public Image Star1, Star2, Star3;
    public List<Text> LstTxtMission;
    public Button BtnExit, BtnSound, BtnMusic, BtnMenu, BtnReplay;
    public GameObject HandTutorial;
    private void Awake()
    {
        Ins = this;
    }
    private void OnEnable()
    {
        // The popup is instantiated fresh each time, so its canvas camera is assigned on every
        // enable.
        transform.parent.GetComponent<Canvas>().worldCamera = Camera.main;
        LoadSoundAndMusic();
        ShowMission();

        // The Tutorial key defaults to 1, so a key that was never saved counts as the tutorial
        // still running.
        if ((PlayerPrefs.GetInt("Tutorial", 1) == 1) && Tutorial.Ins.Step == 8)
        {
            Tutorial.Ins.Tut1Step9();
        }
    }
    public void ShowMission()
    {
        int mode = PlayerPrefs.GetInt("Mode", 1);

        // Mode 2 only hides the stars and leaves the mission texts unchanged.
        if (mode == 1)
        {
            // While the tutorial runs, all stars show as off whatever MapManager holds.
            if (PlayerPrefs.GetInt("Tutorial", 1) == 1)
            {
                Star1.sprite = StarOff;
                Star2.sprite = StarOff;
                Star3.sprite = StarOff;
            }
            else
            {
                if (MapManager.Ins.Star1) Star1.sprite = StarOn;
                else Star1.sprite = StarOff;

                if (MapManager.Ins.Star2) Star2.sprite = StarOn;
                else Star2.sprite = StarOff;

                if (MapManager.Ins.Star3) Star3.sprite = StarOn;
                else Star3.sprite = StarOff;
            }

            int st = PlayerPrefs.GetInt("Stage", 1);
            int lv = PlayerPrefs.GetInt("Level", 1);

            // Keeps the missions whose Stage and Level both match, in data-list order. For
            // example, stage 1 level 3 keeps only entries with Stage 1 and Level 3, and the i-th
            // match fills the i-th text.
            List<MissionData> LstData = new List<MissionData>();

            for (var i = 0; i < DataController.Ins.LstMisssionData.Count; i++)
            {
                if ((DataController.Ins.LstMisssionData[i].Stage == st) && (DataController.Ins.LstMisssionData[i].Level == lv))
                {
                    LstData.Add(DataController.Ins.LstMisssionData[i]);
                }
            }

            for (var i = 0; i < LstData.Count; i++)
            {
                LstTxtMission[i].text = ": " + LstData[i].MissionName;
            }
        }
        else if (mode == 2)
        {
            Star1.gameObject.SetActive(false);
            Star2.gameObject.SetActive(false);
            Star3.gameObject.SetActive(false);
        }
    }
    public void BtnPauseOnClick()
    {
        var myUtilsClass = new AndroidJavaObject("com.solsania.nihongsheji.vivo.MyUtils");
        myUtilsClass.CallStatic("yuansheng1");

        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1f);
        // The delay runs while timeScale is still 1, so the click sound starts before the game
        // freezes.
        Invoke("ShowPopupPause", 0.15f);
    }
    public void ShowPopupPause()
    {
        var myUtilsClass = new AndroidJavaObject("com.solsania.nihongsheji.vivo.MyUtils");
        myUtilsClass.CallStatic("yuansheng1");

        Instantiate(Resources.Load("Prefabs/CanvasPause") as GameObject);

        // Freezes scaled time. Every handler that leaves the popup restores 1, because timeScale
        // persists across scenes.
        Time.timeScale = 0;
    }
    public void BtnResumeOnClick()
    {
        var myUtilsClass = new AndroidJavaObject("com.solsania.nihongsheji.vivo.MyUtils");
        myUtilsClass.CallStatic("yuansheng1");

        Time.timeScale = 1;

        if ((PlayerPrefs.GetInt("Tutorial", 1) == 1) && Tutorial.Ins.Step == 9)
        {
            Tutorial.Ins.Tut1Step10();
        }

        // Destroys the whole parent canvas, not just this component. Destruction happens at the
        // end of the frame, so the sound call below still runs.
        Destroy(transform.parent.gameObject);
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1f);
    }
    public void BtnRestartPauseOnClick()
    {
        var myUtilsClass = new AndroidJavaObject("com.solsania.nihongsheji.vivo.MyUtils");
        myUtilsClass.CallStatic("yuansheng1");

        Time.timeScale = 1;

        // Clears the doubled-reward flags in both PlayerPrefs and MapManager, so the new level
        // starts without them.
        PlayerPrefs.SetInt("X2DmgVideo", 0);
        PlayerPrefs.SetInt("X2Exp", 0);
        PlayerPrefs.SetInt("X2Coin", 0);

        MapManager.Ins.IsX2Exp = false;
        MapManager.Ins.IsX2Coin = false;

        Destroy(transform.parent.gameObject);
        MapManager.Ins.CreateNewLevel();
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1f);
    }
    public void BtnSelectLvPauseOnClick()
    {
        Time.timeScale = 1;

        PlayerPrefs.SetInt("X2DmgVideo", 0);
        PlayerPrefs.SetInt("X2Exp", 0);
        PlayerPrefs.SetInt("X2Coin", 0);

        MapManager.Ins.IsX2Exp = false;
        MapManager.Ins.IsX2Coin = false;

        // Going to level select during the tutorial ends it by storing 2.
        if (PlayerPrefs.GetInt("Tutorial", 1) == 1)
        {
            PlayerPrefs.SetInt("Tutorial", 2);
        }

        SceneManager.LoadScene(0);
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1f);
    }


    public void LoadSoundAndMusic()
    {
        int sound = PlayerPrefs.GetInt("Sound", 1);
        int music = PlayerPrefs.GetInt("Music", 1);

        // Only 0 counts as off; any other value, including the default 1 for a missing key, shows
        // as on.
        if (sound == 0)
            ImgSound.sprite = SoundOff;
        else
            ImgSound.sprite = SoundOn;

        if (music == 0)
            ImgMusic.sprite = MusicOff;
        else
            ImgMusic.sprite = MusicOn;
    }
    public void BtnSoundOnClick()
    {
        if (PlayerPrefs.GetInt("Sound", 1) == 0)
            PlayerPrefs.SetInt("Sound", 1);
        else
            PlayerPrefs.SetInt("Sound", 0);

        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1f);
        // Redraws both icons after the flag flips.
        LoadSoundAndMusic();
    }
    public void BtnMusicOnClick()
    {
        // Unlike the sound toggle, this also pauses or resumes the background source directly.
        if (PlayerPrefs.GetInt("Music", 1) == 0)
        {
            PlayerPrefs.SetInt("Music", 1);
            SoundController.Ins.Backgound.Play();
        }
        else
        {
            PlayerPrefs.SetInt("Music", 0);
            SoundController.Ins.Backgound.Pause();
        }

        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1f);
        LoadSoundAndMusic();
    }
}

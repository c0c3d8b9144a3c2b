/*
 * Runs when the lose popup is enabled: it aims its parent canvas at the main camera, checks
 * achievements, resets controls and input, plays the lose sound, shows this run's coins and gems,
 * clears the X2 flags and may start tutorial stage 4. Its buttons set Time.timeScale back to 1,
 * then either rebuild the level or reload scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopupLose : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it points at the most recently awakened lose popup.
    /// </summary>
    public static PopupLose Ins;
    public Text TxtCoinCollect;
    public Text TxtGemCollect;

    public GameObject BtnMain;

    public GameObject BtnReplay;

    public GameObject BtnImproveHero;
    public GameObject HandTutorial;

    private void Awake()
    {
        Ins = this;
    }

    private void OnEnable()
    {
        transform.parent.GetComponent<Canvas>().worldCamera = Camera.main;
        AchievementCtrl.Ins.CheckAchievement();
        CanvasController.Ins.ResetBtnControl();
        if (PlayerInput.Ins)
        {
            PlayerInput.Ins.ResetInput();
        }

        CanvasController.Ins.ResetBtnControl();
        if (PlayerInput.Ins)
        {
            PlayerInput.Ins.ResetInput();
        }

        SoundController.Ins.PlaySound(SoundController.Ins.uilose);
        TxtCoinCollect.text = MapManager.Ins.CoinCollect.ToString();
        TxtGemCollect.text = MapManager.Ins.GemCollect.ToString();
        CanvasController.Ins.ResetBtnControl();
        if (PlayerInput.Ins)
        {
            PlayerInput.Ins.ResetInput();
        }
        // Cleared in PlayerPrefs and on MapManager together, so the saved and live X2 state agree.
        PlayerPrefs.SetInt("X2DmgVideo", 0);
        PlayerPrefs.SetInt("X2Exp", 0);
        PlayerPrefs.SetInt("X2Coin", 0);
        MapManager.Ins.IsX2Exp = false;
        MapManager.Ins.IsX2Coin = false;

        // Tutorial defaults to 1, so this runs only when the saved value is exactly 4.
        if (PlayerPrefs.GetInt("Tutorial", 1) == 4)
        {
            Tutorial.Ins.Tut4Step1();
        }
    }

    public void BtnRestartLoseOnClick()
    {
        Time.timeScale = 1;
        Destroy(transform.parent.gameObject);
        MapManager.Ins.CreateNewLevel();
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
    }

    public void BtnSelectLvLoseOnClick()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
    }
}

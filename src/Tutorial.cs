/*
 * Runs a multi-part onboarding sequence whose progress is stored in PlayerPrefs under two keys:
 * "Tutorial" holds the current part (1 to 5, default 1) and "StepTutorial" holds the step within
 * that part. One persistent instance, reached through the static Ins, is called by the various
 * screens as the player acts. Each step method records its step, points a hand marker at the next
 * target and enables only the controls that step allows. The last step of each part moves
 * "Tutorial" on and resets the step to 0. OnEnable reconciles a step saved mid-part when the
 * object is enabled.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Shared handle that screens use to report tutorial actions; it is set by the first instance
    /// whose Awake runs.
    /// </summary>
    public static Tutorial Ins;

    /// <summary>
    /// In-memory copy of "StepTutorial". Every step method assigns it and writes it straight
    /// through to PlayerPrefs.
    /// </summary>
    public int Step;
    /// <summary>
    /// False while OnEnable is reconciling saved progress and true once it has finished, so other
    /// code can wait for the stored keys to settle.
    /// </summary>
    public bool IsDone;

    /// <summary>
    /// Keeps the first instance across scene loads and destroys the GameObject of any later copy.
    /// Destroy is deferred to the end of the frame, so a duplicate's OnEnable still runs once and
    /// repeats the same PlayerPrefs reconciliation.
    /// </summary>
    public void Awake()
    {
        if (Ins == null)
        {
            Ins = this;
            DontDestroyOnLoad(this);
        }
        else if (Ins != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Runs on every enable. If the saved step shows that the player got far enough into the
    /// current part, that part is treated as finished: "Tutorial" moves to the next part and the
    /// step is reset to 0. For example, Tutorial=2 with StepTutorial=1 fails the "&gt; 1" test and
    /// stays in part 2 at step 1, while StepTutorial=2 moves the player to part 3.
    /// </summary>
    public void OnEnable()
    {
        IsDone = false;

        Step = PlayerPrefs.GetInt("StepTutorial", 0);

        // The key is read again in each else-if, but the branches exclude one another, so at most
        // one runs. A value of 5 or higher, or 0, matches no branch and nothing changes.
        if (PlayerPrefs.GetInt("Tutorial", 1) == 1)
        {
            // Part 1 counts as done from step 3 onward. SkipTut1 stores step 10, so a skipped
            // tutorial also moves to part 2 here on the next enable.
            if (Step >= 3)
            {
                PlayerPrefs.SetInt("Tutorial", 2);
                PlayerPrefs.SetInt("StepTutorial", 0);
            }
        }
        else if (PlayerPrefs.GetInt("Tutorial", 1) == 2)
        {
            // Part 2 needs a strict "greater than 1", so only reaching Tut2Step2 or later
            // completes it.
            if (Step > 1)
            {
                PlayerPrefs.SetInt("Tutorial", 3);
                PlayerPrefs.SetInt("StepTutorial", 0);
            }
        }
        else if (PlayerPrefs.GetInt("Tutorial", 1) == 3)
        {
            // For parts 3 and 4, any saved progress at all (step 1 or more) is enough to complete
            // the part on reload.
            if (Step >= 1)
            {
                PlayerPrefs.SetInt("Tutorial", 4);
                PlayerPrefs.SetInt("StepTutorial", 0);
                // Reloads the field so Step matches the 0 just written for the new part.
                Step = PlayerPrefs.GetInt("StepTutorial", 0);
            }
        }
        else if (PlayerPrefs.GetInt("Tutorial", 1) == 4)
        {
            if (Step >= 1)
            {
                PlayerPrefs.SetInt("Tutorial", 5);
                PlayerPrefs.SetInt("StepTutorial", 0);
            }
        }

        // Set only after whichever branch ran has written its keys.
        IsDone = true;
    }

    #region TUTORIAL 1
    /// <summary>
    /// Ends part 1 early. It leaves "Tutorial" at 1 but stores step 10, which turns every guarded
    /// Tut1 step into a no-op and lets OnEnable advance to part 2 later. It hides both hand
    /// markers, the arrow and the skip button, and restores every gameplay control.
    /// CanvasController.Ins and BGController.Instance must already exist.
    /// </summary>
    public void SkipTut1()
    {
        PlayerPrefs.SetInt("Tutorial", 1);

        Step = 10;
        PlayerPrefs.SetInt("StepTutorial", Step);

        CanvasController.Ins.HandTutorial.SetActive(false);
        CanvasController.Ins.HandTutorial2.SetActive(false);
        BGController.Instance.Arrow.SetActive(false);
        CanvasController.Ins.BtnPause.enabled = true;
        // Fire, Jump, Swap and Bomb are switched at two levels: the EventTrigger component and the
        // button's own enabled flag. Every step toggles both together so that neither input path
        // stays live on its own.
        CanvasController.Ins.BtnFire.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        CanvasController.Ins.BtnFire.enabled = true;
        CanvasController.Ins.BtnJump.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        CanvasController.Ins.BtnJump.enabled = true;
        CanvasController.Ins.BtnSwap.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        CanvasController.Ins.BtnSwap.enabled = true;
        CanvasController.Ins.BtnBomb.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        CanvasController.Ins.BtnBomb.enabled = true;
        CanvasController.Ins.BtnUp.enabled = true;
        CanvasController.Ins.BtnRight.enabled = true;
        CanvasController.Ins.BtnLeft.enabled = true;
        CanvasController.Ins.BtnSkipTut1.SetActive(false);
    }

    /// <summary>
    /// Home-screen step that points at the campaign button and makes it the only interactable one
    /// among the listed home buttons.
    /// </summary>
    public void Tut1Step1()
    {
        // Once Step reaches 10 (finished or skipped), the part 1 steps do nothing, so playing the
        // level again does not lock the controls.
        if (Step >= 10) return;

        Step = 1;

        // Written at once so that a restart resumes from here and OnEnable can judge progress from
        // it.
        PlayerPrefs.SetInt("StepTutorial", Step);

        HomeCtrl.Ins.HandTutorial.SetActive(true);
        // The offset is in world units, placing the hand down and to the left of the button.
        HomeCtrl.Ins.HandTutorial.transform.position = HomeCtrl.Ins.BtnCampaign.transform.position + new UnityEngine.Vector3(-0.5f, -0.5f);

        HomeCtrl.Ins.BtnStarChest.interactable = false;
        HomeCtrl.Ins.BtnOnlineGift.interactable = false;
        HomeCtrl.Ins.BtnAddCoin.interactable = false;
        HomeCtrl.Ins.BtnAddGem.interactable = false;
        HomeCtrl.Ins.BtnSetting.interactable = false;
        HomeCtrl.Ins.BtnCampaign.interactable = true;
        HomeCtrl.Ins.BtnBoss.interactable = false;
        HomeCtrl.Ins.BtnTournament.interactable = false;
        HomeCtrl.Ins.BtnWeapon.interactable = false;
        HomeCtrl.Ins.BtnProcessing.interactable = false;
        HomeCtrl.Ins.BtnHero.interactable = false;
        HomeCtrl.Ins.BtnShop.interactable = false;
        HomeCtrl.Ins.BtnRate.interactable = false;
        HomeCtrl.Ins.BtnAchievement.interactable = false;
        HomeCtrl.Ins.BtnDailyGift.interactable = false;
        HomeCtrl.Ins.BtnDailyQuest.interactable = false;
        HomeCtrl.Ins.BtnLeaderBoard.interactable = false;
    }

    /// <summary>
    /// First in-level step. Only the right-move control stays enabled, and the skip button appears
    /// from this point on.
    /// </summary>
    public void Tut1Step2()
    {
        if (Step >= 10) return;

        Step = 2;

        PlayerPrefs.SetInt("StepTutorial", Step);

        CanvasController.Ins.HandTutorial.SetActive(true);
        // The hand sits directly on the right button, with no offset.
        CanvasController.Ins.HandTutorial.transform.position = CanvasController.Ins.BtnRight.transform.position;

        CanvasController.Ins.BtnPause.enabled = false;
        CanvasController.Ins.BtnFire.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnFire.enabled = false;
        CanvasController.Ins.BtnJump.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnJump.enabled = false;
        CanvasController.Ins.BtnSwap.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnSwap.enabled = false;
        CanvasController.Ins.BtnBomb.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnBomb.enabled = false;
        CanvasController.Ins.BtnUp.enabled = false;
        CanvasController.Ins.BtnRight.enabled = true;
        CanvasController.Ins.BtnLeft.enabled = false;
        CanvasController.Ins.BtnSkipTut1.SetActive(true);
    }

    /// <summary>
    /// Teaches firing: Fire is the only control enabled.
    /// </summary>
    public void Tut1Step3()
    {
        if (Step >= 10) return;

        Step = 3;

        PlayerPrefs.SetInt("StepTutorial", Step);

        CanvasController.Ins.HandTutorial.SetActive(true);
        // Same offset that Tut1Step7 uses for its second hand on Fire.
        CanvasController.Ins.HandTutorial.transform.position = CanvasController.Ins.BtnFire.transform.position + new UnityEngine.Vector3(-2f, 1f);

        CanvasController.Ins.BtnPause.enabled = false;
        CanvasController.Ins.BtnFire.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        CanvasController.Ins.BtnFire.enabled = true;
        CanvasController.Ins.BtnJump.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnJump.enabled = false;
        CanvasController.Ins.BtnSwap.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnSwap.enabled = false;
        CanvasController.Ins.BtnBomb.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnBomb.enabled = false;
        CanvasController.Ins.BtnUp.enabled = false;
        CanvasController.Ins.BtnRight.enabled = false;
        CanvasController.Ins.BtnLeft.enabled = false;
    }

    /// <summary>
    /// Shows two markers at once, on Right and on Jump, and enables Right, Fire and Jump.
    /// </summary>
    public void Tut1Step4()
    {
        if (Step >= 10) return;

        Step = 4;

        PlayerPrefs.SetInt("StepTutorial", Step);

        CanvasController.Ins.HandTutorial.SetActive(true);
        CanvasController.Ins.HandTutorial.transform.position = CanvasController.Ins.BtnRight.transform.position;

        CanvasController.Ins.HandTutorial2.SetActive(true);
        CanvasController.Ins.HandTutorial2.transform.position = CanvasController.Ins.BtnJump.transform.position + new UnityEngine.Vector3(-2f, 0.7f);

        CanvasController.Ins.BtnPause.enabled = false;
        CanvasController.Ins.BtnFire.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        CanvasController.Ins.BtnFire.enabled = true;
        CanvasController.Ins.BtnJump.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        CanvasController.Ins.BtnJump.enabled = true;
        CanvasController.Ins.BtnSwap.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnSwap.enabled = false;
        CanvasController.Ins.BtnBomb.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnBomb.enabled = false;
        CanvasController.Ins.BtnUp.enabled = false;
        CanvasController.Ins.BtnRight.enabled = true;
        CanvasController.Ins.BtnLeft.enabled = false;
    }

    /// <summary>
    /// Hides the first hand and points the second at Bomb. Only Bomb and Right are enabled.
    /// </summary>
    public void Tut1Step5()
    {
        if (Step >= 10) return;

        Step = 5;

        PlayerPrefs.SetInt("StepTutorial", Step);

        CanvasController.Ins.HandTutorial.SetActive(false);

        CanvasController.Ins.HandTutorial2.SetActive(true);
        CanvasController.Ins.HandTutorial2.transform.position = CanvasController.Ins.BtnBomb.transform.position + new UnityEngine.Vector3(-1.3f, 0);

        CanvasController.Ins.BtnPause.enabled = false;
        CanvasController.Ins.BtnFire.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnFire.enabled = false;
        CanvasController.Ins.BtnJump.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnJump.enabled = false;
        CanvasController.Ins.BtnSwap.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnSwap.enabled = false;
        CanvasController.Ins.BtnBomb.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        CanvasController.Ins.BtnBomb.enabled = true;
        CanvasController.Ins.BtnUp.enabled = false;
        CanvasController.Ins.BtnRight.enabled = true;
        CanvasController.Ins.BtnLeft.enabled = false;
    }

    /// <summary>
    /// Switches from hand markers to the in-world arrow held by BGController.Instance. Fire, Jump,
    /// Bomb and Right are live and Swap, Up, Left and Pause stay off.
    /// </summary>
    public void Tut1Step6()
    {
        if (Step >= 10) return;

        Step = 6;

        PlayerPrefs.SetInt("StepTutorial", Step);

        CanvasController.Ins.HandTutorial.SetActive(false);
        CanvasController.Ins.HandTutorial2.SetActive(false);

        BGController.Instance.Arrow.SetActive(true);

        CanvasController.Ins.BtnPause.enabled = false;
        CanvasController.Ins.BtnFire.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        CanvasController.Ins.BtnFire.enabled = true;
        CanvasController.Ins.BtnJump.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        CanvasController.Ins.BtnJump.enabled = true;
        CanvasController.Ins.BtnSwap.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnSwap.enabled = false;
        CanvasController.Ins.BtnBomb.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        CanvasController.Ins.BtnBomb.enabled = true;
        CanvasController.Ins.BtnUp.enabled = false;
        CanvasController.Ins.BtnRight.enabled = true;
        CanvasController.Ins.BtnLeft.enabled = false;
    }

    /// <summary>
    /// Points at Up and Fire, hides the arrow again, and enables only those two controls.
    /// </summary>
    public void Tut1Step7()
    {
        if (Step >= 10) return;

        Step = 7;

        PlayerPrefs.SetInt("StepTutorial", Step);

        CanvasController.Ins.HandTutorial.SetActive(true);
        CanvasController.Ins.HandTutorial.transform.position = CanvasController.Ins.BtnUp.transform.position + new UnityEngine.Vector3(-2f, 0.5f);

        CanvasController.Ins.HandTutorial2.SetActive(true);
        CanvasController.Ins.HandTutorial2.transform.position = CanvasController.Ins.BtnFire.transform.position + new UnityEngine.Vector3(-2f, 1f);

        BGController.Instance.Arrow.SetActive(false);

        CanvasController.Ins.BtnPause.enabled = false;
        CanvasController.Ins.BtnFire.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        CanvasController.Ins.BtnFire.enabled = true;
        CanvasController.Ins.BtnJump.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnJump.enabled = false;
        CanvasController.Ins.BtnSwap.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnSwap.enabled = false;
        CanvasController.Ins.BtnBomb.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnBomb.enabled = false;
        CanvasController.Ins.BtnUp.enabled = true;
        CanvasController.Ins.BtnRight.enabled = false;
        CanvasController.Ins.BtnLeft.enabled = false;
    }

    /// <summary>
    /// Freezes all gameplay controls and leaves only Pause enabled, so the player's next input is
    /// opening the pause popup.
    /// </summary>
    public void Tut1Step8()
    {
        if (Step >= 10) return;

        Step = 8;

        PlayerPrefs.SetInt("StepTutorial", Step);

        CanvasController.Ins.HandTutorial.SetActive(true);
        CanvasController.Ins.HandTutorial.transform.position = CanvasController.Ins.BtnPause.transform.position + new UnityEngine.Vector3(-1f, -1f);

        CanvasController.Ins.HandTutorial2.SetActive(false);

        BGController.Instance.Arrow.SetActive(false);

        CanvasController.Ins.BtnPause.enabled = true;
        CanvasController.Ins.BtnFire.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnFire.enabled = false;
        CanvasController.Ins.BtnJump.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnJump.enabled = false;
        CanvasController.Ins.BtnSwap.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnSwap.enabled = false;
        CanvasController.Ins.BtnBomb.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
        CanvasController.Ins.BtnBomb.enabled = false;
        CanvasController.Ins.BtnUp.enabled = false;
        CanvasController.Ins.BtnRight.enabled = false;
        CanvasController.Ins.BtnLeft.enabled = false;
    }

    /// <summary>
    /// Called once the pause popup is up. All of its buttons are disabled first, and the coroutine
    /// then enables only Exit. The coroutine runs on this persistent object, so it does not depend
    /// on the popup's own lifetime.
    /// </summary>
    public void Tut1Step9()
    {
        if (Step >= 10) return;

        Step = 9;

        PlayerPrefs.SetInt("StepTutorial", Step);

        PopupPauseCtrl.Ins.BtnExit.enabled = false;
        PopupPauseCtrl.Ins.BtnMenu.enabled = false;
        PopupPauseCtrl.Ins.BtnReplay.enabled = false;
        PopupPauseCtrl.Ins.BtnSound.enabled = false;
        PopupPauseCtrl.Ins.BtnMusic.enabled = false;

        StartCoroutine(WaitTut1Step9());
    }

    /// <summary>
    /// Waits two seconds, then shows the popup's hand on Exit and makes Exit the only enabled popup
    /// button.
    /// </summary>
    private IEnumerator WaitTut1Step9()
    {
        // Uses unscaled real time, so the wait still ends if Time.timeScale is 0 while the popup
        // is open.
        yield return new WaitForSecondsRealtime(2);

        PopupPauseCtrl.Ins.HandTutorial.SetActive(true);
        PopupPauseCtrl.Ins.HandTutorial.transform.position = PopupPauseCtrl.Ins.BtnExit.transform.position + new UnityEngine.Vector3(-1f, -1f);

        PopupPauseCtrl.Ins.BtnExit.enabled = true;
        PopupPauseCtrl.Ins.BtnMenu.enabled = false;
        PopupPauseCtrl.Ins.BtnReplay.enabled = false;
        PopupPauseCtrl.Ins.BtnSound.enabled = false;
        PopupPauseCtrl.Ins.BtnMusic.enabled = false;
    }

    /// <summary>
    /// Marks part 1 as played through: it shows the feedback text and restores every gameplay
    /// control. From here on the guarded Tut1 steps return early.
    /// </summary>
    public void Tut1Step10()
    {
        if (Step >= 10) return;

        Step = 10;

        PlayerPrefs.SetInt("StepTutorial", Step);

        CanvasController.Ins.TxtExcellent.gameObject.SetActive(true);
        // The text fades in over 0.5 s, stays 1 s (the delay on the second tween), fades out over
        // 0.5 s and is then deactivated, about 2 s in total.
        CanvasController.Ins.TxtExcellent.DOFade(1f, 0.5f).SetEase(Ease.Linear).OnComplete(new TweenCallback(() =>
        {
            CanvasController.Ins.TxtExcellent.DOFade(0f, 0.5f).SetEase(Ease.Linear).SetDelay(1f).OnComplete(new TweenCallback(() =>
            {
                CanvasController.Ins.TxtExcellent.gameObject.SetActive(false);
            }));
        }));

        CanvasController.Ins.HandTutorial.SetActive(false);
        CanvasController.Ins.HandTutorial2.SetActive(false);

        BGController.Instance.Arrow.SetActive(false);

        CanvasController.Ins.BtnPause.enabled = true;
        CanvasController.Ins.BtnFire.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        CanvasController.Ins.BtnFire.enabled = true;
        CanvasController.Ins.BtnJump.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        CanvasController.Ins.BtnJump.enabled = true;
        CanvasController.Ins.BtnSwap.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        CanvasController.Ins.BtnSwap.enabled = true;
        CanvasController.Ins.BtnBomb.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = true;
        CanvasController.Ins.BtnBomb.enabled = true;
        CanvasController.Ins.BtnUp.enabled = true;
        CanvasController.Ins.BtnRight.enabled = true;
        CanvasController.Ins.BtnLeft.enabled = true;
    }

    /// <summary>
    /// Has no step guard, so it runs even after step 10. On the win popup it leaves only Menu
    /// enabled and hides the video button's GameObject.
    /// </summary>
    public void Tut1Step11()
    {
        Step = 11;

        PlayerPrefs.SetInt("StepTutorial", Step);

        PopupWinCtrl.Ins.HandTutorial.SetActive(true);
        PopupWinCtrl.Ins.HandTutorial.transform.position = PopupWinCtrl.Ins.BtnMenu.transform.position + new UnityEngine.Vector3(-1f, -1f);

        PopupWinCtrl.Ins.BtnMenu.enabled = true;
        PopupWinCtrl.Ins.BtnNext.enabled = false;
        PopupWinCtrl.Ins.BtnVideo.gameObject.SetActive(false);
        PopupWinCtrl.Ins.BtnReplay.enabled = false;
    }

    /// <summary>
    /// Ends part 1. The step 12 written first is overwritten at once by the reset to 0 that follows
    /// the move to part 2.
    /// </summary>
    public void Tut1Step12()
    {
        Step = 12;

        PlayerPrefs.SetInt("StepTutorial", Step);

        PlayerPrefs.SetInt("Tutorial", 2);

        Step = 0;

        PlayerPrefs.SetInt("StepTutorial", Step);
    }
    #endregion

    #region TUTORIAL 2
    /// <summary>
    /// Part 2 begins on the home screen with the daily gift button as the only interactable target.
    /// </summary>
    public void Tut2Step1()
    {
        Step = 1;

        PlayerPrefs.SetInt("StepTutorial", Step);

        HomeCtrl.Ins.HandTutorial.SetActive(true);
        HomeCtrl.Ins.HandTutorial.transform.position = HomeCtrl.Ins.BtnDailyGift.transform.position + new UnityEngine.Vector3(-0.5f, -0.5f);

        HomeCtrl.Ins.BtnStarChest.interactable = false;
        HomeCtrl.Ins.BtnOnlineGift.interactable = false;
        HomeCtrl.Ins.BtnAddCoin.interactable = false;
        HomeCtrl.Ins.BtnAddGem.interactable = false;
        HomeCtrl.Ins.BtnSetting.interactable = false;
        HomeCtrl.Ins.BtnCampaign.interactable = false;
        HomeCtrl.Ins.BtnBoss.interactable = false;
        HomeCtrl.Ins.BtnTournament.interactable = false;
        HomeCtrl.Ins.BtnWeapon.interactable = false;
        HomeCtrl.Ins.BtnProcessing.interactable = false;
        HomeCtrl.Ins.BtnHero.interactable = false;
        HomeCtrl.Ins.BtnShop.interactable = false;
        HomeCtrl.Ins.BtnRate.interactable = false;
        HomeCtrl.Ins.BtnAchievement.interactable = false;
        HomeCtrl.Ins.BtnDailyGift.interactable = true;
        HomeCtrl.Ins.BtnDailyQuest.interactable = false;
        HomeCtrl.Ins.BtnLeaderBoard.interactable = false;
    }

    /// <summary>
    /// Moves the hand to the achievement button and makes that button the only interactable one.
    /// </summary>
    public void Tut2Step2()
    {
        Step = 2;

        PlayerPrefs.SetInt("StepTutorial", Step);

        HomeCtrl.Ins.HandTutorial.SetActive(true);
        HomeCtrl.Ins.HandTutorial.transform.position = HomeCtrl.Ins.BtnAchievement.transform.position + new UnityEngine.Vector3(-0.5f, -0.5f);

        HomeCtrl.Ins.BtnStarChest.interactable = false;
        HomeCtrl.Ins.BtnOnlineGift.interactable = false;
        HomeCtrl.Ins.BtnAddCoin.interactable = false;
        HomeCtrl.Ins.BtnAddGem.interactable = false;
        HomeCtrl.Ins.BtnSetting.interactable = false;
        HomeCtrl.Ins.BtnCampaign.interactable = false;
        HomeCtrl.Ins.BtnBoss.interactable = false;
        HomeCtrl.Ins.BtnTournament.interactable = false;
        HomeCtrl.Ins.BtnWeapon.interactable = false;
        HomeCtrl.Ins.BtnProcessing.interactable = false;
        HomeCtrl.Ins.BtnHero.interactable = false;
        HomeCtrl.Ins.BtnShop.interactable = false;
        HomeCtrl.Ins.BtnRate.interactable = false;
        HomeCtrl.Ins.BtnAchievement.interactable = true;
        HomeCtrl.Ins.BtnDailyGift.interactable = false;
        HomeCtrl.Ins.BtnDailyQuest.interactable = false;
        HomeCtrl.Ins.BtnLeaderBoard.interactable = false;
    }

    /// <summary>
    /// The hand is reparented under the given transform and placed 50 units down-left in that
    /// parent's local space, so it follows the target. The achievement screen's Exit is disabled
    /// until the next step.
    /// </summary>
    public void Tut2Step3(UnityEngine.Transform trns)
    {
        Step = 3;

        PlayerPrefs.SetInt("StepTutorial", Step);

        CanvasAchievement.Ins.HandTutorial.SetActive(true);
        // SetParent keeps the world position, but localPosition is overwritten on the next line,
        // so only the local offset matters.
        CanvasAchievement.Ins.HandTutorial.transform.SetParent(trns);
        // The Vector2 is widened to a Vector3 with z set to 0.
        CanvasAchievement.Ins.HandTutorial.transform.localPosition = UnityEngine.Vector2.zero + new UnityEngine.Vector2(-50, -50);

        CanvasAchievement.Ins.BtnExit.enabled = false;
    }

    /// <summary>
    /// Moves the hand under the achievement Exit button and re-enables Exit. Here the offset is
    /// applied in world units, unlike the local offset in the previous step.
    /// </summary>
    public void Tut2Step4()
    {
        Step = 4;

        PlayerPrefs.SetInt("StepTutorial", Step);

        CanvasAchievement.Ins.HandTutorial.SetActive(true);
        CanvasAchievement.Ins.HandTutorial.transform.SetParent(CanvasAchievement.Ins.BtnExit.transform);
        CanvasAchievement.Ins.HandTutorial.transform.position = CanvasAchievement.Ins.BtnExit.transform.position + new UnityEngine.Vector3(-0.5f, -0.5f);

        CanvasAchievement.Ins.BtnExit.enabled = true;
    }

    /// <summary>
    /// Back on the home screen, points at campaign with every other listed button non-interactable,
    /// the same layout as Tut1Step1.
    /// </summary>
    public void Tut2Step5()
    {
        Step = 5;

        PlayerPrefs.SetInt("StepTutorial", Step);

        HomeCtrl.Ins.HandTutorial.SetActive(true);
        HomeCtrl.Ins.HandTutorial.transform.position = HomeCtrl.Ins.BtnCampaign.transform.position + new UnityEngine.Vector3(-0.5f, -0.5f);

        HomeCtrl.Ins.BtnStarChest.interactable = false;
        HomeCtrl.Ins.BtnOnlineGift.interactable = false;
        HomeCtrl.Ins.BtnAddCoin.interactable = false;
        HomeCtrl.Ins.BtnAddGem.interactable = false;
        HomeCtrl.Ins.BtnSetting.interactable = false;
        HomeCtrl.Ins.BtnCampaign.interactable = true;
        HomeCtrl.Ins.BtnBoss.interactable = false;
        HomeCtrl.Ins.BtnTournament.interactable = false;
        HomeCtrl.Ins.BtnWeapon.interactable = false;
        HomeCtrl.Ins.BtnProcessing.interactable = false;
        HomeCtrl.Ins.BtnHero.interactable = false;
        HomeCtrl.Ins.BtnShop.interactable = false;
        HomeCtrl.Ins.BtnRate.interactable = false;
        HomeCtrl.Ins.BtnAchievement.interactable = false;
        HomeCtrl.Ins.BtnDailyGift.interactable = false;
        HomeCtrl.Ins.BtnDailyQuest.interactable = false;
        HomeCtrl.Ins.BtnLeaderBoard.interactable = false;
    }

    /// <summary>
    /// On the level-select screen, parents the hand to the given item and disables Exit, Play and
    /// the three difficulty buttons, so only that item is left to tap.
    /// </summary>
    public void Tut2Step6(UnityEngine.Transform trns)
    {
        Step = 6;

        PlayerPrefs.SetInt("StepTutorial", Step);

        SelectLvCtrl.Ins.HandTutorial.SetActive(true);
        SelectLvCtrl.Ins.HandTutorial.transform.SetParent(trns);
        SelectLvCtrl.Ins.HandTutorial.transform.localPosition = UnityEngine.Vector2.zero + new UnityEngine.Vector2(-50, -50);

        SelectLvCtrl.Ins.BtnExit.enabled = false;
        SelectLvCtrl.Ins.BtnPlay.enabled = false;
        SelectLvCtrl.Ins.BtnCrazy.enabled = false;
        SelectLvCtrl.Ins.BtnNormal.enabled = false;
        SelectLvCtrl.Ins.BtnHard.enabled = false;
    }
    /// <summary>
    /// Moves the hand under Play with the same local offset and enables Play only. The difficulty
    /// buttons stay disabled.
    /// </summary>
    public void Tut2Step7()
    {
        Step = 7;

        PlayerPrefs.SetInt("StepTutorial", Step);

        SelectLvCtrl.Ins.HandTutorial.SetActive(true);
        SelectLvCtrl.Ins.HandTutorial.transform.SetParent(SelectLvCtrl.Ins.BtnPlay.transform);
        SelectLvCtrl.Ins.HandTutorial.transform.localPosition = UnityEngine.Vector2.zero + new UnityEngine.Vector2(-50, -50);

        SelectLvCtrl.Ins.BtnExit.enabled = false;
        SelectLvCtrl.Ins.BtnPlay.enabled = true;
        SelectLvCtrl.Ins.BtnCrazy.enabled = false;
        SelectLvCtrl.Ins.BtnNormal.enabled = false;
        SelectLvCtrl.Ins.BtnHard.enabled = false;
    }

    /// <summary>
    /// Ends part 2: "Tutorial" becomes 3 and the step resets to 0.
    /// </summary>
    public void Tut2Step8()
    {
        Step = 8;

        PlayerPrefs.SetInt("StepTutorial", Step);

        PlayerPrefs.SetInt("Tutorial", 3);

        Step = 0;

        PlayerPrefs.SetInt("StepTutorial", Step);
    }
    #endregion

    #region TUTORIAL 3
    /// <summary>
    /// Part 3 starts on the win popup. Here the other buttons are hidden through their GameObjects
    /// instead of being disabled, and the upgrade shortcut is shown.
    /// </summary>
    public void Tut3Step1()
    {
        Step = 1;

        PlayerPrefs.SetInt("StepTutorial", Step);

        PopupWinCtrl.Ins.HandTutorial.SetActive(true);
        // A larger offset than elsewhere (1.5 world units).
        PopupWinCtrl.Ins.HandTutorial.transform.position = PopupWinCtrl.Ins.BtnGotoUpgrade.transform.position + new UnityEngine.Vector3(-1.5f, -1.5f);

        PopupWinCtrl.Ins.BtnMenu.gameObject.SetActive(false);
        PopupWinCtrl.Ins.BtnNext.gameObject.SetActive(false);
        PopupWinCtrl.Ins.BtnVideo.gameObject.SetActive(false);
        PopupWinCtrl.Ins.BtnReplay.gameObject.SetActive(false);

        PopupWinCtrl.Ins.BtnGotoUpgrade.gameObject.SetActive(true);
    }

    /// <summary>
    /// Spawns the weapon screen from the Resources prefab. Tut3Step3 relies on CanvasWeapon.Ins, so
    /// it must be called only after that instance exists.
    /// </summary>
    public void Tut3Step2()
    {
        Step = 2;

        PlayerPrefs.SetInt("StepTutorial", Step);

        UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/CanvasWeapon") as UnityEngine.GameObject);
    }

    /// <summary>
    /// Points at the weapon upgrade button. Covers 1 and 2 are shown and covers 3 and 4 are hidden.
    /// </summary>
    public void Tut3Step3()
    {
        Step = 3;

        PlayerPrefs.SetInt("StepTutorial", Step);

        CanvasWeapon.Ins.HandTutorial.SetActive(true);
        CanvasWeapon.Ins.HandTutorial.transform.position = CanvasWeapon.Ins.BtnUpgrade.transform.position + new UnityEngine.Vector3(-0.5f, -0.5f);

        CanvasWeapon.Ins.ImgCover1.SetActive(true);
        CanvasWeapon.Ins.ImgCover2.SetActive(true);
        CanvasWeapon.Ins.ImgCover3.SetActive(false);
        CanvasWeapon.Ins.ImgCover4.SetActive(false);
    }

    /// <summary>
    /// Points at the weapon screen's Exit and inverts the cover set: 1 and 2 are hidden and 3 and 4
    /// are shown.
    /// </summary>
    public void Tut3Step4()
    {
        Step = 4;

        PlayerPrefs.SetInt("StepTutorial", Step);

        CanvasWeapon.Ins.HandTutorial.SetActive(true);
        CanvasWeapon.Ins.HandTutorial.transform.position = CanvasWeapon.Ins.BtnExit.transform.position + new UnityEngine.Vector3(-0.5f, -0.5f);

        CanvasWeapon.Ins.ImgCover1.SetActive(false);
        CanvasWeapon.Ins.ImgCover2.SetActive(false);
        CanvasWeapon.Ins.ImgCover3.SetActive(true);
        CanvasWeapon.Ins.ImgCover4.SetActive(true);
    }

    /// <summary>
    /// Ends part 3: "Tutorial" becomes 4 and the step resets to 0.
    /// </summary>
    public void Tut3Step5()
    {
        Step = 5;

        PlayerPrefs.SetInt("StepTutorial", Step);

        PlayerPrefs.SetInt("Tutorial", 4);

        Step = 0;

        PlayerPrefs.SetInt("StepTutorial", Step);
    }
    #endregion

    #region TUTORIAL 4
    /// <summary>
    /// Part 4 starts on the lose popup. The main and replay GameObjects are hidden, leaving the
    /// improve-hero button as the only choice.
    /// </summary>
    public void Tut4Step1()
    {
        Step = 1;

        PlayerPrefs.SetInt("StepTutorial", Step);

        PopupLose.Ins.HandTutorial.SetActive(true);
        PopupLose.Ins.HandTutorial.transform.position = PopupLose.Ins.BtnImproveHero.transform.position + new UnityEngine.Vector3(-0.5f, -0.5f);

        PopupLose.Ins.BtnMain.SetActive(false);
        PopupLose.Ins.BtnReplay.SetActive(false);
        PopupLose.Ins.BtnImproveHero.SetActive(true);
    }

    /// <summary>
    /// Spawns the hero screen from its Resources prefab. The next step goes through
    /// HeroController.Ins, so that instance must exist before Tut4Step3 runs.
    /// </summary>
    public void Tut4Step2()
    {
        Step = 2;
        
        PlayerPrefs.SetInt("StepTutorial", Step);

        UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/CanvasHero") as UnityEngine.GameObject);
    }

    /// <summary>
    /// Same layout as Tut3Step3 but on the hero screen: the hand is on the coin upgrade button and
    /// covers 1 and 2 are shown.
    /// </summary>
    public void Tut4Step3()
    {
        Step = 3;

        PlayerPrefs.SetInt("StepTutorial", Step);

        HeroController.Ins.HandTutorial.SetActive(true);
        HeroController.Ins.HandTutorial.transform.position = HeroController.Ins.BtnUpgradeCoin.transform.position + new UnityEngine.Vector3(-0.5f, -0.5f);

        HeroController.Ins.ImgCover1.SetActive(true);
        HeroController.Ins.ImgCover2.SetActive(true);
        HeroController.Ins.ImgCover3.SetActive(false);
        HeroController.Ins.ImgCover4.SetActive(false);
    }

    /// <summary>
    /// Points at the hero screen's Exit and swaps the covers as in Tut3Step4.
    /// </summary>
    public void Tut4Step4()
    {
        Step = 4;

        PlayerPrefs.SetInt("StepTutorial", Step);

        HeroController.Ins.HandTutorial.SetActive(true);
        HeroController.Ins.HandTutorial.transform.position = HeroController.Ins.BtnExit.transform.position + new UnityEngine.Vector3(-0.5f, -0.5f);

        HeroController.Ins.ImgCover1.SetActive(false);
        HeroController.Ins.ImgCover2.SetActive(false);
        HeroController.Ins.ImgCover3.SetActive(true);
        HeroController.Ins.ImgCover4.SetActive(true);
    }

    /// <summary>
    /// Ends part 4 with "Tutorial" at 5, which no OnEnable branch matches, so there is no further
    /// reconciliation.
    /// </summary>
    public void Tut4Step5()
    {
        Step = 5;

        PlayerPrefs.SetInt("StepTutorial", Step);

        PlayerPrefs.SetInt("Tutorial", 5);

        Step = 0;

        PlayerPrefs.SetInt("StepTutorial", Step);
    }
    #endregion
}

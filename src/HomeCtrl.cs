/*
 * Drives the home screen of the game: it shows the current hero's profile and currencies, hands
 * out online, daily, star-chest and material-box rewards, and lights warning badges when an
 * upgrade, craft or achievement is ready. Almost all state lives in PlayerPrefs keys and in lists
 * on DataController, DailyGift, AchievementCtrl and similar singletons, so OnEnable starts
 * coroutines that wait for each singleton's data before touching it. Reward flows share one shape:
 * a button or Spine animation event grants the reward and saves it, a popup scales in with
 * DOTween, and a delayed Invoke hides it three seconds later. Menu buttons mostly instantiate a
 * canvas prefab from Resources, play a click sound and log an analytics event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Spine.Unity;
using Spine;
using Firebase.Analytics;

public class HomeCtrl : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake, so other screens reach this instance through HomeCtrl.Ins; the
    /// most recently awakened instance wins.
    /// </summary>
    public static HomeCtrl Ins;

    public Text TxtNameHero;
    public Text TxtLevelHero;
    public Text TxtExp;
    public Text TxtGem;
    public Text TxtCoin;
    public GameObject GroupMid;
    public GameObject GroupBot;

    /// <summary>
    /// Avatar sprites indexed directly by the IdPlayer value that SetInfo reads.
    /// </summary>
    public List<Sprite> LstAvaPlayer;
    public Image ImgAvaPlayer;

    public SkeletonGraphic Ske;
    public Transform LightBtnShop;

    /// <summary>
    /// Images that OuterRoutine fades in and out forever, each one starting half a second after the
    /// previous one.
    /// </summary>
    public List<Image> LstOuter;
    public Text TxtTest;

    public GameObject GroupChest;
    public SkeletonGraphic AnimChest;

    /// <summary>
    /// Star-chest reward icons: OpenChest uses index 0 for coins, 1 for gems, 2 for grenades and 3
    /// for experience.
    /// </summary>
    public List<Sprite> LstImgGiftChest;
    /// <summary>
    /// Material icons indexed by material id, shared by the material box, the star chest and the
    /// material reward cases.
    /// </summary>
    public List<Sprite> LstImgMaterial;
    public Image ImgGiftChest;
    public Text TxtCountGift;

    public SkeletonDataAsset SkeStarChest;

    public ParticleSystem Eff;
    public ParticleSystem EffDown;

    public Image WarningWeapon;
    public Image WarningProcessing;
    public Image WarningHero;

    public SkeletonAnimation Intro;
    public GameObject PanelIntro;

    public GameObject WarningAcm;
    public GameObject HandTutorial;

    public Button BtnStarChest;
    public Button BtnOnlineGift;
    public Button BtnAddCoin;
    public Button BtnAddGem;
    public Button BtnSetting;
    public Button BtnCampaign;
    public Button BtnBoss;
    public Button BtnTournament;
    public Button BtnWeapon;
    public Button BtnProcessing;
    public Button BtnHero;
    public Button BtnShop;
    public Button BtnRate;
    public Button BtnAchievement;
    public Button BtnDailyGift;
    public Button BtnDailyQuest;
    public Button BtnLeaderBoard;

    public bool CanClaimDailyQuest;

    public GameObject WarninDailyQuest;

    public Text TxtTimeOnlineGift;
    public GameObject WarningOnlineGift;
    public GameObject GroupGiftOnline;
    public Text TxtCountOnlineGift;
    public Image ImgOnlineGift;
    /// <summary>
    /// Online-gift icons indexed by IdGift minus one, so IdGift 1 (coins) uses entry 0 and IdGift 2
    /// (gems) uses entry 1.
    /// </summary>
    public List<Sprite> LstImgOnlineGift;

    public Image ImgBtnDailyGift;
    public GameObject WarningGift;
    public GameObject GroupRewardDaily;
    public GameObject RewardGift;
    public Image ImgGiftDaily;
    public Text TxtCountGiftDaily;
    /// <summary>
    /// Daily-gift icons indexed by gift type minus one; types 1, 2, 3 and 5 read entries 0, 1, 2
    /// and 4, while type 4 opens the material box and uses none.
    /// </summary>
    public List<Sprite> LstImgDailyGift;

    public SkeletonGraphic BoxMaterial;
    public GameObject GroupBoxMaterial;

    public Image ImgBoxMat1;
    public Image ImgBoxMat2;
    public Image ImgBoxMat3;

    public Text NumBoxMat1;
    public Text NumBoxMat2;
    public Text NumBoxMat3;

    public GameObject GroupBoxMatReward;

    public GameObject BtnSkip;

    public Text TxtStarChest;
    public Image BtnChest;

    /// <summary>
    /// Sprites that CheckStarChest swaps in to mark the star chest as ready (on) or not yet
    /// reachable (off).
    /// </summary>
    public Sprite ChestOn;
    public Sprite ChestOff;

    private void Awake()
    {
        Ins = this;
    }

    private void OnEnable()
    {
        // Delayed by one second so AchievementCtrl.Ins has time to appear; CheckAchievement reads
        // it with no null check.
        Invoke("CheckAchievement",1f);

        // This write happens before any coroutine below reads the Tutorial key, so WaitTutorial,
        // ClaimGiftDaily and BtnCampaignOnClick see 10 unless other code rewrites the key in
        // between.
        PlayerPrefs.SetInt("Tutorial", 10);

        // Marks that the home screen has been shown once; the flag goes from 0 to 1 here and this
        // class never resets it.
        if(PlayerPrefs.GetInt("First",0) == 0)
        {
            PlayerPrefs.SetInt("First", 1);
        }

        StartCoroutine(WaitData());
        StartCoroutine(WaitSke());
        Invoke("MoveLightBtnShop", Random.Range(3, 5));
        StartCoroutine(OuterRoutine());
        // Every reward overlay starts hidden, so a re-enabled home screen never shows a popup left
        // over from an earlier visit.
        GroupChest.gameObject.SetActive(false);
        AnimChest.gameObject.SetActive(false);
        ImgGiftChest.gameObject.SetActive(false);
        Intro.gameObject.SetActive(false);
        PanelIntro.SetActive(false);
        // Intro stays 0 until the intro finishes or is skipped, and both paths also load the first
        // stage, so the branch below runs for a first-time player only. Returning players get
        // music, the leaderboard wait and the tutorial check instead.
        if(PlayerPrefs.GetInt("Intro",0) == 0)
        {
            Intro.gameObject.SetActive(true);
            PanelIntro.SetActive(true);
            BtnSkip.SetActive(true);
            StartCoroutine(WaitAnimIntro());
        }
        else
        {
            StartCoroutine(WaitSound());
            StartCoroutine(WaitLeaderBoard());
            StartCoroutine(WaitTutorial());
        }

        // These four waits run on both branches, so the badges and the gift buttons get set up
        // even while the intro is playing.
        StartCoroutine(WaitAcm());
        StartCoroutine(WaitDailyGift());
        StartCoroutine(WaitDataOnlineGift());
        StartCoroutine(WaitDataDailyQuest());

    }

    IEnumerator WaitDataDailyQuest()
    {
        // Waits until the quest list holds exactly five entries, so a partly loaded list never
        // starts the repeating check.
        yield return new WaitUntil(() => DailyQuest.Ins && DailyQuest.Ins.LstDailyQuest.Count == 5);
        InvokeRepeating("CheckDailyQuestComplete", 0, 1f);
    }

    public void CheckDailyQuestComplete()
    {
        // The badge shows while some quest has reached its target and is not yet collected.
        CanClaimDailyQuest = false;
        for (int i = 0; i < DailyQuest.Ins.LstDailyQuest.Count; i++)
        {
            DailyQuestCollect quest = DailyQuest.Ins.LstDailyQuest[i];
            if (!quest.IsCollected && (quest.IsComplete || DailyQuest.Ins.CheckValueCollect(quest.IdCollect, quest.ValueNeed) >= quest.ValueCollect))
            {
                CanClaimDailyQuest = true;
            }
        }
        WarninDailyQuest.SetActive(CanClaimDailyQuest);
    }

    IEnumerator WaitTutorial()
    {
        // Runs only once Tutorial reports IsDone. Values 3 and 4 also need tutorial Step 1, and
        // they hide the middle and bottom groups so the tutorial owns the screen.
        yield return new WaitUntil(() => Tutorial.Ins && Tutorial.Ins.IsDone);

        if(PlayerPrefs.GetInt("Tutorial", 1) == 2)
        {
            Tutorial.Ins.Tut2Step1();
        }
        else if(PlayerPrefs.GetInt("Tutorial", 1) == 3)
        {
            if(Tutorial.Ins.Step == 1)
            {
                GroupMid.SetActive(false);
                GroupBot.SetActive(false);
                Tutorial.Ins.Tut3Step2();
            }
        }
        else if(PlayerPrefs.GetInt("Tutorial", 1) == 4)
        {
            if(Tutorial.Ins.Step == 1)
            {
                GroupMid.SetActive(false);
                GroupBot.SetActive(false);
                Tutorial.Ins.Tut4Step2();
            }
        }


    }

    IEnumerator WaitDataOnlineGift()
    {
        // The wait ends only when the saved online-gift list matches the configured gift count;
        // then CheckOnlineGift runs every second, starting after one second.
        yield return new WaitUntil(()=>DataController.Ins && DataController.Ins.LstOnlineGiftPrefs.Count == DataController.Ins.CountOnlineGift);

        InvokeRepeating("CheckOnlineGift", 1, 1);
    }

    public void CheckOnlineGift()
    {
        // A gift becomes collectable once the time online reaches its Time. The badge shows while a
        // collectable gift waits to be claimed, and the text counts down to the next gift to come.
        bool canClaim = false;
        int next = -1;
        for (int i = 0; i < DataController.Ins.LstOnlineGiftPrefs.Count; i++)
        {
            OnlineGiftDataPrefs gift = DataController.Ins.LstOnlineGiftPrefs[i];
            if (!gift.IsCollect && DataController.Ins.TimeOnline >= gift.Time)
            {
                gift.IsCollect = true;
                DataController.Ins.SaveDataOnlineGiftPrefs();
            }
            if (gift.IsCollect && !gift.IsClaim) canClaim = true;
            if (!gift.IsCollect && next == -1) next = gift.Time - DataController.Ins.TimeOnline;
        }
        WarningOnlineGift.SetActive(canClaim);
        TxtTimeOnlineGift.text = next == -1 ? "" : string.Format("{0:00}:{1:00}", next / 60, next % 60);
    }


    public void BtnOnlineGiftOnclick()
    {
        Debug.Log("BtnOnlineGiftOnclick");
        // Takes the first gift that is collected but not yet claimed, scanning in list order; -1
        // means there is none and the click does nothing.
        int idGift = -1;
        for (int i = 0; i < DataController.Ins.LstOnlineGiftPrefs.Count; i++)
        {
            if (DataController.Ins.LstOnlineGiftPrefs[i].IsCollect && !DataController.Ins.LstOnlineGiftPrefs[i].IsClaim)
            {
                idGift = i;
                break;
            }
        }

        if (idGift != -1)
        {
            // The gift is marked claimed and saved before the currency is added, so the same entry
            // cannot be found again by a second click.
            DataController.Ins.LstOnlineGiftPrefs[idGift].IsClaim = true;
            DataController.Ins.SaveDataOnlineGiftPrefs();

            // IdGift 1 adds CountGift to Coin and IdGift 2 adds it to Gem. For example, IdGift 2
            // with CountGift 50 raises Gem from 100 to 150 and then refreshes the header.
            if (DataController.Ins.LstOnlineGiftPrefs[idGift].IdGift == 1)
            {
                int coin = PlayerPrefs.GetInt("Coin",0);
                coin += DataController.Ins.LstOnlineGiftPrefs[idGift].CountGift;
                PlayerPrefs.SetInt("Coin", coin);
                SetInfo();
            }
            else if (DataController.Ins.LstOnlineGiftPrefs[idGift].IdGift == 2)
            {
                int gem = PlayerPrefs.GetInt("Gem",0);
                gem += DataController.Ins.LstOnlineGiftPrefs[idGift].CountGift;
                PlayerPrefs.SetInt("Gem", gem);
                SetInfo();
            }

            RewardOnlineGift(idGift);
        }
    }

    public void RewardOnlineGift(int id)
    {
        GroupGiftOnline.SetActive(true);
        TxtCountOnlineGift.text = DataController.Ins.LstOnlineGiftPrefs[id].CountGift.ToString();
        // The icon is zeroed again after SetNativeSize so the OutBack tween always grows it from
        // nothing to three times its native size over half a second.
        ImgOnlineGift.transform.localScale = Vector3.zero;
        ImgOnlineGift.gameObject.SetActive(true);
        ImgOnlineGift.sprite = LstImgOnlineGift[DataController.Ins.LstOnlineGiftPrefs[id].IdGift - 1];
        ImgOnlineGift.SetNativeSize();
        ImgOnlineGift.transform.localScale = Vector3.zero;
        ImgOnlineGift.transform.DOScale(new Vector3(3, 3), 0.5f).SetEase(Ease.OutBack);
        // ClaimOnlineGift hides the popup three seconds after it opens; nothing else closes it.
        Invoke("ClaimOnlineGift", 3);
    }

    public void ClaimOnlineGift()
    {
        GroupGiftOnline.gameObject.SetActive(false);
        ImgOnlineGift.gameObject.SetActive(false);
    }

    IEnumerator WaitDailyGift()
    {
        // The daily gift table is treated as exactly seven days and is indexed by GiftDay minus
        // one.
        yield return new WaitUntil(() => DailyGift.Ins && DailyGift.Ins.LstDailyGift.Count == 7);
        CheckDailyGift();
    }

    public void CheckDailyGift()
    {
        // GiftDay defaults to 1 and is never advanced here, so this method only reflects the claim
        // flag of whichever day another script has set.
        int day = PlayerPrefs.GetInt("GiftDay",1);
        
        if(DailyGift.Ins.LstDailyGift[day-1].IsClaimed)
        {
            // A claimed day greys the button to half brightness and disables its Button component,
            // which stops clicks until that day's flag is cleared again.
            ImgBtnDailyGift.color = new Color(0.5f, 0.5f, 0.5f, 1);
            ImgBtnDailyGift.GetComponent<Button>().enabled = false;
            WarningGift.SetActive(false);

        }
        else
        {
            ImgBtnDailyGift.color = Color.white;
            ImgBtnDailyGift.GetComponent<Button>().enabled = true;
            WarningGift.SetActive(true);
        }
    }

    public void BtnDailyGiftClick()
    {
        Debug.Log("BtnDailyGiftClick");
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
        FirebaseAnalytics.LogEvent("BtnDailyGiftOnClick", "BtnDailyGiftOnClick", 0.1f);
        // Reads the gift for the current day before anything is written, so the type, id and
        // amount come from one table entry.
        int day = PlayerPrefs.GetInt("GiftDay", 1);
        int type = DailyGift.Ins.LstDailyGift[day - 1].TypeGift;
        int id = DailyGift.Ins.LstDailyGift[day - 1].IdGift;
        int count = DailyGift.Ins.LstDailyGift[day - 1].NumGift;

        switch (type)
        {
            case 1:
                // The coin, gem and grenade cases read their keys with no default, so a missing
                // key counts as 0.
                int c = PlayerPrefs.GetInt("Coin");
                c += count;
                PlayerPrefs.SetInt("Coin", c);
                ImgGiftDaily.sprite = LstImgDailyGift[type - 1];
                TxtCountGiftDaily.text = count.ToString();
                OpenGiftDaily();
                break;

            case 2:
                int g = PlayerPrefs.GetInt("Gem");
                g += count;
                PlayerPrefs.SetInt("Gem", g);
                ImgGiftDaily.sprite = LstImgDailyGift[type -1];
                TxtCountGiftDaily.text = count.ToString();
                OpenGiftDaily();
                break;

            case 3:
                int gr = PlayerPrefs.GetInt("Grenade");
                gr += count;
                PlayerPrefs.SetInt("Grenade", gr);
                ImgGiftDaily.sprite = LstImgDailyGift[type - 1];
                TxtCountGiftDaily.text = count.ToString();
                OpenGiftDaily();
                break;

            case 4:
                // Type 4 grants nothing directly; the box animation's success event rolls and
                // saves the materials later.
                StartOpenBoxMaterial();
                break;

            case 5:
                // Type 5 adds count to the material at index id of LstNumMat and saves it at once.
                DataController.Ins.LstNumMat[id] += count;
                DataController.Ins.SaveNumMaterial();
                ImgGiftDaily.sprite = LstImgDailyGift[type - 1];
                TxtCountGiftDaily.text = count.ToString();
                OpenGiftDaily();
                break;

        }

        // The claim is saved for every type, including the box, and CheckDailyGift then greys the
        // button in the same click.
        DailyGift.Ins.LstDailyGift[day - 1].IsClaimed = true;
        DailyGift.Ins.SaveDailyGift();
        CheckDailyGift();
    }

    public void OpenGiftDaily()
    {
        GroupRewardDaily.SetActive(true);
        RewardGift.SetActive(true);
        RewardGift.transform.localScale = Vector3.zero;
        RewardGift.transform.DOScale(new Vector3(1, 1), 0.5f).SetEase(Ease.OutBack);
        // SetInfo only refreshes coins, gems and the hero line, so grenade and material rewards
        // change nothing visible in the header.
        Invoke("ClaimGiftDaily", 3);

        SetInfo();
    }

    public void ClaimGiftDaily()
    {
        GroupRewardDaily.SetActive(false);
        RewardGift.gameObject.SetActive(false);
        // In tutorial 2 at Step 1, closing the daily gift popup moves the tutorial on to its
        // second step.
        if(PlayerPrefs.GetInt("Tutorial",1) == 2)
        {
            if(Tutorial.Ins.Step == 1)
            {
                Tutorial.Ins.Tut2Step2();
            }
        }
    }


    public void StartOpenBoxMaterial()
    {
        // Initialize(true) rebuilds the Spine graphic so every opening starts from a fresh
        // skeleton and animation state.
        BoxMaterial.Initialize(true);

        GroupBoxMaterial.SetActive(true);
        BoxMaterial.gameObject.SetActive(true);
        StartCoroutine(WaitBoxMaterial());
    }

    IEnumerator WaitBoxMaterial()
    {
        // The Unity object truth test waits until BoxMaterial is a live object before the skeleton
        // is used.
        yield return new WaitUntil(() => BoxMaterial);

        BoxMaterial.Skeleton.SetToSetupPose();
        BoxMaterial.AnimationState.ClearTrack(0);
        // The handler is attached after the track is cleared, and "Box" plays once on track 0
        // without looping, so each event fires once per opening.
        BoxMaterial.AnimationState.Event += EventBoxMaterial;
        BoxMaterial.AnimationState.SetAnimation(0, "Box", false);
    }

    void EventBoxMaterial(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "drop")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.drop);
        }

        if (e.Data.Name == "drum")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.drum);
        }

        // Only the uisucess event grants the materials, so the reward appears in step with the box
        // animation rather than when the button is pressed.
        if (e.Data.Name == "uisucess")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.uisucess);
            OpenBoxMaterial();
        }
    }

    public void OpenBoxMaterial()
    {
        // lstMat holds the candidate material ids and lstNum the amount for each one at the same
        // position; the two lists must keep the same length and order.
        List<int> lstMat = new List<int>();
        lstMat.Add(3);
        lstMat.Add(4);
        lstMat.Add(5);
        lstMat.Add(6);
        lstMat.Add(7);
        lstMat.Add(8);

        List<int> lstNum = new List<int>();
        lstNum.Add(20);
        lstNum.Add(20);
        lstNum.Add(10);
        lstNum.Add(10);
        lstNum.Add(10);
        lstNum.Add(10);

        for (int i = 0; i < 3; i++)
        {
            // Random.Range with ints excludes its upper bound, so rd is a valid position. The
            // first draw picks from 6 entries, the next from 5, then from 4.
            int rd = Random.Range(0, lstMat.Count);

            if (i == 0)
            {
                ImgBoxMat1.sprite = LstImgMaterial[lstMat[rd]];
                NumBoxMat1.text = lstNum[rd].ToString();
            }
            else if (i == 1)
            {
                ImgBoxMat2.sprite = LstImgMaterial[lstMat[rd]];
                NumBoxMat2.text = lstNum[rd].ToString();
            }
            else if (i == 2)
            {
                ImgBoxMat3.sprite = LstImgMaterial[lstMat[rd]];
                NumBoxMat3.text = lstNum[rd].ToString();
            }

            // Each pick is saved at once. For example, rd 2 on the first pass grants 10 of
            // material 5 and saves it.
            DataController.Ins.LstNumMat[lstMat[rd]] += lstNum[rd];
            DataController.Ins.SaveNumMaterial();

            // Removing the same position from both lists keeps them paired and stops a material
            // from being drawn twice, so the box always yields three different materials.
            lstMat.RemoveAt(rd);
            lstNum.RemoveAt(rd);
        }

        GroupBoxMatReward.SetActive(true);
        GroupBoxMatReward.transform.localScale = Vector3.zero;
        // The reward group grows from zero to three times its scale, and ClaimBoxMaterial closes
        // the whole box overlay three seconds later.
        GroupBoxMatReward.transform.DOScale(new Vector3(3, 3), 0.5f).SetEase(Ease.OutBack);

        Invoke("ClaimBoxMaterial", 3f);
    }

    public void ClaimBoxMaterial()
    {
        GroupBoxMaterial.SetActive(false);
        BoxMaterial.gameObject.SetActive(false);
        GroupBoxMatReward.SetActive(false);
    }

    IEnumerator WaitAcm()
    {
        // Both achievement lists must reach exactly 15 entries before the badge check starts; then
        // CheckAcm runs every second, starting after one second.
        yield return new WaitUntil(() => AchievementCtrl.Ins 
                                        && AchievementCtrl.Ins.LstAchievementData.Count == 15
                                        && AchievementCtrl.Ins.LstAchievementCollect.Count == 15);

        InvokeRepeating("CheckAcm", 1, 1f);
    }

    IEnumerator WaitLeaderBoard()
    {
        yield return new WaitUntil(() => Intro && LeaderBoard.Ins);
    }

    IEnumerator WaitAnimIntro()
    {
        // The intro event handler plays sounds through SoundController.Ins, so the animation
        // starts only once both it and the intro skeleton exist.
        yield return new WaitUntil(() => Intro && SoundController.Ins);
        Intro.Skeleton.SetToSetupPose();
        Intro.AnimationState.ClearTrack(0);
        // The handler is attached before SetAnimation so that events fired on the first frame of
        // "Animate" are not lost.
        Intro.AnimationState.Event += EventIntro;
        Intro.Skeleton.SetToSetupPose();
        Intro.AnimationState.SetAnimation(0, "Animate", false);
    }

    void EventIntro(TrackEntry trackEntry, Spine.Event e)
    {
        // Each named Spine event in the intro timeline maps to one sound. The event names must
        // match the animation data exactly, including the doubled n in Explosionn.
        if (e.Data.Name == "Intro-Bg")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.IntroBg);
        }

        if (e.Data.Name == "uitransition1")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.uitransition1);
        }

        if (e.Data.Name == "uitransition2")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.uitransition2);
        }

        if (e.Data.Name == "Explosionn")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.Explosion);
        }

        if (e.Data.Name == "E-drop")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.Edrop);
        }

        if (e.Data.Name == "E2-drop")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.E2dro);
        }

        if (e.Data.Name == "Pl-drop")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.Pldrop);
        }

        if (e.Data.Name == "bossapear")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.Bossapear);
        }

        // The end event finishes the intro. It starts the background music, sets Intro to 1 so the
        // intro never replays, resets progress to difficulty 0, stage 1, level 1 and map 0, and
        // instantiates the loading canvas.
        if (e.Data.Name == "end")
        {
            SoundController.Ins.PlayMusic(SoundController.Ins.Bg[0]);
            PlayerPrefs.SetInt("Intro", 1);
            PlayerPrefs.SetInt("Difficult", 0);
            PlayerPrefs.SetInt("Stage", 1);
            PlayerPrefs.SetInt("Level", 1);
            PlayerPrefs.SetInt("Idmap", 0);
            Instantiate(Resources.Load("Prefabs/CanvasLoading") as GameObject);

        }
    }

    public void BtnSkipOnClick()
    {
        Debug.Log("BtnSkipOnClick");

        // Repeats the same steps as the intro's end event, so a skipped intro leaves the same
        // saved state as a watched one; the two must be changed together.
        SoundController.Ins.PlayMusic(SoundController.Ins.Bg[0]);
        PlayerPrefs.SetInt("Intro", 1);
        PlayerPrefs.SetInt("Difficult", 0);
        PlayerPrefs.SetInt("Stage", 1);
        PlayerPrefs.SetInt("Level", 1);
        PlayerPrefs.SetInt("Idmap", 0);
        Instantiate(Resources.Load("Prefabs/CanvasLoading") as GameObject);

    }


    /// <summary>
    /// Recomputes the weapon, processing and hero badges from the current coins, gems and
    /// materials, and starts another achievement wait.
    /// </summary>
    public void CheckAll()
    {
        Debug.Log("CheckAll");
        CheckWeapon();
        CheckProcessing();
        CheckHero();

        StartCoroutine(WaitAcm());
    }

    public void CheckAcm()
    {
        // The null test lets this repeating check do nothing while AchievementCtrl is absent.
        if(AchievementCtrl.Ins)
        {
            if(AchievementCtrl.Ins.CanClaim)
            {
                WarningAcm.SetActive(true);
            }
            else
            {
                WarningAcm.SetActive(false);
            }
        }
    }

    public void CheckWeapon()
    {
        bool isCheck = false;
        int cn = PlayerPrefs.GetInt("Coin", 0);
        int gem = PlayerPrefs.GetInt("Gem", 0);
        // The loop does not stop at the first match; any unlocked gun below level 10 that can
        // afford its next step turns the badge on.
        for (int i = 0; i < DataController.Ins.LstGunsPP.Count; i++)
        {
            if (DataController.Ins.LstGunsPP[i].Unlock && DataController.Ins.LstGunsPP[i].Level < 10)
            {
                // The info list is indexed by the current Level, which is the entry after the one
                // CheckPowerPlayer reads (Level - 1). A nonzero CoinUp means a coin price;
                // otherwise GemBuy is the price. For example, a gun at level 3 with entry 3
                // costing 500 coins and 600 coins held lights the badge.
                if (GetInfoGun(i)[(DataController.Ins.LstGunsPP[i].Level)].CoinUp != 0)
                {
                    if (GetInfoGun(i)[(DataController.Ins.LstGunsPP[i].Level)].CoinUp <= cn)
                    {
                        isCheck = true;
                    }
                }
                else
                {
                    if (GetInfoGun(i)[(DataController.Ins.LstGunsPP[i].Level)].GemBuy <= gem)
                    {
                        isCheck = true;
                    }
                }
            }
        }
        if (isCheck)
        {
            WarningWeapon.gameObject.SetActive(true);
        }
        else
        {
            WarningWeapon.gameObject.SetActive(false);
        }
    }

    public void CheckProcessing()
    {
        bool isCheck = false;
        for (int i = 0; i < DataController.Ins.LstMaterialData.Count; i++)
        {
            // Only materials of TypeMaterial 3 are checked; their recipes name two input ids
            // (IdMat1, IdMat2) and the amounts needed of each.
            if (DataController.Ins.LstMaterialData[i].TypeMaterial == 3)
            {
                int id1 = DataController.Ins.LstMaterialData[i].IdMat1;
                int id2 = DataController.Ins.LstMaterialData[i].IdMat2;

                int num1 = DataController.Ins.LstMaterialData[i].NumMat1;
                int num2 = DataController.Ins.LstMaterialData[i].NumMat2;

                int have1 = DataController.Ins.LstNumMat[id1];
                int have2 = DataController.Ins.LstNumMat[id2];

                // The recipe is tested only when the held count at this material's own position i
                // is above zero. The first recipe whose two inputs are both held in the required
                // amounts lights the badge and ends the loop.
                if (DataController.Ins.LstNumMat[i] > 0)
                {
                    if (num1 <= have1 && num2 <= have2)
                    {
                        isCheck = true;
                        break;
                    }
                    else
                    {
                        isCheck = false;
                    }

                }


            }
        }

        if (isCheck)
        {
            WarningProcessing.gameObject.SetActive(true);
        }
        else
        {
            WarningProcessing.gameObject.SetActive(false);
        }
    }

    public void CheckHero()
    {
        bool isCheck = false;
        int cn = PlayerPrefs.GetInt("Coin", 0);
        int gem = PlayerPrefs.GetInt("Gem", 0);

        for (int i = 0; i < DataController.Ins.LstPlayersPP.Count; i++)
        {
            // Heroes below level 50 qualify only once their experience reaches the Exp value of
            // the entry indexed by their current Level.
            if (DataController.Ins.LstPlayersPP[i].Unlock && DataController.Ins.LstPlayersPP[i].Level < 50)
            {
                // Only hero ids 0 and 1 have data lists; any other id keeps the new empty list.
                List<PlayerData> lstPlayerData = new List<PlayerData>();
                switch (i)
                {
                    case 0:
                        lstPlayerData = DataController.Ins.LstHero1Data;
                        break;
                    case 1:
                        lstPlayerData = DataController.Ins.LstHero2Data;
                        break;
                }
                if (DataController.Ins.LstPlayersPP[i].Exp >= lstPlayerData[DataController.Ins.LstPlayersPP[i].Level].Exp)
                {
                    // For heroes the gem price is checked first: a nonzero GemBuy is compared with
                    // gems, otherwise CoinUpgrade is compared with coins. This is the reverse of
                    // the weapon check.
                    if (GetInfoHero(i)[DataController.Ins.LstPlayersPP[i].Level].GemBuy != 0)
                    {
                        if (GetInfoHero(i)[DataController.Ins.LstPlayersPP[i].Level].GemBuy <= gem)
                        {
                            isCheck = true;
                        }
                    }
                    else
                    {
                        if (GetInfoHero(i)[DataController.Ins.LstPlayersPP[i].Level].CoinUpgrade <= cn)
                        {
                            isCheck = true;
                        }
                    }
                }


            }
        }

        if (isCheck)
        {
            WarningHero.gameObject.SetActive(true);
        }
        else
        {
            WarningHero.gameObject.SetActive(false);
        }
    }

    public void CheckPowerPlayer()
    {
        // IdGun1 defaults to -1, meaning no second gun is equipped.
        int idHero = PlayerPrefs.GetInt("IdPlayer", 0);
        int idGun0 = PlayerPrefs.GetInt("IdGun0", 0);
        int idGun1 = PlayerPrefs.GetInt("IdGun1", -1);

        List<PlayerData> lstPlData = new List<PlayerData>();

        switch (idHero)
        {
            case 0:
                lstPlData = DataController.Ins.LstHero1Data;
                break;
            case 1:
                lstPlData = DataController.Ins.LstHero2Data;
                break;
        }

        // Stats come from the entry at Level - 1, so a level 1 hero reads entry 0.
        float hp = lstPlData[(DataController.Ins.LstPlayersPP[idHero].Level - 1)].Hp;
        float speed = lstPlData[(DataController.Ins.LstPlayersPP[idHero].Level - 1)].Speed;
        float def = lstPlData[(DataController.Ins.LstPlayersPP[idHero].Level - 1)].Def;

        List<WeaponInfo> wi0 = GetInfoGun(idGun0);
        // For id -1 GetInfoGun returns an empty list, which the guard below never indexes, so
        // dmGun1 stays 0.
        List<WeaponInfo> wi1 = GetInfoGun(idGun1);
        float dmGun0 = 0;
        float dmGun1 = 0;

        dmGun0 = wi0[DataController.Ins.LstGunsPP[idGun0].Level - 1].Damage;
        if (idGun1 != -1)
        {
            dmGun1 = wi1[DataController.Ins.LstGunsPP[idGun1].Level - 1].Damage;
        }

    }

    /// <summary>
    /// Maps gun ids 0 to 5 to their per-level info lists. Any other id returns a new empty list, so
    /// callers must only index the result for known ids.
    /// </summary>
    public List<WeaponInfo> GetInfoGun(int id)
    {
        List<WeaponInfo> lstWeaponInfo = new List<WeaponInfo>();
        switch (id)
        {
            case 0:
                // The returned list is the DataController list itself, not a copy, because List is
                // a reference type.
                lstWeaponInfo = DataController.Ins.LstWeapon1Info;
                break;
            case 1:
                lstWeaponInfo = DataController.Ins.LstWeapon2Info;
                break;
            case 2:
                lstWeaponInfo = DataController.Ins.LstWeapon3Info;
                break;
            case 3:
                lstWeaponInfo = DataController.Ins.LstWeapon4Info;
                break;
            case 4:
                lstWeaponInfo = DataController.Ins.LstWeapon5Info;
                break;
            case 5:
                lstWeaponInfo = DataController.Ins.LstWeapon6Info;
                break;
        }
        return lstWeaponInfo;
    }

    /// <summary>
    /// Maps hero ids 0 and 1 to their per-level data; any other id returns an empty list.
    /// </summary>
    public List<PlayerData> GetInfoHero(int id)
    {
        List<PlayerData> lstPlayerData = new List<PlayerData>();
        switch (id)
        {
            case 0:
                lstPlayerData = DataController.Ins.LstHero1Data;
                break;
            case 1:
                lstPlayerData = DataController.Ins.LstHero2Data;
                break;
        }

        return lstPlayerData;
    }

    public void CheckAchievement()
    {
        AchievementCtrl.Ins.CheckAchievement();
    }

    IEnumerator WaitSound()
    {
        // Waits for SoundController and then starts the first background track; returning players
        // take this path instead of the intro.
        yield return new WaitUntil(()=>SoundController.Ins);
        SoundController.Ins.PlayMusic(SoundController.Ins.Bg[0]);
    }

    //star chest

    public void CheckStarChest()
    {
        // The button is hidden first and shown only while fewer than six chests have been
        // collected. ChestCollected also serves as the index of the next chest in LstStarChest.
        BtnChest.gameObject.SetActive(false);
        CancelInvoke("RotateChest");

        int c = PlayerPrefs.GetInt("ChestCollected", 0);

        if (c >= 6)
        {
            return;
        }
        else
        {
            BtnChest.gameObject.SetActive(true);
        }

        int starBox = DataController.Ins.LstStarChest[c].Star;

        int cur = 0;

        // Stars from normal, hard and crazy runs of every level record are summed. For example, 14
        // stars against a chest needing 20 shows "14/20" with the button off and upright.
        for (int i = 0; i < DataController.Ins.LstLvPP.Count; i++)
        {
            cur += DataController.Ins.LstLvPP[i].NumStarNormal;
            cur += DataController.Ins.LstLvPP[i].NumStarHard;
            cur += DataController.Ins.LstLvPP[i].NumStarCrazy;
        }

        TxtStarChest.text = cur + "/" + starBox;

        if (cur >= starBox)
        {
            BtnChest.sprite = ChestOn;
            BtnChest.GetComponent<Button>().enabled = true;
            // A ready chest shakes every four seconds, starting two seconds after this call.
            InvokeRepeating("RotateChest", 2, 4);
        }
        else
        {
            BtnChest.sprite = ChestOff;
            BtnChest.GetComponent<Button>().enabled = false;

            BtnChest.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }

    public void RotateChest()
    {
        // The chest snaps to +10 degrees and then swings to -10 in 0.1 seconds. Six yoyo loops
        // make an even count, so it ends back at +10, and the final tween eases it to 0 in 0.05
        // seconds, about 0.65 seconds in all.
        BtnChest.transform.rotation = Quaternion.Euler(0, 0, 10);

        BtnChest.transform.DORotate(new Vector3(0, 0, -10), 0.1f).SetEase(Ease.Linear).SetLoops(6, LoopType.Yoyo).OnComplete(() =>
        {
            BtnChest.transform.DORotate(new Vector3(0, 0, 0), 0.05f).SetEase(Ease.Linear);
        });
    }

    public void BtnChestOnClick()
    {
        Debug.Log("BtnChestOnClick");
        // Initialize(true) rebuilds the chest animation before it is shown so it always starts
        // from the first frame.
        AnimChest.Initialize(true);
        GroupChest.gameObject.SetActive(true);
        AnimChest.gameObject.SetActive(true);
        StartCoroutine(WaitStarBox());
        FirebaseAnalytics.LogEvent("BtnChestOnClick", "BtnChestOnClick", 0.1f);
    }

    IEnumerator WaitStarBox()
    {
        yield return new WaitUntil(() => AnimChest);

        AnimChest.Skeleton.SetToSetupPose();
        AnimChest.AnimationState.ClearTrack(0);
        AnimChest.AnimationState.Event += EventStarBox;
        // The chest animation plays once on track 0; its uisucess event calls OpenChest to grant
        // the reward.
        AnimChest.AnimationState.SetAnimation(0, "Box", false);

    }

    void EventStarBox(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "drop")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.drop);
        }

        if (e.Data.Name == "drum")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.drum);
        }

        if(e.Data.Name == "uisucess")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.uisucess);
            OpenChest();
        }
    }

    public void OpenChest()
    {
        // Reads the same ChestCollected index that CheckStarChest used, so the reward always
        // belongs to the chest that was just shown as ready.
        int c = PlayerPrefs.GetInt("ChestCollected", 0);

        int type = DataController.Ins.LstStarChest[c].Type;
        int id = DataController.Ins.LstStarChest[c].IdGift;
        int count = DataController.Ins.LstStarChest[c].CountGift;

        ImgGiftChest.gameObject.SetActive(true);
        switch (type)
        {
            case 1:
                int cn = PlayerPrefs.GetInt("Coin", 0);
                cn += count;
                PlayerPrefs.SetInt("Coin", cn);
                SetInfo();
                ImgGiftChest.sprite = LstImgGiftChest[0];
                TxtCountGift.text = count + " Coin";
                break;
            case 2:
                int gem = PlayerPrefs.GetInt("Gem", 0);
                gem += count;
                PlayerPrefs.SetInt("Gem", gem);
                SetInfo();
                ImgGiftChest.sprite = LstImgGiftChest[1];
                TxtCountGift.text = count + " Gem";
                break;
            // Type 3 adds count to material id and labels it with the name stored in
            // LstMaterialData at that id.
            case 3:
                DataController.Ins.LstNumMat[id] += count;
                DataController.Ins.SaveNumMaterial();
                ImgGiftChest.sprite = LstImgMaterial[id];
                TxtCountGift.text = count + " " + DataController.Ins.LstMaterialData[id].Name;
                break;
            case 4:
                // When the Grenade key is missing this read starts from 5, while the daily gift
                // reads it with a default of 0.
                int gr = PlayerPrefs.GetInt("Grenade", 5);
                gr += count;
                PlayerPrefs.SetInt("Grenade", gr);
                ImgGiftChest.sprite = LstImgGiftChest[2];
                SetInfo();
                TxtCountGift.text = count + " Grenade";
                break;
            case 5:
                // Type 5 adds experience to the hero currently selected by IdPlayer and saves all
                // player data.
                int idHero = PlayerPrefs.GetInt("IdPlayer", 0);
                DataController.Ins.LstPlayersPP[idHero].Exp += count;
                DataController.Ins.SaveDataPlayers();
                SetInfo();
                ImgGiftChest.sprite = LstImgGiftChest[3];
                TxtCountGift.text = count + " EXP";
                break;
        }
        // The index advances and is saved before CheckStarChest runs, so the button moves on to
        // the next chest's threshold, or hides after the sixth.
        c++;
        PlayerPrefs.SetInt("ChestCollected", c);
        CheckStarChest();
        ImgGiftChest.SetNativeSize();
        ImgGiftChest.transform.localScale = Vector3.zero;
        ImgGiftChest.transform.DOScale(new Vector3(3, 3), 0.5f).SetEase(Ease.OutBack);

        // Claim hides the chest overlay three seconds after the reward appears.
        Invoke("Claim", 3f);
    }

    public void Claim()
    {
        GroupChest.gameObject.SetActive(false);
        AnimChest.gameObject.SetActive(false);
        ImgGiftChest.gameObject.SetActive(false);
    }

    public void MoveLightBtnShop()
    {
        // The highlight is reset to x = -150 and slides 300 units right to x = 150 in one second.
        LightBtnShop.localPosition = new Vector3(-150, 0);
        LightBtnShop.DOLocalMove(LightBtnShop.localPosition + new Vector3(300, 0), 1).SetEase(Ease.Linear);
        // The int overload of Random.Range excludes its maximum, so the next sweep comes 3 to 6
        // whole seconds later (OnEnable's first delay is 3 or 4). The method keeps rescheduling
        // itself.
        Invoke("MoveLightBtnShop", Random.Range(3, 7));
    }

    public void ShowOuter()
    {
    }

    IEnumerator OuterRoutine()
    {
        for (int i = 0; i < LstOuter.Count; i++)
        {
            // A loop count of -1 repeats forever, and Yoyo fades each image to full opacity and
            // back; the half-second yield staggers the images.
            LstOuter[i].DOFade(1, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            yield return new WaitForSeconds(0.5f);
        }
    }


    IEnumerator WaitSke()
    {
        // Skin names are built from IdPlayer + 1, so hero 0 uses skin "PL1".
        yield return new WaitUntil(() => Ske != null && DataController.Ins && DataController.Ins.LstGunsPP.Count > 0);
        int idHero = PlayerPrefs.GetInt("IdPlayer", 0) + 1;
        int idGunMain = PlayerPrefs.GetInt("IdGun0", 0);
        Ske.Skeleton.SetSkin("PL" + idHero);
        Ske.Skeleton.SetToSetupPose();
        // Guns at level 6 or above use the "-up" attachment. For example, IdGun0 2 at level 7
        // gives "G3-up", and at level 5 gives "G3".
        if (DataController.Ins.LstGunsPP[idGunMain].Level < 6)
        {
            Ske.Skeleton.SetAttachment("Gun", "G" + (idGunMain + 1));
        }
        else
        {
            Ske.Skeleton.SetAttachment("Gun", "G" + (idGunMain + 1) + "-up");
        }

        Ske.AnimationState.SetAnimation(0, PlayerConstant.AnimIdle, true);
        // Starts the idle cycle: MixAnim and AnimIdle each schedule the other three seconds later,
        // so the hero alternates between the two loops while the screen is active.
        Invoke("MixAnim", 3);
    }

    /// <summary>
    /// Reapplies the hero skin and gun attachment from PlayerPrefs without touching the animation
    /// track, so it can refresh the model after a change of hero or gun.
    /// </summary>
    public void SetAnim()
    {
        int idHero = PlayerPrefs.GetInt("IdPlayer", 0) + 1;
        int idGunMain = PlayerPrefs.GetInt("IdGun0", 0);
        Ske.Skeleton.SetSkin("PL" + idHero);
        Ske.Skeleton.SetToSetupPose();
        if (DataController.Ins.LstGunsPP[idGunMain].Level < 6)
        {
            Ske.Skeleton.SetAttachment("Gun", "G" + (idGunMain + 1));
        }
        else
        {
            Ske.Skeleton.SetAttachment("Gun", "G" + (idGunMain + 1) + "-up");
        }
    }

    public void MixAnim()
    {
        Ske.AnimationState.SetAnimation(0, "mix-idle", true);
        Invoke("AnimIdle", 3f);
    }

    public void AnimIdle()
    {
        Ske.AnimationState.SetAnimation(0, "idle", true);
        Invoke("MixAnim", 3);
    }

    IEnumerator WaitData()
    {
        // SetInfo and the checks below index these lists with no guard, so the wait holds until
        // all of them hold data.
        yield return new WaitUntil(() => AchievementCtrl.Ins && DataController.Ins &&
                                         DataController.Ins.LstPlayersPP.Count > 0 &&
                                         DataController.Ins.LstGunsPP.Count > 0 &&
                                         DataController.Ins.LstMaterialData.Count > 0 &&
                                         DataController.Ins.LstNumMat.Count > 0);

        SetInfo();

        CheckStarChest();

        CheckAll();
    }


    public void SetInfo()
    {
        int id = PlayerPrefs.GetInt("IdPlayer", 0);
        int curCoin = PlayerPrefs.GetInt("Coin", 0);
        int curGem = PlayerPrefs.GetInt("Gem", 0);
        List<PlayerData> lstPlayerData = new List<PlayerData>();
        switch (id)
        {
            case 0:
                lstPlayerData = DataController.Ins.LstHero1Data;
                break;
            case 1:
                lstPlayerData = DataController.Ins.LstHero2Data;
                break;
        }
        ImgAvaPlayer.sprite = LstAvaPlayer[id];
        // The hero name is taken from the first data entry.
        TxtNameHero.text = lstPlayerData[0].Name;
        float curExp = DataController.Ins.LstPlayersPP[id].Exp;
        int curIdLv = 0;

        // Entries are scanned in order and every threshold the experience meets overwrites the
        // level. For example, thresholds 0, 1000 and 2500 for levels 1, 2 and 3 with 1200
        // experience show level 2.
        for (int i = 0; i < lstPlayerData.Count; i++)
        {
            // Zero experience leaves curIdLv at 0 and shows level 1.
            if (curExp > 0)
            {
                if (curExp >= lstPlayerData[i].Exp)
                {
                    curIdLv = lstPlayerData[i].Level;

                    if(curIdLv >= 49)
                    {
                        // Capping curIdLv at 49 keeps the index used for the experience target at
                        // most 49.
                        curIdLv = 49;
                    }
                    TxtLevelHero.text = lstPlayerData[i].Level.ToString();
                }
            }
            else
            {
                TxtLevelHero.text = "1";
            }
        }
        // The level value itself indexes the target. In the example above, 1200 experience is
        // shown against the Exp of entry 2, which is 2500, both passed through
        // ConvertNumber.GetAbreviation.
        TxtExp.text = ConvertNumber.GetAbreviation(curExp) + "/" + ConvertNumber.GetAbreviation(lstPlayerData[curIdLv].Exp);
        TxtGem.text = curGem.ToString();
        TxtCoin.text = curCoin.ToString();

    }

    IEnumerator RunAnimHome()
    {
        yield return new WaitForSeconds(1);
    }

    public void BtnCampaignOnClick()
    {

        // Creates a Java object of a native Android class and calls a static method on it before
        // the campaign opens; the same call is made by several other buttons below.
        AndroidJavaObject activity = new AndroidJavaObject("com.solsania.nihongsheji.vivo.MyUtils");
        activity.CallStatic("yuansheng1");

        Debug.Log("BtnCampaignOnClick");
        // Mode 1 marks the campaign for the scenes that load next, and the boss button writes 2
        // instead.
        PlayerPrefs.SetInt("Mode", 1);

        // At tutorial value 1 the level selection is skipped: progress is reset to the first stage
        // and scene index 1 loads directly.
        if (PlayerPrefs.GetInt("Tutorial", 1) == 1)
        {
            PlayerPrefs.SetInt("Difficult", 0);
            PlayerPrefs.SetInt("Stage", 1);
            PlayerPrefs.SetInt("Level", 1);
            PlayerPrefs.SetInt("Idmap", 0);
            SceneManager.LoadScene(1);
            SoundController.Ins.PlaySound(SoundController.Ins.uiclicksence);
        }
        else
        {
            Instantiate(Resources.Load("Prefabs/CanvasSelectLv") as GameObject);
            SoundController.Ins.PlaySound(SoundController.Ins.uiclicksence);
        }
    }

    public void BtnBossOnClick()
    {
        Debug.Log("BtnBossOnClick");

        PlayerPrefs.SetInt("Mode", 2);
        Instantiate(Resources.Load("Prefabs/CanvasSelectLv") as GameObject);
        SoundController.Ins.PlaySound(SoundController.Ins.uiclicksence);
        FirebaseAnalytics.LogEvent("BtnBossOnClick", "BtnBossOnClick", 0.1f);
    }

    public void BtnTournamentOnClick()
    {
        SoundController.Ins.PlaySound(SoundController.Ins.uiclicksence);
    }

    public void BtnHeroOnClick()
    {
        Debug.Log("HomeCtrlHomeCtrlHomeCtrlHomeCtrl");
        AndroidJavaObject activity = new AndroidJavaObject("com.solsania.nihongsheji.vivo.MyUtils");
        activity.CallStatic("yuansheng1");

        // The hero and weapon screens hide the middle and bottom home groups while their canvas is
        // open.
        Instantiate(Resources.Load("Prefabs/CanvasHero") as GameObject);
        GroupMid.SetActive(false);
        GroupBot.SetActive(false);
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
    }

    public void BtnProcessingOnClick()
    {

        AndroidJavaObject activity = new AndroidJavaObject("com.solsania.nihongsheji.vivo.MyUtils");
        activity.CallStatic("yuansheng1");


        Debug.Log("BtnProcessingOnClick");
        Instantiate(Resources.Load("Prefabs/CanvasProcessing") as GameObject);
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
    }

    public void BtnWeaponOnClick()
    {

        AndroidJavaObject activity = new AndroidJavaObject("com.solsania.nihongsheji.vivo.MyUtils");
        activity.CallStatic("yuansheng1");


        Debug.Log("BtnWeaponOnClickBtnWeaponOnClickBtnWeaponOnClickBtnWeaponOnClick");
        Instantiate(Resources.Load("Prefabs/CanvasWeapon") as GameObject);
        GroupMid.SetActive(false);
        GroupBot.SetActive(false);
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
    }

    public void BtnShopOnClick()
    {

        // Calls a static method named quit on a native Android class and then only writes log
        // lines.
        AndroidJavaObject activity = new AndroidJavaObject("com.solsania.nihongsheji.vivo.MainActivity");
        activity.CallStatic("quit");


        Debug.Log("BtnShopOnClick");
        Debug.Log("UnityEngine.Object.Instantiate<GameObject>(Resources.Load(Prefabs/CanvasShop) as GameObject);");
        Debug.Log("SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1f);");
        Debug.Log("FirebaseAnalytics.LogEvent(BtnShopOnClick, BtnShopOnClick, 0.10000000149011612);");
    }

    public void BtnInappOnClick()
    {
        Debug.Log("BtnInappOnClick");
        Instantiate(Resources.Load("Prefabs/CanvasIAP") as GameObject);
    }

    public void BtnSettingOnClick()
    {

        AndroidJavaObject activity = new AndroidJavaObject("com.solsania.nihongsheji.vivo.MyUtils");
        activity.CallStatic("yuansheng1");


        Instantiate(Resources.Load("Prefabs/CanvasSetting") as GameObject);
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
        FirebaseAnalytics.LogEvent("BtnSettingOnClick", "BtnSettingOnClick", 0.1f);
    }

    public void BtnAcmOnClick()
    {

        AndroidJavaObject activity = new AndroidJavaObject("com.solsania.nihongsheji.vivo.MyUtils");
        activity.CallStatic("yuansheng1");


        Debug.Log("BtnAcmOnClick");
        Instantiate(Resources.Load("Prefabs/CanvasAchievement") as GameObject);
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
        FirebaseAnalytics.LogEvent("BtnAchievementOnClick", "BtnAchievementOnClick", 0.1f);
    }

    public void BtnDailyQuestOnClick()
    {
        Debug.Log("BtnDailyQuestOnClick");
        Instantiate(Resources.Load("Prefabs/CanvasDailyQuest") as GameObject);
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
        FirebaseAnalytics.LogEvent("BtnDailyQuestOnClick", "BtnDailyQuestOnClick", 0.1f);
    }

    public void BtnLeaderBoardOnClick()
    {
        Debug.Log("BtnLeaderBoardOnClick");

        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);

        LeaderBoard.Ins.OnShowLeaderBoard();
        

        FirebaseAnalytics.LogEvent("BtnLeaderBoardOnClick", "BtnLeaderBoardOnClick", 0.1f);
    }

    public void BtnAddCoinGemOnClick()
    {
        
        // Makes a static call on a native Android class and then grants 10 gems and 20 coins on
        // every click before refreshing the header.
        AndroidJavaObject activity = new AndroidJavaObject("com.solsania.nihongsheji.vivo.MyUtils");
        activity.CallStatic("shiping1");
        
        int gem = PlayerPrefs.GetInt("Gem", 0);
        gem += 10;
        PlayerPrefs.SetInt("Gem", gem);
        Debug.Log("BtnAddCoinGemOnClick");
        int cn = PlayerPrefs.GetInt("Coin", 0);
        cn += 20;
        PlayerPrefs.SetInt("Coin", cn);
        Ins.SetInfo();
        
    }

    public void BtnRateClick()
    {
        Debug.Log("BtnRateClick");
        // Opens the Google Play listing for this app, built from Application.identifier, and logs
        // an analytics event.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" +Application.identifier);
        FirebaseAnalytics.LogEvent("BtnRateClick", "BtnRateClick", 0.1f);
    }



}

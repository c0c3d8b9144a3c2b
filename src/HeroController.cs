/*
 * Drives a hero selection and upgrade panel. When enabled, it reads the equipped hero id from
 * PlayerPrefs, refreshes each hero slot, shows the viewed hero's stats, skin and prices, and
 * recomputes a power score. Per-level stat rows come from the DataController hero tables and are
 * indexed by the hero's 1-based level minus one. Unlock state, level and exp live in
 * DataController.Ins.LstPlayersPP, while coin, gem and equipped ids live in PlayerPrefs.
 * ShowInfoPlayer stores the viewed hero's table in PlayerPickInfo, which the upgrade and buy
 * handlers read, so it must run before them. Each purchase saves data, deducts currency, adds to a
 * daily spending counter and redraws the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using GUIAnimator;

public class HeroController : MonoBehaviour
{
   /// <summary>
   /// Assigned in Awake to the most recently awakened instance; nothing in this class clears it
   /// when the panel is destroyed.
   /// </summary>
   public static HeroController Ins;
   public List<Sprite> LstSpritePlayer;
    /// <summary>
    /// Sprite for the viewed hero's slot; every other slot gets ImgItemPlayer, and ShowInfoPlayer
    /// swaps them on each call.
    /// </summary>
    public Sprite  ImgPickPlayer;
    public Sprite  ImgItemPlayer;
    /// <summary>
    /// One slot per hero. The list index is passed to LoadInfoPlayer as the hero id and compared
    /// with the viewed id, so the order must follow hero ids.
    /// </summary>
    public List<ItemHeroCs> LstItemHero;
    public Color ColorPlayerLock;

    public Text TxtNamePlayer;
    /// <summary>
    /// Overlay bars for the next level's stats. Below level 50 they pulse between ColorStarMin and
    /// ColorStarMax; at the cap they are made transparent.
    /// </summary>
    public Image ProgressHpNext, ProgressArmorNext, ProgressSpeedNext;
    public Image ProgressHp, ProgressArmor,ProgressSpeed;
    public Text TxtHp, TxtArmor, TxtSpeed;
    public GameObject BtnEquip, BtnBuy,BtnUpgradeCoin,BtnUpgradeGem;
    public Text TxtGem, TxtGemUp, TxtCoin;
    /// <summary>
    /// IdHeroPick is the hero being viewed and changes on every ShowInfoPlayer call. IdHeroSelected
    /// is read from the IdPlayer key only in OnEnable.
    /// </summary>
    public int IdHeroPick,IdHeroSelected;
    /// <summary>
    /// Scaled by ScalePower after an upgrade; TxtPower shows the score computed by
    /// CheckPowerPlayer.
    /// </summary>
    public  GameObject Power;
    public Text TxtPower;
    public List<Sprite> LstIconHero;
    public Image IconHero;
    public Text TxtLevelArmor;
    public Color ColorStarMin, ColorStarMax;
    /// <summary>
    /// Opened by BtnUpgradeClick when the hero's exp is below the next row's Exp; closed by
    /// BtnExitPopupWarning.
    /// </summary>
    public GameObject PopupWarning;
    public Image ImgInfoHero;
    public Text TxtInfoNameHero, TxtInfoDesHero, TxtInfoHpHero, TxtInfoArmorHero, TxtInfoSpeedHero;
    public Image InfoProgressHp, InfoProgressArmor, InfoProgressSpeed;
    /// <summary>
    /// Filled by LoadInfoHero with the level-50 row of the viewed hero.
    /// </summary>
    public GameObject PopupInfoHero;

    public GameObject HandTutorial;

    public GameObject ImgCover1, ImgCover2, ImgCover3, ImgCover4;
    public GameObject BtnExit;
    void Awake()
    {
        Ins = this;
    }
    void OnEnable()
    {
        // Rebinds the canvas to the camera tagged MainCamera each time the panel is enabled.
        GetComponent<Canvas>().worldCamera = Camera.main;
        IdHeroSelected = PlayerPrefs.GetInt("IdPlayer", 0);
      
        // Viewing starts on the equipped hero.
        IdHeroPick =   IdHeroSelected;
        LoaditemPlayer();
        // ShowInfoPlayer must run here, before any button can be clicked, because it fills
        // PlayerPickInfo, which the click handlers index.
        ShowInfoPlayer(IdHeroPick);
        CheckPowerPlayer();
        // The tutorial advances only when the stored tutorial stage is 4 and its step is 2. The
        // default of 1 keeps players with no saved stage out of this branch.
        if (PlayerPrefs.GetInt("Tutorial", 1) == 4 && Tutorial.Ins.Step == 2)
        {
            Tutorial.Ins.Tut4Step3();
        }

    }
    //check power of player;
    public void CheckPowerPlayer()
    {
        //speed armor hp player;
        int IdSelectPlayer = PlayerPrefs.GetInt("IdPlayer",0);
        // The power score is the equipped hero's Hp + Speed + Def at its current level, plus the
        // primary gun's damage and, when set, the secondary gun's damage. The secondary gun
        // defaults to -1, meaning none. Example: Hp 1000, Speed 5, Def 20 and 50.7 damage sum to
        // 1075.7, which the int cast truncates to 1075.
        int Gun0 = PlayerPrefs.GetInt("IdGun0", 0);
        int Gun1 = PlayerPrefs.GetInt("IdGun1", -1);

        List<PlayerData> LstPlayerData1 = new List<PlayerData>();
        // Only hero ids 0 and 1 map to a table; any other id leaves the empty list in place.
        switch (IdSelectPlayer)
        {
            case 0:
                LstPlayerData1 = DataController.Ins.LstHero1Data;
                break;
            case 1:
                LstPlayerData1 = DataController.Ins.LstHero2Data;
                break;
        }

        // Levels are 1-based, so level 1 reads row 0.
        float Hp = LstPlayerData1[DataController.Ins.LstPlayersPP[IdSelectPlayer].Level - 1].Hp;
        float Speed = LstPlayerData1[DataController.Ins.LstPlayersPP[IdSelectPlayer].Level - 1].Speed;
        float Def = LstPlayerData1[DataController.Ins.LstPlayersPP[IdSelectPlayer].Level - 1].Def;

        List<WeaponInfo> LstWeaponsPlayer0 = GetInfoGun(Gun0);
        List<WeaponInfo> LstWeaponsPlayer1 = GetInfoGun(Gun1);
        float Damge0 = 0;
        float Damge1 = 0;

        Damge0 = LstWeaponsPlayer0[DataController.Ins.LstGunsPP[Gun0].Level - 1].Damage;
        // GetInfoGun(-1) returns an empty list, so secondary damage is read only when a gun is
        // set.
        if (Gun1 != -1)
        {
            Damge1 = LstWeaponsPlayer1[DataController.Ins.LstGunsPP[Gun1].Level - 1].Damage;
        }

        int Power1 =(int)( Hp + Speed + Def + Damge0 + Damge1);
        TxtPower.text = Power1.ToString();
        // The score is submitted only while a LeaderBoard instance exists, and again on every
        // call, which includes each upgrade and equip click.
        if (LeaderBoard.Ins)
        {
          LeaderBoard.Ins.OnAddScoreToLeaderBoard("YOUR_LEADERBOARD_ID", Power1);

        }



    }
    /// <summary>
    /// Maps gun ids 0 to 5 to their per-level weapon tables in DataController; any other id, such
    /// as -1, yields a new empty list. For mapped ids the returned reference is the DataController
    /// list itself.
    /// </summary>
    public List<WeaponInfo> GetInfoGun(int id)
    {
        List<WeaponInfo> LstWeaponInfo = new List<WeaponInfo>();
        switch (id)
        {
            case 0:
                LstWeaponInfo = DataController.Ins.LstWeapon1Info;
                break;
            case 1:
                LstWeaponInfo = DataController.Ins.LstWeapon2Info;
                break;
            case 2:
                LstWeaponInfo = DataController.Ins.LstWeapon3Info;
                break;
            case 3:
                LstWeaponInfo = DataController.Ins.LstWeapon4Info;
                break;
            case 4:
                LstWeaponInfo = DataController.Ins.LstWeapon5Info;
                break;
            case 5:
                LstWeaponInfo = DataController.Ins.LstWeapon6Info;
                break;
        }
        return LstWeaponInfo;
    }
    public void LoaditemPlayer()
    {
        // Each slot receives its own index as the hero id.
        for (int i = 0; i < LstItemHero.Count; i++)
        {
            LstItemHero[i].LoadInfoPlayer(i);
        }
    }

    public void ShowInfoPlayer(int id)
    {
        // Skin names are 1-based, so hero 0 uses PL1 and hero 1 uses PL2. SetToSetupPose then
        // resets bones and slots to the setup pose after the skin change.
        HomeCtrl.Ins.Ske.Skeleton.SetSkin("PL" + (id + 1));
        HomeCtrl.Ins.Ske.Skeleton.SetToSetupPose();
        // The gun drawn is always the equipped primary gun from PlayerPrefs, whichever hero is
        // viewed. From gun level 6 the upgraded art is used: gun id 2 at level 6 gives G3-up, and
        // at level 5 gives G3.
        int GunId = PlayerPrefs.GetInt("IdGun0", 0);
        if (DataController.Ins.LstGunsPP[GunId].Level < 6)
        {
            HomeCtrl.Ins.Ske.Skeleton.SetAttachment("Gun", "G" + (GunId + 1));
        }
        else
        {
            HomeCtrl.Ins.Ske.Skeleton.SetAttachment("Gun", "G" + (GunId + 1)+"-up");
        }
        // Only the slot whose index equals the viewed id gets the pick sprite; SetNativeSize
        // resizes each slot because the two sprites may differ in size.
        for (int i = 0; i < LstItemHero.Count; i++)
        {
            if (i == id)
            {
                LstItemHero[i].ImgItem.sprite = ImgPickPlayer;
                LstItemHero[i].ImgItem.SetNativeSize();
            }
            else
            {
                LstItemHero[i].ImgItem.sprite = ImgItemPlayer;
                LstItemHero[i].ImgItem.SetNativeSize();
            }

        }
        // Must be set before LoadInfoHero and the icon lookup, since both index by IdHeroPick.
        IdHeroPick = id;

        LoadInfoHero();

        IconHero.sprite = LstIconHero[IdHeroPick];
        // PlayerPickInfo holds the viewed hero's per-level table; BtnUpgradeClick,
        // BtnUpgradeGemClick and BtnBuyClick read it later.
        PlayerPickInfo = new List<PlayerData>();
        switch (id)
        {
            case 0:
                PlayerPickInfo = DataController.Ins.LstHero1Data;
              
                break;
            case 1:
                PlayerPickInfo = DataController.Ins.LstHero2Data;

                break;
        }
        TxtLevelArmor.text = "Level: " + PlayerPickInfo[DataController.Ins.LstPlayersPP[id].Level - 1].Level;
        TxtNamePlayer.text = PlayerPickInfo[0].Name;
        // Row index Level, not Level - 1, is the next level's row; the Level < 50 guard keeps it
        // inside a 50-row table. Bars scale against fixed maxima of 50000 Hp, 400 Def and 10
        // Speed, so Hp 25000 fills half.
        if (DataController.Ins.LstPlayersPP[id].Level < 50 )
        {
            ProgressHpNext.fillAmount = PlayerPickInfo[DataController.Ins.LstPlayersPP[id].Level].Hp / 50000;
            ProgressArmorNext.fillAmount = PlayerPickInfo[DataController.Ins.LstPlayersPP[id].Level].Def / 400;
            ProgressSpeedNext.fillAmount = PlayerPickInfo[DataController.Ins.LstPlayersPP[id].Level].Speed / 10;
        }

        // Kills any running colour tween first, so repeated calls do not stack infinite loops on
        // the same image.
        ProgressHpNext.DOKill();
        ProgressSpeedNext.DOKill();
        ProgressArmorNext.DOKill();
        if (DataController.Ins.LstPlayersPP[id].Level <50)
        {

            ProgressHpNext.color = ColorStarMin;
            // Loops of -1 with Yoyo pulse the bar between the two colours every 0.3 s until the
            // tween is killed.
            ProgressHpNext.DOColor(ColorStarMax, 0.3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            ProgressSpeedNext.color = ColorStarMin;
            ProgressSpeedNext.DOColor(ColorStarMax, 0.3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            ProgressArmorNext.color = ColorStarMin;
            ProgressArmorNext.DOColor(ColorStarMax, 0.3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            // At the cap the next-level bars become transparent rather than disabled, so their
            // fill amounts keep whatever they held before.
            ProgressHpNext.color = Color.clear;
            ProgressSpeedNext.color = Color.clear;
            ProgressArmorNext.color = Color.clear;
        }
        //Load progressbar info player;
        ProgressHp.fillAmount = PlayerPickInfo[DataController.Ins.LstPlayersPP[id].Level - 1].Hp / 50000;
        // Current-level bars use row Level - 1 with the same maxima as the overlay, so the visible
        // strip between bar and overlay is the next level's gain.
        ProgressArmor.fillAmount = PlayerPickInfo[DataController.Ins.LstPlayersPP[id].Level - 1].Def / 400;
        ProgressSpeed.fillAmount = PlayerPickInfo[DataController.Ins.LstPlayersPP[id].Level - 1].Speed / 10;
        TxtHp.text = ConvertNumber.GetAbreviation(PlayerPickInfo[DataController.Ins.LstPlayersPP[id].Level - 1].Hp);
        TxtArmor.text = (PlayerPickInfo[DataController.Ins.LstPlayersPP[id].Level - 1].Def).ToString();
        TxtSpeed.text = (PlayerPickInfo[DataController.Ins.LstPlayersPP[id].Level - 1].Speed).ToString();

        // For an unlocked hero, Equip appears only when the viewed hero differs from the equipped
        // one, and Buy is hidden.
        if (DataController.Ins.LstPlayersPP[id].Unlock)
        {
            int IdSelectPlayer = PlayerPrefs.GetInt("IdPlayer", 0);
            if (IdSelectPlayer == id)
            {
                BtnEquip.SetActive(false);
            }
            else
            {
                BtnEquip.SetActive(true);
            }
            BtnBuy.SetActive(false);

            if (DataController.Ins.LstPlayersPP[id].Level < 50)
            {
                // A next level with zero GemBuy is paid in coins, but the coin button appears only
                // while the viewed hero is the equipped one. A gem-priced level shows the gem
                // button for any unlocked hero.
                if (PlayerPickInfo[DataController.Ins.LstPlayersPP[id].Level ].GemBuy == 0)
                {
                    if (id == IdSelectPlayer)
                    {
                        BtnUpgradeCoin.SetActive(true);
                    }
                    else
                    {
                        BtnUpgradeCoin.SetActive(false);
                    }
                    BtnUpgradeGem.SetActive(false);
                }
                else
                {
                    BtnUpgradeCoin.SetActive(false);
                    BtnUpgradeGem.SetActive(true);
                }
            }
            else
            {
                BtnUpgradeCoin.SetActive(false);
                BtnUpgradeGem.SetActive(false);

            }

        }
        else
        {
            // A locked hero offers only Buy.
            BtnEquip.SetActive(false);
            BtnBuy.SetActive(true);
            BtnUpgradeCoin.SetActive(false);
            BtnUpgradeGem.SetActive(false);
        }
        // Prices are written to text and parsed back for the comparison. A button is greyed when
        // the price exceeds the PlayerPrefs balance or the hero's exp is below the next row's Exp.
        // Greying only changes colour; the click handlers repeat their own checks.
        if (DataController.Ins.LstPlayersPP[id].Level < 50)
        {
            TxtGemUp.text = PlayerPickInfo[DataController.Ins.LstPlayersPP[id].Level].GemBuy.ToString();

            if (int.Parse(TxtGemUp.text) > PlayerPrefs.GetInt("Gem") || DataController.Ins.LstPlayersPP[IdHeroPick].Exp < PlayerPickInfo[DataController.Ins.LstPlayersPP[IdHeroPick].Level].Exp)
            {
                BtnUpgradeGem.GetComponent<Image>().color = Color.grey;
            }
            else
            {
                BtnUpgradeGem.GetComponent<Image>().color = Color.white;
            }

            TxtCoin.text = PlayerPickInfo[DataController.Ins.LstPlayersPP[id].Level ].CoinUpgrade.ToString();
            if (int.Parse(TxtCoin.text) > PlayerPrefs.GetInt("Coin") || DataController.Ins.LstPlayersPP[IdHeroPick].Exp < PlayerPickInfo[DataController.Ins.LstPlayersPP[IdHeroPick].Level].Exp)
            {
                BtnUpgradeCoin.GetComponent<Image>().color = Color.grey;
            }
            else
            {
                BtnUpgradeCoin.GetComponent<Image>().color = Color.white;
            }


            // The buy price is row 0's GemBuy, and it is refreshed only while the viewed hero is
            // below level 50.
            TxtGem.text = PlayerPickInfo[0].GemBuy.ToString();
            if (int.Parse(TxtGem.text) > PlayerPrefs.GetInt("Gem"))
            {
                BtnBuy.GetComponent<Image>().color = Color.grey;
            }
            else
            {
                BtnBuy.GetComponent<Image>().color = Color.white;
            }
        }
       



       
    }
    //list player data;
    List<PlayerData> PlayerPickInfo ;
    /// <summary>
    /// Coin upgrade. With the hero below level 50 and its exp at least the next row's Exp, the
    /// level rises by one if coins cover the next row's CoinUpgrade. The coins are then deducted
    /// and added to DailyCoinUse. Low exp opens PopupWarning, while too few coins does nothing. The
    /// level is saved before the coin change, then the panel, home info, effect and power scale
    /// refresh.
    /// </summary>
    public void BtnUpgradeClick()
    {
        // Tutorial stage 4, step 3 advances before the upgrade logic, whether or not the upgrade
        // then succeeds.
        if (PlayerPrefs.GetInt("Tutorial", 1) == 4 && Tutorial.Ins.Step == 3)
        {
            Tutorial.Ins.Tut4Step4();
        }

        int Coin = PlayerPrefs.GetInt("Coin");

        int NeedCoin = PlayerPickInfo[DataController.Ins.LstPlayersPP[IdHeroPick].Level ].CoinUpgrade;

        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1);
        
        if (DataController.Ins.LstPlayersPP[IdHeroPick].Level <50 )
        {
            if (DataController.Ins.LstPlayersPP[IdHeroPick].Exp >= PlayerPickInfo[DataController.Ins.LstPlayersPP[IdHeroPick].Level ].Exp)
            {
                if (NeedCoin <= Coin)
                {
                    DataController.Ins.LstPlayersPP[IdHeroPick].Level += 1;
                    DataController.Ins.SaveDataPlayers();
                    PlayerPrefs.SetInt("Coin", Coin - NeedCoin);
                    PlayerPrefs.SetInt("DailyCoinUse",PlayerPrefs.GetInt("DailyCoinUse",0)+ NeedCoin);

                    ShowInfoPlayer(IdHeroPick);
                    HomeCtrl.Ins.SetInfo();
                    HomeCtrl.Ins.Eff.gameObject.SetActive(true);
                    // Stop followed by Play restarts the particle effect from its beginning even
                    // if it is still playing.
                    HomeCtrl.Ins.Eff.Stop();
                    HomeCtrl.Ins.Eff.Play();
                    ScalePower();
                    SoundController.Ins.PlaySound(SoundController.Ins.uiupgrade, 1);
                   
                }
            }
            else
            {
                PopupWarning.SetActive(true);
            }
        }
        // Runs on every click, so the power score and leaderboard submit repeat even when nothing
        // changed.
        CheckPowerPlayer();
    }
    /// <summary>
    /// Gem upgrade. It needs both enough gems for the next row's GemBuy and enough exp; if either
    /// falls short, nothing happens and no warning appears. Success raises the level, saves,
    /// deducts the gems and adds them to DailyGemUse.
    /// </summary>
    public void BtnUpgradeGemClick()
    {

        int Gem = PlayerPrefs.GetInt("Gem");

        int NeedGem = PlayerPickInfo[DataController.Ins.LstPlayersPP[IdHeroPick].Level].GemBuy;

        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1);
        if (DataController.Ins.LstPlayersPP[IdHeroPick].Level < 50)
        {
            if (NeedGem <= Gem && DataController.Ins.LstPlayersPP[IdHeroPick].Exp >= PlayerPickInfo[DataController.Ins.LstPlayersPP[IdHeroPick].Level].Exp)
            {
                DataController.Ins.LstPlayersPP[IdHeroPick].Level += 1;
                DataController.Ins.SaveDataPlayers();


                PlayerPrefs.SetInt("Gem", Gem - NeedGem);
                PlayerPrefs.SetInt("DailyGemUse", PlayerPrefs.GetInt("DailyGemUse", 0) + NeedGem);
                ShowInfoPlayer(IdHeroPick);
                HomeCtrl.Ins.SetInfo();
                HomeCtrl.Ins.Eff.gameObject.SetActive(true);
                HomeCtrl.Ins.Eff.Stop();
                HomeCtrl.Ins.Eff.Play();
                ScalePower();
                SoundController.Ins.PlaySound(SoundController.Ins.uiupgrade, 1);
            }
        }
        CheckPowerPlayer();
    }
    /// <summary>
    /// Snaps Power to half scale, grows it to 0.8 over 0.1 s and back, ending at 0.5 after 0.2 s.
    /// DOKill first stops any earlier pulse still running.
    /// </summary>
    public void ScalePower()
    {
        Power.transform.DOKill();
        Power.transform.localScale = new Vector3(0.5f, 0.5f);
        Power.transform.DOScale(new Vector3(0.8f, 0.8f), 0.1f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
    }
    /// <summary>
    /// Unlocks the viewed hero for the GemBuy of its current level row; at level 1 that is row 0,
    /// the same price TxtGem shows. An already unlocked hero or too few gems leaves everything
    /// unchanged. After the unlock, every slot is reloaded and achievements are rechecked.
    /// </summary>
    public void BtnBuyClick()
    {
        Debug.Log("herocontrollerBtnBuyClick");
        int Gem = PlayerPrefs.GetInt("Gem");

        int NeedGem = PlayerPickInfo[DataController.Ins.LstPlayersPP[IdHeroPick].Level - 1].GemBuy;
        if (!DataController.Ins.LstPlayersPP[IdHeroPick].Unlock && NeedGem <= Gem)
        {
            DataController.Ins.LstPlayersPP[IdHeroPick].Unlock = true;
            DataController.Ins.SaveDataPlayers();


            PlayerPrefs.SetInt("Gem", Gem - NeedGem);
            PlayerPrefs.SetInt("DailyGemUse", PlayerPrefs.GetInt("DailyGemUse", 0) + NeedGem);

            ShowInfoPlayer(IdHeroPick);
            LoaditemPlayer();
            AchievementCtrl.Ins.CheckAchievement();
            SoundController.Ins.PlaySound(SoundController.Ins.uibuy, 1);
        }
    }
    /// <summary>
    /// Equips the viewed hero by writing its id to IdPlayer, comparing the Hp + Speed + Def sums of
    /// the old and new equipped heroes at their own levels. Example: old 1100 and new 900 plays
    /// EffDown, while an equal or higher sum plays Eff. No unlock check is made here;
    /// ShowInfoPlayer shows Equip only for unlocked heroes.
    /// </summary>
    public void BtnEquipClick()
    {

        int IdSelectPlayer = PlayerPrefs.GetInt("IdPlayer", 0);
        List<PlayerData> LstPlayerData1 = new List<PlayerData>();
        switch (IdSelectPlayer)
        {
            case 0:
                LstPlayerData1 = DataController.Ins.LstHero1Data;
                break;
            case 1:
                LstPlayerData1 = DataController.Ins.LstHero2Data;
                break;
        }
        float Hp = LstPlayerData1[DataController.Ins.LstPlayersPP[IdSelectPlayer].Level - 1].Hp;
        float Speed = LstPlayerData1[DataController.Ins.LstPlayersPP[IdSelectPlayer].Level - 1].Speed;
        float Def = LstPlayerData1[DataController.Ins.LstPlayersPP[IdSelectPlayer].Level - 1].Def;

        PlayerPrefs.SetInt("IdPlayer", IdHeroPick);
        // Read back from PlayerPrefs just after the write, so it equals IdHeroPick.
        int IdSelectPlayer1 = PlayerPrefs.GetInt("IdPlayer", 0);
        List<PlayerData> LstPlayerData =new List<PlayerData>();
        switch (IdSelectPlayer1)
        {
            case 0:
                LstPlayerData= DataController.Ins.LstHero1Data;
                break;
            case 1:
                LstPlayerData = DataController.Ins.LstHero2Data;
                break;
        }
        float Hp1 = LstPlayerData[DataController.Ins.LstPlayersPP[IdSelectPlayer1].Level - 1].Hp;
        float Speed1 = LstPlayerData[DataController.Ins.LstPlayersPP[IdSelectPlayer1].Level - 1].Speed;
        float Def1 = LstPlayerData[DataController.Ins.LstPlayersPP[IdSelectPlayer1].Level - 1].Def;
        print("1_" + (Hp + Speed + Def));
        print("2_" + (Hp1 + Speed1 + Def1));
        if (Hp+Speed+Def>Hp1 + Speed1 + Def1)
        {
            HomeCtrl.Ins.EffDown.gameObject.SetActive(true);
            HomeCtrl.Ins.EffDown.Stop();
            HomeCtrl.Ins.EffDown.Play();
        }
        else 
        {
            HomeCtrl.Ins.Eff.gameObject.SetActive(true);
            HomeCtrl.Ins.Eff.Stop();
            HomeCtrl.Ins.Eff.Play();
        }
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1);
        // Redraws after the write, so Equip and coin-upgrade visibility follow the new equipped
        // hero.
        ShowInfoPlayer(IdHeroPick);
        CheckPowerPlayer();
        HomeCtrl.Ins.SetInfo();
        HomeCtrl.Ins.SetAnim();
    }


    /// <summary>
    /// Advances tutorial stage 4, step 4, restores the home groups, refreshes home state and
    /// destroys this panel's GameObject, so showing the panel again requires a new instance.
    /// </summary>
    public void BtnExitOnClick()
    {
        if (PlayerPrefs.GetInt("Tutorial", 1) == 4 && Tutorial.Ins.Step == 4)
        {
            Tutorial.Ins.Tut4Step5();
        }

        
        HomeCtrl.Ins.GroupMid.SetActive(true);
       
        HomeCtrl.Ins.GroupBot.SetActive(true);
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1);
        HomeCtrl.Ins.SetAnim();
        HomeCtrl.Ins.CheckAll();
        Destroy(gameObject);
    }
    public void BtnExitPopupWarning()
    {
        PopupWarning.SetActive(false);
    }
    public void BtnInfoHeroClick()
    {
        PopupInfoHero.SetActive(true);
        LoadInfoHero();
    }
    public void BtnExitInfoHeroClick()
    {
        PopupInfoHero.SetActive(false);
    }
    /// <summary>
    /// Fills the info popup from the viewed hero's table: name and description come from row 0, and
    /// stats come from row 49, the level-50 row. Its bars use other maxima than the main panel,
    /// 10000 Hp, 10 Def and 10 Speed, so Hp 5000 fills half.
    /// </summary>
    public void LoadInfoHero()
    {
        ImgInfoHero.sprite = LstIconHero[IdHeroPick];
        List<PlayerData> LstPlayerData = new List<PlayerData>();
        switch (IdHeroPick)
        {
            case 0:
                LstPlayerData = DataController.Ins.LstHero1Data;
                break;
            case 1:
                LstPlayerData = DataController.Ins.LstHero2Data;
                break;
        }
        TxtInfoNameHero.text = LstPlayerData[0].Name;
        TxtInfoDesHero.text = LstPlayerData[0].Description;

        InfoProgressHp.fillAmount = LstPlayerData[49].Hp / 10000;
        InfoProgressArmor.fillAmount = LstPlayerData[49].Def / 10;
        InfoProgressSpeed.fillAmount = LstPlayerData[49].Speed / 10;
        TxtInfoHpHero.text = ConvertNumber.GetAbreviation(LstPlayerData[49].Hp);
        TxtInfoArmorHero.text = (LstPlayerData[49].Def).ToString();
        TxtInfoSpeedHero.text =( LstPlayerData[49].Speed).ToString();
    }

}

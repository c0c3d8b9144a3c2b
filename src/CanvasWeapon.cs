/*
 * Drives the weapon shop screen: it shows one picked weapon's stats and level stars, the two equip
 * slots, and the buttons for buying, unlocking, upgrading with coins or gems, and equipping.
 * IdWpPick, IdSlotPick and WeaponPickInfo are the state shared between handlers. ShowInfoWeapon
 * fills WeaponPickInfo and sets IdWpPick, so it must run before any upgrade or buy click reads
 * them. Saved state lives in PlayerPrefs keys ("IdGun0", "IdGun1", "Coin", "Gem") and in
 * DataController.Ins.LstGunsPP. Each action changes that data and then re-runs ShowInfoWeapon,
 * SetImageSlot and CheckPowerPlayer so the screen matches it.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class CanvasWeapon : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest enabled instance so other scripts can reach this screen.
    /// </summary>
    public static CanvasWeapon Ins;
    /// <summary>
    /// Indexed by gun id; used for slot icons while the gun's level is below 6.
    /// </summary>
    public List<Sprite> LstSpriteWp;
    /// <summary>
    /// Indexed by gun id; replaces the LstSpriteWp icon once the gun reaches level 6.
    /// </summary>
    public List<Sprite> LstSpriteWpUp;
    /// <summary>
    /// Background for the highlighted item in the weapon list; ImgItemWp is used for every other
    /// item.
    /// </summary>
    public Sprite ImgPickWp;
    public Sprite ImgItemWp;
    public List<ItemWeaponCs> LstItemWp;
    public Color ColorWpLock;

    public Text TxtNameWp;
    public Image ProgressDmg;
    public Image ProgressNumBull;
    public Image ProgressSpeed;
    /// <summary>
    /// The three Next bars show the following level's stats and blink between ColorStarMin and
    /// ColorStarMax behind the current bars.
    /// </summary>
    public Image ProgressDmgNext;
    public Image ProgressNumBullNext;
    public Image ProgressSpeedNext;
    public Text TxtDmg;
    public Text TxtNumBull;
    public Text TxtSpeed;
    public GameObject BtnEquip;
    public GameObject BtnBuy;
    public GameObject BtnBuild;
    public GameObject BtnVideo;
    public GameObject BtnUpgrade;
    public GameObject BtnUpgradeGem;
    public Text TxtGem;
    public Text TxtGemUp;
    public Text TxtCoin;

    /// <summary>
    /// Index of the weapon whose stats are shown; also selects the table in GetInfoGun-style
    /// switches (0 to 5).
    /// </summary>
    public int IdWpPick;
    public int IdWpSelected;

    public Image ImgSlot1;
    public Image ImgSlot2;
    public Image ImgGunSlot1;
    public Image ImgGunSlot2;
    public Sprite SlotDefaultSprite;
    public Sprite SlotPickSprite;
    /// <summary>
    /// 0 targets the first slot ("IdGun0"); any other value targets the second slot ("IdGun1").
    /// </summary>
    public int IdSlotPick;
    public GameObject Power;
    public Text TxtPower;

    /// <summary>
    /// One star per level: stars below the current level are white, the next one blinks, and the
    /// rest are hidden.
    /// </summary>
    public List<Image> LstStar;
    public Color ColorStarMin;
    public Color ColorStarMax;
    public GameObject Unlimit;

    public Image ImgInfoWp;
    public Text TxtInfoNameWp;
    public Text TxtInfoDesWp;
    public Image InfoProgressDmg;
    public Image InfoProgressBull;
    public Image InfoProgressSpeed;
    public Text TxtInfoDmgWp;
    public Text TxtInfoBullWp;
    public Text TxtInfoUnlimitBull;
    public Text TxtInfoSpeedWp;
    public GameObject PopupInfoWp;

    public GameObject HandTutorial;
    public GameObject ImgCover1;
    public GameObject ImgCover2;
    public GameObject ImgCover3;
    public GameObject ImgCover4;
    public GameObject BtnExit;

    /// <summary>
    /// Per-level stat list of the picked weapon, where index Level - 1 holds the current level's
    /// stats.
    /// </summary>
    private List<WeaponInfo> WeaponPickInfo;


    void Awake()
    {
        Ins = this;
    }

    private void OnEnable()
    {
        // The canvas renders through the main camera, which is assigned again each time the screen
        // opens.
        GetComponent<Canvas>().worldCamera = Camera.main;
        // Each opening resets to weapon 0 and slot 0, so the previous pick is not remembered.
        IdWpPick = 0;
        LoadItemWeapon();
        ShowInfoWeapon(IdWpPick);
        IdSlotPick = 0;
        SetImageSlot();
        CheckPowerPlayer();
        // In tutorial phase 3 at step 2, opening this screen advances the tutorial to its next
        // step.
        if (PlayerPrefs.GetInt("Tutorial", 1) == 3 && Tutorial.Ins.Step == 2)
        {
            Tutorial.Ins.Tut3Step3();
        }

    }

    /// <summary>
    /// Combat power = hero hp + speed + def at the hero's current level + damage of the slot 1 gun
    /// + damage of the slot 2 gun if one is equipped, truncated to int. Example: hp 100, speed 5,
    /// def 10 and gun damages 30 and 20 give 165.
    /// </summary>
    public void CheckPowerPlayer()
    {
        int id = PlayerPrefs.GetInt("IdPlayer", 0);
        int idgun0 = PlayerPrefs.GetInt("IdGun0", 0);
        int idgun1 = PlayerPrefs.GetInt("IdGun1", -1);
        List<PlayerData> datas = new List<PlayerData>();
        // Only hero ids 0 and 1 map to a stats table.
        switch (id)
        {
            case 0:
                datas = DataController.Ins.LstHero1Data;
                break;
            case 1:
                datas = DataController.Ins.LstHero2Data;
                break;
        }

        // Level is 1-based while the table is 0-based, hence Level - 1.
        float hp = datas[DataController.Ins.LstPlayersPP[id].Level - 1].Hp;
        float speed = datas[DataController.Ins.LstPlayersPP[id].Level - 1].Speed;
        float def = datas[DataController.Ins.LstPlayersPP[id].Level - 1].Def;

        List<WeaponInfo> gun0 = GetInfoGun(idgun0);
        // With an empty second slot (-1) this returns an empty list, which is only indexed inside
        // the idgun1 != -1 check below.
        List<WeaponInfo> gun1 = GetInfoGun(idgun1);
        float dmggun0 = 0;
        float dmggun1 = 0;
        dmggun0 = gun0[DataController.Ins.LstGunsPP[idgun0].Level - 1].Damage;

        if (idgun1 != -1)
            dmggun1 = gun1[DataController.Ins.LstGunsPP[idgun1].Level - 1].Damage;

        int total = (int)(hp + speed + def + dmggun0 + dmggun1);
        // The final value is written at once; the DOText tween then replays it with scrambled
        // numerals over 0.5 s as a visual effect.
        TxtPower.text = total.ToString();
        TxtPower.DOText(total.ToString(), 0.5f, true, ScrambleMode.Numerals).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Return list info gun
    /// </summary>
    public List<WeaponInfo> GetInfoGun(int id)
    {
        // Ids 0 to 5 map to the six weapon tables; any other id, including -1 for an empty slot,
        // returns this new empty list.
        List<WeaponInfo> infogun = new List<WeaponInfo>();
        switch (id)
        {
            case 0:
                infogun = DataController.Ins.LstWeapon1Info;
                break;
            case 1:
                infogun = DataController.Ins.LstWeapon2Info;
                break;
            case 2:
                infogun = DataController.Ins.LstWeapon3Info;
                break;
            case 3:
                infogun = DataController.Ins.LstWeapon4Info;
                break;
            case 4:
                infogun = DataController.Ins.LstWeapon5Info;
                break;
            case 5:
                infogun = DataController.Ins.LstWeapon6Info;
                break;
        }

        return infogun;
    }
    /// <summary>
    /// Click Slot Pick
    /// </summary>
    public void BtnPickSlotClick(int id)
    {
        // The picked weapon is shown again because the Equip button's visibility depends on which
        // slot is targeted.
        IdSlotPick = id;
        SetImageSlot();
        ShowInfoWeapon(IdWpPick);
    }

    public void SetImageSlot()
    {
        // The second slot defaults to -1, meaning no gun is equipped there.
        int id0 = PlayerPrefs.GetInt("IdGun0", 0);
        int id1 = PlayerPrefs.GetInt("IdGun1", -1);

        // The icon switches to the upgraded sprite from level 6 on.
        if (DataController.Ins.LstGunsPP[id0].Level < 6)
            ImgGunSlot1.sprite = LstSpriteWp[id0];
        else if (DataController.Ins.LstGunsPP[id0].Level >= 6)
            ImgGunSlot1.sprite = LstSpriteWpUp[id0];
        ImgGunSlot1.SetNativeSize();

        // A hidden second-slot icon marks an empty slot.
        if (id1 != -1)
        {
            ImgGunSlot2.gameObject.SetActive(true);
            if (DataController.Ins.LstGunsPP[id1].Level < 6)
                ImgGunSlot2.sprite = LstSpriteWp[id1];
            else if (DataController.Ins.LstGunsPP[id1].Level >= 6)
                ImgGunSlot2.sprite = LstSpriteWpUp[id1];
        }
        else
        {
            ImgGunSlot2.gameObject.SetActive(false);
        }
        ImgGunSlot2.SetNativeSize();
        // The targeted slot gets the pick sprite and a 1.2 scale; SetNativeSize runs before the
        // scale so the scale applies on top of the sprite's own size.
        if (IdSlotPick == 0)
        {
            ImgSlot1.sprite = SlotPickSprite;
            ImgSlot1.SetNativeSize();
            ImgSlot1.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            ImgSlot2.sprite = SlotDefaultSprite;
            ImgSlot2.SetNativeSize();
            ImgSlot2.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            ImgSlot1.sprite = SlotDefaultSprite;
            ImgSlot1.SetNativeSize();
            ImgSlot1.transform.localScale = new Vector3(1f, 1f, 1f);

            ImgSlot2.sprite = SlotPickSprite;
            ImgSlot2.SetNativeSize();
            ImgSlot2.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
    }


    /// <summary>
    /// Load item weapon.
    /// </summary>
    public void LoadItemWeapon()
    {
        // Each list item loads its own weapon by its position index.
        for (int i = 0; i < LstItemWp.Count; i++)
        {
            LstItemWp[i].LoadInfoWeapon(i);
        }
    }

    /// <summary>
    /// Shows the info weapon.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void ShowInfoWeapon(int id)
    {
        // Only the item at position id gets the highlight sprite; this assumes list positions
        // match weapon ids.
        for (int i = 0; i < LstItemWp.Count; i++)
        {
            if (i == id)
            {
                LstItemWp[i].ImgItem.sprite = ImgPickWp;
                LstItemWp[i].ImgItem.SetNativeSize();
            }
            else
            {
                LstItemWp[i].ImgItem.sprite = ImgItemWp;
                LstItemWp[i].ImgItem.SetNativeSize();
            }

        }

        // Set before LoadInfoWp, which reads IdWpPick rather than taking the id as a parameter.
        IdWpPick = id;

        LoadInfoWp();

        WeaponPickInfo = new List<WeaponInfo>();

        switch (id)
        {
            case 0:
                WeaponPickInfo = DataController.Ins.LstWeapon1Info;
                break;
            case 1:
                WeaponPickInfo = DataController.Ins.LstWeapon2Info;
                break;
            case 2:
                WeaponPickInfo = DataController.Ins.LstWeapon3Info;
                break;
            case 3:
                WeaponPickInfo = DataController.Ins.LstWeapon4Info;
                break;
            case 4:
                WeaponPickInfo = DataController.Ins.LstWeapon5Info;
                break;
            case 5:
                WeaponPickInfo = DataController.Ins.LstWeapon6Info;
                break;
        }


        // Name and other weapon-wide values are read from the level 1 entry.
        TxtNameWp.text = WeaponPickInfo[0].Name;


        // Example at level 3: stars 0 to 2 are white, star 3 blinks, and stars 4 and up are
        // hidden. Each star's tween is killed first so a blink loop started for a previous pick
        // does not keep running.
        for (int i = 0; i < LstStar.Count; i++)
        {
            if (i <= DataController.Ins.LstGunsPP[id].Level - 1)
            {
                LstStar[i].DOKill();
                LstStar[i].gameObject.SetActive(true);
                LstStar[i].color = Color.white;
            }
            else if (i == DataController.Ins.LstGunsPP[id].Level)
            {
                LstStar[i].DOKill();
                LstStar[i].gameObject.SetActive(true);
                LstStar[i].color = ColorStarMin;
                LstStar[i].DOColor(ColorStarMax, 0.3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            }

            else
            {
                LstStar[i].DOKill();
                LstStar[i].gameObject.SetActive(false);
            }
        }

        // Old yoyo loops are killed before new ones start, otherwise repeated picks would stack
        // tweens on the same color.
        ProgressDmgNext.DOKill();
        ProgressSpeedNext.DOKill();
        ProgressNumBullNext.DOKill();
        //Progress Next
        ProgressDmgNext.color = ColorStarMin;
        ProgressDmgNext.DOColor(ColorStarMax, 0.3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        ProgressSpeedNext.color = ColorStarMin;
        ProgressSpeedNext.DOColor(ColorStarMax, 0.3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        ProgressNumBullNext.color = ColorStarMin;
        ProgressNumBullNext.DOColor(ColorStarMax, 0.3f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

        // Bars are scaled against fixed maxima: damage / 200, bullets / 300, speed / 40. For
        // example, damage 50 fills a quarter of the bar.
        ProgressDmg.fillAmount = WeaponPickInfo[DataController.Ins.LstGunsPP[id].Level - 1].Damage / 200f;
        // NumberBull == -1 means unlimited ammo, shown as a full bar.
        if (WeaponPickInfo[DataController.Ins.LstGunsPP[id].Level - 1].NumberBull == -1)
        {
            ProgressNumBull.fillAmount = 1;
        }
        else
        {

            ProgressNumBull.fillAmount = WeaponPickInfo[DataController.Ins.LstGunsPP[id].Level - 1].NumberBull / 300f;
        }
        ProgressSpeed.fillAmount = WeaponPickInfo[DataController.Ins.LstGunsPP[id].Level - 1].Speed / 40f;

        //Progress Next: the next level's stats, the current ones at the top level (10)
        int next = Math.Min(DataController.Ins.LstGunsPP[id].Level, 9);
        if (DataController.Ins.LstGunsPP[id].Level <= 10)
        {
            ProgressDmgNext.fillAmount = WeaponPickInfo[next].Damage / 200f;
            if (WeaponPickInfo[next].NumberBull == -1)
            {
                ProgressNumBullNext.fillAmount = 1;
            }
            else
            {

                ProgressNumBullNext.fillAmount = WeaponPickInfo[next].NumberBull / 300f;
            }
            ProgressSpeedNext.fillAmount = WeaponPickInfo[next].Speed / 40f;
        }


        TxtDmg.text = WeaponPickInfo[DataController.Ins.LstGunsPP[id].Level - 1].Damage.ToString();
        // For unlimited ammo the number text is hidden and the Unlimit marker is shown instead.
        if (WeaponPickInfo[DataController.Ins.LstGunsPP[id].Level - 1].NumberBull == -1)
        {
            TxtNumBull.gameObject.SetActive(false);
            Unlimit.SetActive(true);
        }
        else
        {
            TxtNumBull.gameObject.SetActive(true);
            TxtNumBull.text = WeaponPickInfo[DataController.Ins.LstGunsPP[id].Level - 1].NumberBull.ToString();
            Unlimit.SetActive(false);
        }

        TxtSpeed.text = WeaponPickInfo[DataController.Ins.LstGunsPP[id].Level - 1].Speed.ToString();

        // Unlocked weapons can be equipped or upgraded; locked ones only get purchase or unlock
        // buttons.
        if (DataController.Ins.LstGunsPP[id].Unlock)
        {
            // Equip is offered only when the weapon is in neither slot, so the same gun never
            // fills both slots through this button.
            if (IdSlotPick == 0)
            {
                if (PlayerPrefs.GetInt("IdGun0", 0) == id)
                {
                    BtnEquip.SetActive(false);
                }
                else if (id == PlayerPrefs.GetInt("IdGun1", -1))
                {
                    BtnEquip.SetActive(false);
                }
                else
                {
                    BtnEquip.SetActive(true);
                }
            }
            else
            {
                if (PlayerPrefs.GetInt("IdGun1", -1) == id)
                {
                    BtnEquip.SetActive(false);
                }
                else if (id == PlayerPrefs.GetInt("IdGun0", 0))
                {
                    BtnEquip.SetActive(false);
                }
                else
                {
                    BtnEquip.SetActive(true);
                }

            }

            //Button Upgrade
            if (DataController.Ins.LstGunsPP[IdWpPick].Level == 10)
            {
                BtnUpgrade.SetActive(false);
                BtnUpgradeGem.SetActive(false);
            }
            else if (WeaponPickInfo[DataController.Ins.LstGunsPP[IdWpPick].Level].GemBuy == 0)
            {
                if (id == PlayerPrefs.GetInt("IdGun0", 0))
                {
                    BtnUpgrade.SetActive(true);
                }
                else if (id == PlayerPrefs.GetInt("IdGun1", -1))
                {
                    BtnUpgrade.SetActive(true);
                }
                else
                {
                    BtnUpgrade.SetActive(false);
                }
                BtnUpgradeGem.SetActive(false);
            }
            else
            {
                BtnUpgrade.SetActive(false);
                if (id == PlayerPrefs.GetInt("IdGun0", 0))
                {
                    BtnUpgradeGem.SetActive(true);
                }
                else if (id == PlayerPrefs.GetInt("IdGun1", -1))
                {
                    BtnUpgradeGem.SetActive(true);
                }
                else
                {
                    BtnUpgradeGem.SetActive(false);
                }
            }

            BtnBuy.SetActive(false);
            BtnBuild.SetActive(false);
            BtnVideo.SetActive(false);
        }
        else
        {

            // All buttons are cleared first; then IdBuild on the level 1 entry picks the set: 0
            // shows Buy only, 1 shows Build and Buy, and any other value shows Video and Buy.
            BtnEquip.SetActive(false);
            BtnUpgrade.SetActive(false);
            BtnUpgradeGem.SetActive(false);
            BtnBuy.SetActive(false);
            BtnBuild.SetActive(false);
            BtnVideo.SetActive(false);


            if (WeaponPickInfo[0].IdBuild == 0)
            {
                BtnBuy.SetActive(true);
            }
            else if (WeaponPickInfo[0].IdBuild == 1)
            {
                BtnBuild.SetActive(true);
                BtnBuy.SetActive(true);
            }
            else
            {
                BtnVideo.SetActive(true);
                BtnBuy.SetActive(true);
            }
        }


        //Buy infor
        if (DataController.Ins.LstGunsPP[IdWpPick].Level < 10)
        {
            TxtGemUp.text = WeaponPickInfo[DataController.Ins.LstGunsPP[id].Level].GemBuy.ToString();
            // The price is parsed back from the text just written, so the text must stay a plain
            // integer.
            if (int.Parse(TxtGemUp.text) > PlayerPrefs.GetInt("Gem"))
            {
                TxtGemUp.color = Color.grey;
            }
            else
            {
                TxtGemUp.color = Color.white;
            }
            TxtCoin.text = WeaponPickInfo[DataController.Ins.LstGunsPP[id].Level].CoinUp.ToString();
            if (int.Parse(TxtCoin.text) > PlayerPrefs.GetInt("Coin"))
            {
                TxtCoin.color = Color.grey;
            }
            else
            {
                TxtCoin.color = Color.white;
            }
        }
        // The purchase price shown is the level 1 entry's GemBuy.
        TxtGem.text = WeaponPickInfo[0].GemBuy.ToString();
        if (int.Parse(TxtGem.text) > PlayerPrefs.GetInt("Gem"))
        {
            TxtGem.color = Color.grey;
        }
        else
        {
            TxtGem.color = Color.white;
        }

    }



    /// <summary>
    /// Click Buy upgrade wp
    /// </summary>
    public void BtnUpgradeClick()
    {
        // In tutorial phase 3 at step 3, this click advances the tutorial.
        if (PlayerPrefs.GetInt("Tutorial", 1) == 3 && Tutorial.Ins.Step == 3)
        {
            Tutorial.Ins.Tut3Step4();
        }

        var Coin = PlayerPrefs.GetInt("Coin");

        // The cost is taken from the next level's entry (index Level).
        var CoinUp = WeaponPickInfo[DataController.Ins.LstGunsPP[IdWpPick].Level].CoinUp;
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
        // The balance must be strictly greater than the cost, so an exact balance is refused.
        if (DataController.Ins.LstGunsPP[IdWpPick].Level < 10 && CoinUp < Coin)
        {
            // The level is raised and saved before the coins are taken; the spend is also added to
            // the daily coin-use counter.
            DataController.Ins.LstGunsPP[IdWpPick].Level += 1;
            DataController.Ins.SaveDataGuns();
            PlayerPrefs.SetInt("Coin", Coin - CoinUp);
            PlayerPrefs.SetInt("DailyCoinUse", PlayerPrefs.GetInt("DailyCoinUse", 0) + CoinUp);

            // The stats, home display, weapon list and slot icons are all refreshed because the
            // level change affects each of them.
            ShowInfoWeapon(IdWpPick);
            HomeCtrl.Ins.SetInfo();
            HomeCtrl.Ins.Eff.gameObject.SetActive(true);
            // Stop before Play restarts the effect even if it is still playing.
            HomeCtrl.Ins.Eff.Stop();
            HomeCtrl.Ins.Eff.Play();
            ScalePower();
            LoadItemWeapon();
            SetImageSlot();
            SoundController.Ins.PlaySound(SoundController.Ins.uisucess);
        }
        // Power is recalculated even when the upgrade was refused.
        CheckPowerPlayer();

    }

    /// <summary>
    /// Click Buy upgrade wp = Gem
    /// </summary>
    public void BtnUpgradeGemClick()
    {
        var Gem = PlayerPrefs.GetInt("Gem");
        // Same flow as BtnUpgradeClick, but the price is the next level's GemBuy and gems are
        // spent; the balance must be strictly greater than the price.
        var GemUp = WeaponPickInfo[DataController.Ins.LstGunsPP[IdWpPick].Level].GemBuy;
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
        if (DataController.Ins.LstGunsPP[IdWpPick].Level < 10 && GemUp < Gem)
        {
            DataController.Ins.LstGunsPP[IdWpPick].Level += 1;
            DataController.Ins.SaveDataGuns();
            PlayerPrefs.SetInt("Gem", Gem - GemUp);
            // Gem spending is added to the daily gem-use counter.
            PlayerPrefs.SetInt("DailyGemUse", PlayerPrefs.GetInt("DailyGemUse", 0) + GemUp);

            ShowInfoWeapon(IdWpPick);
            HomeCtrl.Ins.SetInfo();
            HomeCtrl.Ins.SetAnim();
            HomeCtrl.Ins.Eff.gameObject.SetActive(true);
            HomeCtrl.Ins.Eff.Stop();
            HomeCtrl.Ins.Eff.Play();
            ScalePower();
            LoadItemWeapon();
            SetImageSlot();
            SoundController.Ins.PlaySound(SoundController.Ins.uisucess);
        }
        CheckPowerPlayer();
    }

    /// <summary>
    /// Power increase
    /// </summary>
    public void ScalePower()
    {
        // The running scale tween is killed and the scale is reset to 0.5 so rapid clicks restart
        // the pulse instead of stacking it. Two yoyo loops grow the object to 0.8 over 0.1 s and
        // shrink it back.
        Power.transform.DOKill();
        Power.transform.localScale = new Vector3(0.5f, 0.5f);
        Power.transform.DOScale(new Vector3(0.8f, 0.8f), 0.1f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
    }

    /// <summary>
    /// Click Buy 
    /// </summary>
    public void BtnBuyClick()
    {
        Debug.Log("CanvasWeaponBtnBuyClick");
        var Gem = PlayerPrefs.GetInt("Gem");
        // The price is read at index Level - 1; for a level 1 weapon this is the same entry TxtGem
        // shows.
        var GemBuy = WeaponPickInfo[DataController.Ins.LstGunsPP[IdWpPick].Level - 1].GemBuy;

        // Only a locked weapon can be bought, and the gem balance must be strictly greater than
        // the price.
        if (DataController.Ins.LstGunsPP[IdWpPick].Unlock == false && GemBuy < Gem)
        {
            DataController.Ins.LstGunsPP[IdWpPick].Unlock = true;
            DataController.Ins.SaveDataGuns();

            PlayerPrefs.SetInt("Gem", Gem - GemBuy);
            PlayerPrefs.SetInt("DailyGemUse", PlayerPrefs.GetInt("DailyGemUse", 0) + GemBuy);

            ShowInfoWeapon(IdWpPick);
            LoadItemWeapon();

            HomeCtrl.Ins.SetInfo();

            SoundController.Ins.PlaySound(SoundController.Ins.uibuy);
        }

    }
    /// <summary>
    /// Click Equip
    /// </summary>
    public void BtnEquipClick()
    {
        // Old and new damage of the targeted slot are compared to choose between the down effect
        // and the normal effect.
        if (IdSlotPick == 0)
        {
            int idOldGun = PlayerPrefs.GetInt("IdGun0", 0);
            List<WeaponInfo> infoOldGun = new List<WeaponInfo>();
            switch (idOldGun)
            {
                case 0:
                    infoOldGun = DataController.Ins.LstWeapon1Info;
                    break;
                case 1:
                    infoOldGun = DataController.Ins.LstWeapon2Info;
                    break;
                case 2:
                    infoOldGun = DataController.Ins.LstWeapon3Info;
                    break;
                case 3:
                    infoOldGun = DataController.Ins.LstWeapon4Info;
                    break;
                case 4:
                    infoOldGun = DataController.Ins.LstWeapon5Info;
                    break;
                case 5:
                    infoOldGun = DataController.Ins.LstWeapon6Info;
                    break;
            }
            float dmgOldGun = infoOldGun[DataController.Ins.LstGunsPP[idOldGun].Level - 1].Damage;


            // The pick is saved first and read back, so idNewGun equals IdWpPick.
            PlayerPrefs.SetInt("IdGun0", IdWpPick);
            int idNewGun = PlayerPrefs.GetInt("IdGun0", 0);
            List<WeaponInfo> infoNewGun = new List<WeaponInfo>();

            switch (idNewGun)
            {
                case 0:
                    infoNewGun = DataController.Ins.LstWeapon1Info;
                    break;
                case 1:
                    infoNewGun = DataController.Ins.LstWeapon2Info;
                    break;
                case 2:
                    infoNewGun = DataController.Ins.LstWeapon3Info;
                    break;
                case 3:
                    infoNewGun = DataController.Ins.LstWeapon4Info;
                    break;
                case 4:
                    infoNewGun = DataController.Ins.LstWeapon5Info;
                    break;
                case 5:
                    infoNewGun = DataController.Ins.LstWeapon6Info;
                    break;
            }
            float dmgNewGun = infoNewGun[DataController.Ins.LstGunsPP[idNewGun].Level - 1].Damage;

            // A drop in damage plays EffDown; an equal or higher value plays Eff.
            if (dmgOldGun > dmgNewGun)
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
        }
        else
        {
            int idOldGun = PlayerPrefs.GetInt("IdGun1", -1);
            List<WeaponInfo> infoOldGun = new List<WeaponInfo>();
            switch (idOldGun)
            {
                case 0:
                    infoOldGun = DataController.Ins.LstWeapon1Info;
                    break;
                case 1:
                    infoOldGun = DataController.Ins.LstWeapon2Info;
                    break;
                case 2:
                    infoOldGun = DataController.Ins.LstWeapon3Info;
                    break;
                case 3:
                    infoOldGun = DataController.Ins.LstWeapon4Info;
                    break;
                case 4:
                    infoOldGun = DataController.Ins.LstWeapon5Info;
                    break;
                case 5:
                    infoOldGun = DataController.Ins.LstWeapon6Info;
                    break;
            }
            // An empty second slot counts as 0 damage, so equipping into it always plays the
            // normal effect.
            float dmgOldGun = idOldGun == -1 ? 0 : infoOldGun[DataController.Ins.LstGunsPP[idOldGun].Level - 1].Damage;

            PlayerPrefs.SetInt("IdGun1", IdWpPick);
            int idNewGun = PlayerPrefs.GetInt("IdGun1", 0);
            List<WeaponInfo> infoNewGun = new List<WeaponInfo>();
            switch (idNewGun)
            {
                case 0:
                    infoNewGun = DataController.Ins.LstWeapon1Info;
                    break;
                case 1:
                    infoNewGun = DataController.Ins.LstWeapon2Info;
                    break;
                case 2:
                    infoNewGun = DataController.Ins.LstWeapon3Info;
                    break;
                case 3:
                    infoNewGun = DataController.Ins.LstWeapon4Info;
                    break;
                case 4:
                    infoNewGun = DataController.Ins.LstWeapon5Info;
                    break;
                case 5:
                    infoNewGun = DataController.Ins.LstWeapon6Info;
                    break;
            }
            float dmgNewGun = infoNewGun[DataController.Ins.LstGunsPP[idNewGun].Level - 1].Damage;

            if (dmgOldGun > dmgNewGun)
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
        }
        // The refresh runs after either branch: pulse, sound, stats, slot icons, power and the
        // home animation.
        ScalePower();
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
        ShowInfoWeapon(IdWpPick);
        SetImageSlot();
        CheckPowerPlayer();
        HomeCtrl.Ins.SetAnim();
    }

    /// <summary>
    /// Click Exit.
    /// </summary>
    public void BtnExitOnClick()
    {
        // In tutorial phase 3 at step 4, leaving this screen advances the tutorial.
        if (PlayerPrefs.GetInt("Tutorial", 1) == 3 && Tutorial.Ins.Step == 4)
        {
            Tutorial.Ins.Tut3Step5();
        }

        // The home screen's middle and bottom groups are shown again before this canvas destroys
        // itself.
        HomeCtrl.Ins.GroupMid.SetActive(true);
        HomeCtrl.Ins.GroupBot.SetActive(true);

        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
        HomeCtrl.Ins.SetAnim();
        HomeCtrl.Ins.CheckAll();
        Destroy(gameObject);
    }



    public void BtnProcessClick()
    {
        // Loads the prefab from a Resources path and spawns it on top of this screen.
        Instantiate(Resources.Load("Prefabs/CanvasProcessing") as GameObject);
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
    }

    public void BtnVideoClick()
    {
        // On Android the unlock waits for the rewarded video callback and does nothing if no video
        // is available; on other platforms the unlock runs at once.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Advertisements.Instance.IsRewardVideoAvailable())
            {
                Advertisements.Instance.ShowRewardedVideo(CallbackVideoBuy);
            }
        }
        else
        {
            CallbackVideoBuy(true);
        }
        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui);
    }

    /// <summary>
    /// Unlocks the picked weapon, saves it, and refreshes the stats, weapon list and home display.
    /// </summary>
    public void CallbackVideoBuy(bool complete)
    {
        DataController.Ins.LstGunsPP[IdWpPick].Unlock = true;
        DataController.Ins.SaveDataGuns();
        ShowInfoWeapon(IdWpPick);
        LoadItemWeapon();
        HomeCtrl.Ins.SetInfo();
    }

    public void BtnInfoWpClick()
    {
        // The popup is filled each time it opens, using the current IdWpPick.
        PopupInfoWp.SetActive(true);
        LoadInfoWp();
    }

    public void BtnExitInfoWpClick()
    {
        PopupInfoWp.SetActive(false);
    }

    /// <summary>
    /// Fills the info popup with the weapon's name and description from the level 1 entry and its
    /// stats from index 9 (level 10). It uses the same 200 / 300 / 40 bar scaling and -1
    /// unlimited-ammo rule as ShowInfoWeapon.
    /// </summary>
    public void LoadInfoWp()
    {
        var ListWeaponInfos = new List<WeaponInfo>();
        switch (IdWpPick) //IdWpPick
        {
            case 0:
                ListWeaponInfos = DataController.Ins.LstWeapon1Info;
                break;
            case 1:
                ListWeaponInfos = DataController.Ins.LstWeapon2Info;
                break;
            case 2:
                ListWeaponInfos = DataController.Ins.LstWeapon3Info;
                break;
            case 3:
                ListWeaponInfos = DataController.Ins.LstWeapon4Info;
                break;
            case 4:
                ListWeaponInfos = DataController.Ins.LstWeapon5Info;
                break;
            case 5:
                ListWeaponInfos = DataController.Ins.LstWeapon6Info;
                break;
        }

        TxtInfoNameWp.text = ListWeaponInfos[0].Name;
        TxtInfoDesWp.text = ListWeaponInfos[0].Description;
        InfoProgressDmg.fillAmount = ListWeaponInfos[9].Damage / 200f;
        if (ListWeaponInfos[9].NumberBull == -1)
        {
            InfoProgressBull.fillAmount = 1;
        }
        else
        {

            InfoProgressBull.fillAmount = ListWeaponInfos[9].NumberBull / 300f;
        }
        InfoProgressSpeed.fillAmount = ListWeaponInfos[9].Speed / 40f;


        TxtInfoDmgWp.text = ListWeaponInfos[9].Damage.ToString();
        if (ListWeaponInfos[9].NumberBull == -1)
        {
            TxtInfoBullWp.gameObject.SetActive(false);
            TxtInfoUnlimitBull.gameObject.SetActive(true);
        }
        else
        {
            TxtInfoBullWp.gameObject.SetActive(true);
            TxtInfoBullWp.text = ListWeaponInfos[9].NumberBull.ToString();
            TxtInfoUnlimitBull.gameObject.SetActive(false);
        }

        TxtInfoSpeedWp.text = ListWeaponInfos[9].Speed.ToString();

    }
}

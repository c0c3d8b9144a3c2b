/*
 * Runs one slot of the mini shop. LoadInfo takes the shared MiniShopPrefs list from MiniShopCtrl
 * and fills the slot's price, amount, icon and button state for the given Id. The gem button and
 * the rewarded video are two ways to buy the entry. Both mark it bought, save through
 * MiniShopCtrl, redraw the slot with LoadInfo and then call Reward, which applies that Id's
 * effect. LoadInfo must run before either button, since Id and LstPrefs are only set there, and
 * the gem path reads its price back from TxtPrice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ItemMiniShop : MonoBehaviour
{
    /// <summary>
    /// Index into LstPrefs and the selector for every branch in LoadInfo and Reward; the code
    /// handles values 0 to 7.
    /// </summary>
    public int Id;
    public Text TxtParam;
    public Text TxtPrice;
    public Image ImgItem;
    /// <summary>
    /// Holds the same list object as MiniShopCtrl, so setting IsBought on an entry here changes the
    /// entry that SaveDataMiniShop writes.
    /// </summary>
    private List<MiniShopPrefs> LstPrefs;
    public GameObject BtnVideo;
    public GameObject BtnGemBuy;

    #region LoadItem

    public void LoadInfo(int id)
    {
        LstPrefs = MiniShopCtrl.Ins.LstMiniShopPrefs;
        Id = id;
        // Entry 6 uses Price1 when its IdMat is below 6 and Price2 otherwise; every other entry
        // uses Price1. For example, IdMat 7 shows Price2.
        if (Id == 6)
        {
            if (LstPrefs[Id].IdMat < 6)
            {
                TxtPrice.text = LstPrefs[Id].Price1.ToString();
            }
            else
            {
                TxtPrice.text = LstPrefs[Id].Price2.ToString();
            }
        }
        else
        {
            TxtPrice.text = LstPrefs[Id].Price1.ToString();
        }

        // Ids 0 to 4 show Param with a percent sign and Id 5 shows plain Param. Ids 6 and 7 fall
        // through to the separate check below and show Count.
        if (Id < 5)
        {
            TxtParam.text = LstPrefs[Id].Param + "%";
        }
        else if (Id == 5)
        {
            TxtParam.text = LstPrefs[Id].Param.ToString();
        }
        if (Id == 6 || Id == 7)
        {
            TxtParam.text = LstPrefs[Id].Count.ToString();
        }

        // Ids 0 to 3 share the first icon. Entry 6 takes its icon from LstImgMaterial by IdMat,
        // the same index Reward uses for the material count.
        if (Id < 4)
        {
            ImgItem.sprite = MiniShopCtrl.Ins.LstImgItemMnShop[0];
        }
        else if (Id == 4)
        {
            ImgItem.sprite = MiniShopCtrl.Ins.LstImgItemMnShop[1];
        }
        else if (Id == 5)
        {
            ImgItem.sprite = MiniShopCtrl.Ins.LstImgItemMnShop[2];
        }
        else if (Id == 6)
        {
            ImgItem.sprite = MiniShopCtrl.Ins.LstImgMaterial[LstPrefs[Id].IdMat];
        }
        else if (Id == 7)
        {
            ImgItem.sprite = MiniShopCtrl.Ins.LstImgItemMnShop[3];
        }

        if (LstPrefs[Id].Video == 0)
        {
            BtnVideo.SetActive(false);
        }
        else
        {
            BtnVideo.SetActive(true);
        }

        // The gem button is shown only when the stored Gem count covers the price just written.
        // For example, a price of 50 shows it at 50 gems and hides it at 49.
        if (int.Parse(TxtPrice.text) <= PlayerPrefs.GetInt("Gem", 0))
        {
            BtnGemBuy.SetActive(true);
        }
        else
        {
            BtnGemBuy.SetActive(false);
        }
        // Because the same slot is redrawn after each purchase, colours are set both ways: half
        // grey when bought and back to white when not.
        if (LstPrefs[Id].IsBought)//da mua
        {
            ImgItem.color = new Color(0.5f, 0.5f, 0.5f, 1);
            BtnVideo.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
            BtnGemBuy.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        }
        else
        {
            ImgItem.color = Color.white;
            BtnVideo.GetComponent<Image>().color = Color.white;
            BtnGemBuy.GetComponent<Image>().color = Color.white;
        }
    }

    #endregion LoadItem

    #region BtnClick

    public void BtnGemBuyClick()
    {
        // Bought state and balance are checked again here, and the price is parsed from TxtPrice,
        // so it is whatever LoadInfo last chose. The price is added to DailyGemUse and taken from
        // Gem before the entry is saved, the gem label and slot are redrawn, and the reward is
        // applied.
        if (!LstPrefs[Id].IsBought && PlayerPrefs.GetInt("Gem", 0) >= int.Parse(TxtPrice.text))
        {
            PlayerPrefs.SetInt("DailyGemUse",
                PlayerPrefs.GetInt("DailyGemUse", 0) + int.Parse(TxtPrice.text));

            PlayerPrefs.SetInt("Gem", (PlayerPrefs.GetInt("Gem", 0)) - int.Parse(TxtPrice.text));

            LstPrefs[Id].IsBought = true;
            MiniShopCtrl.Ins.SaveDataMiniShop();

            MiniShopCtrl.Ins.SetTxtGem();
            LoadInfo(Id);
            Reward();
        }
    }

    public void BtnVideoClick()
    {
        if (LstPrefs[Id].IsBought)
            return;
        // On Android, the reward waits for the ad service to report back through CallbackVideo,
        // and nothing happens if no video is ready. Other platforms run the callback at once with
        // true.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Advertisements.Instance.IsRewardVideoAvailable())
            {
                Advertisements.Instance.ShowRewardedVideo(CallbackVideo);
            }
        }
        else
        {
            CallbackVideo(true);
        }
    }

    #endregion BtnClick

    #region Reward

    public void CallbackVideo(bool complete)
    {
        // Same completion steps as the gem path, without touching gems. A false result leaves the
        // entry unbought.
        if (complete)
        {
            LstPrefs[Id].IsBought = true;
            MiniShopCtrl.Ins.SaveDataMiniShop();
            MiniShopCtrl.Ins.SetTxtGem();
            LoadInfo(Id);
            Reward();
        }
    }

    public void Reward()
    {
        switch (Id)
        {
            // Ids 0 to 3 each add Param and Countdown as a pair, so MiniShopCtrl's two lists grow
            // together and stay index-aligned.
            case 0:
                MiniShopCtrl.Ins.LstPwParam.Add(LstPrefs[Id].Param);
                MiniShopCtrl.Ins.LstPwCountdown.Add(LstPrefs[Id].Countdown);
                break;

            case 1:
                MiniShopCtrl.Ins.LstPwParam.Add(LstPrefs[Id].Param);
                MiniShopCtrl.Ins.LstPwCountdown.Add(LstPrefs[Id].Countdown);
                break;

            case 2:
                MiniShopCtrl.Ins.LstPwParam.Add(LstPrefs[Id].Param);
                MiniShopCtrl.Ins.LstPwCountdown.Add(LstPrefs[Id].Countdown);
                break;

            case 3:
                MiniShopCtrl.Ins.LstPwParam.Add(LstPrefs[Id].Param);
                MiniShopCtrl.Ins.LstPwCountdown.Add(LstPrefs[Id].Countdown);
                break;

            case 4:
                // Restores Param percent of MaxHp, capped at MaxHp. For example, MaxHp 200 with
                // Param 25 adds 50.
                PlayerCrl.Ins.Hp += (PlayerCrl.Ins.MaxHp * LstPrefs[Id].Param) / 100f;
                if (PlayerCrl.Ins.Hp >= PlayerCrl.Ins.MaxHp)
                {
                    PlayerCrl.Ins.Hp = PlayerCrl.Ins.MaxHp;
                }
                CanvasController.Ins.ChangeHealthBar(
                     PlayerCrl.Ins.Hp,
                     PlayerCrl.Ins.MaxHp
                );
                SoundController.Ins.PlaySound(SoundController.Ins.ichp);

                PoolManager.Ins.CreatEffNew(4, PlayerCrl.Ins.transform.position,
                    new Vector3(-90, 0, 0));
                CanvasController.Ins.CheckEatHp();
                break;

            case 5:
                // Adds Param to the count of the weapon in use, except when that count is -1. The
                // count is then clamped to that weapon's maximum and shown.
                if (PlayerCrl.Ins.WeaponUsed == 0)
                {
                    if (PlayerCrl.Ins.NumArmor0 != -1)
                    {
                        PlayerCrl.Ins.NumArmor0 += LstPrefs[Id].Param;
                    }

                    if (PlayerCrl.Ins.NumArmor0 > PlayerCrl.Ins.MaxNumArmor0)
                        PlayerCrl.Ins.NumArmor0 = PlayerCrl.Ins.MaxNumArmor0;

                    CanvasController.Ins.SetNumBull(PlayerCrl.Ins.NumArmor0);
                }
                else
                {
                    if (PlayerCrl.Ins.NumArmor1 != -1)
                    {
                        PlayerCrl.Ins.NumArmor1 += LstPrefs[Id].Param;
                    }

                    if (PlayerCrl.Ins.NumArmor1 > PlayerCrl.Ins.MaxNumArmor1)
                        PlayerCrl.Ins.NumArmor1 = PlayerCrl.Ins.MaxNumArmor1;

                    CanvasController.Ins.SetNumBull(PlayerCrl.Ins.NumArmor1);
                }
                SoundController.Ins.PlaySound(SoundController.Ins.icbull);
                break;

            case 6:
                // Adds Count to the material at IdMat and saves the material counts.
                DataController.Ins.LstNumMat[LstPrefs[Id].IdMat] += LstPrefs[Id].Count;
                DataController.Ins.SaveNumMaterial();
                break;
            case 7:
                // Grenades live in PlayerPrefs, so the total is read, raised by Count, written
                // back and shown.
                int grenade = PlayerPrefs.GetInt("Grenade", 0);
                grenade += LstPrefs[Id].Count;
                PlayerPrefs.SetInt("Grenade", grenade);
                CanvasController.Ins.SetNumNade(grenade);
                break;
        }
    }
    #endregion Reward
}

/*
 * Runs the mini shop window. On enable it loads the per-item shop state list from JSON in
 * PlayerPrefs, or builds or extends it from DataController.Ins.LstMiniShopDatas, then waits for
 * eight entries before filling the item views. Refresh rebuilds every entry from the data table.
 * On exit, the power-up params and countdowns gathered while the window was open are appended to
 * PlayerCrl, time runs at normal speed again, and the window is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniShopCtrl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance.
    /// </summary>
    public static MiniShopCtrl Ins;
    public List<Sprite> LstImgMaterial;
    public List<Sprite> LstImgItemMnShop;
    /// <summary>
    /// Number of entries built from the data table, which needs at least this many rows.
    /// </summary>
    public int CountItem;
    public List<MiniShopPrefs> LstMiniShopPrefs;
    public List<ItemMiniShop> LstItemMiniShop;
    public Text TxtTotalGem;
    /// <summary>
    /// Emptied on each enable and copied pairwise with LstPwCountdown on exit, so the countdown
    /// list needs at least as many entries.
    /// </summary>
    public List<int> LstPwParam;
    public List<int> LstPwCountdown;
    public Text TxtGemRefresh;

    private void Awake()
    {
        Ins = this;
    }

    private void OnEnable()
    {
        LstPwParam = new List<int>();
        LstPwCountdown = new List<int>();
        // Loading runs before WaitPrefs so its count condition can be met.
        LoadDataMiniShopPrefs();
        StartCoroutine(WaitPrefs());
        SetTxtGem();
    }

    public void SetTxtGem()
    {
        TxtTotalGem.text = PlayerPrefs.GetInt("Gem",0).ToString();
    }

    IEnumerator WaitPrefs()
    {
        // Item views are filled only once the list holds exactly eight entries.
        yield return new WaitUntil(() => LstMiniShopPrefs.Count == 8);
        LoadItemMiniShop();
        // The refresh price shown comes from entry 0.
        TxtGemRefresh.text = LstMiniShopPrefs[0].Refresh.ToString();
    }

    /// <summary>
    /// No saved string starts fresh, a saved list shorter than CountItem gets the missing entries
    /// appended, and anything else is used as saved.
    /// </summary>
    public void LoadDataMiniShopPrefs()
    {
        string LstDataString = PlayerPrefs.GetString("MiniShopPrefs");
        if (LstDataString == string.Empty)
        {
            FirstInitMiniShop();
        }
        else if (JsonHelper.FromJson<MiniShopPrefs>(LstDataString).Count < CountItem)
        {
            // Example: six saved entries with CountItem 8 keep their state, and entries 6 and 7
            // are added.
            FirstInitMiniShopUpdate();
        }
        else
        {
            LstMiniShopPrefs = JsonHelper.FromJson<MiniShopPrefs>(LstDataString);
        }
    }

    public void FirstInitMiniShop()
    {
        List<MiniShopData> LstShopData = DataController.Ins.LstMiniShopDatas;
        LstMiniShopPrefs = new List<MiniShopPrefs>();
        for (int i = 0; i < CountItem; i++)
        {
            MiniShopPrefs miniShopPrefs = new MiniShopPrefs();
            miniShopPrefs.Id = i;
            miniShopPrefs.ItemName = LstShopData[i].ItemName;
            miniShopPrefs.TypeItem = LstShopData[i].TypeItem;
            miniShopPrefs.Param = LstShopData[i].Param;
            miniShopPrefs.Count = LstShopData[i].Count;
            miniShopPrefs.Countdown = LstShopData[i].Countdown;
            miniShopPrefs.Price1 = LstShopData[i].Price1;
            miniShopPrefs.Price2 = LstShopData[i].Price2;
            miniShopPrefs.Video = LstShopData[i].Video;
            // Int range with an exclusive maximum, so the material index is 0..11.
            miniShopPrefs.IdMat = UnityEngine.Random.Range(0, 12);
            miniShopPrefs.IsBought = false;
            miniShopPrefs.Refresh = LstShopData[i].Refresh;
            LstMiniShopPrefs.Add(miniShopPrefs);
        }
        SaveDataMiniShop();
    }

    public void FirstInitMiniShopUpdate()
    {
        List<MiniShopData> LstShopData = DataController.Ins.LstMiniShopDatas;
        LstMiniShopPrefs = JsonHelper.FromJson<MiniShopPrefs>(PlayerPrefs.GetString("MiniShopPrefs"));
        // Starting at the saved count leaves existing entries, with their bought flags, untouched.
        for (int i = JsonHelper.FromJson<MiniShopPrefs>(PlayerPrefs.GetString("MiniShopPrefs")).Count; i < CountItem; i++)
        {
            MiniShopPrefs miniShopPrefs = new MiniShopPrefs();
            miniShopPrefs.Id = i;
            miniShopPrefs.ItemName = LstShopData[i].ItemName;
            miniShopPrefs.TypeItem = LstShopData[i].TypeItem;
            miniShopPrefs.Param = LstShopData[i].Param;
            miniShopPrefs.Count = LstShopData[i].Count;
            miniShopPrefs.Countdown = LstShopData[i].Countdown;
            miniShopPrefs.Price1 = LstShopData[i].Price1;
            miniShopPrefs.Price2 = LstShopData[i].Price2;
            miniShopPrefs.Video = LstShopData[i].Video;
            miniShopPrefs.IdMat = UnityEngine.Random.Range(0, 12);
            miniShopPrefs.IsBought = false;
            miniShopPrefs.Refresh = LstShopData[i].Refresh;
            LstMiniShopPrefs.Add(miniShopPrefs);
        }
        SaveDataMiniShop();
    }

    [ContextMenu("SaveMiniShopPrefs")]
    public void SaveDataMiniShop()
    {
        // The whole list is stored as one JSON string under the same key the load methods read.
        string LstDataString = JsonHelper.ToJson<MiniShopPrefs>(LstMiniShopPrefs);
        PlayerPrefs.SetString("MiniShopPrefs", LstDataString);
    }

    public void LoadItemMiniShop()
    {
        for (int i = 0; i < LstItemMiniShop.Count; i++)
        {
            LstItemMiniShop[i].LoadInfo(i);
        }
    }

    /// <summary>
    /// Rebuilds every entry, which resets bought flags and rerolls each IdMat, saves, then redraws
    /// the items.
    /// </summary>
    public void BtnRefreshClick()
    {
        FirstInitMiniShop();
        LoadItemMiniShop();
    }

    public void BtnExitClick()
    {
        for (int i = 0; i < LstPwParam.Count; i++)
        {
            PlayerCrl.Ins.LstPwParam.Add(LstPwParam[i]);
            PlayerCrl.Ins.LstPwCountdown.Add(LstPwCountdown[i]);
        }

        SoundController.Ins.PlaySound(SoundController.Ins.uiclickui, 1);
        // Time is set back to normal speed before the window is destroyed.
        Time.timeScale = 1;
        Destroy(gameObject);
    }
}

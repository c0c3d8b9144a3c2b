/*
 * Persistent singleton holding shop data, per-package purchase counts and countdowns for the
 * double coin and double experience boosts. On enable it loads the shop list from a JSON text
 * asset in Resources and the purchase counts from PlayerPrefs, padding the counts with zeros when
 * fewer are saved than CountPkg. On Start each boost reads its start time from PlayerPrefs, stored
 * as a DateTime binary value in string form, and while the boost's duration in hours has not
 * passed, runs a one-second repeating countdown of the remaining seconds. Other scripts reach the
 * lists and counters through Ins.
 */
using System.Collections.Generic;
using UnityEngine;

public class IAPData : MonoBehaviour
{
    public static IAPData Ins;
    public List<ShopData> LstShopData;
    public List<int> LstCountBuyPkg;
    public int CountPkg;
    private System.DateTime currentDateCoin;
    public int SecondX2Coin;
    private System.DateTime currentDateExp;
    public int SecondX2Exp;

    private void Awake()
    {
        // The first instance becomes Ins and survives scene loads; any later copy destroys its own
        // GameObject.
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
    private void OnEnable()
    {
        LoadShopData();
        LoadCountBuyPkg();
    }
    private void Start()
    {
        // Start runs after OnEnable, so LstShopData is already loaded when the boost checks index
        // into it.
        CheckDoubleExp();
        CheckDoubleCoin();
    }

    public void CheckDoubleCoin()
    {
        if (PlayerPrefs.GetString("DoubleCoin") != "")
        {
            currentDateCoin = System.DateTime.Now;
            System.DateTime oldDate = System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString("DoubleCoin")));
            print("oldDate: " + oldDate);

            System.TimeSpan difference = currentDateCoin.Subtract(oldDate);
            print("Difference: " + difference);
            // Duration is shop entry 14's DoubleCoin, in hours. E.g. 2 hours is 7200 seconds; if
            // 1800 seconds have passed, SecondX2Coin starts at 5400.
            if (difference.TotalSeconds < Ins.LstShopData[14].DoubleCoin * 60 * 60)
            {
                SecondX2Coin = (int)(Ins.LstShopData[14].DoubleCoin * 60 * 60) - (int)difference.TotalSeconds;
                // Ticks at once and then every second.
                InvokeRepeating("ChangeTxtTimeCoin", 0, 1);
            }
        }
    }

    public void ChangeTxtTimeCoin()
    {
        SecondX2Coin--;
        // The counter floors at 0 once the boost has run out.
        if (SecondX2Coin <= 0)
        {
            SecondX2Coin = 0;
        }
    }

    public void CheckDoubleExp()
    {
        if (PlayerPrefs.GetString("DoubleExp") != "")
        {
            currentDateExp = System.DateTime.Now;
            System.DateTime oldDate = System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString("DoubleExp")));
            print("oldDate: " + oldDate);

            System.TimeSpan difference = currentDateExp.Subtract(oldDate);
            print("Difference: " + difference);
            // Same check as the coin boost, using entry 13's DoubleExp as the hours.
            if (difference.TotalSeconds < Ins.LstShopData[13].DoubleExp * 60 * 60)
            {
                SecondX2Exp = (int)(Ins.LstShopData[13].DoubleExp * 60 * 60) - (int)difference.TotalSeconds;
                InvokeRepeating("ChangeTxtTimeExp", 0, 1);
            }
        }
    }

    public void ChangeTxtTimeExp()
    {
        SecondX2Exp--;
        if (SecondX2Exp <= 0)
        {
            SecondX2Exp = 0;
        }
    }

    public void LoadShopData()
    {
        string json = Resources.Load<TextAsset>("JsonData/Shop").text;
        LstShopData = JsonHelper.FromJson<ShopData>(json);
    }

    public void LoadCountBuyPkg()
    {
        string json = PlayerPrefs.GetString("CountBuyPkg");
        // Nothing saved yet: create a zero count for each package and save it.
        if (json == string.Empty)
        {
            FirstInitCountBuyPkg();
        }
        else
        {
            // A saved list shorter than CountPkg keeps its counts and gets zeros appended;
            // otherwise the saved list is used as it is.
            if (JsonHelper.FromJson<int>(PlayerPrefs.GetString("CountBuyPkg")).Count < CountPkg)
            {
                UpdateCountBuyPkg();
            }
            else
            {
                LstCountBuyPkg = JsonHelper.FromJson<int>(json);
            }
        }
    }

    public void FirstInitCountBuyPkg()
    {
        LstCountBuyPkg = new List<int>();
        for (int i = 0; i < CountPkg; i++)
        {
            int k = 0;
            LstCountBuyPkg.Add(k);
        }
        SaveCountBuyPkg();
    }

    public void UpdateCountBuyPkg()
    {
        LstCountBuyPkg = JsonHelper.FromJson<int>(PlayerPrefs.GetString("CountBuyPkg"));
        // Starts at the saved count, so only missing entries are added; e.g. 3 saved with CountPkg
        // 5 appends two zeros.
        for (int i = JsonHelper.FromJson<int>(PlayerPrefs.GetString("CountBuyPkg")).Count; i < CountPkg; i++)
        {
            int k = 0;
            LstCountBuyPkg.Add(k);
        }
        SaveCountBuyPkg();
    }

    [ContextMenu("SaveCountBuyPkg")]
    public void SaveCountBuyPkg()
    {
        // Goes through JsonHelper's wrapper, as JsonUtility cannot serialise a bare list.
        string json = JsonHelper.ToJson<int>(LstCountBuyPkg);
        PlayerPrefs.SetString("CountBuyPkg", json);
    }

}

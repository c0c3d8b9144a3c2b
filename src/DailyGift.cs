/*
 * Runs a seven-day login reward cycle whose state lives entirely in PlayerPrefs. On enable, the
 * gift table is read from a Resources JSON file. CheckDaily then compares today with the stored
 * date and routes to CheckNewDay or CheckOldDay. Those advance or keep the GiftDay counter and
 * either restore the saved claim list or build a fresh one from the table. The table must load
 * before CheckDaily, because building a fresh list reads LstDailyGiftData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyGift : MonoBehaviour
{
    /// <summary>
    /// Single shared instance; the first one survives scene loads, and any later copy destroys its
    /// own GameObject in Awake.
    /// </summary>
    public static DailyGift Ins;
    /// <summary>
    /// Static gift table, reloaded from Resources on every enable.
    /// </summary>
    public List<DailyGiftData> LstDailyGiftData = new List<DailyGiftData>();
    /// <summary>
    /// The player's current claim list with IsClaimed flags, persisted as JSON under
    /// "LstDailyGift".
    /// </summary>
    public List<DailyGiftCollect> LstDailyGift = new List<DailyGiftCollect>();

    private void Awake()
    {
        if(Ins == null)
        {
            Ins = this;
            DontDestroyOnLoad(this);
        } else {
            if(Ins != this)
            {
                Destroy(gameObject);
            }
        }
        
    }
    private void OnEnable()
    {
        string path = "JsonData/DailyGift";
        
        string dataAsJson = Resources.Load<TextAsset>(path).text;
        LstDailyGiftData = JsonHelper.FromJson<DailyGiftData>(dataAsJson);

        CheckDaily();
    }

    public void CheckDaily()
    {
        // On the first run the key is empty, so today is stored and the comparison below takes the
        // same-day path.
        if (PlayerPrefs.GetString("OldDailyGift")=="")
        {
            PlayerPrefs.SetString("OldDailyGift", DateTime.Today.ToBinary().ToString());
        }
        DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("OldDailyGift")));
        print("oldDate: " + oldDate);
         
        // Today is round-tripped through the same binary encoding that was stored, so equal
        // calendar days compare equal; any difference, earlier or later, counts as a new day.
        DateTime newDate = DateTime.FromBinary(Convert.ToInt64(DateTime.Today.ToBinary().ToString()));
        print("newDate: " + newDate);
 
       
        if (oldDate != newDate)
        {
            PlayerPrefs.SetString("OldDailyGift", DateTime.Today.ToBinary().ToString());
            CheckNewDay();
        }
        else
        {
            CheckOldDay();
        }
    }
    public void CheckOldDay()
    {
        // First launch: GiftDay is still 0, so the cycle starts at day 1 and the empty saved list
        // then triggers a fresh build.
        if(PlayerPrefs.GetInt("GiftDay",0)==0)
        {
            PlayerPrefs.SetInt("GiftDay", 1);
        }
        LoadDailyGiftOld();
    }
    public void CheckNewDay()
    {
        int day = PlayerPrefs.GetInt("GiftDay", 0);
        // GiftDay runs 1..7; e.g. day 6 becomes 7 and keeps the saved list, while day 7 wraps to 1
        // and a new list is built.
        if(day < 7) {
            day++;
            PlayerPrefs.SetInt("GiftDay", day);
            LoadDailyGiftOld();
        } else {
            day = 1;
            PlayerPrefs.SetInt("GiftDay", day);
            LoadDailyGiftNew();
        }
        
    }

    public void LoadDailyGiftNew()
    {
        // The week counter cycles 1..4 on its own; the list below is built from GroupGift 1
        // entries whatever its value.
        int week = PlayerPrefs.GetInt("Week", 0);
        if (week<4)
        {
            week++;
            PlayerPrefs.SetInt("Week", week);
        } else
        {
            week = 1;
            PlayerPrefs.SetInt("Week", week);
        }
        LstDailyGift = new List<DailyGiftCollect>();
        for (int i = 0; i < LstDailyGiftData.Count; i++)
        {
            DailyGiftCollect gift = new DailyGiftCollect();
            if (LstDailyGiftData[i].GroupGift == 1)
            {
                gift.GroupGift = LstDailyGiftData[i].GroupGift;
                gift.GiftName = LstDailyGiftData[i].GiftName;
                gift.TypeGift = LstDailyGiftData[i].TypeGift;
                gift.IdGift = LstDailyGiftData[i].IdGift;
                gift.NumGift = LstDailyGiftData[i].NumGift;
                gift.IsClaimed = false;
                
                LstDailyGift.Add(gift);
            }
        }
        SaveDailyGift();
    }
    public void LoadDailyGiftOld()
    {
        string data = PlayerPrefs.GetString("LstDailyGift");
        // No saved list yet, as on the first run or after prefs are cleared, falls back to
        // building one from the table.
        if(data == string.Empty)
        {
            LoadDailyGiftNew();
            return;
        }
        LstDailyGift = JsonHelper.FromJson<DailyGiftCollect>(data);
    }
    /// <summary>
    /// Also callable from the Inspector context menu; any change to IsClaimed is lost on restart
    /// unless this runs afterwards.
    /// </summary>
    [ContextMenu("SaveDailyGift")]
    public void SaveDailyGift() 
    {
        PlayerPrefs.SetString("LstDailyGift", JsonHelper.ToJson<DailyGiftCollect>(LstDailyGift));
    }
    
    
}

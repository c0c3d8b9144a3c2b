/*
 * Picks five daily quests, tracks progress counters for them, and persists both in PlayerPrefs. On
 * enable, the quest table is read from a Resources JSON file and CheckDaily compares today with
 * the stored date. On a new day it zeroes the progress counters and draws fresh quests; on the
 * same day it restores the saved quest list. A repeating timer counts minutes online in memory
 * only. CheckValueCollect maps a quest's IdCollect to the matching counter, and SaveDailyQuest
 * writes the list back whenever flags change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyQuest : MonoBehaviour
{
    public static DailyQuest Ins;
    public List<DailyQuestData> LstDailyQuestData = new List<DailyQuestData>();
    public List<DailyQuestCollect> LstDailyQuest = new List<DailyQuestCollect>();
    private DateTime currentDate;
    /// <summary>
    /// Minutes online this session; it starts at 0 on each load and is never saved, so the
    /// online-time quest restarts its count every launch.
    /// </summary>
    public int TimeOnline=0;
    private void Awake()
    {
        if (Ins == null)
        {
            Ins = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (Ins != this)
            {
                Destroy(gameObject);
            }
        }

    }
    private void OnEnable()
    {
        string path = "JsonData/DailyQuest";

        string dataAsJson = Resources.Load<TextAsset>(path).text;
        LstDailyQuestData = JsonHelper.FromJson<DailyQuestData>(dataAsJson);

        CheckDaily();
        CancelInvoke("CalculateTimeOnline");
        // First tick after 60 seconds, then every 60 seconds, so TimeOnline counts whole minutes.
        InvokeRepeating("CalculateTimeOnline", 60, 60);
    }
    public void CalculateTimeOnline()
    {
        TimeOnline += 1;
        // If the counter ever wraps past int.MaxValue into negatives, it is reset to 0.
        if(TimeOnline <= 0)
        {
            TimeOnline = 0;
        }
    }

    public void CheckDaily()
    {
        
        // First run: store today and zero every counter, so no stale values count toward the first
        // day's quests.
        if (PlayerPrefs.GetString("OldDaily") == "")
        {
            PlayerPrefs.SetString("OldDaily", DateTime.Today.ToBinary().ToString());
            ClearPrefs();
        }
        currentDate = DateTime.Today;
        DateTime oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("OldDaily")));
        print("oldDate: " + oldDate);

        DateTime newDate = DateTime.FromBinary(Convert.ToInt64(DateTime.Today.ToBinary().ToString()));
        print("newDate: " + newDate);


        if (oldDate != newDate)
        {
            PlayerPrefs.SetString("OldDaily", DateTime.Today.ToBinary().ToString());
            // Counters are zeroed before new quests are drawn, so yesterday's progress never
            // carries over.
            ClearPrefs();
            LoadQuest(true);
        }
        else
        {
            LoadQuest(false);
        }
    }

    /// <summary>
    /// Zeroes every counter that CheckValueCollect reads from PlayerPrefs; TimeOnline is held in
    /// memory and is not touched.
    /// </summary>
    public void ClearPrefs()
    {
        PlayerPrefs.SetInt("DailyKillE1", 0);
        PlayerPrefs.SetInt("DailyKillE2", 0);
        PlayerPrefs.SetInt("DailyKillE3", 0);
        PlayerPrefs.SetInt("DailyKillE4",0);
        PlayerPrefs.SetInt("DailyKillB", 0);
        PlayerPrefs.SetInt("DailyBomb", 0);
        PlayerPrefs.SetInt("DailyCoinUse", 0);
        PlayerPrefs.SetInt("DailyGemUse", 0);
        PlayerPrefs.SetInt("DailyX2Win", 0);
    }

    /// <summary>
    /// Returns current progress for a quest kind. id selects the counter, and for id 2 valueneed
    /// picks which of the four DailyKillE counters to read, e.g. (2, 3) reads DailyKillE3. Unknown
    /// ids, or id 2 with valueneed outside 1..4, return 0.
    /// </summary>
    public int CheckValueCollect(int id, int valueneed)
    {
        int value = 0;
        switch(id)
        {
            case 1:
                value = TimeOnline;
                break;
            case 2:
                switch(valueneed)
                {
                    case 1:
                        value = PlayerPrefs.GetInt("DailyKillE1", 0);
                        break;
                    case 2:
                        value = PlayerPrefs.GetInt("DailyKillE2", 0);
                        break;
                    case 3:
                        value = PlayerPrefs.GetInt("DailyKillE3", 0);
                        break;
                    case 4:
                        value = PlayerPrefs.GetInt("DailyKillE4", 0);
                        break;
                }    
                break;
            case 3:
                value = PlayerPrefs.GetInt("DailyBomb", 0);
                break;
            case 4:
                value = PlayerPrefs.GetInt("DailyKillB", 0);
                break;
            case 5:
                value = PlayerPrefs.GetInt("DailyCoinUse", 0);
                break;
            case 6:
                value = PlayerPrefs.GetInt("DailyGemUse", 0);
                break;
            case 7:
                value = PlayerPrefs.GetInt("DailyX2Win", 0);
                break;
            case 8:
                // Counts completed quests in the current list, including this quest itself if it
                // is already complete.
                int valueComplete = 0;
                for (int i=0;i<LstDailyQuest.Count;i++)
                {
                    if(LstDailyQuest[i].IsComplete)
                    {
                        valueComplete++;
                    }
                }
                value = valueComplete;
                break;
        }
        return value;
    }

    public void LoadQuest (bool isNew)
    {
        if(isNew)
        {
            LoadQuestNew();
        } else
        {
            LoadQuestOld();
        }
    }

    /// <summary>
    /// Draws quests by TypeQuest: two distinct type 1 entries, then one each of types 2, 3 and 4,
    /// in that order, so list positions 0..4 are fixed by type. The table needs at least two type 1
    /// entries and at least one of each other type, or an index falls out of range.
    /// </summary>
    public void LoadQuestNew()
    {
        List<DailyQuestData> lstQuestType1 = new List<DailyQuestData>();
        List<DailyQuestData> lstQuestType2 = new List<DailyQuestData>();
        List<DailyQuestData> lstQuestType3 = new List<DailyQuestData>();
        List<DailyQuestData> lstQuestType4 = new List<DailyQuestData>();
        for (int i = 0; i < LstDailyQuestData.Count; i++)
        {
            if (LstDailyQuestData[i].TypeQuest == 1)
            {
                lstQuestType1.Add(LstDailyQuestData[i]);
            }
            else if (LstDailyQuestData[i].TypeQuest == 2)
            {
                lstQuestType2.Add(LstDailyQuestData[i]);
            }
            else if (LstDailyQuestData[i].TypeQuest == 3)
            {
                lstQuestType3.Add(LstDailyQuestData[i]);
            }
            else if (LstDailyQuestData[i].TypeQuest == 4)
            {
                lstQuestType4.Add(LstDailyQuestData[i]);
            }
        }

        List<DailyQuestData> lstQuestResult = new List<DailyQuestData>();

        int index1 = UnityEngine.Random.Range(0, lstQuestType1.Count);
        lstQuestResult.Add(lstQuestType1[index1]);
        // The second pick always differs from the first because integer Random.Range excludes its
        // maximum: if index1 is 0 it draws from 1..Count-1, else from 0..index1-1. Example with
        // four entries and index1 = 2: index2 is 0 or 1.
        int index2 = -1;
        if(index1 == 0)
        {
            index2 = UnityEngine.Random.Range(1, lstQuestType1.Count);
        } else
        {
            index2 = UnityEngine.Random.Range(0, index1);
        }
        
        lstQuestResult.Add(lstQuestType1[index2]);

        int index3 = UnityEngine.Random.Range(0, lstQuestType2.Count);
        lstQuestResult.Add(lstQuestType2[index3]);

        int index4 = UnityEngine.Random.Range(0, lstQuestType3.Count);
        lstQuestResult.Add(lstQuestType3[index4]);

        int index5 = UnityEngine.Random.Range(0, lstQuestType4.Count);
        lstQuestResult.Add(lstQuestType4[index5]);

        // Copies table rows into fresh progress records with both flags cleared, in place of the
        // old list, then saves, so the draw survives a restart on the same day.
        LstDailyQuest.Clear();
        for (int i = 0; i < lstQuestResult.Count; i++)
        {
            DailyQuestCollect quest = new DailyQuestCollect();
            quest.QuestName = lstQuestResult[i].QuestName;
            quest.IdQuest = lstQuestResult[i].IdQuest;
            quest.TypeQuest = lstQuestResult[i].TypeQuest;
            quest.IdCollect = lstQuestResult[i].IdCollect;
            quest.IdGift = lstQuestResult[i].IdGift;
            quest.NumGift = lstQuestResult[i].NumGift;
            quest.ValueCollect = lstQuestResult[i].ValueCollect;
            quest.ValueNeed = lstQuestResult[i].ValueNeed;
            quest.IsComplete = false;
            quest.IsCollected = false;

            LstDailyQuest.Add(quest);
        }

        SaveDailyQuest();
    }

    public void LoadQuestOld()
    {
        string data = PlayerPrefs.GetString("DailyQuest");
        // No saved list yet falls back to drawing a new set.
        if (data == string.Empty)
        {
            LoadQuestNew();
            return;
        }
        LstDailyQuest = JsonHelper.FromJson<DailyQuestCollect>(data);
    }
    /// <summary>
    /// Also callable from the Inspector context menu.
    /// </summary>
    [ContextMenu("SaveDailyQuest")]
    public void SaveDailyQuest()
    {
        PlayerPrefs.SetString("DailyQuest", JsonHelper.ToJson<DailyQuestCollect>(LstDailyQuest));
    }
}

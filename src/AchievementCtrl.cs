/*
 * Tracks the achievements. On enable, the fixed table is read from Resources/JsonData/Achievement
 * and the player's progress list is kept in PlayerPrefs under key AchievementCollect, the
 * DataController pattern: an empty key builds defaults and saves them, a shorter saved list is
 * padded up to CountAchievement, otherwise the stored list is used. One instance survives scene
 * loads and is reached through Ins. Each achievement is claimed TimeCollect times, each time after
 * another ValueCollect of its counter (IdCollect picks the counter); CheckAchievement recomputes
 * the progress toward the current step and CanClaim tells the home badge that a step is reached.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementCtrl : MonoBehaviour
{
    public static AchievementCtrl Ins;
    /// <summary>
    /// Fixed table, one row per achievement: ValueCollect is the counter amount each step needs,
    /// TimeCollect the number of steps, ValueNeed the counter's parameter (the gun id for kills
    /// with a gun).
    /// </summary>
    public List<AchievementData> LstAchievementData = new List<AchievementData>();
    /// <summary>
    /// Saved progress at the same index: ValueCollect is the progress toward the current step and
    /// TimeCollect the steps left to claim, 0 once all are claimed (the list then hides it).
    /// </summary>
    public List<AchievementCollect> LstAchievementCollect = new List<AchievementCollect>();
    /// <summary>
    /// Number of achievements, taken from the table when it loads.
    /// </summary>
    public int CountAchievement;
    /// <summary>
    /// True when some achievement with steps left has reached its target; set by CheckCanClaimAcm.
    /// </summary>
    public bool CanClaim;

    private void Awake()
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

    private void OnEnable()
    {
        string json = Resources.Load<TextAsset>("JsonData/Achievement").text;
        LstAchievementData = JsonHelper.FromJson<AchievementData>(json);
        CountAchievement = LstAchievementData.Count;
        LoadAchievementCollect();
    }

    #region Saved progress
    public void LoadAchievementCollect()
    {
        string json = PlayerPrefs.GetString("AchievementCollect");
        if (json == string.Empty)
        {
            LstAchievementCollect = new List<AchievementCollect>();
            UpdateAchievementCollect();
        }
        else
        {
            LstAchievementCollect = JsonHelper.FromJson<AchievementCollect>(json);
            if (LstAchievementCollect.Count < CountAchievement)
            {
                UpdateAchievementCollect();
            }
        }
    }

    /// <summary>
    /// Appends a fresh entry for each table row past the saved ones, with no progress and all of
    /// the row's steps left, then saves.
    /// </summary>
    public void UpdateAchievementCollect()
    {
        for (int i = LstAchievementCollect.Count; i < CountAchievement; i++)
        {
            AchievementCollect x = new AchievementCollect();
            x.IdCollect = LstAchievementData[i].IdCollect;
            x.ValueCollect = 0;
            x.ValueNeed = LstAchievementData[i].ValueNeed;
            x.TimeCollect = LstAchievementData[i].TimeCollect;
            LstAchievementCollect.Add(x);
        }
        SaveAchievementCollect();
    }

    [ContextMenu("SaveAchievementCollect")]
    public void SaveAchievementCollect()
    {
        PlayerPrefs.SetString("AchievementCollect", JsonHelper.ToJson<AchievementCollect>(LstAchievementCollect));
    }
    #endregion

    #region Counters
    /// <summary>
    /// Current value of a counter: 1 enemies killed (key EKill), 2 enemies killed with gun
    /// valueNeed (its NumEKill in GunsData), 3 stars over all levels and modes, 4 boss levels
    /// passed, 5 star chests opened (key ChestCollected), 6 heroes owned, 7 guns owned. Unknown
    /// ids give 0.
    /// </summary>
    public int CheckValueCollect(int id, int valueNeed)
    {
        DataController dc = DataController.Ins;
        int value = 0;
        switch (id)
        {
            case 1:
                value = PlayerPrefs.GetInt("EKill", 0);
                break;
            case 2:
                value = dc.LstGunsPP[valueNeed].NumEKill;
                break;
            case 3:
                for (int i = 0; i < dc.LstLvPP.Count; i++)
                {
                    value += dc.LstLvPP[i].NumStarNormal + dc.LstLvPP[i].NumStarHard + dc.LstLvPP[i].NumStarCrazy;
                }
                break;
            case 4:
                value = dc.LstLvBossPP.FindAll(x => x.IsPass).Count;
                break;
            case 5:
                value = PlayerPrefs.GetInt("ChestCollected", 0);
                break;
            case 6:
                value = dc.LstPlayersPP.FindAll(x => x.Unlock).Count;
                break;
            case 7:
                value = dc.LstGunsPP.FindAll(x => x.Unlock).Count;
                break;
        }
        return value;
    }

    /// <summary>
    /// Progress toward the current step is the counter minus what the claimed steps used up, kept
    /// between 0 and the step's target: with a target of 100 and one of three steps claimed, 250
    /// kills show 100 and 130 kills show 30. Saves the list and refreshes CanClaim.
    /// </summary>
    public void CheckAchievement()
    {
        for (int i = 0; i < CountAchievement; i++)
        {
            AchievementData data = LstAchievementData[i];
            AchievementCollect acm = LstAchievementCollect[i];
            int used = (data.TimeCollect - acm.TimeCollect) * data.ValueCollect;
            acm.ValueCollect = Mathf.Clamp(CheckValueCollect(acm.IdCollect, acm.ValueNeed) - used, 0, data.ValueCollect);
        }
        SaveAchievementCollect();
        CheckCanClaimAcm();
    }

    public void CheckCanClaimAcm()
    {
        CanClaim = false;
        for (int i = 0; i < CountAchievement; i++)
        {
            if (LstAchievementCollect[i].TimeCollect != 0 && LstAchievementCollect[i].ValueCollect >= LstAchievementData[i].ValueCollect)
            {
                CanClaim = true;
            }
        }
    }

    /// <summary>
    /// One more enemy killed with gun id, saved in GunsData.
    /// </summary>
    public void SetGunKill(int id)
    {
        DataController.Ins.LstGunsPP[id].NumEKill++;
        DataController.Ins.SaveDataGuns();
    }

    /// <summary>
    /// One more enemy killed, saved under key EKill.
    /// </summary>
    public void SetEKill()
    {
        PlayerPrefs.SetInt("EKill", PlayerPrefs.GetInt("EKill", 0) + 1);
    }
    #endregion
}

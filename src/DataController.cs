/*
 * Loads the game's fixed tables from JSON text assets under Resources/JsonData, and keeps the
 * player's progress lists in PlayerPrefs as JSON strings. One instance survives scene loads and is
 * reached through the static Ins field. OnEnable runs every loader in turn, so the public lists
 * are filled once the object is enabled. Each saved list follows one pattern: an empty key builds
 * defaults and saves them; a shorter saved list gets default entries appended up to its Count
 * field and is saved; otherwise the stored list is used unchanged. Online-gift state is built by a
 * coroutine that waits for the gift table to reach CountOnlineGift entries, and a repeating invoke
 * adds one to TimeOnline each second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DataController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake. Later instances destroy their own GameObject, so all
    /// callers share one set of lists.
    /// </summary>
    public static DataController Ins;
    public List<GameObject> MapView;
    public List<GameObject> MapBossView;

    /// <summary>
    /// Target entry counts for the saved lists. FirstInit methods build exactly this many entries,
    /// and loads pad a shorter saved list up to these counts.
    /// </summary>
    public int CountLevel;
    public int CountMissionCampaign;
    public int CountLevelBoss;
    public int CountGun;
    public int CountPlayer;
    public int CountEnemy;

    public string IdSheet = "YOUR_SHEET_ID";

    public List<PlayerProperties> LstPlayersPP;
    public List<LevelProperties> LstLvPP;
    public List<LevelBossPp> LstLvBossPP;
    public List<MissionCampaign> LstMissionCampaign;
    public List<GunProperties> LstGunsPP;
    public List<EnemyData> LstEnemyData;
    // Google Sheet

    public string GridIdLevelInfo = "548959040";
    /// <summary>
    /// Enemy tables, one per asset E_1 to E_18, each parsed into its own list in LoadDatabaseEnemy.
    /// </summary>
    public List<EnemyDataNew> LstDataE1;
    public List<EnemyDataNew> LstDataE2;
    public List<EnemyDataNew> LstDataE3;
    public List<EnemyDataNew> LstDataE4;
    public List<EnemyDataNew> LstDataE5;
    public List<EnemyDataNew> LstDataE6;
    public List<EnemyDataNew> LstDataE7;
    public List<EnemyDataNew> LstDataE8;
    public List<EnemyDataNew> LstDataE9;
    public List<EnemyDataNew> LstDataE10;
    public List<EnemyDataNew> LstDataE11;
    public List<EnemyDataNew> LstDataE12;
    public List<EnemyDataNew> LstDataE13;
    public List<EnemyDataNew> LstDataE14;
    public List<EnemyDataNew> LstDataE15;
    public List<EnemyDataNew> LstDataE16;
    public List<EnemyDataNew> LstDataE17;
    public List<EnemyDataNew> LstDataE18;

    /// <summary>
    /// Tables from assets M_1 to M_4, B_1, B_2, B1_2 and B1_3, all parsed as MBDataNew.
    /// </summary>
    public List<MBDataNew> LstDataM1;
    public List<MBDataNew> LstDataM2;
    public List<MBDataNew> LstDataM3;
    public List<MBDataNew> LstDataM4;
    public List<MBDataNew> LstDataB1;
    public List<MBDataNew> LstDataB2;
    public List<MBDataNew> LstDataB1_2;
    public List<MBDataNew> LstDataB1_3;
    public List<LevelInfo> LstLevelInfo;

    public List<WeaponInfo> LstWeapon1Info;
    public List<WeaponInfo> LstWeapon2Info;
    public List<WeaponInfo> LstWeapon3Info;
    public List<WeaponInfo> LstWeapon4Info;
    public List<WeaponInfo> LstWeapon5Info;
    public List<WeaponInfo> LstWeapon6Info;
    public List<PlayerData> LstHero1Data;
    public List<PlayerData> LstHero2Data;
    public List<int> LstGunsUpCount = new List<int>();

    public string GridIdTrap = "1798714328";
    // GG Sheet 
    public List<string> LstGridIdPlayer;
    public List<string> LstGridIdEnemy;
    public List<string> LstGridIdWeapon;


    public List<ItemInfo> LstItemInfo;
    public List<MaterialData> LstMaterialData;
    public List<MissionData> LstMisssionData;
    public List<StarChest> LstStarChest;

    /// <summary>
    /// Owned amount of each material by index, saved under key MaterialNum. CountMat sets how many
    /// slots exist.
    /// </summary>
    public List<int> LstNumMat;
    public int CountMat;


    public List<MiniShopData> LstMiniShopDatas;
    public List<RewardStageBoss> LstRewardStageBoss;

    /// <summary>
    /// Incremented once per second by CalculateTimeOnline from the first enable onward. Nothing in
    /// this class saves or resets it.
    /// </summary>
    public int TimeOnline;
    public List<OnlineGiftData> LstOnlineGiftDatas;
    /// <summary>
    /// Saved gift state under key OnlineGiftPrefs. Each entry copies Time, IdGift and CountGift
    /// from the table row at the same index and adds IsCollect and IsClaim flags, which start
    /// false.
    /// </summary>
    public List<OnlineGiftDataPrefs> LstOnlineGiftPrefs;
    public int CountOnlineGift;

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void Awake()
    {
        if (Ins == null)
        {
            Ins = this;
            // DontDestroyOnLoad keeps this object alive across scene changes, together with its
            // loaded lists and its running invoke.
            DontDestroyOnLoad(this);
        }
        else if (Ins != this)
        {
            // When a second copy appears, for example when the scene holding this object is loaded
            // again, it removes its whole GameObject, so Ins keeps pointing at the first instance.
            Destroy(gameObject);
        }
    }

    private void OnEnable()
    {
        // The loaders do not depend on each other, except that LoadDataOnlineGift starts the
        // coroutine that builds gift prefs from LstOnlineGiftDatas. If a TextAsset is missing,
        // Resources.Load returns null and .text throws, which stops the remaining loads.
        LoadDataLevel();
        LoadDataLevelBoss();
        LoadDataMissionCampaign();
        LoadDataGuns();
        LoadDataPlayers();
        LoadDatabaseEnemy();
        LoadDataItem();
        LoadDataMaterial();
        LoadMaterialNum();
        LoadDataMission();
        LoadDataStarChest();
        LoadDataMiniShop();
        LoadDataOnlineGift();
        // The first tick comes one second after enabling, then one every second. The method is
        // found by its string name, so renaming CalculateTimeOnline means updating this string
        // too.
        InvokeRepeating("CalculateTimeOnline", 1f, 1);
    }

    #region Load Json OnlineGift

    public void CalculateTimeOnline()
    {
        TimeOnline += 1;
    }
    public void LoadDataOnlineGift()
    {
        // Only the bundled gift table is read here. Saved gift state is handled in
        // LoadDataOnlineGiftPrefs once the coroutine lets it run.
        string json = Resources.Load<TextAsset>("JsonData/OnlineGift").text;
        LstOnlineGiftDatas = JsonHelper.FromJson<OnlineGiftData>(json);
        StartCoroutine(WaitDataOnlineGift());
    }
    IEnumerator WaitDataOnlineGift()
    {
        // Checked once per frame. Gift prefs are built only when the parsed table has at least
        // CountOnlineGift entries, because both init methods index table rows up to
        // CountOnlineGift - 1. With 8 rows and CountOnlineGift 10, the coroutine keeps waiting.
        yield return new WaitUntil(() => (LstOnlineGiftDatas.Count >= CountOnlineGift));
        LoadDataOnlineGiftPrefs();
    }
    public void LoadDataOnlineGiftPrefs()
    {
        string json = PlayerPrefs.GetString("OnlineGiftPrefs");
        // PlayerPrefs.GetString returns an empty string for a missing key, so this branch runs on
        // a first launch.
        if (json == string.Empty)
        {
            FirstInitOnlineGiftPrefs();
        }
        else
        {
            // Saved state shorter than CountOnlineGift is extended rather than replaced, so gifts
            // already collected or claimed keep their flags. A saved list at or above the count is
            // used as stored.
            if (JsonHelper.FromJson<OnlineGiftDataPrefs>(json).Count < CountOnlineGift)
            {
                UpdateInitOnlineGiftPrefs();
            }
            else
                LstOnlineGiftPrefs = JsonHelper.FromJson<OnlineGiftDataPrefs>(json);
        }
    }
    public void FirstInitOnlineGiftPrefs()
    {
        // Copies the first CountOnlineGift table rows into fresh entries and saves them at once.
        List<OnlineGiftData> l = LstOnlineGiftDatas;
        LstOnlineGiftPrefs = new List<OnlineGiftDataPrefs>();
        for (int i = 0; i < CountOnlineGift; i++)
        {
            OnlineGiftDataPrefs m = new OnlineGiftDataPrefs();
            m.Time = l[i].Time;
            m.IdGift = l[i].IdGift;
            m.CountGift = l[i].CountGift;
            m.IsCollect = false;
            m.IsClaim = false;
            LstOnlineGiftPrefs.Add(m);
        }
        SaveDataOnlineGiftPrefs();
    }
    public void UpdateInitOnlineGiftPrefs()
    {
        List<OnlineGiftData> l = LstOnlineGiftDatas;
        // Keeps the stored entries in order and appends new ones after them, each copied from the
        // table row at the same index, then saves.
        LstOnlineGiftPrefs = JsonHelper.FromJson<OnlineGiftDataPrefs>(PlayerPrefs.GetString("OnlineGiftPrefs"));
        for (int i = JsonHelper.FromJson<OnlineGiftDataPrefs>(PlayerPrefs.GetString("OnlineGiftPrefs")).Count; i < CountOnlineGift; i++)
        {
            OnlineGiftDataPrefs m = new OnlineGiftDataPrefs();
            m.Time = l[i].Time;
            m.IdGift = l[i].IdGift;
            m.CountGift = l[i].CountGift;
            m.IsCollect = false;
            m.IsClaim = false;
            LstOnlineGiftPrefs.Add(m);
        }
        SaveDataOnlineGiftPrefs();
    }

    /// <summary>
    /// ContextMenu lets this method be run from the component's menu in the Inspector, as with the
    /// other Save methods.
    /// </summary>
    [ContextMenu("SaveOnlineGiftPrefs")]
    public void SaveDataOnlineGiftPrefs()
    {
        // SetString only updates PlayerPrefs in memory. Unity writes them to storage on
        // PlayerPrefs.Save or on a normal quit.
        PlayerPrefs.SetString("OnlineGiftPrefs", JsonHelper.ToJson<OnlineGiftDataPrefs>(LstOnlineGiftPrefs));
    }
    #endregion
    #region Load Json MiniShop

    public void LoadDataMiniShop()
    {
        string json = Resources.Load<TextAsset>("JsonData/MiniShop").text;
        // Read-only tables like this one are parsed again on every enable, replacing the previous
        // list.
        LstMiniShopDatas = JsonHelper.FromJson<MiniShopData>(json);
    }
    #endregion
    #region Load Json Mission

    public void LoadDataMission()
    {
        string json = Resources.Load<TextAsset>("JsonData/Mission").text;
        LstMisssionData = JsonHelper.FromJson<MissionData>(json);
    }
    #endregion
    #region Load Json StarChest

    public void LoadDataStarChest()
    {
        string json = Resources.Load<TextAsset>("JsonData/StarChest").text;
        LstStarChest = JsonHelper.FromJson<StarChest>(json);
    }
    #endregion
    #region Load Json Item

    public void LoadDataItem()
    {
        string json = Resources.Load<TextAsset>("JsonData/ItemInfo").text;
        LstItemInfo = JsonHelper.FromJson<ItemInfo>(json);
    }
    #endregion

    #region Load Json Material

    public void LoadDataMaterial()
    {
        string json = Resources.Load<TextAsset>("JsonData/Material").text;
        LstMaterialData = JsonHelper.FromJson<MaterialData>(json);
    }

    #endregion
    #region Load Json Database Enemy
    /// <summary>
    /// Each asset name maps to exactly one list. Adding a table therefore means adding both a field
    /// and a load pair here.
    /// </summary>
    public void LoadDatabaseEnemy()
    {
        string json = Resources.Load<TextAsset>("JsonData/E_1").text;
        LstDataE1 = JsonHelper.FromJson<EnemyDataNew>(json);

        string json_2 = Resources.Load<TextAsset>("JsonData/E_2").text;
        LstDataE2 = JsonHelper.FromJson<EnemyDataNew>(json_2);

        string json_3 = Resources.Load<TextAsset>("JsonData/E_3").text;
        LstDataE3 = JsonHelper.FromJson<EnemyDataNew>(json_3);

        string json_4 = Resources.Load<TextAsset>("JsonData/E_4").text;
        LstDataE4 = JsonHelper.FromJson<EnemyDataNew>(json_4);

        string json_5 = Resources.Load<TextAsset>("JsonData/E_5").text;
        LstDataE5 = JsonHelper.FromJson<EnemyDataNew>(json_5);

        string json_6 = Resources.Load<TextAsset>("JsonData/E_6").text;
        LstDataE6 = JsonHelper.FromJson<EnemyDataNew>(json_6);

        string json_7 = Resources.Load<TextAsset>("JsonData/E_7").text;
        LstDataE7 = JsonHelper.FromJson<EnemyDataNew>(json_7);

        string json_8 = Resources.Load<TextAsset>("JsonData/E_8").text;
        LstDataE8 = JsonHelper.FromJson<EnemyDataNew>(json_8);

        string json_9 = Resources.Load<TextAsset>("JsonData/E_9").text;
        LstDataE9 = JsonHelper.FromJson<EnemyDataNew>(json_9);

        string json_10 = Resources.Load<TextAsset>("JsonData/E_10").text;
        LstDataE10 = JsonHelper.FromJson<EnemyDataNew>(json_10);

        string json_11 = Resources.Load<TextAsset>("JsonData/E_11").text;
        LstDataE11 = JsonHelper.FromJson<EnemyDataNew>(json_11);

        string json_12 = Resources.Load<TextAsset>("JsonData/E_12").text;
        LstDataE12 = JsonHelper.FromJson<EnemyDataNew>(json_12);
        string json_13 = Resources.Load<TextAsset>("JsonData/E_13").text;
        LstDataE13 = JsonHelper.FromJson<EnemyDataNew>(json_13);
        string json_14 = Resources.Load<TextAsset>("JsonData/E_14").text;
        LstDataE14 = JsonHelper.FromJson<EnemyDataNew>(json_14);
        string json_15 = Resources.Load<TextAsset>("JsonData/E_15").text;
        LstDataE15 = JsonHelper.FromJson<EnemyDataNew>(json_15);
        string json_16 = Resources.Load<TextAsset>("JsonData/E_16").text;
        LstDataE16 = JsonHelper.FromJson<EnemyDataNew>(json_16);
        string json_17 = Resources.Load<TextAsset>("JsonData/E_17").text;
        LstDataE17 = JsonHelper.FromJson<EnemyDataNew>(json_17);
        string json_18 = Resources.Load<TextAsset>("JsonData/E_18").text;
        LstDataE18 = JsonHelper.FromJson<EnemyDataNew>(json_18);

        // Mini Boss 
        string jsonMb1 = Resources.Load<TextAsset>("JsonData/M_1").text;
        LstDataM1 = JsonHelper.FromJson<MBDataNew>(jsonMb1);
        string jsonMb2 = Resources.Load<TextAsset>("JsonData/M_2").text;
        LstDataM2 = JsonHelper.FromJson<MBDataNew>(jsonMb2);

        string jsonMb3 = Resources.Load<TextAsset>("JsonData/M_3").text;
        LstDataM3 = JsonHelper.FromJson<MBDataNew>(jsonMb3);
        string jsonMb4 = Resources.Load<TextAsset>("JsonData/M_4").text;
        LstDataM4 = JsonHelper.FromJson<MBDataNew>(jsonMb4);

        string jsonB1 = Resources.Load<TextAsset>("JsonData/B_1").text;
        LstDataB1 = JsonHelper.FromJson<MBDataNew>(jsonB1);
        string jsonB2 = Resources.Load<TextAsset>("JsonData/B_2").text;
        LstDataB2 = JsonHelper.FromJson<MBDataNew>(jsonB2);

        string jsonB1_2 = Resources.Load<TextAsset>("JsonData/B1_2").text;
        LstDataB1_2 = JsonHelper.FromJson<MBDataNew>(jsonB1_2);
        string jsonB1_3 = Resources.Load<TextAsset>("JsonData/B1_3").text;
        LstDataB1_3 = JsonHelper.FromJson<MBDataNew>(jsonB1_3);

        // Level info, weapons, heroes and stage-boss rewards are also read here, so they are
        // refreshed whenever the enemy tables are.
        string jsonInfo = Resources.Load<TextAsset>("JsonData/LevelInfo").text;
        LstLevelInfo = JsonHelper.FromJson<LevelInfo>(jsonInfo);

        string jsonWeapon1 = Resources.Load<TextAsset>("JsonData/Weapon1").text;
        LstWeapon1Info = JsonHelper.FromJson<WeaponInfo>(jsonWeapon1);
        string jsonWeapon2 = Resources.Load<TextAsset>("JsonData/Weapon2").text;
        LstWeapon2Info = JsonHelper.FromJson<WeaponInfo>(jsonWeapon2);
        string jsonWeapon3 = Resources.Load<TextAsset>("JsonData/Weapon3").text;
        LstWeapon3Info = JsonHelper.FromJson<WeaponInfo>(jsonWeapon3);
        string jsonWeapon4 = Resources.Load<TextAsset>("JsonData/Weapon4").text;
        LstWeapon4Info = JsonHelper.FromJson<WeaponInfo>(jsonWeapon4);
        string jsonWeapon5 = Resources.Load<TextAsset>("JsonData/Weapon5").text;
        LstWeapon5Info = JsonHelper.FromJson<WeaponInfo>(jsonWeapon5);
        string jsonWeapon6 = Resources.Load<TextAsset>("JsonData/Weapon6").text;
        LstWeapon6Info = JsonHelper.FromJson<WeaponInfo>(jsonWeapon6);


        string jsonHero1 = Resources.Load<TextAsset>("JsonData/Hero1").text;
        LstHero1Data = JsonHelper.FromJson<PlayerData>(jsonHero1);

        string jsonHero2 = Resources.Load<TextAsset>("JsonData/Hero2").text;
        LstHero2Data = JsonHelper.FromJson<PlayerData>(jsonHero2);


        string JsonRwStageBoss = Resources.Load<TextAsset>("JsonData/RewardStageBoss").text;
        LstRewardStageBoss = JsonHelper.FromJson<RewardStageBoss>(JsonRwStageBoss);
    }
    #endregion

    #region Load Json
    public void LoadDataLevel()
    {
        // Level progress is stored under key LevelData: one LevelProperties per level, with Id
        // equal to its index.
        string json = PlayerPrefs.GetString("LevelData");
        if (json == string.Empty)
        {
            FirstInitLevels();
        }
        else
        {
            // Example: with CountLevel 30 and 25 saved entries, entries 25 to 29 are appended
            // locked and starless, and the 25 saved ones keep their pass, unlock and star values.
            // If more entries are saved than CountLevel, all of them are kept.
            if (JsonHelper.FromJson<LevelProperties>(json).Count < CountLevel)
            {
                FirstInitLevelsUpdate();
            }
            else
            {
                LstLvPP = JsonHelper.FromJson<LevelProperties>(json);
            }
        }
    }

    public void FirstInitLevels()
    {
        // Every level starts locked, unpassed and with zero stars on all three modes.
        LstLvPP = new List<LevelProperties>();
        for (int i = 0; i < CountLevel; i++)
        {
            LevelProperties x = new LevelProperties();
            x.Id = i;
            x.IsPassNormal = false;
            x.IsPassHard = false;
            x.IsPassCrazy = false;
            x.UnlockNormal = false;
            x.UnlockHard = false;
            x.UnlockCrazy = false;
            x.NumStarNormal = 0;
            x.NumStarHard = 0;
            x.NumStarCrazy = 0;
            LstLvPP.Add(x);
        }
        // Indexes 0 and 1 are set directly, so CountLevel must be at least 2. A new save has level
        // 0 unlocked on every mode and marked passed on Normal, and level 1 unlocked on Normal.
        LstLvPP[0].UnlockNormal = true;
        LstLvPP[0].UnlockHard = true;
        LstLvPP[0].UnlockCrazy = true;
        LstLvPP[0].IsPassNormal = true;
        LstLvPP[1].UnlockNormal = true;
        SaveDataLevel();
    }

    public void FirstInitLevelsUpdate()
    {
        // This path only appends. The unlock flags set in FirstInitLevels are not reapplied, and
        // new entries get Ids continuing from the last saved index.
        LstLvPP = JsonHelper.FromJson<LevelProperties>(PlayerPrefs.GetString("LevelData"));
        for (int i = JsonHelper.FromJson<LevelProperties>(PlayerPrefs.GetString("LevelData")).Count; i < CountLevel; i++)
        {
            LevelProperties x = new LevelProperties();
            x.Id = i;
            x.IsPassNormal = false;
            x.IsPassHard = false;
            x.IsPassCrazy = false;
            x.UnlockNormal = false;
            x.UnlockHard = false;
            x.UnlockCrazy = false;
            x.NumStarNormal = 0;
            x.NumStarHard = 0;
            x.NumStarCrazy = 0;
            LstLvPP.Add(x);
        }
        SaveDataLevel();
    }

    [ContextMenu("SaveDataLevel")]
    public void SaveDataLevel()
    {
        PlayerPrefs.SetString("LevelData", JsonHelper.ToJson<LevelProperties>(LstLvPP));
    }

    public void LoadDataMissionCampaign()
    {
        // Campaign mission state is stored under key MissionCampaign: three star flags plus coin
        // and exp values for each mode. Entries get no Id here, so they are matched by list
        // position.
        string json = PlayerPrefs.GetString("MissionCampaign");
        if (json == string.Empty)
        {
            FirstInitMissionCampaign();
        }
        else
        {
            if (JsonHelper.FromJson<MissionCampaign>(json).Count < CountMissionCampaign)
            {
                UpdateMissionCampaign();
            }
            else
            {
                LstMissionCampaign = JsonHelper.FromJson<MissionCampaign>(json);
            }
        }
    }
    public void FirstInitMissionCampaign()
    {
        LstMissionCampaign = new List<MissionCampaign>();
        for (int i = 0; i < CountMissionCampaign; i++)
        {
            MissionCampaign x = new MissionCampaign();
            x.Star1Normal = false;
            x.Star2Normal = false;
            x.Star3Normal = false;
            x.Star1Hard = false;
            x.Star2Hard = false;
            x.Star3Hard = false;
            x.Star1Crazy = false;
            x.Star2Crazy = false;
            x.Star3Crazy = false;
            x.CoinNormal = 0;
            x.CoinHard = 0;
            x.CoinCrazy = 0;

            x.ExpNormal = 0;
            x.ExpHard = 0;
            x.ExpCrazy = 0;
            LstMissionCampaign.Add(x);
        }
        SaveDataMissionCampaign();
    }
    public void UpdateMissionCampaign()
    {
        // Same padding rule as levels: saved entries keep their stars, coins and exp, and appended
        // ones start at false and 0.
        LstMissionCampaign = JsonHelper.FromJson<MissionCampaign>(PlayerPrefs.GetString("MissionCampaign"));
        for (int i = JsonHelper.FromJson<MissionCampaign>(PlayerPrefs.GetString("MissionCampaign")).Count; i < CountMissionCampaign; i++)
        {
            MissionCampaign x = new MissionCampaign();
            x.Star1Normal = false;
            x.Star2Normal = false;
            x.Star3Normal = false;
            x.Star1Hard = false;
            x.Star2Hard = false;
            x.Star3Hard = false;
            x.Star1Crazy = false;
            x.Star2Crazy = false;
            x.Star3Crazy = false;
            x.CoinNormal = 0;
            x.CoinHard = 0;
            x.CoinCrazy = 0;

            x.ExpNormal = 0;
            x.ExpHard = 0;
            x.ExpCrazy = 0;
            LstMissionCampaign.Add(x);
        }
        SaveDataMissionCampaign();
    }

    [ContextMenu("SaveDataMissionCampaign")]
    public void SaveDataMissionCampaign()
    {
        PlayerPrefs.SetString("MissionCampaign", JsonHelper.ToJson<MissionCampaign>(LstMissionCampaign));
    }



    public void LoadDataLevelBoss()
    {
        // Boss-level progress is stored under key LevelBossData: one LevelBossPp per boss level,
        // with Id, pass flag, unlock flag and star count.
        string json = PlayerPrefs.GetString("LevelBossData");
        if (json == string.Empty)
        {
            FirstInitLevelsBoss();
        }
        else
        {
            if (JsonHelper.FromJson<LevelBossPp>(json).Count < CountLevelBoss)
            {
                FirstInitLevelsBossUpdate();
            }
            else
            {
                LstLvBossPP = JsonHelper.FromJson<LevelBossPp>(json);
            }
        }
    }

    public void FirstInitLevelsBoss()
    {
        LstLvBossPP = new List<LevelBossPp>();
        for (int i = 0; i < CountLevelBoss; i++)
        {
            LevelBossPp x = new LevelBossPp();
            x.Id = i;
            x.IsPass = false;
            x.Unlock = false;
            x.NumStar = 0;
            LstLvBossPP.Add(x);
        }
        // Only boss level 0 starts unlocked, so CountLevelBoss must be at least 1.
        LstLvBossPP[0].Unlock = true;
        SaveDataLevelBoss();
    }

    public void FirstInitLevelsBossUpdate()
    {
        // Padding never changes the unlock flag of existing boss levels and leaves the appended
        // ones locked.
        LstLvBossPP = JsonHelper.FromJson<LevelBossPp>(PlayerPrefs.GetString("LevelBossData"));
        for (int i = JsonHelper.FromJson<LevelBossPp>(PlayerPrefs.GetString("LevelBossData")).Count; i < CountLevelBoss; i++)
        {
            LevelBossPp x = new LevelBossPp();
            x.Id = i;
            x.IsPass = false;
            x.Unlock = false;
            x.NumStar = 0;
            LstLvBossPP.Add(x);
        }
        SaveDataLevelBoss();
    }

    [ContextMenu("SaveDataLevelBoss")]
    public void SaveDataLevelBoss()
    {
        PlayerPrefs.SetString("LevelBossData", JsonHelper.ToJson<LevelBossPp>(LstLvBossPP));
    }



    public void LoadDataGuns()
    {
        // Gun progress is stored under key GunsData: unlock flag, level and kill count for each
        // gun.
        string json = PlayerPrefs.GetString("GunsData");
        if (json == string.Empty)
        {
            FirstInitGuns();
        }
        else
        {
            if (JsonHelper.FromJson<GunProperties>(json).Count < CountGun)
            {
                FirstInitGunsUpdate();
            }
            else
            {
                LstGunsPP = JsonHelper.FromJson<GunProperties>(json);
            }
        }
    }

    public void FirstInitGuns()
    {
        LstGunsPP = new List<GunProperties>();
        for (int i = 0; i < CountGun; i++)
        {
            GunProperties x = new GunProperties();
            x.Id = i;
            x.Unlock = false;
            // Guns start at Level 1 rather than 0, both on a new save and when appended.
            x.Level = 1;
            x.NumEKill = 0;
            LstGunsPP.Add(x);
        }
        // Only gun 0 is unlocked on a new save, so CountGun must be at least 1.
        LstGunsPP[0].Unlock = true;
        SaveDataGuns();
    }

    public void FirstInitGunsUpdate()
    {
        LstGunsPP = JsonHelper.FromJson<GunProperties>(PlayerPrefs.GetString("GunsData"));
        for (int i = JsonHelper.FromJson<GunProperties>(PlayerPrefs.GetString("GunsData")).Count; i < CountGun; i++)
        {
            GunProperties x = new GunProperties();
            x.Id = i;
            x.Unlock = false;
            x.Level = 1;
            x.NumEKill = 0;
            LstGunsPP.Add(x);
        }
        SaveDataGuns();
    }

    [ContextMenu("SaveDataGun")]
    public void SaveDataGuns()
    {
        PlayerPrefs.SetString("GunsData", JsonHelper.ToJson<GunProperties>(LstGunsPP));
    }

    public void LoadDataPlayers()
    {
        // Hero progress is stored under key PlayersData with the same pattern as guns: unlock
        // flag, level starting at 1, and exp starting at 0.
        string json = PlayerPrefs.GetString("PlayersData");
        if (json == string.Empty)
        {
            FirstInitPlayers();
        }
        else
        {
            if (JsonHelper.FromJson<PlayerProperties>(json).Count < CountPlayer)
            {
                FirstInitPlayersUpdate();
            }
            else
            {
                LstPlayersPP = JsonHelper.FromJson<PlayerProperties>(json);
            }
        }
    }

    public void FirstInitPlayers()
    {
        LstPlayersPP = new List<PlayerProperties>();
        for (int i = 0; i < CountPlayer; i++)
        {
            PlayerProperties x = new PlayerProperties();
            x.Id = i;
            x.Unlock = false;
            x.Level = 1;
            x.Exp = 0;
            LstPlayersPP.Add(x);
        }
        // Only hero 0 is unlocked on a new save, so CountPlayer must be at least 1.
        LstPlayersPP[0].Unlock = true;
        SaveDataPlayers();
    }

    public void FirstInitPlayersUpdate()
    {
        LstPlayersPP = JsonHelper.FromJson<PlayerProperties>(PlayerPrefs.GetString("PlayersData"));
        for (int i = JsonHelper.FromJson<PlayerProperties>(PlayerPrefs.GetString("PlayersData")).Count; i < CountPlayer; i++)
        {
            PlayerProperties x = new PlayerProperties();
            x.Id = i;
            x.Unlock = false;
            x.Level = 1;
            x.Exp = 0;
            LstPlayersPP.Add(x);
        }
        SaveDataPlayers();
    }

    [ContextMenu("SaveDataPlayer")]
    public void SaveDataPlayers()
    {
        PlayerPrefs.SetString("PlayersData", JsonHelper.ToJson<PlayerProperties>(LstPlayersPP));
    }

    // load Material 

    public void LoadMaterialNum()
    {
        // Material counts are saved as a plain list of ints, one per material index.
        string json = PlayerPrefs.GetString("MaterialNum");
        if (json == string.Empty)
        {
            FirstInitMaterial();
        }
        else
        {
            // Example: with CountMat 12 and 10 saved counts, two zeros are appended and the
            // existing counts are kept.
            if (JsonHelper.FromJson<int>(json).Count < CountMat)
            {
                FirstInitMaterialUpdate();
            }
            else
            {
                LstNumMat = JsonHelper.FromJson<int>(json);
            }
        }
    }

    public void FirstInitMaterial()
    {
        // Every material count starts at 0.
        LstNumMat = new List<int>();
        for (int i = 0; i < CountMat; i++)
        {
            LstNumMat.Add(0);
        }
        SaveNumMaterial();
    }

    public void FirstInitMaterialUpdate()
    {
        LstNumMat = JsonHelper.FromJson<int>(PlayerPrefs.GetString("MaterialNum"));
        for (int i = JsonHelper.FromJson<int>(PlayerPrefs.GetString("MaterialNum")).Count; i < CountMat; i++)
        {
            LstNumMat.Add(0);
        }
        SaveNumMaterial();
    }

    [ContextMenu("SaveNumMat")]
    public void SaveNumMaterial()
    {
        PlayerPrefs.SetString("MaterialNum", JsonHelper.ToJson<int>(LstNumMat));
    }
    #endregion
}

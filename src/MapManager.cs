/*
 * Builds a playable level from parsed tile map data and scores the result. Creating a level first
 * turns off everything the previous level left active. It then reads mode, map, stage, level and
 * difficulty from PlayerPrefs and walks the map's tile layers and object groups to place enemies,
 * traps, boxes, items, decor and ground colliders. Each placement reuses an inactive child of a
 * fixed group transform before it instantiates a prefab. Enemy totals counted while placing set
 * the material drop count at the end of map creation, and later the kill percentage in the mission
 * check. The mission check compares the level's running counters with three mission entries, one
 * per star, and only ever turns stars on.
 */
using System.Collections.Generic;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using System.Linq;
using System;

public class MapManager : MapBase
{
    /// <summary>
    /// Assigned in Awake before the base Awake runs, and read elsewhere as the single instance.
    /// </summary>
    public static MapManager Ins;

    public List<GameObject> MapView;
    public List<GameObject> EnemiesPrefab;
    public List<GameObject> ItemsPrefab;
    /// <summary>
    /// Indexed by the cases of the Object layer and the Colobject group. Index 0 is the box, used
    /// both by id 0 objects and by the polygon fill in GetMatrix.
    /// </summary>
    public List<GameObject> ObjsPrefab;
    /// <summary>
    /// Only index 1 is placed, by decor tile 67.
    /// </summary>
    public List<GameObject> DecorPrefab;

    /// <summary>
    /// Parent transforms that act as pools, one per enemy kind. The index a tile case uses does not
    /// follow the tile number: tile 4 spawns into index 5, and tile 5 into index 4.
    /// </summary>
    public List<Transform> GEnemies;
    public List<Transform> GItems;
    public List<Transform> GObjs;
    public List<Transform> GDecor;

    /// <summary>
    /// Holds the reusable ground colliders. When they are reused, children are told apart by name,
    /// "ground" or "xuyen".
    /// </summary>
    public Transform GCollider;



    /// <summary>
    /// Index into DataController's level info, map view and campaign mission lists. It is read from
    /// the Idmap key and defaults to 0.
    /// </summary>
    public int IdMap;
    /// <summary>
    /// Stage and Level build the map name and select this level's mission entries.
    /// </summary>
    public int Stage;
    public int Level;
    /// <summary>
    /// 1 builds a campaign map with missions, 2 builds a boss map without them, and any other value
    /// builds no map.
    /// </summary>
    public int Mode;



    /// <summary>
    /// Kept inactive from the level reset until the start tile (index 30) in the Object layer
    /// places and enables it.
    /// </summary>
    public GameObject Player;
    /// <summary>
    /// Kept inactive until an Object layer tile 23 places and enables it.
    /// </summary>
    public GameObject Laser;

    /// <summary>
    /// The map view instance. RecycleAll destroys it, and each new level replaces it.
    /// </summary>
    public GameObject LvView;
    public PopupSeller Popupseller;


    /// <summary>
    /// 0, 1 or 2 select the Normal, Hard or Crazy saved stars. Any other value keeps the star flags
    /// from before.
    /// </summary>
    public int LvDifficult;
    /// <summary>
    /// Copied from the level info for IdMap in both modes.
    /// </summary>
    public int NumBoxItem;
    /// <summary>
    /// Counts only collider objects with id 0, and starts from zero at each new level.
    /// </summary>
    public int NumBox;
    public ParentEnemy Boss;



    /// <summary>
    /// Total of placed enemies, from both enemy tiles and collider enemies. It is the divisor for
    /// the kill percentage and the base for material drops.
    /// </summary>
    public int NumEnemyMax;
    /// <summary>
    /// Rises together with NumEnemyMax while the map is placed.
    /// </summary>
    public int NumEnemy;

    /// <summary>
    /// Number of enemies that drop materials, derived at the end of CreateMap.
    /// </summary>
    public int NumEnemyMaterial;
    /// <summary>
    /// One random count per material entry, rebuilt by each CreateMap.
    /// </summary>
    public List<int> LstNumMatDrop;


    /// <summary>
    /// Entries 0, 1 and 2 hold the requirements for stars one, two and three. The list is filled
    /// only in mode 1.
    /// </summary>
    public List<MissionData> LstMissionLv;

    /// <summary>
    /// Running counters compared in CheckMisssion. All are reset to zero when a level is created.
    /// </summary>
    public int NumEKill;
    public int NumBKill;
    /// <summary>
    /// Compared as a ceiling against the mission time.
    /// </summary>
    public int Time;
    /// <summary>
    /// Overwritten by CheckMisssion from kills over NumEnemyMax.
    /// </summary>
    public int PercentE;
    /// <summary>
    /// Whole percent of the player's max health, overwritten by CheckMisssion.
    /// </summary>
    public int Hp;
    /// <summary>
    /// Compared for exact equality with the mission's NumE, not as a minimum.
    /// </summary>
    public int Gun1Kill;
    public int Gun2Kill;
    public int Bomb;
    /// <summary>
    /// Compared as a maximum. A mission value of -1 accepts any count.
    /// </summary>
    public int Revive;

    /// <summary>
    /// Scores each of the three mission entries with eight checks, adding one for each requirement
    /// met. A star is set only when all eight pass. Stars already set are never cleared here, so
    /// calling it again can only add stars. Boss mode skips scoring, and mode 1 needs LstMissionLv
    /// to hold at least three entries for this stage and level.
    /// </summary>
    public void CheckMisssion()
    {
        if (Mode==2) return;
        // Integer division truncates: 7 kills of 9 enemies gives 700 / 9 = 77.
        PercentE = NumEKill *100/ NumEnemyMax;
        // Health as a truncated whole percent: 45 of 60 gives 75.
        Hp = (int)(PlayerCrl.Ins.Hp* 100f / PlayerCrl.Ins.MaxHp);

        int c1 = 0;

        if (NumEKill>= LstMissionLv[0].NumE) { c1++; }
        if (NumBKill >= LstMissionLv[0].NumBoss) { c1++; }
        // A mission time of zero or less means no limit and always counts as met. Otherwise the
        // elapsed Time must not exceed it.
        if (LstMissionLv[0].Time > 0) { if (Time <= LstMissionLv[0].Time) { c1++; } } else { c1++; }
        if (PercentE >= LstMissionLv[0].PercentE) { c1++; }
        if (Hp >= LstMissionLv[0].HP) { c1++; }
        // Gun 0 means no weapon requirement and counts as met. Otherwise Gun minus one is matched
        // against the saved weapon in slot one (default 0), then slot two (default -1). The kills
        // made with the matching slot must equal the mission's NumE exactly, and a weapon in
        // neither slot earns nothing.
        if (LstMissionLv[0].Gun != 0)
        {
            if (LstMissionLv[0].Gun-1== PlayerPrefs.GetInt("IdGun0",0))
            {
                if(Gun1Kill== LstMissionLv[0].NumE) { c1++; }
            }
            else if (LstMissionLv[0].Gun - 1 == PlayerPrefs.GetInt("IdGun1", -1))
            {
                if (Gun2Kill == LstMissionLv[0].NumE) { c1++; }
            }
        }
        else { c1++; }
        if (Bomb >= LstMissionLv[0].Bomb) { c1++; }

        // A Revive of -1 accepts any number of revives. Any other value is a maximum.
        if (LstMissionLv[0].Revive == -1) { c1++; }else
        if (Revive<= LstMissionLv[0].Revive) { c1++; }

        // There are eight checks in total, so a count of eight means every requirement of the
        // first entry was met.
        if(c1 >= 8)
        {
            if (!Star1) { Star1 = true;  }
        }

        // The second and third entries repeat the same eight checks against their own thresholds.
        int c2 = 0;

        if (NumEKill >= LstMissionLv[1].NumE) { c2++; }
        if (NumBKill >= LstMissionLv[1].NumBoss) { c2++; }
        if (LstMissionLv[1].Time > 0) { if (Time <= LstMissionLv[1].Time) { c2++; } } else { c2++; }
        if (PercentE >= LstMissionLv[1].PercentE) { c2++; }
        if (Hp >= LstMissionLv[1].HP) { c2++; }
        if (LstMissionLv[1].Gun != 0)
        {
            if (LstMissionLv[1].Gun - 1 == PlayerPrefs.GetInt("IdGun0", 0))
            {
                if (Gun1Kill == LstMissionLv[1].NumE) { c2++; }
            }
            else if (LstMissionLv[1].Gun - 1 == PlayerPrefs.GetInt("IdGun1", -1))
            {
                if (Gun2Kill == LstMissionLv[1].NumE) { c2++; }
            }
        }
        else { c2++; }
        if (Bomb >= LstMissionLv[1].Bomb) { c2++; }

        if (LstMissionLv[1].Revive == -1) { c2++; }
        else
        if (Revive <= LstMissionLv[1].Revive) { c2++; }

        if (c2 >= 8)
        {
            if (!Star2) { Star2 = true; }
        }

        int c3 = 0;

        if (NumEKill >= LstMissionLv[2].NumE) { c3++; }
        if (NumBKill >= LstMissionLv[2].NumBoss) { c3++; }
        if (LstMissionLv[2].Time > 0) { if (Time <= LstMissionLv[2].Time) { c3++; } } else { c3++; }
        if (PercentE >= LstMissionLv[2].PercentE) { c3++; }
        if (Hp >= LstMissionLv[2].HP) { c3++; }
        if (LstMissionLv[2].Gun != 0)
        {
            if (LstMissionLv[2].Gun - 1 == PlayerPrefs.GetInt("IdGun0", 0))
            {
                if (Gun1Kill == LstMissionLv[2].NumE) { c3++; }
            }
            else if (LstMissionLv[2].Gun - 1 == PlayerPrefs.GetInt("IdGun1", -1))
            {
                if (Gun2Kill == LstMissionLv[2].NumE) { c3++; }
            }
        }
        else { c3++; }
        if (Bomb >= LstMissionLv[2].Bomb) { c3++; }

        if (LstMissionLv[2].Revive == -1) { c3++; }
        else
        if (Revive <= LstMissionLv[2].Revive) { c3++; }

        if (c3 >= 8)
        {
            if (!Star3) { Star3 = true; }
        }
    }










    //STAR
    public int Numstar;

    /// <summary>
    /// In mode 1 the flags are loaded from saved campaign progress, so stars earned earlier start
    /// as true, and CheckMisssion only turns them on.
    /// </summary>
    public bool Star1;
    public bool Star2;
    public bool Star3;

    //Reward
    public int GemCollect;
    public int CoinCollect;
    public float ExpCollect;

    public bool IsX2Coin;
    public bool IsX2Exp;

    /// <summary>
    /// Fifty zeroed slots per level, one per material index.
    /// </summary>
    public List<int> LstMaterialCollect;

    public override void Awake()
    {
        Ins = this;
        base.Awake();
    }

    // Start is called before the first frame update
    void Start()
    {
        // The first level is built in Start, which Unity runs after the Awake of every object in
        // the scene.
        CreateNewLevel();
    }

    //Check X2
    public void CheckX2()
    {
        // Both flags start false. A positive remaining boost time in IAPData writes the saved flag
        // as 1, and reading it back turns the flag on. With no time left, the flag saved earlier
        // decides. Nothing here writes the saved flag back to 0.
        IsX2Exp = false;
        IsX2Coin = false;
        if (IAPData.Ins.SecondX2Coin > 0)
        {
            PlayerPrefs.SetInt("X2Coin", 1);
            if (PlayerPrefs.GetInt("X2Coin") == 1)
            {
                IsX2Coin = true;
            }
            else {
                IsX2Coin = false;
            }
            
        }
        else if (PlayerPrefs.GetInt("X2Coin") == 1)
        {
            IsX2Coin = true;
        }
        else { IsX2Coin = false;
        }

        // The same rule applies to doubled experience, with its own key.
        if (IAPData.Ins.SecondX2Exp > 0)
        {
            PlayerPrefs.SetInt("X2Exp", 1);
            if (PlayerPrefs.GetInt("X2Exp") == 1)
            {
                IsX2Exp = true;
            }
            else {
                IsX2Exp = false;
            }
        }
        else if (PlayerPrefs.GetInt("X2Exp") == 1)
        {
            IsX2Exp = true;
        }
        else
        {
            IsX2Exp = false;
        }
    }

    //start map
    public void CreateNewLevel()
    {
        // Button and input state are cleared first, so nothing held from the previous level
        // carries over.
        if (CanvasController.Ins)
        {
            CanvasController.Ins.ResetBtnControl();
        }
        if (PlayerInput.Ins)
        {
            PlayerInput.Ins.ResetInput();
        }



        CheckX2();
        CoinCollect = 0;
        ExpCollect = 0f;
        // A fresh list of fifty zeros replaces the old one instead of clearing it.
        LstMaterialCollect = new List<int>(Enumerable.Repeat(0, 50));
        BGController.Instance.ChangeBg();
        NumBox = 0;
        NumEnemyMax = 0;
        NumEnemy = 0;
        // Random.Range with int arguments excludes the upper bound, so this picks an index from 1
        // to Count - 1 and never index 0.
        int numBg = UnityEngine.Random.Range(1, SoundController.Ins.Bg.Count);
        SoundController.Ins.PlayMusic(SoundController.Ins.Bg[numBg]);
        // The player and laser stay off until their tiles in the Object layer place and enable
        // them. A map without those tiles leaves them off.
        Player.SetActive(false);
        Laser.SetActive(false);
        CanvasController.Ins.ResetCanvas();
        // Everything from the previous level is deactivated before the new map is read, so the
        // pools hand out free children again.
        RecycleAll();
        PoolManager.Ins.RecycleAll();



        //Star
        Numstar = 0;



        // When never saved, Mode, Stage and Level default to 1, and IdMap and difficulty to 0.
        Mode =PlayerPrefs.GetInt("Mode", 1);
        IdMap = PlayerPrefs.GetInt("Idmap");
        Stage = PlayerPrefs.GetInt("Stage", 1);
        Level = PlayerPrefs.GetInt("Level", 1);
        LvDifficult = PlayerPrefs.GetInt("Difficult");
        if (Mode == 1)//
        {
            //process
            NumBoxItem = DataController.Ins.LstLevelInfo[IdMap].NumBoxItem;
            //view
            LvView = Instantiate(DataController.Ins.MapView[IdMap], new Vector3(0,0,1), transform.rotation);
            // For stage 2, level 3 this builds from "Map2-3".
            CreateMap("Map" + Stage + "-" + Level);

            // Starts from the stars already saved for this map at the chosen difficulty.
            if (LvDifficult == 0)
            {
                Star1 = DataController.Ins.LstMissionCampaign[IdMap].Star1Normal;
                Star2 = DataController.Ins.LstMissionCampaign[IdMap].Star2Normal;
                Star3 = DataController.Ins.LstMissionCampaign[IdMap].Star3Normal;
            }
            else if (LvDifficult == 1)
            {
                Star1 = DataController.Ins.LstMissionCampaign[IdMap].Star1Hard;
                Star2 = DataController.Ins.LstMissionCampaign[IdMap].Star2Hard;
                Star3 = DataController.Ins.LstMissionCampaign[IdMap].Star3Hard;
            }
            else if (LvDifficult == 2)
            {
                Star1 = DataController.Ins.LstMissionCampaign[IdMap].Star1Crazy;
                Star2 = DataController.Ins.LstMissionCampaign[IdMap].Star2Crazy;
                Star3 = DataController.Ins.LstMissionCampaign[IdMap].Star3Crazy;
            }
            NumEKill = 0;
            NumBKill = 0;
            Time = 0;
            PercentE = 0;
            Hp = 0;
            Gun1Kill = 0;
            Gun2Kill = 0;
            Bomb = 0;
            Revive = 0;
            // Collects every mission entry for this stage and level in data order. CheckMisssion
            // reads the first three as stars one to three, so the data must list them in that
            // order.
            LstMissionLv.Clear();
            for (int i =0;i < DataController.Ins.LstMisssionData.Count;i++)
            {
                if ( DataController.Ins.LstMisssionData[i].Stage==Stage && DataController.Ins.LstMisssionData[i].Level == Level)
                {
                    LstMissionLv.Add(DataController.Ins.LstMisssionData[i]);   
                }
            }
        }
        else if (Mode == 2)
        {
            // Boss mode uses the same level info index but a separate map view list and a
            // "MapBoss" map name. No mission entries are loaded, because CheckMisssion returns
            // early in this mode.
            NumBoxItem = DataController.Ins.LstLevelInfo[IdMap].NumBoxItem;
            //view
            LvView = Instantiate(DataController.Ins.MapBossView[IdMap], new Vector3(0, 0, 1), transform.rotation);
            CreateMap("MapBoss" + Stage + "-" + Level);

            NumEKill = 0;
            NumBKill = 0;
            Time = 0;
            PercentE = 0;
            Hp = 0;
            Gun1Kill = 0;
            Gun2Kill = 0;
            Bomb = 0;
            Revive = 0;
        }
    }

    /// <summary>
    /// Deactivates, rather than destroys, every child of the pool groups and of the collider
    /// parent, so later placements can reuse them. Only the map view object is destroyed.
    /// </summary>
    public void RecycleAll()
    {
        BGController.Instance.Check.Clear();
        Destroy(LvView);

        for (int i = 0; i < GEnemies.Count; i++)
        {
            for (int j = 0; j < GEnemies[i].childCount; j++)
            {
                GEnemies[i].GetChild(j).gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < GItems.Count; i++)
        {
            for (int j = 0; j < GItems[i].childCount; j++)
            {
                GItems[i].GetChild(j).gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < GObjs.Count; i++)
        {
            for (int j = 0; j < GObjs[i].childCount; j++)
            {
                GObjs[i].GetChild(j).gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < GDecor.Count; i++)
        {
            for (int j = 0; j < GDecor[i].childCount; j++)
            {
                GDecor[i].GetChild(j).gameObject.SetActive(false);
            }
        }
        // Both "ground" and "xuyen" colliders are turned off here, and CreateColliderMap finds
        // them again by name.
        for (int j = 0; j < GCollider.childCount; j++)
        {
            GCollider.GetChild(j).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the tile pool, lets the base class build Map from the named data, then fits the
    /// camera and fills the level. Tile layers are handled before object groups, and the material
    /// drop count is derived last, so it sees the enemies counted by both.
    /// </summary>
    public override void CreateMap(string mapName)
    {
        TilePrefab.GetComponent<TileBasic>().RecycleAll();
        base.CreateMap(mapName);
        //*Init Camera
        ProCamera2DNumericBoundaries ProCam = Camera.main.GetComponent<ProCamera2DNumericBoundaries>();
        // Every bound moves by 0.32 to the right or down, the same offset given to this object's
        // position below. The camera box therefore shifts with the map and keeps its size.
        ProCam.TopBoundary = Map.Top-0.32f;
        ProCam.LeftBoundary = Map.Left+0.32f;
        ProCam.BottomBoundary = Map.Bottom -0.32f;
        ProCam.RightBoundary = Map.Right+0.32f;
        Camera.main.GetComponent<ProCamera2D>().enabled = true;
        // Layers are matched by exact name, and any other layer is skipped.
        for (int i = 0; i < Map.Layers.Count; i++)
        {
            if (Map.Layers[i].Name == "Enemy")
            {
                CreatEnemy(Map.Layers[i]);
            }
            else if (Map.Layers[i].Name == "Object")
            {
                CreatObject(Map.Layers[i]);//cac tien ich khac
            }
            else if (Map.Layers[i].Name == "Decor")
            {
                CreatDecor(Map.Layers[i]);
            }
            else if (Map.Layers[i].Name == "Item")
            {
                CreatItem(Map.Layers[i]);
            }
        }
        List<ObjectInfor> objects;
        // Object groups are also matched by name, and a group matching none of the three is
        // ignored.
        for (int i = 0; i < Map.Objects.Count; i++)
        {
            objects = Map.Objects[i].Items;
            if (Map.Objects[i].Name.Equals("Collider"))
            {
                CreateColliderMap(objects);
            }
            if (Map.Objects[i].Name.Equals("Colobject"))
            {
                CreatColliderObjects(objects);
            }
            if (Map.Objects[i].Name.Equals("Colenemy"))
            {
                CreateColliderEnemy(objects);
            }
        }

        // Percentage of enemies that drop materials, falling 3 per level. Level 5 gives 35, so
        // with 20 enemies NumEnemyMaterial is (int)(20 * 35 / 100) = 7.
        float numbermat = 50 - Level* 3;
        transform.position = new Vector3(0.32f, -0.32f, 0);
        NumEnemyMaterial = (int)(NumEnemyMax * numbermat / 100);
        LstNumMatDrop= new List<int>();
        for (int i =0;i< DataController.Ins.LstMaterialData.Count;i++)
        {
            // The int overload of Random.Range excludes NumMax, so each count runs from NumMin to
            // NumMax - 1, or is NumMin when both are equal.
            int count = UnityEngine.Random.Range(DataController.Ins.LstMaterialData[i].NumMin, DataController.Ins.LstMaterialData[i].NumMax);
            LstNumMatDrop.Add(count);
        }
    }

    /// <summary>
    /// Maps each Enemy layer tile index to a prefab loaded from Resources and to its pool group,
    /// with a vertical offset for some kinds. Tiles 8 and 9 both place E9 in the same group.
    /// </summary>
    private void CreatEnemy(TileLayer layer)
    {
        List<TileInfor> Items = layer.Items;
        for (int i = 0, length = Items.Count; i < length; i++)
        {
            GameObject enemy = null;
            switch (Items[i].TileIndex)
            {
                #region Campaian
                case 1:
                    {
                        enemy = Resources.Load("Enemy/E1") as GameObject;
                        GetEnemy(enemy, GEnemies[0], Items[i].TilePosition);
                        break;
                    }
                case 0:
                    {
                        enemy = Resources.Load("Enemy/E2") as GameObject;
                        GetEnemy(enemy, GEnemies[1], Items[i].TilePosition);
                        break;
                    }
                case 2:
                    {
                        enemy = Resources.Load("Enemy/E3") as GameObject;
                        GetEnemy(enemy, GEnemies[2], Items[i].TilePosition);
                        break;
                    }
                case 3:
                    {
                        enemy = Resources.Load("Enemy/E4") as GameObject;
                        GetEnemy(enemy, GEnemies[3], Items[i].TilePosition);
                        break;
                    }
                case 4:
                    {
                        enemy = Resources.Load("Enemy/E6") as GameObject;
                        GetEnemy(enemy, GEnemies[5], Items[i].TilePosition);
                        break;
                    }
                case 5:
                    {
                        enemy = Resources.Load("Enemy/E5") as GameObject;
                        GetEnemy(enemy, GEnemies[4], Items[i].TilePosition);
                        break;
                    }
                case 7:
                    {
                        enemy = Resources.Load("Enemy/E8") as GameObject;
                        GetEnemy(enemy, GEnemies[9], Items[i].TilePosition);
                        break;
                    }
                case 8:
                    {
                        enemy = Resources.Load("Enemy/E9") as GameObject;
                        GetEnemy(enemy, GEnemies[10], Items[i].TilePosition);
                        break;
                    }
                case 16:
                    {
                        enemy = Resources.Load("Enemy/MiniBoss1") as GameObject;
                        GetEnemy(enemy, GEnemies[6], Items[i].TilePosition);
                        break;
                    }
                case 24:
                    {
                        enemy = Resources.Load("Enemy/MiniBoss2") as GameObject;
                        GetEnemy(enemy, GEnemies[11], Items[i].TilePosition + new Vector2(0,-1.5f));
                        break;
                    }
                case 180:
                    {
                        enemy = Resources.Load("Enemy/Boss1") as GameObject;
                        GetEnemy(enemy, GEnemies[12], Items[i].TilePosition + new Vector2(0, 1.5f));
                        break;
                    }
                #endregion

                #region AdjusNeon
                case 9:
                    {
                        enemy = Resources.Load("Enemy/E9") as GameObject;
                        GetEnemy(enemy, GEnemies[10], Items[i].TilePosition);
                        break;
                    }
                case 10:
                    {
                        enemy = Resources.Load("Enemy/E10") as GameObject;
                        GetEnemy(enemy, GEnemies[13], Items[i].TilePosition);
                        break;
                    }
                case 11:
                    {
                        enemy = Resources.Load("Enemy/E11") as GameObject;
                        GetEnemy(enemy, GEnemies[14], Items[i].TilePosition);
                        break;
                    }
                case 12:
                    {
                        enemy = Resources.Load("Enemy/E12") as GameObject;
                        GetEnemy(enemy, GEnemies[15], Items[i].TilePosition);
                        break;
                    }
                case 13:
                    {
                        enemy = Resources.Load("Enemy/E13") as GameObject;
                        GetEnemy(enemy, GEnemies[16], Items[i].TilePosition);
                        break;
                    }
                case 14:
                    {
                        enemy = Resources.Load("Enemy/E14") as GameObject;
                        GetEnemy(enemy, GEnemies[17], Items[i].TilePosition + new Vector2(0,-0.35f));
                        break;
                    }
                case 15:
                    {
                        enemy = Resources.Load("Enemy/E15") as GameObject;
                        GetEnemy(enemy, GEnemies[18], Items[i].TilePosition + new Vector2(0, 1f));
                        break;
                    }
                case 25:
                    {
                        enemy = Resources.Load("Enemy/E16") as GameObject;
                        GetEnemy(enemy, GEnemies[19], Items[i].TilePosition + new Vector2(0, 1f));
                        break;
                    }
                case 26:
                    {
                        enemy = Resources.Load("Enemy/E17") as GameObject;
                        // Tile 26 is the only kind that passes on the tile's horizontal flip.
                        GetEnemy(enemy, GEnemies[20], Items[i].TilePosition + new Vector2(0,-0.35f), Items[i].FlipX);
                        break;
                    }
                case 28:
                    {
                        enemy = Resources.Load("Enemy/MiniBoss3") as GameObject;
                        GetEnemy(enemy, GEnemies[22], Items[i].TilePosition+ new Vector2(0, -0.35f));
                        break;
                    }
                case 27:
                    {
                        enemy = Resources.Load("Enemy/MiniBoss4") as GameObject;
                        GetEnemy(enemy, GEnemies[23], Items[i].TilePosition + new Vector2(0, -0.35f));
                        break;
                    }
                case 166:
                    {
                        enemy = Resources.Load("Enemy/Boss2") as GameObject;
                        GetEnemy(enemy, GEnemies[24], Items[i].TilePosition + new Vector2(0, 1.5f));
                        break;
                    }
                case 168:
                    {
                        enemy = Resources.Load("Enemy/Boss1.2") as GameObject;
                        GetEnemy(enemy, GEnemies[25], Items[i].TilePosition + new Vector2(0, 0f));
                        break;
                    }
                case 165:
                    {
                        enemy = Resources.Load("Enemy/Boss1.3") as GameObject;
                        GetEnemy(enemy, GEnemies[26], Items[i].TilePosition + new Vector2(0, 2.5f));
                        break;
                    }
                    #endregion
            }
            // Both counters rise once for every tile in the layer, whichever case matched.
            NumEnemy++;
            NumEnemyMax++;
        }
    }

    /// <summary>
    /// Takes a pooled or new enemy and calls Init after it is positioned. Only a flipped enemy has
    /// its scale written, and the two-argument Vector3 leaves z at 0.
    /// </summary>
    public void GetEnemy(GameObject prefab, Transform group, Vector2 pos, bool isFlip = false)
    {
        GameObject g = GetObjInPool(prefab, group, pos);
        g.GetComponent<ParentEnemy>().Init();
        if (isFlip)
        {
            g.transform.localScale = new Vector3(-1, 1);
        }
    }

    #region Create Colleider Enemy
    /// <summary>
    /// Only objects that carry an "ene" property become enemies. Their polygon points are shifted
    /// by the object's position, so they share the object's coordinate space. Only id 0 (E7) has a
    /// case, yet every object with the property adds to both enemy counters.
    /// </summary>
    void CreateColliderEnemy(List<ObjectInfor> objects)
    {
        ObjectInfor ene;
        for (int i = 0; i < objects.Count; i++)
        {
            ene = objects[i];
            if (ene.GetProperty<string>("ene") != null)
            {
                GameObject enemy = null;
                List<Vector3> LstPointsOrigin = ene.Points.Select(s => (Vector3)(s + ene.Position)).ToList();
                // int.Parse throws if the property is not a whole number.
                int id = int.Parse(ene.GetProperty<string>("ene"));

                switch (id)
                {
                    case 0:
                        {
                            enemy = Resources.Load("Enemy/E7") as GameObject;
                            GetColEne(enemy, GEnemies[8], ene.Position, LstPointsOrigin,ene);
                            break;
                        }
                }
                NumEnemy++;
                NumEnemyMax++;
            }
        }
    }

    /// <summary>
    /// The points are stored on the enemy before Init, so Init runs with this object's list and not
    /// with one left on a reused pool object.
    /// </summary>
    public void GetColEne(GameObject prefab, Transform group, Vector2 pos, List<Vector3> lstPoint,ObjectInfor enemy)
    {
        GameObject g = GetObjInPool(prefab, group, pos);
        g.GetComponent<ParentEnemy>().LstPoints = lstPoint;
        g.GetComponent<ParentEnemy>().Init();
    }
    #endregion

    #region Create Collider Object  on Map

    /// <summary>
    /// Every object in the Colobject group needs a numeric id property, because int.Parse throws on
    /// a missing or malformed value. The id picks the prefab and group pair. Only id 0, the box,
    /// adds to NumBox, ids 4 and 5 sit one unit above the object's position, and unknown ids place
    /// nothing.
    /// </summary>
    private void CreatColliderObjects(List<ObjectInfor> objects)
    {
        int id = 0;
        foreach (var item in objects)
        {
            List<Vector3> LstPointsOrigin = item.Points.Select(s => (Vector3)(s + item.Position)).ToList();
            id = int.Parse(item.GetProperty<string>("id"));
            switch (id)
            {
                case 0:
                    {
                        GetColObj(ObjsPrefab[0], GObjs[0], item.Position, LstPointsOrigin,item);
                        NumBox++;
                        break;
                    }
                case 1:
                    {
                        GetColObj(ObjsPrefab[1], GObjs[1], item.Position, LstPointsOrigin,item);
                        break;
                    }
                case 2:
                    {
                        GetColObj(ObjsPrefab[4], GObjs[4], item.Position,LstPointsOrigin, item);
                        break;
                    }
                //---------------------------------------//
                case 3:
                    {
                        GetColObj(ObjsPrefab[11], GObjs[11], item.Position, LstPointsOrigin, item);
                        break;
                    }
                case 4:
                    {
                        GetColObj(ObjsPrefab[13], GObjs[13], item.Position+new Vector2(0,1), LstPointsOrigin, item);
                        break;
                    }
                case 5:
                    {
                        GetColObj(ObjsPrefab[16], GObjs[16], item.Position + new Vector2(0, 1), LstPointsOrigin, item);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Copies per-object settings from map properties onto the placed object. Id 0 needs a BoxItem:
    /// an iditem property configures it together with a count property, which must then exist, and
    /// without one both values are zeroed. An ene property needs EneGate and a nume property, which
    /// sets both the total and the living count. A Tutorial1 property needs TutorialPos, whose Init
    /// runs only after Step and IsOff are set.
    /// </summary>
    public void GetColObj(GameObject prefab, Transform group, Vector2 pos, List<Vector3> lstPoint,ObjectInfor item)
    {
        GameObject g = GetObjInPool(prefab, group, pos);
        g.GetComponent<ParentObj>().LstPoints = lstPoint;
        int id = int.Parse(item.GetProperty<string>("id"));
        if (id == 0)
        {

            if (item.GetProperty<string>("iditem") != null)
            {
                g.GetComponent<BoxItem>().IsConfig = true;
                g.GetComponent<BoxItem>().IdItem = int.Parse(item.GetProperty<string>("iditem"));
                g.GetComponent<BoxItem>().NumItem = int.Parse(item.GetProperty<string>("count"));
            }
            else
            {
                g.GetComponent<BoxItem>().IsConfig = false;
                g.GetComponent<BoxItem>().IdItem = 0;
                g.GetComponent<BoxItem>().NumItem = 0;
            }
        }
        if (item.GetProperty<string>("ene") != null)
        {
            g.GetComponent<EneGate>().IdE = int.Parse(item.GetProperty<string>("ene"));
            g.GetComponent<EneGate>().NumE = int.Parse(item.GetProperty<string>("nume"));
            g.GetComponent<EneGate>().NumElive = int.Parse(item.GetProperty<string>("nume"));
        }
        if (item.GetProperty<string>("Tutorial1") != null)
        {
            g.GetComponent<TutorialPos>().Step = int.Parse(item.GetProperty<string>("Tutorial1"));
            // The Tutorial key defaults to 1, so tutorial markers stay on until that key is saved
            // as another value.
            if (PlayerPrefs.GetInt("Tutorial", 1) == 1)
            {
                g.GetComponent<TutorialPos>().IsOff = false;
            }
            else
            {
                g.GetComponent<TutorialPos>().IsOff = true;
            }
            g.GetComponent<TutorialPos>().Init();
        }
    }

    /// <summary>
    /// Convert Polygo to bool
    /// </summary>
    public void GetObjValue(ObjectInfor polygon, Vector2 pos)
    {
        // Parses the space-separated "x,y" pairs, dividing by 64 and negating y: "0,0 192,0
        // 192,-128 0,-128" gives (0,0), (3,0), (3,2) and (0,2). The grid size is the truncated
        // largest x and largest y, here 3 by 2, and GetMatrix then fills it.
        List<Vector3> LstPointsOrigin = new List<Vector3>();
        string localPoints = polygon.PolygonPoints;
        foreach (string p in localPoints.Split(' '))
        {
            Vector2 vertex = new Vector2();
            vertex.x = float.Parse(p.Split(',')[0]) / 64f;
            vertex.y = -float.Parse(p.Split(',')[1]) / 64f;
            LstPointsOrigin.Add(vertex);
        }
        int x_ = (int)(LstPointsOrigin.Max(a => a.x));
        int y_ = (int)(LstPointsOrigin.Max(a => a.y));
        _obj.values = new bool[x_, y_];
        GetMatrix(_obj.values, pos, LstPointsOrigin);
    }



    /// <summary>
    /// Receives the grid that GetObjValue builds.
    /// </summary>
    public Obj _obj;
    /// <summary>
    /// Only its renderer bounds are read, as the cell size for GetMatrix.
    /// </summary>
    public SpriteRenderer prefab;
    public Vector3 sizeTile;

    /// <summary>
    /// Tests the centre of each grid cell against the polygon in point units, marks cells inside as
    /// true and places a box from ObjsPrefab[0] for each one, stepping by the sprite size. With a
    /// 0.64 by 0.64 sprite, cell (1,0) lands at pos + (0.64 + 0.08, 0.32) = pos + (0.72, 0.32).
    /// </summary>
    public void GetMatrix(bool[,] param, Vector2 pos, List<Vector3> listPosition)
    {
        sizeTile = prefab.GetComponent<Renderer>().bounds.size;

        for (int y = 0; y < param.GetLength(1); y++)
        {
            for (int x = 0; x < param.GetLength(0); x++)
            {
                param[x, y] = IsPointInPolygon(listPosition, new Vector2(x + 0.5f, y + 0.5f));
                if (param[x, y])
                {
                    GetObj(ObjsPrefab[0], GObjs[0], pos + new Vector2(x * sizeTile.x + sizeTile.x / 8f, y * sizeTile.y + sizeTile.y / 2f));
                }
            }
        }
    }
    /// <summary>
    /// Even-odd ray test: each edge that crosses the horizontal line through the point toggles the
    /// result when the crossing lies to the point's right. In the 3 by 2 rectangle, point (0.5,
    /// 0.5) meets only the edge at x = 3, so it is inside. An empty list returns false.
    /// </summary>
    public bool IsPointInPolygon(List<Vector3> polygon, Vector2 point)
    {
        var edgesCount = polygon.Count;
        int i = 0;
        var result = false;
        var pX = point.x;
        var pY = point.y;
        float iX, jX, iY, jY;
        var j = edgesCount - 1;

        for (i = 0; i < edgesCount; j = i++)
        {

            iX = polygon[i].x;
            iY = polygon[i].y;
            jX = polygon[j].x;
            jY = polygon[j].y;
            // The straddle test comes first and short-circuits, so a horizontal edge never reaches
            // the division by jY - iY.
            result ^= ((iY > pY) ^ (jY > pY)) && (pX - iX < (pY - iY) * (jX - iX) / (jY - iY));
        }

        return result;
    }
    #endregion

    #region Create Decoration
    /// <summary>
    /// Places traps and props from Object layer tiles, each case pairing a prefab with a pool
    /// group. Cases 33 and 34 cross them, prefab 5 into group 8 and prefab 8 into group 5, so those
    /// groups must stay tied to those prefabs. Tiles 23 and 30 move the single laser and the player
    /// instead of using a pool, and unknown indices are ignored.
    /// </summary>
    private void CreatObject(TileLayer layer)
    {
        List<TileInfor> Items = layer.Items;
        for (int i = 0, length = Items.Count; i < length; i++)
        {
            int id_ = Items[i].TileIndex;
            switch (id_)
            {
                case 19:
                    {//gõ gỗ
                        GetObj(ObjsPrefab[9], GObjs[9], Items[i].TilePosition + new Vector2(0, -0.1f));
                        break;
                    }
                case 20:
                    {
                        GetObj(ObjsPrefab[12], GObjs[12], Items[i].TilePosition + new Vector2(0, 1.33f));
                        break;
                    }
                case 21:
                    {
                        GetObj(ObjsPrefab[14], GObjs[14], Items[i].TilePosition + new Vector2(0, 1.33f));
                        break;
                    }
                case 22://trụ xịt lửa
                    {//xit lua
                        GetObj(ObjsPrefab[2], GObjs[2], Items[i].TilePosition);
                        break;
                    }
                case 23:
                    {
                        // Only one laser exists, so a later tile 23 moves it to the later
                        // position.
                        Laser.transform.position = Items[i].TilePosition;
                        Laser.SetActive(true);
                        break;
                    }
                case 30:
                    {//start pos
                        // The player is moved, given this tile as its checkpoint, and has input
                        // and movement reset. The camera is then snapped onto it at z -10, and
                        // ResetMovement is called after the snap.
                        Player.transform.position = Items[i].TilePosition;
                        Player.SetActive(true);
                        Player.GetComponent<PlayerCrl>().CheckPointPos = Items[i].TilePosition;
                        Player.GetComponent<PlayerInput>().ResetInput();
                        Player.GetComponent<PlayerCrl>().ResetMove();
                        Camera.main.transform.position = new Vector3(Player.transform.position.x, Player.transform.position.y, -10);
                        Camera.main.GetComponent<ProCamera2D>().ResetMovement();
                        Camera.main.GetComponent<ProCamera2D>().enabled = true;
                        break;
                    }
                case 31:
                    {//trồi chông
                        GetObj(ObjsPrefab[3], GObjs[3], Items[i].TilePosition + new Vector2(0, 1.3f));
                        break;
                    }
                case 32:
                    {//bẫy nhện
                        GetObj(ObjsPrefab[7], GObjs[7], Items[i].TilePosition + new Vector2(0, -0.18f));
                        break;
                    }
                case 33:
                    {//đinh hít
                        GetObj(ObjsPrefab[5], GObjs[8], Items[i].TilePosition + new Vector2(0, 1.3f));
                        break;
                    }
                case 34:
                    {//lúa đạ
                        GetObj(ObjsPrefab[8], GObjs[5], Items[i].TilePosition + new Vector2(0, -0.25f));
                        break;
                    }
                case 35:
                    {
                        GetObj(ObjsPrefab[10], GObjs[10], Items[i].TilePosition + new Vector2(0, 0.9f));
                        break;
                    }
            }
        }

    }

    /// <summary>
    /// Wrapper over GetObjInPool for objects that need no setup after placement.
    /// </summary>
    public void GetObj(GameObject prefab, Transform group, Vector2 pos)
    {
        GetObjInPool(prefab, group, pos);
    }
    #endregion

    #region Create Item
    /// <summary>
    /// Only item tile 0 is handled, using the first item prefab and group.
    /// </summary>
    private void CreatItem(TileLayer layer)
    {
        List<TileInfor> Items = layer.Items;
        for (int i = 0, length = Items.Count; i < length; i++)
        {
            int id_ = Items[i].TileIndex;
            switch (id_)
            {
                case 0:
                    {
                        GetItem(ItemsPrefab[0], GItems[0], Items[i].TilePosition);
                        break;
                    }
            }
        }
    }

    public void GetItem(GameObject prefab, Transform group, Vector2 pos)
    {
        GetObjInPool(prefab, group, pos);
    }
    #endregion

    #region Create Decorations
    /// <summary>
    /// Only decor tile 67 places anything, 0.35 units below its tile.
    /// </summary>
    private void CreatDecor(TileLayer layer)
    {
        List<TileInfor> Items = layer.Items;
        for (int i = 0, length = Items.Count; i < length; i++)
        {
            int id_ = Items[i].TileIndex;
            switch (id_)
            {
                case 67:
                    {
                        GetDecor(DecorPrefab[1], GDecor[1], Items[i].TilePosition + new Vector2(0, -0.35f));
                        break;
                    }
            }
        }

    }

    public void GetDecor(GameObject prefab, Transform group, Vector2 pos)
    {
        GetObjInPool(prefab, group, pos);
    }
    #endregion

    #region Create Collider
    /// <summary>
    /// Builds one polygon collider per map object. It reuses an inactive child of GCollider with
    /// the matching name before creating one, so a one-way collider and a solid one never swap
    /// roles. Objects with a xuyen property get a PlatformEffector2D with a 50 degree surface arc,
    /// making a one-way platform; the rest are solid ground. New colliders get the ground tag and
    /// layer.
    /// </summary>
    void CreateColliderMap(List<ObjectInfor> objects)
    {
        foreach (ObjectInfor collider in objects)
        {
            List<Vector2> LstPoints = new List<Vector2>();

            GameObject g = null;
            PolygonCollider2D p2d = null;
            if (collider.GetProperty<string>("xuyen") != null)
            {
                for (int i = 0; i < GCollider.childCount; i++)
                {
                    Transform t = GCollider.GetChild(i);
                    if (t.gameObject.activeSelf == false)
                    {
                        if (t.name == "xuyen")
                        {
                            g = t.gameObject;
                            p2d = g.GetComponent<PolygonCollider2D>();
                            g.SetActive(true);
                            break;
                        }
                    }
                }
                if (g == null)
                {
                    g = new GameObject();
                    p2d = g.AddComponent<PolygonCollider2D>();
                    g.AddComponent<PlatformEffector2D>();
                    p2d.usedByEffector = true;
                    g.GetComponent<PlatformEffector2D>().surfaceArc = 50;
                    g.tag = "ground";
                    g.layer = LayerMask.NameToLayer("ground");
                    g.name = "xuyen";
                }
            }
            else
            {
                for (int i = 0; i < GCollider.childCount; i++)
                {
                    Transform t = GCollider.GetChild(i);
                    if (t.gameObject.activeSelf == false)
                    {
                        if (t.name == "ground")
                        {
                            g = t.gameObject;
                            p2d = g.GetComponent<PolygonCollider2D>();
                            g.SetActive(true);
                            break;
                        }
                    }
                }
                if (g == null)
                {
                    g = new GameObject();
                    g.tag = "ground";
                    g.layer= LayerMask.NameToLayer("ground");
                    g.name = "ground";
                    p2d=g.AddComponent<PolygonCollider2D>();
                }
            }
            // Parented on every pass, so newly created colliders join the set that RecycleAll
            // deactivates.
            g.transform.SetParent(GCollider);
            // The shape comes from the map object's own points, placed relative to its position.
            p2d.points = (LstPoints.Count == 0) ? collider.Points.ToArray() : LstPoints.ToArray();
            g.transform.localPosition = collider.Position;
        }
    }
    #endregion

    /// <summary>
    /// Reuses the first inactive child of the group, whatever prefab made it, and instantiates the
    /// given prefab only when every child is active. Each group must therefore hold one kind of
    /// object. The position is local to the group, and a Boxfly3 also stores it as OldPos.
    /// </summary>
    public GameObject GetObjInPool(GameObject prefab, Transform group, Vector2 pos)
    {
        GameObject g = null;
        for (int i = 0; i < group.childCount; i++)
        {
            Transform t = group.GetChild(i);
            if (t.gameObject.activeSelf == false)
            {
                g = t.gameObject;
                g.gameObject.SetActive(true);
                break;
            }
        }
        if (g == null)
        {
            g = Instantiate(prefab).gameObject;
            g.transform.SetParent(group);
            g.name = g.name;
        }
        g.transform.localPosition = pos;
        if(g.GetComponent<Boxfly3>() != null)
        {
            g.GetComponent<Boxfly3>().OldPos = pos;
        }
        return g;
    }
}

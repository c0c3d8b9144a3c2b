// The start's stand-in for scene 2 (Play): the level builder, the play canvas, the player, the
// pools, the background, the camera that follows the player and the event system.
using System;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The physics layers the game's objects sit on (the project's layer names).</summary>
public static class Layer
{
    public const int Ground = 8, Player = 9, Enemy = 10, PlayerBullet = 11, EnemyBullet = 12, Item = 13, Material = 14,
        Box = 15, Die = 16, TutorialPos = 17, StopCam = 18, BoxFly = 19;

    /// <summary>Names the layers, as the project settings do.</summary>
    public static void Init()
    {
        // The order must match the constants 8 to 19 one for one: "ground" lands at index 8 and
        // "boxfly" at index 19, twelve names for twelve layers.
        string[] names = { "ground", "Player", "enemy", "PlayerBullet", "EnemyBullet", "Item", "Material", "boxitem", "Die", "TutorialPos", "StopCam", "boxfly" };
        // CopyTo writes into LayerMask.Names from index Ground (8), so that index i holds the name
        // of layer i.
        names.CopyTo(LayerMask.Names, Ground);
    }

    public static LayerMask Mask(params int[] layers)
    {
        int mask = 0;
        // Each layer sets its own bit; for example, Mask(Ground, Box, BoxFly) gives 256 + 32768 +
        // 524288 = 557312. A repeated layer sets the same bit again, and no layers give 0.
        foreach (int l in layers) mask |= 1 << l;
        return mask;
    }
}

public static partial class Scenes
{
    /// <summary>
    /// Layers are named before any object takes one. The camera is made before the player, which
    /// stores it. The player exists before the camera can target it and before the map is given it.
    /// PlayBosses runs last and adds its parts to the map, pool, canvas and background built here.
    /// </summary>
    static partial void Play()
    {
        Layer.Init();
        // The event system lets the canvas buttons receive clicks.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        // The MainCamera tag lets Camera.main find this camera, and z -10 keeps it in front of the
        // 2D objects at z 0.
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        ProCamera2D pro = cam.AddComponent<ProCamera2D>();
        cam.AddComponent<ProCamera2DNumericBoundaries>();

        BGController bg = new GameObject("BG").AddComponent<BGController>();
        bg.LstBg = new List<GameObject> { Wire.Child("Bg1", bg.transform) };
        bg.CheckBoss = Wire.Child("CheckBoss", bg.transform);
        bg.Arrow = Wire.Child("Arrow", bg.transform);
        // The arrow starts hidden.
        bg.Arrow.SetActive(false);

        PoolManager pool = Pool();
        CanvasController canvas = Canvas();
        PlayerCrl player = Player(cam);
        // ProCamera2D follows the player's transform as its target.
        pro.AddCameraTarget(player.transform);
        MapManager map = Map(player.gameObject);
        PlayBosses(map, pool, canvas, bg);
    }

    /// <summary>The bosses' part of the scene (enemy bullets, lasers, traps, boss reward) in its own file.</summary>
    static partial void PlayBosses(MapManager map, PoolManager pool, CanvasController canvas, BGController bg);

    /// <summary>
    /// Makes count empty children named name0 to name(count-1); a count of 0 gives an empty list.
    /// </summary>
    static List<Transform> Groups(string name, int count, Transform parent)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < count; i++) list.Add(Wire.Child(name + i, parent).transform);
        return list;
    }

    static List<GameObject> Assets(int count, Func<int, GameObject> build)
    {
        List<GameObject> list = new List<GameObject>();
        // n copies i for each pass, because a for loop's variable is shared by every lambda made
        // in it. If MakeAsset runs the builder later, each builder still gets its own index.
        for (int i = 0; i < count; i++) { int n = i; list.Add(Engine.MakeAsset(() => build(n))); }
        return list;
    }

    /// <summary>An object on a layer with a box collider (and a falling body when asked).</summary>
    public static GameObject Body(string name, int layer, float w, float h, bool trigger, bool falls = false)
    {
        // The layer is set in the initializer. A trigger collider reports overlaps without
        // blocking, and falls adds a Rigidbody2D so the object drops under gravity.
        GameObject go = new GameObject(name) { layer = layer };
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        if (falls) go.AddComponent<Rigidbody2D>();
        return go;
    }

    static GameObject Effect(string name, float time)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<EffectCs>().TimeOff = time;
        return go;
    }

    /// <summary>The pools: player and enemy bullets, pick-ups, materials, effects, grenades.</summary>
    static PoolManager Pool()
    {
        PoolManager pool = new GameObject("PoolManager").AddComponent<PoolManager>();
        Transform t = pool.transform;
        pool.LstBullP = Assets(Counts.Gun, i =>
        {
            // One bullet per gun: index 0 is named BulletP1 but has Id 0, so Id is the zero-based
            // gun index. Bullets are stopped by Ground.
            BulletP1 b = Body("BulletP" + (i + 1), Layer.PlayerBullet, 0.3f, 0.1f, true).AddComponent<BulletP1>();
            b.Id = i;
            b.LayerHindrance = Layer.Mask(Layer.Ground);
            return b.gameObject;
        });
        // Groups have the same count as LstBullP, one per gun index.
        pool.LstGBullP = Groups("GBullP", Counts.Gun, t);
        // Index 0 is the bullet of Enemy1 and Enemy2; the bosses' part appends the other kinds (ObjectType:
        // 12 BulletE13, 13 BulletE15).
        pool.LstBullE = Assets(1, i =>
        {
            BulletE1 b = Body("BulletE1", Layer.EnemyBullet, 0.3f, 0.15f, true).AddComponent<BulletE1>();
            b.Speed = 6;
            b.TimeOff = 2;
            b.LayerHindrance = Layer.Mask(Layer.Ground);
            return b.gameObject;
        });
        pool.LstGBullE = Groups("GBullE", 1, t);
        // 0 health, 1 ammo, 2-5 power-ups, 6 coin; group 7 holds the boss reward box.
        pool.LstItem = Assets(7, i =>
        {
            // Pick-ups are solid and have a body, so they fall and rest on the ground.
            ItemCs item = Body("Item" + i, Layer.Item, 0.5f, 0.5f, false, true).AddComponent<ItemCs>();
            item.IdItem = i;
            // Only index 6 is the coin.
            item.IsCoin = i == 6;
            item.LayerPlayer = Layer.Mask(Layer.Player);
            return item.gameObject;
        });
        pool.LstGItem = Groups("GItem", 8, t);
        pool.LstMaterial = Assets(Counts.Material, i =>
        {
            GameObject go = Body("Material" + (i + 1), Layer.Material, 0.5f, 0.5f, false, true);
            Sprite sprite = Sprite.Create(null, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
            // The sprite carries the material's number from 1 to 12, the same as the object name
            // Material1 to Material12.
            sprite.name = (i + 1).ToString();
            go.AddComponent<SpriteRenderer>().sprite = sprite;
            go.AddComponent<MaterialCs>();
            return go;
        });
        pool.LstTrnsMaterial = Groups("GMaterial", Counts.Material, t);
        // Each effect list has a group list of the same count beside it: 13 general, 6 gun and 22
        // enemy. Gun effects get TimeOff 0.1 and the others 0.5.
        pool.LstEff = Assets(13, i => Effect("Eff" + i, 0.5f));
        pool.LstTrnsEff = Groups("GEff", 13, t);
        pool.LstEffGun = Assets(Counts.Gun, i => Effect("EffGun" + i, 0.1f));
        pool.LstTrnsEffGun = Groups("GEffGun", Counts.Gun, t);
        pool.LstEffEnemy = Assets(22, i => Effect("EffEnemy" + i, 0.5f));
        pool.LstTrnsEffEnemy = Groups("GEffEnemy", 22, t);
        pool.Nade = Engine.MakeAsset(() => new GameObject("Grenade").AddComponent<Grenade>().gameObject);
        pool.GNade = Wire.Child("GNade", t).transform;
        pool.TxtExp = Engine.MakeAsset(() =>
        {
            GameObject go = new GameObject("TxtExp");
            go.AddComponent<TextMesh>();
            go.AddComponent<TxtExpCs>();
            return go;
        });
        // These three lists start empty here.
        pool.LstTrns = new List<Transform>();
        pool.BulletPlayerPrefab = new List<PlayerBullet>();
        pool.BulletPlayerPool = new List<PlayerBullet>();
        return pool;
    }

    /// <summary>The play canvas with its buttons, the boss reward popup and the debug gun panel.</summary>
    static CanvasController Canvas()
    {
        // The gun lists get 6 blanks and the hero avatars 2. Other empty list fields get
        // Wire.ListCount (12), and PopupRewardBoss and PanelHack become child objects named after
        // their fields.
        CanvasController c = Wire.Make<CanvasController>("CanvasPlay", null, ("LstPicGun", Counts.Gun), ("LstPicGun2", Counts.Gun),
            ("LstImgGunSlot", Counts.Gun), ("LstAvaHero", Counts.Player));
        c.gameObject.AddComponent<Canvas>();
        PopupRewardBoss reward = c.PopupRewardBoss.AddComponent<PopupRewardBoss>();
        // ItemSkipPrefab is set before Fill, and Fill skips fields that are already set, so the
        // prefab is kept. LstItemSkip gets 0 blanks, and LstMaterialImg gets 12.
        reward.ItemSkipPrefab = Prefabs.ItemSkipAsset();
        Wire.Fill(reward, ("LstItemSkip", 0), ("LstMaterialImg", Counts.Material));
        c.PopupRewardBoss.SetActive(false);
        HackCs hack = c.PanelHack.AddComponent<HackCs>();
        Wire.Fill(hack, ("LstGun", Counts.Gun), ("LstBtn", Counts.Gun));
        // Each of the 6 hack buttons gets an Img child with an Image. It also gets a Button whose
        // click calls hack.SelectGun with that button object as its argument.
        foreach (GameObject btn in hack.LstBtn)
        {
            Wire.Child("Img", btn.transform).AddComponent<Image>();
            UnityEventTools.AddObjectPersistentListener(btn.AddComponent<Button>().onClick, hack.SelectGun, btn);
        }
        // The reward popup and the debug panel both start hidden.
        c.PanelHack.SetActive(false);
        return c;
    }

    /// <summary>The player: body, feet, sides, muzzle and grenade points, and the layers it checks.</summary>
    static PlayerCrl Player(GameObject cam)
    {
        GameObject go = new GameObject("Player") { tag = "Player", layer = Layer.Player };
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = 2.5f;
        // The collider is 0.6 wide and 1.4 tall, so the feet sit 0.7 below the centre.
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 1.4f);
        PlayerCrl p = go.AddComponent<PlayerCrl>();
        PlayerInput input = go.AddComponent<PlayerInput>();
        // The body, camera and input's player are set before Fill, so Fill leaves them as they
        // are. Fill then creates the children (Ske, CheckLeft, PosBull and others) that the next
        // lines position.
        p._rigd = body;
        p.Camera = cam;
        input.Player = p;
        Wire.Fill(p);
        Wire.Fill(input);
        p.Ske.skeletonDataAsset = Skeleton("Player");
        p.SizeX = 0.8f; p.SizeY = 1.4f; p.AtkSizeX = 12; p.AtkSizeY = 3;
        p.X = 0.2f; p.Y = 1f;
        p.CheckLeft.localPosition = new Vector3(-0.4f, 0.1f);
        p.CheckRight.localPosition = new Vector3(0.4f, 0.1f);
        // At -0.72 the ground check lies 0.02 below the bottom of the 1.4-tall collider.
        p.CheckGround.localPosition = new Vector3(0, -0.72f);
        // All three muzzles share one point, 0.6 in front of the centre.
        foreach (Transform muzzle in new[] { p.PosBull, p.PosBull1, p.PosBull2 }) muzzle.localPosition = new Vector3(0.6f, 0);
        // The grenade check points lie 7.5 to either side.
        p.PosCheckNade1.localPosition = new Vector3(7.5f, 0);
        p.PosCheckNade2.localPosition = new Vector3(-7.5f, 0);
        p.LayerEnemy = Layer.Mask(Layer.Enemy);
        p.LayerBullEnemy = Layer.Mask(Layer.EnemyBullet);
        // Boxes and flying boxes count as ground, so the player can stand on them.
        p.LayerGround = Layer.Mask(Layer.Ground, Layer.Box, Layer.BoxFly);
        p.LayerItem = Layer.Mask(Layer.Item);
        p.LayerMaterial = Layer.Mask(Layer.Material);
        p.LayerDie = Layer.Mask(Layer.Die);
        p.LayerTutorialPos = Layer.Mask(Layer.TutorialPos);
        return p;
    }

    /// <summary>The level builder with its pool groups and the prefabs the map layers place.</summary>
    static MapManager Map(GameObject player)
    {
        MapManager m = new GameObject("MapManager").AddComponent<MapManager>();
        Transform t = m.transform;
        m.Player = player;
        // The one laser eye (Object tile 23 moves it and switches it on): LaserEye turns its beam on
        // for half a second every 3.5 s while on screen, a beam 5 units down that burns 20 a second.
        m.Laser = Wire.Child("Laser", t);
        LaserBeam beam = m.Laser.AddComponent<LaserBeam>();
        beam.enabled = false;
        beam.Dmg = 20;
        beam.Pos = Wire.Child("Pos", m.Laser.transform, 0, -5).transform;
        beam.PlayerMask = Layer.Mask(Layer.Player);
        beam.Beam = Wire.Child("Beam", m.Laser.transform);
        beam.Beam.SetActive(false);
        m.Laser.AddComponent<LaserEye>().Laser = beam;
        m.Laser.SetActive(false);
        // The builder returns a GameObject, so GetComponent keeps the TileBasic, whose Render is
        // set inside.
        m.TilePrefab = Engine.MakeAsset(() =>
        {
            TileBasic tile = new GameObject("Tile").AddComponent<TileBasic>();
            tile.Render = tile.gameObject.AddComponent<SpriteRenderer>();
            return tile.gameObject;
        }).GetComponent<TileBasic>();
        m.MapView = new List<GameObject>();
        m.EnemiesPrefab = new List<GameObject>();
        // Item tile 0: the win item.
        m.ItemsPrefab = new List<GameObject> { Engine.MakeAsset(() =>
        {
            // The win item is a 1 by 2 trigger with no falling body, unlike the pool's pick-ups.
            // IdItem 7 lies past the pool's ids 0 to 6.
            GameObject go = Body("ItemWin", Layer.Item, 1, 2, true);
            go.AddComponent<ItemCs>().IdItem = 7;
            return go;
        }) };
        // Colobject id 0: the box; Object tile 31: the thorn; Object tile 20: the checkpoint. The other
        // indices are the bosses' part's.
        m.ObjsPrefab = new List<GameObject>(new GameObject[17]);
        m.ObjsPrefab[0] = Engine.MakeAsset(() =>
        {
            // The box is solid on the Box layer, which the player's ground mask holds. It has
            // durability 3 against player bullets.
            GameObject go = Body("Box", Layer.Box, 1, 0.86f, false);
            go.tag = "boxitem";
            BoxItem box = go.AddComponent<BoxItem>();
            box.Durability = 3;
            box.LayerPlayBull = Layer.Mask(Layer.PlayerBullet);
            // Pos is the box's own transform.
            box.Pos = go.transform;
            return go;
        });
        m.ObjsPrefab[3] = Engine.MakeAsset(() =>
        {
            Thorn thorn = new GameObject("Thorn").AddComponent<Thorn>();
            thorn.ThornImg = Wire.Child("ThornImg", thorn.transform);
            thorn.Dmg = 20;
            thorn.SizeX = 1;
            thorn.SizeY = 1;
            thorn.PlayerLayerMask = Layer.Mask(Layer.Player);
            return thorn.gameObject;
        });
        m.ObjsPrefab[12] = Engine.MakeAsset(() =>
        {
            CheckPoint cp = new GameObject("CheckPoint").AddComponent<CheckPoint>();
            // The checkpoint's Pos sits 1.65 above its root.
            cp.Pos = Wire.Child("Pos", cp.transform, 0, 1.65f).transform;
            cp.Ske = Wire.Child("Ske", cp.transform).AddComponent<Spine.Unity.SkeletonAnimation>();
            cp.Ske.skeletonDataAsset = Skeleton("CheckPoint");
            cp.LayerPlayer = Layer.Mask(Layer.Player);
            return cp.gameObject;
        });
        // The two decor slots stay null here.
        m.DecorPrefab = new List<GameObject>(new GameObject[2]);
        // The group counts match the prefab lists: 17 object groups for the 17 object slots, 2
        // decor, 1 item.
        m.GEnemies = Groups("GEnemy", 27, t);
        m.GItems = Groups("GItem", 1, t);
        m.GObjs = Groups("GObj", 17, t);
        m.GDecor = Groups("GDecor", 2, t);
        m.GCollider = Wire.Child("GCollider", t).transform;
        // These lists start empty.
        m.LstMissionLv = new List<MissionData>();
        m.LstNumMatDrop = new List<int>();
        m.LstMaterialCollect = new List<int>();
        return m;
    }
}

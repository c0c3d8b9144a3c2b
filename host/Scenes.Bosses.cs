// The bosses' part of scene 2 (Play): the enemy bullet kinds the enemies and bosses fire, the boss
// reward box (pool item 7), and what the camera carries: the boss-arena check (StopCam layer) and
// the sky zone (BulletSkyDown).
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>PoolManager.LstBullE by index: the bullet script each caller's index asks for.</summary>
    static readonly Type[] EnemyBullets =
    {
        typeof(BulletE1), typeof(BulletE2), typeof(BulletE3), typeof(BulletE1), typeof(BullE5), typeof(BulletE1),
        typeof(BulletE7), typeof(BullM1S3), typeof(BullM2Skill1), typeof(BullM2Skill3), typeof(BulletE1), typeof(BullM1Skill2),
        typeof(BulletE13), typeof(BulletE15), typeof(BullM3Skill1), typeof(BullM3Skill2), typeof(BulletE1), typeof(BulletE1),
        typeof(BulletE1), typeof(BullB2Skill1), typeof(BullB2Skill3), typeof(BulletE10), typeof(BullB1_2Skill1), typeof(BullB1_2Skill3),
        typeof(BulletE1), typeof(BulletE1), typeof(BullB1_3Skill3),
    };

    /// <summary>The kinds their callers throw with AddForce (PoolManager.BullE): falling bodies that do not fly on their own.</summary>
    static readonly int[] Lobbed = { 8, 11, 17, 23 };

    static partial void PlayBosses(MapManager map, PoolManager pool, CanvasController canvas, BGController bg)
    {
        for (int i = pool.LstBullE.Count; i < EnemyBullets.Length; i++)
        {
            Type type = EnemyBullets[i];
            string name = "BulletE" + (i + 1);
            bool lobbed = Array.IndexOf(Lobbed, i) >= 0;
            pool.LstBullE.Add(Engine.MakeAsset(() =>
            {
                GameObject go = Body(name, Layer.EnemyBullet, 0.3f, 0.15f, true);
                BulletE b = (BulletE)go.AddComponent(type);
                if (b is BullB2Skill3 || b is BullE5 || lobbed) go.AddComponent<Rigidbody2D>();
                b.Speed = lobbed ? 0 : 6;
                b.TimeOff = 2;
                b.LayerHindrance = Layer.Mask(Layer.Ground);
                Wire.Fill(b);
                if (b is BullM1S3 s3) s3.LayerPlayer = Layer.Mask(Layer.Player);
                // E5's bomb falls until it meets the ground or the player, then blasts around it.
                if (b is BullE5 bomb) { bomb.LayerHindrance = Layer.Mask(Layer.Ground, Layer.Player); bomb.Rad = 1.5f; }
                // E13's missiles home in on the player for their first second.
                if (b is BulletE13 m) { m.max_velocity = m.max_speed = 5; m.MaxTimeTarget = 1; }
                return go;
            }));
            pool.LstGBullE.Add(Wire.Child("GBullE" + i, pool.transform).transform);
        }
        if (pool.LstItem.Count == 7) pool.LstItem.Add(Engine.MakeAsset(Prefabs.BoxRewardBoss));
        // The arena check rides with the camera: a boss whose body enters the view wakes.
        bg.CheckBoss.layer = Layer.StopCam;
        bg.CheckBoss.AddComponent<BoxCollider2D>().size = new Vector2(18, 10);
        bg.CheckBoss.GetComponent<BoxCollider2D>().isTrigger = true;
        bg.CheckBoss.transform.SetParent(Camera.main.transform, false);
        // The sky zone along the top of the view: it sends the shots the bosses fire up back down on the player.
        Wire.Child("BulletSkyDown", Camera.main.transform, 0, 5).AddComponent<BulletSkyDown>().LayerBullE = Layer.Mask(Layer.EnemyBullet);
        Traps(map);
    }

    /// <summary>Layers of the enemy gates and of the zones that lock the camera between them.</summary>
    public const int GateLayer = 20, GateZoneLayer = 21;

    /// <summary>
    /// MapManager.ObjsPrefab entries the maps place besides the box, thorn and checkpoint:
    /// Colobject ids 1 EneGate, 2 Boxfly1, 3 DoubleSaw, 4 Boxfly3 (ObjsPrefab 1, 4, 11, 13); Object tiles
    /// 19 ExBox1, 21 Container2, 22 Liquid, 32 Mine, 33 Saw, 34 ThornBoxFly, 35 CheckEnegate (ObjsPrefab 9, 14, 2, 7, 5, 8, 10);
    /// Colobject id 5 the tutorial marker (ObjsPrefab 16) and decor tile 67 (DecorPrefab 1).
    /// </summary>
    static void Traps(MapManager map)
    {
        LayerMask.Names[GateLayer] = "enegate";
        LayerMask.Names[GateZoneLayer] = "checkenegate";
        LayerMask player = Layer.Mask(Layer.Player), bullets = Layer.Mask(Layer.PlayerBullet);
        map.ObjsPrefab[1] = Engine.MakeAsset(() =>
        {
            GameObject go = Body("EneGate", GateLayer, 0.5f, 2.67f, true);
            EneGate gate = go.AddComponent<EneGate>();
            Wire.Fill(gate, ("LstSprites", 3));
            gate.Pos.localPosition = new Vector3(-1, 0);
            gate.LayerPlayBull = bullets;
            gate.RayDistance = 12;
            gate.LayerCheckEnegate = Layer.Mask(GateZoneLayer);
            return go;
        });
        map.ObjsPrefab[10] = Engine.MakeAsset(() =>
        {
            CheckEnegate zone = Body("CheckEnegate", GateZoneLayer, 0.5f, 3.24f, true).AddComponent<CheckEnegate>();
            zone.LayerPlayer = player;
            zone.LayerEnegate = Layer.Mask(GateLayer);
            zone.RayDistance = 12;
            return zone.gameObject;
        });
        map.ObjsPrefab[4] = Engine.MakeAsset(() => Body("Boxfly1", Layer.BoxFly, 2, 0.5f, false).AddComponent<Boxfly1>().gameObject);
        map.ObjsPrefab[13] = Engine.MakeAsset(() =>
        {
            Boxfly3 box = Body("Boxfly3", Layer.BoxFly, 1.42f, 0.5f, false).AddComponent<Boxfly3>();
            box.LayerPlayer = player;
            return box.gameObject;
        });
        map.ObjsPrefab[11] = Engine.MakeAsset(() =>
        {
            DoubleSaw saws = Wire.Make<DoubleSaw>("DoubleSaw");
            foreach (GameObject s in new[] { saws.Saw1, saws.Saw2 }) Trap<Saw>(s, 10, 1, 1, player);
            return saws.gameObject;
        });
        map.ObjsPrefab[8] = Engine.MakeAsset(() => Trap<ThornBoxFly>(new GameObject("ThornBoxFly"), 15, 1, 1, player));
        map.ObjsPrefab[5] = Engine.MakeAsset(() => Trap<Saw>(new GameObject("Saw"), 10, 1, 1, player));
        map.ObjsPrefab[7] = Engine.MakeAsset(() => Trap<Mine>(new GameObject("Mine"), 20, 0.8f, 0.5f, player));
        map.ObjsPrefab[2] = Engine.MakeAsset(() => Trap<Liquid>(new GameObject("Liquid"), 5, 2, 1, player));
        map.ObjsPrefab[9] = Engine.MakeAsset(() =>
        {
            ExBox1 box = Body("ExBox1", Layer.Box, 1.47f, 2.52f, false).AddComponent<ExBox1>();
            box.Rad = 3;
            box.Durability = 30;
            box.LayerPlayer = player;
            box.LayerEnemy = Layer.Mask(Layer.Enemy);
            box.LayerPlayBull = bullets;
            return box.gameObject;
        });
        map.ObjsPrefab[14] = Engine.MakeAsset(() =>
        {
            Container2 c = new GameObject("Container2").AddComponent<Container2>();
            c.MySprite = c.gameObject.AddComponent<SpriteRenderer>();
            c.LayerPlayer = player;
            return c.gameObject;
        });
        map.ObjsPrefab[16] = Engine.MakeAsset(() => Body("TutorialPos", Layer.TutorialPos, 1, 3, true).AddComponent<TutorialPos>().gameObject);
        map.DecorPrefab[1] = Engine.MakeAsset(() => new GameObject("Decor").AddComponent<SpriteRenderer>().gameObject);
    }

    static GameObject Trap<T>(GameObject go, float dmg, float w, float h, LayerMask player) where T : TrapCs
    {
        T trap = go.AddComponent<T>();
        trap.Dmg = dmg;
        trap.SizeX = w;
        trap.SizeY = h;
        trap.PlayerLayerMask = player;
        return go;
    }
}

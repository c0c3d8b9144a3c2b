// The bosses' part of scene 2 (Play): the enemy bullet kinds the enemies and bosses fire, the boss
// reward box (pool item 7) and the boss-arena check that the camera carries (StopCam layer).
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>PoolManager.LstBullE by index: the bullet script each caller's index asks for.</summary>
    static readonly Type[] EnemyBullets =
    {
        typeof(BulletE1), typeof(BulletE2), typeof(BulletE3), typeof(BullM2Skill1), typeof(BullE5), typeof(BulletE1),
        typeof(BulletE7), typeof(BullM1Skill2), typeof(BullM2Skill3), typeof(BulletE1), typeof(BulletE1), typeof(BullM1S3),
        typeof(BulletE13), typeof(BulletE15), typeof(BullM3Skill1), typeof(BullM3Skill2), typeof(BulletE1), typeof(BulletE1),
        typeof(BulletE1), typeof(BullB2Skill1), typeof(BullB2Skill3), typeof(BulletE10), typeof(BullB1_2Skill1), typeof(BulletE1),
        typeof(BullB1_2Skill3), typeof(BulletE1), typeof(BullB1_3Skill3),
    };

    static partial void PlayBosses(MapManager map, PoolManager pool, CanvasController canvas, BGController bg)
    {
        for (int i = pool.LstBullE.Count; i < EnemyBullets.Length; i++)
        {
            Type type = EnemyBullets[i];
            string name = "BulletE" + (i + 1);
            pool.LstBullE.Add(Engine.MakeAsset(() =>
            {
                GameObject go = Body(name, Layer.EnemyBullet, 0.3f, 0.15f, true);
                BulletE b = (BulletE)go.AddComponent(type);
                if (b is BullB2Skill3) go.AddComponent<Rigidbody2D>();
                b.Speed = 6;
                b.TimeOff = 2;
                b.LayerHindrance = Layer.Mask(Layer.Ground);
                Wire.Fill(b);
                if (b is BullM1S3 s3) s3.LayerPlayer = Layer.Mask(Layer.Player);
                return go;
            }));
            pool.LstGBullE.Add(Child("GBullE" + i, pool.transform).transform);
        }
        if (pool.LstItem.Count == 7) pool.LstItem.Add(Engine.MakeAsset(Prefabs.BoxRewardBoss));
        // The arena check rides with the camera: a boss whose body enters the view wakes.
        bg.CheckBoss.layer = Layer.StopCam;
        bg.CheckBoss.AddComponent<BoxCollider2D>().size = new Vector2(18, 10);
        bg.CheckBoss.GetComponent<BoxCollider2D>().isTrigger = true;
        bg.CheckBoss.transform.SetParent(Camera.main.transform, false);
    }
}

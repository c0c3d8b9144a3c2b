// The start's stand-in for the enemy and boss prefabs under Resources/Enemy that the Level area
// does not build, and for the boss reward box (PoolManager item 7): each is the game's script on a
// body (dynamic Rigidbody2D and a box collider on the enemy layer, pivot at the feet) with its
// skeleton data from Resources/Spine and the points, sizes and layer masks its script reads.
using System;
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>The Enemy/* prefabs registered here; the Level area registers the others.</summary>
    public static readonly string[] BossAreaEnemies =
    {
        "E2", "E3", "E4", "E5", "E6", "E7", "E8", "E9", "E10", "E11", "E12", "E13", "E14", "E15", "E16", "E17", "E18",
        "MiniBoss1", "MiniBoss2", "MiniBoss3", "MiniBoss4", "Boss1", "Boss1.2", "Boss1.3", "Boss2",
    };

    static partial void Bosses()
    {
        foreach (string name in BossAreaEnemies)
        {
            string n = name;
            Resources.RegisterPrefab("Enemy/" + n, () => Enemy(n));
        }
    }

    static int Mask(params string[] layers) => LayerMask.GetMask(layers);

    /// <summary>Builds the prefab of Enemy/NAME (E1..E18, MiniBoss1..4, Boss1, Boss1.2, Boss1.3, Boss2).</summary>
    public static GameObject Enemy(string name)
    {
        bool boss = name.StartsWith("Boss") || name.StartsWith("MiniBoss");
        Type type = typeof(ParentEnemy).Assembly.GetType(name[0] == 'E' ? "Enemy" + name.Substring(1) : name.Replace('.', '_'));
        GameObject go = new GameObject(name);
        go.tag = "enemy";
        go.layer = LayerMask.NameToLayer("enemy");
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        Vector2 size = boss ? new Vector2(2.5f, 3.5f) : new Vector2(0.9f, 1.6f);
        // MiniBoss4 stands at scale 1.5 (its script turns it with ±1.5): its colliders and points are laid out at that scale.
        float k = name == "MiniBoss4" ? 1 / 1.5f : 1;
        go.transform.localScale = Vector3.one / k;
        Vector2 local = size * k;
        // Enemy6 and MiniBoss4 switch their capsule off and on; MiniBoss2 hides its mesh while it hides.
        if (name == "E6" || name == "MiniBoss4")
        {
            CapsuleCollider2D cap = go.AddComponent<CapsuleCollider2D>();
            cap.size = local;
            cap.offset = new Vector2(0, local.y / 2);
            // MiniBoss4 stands on its feet box while its capsule is off (Skill1 burrows in place).
            if (name == "MiniBoss4")
            {
                BoxCollider2D feet = go.AddComponent<BoxCollider2D>();
                feet.size = new Vector2(local.x, 0.5f * k);
                feet.offset = new Vector2(0, 0.25f * k);
            }
        }
        else
        {
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = size;
            box.offset = new Vector2(0, size.y / 2);
        }
        if (name == "MiniBoss2") go.AddComponent<MeshRenderer>();
        ParentEnemy e = (ParentEnemy)go.AddComponent(type);
        e.Rigd = body;
        Wire.Fill(e, ("LstPosSkill1", 3), ("LstPosSkill2", 3), ("LstWarning1", 3), ("LstWarning2", 3), ("LstWarning3", 3),
            ("LstPosBullSkill2", 5), ("LstEffSkill4", 3));
        // A prefab's enemy belongs to no gate until EneGate.SpawnEne sets one.
        e.Gate.gameObject.SetActive(false);
        e.Gate = null;
        e.Ani.skeletonDataAsset = Scenes.Skeleton(name.Replace('.', '_'));
        e.IdEnemy = IdEnemy(name);
        e.IsBoss = boss;
        // The flyers: bombers (E5, E6), the path flyer (E7) and the drones that follow the player (E12, E13).
        e.IsEFly = name == "E5" || name == "E6" || name == "E7" || name == "E12" || name == "E13";
        if (e.IsEFly) body.gravityScale = 0;
        e.SizeX = size.x;
        e.SizeY = size.y;
        e.Rad = boss ? 8 : 6;
        e.RayDistance = size.x / 2 + 0.1f;
        e.GroundDistance = 0.5f;
        e.PlayerMask = Mask("Player");
        e.PlayerBullMask = Mask("PlayerBullet");
        e.WallMask = Mask("ground");
        e.GroundMask = Mask("ground");
        e.LayerEnemy = Mask("enemy");
        e.PosRay.localPosition = new Vector3(0, local.y / 2);
        e.Top.localPosition = new Vector3(0, local.y * 0.9f);
        e.Mid.localPosition = new Vector3(0, local.y / 2);
        e.Bot.localPosition = new Vector3(0, 0.2f * k);
        e.HpBarImg.transform.localPosition = new Vector3(0, local.y + 0.3f);
        e.HpImg.transform.SetParent(e.HpBarImg.transform, false);
        foreach (string f in new[] { "BullPos", "PosBull", "Pos", "Pos1", "Pos3", "EyePos", "PosLaser", "PosSkill1", "PosSkill2", "PosSkill3" })
            if (type.GetField(f)?.GetValue(e) is Transform t) t.localPosition = new Vector3(-local.x / 2, local.y * 0.6f);
        foreach (string f in new[] { "PosCheckPlayer", "PosCheckGround", "PosCheckSkill3", "PosCheckSkill4", "PosCheckLeftHand", "PosCheckRightHand" })
            if (type.GetField(f)?.GetValue(e) is Transform t) t.localPosition = Vector3.zero;
        // What the flyers look for: E5 and E6 below them, E7 ahead; E5 and E6 wake on screen (the camera's StopCam box).
        if (type.GetField("SzCheckPlayerX") != null)
        {
            bool ahead = name == "E7" || name == "E12";
            type.GetField("SzCheckPlayerX").SetValue(e, ahead ? 10f : 1.5f);
            type.GetField("SzCheckPlayerY").SetValue(e, ahead ? 3f : 10f);
            ((Transform)type.GetField("PosCheckPlayer").GetValue(e)).localPosition = ahead ? new Vector3(-5, 0.5f) : new Vector3(0, -5);
        }
        if (name == "E5" || name == "E6") type.GetField("LayerActive").SetValue(e, (LayerMask)Mask("StopCam"));
        // E5 drops its bomb from its belly once right over the player.
        if (e is Enemy5 e5) { e5.SzCheckPlayerX = 0.5f; e5.PosBull.localPosition = Vector3.zero; }
        if (name == "E12") e.TargetObj.transform.localPosition = new Vector3(-3, -2.5f);
        foreach (string f in new[] { "LayerStopCam" }) type.GetField(f)?.SetValue(e, (LayerMask)Mask("StopCam"));
        foreach (string f in new[] { "LayerPlayer", "LayerActive" }) if (!(e is Enemy5 || e is Enemy6)) type.GetField(f)?.SetValue(e, (LayerMask)Mask("Player"));
        type.GetField("LayerBullE")?.SetValue(e, (LayerMask)Mask("EnemyBullet"));
        if (e is Boss1 b1)
        {
            b1.Pos1.localPosition = new Vector3(-3, 6); b1.Pos2.localPosition = new Vector3(-5, 6); b1.Pos3.localPosition = new Vector3(-7, 6);
        }
        if (e is Boss2 b2)
            foreach (LaserBoss2 l in new[] { b2.Laser1, b2.Laser2 })
            {
                l.PlayerMask = Mask("Player");
                l.Pos.localPosition = new Vector3(-12, 0);
                l.gameObject.SetActive(false);
            }
        // MiniBoss1 shows its bomb warning only while skill2 aims (FireSkill2 switches it on and off).
        if (e is MiniBoss1 m1) m1.WarningSkill2.SetActive(false);
        // Boss1_3 checks its punch around each fist: the check points ride on the hands it moves onto the player.
        if (e is Boss1_3 b13)
        {
            b13.PosCheckLeftHand.SetParent(b13.LeftHand.transform, false);
            b13.PosCheckRightHand.SetParent(b13.RightHand.transform, false);
        }
        if (e is Enemy14 e14)
        {
            e14.Laser.transform.localPosition = e14.PosLaser.localPosition;
            e14.Laser.Pos.localPosition = new Vector3(-8, 0);
            e14.Laser.gameObject.SetActive(false);
        }
        return go;
    }

    /// <summary>The row of the enemy tables each script reads (ParentEnemy.DropItem's cases).</summary>
    static int IdEnemy(string name)
    {
        switch (name)
        {
            case "MiniBoss1": return 0;
            case "MiniBoss2": return 1;
            case "Boss1": return 2;
            case "MiniBoss3": return 3;
            case "MiniBoss4": return 3;
            case "Boss1.2": return 5;
            case "Boss1.3": return 6;
            case "Boss2": return 7;
            default: return int.Parse(name.Substring(1)) - 1;
        }
    }

    /// <summary>PoolManager's item 7: the boss reward box, opened by a touch (BoxRewardBoss).</summary>
    public static GameObject BoxRewardBoss()
    {
        BoxRewardBoss box = Wire.Make<BoxRewardBoss>("BoxRewardBoss");
        box.SkeBox.skeletonDataAsset = Scenes.Skeleton("BoxReward");
        box.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        return box.gameObject;
    }
}

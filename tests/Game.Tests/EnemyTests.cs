// Every enemy and boss class placed by the shipped maps hurts the player and dies to its bullets,
// its death counted (J22): Map1-4 and Map1-5 hold one enemy of each kind apart, MapBoss1-1..1-4 a boss each;
// and what some of them do again and again: fire after a restart, stand and walk, run when angry.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>What one enemy did: hurt the player (only once walked into), died, and what its death added.</summary>
    record Result(bool Hurt, bool Walked, bool Died, int Kills, int BossKills, float Exp, int Drops);

    readonly Dictionary<string, Result> results = new Dictionary<string, Result>();

    /// <summary>Holds the arrow that walks toward X (none when there), and Up when shooting up.</summary>
    static void Keys(Play play, float dx, bool up) =>
        play.Run(dx > 0.3f ? "down RightArrow" : "up RightArrow", dx < -0.3f ? "down LeftArrow" : "up LeftArrow", up ? "down UpArrow" : "up UpArrow");

    /// <summary>Turns the player toward X without moving it much.</summary>
    static void Face(Play play, float dx)
    {
        Keys(play, dx, false);
        play.Run("wait 0.03");
        Keys(play, 0, false);
    }

    /// <summary>Coins dropped so far: those lying in the level and those picked up.</summary>
    static int Coins => PoolManager.Ins.LstGItem[6].transform.Cast<Transform>().Count(t => t.gameObject.activeSelf) + MapManager.Ins.CoinCollect;

    /// <summary>A player who does not die (a very deep health bar), full of ammo.</summary>
    static void Tank(PlayerCrl p)
    {
        p.MaxHp = 100000; p.Hp = p.MaxHp; p.NumArmor0 = p.MaxNumArmor0;
    }

    /// <summary>
    /// Stands 5 units in front of E (on its island [LO, LO + 22] of a campaign map) until hurt,
    /// walking into it after 5 s, unless one of its kind hurt already; then shoots it until it dies.
    /// </summary>
    void Fight(Play play, ParentEnemy e, float lo = -1000)
    {
        PlayerCrl p = PlayerCrl.Ins;
        MapManager map = MapManager.Ins;
        string name = e.GetType().Name;
        Tank(p);
        float side = e.transform.localScale.x > 0 ? -1 : 1, x = e.transform.position.x + side * 5;
        if (x < lo + 1 || x > lo + 21) { side = -side; x = e.transform.position.x + side * 5; }
        // The drones follow the player (keeping 3 to its side, 2 above): from the middle of the island it has room to get under them.
        if ((e is Enemy12 || e is Enemy13) && lo > -1000) x = lo + 11;
        p.transform.position = new Vector3(x, 1.5f);
        p._rigd.velocity = Vector2.zero;
        Face(play, -side);
        float t = results.ContainsKey(name) && results[name].Hurt ? 12 : 0;
        for (; t < 12 && p.Hp == p.MaxHp; t += 0.25f)
        {
            if (t > 5) Keys(play, e.transform.position.x - p.transform.position.x, false);
            play.Run("wait 0.25");
        }
        bool hurt = p.Hp < p.MaxHp, walked = t > 5;
        Keys(play, 0, false);
        int kills = map.NumEKill, bkills = map.NumBKill, coins = Coins;
        float exp = map.ExpCollect;
        play.Run("tap PlayerInput.ShootDown");
        for (t = 0; t < 30 && !e.IsDie; t += 0.25f)
        {
            Tank(p);
            float dx = e.transform.position.x - p.transform.position.x;
            // Overhead: the muzzle (the start's player does not turn it) is 0.6 right of the player: stand that far left of it, shooting up.
            if (e.transform.position.y > p.transform.position.y + 1.5f)
            {
                float walk = dx > 0.3f && dx < 0.9f ? 0 : dx - 0.6f;
                // Not off the island after it: at its edge, back off toward the middle so that it follows over the island.
                float px = p.transform.position.x;
                if (lo > -1000 && (walk < 0 && px < lo + 1 || walk > 0 && px > lo + 21))
                {
                    Keys(play, -walk, false);
                    play.Run("wait 1");
                    Keys(play, 0, false);
                    play.Run("wait 2");
                }
                else Keys(play, walk, true);
            }
            else if (Mathf.Abs(dx) < 2)
            {
                // Too close to shoot: step back (toward the middle of the island at its edges), then turn to it.
                float back = p.transform.position.x - lo < 4 ? 1 : p.transform.position.x - lo > 18 ? -1 : dx > 0 ? -1 : 1;
                Keys(play, back, false);
                play.Run("wait 0.3");
                Face(play, dx);
            }
            else Face(play, dx);
            play.Run("wait 0.25");
        }
        Keys(play, 0, false);
        play.Run("tap PlayerInput.ShootUp", "wait 0.5");
        Result r = new Result(hurt, walked, e.IsDie, map.NumEKill - kills, map.NumBKill - bkills, map.ExpCollect - exp, Coins - coins);
        // A second of a kind (E6 explodes when it hurts) adds to the first.
        if (results.TryGetValue(name, out Result q))
            r = new Result(r.Hurt || q.Hurt, r.Walked && q.Walked, r.Died || q.Died, r.Kills + q.Kills, r.BossKills + q.BossKills, r.Exp + q.Exp, r.Drops + q.Drops);
        results[name] = r;
    }

    [Fact]
    public void EveryEnemyAndBossHurtsThePlayerAndItsDeathCounts()
    {
        foreach (int id in new[] { 3, 4 })
        {
            using Play play = Play.AtLevel(id, false);
            if (id == 4)
            {
                // Map1-5's laser eye over the start burns the player under it while its beam is on (0.5 s in 3.5 s, 20 a second).
                Tank(PlayerCrl.Ins);
                play.Run("wait 4");
                Assert.InRange(PlayerCrl.Ins.MaxHp - PlayerCrl.Ins.Hp, 9, 11);
            }
            // Map1-4's gates, reached on the way (before E14, whose pool group 17 the gate's E18 shares): walked into
            // the zone between them, they send their waves (one E18 each) and open once they are dead.
            CheckEnegate zone = Object.FindObjectOfType<CheckEnegate>();
            foreach (ParentEnemy e in Object.FindObjectsOfType<ParentEnemy>().OrderBy(e => e.transform.position.x).ToList())
            {
                if (zone != null && e.transform.position.x > zone.transform.position.x)
                {
                    PlayerCrl.Ins.transform.position = new Vector3(zone.transform.position.x - 3, 1.5f);
                    play.Run("down RightArrow");
                    for (int i = 0; i < 20 && !zone.IsPlayer; i++) play.Run("wait 0.1");
                    play.Run("up RightArrow", "wait 1.5");
                    foreach (Enemy18 e18 in Object.FindObjectsOfType<Enemy18>()) Fight(play, e18, 295);
                    play.Run("wait 0.5");
                    Assert.False(zone.gameObject.activeSelf);
                    zone = null;
                }
                Fight(play, e, System.MathF.Floor((e.transform.position.x - 7) / 24) * 24 + 7);
            }
        }
        foreach (int id in new[] { 1, 2, 3 })
        {
            using Play play = Play.AtLevel(id, true);
            ParentEnemy boss = Object.FindObjectsOfType<ParentEnemy>().OrderBy(e => e.transform.position.x).Last();
            Tank(PlayerCrl.Ins);
            play.Run("down RightArrow", "wait 4.5", "up RightArrow", "wait 1");
            Fight(play, boss);
        }
        string[] enemies = { "Enemy3", "Enemy4", "Enemy5", "Enemy6", "Enemy7", "Enemy8", "Enemy9", "Enemy10", "Enemy11", "Enemy12", "Enemy13",
            "Enemy14", "Enemy15", "Enemy16", "Enemy17", "Enemy18" };
        string[] bosses = { "MiniBoss1", "MiniBoss2", "MiniBoss3", "MiniBoss4", "Boss1_2", "Boss1_3", "Boss2" };
        foreach (string name in enemies.Concat(bosses))
        {
            Result r = results[name];
            Assert.True(r.Hurt && r.Died && r.Kills >= 1, name + " " + r);
            // Enemy6 has its own Die (no exp); the bosses count as boss kills.
            if (name.StartsWith("Enemy") && name != "Enemy6") Assert.True(r.Exp > 0, name + " " + r);
            if (!name.StartsWith("Enemy")) Assert.True(r.BossKills == 1, name + " " + r);
        }
        // E14 hurts from 5 units in front of it, through its laser.
        Assert.False(results["Enemy14"].Walked);
    }

    [Fact]
    public void ARestartedLevelsEnemiesFireOncePerAttack()
    {
        // Restarted from the pause, a level is built again from the same pooled enemies, enabled and initialised once more.
        // Per "atk" event: E7 and E12 one bullet (group 6), E13 three missiles, E15 the first of its three bullets.
        var kinds = new (int id, System.Type type, int group, int per)[] { (3, typeof(Enemy7), 6, 1), (3, typeof(Enemy12), 6, 1),
            (3, typeof(Enemy13), (int)ObjectType.BulletE13, 3), (4, typeof(Enemy15), (int)ObjectType.BulletE15, 1) };
        foreach (int id in new[] { 3, 4 })
        {
            using Play play = Play.AtLevel(id, false);
            play.Run("tap CanvasController.BtnPauseOnClick", "wait 1", "tap PopupPauseCtrl.BtnRestartPauseOnClick", "wait 1");
            foreach (var (_, type, group, per) in kinds.Where(k => k.id == id))
            {
                ParentEnemy e = (ParentEnemy)Object.FindObjectOfType(type);
                Transform muzzle = (Transform)type.GetField("BullPos").GetValue(e);
                List<int> shots = new List<int>();
                // Added after the game's own handlers, it counts the bullets they have just put at the muzzle.
                e.Ani.AnimationState.Event += (entry, ev) =>
                {
                    if (ev.Data.Name == "atk") shots.Add(PoolManager.Ins.LstGBullE[group].Cast<Transform>()
                        .Count(b => b.gameObject.activeSelf && Vector2.Distance(b.position, muzzle.position) < 0.1f));
                };
                Fight(play, e, System.MathF.Floor((e.transform.position.x - 7) / 24) * 24 + 7);
                Assert.NotEmpty(shots);
                Assert.All(shots, n => Assert.Equal(per, n));
            }
        }
    }

    [Fact]
    public void Enemy15AfterItsAttacksStandsAndWalksInTurn()
    {
        // Map1-5's E15 shoots the player 3 in front of it for 10 s, the player leaving as it shoots; then it stands
        // 2-3 s and walks 5-8 s in turn, one round at a time.
        using Play play = Play.AtLevel(4, false);
        PlayerCrl p = PlayerCrl.Ins;
        Enemy15 e = Object.FindObjectOfType<Enemy15>();
        float side = e.transform.localScale.x > 0 ? -1 : 1, shot = 0;
        for (float t = 0; t < 20 && (t < 10 || e.LastShootTime == shot); t += 0.1f)
        {
            Tank(p);
            p.transform.position = new Vector3(e.transform.position.x + side * 3, 1.5f);
            shot = e.LastShootTime;
            play.Run("wait 0.1");
        }
        p.transform.position = new Vector3(-2, 1.5f);
        List<float> walks = new List<float>();
        float fell = -1;
        bool stood = e.IsStand;
        for (float t = 0; t < 25; t += 0.1f)
        {
            Tank(p);
            play.Run("wait 0.1");
            if (stood && !e.IsStand) fell = Time.time;
            if (!stood && e.IsStand && fell >= 0) walks.Add(Time.time - fell);
            stood = e.IsStand;
        }
        Assert.NotEmpty(walks);
        Assert.All(walks, w => Assert.InRange(w, 4.8f, 8.2f));
    }

    [Fact]
    public void AnAngryEnemyEndsItsRunAtItsOwnSpeed()
    {
        // Map1-4's E4 and E11, hit once, run fast for 8 s, then walk on as before.
        using Play play = Play.AtLevel(3, false);
        PlayerCrl p = PlayerCrl.Ins;
        foreach (ParentEnemy e in new ParentEnemy[] { Object.FindObjectOfType<Enemy4>(), Object.FindObjectOfType<Enemy11>() })
        {
            float speed = e.Speed, hp = e.Hp;
            Tank(p);
            p.transform.position = new Vector3(e.transform.position.x - 4, 1.5f);
            p._rigd.velocity = Vector2.zero;
            Face(play, 1);
            play.Run("tap PlayerInput.ShootDown");
            for (int i = 0; i < 20 && e.Hp == hp; i++) play.Run("wait 0.05");
            play.Run("tap PlayerInput.ShootUp");
            System.Func<bool> angry = () => (bool)e.GetType().GetField("IsAngry").GetValue(e);
            Assert.True(angry());
            for (int i = 0; i < 120 && angry(); i++) play.Run("wait 0.1");
            Assert.False(angry() || e.IsDie);
            Assert.Equal(speed, e.Speed);
        }
    }
}

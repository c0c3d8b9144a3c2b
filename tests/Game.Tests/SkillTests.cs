// The rules the other bosses choose their next skill by (J21, J22), played through the start: counts
// and the player's hurt (Boss1_2, Boss1_3), the boss's own health (Boss2, MiniBoss1, MiniBoss3) and
// the player's distance (MiniBoss2). Boss1's rule is in TrapTests; MiniBoss4 repeats it (its other
// branch needs a stunned player, and nothing in its map stuns). Also the damage a skill's shots carry,
// and Boss1_2 killed in its dash on a passed level.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SkillTests
{
    static readonly string[] Rest = { "idle", "stand", "move", "move-foward", "move-back", "appear-loop", "appear-end", "<empty>" };

    /// <summary>A boss level N (pistol at level 10) or campaign level 5, from home; a tank of a player.</summary>
    static Play Level(int n, bool boss)
    {
        Play play = Play.AtLevel(n, boss);
        PlayerCrl.Ins.MaxHp = PlayerCrl.Ins.Hp = 100000;
        return play;
    }

    /// <summary>Map1-5's mini boss of type T: the player put 8 units left of it on its island, the camera on the player.</summary>
    static T Mini<T>(Play play) where T : ParentEnemy
    {
        T boss = Object.FindObjectOfType<T>();
        PlayerCrl.Ins.transform.position = new Vector3(boss.transform.position.x - 8, 1.5f);
        Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().CenterOnTargets();
        return boss;
    }

    /// <summary>The skills a boss plays: each new animation on its tracks 1-3 (or EXTRA's name as it changes), rests left out, repeats merged.</summary>
    sealed class Skills : List<string>
    {
        readonly Play play;
        readonly ParentEnemy boss;
        readonly Func<string> extra;
        readonly Spine.TrackEntry[] last = new Spine.TrackEntry[4];
        string lastExtra;

        public Skills(Play play, ParentEnemy boss, Func<string> extra = null) { this.play = play; this.boss = boss; this.extra = extra; }

        void Note(string name)
        {
            if (name != null && !Rest.Contains(name) && (Count == 0 || this[^1] != name)) Add(name);
        }

        /// <summary>Plays 0.1 s steps (calling each) until done or the time is up; returns done.</summary>
        public bool Until(Func<bool> done, float seconds, Action each = null)
        {
            for (float t = 0; t < seconds && !done(); t += 0.1f)
            {
                play.Run("wait 0.1");
                each?.Invoke();
                for (int k = 1; k < 4; k++)
                {
                    Spine.TrackEntry e = boss.Ani.AnimationState.GetCurrent(k);
                    if (e != null && e != last[k]) Note(e.Animation.Name);
                    last[k] = e;
                }
                string x = extra?.Invoke();
                if (x != lastExtra) Note(x);
                lastExtra = x;
            }
            return done();
        }

        /// <summary>Walks right until the boss wakes at its arena (AWAKE), then stands.</summary>
        public void WalkUntilAwake(Func<bool> awake, float seconds)
        {
            play.Run("down RightArrow");
            Assert.True(Until(awake, seconds));
            play.Run("up RightArrow");
        }

        /// <summary>Plays until the skills end in TAIL (in a row).</summary>
        public bool Next(float seconds, params string[] tail) => Until(() => Count >= tail.Length && this.Skip(Count - tail.Length).SequenceEqual(tail), seconds);

        /// <summary>Shoots the boss until its health falls under FRACTION of its most.</summary>
        public void ShootTo(float fraction)
        {
            play.Run("tap PlayerInput.ShootDown");
            Assert.True(Until(() => boss.Hp < boss.MaxHp * fraction, 20));
            play.Run("tap PlayerInput.ShootUp");
        }
    }

    [Fact]
    public void Boss1_2DashesAfterSkill1HurtsFromTheSkyAndFollowsAHurtingDashWithSkill3()
    {
        using Play play = Level(1, true);
        Boss1_2 boss = Object.FindObjectOfType<Boss1_2>();
        // Past the two gates (shot open), on toward the boss until it wakes.
        play.Run("tap PlayerInput.ShootDown", "down RightArrow", "wait 2.8", "up RightArrow", "wait 3", "down LeftArrow", "wait 0.1", "up LeftArrow", "wait 3",
            "tap PlayerInput.ShootUp");
        Skills seq = new Skills(play, boss);
        seq.WalkUntilAwake(() => boss.IsStopCam, 20);
        // Skill1 shoots up: the sky zone over the view sends each shot down on the player standing
        // still, and a round that hurt is followed by the dash, not skill4; the dash runs into the
        // player, and a dash that hurt is followed by skill3.
        float hp = PlayerCrl.Ins.Hp;
        Assert.True(seq.Until(() => seq.Contains("skill2-1"), 30));
        Assert.True(hp - PlayerCrl.Ins.Hp >= boss.Dmg1 - PlayerCrl.Ins.Defend);
        hp = PlayerCrl.Ins.Hp;
        Assert.True(seq.Until(() => seq.Contains("skill3"), 60));
        // (A short dash may end within a step: skill2-2 is left out.)
        Assert.Equal(new[] { "skill1", "skill2-1", "skill2-3", "skill3" }, seq.Where(s => s != "skill2-2"));
        Assert.Equal(1, boss.CountStep1);
        Assert.True(hp - PlayerCrl.Ins.Hp >= boss.Dmg2 - PlayerCrl.Ins.Defend);
        // Skill3's lobs carry its own damage (the boss unhurt: no raise).
        Transform lobs = PoolManager.Ins.LstGBullE[23];
        Assert.True(seq.Until(() => lobs.Cast<Transform>().Any(b => b.gameObject.activeSelf), 2));
        Assert.All(lobs.Cast<Transform>(), b => Assert.Equal(boss.Dmg3, b.GetComponent<BulletE>().Dmg));
    }

    [Fact]
    public void Boss1_2KilledInItsDashStopsThereAndAPassedLevelWinsWithOrWithoutItsBox()
    {
        using Play play = Level(1, true);
        DataController.Ins.LstLvBossPP[1].IsPass = true;
        bool noBox = false;
        for (int i = 0; i < 10 && !noBox; i++)
        {
            if (i > 0) play.Run("tap PopupWinCtrl.BtnRestartOnClick", "wait 2");
            Boss1_2 boss = Object.FindObjectOfType<Boss1_2>();
            play.Run("tap PlayerInput.ShootDown", "down RightArrow", "wait 2.8", "up RightArrow", "wait 3", "down LeftArrow", "wait 0.1", "up LeftArrow", "wait 3",
                "tap PlayerInput.ShootUp");
            Skills seq = new Skills(play, boss);
            seq.WalkUntilAwake(() => boss.IsStopCam, 20);
            // Killed as its dash sets off: it dies where it is hit, and the dash's end plays no skill2-3 over its death.
            Assert.True(seq.Until(() => boss.IsSkill2, 40));
            float x = boss.transform.position.x;
            play.Run("tap Boss1_2.BullPlayerHit 100000");
            Assert.True(boss.IsDie);
            seq.Until(() => false, 3);
            Assert.Equal(x, boss.transform.position.x, 0.01f);
            Assert.DoesNotContain("skill2-3", seq);
            Assert.Equal("die", boss.Ani.AnimationState.GetCurrent(1).Animation.Name);
            // A passed level drops the reward box half the time; without it the win comes by itself.
            noBox = Object.FindObjectOfType<BoxRewardBoss>() == null;
            if (!noBox) play.Run("tap BoxRewardBoss.OnMouseDown");
            play.Run("wait 5");
            Assert.NotNull(Object.FindObjectOfType<PopupWinCtrl>());
        }
        Assert.True(noBox);
    }

    [Fact]
    public void Boss1_3GoesThroughItsSkillsByCountsWhileThePlayerIsUnhurt()
    {
        using Play play = Level(2, true);
        Boss1_3 boss = Object.FindObjectOfType<Boss1_3>();
        Skills seq = new Skills(play, boss);
        seq.WalkUntilAwake(() => boss.IsStopCam, 10);
        // Out of reach left of it: skill1 with its right hand; unhurt, skill2 (the four crosshairs)
        // while skill1 has run once, then skill3; skill4 while skill3 has run once; then skill2, skill3.
        // The fist lands 0.63 s after it marks where the player stands ("start", 0.6 s in): stepping left meanwhile dodges it.
        float hp = PlayerCrl.Ins.Hp;
        string[] cross = { "crosshare1-atk-mix", "crosshare2-atk-mix", "crosshare3-atk-mix", "crosshare4-atk-mix" };
        // Skill3 burns once its bullet is found on the enemy bullet layer.
        bool burnt = false;
        void Dodge()
        {
            burnt |= boss.IsBurn;
            Spine.TrackEntry t = boss.Ani.AnimationState.GetCurrent(1);
            play.Run(t != null && t.Animation.Name.StartsWith("skill1") && t.TrackTime > 0.5f && t.TrackTime < 1.3f ? "down LeftArrow" : "up LeftArrow");
        }
        Assert.True(seq.Until(() => seq.Count(s => s == "skill3") == 2, 60, Dodge));
        Assert.Equal(new[] { "skill1-right-dev" }.Concat(cross).Append("skill3").Append("skill4").Concat(cross).Append("skill3"), seq);
        Assert.Equal((2, 2), (boss.CountStep1, boss.CountStep3));
        Assert.True(burnt);
        Assert.Equal(hp, PlayerCrl.Ins.Hp);
    }

    [Fact]
    public void Boss2AddsSkill3UnderThreeQuartersOfItsHealthAndSkill4UnderHalf()
    {
        using Play play = Level(3, true);
        Boss2 boss = Object.FindObjectOfType<Boss2>();
        Skills seq = new Skills(play, boss);
        seq.WalkUntilAwake(() => boss.IsStopCam, 10);
        // Whole: skill1 and skill2 by turns.
        Assert.True(seq.Next(30, "skill1", "skill2", "skill1"));
        Assert.DoesNotContain("skill3", seq);
        // Under 3/4: skill3 after skill2, then back to skill1.
        seq.ShootTo(0.7f);
        Assert.True(boss.Hp > boss.MaxHp / 2);
        Assert.True(seq.Next(30, "skill2", "skill3", "skill1"));
        Assert.DoesNotContain("skill4", seq);
        // Under half: skill4 after skill3.
        seq.ShootTo(0.45f);
        Assert.True(seq.Next(30, "skill3", "skill4", "skill1"));
    }

    [Fact]
    public void MiniBoss1AddsSkillsAsItsHealthFalls()
    {
        using Play play = Level(4, false);
        MiniBoss1 boss = Mini<MiniBoss1>(play);
        // Skill2 is noted as its warning comes on (the bombs fall 3 s later).
        Skills seq = new Skills(play, boss, () => boss.WarningSkill2.activeSelf ? "skill2" : null);
        Assert.True(seq.Until(() => boss.IsStopCam, 2));
        // At 80% and more: attack1 only, every 3 s.
        seq.Until(() => false, 10);
        Assert.Equal(new[] { "attack1" }, seq);
        // From 50% to 80%: attack1 then skill2 (its warning shown), nothing else.
        seq.ShootTo(0.75f);
        Assert.True(boss.Hp > boss.MaxHp / 2);
        seq.Clear();
        Assert.True(seq.Next(30, "attack1", "skill2", "attack1", "skill2"));
        Assert.DoesNotContain("attack3", seq);
        // Under half: attack1, skill2 or skill3 (attack2), and the charge (attack3) as the player was never hit by one.
        seq.ShootTo(0.45f);
        Assert.True(seq.Next(20, "attack3"));
        Assert.True(seq.Contains("skill2") || seq.Contains("attack2-1"));
    }

    [Fact]
    public void MiniBoss2ShootsFromAfarAndDashesAgainAtAPlayerUnderIt()
    {
        using Play play = Level(4, false);
        MiniBoss2 boss = Mini<MiniBoss2>(play);
        Skills seq = new Skills(play, boss);
        Assert.True(seq.Until(() => boss.IsStopCam, 2));
        // Afar: the dash, two rounds of satellite bullets, the rockets flying off over the player (unhurt by them), the dash again.
        Assert.True(seq.Next(15, "mix-VeTinh", "mix-TenLua"));
        seq.Until(() => false, 2);
        Assert.Contains(PoolManager.Ins.LstGBullE[3].Cast<Transform>(), r => r.gameObject.activeSelf && r.position.x < boss.transform.position.x - 4);
        Assert.True(seq.Next(10, "mix-TenLua", "move-fast"));
        Assert.Equal(new[] { "move-fast", "move-fast-lui", "mix-VeTinh", "mix-TenLua", "move-fast" }, seq);
        Assert.Equal(2, boss.CountSkill1);
        // Standing within 2 units of it: it dashes again at once, no bullets, no rockets.
        PlayerCrl.Ins.transform.position = new Vector3(boss.transform.position.x, 1.5f);
        seq.Clear();
        Assert.True(seq.Next(20, "move-fast", "move-fast-lui", "move-fast"));
        Assert.Equal(0, boss.CountSkill1);
        Assert.DoesNotContain("mix-VeTinh", seq);
    }

    [Fact]
    public void MiniBoss3AddsSkill3AfterSkill2UnderHalfItsHealth()
    {
        using Play play = Level(4, false);
        MiniBoss3 boss = Mini<MiniBoss3>(play);
        Skills seq = new Skills(play, boss);
        Assert.True(seq.Until(() => boss.IsStopCam, 2));
        // Whole: skill1 (again while under three rounds and the player unhurt), then skill2, then skill1 again.
        Assert.True(seq.Next(40, "skill2", "skill1"));
        Assert.Equal("skill1", seq[0]);
        Assert.DoesNotContain("skill3", seq);
        // Skill2's bullets carry its own damage.
        Transform shots = PoolManager.Ins.LstGBullE[15];
        Assert.NotEqual(0, shots.childCount);
        Assert.All(shots.Cast<Transform>(), b => Assert.Equal(boss.Dmg2, b.GetComponent<BulletE>().Dmg));
        // Under half: skill2, skill3, skill1.
        seq.ShootTo(0.45f);
        Assert.True(seq.Next(40, "skill2", "skill3", "skill1"));
    }
}

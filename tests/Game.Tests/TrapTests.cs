// Traps placed by a boss map's Object layer and Colobject group (J23), and the rules Boss1's skill
// choice rests on (J21), played through the start.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class TrapTests
{
    /// <summary>Runs 0.1 s steps (calling each) until done or the time is up; returns done.</summary>
    static bool Until(Play play, Func<bool> done, float seconds, Action each = null)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f) { play.Run("wait 0.1"); each?.Invoke(); }
        return done();
    }

    [Fact]
    public void TrapsOfTheBossMapDoWhatTheirScriptsSay()
    {
        // MapBoss1-3, left of the start: container, saw, liquid, mine, double saw, sinking box,
        // two explosive boxes (the second by an E1 against the wall), a thorn box between them, a flying box overhead.
        using Play play = Play.BossLevel(2);
        Assert.NotEqual(1, PlayerPrefs.GetInt("Tutorial", 1));
        PlayerCrl p = PlayerCrl.Ins;
        Container2 container = Object.FindObjectOfType<Container2>();
        Mine mine = Object.FindObjectOfType<Mine>();
        DoubleSaw saws = Object.FindObjectOfType<DoubleSaw>();
        Boxfly3 sinking = Object.FindObjectOfType<Boxfly3>();
        Boxfly1 flying = Object.FindObjectOfType<Boxfly1>();
        Enemy1 enemy = Object.FindObjectOfType<Enemy1>();
        ExBox1[] boxes = Object.FindObjectsOfType<ExBox1>();
        Array.Sort(boxes, (a, b) => b.transform.position.x.CompareTo(a.transform.position.x));
        float Walk(float x)
        {
            float hp = p.Hp;
            play.Run("down LeftArrow");
            Until(play, () => p.transform.position.x <= x, 8);
            return hp - p.Hp;
        }

        Assert.Equal(0, Walk(0));
        Assert.Equal(0.4f, container.MySprite.color.a);
        Assert.Equal(10, Walk(-7));
        Assert.Equal(1, container.MySprite.color.a);
        Assert.Equal(5, Walk(-11));
        Assert.Equal(20, Walk(-15));
        Assert.False(mine.gameObject.activeSelf);
        Vector3 saw1 = saws.Saw1.transform.position;
        Assert.InRange(Walk(-21.5f), 10, 20);
        Assert.NotEqual(saw1, saws.Saw1.transform.position);

        // Jumping onto the box sinks it while the player stands on it.
        float top = sinking.transform.position.y;
        play.Run("down J", "wait 0.1", "up J");
        Assert.True(Until(play, () => sinking.IsDown, 2));
        play.Run("wait 0.3");
        Assert.True(sinking.transform.position.y < top - 1);

        // Shot, an explosive box blows up: 2 to the player beside it, 3 to the enemy beside the other.
        float Blast(ExBox1 box, Func<float> hp)
        {
            play.Run("up LeftArrow", "tap PlayerInput.ShootDown");
            float before = hp();
            for (int i = 0; i < 50 && box.gameObject.activeSelf; i++) { before = hp(); play.Run("wait 0.1"); }
            play.Run("tap PlayerInput.ShootUp");
            Assert.False(box.gameObject.activeSelf);
            return before - hp();
        }
        Walk(-26);
        Assert.Equal(2, Blast(boxes[0], () => p.Hp));
        // The thorn box hurts on every frame the player is on it, once a hit has worn off (1.067 s).
        Assert.Equal(15, Walk(-30.5f));
        Walk(-33);
        // A second E1 beside the first (placed as Boss2 calls its E1s in) takes the same 3.
        MapManager.Ins.GetEnemy(Resources.Load("Enemy/E1") as GameObject, MapManager.Ins.GEnemies[0], new Vector2(-38.5f, 0.5f));
        Enemy1 other = Array.Find(Object.FindObjectsOfType<Enemy1>(), e => e != enemy);
        float otherHp = other.Hp;
        Assert.Equal(3, Blast(boxes[1], () => enemy.Hp));
        Assert.Equal(3, otherHp - other.Hp);
        // The flying box goes up and down its 3-unit path (1.5 s each way).
        float low = 99, high = -99;
        Until(play, () => false, 3, () => { low = Math.Min(low, flying.transform.position.y); high = Math.Max(high, flying.transform.position.y); });
        Assert.InRange(high - low, 2.5f, 3.01f);
    }

    [Fact]
    public void Boss1ChoosesItsSkillsByThePlayersHurtAndPlace()
    {
        using Play play = Play.BossLevel(0);
        PlayerCrl p = PlayerCrl.Ins;
        Boss1 boss = Object.FindObjectOfType<Boss1>();
        // Each choice as it is made: skill1 with its count in a row, or the skill2/skill3 playing.
        List<string> seq = new List<string>();
        void Poll()
        {
            string now = boss.IsSkill ? boss.Ani.AnimationState.GetCurrent(1).Animation.Name : "skill1#" + boss.CountSkill1;
            if (now != "skill1#0" && (seq.Count == 0 || seq[^1] != now)) seq.Add(now);
        }
        bool Next(string skill) => Until(play, () => seq.Contains(skill), 20, Poll);

        // Woken, then out of reach and unhurt: skill1 three times in a row, then skill2.
        Assert.True(Until(play, () => boss.IsStopCam, 8, () => play.Run("down RightArrow")));
        play.Run("up RightArrow", "down LeftArrow");
        Until(play, () => false, 4, Poll);
        play.Run("up LeftArrow");
        Assert.True(Next("skill2"));
        Assert.Equal(new[] { "skill1#1", "skill1#2", "skill1#3", "skill2" }, seq);
        Assert.Equal(p.MaxHp, p.Hp);

        // Back in reach, skill1's bullets hurt the player: skill2 comes before a third skill1.
        Assert.True(Next("skill1#1"));
        seq.Clear();
        play.Run("down RightArrow", "wait 4", "up RightArrow");
        Assert.True(Next("skill2"));
        Assert.DoesNotContain("skill1#3", seq);
        Assert.True(p.Hp < p.MaxHp);

        // Under the boss at its next choice: skill3, which stuns the player there.
        seq.Clear();
        Assert.True(Until(play, () => seq.Contains("skill3"), 20, () =>
        {
            float dx = boss.transform.position.x - p.transform.position.x;
            play.Run(dx > 0.5f ? "down RightArrow" : "up RightArrow", dx < -0.5f ? "down LeftArrow" : "up LeftArrow");
            Poll();
        }));
        play.Run("up RightArrow", "up LeftArrow");
        Assert.True(Until(play, () => p.IsStun, 2));
    }
}

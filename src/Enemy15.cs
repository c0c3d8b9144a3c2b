/*
 * A ground enemy that alternates standing pauses with wandering and turns to shoot at the player
 * when detected or after being hit. Update runs the base update, then CheckPlayer with the level's
 * Target value; detection or IsHited leads to Attack, otherwise CheckMove runs unless the enemy is
 * standing or attacking. Stand restarts itself in a cycle of 2–3 s standing then 5–8 s free;
 * Attack stops it and Shoot restarts it after its 1.7 s animation. The "atk" Spine event, hooked
 * in Init, runs SpawnBullet for a three-shot burst.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using DG.Tweening;

public class Enemy15 : ParentEnemy
{
    public float Firerate = 1;
    public float LastShootTime;
    public bool IsStand;
    public bool IsMove;
    public bool IsAtk;
    public bool IsHit;
    public Transform BullPos;
    public GameObject Tar;
    /// <summary>
    /// Handles kept so a running Stand cycle or an earlier Shoot can be stopped before a new one
    /// starts.
    /// </summary>
    Coroutine CoStand, CoShoot;

    public override void OnEnable()
    {
        StartCoroutine(WaitSke());
        IsAtk = false;
    }
    IEnumerator WaitSke()
    {
        yield return new WaitUntil(() => Ani);
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        // The stand cycle only starts once the skeleton is ready, since Stand plays an animation.
        CoStand = StartCoroutine(Stand());
        
        Ani.Skeleton.SetAttachment("body", "body");
    }
    void EventSkill(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "atk")
        {
            StartCoroutine(SpawnBullet());
        }
    }
    public override void Init()
    {
        Rigd = GetComponent<Rigidbody2D>();
        BGController.Instance.Check.Add(transform);
        IsDie = false;
        var IdMap = PlayerPrefs.GetInt("Idmap", 0);
        LvMin = DataController.Ins.LstLevelInfo[IdMap].LvEMin;
        LvMax = DataController.Ins.LstLevelInfo[IdMap].LvEMax;
        // Random level in the map's range, zero-based, plus 3 or 6 on higher difficulty.
        lve = Random.Range(LvMin, LvMax + 1) - 1;
        var dif = PlayerPrefs.GetInt("Difficult", 0);
        if (dif == 1)
        {
            lve += 3;
        }
        else if (dif == 2)
        {
            lve += 6;
        }
        MaxHp = DataController.Ins.LstDataE15[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE15[lve].Damage;
        Speed = DataController.Ins.LstDataE15[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE15[lve].Cooldown;
        Exp = DataController.Ins.LstDataE15[lve].Exp;
        // Rad takes the table's Range value.
        Rad = DataController.Ins.LstDataE15[lve].Range;
        NoHit = false;
        IsHited = false;
        TimeHited = 0;
        if (HpBarImg != null)
        {
            HpBarImg.DOKill();
            HpImg.DOKill();
            HpBarImg.color = Color.clear;
            HpImg.color = Color.clear;
            HpImg.transform.localScale = Vector3.one;
        }
        // Removing before adding keeps a single handler across repeated Init calls.
        Ani.AnimationState.Event -= EventSkill;
        Ani.AnimationState.Event += EventSkill;
    }
    public override void Update()
    {
        base.Update();
        if (IsDie)
        {
            return;
        }
        CheckPlayer(DataController.Ins.LstDataE15[lve].Target);
        if (!IsPlayer)
        {
            // A hit enemy attacks even when the player is not detected.
            if (IsHited)
            {
                Attack();
                return;
            }
            if (IsStand)
            {
                return;
            }
            if (IsAtk)
            {
                return;
            }
            CheckMove();
            PlayAnimMove();
        }
        else
        {
            Attack();
        }
    }
    IEnumerator Stand()
    {
        // Returning here also ends the cycle, because the restart is at the end of the method.
        if (IsAtk)
        {
            yield break;
        }
        IsStand = true;
        IsMove = false;
        PlayAnimation("idle", true);
        // Example: standing 2.4 s then free for 6.5 s restarts Stand after 8.9 s; each cycle lasts
        // 7 to 11 s.
        yield return new WaitForSeconds(Random.Range(2f, 3f));
        IsStand = false;
        yield return new WaitForSeconds(Random.Range(5f, 8f));
        CoStand = StartCoroutine(Stand());
    }
    public override void BullPlayerHit(float dmg)
    {
        if (IsDie)
        {
            return;
        }
        Hp -= dmg;
        if (Hp <= 0)
        {
            Hp = 0;
        }
        SetHpBar();
        if (Hp <= 0)
        {
            IsDieGun = true;
            IsDie = true;
            Die();
        }
        else
        {
            StartCoroutine(StartNoHit());
        }
    }
    public override IEnumerator StartNoHit()
    {
        if (!NoHit)
        {
            NoHit = true;
            Ani.Skeleton.SetAttachment("body", "body2");
            yield return new WaitForSeconds(0.1f);
            Ani.Skeleton.SetAttachment("body", "body");
            yield return new WaitForSeconds(0.1f);
            NoHit = false;
        }
    }
    public void PlayAnimMove()
    {
        // IsMove stops the loop from restarting each frame; Stand clears it so the next movement
        // phase replays it.
        if (!IsMove)
        {
            IsMove = true;
            PlayAnimation("idle", true);
        }
    }
    public void Attack()
    {
        // Left is true when the enemy is right of the player; SpawnBullet uses it to pick the
        // bullet direction.
        if (transform.position.x > PlayerCrl.Ins.transform.position.x)
        {
            Left = true;
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            Left = false;
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        // IsAtk is set on every call, even before the cooldown has passed, which keeps Update from
        // moving the enemy.
        IsAtk = true;
        if (CoStand != null) StopCoroutine(CoStand);
        var time = Time.time;
        if (time - LastShootTime > Cooldown)
        {
            LastShootTime = time;
            // StartCoroutine cannot run on an inactive object, so the shot is skipped then while
            // LastShootTime still advances.
            if (gameObject.activeInHierarchy)
            {
                if (CoShoot != null) StopCoroutine(CoShoot);
                CoShoot = StartCoroutine(Shoot());
            }
        }
    }
    IEnumerator Shoot()
    {
        PlayAnimation("atk", false);
        yield return new WaitForSeconds(1.7f);
        // After the 1.7 s attack animation movement is allowed again and a fresh stand cycle
        // begins; the sound plays at that point.
        IsAtk = false;
        if (CoStand != null) StopCoroutine(CoStand);
        CoStand = StartCoroutine(Stand());
        SoundController.Ins.PlaySound(SoundController.Ins.e1shoot, 1f);
    }
    IEnumerator SpawnBullet()
    {
        for(int i = 0; i < 3; i++)
        {
            // Left is read per shot, so turning mid-burst changes the remaining bullets: rotation
            // 0 when Left, 180 otherwise, 0.1 s apart.
            if (Left)
            {
                PoolManager.Ins.CreatBullE((int)ObjectType.BulletE15, BullPos.position, Quaternion.Euler(0,0,0), DmgE, 0, 0);
            }
            else
            {
                PoolManager.Ins.CreatBullE((int)ObjectType.BulletE15, BullPos.position, Quaternion.Euler(0,0,180), DmgE, 0, 0);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}

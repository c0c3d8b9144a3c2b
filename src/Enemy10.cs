/*
 * Drives a Spine-animated enemy that picks its stats from LstDataE10 by a level rolled from the
 * map range plus difficulty. It alternates standing and wandering on a random timer. When
 * CheckPlayer reports the player, or after the enemy is hit, it faces the player and fires a
 * three-bullet fan on a cooldown. OnEnable starts WaitSke, which resets the skeleton and launches
 * the Stand cycle. Init, called separately, resets stats and the HP bar. Unlike some siblings,
 * Update has no readiness flag and starts deciding as soon as the object is alive.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy10 : ParentEnemy
{
    public float LastShootTime;
    public bool IsStand;
    public bool IsMove;
    public bool IsAtk;
    public Transform BullPos;
    public float Firerate = 1f;
    public override void OnEnable()
    {
        StartCoroutine(WaitSke());
    }
    IEnumerator WaitSke()
    {
        // Skeleton setup waits until the Spine component Ani is assigned.
        yield return new WaitUntil(() => Ani);
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        Ani.state.SetAnimation(0, "aim", false);
        // The crosshair bone is cached for aiming.
        Target = Ani.Skeleton.FindBone("crosshare");
        StartCoroutine(Stand());
    }
    public override void Init()
    {
        Rigd = GetComponent<Rigidbody2D>();
        BGController.Instance.Check.Add(this.transform);
        IsDie = false;
        int index = PlayerPrefs.GetInt("Idmap", 0);
        LvMin = DataController.Ins.LstLevelInfo[index].LvEMin;
        LvMax = DataController.Ins.LstLevelInfo[index].LvEMax;
        // The level index is inclusive of LvMax and 0-based. For LvMin 1 and LvMax 3 it is 0–2,
        // then 3–5 on difficulty 1 or 6–8 on difficulty 2, so LstDataE10 must cover LvMax+5
        // entries.
        lve = Random.Range(LvMin, LvMax + 1) - 1;
        int diff = PlayerPrefs.GetInt("Difficult", 0);
        if (diff == 1)
        {
            lve += 3;
        }
        else if (diff == 2)
        {
            lve += 6;
        }
        MaxHp = DataController.Ins.LstDataE10[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE10[lve].Damage;
        // Table speed is multiplied by 0.67, so 1.5 becomes 1.005.
        Speed = DataController.Ins.LstDataE10[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE10[lve].Cooldown;
        Exp = DataController.Ins.LstDataE10[lve].Exp;
        NoHit = false;
        IsHited = false;
        TimeHited = 0;

        // Reset visual HP bar
        if (HpBarImg != null)
        {
            // Tweens are killed before the colours are cleared so a fade from the previous use
            // cannot bring the bar back.
            HpBarImg.DOKill();
            HpImg.DOKill();
            HpBarImg.color = Color.clear;
            HpImg.color = Color.clear;
            HpImg.transform.localScale = Vector3.one;
        }
    }

    public override void Update()
    {
        base.Update();
        if (IsDie)
        {
            return;
        }
        // The table's Target flag is passed to CheckPlayer. A detected player or a recent hit
        // leads to Attack; otherwise the enemy moves unless Stand is holding it still.
        CheckPlayer(DataController.Ins.LstDataE10[lve].Target);
        if (!IsPlayer)
        {
            if (!IsHited)
            {
                if (!IsStand)
                {
                    CheckMove();
                    PlayAnimMove();
                }
            }
            else
            {
                Attack();
            }
        }
        else
        {
            Attack();
        }
    }

    IEnumerator Stand()
    {
        IsStand = true;
        IsMove = false;
        PlayAnimation("stand", true);
        // The enemy stands for 1–3.5 s, then is free to move for 1–5 s before the cycle repeats.
        yield return new WaitForSeconds(Random.Range(1f, 3.5f));
        IsStand = false;
        yield return new WaitForSeconds(Random.Range(1f, 5f));
        // The restart is skipped when the object is inactive, since Unity will not start
        // coroutines on it.
        if (gameObject.activeInHierarchy) StartCoroutine(Stand());
    }

    public void PlayAnimMove()
    {
        if (!IsMove)
        {
            IsMove = true;
            PlayAnimation("move", true);
        }
    }

    public void Attack()
    {
        if (DataController.Ins.LstDataE10[lve].Target)
        {
            Vector3 tar = Ani.transform.InverseTransformPoint(PlayerCrl.Ins.transform.position);
        }
        // The enemy faces the player: scale 1 and Left true when it is right of the player,
        // mirrored otherwise.
        if (transform.position.x > PlayerCrl.Ins.transform.position.x)
        {
            Left = true;
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            Left = false;
            transform.localScale = new Vector3(-1, 1, 1);
        }
        // IsMove is reset so the move animation restarts through PlayAnimMove after the attack.
        IsMove = false;
        float time = Time.time;
        // Time.time gating: with Cooldown 2 and the last shot at 5, a new volley needs time above
        // 7.
        if (time - LastShootTime > Cooldown)
        {
            LastShootTime = time;
            if (gameObject.activeInHierarchy) StartCoroutine(Shoot());
        }
    }

    IEnumerator Shoot()
    {
        PlayAnimation("attack", false);
        // The volley spawns 0.3 s into the attack animation.
        yield return new WaitForSeconds(0.3f);
        // Aimed mode adds offsets of 0, +30 and -30 through GetAngle toward TargetObj, and both
        // facing branches fire the same spread.
        if (DataController.Ins.LstDataE10[lve].Target)
        {
            if (Left)
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, 0), DmgE, 0, 0, default);
                PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, 30), DmgE, 0, 0, default);
                PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, -30), DmgE, 0, 0, default);
            }
            else
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, 0), DmgE, 0, 0, default);
                PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, 30), DmgE, 0, 0, default);
                PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, -30), DmgE, 0, 0, default);
            }
        }
        else
        {
            // Fixed mode fans around 0° (0, 30, -30) when Left, or around 180° (180, 210, 150)
            // when facing the other way.
            if (Left)
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, Quaternion.Euler(0, 0, 0), DmgE, 0, 0, default);
                PoolManager.Ins.CreatBullE(0, BullPos.position, Quaternion.Euler(0, 0, 30), DmgE, 0, 0, default);
                PoolManager.Ins.CreatBullE(0, BullPos.position, Quaternion.Euler(0, 0, -30), DmgE, 0, 0, default);
            }
            else
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, Quaternion.Euler(0, 0, 180), DmgE, 0, 0, default);
                PoolManager.Ins.CreatBullE(0, BullPos.position, Quaternion.Euler(0, 0, 210), DmgE, 0, 0, default);
                PoolManager.Ins.CreatBullE(0, BullPos.position, Quaternion.Euler(0, 0, 150), DmgE, 0, 0, default);
            }
        }
        SoundController.Ins.PlaySound(SoundController.Ins.e2shoot);
    }
}

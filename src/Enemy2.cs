/*
 * Drives a ranged enemy that wanders, then turns toward the player and fires a three-bullet fan on
 * a cooldown. Init picks a level row and clears CanUpdate. WaitSke waits for the skeleton, sets
 * the "aim" pose, looks up the "crosshare" bone into Target, starts the Stand loop and only then
 * sets CanUpdate, so Update does nothing before setup ends. Each frame Update either patrols or
 * calls Attack, which faces the player and starts the Shoot coroutine once per cooldown. Shoot
 * fires after a short delay, either aimed at TargetObj or in fixed directions, depending on the
 * table's Target flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

public class Enemy2 : ParentEnemy
{
    public float LastShootTime; // Time the enemy last shot.
    public float Firerate = 1;
    public bool IsStand;
    public bool IsMove;
    public bool IsAtk;
    public Transform BullPos;
    /// <summary>
    /// Gate for Update: false from Init until WaitSke has finished skeleton setup.
    /// </summary>
    public bool CanUpdate;

    public override void OnEnable()
    {
        StartCoroutine(WaitSke());
    }

    IEnumerator WaitSke()
    {
        yield return new WaitUntil(() => Ani);
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        // Sets "aim" directly on track 0 without looping; Stand's PlayAnimation then takes over.
        Ani.state.SetAnimation(0, "aim", false);
        Target = Ani.Skeleton.FindBone("crosshare");
        StartCoroutine(Stand());
        CanUpdate = true;
    }

    public override void Init()
    {
        Rigd = GetComponent<Rigidbody2D>();
        BGController.Instance.Check.Add(transform);
        IsDie = false;
        int idmap = PlayerPrefs.GetInt("Idmap", 0);
        LvMin = DataController.Ins.LstLevelInfo[idmap].LvEMin;
        LvMax = DataController.Ins.LstLevelInfo[idmap].LvEMax;
        lve = UnityEngine.Random.Range(LvMin, LvMax + 1) - 1;
        int diff = PlayerPrefs.GetInt("Difficult", 0);

        if (diff == 1)
        {
            lve += 3;
        }
        else if (diff == 2)
        {
            lve += 6;
        }

        MaxHp = DataController.Ins.LstDataE2[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE2[lve].Damage;
        Speed = DataController.Ins.LstDataE2[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE2[lve].Cooldown;
        Exp = DataController.Ins.LstDataE2[lve].Exp;
        NoHit = false;
        IsHited = false;
        TimeHited = 0f;

        if (HpBarImg != null)
        {
            HpBarImg.DOKill();
            HpImg.DOKill();
            HpBarImg.color = Color.clear;
            HpImg.color = Color.clear;
            HpImg.transform.localScale = Vector3.one;
        }
        // Cleared last, so Update stays idle until WaitSke sets it again.
        CanUpdate = false;
    }

    public override void Update()
    {
        base.Update();
        if (IsDie) return;
        if (!CanUpdate) return;
        CheckPlayer(DataController.Ins.LstDataE2[lve].Target);
        // Patrols only when the player is undetected and the enemy was not recently hit; being hit
        // makes it turn and fire even at an unseen player.
        if (!IsPlayer)
        {
            if (!IsHited)
            {
                if (IsStand) return;
                CheckMove();
                PlayAnimMove();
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
        yield return new WaitForSeconds(UnityEngine.Random.Range(1.0f, 3.5f));
        IsStand = false;
        yield return new WaitForSeconds(UnityEngine.Random.Range(1.0f, 5.0f));
        // The active check avoids starting a coroutine on an inactive object, which Unity refuses.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(Stand());
        }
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
        if (DataController.Ins.LstDataE2[lve].Target)
        {
            Vector3 Dir = Ani.transform.InverseTransformPoint(PlayerCrl.Ins.transform.position);
        }
        // Faces the player: scale x 1 with Left true when the player is to the left, -1 otherwise.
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
        IsMove = false;
        float t = Time.time;
        // Cooldown gate: with Cooldown 1.5 and the last shot at 4 s, the next shot starts on the
        // first frame after 5.5 s.
        if ((t - LastShootTime) > Cooldown)
        {
            LastShootTime = t;
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(Shoot());
            }
        }
    }

    IEnumerator Shoot()
    {
        PlayAnimation("attack", false);
        // The 0.3 s wait lines the bullets up with the attack clip; Left is read after it, so it
        // reflects the facing at fire time.
        yield return new WaitForSeconds(.3f);
        if (DataController.Ins.LstDataE2[lve].Target)
        {
            if (Left)
            {
                // Aimed fan: three bullets toward TargetObj, with angle offsets 0, 30 and -30
                // passed to BasicMethod.GetAngle.
                PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, 0), DmgE);
                PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, 30), DmgE);
                PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, -30), DmgE);
            }
            else
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, 0), DmgE);
                PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, 30), DmgE);
                PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, -30), DmgE);
            }
        }
        else // bay thang
        {
            if (Left)
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, Quaternion.Euler(0, 0, 0), DmgE);
                PoolManager.Ins.CreatBullE(0, BullPos.position, Quaternion.Euler(0, 0, 30), DmgE);
                PoolManager.Ins.CreatBullE(0, BullPos.position, Quaternion.Euler(0, 0, -30), DmgE);
            }
            else
            {
                // The right-facing fan is the left one turned by 180 degrees: 0, 30 and -30 become
                // 180, 210 and 150.
                PoolManager.Ins.CreatBullE(0, BullPos.position, Quaternion.Euler(0, 0, 180), DmgE);
                PoolManager.Ins.CreatBullE(0, BullPos.position, Quaternion.Euler(0, 0, 210), DmgE);
                PoolManager.Ins.CreatBullE(0, BullPos.position, Quaternion.Euler(0, 0, 150), DmgE);
            }
        }
        SoundController.Ins.PlaySound(SoundController.Ins.e2shoot);
    }
}

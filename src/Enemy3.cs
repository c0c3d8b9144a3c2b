/*
 * Drives a ranged enemy that wanders and fires a single bullet at the player on a cooldown.
 * WaitSke waits for the skeleton, sets "aim", looks up the "crosshare" bone into Target, keeps its
 * local position in OldPosTarget and starts the Stand loop. Unlike the three-bullet shooter,
 * Update is not gated on that setup. Update either patrols or calls Attack, which faces the player
 * and starts Shoot once per cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

public class Enemy3 : ParentEnemy
{
    public float LastShootTime; // Time the enemy last shot.
    public float Firerate = 1;
    public bool IsStand;
    public bool IsMove;
    public bool IsAtk;
    public bool IsHit;
    public Transform BullPos;

    public override void OnEnable()
    {
        StartCoroutine(WaitSke());
    }

    IEnumerator WaitSke()
    {
        yield return new WaitUntil(() => Ani);
        Ani.skeleton.SetToSetupPose();
        // The animation state is not cleared first, so only track 0 is replaced with "aim".
        Ani.state.SetAnimation(0, "aim", false);
        Target = Ani.Skeleton.FindBone("crosshare");
        // OldPosTarget keeps the bone's local position as read right after the setup pose.
        OldPosTarget = Target.GetLocalPosition();
        StartCoroutine(Stand());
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

        MaxHp = DataController.Ins.LstDataE3[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE3[lve].Damage;
        Speed = DataController.Ins.LstDataE3[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE3[lve].Cooldown;
        Exp = DataController.Ins.LstDataE3[lve].Exp;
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
    }

    public override void Update()
    {
        base.Update();
        if (IsDie) return;
        CheckPlayer(DataController.Ins.LstDataE3[lve].Target);
        if (!IsPlayer)
        {
            // A recent hit sends the enemy to Attack even when the player is not detected;
            // otherwise it patrols unless Stand is holding it.
            if (IsHited)
            {
                Attack();
            }
            else
            {
                if (IsStand) return;
                CheckMove();
                PlayAnimMove();
                if (Target == null)
                {
                    return;
                }
            }
        }
        else
        {
            Attack();
        }
    }

    /// <summary>
    /// Stands 2 to 3 s, frees movement for 2 to 5 s, then restarts itself; clearing IsMove makes
    /// PlayAnimMove replay "move".
    /// </summary>
    IEnumerator Stand()
    {
        IsStand = true;
        IsMove = false;
        PlayAnimation("stand", true);
        yield return new WaitForSeconds(UnityEngine.Random.Range(2.0f, 3.0f));
        IsStand = false;
        yield return new WaitForSeconds(UnityEngine.Random.Range(2.0f, 5.0f));
        StartCoroutine(Stand());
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
        if (DataController.Ins.LstDataE3[lve].Target)
        {
            Vector3 Dir = Ani.transform.InverseTransformPoint(PlayerCrl.Ins.transform.position);
        }
        // Faces the player: Left true with scale x 1 when the player is to the left, otherwise
        // Left false with -1.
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
        // Cooldown gate: with Cooldown 1 and the last shot at 3 s, the next shot fires on the
        // first frame after 4 s.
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
        // The 0.22 s wait times the bullet to the attack clip; Left is read after it.
        yield return new WaitForSeconds(.22f);
        if (DataController.Ins.LstDataE3[lve].Target)
        {
            if (Left)
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, 0), DmgE);
            }
            else
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, 0), DmgE);
            }
        }
        else // bay thang
        {
            if (Left)
            {
                // Fixed direction: 0 degrees when facing left, 180 when facing right.
                PoolManager.Ins.CreatBullE(0, BullPos.position, Quaternion.Euler(0, 0, 0), DmgE);
            }
            else
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, Quaternion.Euler(0, 0, 180), DmgE);
            }
        }
        SoundController.Ins.PlaySound(SoundController.Ins.e3shoot);
    }
}

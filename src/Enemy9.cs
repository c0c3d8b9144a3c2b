/*
 * Drives one enemy type. On enable it waits for the Spine skeleton, resets its pose, caches the
 * crosshair bone and starts an endless stand loop. Init rolls a level from the current map's
 * range, shifts it by difficulty and loads stats from the E9 table. Each frame Update either
 * walks, or faces the player and fires on cooldown when CheckPlayer sets IsPlayer or the enemy was
 * hit. Shoot plays the attack animation and spawns a pooled bullet after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using Spine;

public class Enemy9 : ParentEnemy
{
    /// <summary>
    /// Time.time of the last shot, compared against Cooldown in Attack.
    /// </summary>
    public float LastShootTime;
    public bool IsStand = false;
    public bool IsMove = false;
    public bool IsAtk = false;
    public bool IsHit = false;

    public Transform BullPos;

    public float Firerate = 1;
    public GameObject Tar;


    public override void OnEnable()
    {
        StartCoroutine(WaitSke());
    }
    IEnumerator WaitSke()
    {
        // Ani may not be assigned yet when the object is enabled, so setup waits until it exists.
        yield return new WaitUntil(() => Ani);
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        Ani.state.SetAnimation(0, "aim", false);
        Target = Ani.Skeleton.FindBone("crosshare");
        OldPosTarget = Target.GetLocalPosition();
        StartCoroutine(Stand());
    }

    public override void Init()
    {

        Rigd = GetComponent<Rigidbody2D>();
        BGController.Instance.Check.Add(this.transform);

        IsDie = false;

        int idmap = PlayerPrefs.GetInt("Idmap", 0);
        LvMin = DataController.Ins.LstLevelInfo[idmap].LvEMin;
        LvMax = DataController.Ins.LstLevelInfo[idmap].LvEMax;

        // Integer Random.Range excludes its maximum, so LvMax + 1 makes LvMax reachable, and the
        // minus one makes a zero-based index: LvMin 2 and LvMax 4 give index 1 to 3.
        lve = UnityEngine.Random.Range(LvMin, LvMax + 1) - 1;

        // Difficulty 1 or 2 moves the index up by 3 or 6; any other value leaves it unchanged, and
        // the result must still exist in LstDataE9.
        switch (PlayerPrefs.GetInt("Difficult", 0))
        {
            case 0:
                break;
            case 1:
                lve += 3;
                break;
            case 2:
                lve += 6;
                break;
        }

        MaxHp = DataController.Ins.LstDataE9[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE9[lve].Damage;
        Speed = DataController.Ins.LstDataE9[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE9[lve].Cooldown;
        Exp = DataController.Ins.LstDataE9[lve].Exp;
        NoHit = false;

        IsHited = false;
        TimeHited = 0;

        // Running tweens are stopped first so they cannot overwrite the cleared colours and reset
        // scale.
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

        if (IsDie)
            return;
        CheckPlayer(DataController.Ins.LstDataE9[lve].Target);
        if (IsPlayer == false)
        {
            if (IsHited == true)
            {
                Attack();
            }
            else
            {
                // While Stand has IsStand set, the enemy neither moves nor changes animation.
                if (IsStand == true)
                    return;
                CheckMove();
                PlayAnimMove();
                return;
            }
        }

        Attack();
    }
    /// <summary>
    /// Stands for 2 to 3 seconds, is free for 2 to 5 seconds, then restarts itself, so each cycle
    /// lasts 4 to 8 seconds.
    /// </summary>
    IEnumerator Stand()
    {
        IsStand = true;
        IsMove = false;
        PlayAnimation("stand", true);
        yield return new WaitForSeconds(UnityEngine.Random.Range(2, 3f));
        IsStand = false;

        yield return new WaitForSeconds(UnityEngine.Random.Range(2, 5f));

        StartCoroutine(Stand());

    }

    public void PlayAnimMove()
    {
        // The flag keeps the move animation from restarting every frame; Attack and Stand clear
        // it.
        if (IsMove == false)
        {
            IsMove = true;
            PlayAnimation("move", true);
        }
    }

    public void Attack()
    {
        Vector3 targetDir = Vector3.zero;
        if (DataController.Ins.LstDataE9[lve].Target)
        {
            targetDir = Ani.transform.InverseTransformPoint(PlayerCrl.Ins.transform.position);
        }

        // Scale x is 1 when the player is to the left and -1 otherwise.
        if (this.transform.position.x > PlayerCrl.Ins.transform.position.x)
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

        float thisTime = Time.time;
        // With Cooldown 1.5 and a last shot at 10.0, a shot fires at 11.6 but not at 11.4.
        if (thisTime - LastShootTime > Cooldown)
        {

            LastShootTime = thisTime;
            if (this.gameObject.activeInHierarchy)
                StartCoroutine(Shoot());

        }
    }

    IEnumerator Shoot()
    {
        PlayAnimation("attack", false);
        // The bullet spawns 0.22 seconds after the attack animation starts.
        yield return new WaitForSeconds(0.22f);

        // Aimed shots point from BullPos toward TargetObj; otherwise the bullet flies at 0 or 180
        // degrees, depending on Left.
        if (DataController.Ins.LstDataE9[lve].Target)
        {
            if (Left == true)
            {
                PoolManager.Ins.CreatBullE(21, BullPos.position,
               BasicMethod.GetAngle(BullPos.gameObject, TargetObj, 0), DmgE, 0);
            }
            else
            {
                PoolManager.Ins.CreatBullE(21, BullPos.position,
        BasicMethod.GetAngle(BullPos.gameObject, TargetObj, 0), DmgE, 0);
            }
        }
        else
        {
            if (Left == true)
            {
                PoolManager.Ins.CreatBullE(21, BullPos.position,
               Quaternion.Euler(0, 0, 0), DmgE, 0);
            }
            else
            {
                PoolManager.Ins.CreatBullE(21, BullPos.position,
                Quaternion.Euler(0, 0, 180), DmgE, 0);
            }
        }

        SoundController.Ins.PlaySound(SoundController.Ins.e1shoot, 1);
    }




}

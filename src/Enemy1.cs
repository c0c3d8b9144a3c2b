/*
 * Drives a Spine-animated enemy. It rolls a stat level from the current map's range plus
 * difficulty, then cycles between standing and wandering. When CheckPlayer reports the player, or
 * after the enemy is hit, it turns toward the player and fires single shots on a cooldown. EneGate
 * enables the object and then calls Init. Init clears CanUpdate, and the WaitSke coroutine started
 * by OnEnable sets it again only after the skeleton is reset, so Update runs no AI until then.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy1 : ParentEnemy
{
    public float LastShootTime;
    public bool IsStand;
    public bool IsMove;
    public bool IsAtk;
    public bool IsHit;
    public float Firerate = 1f;
    public Transform BullPos;
    [HideInInspector]
    public GameObject Tar;
    /// <summary>
    /// Set only by WaitSke once the skeleton is ready; Init clears it.
    /// </summary>
    public bool CanUpdate;
    public override void OnEnable()
    {
        StartCoroutine(WaitSke());
    }
    IEnumerator WaitSke()
    {
        // Waits for the Spine component Ani to be assigned before touching its skeleton.
        yield return new WaitUntil(() => Ani);
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        Ani.state.SetAnimation(0, "aim", false);
        // The crosshair bone is stored along with its setup-pose local position in OldPosTarget.
        Target = Ani.Skeleton.FindBone("crosshare");
        OldPosTarget = Target.GetLocalPosition();

        StartCoroutine(Stand());
        CanUpdate = true;
    }
    public override void Init()
    {
        Rigd = GetComponent<Rigidbody2D>();
        BGController.Instance.Check.Add(this.transform);
        IsDie = false;
        int index = PlayerPrefs.GetInt("Idmap", 0);
        LvMin = DataController.Ins.LstLevelInfo[index].LvEMin;
        LvMax = DataController.Ins.LstLevelInfo[index].LvEMax;
        // Random.Range with ints excludes its max, hence LvMax+1, and the -1 makes the index
        // 0-based. For LvMin 2 and LvMax 4 the index is 1–3, 4–6 on difficulty 1 and 7–9 on
        // difficulty 2, so LstDataE1 needs entries up to LvMax+5.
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
        MaxHp = DataController.Ins.LstDataE1[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE1[lve].Damage;
        // Table speed is scaled down, so 3 becomes 2.01.
        Speed = DataController.Ins.LstDataE1[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE1[lve].Cooldown;
        Exp = DataController.Ins.LstDataE1[lve].Exp;
        NoHit = false;
        IsHited = false;
        TimeHited = 0;

        // Reset visual HP bar
        if (HpBarImg != null)
        {
            // Killing tweens first stops a fade left over from a previous life from overriding the
            // cleared colours.
            HpBarImg.DOKill();
            HpImg.DOKill();
            HpBarImg.color = Color.clear;
            HpImg.color = Color.clear;
            HpImg.transform.localScale = Vector3.one;
        }
        CanUpdate = false;
    }

    public override void Update()
    {
        base.Update();
        if (IsDie)
        {
            return;
        }
        if (!CanUpdate)
        {
            return;
        }
        // Priority order: the player in range means attack; otherwise a recent hit means attack;
        // otherwise move unless the Stand cycle is pausing.
        CheckPlayer(DataController.Ins.LstDataE1[lve].Target);
        if (!IsPlayer)
        {
            if (IsHited)
            {
                Attack();
            }
            else if (!IsStand)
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

    IEnumerator Stand()
    {
        IsStand = true;
        IsMove = false;
        PlayAnimation("stand", true);
        // The enemy stands for 2–3 s, may move for 2–5 s, then the cycle restarts itself.
        yield return new WaitForSeconds(Random.Range(2f, 3f));
        IsStand = false;
        yield return new WaitForSeconds(Random.Range(2f, 5f));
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
        if (DataController.Ins.LstDataE1[lve].Target)
        {
            Vector3 tar = Ani.transform.InverseTransformPoint(PlayerCrl.Ins.transform.position);
        }
        // Facing follows the player's side: to the right of the player gives scale 1 and Left
        // true, otherwise the enemy is mirrored.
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
        // Clearing IsMove makes PlayAnimMove replay the move animation once attacking stops.
        IsMove = false;
        float time = Time.time;
        // This is a strict cooldown on Time.time: with Cooldown 1.5 and a shot at 10.0, the next
        // shot needs a time past 11.5.
        if (time - LastShootTime > Cooldown)
        {
            LastShootTime = time;
            // Unity refuses to start a coroutine on an inactive object, hence the check.
            if (gameObject.activeInHierarchy) StartCoroutine(Shoot());
        }
    }

    IEnumerator Shoot()
    {
        PlayAnimation("attack", false);
        // The bullet appears 0.22 s after the attack animation starts.
        yield return new WaitForSeconds(0.22f);
        // With the table's Target flag set, the shot is aimed at TargetObj through GetAngle;
        // otherwise it is fixed at 0° when Left and 180° when not.
        if (DataController.Ins.LstDataE1[lve].Target)
        {
            if (Left)
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, 0), DmgE, 0, 0, default);
            }
            else
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, BasicMethod.GetAngle(BullPos.gameObject, TargetObj, 0), DmgE, 0, 0, default);
            }
        }
        else
        {
            if (Left)
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, Quaternion.Euler(0, 0, 0), DmgE, 0, 0, default);
            }
            else
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, Quaternion.Euler(0, 0, 180), DmgE, 0, 0, default);
            }
        }
        SoundController.Ins.PlaySound(SoundController.Ins.e1shoot);
    }
}

/*
 * A flying enemy that keeps a position beside and above the player and fires a three-bullet spread
 * on a repeating timer. Once the skeleton exists, WaitSke resets it, hooks the Spine event handler
 * and schedules Shoot, while Init reads its stats from the level tables. Shoot sets IsAtk and
 * plays "atk"; the animation's "atk" event calls SpawnBullet, which fires and clears IsAtk, so
 * Update stops moving and turning the enemy between those two points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class Enemy13 : ParentEnemy
{
    public bool IsSeePlayer;
    public Transform BullPos;
    public bool IsAtk;
    public bool IsMove;
    private void OnEnable()
    {
        StartCoroutine(WaitSke());
        IsAtk = false;
    }
    IEnumerator WaitSke()
    {
        // Ani is compared through Unity's object-to-bool conversion, so this waits until the
        // skeleton reference is assigned and not destroyed.
        yield return new WaitUntil(() => Ani);
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        PlayAnimation("move", true);
        // Removing before adding leaves exactly one EventSkill subscription however many times
        // OnEnable runs.
        Ani.AnimationState.Event -= EventSkill;
        Ani.AnimationState.Event += EventSkill;
        // Cancels any earlier repeating Shoot so only one schedule is active; the repeat rate is
        // the Cooldown value at this moment.
        CancelInvoke();
        InvokeRepeating("Shoot", 4f, Cooldown);
    }
    public override void Init()
    {
        CancelInvoke();
        this.transform.DOKill();
        Rigd = GetComponent<Rigidbody2D>();
        BGController.Instance.Check.Add(transform);
        IsDie = false;
        var IdMap = PlayerPrefs.GetInt("Idmap", 0);
        LvMin = DataController.Ins.LstLevelInfo[IdMap].LvEMin;
        LvMax = DataController.Ins.LstLevelInfo[IdMap].LvEMax;
        // Random.Range with ints excludes the upper bound, hence LvMax + 1; the minus 1 makes it a
        // zero-based table index. Example: LvMin 2, LvMax 4 gives 2..4, index 1..3, and difficulty
        // 1 shifts it to 4..6.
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
        MaxHp = DataController.Ins.LstDataE13[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE13[lve].Damage;
        Speed = DataController.Ins.LstDataE13[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE13[lve].Cooldown;
        Exp = DataController.Ins.LstDataE13[lve].Exp;
        NoHit = false;
        IsHited = false;
        TimeHited = 0;
        // Bars are hidden by making them transparent and the fill is reset to full, cancelling any
        // fade still running.
        if (HpBarImg != null)
        {
            HpBarImg.DOKill();
            HpImg.DOKill();
            HpBarImg.color = Color.clear;
            HpImg.color = Color.clear;
            HpImg.transform.localScale = Vector3.one;
        }
        IsDie = false;
        Hp = MaxHp;
        NoHit = false;
    }
    void EventSkill(TrackEntry trackentry, Spine.Event e)
    {
        if (e.Data.Name == "atk")
        {
            SpawnBullet();
        }
    }
    public override void Update()
    {
        if (IsDie)
        {
            return;
        }
        // Player bullets are only checked while the enemy is within 4.6 units above or below the
        // camera centre.
        if (transform.position.y < Camera.main.transform.position.y + 4.6f && transform.position.y > Camera.main.transform.position.y - 4.6f)
        {
            CheckBulletPlayer();
        }
        if (TimeHited > 0)
        {
            TimeHited -= Time.deltaTime;
        }
        else
        {
            IsHited = false;
        }
        // While an attack is playing the enemy neither moves nor turns.
        if (IsAtk)
        {
            return;
        }
        var step = 1f * Time.deltaTime;
        float dis = (transform.position - PlayerCrl.Ins.transform.position).magnitude;
        // Farther than 4 units it flies at 1 unit per second toward a point 4 units to the
        // player's side it is on and 2 units up; within 4 units it stops. IsMove keeps the looping
        // animation from restarting every frame.
        if (dis > 4)
        {
            if (transform.position.x >= PlayerCrl.Ins.transform.position.x)
            {
                transform.position = Vector3.MoveTowards(transform.position, PlayerCrl.Ins.transform.position + new Vector3(4, 2), step);
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, PlayerCrl.Ins.transform.position + new Vector3(-4, 2), step);
            }
            if (!IsMove)
            {
                IsMove = true;
                PlayAnimation("move", true);
            }
        }
        else
        {
            if (IsMove)
            {
                IsMove = false;
                PlayAnimation("idle", true);
            }
        }
        if (transform.position.x > PlayerCrl.Ins.transform.position.x)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }
    }
    public void Shoot()
    {
        IsAtk = true;
        PlayAnimation("atk", false);
    }
    public void SpawnBullet()
    {
        // Three bullets leave BullPos up-right, straight up and up-left, each with its own
        // rotation and vector.
        PoolManager.Ins.CreatBullE((int)ObjectType.BulletE13, BullPos.position, Quaternion.Euler(0, 0, 30), DmgE, 0, 0, new Vector3(5, 5, 0));
        PoolManager.Ins.CreatBullE((int)ObjectType.BulletE13, BullPos.position, Quaternion.Euler(0, 0, 90), DmgE, 0, 0, new Vector3(0, 5, 0));
        PoolManager.Ins.CreatBullE((int)ObjectType.BulletE13, BullPos.position, Quaternion.Euler(0, 0, -30), DmgE, 0, 0, new Vector3(-5, 5, 0));
        // Returns to the loop matching the current movement state before clearing IsAtk so Update
        // resumes.
        if (IsMove)
        {
            PlayAnimation("move", true);
        }
        else
        {
            PlayAnimation("idle", true);
        }
        IsAtk = false;
    }
}

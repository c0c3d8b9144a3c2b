/*
 * Runs an enemy that patrols back and forth along the LstPoints path with a DOTween tween and
 * fires while the player stays in its PosCheckPlayer box. Init schedules StartPath and a Shoot
 * call once per second. Shoot only starts the attack animation; the bullet is spawned in
 * EventSkill when the Spine animation raises an "atk" event. Update works out facing from
 * movement, and that facing sets the bullet's rotation.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Enemy7 : ParentEnemy
{
    [Header("---------- Enemy 1 -----------")]
    public bool IsSeePlayer;
    public float SzCheckPlayerX;
    public float SzCheckPlayerY;
    public Transform PosCheckPlayer;
    public Vector3 OldPos;
    public Transform BullPos;
    public override void Init()
    {
        // Cancelling invokes and tweens first keeps a reused object from running a second Shoot
        // schedule or an old path tween.
        CancelInvoke();
        transform.DOKill();
        Rigd = GetComponent<Rigidbody2D>();
        BGController.Instance.Check.Add(transform);
        IsDie = false;

        int idmap = PlayerPrefs.GetInt("Idmap", 0);
        LvMin = DataController.Ins.LstLevelInfo[idmap].LvEMin;
        LvMax = DataController.Ins.LstLevelInfo[idmap].LvEMax;
        lve = UnityEngine.Random.Range(LvMin, LvMax + 1) - 1;
        int diff = PlayerPrefs.GetInt("Difficult", 0);
        if (diff == 1) lve += 3;
        else if (diff == 2) lve += 6;



        // Dòng này phải luôn luôn có, nếu có logic boss thì chỉnh ở đây!
        MaxHp = DataController.Ins.LstDataE7[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE7[lve].Damage;
        Speed = DataController.Ins.LstDataE7[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE7[lve].Cooldown;
        Exp = DataController.Ins.LstDataE7[lve].Exp;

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
        IsDie = false;
        Hp = MaxHp;
        NoHit = false;
        Invoke("StartPath", 0.1f);
        InvokeRepeating("Shoot", 0f, 1f);
        PlayAnimation("move", true);
        // Removing the handler before adding it keeps exactly one subscription, however often Init
        // runs.
        Ani.AnimationState.Event -= EventSkill;
        Ani.AnimationState.Event += EventSkill;
    }
    void EventSkill(Spine.TrackEntry trackentry, Spine.Event e)
    {
        if (e.Data.Name == "atk")
        {

            // The exact comparisons hold because Update only ever writes scale x as 1 or -1. Scale
            // 1 fires at 0 degrees and -1 at 180.
            if (transform.localScale.x == 1)
            {
                PoolManager.Ins.CreatBullE(6, BullPos.position, Quaternion.Euler(0, 0, 0), DmgE, 0, 0, default);
            }
            else if (transform.localScale.x == -1)
            {
                PoolManager.Ins.CreatBullE(6, BullPos.position, Quaternion.Euler(0, 0, 180), DmgE, 0, 0, default);
            }
            SoundController.Ins.PlaySound(SoundController.Ins.e8shoot, 1);

        }
    }


    public void StartPath()
    {
        Vector3[] PointPath = LstPoints.ToArray();
        // This needs at least one point. The cast to Vector2 drops z, so the enemy starts at the
        // first point with z 0.
        transform.position = (Vector2)PointPath[0];
        float distance = 0;
        for (int i = 1; i < PointPath.Length; i++)
        {
            distance += Vector3.Distance(PointPath[i - 1], PointPath[i]);
        }
        // Dividing the total path length by 2 gives 2 units per second. Points (0,0), (3,4) and
        // (3,10) measure 5 + 6 = 11 and take 5.5 s each way, looping forever as a yoyo.
        float time = distance / 2;
        transform.DOKill();
        transform.DOPath(PointPath, time, PathType.Linear, PathMode.TopDown2D, 10, Color.white).SetOptions(closePath: false).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }


    public override void Update()
    {
        base.Update();
        // Moving right since the last frame gives scale -1; moving left or standing still gives 1.
        if (transform.position.x > OldPos.x)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        OldPos = transform.position;
        CheckSeePlayer();
    }

    public void CheckSeePlayer()
    {
        // IsSeePlayer is recomputed every frame, so shooting stops as soon as the player leaves
        // the box.
        RaycastHit2D hit = Physics2D.BoxCast(PosCheckPlayer.position, new Vector2(SzCheckPlayerX, SzCheckPlayerY), 1, Vector2.zero, 1f, PlayerMask);
        if (hit.collider != null)
        {
            IsSeePlayer = true;
        }
        else
        {
            IsSeePlayer = false;
        }
    }
    public override void OnDrawGizmosSelected()
    {

        base.OnDrawGizmosSelected();
        if (!ShowGiz) return;

        Gizmos.color = Color.yellow;
        Gizmos.DrawCube(PosCheckPlayer.position, new Vector3(SzCheckPlayerX, SzCheckPlayerY));
    }
    public void Shoot()
    {
        if (!IsSeePlayer) return;
        StartCoroutine(PlayTwoAnimationLoop("attack", "move", 0.4f));
    }

    private void OnDisable()
    {
    }

}

/*
 * Drives a wandering enemy that alternates between standing and moving, and patrols while the
 * player is not detected. OnEnable starts the Stand loop at once without waiting for the skeleton.
 * Update runs CheckPlayer with the table's Target flag, then patrols with CheckMove whenever
 * IsPlayer is false and Stand is not holding it. Init picks a level row the same way as the other
 * enemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

public class Enemy18 : ParentEnemy
{
    public float LastShootTime; // Time the enemy last shot.
    public bool IsStand;
    public bool IsMove;
    public bool IsAtk;
    public bool IsHit;
    public Transform BullPos;
    public float Firerate = 1;

    public override void OnEnable()
    {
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

        MaxHp = DataController.Ins.LstDataE18[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE18[lve].Damage;
        Speed = DataController.Ins.LstDataE18[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE18[lve].Cooldown;
        Exp = DataController.Ins.LstDataE18[lve].Exp;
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
        // The Target flag comes from the row chosen in Init, so Init must have set lve before the
        // first Update.
        CheckPlayer(DataController.Ins.LstDataE18[lve].Target);
        if (!IsPlayer)
        {
            if (IsStand) return;
            CheckMove();
            PlayAnimMove();
        }
    }

    /// <summary>
    /// Stands 2 to 3 s, then frees movement for 2 to 5 s and restarts itself; clearing IsMove makes
    /// PlayAnimMove replay "move" afterwards.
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
        // Only the switch into moving starts the loop, so the clip is not restarted every frame.
        if (!IsMove)
        {
            IsMove = true;
            PlayAnimation("move", true);
        }
    }
}

/*
 * Drives an enemy that walks until a player bullet hits it and then goes into a timed rage. Update
 * skips base.Update and runs its own box-cast hit check on PosRay. A hit deals damage through
 * BullPlayerHit and triggers Angry, which plays a hit and windup sequence and then sprints at six
 * times speed for 8 seconds before returning to normal walking.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Enemy11 : ParentEnemy
{
    public float LastShootTime;
    public bool IsStand;
    public bool IsMove;
    /// <summary>
    /// True only during the 8 s sprint; while angry but not sprinting, Update does not call
    /// CheckMove.
    /// </summary>
    public bool IsMoveFast;
    public bool IsAtk;
    public bool IsHit;
    public bool IsAngry;
    public float Firerate = 1f;
    public Transform BullPos;
    public override void Init()
    {
        Rigd = GetComponent<Rigidbody2D>();
        BGController.Instance.Check.Add(this.transform);
        IsDie = false;
        int index = PlayerPrefs.GetInt("Idmap", 0);
        LvMin = DataController.Ins.LstLevelInfo[index].LvEMin;
        LvMax = DataController.Ins.LstLevelInfo[index].LvEMax;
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
        MaxHp = DataController.Ins.LstDataE11[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE11[lve].Damage;
        Speed = DataController.Ins.LstDataE11[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE11[lve].Cooldown;
        Exp = DataController.Ins.LstDataE11[lve].Exp;
        NoHit = false;
        IsHited = false;
        TimeHited = 0;

        // Reset visual HP bar
        if (HpBarImg != null)
        {
            HpBarImg.DOKill();
            HpImg.DOKill();
            HpBarImg.color = Color.clear;
            HpImg.color = Color.clear;
            HpImg.transform.localScale = Vector3.one;
        }
        IsAngry = false;
        IsMoveFast = false;
        // Speed is forced to 1 after the table value, so walking speed does not depend on the
        // rolled level.
        Speed = 1;
    }
    public override void Update()
    {
        if (IsDie)
        {
            return;
        }
        // One player bullet per frame is detected, damages the enemy and is deactivated so it
        // cannot hit twice.
        RaycastHit2D hit1 = Physics2D.BoxCast(PosRay.position, new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, PlayerBullMask);
        if (hit1.collider != null)
        {
            PlayerBullet bullet = hit1.collider.GetComponent<PlayerBullet>();
            BullPlayerHit(bullet.Dmg);
            // A hit during rage does not restart it, because Angry returns early while IsAngry is
            // true.
            Angry();
            hit1.collider.gameObject.SetActive(false);
        }
        if (!IsAngry)
        {
            CheckMove();
            PlayAnimMove();
        }
        else
        {
            if (IsMoveFast) CheckMove();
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

    public void Angry()
    {
        if (!IsAngry)
        {
            IsAngry = true;
            IsMove = false;
            CallCoroutine(AngryCoroutine());
        }
    }
    IEnumerator AngryCoroutine()
    {
        // Timeline: the hit animation plays, move-attack1 starts at 0.2 s, and the run-attack2
        // sprint starts at 1.2 s.
        PlayAnimation("hit", false);
        yield return new WaitForSeconds(0.2f);
        PlayAnimation("move-attack1", true);
        SoundController.Ins.PlaySound(SoundController.Ins.e4shoot);
        yield return new WaitForSeconds(1);
        PlayAnimation("run-attack2", true);

        IsMoveFast = true;
        // Speed goes from 1 to 6 for the sprint. Dividing by 6 afterwards restores it to 1,
        // assuming nothing else changed it meanwhile.
        Speed *= 6f;
        yield return new WaitForSeconds(8);
        IsMoveFast = false;
        IsAngry = false;
        Speed /= 6f;
    }
}

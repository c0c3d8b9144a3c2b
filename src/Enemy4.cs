/*
 * Runs a ground enemy that patrols until a player bullet touches it, then flinches, plays an
 * attack animation with a shot sound, and charges fast before it goes back to patrolling. Init
 * rolls a level from the map's range and the difficulty, then loads that table row's stats. Update
 * checks for bullets each frame, and the IsAngry and IsMoveFast flags that AngryCoroutine sets
 * decide whether the enemy moves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;

public class Enemy4 : ParentEnemy
{
    [Header("---------- Enemy 1 -----------")]
    public float LastShootTime = 0f;
    public bool IsStand;
    public bool IsMove;
    public bool IsMoveFast;
    public bool IsAtk;
    public bool IsHit;
    public bool IsAngry;

    public Transform BullPos;
    public float Firerate = 1f;
   

    public override void Init()
    {
        Rigd = GetComponent<Rigidbody2D>();
        BGController.Instance.Check.Add(transform);
        IsDie = false;

        // Random.Range on ints excludes the upper bound, so the roll covers LvMin to LvMax, and
        // the minus one makes it a zero-based row. LvMin 2 and LvMax 4 give rows 1 to 3, and
        // difficulty 1 shifts these to rows 4 to 6.
        int idmap = PlayerPrefs.GetInt("Idmap", 0);
        LvMin = DataController.Ins.LstLevelInfo[idmap].LvEMin;
        LvMax = DataController.Ins.LstLevelInfo[idmap].LvEMax;
        lve = UnityEngine.Random.Range(LvMin, LvMax + 1) - 1;
        int diff = PlayerPrefs.GetInt("Difficult", 0);
        if (diff == 1) lve += 3;
        else if (diff == 2) lve += 6;

        MaxHp = DataController.Ins.LstDataE4[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE4[lve].Damage;
        Speed = DataController.Ins.LstDataE4[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE4[lve].Cooldown;
        Exp = DataController.Ins.LstDataE4[lve].Exp;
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
        IsAngry = false;
        IsMoveFast = false;
        // Speed ends at 1 whatever the row gave. AngryCoroutine scales it from here, to 6 during
        // the charge and back to 1.
        Speed = 1f;
    }


    public override void Update()
    {
        if (IsDie) return;

        // A zero direction makes this an overlap test of the SizeX by SizeY box at PosRay. The
        // bullet is switched off after hitting so it isn't counted again next frame.
        RaycastHit2D hitBull = Physics2D.BoxCast(PosRay.position,
            new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, PlayerBullMask);
        if (hitBull.collider != null)
        {
            BullPlayerHit(hitBull.collider.GetComponent<PlayerBullet>().Dmg);
            Angry();
            hitBull.collider.gameObject.SetActive(false);
        }

        // While angry but not yet charging, for about 1.2 s of flinch and attack animation, the
        // enemy stands still.
        if (!IsAngry)
        {
            
            CheckMove();
            PlayAnimMove();
        }
        else
        {
            if (IsMoveFast)
            {
                CheckMove();
            }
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
            // Clearing IsMove lets PlayAnimMove restart the move loop once the anger ends. Hits
            // during anger don't restart the sequence.
            IsMove = false;
            CallCoroutine(AngryCoroutine());
        }
        
    }
    IEnumerator AngryCoroutine()
    {
        PlayAnimation("hit", false);
        yield return new WaitForSeconds(0.2f);
        PlayAnimation("move-attack1", true);
        SoundController.Ins.PlaySound(SoundController.Ins.e4shoot, 1);
        yield return new WaitForSeconds(1f);
        PlayAnimation("run-attack2", true);
        IsMoveFast = true;
        Speed *= 6;
        yield return new WaitForSeconds(8f);
        IsMoveFast = false;
        IsAngry = false;
        Speed /= 6;
    }


}

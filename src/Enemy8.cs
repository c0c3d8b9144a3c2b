/*
 * Runs a boss-like ground enemy that alternates between standing and patrolling and backs away
 * from the player briefly after each bullet hit. OnEnable starts the Stand cycle, and
 * CheckBulletPlayer sets IsHit with its TimeDown timer. Update reads IsStand, IsHit and IsPlayer
 * to choose between idling, patrolling through CheckMove and retreating. The damage overrides
 * clamp Hp at zero, update the bar, kill the enemy at zero and otherwise open a one-second NoHit
 * window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;

public class Enemy8 : ParentEnemy
{
    [Header("---------- Enemy 8 -----------")]
    public float LastShootTime = 0f;
    public bool IsStand;
    public bool IsMove;
    public bool IsAtk;
    public bool IsHit;

    public Transform BullPos;
    public float Firerate = 1f;
    public float TimeDown;

    public override void OnEnable()
    {
        // Luôn cho Boss bắt đầu bằng đứng yên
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
        if (diff == 1) lve += 3;
        else if (diff == 2) lve += 6;

        

        // Dòng này phải luôn luôn có, nếu có logic boss thì chỉnh ở đây!
        MaxHp = DataController.Ins.LstDataE8[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE8[lve].Damage;
        Speed = DataController.Ins.LstDataE8[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE8[lve].Cooldown;
        Exp = DataController.Ins.LstDataE8[lve].Exp;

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
    }


    public override void Update()
    {
        base.Update();

        // IsHit takes priority over the stand and no-move guards, so a hit enemy retreats even
        // mid-stand.
        if (!IsHit)
        {
            if (!IsPlayer)
            {
                if (IsStand) return;
                if (IsNomove) return;
                CheckMove();
                PlayAnimMove();

            }
        }
        else
        {
            // The enemy faces the player, then steps away from it at a sixth of Speed. With the
            // player on the right, Left is false and the step goes along Vector3.left.
            if (PlayerCrl.Ins.transform.position.x > transform.position.x)
            {
                Left = false;
                transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                Left = true;
                transform.localScale = new Vector3(1, 1, 1);
            }
            if (Left)
            {
                // chạy sang bên phải
                transform.Translate(Vector3.right * (Speed /6) * Time.deltaTime);
                
            }
            else
            {
                // chạy sang bên trái
                transform.Translate(Vector3.left * (Speed / 6) * Time.deltaTime);
                
            }
        }    
    }

    public override void CheckBulletPlayer()
    {
        // TimeDown falls by a fixed 0.02 per call, not by elapsed time, so the 0.5 set on a hit
        // clears IsHit after 25 calls.
        TimeDown -= 0.02f;
        if(TimeDown <= 0)
        {
            IsHit = false;
        }    
        RaycastHit2D hitBull = Physics2D.BoxCast(PosRay.position,
            new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, PlayerBullMask);
        if (hitBull.collider != null)
        {
            BullPlayerHit(hitBull.collider.GetComponent<PlayerBullet>().Dmg);
            hitBull.collider.gameObject.SetActive(false);
            IsHit = true;
            TimeDown = 0.5f;  
        }

        
    }



    public override void BullPlayerHit(float dmg)
    {
        // A gun kill sets IsDieGun and IsDie before Die, and the early return keeps a dead enemy
        // from being hit again.
        if (IsDie) return;
        Hp -= dmg;
        if (Hp <= 0) Hp = 0;
        SetHpBar();
        if (Hp <= 0)
        {
            IsDieGun = true;
            IsDie = true;
            Die();
            return;
        }
        StartCoroutine(CheckNoHit());
    }

    public override void PlayerMeleeHit(float dmg)
    {
        // Melee has no IsDie check and doesn't set IsDieGun. A surviving enemy is pushed with a
        // force of 150 away from the player's side.
        Hp -= dmg;
        if (Hp <= 0) Hp = 0;
        SetHpBar();
        if (Hp <= 0)
        {
            Die();
            return;
        }

        StartCoroutine(CheckNoHit());

        if (PlayerCrl.Ins.transform.position.x < transform.position.x)
            Rigd.AddForce(new Vector2(150, 0));
        else
            Rigd.AddForce(new Vector2(-150, 0));
    }


    IEnumerator CheckNoHit()
    {
        // A hit during an open window doesn't extend it; the coroutine just ends.
        if (!NoHit)
        {
            NoHit = true;
            yield return new WaitForSeconds(1);
            NoHit = false;
        }
    }

    /// <summary>
    /// Coroutine che động làm Boss đứng yên một lúc ngẫu nhiên
    /// </summary>
    public System.Collections.IEnumerator Stand()
    {
        IsStand = true;
        IsMove = false;
        PlayAnimation("stand", true);
        // The enemy stands for 2 to 3 s, then may move for 2 to 5 s before a new Stand coroutine
        // repeats the cycle. Clearing IsMove lets PlayAnimMove restart the move loop when standing
        // ends.
        yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 3f));
        IsStand = false;
        yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 5f));
        StartCoroutine(Stand());
    }



    /// <summary>
    /// Chỉ gọi animation move nếu chưa move
    /// </summary>
    public void PlayAnimMove()
    {
        // Checking IsMove first keeps the looping move animation from restarting every frame.
        if (!IsMove)
        {
            IsMove = true;
            PlayAnimation("move", true);
        }
    }
}

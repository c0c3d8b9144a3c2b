/*
 * Runs a flying suicide enemy that drifts left until the player enters its PosCheckPlayer box,
 * then falls under gravity, lands, crawls for a few seconds and explodes. Each frame Update runs
 * the checks in order and chooses behaviour from the flags. Not grounded and not seeing the player
 * means flight, seeing the player means falling and ground checks, and grounded means walking
 * while IsMove is set. Every ending goes through Explode and Boom, which damage a player in range,
 * remove the enemy from BGController's list and deactivate it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;

public class Enemy6 : ParentEnemy
{
    [Header("---------- Enemy 1 -----------")]
    public bool IsFly;
    public bool IsSeePlayer;
    public bool IsGround;
    public bool IsMove;
    public LayerMask LayerActive;
    public float SzCheckPlayerX;
    public float SzCheckPlayerY;
    public Transform PosCheckPlayer;
    public Vector3 PosPlayer;
    public Transform PosCheckGround;

    public override void Init()
    {
        // Clearing invokes, coroutines and tweens first keeps a reused object from finishing an
        // earlier landing sequence or pending Explode.
        CancelInvoke();
        StopAllCoroutines();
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
        MaxHp = DataController.Ins.LstDataE6[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE6[lve].Damage;
        Speed = DataController.Ins.LstDataE6[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE6[lve].Cooldown;
        Exp = DataController.Ins.LstDataE6[lve].Exp;

        NoHit = false;
        IsHited = false;
        TimeHited = 0;
        IsGround = false;
        IsSeePlayer = false;
        // The enemy starts with no gravity and the capsule off, so it flies through things;
        // TiepDat turns both back on after landing.
        IsFly = true;
        IsMove = false;
        GetComponent<Rigidbody2D>().gravityScale = 0;

        if (HpBarImg != null)
        {
            HpBarImg.DOKill();
            HpImg.DOKill();
            HpBarImg.color = Color.clear;
            HpImg.color = Color.clear;
            HpImg.transform.localScale = Vector3.one;
        }
      
        GetComponent<Rigidbody2D>().gravityScale = 0;
        GetComponent<CapsuleCollider2D>().enabled = false;
        
        PlayAnimation("fly", true);

    }


    public override void Update()
    {
        base.Update();
        // Touching the player's body with the PosRay box detonates the enemy at once, in any
        // phase.
        CheckPlayer();
        CheckFly();
        CheckSeePlayer();
        if (!IsGround)
        {
            if (!IsSeePlayer)
            {
                if (IsFly)
                {
                    transform.Translate(Vector3.left * Speed * Time.deltaTime);
                }
            }
            else
            {
                // Gravity stays on from the first sighting. CheckGround then waits until the
                // falling body rests on ground at or below the player's recorded height.
                GetComponent<Rigidbody2D>().gravityScale = 1;
                CheckGround();
            }
        }
        else
        {
            if (IsMove)
            {
                Move();
            }
        }

    }


    public void CheckPlayer()
    {
        RaycastHit2D hit = Physics2D.BoxCast(PosRay.position, new Vector2(SizeX, SizeY), 1, Vector2.zero, 1f, PlayerMask);
        if (hit.collider != null)
        {
            Die2();
        }
    }

    public override void Die()
    {
        // When killed by damage, it shows its Exp above itself and runs the gun-kill check before
        // exploding; Die2 skips both steps.
        GameObject txt = Instantiate(PoolManager.Ins.TxtExp, transform.position + new Vector3(0, 1), transform.rotation);
        txt.GetComponent<TextMesh>().text = Exp + "";
        CheckGunKill();
        Explode();
    }
    public override void Die2()
    {
        Explode();
        
    }
    public void CheckFly()
    {
        RaycastHit2D hit = Physics2D.BoxCast(PosRay.position, new Vector2(SizeX, SizeY), 1, Vector2.zero, 1f, LayerActive);
        if (hit.collider != null && !IsFly)
        {
            IsFly = true;
        }
    }

    public void CheckSeePlayer()
    {
        RaycastHit2D hit = Physics2D.BoxCast(PosCheckPlayer.position, new Vector2(SzCheckPlayerX, SzCheckPlayerY), 1, Vector2.zero, 1f, PlayerMask);
        // Only the first sighting counts: PosPlayer keeps the player's position from that frame
        // and ignores later movement.
        if (hit.collider != null && !IsSeePlayer)
        {
            IsSeePlayer = true;
            PosPlayer = hit.collider.transform.position;
        }
    }

    public void CheckGround()
    {
        RaycastHit2D hit = Physics2D.BoxCast(PosCheckGround.position, new Vector2(0.1f, 0.05f), 1, Vector2.zero, 1f, GroundMask);
        // A 0.1 by 0.05 box at PosCheckGround finds the floor. The height test lets the enemy fall
        // past ground above where the player stood. Once IsGround is set, Update stops calling
        // this.
        if (hit.collider != null && transform.position.y <= PosPlayer.y)
        {
            IsGround = true;
            // StartCoroutine can't run on an inactive object.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(TiepDat());
            }

        }


    }


    IEnumerator TiepDat()
    {
        GetComponent<Rigidbody2D>().gravityScale = 1;
        GetComponent<CapsuleCollider2D>().enabled = true; 
        PlayAnimation("ground", false);
        // The landing clip plays at 1.5 speed for 0.667 s before the walk begins.
        Ani.timeScale = 1.5f;
        yield return new WaitForSeconds(0.667f);
        Ani.timeScale = 1f;
        PlayAnimation("move", true);
        IsMove = true;

        yield return new WaitForSeconds(4f);
        IsMove = false; 
        PlayAnimation("idle", true);
        // From landing to detonation takes about 0.667 + 4 + 1 = 5.7 s, unless the enemy touches
        // the player first.
        Invoke(nameof(Explode), 1);
    }

    public void Explode()
    {
        // The circle of radius Rad at PosRay is the blast. Only a collider tagged Player takes
        // damage, and Boom runs whether or not anything was hit.
        RaycastHit2D hit = Physics2D.CircleCast(PosRay.position, Rad, Vector2.zero, 1, PlayerMask);
        if (hit.collider != null)
        {
            if (hit.collider.tag == "Player")
            {
                PlayerCrl.Ins.EnemyHit(DmgE);
            }

        }
        Boom();
    }

    public void Boom()
    {
        PoolManager.Ins.CreatEffNew(2, transform.position, default);
        if (BGController.Instance)
        {
            BGController.Instance.Check.Remove(transform);
        }
        Gate = null;
        // Cancels any TiepDat walk or Explode still queued for this object.
        StopAllCoroutines();
        CancelInvoke();
        SoundController.Ins.PlaySound(SoundController.Ins.e6die, 1);
        gameObject.SetActive(false);
    }

    public void Move()
    {
        // Three rays from Top, Mid and Bot look RayDistance ahead in the facing direction against
        // WallMask. Any hit flips Left, and the step below already goes the new way in the same
        // frame.
        if (Left)
        {
            RaycastHit2D hitTop = Physics2D.Raycast(Top.position, Vector2.left, RayDistance, WallMask);
            Debug.DrawRay(Top.position, Vector2.left * RayDistance, Color.green);
            RaycastHit2D hitMid = Physics2D.Raycast(Mid.position, Vector2.left, RayDistance, WallMask);
            Debug.DrawRay(Mid.position, Vector2.left * RayDistance, Color.green);
            RaycastHit2D hitBot = Physics2D.Raycast(Bot.position, Vector2.left, RayDistance, WallMask);
            Debug.DrawRay(Bot.position, Vector2.left * RayDistance, Color.green);
            if (hitTop.collider != null || hitMid.collider != null || hitBot.collider != null)
            {
                Left = !Left;
            }
        }
        else
        {
            RaycastHit2D hitR = Physics2D.Raycast(Top.position, Vector2.right, RayDistance, WallMask);
            Debug.DrawRay(Top.position, Vector2.right * RayDistance, Color.green);
            RaycastHit2D hitRM = Physics2D.Raycast(Mid.position, Vector2.right, RayDistance, WallMask);
            Debug.DrawRay(Mid.position, Vector2.right * RayDistance, Color.green);
            RaycastHit2D hitRB = Physics2D.Raycast(Bot.position, Vector2.right, RayDistance, WallMask);
            Debug.DrawRay(Bot.position, Vector2.right * RayDistance, Color.green);
            if (hitR.collider != null || hitRM.collider != null || hitRB.collider != null)
            {
                Left = !Left;
            }
        }

         
        if (Left)
        {
            transform.Translate(Vector3.left * Speed * Time.deltaTime);
            // Scale x 1 faces left and -1 faces right.
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            transform.Translate(Vector3.right * Speed * Time.deltaTime);
            transform.localScale = new Vector3(-1, 1, 1);
        }

    }


    public override void OnDrawGizmosSelected()
    {

        base.OnDrawGizmosSelected();
        if (!ShowGiz) return;

        Gizmos.color = Color.yellow;
        Gizmos.DrawCube(PosCheckPlayer.position, new Vector3(SzCheckPlayerX, SzCheckPlayerY));

        // Blue marks the ground probe, and the grey sphere shows the blast radius.
        Gizmos.color = Color.blue;
        Gizmos.DrawCube(PosCheckGround.position, new Vector3(0.1f, 0.05f));


        Gizmos.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        Gizmos.DrawSphere(PosRay.position, Rad);
    }



}

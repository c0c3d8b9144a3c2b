/*
 * Drives a melee enemy that patrols between walls and ledges, chases the player once they enter a
 * wide sight box, and stabs when they are inside a short reach box. Each frame, Update chooses
 * between patrol (CheckMoveE16) and chase-or-attack (Attack). PlayAnimMove starts a
 * StopTrue/StopFalse invoke chain that keeps rescheduling itself, and its Stop flag makes the
 * movement stop-and-go. Stab only plays the "atk" clip; EventSkill deals the damage when the Spine
 * event of that name fires, so the hit lands on the animation's timing. Init picks a level row
 * from the data tables and copies its stats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

public class Enemy16 : ParentEnemy
{
    public float LastShootTime; // Time the enemy last shot.
    public bool IsStand;
    public bool IsMove;
    public bool IsAtk;
    public bool IsHit;
    public Transform BullPos;
    public GameObject Tar;
    /// <summary>
    /// Set on every Attack call from the short 1.5 by 0.8 box; true means the player is within
    /// stabbing reach.
    /// </summary>
    public bool CanAtk;
    /// <summary>
    /// True during the paused part of the stop-and-go cycle: patrol in Update returns early, and
    /// Attack still turns to face the player but skips the step.
    /// </summary>
    public bool Stop;
    public float Firerate = 1;

    public override void OnEnable()
    {
        StartCoroutine(WaitSke());
    }

    IEnumerator WaitSke()
    {
        // WaitUntil uses the Unity object's truth test, so setup waits until the Ani reference is
        // assigned and alive before it touches the skeleton.
        yield return new WaitUntil(() => Ani);
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        PlayAnimation("move", true);
        // Removing the handler before adding it keeps a single EventSkill subscription, even
        // though this runs on every enable.
        Ani.AnimationState.Event -= EventSkill;
        Ani.AnimationState.Event += EventSkill;
        // Shows the normal "non" attachment; StartNoHit swaps it briefly for the hit version.
        Ani.Skeleton.SetAttachment("non", "non");
    }

    void EventSkill(Spine.TrackEntry trackentry, Spine.Event e)
    {
        if (e.Data.Name == "atk")
        {
            // An "atk" event checks a 1 by 1.4 box at BullPos; the zero direction makes the cast
            // just an overlap test at that spot. Damage is DmgE minus the player's Defend, for
            // example 20 - 5 = 15.
            var hit1 = Physics2D.BoxCast(BullPos.position, new Vector2(1, 1.4f), 1, Vector2.zero, 1, PlayerMask);
            if (hit1.collider != null)
            {
                PlayerCrl.Ins.EnemyHit(DmgE - PlayerCrl.Ins.Defend);
            }
        }
    }

    public override void Init()
    {
        Rigd = GetComponent<Rigidbody2D>();
        BGController.Instance.Check.Add(transform);
        IsDie = false;
        int idmap = PlayerPrefs.GetInt("Idmap", 0);
        LvMin = DataController.Ins.LstLevelInfo[idmap].LvEMin;
        LvMax = DataController.Ins.LstLevelInfo[idmap].LvEMax;
        // Int Random.Range excludes its max, so LvMax + 1 makes the pick inclusive, and the - 1
        // turns the level into a list index. With LvMin 2 and LvMax 4 the index is 1 to 3, and
        // difficulty 2 shifts it to 7 to 9. LstDataE16 therefore needs at least LvMax + 6 rows for
        // that setting.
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

        MaxHp = DataController.Ins.LstDataE16[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE16[lve].Damage;
        // Table speed is scaled to two thirds; for example, 3 becomes 2.01 units per second.
        Speed = DataController.Ins.LstDataE16[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE16[lve].Cooldown;
        Exp = DataController.Ins.LstDataE16[lve].Exp;
        NoHit = false; IsHited = false; TimeHited = 0f;

        if (HpBarImg != null)
        {
            // Kills any running tweens on the bar before forcing it hidden and at full scale, so
            // an old fade or shrink cannot overwrite the reset.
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
        // Wide 12 by 0.8 sight box at PosRay; the yellow gizmo draws the same size.
        var hit1 = Physics2D.BoxCast(PosRay.position, new Vector2(12, 0.8f), 0, Vector2.zero, 1, PlayerMask);
        if (hit1.collider != null)
        {
            IsPlayer = true;
        }
        else
        {
            IsPlayer = false;
        }
        // If the player is not seen and the enemy was not recently hit, it patrols. If it was
        // recently hit or the player is seen, it runs Attack, so a hit from out of sight still
        // makes it chase.
        if (!IsPlayer)
        {
            if (!IsHited)
            {
                // Standing, or the paused part of the stop-and-go cycle, skips both the movement
                // and the move animation.
                if (IsStand) return;
                if (Stop) return;
                CheckMoveE16();
                PlayAnimMove();
            }
            else
            {
                Attack();
            }
        }
        else
        {
            Attack();
        }
    }

    public override IEnumerator StartNoHit()
    {
        // The guard keeps overlapping hits from stacking flashes; a new flash can start only after
        // the full 0.2 s cycle ends.
        if (NoHit) yield break;
        NoHit = true;
        Ani.Skeleton.SetAttachment("non", "non-hit");
        yield return new WaitForSeconds(0.1f);
        Ani.Skeleton.SetAttachment("non", "non");
        yield return new WaitForSeconds(0.1f);
        NoHit = false;
    }

    /// <summary>
    /// Patrol step: casts down just ahead (RayDistance in the facing direction) to look for ground,
    /// then casts three horizontal rays from Top, Mid and Bot to look for walls. A wall reverses
    /// direction and caches the wall's position, preferring Top, then Mid, then Bot. No ground
    /// ahead reverses at the ledge and caches the enemy's own position. The step is then taken in
    /// the resulting direction in the same frame.
    /// </summary>
    public void CheckMoveE16()
    {
        if (Left)
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position + new Vector3(-RayDistance, 0), Vector2.down, GroundDistance, GroundMask);
            // Debug rays draw only in the editor's Scene view and do not affect the checks.
            Debug.DrawRay(transform.position + new Vector3(-RayDistance, 0), Vector2.down * GroundDistance, Color.green);
            if (hit.collider != null)
            {
                RaycastHit2D hit2 = Physics2D.Raycast(Top.position, Vector2.left, RayDistance, WallMask);
                Debug.DrawRay(Top.position, Vector2.left * RayDistance, Color.green);
                RaycastHit2D hit3 = Physics2D.Raycast(Mid.position, Vector2.left, RayDistance, WallMask);
                Debug.DrawRay(Mid.position, Vector2.left * RayDistance, Color.green);
                RaycastHit2D hit4 = Physics2D.Raycast(Bot.position, Vector2.left, RayDistance, WallMask);
                Debug.DrawRay(Bot.position, Vector2.left * RayDistance, Color.green);
                if (hit2.collider != null || hit3.collider != null || hit4.collider != null)
                {
                    Left = !Left;
                    if (hit2.collider != null)
                    {
                        CacheCheckGround = hit2.collider.transform.position;
                    }
                    else if (hit3.collider != null)
                    {
                        CacheCheckGround = hit3.collider.transform.position;
                    }
                    else if (hit4.collider != null)
                    {
                        CacheCheckGround = hit4.collider.transform.position;
                    }
                }
            }
            else
            {
                Left = !Left;
                CacheCheckGround = transform.position;
            }
        }
        else
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position + new Vector3(RayDistance, 0), Vector2.down, GroundDistance, GroundMask);
            Debug.DrawRay(transform.position + new Vector3(RayDistance, 0), Vector2.down * GroundDistance, Color.green);
            if (hit.collider != null)
            {
                RaycastHit2D hit2 = Physics2D.Raycast(Top.position, Vector2.right, RayDistance, WallMask);
                Debug.DrawRay(Top.position, Vector2.right * RayDistance, Color.green);
                RaycastHit2D hit3 = Physics2D.Raycast(Mid.position, Vector2.right, RayDistance, WallMask);
                Debug.DrawRay(Mid.position, Vector2.right * RayDistance, Color.green);
                RaycastHit2D hit4 = Physics2D.Raycast(Bot.position, Vector2.right, RayDistance, WallMask);
                Debug.DrawRay(Bot.position, Vector2.right * RayDistance, Color.green);
                if (hit2.collider != null || hit3.collider != null || hit4.collider != null)
                {
                    Left = !Left;
                    if (hit2.collider != null)
                    {
                        CacheCheckGround = hit2.collider.transform.position;
                    }
                    else if (hit3.collider != null)
                    {
                        CacheCheckGround = hit3.collider.transform.position;
                    }
                    else if (hit4.collider != null)
                    {
                        CacheCheckGround = hit4.collider.transform.position;
                    }
                }
            }
            else
            {
                Left = !Left;
                CacheCheckGround = transform.position;
            }
        }
        // Scale x of 1 faces left and -1 faces right; Attack uses the same mapping.
        if (Left)
        {
            transform.Translate(Vector3.left * Speed * Time.deltaTime);
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            transform.Translate(Vector3.right * Speed * Time.deltaTime);
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    public void Attack()
    {
        // Short 1.5 by 0.8 reach box, drawn red in the gizmos.
        var hit = Physics2D.BoxCast(PosRay.position, new Vector2(1.5f, 0.8f), 0, Vector2.zero, 1, PlayerMask);
        if (hit.collider != null)
        {
            CanAtk = true;
        }
        else
        {
            CanAtk = false;
        }
        if (!CanAtk)
        {
            // Out of reach: steps toward the player along x only, and turns to face them even
            // while Stop pauses the step.
            if (transform.position.x < PlayerCrl.Ins.transform.position.x)
            {
                if (!Stop)
                {
                    transform.Translate(Vector3.right * Speed * Time.deltaTime);
                }
                transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                if (!Stop)
                {
                    transform.Translate(Vector3.left * Speed * Time.deltaTime);
                }
                transform.localScale = new Vector3(1, 1, 1);
            }

            PlayAnimMove();
        }
        else
        {
            // Clearing IsMove lets the next PlayAnimMove replay "move" and restart the stop-and-go
            // chain after the stab.
            IsMove = false;
            float t = Time.time;
            // Cooldown gate: with Cooldown 2 and the last stab at 10 s, the next stab comes on the
            // first frame after 12 s.
            if ((t - LastShootTime) > Cooldown)
            {
                LastShootTime = t;
                Stab();
            }
        }
    }

    public void Stab()
    {
        // Plays the non-looping "atk" clip only; the damage check runs from EventSkill when the
        // clip fires its "atk" event.
        PlayAnimation("atk", false);
    }

    /// <summary>
    /// Idle loop: exits at once if the player is seen. Otherwise it idles 2 to 3 s, clears IsStand
    /// and Stop, waits another 2 to 5 s and starts itself again.
    /// </summary>
    IEnumerator Stand()
    {
        if (IsPlayer) yield break;
        IsStand = true;
        IsMove = false;
        PlayAnimation("idle", true);
        yield return new WaitForSeconds(UnityEngine.Random.Range(2.0f, 3.0f));
        IsStand = false;
        Stop = false;
        yield return new WaitForSeconds(UnityEngine.Random.Range(2.0f, 5.0f));
        StartCoroutine(Stand());
    }

    public void PlayAnimMove()
    {
        // Runs only on the switch into moving, so the looped clip and the invoke chain are not
        // restarted every frame.
        if (!IsMove)
        {
            IsMove = true;
            PlayAnimation("move", true);
            // Cancelling both pending calls leaves exactly one StopTrue/StopFalse chain running.
            CancelInvoke("StopTrue");
            CancelInvoke("StopFalse");
            Invoke("StopTrue", 0);
        }
    }

    public void StopTrue()
    {
        // Stops for 0.8 s, then StopFalse moves for 0.2 s and hands control back here, giving a
        // one-second stop-and-go cycle.
        Stop = true;
        Invoke("StopFalse", 0.8f);
    }

    public void StopFalse()
    {
        Stop = false;
        Invoke("StopTrue", 0.2f);
    }

    public override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();
        if (!ShowGiz) return;
        Gizmos.color = Color.yellow;
        // These boxes match the sight and reach casts in Update and Attack; change them together.
        Gizmos.DrawWireCube(PosRay.position, new Vector2(12, 0.8f));
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(PosRay.position, new Vector2(1.5f, 0.8f));
    }
}

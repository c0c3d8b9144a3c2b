/*
 * Runs a mini boss that stays hidden until its box overlaps a camera-stop layer. It then turns off
 * the follow camera, pans the view onto itself and starts a repeating attack cycle. Init reads
 * stats for a level index chosen by game mode and difficulty, and InitBoss puts the boss back
 * where the fight began. Skill dashes and then hands off to Skill1, which fires volleys, rockets
 * and sometimes a barrage before returning to Skill. HpPlayerCache holds the player's health at
 * each checkpoint, and the damage checks in Skill1 compare against it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine;
using Spine.Unity;
using Com.LuisPedroFonseca.ProCamera2D;

public class MiniBoss2 : ParentEnemy
{

    public GameObject Tar;
    public bool IsMove;
    public bool IsFast;
    public Transform BullPos;
    public LayerMask LayerStopCam;
    public bool IsStopCam;
    public bool IsSound;
    public Transform Pos1;
    public Transform Pos2;
    public Transform Pos3;
    public Transform Pos4;
    public bool IsStart;
    public float HpPlayerCache;
    public Vector3 OldPos;

    /// <summary>
    /// Volleys fired in the current Skill1 round; reset to zero at its start, and the loop stops at
    /// two.
    /// </summary>
    public int CountSkill1;

    private float projectileSpeed = 5f;
    private float accuracy = 10f;

    public override void OnEnable()
    {
        // Kept hidden until BossStart shows it; WaitSke resets the skeleton once Ani exists.
        GetComponent<MeshRenderer>().enabled = false;
        StartCoroutine(WaitSke());
    }

    public override void Init()
    {
        NoHitPlayer = true;
        GetComponent<MeshRenderer>().enabled = false;
        // Clears invokes, coroutines and tweens left from an earlier use so no old attack keeps
        // running.
        CancelInvoke();
        StopAllCoroutines();
        transform.DOKill();
        IsDie = false;
        Rigd = GetComponent<Rigidbody2D>();
        BGController.Instance.Check.Add(transform);
        int mode = PlayerPrefs.GetInt("Mode", 1);
        if (mode == 1) // Endless mode
        {
            int idMap = PlayerPrefs.GetInt("Idmap", 0);
            if (idMap == 0)
            {
                LvMin = DataController.Ins.LstLevelInfo[0].LvEMin;
                LvMax = DataController.Ins.LstLevelInfo[0].LvEMax;
            }
            else
            {
                LvMin = DataController.Ins.LstLevelInfo[idMap].LvEMin;
                LvMax = DataController.Ins.LstLevelInfo[idMap].LvEMax;
            }

            // Integer Random.Range excludes its upper bound, so the plus one lets LvMax be drawn
            // and the minus one makes a zero-based index. With LvMin 2 and LvMax 4, lve is 1, 2 or
            // 3, and difficulty 1 or 2 then adds 3 or 6.
            lve = Random.Range(LvMin, LvMax + 1) - 1;
            int difficult = PlayerPrefs.GetInt("Difficult", 0);
            if (difficult == 1)
            {
                lve = lve + 3;
            }
            else if (difficult == 2)
            {
                lve = lve + 6;
            }
        }
        else if (mode == 2)  // LevelMode
        {
            // Level mode draws index 7, 8 or 9, because the upper bound is exclusive.
            lve = Random.Range(7, 10);
        }
        MaxHp = DataController.Ins.LstDataM2[lve].HP;
        Hp = MaxHp;
        NoHit = false;

        IsStart = false;
        // Removing the handler before adding it leaves exactly one EventSkill subscription when
        // Init runs again.
        Ani.AnimationState.Event -= EventSkill;
        Ani.AnimationState.Event += EventSkill;
        IsMove = false;
        IsStopCam = false;
        Tar = PlayerCrl.Ins.gameObject;
        IsSound = false;
        DmgE = DataController.Ins.LstDataM2[lve].Damage1;
        Speed = DataController.Ins.LstDataM2[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataM2[lve].Cooldown;
        Exp = DataController.Ins.LstDataM2[lve].Exp;
        IsHited = false;
        TimeHited = 0;
        // When a bar is assigned, it is faded to clear and set back to full scale.
        if (HpBarImg != null)
        {
            HpBarImg.DOKill();
            HpImg.DOKill();
            HpBarImg.color = Color.clear;
            HpImg.color = Color.clear;
            HpImg.transform.localScale = Vector3.one;
        }

    }

    /// <summary>
    /// Returns the boss to OldPos, saved when the camera stop fired, and clears fight state without
    /// rerolling level or stats.
    /// </summary>
    public override void InitBoss()
    {
        CancelInvoke();
        StopAllCoroutines();
        transform.DOKill();
        transform.position = OldPos;
        Rigd = GetComponent<Rigidbody2D>();
        NoHitPlayer = true;
        NoHit = false;

        IsStart = false;
        IsMove = false;
        IsStopCam = false;
        Tar = PlayerCrl.Ins.gameObject;
        IsSound = false;
        IsHited = false;
        TimeHited = 0;
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        // Puts the normal attachments back into the three slots that StartNoHit swaps for hit
        // versions.
        Ani.Skeleton.SetAttachment("7", "7");
        Ani.Skeleton.SetAttachment("9", "9");
        Ani.Skeleton.SetAttachment("5", "5");
        GetComponent<MeshRenderer>().enabled = false;
    }

    /// <summary>
    /// Polls each frame until Ani is set, then resets the skeleton to its setup pose with normal
    /// attachments and keeps the mesh hidden.
    /// </summary>
    IEnumerator WaitSke()
    {
        yield return new WaitUntil(() => Ani != null);
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        Ani.Skeleton.SetAttachment("7", "7");
        Ani.Skeleton.SetAttachment("9", "9");
        Ani.Skeleton.SetAttachment("5", "5");
        GetComponent<MeshRenderer>().enabled = false;
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
        if (IsDie)
        {
            return;
        }
        // With a zero direction this cast only tests the SizeX by SizeY box at PosRay against
        // LayerStopCam.
        if (Physics2D.BoxCast(PosRay.position, new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, LayerStopCam).collider != null)
        {
            // IsStopCam latches, so this setup runs once per fight even though the cast keeps
            // hitting every frame.
            if (!IsStopCam)
            {
                // Saved here so InitBoss can move the boss back to this spot.
                OldPos = transform.position;
                MapManager.Ins.Boss = this;
                IsStopCam = true;
                IsSound = true;
                // ProCamera2D is switched off so the tween below can move the camera; CamOn
                // switches it back on after death.
                Camera.main.GetComponent<ProCamera2D>().enabled = false;
                HpPlayerCache = PlayerCrl.Ins.Hp;
                CanvasController.Ins.ShowWarningBoss();
                // Pans the camera over 0.5 s to 5 units left of and 2 above the boss, at z -10,
                // and only then starts BossStart.
                Camera.main.transform.DOMove(new Vector3(transform.position.x - 5, transform.position.y + 2, -10), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    StopAllCoroutines();
                    StartCoroutine(BossStart());
                });
            }
        }
        // Mirrors the boss and its health bar on x whenever the player is to its right.
        if (PlayerCrl.Ins.transform.position.x > transform.position.x)
        {
            transform.localScale = new Vector3(-1, 1);
            HpBarImg.transform.localScale = new Vector3(-1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1);
            HpBarImg.transform.localScale = new Vector3(1, 1);
        }

        if (!IsStopCam)
        {
            return;
        }

        if (IsMove)
        {
            CheckMove();
        }
    }

    public override void CheckBulletPlayer()
    {
        // Player bullets pass through until BossStart's 2 s delay ends and sets IsStart.
        if (!IsStart)
        {
            return;
        }
        RaycastHit2D Hit = Physics2D.BoxCast(PosRay.position, new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, PlayerBullMask);
        if (Hit.collider != null)
        {
            BullPlayerHit(Hit.collider.GetComponent<PlayerBullet>().Dmg);
            // The bullet is deactivated so it registers only one hit.
            Hit.collider.gameObject.SetActive(false);
            TimeHited = 1;
            IsHited = true;
        }
    }

    /// <summary>
    /// Raises the boss 5 units and shows it, then waits 2 s before allowing damage and starting
    /// Skill with a fresh health snapshot.
    /// </summary>
    public IEnumerator BossStart()
    {
        NoHitPlayer = false;
        transform.position += new Vector3(0, 5);
        GetComponent<MeshRenderer>().enabled = true;
        yield return new WaitForSeconds(2);
        IsStart = true;
        HpPlayerCache = PlayerCrl.Ins.Hp;
        StartCoroutine(Skill());
    }

    public void SetMove()
    {
        IsMove = true;
        PlayAnimation("move", true);
    }



    /// <summary>
    /// Dashes 7 units left over 1 s and then 7 back, and Skill1 starts only when the return tween
    /// completes. The trailing wait does not hold up that chain, because the tweens run on their
    /// own.
    /// </summary>
    public IEnumerator Skill()
    {
        PlayAnimation("move-fast", true);
        transform.DOMove(transform.position + new Vector3(-7f, 0), 1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            PlayAnimation("move-fast-lui", true);
            transform.DOMove(transform.position + new Vector3(7f, 0), 1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                StartCoroutine(Skill1());
                PlayAnimation("stand", true);
            });
        });
        yield return new WaitForSeconds(1f);
    }

    IEnumerator Skill1()
    {
        CountSkill1 = 0;
        yield return new WaitForSeconds(2f);
        // Volleys keep firing while the player is more than 2 units away on x.
        while (Mathf.Abs(PlayerCrl.Ins.transform.position.x - transform.position.x) > 2f)
        {
            Ani.AnimationState.SetAnimation(2, "mix-VeTinh", false);
            StopCoroutine(SpawnBulletSkill1());
            StartCoroutine(SpawnBulletSkill1());
            CountSkill1 = CountSkill1 + 1;
            yield return new WaitForSeconds(3f);
            // Stops early once the player has lost more than twice one volley's net damage since
            // the snapshot, or after two volleys. With Damage1 10 and Defend 4, a loss above 12
            // ends the loop.
            if (HpPlayerCache - PlayerCrl.Ins.Hp > (DataController.Ins.LstDataM2[lve].Damage1 - PlayerCrl.Ins.Defend) * 2 || CountSkill1 >= 2)
            {
                break;
            }
        }

        // A player within 2 units sends the cycle back to Skill.
        if (Mathf.Abs(PlayerCrl.Ins.transform.position.x - transform.position.x) <= 2f)
        {
            StopAllCoroutines();
            StartCoroutine(Skill());
        }

        HpPlayerCache = PlayerCrl.Ins.Hp;

        yield return new WaitForSeconds(1f);
        // Skill2 plays the rocket animation on track 3 while the rockets below are fired.
        StartCoroutine(Skill2());
        yield return new WaitForSeconds(1f);
        // Three rockets of pool type 3 leave Pos3 at 0.5 s intervals.
        for (int i = 0; i < 3; i++)
        {
            // Skill 2
            PoolManager.Ins.CreatBullE(3, Pos3.position, Quaternion.Euler(0, 0, 0), DataController.Ins.LstDataM2[lve].Damage2);
            SoundController.Ins.PlaySound(SoundController.Ins.MB2_rocket, 1);
            yield return new WaitForSeconds(0.5f);

        }

        yield return new WaitForSeconds(3f);

        // If the rockets cost the player less than one Damage2 hit, the cycle restarts at Skill.
        // Otherwise the snapshot is refreshed and the barrage follows; with Damage2 15, a loss of
        // 20 leads to the barrage.
        if (HpPlayerCache - PlayerCrl.Ins.Hp < DataController.Ins.LstDataM2[lve].Damage2 )
        {
            HpPlayerCache = PlayerCrl.Ins.Hp;
            StartCoroutine(Skill());
            yield break;
        }

        HpPlayerCache = PlayerCrl.Ins.Hp;
        // Ten bullets of pool type 9, rotated -90 degrees, one per second, followed by a 3 s pause
        // before the next cycle.
        for (int i = 0; i < 10; i++)
        {
            PoolManager.Ins.CreatBullE(9, Pos3.position, Quaternion.Euler(0, 0, -90), DataController.Ins.LstDataM2[lve].Damage2);
            yield return new WaitForSeconds(1f);
   
        }

        yield return new WaitForSeconds(3f);
        StartCoroutine(Skill());
    }

    /// <summary>
    /// Fires three pool type 8 bullets from Pos1 at 0.5 s intervals. Velocity is zeroed before the
    /// push so a reused bullet does not keep its old motion.
    /// </summary>
    private IEnumerator SpawnBulletSkill1()
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject Bull = PoolManager.Ins.BullE(8, Pos1.position, Quaternion.Euler(0, 0, 0), DataController.Ins.LstDataM2[lve].Damage1);
            Bull.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            if (PlayerCrl.Ins.transform.position.x > transform.position.x)
            {
                // The horizontal force rises by 100 per shot (280, 380, 480) with 100 upward, so
                // the three arcs fan out toward the player's side.
                Bull.GetComponent<Rigidbody2D>().AddForce(new Vector2(280 + 100 * i, 100));
                
            }
            else
            {
                Bull.GetComponent<Rigidbody2D>().AddForce(new Vector2(-280 - 100 * i, 100));
            }

            // Sound plays only after the camera stop has set IsSound.
            if (IsSound)
            {
                SoundController.Ins.PlaySound(SoundController.Ins.MB2_vetinh, 1);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Reacts to Spine animation events by name; the move, opensheild and die events play their
    /// sounds only when IsSound is set.
    /// </summary>
    void EventSkill(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "start1")
        {
            Random.Range(0, 3);
        }
        else if (e.Data.Name == "start2")
        {
            Random.Range(0, 3);
        }
        else if (e.Data.Name == "move")
        {
            if (IsSound)
            {
                SoundController.Ins.PlaySound(SoundController.Ins.MB2_move, 1);
            }
        }
        else if (e.Data.Name == "opensheild")
        {
            if (IsSound)
            {
                SoundController.Ins.PlaySound(SoundController.Ins.MB2_os, 1);
            }
        }
        else if (e.Data.Name == "die")
        {
            if (IsSound)
            {
                SoundController.Ins.PlaySound(SoundController.Ins.MB2_die, 1);
            }
        }
    }
    
    /// <summary>
    /// After 0.1 s, clears track 2 and plays the rocket mix once on track 3, blending in over 0.5
    /// s. The queued empty animation starts 2 s later and fades track 3 out over 0.5 s.
    /// </summary>
    IEnumerator Skill2()
    {
        yield return new WaitForSeconds(.1f);
        Ani.AnimationState.ClearTrack(2);

        var state = Ani.AnimationState.SetAnimation(3, "mix-TenLua", false);
        state.AttachmentThreshold = 1;
        state.MixDuration = 0.5f;
        var emptyState = Ani.state.AddEmptyAnimation(3, 0.5f, 2.0f);
        emptyState.AttachmentThreshold = 1;
    }

    /// <summary>
    /// Shows hit attachments for 0.05 s. While one flash is running NoHit is true, so further calls
    /// do nothing.
    /// </summary>
    public override IEnumerator StartNoHit()
    {
        if (!NoHit)
        {
            NoHit = true;
            Ani.Skeleton.SetAttachment("7", "7hit");
            Ani.Skeleton.SetAttachment("9", "9hit");
            Ani.Skeleton.SetAttachment("5", "5hit");
            yield return new WaitForSeconds(0.05f);
            Ani.Skeleton.SetAttachment("7", "7");
            Ani.Skeleton.SetAttachment("9", "9");
            Ani.Skeleton.SetAttachment("5", "5");
            NoHit = false;
        }
    }

    public override void Die()
    {
        // Halts every pending attack and tween before the death sequence starts.
        CancelInvoke();
        StopAllCoroutines();
        transform.DOKill();
        Instantiate(PoolManager.Ins.TxtExp, transform.position + new Vector3(0, 1), transform.rotation).GetComponent<TextMesh>().text = Exp.ToString();
        MapManager.Ins.Boss = null;
        IsDie = true;
        int mode = PlayerPrefs.GetInt("Mode", 1);
        if (mode == 1) // Endless mode
        {
            DropItem();
            DropMaterial();
        }
        else if (mode == 2)  // BossPP
        {
            int idMap = PlayerPrefs.GetInt("Idmap", 0);
            // In mode 2, a boss not yet passed always drops a BossPass item at the camera
            // position. A passed boss drops one half the time (rolls 0 to 49 of 0 to 99) and
            // otherwise shows the win screen after 1.6 s.
            if (!DataController.Ins.LstLvBossPP[idMap].IsPass)
            {
                PoolManager.Ins.CreatItemNew((int)ItemType.BossPass, Camera.main.transform.position);
            }
            else
            {
                if (Random.Range(0, 100) < 50)
                {
                    PoolManager.Ins.CreatItemNew((int)ItemType.BossPass, Camera.main.transform.position);
                }
                else
                {
                    Invoke(nameof(ShowWin), 1.6f);
                }
            }
        }
        PlayAnimation("die", false);
        // Camera control returns after the same 1.6 s delay used for the win screen.
        Invoke(nameof(CamOn), 1.6f);
        CheckGunKill();
    }

    public void ShowWin()
    {
        CanvasController.Ins.ShowWin();
    }

    public void CamOn()
    {
        Camera.main.GetComponent<ProCamera2D>().ResetMovement();
        Camera.main.GetComponent<ProCamera2D>().enabled = true;
    }
}

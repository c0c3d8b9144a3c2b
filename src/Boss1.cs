/*
 * Runs a boss fight in three phases. Init picks a level from the saved mode, map and difficulty,
 * loads that row's HP, damage, cooldown and exp, and splits HP into phase pools of 25, 25 and 50
 * percent. Update waits until the boss's box cast touches the camera-stop layer, then freezes the
 * follow camera, pans it beside the boss and starts the attack chain. Skill1, Skill2 and Skill3
 * are coroutines that start each other, while a repeating RandomMove invoke and Update's patrol
 * code share IsMove, IsLeft and IsFast. Spine animation events fire the bullets, stun and sounds,
 * and BullPlayerHit drains the phases in order until Die.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Boss1 : ParentEnemy
{
    /// <summary>
    /// Pos is the aim origin and spawn point for skill1 bullets; Pos1 to Pos3 are the three skill2
    /// spawn points.
    /// </summary>
    public Transform Pos, Pos1, Pos2, Pos3, Pos4;
    /// <summary>
    /// IsMove gates patrol movement in Update, IsLeft sets its direction, and IsFast picks 2 or 1
    /// unit per second.
    /// </summary>
    public bool IsMove, IsLeft, IsFast;
    public LayerMask LayerStopCam, LayerPlayer;
    /// <summary>
    /// IsStopCam latches once the encounter has begun, and Update does no patrol before it; IsSound
    /// enables the skill1 shot sound; IsTarget is cleared while a skill1 burst is firing.
    /// </summary>
    public bool IsStopCam, IsSound, IsTarget;
    /// <summary>
    /// Snapshot of the player's HP taken before an attack; the drop since then is compared with a
    /// damage value to choose the next skill.
    /// </summary>
    public float HpPlayerCache;
    public Transform PosCheckPlayer;
    /// <summary>
    /// Refreshed every frame by a box cast at PosCheckPlayer; true when the player is inside the
    /// close box that leads to skill3.
    /// </summary>
    public bool IsPlayerBot;
    /// <summary>
    /// Current HP phase, 1 to 3, choosing which of Hp1, Hp2 or Hp3 takes damage.
    /// </summary>
    public int IdHp;
    public Sprite HP1Img, HP2Img, HP3Img;
    public float MaxHp1, MaxHp2, MaxHp3;
    public SpriteRenderer HpImg2, HpImg3;
    /// <summary>
    /// Remaining HP per phase; the boss dies only when Hp3 reaches zero.
    /// </summary>
    public float Hp1, Hp2, Hp3;
    /// <summary>
    /// Saved when the encounter starts so that InitBoss can put the boss back there.
    /// </summary>
    public Vector3 OldPos;
    /// <summary>
    /// TimeAtk is the pause after each attack before the next one is chosen; Dmg1 to Dmg3 are
    /// per-skill damage, rescaled on each phase change.
    /// </summary>
    public float TimeAtk, Dmg1, Dmg2, Dmg3;
    /// <summary>
    /// Records which move animation is playing, so move or move3 is restarted only when the speed
    /// changes.
    /// </summary>
    public bool IsMoveFast;
    /// <summary>
    /// Side the player was on last frame; a change stops the boss and restarts the RandomMove
    /// timer.
    /// </summary>
    public bool IsJoinLeft;
    /// <summary>
    /// True while skill2 or skill3 plays, which stops Update from turning the boss toward the
    /// player.
    /// </summary>
    public bool IsSkill;
    /// <summary>
    /// Counts consecutive skill1 volleys; the third one that mostly misses switches to skill2.
    /// </summary>
    public int CountSkill1;
    private bool isCamOn;
    public override void OnEnable()
    {
    }

    /// <summary>
    /// Cancels pending invokes, coroutines and tweens first, so nothing from a previous spawn fires
    /// into this one.
    /// </summary>
    public override void Init()
    {
        CancelInvoke();
        StopAllCoroutines();
        transform.DOKill();

        TimeAtk = 3;
        IsDie = false;
        Rigd = GetComponent<Rigidbody2D>();

        BGController.Instance.Check.Add(transform);
        // Mode 1 uses the map's enemy level range, mode 2 picks 7 to 9, and any other mode leaves
        // lve as it was.
        int mod = PlayerPrefs.GetInt("Mode", 1);
        if (mod == 1)
        {
            int id = PlayerPrefs.GetInt("Idmap", 0);
            if (id == 0)
            {
                LvMin = DataController.Ins.LstLevelInfo[0].LvEMin;
                LvMax = DataController.Ins.LstLevelInfo[0].LvEMax;
            }
            else
            {
                LvMin = DataController.Ins.LstLevelInfo[id].LvEMin;
                LvMax = DataController.Ins.LstLevelInfo[id].LvEMax;
            }
            // Integer Random.Range excludes its max, so the +1 makes LvMax reachable, and the -1
            // turns the level into a zero-based row. Example: LvMin 3 and LvMax 5 give rows 2 to 4
            // before difficulty adds 3 or 6.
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
        }
        else if (mod == 2)
        {
            lve = Random.Range(7, 10);
        }
        MaxHp = DataController.Ins.LstDataB1[lve].HP;
        Hp = MaxHp;
        // Example: MaxHp 1000 gives phase pools of 250, 250 and 500.
        Hp1 = MaxHp * 25 / 100;
        MaxHp1 = MaxHp * 25 / 100;
        Hp2 = MaxHp * 25 / 100;
        MaxHp2 = MaxHp * 25 / 100;
        Hp3 = MaxHp * 50 / 100;
        MaxHp3 = MaxHp * 50 / 100;
        NoHit = false;
        // Removing before adding keeps exactly one EventSkill subscription when Init runs again on
        // a reused object.
        Ani.AnimationState.Event -= EventSkill;
        Ani.AnimationState.Event += EventSkill;

        IsMove = false;
        IsStopCam = false;
        IsSound = false;
        Dmg1 = DataController.Ins.LstDataB1[lve].Damage1;
        Dmg2 = DataController.Ins.LstDataB1[lve].Damage2;
        Dmg3 = DataController.Ins.LstDataB1[lve].Damage3;
        DmgE = DataController.Ins.LstDataB1[lve].Damage1;
        Speed = DataController.Ins.LstDataB1[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataB1[lve].Cooldown;
        Exp = DataController.Ins.LstDataB1[lve].Exp;
        IsHited = false;
        TimeHited = 0;
        IsTarget = false;
        // Bars start fully transparent and at full width; SetHpBar shows them when damage lands.
        if (HpBarImg != null)
        {
            HpBarImg.DOKill();
            HpImg.DOKill();
            HpImg2.DOKill();
            HpImg3.DOKill();
            HpBarImg.color = Color.clear;
            HpImg.color = Color.clear;
            HpImg2.color = Color.clear;
            HpImg3.color = Color.clear;
            HpImg.sprite = HP1Img;
            HpImg2.sprite = HP2Img;
            HpImg3.sprite = HP3Img;
            HpImg.transform.localScale = Vector3.one;
            HpImg2.transform.localScale = Vector3.one;
            HpImg3.transform.localScale = Vector3.one;
        }
        IdHp = 1;
        // WaitSke runs as a coroutine because Ani may not be assigned yet at this point.
        StartCoroutine(WaitSke());

    }

    /// <summary>
    /// Puts the boss back at OldPos in the aim pose without rolling a new level or refilling the
    /// phase pools, so phase progress and damage scaling carry over.
    /// </summary>
    public override void InitBoss()
    {
        CancelInvoke();
        StopAllCoroutines();
        transform.DOKill();
        transform.position = OldPos;
        Rigd = GetComponent<Rigidbody2D>();
        NoHit = false;
        IsMove = false;
        IsStopCam = false;
        IsSound = false;
        IsHited = false;
        TimeHited = 0;
        IsTarget = false;
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        Ani.state.SetAnimation(0, "aim", false);
        // The crosshair bone is looked up again after the pose reset.
        Target = Ani.Skeleton.FindBone("crosshare");
        Ani.Skeleton.SetAttachment("body", "body");
    }

    /// <summary>
    /// Waits until Ani is assigned, then applies the same pose, aim animation and body attachment
    /// as InitBoss.
    /// </summary>
    IEnumerator WaitSke()
    {
        yield return new WaitUntil(() => Ani);
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        Ani.state.SetAnimation(0, "aim", false);
        Target = Ani.Skeleton.FindBone("crosshare");
        Ani.Skeleton.SetAttachment("body", "body");
    }

    /// <summary>
    /// Applies each skill's effect on the atk key inside its Spine animation, so damage lines up
    /// with the animation frame rather than with the moment the coroutine started it.
    /// </summary>
    private void EventSkill(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "atk")
        {
            if (trackEntry.Animation.name == "skill1")
            {
                StartCoroutine(SpawnBullSkill1());
                if (IsSound)
                {
                    SoundController.Ins.PlaySound(SoundController.Ins.b1skill1, 1);
                }
            }
            else if (trackEntry.Animation.name == "skill2")
            {
                // Three bullets of pool type 10 with zero rotation and Dmg2, one at each of Pos1,
                // Pos2 and Pos3.
                PoolManager.Ins.CreatBullE(10, Pos1.position, Quaternion.Euler(0, 0, 0), Dmg2, 0, 0, Vector3.zero);
                PoolManager.Ins.CreatBullE(10, Pos2.position, Quaternion.Euler(0, 0, 0), Dmg2, 0, 0, Vector3.zero);
                PoolManager.Ins.CreatBullE(10, Pos3.position, Quaternion.Euler(0, 0, 0), Dmg2, 0, 0, Vector3.zero);
                SoundController.Ins.PlaySound(SoundController.Ins.b1skill2, 1);
            }
            else if (trackEntry.Animation.name == "skill3")
            {
                // The camera shake always plays, but the stun and Dmg3 land only if the player is
                // inside the close box on this frame.
                Camera.main.transform.DOShakePosition(0.2f, 1, 10, 90);
                if (IsPlayerBot)
                {
                    PlayerCrl.Ins.Stun(3);
                    PlayerCrl.Ins.EnemyHit(Dmg3);
                }
                SoundController.Ins.PlaySound(SoundController.Ins.b1skill3, 1);
            }
        }
        // Footstep keys in the movement animations only play a sound.
        if (e.Data.Name == "b1footstep")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.b1footstep, 1);
        }
    }

    public override void Update()
    {
        base.Update();
        // After Die the boss neither turns nor moves.
        if (IsDie)
        {
            return;
        }
        // On the first frame the boss's box touches LayerStopCam, the follow camera is disabled
        // and slid in half a second to 5 units left of and 2 above the boss. The attack chain and
        // RandomMove start only when that slide finishes, and IsStopCam makes all of this happen
        // once.
        if (Physics2D.BoxCast(PosRay.position, new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, LayerStopCam).collider != null && !IsStopCam)
        {
            OldPos = transform.position;
            MapManager.Ins.Boss = this;
            IsStopCam = true;
            IsSound = true;
            Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().enabled = false;
            IsTarget = true;
            HpPlayerCache = PlayerCrl.Ins.Hp;
            CanvasController.Ins.ShowWarningBoss();
            Camera.main.transform.DOMove(new Vector3(transform.position.x - 5, transform.position.y + 2, -10), 0.5f).SetEase(Ease.Linear).OnComplete(()=>
           {
               CountSkill1 = 0;
               // Clears any leftover coroutine so that only one attack chain runs.
               StopAllCoroutines();
               StartCoroutine(Skill1());
               InvokeRepeating("RandomMove", 1, 4);
           });
            
        }
        // Unless a skill is playing, the boss faces the player, with an x scale of -1 when the
        // player is to its right.
        if (!IsSkill)
        {
            if (PlayerCrl.Ins.transform.position.x > transform.position.x)
            {
                transform.localScale = new Vector3(-1, 1);
                HpBarImg.transform.localScale = new Vector3(-1, 1);
                // When the player crosses sides, the boss stops, clears the skill layer on track
                // 2, idles, and restarts RandomMove so it pauses a second before choosing to move
                // again.
                if (!IsJoinLeft)
                {
                    IsMove = false;
                    Ani.state.ClearTrack(2);
                    PlayAnimation("idle");
                    CancelInvoke("RandomMove");
                    InvokeRepeating("RandomMove", 1, 4);
                    IsJoinLeft = true;
                }

            }
            else
            {
                transform.localScale = new Vector3(1, 1);
                HpBarImg.transform.localScale = new Vector3(1, 1);
                if (IsJoinLeft)
                {
                    IsMove = false;
                    Ani.state.ClearTrack(2);
                    PlayAnimation("idle");
                    CancelInvoke("RandomMove");
                    InvokeRepeating("RandomMove", 1, 4);
                    IsJoinLeft = false;
                }
            }
        }

        // Close-range box of 3.5 by 2 at PosCheckPlayer, drawn in red by the gizmos.
        if(Physics2D.BoxCast(PosCheckPlayer.position, new Vector2(3.5f,2),1,Vector2.zero,1,LayerPlayer).collider != null)
        {
            IsPlayerBot = true;
        }
        else
        {
            IsPlayerBot = false;
        }

        if(IsTarget)
        {
            Ani.transform.InverseTransformPoint(PlayerCrl.Ins.transform.position);
        }
        if (!IsStopCam)
        {
            return;
        }
        // Patrols at 2 units per second when IsFast and 1 otherwise; move or move3 is started only
        // when the speed flips, as tracked by IsMoveFast.
        if (IsMove)
        {
            if (IsLeft)
            {
                if (IsFast)
                {
                    transform.Translate(Vector3.left * 1 * 2 * Time.deltaTime);
                    if(!IsMoveFast)
                    {
                        PlayAnimation("move");
                        IsMoveFast = true;
                    }
                }
                else
                {
                    transform.Translate(Vector3.left * 1 * 1 * Time.deltaTime);
                    if (IsMoveFast)
                    {
                        PlayAnimation("move3");
                        IsMoveFast = false;
                    }
                }
            }
            else
            {
                if (IsFast)
                {
                    transform.Translate(Vector3.right * 1 * 2 * Time.deltaTime);
                    if (!IsMoveFast)
                    {
                        PlayAnimation("move");
                        IsMoveFast = true;
                    }
                }
                else
                {
                    transform.Translate(Vector3.right * 1 * 1 * Time.deltaTime);
                    if (IsMoveFast)
                    {
                        PlayAnimation("move3");
                        IsMoveFast = false;
                    }
                }
            }


        }
        // Bounces between the camera's x and 7 units to its right. Each bounce toggles speed and
        // restarts RandomMove, and this check runs even while IsMove is false.
        if (IsLeft)
        {
            if (transform.position.x <= Camera.main.transform.position.x)
            {
                IsLeft = false;
                IsFast = !IsFast;
                CancelInvoke("RandomMove");
                InvokeRepeating("RandomMove", 1, 4);
            }
        }
        else
        {
            if (transform.position.x >= Camera.main.transform.position.x + 7)
            {
                IsLeft = true;
                IsFast = !IsFast;
                CancelInvoke("RandomMove");
                InvokeRepeating("RandomMove", 1, 4);
            }
        }
    }
    /// <summary>
    /// Plays skill1 on track 2 over the base track and then queues an empty animation there, so the
    /// boss can shoot while walking; the bullets come from the atk event. After TimeAtk: if the
    /// player is close, Skill3 runs. If the player lost less than Dmg1 minus Defend, Skill1
    /// repeats, or Skill2 runs on the third volley; otherwise Skill2 runs. Example: snapshot 100,
    /// HP now 95, Dmg1 20, Defend 5 gives a drop of 5 against 15, so Skill1 repeats while the count
    /// is 1 or 2.
    /// </summary>
    IEnumerator Skill1()
    {
        CountSkill1++;
        var track = Ani.AnimationState.SetAnimation(2, "skill1", false);
        track.AttachmentThreshold = 1;
        // The mix blends into skill1 over 0.27 s, and the empty animation fades the layer out
        // instead of holding skill1's last frame.
        track.MixDuration = 0.27f;
        var track2 = Ani.state.AddEmptyAnimation(2, 0.27f, 0.27f);
        track2.AttachmentThreshold = 1;
        if(!IsMove)
        {
            PlayAnimation("idle");
        }
        yield return new WaitForSeconds(TimeAtk);
        if (IsPlayerBot)
        {
            // Each branch refreshes the snapshot, so the next check measures only the next attack.
            HpPlayerCache = PlayerCrl.Ins.Hp;
            Ani.state.ClearTrack(2);
            StartCoroutine(Skill3());
            CountSkill1 = 0;
        }
        else if(HpPlayerCache - PlayerCrl.Ins.Hp < Dmg1 - PlayerCrl.Ins.Defend)
        {
            if(CountSkill1 == 3)
            {
                HpPlayerCache = PlayerCrl.Ins.Hp;
                Ani.state.ClearTrack(2);
                StartCoroutine(Skill2());
                CountSkill1 = 0;
            }
            else
            {
                HpPlayerCache = PlayerCrl.Ins.Hp;
                StartCoroutine(Skill1());
            }
        }
        else
        {
            HpPlayerCache = PlayerCrl.Ins.Hp;
            Ani.state.ClearTrack(2);
            StartCoroutine(Skill2());
            CountSkill1 = 0;
        }
    }

    /// <summary>
    /// Aims once from Pos at the player, then fires 4 or 5 bullets of pool type 5, 0.2 s apart, all
    /// along that fixed angle; the upper bound of Random.Range is exclusive.
    /// </summary>
    IEnumerator SpawnBullSkill1()
    {
        IsTarget = false;
        Quaternion angle = BasicMethod.GetAngle(Pos.gameObject, PlayerCrl.Ins.gameObject, 0f);
        int rand = Random.Range(4, 4 + 2);
        for (int i = 0; i < rand; i++)
        {
            PoolManager.Ins.CreatBullE(5, Pos.position, angle, Dmg1, 0, 0, Vector3.zero);
            yield return new WaitForSeconds(0.2f);
        }
        IsTarget = true;
    }

    /// <summary>
    /// Stands still through the skill2 animation, whose atk event fires the three bullets, idles
    /// for TimeAtk, and resumes RandomMove after 2 s. Then it runs Skill3 if the player is close,
    /// Skill1 if the player lost less than Dmg2 since the snapshot, and Skill2 otherwise.
    /// </summary>
    public IEnumerator Skill2()
    {
        CancelInvoke("RandomMove");
        IsMove = false;
        IsSkill = true;
        PlayAnimation("skill2", false);
        // IsSkill stays true during this wait, so Update does not turn the boss mid-animation.
        yield return new WaitForSeconds(2.167f);
        IsSkill = false;
        PlayAnimation("idle");
        yield return new WaitForSeconds(TimeAtk);
        Ani.state.ClearTrack(2);
        InvokeRepeating("RandomMove", 2, 4);
        if (IsPlayerBot)
        {
            StartCoroutine(Skill3());
        }
        else
        {
            if(HpPlayerCache - PlayerCrl.Ins.Hp < Dmg2)
            {
                StartCoroutine(Skill1());
            }
            else
            {
                StartCoroutine(Skill2());
            }
        }
        yield break;
    }

    /// <summary>
    /// After the slam and one second of idle, the boss runs fast toward the camera's x from
    /// whichever side it is on. After TimeAtk it restarts RandomMove with no delay and goes back to
    /// Skill1.
    /// </summary>
    public IEnumerator Skill3()
    {
        CancelInvoke("RandomMove");
        IsMove = false;
        IsSkill = true;
        PlayAnimation("skill3", false);
        yield return new WaitForSeconds(2.833f);
        IsSkill = false;
        PlayAnimation("idle");
        yield return new WaitForSeconds(1);
        if(transform.position.x < Camera.main.transform.position.x)
        {
            IsLeft = false;
        }
        else
        {
            IsLeft = true;
        }
        IsMove = true;
        IsFast = true;
        PlayAnimation("move");
        yield return new WaitForSeconds(TimeAtk);
        InvokeRepeating("RandomMove", 0, 4);
        StartCoroutine(Skill1());
    }

    /// <summary>
    /// Damage goes only to the current phase pool, and any excess beyond that pool is dropped.
    /// Example: Hp1 at 10 and dmg 30 set Hp1 to 0 and enter phase 2 with Hp2 untouched. Phase
    /// damage is recomputed from the table (x1.2, then x1.5), so it does not compound, but Speed
    /// compounds by 1.05 per change.
    /// </summary>
    public override void BullPlayerHit(float dmg)
    {   
        if (IdHp == 1)
        {
            Hp1 -= dmg;
            if (Hp1 <= 0)
            {
                Hp1 = 0;
                IdHp = 2;
                TimeAtk = 3.3000002f;
                Speed *= 1.05f;
                Dmg1 = DataController.Ins.LstDataB1[lve].Damage1 * 1.2f;
                Dmg2 = DataController.Ins.LstDataB1[lve].Damage2 * 1.2f;
                Dmg3 = DataController.Ins.LstDataB1[lve].Damage3 * 1.2f;
            }
        }
        else if (IdHp == 2)
        {
            Hp2 -= dmg;
            if (Hp2 <= 0)
            {
                Hp2 = 0;
                IdHp = 3;
                TimeAtk = 3.4499998f;
                Speed *= 1.05f;
                Dmg1 = DataController.Ins.LstDataB1[lve].Damage1 * 1.5f;
                Dmg2 = DataController.Ins.LstDataB1[lve].Damage2 * 1.5f;
                Dmg3 = DataController.Ins.LstDataB1[lve].Damage3 * 1.5f;
            }
        }
        else if(IdHp == 3)
        {
            Hp3 -= dmg;
            if (Hp3 <= 0)
            {
                Hp3 = 0;
            }
        }
        SetHpBar();

        // Death is decided by Hp3 alone; any other hit only plays the flash.
        if (Hp3 <= 0)
        {
            Hp3 = 0;
            Die();
        }
        else
        {
            StartCoroutine(StartNoHit());        
        }
    }

    /// <summary>
    /// Sets each segment's x scale to its pool's remaining fraction, for the current and previous
    /// phase only; for example, Hp2 75 of 250 gives 0.3. It then shows all bar sprites in white and
    /// fades them out over 0.5 s after 2 s. DOKill cancels a running fade, so each hit restarts the
    /// 2 s.
    /// </summary>
    public override void SetHpBar()
    {
        if (HpBarImg == null)
        {
            return;
        }
        if (IdHp == 1)
        {
            HpImg.transform.localScale = new Vector3(Hp1 / MaxHp1, 1);
        }
        else if (IdHp == 2)
        {
            HpImg.transform.localScale = new Vector3(Hp1 / MaxHp1, 1);
            HpImg2.transform.localScale = new Vector3(Hp2 / MaxHp2, 1);
        }
        else if(IdHp == 3)
        {
            HpImg2.transform.localScale = new Vector3(Hp2 / MaxHp2, 1);
            HpImg3.transform.localScale = new Vector3(Hp3 / MaxHp3, 1);
        }
        HpBarImg.DOKill();
        HpImg.DOKill();
        HpImg2.DOKill();
        HpImg3.DOKill();
        HpBarImg.color = Color.white;
        HpImg.color = Color.white;
        HpImg2.color = Color.white;
        HpImg3.color = Color.white;
        HpBarImg.DOColor(Color.clear, 0.5f).SetDelay(2f);
        HpImg.DOColor(Color.clear, 0.5f).SetDelay(2f);
        HpImg2.DOColor(Color.clear, 0.5f).SetDelay(2f);
        HpImg3.DOColor(Color.clear, 0.5f).SetDelay(2f);
    }

    /// <summary>
    /// Swaps the body to bodyhit for 0.1 s, then keeps NoHit set for another 0.1 s, so hits in that
    /// window do not restart the flash.
    /// </summary>
    public override IEnumerator StartNoHit()
    {
        if (!NoHit)
        {
            NoHit = true;
            Ani.Skeleton.SetAttachment("body", "bodyhit");
            yield return new WaitForSeconds(0.1f);
            Ani.Skeleton.SetAttachment("body", "body");
            yield return new WaitForSeconds(0.1f);
            NoHit = false;
        }
    }

    /// <summary>
    /// Called every 4 s by InvokeRepeating: one chance in three to stop and idle, otherwise keep
    /// moving in the current direction. Speed is fast when heading toward the player and slow when
    /// heading away. IsMoveFast is set opposite to IsFast, so on the next frame Update restarts the
    /// matching move animation.
    /// </summary>
    public void RandomMove()
    {
        if (Random.Range(0, 3) == 0)
        {
            IsMove = false;
        }
        else
        {
            IsMove = true;
        }
        if (IsMove)
        {
            if (IsLeft)
            {
                if (transform.position.x < PlayerCrl.Ins.transform.position.x)
                {
                    IsFast = false;
                    IsMoveFast = true;
                }
                else
                {
                    IsFast = true;
                    IsMoveFast = false;
                }
            }
            else
            {
                if (transform.position.x < PlayerCrl.Ins.transform.position.x)
                {
                    IsFast = true;
                    IsMoveFast = false;
                }
                else
                {
                    IsFast = false;
                    IsMoveFast = true;
                }
            }

        }
        else
        {
            Ani.state.ClearTrack(2);
            PlayAnimation("idle");
        }
    }

    /// <summary>
    /// Mode 1 drops items and materials. Mode 2 spawns a BossPass at the camera if this map's boss
    /// is not yet passed; otherwise there is a 50 percent chance of a BossPass and a 50 percent
    /// chance of the win screen after 1.6 s.
    /// </summary>
    public override void Die()
    {
        PlayerPrefs.SetInt("DailyKillB", PlayerPrefs.GetInt("DailyKillB", 0) + 1);
        Instantiate(PoolManager.Ins.TxtExp, transform.position + new Vector3(0, 1), transform.rotation).GetComponent<TextMesh>().text = "" + Exp;
        MapManager.Ins.Boss = null;
        IsDie = true;
        CancelInvoke();
        int mod = PlayerPrefs.GetInt("Mode", 1);
        if (mod == 1)
        {
            DropItem();
            DropMaterial();
        }
        else if (mod == 2)
        {
            int id = PlayerPrefs.GetInt("Idmap", 0);
            if(!DataController.Ins.LstLvBossPP[id].IsPass)
            {
                PoolManager.Ins.CreatItemNew((int)ItemType.BossPass, Camera.main.transform.position);
            }
            else
            {
                if(Random.Range(0,100) < 50)
                {
                    PoolManager.Ins.CreatItemNew((int)ItemType.BossPass, Camera.main.transform.position);
                }
                else
                {
                    Invoke("ShowWin", 1.6f);
                }
            }
            
        }
        // CancelInvoke ran earlier, so it stopped RandomMove but not ShowWin or CamOn, which are
        // scheduled after it; this line stops the attack chain and any burst.
        StopAllCoroutines();
        PlayAnimation("die", false);
        Invoke("CamOn", 1.6f);

        CheckGunKill();
        SoundController.Ins.PlaySound(SoundController.Ins.b1die, 1f);
    }

    public void ShowWin()
    {
        CanvasController.Ins.ShowWin();
    }

    /// <summary>
    /// Resets ProCamera2D's movement and turns following back on, which Update had disabled when
    /// the encounter started.
    /// </summary>
    public void CamOn()
    {
        Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().ResetMovement();
        Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().enabled = true;
        isCamOn = true;
    }

    /// <summary>
    /// The yellow box is the LayerStopCam cast area, and the red box is the close-range player
    /// check.
    /// </summary>
    public override void OnDrawGizmosSelected()
    {
        if (!ShowGiz)
        {
            return;
        }

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(PosRay.position, new Vector3(SizeX,SizeY));
        Gizmos.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        Gizmos.DrawSphere(PosRay.position, Rad);

        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(PosCheckPlayer.position, new Vector3(3.5f, 2f));
    }

    /// <summary>
    /// Returns the skeleton to the aim pose, so an object that is reused and enabled again starts
    /// from it.
    /// </summary>
    private void OnDisable()
    {
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        Ani.state.SetAnimation(0, "aim", false);
        Target = Ani.Skeleton.FindBone("crosshare");
        Ani.Skeleton.SetAttachment("body", "body");
    }
}

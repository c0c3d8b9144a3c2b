/*
 * Drives a boss that rolls its level from the saved mode, map and difficulty, loads its stats from
 * that level's data row, then waits idle until its trigger box overlaps the LayerStopCam layer.
 * That trigger freezes ProCamera2D, pans the camera onto the boss and starts a chain of attack
 * coroutines. Each coroutine hands off to the next by comparing the player's HP loss since
 * HpPlayerCache against that skill's damage. Between attacks, RandomMove (run by InvokeRepeating)
 * and Update pace the boss between the camera's edges. Spine "atk" events fire the projectiles,
 * and Die hands out rewards and gives the camera back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;

public class Boss1_2 : ParentEnemy
{
    /// <summary>
    /// IsFast is true when the current walk leg heads toward the player; IsMoveFast lags behind it
    /// so that Update can spot a change and restart the "move" animation.
    /// </summary>
    public bool IsMove, IsLeft, IsFast;
    public LayerMask LayerStopCam, LayerPlayer;
    public bool IsStopCam, IsSound;
    public bool IsTarget;
    /// <summary>
    /// Player HP snapshot taken when the arena triggers and again after certain attacks; each
    /// skill's branch measures the damage dealt since this snapshot.
    /// </summary>
    public float HpPlayerCache;

    /// <summary>
    /// Position recorded when the arena triggered; InitBoss moves the boss back here.
    /// </summary>
    public Vector3 OldPos;
    /// <summary>
    /// Idle pause after every attack; Init sets it to 3 seconds.
    /// </summary>
    public float TimeAtk;

    public float Dmg1, Dmg2, Dmg3, Dmg4;

    public Transform PosSkill2, PosSkill3;

    public bool IsMoveFast;

    public bool IsJoinLeft;

    /// <summary>
    /// IsSkill freezes facing updates while an attack plays; IsSkill2 turns on Update's
    /// contact-damage cast for the Skill2 dash.
    /// </summary>
    public bool IsSkill, IsSkill2;

    /// <summary>
    /// Count how often the Skill1/Skill4 branch and the Skill3/Skill4_2 branch have run; a count
    /// under 2 sends a weak round to the extra skill4 attack instead of moving on.
    /// </summary>
    public int CountStep1, CountStep3;

    #region BASE
    /// <summary>
    /// Only clears IsSkill2, so a dash cut short by disabling does not leave the contact-damage
    /// cast live after the object is enabled again.
    /// </summary>
    public override void OnEnable()
    {
        IsSkill2 = false;
    }
    public override void Init()
    {
        // Drops leftover RandomMove repeats, attack coroutines and tweens so that a repeated Init
        // starts from a clean state.
        CancelInvoke();
        StopAllCoroutines();
        transform.DOKill();
        TimeAtk = 3;
        IsDie = false;
        Rigd = GetComponent<Rigidbody2D>();

        BGController.Instance.Check.Add(transform);

        int gameMode = PlayerPrefs.GetInt("Mode", 1);

        if (gameMode == 1)
        {
            int Idmap = PlayerPrefs.GetInt("Idmap", 0);

            if (Idmap == 0)
            {
                LvMin = DataController.Ins.LstLevelInfo[0].LvEMin;
                LvMax = DataController.Ins.LstLevelInfo[0].LvEMax;
            }
            else
            {
                LvMin = DataController.Ins.LstLevelInfo[Idmap].LvEMin;
                LvMax = DataController.Ins.LstLevelInfo[Idmap].LvEMax;
            }

            // Random.Range with ints excludes the upper bound, hence the +1; the -1 turns the
            // level into an index. Example: LvMin 2, LvMax 4 gives 2..4, so index 1..3, and
            // difficulty 2 shifts that to 7..9.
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
        else if (gameMode == 2)
        {
            // Mode 2 always picks index 7, 8 or 9, whatever the map or difficulty.
            lve = Random.Range(7, 10);
        }




        // lve must be a valid index into LstDataB1_2; when the mode is neither 1 nor 2, it keeps
        // whatever value it already had.
        MaxHp = DataController.Ins.LstDataB1_2[lve].HP;
        Hp = MaxHp;
        NoHit = false;

        IsMove = false;
        IsStopCam = false;
        IsSound = false;

        Dmg1 = DataController.Ins.LstDataB1_2[lve].Damage1;
        Dmg2 = DataController.Ins.LstDataB1_2[lve].Damage2;
        Dmg3 = DataController.Ins.LstDataB1_2[lve].Damage3;
        Dmg4 = DataController.Ins.LstDataB1_2[lve].Damage4;

        DmgE = DataController.Ins.LstDataB1_2[lve].Damage1;

        // Speed is scaled to 67% of the table value; the patrol in Update moves at a fixed rate
        // and does not use it.
        Speed = DataController.Ins.LstDataB1_2[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataB1_2[lve].Cooldown;

        Exp = DataController.Ins.LstDataB1_2[lve].Exp;

        IsHited = false;
        TimeHited = 0;

        IsTarget = false;

        if (HpBarImg != null)
        {
            HpBarImg.DOKill();
            HpImg.DOKill();

            // Both bar images start fully transparent, so the HP bar stays hidden after Init.
            HpBarImg.color = Color.clear;
            HpImg.color = Color.clear;

            HpImg.transform.localScale = Vector3.one;
        }

        // The skeleton may not exist yet during Init, so the pose reset and event hookup wait for
        // it in a coroutine.
        StartCoroutine(WaitSke());
    }
    public override void InitBoss()
    {
        CancelInvoke();
        StopAllCoroutines();
        transform.DOKill();
        // Returns the boss to its arena entry point and clears the trigger flags, so the arena can
        // fire again without rerolling lve, HP or damage.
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
    }
    IEnumerator WaitSke()
    {
        // Unity's bool conversion on Ani holds the coroutine until the skeleton component exists.
        yield return new WaitUntil(() => Ani);
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();

        // Unsubscribing first keeps repeated Init calls from attaching EventSkill more than once,
        // which would double every projectile.
        Ani.AnimationState.Event -= EventSkill;
        Ani.AnimationState.Event += EventSkill;
    }
    void EventSkill(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        // Projectiles and sounds are tied to the "atk" event inside each Spine animation, so they
        // land on the swing frame rather than when the animation starts.
        if (e.Data.Name == "atk")
        {
            if (trackEntry.Animation.name == "skill1")
            {
                SpawnBullSkill1();

                // Only the skill1 sound is gated by IsSound, which Update sets when the arena
                // triggers.
                if (IsSound) SoundController.Ins.PlaySound(SoundController.Ins.b1skill1);
            }
            else if (trackEntry.Animation.name == "skill2")
            {
                SoundController.Ins.PlaySound(SoundController.Ins.b1skill2);
            }
            else if (trackEntry.Animation.name == "skill3")
            {
                SpawnBullSkill3();

                SoundController.Ins.PlaySound(SoundController.Ins.b1skill3);
            }
            else if (trackEntry.Animation.name == "skill4")
            {
                SpawnBullSkill4();

                SoundController.Ins.PlaySound(SoundController.Ins.b1skill3);
            }
        }
    }
    public override void Update()
    {
        base.Update();

        if (IsDie) return;

        // A zero direction makes this BoxCast act as an overlap test of the SizeX by SizeY box at
        // PosRay.
        RaycastHit2D hit = Physics2D.BoxCast(PosRay.position, new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, LayerStopCam);

        // The !IsStopCam check makes this block run once per arena entry, even though the overlap
        // stays true on every frame.
        if (hit.collider != null && !IsStopCam)
        {
            OldPos = transform.position;
            MapManager.Ins.Boss = this;

            IsStopCam = true;
            IsSound = true;

            // ProCamera2D is disabled so that it cannot pull the camera away; from here on the
            // camera x also serves as the centre of the patrol bounds.
            Camera.main.GetComponent<ProCamera2D>().enabled = false;

            IsTarget = true;

            HpPlayerCache = PlayerCrl.Ins.Hp;

            CanvasController.Ins.ShowWarningBoss();
            // Centres the camera 5 units left of and 2 units above the boss; the attack chain only
            // starts once this 0.5 s pan completes.
            Camera.main.transform.DOMove(new Vector3(transform.position.x - 5, transform.position.y + 2, -10), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                StopAllCoroutines();
                StartCoroutine(Skill1());
            });
        }

        // Everything below runs only after the arena has triggered.
        if (!IsStopCam) return;

        if (!IsSkill)
        {
            // Scale x of -1 means facing right, toward a player on the right. SpawnBullSkill3 and
            // SpawnBullSkill4 read this sign to aim.
            if (PlayerCrl.Ins.transform.position.x > transform.position.x)
            {
                transform.localScale = new Vector3(-1, 1);
                HpBarImg.transform.localScale = new Vector3(-1, 1);
                // IsJoinLeft records which side the player was last on. A side switch stops the
                // walk, shows idle and restarts the RandomMove timer with a 1 s delay.
                if (IsJoinLeft == false)
                {
                    IsMove = false;
                    Ani.state.ClearTrack(2);
                    PlayAnimation("idle", true);

                    CancelInvoke("RandomMove");
                    InvokeRepeating("RandomMove", 1, 4);
                    IsJoinLeft = true;
                }
            }
            else
            {
                transform.localScale = new Vector3(1, 1);
                HpBarImg.transform.localScale = new Vector3(1, 1);
                if (IsJoinLeft == true)
                {
                    IsMove = false;
                    Ani.state.ClearTrack(2);
                    PlayAnimation("idle", true);

                    CancelInvoke("RandomMove");
                    InvokeRepeating("RandomMove", 1, 4);
                    IsJoinLeft = false;
                }
            }
        }


        // The Translate calls move at 4 units per second; they run in local space, so the flipped
        // scale does not change the direction.
        if (IsMove)
        {
            if (IsLeft)
            {
                if (IsFast)
                {
                    transform.Translate(Vector3.left * 1 * 4 * Time.deltaTime);
                    if (IsMoveFast == false)
                    {
                        PlayAnimation("move", true);
                        IsMoveFast = true;
                    }
                }
                else
                {
                    transform.Translate(Vector3.left * 1 * 4 * Time.deltaTime);
                    if (IsMoveFast == true)
                    {
                        PlayAnimation("move", true);
                        IsMoveFast = false;
                    }
                }
            }
            else
            {
                if (IsFast)
                {
                    transform.Translate(Vector3.right * 1 * 4 * Time.deltaTime);
                    if (IsMoveFast == false)
                    {
                        PlayAnimation("move", true);
                        IsMoveFast = true;
                    }
                }
                else
                {
                    transform.Translate(Vector3.right * 1 * 4 * Time.deltaTime);
                    if (IsMoveFast == true)
                    {
                        PlayAnimation("move", true);
                        IsMoveFast = false;
                    }
                }
            }
        }

        // Keeps the patrol within ±5 units of the camera x. On reaching an edge the boss turns
        // around, toggles IsFast and restarts the RandomMove timer.
        if (IsLeft)
        {
            if (transform.position.x <= Camera.main.transform.position.x - 5)
            {
                IsLeft = false;
                IsFast = !IsFast;

                CancelInvoke("RandomMove");
                InvokeRepeating("RandomMove", 1, 4);
            }
        }
        else
        {
            if (transform.position.x >= Camera.main.transform.position.x + 5)
            {
                IsLeft = true;
                IsFast = !IsFast;

                CancelInvoke("RandomMove");
                InvokeRepeating("RandomMove", 1, 4);
            }
        }

        // While the Skill2 dash is active, a radius-1 cast at PosSkill2 calls TrapHit with Dmg2 on
        // every frame that it touches the player.
        if (IsSkill2)
        {
            RaycastHit2D hitSkill2 = Physics2D.CircleCast(PosSkill2.position, 1, Vector2.zero, 1, PlayerMask);
            if (hitSkill2.collider != null)
            {
                PlayerCrl.Ins.TrapHit(Dmg2);
            }
        }
    }
    /// <summary>
    /// Damage multiplier for spawned projectiles, based on remaining HP. Example: with MaxHp 1000,
    /// Hp 800 gives 1, Hp 600 gives 1.2 and Hp 400 gives 1.5.
    /// </summary>
    public float GetDeltaDmg()
    {
        if (Hp > (MaxHp * 75 / 100))
        {
            return 1;
        }
        else if (Hp <= (MaxHp * 75 / 100) && Hp > (MaxHp * 50 / 100))
        {
            return 1.2f;
        }
        else
        {
            return 1.5f;
        }
    }
    public float GetDeltaTimeAtk()
    {
        if (Hp > (MaxHp * 75 / 100))
        {
            return 1;
        }
        else if (Hp <= (MaxHp * 75 / 100) && Hp > (MaxHp * 50 / 100))
        {
            return 1.2f;
        }
        else
        {
            return 1.35f;
        }
    }
    #endregion

    #region SKILLS
    IEnumerator Skill1()
    {
        CountStep1 += 1;

        // Stops the patrol so the boss stands still while swinging; a later InvokeRepeating
        // resumes it.
        CancelInvoke("RandomMove");
        IsMove = false;

        IsSkill = true;

        // Three skill1 swings, 1.3 s apart; each swing's atk event calls SpawnBullSkill1.
        for (int i = 0; i < 3; i++)
        {
            PlayAnimation("skill1", false);
            yield return new WaitForSeconds(1.3f);
        }

        IsSkill = false;
        PlayAnimation("idle", true);
        yield return new WaitForSeconds(TimeAtk);
        InvokeRepeating("RandomMove", 0, 3);

        yield return new WaitForSeconds(Random.Range(0, 3));

        // Checks whether the player lost less HP than Dmg1 after Defend since the snapshot.
        // Example: cache 100, Hp 95, Dmg1 20, Defend 5 gives 5 < 15, so a weak round.
        if ((HpPlayerCache - PlayerCrl.Ins.Hp) < (Dmg1 - PlayerCrl.Ins.Defend))
        {
            if (CountStep1 < 2)
            {
                // On a weak round, while CountStep1 is under 2, the boss tries skill4 before
                // escalating; otherwise it resets the snapshot and moves to the Skill2 dash.
                StartCoroutine(Skill4());
            }
            else
            {
                HpPlayerCache = PlayerCrl.Ins.Hp;
                StartCoroutine(Skill2());
            }
        }
        else
        {
            HpPlayerCache = PlayerCrl.Ins.Hp;
            StartCoroutine(Skill2());
        }
    }
    public void SpawnBullSkill1()
    {
        float deltaDmg = GetDeltaDmg();
        // Fires pool entry 22 from 1 unit above the boss, rotated -90 degrees, with damage scaled
        // by GetDeltaDmg.
        BullB1_2Skill1 bull = PoolManager.Ins.BullE(22, transform.position + new Vector3(0, 1), Quaternion.Euler(0, 0, -90), Dmg1 * deltaDmg).GetComponent<BullB1_2Skill1>();
        bull.Type = 1;
    }

    public IEnumerator Skill2()
    {
        CancelInvoke("RandomMove");
        IsMove = false;

        IsSkill = true;

        PlayAnimation("skill2-1", false);

        // Waits out the wind-up animation before the contact damage turns on.
        yield return new WaitForSeconds(1.6f);

        IsSkill2 = true;

        PlayAnimation("skill2-2", true);

        // The dash target keeps the boss's own y, so the dash only covers horizontal distance
        // toward the player's current x.
        Vector3 dashTarget = new Vector3(PlayerCrl.Ins.transform.position.x, transform.position.y);

        float magnitude = (dashTarget - transform.position).magnitude;

        // Dash speed is fixed at 3 units per second. Example: a player 6 units away gives a 2 s
        // tween.
        float t = magnitude / 3;

        transform.DOMove(dashTarget, t).SetEase(Ease.Linear).OnComplete(() =>
        {
            IsSkill2 = false;

            PlayAnimation("skill2-3", false);
        });

        // This fixed wait does not follow the tween length, so after a long dash the boss goes
        // idle while the tween is still moving it.
        yield return new WaitForSeconds(2.767f);

        IsSkill = false;
        PlayAnimation("idle", true);
        yield return new WaitForSeconds(TimeAtk);
        InvokeRepeating("RandomMove", 0, 4);

        yield return new WaitForSeconds(Random.Range(2, 5));

        // A weak dash falls back to Skill1; a successful one escalates to Skill3. The snapshot is
        // not reset here, so Skill3 measures damage since the earlier reset.
        if ((HpPlayerCache - PlayerCrl.Ins.Hp) < (Dmg2 - PlayerCrl.Ins.Defend))
        {
            StartCoroutine(Skill1());
        }
        else
        {
            StartCoroutine(Skill3());
        }
    }
    public void SpawnBullSkill2()
    {
    }

    public IEnumerator Skill3()
    {
        CountStep3++;

        CancelInvoke("RandomMove");
        IsMove = false;

        IsSkill = true;

        for (int i = 0; i < 3; i++)
        {
            PlayAnimation("skill3", false);
            yield return new WaitForSeconds(1.333f);
        }

        // An extra 3 s after the three throws, so the lobbed projectiles can land before the boss
        // goes idle.
        yield return new WaitForSeconds(3);
        IsSkill = false;
        PlayAnimation("idle", true);

        yield return new WaitForSeconds(TimeAtk);
        InvokeRepeating("RandomMove", 0, 4);

        yield return new WaitForSeconds(Random.Range(0, 3));

        // A weak round repeats skill4 through Skill4_2 while CountStep3 is under 2; otherwise the
        // snapshot resets and a coin flip picks Skill1 or Skill2.
        if ((HpPlayerCache - PlayerCrl.Ins.Hp) < (Dmg3 - PlayerCrl.Ins.Defend))
        {
            if (CountStep3 < 2)
            {
                StartCoroutine(Skill4_2());
            }
            else
            {
                HpPlayerCache = PlayerCrl.Ins.Hp;

                if (Random.Range(0, 2) == 0)
                {
                    StartCoroutine(Skill1());
                }
                else
                {
                    StartCoroutine(Skill2());
                }
            }
        }
        else
        {
            HpPlayerCache = PlayerCrl.Ins.Hp;
            if (Random.Range(0, 2) == 0)
            {
                StartCoroutine(Skill1());
            }
            else
            {
                StartCoroutine(Skill2());
            }
        }
    }
    public void SpawnBullSkill3()
    {
        float deltaDmg = GetDeltaDmg();
        GameObject bull = PoolManager.Ins.BullE(23, PosSkill3.position, Quaternion.Euler(0, 0, 0), Dmg3 * deltaDmg);
        // Velocity is cleared before AddForce so each projectile gets the same arc, whatever its
        // earlier motion.
        bull.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        // The lob follows facing: scale -1 (facing right) pushes +x, scale 1 pushes -x, and IsLeft
        // on the projectile is set to match.
        if (transform.localScale.x == -1)
        {
            bull.GetComponent<Rigidbody2D>().AddForce(new Vector2(280, 100));
            bull.GetComponent<BullB1_2Skill3>().IsLeft = false;
        }
        else if (transform.localScale.x == 1)
        {
            bull.GetComponent<Rigidbody2D>().AddForce(new Vector2(-280, 100));
            bull.GetComponent<BullB1_2Skill3>().IsLeft = true;
        }
    }

    public IEnumerator Skill4()
    {
        // Counts toward CountStep1, so the Skill1/Skill4 pair can loop at most until that counter
        // reaches 2.
        CountStep1++;

        CancelInvoke("RandomMove");
        IsMove = false;

        IsSkill = true;

        PlayAnimation("skill4", false);
        // The 3.067 s wait covers the skill4 animation; its atk event calls SpawnBullSkill4.
        yield return new WaitForSeconds(3.067f);
        IsSkill = false;
        PlayAnimation("idle", true);

        yield return new WaitForSeconds(TimeAtk);
        InvokeRepeating("RandomMove", 0, 4);

        yield return new WaitForSeconds(Random.Range(0, 3));


        if ((HpPlayerCache - PlayerCrl.Ins.Hp) < (Dmg4 - PlayerCrl.Ins.Defend))
        {
            if (CountStep1 < 2)
            {
                StartCoroutine(Skill1());
            }
            else
            {
                HpPlayerCache = PlayerCrl.Ins.Hp;
                StartCoroutine(Skill2());
            }
        }
        else
        {
            HpPlayerCache = PlayerCrl.Ins.Hp;
            StartCoroutine(Skill2());
        }

    }
    public IEnumerator Skill4_2()
    {
        // Same attack as Skill4, but it advances CountStep3 and falls back into the Skill3 branch
        // logic instead of Skill1's.
        CountStep3++;

        CancelInvoke("RandomMove");
        IsMove = false;

        IsSkill = true;

        PlayAnimation("skill4", false);
        yield return new WaitForSeconds(3.067f);
        IsSkill = false;
        PlayAnimation("idle", true);

        yield return new WaitForSeconds(TimeAtk);
        InvokeRepeating("RandomMove", 0, 4);

        yield return new WaitForSeconds(Random.Range(0, 3));

        if ((HpPlayerCache - PlayerCrl.Ins.Hp) < (Dmg4 - PlayerCrl.Ins.Defend))
        {
            if (CountStep3 < 2)
            {
                StartCoroutine(Skill4_2());
            }
            else
            {
                HpPlayerCache = PlayerCrl.Ins.Hp;

                if (Random.Range(0, 2) == 0)
                {
                    StartCoroutine(Skill1());
                }
                else
                {
                    StartCoroutine(Skill2());
                }
            }
        }
        else
        {
            HpPlayerCache = PlayerCrl.Ins.Hp;
            if (Random.Range(0, 2) == 0)
            {
                StartCoroutine(Skill1());
            }
            else
            {
                StartCoroutine(Skill2());
            }
        }
    }
    public void SpawnBullSkill4()
    {
        float deltaDmg = GetDeltaDmg();

        // Spawns pool entry 24 one unit to the side the boss faces, rotated 180 degrees when
        // facing right. A scale other than exactly ±1 spawns nothing.
        if (transform.localScale.x == 1)
        {
            PoolManager.Ins.CreatBullE(24, PosRay.position + new Vector3(-1, 0), Quaternion.Euler(0, 0, 0), Dmg4 * deltaDmg);
        }
        else if (transform.localScale.x == -1)
        {
            PoolManager.Ins.CreatBullE(24, PosRay.position + new Vector3(1, 0), Quaternion.Euler(0, 0, 180), Dmg4 * deltaDmg);
        }
    }
    #endregion

    #region COMMON
    public override IEnumerator StartNoHit()
    {
        // Opens a 0.2 s NoHit window; calls made while the window is open change nothing.
        if (!NoHit)
        {
            NoHit = true;
            yield return new WaitForSeconds(0.1f);
            yield return new WaitForSeconds(0.1f);
            NoHit = false;
        }
    }
    public void RandomMove()
    {
        // One roll in three stands the boss idle; otherwise it walks.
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
            // IsFast becomes true only when the current leg heads toward the player. IsMoveFast is
            // set to the opposite value so that the next Update sees a mismatch and restarts the
            // "move" animation.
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
            // Clearing track 2 before playing idle stops any animation left on that track by a
            // walk.
            Ani.state.ClearTrack(2);
            PlayAnimation("idle", true);
        }

    }
    public override void Die()
    {
        Instantiate(PoolManager.Ins.TxtExp, transform.position + new Vector3(0, 1), transform.rotation).GetComponent<TextMesh>().text = Exp.ToString();

        MapManager.Ins.Boss = null;

        IsDie = true;

        CancelInvoke();
        int gameMode = PlayerPrefs.GetInt("Mode", 1);

        if (gameMode == 1)
        {
            DropItem();
            DropMaterial();
        }
        else if (gameMode == 2)
        {
            int Idmap = PlayerPrefs.GetInt("Idmap", 0);
            // In mode 2, the first clear of this map's boss level always drops the BossPass item
            // at the camera centre. After that, a 50-50 roll decides between the item and the
            // ShowWin path.
            if (!DataController.Ins.LstLvBossPP[Idmap].IsPass)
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
                    Invoke("ShowWin", 1.6f);
                }
            }
        }

        // Stops the attack coroutine chain and a Skill2 dash still moving. The RandomMove repeat
        // was cancelled above, before ShowWin and CamOn are scheduled, so both still run.
        StopAllCoroutines();
        transform.DOKill();

        PlayAnimation("die", false);
        // After 1.6 s, roughly while the die animation plays, CamOn hands the camera back to
        // ProCamera2D.
        Invoke("CamOn", 1.6f);
        CheckGunKill();

        SoundController.Ins.PlaySound(SoundController.Ins.b1die);
    }
    public void ShowWin()
    {
        CanvasController.Ins.ShowWin();
    }

    bool isCamOn;
    public void CamOn()
    {
        // ResetMovement comes before enabling ProCamera2D, so the camera resumes following from
        // its current state.
        Camera.main.GetComponent<ProCamera2D>().ResetMovement();
        Camera.main.GetComponent<ProCamera2D>().enabled = true;
        isCamOn = true;
    }
    public override void OnDrawGizmosSelected()
    {
        if (!ShowGiz) return;
        Gizmos.color = Color.yellow;
        // The yellow box matches the BoxCast in Update that detects the arena trigger.
        Gizmos.DrawWireCube(PosRay.position, new Vector3(SizeX, SizeY));

        Gizmos.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        Gizmos.DrawSphere(PosRay.position, Rad);
    }

    private void OnDisable()
    {
        // Returns the skeleton to its setup pose so it shows no leftover attack or die pose the
        // next time it is enabled.
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
    }
    #endregion
}

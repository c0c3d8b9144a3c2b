/*
 * Runs a boss enemy that waits for a camera-stop trigger and then fights in a fixed camera frame.
 * Init rolls a level index from saved mode, map and difficulty values and loads Hp, damage, speed
 * and reward values from a data table. Update fires the trigger once: it turns off the follow
 * camera, pans the camera to the boss and starts a chain of skill coroutines that hand off to each
 * other by boss Hp and by whether the last attack landed. Each skill only plays its animation and
 * shows its warnings; the Spine "atk" event that Init subscribes to does the actual spawning or
 * hitting. Between skills, RandomMove sets flags that Update reads to slide the boss back and
 * forth inside the camera view.
 */
using DG.Tweening;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Spine;
using Doozy.Engine.UI;
using System.Collections.Generic;
using System.Collections;

public class MiniBoss3 : ParentEnemy
{
    public bool IsMove;
    public bool IsLeft;
    public bool IsFast;
    public LayerMask LayerStopCam;
    public LayerMask LayerPlayer;
    public bool IsStopCam;
    public bool IsSound;
    public bool IsTarget;
    public float HpPlayerCache;
    public Vector3 OldPos;
    public float TimeAtk;
    public float Dmg1;
    public float Dmg2;
    public float Dmg3;
    public List<Transform> LstPosSkill1;
    public List<Transform> LstPosSkill2;
    public List<GameObject> LstWarning1;
    public List<GameObject> LstWarning2;
    public List<GameObject> LstWarning3;
    public ParticleSystem EffSkill3;
    public GameObject PosSkill3;
    public bool IsMoveFast;
    public bool IsJoinLeft;
    public bool IsSkill;
    public int CountSkill1;
    public int CountSkill2;
    bool isCamOn;

    /// <summary>
    /// Indexes 0 to 2 of the first two warning lists and index 0 of the third, so those lists need
    /// at least that many entries.
    /// </summary>
    public override void OnEnable()
    {
        for (int i = 0; i < 3; i++)
        {
            LstWarning1[i].SetActive(false);
            LstWarning2[i].SetActive(false);
        }
        LstWarning3[0].SetActive(false);
    }

    public override void Init()
    {
        // Clears invokes, coroutines and tweens left over from a previous run, so a reused
        // instance does not keep moving or attacking.
        CancelInvoke();
        StopAllCoroutines();
        transform.DOKill();
        TimeAtk = 3;
        IsDie = false;
        Rigd = GetComponent<Rigidbody2D>();
        BGController.Instance.Check.Add(transform);
        // Mode defaults to 1 when nothing is saved. For any mode other than 1 or 2, lve keeps its
        // previous value.
        int modE = PlayerPrefs.GetInt("Mode", 1);
        if (modE == 1)
        {
            int idM = PlayerPrefs.GetInt("Idmap", 0);
            if (idM == 0)
            {
                LvMin = DataController.Ins.LstLevelInfo[0].LvEMin;
                LvMax = DataController.Ins.LstLevelInfo[0].LvEMax;
            }
            else
            {
                LvMin = DataController.Ins.LstLevelInfo[idM].LvEMin;
                LvMax = DataController.Ins.LstLevelInfo[idM].LvEMax;
            }
            // Random.Range with ints excludes the maximum, so the +1 makes LvMax possible, and the
            // -1 gives a zero-based index; for example LvMin 2 and LvMax 4 give 1, 2 or 3.
            lve = Random.Range(LvMin, LvMax + 1) - 1;
            // Difficulty shifts the index by 3 or 6, so index 3 at difficulty 2 becomes 9;
            // LstDataM3 must have that many rows.
            int difE = PlayerPrefs.GetInt("Difficult", 0);
            if (difE == 1)
            {
                lve = lve + 3;
            }
            else if (difE == 2)
            {
                lve = lve + 6;
            }
        }
        else if (modE == 2)
        {
            // Gives index 7, 8 or 9.
            lve = Random.Range(7, 10);
        }
        MaxHp = DataController.Ins.LstDataM3[lve].HP;
        Hp = MaxHp;
        NoHit = false;
        // Removing the handler before adding it leaves exactly one subscription however often Init
        // runs.
        Ani.AnimationState.Event -= EventSkill;
        Ani.AnimationState.Event += EventSkill;
        IsMove = false;
        IsStopCam = false;
        IsSound = false;
        Dmg1 = DataController.Ins.LstDataM3[lve].Damage1;
        Dmg2 = DataController.Ins.LstDataM3[lve].Damage2;
        Dmg3 = DataController.Ins.LstDataM3[lve].Damage3;
        // DmgE is what SpawnBullSkill1 passes to its bullets, so skill 1 deals Damage1.
        DmgE = DataController.Ins.LstDataM3[lve].Damage1;
        Speed = DataController.Ins.LstDataM3[lve].Speed*0.67f;
        Cooldown = DataController.Ins.LstDataM3[lve].Cooldown;
        Exp = DataController.Ins.LstDataM3[lve].Exp;
        IsHited = false;
        TimeHited = 0;
        IsTarget = false;
        // The bar is hidden by making both images clear. Running tweens are killed first so an
        // earlier fade cannot recolour them afterwards.
        if (HpBarImg != null)
        {
            HpBarImg.DOKill();
            HpImg.DOKill();
            HpBarImg.color = Color.clear;
            HpImg.color = Color.clear;
            HpImg.transform.localScale = Vector3.one;
        }
        StartCoroutine(WaitSke());
    }

    /// <summary>
    /// Puts the boss back at OldPos, the spot recorded when the trigger fired, and clears the fight
    /// flags. Unlike Init, it does not reroll the level or restore Hp.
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
        Ani.Skeleton.SetAttachment("weaponfire", "weaponfire");
        Ani.Skeleton.SetAttachment("weaponICE", "weaponICE");
    }

    IEnumerator WaitSke()
    {
        // Polls every frame until Ani converts to true, which Unity objects do only while assigned
        // and alive.
        yield return new WaitUntil(() => Ani);
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        Ani.Skeleton.SetAttachment("weaponfire", "weaponfire");
        Ani.Skeleton.SetAttachment("weaponICE", "weaponICE");
    }

    /// <summary>
    /// Spine calls this for every animation event. The event name and the animation on the event's
    /// track together select the action.
    /// </summary>
    void EventSkill(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "atk")
        {
            if (trackEntry.Animation.name == "skill1")
            {
                SpawnBullSkill1();
                // Only this sound is gated on IsSound, which Update sets when the trigger fires.
                if (IsSound)
                {
                    SoundController.Ins.PlaySound(SoundController.Ins.b1skill1, 1);
                }
            }
            else if (trackEntry.Animation.name == "skill2")
            {
                SpawnBullSkill2();
                SoundController.Ins.PlaySound(SoundController.Ins.b1skill2, 1);
            }
            else if (trackEntry.Animation.name == "skill3")
            {
                // Shake for 0.2 s with strength 1, vibrato 10, randomness 90 and no snapping.
                Camera.main.transform.DOShakePosition(0.2f, 1, 10, 90, false);
                SpawnBullSkill3();
                SoundController.Ins.PlaySound(SoundController.Ins.b1skill3, 1);
            }
        }
        if (e.Data.Name == "b1footstep")
        {
            SoundController.Ins.PlaySound(SoundController.Ins.b1footstep, 1);
        }
    }

    public override void Update()
    {
        base.Update();
        if (IsDie)
        {
            return;
        }
        // With a zero direction the cast only finds colliders overlapping the box at PosRay. The
        // !IsStopCam check makes the block run once, until Init or InitBoss clears the flag.
        if (Physics2D.BoxCast(PosRay.position, new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, LayerStopCam).collider != null && !IsStopCam)
        {
            OldPos = transform.position;
            MapManager.Ins.Boss = this;
            IsStopCam = true;
            IsSound = true;
            // The follow camera is disabled so the DOMove tween can position it. CamOn turns it
            // back on after death.
            Camera.main.GetComponent<ProCamera2D>().enabled = false;
            IsTarget = true;
            HpPlayerCache = PlayerCrl.Ins.Hp;     
            CanvasController.Ins.ShowWarningBoss();
            // Moves the camera to 5 left and 2 above the boss in 0.5 s. On completion the skill
            // count is reset, and StopAllCoroutines ensures only one skill chain runs.
            Camera.main.transform.DOMove(new Vector3(transform.position.x - 5, transform.position.y + 2, -10), 0.5f).SetEase(Ease.Linear).OnComplete(() => {
                CountSkill1 = 0;
                StopAllCoroutines();
                StartCoroutine(Skill1());
            });
        }
        // Facing is frozen while a skill plays, so the bullet rotations in the spawn methods match
        // the pose. IsJoinLeft makes the idle reset below run only when the player changes side,
        // not every frame.
        if (!IsSkill)
        {
            if (PlayerCrl.Ins.transform.position.x > transform.position.x)
            {
                transform.localScale = new Vector3(-1, 1);
                HpBarImg.transform.localScale = new Vector3(-1, 1);
                if (!IsJoinLeft)
                {
                    IsMove = false;
                    Ani.state.ClearTrack(2);
                    PlayAnimation("idle", true);
                    CancelInvoke("RandomMove");
                    // Restarts the move timer: the first RandomMove comes after 1 s, then one
                    // every 4 s.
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
                    PlayAnimation("idle", true);
                    CancelInvoke("RandomMove");
                    InvokeRepeating("RandomMove", 1, 4);
                    IsJoinLeft = false;
                }
            }
        }
        if (IsTarget)
        {
            Ani.transform.InverseTransformPoint(PlayerCrl.Ins.transform.position);
        }
        if (IsStopCam)
        {
            // The speed is 4 units per second in both states. IsFast only chooses the animation,
            // and IsMoveFast records which one is playing so it restarts only on a change.
            if (IsMove)
            {
                if (IsLeft)
                {
                    if (IsFast)
                    {
                        transform.Translate(Vector3.left * 1 * 4 * Time.deltaTime);
                        if (!IsMoveFast)
                        {
                            PlayAnimation("move-foward", true);
                            IsMoveFast = true;
                        }
                    }
                    else
                    {
                        transform.Translate(Vector3.left * 1 * 4 * Time.deltaTime);
                        if (IsMoveFast)
                        {
                            PlayAnimation("move-back", true);
                            IsMoveFast = false;
                        }
                    }
                }
                else
                {
                    if (IsFast)
                    {
                        transform.Translate(Vector3.right * 1 * 4 * Time.deltaTime);
                        if (!IsMoveFast)
                        {
                            PlayAnimation("move-foward", true);
                            IsMoveFast = true;
                        }
                    }
                    else
                    {
                        transform.Translate(Vector3.right * 1 * 4 * Time.deltaTime);
                        if (IsMoveFast)
                        {
                            PlayAnimation("move-back", true);
                            IsMoveFast = false;
                        }
                    }
                }
            }
            // Reverses at 5 units either side of the camera. With the camera at x 10, a
            // left-moving boss turns at x ≤ 5 and a right-moving one at x ≥ 15. These bounds are
            // checked even while the boss stands still.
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
        }
    }

    /// <summary>
    /// Caches the player's Hp so that after the skill the code can tell whether it hit. Timing:
    /// 2.767 s of animation, TimeAtk of idle, then RandomMove every 3 s, then a wait of 0, 1 or 2 s
    /// before choosing the next skill.
    /// </summary>
    IEnumerator Skill1()
    {
        CountSkill1 += 1;
        HpPlayerCache = PlayerCrl.Ins.Hp;
        CancelInvoke("RandomMove");
        IsMove = false;
        IsSkill = true;
        PlayAnimation("skill1", false);
        for (int i = 0; i < LstWarning1.Count; i++)
        {
            LstWarning1[i].SetActive(true);
        }
        yield return new WaitForSeconds(2.767f);
        IsSkill = false;
        PlayAnimation("idle", true);
        yield return new WaitForSeconds(TimeAtk);
        InvokeRepeating("RandomMove", 0, 3);
        yield return new WaitForSeconds(Random.Range(0, 3));
        // Example: Dmg1 50 and Defend 10 mean a loss under 40 counts as a miss. Above half Hp, a
        // miss repeats Skill1 until CountSkill1 reaches 3; otherwise Skill2 follows. CountSkill1
        // is only reset when a chain starts, so after the third use a miss also leads to Skill2.
        if (Hp > MaxHp / 2)
        {
            if ((HpPlayerCache - PlayerCrl.Ins.Hp) < (Dmg1 - PlayerCrl.Ins.Defend))
            {
                if (CountSkill1 < 3)
                {
                    StartCoroutine(Skill1());
                }
                else
                {
                    StartCoroutine(Skill2());
                }
            }
            else
            {
                StartCoroutine(Skill2());
            }
        }
        else
        {
            StartCoroutine(Skill2());
        }
    }

    /// <summary>
    /// Three bullets in a column: x from the first spawn point, y from each of the first three, so
    /// LstPosSkill1 needs three entries. A rotation of 180 instead of 0 when scale x is not 1
    /// matches the flipped facing.
    /// </summary>
    public void SpawnBullSkill1()
    {
        for (int i = 0; i < LstWarning1.Count; i++)
        {
            LstWarning1[i].SetActive(false);
        }
        IsTarget = false;
        for (int i = 0; i < 3; i++)
        {
            Vector3 PosS = new Vector3(LstPosSkill1[0].position.x, LstPosSkill1[i].position.y);
            if (transform.localScale.x == 1)
            {
                PoolManager.Ins.CreatBullE(14, PosS, Quaternion.Euler(0, 0, 0), DmgE, 0, 0, Vector3.zero);
            }
            else
            {
                PoolManager.Ins.CreatBullE(14, PosS, Quaternion.Euler(0, 0, 180), DmgE, 0, 0, Vector3.zero);
            }
        }
        IsTarget = true;
    }

    /// <summary>
    /// Also uses the skill 1 spawn points. The middle bullet is shifted one unit: left when scale x
    /// is 1, right otherwise.
    /// </summary>
    public void SpawnBullSkill2()
    {
        for (int i = 0; i < LstWarning2.Count; i++)
        {
            LstWarning2[i].SetActive(false);
        }
        IsTarget = false;
        for (int i = 0; i < 3; i++)
        {
            Vector3 PosS;
            if (i == 1)
            {
                if (transform.localScale.x == 1)
                {
                    PosS = new Vector3(LstPosSkill1[0].position.x - 1, LstPosSkill1[i].position.y);
                }
                else
                {
                    PosS = new Vector3(LstPosSkill1[0].position.x + 1, LstPosSkill1[i].position.y);
                }
            }
            else
            {
                PosS = new Vector3(LstPosSkill1[0].position.x, LstPosSkill1[i].position.y);
            }
            if (transform.localScale.x == 1)
            {
                PoolManager.Ins.CreatBullE(15, PosS, Quaternion.Euler(0, 0, 0), Dmg2, 0, 0, Vector3.zero);
            }
            else
            {
                PoolManager.Ins.CreatBullE(15, PosS, Quaternion.Euler(0, 0, 180), Dmg2, 0, 0, Vector3.zero);
            }
        }
        IsTarget = true;
    }

    /// <summary>
    /// Mirrors Skill1 with Dmg2 and CountSkill2. Above half Hp, a miss repeats Skill2 up to three
    /// uses, and any other result goes to Skill1; below half Hp it goes to Skill3. Nothing in this
    /// class resets CountSkill2, so once it reaches 3 a miss also goes to Skill1.
    /// </summary>
    public IEnumerator Skill2()
    {
        CountSkill2 += 1;
        HpPlayerCache = PlayerCrl.Ins.Hp;
        CancelInvoke("RandomMove");
        IsMove = false;
        IsSkill = true;
        PlayAnimation("skill2", false);
        for (int i = 0; i < LstWarning2.Count; i++)
        {
            LstWarning2[i].SetActive(true);
        }
        yield return new WaitForSeconds(2.767f);
        IsSkill = false;
        PlayAnimation("idle", true);
        yield return new WaitForSeconds(TimeAtk);
        InvokeRepeating("RandomMove", 0, 4);
        yield return new WaitForSeconds(Random.Range(0, 3));
        if (Hp > MaxHp / 2)
        {
            if ((HpPlayerCache - PlayerCrl.Ins.Hp) < (Dmg2 - PlayerCrl.Ins.Defend))
            {
                if (CountSkill2 < 3)
                {
                    StartCoroutine(Skill2());
                }
                else
                {
                    StartCoroutine(Skill1());
                }
            }
            else
            {
                StartCoroutine(Skill1());
            }
        }
        else
        {
            StartCoroutine(Skill3());
        }
    }

    /// <summary>
    /// Always returns to Skill1. Below half Hp, Skill1 always picks Skill2 and Skill2 picks Skill3,
    /// so the cycle becomes 1, 2, 3, 1.
    /// </summary>
    public IEnumerator Skill3()
    {
        CancelInvoke("RandomMove");
        IsMove = false;
        IsSkill = true;
        PlayAnimation("skill3", false);
        for (int i = 0; i < LstWarning3.Count; i++)
        {
            LstWarning3[i].SetActive(true);
        }
        yield return new WaitForSeconds(3);
        IsSkill = false;
        PlayAnimation("idle", true);
        yield return new WaitForSeconds(TimeAtk);
        InvokeRepeating("RandomMove", 0, 4);
        yield return new WaitForSeconds(Random.Range(0, 3));
        StartCoroutine(Skill1());
    }

    /// <summary>
    /// Hits by overlap instead of bullets: a 2.82 by 2.42 box at PosSkill3, filtered by PlayerMask.
    /// A hit deals Dmg3 and pushes the player 300 along x, toward negative x when scale x is 1.
    /// </summary>
    public void SpawnBullSkill3()
    {
        for (int i = 0; i < LstWarning3.Count; i++)
        {
            LstWarning3[i].SetActive(false);
        }
        EffSkill3.Play();
        var ray = Physics2D.BoxCast(PosSkill3.transform.position, new Vector2(2.82f, 2.42f), 0, Vector2.zero, 1f, PlayerMask);
        if (ray.collider != null)
        {
            PlayerCrl.Ins.EnemyHit(Dmg3);
            if (transform.localScale.x == 1)
            {
                PlayerCrl.Ins._rigd.AddForce(new Vector2(-300, 0));
            }
            else
            {
                PlayerCrl.Ins._rigd.AddForce(new Vector2(300, 0));
            }
        }
    }

    /// <summary>
    /// Shows the "-hit" weapon attachments for 0.1 s and keeps NoHit on for 0.2 s. The guard stops
    /// overlapping flashes from restoring the attachments too early.
    /// </summary>
    public override IEnumerator StartNoHit()
    {
        if (!NoHit)
        {
            NoHit = true;
            Ani.Skeleton.SetAttachment("weaponfire", "weaponfire-hit");
            Ani.Skeleton.SetAttachment("weaponICE", "weaponICE-hit");
            yield return new WaitForSeconds(0.1f);
            Ani.Skeleton.SetAttachment("weaponfire", "weaponfire");
            Ani.Skeleton.SetAttachment("weaponICE", "weaponICE");
            yield return new WaitForSeconds(0.1f);
            NoHit = false;
        }
    }

    /// <summary>
    /// Stands still one time in three. When moving, IsFast is true exactly when the current
    /// direction heads toward the player. IsMoveFast is set to the opposite value so that Update
    /// sees a change and plays the matching animation on its next frame.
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
            // Clears track 2 before idling, as Update does on a side change.
            Ani.state.ClearTrack(2);
            PlayAnimation("idle", true);
        }
    }

    /// <summary>
    /// CancelInvoke runs before the Invoke calls below, so ShowWin and CamOn still fire.
    /// </summary>
    public override void Die()
    {
        Instantiate(PoolManager.Ins.TxtExp, transform.position + new Vector3(0, 1), transform.rotation).GetComponent<TextMesh>().text = Exp.ToString();
        MapManager.Ins.Boss = null;
        IsDie = true;
        CancelInvoke();
        int modE = PlayerPrefs.GetInt("Mode", 1);
        if (modE == 1)
        {
            DropItem();
            DropMaterial();
        }
        else if (modE == 2)
        {
            // In mode 2 the BossPass item always drops at the camera until this map's boss is
            // passed. After that it drops half the time, and otherwise the win screen shows after
            // 1.6 s.
            int idM = PlayerPrefs.GetInt("Idmap", 0);
            if (!DataController.Ins.LstLvBossPP[idM].IsPass)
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
        // Stops the skill chain so no further attack starts after the die animation begins.
        StopAllCoroutines();
        PlayAnimation("die", false);

        Invoke("CamOn", 1.6f);
        CheckGunKill();
        SoundController.Ins.PlaySound(SoundController.Ins.b1die, 1);
    }

    public void ShowWin()
    {
        CanvasController.Ins.ShowWin();
    }

    /// <summary>
    /// Hands the camera back to ProCamera2D, which Update disabled when the fight began.
    /// </summary>
    public void CamOn()
    {
        Camera.main.GetComponent<ProCamera2D>().ResetMovement();
        Camera.main.GetComponent<ProCamera2D>().enabled = true;
        isCamOn = true;
    }

    /// <summary>
    /// The yellow box matches the BoxCast area Update uses for the camera-stop trigger.
    /// </summary>
    public override void OnDrawGizmosSelected()
    {
        if (ShowGiz)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireCube(PosRay.position, new Vector3(SizeX, SizeY));

            Gizmos.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            Gizmos.DrawSphere(PosRay.position, Rad);
        }
    }

    /// <summary>
    /// Returns the skeleton to its setup pose with normal weapons, so a hit flash or a mid-skill
    /// pose does not carry over when the object is enabled again.
    /// </summary>
    void OnDisable()
    {
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        Ani.Skeleton.SetAttachment("weaponfire", "weaponfire");
        Ani.Skeleton.SetAttachment("weaponICE", "weaponICE");
    }

    /// <summary>
    /// Starts a fresh skill chain the same way the trigger's camera tween does when it completes.
    /// </summary>
    void RestartSkillCycle()
    {
        CountSkill1 = 0;
        StopAllCoroutines();
        StartCoroutine(Skill1());
    }
}

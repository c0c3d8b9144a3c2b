/*
 * Mini-boss enemy that rolls a level from DataController tables and then waits in place until a
 * box cast from PosRay touches the LayerStopCam layer. That first contact freezes the ProCamera2D
 * follow camera, pans the main camera onto the boss and starts SkillBoss. SkillBoss is a coroutine
 * that picks attacks by remaining health and restarts itself after each round. Most damage is
 * spawned from Spine animation events routed through EventSkill rather than by the attack methods
 * directly. Die stops the loop and tweens, drops rewards by game mode and, after 1.6 seconds,
 * hands the camera back through CamOn.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using Spine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniBoss1 : ParentEnemy
{
    public GameObject Tar;
    /// <summary>
    /// While true, Update stops turning the boss toward the player. AtkSkill4 sets it for the
    /// charge, and SkillBoss and AtkSkill2 clear it.
    /// </summary>
    public bool IsMove;
    public bool IsFast;
    public Transform BullPos;
    public LayerMask LayerStopCam;
    /// <summary>
    /// Latches after the first LayerStopCam contact, so the camera takeover and the SkillBoss start
    /// happen once until Init or InitBoss clears it.
    /// </summary>
    public bool IsStopCam;
    /// <summary>
    /// Gates every animation-event sound in EventSkill. It turns on only when the fight starts, so
    /// animations before that play silently.
    /// </summary>
    public bool IsSound;
    public GameObject Laser;
    public Transform TargetLaser;
    /// <summary>
    /// When this is false at the end of a low-health round, SkillBoss adds the AtkSkill4 charge.
    /// </summary>
    public bool IsHitPlayer;
    /// <summary>
    /// Position recorded when the fight starts; InitBoss moves the boss back here.
    /// </summary>
    public Vector3 OldPos;
    public Transform EyePos;
    float projectileSpeed = 5;
    float accuracy = 10;
    int dem;
    /// <summary>
    /// Shown for the 3-second wind-up of FireSkill2, before the first throw.
    /// </summary>
    public GameObject WarningSkill2;
    public override void OnEnable()
    {
        // Clears invokes, coroutines and tweens left from this object's previous activity, and
        // restores the base Speed that AtkSkill4 multiplies by 6.
        CancelInvoke();
        StopAllCoroutines();
        Speed = 1;
        transform.DOKill();
        // Ani may not be assigned yet on enable, so WaitSke waits for it before resetting the
        // skeleton.
        StartCoroutine(WaitSke());
    }    
    public override void Init()
    {
        CancelInvoke();
        StopAllCoroutines();
        transform.DOKill();
        IsDie = false;
        Rigd = GetComponent<Rigidbody2D>();
        BGController.Instance.Check.Add(transform);
        int mod = PlayerPrefs.GetInt("Mode", 1);

        // Mode 1 takes a random level from the map's range, converts it to a zero-based table
        // index and shifts it by difficulty. For example, LvMin 2 and LvMax 4 give Range(2, 5) =
        // 2..4; minus 1 gives 1..3; difficulty 2 adds 6 for 7..9.
        if (mod == 1)
        {
            int idmap = PlayerPrefs.GetInt("Idmap", 0);
            if (idmap == 0)
            {
                LvMin = DataController.Ins.LstLevelInfo[0].LvEMin;
                LvMax = DataController.Ins.LstLevelInfo[0].LvEMax;
            }
            else
            {
                LvMin = DataController.Ins.LstLevelInfo[idmap].LvEMin;
                LvMax = DataController.Ins.LstLevelInfo[idmap].LvEMax;
            }
            lve = UnityEngine.Random.Range(LvMin, LvMax + 1);
            lve -= 1;
            int diffi = PlayerPrefs.GetInt("Difficult", 0);
            if (diffi == 1) lve += 3;
            else if (diffi == 2) lve += 6;
        }
        else if (mod == 2)
        {
            // Mode 2 picks index 7, 8 or 9, since the integer Range excludes its upper bound.
            lve = UnityEngine.Random.Range(7, 10);
        }
        MaxHp = DataController.Ins.LstDataM1[lve].HP;
        Hp = MaxHp;
        NoHit = false;
        // Removing the handler before adding it keeps a single EventSkill subscription when Init
        // runs more than once.
        Ani.AnimationState.Event -= EventSkill;
        Ani.AnimationState.Event += EventSkill;
        IsMove = false;
        IsStopCam = false;
        Tar = PlayerCrl.Ins.gameObject;
        IsSound = false;
        // DmgE is only filled when it is zero, so an existing value is kept. For example, lve 3
        // gives 150, while lve 0 leaves it at 0 and it is computed again on the next Init.
        if (DmgE == 0) DmgE = 50 * lve;
        Cooldown = DataController.Ins.LstDataM1[lve].Cooldown;
        Exp = DataController.Ins.LstDataM1[lve].Exp;
        IsHited = false;
        TimeHited = 0;
        IsHitPlayer = false;
        // Both bar images lose any pending tweens and become fully transparent, so the health bar
        // starts hidden.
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
    /// Restarts the fight without re-rolling level, HP or rewards. It returns the boss to OldPos
    /// and clears IsStopCam, so the next LayerStopCam contact starts the fight again.
    /// </summary>
    public override void InitBoss()
    {
        CancelInvoke();
        StopAllCoroutines();
        transform.DOKill();
        transform.position = OldPos;
        IsDie = false;
        Rigd = GetComponent<Rigidbody2D>();
        NoHit = false;
        IsMove = false;
        IsStopCam = false;
        Tar = PlayerCrl.Ins.gameObject;
        IsSound = false;
        IsHited = false;
        TimeHited = 0;
        IsHitPlayer = false;
        Ani.Skeleton.SetAttachment("body", "body");
    }
    IEnumerator WaitSke()
    {
        yield return new WaitUntil(()=> Ani != null);
        // Returns the skeleton to its setup pose and drops queued animations before restoring the
        // normal body attachment, so a hit attachment set by StartNoHit does not remain.
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        Ani.Skeleton.SetAttachment("body", "body");
    }
    void EventSkill(TrackEntry trackentry, Spine.Event e)
    {
        // Shots go from BullPos straight at the player with the current level's Damage1, on
        // whichever side the player is.
        if(e.Data.Name == "atk 1")
        {
            if (transform.position.x > PlayerCrl.Ins.transform.position.x)
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, 
                    BasicMethod.GetAngle(BullPos.gameObject, PlayerCrl.Ins.gameObject),
                    DataController.Ins.LstDataM1[lve].Damage1, 0, 0, new Vector3());
            }
            else if (transform.position.x <= PlayerCrl.Ins.transform.position.x)
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, 
                    BasicMethod.GetAngle(BullPos.gameObject, PlayerCrl.Ins.gameObject),
                    DataController.Ins.LstDataM1[lve].Damage1, 0, 0, new Vector3());
            }
        }
        else if(e.Data.Name == "atk1sound")
        {
            if(IsSound)SoundController.Ins.PlaySound(SoundController.Ins.MB1_atk1, 1);
        }
        else if (e.Data.Name == "atk3sound")
        {
            if (IsSound) SoundController.Ins.PlaySound(SoundController.Ins.MB1_atk3, 1);
        }
        else if (e.Data.Name == "move 1")
        {
            if (IsSound) SoundController.Ins.PlaySound(SoundController.Ins.MB1_move1, 1);
        }
        else if (e.Data.Name == "move 2")
        {
            if (IsSound) SoundController.Ins.PlaySound(SoundController.Ins.MB1_move2, 1);
        }
        else if (e.Data.Name == "jump")
        {
            if (IsSound) SoundController.Ins.PlaySound(SoundController.Ins.MB1_jump, 1);
        }
        else if (e.Data.Name == "ground")
        {
            if (IsSound) SoundController.Ins.PlaySound(SoundController.Ins.Mb1_ground, 1);
        }
        else if (e.Data.Name == "atk 2")
        {
            if (IsSound)
            {
                SoundController.Ins.PlaySound(SoundController.Ins.MB1_atk2, 1);
            }
            StartCoroutine(BullSkill3());
            Camera.main.transform.DOShakePosition(0.2f, 1, 10, 90, false);
        }
        else if (e.Data.Name == "die")
        {
            if (IsSound) SoundController.Ins.PlaySound(SoundController.Ins.MB1_die, 1);
        }
        else if (e.Data.Name == "metal 1")
        {
            // Once the boss is dead this event plays no sound.
            if (IsDie)
                return;
            if (IsSound)
            {
                SoundController.Ins.PlaySound(SoundController.Ins.MB1_metal1, 1);
            }
        }
    }
    public override void Update()
    {
        base.Update();
        // Nothing below runs after Die, so a dead boss neither restarts the fight nor turns.
        if (IsDie) return;
        // Checked every frame, but the !IsStopCam guard lets only the first contact through.
        if(Physics2D.BoxCast(PosRay.position, new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, LayerStopCam).collider != null && !IsStopCam)
        {
            OldPos = transform.position;
            MapManager.Ins.Boss = this;
            IsStopCam = true;
            IsSound = true;
            // The follow camera is disabled so it cannot override the DOMove pan to 5 units left
            // of and 2 above the boss at z -10. CamOn re-enables it after death.
            Camera.main.GetComponent<ProCamera2D>().enabled = false;
            CanvasController.Ins.ShowWarningBoss();
            Camera.main.transform.DOMove(new Vector3(transform.position.x - 5, transform.position.y+2, -10), 0.5f).SetEase(Ease.InOutSine).OnComplete(()=> {
                // SkillBoss starts only once the 0.5-second pan completes.
                StartCoroutine(SkillBoss()); });
        }
        // Facing rule: x scale is -1 when the player is to the right and 1 otherwise. Turning is
        // skipped during the AtkSkill4 charge.
        if (!IsMove)
        {
            if (PlayerCrl.Ins.transform.position.x > transform.position.x)
            {
                transform.localScale = new Vector3(-1, 1);
                HpBarImg.transform.localScale = new Vector3(-1, 1);
            }
            else
            { transform.localScale = new Vector3(1, 1);
                HpBarImg.transform.localScale = new Vector3(1, 1);
            }
        }
        // This runs even while moving, so the HP bar follows the body's x scale after AtkSkill4
        // flips it.
        if (transform.localScale.x == -1)
        {
            HpBarImg.transform.localScale = new Vector3(-1, 1);
        }
        else if (transform.localScale.x == 1)
        {
            HpBarImg.transform.localScale = new Vector3(1, 1);
        }
    }
    /// <summary>
    /// Each round ends by starting a fresh SkillBoss and letting the current one finish. The loop
    /// therefore continues until StopAllCoroutines runs in Die, OnEnable, Init or InitBoss.
    /// </summary>
    public IEnumerator SkillBoss()
    {
        // The phase is chosen by the health fraction; at or above 0.8 the boss only repeats
        // AtkSkill1 every 3 seconds.
        if(Hp/MaxHp >=0.8f)
        {
            AtkSkill1();
            yield return new WaitForSeconds(3);
            StartCoroutine(SkillBoss());
        }
        else if(Hp/MaxHp <0.8f && Hp / MaxHp >= 0.5f)
        {
            // Middle phase: AtkSkill2's four throws land 3, 4.5, 6 and 7.5 seconds after it
            // starts, all within the 8-second wait.
            AtkSkill1();
            yield return new WaitForSeconds(5);
            AtkSkill2();
            yield return new WaitForSeconds(8);
            StartCoroutine(SkillBoss());
        }else
        {
            // Below 0.5 the skills mix at random; each Range(0, 2) choice is 50/50.
            AtkSkill1();
            yield return new WaitForSeconds(3);
            
            int rand1 = UnityEngine.Random.Range(0, 2);
            if (rand1 == 0)
            {
                AtkSkill2();
            }
            else
            {
                AtkSkill3();
            }
            
            yield return new WaitForSeconds(4);
            rand1 = UnityEngine.Random.Range(0, 2);
            if (rand1 == 0)
            {
                AtkSkill1();
            }
            else
            {
                AtkSkill3();
            }
            yield return new WaitForSeconds(3);
            if (IsHitPlayer)
            {
                StartCoroutine(SkillBoss());
            }
            else
            {
                AtkSkill4();
                // The 3.1-second wait covers the two 1.5-second legs of the charge before Speed
                // and facing are restored.
                yield return new WaitForSeconds(3.1f);
                IsMove = false;
                // Undoes the sixfold Speed set by AtkSkill4.
                Speed = 1;
                if (transform.position.x > PlayerCrl.Ins.transform.position.x)
                {
                    transform.localScale = new Vector3(1, 1, 1);
                }
                else if (transform.position.x <= PlayerCrl.Ins.transform.position.x)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
                StartCoroutine(SkillBoss());
            }
        }
    }
    public void AtkSkill1()
    {
        // This spawns no bullet itself; aimed shots come from the "atk 1" event handled in
        // EventSkill.
        StartCoroutine(PlayTwoAnimationLoop("attack1", "stand", 1.333f));
    }
    IEnumerator FireSkill1()
    {
        float time=0;
        while(time< 4)
        {
            if (transform.position.x>PlayerCrl.Ins.transform.position.x)
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, 
                    BasicMethod.GetAngle(BullPos.gameObject, PlayerCrl.Ins.gameObject),
            DmgE, 0, 0, new Vector3());
            }
            else if (transform.position.x <= PlayerCrl.Ins.transform.position.x)
            {
                PoolManager.Ins.CreatBullE(0, BullPos.position, 
                    BasicMethod.GetAngle(BullPos.gameObject, PlayerCrl.Ins.gameObject),
            DmgE, 0, 0, new Vector3());
            }
            yield return new WaitForSeconds(0.5f);
            time += 0.5f;
        }
    }
    public void AtkSkill2()
    {
        // Stops movement and faces the player before the delayed throws.
        PlayAnimation("stand", true);
        IsMove = false;
        if (transform.position.x > PlayerCrl.Ins.transform.position.x)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else if (transform.position.x <= PlayerCrl.Ins.transform.position.x)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        StartCoroutine(FireSkill2());
    }

    public IEnumerator FireSkill2()
    {
        WarningSkill2.SetActive(true);
        yield return new WaitForSeconds(3);
        WarningSkill2.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            // Projectile 11 starts at EyePos with Damage2. Its velocity is zeroed first because
            // AddForce adds to any velocity it already has.
            GameObject bull = PoolManager.Ins.BullE(11, EyePos.position, Quaternion.Euler(0, 0, 0), DataController.Ins.LstDataM1[lve].Damage2);
            bull.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            if (PlayerCrl.Ins.transform.position.x > transform.position.x)
            {
                // The sideways force follows the player's side at each throw, not the facing set
                // in AtkSkill2.
                bull.GetComponent<Rigidbody2D>().AddForce(new Vector2(280, 100));
            }
            else
            {
                bull.GetComponent<Rigidbody2D>().AddForce(new Vector2(-280, 100));
            }
                yield return new WaitForSeconds(1.5f);
        }
    }
    public void AtkSkill3()
    {
        StartCoroutine(FireSkill3());
    }
    public IEnumerator FireSkill3()
    {
      PlayAnimation("attack2-1",false);
        yield return new WaitForSeconds(0.367f);
        PlayAnimation("attack2-2",false);
        // WaitForSeconds(0) yields only briefly, so attack2-3 replaces attack2-2 almost at once.
        yield return new WaitForSeconds(0);
        PlayAnimation("attack2-3", false);
        yield return new WaitForSeconds(0.6f);
        PlayAnimation("stand", true);
    }
    IEnumerator BullSkill3()
    {
        // Places eight type-7 bullets with Damage3 at 2 to 9 units left of the boss (i + 2 for i =
        // 0..7), 0.3 seconds apart. The wave spans 2.1 seconds and always runs left, whatever the
        // facing.
        for (int i = 0; i < 8; i++)
        {
            PoolManager.Ins.CreatBullE(7, new Vector2(transform.position.x - (i+2), transform.position.y), Quaternion.Euler(0, 0, 0),
                DataController.Ins.LstDataM1[lve].Damage3, 0, 0, new Vector3());
            yield return new WaitForSeconds(0.3f);
        }
    }
    public void AtkSkill4()
    {
        // Charge: the boss faces left and moves 9 units left in 1.5 seconds, then faces right and
        // moves 9 units back from wherever the first tween ended.
        PlayAnimation("attack3",true);
        transform.localScale = new Vector3(1, 1, 1);
        transform.DOMove(transform.position+new Vector3(-9,0),1.5f).SetEase(Ease.InOutSine).OnComplete(()=> {
            transform.localScale = new Vector3(-1, 1, 1);
            transform.DOMove(transform.position + new Vector3(9,0), 1.5f).SetEase(Ease.InOutSine).OnComplete(()=> {
                PlayAnimation("stand",true);
            });
        });
        // Speed is multiplied rather than set, so SkillBoss resets it to 1 afterwards.
        Speed *= 6;
        IsMove = true;
    }
    Vector3 BallisticVelocity(Vector3 source, Vector3 target, Vector3 targetVelocity)
    {
        Vector3 direction = new Vector3(target.x - source.x, 0, target.z - source.z);
        float TargetDistance = direction.magnitude ;
        float projectedTime = TargetDistance/projectileSpeed;
        for (int i = 0; i < accuracy; i++)
        {
            direction = new Vector3(target.x + targetVelocity.x*projectedTime - source.x, 0, target.z + targetVelocity.z*projectedTime - source.z);
            projectedTime  = direction.magnitude/ projectileSpeed ;
        }

        // parabolic arc shooting, there for arc can be applied too.
        // still, vertical velocity is determined by gravity and projectedTime
        Vector3 endPoint = 0.5f*Physics2D.gravity * projectedTime*projectedTime;
        float yComponent = endPoint.y;
        float yVelocity = (target.y-source.y - yComponent) / projectedTime + targetVelocity.y;

        direction = direction.normalized * projectileSpeed;
        return new Vector3(direction.x, yVelocity, direction.z);
    }
    public override IEnumerator StartNoHit()
    {
        // Shows the bodyhit attachment for 0.1 seconds and keeps NoHit set for 0.2 seconds in
        // total; calls during that window do nothing.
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
    public override void Die()
    {
        // Killing tweens stops an AtkSkill4 charge mid-way. CancelInvoke runs before the Invoke
        // calls below, so those calls are not cancelled.
        transform.DOKill();
        CancelInvoke();
        Instantiate(PoolManager.Ins.TxtExp, transform.position+new Vector3(0,1),transform.rotation).GetComponent<TextMesh>().text = Exp.ToString();
        // Clears the Boss reference that Update set when the fight started.
        MapManager.Ins.Boss = null;
        IsDie = true;
        int mod = PlayerPrefs.GetInt("Mode", 1);
        if (mod == 1)
        {
            DropItem();
            DropMaterial();
        }
        else if (mod == 2)
        {
            int idmap = PlayerPrefs.GetInt("Idmap", 0);
            // Mode 2: the first clear of this map's boss always drops a BossPass item at the
            // camera. Later clears drop it half the time (Range(0, 100) < 50 is 50 of 100 values);
            // otherwise the win screen follows after 1.6 seconds.
            if (DataController.Ins.LstLvBossPP[idmap].IsPass == false)
            {
                PoolManager.Ins.CreatItemNew((int)ItemType.BossPass, Camera.main.transform.position);
            }
            else
            {
                if (UnityEngine.Random.Range(0, 100) < 50)
                {
                    PoolManager.Ins.CreatItemNew((int)ItemType.BossPass, Camera.main.transform.position);
                }
                else
                {
                    Invoke("ShowWin", 1.6f);
                }
            }
        }
        // Ends the SkillBoss loop and any running throws or ground waves before the die animation
        // plays.
        StopAllCoroutines();
        PlayAnimation("die", false);
        Invoke("CamOn", 1.6f);
        CheckGunKill();
    }
    public void ShowWin()
    {
        CanvasController.Ins.ShowWin();
    }
    public void CamOn()
    {
        // Re-enables the follow camera that Update disabled at the fight start, resetting its
        // movement first.
        Camera.main.GetComponent<ProCamera2D>().ResetMovement();
        Camera.main.GetComponent<ProCamera2D>().enabled = true;
    }
}

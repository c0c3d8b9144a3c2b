/*
 * A mini-boss enemy: Init picks a data level from the saved mode, map and difficulty and loads HP,
 * damage, speed and exp from that row of LstDataM4. Update counts down the hit timer and turns the
 * boss toward the player. The first time its box touches a LayerStopCam layer, Update freezes the
 * follow camera, tweens it to the boss and starts the attack chain. Skill1, Skill2 and Skill3 are
 * coroutines that each start the next, chosen from HP and player state, while Spine "atk" events
 * fire the bullets. Die grants rewards by mode and hands the camera back after 1.6 s.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MiniBoss4 : ParentEnemy
{
    /// <summary>
    /// Layers tested by the box cast in Update; the first contact starts the fight.
    /// </summary>
    public LayerMask LayerStopCam;
    /// <summary>
    /// Latch so the fight-start block runs once per contact; Init and InitBoss clear it.
    /// </summary>
    public bool IsStopCam;
    /// <summary>
    /// Player HP snapshot taken at the start of each Skill1 and compared afterwards to measure
    /// damage taken during it.
    /// </summary>
    public float HpPlayerCache;
    /// <summary>
    /// Boss position when the fight began; InitBoss puts the boss back here.
    /// </summary>
    public Vector3 OldPos;
    public float TimeAtk;
    public float Dmg1;
    public float Dmg2;
    public float Dmg3;
    /// <summary>
    /// Marker shown for one second at the teleport target during Skill1.
    /// </summary>
    public GameObject Warning1;
    public Transform BullPos;
    /// <summary>
    /// True while any skill runs; it freezes the facing flip in Update, which also fixes bullet
    /// direction because the spawn methods read localScale.x.
    /// </summary>
    public bool IsSkill;
    /// <summary>
    /// True during the underground part of Skill1, when Update skips CheckBulletPlayer.
    /// </summary>
    public bool IsSkill1;
    /// <summary>
    /// Skill1 runs in a row since the camera lock; reset to 0 when the camera arrives, and Skill1
    /// switches to Skill2 once it reaches 3.
    /// </summary>
    public int CountSkill1;
    public int CountSkill2;
    private bool isCamOn;

    /// <summary>
    /// Hides the marker and clears both skill flags, so a re-enabled boss flips and checks bullets
    /// again in Update.
    /// </summary>
    public override void OnEnable()
    {
        Warning1.SetActive(false);
        IsSkill = false;
        IsSkill1 = false;
    }

    /// <summary>
    /// Cancels pending invokes, coroutines and transform tweens from an earlier run before picking
    /// a level and loading stats.
    /// </summary>
    public override void Init()
    {
        CancelInvoke();
        StopAllCoroutines();
        transform.DOKill();
        TimeAtk = 3f;
        IsDie = false;
        Rigd = GetComponent<Rigidbody2D>();

        //ding quai boss vao list map
        BGController.Instance.Check.Add(transform);
        //truong hop chi? vao game o che do infinit
        int currentModel = PlayerPrefs.GetInt("Mode", 1);
        //Level trong infinite
        if (currentModel == 1)
        {
            //bien luu current map 
            int currentMap = PlayerPrefs.GetInt("Idmap", 0);
            if (currentMap == 0)
            {
                LvMin = DataController.Ins.LstLevelInfo[0].LvEMin;
                LvMax = DataController.Ins.LstLevelInfo[0].LvEMax;
            }
            else
            {
                // The map index selects the LstLevelInfo row whose LvEMin..LvEMax bounds the
                // random level.
                LvMin = DataController.Ins.LstLevelInfo[currentMap].LvEMin;
                LvMax = DataController.Ins.LstLevelInfo[currentMap].LvEMax;
            }

            //tru 1 vi mang bat dau tu 0
            lve = Random.Range(LvMin, LvMax + 1) - 1;
            // Example: LvMin 2 and LvMax 4 give Random.Range(2, 5), which is 2, 3 or 4 because the
            // int maximum is exclusive; minus 1 gives index 1..3, and difficulty 1 shifts that to
            // 4..6.
            int Difficuti = PlayerPrefs.GetInt("Difficult", 0);
            //che do kho
            if (Difficuti == 1)
            {
                lve += 3;
            }
            //che do sieu kho
            else if (Difficuti == 2)
            {
                lve += 6;
            }
        }
        //truong hop vao Boss pass 
        else if (currentModel == 2)
        {
            // The int overload yields 7, 8 or 9, used directly as the LstDataM4 index.
            lve = Random.Range(7, 10);
        }

        //lấy thông tin từ data dựa vào level vừa random đc
        MaxHp = DataController.Ins.LstDataM4[lve].HP;
        // HP starts full at the row's value.
        Hp = MaxHp;
        NoHit = false;
        // Removing before adding keeps exactly one EventSkill subscription when Init runs again on
        // the same object; otherwise each "atk" event would spawn one volley per subscription.
        Ani.AnimationState.Event -= EventSkill;
        Ani.AnimationState.Event += EventSkill;

        IsStopCam = false;
        Dmg1 = DataController.Ins.LstDataM4[lve].Damage1;
        Dmg2 = DataController.Ins.LstDataM4[lve].Damage2;
        Dmg3 = DataController.Ins.LstDataM4[lve].Damage3;

        DmgE = DataController.Ins.LstDataM4[lve].Damage1;
        // Movement speed is 67% of the table value.
        Speed = DataController.Ins.LstDataM4[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataM4[lve].Cooldown;

        Exp = DataController.Ins.LstDataM4[lve].Exp;

        IsHited = false;
        TimeHited = 0;

        // The HP bar is optional; when present, its tweens are killed and both images become
        // transparent, with the fill at full scale.
        if (HpBarImg != null)
        {
            HpBarImg.DOKill();
            HpImg.DOKill();
            HpBarImg.color = Color.clear;
            HpImg.color = Color.clear;
            HpImg.transform.localScale = Vector3.one;
        }

        // The skeleton reset waits in a coroutine until Ani is available.
        StartCoroutine(WaitSke());
    }

    /// <summary>
    /// Returns the boss to OldPos and clears the lock, hit and skeleton state; HP, stats and IsDie
    /// are left as they are.
    /// </summary>
    public override void InitBoss()
    {
        CancelInvoke();
        StopAllCoroutines();
        transform.DOKill();
        transform.position = OldPos;
        Rigd = GetComponent<Rigidbody2D>();
        NoHit = false;
        IsStopCam = false;
        IsHited = false;
        TimeHited = 0;
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        Ani.Skeleton.SetAttachment("head", "head");
    }

    /// <summary>
    /// Waits until Ani tests true as a Unity object, then resets the pose, clears the tracks and
    /// restores the head attachment.
    /// </summary>
    IEnumerator WaitSke()
    {
        yield return new WaitUntil(() => Ani);
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        Ani.Skeleton.SetAttachment("head", "head");
    }

    /// <summary>
    /// Only "atk" events act: skill1 ignores them, each skill2 play fires one bullet, and each
    /// skill3 play shakes the camera and fires three.
    /// </summary>
    private void EventSkill(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "atk")
        {
            if (trackEntry.Animation.name == "skill1")
            {
                return;
            }
            else if (trackEntry.Animation.name == "skill2")
            {
                SpawnBullSkill2();
                SoundController.Ins.PlaySound(SoundController.Ins.b1skill2, 1f);
            }
            else if (trackEntry.Animation.name == "skill3")
            {
                Camera.main.transform.DOShakePosition(0.2f, 1, 10, 90, false);
                SpawnBullSkill3();
                SoundController.Ins.PlaySound(SoundController.Ins.b1skill3, 1f);
            }
        }
    }

    public override void Update()
    {
        //stop update when die
        if (IsDie)
            return;
        // No player-bullet checks while the boss is underground in Skill1.
        if (!IsSkill1)
        {
            CheckBulletPlayer();
        }

        // While TimeHited is positive the boss stays marked as hit; the flag clears once the timer
        // runs out.
        if (TimeHited > 0)
        {
            TimeHited -= Time.deltaTime;
        }
        else
        {
            IsHited = false;
        }

        // With a zero direction the cast tests only the box at PosRay (SizeX by SizeY, angled 1
        // degree) against the LayerStopCam layers.
        if (Physics2D.BoxCast(PosRay.position, new Vector2(SizeX, SizeY), 1, Vector2.zero, 1, LayerStopCam).collider != null)
        {
            if (!IsStopCam)
            {
                // The boss's position and the player's HP are recorded at the moment the fight
                // starts.
                OldPos = transform.position;
                MapManager.Ins.Boss = this;

                IsStopCam = true;
                // Disabling ProCamera2D stops it from following, so the DOMove tween alone places
                // the camera; CamOn turns it back on.
                Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().enabled = false;
                HpPlayerCache = PlayerCrl.Ins.Hp;
                CanvasController.Ins.ShowWarningBoss();
                // Example: a boss at (20, 3) moves the camera to (15, 5, -10), and z -10 keeps it
                // in front of the 2D scene.
                Vector3 posCam = new Vector3(transform.position.x - 5, transform.position.y + 2, -10);
                // The attack chain starts only after the 0.5 s camera move completes, with the
                // counter reset and any earlier coroutine stopped.
                Camera.main.transform.DOMove(posCam, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
               {
                   CountSkill1 = 0;
                   StopAllCoroutines();
                   StartCoroutine(Skill1());
               });
            }

        }
        // Boss left of the player gives scale x -1.5, otherwise 1.5; the spawn methods compare
        // against these exact values.
        if (!IsSkill)
        {
            if (transform.position.x < PlayerCrl.Ins.transform.position.x)
                transform.localScale = new Vector3(-1.5f, 1.5f);
            else
                transform.localScale = new Vector3(1.5f, 1.5f);
        }
    }

    /// <summary>
    /// Timeline: the collider goes off and skill1-down plays, IsSkill1 is set after 2 s, the marker
    /// appears 2.033 s later, and the teleport follows 1 s after that; the collider returns 1.033 s
    /// after emerging and the flags clear 1.5 s later.
    /// </summary>
    IEnumerator Skill1()
    {
        CountSkill1++;
        HpPlayerCache = PlayerCrl.Ins.Hp;
        IsSkill = true;
        GetComponent<CapsuleCollider2D>().enabled = false;
        PlayAnimation("skill1-down", false);
        yield return new WaitForSeconds(2);
        IsSkill1 = true;
        yield return new WaitForSeconds(2.033f);
        // The target x is taken when the marker appears, so the player's movement during the
        // warning second does not change the landing spot.
        Vector3 posTeleport = new Vector3(PlayerCrl.Ins.transform.position.x, transform.position.y);
        Warning1.transform.position = posTeleport;
        Warning1.SetActive(true);
        yield return new WaitForSeconds(1);
        Warning1.SetActive(false);
        transform.position = new Vector3(posTeleport.x, transform.position.y);
        PlayAnimation("skill1-up", false);
        Ani.Skeleton.SetAttachment("head", "head");
        yield return new WaitForSeconds(1.033f);
        GetComponent<CapsuleCollider2D>().enabled = true;
        yield return new WaitForSeconds(1.5f);
        IsSkill1 = false;
        IsSkill = false;
        PlayAnimation("idle", true);
        // The int overload waits 1 or 2 seconds.
        yield return new WaitForSeconds(Random.Range(1, 3));
        // Example: with Dmg1 50 and Defend 10, a player who lost under 40 HP since the snapshot
        // gets another Skill1, up to the third in a row; a loss of 40 or more, or boss HP at or
        // below half, leads to Skill2.
        if (this.Hp > this.MaxHp / 2f)
        {
            if ((this.HpPlayerCache - PlayerCrl.Ins.Hp) < (this.Dmg1 - PlayerCrl.Ins.Defend))
            {
                if (this.CountSkill1 < 3)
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
    /// Plays skill2 three or four times (the int maximum 5 is exclusive), one second apart; each
    /// play's atk event fires one bullet.
    /// </summary>
    public IEnumerator Skill2()
    {
        CountSkill2++;
        IsSkill = true;
        int bulletNum = Random.Range(3, 5);
        for (int i = 0; i < bulletNum; i++)
        {
            PlayAnimation("skill2", false);
            yield return new WaitForSeconds(1);
        }
        IsSkill = false;
        PlayAnimation("idle", true);
        yield return new WaitForSeconds(Random.Range(1, 3));
        // Above half HP a stunned player gets Skill1 again; otherwise, and always at half HP or
        // below, Skill3 follows.
        if (this.Hp > this.MaxHp / 2f)
        {
            if (PlayerCrl.Ins.IsStun)
            {
                StartCoroutine(Skill1());
            }
            else
            {
                StartCoroutine(Skill3());
            }
        }
        else
        {
            StartCoroutine(Skill3());
        }
    }

    public void SpawnBullSkill2()
    {
        GameObject bull = PoolManager.Ins.BullE(17, BullPos.position, Quaternion.Euler(0, 0, 0), this.Dmg2);
        // Velocity is cleared so the force alone sets the bullet's motion.
        bull.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        //trai
        if (transform.localScale.x == -1.5f)
        {
            // Scale -1.5 means the player is to the right, so the bullet is pushed right and
            // upward toward them; scale 1.5 mirrors this.
            bull.GetComponent<Rigidbody2D>().AddForce(new Vector2(280, 100));
        }
        //phai
        else if (transform.localScale.x == 1.5f)
        {
            bull.GetComponent<Rigidbody2D>().AddForce(new Vector2(-280, 100));
        }
    }

    /// <summary>
    /// One skill3 play with a 4 s wait, then idle for 0, 1 or 2 s, then Skill1 with no condition.
    /// </summary>
    public IEnumerator Skill3()
    {
        IsSkill = true;
        PlayAnimation("skill3", false);

        yield return new WaitForSeconds(4);
        IsSkill = false;
        PlayAnimation("idle", true);
        yield return new WaitForSeconds(Random.Range(0, 3));
        StartCoroutine(Skill1());
    }

    public void SpawnBullSkill3()
    {
        for (int i = 0; i < 3; i++)
        {
            if (transform.localScale.x == 1.5f)
            {
                // Three bullets spaced 0.2 units apart on x, offset 0, -0.2 and -0.4 at rotation 0
                // for scale 1.5; for -1.5 the offsets are positive and the rotation is 180.
                PoolManager.Ins.CreatBullE(18, BullPos.position + new Vector3(-i * 0.2f, 0), Quaternion.Euler(0, 0, 0), this.Dmg3);
            }

            else if (transform.localScale.x == -1.5f)
            {
                PoolManager.Ins.CreatBullE(18, BullPos.position + new Vector3(i * 0.2f, 0), Quaternion.Euler(0, 0, 180), this.Dmg3);
            }
        }
    }

    /// <summary>
    /// Shows the hit head for 0.1 s and then keeps NoHit for another 0.1 s; calls during that 0.2 s
    /// window do nothing.
    /// </summary>
    public override IEnumerator StartNoHit()
    {
        if (!NoHit)
        {
            NoHit = true;

            Ani.Skeleton.SetAttachment("head", "head-hit");
            yield return new WaitForSeconds(0.1f);
            Ani.Skeleton.SetAttachment("head", "head");
            yield return new WaitForSeconds(0.1f);
            NoHit = false;
        }
    }

    public override void Die()
    {
        // Floats the exp amount as text just above the boss.
        Instantiate(PoolManager.Ins.TxtExp, transform.position + new Vector3(0, 1f), transform.rotation).GetComponent<TextMesh>().text = Exp.ToString();
        MapManager.Ins.Boss = null;
        IsDie = true;
        //VÀO GAME Ở CHẾ ĐỘ INFINITE
        CancelInvoke();
        int currentModel = PlayerPrefs.GetInt("Mode", 1);
        if (currentModel == 1)
        {
            DropItem();
            DropMaterial();
        }
        //VÀO GAME Ở CHẾ ĐỘ BOSS PASS
        else if (currentModel == 2)
        {
            int currentMap = PlayerPrefs.GetInt("Idmap", 0);
            // A boss level not yet passed on this map always drops the pass item at the camera;
            // once passed, Random.Range(0, 100) < 50 gives an even chance of the item or a win
            // screen 1.6 s later.
            if (!DataController.Ins.LstLvBossPP[currentMap].IsPass)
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
        // Stopping coroutines ends the running skill chain, so no skill starts again after death.
        StopAllCoroutines();
        PlayAnimation("die", false);
        // Gives the death animation 1.6 s before the camera follows the player again.
        Invoke("CamOn", 1.6f);
        //tao vu khi o doi sung
        CheckGunKill();
        SoundController.Ins.PlaySound(SoundController.Ins.b1die, 1f);
    }

    public void ShowWin()
    {
        CanvasController.Ins.ShowWin();
    }

    /// <summary>
    /// Returns camera control to ProCamera2D after the fight and resets its movement first.
    /// </summary>
    public void CamOn()
    {
        Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().ResetMovement();
        Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>().enabled = true;
        isCamOn = true;
    }

    /// <summary>
    /// Draws the stop-camera box at PosRay and a translucent sphere of radius Rad when ShowGiz is
    /// on.
    /// </summary>
    public override void OnDrawGizmosSelected()
    {
        if (!ShowGiz)
        {
            return;
        }
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(PosRay.position, new Vector3(SizeX, SizeY));
        Gizmos.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        Gizmos.DrawSphere(PosRay.position, Rad);
    }

    /// <summary>
    /// Resets the skeleton so the boss shows its setup pose and normal head when it is shown again.
    /// </summary>
    void OnDisable()
    {
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        Ani.Skeleton.SetAttachment("head", "head");
    }
}

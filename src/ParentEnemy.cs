/*
 * Runs a 2D enemy that is reused: it takes its stats from a data table, takes damage, dies and
 * pays out rewards. Init loads the stats chosen by IdEnemy and resets the per-life state. Each
 * frame, Update checks for player bullets while the enemy is near the camera, probes for nearby
 * enemies, and counts down the hit flag. BullPlayerHit and PlayerMeleeHit lower Hp, show a fading
 * HP bar and flash a hit animation; at zero they call Die. Die updates the shared singletons (gate
 * count, map enemy count, drops, materials, exp, kill stats) before playing a death animation or
 * calling EffDie. Nothing in this class calls CheckMove, CheckPlayer or the animation helpers, so
 * their callers must invoke them.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ParentEnemy : MonoBehaviour
{
    public List<Vector3> LstPoints;

    public int IdEnemy;

    /// <summary>
    /// When set, OnDrawGizmosSelected draws the bullet box and the player-detection circle around
    /// PosRay.
    /// </summary>
    public bool ShowGiz;

    /// <summary>
    /// SizeX and SizeY set the width and height of the box that CheckBulletPlayer tests for player
    /// bullets.
    /// </summary>
    public float SizeX;

    public float SizeY;

    /// <summary>
    /// Radius for CheckPlayer: the circle radius when targeting, otherwise the length of the ray
    /// along the facing direction.
    /// </summary>
    public float Rad;

    /// <summary>
    /// Origin for the bullet box, the player check and the death effect.
    /// </summary>
    public Transform PosRay;

    public float Speed;

    public Spine.Unity.SkeletonAnimation Ani;

    public bool IsPlayer;

    public LayerMask PlayerMask;

    public LayerMask PlayerBullMask;

    public LayerMask WallMask;

    public LayerMask GroundMask;

    /// <summary>
    /// Facing and moving direction. True moves toward negative x with scale x = 1; false moves
    /// toward positive x with scale x = -1.
    /// </summary>
    public bool Left;

    /// <summary>
    /// Horizontal offset of the downward ground and enemy probes, and also the length of the wall
    /// rays in CheckMove.
    /// </summary>
    public float RayDistance;

    public float GroundDistance;

    /// <summary>
    /// Top, Mid and Bot are the origins of the three horizontal wall rays. Mid is also the origin
    /// of the downward enemy probes.
    /// </summary>
    public Transform Top;

    public Transform Mid;

    public Transform Bot;

    public float DmgE;

    public float DmgGun;

    public float MaxHp;

    public float Hp;

    public float Cooldown;

    public bool IsDie;

    public bool NoHit;

    /// <summary>
    /// Gate's NumElive count goes down once when this enemy dies. Die and Die2 then clear the
    /// reference so the gate is not counted again.
    /// </summary>
    public EneGate Gate;

    public Rigidbody2D Rigd;

    /// <summary>
    /// IsHited is set by a bullet hit and cleared by Update once TimeHited has run down from 1
    /// second.
    /// </summary>
    public bool IsHited;

    public float TimeHited;

    public LayerMask LayerEnemy;

    /// <summary>
    /// Set only in CheckEnemyDifferent. True holds the enemy still when another enemy blocks it and
    /// there is no open ground on its other side.
    /// </summary>
    public bool IsEDifferent;

    public bool IsNomove;

    public bool IsEFly;

    public SpriteRenderer HpBarImg;

    public SpriteRenderer HpImg;

    public int LvMin;

    public int LvMax;

    /// <summary>
    /// Row index into the drop table chosen in DropItem. It must be a valid index into that table.
    /// </summary>
    public int lve;

    public float Exp;

    public Spine.Bone Target;

    public GameObject TargetObj;

    public Vector3 OldPosTarget;

    /// <summary>
    /// Position cached when CheckMove turns around, taken from a wall hit or the enemy's own spot.
    /// CheckEnemyDifferent compares against it.
    /// </summary>
    public Vector3 CacheCheckGround;

    public float Range;

    /// <summary>
    /// Id of the gun that fired the last bullet to hit. CheckGunKill matches it against the
    /// player's two gun slots.
    /// </summary>
    public int IdGunHit;

    public bool IsBoss;

    /// <summary>
    /// True only when the killing blow was a bullet. Die and Die2 use it to credit gun-kill stats,
    /// then reset it.
    /// </summary>
    public bool IsDieGun;

    public bool NoHitPlayer;

    public virtual void OnEnable()
    {
    }

    public virtual void Init()
    {
        CancelInvoke();
        Rigd = GetComponent<Rigidbody2D>();
        // Die and Die2 remove this same entry. Each Init must be matched by one death, or the list
        // keeps extra entries.
        BGController.Instance.Check.Add(base.transform);
        IsDie = false;
        MaxHp = DataController.Ins.LstEnemyData[IdEnemy].Hp;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstEnemyData[IdEnemy].Dmg;
        // Table speed is scaled by 0.67. For example, a table speed of 3 becomes 2.01 units per
        // second in CheckMove.
        Speed = DataController.Ins.LstEnemyData[IdEnemy].Speed * 0.67f;
        Cooldown = DataController.Ins.LstEnemyData[IdEnemy].CoolDown;
        Range = DataController.Ins.LstEnemyData[IdEnemy].Range;
        NoHit = false;
        IsHited = false;
        TimeHited = 0f;
        // The HP bar starts hidden and full. HpImg is used without its own check, so it must be
        // set whenever HpBarImg is.
        if (HpBarImg)
        {
            HpBarImg.DOKill();
            HpImg.DOKill();
            HpBarImg.color = Color.clear;
            HpImg.color = Color.clear;
            HpImg.transform.localScale = Vector3.one;
        }
    }

    public virtual void InitBoss()
    {
    }

    public virtual void Update()
    {
        if (!IsDie)
        {
            // Bullets are tested only while the enemy is within 4.6 units above or below the
            // camera. Enemies off screen cannot be hit.
            if (base.transform.position.y < Camera.main.transform.position.y + 4.6f && base.transform.position.y > Camera.main.transform.position.y - 4.6f)
            {
                CheckBulletPlayer();
            }
            CheckEnemyDifferent();
            // TimeHited counts down in real frame time. IsHited goes false on the first frame
            // after it reaches zero or below.
            if (TimeHited > 0f)
            {
                TimeHited -= Time.deltaTime;
            }
            else
            {
                IsHited = false;
            }
        }
    }

    public virtual void CheckEnemyDifferent()
    {
        if (IsEFly)
        {
            return;
        }
        // Two ground probes start at the body's x ± RayDistance, and two enemy probes start at
        // Mid's x ± RayDistance. All four point down for GroundDistance.
        RaycastHit2D hit = Physics2D.Raycast(base.transform.position + new Vector3(-RayDistance, 0f), Vector2.down, GroundDistance, GroundMask);
        Debug.DrawRay(base.transform.position + new Vector3(-RayDistance, 0f), Vector2.down * GroundDistance, Color.green);
        RaycastHit2D hit2 = Physics2D.Raycast(base.transform.position + new Vector3(RayDistance, 0f), Vector2.down, GroundDistance, GroundMask);
        Debug.DrawRay(base.transform.position + new Vector3(RayDistance, 0f), Vector2.down * GroundDistance, Color.green);
        RaycastHit2D hit3 = Physics2D.Raycast(Mid.position + new Vector3(-RayDistance, 0f), Vector2.down, GroundDistance, LayerEnemy);
        Debug.DrawRay(Mid.position + new Vector3(-RayDistance, 0f), Vector2.down * GroundDistance, Color.green);
        RaycastHit2D hit4 = Physics2D.Raycast(Mid.position + new Vector3(RayDistance, 0f), Vector2.down, GroundDistance, LayerEnemy);
        Debug.DrawRay(Mid.position + new Vector3(RayDistance, 0f), Vector2.down * GroundDistance, Color.green);
        // Moving left, an enemy under the left probe means: stop if an enemy is also on the right.
        // Otherwise, if there is ground on the right, keep moving and turn right only if that
        // enemy is more than 3 units in x from CacheCheckGround. With no ground on the right,
        // stop.
        if (Left)
        {
            if (hit3.collider != null)
            {
                if (hit4.collider != null)
                {
                    IsNomove = true;
                }
                else if (hit2.collider != null)
                {
                    // Example: CacheCheckGround.x = 5 and the blocking enemy is at x = 9. The gap
                    // is 4, which is more than 3, so the enemy turns around. An enemy at x = 7
                    // does not turn it.
                    if (Mathf.Abs(CacheCheckGround.x - hit3.collider.transform.position.x) > 3f)
                    {
                        Left = false;
                    }
                    IsNomove = false;
                }
                else
                {
                    IsNomove = true;
                }
            }
        }
        else if (hit4.collider != null)
        {
            if (hit3.collider != null)
            {
                IsNomove = true;
            }
            else if (hit.collider != null)
            {
                if (Mathf.Abs(CacheCheckGround.x - hit4.collider.transform.position.x) > 3f)
                {
                    Left = true;
                }
                IsNomove = false;
            }
            else
            {
                IsNomove = true;
            }
        }
    }

    public virtual void CheckBulletPlayer()
    {
        // With a zero direction this BoxCast works as an overlap test of a SizeX by SizeY box,
        // tilted 1 degree, at PosRay. Only the first bullet found is handled each frame.
        RaycastHit2D hit = Physics2D.BoxCast(PosRay.position, new Vector2(SizeX, SizeY), 1f, Vector2.zero, 1f, PlayerBullMask);
        if (hit.collider != null)
        {
            // The hit collider must carry a PlayerBullet component. Its gun id is stored before
            // damage is applied, so CheckGunKill can see it if this hit kills.
            IdGunHit = hit.collider.GetComponent<PlayerBullet>().Id;
            BullPlayerHit(hit.collider.GetComponent<PlayerBullet>().Dmg);
            PoolManager.Ins.CreatEffNew(0, hit.transform.position);
            // The bullet is deactivated, not destroyed, so the same bullet cannot hit again on the
            // next frame.
            hit.collider.gameObject.SetActive(false);
            TimeHited = 1f;
            IsHited = true;
        }
    }

    public virtual void SetHpBar()
    {
        if (HpBarImg)
        {
            // The bar fill scales by the fraction of Hp left. For example, Hp 30 of MaxHp 120
            // gives an x scale of 0.25.
            HpImg.transform.localScale = new Vector3(Hp / MaxHp, 1f);
            // Killing the old tweens first makes each hit reset the bar to fully visible. The bar
            // then waits 2 seconds and fades out over 0.5 seconds.
            HpBarImg.DOKill();
            HpImg.DOKill();
            HpBarImg.color = Color.white;
            HpImg.color = Color.white;
            HpBarImg.DOColor(Color.clear, 0.5f).SetDelay(2f);
            HpImg.DOColor(Color.clear, 0.5f).SetDelay(2f);
        }
    }

    public virtual void BullPlayerHit(float dmg)
    {
        if (IsDie)
        {
            return;
        }
        // Hp is clamped at zero before the bar is updated, so the bar scale never goes negative.
        Hp -= dmg;
        if (Hp <= 0f)
        {
            Hp = 0f;
        }
        SetHpBar();
        if (Hp <= 0f)
        {
            // IsDieGun is set before Die, so Die credits this kill to the gun stored in IdGunHit.
            IsDieGun = true;
            IsDie = true;
            Die();
        }
        else
        {
            StartCoroutine(StartNoHit());
        }
    }

    public virtual void PlayerMeleeHit(float dmg)
    {
        // A melee kill goes through Die without IsDieGun, so it adds nothing to gun-kill or
        // kill-count stats.
        Hp -= dmg;
        if (Hp <= 0f)
        {
            Hp = 0f;
        }
        SetHpBar();
        if (Hp <= 0f)
        {
            IsDie = true;
            Die();
        }
        else
        {
            StartCoroutine(StartNoHit());
            // Knockback pushes away from the player: +150 force in x when the player is to the
            // left, −150 when the player is to the right.
            if (PlayerCrl.Ins.transform.position.x < base.transform.position.x)
            {
                Rigd.AddForce(new Vector2(150f, 0f));
            }
            else
            {
                Rigd.AddForce(new Vector2(-150f, 0f));
            }
        }
    }

    public virtual IEnumerator StartNoHit()
    {
        // The NoHit guard stops overlapping flashes. Hits that land within 0.2 seconds of each
        // other still do damage but start no new animation.
        if(!NoHit)
        {
            NoHit = true;
            // The hit flash plays on track 2, so it layers over the main animation on track 1
            // without replacing it.
            var track = Ani.AnimationState.SetAnimation(2, "hit", false);
            track.AttachmentThreshold = 1f;
            track.MixDuration = 0.1f;
            // An empty animation is queued to fade track 2 out over 0.1 seconds, starting 0.1
            // seconds after the flash. This returns the pose to track 1.
            var empty = Ani.state.AddEmptyAnimation(2, 0.1f, 0.1f);
            empty.AttachmentThreshold = 1f;
            yield return new WaitForSeconds(0.2f);
            NoHit = false;
        }
    }

    public virtual void Die()
    {
        if (Gate != null)
        {
            Gate.NumElive--;
        }
        // Drops run before NumEnemy is decremented below, so DropMaterial's roll still counts this
        // enemy.
        DropItem();
        DropMaterial();
        if (BGController.Instance)
        {
            BGController.Instance.Check.Remove(base.transform);
        }
        Gate = null;
        // Stopping coroutines, pending invokes and transform tweens keeps an earlier hit flash or
        // scheduled call from acting on the dead enemy.
        StopAllCoroutines();
        CancelInvoke();
        base.transform.DOKill();
        // Exp is granted only while the player object is active in the hierarchy. The floating exp
        // text is still shown either way.
        if (PlayerCrl.Ins.gameObject.activeInHierarchy)
        {
            PlayerCrl.Ins.BonusExp(Exp);
        }
        // Each id plays its own death sound, except ids 7 and 8, which share e8die. Ids 0 to 3
        // also add one to a daily kill counter saved in PlayerPrefs.
        if (IdEnemy == 0)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e1die, 1f);
            PlayerPrefs.SetInt("DailyKillE1", PlayerPrefs.GetInt("DailyKillE1", 0) + 1);
        }
        else if (IdEnemy == 1)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e2die, 1f);
            PlayerPrefs.SetInt("DailyKillE2", PlayerPrefs.GetInt("DailyKillE2", 0) + 1);
        }
        else if (IdEnemy == 2)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e3die, 1f);
            PlayerPrefs.SetInt("DailyKillE3", PlayerPrefs.GetInt("DailyKillE3", 0) + 1);
        }
        else if (IdEnemy == 3)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e4die, 1f);
            PlayerPrefs.SetInt("DailyKillE4", PlayerPrefs.GetInt("DailyKillE4", 0) + 1);
        }
        else if (IdEnemy == 4)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e5die, 1f);
        }
        else if (IdEnemy == 5)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e6die, 1f);
        }
        else if (IdEnemy == 6)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e7die, 1f);
        }
        else if (IdEnemy == 7)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e8die, 1f);
        }
        else if (IdEnemy == 8)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e8die, 1f);
        }
        MapManager.Ins.NumEnemy--;
        if (IsDieGun)
        {
            CheckGunKill();
            IsDieGun = false;
        }
        // The exp label is made with Instantiate one unit above the enemy, not taken from the
        // pool.
        TextMesh t = GameObject.Instantiate(PoolManager.Ins.TxtExp, base.transform.position + new Vector3(0f, 1f), base.transform.rotation).GetComponent<TextMesh>();
        t.text = Exp.ToString();
        // Track 0 is cleared and the skeleton is reset to its setup pose, so the death animation
        // on track 1 starts from a neutral pose.
        Ani.state.ClearTrack(0);
        Ani.skeleton.SetToSetupPose();
        // A boss stops here and stays active. Nothing in this method deactivates it.
        if (IsBoss)
        {
            return;
        }
        // Ids 0, 1 and 3 play a death animation and call EffDie after 1 second. Ids 2 and 4 to 16
        // call EffDie at once. Any other id leaves the object active.
        switch (IdEnemy)
        {
            case 0:
                PlayAnimation("die", false);
                CancelInvoke();
                Invoke("EffDie", 1f);
                break;
            case 1:
                PlayAnimation("dienew", false);
                CancelInvoke();
                Invoke("EffDie", 1f);
                break;
            case 2:
                EffDie();
                break;
            case 3:
                PlayAnimation("die", false);
                CancelInvoke();
                Invoke("EffDie", 1f);
                break;
            case 4:
                EffDie();
                break;
            case 5:
                EffDie();
                break;
            case 6:
                EffDie();
                break;
            case 7:
                EffDie();
                break;
            case 8:
                EffDie();
                break;
            case 9:
                EffDie();
                break;
            case 10:
                EffDie();
                break;
            case 11:
                EffDie();
                break;
            case 12:
                EffDie();
                break;
            case 13:
                EffDie();
                break;
            case 14:
                EffDie();
                break;
            case 15:
                EffDie();
                break;
            case 16:
                EffDie();
                break;
            default:
                break;
        }
    }

    public void EffDie()
    {
        // IsDie is set again here because Die2 reaches deactivation without it and a delayed call
        // must still end in a dead state.
        IsDie = true;
        PoolManager.Ins.CreatEffEnemy(IdEnemy, PosRay.position);
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// A quicker death: it shows the effect and deactivates at once. It gives no exp, writes no
    /// daily counters, shows no exp text and plays no animation, but does the same gate, drop,
    /// enemy-count and gun-kill updates.
    /// </summary>
    public virtual void Die2()
    {
        if (Gate != null)
        {
            Gate.NumElive--;
        }
        DropItem();
        DropMaterial();
        PoolManager.Ins.CreatEffEnemy(IdEnemy, PosRay.position);
        if (BGController.Instance)
        {
            BGController.Instance.Check.Remove(base.transform);
        }
        Gate = null;
        StopAllCoroutines();
        CancelInvoke();
        if (IdEnemy == 0)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e1die, 1f);
        }
        else if (IdEnemy == 1)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e2die, 1f);
        }
        else if (IdEnemy == 2)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e3die, 1f);
        }
        else if (IdEnemy == 3)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e4die, 1f);
        }
        else if (IdEnemy == 4)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e5die, 1f);
        }
        else if (IdEnemy == 5)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e6die, 1f);
        }
        else if (IdEnemy == 6)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e7die, 1f);
        }
        else if (IdEnemy == 7)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e8die, 1f);
        }
        else if (IdEnemy == 8)
        {
            SoundController.Ins.PlaySound(SoundController.Ins.e8die, 1f);
        }
        MapManager.Ins.NumEnemy--;
        if (IsDieGun)
        {
            CheckGunKill();
            IsDieGun = false;
        }
        base.gameObject.SetActive(false);
    }

    public void CheckGunKill()
    {
        // Only a bullet from one of the player's two current gun slots adds to that slot's kill
        // count. The total enemy count and the boss count go up in every case.
        if (IdGunHit == PlayerCrl.Ins.IdGun0)
        {
            MapManager.Ins.Gun1Kill++;
            AchievementCtrl.Ins.SetGunKill(PlayerCrl.Ins.IdGun0);
        }
        else if (IdGunHit == PlayerCrl.Ins.IdGun1)
        {
            MapManager.Ins.Gun2Kill++;
            AchievementCtrl.Ins.SetGunKill(PlayerCrl.Ins.IdGun1);
        }
        MapManager.Ins.NumEKill++;
        if (IsBoss)
        {
            MapManager.Ins.NumBKill++;
        }
        AchievementCtrl.Ins.SetEKill();
    }

    public void DropItem()
    {
        if (IsBoss)
        {
            // Bosses read their drop count from one of four boss tables, chosen by IdEnemy 0 to 3.
            // Other enemies use one of eighteen tables, chosen by IdEnemy 0 to 17.
            List<MBDataNew> lstM = new List<MBDataNew>();
            switch (IdEnemy)
            {
                case 0:
                    lstM = DataController.Ins.LstDataM1;
                    break;
                case 1:
                    lstM = DataController.Ins.LstDataM2;
                    break;
                case 2:
                    lstM = DataController.Ins.LstDataB1;
                    break;
                case 3:
                    lstM = DataController.Ins.LstDataM3;
                    break;
            }
            // One item of kind 6 is spawned per drop. Each lands within ±1 unit in x and 0 to 1
            // unit above the enemy.
            for (int j = 0; j < lstM[lve].Drop; j++)
            {
                PoolManager.Ins.CreatItemNew(6, base.transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(0f, 1f)));
            }
        }
        else
        {
            List<EnemyDataNew> lstE = new List<EnemyDataNew>();
            switch (IdEnemy)
            {
                case 0:
                    lstE = DataController.Ins.LstDataE1;
                    break;
                case 1:
                    lstE = DataController.Ins.LstDataE2;
                    break;
                case 2:
                    lstE = DataController.Ins.LstDataE3;
                    break;
                case 3:
                    lstE = DataController.Ins.LstDataE4;
                    break;
                case 4:
                    lstE = DataController.Ins.LstDataE5;
                    break;
                case 5:
                    lstE = DataController.Ins.LstDataE6;
                    break;
                case 6:
                    lstE = DataController.Ins.LstDataE7;
                    break;
                case 7:
                    lstE = DataController.Ins.LstDataE8;
                    break;
                case 8:
                    lstE = DataController.Ins.LstDataE9;
                    break;
                case 9:
                    lstE = DataController.Ins.LstDataE10;
                    break;
                case 10:
                    lstE = DataController.Ins.LstDataE11;
                    break;
                case 11:
                    lstE = DataController.Ins.LstDataE12;
                    break;
                case 12:
                    lstE = DataController.Ins.LstDataE13;
                    break;
                case 13:
                    lstE = DataController.Ins.LstDataE14;
                    break;
                case 14:
                    lstE = DataController.Ins.LstDataE15;
                    break;
                case 15:
                    lstE = DataController.Ins.LstDataE16;
                    break;
                case 16:
                    lstE = DataController.Ins.LstDataE17;
                    break;
                case 17:
                    lstE = DataController.Ins.LstDataE18;
                    break;
            }
            for (int i = 0; i < lstE[lve].Drop; i++)
            {
                PoolManager.Ins.CreatItemNew(6, base.transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(0f, 1f)));
            }
        }
    }

    public void DropMaterial()
    {
        // The mode, stage and level are read from PlayerPrefs, defaulting to 1, so the values
        // saved by the menus decide which unlock table applies.
        int mode = PlayerPrefs.GetInt("Mode", 1);
        int stage = PlayerPrefs.GetInt("Stage", 1);
        int level = PlayerPrefs.GetInt("Level", 1);
        // Example: NumEnemy 10 and NumEnemyMaterial 2. The integer roll is 0 to 9 and passes on 0,
        // 1 or 2, a 30% chance. When only as many enemies remain as material drops, every kill
        // passes.
        if (MapManager.Ins.NumEnemyMaterial > 0 && Random.Range(0, MapManager.Ins.NumEnemy) <= MapManager.Ins.NumEnemyMaterial)
        {
            if (mode == 1)
            {
                MaterialCampaign(stage, level);
            }
            else if (mode == 2)
            {
                MaterialBoss(stage, level);
            }
            // A passed roll uses up one material drop in any mode, including modes other than 1
            // and 2 where nothing spawns.
            MapManager.Ins.NumEnemyMaterial--;
        }
    }

    public void MaterialCampaign(int stage, int level)
    {
        // Difficulty 0 selects the normal table, 1 the hard table, and any other value the crazy
        // table. The default is hard.
        int diff = PlayerPrefs.GetInt("Difficult", 1);
        if (diff == 0)
        {
            CheckMaterialNormal(stage, level);
        }
        else if (diff == 1)
        {
            CheckMaterialHard(stage, level);
        }
        else
        {
            CheckMaterialCrazy(stage, level);
        }
    }

    public void CheckMaterialNormal(int stage, int level)
    {
        for (int i = 0; i < DataController.Ins.LstMaterialData.Count; i++)
        {
            // A material is unlocked once StageNormal is nonzero and the current stage is later,
            // or is the same stage with level ≥ LevelNormal. For StageNormal 2 and LevelNormal 3:
            // stage 2 level 2 fails, stage 2 level 3 passes, stage 3 level 1 passes.
            if (DataController.Ins.LstMaterialData[i].StageNormal != 0 && (stage > DataController.Ins.LstMaterialData[i].StageNormal || (stage == DataController.Ins.LstMaterialData[i].StageNormal && level >= DataController.Ins.LstMaterialData[i].LevelNormal)) && MapManager.Ins.LstNumMatDrop[i] > 0)
            {
                // Every unlocked material that still has drops left for this map spawns one copy,
                // so one kill can drop several materials. LstNumMatDrop must be as long as
                // LstMaterialData.
                PoolManager.Ins.CreatMaterial(i, base.transform.position + new Vector3(0f, 1f));
                MapManager.Ins.LstNumMatDrop[i]--;
            }
        }
    }

    public void CheckMaterialHard(int stage, int level)
    {
        for (int i = 0; i < DataController.Ins.LstMaterialData.Count; i++)
        {
            // Same unlock rule as the normal table, but using the hard stage and level columns.
            if (DataController.Ins.LstMaterialData[i].StageHard != 0 && (stage > DataController.Ins.LstMaterialData[i].StageHard || (stage == DataController.Ins.LstMaterialData[i].StageHard && level >= DataController.Ins.LstMaterialData[i].LevelHard)) && MapManager.Ins.LstNumMatDrop[i] > 0)
            {
                PoolManager.Ins.CreatMaterial(i, base.transform.position + new Vector3(0f, 1f));
                MapManager.Ins.LstNumMatDrop[i]--;
            }
        }
    }

    public void CheckMaterialCrazy(int stage, int level)
    {
        for (int i = 0; i < DataController.Ins.LstMaterialData.Count; i++)
        {
            // Same unlock rule, using the crazy stage and level columns.
            if (DataController.Ins.LstMaterialData[i].StageCrazy != 0 && (stage > DataController.Ins.LstMaterialData[i].StageCrazy || (stage == DataController.Ins.LstMaterialData[i].StageCrazy && level >= DataController.Ins.LstMaterialData[i].LevelCrazy)) && MapManager.Ins.LstNumMatDrop[i] > 0)
            {
                PoolManager.Ins.CreatMaterial(i, base.transform.position + new Vector3(0f, 1f));
                MapManager.Ins.LstNumMatDrop[i]--;
            }
        }
    }

    public void MaterialBoss(int stage, int level)
    {
        for (int i = 0; i < DataController.Ins.LstMaterialData.Count; i++)
        {
            // Same unlock rule, using the boss columns. These materials spawn at the enemy's
            // position with no upward offset.
            if (DataController.Ins.LstMaterialData[i].StageBoss != 0 && (stage > DataController.Ins.LstMaterialData[i].StageBoss || (stage == DataController.Ins.LstMaterialData[i].StageBoss && level >= DataController.Ins.LstMaterialData[i].LevelBoss)) && MapManager.Ins.LstNumMatDrop[i] > 0)
            {
                PoolManager.Ins.CreatMaterial(i, base.transform.position);
                MapManager.Ins.LstNumMatDrop[i]--;
            }
        }
    }

    public void MaterialTournament()
    {
    }

    public void CheckMove()
    {
        if (Left)
        {
            // The ground probe sits RayDistance ahead to the left. If it finds no ground there,
            // the enemy turns instead of walking off the ledge.
            RaycastHit2D hit = Physics2D.Raycast(base.transform.position + new Vector3(-RayDistance, 0f), Vector2.down, GroundDistance, GroundMask);
            Debug.DrawRay(base.transform.position + new Vector3(-RayDistance, 0f), Vector2.down * GroundDistance, Color.green);
            if (hit.collider != null)
            {
                RaycastHit2D hit2 = Physics2D.Raycast(Top.position, Vector2.left, RayDistance, WallMask);
                Debug.DrawRay(Top.position, Vector2.left * RayDistance, Color.green);
                RaycastHit2D hit3 = Physics2D.Raycast(Mid.position, Vector2.left, RayDistance, WallMask);
                Debug.DrawRay(Mid.position, Vector2.left * RayDistance, Color.green);
                RaycastHit2D hit4 = Physics2D.Raycast(Bot.position, Vector2.left, RayDistance, WallMask);
                Debug.DrawRay(Bot.position, Vector2.left * RayDistance, Color.green);
                // Any of the three wall rays turns the enemy. CacheCheckGround takes the first
                // hit's position, checking Top, then Mid, then Bot.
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
                // At a ledge the cache holds the enemy's own position. CheckEnemyDifferent
                // measures its 3-unit turn distance from there.
                CacheCheckGround = base.transform.position;
            }
        }
        else
        {
            RaycastHit2D hit5 = Physics2D.Raycast(base.transform.position + new Vector3(RayDistance, 0f), Vector2.down, GroundDistance, GroundMask);
            Debug.DrawRay(base.transform.position + new Vector3(RayDistance, 0f), Vector2.down * GroundDistance, Color.green);
            if (hit5.collider != null)
            {
                RaycastHit2D hit6 = Physics2D.Raycast(Top.position, Vector2.right, RayDistance, WallMask);
                Debug.DrawRay(Top.position, Vector2.right * RayDistance, Color.green);
                RaycastHit2D hit7 = Physics2D.Raycast(Mid.position, Vector2.right, RayDistance, WallMask);
                Debug.DrawRay(Mid.position, Vector2.right * RayDistance, Color.green);
                RaycastHit2D hit8 = Physics2D.Raycast(Bot.position, Vector2.right, RayDistance, WallMask);
                Debug.DrawRay(Bot.position, Vector2.right * RayDistance, Color.green);
                if (hit6.collider != null || hit7.collider != null || hit8.collider != null)
                {
                    Left = !Left;
                    if (hit6.collider != null)
                    {
                        CacheCheckGround = hit6.collider.transform.position;
                    }
                    else if (hit7.collider != null)
                    {
                        CacheCheckGround = hit7.collider.transform.position;
                    }
                    else if (hit8.collider != null)
                    {
                        CacheCheckGround = hit8.collider.transform.position;
                    }
                }
            }
            else
            {
                Left = !Left;
                CacheCheckGround = base.transform.position;
            }
        }
        // Movement uses the direction already updated above, so on the frame it turns the enemy
        // steps away from the wall or ledge. Flipping scale x mirrors the sprite to match.
        if (Left)
        {
            base.transform.Translate(Vector3.left * Speed * Time.deltaTime);
            base.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            base.transform.Translate(Vector3.right * Speed * Time.deltaTime);
            base.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
    }

    public void CheckPlayer(bool isTarget)
    {
        // With a target, the check is a circle of radius Rad swept a distance of 1 along
        // Vector2.one from PosRay. It finds the player in any direction.
        if (isTarget)
        {
            RaycastHit2D hit = Physics2D.CircleCast(PosRay.position, Rad, Vector2.one, 1f, PlayerMask);
            if (hit.collider != null)
            {
                IsPlayer = true;
            }
            else
            {
                IsPlayer = false;
            }
            return;
        }
        Vector2 dir = default(Vector2);
        if (Left)
        {
            dir = Vector2.left;
        }
        else
        {
            dir = Vector2.right;
        }
        // Without a target, the player is seen only along a ray of length Rad in the facing
        // direction.
        if (Physics2D.Raycast(PosRay.position, dir, Rad, PlayerMask).collider != null)
        {
            IsPlayer = true;
        }
        else
        {
            IsPlayer = false;
        }
    }

    public void SetSkin(string nameSkin)
    {
        this.Ani.skeleton.SetSkin(nameSkin);
    }

    public void PlayAnimation(string nameAnimation, bool isloop)
    {
        // All animations started here use track 1. The hit flash uses track 2 and Die clears track
        // 0, so these layers do not replace each other.
        this.Ani.state.SetAnimation(1, nameAnimation, isloop);
    }

    public void PlayAnimation(string nameAnimation) => PlayAnimation(nameAnimation, true);

    /// <summary>
    /// Plays aniStart once, then after time seconds switches to aniEnd looping. The caller picks
    /// time, usually to match aniStart's length.
    /// </summary>
    public IEnumerator PlayTwoAnimationLoop(string aniStart, string aniEnd, float time)
    {
        PlayAnimation(aniStart, false);
        yield return new WaitForSeconds(time);
        PlayAnimation(aniEnd, true);
    }

    /// <summary>
    /// Same as the looping version, but aniEnd plays once and the track then holds its last frame.
    /// </summary>
    public IEnumerator PlayTwoAnimationNoLoop(string aniStart, string aniEnd, float time)
    {
        PlayAnimation(aniStart, false);
        yield return new WaitForSeconds(time);
        PlayAnimation(aniEnd, false);
    }

    public virtual void OnDrawGizmosSelected()
    {
        if (ShowGiz)
        {
            Gizmos.color = Color.yellow;
            // The box and sphere drawn here match the shapes used by CheckBulletPlayer and
            // CheckPlayer, so they can be tuned in the editor.
            Gizmos.DrawWireCube(PosRay.position, new Vector3(SizeX, SizeY));
            Gizmos.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            Gizmos.DrawSphere(PosRay.position, Rad);
        }
    }

    public void CallCoroutine(IEnumerator routine)
    {
        // Unity will not start a coroutine on an inactive object. The routine is silently skipped
        // when this enemy is disabled.
        if (base.gameObject.activeInHierarchy)
        {
            StartCoroutine(routine);
        }
    }
}

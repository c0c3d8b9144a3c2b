/*
 * A turret-like enemy that does not move in Update, takes damage on an armor layer before its HP,
 * and fires a laser at a player inside a wide horizontal box. Each frame a 15 by 0.8 box at PosRay
 * detects the player; once Cooldown seconds have passed since the last shot, ShootLaser plays a
 * wind-up, opens the Laser object and makes one line-cast hit check. BullPlayerHit drains Armor to
 * zero before touching Hp, showing each bar briefly before it fades. CanFlip, false on enable and
 * during a shot, becomes true only at the end of ShootLaser and controls turning toward the
 * player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;
public class Enemy14 : ParentEnemy
{
    public float Firerate = 1;
    /// <summary>
    /// Time.time when the last laser started; at 0 the first shot comes as soon as Time.time
    /// exceeds Cooldown.
    /// </summary>
    private float lastShootTime;
    public LaserE14 Laser;
    public float Armor;
    public float MaxArmor;
    public SpriteRenderer ArmorBarImg;
    public SpriteRenderer ArmorImg;
    public Transform PosLaser;
    public bool CanFlip;
    public override void OnEnable()
    {

        StartCoroutine(WaitSke());
        // The laser starts collapsed and inactive; ShootLaser reopens it.
        Laser.transform.localScale = Vector3.zero;
        Laser.gameObject.SetActive(false);
        CanFlip = false;
    }
    IEnumerator WaitSke()
    {
        yield return new WaitUntil(() => Ani);
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        PlayAnimation("idle", true);
        // Puts the normal image in the "bodyfire" slot, which StartNoHit swaps to "hit1" for the
        // hit flash.
        Ani.Skeleton.SetAttachment("bodyfire", "bodyfire");
    }
    public override void Init()
    {
        Rigd = GetComponent<Rigidbody2D>();
        BGController.Instance.Check.Add(transform);
        IsDie = false;
        var IdMap = PlayerPrefs.GetInt("Idmap", 0);
        LvMin = DataController.Ins.LstLevelInfo[IdMap].LvEMin;
        LvMax = DataController.Ins.LstLevelInfo[IdMap].LvEMax;
        // Same level pick as the other enemies: a random level in the map's range, zero-based,
        // plus 3 or 6 on higher difficulty.
        lve = Random.Range(LvMin, LvMax + 1) - 1;
        var dif = PlayerPrefs.GetInt("Difficult", 0);
        if (dif == 1)
        {
            lve += 3;
        }
        else if (dif == 2)
        {
            lve += 6;
        }
        // Reactivated here because BullPlayerHit deactivates the armor bar when armor breaks.
        ArmorBarImg.gameObject.SetActive(true);
        MaxArmor = DataController.Ins.LstDataE14[lve].Armor;
        Armor = MaxArmor;
        MaxHp = DataController.Ins.LstDataE14[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE14[lve].Damage;
        Speed = DataController.Ins.LstDataE14[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE14[lve].Cooldown;
        Exp = DataController.Ins.LstDataE14[lve].Exp;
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
        if (ArmorBarImg != null)
        {
            ArmorBarImg.DOKill();
            ArmorImg.DOKill();
            ArmorBarImg.color = Color.clear;
            ArmorImg.color = Color.clear;
            ArmorImg.transform.localScale = Vector3.one;
        }
    }
    public override void Update()
    {
        if (IsDie)
        {
            return;
        }
        if (transform.position.y < Camera.main.transform.position.y + 4.6f && transform.position.y > Camera.main.transform.position.y - 4.6f)
        {
            CheckBulletPlayer();
        }
        if (TimeHited > 0)
        {
            TimeHited -= Time.deltaTime;
        }
        else
        {
            IsHited = false;
        }
        // With a zero direction the cast only tests the box where it sits, so this is an overlap
        // check for the player layer.
        if (Physics2D.BoxCast(PosRay.position, new Vector2(15f, 0.8f), 0, Vector2.zero, 1, PlayerMask).collider != null)
        {
            IsPlayer = true;
            if (CanFlip)
            {
                if (transform.position.x < PlayerCrl.Ins.transform.position.x)
                {
                    transform.localScale = new Vector3(-1f, 1f, 1f);
                }
                else
                {
                    transform.localScale = new Vector3(1f, 1f, 1f);
                }
            }
        }
        else
        {
            IsPlayer = false;
        }
        if (IsPlayer)
        {
            var time = Time.time;
            // Strict comparison: with Cooldown 3 and a shot at 10 s, the next starts once
            // Time.time is past 13 s.
            if (time - lastShootTime > Cooldown)
            {
                lastShootTime = time;
                StartCoroutine(ShootLaser());
            }
        }
    }
    public void SetArmorBar()
    {
        if (!ArmorBarImg)
        {
            return;
        }
        // Fill width is the armor fraction, e.g. 30 of 120 gives 0.25. Killing tweens first makes
        // each hit restart the show, then fade over 0.5 s after 2 s.
        ArmorImg.transform.localScale = new Vector3(Armor / MaxArmor, 1f);
        ArmorBarImg.DOKill();
        ArmorImg.DOKill();
        ArmorBarImg.color = Color.white;
        ArmorImg.color = Color.white;
        ArmorBarImg.DOColor(Color.clear, 0.5f).SetDelay(2f);
        ArmorImg.DOColor(Color.clear, 0.5f).SetDelay(2f);
    }
    public override void BullPlayerHit(float dmg)
    {
        if (IsDie)
        {
            return;
        }
        // While any armor remains, the whole hit goes to armor and damage beyond it is dropped:
        // armor 10 and damage 25 leave armor 0 and Hp unchanged.
        if (Armor > 0)
        {
            Armor -= dmg;
            if (Armor <= 0)
            {
                Armor = 0;
            }
            SetArmorBar();
            SetHpBar();
            if (Armor <= 0)
            {
                // The breaking hit hides the armor bar and skips the hit flash.
                ArmorBarImg.gameObject.SetActive(false);
                return;
            }
            StartCoroutine(StartNoHit());
            return;
        }
        Hp -= dmg;
        if (Hp <= 0)
        {
            Hp = 0;
        }
        SetHpBar();
        if (Hp <= 0)
        {
            // IsDie is set before Die so later hits and Update return early.
            IsDieGun = true;
            IsDie = true;
            Die();
        }
        else
        {
            StartCoroutine(StartNoHit());
        }
    }
    IEnumerator ShootLaser()
    {
        // Wind-up takes 0.867 s then 0.5 s; turning is blocked until the end.
        CanFlip = false;
        PlayAnimation("atk-1", false);
        yield return new WaitForSeconds(0.867f);
        PlayAnimation("atk-2", false);
        yield return new WaitForSeconds(0.5f);
        Laser.gameObject.SetActive(true);
        Laser.transform.localScale = Vector3.zero;
        // The laser opens to 1.5 on both axes over 0.1 s; when the Y tween ends, a single Linecast
        // from the laser to Laser.Pos decides the hit, and damage is reduced by the player's
        // Defend.
        Laser.transform.DOScaleX(1.5f, 0.1f).SetEase(Ease.Linear);
        Laser.transform.DOScaleY(1.5f, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (Physics2D.Linecast(Laser.transform.position, Laser.Pos.transform.position, PlayerMask).collider != null)
            {
                PlayerCrl.Ins.EnemyHit(DmgE - PlayerCrl.Ins.Defend);
            }
            // After 0.1 s the beam narrows to nothing over 0.2 s and is then deactivated.
            Laser.transform.DOScaleY(0f, 0.2f).SetEase(Ease.Linear).SetDelay(0.1f).OnComplete(() =>
            {
                Laser.gameObject.SetActive(false);
            });
        });
        // One second after opening starts, the beam has finished its 0.4 s, so flipping resumes
        // and the idle loop returns.
        yield return new WaitForSeconds(1f);
        CanFlip = true;
        PlayAnimation("idle", true);
    }
    public override IEnumerator StartNoHit()
    {
        // Calls while NoHit is set return at once, so a flash lasts 0.1 s with 0.1 s before the
        // next can start.
        if (!NoHit)
        {
            NoHit = true;
            Ani.Skeleton.SetAttachment("bodyfire", "hit1");
            yield return new WaitForSeconds(0.1f);
            Ani.Skeleton.SetAttachment("bodyfire", "bodyfire");
            yield return new WaitForSeconds(0.1f);
            NoHit = false;
        }
    }
    public override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();
        if (!ShowGiz)
        {
            return;
        }
        Gizmos.color = Color.yellow;
        // Draws the same box Update casts, for tuning in the editor.
        Gizmos.DrawWireCube(PosRay.position, new Vector2(15f, 0.8f));
    }
}

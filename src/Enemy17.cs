/*
 * Sets up a stationary enemy that plays its idle loop with the "glow" attachment shown, and reacts
 * to player bullets only while it is near the camera's height. Init picks a level row the same way
 * as the other enemies and also copies that row's Range into Rad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Enemy17 : ParentEnemy
{
    public override void OnEnable()
    {
        StartCoroutine(WaitSke());
    }

    IEnumerator WaitSke()
    {
        yield return new WaitUntil(() => Ani);
        Ani.skeleton.SetToSetupPose();
        Ani.ClearState();
        Ani.Skeleton.SetAttachment("glow", "glow");
        PlayAnimation("idle", true);
    }

    public override void Init()
    {
        Rigd = GetComponent<Rigidbody2D>();
        BGController.Instance.Check.Add(transform);
        IsDie = false;
        int idmap = PlayerPrefs.GetInt("Idmap", 0);
        LvMin = DataController.Ins.LstLevelInfo[idmap].LvEMin;
        LvMax = DataController.Ins.LstLevelInfo[idmap].LvEMax;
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

        MaxHp = DataController.Ins.LstDataE17[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE17[lve].Damage;
        Speed = DataController.Ins.LstDataE17[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE17[lve].Cooldown;
        Exp = DataController.Ins.LstDataE17[lve].Exp;
        Rad = DataController.Ins.LstDataE17[lve].Range;
        NoHit = false;
        IsHited = false;
        TimeHited = 0f;

        if (HpBarImg != null)
        {
            HpBarImg.DOKill();
            HpImg.DOKill();
            HpBarImg.color = Color.clear;
            HpImg.color = Color.clear;
            HpImg.transform.localScale = Vector3.one;
        }
    }

    public override void Update()
    {
        if (IsDie) return;
        // Bullet checks run only while the enemy is within 4.6 units above or below the camera's
        // y; for example, a camera at 10 gives 5.4 to 14.6, bounds excluded.
        if (transform.position.y < Camera.main.transform.position.y + 4.6f && transform.position.y > Camera.main.transform.position.y - 4.6f)
        {
            CheckBulletPlayer();
        }
        // TimeHited counts down here; once it reaches zero or below, IsHited is cleared.
        if (TimeHited > 0)
        {
            TimeHited -= Time.deltaTime;
        }
        else
        {
            IsHited = false;
        }
    }
}

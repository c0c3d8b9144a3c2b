/*
 * Drives a flying bomber that waits until it overlaps the LayerActive area, then flies left
 * carrying one bomb. When the player enters the PosCheckPlayer box, it drops that bomb through
 * SpawnBomb and climbs from then on. Die2 removes it once it rises past the map's top. IsBomb both
 * picks the direction of flight and blocks a second drop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Enemy5 : ParentEnemy
{
    [Header("---------- Enemy 1 -----------")]
    public bool IsBomb;
    public bool IsActive;
    public LayerMask LayerActive;
    public float SzCheckPlayerX;
    public float SzCheckPlayerY;
    public Transform PosCheckPlayer;
    public Transform PosBull;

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
        if (diff == 1) lve += 3;
        else if (diff == 2) lve += 6;

        MaxHp = DataController.Ins.LstDataE5[lve].HP;
        Hp = MaxHp;
        DmgE = DataController.Ins.LstDataE5[lve].Damage;
        Speed = DataController.Ins.LstDataE5[lve].Speed * 0.67f;
        Cooldown = DataController.Ins.LstDataE5[lve].Cooldown;
        Exp = DataController.Ins.LstDataE5[lve].Exp;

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
       


        // Each Init rearms exactly one bomb and parks the enemy until CheckActive fires.
        IsBomb = true;
        IsActive = false;
        PlayAnimation("fly-boom", true);
    }

    public override void Update()
    {
        base.Update();
        CheckActive();
        CheckPlayer();
        if (IsActive)
        {
            if (IsBomb)
            {
                transform.Translate(Vector3.left * Speed * Time.deltaTime);
            }
            else
            {
                transform.Translate(Vector3.up * Speed  * Time.deltaTime);
            }
        }


        // This is checked every frame whatever the state, so any rise above Map.Top ends the enemy
        // through Die2.
        if (transform.position.y > MapManager.Ins.Map.Top)
        {
            Die2();
        }

    }


    public void CheckActive()
    {
        RaycastHit2D hit = Physics2D.BoxCast(PosRay.position, new Vector2(SizeX, SizeY), 1, Vector2.zero, 1f, LayerActive);
        // Nothing here clears IsActive once it is set, so leaving the area doesn't stop the
        // flight.
        if (hit.collider != null && !IsActive)
        {
            IsActive = true;
        }
    }

    public void CheckPlayer()
    {
        RaycastHit2D hit = Physics2D.BoxCast(PosCheckPlayer.position, new Vector2(SzCheckPlayerX, SzCheckPlayerY), 1, Vector2.zero, 1f, PlayerMask);
        if (hit.collider != null)
        {
            // IsBomb is cleared before the coroutine starts, so the enemy turns upward on this
            // same frame and later overlaps can't start another drop.
            if (IsBomb)
            {
                IsBomb = false;
                StartCoroutine(SpawnBomb());
            }
           
        }
    }

    IEnumerator SpawnBomb()
    {
        PlayAnimation("mix-attack", false);
        // The bomb appears 0.07 s into the attack animation, and the fly loop resumes 0.097 s
        // after that. The bomb carries this enemy's DmgE.
        yield return new WaitForSeconds(0.07f);
        PoolManager.Ins.CreatBullE(4, PosBull.position, Quaternion.Euler(Vector3.zero), DmgE, 0, 0, default);
        
        yield return new WaitForSeconds(0.097f);
        PlayAnimation("fly", true);
        IsBomb = false;
    }

    public override void OnDrawGizmosSelected()
    {

        base.OnDrawGizmosSelected();
        if (!ShowGiz) return;

        // Draws the player trigger box in yellow, only while the object is selected in the editor
        // and ShowGiz is on.
        Gizmos.color = Color.yellow;
        Gizmos.DrawCube(PosCheckPlayer.position, new Vector3(SzCheckPlayerX, SzCheckPlayerY));
    }



}

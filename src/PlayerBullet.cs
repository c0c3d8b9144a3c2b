/*
 * Drives a player projectile. Each time it is enabled it reloads damage, speed and range from the
 * weapon table for its Id, at the level of that gun. It then moves along its local right axis
 * every frame. It disables itself after Range / Speed seconds, or as soon as a box cast touches a
 * LayerHindrance collider. Disabling by timeout, by a hit or by the pool cancels the pending timer
 * and clears the trail, so a reused bullet starts fresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerBullet : MonoBehaviour
{
    public int Id;
    public float Dmg;
    public float Speed;
    public float TimeOff;
    public LayerMask LayerHindrance;
    public TrailRenderer Trail;
    public float Range;

    /// <summary>
    /// Runs on every activation from the pool. Clearing the trail here stops it drawing a streak
    /// from the bullet's previous position.
    /// </summary>
    public virtual void OnEnable()
    {
        if (Trail != null)
        {
            Trail.Clear();
        }
        
        SetData();
    }

    public void SetData()
    {
       
        List<WeaponInfo> lstWeaponInfo = new List<WeaponInfo>();
        switch (Id)
        {
            case 0:
                lstWeaponInfo = DataController.Ins.LstWeapon1Info;
                break;
            case 1:
                lstWeaponInfo = DataController.Ins.LstWeapon2Info;
                break;
            case 2:
                lstWeaponInfo = DataController.Ins.LstWeapon3Info;
                break;
            case 3:
                lstWeaponInfo = DataController.Ins.LstWeapon4Info;
                break;
            case 4:
                lstWeaponInfo = DataController.Ins.LstWeapon5Info;
                break;
            case 5:
                lstWeaponInfo = DataController.Ins.LstWeapon6Info;
                break;
        }

        var level = DataController.Ins.LstGunsPP[Id].Level;
        float dmgFactor = 1f;
        if(PlayerPrefs.GetInt("X2DmgVideo") ==1)
        {
            dmgFactor = 1.5f;
        }
        // Example: Damage 20 with the video bonus gives 30, BonusDmg 10 adds 20*10/100 = 2, and a
        // LstPwParam entry of 5 adds 1, for a Dmg of 33.
        Dmg = lstWeaponInfo[level-1].Damage * dmgFactor + (PlayerCrl.Ins.BonusDmg * lstWeaponInfo[level-1].Damage/100);
        for (int i = 0; i < PlayerCrl.Ins.LstPwParam.Count; i++)
        {
            Dmg += (PlayerCrl.Ins.LstPwParam[i] * lstWeaponInfo[level - 1].Damage / 100);
        }
        Speed = lstWeaponInfo[level-1].Speed;
        Range = lstWeaponInfo[level - 1].Range;
        // Range 10 at Speed 20 gives 0.5 s of flight.
        TimeOff = Range / Speed;

        // Invoke finds Off by its name, so renaming Off would quietly stop this timeout.
        Invoke("Off", TimeOff);
    }

    public virtual void Update()
    {
        CheckHindrance();
        transform.Translate(Vector3.right * Speed * Time.deltaTime); 
    }

    public void CheckHindrance()
    {
        RaycastHit2D hit = Physics2D.BoxCast(transform.position, new Vector2(0.5f, 0.05f), 1, Vector2.zero,1f,LayerHindrance);
        if (hit.collider != null)
        {
            if (hit.collider.name != "xuyen")
            {
                PoolManager.Ins.CreatEffNew(0, transform.position, new Vector3());
                Off();   
            }
        }
    }
    
    public void Off()
    {
        CancelInvoke();
        gameObject.SetActive(false);
    }
    
    private void OnDisable()
    {
        CancelInvoke();

        if (Trail != null)
        {
            Trail.Clear();
        }
    }
}

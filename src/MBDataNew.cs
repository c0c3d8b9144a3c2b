/*
 * Serializable per-level stat row like EnemyDataNew, but with four separate damage values and no
 * Armor field.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MBDataNew
{
    public int Level;
    public float HP;
    public float Damage1;
    public float Damage2;
    public float Damage3;
    public float Damage4;
    public float Range;
    public float Speed;
    public float Cooldown;
    public int Drop;
    public float Exp;
    public bool Target;
    public int SideEffect;
    public float TimeSE;
}

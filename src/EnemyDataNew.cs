/*
 * Serializable per-level stat row of floats, integers and one boolean flag; it holds data only, so
 * Unity can persist or show it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EnemyDataNew
{
    public int Level;
    public float HP;
    public float Damage;
    public float Range;
    public float Speed;
    public float Cooldown;
    public int Drop;
    public float Exp;
    public bool Target;
    public int SideEffect;
    public float TimeSE;
    public float Armor;
}

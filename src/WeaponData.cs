/*
 * Serializable weapon definition of name, code and description strings plus numeric stat, unlock
 * and sale fields; it has no behavior.
 */
using System;
using UnityEngine;

[System.Serializable]
public class WeaponData
{
    public string Name;
    public string Code;
    public int Type;
    public float Damage;
    public float Firerate;
    public int Numbull;
    public float Delay;
    public float Range;
    public float Speed;
    public int Armor;
    public int AntiBull;
    public int Throught;
    public int Typeshoot;
    public int TypeUnlock;
    public int NumUnlock;
    public string Des;
    public int CoinSeller;
    public float Percent;
}

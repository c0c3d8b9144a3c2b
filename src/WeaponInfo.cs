/*
 * Serializable per-level weapon row of numeric stats, cost fields, name and description text, and
 * two material id and count pairs.
 */
using System;
using UnityEngine;

[System.Serializable]
public class WeaponInfo
{
    public int Level;
    public float Damage;
    public float Delay;
    public float Range;
    public float Firerate;
    public int NumberBull;
    public float Speed;
    public int CoinUp;
    public int GemBuy;
    public string Name;
    public string Description;

    public int IdBuild;
    public int IdMat1;
    public int NumMat1;
    public int IdMat2;
    public int NumMat2;
}

/*
 * Serializable per-level player row with name and description strings, float stats and integer
 * fields.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlayerData
{
    public int Level;
    public string Name;
    public string Description;
    public float Hp;
    public float Def;
    public float Speed;
    public int Exp;
    public int CoinUpgrade;
    public int GemBuy;
}

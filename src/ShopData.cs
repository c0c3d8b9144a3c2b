/*
 * Serializable shop package row of two strings followed by integer and float fields; it holds data
 * only.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ShopData
{
    public int Id;
    public string TabName;
    public string PkgName;
    public int Coin;
    public int Gem;
    public int Bomb;
    public int Gun;
    public int Exp;
    public float DoubleExp;
    public float DoubleCoin;
    public int Time;
    public float MoneyBuy;
    public int GemBuy;
    public int CountBuy;
}

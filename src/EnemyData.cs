/*
 * Serializable enemy stat row: a string code, float values and one integer coin field.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EnemyData
{
    public string Code;
    public float Hp;
    public float Dmg;
    public float DmgBull;
    public float Speed;
    public float SpeedBull;
    public int Coin;
    public float CoolDown;
    public float Range;
}

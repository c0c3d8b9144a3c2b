/*
 * Serializable record of a star value, a type, and a gift id and count.
 */
using System;
using UnityEngine;

[System.Serializable]
public class StarChest
{
    public int Star;
    public int Type;
    public int IdGift;
    public int CountGift;
}

/*
 * Serializable record of a time plus a gift id and count.
 */
using System;
using UnityEngine;

[System.Serializable]
public class OnlineGiftData
{
    public int Time;
    public int IdGift;
    public int CountGift;
}

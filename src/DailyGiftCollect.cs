/*
 * Serializable gift record with the same fields as DailyGiftData plus one boolean claimed flag.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DailyGiftCollect
{
    public int GroupGift;
    public string GiftName;
    public int TypeGift;
    public int IdGift;
    public int NumGift;
    public bool IsClaimed;
}

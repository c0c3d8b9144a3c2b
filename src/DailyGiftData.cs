/*
 * Serializable record of one string and four integer fields, with no behavior.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DailyGiftData
{
    public int GroupGift;
    public string GiftName;
    public int TypeGift;
    public int IdGift;
    public int NumGift;
}

/*
 * OnlineGiftData's fields plus two boolean state flags, kept serializable.
 */
using System;
using UnityEngine;

[System.Serializable]
public class OnlineGiftDataPrefs
{
    public int Time;
    public int IdGift;
    public int CountGift;
    public bool IsCollect;
    public bool IsClaim;
}

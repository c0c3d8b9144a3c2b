/*
 * Serializable data holder that pairs a string name with integer fields; it has no methods or
 * logic.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AchievementData
{
    public string MissionName;
    public int IdCollect;
    public int IdGift;
    public int NumGift;
    public int NumExp;
    public int TimeCollect;

    public int ValueCollect;
    public int ValueNeed;
}

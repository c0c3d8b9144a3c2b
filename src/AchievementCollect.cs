/*
 * Plain serializable record of four integer fields, with no behavior.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AchievementCollect
{
    public int IdCollect;
    public int ValueCollect;
    public int ValueNeed;
    public int TimeCollect;
}

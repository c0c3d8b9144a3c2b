/*
 * Serializable per-level configuration that holds five integer fields and no logic.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LevelInfo
{
    public int Level;
    public int NumberItem;
    public int LvEMin;
    public int LvEMax;
    public int NumBoxItem;
}

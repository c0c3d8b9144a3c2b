/*
 * Serializable per-level record that keeps separate pass, unlock and star-count fields for each of
 * three difficulties.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LevelProperties
{
    public int Id;
    public bool IsPassNormal;
    public bool IsPassHard;
    public bool IsPassCrazy;
    public bool UnlockNormal;
    public bool UnlockHard;
    public bool UnlockCrazy;
    public int NumStarNormal;
    public int NumStarHard;
    public int NumStarCrazy;
}

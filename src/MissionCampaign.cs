/*
 * Serializable per-level campaign record: three star flags, a coin value and a float value for
 * each of three difficulties, plus one integer list per difficulty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MissionCampaign
{
    public bool Star1Normal;
    public bool Star2Normal;
    public bool Star3Normal;

    public bool Star1Hard;
    public bool Star2Hard;
    public bool Star3Hard;

    public bool Star1Crazy;
    public bool Star2Crazy;
    public bool Star3Crazy;

    public int CoinNormal;
    public int CoinHard;
    public int CoinCrazy;

    public float ExpNormal;
    public float ExpHard;
    public float ExpCrazy;

    /// <summary>
    /// Each list starts as 50 zeros, so indexes 0 to 49 are valid before anything is written.
    /// </summary>
    public List<int> LstMaterialNormal = new List<int>(new int[50]);
    public List<int> LstMaterialHard = new List<int>(new int[50]);
    public List<int> LstMaterialCrazy = new List<int>(new int[50]);
}

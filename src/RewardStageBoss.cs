/*
 * Serializable reward row keyed by stage and level, with a type and four integer values.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RewardStageBoss
{
    public int Stage;
    public int Level;
    public int RewardType;
    public int Coin;
    public int Gem;
    public int IdMat;
    public int CountMat;
}

using System;
using UnityEngine;

/// <summary>
/// One star's requirements for a stage and level.
/// </summary>
[System.Serializable]
public class MissionData
{
    public int Stage;
    public int Level;
    public string MissionName;
    /// <summary>
    /// Minimum enemies killed.
    /// </summary>
    public int NumE;
    /// <summary>
    /// Minimum bosses killed.
    /// </summary>
    public int NumBoss;
    /// <summary>
    /// Maximum time, with 0 meaning no limit.
    /// </summary>
    public int Time;
    /// <summary>
    /// Minimum percent of the level's enemies killed.
    /// </summary>
    public int PercentE;
    /// <summary>
    /// Minimum health left, in percent.
    /// </summary>
    public int HP;
    /// <summary>
    /// 0 for no requirement, or the weapon id plus one.
    /// </summary>
    public int Gun;
    /// <summary>
    /// Minimum grenades thrown.
    /// </summary>
    public int Bomb;
    /// <summary>
    /// Maximum revives, with -1 meaning any count.
    /// </summary>
    public int Revive;
}

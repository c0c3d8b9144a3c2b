using System;
using UnityEngine;

[System.Serializable]
public class MissionData
{
    public int Stage;
    public int Level;
    public string MissionName;
    public int NumE;
    public int NumBoss;
    public int Time;
    public int PercentE;
    public int HP;
    public int Gun;
    public int Bomb;
    public int Revive;
}

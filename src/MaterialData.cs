/*
 * Serializable material row: name and description strings, two id and count pairs, a stage and
 * level pair for each of four modes, and a minimum and maximum count.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MaterialData
{
    public int IdMaterial;
    public string Name;
    public string Description;
    public int TypeMaterial;

    public int IdGun;
    public int IdMat1;
    public int NumMat1;
    public int IdMat2;
    public int NumMat2;

    public int StageNormal;
    public int LevelNormal;

    public int StageHard;
    public int LevelHard;

    public int StageCrazy;
    public int LevelCrazy;

    public int StageBoss;
    public int LevelBoss;

    public int NumMin;
    public int NumMax;
}

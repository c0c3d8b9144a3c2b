/*
 * Serializable record of an id, two boolean flags and an integer star count.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LevelBossPp
{
	public int Id;
    public bool IsPass;
    public bool Unlock;
    public int NumStar;
}

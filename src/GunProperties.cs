/*
 * Serializable per-gun record of an id, an unlock flag and two integers.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GunProperties
{
    public int Id;
    public bool Unlock;
    public int Level;
    public int NumEKill;
}

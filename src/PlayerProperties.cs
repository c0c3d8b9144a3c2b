/*
 * Serializable record of an id, unlock flag, level and experience.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerProperties
{
    public int Id;
    public bool Unlock;
    public int Level;
    public float Exp;
}

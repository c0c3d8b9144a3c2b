/*
 * Serializable item row: an id, a name, a float rate and three integer parameters.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ItemInfo
{
    public int IdItem;
    public string Name;
    public float DropRate;
    public int ParamMin;
    public int ParamMax;
    public int CoolDown;
}

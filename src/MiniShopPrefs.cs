/*
 * Has MiniShopData's fields plus an IdMat integer and an IsBought flag, all serializable.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MiniShopPrefs
{
    public int Id;
    public string ItemName;
    public int TypeItem;
    public int Param;
    public int Count;
    public int Countdown;
    public int Price1;
    public int Price2;
    public int Video;
    public int IdMat;
    public bool IsBought;
    public int Refresh;
}

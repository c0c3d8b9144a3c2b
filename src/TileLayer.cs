/*
 * Serializable tile layer made of a name, its placed tiles and an Order value.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class TileLayer
{
    public string Name;
    public List<TileInfor> Items = new List<TileInfor>();
    public int Order;
}

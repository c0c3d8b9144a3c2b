/*
 * Serializable list of tilesets, each with its sliced sprites, grid size in columns and rows,
 * spacing, margin and a created flag.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class TileMap
{
    public List<Tile> Tile;
    public TileMap()
    {
        // Starts empty, so tiles can be added right after construction.
        Tile = new List<Tile>();
    }
}

[System.Serializable]
public class Tile
{
    public string Name;
    public List<Sprite> Sprites;
    public SizeInfor Size;
    public bool IsCreated;
    public int Spacing;
    public int Margin;
}

[System.Serializable]
public class SizeInfor
{
    public int NumCol;
    public int NumRow;
}

/*
 * Cell grid of a polygon map object: its position in tiles and, for each cell, whether the cell's
 * centre lies inside the polygon.
 */
using UnityEngine;

[System.Serializable]
public class Obj
{
    public Vector2 pos;
    public bool[,] values;
}

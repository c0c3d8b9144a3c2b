/*
 * Serializable data model for a tile-editor map, stored as a ScriptableObject: tile size, grid
 * dimensions, edge bounds, tile layers, object layers and tileset info. Tile layers hold placed
 * tiles with rotation and flip flags. Object layers hold named shapes with a collider type, points
 * and string properties. Lookups find layers by exact name, and GetProperty converts a property's
 * text to the requested type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MapInforTileMap : ScriptableObject
{
    public int TileSize;
    public int Width;
    public int Height;
    public float Top;
    public float Left;
    public float Right;
    public float Bottom;
    public List<TileLayer> Layers;
    public List<ObjectLayer> Objects;
    public List<TileSetInfor> TileSet;

    /// <summary>
    /// Returns the first layer whose name matches exactly, or null when none does.
    /// </summary>
    public TileLayer GetListTile(string layerName)
    {
        return Layers.Find(l => l.Name == layerName);
    }
    public ObjectLayer GetListObject(string layerName)
    {
        return Objects.Find(l => l.Name == layerName);
    }
}

[System.Serializable]
public class TileSetInfor
{
    public string Name;
    public int Spacing;
    public int Margin;
    public int Width;
    public int Height;
}

[System.Serializable]
public class TileInfor
{
    public int TileIndex;//chi so cua tile so voi tileset
    public Vector2 TilePosition;// vi ti tile
    public Vector3 Angle;
    public bool FlipX;
    public bool FlipY;
}

[System.Serializable]
public class ObjectLayer
{
    public string Name;
    public List<ObjectInfor> Items = new List<ObjectInfor>();
}

[System.Serializable]
public class ObjectInfor
{
    public string Name;
    public Vector2 Position;
    public Vector2 Size;
    public List<Vector2> Points;
    public ColliderType ColliderType;
    public List<ObjectProperties> Properties;
    public string PolygonPoints;


    /// <summary>
    /// Finds the property by name and converts its string with Convert.ChangeType, so a Value of
    /// "3" read as int gives 3; text that does not parse as T throws.
    /// </summary>
    public T GetProperty<T>(string propertyName)
    {
        if (Properties.Find(s=>s.Name == propertyName) != null)
            return (T)Convert.ChangeType(Properties.Find(s => s.Name == propertyName).Value, typeof(T));
        // With no matching property, converting null gives null for reference types such as
        // string, but throws for value types such as int.
        return (T)Convert.ChangeType(null, typeof(T));
    }
}

[System.Serializable]
public class ObjectProperties
{
    public string Name;
    public string Value;
}

/*
 * Base of the level builder. CreateMap loads the map asset of the given name from Resources/Maps
 * into Map and places a tile, spawned from TilePrefab's pool as a child of this object, for every
 * entry of the drawn layers. The layers that hold enemies, objects, decor and items are left to
 * the subclass, which reads Map after this returns.
 */
using UnityEngine;

public class MapBase : MonoBehaviour
{
    /// <summary>
    /// The map that the last CreateMap loaded.
    /// </summary>
    public MapInforTileMap Map;
    /// <summary>
    /// Template of the pooled tiles; its RecycleAll frees the tiles of the previous map.
    /// </summary>
    public TileBasic TilePrefab;

    public virtual void Awake()
    {
    }

    /// <summary>
    /// For "Map2-3" this loads Resources/Maps/Map2-3. Each tile sits at its TilePosition, turned by
    /// its Angle and mirrored by its flip flags.
    /// </summary>
    public virtual void CreateMap(string mapName)
    {
        Map = Resources.Load<MapInforTileMap>("Maps/" + mapName);
        for (int i = 0; i < Map.Layers.Count; i++)
        {
            TileLayer layer = Map.Layers[i];
            if (layer.Name == "Enemy" || layer.Name == "Object" || layer.Name == "Decor" || layer.Name == "Item")
            {
                continue;
            }
            for (int j = 0; j < layer.Items.Count; j++)
            {
                TileInfor info = layer.Items[j];
                TileBasic tile = TilePrefab.Spawn();
                tile.transform.SetParent(transform);
                tile.transform.localPosition = info.TilePosition;
                tile.transform.rotation = Quaternion.Euler(info.Angle);
                tile.transform.localScale = new Vector3(info.FlipX ? -1 : 1, info.FlipY ? -1 : 1, 1);
            }
        }
    }
}

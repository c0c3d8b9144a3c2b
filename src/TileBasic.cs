/*
 * Pooled tile object holding a sprite renderer, with a pool separate from TileObj.
 */
using UnityEngine;

public class TileBasic : GamePool<TileBasic>
{
    public SpriteRenderer Render;
}

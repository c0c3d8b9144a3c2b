/*
 * Pooled tile object holding a sprite renderer, with a pool separate from TileBasic.
 */
using UnityEngine;

public class TileObj : GamePool<TileObj>
{
    public SpriteRenderer Render;
}

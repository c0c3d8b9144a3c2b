/*
 * Pooled object that RequireComponent guarantees an EdgeCollider2D, with its own static pool.
 */
using UnityEngine;

[RequireComponent(typeof(EdgeCollider2D))]
public class PolylineBase : GamePool<PolylineBase>
{
    public EdgeCollider2D Collider;
}

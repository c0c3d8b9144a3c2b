/*
 * Pooled object type with no extra data, keeping its own separate pool.
 */
using UnityEngine;

public class PoolBase : GamePool<PoolBase>
{

}

/*
 * Object pooling base built on the recurring generic pattern, so each derived component type T
 * shares one static pooled list and one spawned list. Spawn reuses the first pooled object, or
 * clones the object it is called on when the pool is empty, then records the result as spawned.
 * RecycleAll, or its static twin, deactivates every spawned object and moves all of them back to
 * the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamePool<T> : MonoBehaviour
    where T : GamePool<T>
{
    /// <summary>
    /// Static fields in a generic class are separate per T, so TileBasic and TileObj each keep
    /// their own lists.
    /// </summary>
    public static readonly List<T> PooledObjects = new List<T>();
    public static readonly List<T> SpawnedObjects = new List<T>();


    public T Spawn()
    {
        if (PooledObjects.Count > 0)
        {
            // Moves the first pooled object to the end of the spawned list and activates it, then
            // returns it from there.
            SpawnedObjects.Add(PooledObjects[0]);
            PooledObjects[0].gameObject.SetActive(true);
            PooledObjects.Remove(PooledObjects[0]);
            return SpawnedObjects[SpawnedObjects.Count-1];
        }
        else
        {
            // With an empty pool, this clones the object Spawn is called on, so calling it on a
            // template copies that template.
            GameObject gObject = Instantiate(gameObject);
            T result = gObject.GetComponent<T>();
            result.gameObject.SetActive(true);
            SpawnedObjects.Add(result);
            return result;
        }
    }

    public void Recycle()
    {
    }

    public void RecycleAll()
    {
        if (SpawnedObjects.Count < 0)
            return;
        for (int i = 0; i < SpawnedObjects.Count; i++)
        {
            PooledObjects.Add(SpawnedObjects[i]);
            if (SpawnedObjects[i].gameObject.activeInHierarchy)
                SpawnedObjects[i].gameObject.SetActive(false);

        }
        SpawnedObjects.Clear();
    }
    /// <summary>
    /// Static form of RecycleAll, callable without an instance.
    /// </summary>
    public static void RecycleAll2()
    {
        if (SpawnedObjects.Count < 0)
            return;
        for (int i = 0; i < SpawnedObjects.Count; i++)
        {
            PooledObjects.Add(SpawnedObjects[i]);
            if (SpawnedObjects[i].gameObject.activeInHierarchy)
                SpawnedObjects[i].gameObject.SetActive(false);

        }
        SpawnedObjects.Clear();
    }
}

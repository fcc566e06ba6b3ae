/*
 * Keeps two tables: for each prefab, a list of every instance made from it, active or not, and for
 * each instance, the prefab it came from. Spawn reuses an inactive instance from the prefab's list
 * or makes a new one through Create, then places, parents and activates it and raises
 * PoolManager's spawn event. Despawn deactivates a pooled instance so that a later Spawn can pick
 * it up.
 */
using System.Collections.Generic;
using LanrarixGames.Pooling;
using UnityEngine;

/// <summary>
/// Hands out instances of a prefab, reusing the inactive ones that were despawned. Despawning an
/// object that did not come from a pool destroys it.
/// </summary>
public static class PoolFactory
{
    private static readonly Dictionary<GameObject, List<GameObject>> _pools = new Dictionary<GameObject, List<GameObject>>();
    private static readonly Dictionary<GameObject, GameObject> _prefabOf = new Dictionary<GameObject, GameObject>();

    private static List<GameObject> Pool(GameObject prefab)
    {
        List<GameObject> pool;
        if (!_pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            _pools[prefab] = pool;
        }

        // Unity makes a destroyed object compare equal to null, so this drops destroyed instances
        // before Spawn's search reads activeSelf on them.
        pool.RemoveAll(go => go == null);
        return pool;
    }

    private static GameObject Create(GameObject prefab)
    {
        return Create(prefab, prefab.transform.position, prefab.transform.rotation);
    }

    /// <summary>A new instance wakes (Awake, OnEnable) where it is spawned.</summary>
    private static GameObject Create(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        var go = Object.Instantiate(prefab, position, rotation);
        // Gives the instance the prefab's name instead of Unity's "(Clone)" suffix.
        go.name = prefab.name;
        Pool(prefab).Add(go);
        _prefabOf[go] = prefab;
        return go;
    }

    public static void WarmPool(GameObject prefab, int size)
    {
        var pool = Pool(prefab);
        // Active instances count toward the size as well: with 2 instances already pooled, size 5
        // makes 3 more; with 7 pooled, it makes none.
        for (int i = pool.Count; i < size; i++)
        {
            Create(prefab).SetActive(false);
        }
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent)
    {
        // Takes the first inactive instance in list order; a new one is made only when every
        // pooled instance is active.
        var go = Pool(prefab).Find(x => !x.activeSelf);
        bool reused = go != null;
        if (!reused)
        {
            go = Create(prefab, position, rotation);
        }

        // Parents with worldPositionStays false, then sets the world position and rotation, so the
        // object ends at the given pose whatever the parent's transform.
        go.transform.SetParent(parent, false);
        go.transform.position = position;
        go.transform.rotation = rotation;
        go.SetActive(true);
        PoolManager.RaiseSpawn(go);
        return go;
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Spawn(prefab, position, rotation, null);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position)
    {
        return Spawn(prefab, position, prefab.transform.rotation, null);
    }

    /// <summary>Spawns at the parent's position, as its child.</summary>
    public static GameObject Spawn(GameObject prefab, Transform parent)
    {
        return Spawn(prefab, parent.position, parent.rotation, parent);
    }

    /// <summary>Spawns as a child of the parent at the given local position.</summary>
    public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 localPosition)
    {
        var go = Spawn(prefab, parent.TransformPoint(localPosition), parent.rotation, parent);
        go.transform.localPosition = localPosition;
        return go;
    }

    public static T Spawn<T>(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Spawn(prefab, position, rotation).GetComponent<T>();
    }

    public static T Spawn<T>(GameObject prefab, Vector3 position)
    {
        return Spawn(prefab, position).GetComponent<T>();
    }

    public static T Spawn<T>(GameObject prefab, Transform parent, Vector3 localPosition)
    {
        return Spawn(prefab, parent, localPosition).GetComponent<T>();
    }

    public static void Despawn(GameObject go)
    {
        // Only instances that Create registered go back to a pool; any other object is destroyed.
        if (!_prefabOf.ContainsKey(go))
        {
            Object.Destroy(go);
            return;
        }

        // The instance stays in its prefab's list, so a later Spawn of that prefab can find it.
        go.SetActive(false);
        go.transform.SetParent(null, false);
    }

    public static void Despawn(Transform transform)
    {
        Despawn(transform.gameObject);
    }
}

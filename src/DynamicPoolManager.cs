using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// Reuses instances of prefabs (tiles, explosions, particles) instead of creating and destroying
/// them. Each prefab has its own pool; an inactive instance is free. A pool that runs out grows by
/// its PoolExpandMethods. Instances are made through the container, so they are injected.
/// </summary>
public class DynamicPoolManager : MonoBehaviour
{
    [Inject]
    private DiContainer _container;

    private class Pool
    {
        public List<DynamicPoolObject> objects = new List<DynamicPoolObject>();
        public PoolExpandMethods expandMethod;
    }

    private readonly Dictionary<GameObject, Pool> pools = new Dictionary<GameObject, Pool>();

    /// <summary>
    /// Adds size instances to the prefab's pool, creating the pool on first use. A later call for
    /// the same prefab grows it and sets how it expands.
    /// </summary>
    public void AddNewPool(GameObject prefab, int size, PoolExpandMethods expandMethod = PoolExpandMethods.DOUBLE)
    {
        if (prefab == null)
        {
            return;
        }
        Pool pool;
        if (!pools.TryGetValue(prefab, out pool))
        {
            pool = new Pool();
            pools.Add(prefab, pool);
        }
        pool.expandMethod = expandMethod;
        Expand(prefab, pool, size);
    }

    /// <summary>
    /// Activates a free instance of the prefab at position. A prefab without a pool gets one that
    /// grows one at a time.
    /// </summary>
    public GameObject SpawnObject(GameObject prefab, Vector3 position)
    {
        Pool pool;
        if (!pools.TryGetValue(prefab, out pool))
        {
            AddNewPool(prefab, 0, PoolExpandMethods.ONE_AT_A_TIME);
            pool = pools[prefab];
        }
        DynamicPoolObject obj = pool.objects.Find(x => x != null && !x.gameObject.activeSelf);
        if (obj == null)
        {
            int count = pool.objects.Count;
            Expand(prefab, pool, pool.expandMethod == PoolExpandMethods.DOUBLE && count > 0 ? count : 1);
            obj = pool.objects[count];
        }
        obj.transform.position = position;
        obj.gameObject.SetActive(true);
        return obj.gameObject;
    }

    /// <summary>
    /// Puts an instance back under the manager, inactive, ready to be spawned again.
    /// </summary>
    public void DespawnObject(DynamicPoolObject obj)
    {
        obj.transform.SetParent(transform, true);
        obj.gameObject.SetActive(false);
    }

    private void Expand(GameObject prefab, Pool pool, int size)
    {
        for (int i = 0; i < size; i++)
        {
            GameObject go = _container.InstantiatePrefab(prefab, transform);
            DynamicPoolObject obj = go.GetComponent<DynamicPoolObject>();
            if (obj == null)
            {
                obj = go.AddComponent<DynamicPoolObject>();
            }
            go.SetActive(false);
            pool.objects.Add(obj);
        }
    }
}

// Stand-in for PoolManager (PathologicalGames: PoolManager.Pools, SpawnPool): plain object pools that reuse despawned instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    /// <summary>
    /// The pools by name. A pool whose object was destroyed counts as absent.
    /// </summary>
    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                if (!ContainsKey(poolName))
                {
                    throw new KeyNotFoundException("No SpawnPool named " + poolName);
                }
                return pools[poolName];
            }
        }

        public bool ContainsKey(string poolName)
        {
            SpawnPool pool;
            return pools.TryGetValue(poolName, out pool) && pool != null;
        }

        internal void Add(SpawnPool pool) { pools[pool.poolName] = pool; }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool current;
            if (pools.TryGetValue(pool.poolName, out current) && ReferenceEquals(current, pool))
            {
                pools.Remove(pool.poolName);
            }
        }
    }

    /// <summary>
    /// Registers itself under poolName (or its object's name) when it wakes. Spawn reuses a despawned instance of the same
    /// prefab or instantiates one under the pool, at the world origin, active; Despawn deactivates it and frees it for reuse.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        [System.NonSerialized] readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        [System.NonSerialized] readonly HashSet<Transform> spawned = new HashSet<Transform>();

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
            {
                poolName = gameObject.name;
            }
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        public Transform Spawn(GameObject prefab)
        {
            return Spawn(prefab.transform);
        }

        public Transform Spawn(Transform prefab)
        {
            Transform instance = null;
            foreach (KeyValuePair<Transform, Transform> pair in prefabOf)
            {
                if (pair.Key != null && pair.Value == prefab && !spawned.Contains(pair.Key))
                {
                    instance = pair.Key;
                    break;
                }
            }
            if (instance == null)
            {
                instance = ((GameObject)Instantiate(prefab.gameObject)).transform;
                instance.SetParent(transform, true);
                prefabOf[instance] = prefab;
            }
            spawned.Add(instance);
            instance.position = Vector3.zero;
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            if (instance == null || !spawned.Remove(instance))
            {
                Debug.LogWarning(name + " has no spawned instance " + (instance == null ? "null" : instance.name) + " to despawn");
                return;
            }
            instance.gameObject.SetActive(false);
        }
    }
}

// Stand-in for PoolManager (PathologicalGames): PoolManager.Pools holds named SpawnPools; a pool keeps one PrefabPool
// per prefab name. Spawn reuses a despawned instance (or instantiates one), places and activates it and sends it
// OnSpawned(pool); Despawn sends OnDespawned(pool) and deactivates it for reuse, now or after a delay. With culling
// on, despawned instances above cullAbove are destroyed, cullMaxPerPass at a time, every cullDelay seconds.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// A static registry maps pool names to SpawnPools and drops an entry on lookup once its pool
    /// object is destroyed; a pool joins it through Create, or at Awake when its poolName is still
    /// empty, under the object's name minus a trailing "Pool". Each SpawnPool keys its PrefabPools
    /// by prefab name, so prefabs sharing a name share one, and finds an instance's owner by
    /// scanning them all. Spawning reuses the instance that has waited longest, while culling
    /// destroys the most recently despawned, with at most one cull coroutine per prefab pool. A
    /// delayed despawn does nothing once the instance is gone or already despawned.
    /// </summary>
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    /// <summary>The pools by name; an unknown name reads as null.</summary>
    public class SpawnPoolsDict : IEnumerable<KeyValuePair<string, SpawnPool>>
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key] { get { SpawnPool p; return TryGetValue(key, out p) ? p : null; } }

        public bool ContainsKey(string poolName) { SpawnPool p; return TryGetValue(poolName, out p); }

        /// <summary>The live pool of that name (a destroyed one is forgotten).</summary>
        public bool TryGetValue(string poolName, out SpawnPool spawnPool)
        {
            spawnPool = null;
            if (poolName == null || !pools.TryGetValue(poolName, out spawnPool)) return false;
            if (spawnPool == null) { pools.Remove(poolName); spawnPool = null; return false; }
            return true;
        }

        /// <summary>A new pool on a new object named after it ("NamePool").</summary>
        public SpawnPool Create(string poolName)
        {
            var go = new GameObject(poolName + "Pool");
            SpawnPool pool = go.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            Add(pool);
            return pool;
        }

        internal void Add(SpawnPool pool)
        {
            if (string.IsNullOrEmpty(pool.poolName)) return;
            pools[pool.poolName] = pool;
        }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool p;
            if (pool.poolName != null && pools.TryGetValue(pool.poolName, out p) && ReferenceEquals(p, pool)) pools.Remove(pool.poolName);
        }

        public IEnumerator<KeyValuePair<string, SpawnPool>> GetEnumerator() { return pools.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A group of prefab pools; spawned instances go under its object unless given another parent.</summary>
    public class SpawnPool : MonoBehaviour, IEnumerable<Transform>
    {
        public string poolName = "";
        public Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();

        readonly List<Transform> spawned = new List<Transform>();

        /// <summary>How many instances are out (spawned and not despawned).</summary>
        public int Count { get { spawned.RemoveAll(t => t == null); return spawned.Count; } }

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
            {
                poolName = gameObject.name.EndsWith("Pool") ? gameObject.name.Substring(0, gameObject.name.Length - 4) : gameObject.name;
                PoolManager.Pools.Add(this);
            }
        }

        void OnDestroy() { PoolManager.Pools.Remove(this); }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPool == null || prefabPool.prefab == null || prefabPools.ContainsKey(prefabPool.prefab.name)) return;
            prefabPool.spawnPool = this;
            prefabPools[prefabPool.prefab.name] = prefabPool;
            prefabPool.Preload();
        }

        public Transform Spawn(Transform prefab) { return Spawn(prefab, prefab.position, prefab.rotation, null); }
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot, Transform parent) { return Spawn(prefab.transform, pos, rot, parent); }

        /// <summary>An instance of the prefab (a pool for it is made on first use), placed, parented, active and told OnSpawned.</summary>
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            PrefabPool pp;
            if (!prefabPools.TryGetValue(prefab.name, out pp))
            {
                pp = new PrefabPool(prefab);
                CreatePrefabPool(pp);
            }
            Transform inst = pp.SpawnInstance(pos, rot, parent != null ? parent : transform);
            spawned.Add(inst);
            inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        public void Despawn(Transform instance) { Despawn(instance, null); }

        /// <summary>Tells the instance OnDespawned, deactivates it and keeps it for reuse (under the parent when given).</summary>
        public void Despawn(Transform instance, Transform parent)
        {
            if (instance == null) return;
            PrefabPool pp = Owner(instance);
            if (pp == null)
            {
                Debug.LogError("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
                return;
            }
            if (!pp.IsSpawned(instance)) return;
            instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            spawned.Remove(instance);
            pp.DespawnInstance(instance, parent);
        }

        public void Despawn(Transform instance, float seconds) { Despawn(instance, seconds, null); }

        public void Despawn(Transform instance, float seconds, Transform parent)
        {
            StartCoroutine(DespawnAfter(instance, seconds, parent));
        }

        IEnumerator DespawnAfter(Transform instance, float seconds, Transform parent)
        {
            yield return new WaitForSeconds(seconds);
            if (instance != null && IsSpawned(instance)) Despawn(instance, parent);
        }

        public bool IsSpawned(Transform instance) { return spawned.Contains(instance); }

        PrefabPool Owner(Transform instance)
        {
            foreach (PrefabPool pp in prefabPools.Values)
                if (pp.Owns(instance)) return pp;
            return null;
        }

        public IEnumerator<Transform> GetEnumerator() { return spawned.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The instances of one prefab: those spawned and those despawned waiting for reuse.</summary>
    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool cullDespawned;
        public int cullAbove = 50;
        public int cullDelay = 60;
        public int cullMaxPerPass = 5;
        public SpawnPool spawnPool;

        readonly List<Transform> spawned = new List<Transform>();
        readonly List<Transform> despawned = new List<Transform>();
        bool culling;

        public PrefabPool(Transform prefab) { this.prefab = prefab; }

        /// <summary>Every instance the pool holds, out or waiting.</summary>
        public int totalCount { get { Prune(); return spawned.Count + despawned.Count; } }

        void Prune()
        {
            spawned.RemoveAll(t => t == null);
            despawned.RemoveAll(t => t == null);
        }

        internal bool Owns(Transform t) { return spawned.Contains(t) || despawned.Contains(t); }
        internal bool IsSpawned(Transform t) { return spawned.Contains(t); }

        /// <summary>Makes preloadAmount instances up front, inactive.</summary>
        internal void Preload()
        {
            while (totalCount < preloadAmount)
            {
                Transform inst = Create(prefab.position, prefab.rotation, spawnPool.transform);
                inst.gameObject.SetActive(false);
                despawned.Add(inst);
            }
        }

        Transform Create(Vector3 pos, Quaternion rot, Transform parent)
        {
            Transform inst = Object.Instantiate(prefab, pos, rot);
            inst.name = prefab.name + (spawned.Count + despawned.Count + 1).ToString("000");
            inst.SetParent(parent, true);
            return inst;
        }

        internal Transform SpawnInstance(Vector3 pos, Quaternion rot, Transform parent)
        {
            Prune();
            Transform inst;
            if (despawned.Count > 0)
            {
                inst = despawned[0];
                despawned.RemoveAt(0);
                inst.SetParent(parent, true);
                inst.position = pos;
                inst.rotation = rot;
            }
            else inst = Create(pos, rot, parent);
            spawned.Add(inst);
            inst.gameObject.SetActive(true);
            return inst;
        }

        internal void DespawnInstance(Transform inst, Transform parent)
        {
            spawned.Remove(inst);
            despawned.Add(inst);
            if (parent != null) inst.SetParent(parent, true);
            inst.gameObject.SetActive(false);
            if (cullDespawned && !culling && despawned.Count > cullAbove && spawnPool != null)
            {
                culling = true;
                spawnPool.StartCoroutine(Cull());
            }
        }

        IEnumerator Cull()
        {
            while (despawned.Count > cullAbove)
            {
                yield return new WaitForSeconds(cullDelay);
                Prune();
                for (int i = 0; i < cullMaxPerPass && despawned.Count > cullAbove; ++i)
                {
                    Transform t = despawned[despawned.Count - 1];
                    despawned.RemoveAt(despawned.Count - 1);
                    Object.Destroy(t.gameObject);
                }
            }
            culling = false;
        }
    }
}

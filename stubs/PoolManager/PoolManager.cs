// Small working replacement for PoolManager (PathologicalGames, outside code): named SpawnPools that
// Spawn prefab instances by name (from a PrefabPool added with CreatePrefabPool, else the prefab of that
// name from Resources), reuse despawned instances, and Despawn by deactivating and parking them under
// the pool. PoolManager.Pools[name] makes a pool object of that name on first use if no SpawnPool
// component registered under that name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public sealed class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                if (pools.TryGetValue(poolName, out var p) && p != null) return p;
                var go = new GameObject(poolName);
                Object.DontDestroyOnLoad(go);
                p = go.AddComponent<SpawnPool>();
                p.poolName = poolName;
                return pools[poolName] = p;
            }
        }

        internal void Add(SpawnPool pool) => pools[pool.poolName] = pool;
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        /// Prefabs of this pool by name.
        public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
        readonly Dictionary<string, PrefabPool> prefabPools = new Dictionary<string, PrefabPool>();
        readonly Dictionary<Transform, PrefabPool> owners = new Dictionary<Transform, PrefabPool>();

        void Awake()
        {
            if (poolName == "") poolName = name;
            PoolManager.Pools.Add(this);
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            var key = prefabPool.prefab.name;
            if (prefabPools.ContainsKey(key)) return;
            prefabPools[key] = prefabPool;
            prefabs[key] = prefabPool.prefab;
            for (int i = 0; i < prefabPool.preloadAmount; i++) Despawn(NewInstance(prefabPool));
        }

        public Transform Spawn(string prefabName) => Spawn(prefabName, null);

        public Transform Spawn(string prefabName, Transform parent)
        {
            if (!prefabPools.TryGetValue(prefabName, out var pp))
            {
                var prefab = Resources.Load<Transform>(prefabName);
                if (prefab == null) { Debug.LogError($"SpawnPool {poolName}: no prefab '{prefabName}'."); return null; }
                CreatePrefabPool(pp = new PrefabPool(prefab) { preloadAmount = 0 });
            }
            pp.despawned.RemoveAll(t => t == null);
            Transform inst;
            if (pp.despawned.Count > 0) { inst = pp.despawned[0]; pp.despawned.RemoveAt(0); }
            else inst = NewInstance(pp);
            pp.spawned.Add(inst);
            inst.SetParent(null, false);
            inst.position = Vector3.zero;
            inst.rotation = Quaternion.identity;
            inst.gameObject.SetActive(true);
            inst.SetParent(parent != null ? parent : transform, true);
            return inst;
        }

        public bool IsSpawned(Transform instance) => instance != null && owners.TryGetValue(instance, out var pp) && pp.spawned.Contains(instance);

        Transform NewInstance(PrefabPool pp)
        {
            var inst = Instantiate(pp.prefab);
            inst.name += (++pp.count).ToString("000");
            owners[inst] = pp;
            return inst;
        }

        public void Despawn(Transform instance)
        {
            if (instance == null) return;
            if (!owners.TryGetValue(instance, out var pp)) { Debug.LogWarning($"SpawnPool {poolName}: {instance.name} was not spawned here."); return; }
            if (!prefabPools.ContainsValue(pp)) { owners.Remove(instance); Destroy(instance.gameObject); return; } // its prefab pool was removed
            pp.spawned.Remove(instance);
            if (!pp.despawned.Contains(instance)) pp.despawned.Add(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(transform, false);
        }

        /// Forgets the prefab and destroys its parked instances; spawned ones are destroyed when despawned.
        public void RemovePrefabPoolAndResources(string prefabName)
        {
            if (!prefabPools.TryGetValue(prefabName, out var pp)) return;
            prefabPools.Remove(prefabName);
            prefabs.Remove(prefabName);
            _perPrefabPoolOptions.Remove(pp);
            foreach (var t in pp.despawned) { owners.Remove(t); if (t != null) Destroy(t.gameObject); }
            pp.despawned.Clear();
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool cullDespawned;
        internal readonly List<Transform> spawned = new List<Transform>(), despawned = new List<Transform>();
        internal int count;

        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }
}

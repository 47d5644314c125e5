/*
 * Static helpers around PoolManager.Pools that look up pools by name. Despawn calls do nothing
 * when the name is empty or no pool by that name exists. Spawn instead creates the pool, and a
 * prefab entry inside it, on first use.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

namespace OceanTreasure
{
    public static class PoolManagerAssistant
    {
        public static void Despawn(GameObject Obj, string PoolName, bool ReturnPool = false)
        {
            if (string.IsNullOrEmpty(PoolName)) return;

            if (PoolManager.Pools.ContainsKey(PoolName))
            {
                SpawnPool _Pool = PoolManager.Pools[PoolName];

                // Passing the pool's transform as the parent moves the despawned object back under
                // the pool.
                if (ReturnPool)
                {
                    _Pool.Despawn(Obj.transform, _Pool.transform);
                }
                else
                {
                    _Pool.Despawn(Obj.transform);
                }
            }
       }

        public static void Despawn(GameObject Obj, string PoolName, float AfterDelayTime, bool ReturnPool = false)
        {
            if (string.IsNullOrEmpty(PoolName)) return;

            if (PoolManager.Pools.ContainsKey(PoolName))
            {
                SpawnPool _Pool = PoolManager.Pools[PoolName];

                if (ReturnPool)
                {
                    _Pool.Despawn(Obj.transform, AfterDelayTime, _Pool.transform);
                }
                else
                {
                    _Pool.Despawn(Obj.transform, AfterDelayTime);
                }
            }
        }

        /// <summary>
        /// This is a coroutine, so it only runs when a MonoBehaviour starts it. After the delay it
        /// rechecks Obj, because the object may have been destroyed while waiting.
        /// </summary>
        public static IEnumerator ForceDespawn(GameObject Obj, string PoolName, float AfterDelayTime, bool ReturnPool = false)
        {
            if (string.IsNullOrEmpty(PoolName))  yield break;

            yield return new WaitForSeconds(AfterDelayTime);
            if (Obj == null) yield break;

            if (PoolManager.Pools.ContainsKey(PoolName))
            {
                SpawnPool _Pool = PoolManager.Pools[PoolName];
                if (ReturnPool)
                {
                    _Pool.Despawn(Obj.transform, _Pool.transform);
                }
                else
                {
                    _Pool.Despawn(Obj.transform);
                }
            }
            yield break;
        }

        /// <summary>
        /// Spawns at the world origin with no rotation.
        /// </summary>
        public static GameObject Spawn(GameObject Prefab, string PoolName)
        {
            return Spawn(Prefab, PoolName, Vector3.zero, Quaternion.identity, null);
        }

        public static GameObject Spawn(GameObject Prefab, string PoolName, Transform Parent)
        {
            return Spawn(Prefab, PoolName, Vector3.zero, Quaternion.identity, Parent);
        }

        public static GameObject Spawn(GameObject Prefab, string PoolName, Vector3 Pos, Quaternion Rotation, Transform Parent = null)
        {
            SpawnPool _Pool;

            if (!PoolManager.Pools.TryGetValue(PoolName, out _Pool))
            {
                _Pool = PoolManager.Pools.Create(PoolName);
            }
            // Prefab entries are keyed by prefab name, so two different prefabs with the same name
            // share the first one registered.
            if (!_Pool.prefabPools.ContainsKey(Prefab.name))
            {
                // Pooled copies are created on demand. Once more than 10 despawned copies sit
                // idle, up to 10 are removed per pass every 15 seconds.
                PrefabPool p = new PrefabPool(Prefab.transform);
                // 预加载的对象个数,开游戏的时候就实例出对象
                p.preloadAmount = 0;
                // 是否对超出Pool的对象个数的对象进行删除管理
                p.cullDespawned = true;
                // 超出多少个对象时开始执行删除
                p.cullAbove = 10;
                // 进行删除的时间间隔
                p.cullDelay = 15;
                // 每次最多删除对象的数量
                p.cullMaxPerPass = 10;

                // 创建对象管理池
                _Pool.CreatePrefabPool(p);
            }

            return _Pool.Spawn(Prefab, Pos, Rotation, Parent).gameObject;
        }
    }
}

/*
 * Static helpers that spawn and despawn fish through the single pool named FishPool, and report
 * pool counts. Fish can be loaded by asset name from the fishes bundle or spawned from a prefab
 * already in hand. SpawnedCount returns the pool's Count, and TotalCount sums totalCount over
 * every prefab pool in it.
 */
using UnityEngine;
using System;
using PathologicalGames;

namespace OceanTreasure
{
    public class FishObjectAssistant
    {
        private const string m_AssetBundleName = "fishes";
        private const string m_PoolName = "FishPool";

        public static void Spawn(string AssetName, Vector3 Pos, Quaternion Rotation, Action<GameObject> CallBack,Transform Parent = null)
        {
            // This overload is asynchronous: the spawned object is delivered through CallBack
            // rather than returned.
            PoolObjecAssistant.Instance.Spawn(m_AssetBundleName, AssetName, m_PoolName, Pos, Rotation, CallBack, Parent);
        }

        public static GameObject Spawn(GameObject Prefab, Vector3 Pos, Quaternion Rotation, Transform Parent = null)
        {
            GameObject _Item = PoolManagerAssistant.Spawn(Prefab, m_PoolName, Pos, Rotation, Parent);
            return _Item;
        }

        public static void Despawn(GameObject Go, bool ReturnPool = false)
        {
            PoolManagerAssistant.Despawn(Go, m_PoolName, ReturnPool);
        }

        public static int SpawnedCount
        {
            get
            {
                var _Pool = PoolManager.Pools[m_PoolName];
                if (_Pool == null)
                {
                    return 0;
                }
                else
                {
                    return _Pool.Count;
                }
            }
        }

        public static int TotalCount
        {
            get
            {
                var _Pool = PoolManager.Pools[m_PoolName];
                if (_Pool == null)
                {
                    return 0;
                }
                else
                {
                    int _Amount = 0;
                    // For example, prefab pools with totals of 10 and 5 give 15.
                    foreach (var _CountPair in PoolManager.Pools[m_PoolName].prefabPools)
                    {
                        _Amount += _CountPair.Value.totalCount;
                    }

                    return _Amount;
                }
            }
        }


    }
}

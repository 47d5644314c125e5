/*
 * Lazily created singleton component that hosts loading coroutines. Spawn starts SpawnAsync, which
 * loads a GameObject asset from an asset bundle, spawns it through PoolManagerAssistant into the
 * named pool, and hands the instance to the callback. On load failure it hands over null instead.
 */
using UnityEngine;
using System;
using System.Collections;
using AssetBundles;
using PathologicalGames;


namespace OceanTreasure
{
    public class PoolObjecAssistant : MonoBehaviour
    {
        private static PoolObjecAssistant m_Instance = null;
        public static PoolObjecAssistant Instance
        {
            get
            {
                // Reading Instance before any exists builds a new GameObject; its Awake then
                // registers it and renames it.
                if (m_Instance == null)
                {
                    GameObject _Obj = new GameObject();
                    m_Instance = _Obj.AddComponent<PoolObjecAssistant>();
                }
                return m_Instance;
            }
            private set
            {
                PoolObjecAssistant.m_Instance = value;
            }
        }


        void Awake()
        {
            // A second copy destroys itself so only one instance stays registered.
            if (m_Instance != null && m_Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            gameObject.name = this.GetType().Name;
            m_Instance = this;
        }

        void OnDestroy()
        {
            // Clearing the reference lets the next Instance read create a fresh host instead of
            // returning a destroyed one.
            if (m_Instance == this)
                m_Instance = null;
        }

        public void Spawn(string BundleName, string AssetName, string PoolName, Vector3 Pos, Quaternion Rotation, Action<GameObject> CallBack, Transform Parent = null)
        {
            StartCoroutine(SpawnAsync(BundleName, AssetName, PoolName,Pos,Rotation, CallBack,Parent));
        }


        public IEnumerator SpawnAsync(string BundleName, string AssetName, string PoolName, Vector3 Pos, Quaternion Rotation, Action<GameObject> CallBack, Transform Parent = null)
        {
            AssetBundleLoadAssetOperation _Operation = AssetBundleManager.LoadAssetAsync(BundleName, AssetName, typeof(GameObject));
            // A null operation means the bundle or asset request could not be made; the callback
            // still runs, with null.
            if (_Operation == null)
            {
                Debug.LogError(this.GetType().Name + " SpawnAsync AssetBundleName: " + BundleName + " AssetName: " + AssetName + " not exist!");
                if (CallBack != null) CallBack(null);
                yield break;
            }

            // Waits until the asset bundle load completes before reading the asset.
            yield return StartCoroutine(_Operation);

            GameObject _Temp = _Operation.GetAsset<GameObject>();
            if (_Temp == null)
            {
                Debug.LogError(this.GetType().Name + " SpawnAsync AssetBundleName: " + BundleName + " AssetName: " + AssetName + " load fail or not GameObject!");
                if (CallBack != null) CallBack(null);
                yield break;
            }

            GameObject _Instance = PoolManagerAssistant.Spawn(_Temp, PoolName,Pos,Rotation,Parent);

            if (CallBack != null) CallBack(_Instance);
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// Downloads asset bundles by name from the source URL (SetSourceAssetBundleURL + name), once
    /// each, and hands out load operations that finish when their bundle is there: an asset from it,
    /// or a scene bundle ready for the scene to be loaded. While anything downloads it reports
    /// progress (the share of the wanted bundles that are in, the current bundle's own progress and
    /// its name) through onDownLoadPerc; a failed download is reported through onDownLoadFail and
    /// ends the operations waiting for it with nothing.
    /// </summary>
    public class AssetBundleManager : MonoBehaviour
    {
        public static event Action<float, float, string> onDownLoadPerc;
        public static event Action onDownLoadFail;

        private static string s_BaseDownloadingURL = string.Empty;
        private static AssetBundleManager s_Instance;

        private static readonly Dictionary<string, AssetBundle> s_LoadedBundles = new Dictionary<string, AssetBundle>();
        private static readonly Dictionary<string, WWW> s_Downloading = new Dictionary<string, WWW>();
        private static readonly Dictionary<string, string> s_DownloadErrors = new Dictionary<string, string>();
        private static readonly List<AssetBundleLoadOperation> s_InProgress = new List<AssetBundleLoadOperation>();
        private static int s_Wanted;

        public static void SetSourceAssetBundleURL(string url)
        {
            s_BaseDownloadingURL = url.EndsWith("/") ? url : url + "/";
        }

        /// <summary>The bundle when it is in; null while it downloads or when it failed (error says why).</summary>
        public static AssetBundle GetLoadedAssetBundle(string bundleName, out string error)
        {
            s_DownloadErrors.TryGetValue(bundleName, out error);
            AssetBundle bundle;
            s_LoadedBundles.TryGetValue(bundleName, out bundle);
            return bundle;
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string bundleName, string assetName, Type type)
        {
            Download(bundleName);
            AssetBundleLoadAssetOperation operation = new AssetBundleLoadAssetOperationFull(bundleName, assetName, type);
            s_InProgress.Add(operation);
            return operation;
        }

        public static AssetBundleLoadOperation LoadLevelAsync(string bundleName, string levelName, bool isAdditive)
        {
            Download(bundleName);
            AssetBundleLoadOperation operation = new AssetBundleLoadLevelOperation(bundleName);
            s_InProgress.Add(operation);
            return operation;
        }

        private static void Download(string bundleName)
        {
            if (s_Instance == null)
            {
                s_Instance = new GameObject("__AssetBundleManager__").AddComponent<AssetBundleManager>();
                DontDestroyOnLoad(s_Instance.gameObject);
            }
            if (s_LoadedBundles.ContainsKey(bundleName) || s_Downloading.ContainsKey(bundleName))
                return;
            s_DownloadErrors.Remove(bundleName);
            s_Downloading.Add(bundleName, new WWW(s_BaseDownloadingURL + bundleName));
            s_Wanted++;
        }

        private void Update()
        {
            string current = null;
            float currentProgress = 0f;
            foreach (KeyValuePair<string, WWW> kv in new List<KeyValuePair<string, WWW>>(s_Downloading))
            {
                WWW www = kv.Value;
                if (!www.isDone)
                {
                    current = kv.Key;
                    currentProgress = www.progress;
                    continue;
                }
                s_Downloading.Remove(kv.Key);
                if (!string.IsNullOrEmpty(www.error))
                {
                    s_DownloadErrors[kv.Key] = www.error;
                    Debug.LogError("AssetBundleManager: " + kv.Key + " failed: " + www.error);
                    if (onDownLoadFail != null)
                        onDownLoadFail();
                }
                else
                {
                    s_LoadedBundles[kv.Key] = www.assetBundle;
                }
                www.Dispose();
            }

            if (s_Wanted > 0)
            {
                float done = (s_Wanted - s_Downloading.Count) / (float)s_Wanted;
                onDownLoadPerc(done, current == null ? 1f : currentProgress, current ?? string.Empty);
            }
            if (s_Downloading.Count == 0)
                s_Wanted = 0;

            for (int i = 0; i < s_InProgress.Count;)
            {
                if (!s_InProgress[i].Update())
                    s_InProgress.RemoveAt(i);
                else
                    i++;
            }
        }

        private void OnDestroy()
        {
            if (s_Instance == this)
                s_Instance = null;
        }
    }

    /// <summary>An asset of a downloaded bundle; done when the bundle is in (or failed: then the asset is null).</summary>
    public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
    {
        private readonly string m_BundleName;
        private readonly string m_AssetName;
        private readonly Type m_Type;
        private UnityEngine.Object m_Asset;
        private bool m_Done;

        public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, Type type)
        {
            m_BundleName = bundleName;
            m_AssetName = assetName;
            m_Type = type;
        }

        public override T GetAsset<T>()
        {
            return m_Asset as T;
        }

        public override bool Update()
        {
            if (m_Done)
                return false;
            string error;
            AssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_BundleName, out error);
            if (bundle != null)
            {
                m_Asset = bundle.LoadAsset(m_AssetName, m_Type);
                m_Done = true;
            }
            else if (error != null)
            {
                m_Done = true;
            }
            return !m_Done;
        }

        public override bool IsDone()
        {
            if (!m_Done)
                Update();
            return m_Done;
        }
    }

    /// <summary>A scene's bundle; done when it is in (or failed), after which the scene itself can be loaded.</summary>
    public class AssetBundleLoadLevelOperation : AssetBundleLoadOperation
    {
        private readonly string m_BundleName;
        private bool m_Done;

        public AssetBundleLoadLevelOperation(string bundleName)
        {
            m_BundleName = bundleName;
        }

        public override bool Update()
        {
            if (m_Done)
                return false;
            string error;
            m_Done = AssetBundleManager.GetLoadedAssetBundle(m_BundleName, out error) != null || error != null;
            return !m_Done;
        }

        public override bool IsDone()
        {
            if (!m_Done)
                Update();
            return m_Done;
        }
    }
}

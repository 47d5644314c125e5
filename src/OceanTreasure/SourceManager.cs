/*
 * Loads prefabs and scenes from asset bundles through AssetBundleManager and hands them out,
 * mostly as pooled instances through PoolManagerAssistant. Fish, bullets, weapons, effects and
 * trigger titles each have their own name-to-prefab cache. When a name is cached, the Spawn and
 * PreLoad methods answer at once; otherwise a coroutine loads the asset, stores it, and then
 * spawns it or reports to the caller's callback. A scene change runs in three stages: ChangeScene
 * and LoadLevel start the bundle download, Update waits for it and starts the Unity scene load,
 * and LoadFinish ends the progress that Update reports each frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine.SceneManagement;
using ValriZo;

namespace OceanTreasure
{
    public class SourceManager : MonoBehaviour
    {        
        private const string GamesAssetBundleName = "games";
        private const string FishPoolName = "FishPool";
        private const string BulletPoolName = "Bullet";
        private const string EffectPoolName = "Effect";
        private const string TriggerPoolName = "TriggerTitle";

        /// <summary>
        /// Only the Instance getter assigns this field. It builds a new GameObject carrying this
        /// component and marks it DontDestroyOnLoad, so the caches and event subscriptions survive
        /// scene changes.
        /// </summary>
        static SourceManager instance;
        public static SourceManager Instance
        {
            get {
                if (instance == null)
                {
                    instance = new GameObject("__SceneManager__").AddComponent<SourceManager>();
                    GameObject.DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }           
        string TransitionScene = "Transition";
        /// <summary>
        /// loadingFlag spans a whole scene load, from LoadLevel until LoadFinish, and gates
        /// progress recording and reporting. isLoadedScene means a scene bundle request exists and
        /// Update should wait on it.
        /// </summary>
        bool loadingFlag = false, isInit = false, isLoadedScene = false;        
        /// <summary>
        /// The Unity scene load that Update starts once the scene bundle is ready; LoadFinish waits
        /// on its isDone.
        /// </summary>
        AsyncOperation m_Request = null;
        
        string loadingAssetName = String.Empty, downloadName = String.Empty;
        /// <summary>
        /// downloadPerc is the overall bundle progress fraction, downloadPerc_one is the current
        /// item's fraction, and showPercValue is the copy Update reports.
        /// </summary>
        float downloadPerc = 0, downloadPerc_one = 0, showPercValue = 0;
        /// <summary>
        /// Listeners receive the overall fraction, the current item's fraction and a name;
        /// SetDownLoadPerc caps the overall value at 1.
        /// </summary>
        public Action<float, float, string> DownLoadPerc;
        public Action StartDownLoad;
        public Action FinishDownLoad;
        /// <summary>
        /// Set by the bundle manager's failure event. While it is true, Update does not move a
        /// finished scene bundle on to the scene load; ChangeScene clears it.
        /// </summary>
        bool isDownlodSceneFail = false;

        /// <summary>
        /// Hooks bundle progress, bundle failure and Unity's sceneLoaded event; OnDestroy removes
        /// the same three handlers so a destroyed instance is not called.
        /// </summary>
        private void Awake()
        {
            AssetBundles.AssetBundleManager.onDownLoadPerc += AssetDownLoadPerc;
            AssetBundles.AssetBundleManager.onDownLoadFail += onDownloadFail;
            SceneManager.sceneLoaded += OnLevelFinishedLoading;
        }

        void OnDestroy()
        {
            AssetBundles.AssetBundleManager.onDownLoadPerc -= AssetDownLoadPerc;
            AssetBundles.AssetBundleManager.onDownLoadFail -= onDownloadFail;
            SceneManager.sceneLoaded -= OnLevelFinishedLoading;
        }

        /// <summary>
        /// The callback receives the asset as a plain UnityEngine.Object. If the manager returns no
        /// request, the coroutine stops and the callback is never called.
        /// </summary>
        public void Load(string assetBundleName, string assetName, Action<UnityEngine.Object> responder)
        {
            StartCoroutine(LoadBundle(assetBundleName, assetName, responder));
        }
        /// <summary>
        /// Scene bundle request shared by LoadLevel and Update; the LoadBundle coroutines declare
        /// their own local request instead.
        /// </summary>
        AssetBundles.AssetBundleLoadOperation request = null;
        IEnumerator LoadBundle(string assetBundleName, string assetName, Action<UnityEngine.Object> responder)
        {
            AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, typeof(UnityEngine.Object));
            // Each bundle name is recorded once, even if no request then comes back.
            if (!downloadedBundleName.Contains(assetBundleName))
                downloadedBundleName.Add(assetBundleName);
            if (request == null)
                yield break;

            // Runs the load operation as a nested coroutine, so this one resumes only after the
            // operation has finished.
            yield return StartCoroutine(request);

            UnityEngine.Object obj = request.GetAsset<UnityEngine.Object>();

            responder(obj);
        }

        /// <summary>
        /// Same flow as the Object overload, with the asset read as a GameObject.
        /// </summary>
        public void Load(string assetBundleName, string assetName, Action<GameObject> responder)
        {
            StartCoroutine(LoadBundle(assetBundleName, assetName, responder));
        }
        IEnumerator LoadBundle(string assetBundleName, string assetName, Action<GameObject> responder)
        {
            AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync(assetBundleName, assetName, typeof(UnityEngine.Object));
            if (!downloadedBundleName.Contains(assetBundleName))
                downloadedBundleName.Add(assetBundleName);

            if (request == null)
                yield break;

            yield return StartCoroutine(request);

            GameObject obj = request.GetAsset<GameObject>();
            responder(obj);
        }

        /// <summary>
        /// Bundle name of the most recent fish load, shared by LoadFishBundle and PreLoadFishBundle
        /// and overwritten on each call.
        /// </summary>
        string fishAssetBundleName = String.Empty;
        const string Twister = "Twister";
        /// <summary>
        /// Fish prefabs by asset name. Once a name is present, SpawnFish spawns from the pool in
        /// the same call.
        /// </summary>
        Dictionary<string, GameObject> FishObjs = new Dictionary<string, GameObject>();
        /// <summary>
        /// The callback runs immediately when the prefab is cached and only after the bundle load
        /// otherwise, so callers cannot rely on either timing.
        /// </summary>
        public void SpawnFish(string assetName, Action<GameObject> responder)
        {
            if (FishObjs.ContainsKey(assetName))
                responder(PoolManagerAssistant.Spawn(FishObjs[assetName], FishPoolName, Vector3.zero, Quaternion.identity));
            else
                StartCoroutine(LoadFishBundle(assetName, responder));
        }            
        /// <summary>
        /// Every bundle name that any loader has requested, each added once.
        /// </summary>
        List<string> downloadedBundleName = new List<string>();
        /// <summary>
        /// A fish's bundle is named after its asset: every occurrence of Twister is removed and the
        /// rest is lowercased. For example, SharkTwister loads asset SharkTwister from bundle
        /// shark.
        /// </summary>
        IEnumerator LoadFishBundle(string assetName, Action<GameObject> responder)
        {
            if (assetName.IndexOf(Twister) != -1)
                fishAssetBundleName = assetName.Replace(Twister, string.Empty).ToLower();
            else
                fishAssetBundleName = assetName.ToLower();
            AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync(fishAssetBundleName, assetName, typeof(GameObject));
            if (!downloadedBundleName.Contains(fishAssetBundleName))
                downloadedBundleName.Add(fishAssetBundleName);

            if (request == null)
                yield break;            
            yield return StartCoroutine(request);
            GameObject obj = request.GetAsset<GameObject>();
            // Another load of the same name may have finished first, so an existing entry is
            // overwritten; calling Add on a duplicate key would throw.
            if (FishObjs.ContainsKey(assetName))
                FishObjs[assetName] = obj;
            else
                FishObjs.Add(assetName, obj);

            responder(PoolManagerAssistant.Spawn(FishObjs[assetName], FishPoolName, Vector3.zero, Quaternion.identity));
        }
        /// <summary>
        /// Caches a fish prefab without handing out an instance. With isPool set, one instance is
        /// spawned and despawned at once so the pool already holds it. The callback gets true when
        /// the prefab was cached or loaded, and false when the manager returned no request.
        /// </summary>
        public void FishPreLoad(string assetName, Action<bool> responder = null, bool isPool = false)
        {
            if (FishObjs.ContainsKey(assetName))
            {
                if (responder != null)
                    responder(true);
            }
            else
                StartCoroutine(PreLoadFishBundle(assetName, responder, isPool));
        }
        IEnumerator PreLoadFishBundle(string assetName, Action<bool> responder, bool isPool = false)
        {
            Global.DebugLog("Start to Preload " + assetName + " at frame " + Time.frameCount + "  isPool :" + isPool);
            if (assetName.IndexOf(Twister) != -1)
                fishAssetBundleName = assetName.Replace(Twister, string.Empty).ToLower();
            else
                fishAssetBundleName = assetName.ToLower();
            AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync(fishAssetBundleName, assetName, typeof(GameObject));
            if (!downloadedBundleName.Contains(fishAssetBundleName))
                downloadedBundleName.Add(fishAssetBundleName);

            if (request == null)
            {
                if (responder != null)
                    responder(false);
                yield break;
            }
            yield return StartCoroutine(request);
            GameObject obj = request.GetAsset<GameObject>();
            if (FishObjs.ContainsKey(assetName))
                FishObjs[assetName] = obj;
            else
                FishObjs.Add(assetName, obj);
            if (isPool)
            {
                GameObject ins = PoolManagerAssistant.Spawn(FishObjs[assetName], FishPoolName, Vector3.zero, Quaternion.identity);
                PoolManagerAssistant.Despawn(ins, FishPoolName, false);
            }
            if (responder != null)
                responder(true);
        }

        /// <summary>
        /// Bullet prefabs by asset name; every bullet is loaded from the shared games bundle.
        /// </summary>
        Dictionary<string, GameObject> BulletObjs = new Dictionary<string, GameObject>();

        /// <summary>
        /// Same cache-or-load pattern as SpawnFish, spawning into the bullet pool at the origin.
        /// </summary>
        public void SpawnBullet(string assetName, Action<GameObject> responder)
        {
            if (BulletObjs.ContainsKey(assetName))
                responder(PoolManagerAssistant.Spawn(BulletObjs[assetName], BulletPoolName, Vector3.zero, Quaternion.identity));
            else
                StartCoroutine(LoadBulletBundle(assetName, responder));
        }
        IEnumerator LoadBulletBundle(string assetName, Action<GameObject> responder)
        {
            ValriZo.Global.DebugLog("Start to load " + assetName + " at frame " + Time.frameCount);
            AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync(GamesAssetBundleName, assetName, typeof(GameObject));
            if (!downloadedBundleName.Contains(GamesAssetBundleName))
                downloadedBundleName.Add(GamesAssetBundleName);

            if (request == null)
                yield break;
            yield return StartCoroutine(request);
            GameObject obj = request.GetAsset<GameObject>();
            if (BulletObjs.ContainsKey(assetName))
                BulletObjs[assetName] = obj;
            else
                BulletObjs.Add(assetName, obj);

            responder(PoolManagerAssistant.Spawn(BulletObjs[assetName], BulletPoolName, Vector3.zero, Quaternion.identity));
        }              
        /// <summary>
        /// Weapons are not pooled: the callback receives the cached prefab itself rather than a
        /// spawned instance.
        /// </summary>
        public void LoadWeapon(string assetName, Action<GameObject> responder)
        {
            if (WeaponObjs.ContainsKey(assetName))
            {
                GameObject Obj = null;
                if (WeaponObjs.TryGetValue(assetName, out Obj))
                    responder(Obj);
                else
                    Debug.LogError("assetName: " + assetName + " = null");
            }else
                StartCoroutine(LoadWeaponBundle(assetName, responder));
        }
        Dictionary<string, GameObject> WeaponObjs = new Dictionary<string, GameObject>();
        IEnumerator LoadWeaponBundle(string assetName, Action<GameObject> responder)
        {
            AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync(GamesAssetBundleName, assetName, typeof(GameObject));
            if (!downloadedBundleName.Contains(GamesAssetBundleName))
                downloadedBundleName.Add(GamesAssetBundleName);

            if (request == null)
                yield break;
            yield return StartCoroutine(request);
            GameObject obj = request.GetAsset<GameObject>();

            if (WeaponObjs.ContainsKey(assetName))
                WeaponObjs[assetName] = obj;
            else
                WeaponObjs.Add(assetName, obj);

            responder(obj);
        }
        #region EffectEmitter        
        /// <summary>
        /// Fills the effect cache ahead of use; the callback gets false only when the manager
        /// returns no request.
        /// </summary>
        public void EffectPreLoad(string assetName, Action<bool> responder = null)
        {
            if (EffectObjs.ContainsKey(assetName))
            {
                if (responder != null)
                    responder(true);
            }
            else
                StartCoroutine(PreLoadEffectBundle(assetName, responder));
        }

        IEnumerator PreLoadEffectBundle(string assetName, Action<bool> responder)
        {
            AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync(GamesAssetBundleName, assetName, typeof(GameObject));
            if (!downloadedBundleName.Contains(GamesAssetBundleName))
                downloadedBundleName.Add(GamesAssetBundleName);

            if (request == null)
            {
                if (responder != null)
                    responder(false);
                yield break;
            }
            yield return StartCoroutine(request);
            GameObject obj = request.GetAsset<GameObject>();
            if (EffectObjs.ContainsKey(assetName))
                EffectObjs[assetName] = obj;
            else
                EffectObjs.Add(assetName, obj);
            if (responder != null)
                responder(true);
        }

        Dictionary<string, GameObject> EffectObjs = new Dictionary<string, GameObject>();
        /// <summary>
        /// Spawns at the origin with no rotation; the overload below takes a position, rotation and
        /// parent.
        /// </summary>
        public void SpawnEffect(string assetName, Action<GameObject> responder)
        {
            if (EffectObjs.ContainsKey(assetName))
                responder(PoolManagerAssistant.Spawn(EffectObjs[assetName], EffectPoolName, Vector3.zero, Quaternion.identity));
            else
                StartCoroutine(LoadEffectBundle(assetName, responder));
        }
        IEnumerator LoadEffectBundle(string assetName, Action<GameObject> responder)
        {
            AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync(GamesAssetBundleName, assetName, typeof(GameObject));
            if (!downloadedBundleName.Contains(GamesAssetBundleName))
                downloadedBundleName.Add(GamesAssetBundleName);

            if (request == null)
                yield break;
            yield return StartCoroutine(request);
            GameObject obj = request.GetAsset<GameObject>();
            if (EffectObjs.ContainsKey(assetName))
                EffectObjs[assetName] = obj;
            else
                EffectObjs.Add(assetName, obj);

            responder(PoolManagerAssistant.Spawn(EffectObjs[assetName], EffectPoolName, Vector3.zero, Quaternion.identity));
        }

        public void SpawnEffect(string assetName, Vector3 Pos, Quaternion Rotation, Action<GameObject> responder, Transform Parent=null)
        {
            if (EffectObjs.ContainsKey(assetName))
                responder(PoolManagerAssistant.Spawn(EffectObjs[assetName], EffectPoolName, Pos, Rotation, Parent));
            else
                StartCoroutine(LoadEffectBundle(assetName, Pos, Rotation, responder, Parent));
        }
        /// <summary>
        /// Unlike the overload without a position, this one logs and drops a null asset, so nothing
        /// is cached and the callback is not called.
        /// </summary>
        IEnumerator LoadEffectBundle(string assetName, Vector3 Pos, Quaternion Rotation, Action<GameObject> responder, Transform Parent = null)
        {
            AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync(GamesAssetBundleName, assetName, typeof(GameObject));
            if (!downloadedBundleName.Contains(GamesAssetBundleName))
                downloadedBundleName.Add(GamesAssetBundleName);

            if (request == null)
                yield break;
            yield return StartCoroutine(request);
            GameObject obj = request.GetAsset<GameObject>();
            if (obj == null)
            {
                Debug.LogError("LoadEffectBundle AssetName:" + assetName + " is not Exist!!!!");
                yield break;
            }
            if (EffectObjs.ContainsKey(assetName))
                EffectObjs[assetName] = obj;
            else
                EffectObjs.Add(assetName, obj);

            responder(PoolManagerAssistant.Spawn(EffectObjs[assetName], EffectPoolName, Pos, Rotation, Parent));
        }

        /// <summary>
        /// Spawns a prefab the caller already holds, bypassing the cache and any bundle load.
        /// </summary>
        public GameObject SpawnEffect(GameObject Prefab, Vector3 Pos, Quaternion Rotation, Transform Parent = null)
        {
            return PoolManagerAssistant.Spawn(Prefab, EffectPoolName, Pos, Rotation, Parent);
        }

        public void EffectDespawn(GameObject Go, bool ReturnPool = false)
        {
            PoolManagerAssistant.Despawn(Go, EffectPoolName, ReturnPool);
        }

        public void EffectDespawn(GameObject Go, float AfterDelayTime, bool ReturnPool = false)
        {
            PoolManagerAssistant.Despawn(Go, EffectPoolName, AfterDelayTime, ReturnPool);
        }
        /// <summary>
        /// ForceDespawn is an enumerator, so it runs as a coroutine on this persistent component.
        /// </summary>
        public void EffectForceDespawn(GameObject Go, float AfterDelayTime, bool ReturnPool = false)
        {
            StartCoroutine(PoolManagerAssistant.ForceDespawn(Go, EffectPoolName, AfterDelayTime, ReturnPool));
        }
        /// <summary>
        /// Returns an enumerator the caller must start with StartCoroutine. After Time seconds it
        /// spawns the effect and sets the spawned object's local scale. Inside this method the Time
        /// parameter hides UnityEngine.Time.
        /// </summary>
        public IEnumerator EffectDelaySpawn(string assetName, Vector3 Pos, Quaternion Rotation, Vector3 Scale, float Time, Transform Parent = null)
        {
            yield return new WaitForSeconds(Time);
            SpawnEffect(assetName, Pos, Rotation, delegate (GameObject _Obj)
            {
                _Obj.transform.localScale = Scale;
            }, Parent);
        }
        #endregion
        #region TriggerTitle        

        /// <summary>
        /// Trigger title prefabs by asset name, loaded from the games bundle into their own pool.
        /// </summary>
        Dictionary<string, GameObject> TriggerObjs = new Dictionary<string, GameObject>();

        public void TriggerTitlePreLoad(string assetName, Action<bool> responder = null)
        {
            if (TriggerObjs.ContainsKey(assetName))
            {
                if (responder != null)
                    responder(true);
            }
            else
                StartCoroutine(PreLoadTriggerTitleBundle(assetName, responder));
        }

        IEnumerator PreLoadTriggerTitleBundle(string assetName, Action<bool> responder)
        {
            AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync(GamesAssetBundleName, assetName, typeof(GameObject));
            if (!downloadedBundleName.Contains(GamesAssetBundleName))
                downloadedBundleName.Add(GamesAssetBundleName);

            if (request == null)
            {
                if (responder != null)
                    responder(false);
                yield break;
            }
            yield return StartCoroutine(request);
            GameObject obj = request.GetAsset<GameObject>();
            if (TriggerObjs.ContainsKey(assetName))
                TriggerObjs[assetName] = obj;
            else
                TriggerObjs.Add(assetName, obj);

            // Spawning and immediately despawning leaves an instance in the trigger pool before
            // the first SpawnTriggerTitle.
            PoolManagerAssistant.Despawn(PoolManagerAssistant.Spawn(TriggerObjs[assetName], TriggerPoolName, Vector3.zero, Quaternion.identity), TriggerPoolName, false);

            if (responder != null)
                responder(true);       
        }

        public void SpawnTriggerTitle(string assetName, Action<GameObject> responder)
        {
            if (TriggerObjs.ContainsKey(assetName))
                responder(PoolManagerAssistant.Spawn(TriggerObjs[assetName], TriggerPoolName, Vector3.zero, Quaternion.identity));
            else
                StartCoroutine(LoadTriggerTitletBundle(assetName, responder));
        }
        IEnumerator LoadTriggerTitletBundle(string assetName, Action<GameObject> responder)
        {
            AssetBundles.AssetBundleLoadAssetOperation request = AssetBundles.AssetBundleManager.LoadAssetAsync(GamesAssetBundleName, assetName, typeof(GameObject));
            if (!downloadedBundleName.Contains(GamesAssetBundleName))
                downloadedBundleName.Add(GamesAssetBundleName);

            if (request == null)
                yield break;
            yield return StartCoroutine(request);
            GameObject obj = request.GetAsset<GameObject>();
            if (TriggerObjs.ContainsKey(assetName))
                TriggerObjs[assetName] = obj;
            else
                TriggerObjs.Add(assetName, obj);

            responder(PoolManagerAssistant.Spawn(TriggerObjs[assetName], TriggerPoolName, Vector3.zero, Quaternion.identity));
        }

        #endregion

        /// <summary>
        /// The fish pool's Count, or 0 when the pool lookup yields null.
        /// </summary>
        public static int FishSpawnedCount
        {
            get
            {
                SpawnPool pool = PoolManager.Pools[FishPoolName];
                if (pool == null)
                    return 0;
                return pool.Count;
            }
        }
        /// <summary>
        /// Sums totalCount over every prefab pool inside the fish pool. For example, prefab pools
        /// of 5 and 3 give 8.
        /// </summary>
        public static int FishTotalCount
        {
            get
            {
                SpawnPool pool = PoolManager.Pools[FishPoolName];
                if (pool == null)
                    return 0;
                int count = 0;
                Dictionary<string, PrefabPool>.Enumerator enumerator = PoolManager.Pools[FishPoolName].prefabPools.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    count += enumerator.Current.Value.totalCount;
                }
                return count;            
            }
        }

        /// <summary>
        /// Starts a scene change. It resets the load and failure flags, notifies StartDownLoad, and
        /// requests the bundle named after the level in lowercase plus .scene. For example, Ocean
        /// loads bundle ocean.scene and scene Ocean.
        /// </summary>
        public void ChangeScene(string level)
        {
            isLoadedScene = false;
            isDownlodSceneFail = false;
            Global.DebugLog("ChangeScene !!   " + level);
            if (StartDownLoad != null)
                StartDownLoad();
            m_Request = null;
            StartCoroutine(LoadLevel(level.ToLower() + ".scene", level));
        }
        /// <summary>
        /// Stage one of a scene change: zeroes progress, sets loadingFlag so bundle progress is
        /// recorded, and stores the names Update uses later. With no request, the coroutine stops
        /// while isLoadedScene is still false, so Update never starts the scene load even though
        /// loadingFlag stays set.
        /// </summary>
        IEnumerator LoadLevel(string assetBundleName, string levelName)
        {
            Global.DebugLog("Start to load scene " + levelName + " at frame " + Time.frameCount);
            downloadPerc = 0;
            downloadPerc_one = 0;
            showPercValue = 0;
            loadingFlag = true;
            SceneAssetBundleName = assetBundleName;
            SceneAssetLevelName = levelName;
            request = AssetBundles.AssetBundleManager.LoadLevelAsync(assetBundleName, levelName, false);
            if (!downloadedBundleName.Contains(assetBundleName))
                downloadedBundleName.Add(assetBundleName);            
            if (request == null)
                yield break;
            isLoadedScene = true;
        }
        /// <summary>
        /// Stage three: clears loadingFlag so Update stops reporting, then sends a final progress
        /// of 1 and 1.
        /// </summary>
        void LoadFinish()
        {            
            Global.DebugLog("LoadFinish");
            loadingFlag = false;
            m_Request = null;
            SetDownLoadPerc(1, 1, "Loading Scene");
        }
        
        /// <summary>
        /// Runs for every loaded scene and checks the active scene's name. Outside the transition
        /// scene it fires FinishDownLoad. In the transition scene it empties the fish, effect and
        /// bullet caches and enters the lobby, keeping the weapon and trigger title caches.
        /// </summary>
        void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
        {
            if (SceneManager.GetActiveScene().name != TransitionScene)
            {
                Global.DebugLog("OnLevelWasLoaded  " + scene.name);
                if (FinishDownLoad != null)
                    FinishDownLoad();
            }
            else
            {
                Global.DebugLog("OnLevelWasLoaded  " + scene.name);
                FishObjs.Clear();                
                EffectObjs.Clear();
                BulletObjs.Clear();
                GameLogic_Lobby.Instance.GotoLobby();
            }
        }
        
        /// <summary>
        /// For example, an overall value of 1.2 is reported as 1; the per-item value passes through
        /// unchanged.
        /// </summary>
        void SetDownLoadPerc(float perc, float prec_one, string _name)
        {
            if (perc > 1)//百分比超過1  , 限制最大值為1
                perc = 1f;
            if (DownLoadPerc != null)
                DownLoadPerc(perc, prec_one, _name);
        }

        string SceneAssetBundleName = String.Empty, SceneAssetLevelName= String.Empty;
        /// <summary>
        /// Bundle progress is stored only while loadingFlag is set; Update forwards it to
        /// listeners.
        /// </summary>
        private void AssetDownLoadPerc(float totalperc, float oneperc, string _name)
        {
            if (loadingFlag)
            {
                downloadPerc = totalperc;
                downloadPerc_one = oneperc;
                downloadName = _name;
            }            
        }

        public void SetBaseDownloadUrl(string url)
        {
            AssetBundles.AssetBundleManager.SetSourceAssetBundleURL(url);
        }


        /// <summary>
        /// Drives stage two of a scene change and the progress reporting. While isLoadedScene is
        /// set, it waits until the bundle request is done, no failure was reported, and the lobby
        /// has finished preloading. It then starts the Unity scene load by level name and forces
        /// both progress values to 1. While loadingFlag is set, it reports progress every frame,
        /// and once the scene load is done, LoadFinish ends the cycle.
        /// </summary>
        void Update()
        {
            if (isLoadedScene)
            {
                // A missing request is treated as a failed download and handed to SceneLoading.
                if (request == null)
                {
                    Debug.LogError("isLoadedScene : Null");
                    isLoadedScene = false;
                    SceneLoading.instance.DownloadFail();
                }
                    
                else if (request.IsDone() && !isDownlodSceneFail && GameLogic_Lobby.Instance.isPreloaded)
                {
                    isLoadedScene = false;
                    downloadPerc = 1f;
                    downloadPerc_one = 1f;
                    request = null;
                    m_Request=SceneManager.LoadSceneAsync(SceneAssetLevelName);                    
                    loadingAssetName = SceneAssetBundleName;
                    Global.DebugLog("Finish loading scene " + SceneAssetLevelName + " at frame " + Time.frameCount);
                    

                }
            }
            if (!loadingFlag)
                return;
            showPercValue = downloadPerc;
            SetDownLoadPerc(showPercValue,downloadPerc_one, downloadName);
            // m_Request exists only after the handoff above, and it must also report done before
            // the load is closed.
            if (m_Request != null && showPercValue == 1 && m_Request.isDone)
            {                
                LoadFinish();
            }
        }
        /// <summary>
        /// Runs on the manager's failure event; the flag then stays set until the next ChangeScene.
        /// </summary>
        void onDownloadFail()
        {
            Debug.LogError("Download fish scene fail"); 
            isDownlodSceneFail = true;
        }
    }
}

// Stand-in for the Unity engine: SceneManager, loads the scenes of the host's scene table (at the start of the next frame, as Unity).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Hosting;
using UnityEngine.Runtime;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        sealed class Pending { public SceneDef def; public LoadSceneMode mode; public AsyncOperation op; public bool done; }

        static readonly List<Scene.Data> s_loaded = new List<Scene.Data>();
        static readonly List<Pending> s_pending = new List<Pending>();
        static Scene.Data s_active, s_keep;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static bool Loading { get { return s_pending.Count > 0; } }

        internal static void Reset()
        {
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
            s_loaded.Clear(); s_pending.Clear();
            s_keep = new Scene.Data("DontDestroyOnLoad");
            s_active = new Scene.Data("");
            s_loaded.Add(s_active);
        }

        public static Scene GetActiveScene() { return new Scene(s_active); }
        public static Scene GetSceneByName(string name)
        {
            foreach (var d in s_loaded) if (d.name == name) return new Scene(d);
            return default(Scene);
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(Host.Scenes.Loadable(sceneName), sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(Host.Scenes.Loadable(sceneName), sceneName, mode)?.op; }

        static Pending Queue(SceneDef def, string asked, LoadSceneMode mode)
        {
            if (def == null)
            {
                Debug.LogError("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var p = new Pending { def = def, mode = mode, op = new AsyncOperation() };
            p.op.m_isDone = () => p.done;
            s_pending.Add(p);
            return p;
        }

        [Obsolete] public static bool UnloadScene(string sceneName) { return Unload(GetSceneByName(sceneName)); }

        static bool Unload(Scene scene)
        {
            var d = scene.data;
            // Unity refuses to unload the only loaded scene, but there is no such check here, and
            // once none is left the active scene stays the unloaded one.
            if (d == null || !d.loaded || d == s_keep) return false;
            foreach (var go in scene.GetRootGameObjects()) Lifecycle.DestroyNow(go);
            d.loaded = false;
            s_loaded.Remove(d);
            if (s_active == d && s_loaded.Count > 0) s_active = s_loaded[0];
            sceneUnloaded?.Invoke(scene);
            return true;
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null || go.isAsset) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.m_scene = new Scene(s_keep);
        }

        // Start of a frame: the scenes asked for in the last frame are loaded.
        internal static void RunPendingLoads()
        {
            foreach (var p in s_pending.ToArray())
            {
                if (!p.op.allowSceneActivation) continue;
                s_pending.Remove(p);
                Load(p.def, p.mode);
                p.done = true;
            }
        }

        static void Load(SceneDef def, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var d in s_loaded.ToArray()) if (d != s_keep) { Unload(new Scene(d)); }
                foreach (var go in World.All(g => g.transform.parent == null && g.m_scene.data != s_keep)) Lifecycle.DestroyNow(go);
            }
            foreach (var n in def.Missing) Debug.LogWarning("[SceneManager] scene '" + def.Name + "': root class " + n + " is not in the build");
            var data = new Scene.Data(def.Name);
            s_loaded.Add(data);
            var old = s_active;
            s_active = data;    // what the scene builds belongs to it
            var scene = new Scene(data);
            var roots = new List<Component>();
            foreach (var type in def.Roots)
            {
                var go = new GameObject(type.Name);
                go.m_activeSelf = false;
                go.m_waking = true;
                var c = go.AddComponent(type);
                if (c != null) roots.Add(c);
            }
            foreach (var c in roots.ToArray()) Placeholders.Fill(c, roots, 0);
            def.Setup?.Invoke(scene);
            foreach (var c in roots) if (!c.destroyed && c.gameObject.m_waking) c.gameObject.SetActive(true);
            if (mode == LoadSceneMode.Additive) s_active = old;
            Debug.Log("[SceneManager] loaded scene '" + def.Name + "'");
            sceneLoaded?.Invoke(scene, mode);
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(new Scene(old), scene);
        }
    }
}

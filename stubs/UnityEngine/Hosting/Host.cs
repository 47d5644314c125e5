// Stand-in for the Unity engine: the host's handle on the engine (what the Unity player does): settings, scene table, boot, frames, log sink.
using System;
using System.IO;
using System.Linq;
using UnityEngine.Runtime;

namespace UnityEngine.Hosting
{
    public static class Host
    {
        // Where Application's paths and the PlayerPrefs file live.
        public static string RootFolder { get; set; } = Path.Combine(Path.GetTempPath(), "unity-host");
        // The folder that Resources.Load reads (path without extension, any extension); null: every load is a placeholder.
        public static string ResourcesFolder { get; set; }
        // Game time per frame; a minute of play is 1800 frames at 1/30 s.
        public static float FrameDelta { get; set; } = 1f / 30f;
        // Longest real wait, per frame, for pending web requests to finish before game time moves on.
        public static TimeSpan WebWait { get; set; } = TimeSpan.FromSeconds(5);
        // Real time slept after each frame (0: as fast as possible); lets outside threads (sockets, servers) keep up.
        public static TimeSpan RealTimePerFrame { get; set; } = TimeSpan.Zero;
        // How deep unset inspector references get placeholders (a placeholder's own references count one deeper).
        public static int PlaceholderDepth { get; set; } = 3;
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage Language { get; set; } = SystemLanguage.English;
        public static string Version { get; set; } = "1.0.0";
        public static string DeviceId { get; set; } = "host-device-0001";
        public static int? RandomSeed { get; set; }

        public static readonly SceneTable Scenes = new SceneTable();
        // Prefabs that Resources.Load builds from root component types (by resource path) instead of a blank placeholder.
        public static readonly SceneTable Prefabs = new SceneTable();
        // Paths that Handheld.PlayFullScreenMovie played since the last Reset.
        public static readonly System.Collections.Generic.List<string> MoviesPlayed = new System.Collections.Generic.List<string>();
        // The keys the device holds down (Input.GetKey): the Android back key is KeyCode.Escape.
        public static readonly System.Collections.Generic.HashSet<KeyCode> KeysHeld = new System.Collections.Generic.HashSet<KeyCode>();

        // Every log line (Debug.Log..., exceptions from scripts): type, message, stack trace. Null: dropped.
        public static Action<LogType, string, string> Sink { get; set; } = ConsoleSink;

        // The pointer's screen position (Input.mousePosition): where the last tap was played (UICamera.Click).
        public static Vector3 Pointer { get; set; }

        // Gives a part a scene row builds (a component it adds under the scene's roots) what loading gives the roots: blank
        // placeholders for its unset references, the scene's root components for references of their type.
        public static void Fill(Component c)
        {
            var roots = new System.Collections.Generic.List<Component>();
            foreach (var go in SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects()) roots.AddRange(go.GetComponents<Component>());
            Placeholders.Fill(c, roots, 0);
        }

        // Runs before the boot scene loads: the place to point server addresses at this machine.
        public static event Action BeforeBoot;

        public static void ConsoleSink(LogType type, string message, string stack)
        {
            var tag = type == LogType.Log ? "" : "[" + type + "] ";
            Console.WriteLine(tag + message);
            if (type == LogType.Exception && !string.IsNullOrEmpty(stack)) Console.WriteLine(stack);
        }

        // A fresh engine: no objects, time zero, no pending work, PlayerPrefs read again from RootFolder.
        public static void Reset()
        {
            var roots = System.Array.FindAll(World.Snapshot(), go => !go.destroyed && go.transform.parent == null);
            foreach (var go in roots) Lifecycle.DisableForDestroy(go);   // as the engine quits: every object is disabled before any is destroyed
            foreach (var go in roots) Lifecycle.DestroyNow(go);
            World.Clear();
            Lifecycle.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Contacts2D.Clear();
            Web.Clear();
            Time.Reset(FrameDelta);
            Application.Reset();
            SceneManagement.SceneManager.Reset();
            Resources.Reset();
            AssetBundle.UnloadAllAssetBundles(true);
            MoviesPlayed.Clear();
            PlayerPrefs.Reload();
            if (RandomSeed.HasValue) Random.InitState(RandomSeed.Value);
        }

        // Resets, runs the BeforeBoot hooks, loads the boot scene (the table's first row unless named) and steps its first frame.
        public static void Boot(string sceneName = null)
        {
            Reset();
            BeforeBoot?.Invoke();
            var def = sceneName == null ? Scenes.At(0) : Scenes.Find(sceneName);
            if (def == null) throw new InvalidOperationException("no boot scene '" + sceneName + "' in the scene table");
            SceneManagement.SceneManager.LoadScene(def.Name);
            Step();
        }

        public static bool QuitRequested { get { return Application.quitRequested; } }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame.Step();
                if (RealTimePerFrame > TimeSpan.Zero) System.Threading.Thread.Sleep(RealTimePerFrame);
            }
        }

        // Runs this many seconds of game time.
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1e-4f) Step();
        }

        // Steps frames until the condition holds (checked before each frame) or maxSeconds of game time pass; tells which.
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end - 1e-4f) return false;
                Step();
            }
            return true;
        }

        // The app goes to the background (true) or comes back (false).
        public static void Pause(bool paused)
        {
            Frame.Broadcast("OnApplicationPause", paused, true);
            Frame.Broadcast("OnApplicationFocus", !paused, true);
        }

        // The app quits: OnApplicationQuit, PlayerPrefs saved, every object destroyed (the scenes' before those kept on load,
        // as the engine unloads the scenes first).
        public static void Quit()
        {
            Frame.Broadcast("OnApplicationQuit", null, false);
            PlayerPrefs.Save();
            var roots = World.Snapshot().Where(go => !go.destroyed && go.transform.parent == null).OrderBy(go => go.m_scene.name == "DontDestroyOnLoad").ToArray();
            foreach (var go in roots) Lifecycle.DisableForDestroy(go);   // as the engine quits: every object is disabled before any is destroyed
            foreach (var go in roots) Lifecycle.DestroyNow(go);
        }
    }
}

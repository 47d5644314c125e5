// Stand-in for the Unity engine: Application (paths under the host's root folder, platform, log callbacks, quit).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        /// <summary>
        /// Nothing in this stub raises it, whereas Unity raises it when the device reports low
        /// memory.
        /// </summary>
        public static event LowMemoryCallback lowMemory;
        static LogCallback s_legacy;

        /// <summary>
        /// Both events fire on whichever thread logs, whereas Unity raises logMessageReceived only
        /// for messages logged on the main thread.
        /// </summary>
        internal static void RaiseLog(string text, string stack, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(text, stack, type);
            logMessageReceived?.Invoke(text, stack, type);
            s_legacy?.Invoke(text, stack, type);
        }

        internal static void Reset()
        {
            logMessageReceived = null; logMessageReceivedThreaded = null; lowMemory = null; s_legacy = null;
            targetFrameRate = -1; runInBackground = false; quitRequested = false;
        }

        static string Dir(string sub)
        {
            var p = Path.Combine(Hosting.Host.RootFolder, sub);
            Directory.CreateDirectory(p);
            return p.Replace('\\', '/');
        }
        public static string persistentDataPath { get { return Dir("persistent"); } }
        public static string temporaryCachePath { get { return Dir("cache"); } }
        public static string dataPath { get { return Dir("data"); } }
        public static string streamingAssetsPath { get { return Dir("StreamingAssets"); } }

        public static RuntimePlatform platform { get { return Hosting.Host.Platform; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static SystemLanguage systemLanguage { get { return Hosting.Host.Language; } }
        public static string version { get { return Hosting.Host.Version; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        [Obsolete] public static bool isLoadingLevel { get { return SceneManagement.SceneManager.Loading; } }

        [Obsolete] public static bool CanStreamedLevelBeLoaded(string levelName) { return Hosting.Host.Scenes.Loadable(levelName) != null; }

        internal static bool quitRequested;
        /// <summary>
        /// Only sets a flag, whereas a Unity player build exits.
        /// </summary>
        public static void Quit() { quitRequested = true; }

        // A browser, a web page's script and a screenshot are outside this host: logged only.
        public static void OpenURL(string url) { Debug.Log("[Application.OpenURL] " + url); }
        [Obsolete] public static void ExternalCall(string functionName, params object[] args) { Debug.Log("[Application.ExternalCall] " + functionName); }
        [Obsolete] public static void CaptureScreenshot(string filename) { Debug.Log("[Application.CaptureScreenshot] " + filename); }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage { English = 10 }
}

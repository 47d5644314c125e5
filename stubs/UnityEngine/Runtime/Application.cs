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
        public static event LowMemoryCallback lowMemory;
        static LogCallback s_legacy;
        [Obsolete] public static void RegisterLogCallback(LogCallback handler) { s_legacy = handler; }
        [Obsolete] public static void RegisterLogCallbackThreaded(LogCallback handler) { s_legacy = handler; }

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
        public static bool isFocused { get { return true; } }
        public static SystemLanguage systemLanguage { get { return Hosting.Host.Language; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string version { get { return Hosting.Host.Version; } }
        public static string identifier { get { return Hosting.Host.Identifier; } }
        public static string bundleIdentifier { get { return identifier; } }
        public static string productName { get { return "Game"; } }
        public static string companyName { get { return ""; } }
        public static string unityVersion { get { return "5.6.0f3"; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        [Obsolete] public static bool isLoadingLevel { get { return SceneManagement.SceneManager.Loading; } }

        [Obsolete] public static bool CanStreamedLevelBeLoaded(string levelName) { return Hosting.Host.Scenes.Loadable(levelName) != null; }
        [Obsolete] public static bool CanStreamedLevelBeLoaded(int levelIndex) { return Hosting.Host.Scenes.At(levelIndex) != null; }

        internal static bool quitRequested;
        public static void Quit() { quitRequested = true; }

        // A browser, a web page's script and a screenshot are outside this host: logged only.
        public static void OpenURL(string url) { Debug.Log("[Application.OpenURL] " + url); }
        [Obsolete] public static void ExternalCall(string functionName, params object[] args) { Debug.Log("[Application.ExternalCall] " + functionName); }
        [Obsolete] public static void CaptureScreenshot(string filename) { Debug.Log("[Application.CaptureScreenshot] " + filename); }

        internal static void RaiseLowMemory() { lowMemory?.Invoke(); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8, Dutch = 9,
        English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Icelandic = 19,
        Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27,
        Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35,
        Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18
    }
}

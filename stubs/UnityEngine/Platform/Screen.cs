// Stand-in for the Unity engine: Screen and SystemInfo; a fixed landscape phone screen and plain device facts.
namespace UnityEngine
{
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, LandscapeLeft = 3, LandscapeRight = 4 }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>
        /// Setting this never changes width or height, whereas on a Unity device turning to
        /// Portrait swaps them.
        /// </summary>
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
    }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2 }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Hosting.Host.DeviceId; } }
        public static string deviceModel { get { return "Host Device"; } }
        public static string deviceName { get { return "host"; } }
        public static string operatingSystem { get { return "Android OS 8.0.0 / API-26"; } }
        public static int systemMemorySize { get { return 4096; } }
    }

    public enum FullScreenMovieControlMode { Full = 0, Hidden = 3 }
    public enum FullScreenMovieScalingMode { None = 0, Fill = 3 }

    public static class Handheld
    {
        // Nothing is shown: the path played is kept in Host.MoviesPlayed.
        public static bool PlayFullScreenMovie(string path) { Hosting.Host.MoviesPlayed.Add(path); return true; }
        /// <summary>
        /// The colour and both modes are ignored.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { return PlayFullScreenMovie(path); }
    }
}

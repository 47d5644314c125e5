// Stand-in for the Unity engine: UnityEngine.iOS; there is no device, it holds plain values.
namespace UnityEngine.iOS
{
    public enum DeviceGeneration { Unknown = 0, iPhone6 = 30, iPad5Gen = 33 }

    public static class Device
    {
        public static DeviceGeneration generation { get { return DeviceGeneration.Unknown; } }
        public static string systemVersion { get; set; } = "";
        public static string vendorIdentifier { get { return Hosting.Host.DeviceId; } }
        public static string advertisingIdentifier { get { return ""; } }
        public static bool advertisingTrackingEnabled { get { return false; } }
        public static void SetNoBackupFlag(string path) { }
        public static void ResetNoBackupFlag(string path) { }
    }

    public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }
}

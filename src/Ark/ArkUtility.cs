/*
 * Static helpers for an Android Unity app. They read device, network and app information through
 * Java interop, convert between strings and bytes, set a launcher badge count, and start or stop
 * coroutines. The Java-backed members share one cached activity object from UnityActivity. Many of
 * them wrap their Java calls in try/catch and return a fallback such as "Unknown", 0, an empty
 * string or SystemInfo.deviceUniqueIdentifier instead of throwing. The class is also a singleton
 * component, which gives the coroutine helpers a MonoBehaviour to run on.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using Ark;

namespace Ark
{
    public class ArkUtility : ArkSingletonBehavior<ArkUtility>
    {
        /// <summary>
        /// Filled by UnityActivity on first use and shared by every Java call in this class.
        /// </summary>
        private static AndroidJavaObject unityActivity;

        /// <summary>
        /// Serialize string dictionary.
        /// eg. a: aaa, b: bbb
        /// </summary>
        public static string GetDictionaryString<T1, T2>(Dictionary<T1, T2> dict)
        {
            // Each entry is written as key, colon, space, value, then a comma, a space and a
            // newline, all inside "{\n" and "}". Keys and values are converted with ToString, so a
            // null value throws.
            string rtn = "{\n";
            foreach (var pair in dict)
            {
                rtn += pair.Key.ToString() + ": " + pair.Value.ToString() + ", \n";
            }
            rtn = rtn.TrimEnd(new[] { ' ', ',' });
            rtn += "}";
            return rtn;
        }

        #region StartAsync/StopAsync
        /// <summary>
        /// Coroutines run on the ArkUtility component, which Inst adds to the ArkObject root, so
        /// they keep running across scene loads. StopAsync stops a coroutine only when given the
        /// same IEnumerator object that was passed to StartAsync.
        /// </summary>
        public static void StartAsync(System.Collections.IEnumerator corutineFunction)
        {
            ArkUtility.Inst.StartCoroutine(corutineFunction);
        }

        public static void StopAsync(System.Collections.IEnumerator corutineFunction)
        {
            ArkUtility.Inst.StopCoroutine(corutineFunction);
        }
        #endregion

        #region Notification Badge
        private static AndroidJavaObject _badgerObj = null;
        /// <summary>
        /// Built once, from the Java class's static "with" method and the current activity, then
        /// reused. SetIconCount calls "count" on it with no exception handling, so Java failures
        /// reach the caller.
        /// </summary>
        private static AndroidJavaObject badgerObj
        {
            get
            {
                if (_badgerObj == null)
                {
                    AndroidJavaClass badgerClass = new AndroidJavaClass("me.leolin.shortcutbadger.ShortcutBadger");
                    _badgerObj = badgerClass.CallStatic<AndroidJavaObject>("with", UnityActivity);
                }
                return _badgerObj;
            }
        }

        public static void SetIconCount(int count)
        {
            badgerObj.Call("count", count);
        }
        #endregion


        #region StringToBytes
        /// <summary>
        /// Copies the string's UTF-16 code units as raw bytes, two per char in the machine's byte
        /// order, with no encoding step. For example, "AB" becomes 4 bytes; BytesToString reverses
        /// the copy.
        /// </summary>
        public static byte[] StringToBytes(string str)
        {
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        public static string BytesToString(byte[] bytes)
        {
            // The byte count must be even. For 5 bytes the char array holds 2 chars (4 bytes) but
            // BlockCopy is asked to copy 5, which throws ArgumentException.
            char[] chars = new char[bytes.Length / sizeof(char)];
            System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }

        /// <summary>
        /// Encodes with the platform default encoding, then decodes those bytes as UTF-8, so plain
        /// ASCII text comes back unchanged. Any exception, including the one a null input causes,
        /// is logged twice (message, then stack trace) and the method returns an empty string.
        /// </summary>
        public static string StringToUTF8(string str)
        {
            string utf8String = string.Empty;
            try
            {
                byte[] buffer = System.Text.Encoding.Default.GetBytes(str);
                utf8String = System.Text.Encoding.UTF8.GetString(buffer);
            }
            catch (System.Exception e)
            {
                ArkDebug.LogError(e.Message);
                ArkDebug.LogError(e.StackTrace);
            }
            return utf8String;
        }
        #endregion

        #region System Info
        public static AndroidJavaObject UnityActivity
        {
            get
            {
                // The Java class wrapper is disposed right after currentActivity is read; only the
                // activity object is kept, so later calls do no Java lookup.
                if (unityActivity == null)
                {
                    using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        unityActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
                    }
                }
                return unityActivity;
            }
        }

        /// <summary>
        /// Get system type.
        /// Example: Android, iPhone...
        /// </summary>
        /// <returns>System type.</returns>
        public static string SysType
        {
            get
            {
                // Every call returns "Android".
                string SysType = "Unknown";
                SysType = "Android";
                return SysType;
            }
        }

        /// <summary>
        /// Get system version.
        /// </summary>
        /// <returns>System version.</returns>
        public static int SysVer
        {
            get
            {
                int SysVer = 0;
                // The $ names the nested VERSION class of android.os.Build for the Java lookup.
                // The value is read fresh on every call, and failures are not caught.
                using (AndroidJavaClass VERSION = new AndroidJavaClass("android.os.Build$VERSION"))
                {
                    SysVer = VERSION.GetStatic<int>("SDK_INT");
                }
                return SysVer;
            }
        }

        /// <summary>
        /// Get network type.
        /// Values: Lan, Wifi, 2G, 3G, 4G
        /// </summary>
        /// <returns>Network type.</returns>
        public static string Network
        {
            get
            {
                string Network = "Unknown";
                // A null system service, no active network, or a network that is not connected
                // each return "Unknown" early. Any exception, including one thrown from
                // TelephonyNetwork, is caught and also gives "Unknown".
                try
                {
                    AndroidJavaObject _info = UnityActivity.Call<AndroidJavaObject>("getSystemService", "connectivity");
                    if (_info == null)
                        return Network;
                    AndroidJavaObject _networkInfo = _info.Call<AndroidJavaObject>("getActiveNetworkInfo");
                    if (_networkInfo == null)
                        return Network;

                    if (!_networkInfo.Call<bool>("isConnected"))
                        return Network;

                    int key = _networkInfo.Call<int>("getType");

                    // The code from getType picks the label: 9 gives Lan and 1 gives Wifi. Codes 0
                    // and 2 to 6 are handed to TelephonyNetwork to choose among 2G, 3G and 4G, and
                    // any other code gives Unknown.
                    switch (key)
                    {
                        case 9:
                            Network = "Lan";
                            break;
                        case 0:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                            Network = TelephonyNetwork;
                            break;
                        case 1:
                            Network = "Wifi";
                            break;
                        default:
                            Network = "Unknown";
                            break;
                    }
                }
                catch (System.Exception e)
                {
                    Network = "Unknown";
                }
                return Network;
            }
        }

        /// <summary>
        /// Get telephony network type.
        /// </summary>
        public static string TelephonyNetwork
        {
            get
            {
                string telephonyNetwork = "Unknown";
                // This getter catches nothing, so a Java failure reaches its caller; Network wraps
                // the call in its own try.
                AndroidJavaObject telephony = UnityActivity.Call<AndroidJavaObject>("getSystemService", "phone");
                if (telephony == null)
                    return telephonyNetwork;

                int key = telephony.Call<int>("getNetworkType");
                // A code that appears in none of the three lists, such as 0 or anything above 15,
                // returns Unknown.
                switch (key)
                {
                    case 1:
                    case 2:
                    case 4:
                    case 7:
                    case 11:
                        telephonyNetwork = "2G";
                        break;
                    case 3:
                    case 5:
                    case 6:
                    case 8:
                    case 9:
                    case 10:
                    case 12:
                    case 14:
                    case 15:
                        telephonyNetwork = "3G";
                        break;
                    case 13:
                        telephonyNetwork = "4G";
                        break;
                    default:
                        telephonyNetwork = "Unknown";
                        break;
                }
                return telephonyNetwork;
            }
        }

        /// <summary>
        /// Get device resolution.
        /// </summary>
        /// <returns>Resolution.</returns>
        public static Vector2 Resolution
        {
            get
            {
                // Screen size in pixels, read again on every call.
                return new Vector2(Screen.width, Screen.height);
            }
        }

        // 透過 UUID 取得一組假的 "DeviceId"
        private static string generatedDeviceId
        {
            get
            {
                string playerPreferenceKey = "GeneratedDeviceId";
                string deviceId = PlayerPrefs.GetString(playerPreferenceKey, string.Empty);
                if (string.IsNullOrEmpty(deviceId))
                {
                    Guid guid = Guid.NewGuid();
                    string masterToken = guid.ToString();
                    deviceId = masterToken.Replace("-", string.Empty);
                    deviceId = StringToUTF8(deviceId);
                    PlayerPrefs.SetString(playerPreferenceKey, deviceId);
                    PlayerPrefs.Save();
                }
                return deviceId;
            }
        }

        public static int UDIDType
        {
            get
            {
                // Reports Generated when the Java lookup throws or yields null or an empty string,
                // and Imei otherwise. The result is the enum value cast to int.
                string deviceId = string.Empty;
                try
                {
                    AndroidJavaObject telephony = new AndroidJavaObject("android.telephony.TelephonyManager");
                    deviceId = telephony.Call<string>("getDeviceId");
                    telephony.Dispose();
                }
                catch (System.Exception e)
                {
                    deviceId = string.Empty;
                }

                if (string.IsNullOrEmpty(deviceId))
                {
                    return (int)ArkBasicInfo.DeviceIdType.Generated;
                }
                return (int)ArkBasicInfo.DeviceIdType.Imei;
            }
        }

        /// <summary>
        /// Get device id.
        /// Example: IMEI...
        /// </summary>
        /// <returns>Device ID.</returns>
        public static string DeviceId
        {
            get
            {
                // Uses the Java device id when it is non-empty and otherwise falls back to Unity's
                // SystemInfo.deviceUniqueIdentifier; either value then goes through StringToUTF8.
                string DeviceId = string.Empty;
                try
                {
                    AndroidJavaObject telephony = new AndroidJavaObject("android.telephony.TelephonyManager");
                    DeviceId = telephony.Call<string>("getDeviceId");
                    telephony.Dispose();
                }
                catch (System.Exception e)
                {
                    DeviceId = string.Empty;
                }

                if (string.IsNullOrEmpty(DeviceId))
                {
                    DeviceId = SystemInfo.deviceUniqueIdentifier;
                }
                return StringToUTF8(DeviceId);
            }
        }

        /// <summary>
        /// Get truncated device id to use PlayerPrefs.
        /// Example: Key of login account...
        /// </summary>
        /// <returns>Device ID.</returns>
        public static string GetTruncatedDeviceId(int length)
        {
            // Reads DeviceId again on every call and keeps its last length characters. For
            // example, id "abcdef" with length 4 gives "cdef", while a length larger than the id
            // is cut down and returns the whole id. A negative length makes Substring throw.
            string deviceId = DeviceId;
            if (length > deviceId.Length)
            {
                length = deviceId.Length;
            }
                
            string truncatedDeviceId = deviceId.Substring(deviceId.Length - length, length);
            return truncatedDeviceId;
        }

        /// <summary>
        /// Returns the name of the model of the device.
        /// </summary>
        public static string DeviceModel 
        {
            get {
				return StringToUTF8(SystemInfo.deviceModel.ToString());
			}
        }
            
        /// <summary>
        /// Get mac id.
        /// Example: device unique identifier followed by the MAC address...
        /// </summary>
        /// <returns>Mac ID.</returns>
        public static string MacIDFV
        {
            get
            {
                // Joins Unity's device identifier with the Wi-Fi MAC address when one is found, so
                // "ID" and "MAC" give "IDMAC". If the Wi-Fi service is missing, the address is
                // empty, or a call throws, the identifier is used alone; a null connection info
                // throws on the next Call. Errors are logged, not rethrown.
                string MacIDFV = string.Empty;
                try
                {
                    AndroidJavaObject _info = UnityActivity.Call<AndroidJavaObject>("getSystemService", "wifi");
                    if (_info != null)
                    {
                        AndroidJavaObject _connectInfo = _info.Call<AndroidJavaObject>("getConnectionInfo");
                        MacIDFV = _connectInfo.Call<string>("getMacAddress");
                    }
                }
                catch (System.Exception e)
                {
                    ArkDebug.LogError("ArkUtility.MacIDFV: " + e.ToString());
                    MacIDFV = string.Empty;
                }
                if (string.IsNullOrEmpty(MacIDFV))
                {
                    MacIDFV = SystemInfo.deviceUniqueIdentifier;
                }
                else
                {
                    MacIDFV = SystemInfo.deviceUniqueIdentifier + MacIDFV;
                }
                return StringToUTF8(MacIDFV);
            }
        }

        /// <summary>
        /// Get language settings.
        /// Example: English
        /// </summary>
        /// <returns>Language.</returns>
        public static string Language
        {
            get
            {
                // Produces the enum name of Application.systemLanguage, for example English,
                // passed through StringToUTF8.
                return StringToUTF8(Application.systemLanguage.ToString());
            }
        }

        /// <summary>
        /// Get bundle id of application.
        /// </summary>
        public static string BundleId
        {
            get
            {
                // Returns the package name, or "Unknown" after logging when the Java call throws.
                string bundleId = "Unknown";
                try
                {
                    bundleId = UnityActivity.Call<string>("getPackageName");
                }
                catch (System.Exception e)
                {
                    ArkDebug.LogError("Get bundleId fail: " + e.ToString());
                }
                return bundleId;
            }
        }

        /// <summary>
        /// Create shortcut of application and title.
        /// </summary>
        public static void CreateShortcut(string title, string activityName = "com.dalverex.ArkMainActivity")
        {
            // Calls createShortcut on the current activity with activityName first and title
            // second, the reverse of this method's parameter order. No exception is caught here.
            UnityActivity.Call("createShortcut", activityName, title);
        }
        #endregion

        #region Android Toolbox
        public class AndroidTool
        {
            private static AndroidJavaObject _ToolObj = null;
            /// <summary>
            /// Obtained once from the Java tools class's static getInst and cached for every later
            /// call.
            /// </summary>
            private static AndroidJavaObject ToolObj
            {
                get
                {
                    if (_ToolObj == null)
                    {
                        AndroidJavaClass badgerClass = new AndroidJavaClass("com.dalverex.ArkAndroidUtil.Tools");

                        _ToolObj = badgerClass.CallStatic<AndroidJavaObject>("getInst");
                    }
                    return _ToolObj;
                }
            }
            public static void ArkPatch(string url, string message, bool ishotpachapk = false)
            {
                // Calls the static ArkPatch method on the tool object's Java class with the URL,
                // message and flag. Exceptions are not caught.
                ToolObj.CallStatic("ArkPatch", url, message, ishotpachapk);
            }

            public static string getMetaData(string name)
            {
                // Returns the activity's value for name, or "Unknown" when the call throws. A null
                // name also ends in "Unknown", because name.ToString() throws inside the try.
                string metaDataValue = "Unknown";
                try
                {
                    metaDataValue = UnityActivity.Call<string>("getMetaData", name.ToString());

                    return metaDataValue;
                }
                catch (System.Exception e)
                {
                    ArkDebug.LogError("Get bundleId fail: " + e.ToString());
                }
                return metaDataValue;
            }

            public static int getVersionCode()
            {
                // Returns 0 when the Java call throws, after logging the error.
                int Code = 0;
                try
                {
                    Code = UnityActivity.Call<int>("getPackageVersionCode");

                    return Code;
                }
                catch (System.Exception e)
                {
                    ArkDebug.LogError("Get VersionCode fail: " + e.ToString());
                }
                return Code;
            }

            public static string getVersionName()
            {
                // Returns "Unknown" when the Java call throws, after logging the error.
                string Name = "Unknown";
                try
                {
                    Name = UnityActivity.Call<string>("getPackageVersionName");

                    return Name;
                }
                catch (System.Exception e)
                {
                    ArkDebug.LogError("Get VersionName fail: " + e.ToString());
                }
                return Name;
            }
        }
        #endregion

        #region Ios Toolbox
        public class iOSTool
        {
            /// <summary>
            /// Both iOS getters return "Unknown" on every call.
            /// </summary>
            public static string getBundleVersion()
            {
                string iosVersion = "Unknown";
                return iosVersion;
            }

            public static string getShortBundleVersion()
            {
                string shortBundleVersion = "Unknown";
                return shortBundleVersion;
            }
        }
        #endregion
    }
}

// Stand-in for the game's own Android activity plug-in (the Java methods that AndroidStub calls on
// UnityPlayer.currentActivity): it answers the device facts (language, country, network, screen,
// storage, the link reward and coupon the app was opened with) from its settings and keeps every call it receives
// (analytics events, user id, alias) in Calls. Install registers it with the engine's Java bridge.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Device
{
    public static class AndroidActivity
    {
        public static string Language = "en";
        public static string Country = "US";
        public static string OsVersion = "10";
        public static string DeviceName = "host-device";
        public static string MacAddress = "02:00:00:00:00:00";
        /// <summary>The device is online (getConnectInfo); a test may take it off line.</summary>
        public static bool Connected = true;
        public static long FreeStorage = 8L << 30;
        /// <summary>The link reward id the app was opened with (getSNId), "" for none; the game clears it once used (setSNInit).</summary>
        public static string LinkRewardId = string.Empty;
        /// <summary>The coupon the app was opened with (getCouponData: "limited_times,amount,type,coupon_id"), "" for none;
        /// the game clears it once used (setCouponDataInit).</summary>
        public static string Coupon = string.Empty;

        static readonly List<KeyValuePair<string, object[]>> s_calls = new List<KeyValuePair<string, object[]>>();
        static bool s_installed;

        /// <summary>Every call received, oldest first: method name and arguments.</summary>
        public static List<KeyValuePair<string, object[]>> Calls
        {
            get { lock (s_calls) return new List<KeyValuePair<string, object[]>>(s_calls); }
        }

        public static void Install()
        {
            if (s_installed) return;
            s_installed = true;
            AndroidJavaObject.Register(AndroidJavaObject.ActivityClass, Answer);
        }

        static object Answer(string name, object[] args)
        {
            lock (s_calls) s_calls.Add(new KeyValuePair<string, object[]>(name, args));
            switch (name)
            {
                case "getLanguage": return Language;
                case "getCountry": return Country;
                case "getVersionForOS": return OsVersion;
                case "getDeviceName": return DeviceName;
                case "getMacAddress": return MacAddress;
                case "getVersionName": return Application.version;
                case "getConnectInfo": return "{\"isConnect\":" + (Connected ? "true" : "false") + ",\"isUseWifi\":" + (Connected ? "true" : "false") + "}";
                case "getResolution": return "{\"width\":" + Screen.width + ",\"height\":" + Screen.height + "}";
                case "getCanUseStorageSpace": return FreeStorage.ToString();
                case "getIsInstallToSDCard": return false;
                case "getSNId": return LinkRewardId;
                case "getCouponData": return Coupon;
                case "setSNInit": LinkRewardId = string.Empty; return null;
                case "setCouponDataInit": Coupon = string.Empty; return null;
                case "getRegIdFromGCM":
                case "getPushData":
                case "getMediaSource":
                    return string.Empty;
                default: return null;
            }
        }
    }
}

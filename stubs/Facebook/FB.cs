// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity), written from its callers
// in src/ (Ark/ArkClient, NetworkForLogin, NetworkConnt.FlagsAndConnect/.SocialThirdPartyTicket, SocialFriend,
// FacebookFriendListUI, LogCtrl, Facebook/Unity/Example). Sign-in and the social graph are not
// rebuilt. Init answers at once. A login signs in the local player: the user id, access token
// and name are made once on this device (id and token random, name the device name) and kept
// in PlayerPrefs under "FacebookStandIn.*", so every login answers with the same identity and
// the game's Facebook login goes on to its server; a test's CancelNextLogin makes the next login
// answer as a dialog the player closed. Graph calls answer "me" with that id and name (and the
// birthday a test's SetBirthday gave the player) and any other path with an empty "data" list;
// app requests answer with the recipients that the caller sent; app links answer empty; app
// events are taken and dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IAppLinkResult : IResult { }
    public interface IAccessTokenRefreshResult : IResult { }

    sealed class Result : ILoginResult, IGraphResult, IAppRequestResult, IAppLinkResult, IAccessTokenRefreshResult
    {
        public Result(object raw)
        {
            RawResult = MiniJSON.Json.Serialize(raw);
        }

        public string Error { get; private set; }
        public string RawResult { get; private set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return global::AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        static bool cancelNextLogin;

        /// <summary>For tests only: the player closes the next login dialog; the answer is "cancelled", with no token.</summary>
        public static void CancelNextLogin()
        {
            cancelNextLogin = true;
        }

        /// <summary>For tests only: the local player's birthday, in the Graph API's form MM/DD/YYYY, which "me" answers with.</summary>
        public static void SetBirthday(string birthday)
        {
            PlayerPrefs.SetString("FacebookStandIn.Birthday", birthday);
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (cancelNextLogin)
            {
                cancelNextLogin = false;
                Answer(callback, new Dictionary<string, object> { { "cancelled", true } });
                return;
            }
            var token = new global::AccessToken(LocalPlayer("Token", () => Guid.NewGuid().ToString("N")), LocalPlayer("UserId", NewUserId));
            global::AccessToken.CurrentAccessToken = token;
            Answer(callback, new Dictionary<string, object> { { "user_id", token.UserId }, { "access_token", token.TokenString } });
        }

        public static void LogOut()
        {
            global::AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            if (query.Trim('/') == "me")
            {
                var me = new Dictionary<string, object> { { "id", LocalPlayer("UserId", NewUserId) }, { "name", LocalPlayer("Name", () => SystemInfo.deviceName) } };
                if (PlayerPrefs.HasKey("FacebookStandIn.Birthday")) me["birthday"] = PlayerPrefs.GetString("FacebookStandIn.Birthday");
                Answer(callback, me);
            }
            else
            {
                Answer(callback, new Dictionary<string, object> { { "data", new List<object>() } });
            }
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Answer(callback, new Dictionary<string, object> { { "to", to == null ? new List<string>() : new List<string>(to) } });
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            Answer(callback, new Dictionary<string, object>());
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
            {
                global::AccessToken token = global::AccessToken.CurrentAccessToken;
                Answer(callback, token == null ? new Dictionary<string, object>()
                    : new Dictionary<string, object> { { "user_id", token.UserId }, { "access_token", token.TokenString } });
            }

            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                Answer(callback, new Dictionary<string, object>());
            }
        }

        static void Answer<T>(FacebookDelegate<T> callback, object raw) where T : class, IResult
        {
            if (callback != null) callback(new Result(raw) as T);
        }

        static string NewUserId()
        {
            return new System.Random().NextInt64(100000000000000L, 1000000000000000L).ToString();
        }

        // A value of the local player's identity, made once and kept in PlayerPrefs.
        static string LocalPlayer(string name, Func<string> make)
        {
            string key = "FacebookStandIn." + name;
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetString(key, make());
                PlayerPrefs.Save();
            }
            return PlayerPrefs.GetString(key);
        }
    }
}

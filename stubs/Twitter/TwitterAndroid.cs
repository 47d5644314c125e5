// Stand-in for the Twitter sign-in plug-in the game's SocialFriend answers to (global TwitterAndroid and
// TwitterManager: its tw* handlers take the manager's events). Twitter sign-in is a service that is
// not rebuilt: a login signs in the local player, as the Facebook stand-in does. The user id and
// screen name are made once on this device and kept in PlayerPrefs under "TwitterStandIn.*"; the
// account request (verify_credentials) answers that player; any other request fails. Answers come at
// once, inside the call.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TwitterManager
{
    public static event Action twitterInitializedEvent;
    public static event Action<string> loginSucceededEvent;
    public static event Action<string> loginFailedEvent;
    public static event Action<object> requestDidFinishEvent;
    public static event Action<string> requestDidFailEvent;

    internal static void Initialized() { twitterInitializedEvent?.Invoke(); }
    internal static void LoginSucceeded(string screenName) { loginSucceededEvent?.Invoke(screenName); }
    internal static void RequestFinished(object result) { requestDidFinishEvent?.Invoke(result); }
    internal static void RequestFailed(string error) { requestDidFailEvent?.Invoke(error); }
}

public static class TwitterAndroid
{
    static bool s_loggedIn;

    public static void init(string consumerKey, string consumerSecret)
    {
        TwitterManager.Initialized();
    }

    public static void showLoginDialog()
    {
        s_loggedIn = true;
        TwitterManager.LoginSucceeded(LocalPlayer("ScreenName", () => "tw_" + SystemInfo.deviceName));
    }

    /// <summary>methodType "get" or "post", path as the REST API's (e.g. "/1.1/account/verify_credentials.json").</summary>
    public static void performRequest(string methodType, string path, Dictionary<string, string> parameters)
    {
        if (!s_loggedIn || !path.EndsWith("account/verify_credentials.json"))
        {
            TwitterManager.RequestFailed(s_loggedIn ? "no such request: " + path : "not logged in");
            return;
        }
        TwitterManager.RequestFinished(new Dictionary<string, object>
        {
            { "id_str", LocalPlayer("UserId", () => new System.Random().NextInt64(1000000000L, 10000000000L).ToString()) },
            { "screen_name", LocalPlayer("ScreenName", () => "tw_" + SystemInfo.deviceName) },
            { "profile_image_url", string.Empty },
        });
    }

    static string LocalPlayer(string name, Func<string> make)
    {
        string key = "TwitterStandIn." + name;
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetString(key, make());
            PlayerPrefs.Save();
        }
        return PlayerPrefs.GetString(key);
    }
}

// Stand-in for the Twitter OAuth plug-in (namespace UnityTwitter), written from its caller in
// src/ (Ark/ArkClient.cs). Twitter sign-in is a service that is not rebuilt: every request runs
// as a coroutine step and calls back unsuccessful, so the caller takes its third-party error
// path. The responses carry only what the caller reads.
using System.Collections;

namespace UnityTwitter
{
    public class RequestTokenResponse
    {
        public string Token { get; set; }
    }

    public class AccessTokenResponse
    {
        public string Token { get; set; }
        public string TokenSecret { get; set; }
        public string UserId { get; set; }
        public string ScreenName { get; set; }
    }

    public delegate void RequestTokenCallback(bool success, RequestTokenResponse response);
    public delegate void AccessTokenCallback(bool success, AccessTokenResponse response);
    public delegate void TwitterRequestCallback(bool success, string response);

    public static class API
    {
        public static IEnumerator GetRequestToken(string consumerKey, string consumerSecret, RequestTokenCallback callback, string callbackUrl)
        {
            yield return null;
            callback(false, new RequestTokenResponse());
        }

        public static IEnumerator GetAccessToken(string consumerKey, string consumerSecret, string requestToken, string verifier, AccessTokenCallback callback)
        {
            yield return null;
            callback(false, new AccessTokenResponse());
        }

        public static IEnumerator GetUserInfo(string userId, string consumerKey, string consumerSecret, AccessTokenResponse accessToken, TwitterRequestCallback callback)
        {
            yield return null;
            callback(false, string.Empty);
        }

        public static IEnumerator GetFollowers(string userId, string consumerKey, string consumerSecret, AccessTokenResponse accessToken, TwitterRequestCallback callback)
        {
            yield return null;
            callback(false, string.Empty);
        }

        public static IEnumerator GetFriends(string userId, string consumerKey, string consumerSecret, AccessTokenResponse accessToken, TwitterRequestCallback callback)
        {
            yield return null;
            callback(false, string.Empty);
        }
    }
}

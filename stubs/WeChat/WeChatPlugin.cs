// Stand-in for the WeChat sign-in plug-in (global WeChatPlugin), written from its caller in
// src/ (SocialFriend). WeChat sign-in is a service that is not rebuilt: each request answers at
// once through WechatRequestFinished with status 0 (failed) and the reason, which the caller
// handles as a failed WeChat login.
using System;

public class WeChatPlugin
{
    /// <summary>status 1: success, result is the URL to fetch the token from; status 0: failure,
    /// result is the reason.</summary>
    public static event Action<int, string> WechatRequestFinished;

    public void GetToken(string appId, string appSecret, int timeoutMilliseconds)
    {
        Finish("WeChat sign-in is not available");
    }

    public void CheckToken(string accessToken, string openId)
    {
        Finish("WeChat sign-in is not available");
    }

    static void Finish(string reason)
    {
        WechatRequestFinished?.Invoke(0, reason);
    }
}

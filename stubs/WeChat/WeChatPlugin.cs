// Stand-in for the WeChat sign-in plug-in (global WeChatPlugin), written from its caller in
// src/ (SocialFriend). WeChat sign-in is a service that is not rebuilt: it signs in the local
// player, as the Facebook stand-in does. The open id and access token are made once on this
// device and kept in PlayerPrefs under "WeChatStandIn.*". Each request answers at once through
// WechatRequestFinished with status 1 and the address of the service's answer, which the caller
// fetches: a file written under the cache folder (the token request: access_token, refresh_token
// and openid, or the service's error when a test's RefuseNextToken refused it; the token check:
// errcode 0).
using System;
using System.IO;
using UnityEngine;

public class WeChatPlugin
{
    /// <summary>status 1: success, result is the URL to fetch the answer from; status 0: failure,
    /// result is the reason.</summary>
    public static event Action<int, string> WechatRequestFinished;

    static bool refuseNextToken;

    /// <summary>For tests only: the service answers the next token request with an error and no token.</summary>
    public static void RefuseNextToken()
    {
        refuseNextToken = true;
    }

    public void GetToken(string appId, string appSecret, int timeoutMilliseconds)
    {
        if (refuseNextToken)
        {
            refuseNextToken = false;
            Finish(Answer("wechat_token.json", "{\"errcode\":40029,\"errmsg\":\"invalid code\"}"));
            return;
        }
        string answer = MiniJSON.Json.Serialize(new System.Collections.Generic.Dictionary<string, object>
        {
            { "access_token", LocalPlayer("Token") },
            { "refresh_token", LocalPlayer("RefreshToken") },
            { "openid", LocalPlayer("OpenId") },
        });
        Finish(Answer("wechat_token.json", answer));
    }

    public void CheckToken(string accessToken, string openId)
    {
        bool valid = accessToken == LocalPlayer("Token") && openId == LocalPlayer("OpenId");
        Finish(Answer("wechat_check.json", valid ? "{\"errcode\":0,\"errmsg\":\"ok\"}" : "{\"errcode\":40001,\"errmsg\":\"invalid credential\"}"));
    }

    static string LocalPlayer(string name)
    {
        string key = "WeChatStandIn." + name;
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetString(key, Guid.NewGuid().ToString("N"));
            PlayerPrefs.Save();
        }
        return PlayerPrefs.GetString(key);
    }

    /// <summary>The service's answer as a file the caller fetches; its file:// address.</summary>
    static string Answer(string file, string text)
    {
        string path = Path.Combine(Application.temporaryCachePath, file);
        File.WriteAllText(path, text);
        return new Uri(path).AbsoluteUri;
    }

    static void Finish(string url)
    {
        WechatRequestFinished?.Invoke(1, url);
    }
}

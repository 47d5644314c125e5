// Stand-in for the native web-view plug-in's C# face (global NativeWebView), written from its caller in
// src/ (WebWindowMsg.cs). No page is rendered: ShowWebView records the address and reports at once, by
// message to the named game object, as the native view does when the player closes the page.
using System.Collections.Generic;
using UnityEngine;

public class NativeWebView
{
    /// <summary>Every address shown so far, oldest first.</summary>
    public static readonly List<string> ShownUrls = new List<string>();

    bool m_bJavaScripts;

    public void SetEnableJavaScripts_View0(bool bEnable)
    {
        m_bJavaScripts = bEnable;
    }

    public void ShowWebView(string url, string gameObjectName, string callbackMethod, string userId)
    {
        lock (ShownUrls) ShownUrls.Add(url);
        Debug.Log("NativeWebView: " + url + (m_bJavaScripts ? " (scripts on)" : string.Empty));
        GameObject go = GameObject.Find(gameObjectName);
        if (go != null)
            go.SendMessage(callbackMethod, "closed", SendMessageOptions.DontRequireReceiver);
    }
}

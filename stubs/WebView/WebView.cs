// Stand-in for the web view plug-in (namespace Kogarasi.WebView), written from its caller in
// src/ (Ark/ArkWebview.cs). No page is rendered: loading a URL records it and reports
// onLoadStart and then onLoadFinish, as the native view does, by message to the game object
// named in Init (its receiver dispatches ark:// URLs). Data, scripts, margins, visibility and
// colour have nothing to show on and are dropped.
using System.Collections.Generic;
using UnityEngine;

namespace Kogarasi.WebView
{
    public interface IWebView
    {
        void Init(string name);
        void Term();
        void LoadURL(string url, string onClosePressedUrl);
        void LoadData(string data);
        void EvaluateJS(string js);
        void SetMargins(int left, int top, int right, int bottom);
        void SetVisibility(bool state);
        void SetBackgroundColor(string color);
    }

    public interface IWebViewCallback
    {
        void onLoadStart(string url);
        void onLoadFinish(string url);
        void onLoadFail(string url);
    }

    public class WebViewAndroid : IWebView
    {
        string receiverName;

        /// <summary>Every URL loaded, in order.</summary>
        public readonly List<string> LoadedUrls = new List<string>();

        public void Init(string name)
        {
            receiverName = name;
        }

        public void Term()
        {
            receiverName = null;
        }

        public void LoadURL(string url, string onClosePressedUrl)
        {
            LoadedUrls.Add(url);
            Report("onLoadStart", url);
            Report("onLoadFinish", url);
        }

        public void LoadData(string data) { }

        public void EvaluateJS(string js) { }

        public void SetMargins(int left, int top, int right, int bottom) { }

        public void SetVisibility(bool state) { }

        public void SetBackgroundColor(string color) { }

        void Report(string method, string url)
        {
            if (receiverName == null) return;
            GameObject receiver = GameObject.Find(receiverName);
            if (receiver != null) receiver.SendMessage(method, url, SendMessageOptions.DontRequireReceiver);
        }
    }
}

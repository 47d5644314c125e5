using Kogarasi.WebView;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ark
{
    public class ArkWebview
    {
        private class WebviewMonitor : ArkSingletonBehavior<ArkWebview.WebviewMonitor>
        {
            /// <summary>
            /// Scheme that marks URLs carrying commands for the game rather than pages. The
            /// dispatcher name starts right after it, at index 6.
            /// </summary>
            private const string arkPrefix = "ark://";

            public virtual void JsCallback(string result)
            {
                string text = "JsCallback: "
                    + result;
                ArkDebug.Log(text);
                // Passes the string on unchanged; decoding is left to ArkWebview.JsCallback.
                ArkWebview.Inst.JsCallback(result);
            }

            public virtual void onLoadStart(string url)
            {
                string text = "onLoadStart, url: "
                    + url;
                ArkDebug.Log(text);
                if (url.StartsWith(arkPrefix))
                {
                    ArkWebview.Inst.Hide(true);
                    int num = url.IndexOf("/", arkPrefix.Length);
                    if (num == -1)
                    {
                        return;
                    }

                    if (num < arkPrefix.Length)
                    {
                        ArkDebug.Log("Invalid ark url: " + url);
                        return;
                    }

                    string ind = url.Substring(arkPrefix.Length, num - arkPrefix.Length);
                    ArkDebug.Log("dispatcher: " + ind);
                    if (ArkWebview.Inst.ArkUrlCallbacks.ContainsKey(ind))
                    {
                        ArkWebview.Inst.ArkUrlCallbacks[ind].Invoke(url.Substring(num + 1));
                    }
                    else
                    {
                        ArkDebug.Log("Invalid ark url dispatcher: " + ind);
                    }
                }
                else
                {
                    // about:blank is what SetVisibility(false) loads, so it is kept away from
                    // LoadCallback here and in the two handlers below.
                    if (url == "about:blank")
                    {
                        return;
                    }

                    if (ArkWebview.Inst.LoadCallback != null)
                    {
                        ArkWebview.Inst.LoadCallback.onLoadStart(url);
                    }
                }
            }

            public virtual void onLoadFinish(string url)
            {
                if (url == "about:blank" || url.StartsWith(arkPrefix))
                {
                    return;
                }

                if (ArkWebview.Inst.LoadCallback != null)
                {
                    ArkWebview.Inst.LoadCallback.onLoadFinish(url);
                }
            }

            public virtual void onLoadFail(string url)
            {
                if (url == "about:blank" || url.StartsWith(arkPrefix))
                {
                    return;
                }

                if (ArkWebview.Inst.LoadCallback != null)
                {
                    ArkWebview.Inst.LoadCallback.onLoadFail(url);
                }
            }
        }

        /// <summary>
        /// Receives the parsed message and the decoded text. JSON is null when JsCallback hit an
        /// exception; rawData is then the decoded text, or the original string if it would not
        /// decode.
        /// </summary>
        public delegate void WebviewJsCallback(JSON webData, string rawData);

        /// <summary>
        /// Static, so it is shared by every ArkWebview object; Inst creates it and Dispose clears
        /// it.
        /// </summary>
        protected static IWebView webview = null;
        public Dictionary<string, Action<string>> ArkUrlCallbacks = new Dictionary<string, Action<string>>();
        public IWebViewCallback LoadCallback;

        private static ArkWebview inst;

        public ArkWebview.WebviewJsCallback GameJsCallback;

        /// <summary>
        /// Last visibility passed to SetVisibility; it is not read back from the native view.
        /// </summary>
        private bool showing;

        public static ArkWebview Inst
        {
            get
            {
                // First access builds the object, the monitor component and the native view, then
                // calls Init with the name of the ArkObject root that holds the monitor. Dispose
                // clears webview but not inst, so later reads of Inst do not build a new view.
                if (ArkWebview.inst == null)
                {
                    ArkWebview.inst = new ArkWebview();
                    ArkSingletonBehavior<ArkWebview.WebviewMonitor>.EnsureExist();
                    ArkWebview.webview = new WebViewAndroid();
                    ArkWebview.webview.Init("ArkObject");
                }
                return ArkWebview.inst;
            }
        }

        public void JsCallback(string encodedMsg)
        {
            try
            {
                // Decodes Base64 into UTF-8 text. A message that decodes to ArkClose hides the
                // view and, if a game callback is set, reaches it as JSON holding ArkClose =
                // ArkClose; any other text is given to the callback by assigning it to
                // JSON.serialized.
                string text = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(encodedMsg));
                if (text.CompareTo("ArkClose") == 0)
                {
                    this.Hide(true);
                }
                if (ArkWebview.Inst.GameJsCallback != null)
                {
                    JSON jSON = new JSON();
                    if (text != "ArkClose")
                    {
                        jSON.serialized = text;
                    }
                    else
                    {
                        jSON["ArkClose"] = "ArkClose";
                    }
                    this.GameJsCallback(jSON, text);
                }
            }
            catch
            {
                // Any exception in the block above ends here, for example bad Base64, an error
                // while setting serialized, or one thrown by the game callback. The callback is
                // then called with null JSON and the decoded text, or with encodedMsg when it will
                // not decode.
                if (ArkWebview.Inst.GameJsCallback != null)
                {
                    string text2 = null;
                    try
                    {
                        text2 = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(encodedMsg));
                    }
                    catch (Exception ex)
                    {
                        ArkDebug.Log(ex.ToString());
                        text2 = encodedMsg;
                    }
                    finally
                    {
                        this.GameJsCallback(null, text2);
                    }
                }
            }
        }

        public void Dispose()
        {
            // Afterwards every method that uses the static webview has no view to call, because
            // Inst keeps its existing object and does not build another.
            ArkWebview.webview.Term();
            ArkWebview.webview = null;
        }

        public void SetMargins(int left, int top, int right, int bottom)
        {
            ArkWebview.webview.SetMargins(left, top, right, bottom);
        }

        public void SetVisibility(bool state, bool loadBlankOnHide = true)
        {
            // Hiding also loads about:blank, which clears the page; the monitor ignores that URL,
            // so LoadCallback never sees it.
            ArkWebview.webview.SetVisibility(state);
            this.showing = state;
            if (!state)
            {
                ArkWebview.webview.LoadURL("about:blank", "ark://");
            }
        }

        public bool Enable
        {
            get
            {
                return this.showing;
            }
            set
            {
                this.SetVisibility(value, true);
            }
        }

        public void Show()
        {
            this.SetVisibility(true, true);
        }

        public void Hide(bool loadBlankOnHide = true)
        {
            this.SetVisibility(false, loadBlankOnHide);
        }

        public void LoadUrl(string url, ArkWebview.WebviewJsCallback webviewCallback = null, string onClosePressedUrl = "ark://")
        {
            if (webviewCallback != null)
            {
                this.GameJsCallback = webviewCallback;
            }
            ArkWebview.webview.LoadURL(url, onClosePressedUrl);
        }

        public void LoadData(string data, ArkWebview.WebviewJsCallback webviewCallback = null)
        {
            if (webviewCallback != null)
            {
                this.GameJsCallback = webviewCallback;
            }
            ArkWebview.webview.LoadData(data);
        }

        public void EvaluateJS(string js)
        {
            ArkWebview.webview.EvaluateJS(js);
        }

        public void SetBackgroundColor(string color)
        {
            ArkWebview.webview.SetBackgroundColor(color);
        }

        public void LoadBoard(string frontendUrl, ArkWebview.WebviewJsCallback webviewCallback = null, Dictionary<string, object> param = null)
        {
            // Builds frontendUrl + "Board/act/web" + an optional query, adding a missing trailing
            // slash first; "base" with {a: 1} gives "base/Board/act/web?a=1".
            if (!frontendUrl.EndsWith("/"))
            {
                frontendUrl += "/";
            }
            if (webviewCallback != null)
            {
                this.GameJsCallback = webviewCallback;
            }
            this.GameJsCallback = webviewCallback;
            string str = string.Empty;
            if (param != null)
            {
                str = "?" + DictionaryToUrlString(param);
            }
            ArkWebview.webview.LoadURL(frontendUrl + "Board/act/web" + str, "ark://");
        }

        public void LoadGift(string frontendUrl, string arkId, string arkToken, ArkWebview.WebviewJsCallback webviewCallback = null, bool showBackBtn = false)
        {
            // The id and token are sent in the Base64 path segment. When showBackBtn is false,
            // disableGoPayment=true is also added as a query parameter.
            JSON jSON = new JSON();
            jSON["ark_id"] = arkId;
            jSON["ark_token"] = arkToken;
            Dictionary<string, object> dictionary = null;
            if (!showBackBtn)
            {
                dictionary = new Dictionary<string, object>
                {
                    {
                        "disableGoPayment",
                        "true"
                    }
                };
            }
            this.LoadEncodedUrl(frontendUrl, "Gift/Reward/", jSON, webviewCallback, dictionary);
        }

        public void LoadTimeLimitedEvent(string frontendUrl, string arkId, string arkToken, ArkWebview.WebviewJsCallback webviewCallback = null)
        {
            JSON jSON = new JSON();
            jSON["ark_id"] = arkId;
            jSON["ark_token"] = arkToken;
            this.LoadEncodedUrl(frontendUrl, "SignIn/limit/", jSON, webviewCallback, null);
        }

        public void Load7DaySignIn(string frontendUrl, string arkId, string arkToken, ArkWebview.WebviewJsCallback webviewCallback = null)
        {
            JSON jSON = new JSON();
            jSON["ark_id"] = arkId;
            jSON["ark_token"] = arkToken;
            this.LoadEncodedUrl(frontendUrl, "SignIn/7/", jSON, webviewCallback, null);
        }

        public void LoadWebPay(string frontendUrl, string arkId, string arkToken, ArkWebview.WebviewJsCallback webviewCallback = null, JSON extraData = null)
        {
            JSON jSON = new JSON();
            // This page takes the keys uid and token rather than ark_id and ark_token.
            jSON["uid"] = arkId;
            jSON["token"] = arkToken;
            Dictionary<string, object> dictionary = null;
            if (extraData != null)
            {
                // extraData is Base64 encoded and then URL-escaped, so '+', '/' and '=' reach the
                // query string escaped.
                dictionary = new Dictionary<string, object>
                {
                    {
                        "extra_data",
                        Uri.EscapeDataString(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(extraData.serialized)))
                    }
                };
            }
            this.LoadEncodedUrl(frontendUrl, "Pay/cashflow/autologin/", jSON, webviewCallback, dictionary);
        }

        public void LoadEncodedUrl(string frontendUrl, string plainPath, JSON dataToEncode, ArkWebview.WebviewJsCallback webviewCallback = null, Dictionary<string, object> extraParam = null)
        {
            // Adds a missing trailing slash to both parts, then appends Base64 of the JSON text
            // and an optional query. For example, "base", "SignIn/7" and extra {k: v} give
            // "base/SignIn/7/<Base64>?k=v".
            if (!frontendUrl.EndsWith("/"))
            {
                frontendUrl += "/";
            }
            if (!plainPath.EndsWith("/"))
            {
                plainPath += "/";
            }
            string text = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(dataToEncode.serialized));
            ArkDebug.Log("LoadEncodedUrl: " + frontendUrl + plainPath + text);
            if (webviewCallback != null)
            {
                this.GameJsCallback = webviewCallback;
            }
            string text2 = string.Empty;
            if (extraParam != null)
            {
                text2 = "?" + DictionaryToUrlString(extraParam);
                ArkDebug.Log("LoadEncodedUrl: " + frontendUrl + plainPath + text + text2);
            }
            ArkWebview.webview.LoadURL(frontendUrl + plainPath + text + text2, "ark://");
        }

        public void LoadWithActivity(string url, string urlOnBackPressed = "", string data = null)
        {
            // Passes url, data and urlOnBackPressed to the activity's openWebviewActivity in that
            // order, which differs from this method's parameter order; data may be null. This
            // opens a separate activity and does not touch the static webview.
            ArkUtility.UnityActivity.Call("openWebviewActivity", new object[]
            {
                url,
                data,
                urlOnBackPressed
            });
        }

        /// <summary>
        /// Joins key=value pairs with &amp; in the dictionary's enumeration order and does no URL
        /// escaping, so values must arrive already escaped, as LoadWebPay does for extra_data. {a:
        /// 1, b: x} gives "a=1&amp;b=x", an empty dictionary gives an empty string, and a null
        /// value throws on ToString.
        /// </summary>
        public static string DictionaryToUrlString(Dictionary<string, object> dict)
        {
            string[] array = new string[dict.Count];
            int num = 0;
            foreach(KeyValuePair<string, object> keyValuePair in dict)
            {
                array[num] = keyValuePair.Key + "=" + keyValuePair.Value.ToString();
                num++;
            }
            return string.Join("&", array);
        }
    }
}

// Stand-in for the Android store plug-ins that Ark/ArkPay.cs reaches through the engine's Java
// bridge (AndroidJavaClass by class name, then Call by method name): Google Play billing,
// AliPay and WeChat pay, and the activity's web page (web pay). Billing is not rebuilt. Each
// plug-in answers the way the Java side does, by message to the ArkObject game object (ArkPay's
// and ArkWebview's monitors): init succeeds, the product details query finds none, and every
// purchase fails as cancelled by the user, so nothing is ever paid; a web page opened on the
// activity is left at once with the back key, which loads the page's back URL (for web pay
// "ark://AppWebBuy/cancel"). Only a test's own call to SetNextPurchasePaid makes the next store
// purchase succeed, with the receipt that the test gives. Answers are delivered at once, inside
// the call. Install registers the handlers with the engine's Java bridge (AndroidJavaObject.Register).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Billing
{
    public static class StorePlugins
    {
        public const string GooglePlayClass = "com.dalverex.GooglePlayIAP.GooglePlayIAPPlugin";
        public const string AliPayClass = "com.dalverex.AliPay.AliPayPlugin";
        public const string WeChatPayClass = "com.dalverex.WeChat.WeChatPlugin";
        const string Receiver = "ArkObject";

        static string nextReceipt;

        /// <summary>For tests only: the next purchase succeeds with this receipt (JSON text).</summary>
        public static void SetNextPurchasePaid(string receiptJson)
        {
            nextReceipt = receiptJson;
        }

        static bool installed;

        /// <summary>Registers the plug-ins with the engine's Java bridge, once; called at start.</summary>
        public static void Install()
        {
            if (installed) return;
            installed = true;
            AndroidJavaObject.Register(GooglePlayClass, GooglePlay);
            AndroidJavaObject.Register(AliPayClass, AliPay);
            AndroidJavaObject.Register(WeChatPayClass, WeChatPay);
            AndroidJavaObject.Register(AndroidJavaObject.ActivityClass, Activity);
        }

        // openWebviewActivity(url, data, urlOnBackPressed): the user backs out, so the page reports its back URL.
        static object Activity(string method, object[] args)
        {
            if (method == "openWebviewActivity" && args.Length > 2 && args[2] is string back && back.Length > 0)
                Send("onLoadStart", back);
            return null;
        }

        static object GooglePlay(string method, object[] args)
        {
            switch (method)
            {
                case "getInst": return new AndroidJavaObject(GooglePlayClass);
                case "initGooglePlayIAP": Send("InitCallback", Ok()); break;
                case "GetSkuDetail": Send("GetSkuDetailCallback", string.Empty); break;
                case "googlePlayGetOwnPurchaseQuery":
                    Send("GetOwnPurchaseCallback", Text(new Dictionary<string, object> { { "havepurchased", new List<object>() } }));
                    break;
                case "googlePlayConsumeRequest":
                    Send("ConsumeCallback", Text(new Dictionary<string, object> { { "code", 0 }, { "msg", "consumed" } }));
                    break;
                case "googlePlayPurchaseRequest":
                    string receipt = TakeReceipt();
                    if (receipt != null) Send("CheckPurchase", receipt);
                    else Send("PurchaseRequestFailed", Cancelled("GooglePlay", -1005));
                    break;
            }
            return null;
        }

        static object AliPay(string method, object[] args)
        {
            switch (method)
            {
                case "getInst": return new AndroidJavaObject(AliPayClass);
                case "initAliPay": Send("AliPayInitCallback", Ok()); break;
                case "aliPayPurchaseRequest":
                    string receipt = TakeReceipt();
                    if (receipt != null) Send("AliPayPurchaseSuccessful", receipt);
                    else Send("AliPayPurchaseFailed", Cancelled("AliPay", 6001));
                    break;
            }
            return null;
        }

        static object WeChatPay(string method, object[] args)
        {
            switch (method)
            {
                case "getInst": return new AndroidJavaObject(WeChatPayClass);
                case "initWeChat": Send("WeChatInitCallback", Ok()); break;
                case "WeChatPurchaseRequest":
                    string receipt = TakeReceipt();
                    if (receipt != null) Send("WeChatPurchaseSuccessCallback", receipt);
                    else Send("WeChatPurchaseFailCallback", Cancelled("WeChat", -2));
                    break;
            }
            return null;
        }

        static string TakeReceipt()
        {
            string receipt = nextReceipt;
            nextReceipt = null;
            return receipt;
        }

        static string Ok()
        {
            return Text(new Dictionary<string, object> { { "Code", 0 }, { "Msg", "ok" } });
        }

        static string Cancelled(string payType, int code)
        {
            return Text(new Dictionary<string, object> { { "pay_type", payType }, { "code", code }, { "msg", "cancelled by the user" } });
        }

        static string Text(object value)
        {
            return MiniJSON.Json.Serialize(value);
        }

        static void Send(string method, string message)
        {
            GameObject receiver = GameObject.Find(Receiver);
            if (receiver != null) receiver.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
        }
    }
}

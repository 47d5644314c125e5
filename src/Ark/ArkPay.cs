/*
 * Routes in-app payments to a single store backend chosen by name and funnels every result back to
 * the game through three static events. Init picks the backend from the "pay_type" field and
 * remembers it, so Consume and GetItemDetail act on it later. Each backend wraps an Android plugin
 * object, and the plugin replies through a per-backend monitor behaviour that forwards into that
 * backend's singleton. The backend then reports back to ArkPay.initCallback, payCallback_Verify or
 * getItemDetailCallback. Web payments go through an in-app webview instead. Two PlayerPrefs-backed
 * stores keep pending store orders and purchase receipts across sessions.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Ark
{
	/// <summary>
	/// Lazily created singleton reached through Inst; its nested backend classes call its private
	/// callback methods directly.
	/// </summary>
	public class ArkPay
	{		
		
		/// <summary>
		/// Values are matched by name: Init and Buy turn a string such as "GooglePlay" into a
		/// member with Enum.Parse, so the text must equal a member name exactly.
		/// </summary>
		public enum PayType
		{
			Test,
			GooglePlay,
			AppStore,
			Web_AliPayWap,
			Web_PayPal,
			WeChat,
			AliPay,
			Tencent
		}
		
		public enum VerifyMode
		{
			/// <summary>
			/// Enable verification. Recommended in publish time.
			/// </summary>
			Verify,
			
			/// <summary>
			/// Skip some verification. ex: 
			/// Google & MyCard allow useing 123 credit card.
			/// MyCard allwo virtual account without charge.
			/// </summary>
			Test,
		}

		#region PayCallback
		
		/// <summary>
		/// Raised with 0 when a backend finished initialising and 1 when it failed, together with
		/// that backend's raw result text (empty for web payments).
		/// </summary>
		public static event Action<int,string> GamePayInitCallbackEvent;
		
		/// <summary>
		/// Raised for every purchase outcome: 0 for success, 1 for failure, with the backend's
		/// result parsed as JSON.
		/// </summary>
		public static event Action<int,JSON> GamePayResultEvent_Verify;
		
		/// <summary>
		/// Raised after GetItemDetail completes, passing the shared ItemDetails dictionary itself
		/// rather than a copy.
		/// </summary>
		public static event Action<bool, Dictionary<string,ItemDetail>> GameItemDetailCallbackEvent;
		
		#endregion /PayCallback
		
		private static ArkPay inst = null;
		public static ArkPay Inst
		{
			
			get { 
				if(inst == null) {
					inst = new ArkPay();
					
				}
				return inst; 
			}
		}
		
		/// <summary>
		/// Keyed by the game's product id, not the store id; cleared by GetItemDetail before each
		/// query and filled by the Google Play sku-detail callback.
		/// </summary>
		public Dictionary<string,ItemDetail> ItemDetails = new Dictionary<string, ItemDetail>();
		
		

		
		private AndroidJavaObject _unityJavaClass;
		/// <summary>
		/// Cached handle to the Unity player Java class, created on first access.
		/// </summary>
		public AndroidJavaObject unityJavaClass
		{
			get
			{
				if(_unityJavaClass == null) {
					_unityJavaClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				}
				return _unityJavaClass;
			}
		}
		
		private AndroidJavaObject unityJavaObject;
		/// <summary>
		/// Cached current Android activity, read once from the player class's static
		/// currentActivity field; GooglePlay.GetSkuDetail uses it to reach the UI thread.
		/// </summary>
		public AndroidJavaObject UnityJavaObject
		{
			get
			{ 
				if(unityJavaObject == null) {
					unityJavaObject =unityJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
				}
				return unityJavaObject;
			}
		}
		
		/// <summary>
		/// Set only by Init; Consume and GetItemDetail switch on it, so they act on the backend
		/// from the most recent Init.
		/// </summary>
		private PayType payType;
		/// <summary>
		/// Enum.Parse throws if "pay_type" is not a member name. Both web types share WebPay; the
		/// three native backends also get a debug flag that is true only in VerifyMode.Test. Test,
		/// AppStore and Tencent fall to the default branch, which only logs.
		/// </summary>
		public void Init(VerifyMode verifyMode, JSON payData)
		{
			PayType pt = (PayType)Enum.Parse(typeof(PayType), payData.ToString("pay_type"));
			payType = pt;
			switch(pt) {
			case PayType.Web_AliPayWap: 
			case PayType.Web_PayPal:
				WebPay.Inst.Init(payData);
				break;
			case PayType.GooglePlay:
				GooglePlay.Inst.Init(payData, verifyMode == VerifyMode.Test);
				break;
			case PayType.AliPay:
				AliPay.Inst.Init(payData, verifyMode == VerifyMode.Test);
				break;
			case PayType.WeChat:
				WeChat.Inst.Init(payData, verifyMode == VerifyMode.Test);
				break;
			default:
				ArkDebug.LogError("Unknown payType: " + pt.ToString());
				break;
			}
		}
		
		/// <summary>
		/// Shared exit point for every backend's init result; with no subscriber the result is
		/// silently dropped.
		/// </summary>
		private void initCallback(int code, string result)
		{
			if(GamePayInitCallbackEvent != null) {							
				GamePayInitCallbackEvent(code, result);
			}
		}
		
		/// <summary>
		/// Takes the pay type per call instead of using the stored payType. Only orderinfo reaches
		/// AliPay, and only productId, purchase_id, prepay_id and signJSON reach WeChat; web types
		/// land in the default branch because web purchases go through WebBuy.
		/// </summary>
		public void Buy(string pay_type, string productId, string purchase_id = "", string prepay_id = "", string orderinfo = "", JSON signJSON = null)
		{
			PayType pt = (PayType)Enum.Parse(typeof(PayType), pay_type);
			switch(pt) {
			case PayType.GooglePlay:
				GooglePlay.Inst.Buy(productId);
				break;
			case PayType.AliPay:
				AliPay.Inst.Buy(orderinfo);
				break;
			case PayType.WeChat:
				WeChat.Inst.Buy(productId,purchase_id,prepay_id, signJSON);
				break;
			default:
				ArkDebug.LogError("Unknown payType: " + pt.ToString());
				break;
			}
		}
		
		/// <summary>
		/// Status is 0 with productInfo set on success, 1 on failure, 2 on cancel and 999 on an
		/// unrecognised reply.
		/// </summary>
		public delegate void ArkWebPayCallback(int status, JSON productInfo, string errorMsg);
		public void WebBuy(string htmlData, ArkWebPayCallback callback)
		{
			WebPay.Inst.Buy(htmlData, callback);
		}
		
		/// <summary>
		/// Both branches hand the raw info to the game as JSON. On failure, a Google Play result
		/// with Code -1012 also clears GooglePlay's inited flag, so later Buy calls throw until
		/// Init runs again. A missing subscriber is logged as an error rather than thrown.
		/// </summary>
		private void payCallback_Verify(int status, string info)
		{
			JSON resultJSON = new JSON();
			if(status == 0) {
				resultJSON.serialized = info;
			} else {
				resultJSON.serialized = info;
				switch(resultJSON.ToString("pay_type")) {
				case "GooglePlay":
					if(resultJSON.ToInt("Code") == -1012) {
						GooglePlay.Inst.inited = false;
					}
					break;
				}
			}
			
			if(GamePayResultEvent_Verify != null) {
				GamePayResultEvent_Verify(status, resultJSON);
			} else {
				ArkDebug.LogError("[ArkPay] 'GamePayResultEvent_Verify' callback function is required!");
			}
			
			ArkDebug.Log("[ArkPay] PayCallback_Verify: " + status + "," + resultJSON);
		}

		
		public class WebPay
		{
			public bool Inited {get; private set;}
			
			private static WebPay inst = null;
			public static WebPay Inst
			{
				get {
					if(inst == null) {
						inst = new WebPay();
					}
					return inst;
				}
			}
			
			const string AppWebPayDispatcher = "AppWebBuy";
			
			private JSON payData;
			/// <summary>
			/// Keeps its own copy of payData by re-parsing its serialized text and reports success
			/// at once, since there is no plugin to wait for.
			/// </summary>
			public void Init(JSON payData)
			{
				this.payData = new JSON();
				this.payData.serialized = payData.serialized;
				Inited = true;
				ArkPay.Inst.initCallback(0, string.Empty);
			}
			
			
			/// <summary>
			/// The webview reports back with a URL under the AppWebBuy key whose remainder is
			/// "cancel", "failed/&lt;message&gt;" or "result/&lt;Base64 JSON&gt;". A handler is
			/// registered only when none is pending under that key, and it removes itself on first
			/// use so the next Buy can register afresh.
			/// </summary>
			public void Buy(string encodedHtmlData,  ArkWebPayCallback callback)
			{

				if(!Inited) {
					throw new ArkException("WebAliPayWap is not inited!");
				}
				
				// init url dispatcher for closing webview
				if(ArkWebview.Inst.ArkUrlCallbacks.ContainsKey(AppWebPayDispatcher) == false) {
					ArkWebview.Inst.ArkUrlCallbacks.Add(AppWebPayDispatcher, delegate(string result) {
						ArkWebview.Inst.ArkUrlCallbacks.Remove(AppWebPayDispatcher); // remove callback in main thread
						
						ArkDebug.Log("appWebBuyCallback: " + result);
						// Splitting into at most two parts keeps everything after the first '/'
						// together. For example, "failed/card declined" gives "failed" and "card
						// declined".
						string[] split = result.Split(new char[] {'/'}, 2);
						switch(split[0]) {
						case "cancel":
							callback(2, null, "User canceled");
							break;
							
						case "failed":
							callback(1, null, split[1]);
							break;
							
						case "result":
							// The split stops at the first '/', so split[1] holds the whole
							// Base64 payload, including any '/' it contains.
							string decodedResult = Encoding.UTF8.GetString(Convert.FromBase64String(split[1]));
							JSON productJSON = new JSON();
							productJSON.serialized = decodedResult;
							callback(0, productJSON, string.Empty);
							break;
						default:
							ArkDebug.LogError("appWebBuy Unknown result:" + split[0]);
							callback(999, null, result);
							break;
						}
					});
				}
				
				// The HTML arrives Base64-encoded in UTF-8; Convert.FromBase64String throws on
				// malformed input before the webview opens.
				string htmlData = Encoding.UTF8.GetString(Convert.FromBase64String(encodedHtmlData));
				ArkDebug.Log("htmlData: " + htmlData);
				
				// The second argument is the dispatcher URL ending in "/cancel", which the handler
				// above maps to status 2.
				ArkWebview.Inst.LoadWithActivity(null, "ark://" + AppWebPayDispatcher + "/cancel", htmlData);
			}
		}
		
		#region GooglePlay
		
		/// <summary>
		/// Google Play billing through an Android plugin. The game's product ids map to store skus
		/// through products.&lt;productId&gt;.pay_id in payData, and every plugin reply enters
		/// through GooglePlayMonitor.
		/// </summary>
		public class GooglePlay
		{
			/// <summary>
			/// Public and writable because payCallback_Verify clears it on error -1012; Buy and
			/// GetSkuDetail require it to be true.
			/// </summary>
			public bool inited;
			public bool Inited {
				get { return inited; }
			}
			
			public delegate void GoogleConsumeCallbackEvent(int code, string msg);
			public delegate void GoogleHasPurchasedEvent(string result);
			/// <summary>
			/// Holds one pending callback; each GetOwnPurchaseRequest replaces it.
			/// </summary>
			private GoogleHasPurchasedEvent GameGetOwnPurchaseCallbackEvent;
			public GoogleConsumeCallbackEvent GameConsumeCallbackEvent;
			
			private static GooglePlay inst = null;
			public static GooglePlay Inst
			{
				
				get { 
					if(inst == null) {
						inst = new GooglePlay();
						
					}
					return inst; 
				}
			}
			
			private AndroidJavaClass _javaClass;
			private AndroidJavaClass javaClass
			{
				get { 
					if(_javaClass == null) {
						_javaClass = new AndroidJavaClass ("com.dalverex.GooglePlayIAP.GooglePlayIAPPlugin");
					}
					return _javaClass; 
				}
			}
			
			private AndroidJavaObject _javaObj;
			private AndroidJavaObject javaObj
			{
				get { 
					if(_javaObj == null) {
						_javaObj = javaClass.CallStatic<AndroidJavaObject>("getInst");
					}
					return _javaObj; 
				}
			}
			
			private JSON payData;
			/// <summary>
			/// The monitor must exist before the plugin is called so its reply has somewhere to
			/// land. The sku list joins every pay_id in products order, for example
			/// {"gem1":{"pay_id":"sku.a"},"gem2":{"pay_id":"sku.b"}} gives "sku.a,sku.b". Success
			/// is known only later, in initCallback.
			/// </summary>
			public void Init(JSON payData, bool enableDebugLog = false)
			{
				// ensure monitor alive
				ArkSingletonBehavior<GooglePlayMonitor>.EnsureExist();
				
				this.payData = new JSON();
				this.payData.serialized = payData.serialized;
				List<string> skuList = new List<string>();
				JSON products = payData.ToJSON("products");
				List<string> productIds = new List<string>(products.fields.Keys);
				for(int i = 0; i < productIds.Count; i++) {
					skuList.Add(products.ToJSON(productIds[i]).ToString("pay_id"));
				}
				string skuListString = string.Join(",", skuList.ToArray());
				javaObj.Call("initGooglePlayIAP", payData.ToString("pay_key"), skuListString, enableDebugLog, false);
			}
			
			/// <summary>
			/// Reads an upper-case "Code" field: 0 marks the backend ready and reports 0, and
			/// anything else clears the flag and reports 1.
			/// </summary>
			private void initCallback(string result)
			{
				JSON json = new JSON();
				json.serialized = result;
				int code = json.ToInt("Code");
				
				if(code == 0) {
					inited = true;
					ArkPay.Inst.initCallback(0, result);
				} else {
					inited = false;
					ArkPay.Inst.initCallback(1, result);
				}
				
				ArkDebug.Log(string.Format("init result: {0}", result));
			}

			
			/// <summary>
			/// Throws when not inited or when the product has no pay_id. The developer payload sent
			/// to the plugin is always empty here.
			/// </summary>
			public void Buy(string productId)
			{
				if(!Inited) {
					throw new ArkException("GooglePlay iap is not inited!");
				}
				
				string sku = payData.ToJSON("products").ToJSON(productId).ToString("pay_id");
				if(string.IsNullOrEmpty(sku)) {
					throw new ArkException("Invalid productId: " + productId);
				}

				string payload = string.Empty;
				PurchaseRequest(sku, payload);
			}
			
			#region GetOwnPurchase
			
			/// <summary>
			/// Consumes every sku listed under "havepurchased" in the query reply, one plugin call
			/// per sku.
			/// </summary>
			private void defaultGetOwnPurchaseCallback(string queryResultJSON)
			{
				ArkDebug.Log("checkGoogleOrderAfterQuery, queryResultJSON: " + queryResultJSON);
				JSON resultJSON = new JSON();
				resultJSON.serialized = queryResultJSON;
				JSON[] havepurchased = resultJSON.ToArray<JSON>("havepurchased");
				for(int i = 0; i < havepurchased.Length; i++) {
					string sku = havepurchased[i].ToString("sku");
					ConsumeByPayId(sku);
				}
			}
			
			public void ConsumeByPayId(string sku)
			{
				javaObj.Call("googlePlayConsumeRequest", sku);
			}
			
			private void purchase(string sku, string payload)
			{
				javaObj.Call("googlePlayPurchaseRequest", sku, payload);
			}
			
			private void getOwnPurchase()
			{
				javaObj.Call("googlePlayGetOwnPurchaseQuery");
			}
			
			public void PurchaseRequest(string sku, string payload)
			{
				purchase(sku, payload);
			}
			
			/// <summary>
			/// Stores the callback before starting the query, because the plugin's answer arrives
			/// later through the monitor and getOwnPurchaseCallback.
			/// </summary>
			public void GetOwnPurchaseRequest(GoogleHasPurchasedEvent callback)
			{
				GameGetOwnPurchaseCallbackEvent = callback;
				getOwnPurchase();
			}
			
			/// <summary>
			/// Same product-to-sku lookup as Buy; it throws on an unknown product instead of
			/// calling the plugin with an empty sku.
			/// </summary>
			public void ConsumeRequest(string productId)
			{
				string sku = payData.ToJSON("products").ToJSON(productId).ToString("pay_id");

				if(string.IsNullOrEmpty(sku)) {
					throw new ArkException("Invalid Consume productId: " + productId);
				}
				ConsumeByPayId(sku);
			}
			
			void getOwnPurchaseCallback(string result)
			{
				if(GameGetOwnPurchaseCallbackEvent != null) {
					GameGetOwnPurchaseCallbackEvent(result);
				}
			}
			
			/// <summary>
			/// Unlike init replies, consume replies use lower-case "code" and "msg" fields.
			/// </summary>
			void consumeCallback(string result)
			{
				JSON resJSON = new JSON();
				resJSON.serialized = result;
				int code = resJSON.ToInt("code");
				string msg = resJSON.ToString("msg");
								
				if(GameConsumeCallbackEvent != null) {
					GameConsumeCallbackEvent(code, msg);
				}
			}
			
			/// <summary>
			/// A purchase reply first triggers an own-purchase query, and only when that query
			/// answers is the original payResult reported as success (status 0). The query result
			/// itself is only logged.
			/// </summary>
			void checkPurchase(string payResult)
			{
				GetOwnPurchaseRequest(delegate(string result) {
					ArkDebug.Log("GetOwnPurchase: " + result);
					
					 ArkPay.Inst.payCallback_Verify(0, payResult);
				});
			}
			
			void purchaseRequestFailed(string payResult)
			{
				ArkDebug.Log("PurchaseRequestFailed, payResult: " + payResult);
				ArkPay.Inst.payCallback_Verify(1, payResult);
			}
			
			void googleHavePurchaseCallback (JSON result)
			{
				JSON[] Uncommitteds = result.ToArray<JSON> ("Uncommitted");
				
				for (int i = 0; i < Uncommitteds.Length; i++) {
				}
				JSON[] Committeds = result.ToArray<JSON> ("Committed");
				
				for (int i = 0; i < Committeds.Length; i++) {
				}
			}
			
			#endregion /GetOwnPurchase
			
			private class IabInitInfo
			{
				public IabInitInfo(string publicKey, string skuList, bool isTest)
				{
					PublicKey = publicKey;
					SkuList = skuList;
					IsTest = isTest;
				}
				
				public string PublicKey {get;set;}
				public string SkuList {get;set;}
				public bool IsTest {get;set;}
			}
			
			#region SkuDetails
			/// <summary>
			/// The plugin call is posted to the activity's UI thread with runOnUiThread, and the
			/// reply arrives later through GetSkuDetailCallback.
			/// </summary>
			public void GetSkuDetail()
			{

				if(!Inited) {
					throw new ArkException("GooglePlay iap is not inited!");
				}
				
				ArkPay.Inst.UnityJavaObject.Call("runOnUiThread", new AndroidJavaRunnable(delegate() {
					javaObj.Call ("GetSkuDetail");
				}));
				
			}
			
			/// <summary>
			/// Maps sku details back to product ids. For each product whose pay_id appears as a key
			/// in the reply, it adds an ItemDetail under the product id. The price is derived from
			/// micros, so 1990000 becomes about 1.99, formatted with the current culture. Any
			/// exception, including a duplicate key in ItemDetails, reports false, but entries
			/// already added stay in the dictionary.
			/// </summary>
			void getSkuDetailCallback(string skuResult)
			{				
				if(string.IsNullOrEmpty(skuResult)) {
					ArkPay.Inst.getItemDetailCallback(false);
					return;
				}
				JSON resultJSON = new JSON ();
				try {
					resultJSON.serialized = skuResult;
					JSON products = payData.ToJSON("products");
					List<string> productIds = new List<string>(products.fields.Keys);
					for(int i = 0; i < productIds.Count; i++) {
						string payId = products.ToJSON(productIds[i]).ToString("pay_id");
						if(resultJSON.fields.ContainsKey(payId)) {
							JSON sourceJSON = resultJSON.ToJSON(payId);
							string title = sourceJSON.ToString("title");
							string description = sourceJSON.ToString("description");
							string price = (sourceJSON.ToDouble("price_amount_micros") * 0.000001).ToString();
							string _payId = payId;
							string currencyType = sourceJSON.ToString("price_currency_code");
							ArkPay.Inst.ItemDetails.Add(productIds[i], new ItemDetail(title, description, price, _payId, currencyType, sourceJSON));
						}
					}
				} catch(Exception e) {
					ArkDebug.LogError("ArkPay.GooglePlay parse skuDetail fail: "+ e.ToString());
					ArkPay.Inst.getItemDetailCallback(false);
					return;
				}
				ArkPay.Inst.getItemDetailCallback(true);
			}
			
			#endregion /SkuDetails
			
			/// <summary>
			/// Entry points the plugin calls by method name, each forwarding the raw string to the
			/// GooglePlay singleton's matching private handler.
			/// </summary>
			private class GooglePlayMonitor: ArkSingletonBehavior<GooglePlayMonitor>
			{
				public void InitCallback(string result)
				{
					ArkPay.GooglePlay.Inst.initCallback(result);
				}
				
				public void GetOwnPurchaseCallback(string result)
				{
					ArkPay.GooglePlay.Inst.getOwnPurchaseCallback(result);
				}
				
				public void ConsumeCallback(string result)
				{
					ArkPay.GooglePlay.Inst.consumeCallback(result);
				}
				
				public void CheckPurchase(string payResult)
				{
					ArkPay.GooglePlay.Inst.checkPurchase(payResult);
				}
				
				public void PurchaseRequestFailed(string payResult)
				{
					ArkPay.GooglePlay.Inst.purchaseRequestFailed(payResult);
				}
				
				public void GetSkuDetailCallback(string skuResult)
				{
					ArkPay.GooglePlay.Inst.getSkuDetailCallback(skuResult);
				}
			}

			//--------------------------------------------------
			// 未知問題暫存
			//--------------------------------------------------
			public class GoogleUnconfirmedOrderStorage
			{
				/// <summary>
				/// Serialized with BinaryFormatter, so field names and types make up the stored
				/// format.
				/// </summary>
				[Serializable]
				public class GoogleOrder
				{
					public string orderID;
					public string sku;
					public string type;
				}
				
				/// <summary>
				/// Deserialization accepts only GoogleOrder, its array type, and
				/// List&lt;GoogleOrder&gt;, the types a serialized List&lt;GoogleOrder&gt;
				/// contains; any other type name throws SerializationException and aborts
				/// loadOrder.
				/// </summary>
				private sealed class GoogleOrderBinder : SerializationBinder
				{
					public override Type BindToType(string assemblyName, string typeName)
					{
						string orderTypeName = typeof(GoogleOrder).FullName;
						if(typeName == orderTypeName) {
							return typeof(GoogleOrder);
						}
						if(typeName == orderTypeName + "[]") {
							return typeof(GoogleOrder[]);
						}
						// Generic type names carry the assembly-qualified argument, as in
						// "System.Collections.Generic.List`1[[<GoogleOrder full name>,
						// <assembly>...]]", so only the prefix up to the comma is compared.
						if(typeName.StartsWith("System.Collections.Generic.List`1[[" + orderTypeName + ",")) {
							return typeof(List<GoogleOrder>);
						}
						throw new SerializationException("Unexpected type in stored orders: " + typeName);
					}
				}
				
				
				private static GoogleUnconfirmedOrderStorage inst = null;
				public static GoogleUnconfirmedOrderStorage Inst
				{
					get 
					{
						if(inst == null) {
							inst = new GoogleUnconfirmedOrderStorage();
						}
						return inst;
					}
				}
				
				/// <summary>
				/// Zero means unlimited; the shared Inst is built with the default 0.
				/// </summary>
				private int logDataLimit;
				public GoogleUnconfirmedOrderStorage(int dataLimit = 0)
				{
					logDataLimit = dataLimit;
				}
				
				/// <summary>
				/// Turns "nothing stored" (null) into an empty list so callers can always add to
				/// it.
				/// </summary>
				public List<GoogleOrder> initArkOrderList()
				{
					List<GoogleOrder> loadResult = loadOrder();
					if(loadResult == null) {
						loadResult = new List<GoogleOrder>();
					}
					
					return loadResult;
				}
				
				public bool existStoredOrders()
				{
					string orderData = PlayerPrefs.GetString("GoogleUnconfirmedOrderStorage");
					
					if(!string.IsNullOrEmpty(orderData)) {
						return true;
					} else {
						return false;
					}
				}
				
				/// <summary>
				/// Reloads the stored list, appends and rewrites it. When a positive limit is
				/// already reached, the order is logged and dropped; with a limit of 3 and 3 orders
				/// stored, a fourth is discarded.
				/// </summary>
				public void addOrder(GoogleOrder googleOrderStore)
				{
					string type = "add";
					int status = -1;
					string message = string.Empty ;
					List<GoogleOrder> orderDataList = initArkOrderList();
					// 限制上限
					if(logDataLimit != 0 && orderDataList.Count >= logDataLimit)
					{
						status = 1;
						message = "OrderData has over the limit.";
						ArkDebug.Log(string.Format("{0}\nType: {1}\nStatus: {2}\nMessage: {3}", "GoogleUncommittedOrderStore", type, status, message));
						return;
					}
					
					orderDataList.Add(googleOrderStore);
					saveOrder(orderDataList);	
				}
				
				/// <summary>
				/// A null or empty list removes the key entirely rather than storing an empty list,
				/// which is why existStoredOrders can test for an empty string. Otherwise the list
				/// is stored as Base64 of its binary form under "GoogleUnconfirmedOrderStorage".
				/// </summary>
				public void saveOrder(List<GoogleOrder> orderDataList)
				{
					string type = "save";
					int status = -1;
					string message = string.Empty;
					if(orderDataList == null || orderDataList.Count <= 0) 
					{
						PlayerPrefs.DeleteKey("GoogleUnconfirmedOrderStorage");
						status = 0;
						message = "All of Order are deleted.";
					}
					else
					{
						BinaryFormatter bf = new BinaryFormatter ();
						MemoryStream ms = new MemoryStream ();
						bf.Serialize (ms, orderDataList);
						PlayerPrefs.SetString("GoogleUnconfirmedOrderStorage", System.Convert.ToBase64String(ms.GetBuffer()));
						status = 0;
						message = "OrderData is added/saved/deleted successfully.";
					}
				}
				
				/// <summary>
				/// Returns null when nothing is stored; malformed Base64 or an unexpected type in
				/// the data throws.
				/// </summary>
				public List<GoogleOrder> loadOrder()
				{
					string orderData = PlayerPrefs.GetString("GoogleUnconfirmedOrderStorage");
					
					if(!string.IsNullOrEmpty(orderData)) {
						BinaryFormatter bf = new BinaryFormatter ();
						bf.Binder = new GoogleOrderBinder();
						MemoryStream ms = new MemoryStream (System.Convert.FromBase64String(orderData));
						List<GoogleOrder> storageGoogleOrders = (List<GoogleOrder>)bf.Deserialize (ms);
						return storageGoogleOrders;
					} else {
						return null;
					}
				}
				
				/// <summary>
				/// Works on the caller's list and then persists it. An index past the end is only
				/// logged, while a negative index reaches RemoveAt, which throws
				/// ArgumentOutOfRangeException.
				/// </summary>
				public void deleteOrder(int deleteIndex, List<GoogleOrder> googleOrderList)
				{
					string type = "delete";
					int status = -1;
					string message = string.Empty;
					if(deleteIndex > googleOrderList.Count - 1) {
						status = 1;
						message = "deleteIndex Error!";
						ArkDebug.Log(string.Format("{0}\nType: {1}\nStatus: {2}\nMessage: {3}", "GoogleUncommittedOrderStore", type, status, message));
						return;
					}
					
					googleOrderList.RemoveAt(deleteIndex);
					saveOrder(googleOrderList);
				}
				
				public void deleteAllOrder()
				{
					PlayerPrefs.DeleteKey("GoogleUnconfirmedOrderStorage");
				}
			}
		}
		#endregion /GooglePlay
		
		#region AliPay
		/// <summary>
		/// AliPay through an Android plugin, with the same monitor and inited pattern as
		/// GooglePlay.
		/// </summary>
		public class AliPay
		{
			public bool inited;
			public bool Inited {
				get { return inited; }
			}
			private static AliPay inst = null;
			public static AliPay Inst {
				get {
					if (inst == null) {
						inst = new AliPay();
					}
					return inst;
				}
			}
			
			private AndroidJavaClass _javaClass;
			private AndroidJavaClass javaClass {
				get {
					if (_javaClass == null) {
						_javaClass = new AndroidJavaClass ("com.dalverex.AliPay.AliPayPlugin");
					}
					return _javaClass;
				}
			}
			
			private AndroidJavaObject _javaObj;
			private AndroidJavaObject javaObj {
				get { 
					if(_javaObj == null) {
						_javaObj = javaClass.CallStatic<AndroidJavaObject>("getInst");
					}
					return _javaObj; 
				}
			}
			
			private JSON payData;
			/// <summary>
			/// Reads iap_config but calls the plugin's initAliPay with no arguments; readiness is
			/// set later by initCallback.
			/// </summary>
			public void Init (JSON payData, bool enableDebugLog = false)
			{
				// ensure monitor alive
				ArkSingletonBehavior<AliPayMonitor>.EnsureExist ();
				this.payData = new JSON ();
				this.payData.serialized = payData.serialized;
				
				JSON gameInfo = payData.ToJSON ("iap_config");
				javaObj.Call ("initAliPay");
			}
			
			private void initCallback(string result)
			{
				JSON json = new JSON ();
				json.serialized = result;
				int code = json.ToInt ("Code");
				
				if (code == 0) {
					inited = true;
					ArkPay.Inst.initCallback (0, result);
				} else {
					inited = false;
					ArkPay.Inst.initCallback (1, result);
				}
				
				ArkDebug.Log (string.Format ("init result: {0}", result));
			}
			
			/// <summary>
			/// Looks up pay_id and price for the product and sends pay_id as both subject and body,
			/// with the price passed unscaled. float.Parse runs before the pay_id check, so a
			/// missing or non-numeric price throws first.
			/// </summary>
			public void Buy (string productId, string purchase_id)
			{		
				if(!Inited) {
					throw new ArkException("AliPay iap is not inited!");
				}
				string pay_id = payData.ToJSON("products").ToJSON(productId).ToString("pay_id");
				string price = payData.ToJSON("products").ToJSON(productId).ToString("price");
				// Computed but never used. float.Parse throws if "price" is missing or not a number.
				string ark_pay_price = ((float.Parse(price, System.Globalization.CultureInfo.InvariantCulture) * 100f)).ToString();
				
				if(string.IsNullOrEmpty(pay_id)) {
					throw new ArkException("Invalid productId: " + productId);
				}
				purchase(purchase_id, pay_id, price, pay_id);
			}
			
			/// <summary>
			/// Overload used by ArkPay.Buy: the caller supplies the complete order string and the
			/// plugin receives it unchanged.
			/// </summary>
			public void Buy (string orderinfo)
			{		
				if(!Inited) {
					throw new ArkException("AliPay iap is not inited!");
				}
				purchase (orderinfo);
			}
			
			//sdk付款
			private void purchase (string requestID, string subject, string price, string body)
			{
				javaObj.Call ("aliPayPurchaseRequest", requestID.ToString (), subject.ToString (), price.ToString (), body.ToString ());
			}
			
			private void purchase (string orderinfo)
			{
				javaObj.Call ("aliPayPurchaseRequest", orderinfo.ToString ());
			}
			
			/// <summary>
			/// Plugin entry points, each forwarding the raw reply to the AliPay singleton.
			/// </summary>
			private class AliPayMonitor : ArkSingletonBehavior<AliPayMonitor>
			{
				public void AliPayInitCallback (string result)
				{
					ArkPay.AliPay.Inst.initCallback (result);
				}
				
				public void AliPayPurchaseSuccessful (string result)
				{
					ArkPay.AliPay.Inst.PurchaseSuccessCallback (result);
				}
				
				public void AliPayPurchaseFailed (string result)
				{
					ArkPay.AliPay.Inst.PurchaseFailCallback (result);
				}
			}
			
			/// <summary>
			/// Both outcomes go through payCallback_Verify, with 0 for success and 1 for failure.
			/// </summary>
			private void PurchaseSuccessCallback(string payResult)
			{
				ArkDebug.Log("PurchaseCallback, queryResultJSON: " + payResult);
				
				ArkPay.Inst.payCallback_Verify(0, payResult);
			}
			
			private void PurchaseFailCallback(string payResult)
			{
				ArkDebug.Log("PurchaseRequestFailed, payResult: " + payResult);
				ArkPay.Inst.payCallback_Verify(1, payResult);
			}
		}
		#endregion /AliPay
		
		#region WeChat
		/// <summary>
		/// WeChat Pay through an Android plugin, with the same monitor and inited pattern as
		/// GooglePlay.
		/// </summary>
		public class WeChat
		{
			public bool inited;
			public bool Inited {
				get { return inited; }
			}
			private static WeChat inst = null;
			public static WeChat Inst {
				get {
					if (inst == null) {
						inst = new WeChat ();
					}
					return inst;
				}
			}
			
			private AndroidJavaClass _javaClass;
			private AndroidJavaClass javaClass {
				get {
					if (_javaClass == null) {
						_javaClass = new AndroidJavaClass ("com.dalverex.WeChat.WeChatPlugin");
					}
					return _javaClass;
				}
			}
			
			private AndroidJavaObject _javaObj;
			private AndroidJavaObject javaObj {
				get { 
					if(_javaObj == null) {
						_javaObj = javaClass.CallStatic<AndroidJavaObject>("getInst");
					}
					return _javaObj; 
				}
			}
			
			private JSON payData;
			/// <summary>
			/// Passes appid, partnerid, apikey and notify_url from iap_config to the plugin;
			/// readiness comes later through initCallback.
			/// </summary>
			public void Init (JSON payData, bool enableDebugLog = false)
			{
				// ensure monitor alive
				ArkSingletonBehavior<WeChatMonitor>.EnsureExist ();
				this.payData = new JSON ();
				this.payData.serialized = payData.serialized;
				
				JSON gameInfo = payData.ToJSON ("iap_config");
				javaObj.Call ("initWeChat", gameInfo.ToString ("appid"),
							gameInfo.ToString ("partnerid"),
							gameInfo.ToString ("apikey"),
							gameInfo.ToString("notify_url")
				);
			}
			
			private void initCallback (string result)
			{
				JSON json = new JSON ();
				json.serialized = result;
				int code = json.ToInt ("Code");
				
				if (code == 0) {
					inited = true;
					ArkPay.Inst.initCallback (0, result);
				} else {
					inited = false;
					ArkPay.Inst.initCallback (1, result);
				}
				
				ArkDebug.Log (string.Format ("init result: {0}", result));
			}	
			
			/// <summary>
			/// The price string is parsed with the invariant culture and scaled by 100, so "6"
			/// becomes "600" and "12.5" becomes "1250". A missing or non-numeric price throws
			/// before the pay_id check.
			/// </summary>
			public void Buy (string productId, string purchase_id, string prepay_id, JSON signJSON = null)
			{
				if(!Inited) {
					throw new ArkException("WeChat iap is not inited!");
				}
				
				string pay_id = payData.ToJSON("products").ToJSON(productId).ToString("pay_id");
				string price = payData.ToJSON("products").ToJSON(productId).ToString("price");
				string ark_pay_price = ((float.Parse(price, System.Globalization.CultureInfo.InvariantCulture) * 100f)).ToString(System.Globalization.CultureInfo.InvariantCulture);
				
				if(string.IsNullOrEmpty(pay_id)) {
					throw new ArkException("Invalid productId: " + productId);
				}
				purchase(pay_id, ark_pay_price, purchase_id,prepay_id, signJSON);
			}
			
			//sdk付款
			private void purchase (string body, string totalfee,string purchase_id,string prepay_id, JSON signJSON = null)
			{
				int WXpayment = 0;
				javaObj.Call ("WeChatPurchaseRequest", body, totalfee, purchase_id, prepay_id,WXpayment);
			}
			
			/// <summary>
			/// Plugin entry points, each forwarding the raw reply to the WeChat singleton.
			/// </summary>
			private class WeChatMonitor : ArkSingletonBehavior<WeChatMonitor>
			{
				public void WeChatInitCallback (string result)
				{
					ArkPay.WeChat.Inst.initCallback (result);
				}
				
				public void WeChatPurchaseSuccessCallback (string result)
				{
					ArkPay.WeChat.Inst.PurchaseSuccessCallback (result);
				}
				
				public void WeChatPurchaseFailCallback (string result)
				{
					ArkPay.WeChat.Inst.PurchaseFailCallback (result);
				}
			}
			
			/// <summary>
			/// Success reports status 0 through payCallback_Verify, and failure (below) reports 1.
			/// </summary>
			private void PurchaseSuccessCallback(string payResult)
			{
				ArkDebug.Log("PurchaseCallback, queryResultJSON: " + payResult);
				
				ArkPay.Inst.payCallback_Verify(0, payResult);
			}
			
			private void PurchaseFailCallback(string payResult)
			{
				ArkDebug.Log("PurchaseRequestFailed, payResult: " + payResult);
				ArkPay.Inst.payCallback_Verify(1, payResult);
			}
		}
		#endregion /WeChat
		
		#region AppStore
		public class AppStore
		{
			public AppStore()
			{
			}
		}
		#endregion /AppStore
		
		/// <summary>
		/// Only a Google Play backend consumes; for any other stored payType the call does nothing.
		/// </summary>
		public void Consume(string productId)
		{
			switch(payType)
			{
			case PayType.GooglePlay:
				GooglePlay.Inst.ConsumeRequest(productId);
				break;
			}
		}
		
		#region ValidationReceipt
		/// <summary>
		/// Keeps purchase receipts as JSON, oldest first and newest last, under the PlayerPrefs key
		/// "ArkReceipt". The list is loaded lazily on first access to data.
		/// </summary>
		public class ReceiptStorage
		{
			private List<JSON> _data;
			/// <summary>
			/// Cap on stored receipts; any value of 0 or below disables trimming.
			/// </summary>
			public int MaxReceipt = 10000;
			
			private static ReceiptStorage inst = null;
			public static ReceiptStorage Inst
			{
				get {
					if(inst == null) {
						inst = new ReceiptStorage();
					}
					return inst;
				}
			}
			
			public List<JSON> data
			{
				get
				{
					if(_data == null) {
						LoadReceipt();
					}
					return _data;
				}
			}
			
			
			/// <summary>
			/// Appends as newest, trims from the oldest end past MaxReceipt, and writes the whole
			/// list back.
			/// </summary>
			public void AddReceipt(JSON newReceipt)
			{
				data.Add(newReceipt);
				
				ensureReceiptLength();
				
				SaveReceipt();
			}

			/// <summary>
			/// Matching uses the list's equality for JSON; storage is rewritten only when something
			/// was removed.
			/// </summary>
			public bool RemoveReceipt(JSON theReceipt)
			{
				bool success = data.Remove(theReceipt);
				if(success) {
					SaveReceipt();
				}
				
				return success;
			}
			
			public bool RemoveReceipt(string purchaseId)
			{
				JSON receipt = GetReceiptByPurchaseId(purchaseId);
				if(receipt == null) {
					return false;
				}
				
				return RemoveReceipt(receipt);
			}
			
			/// <summary>
			/// Bounds-checked; an out-of-range index returns false without touching the list.
			/// </summary>
			public bool RemoveReceipt(int index)
			{
				if(index < 0 || index >= data.Count) {
					return false;
				}
				
				data.RemoveAt(index);
				return true;
			}
		
			/// <summary>
			/// Removes the first receipt with the same purchase_id, if any, then appends the new
			/// one, so an updated receipt moves to the newest position. Returns whether an older
			/// one existed.
			/// </summary>
			public bool UpdateReceipt(JSON newReceipt)
			{
				string purchaseId = newReceipt.ToString("purchase_id");
				bool updated = RemoveReceipt(purchaseId);
				
				AddReceipt(newReceipt);

				return updated; 
			}
					
			/// <summary>
			/// Scans oldest to newest and returns the first match, unlike the two lookups below,
			/// which return the newest match.
			/// </summary>
			public JSON GetReceiptByPurchaseId(string purchaseId)
			{
				string tran_purchaseId;
				for(int i = 0; i < data.Count; i++) {
					tran_purchaseId = data[i].ToString("purchase_id");
					if(tran_purchaseId == purchaseId) {
						return data[i];
					}
				}
				return null;
			}
			
			public JSON GetReceiptByProductId(string productId)
			{
				string tran_productId;
				for(int i = data.Count - 1; i >= 0; i--) {
					tran_productId = data[i].ToString("product_id");
					if(tran_productId == productId) {
						return data[i];
					}
				}
				return null;
			}
			
			/// <summary>
			/// A null state matches any state; otherwise both pay_id and state must match. For
			/// example, a state of "done" skips a newer receipt for the same pay_id whose state is
			/// "pending".
			/// </summary>
			public JSON GetReceiptByPayId(string payId, string state = null)
			{
				string tran_payId;
				string tran_state;
				for(int i = data.Count - 1; i >= 0; i--) {
					tran_payId = data[i].ToString("pay_id");
					tran_state = data[i].ToString("state");
					if(tran_payId == payId) {
						if(state == null) {
							return data[i];
						}
						if(state == tran_state) {
							return data[i];
						}
					}
				}
				return null;
			}
			
			public JSON GetReceiptByIndex(int index)
			{
				if(index < 0 || index >= data.Count) {
					return null;
				}
				
				return data[index];
			}
			
			/// <summary>
			/// Returns the most recently added receipt, or null when empty.
			/// </summary>
			public JSON PeekReceipt()
			{
				JSON peekReceipt = null;
				if(data.Count > 0) {
					peekReceipt = data[data.Count - 1];
				}
				
				return peekReceipt;
			}


			/// <summary>
			/// Trims first so the stored array never exceeds MaxReceipt, wraps it under "data", and
			/// flushes PlayerPrefs to disk.
			/// </summary>
			public void SaveReceipt()
			{				
				ensureReceiptLength();
				
				JSON store = new JSON();
				store["data"] = data.ToArray();
				PlayerPrefs.SetString("ArkReceipt", store.serialized);
				PlayerPrefs.Save();
				
				ArkDebug.Log("ArkPay.ReceiptStorage.SaveReceipt");
			}
			
			/// <summary>
			/// Always replaces the cached list. With MaxReceipt 3 and 5 stored receipts, indexes 0
			/// and 1 are skipped (5 and 4 remaining exceed 3), so indexes 2 to 4 are kept.
			/// </summary>
			public void LoadReceipt()
			{
				_data = new List<JSON>();
				
				JSON load = new JSON();
				string storage = PlayerPrefs.GetString("ArkReceipt", string.Empty);
				if(string.IsNullOrEmpty(storage)) {
					storage = new JSON().serialized;
				}
				load.serialized = storage;
				
				JSON[] receiptArray = load.ToArray<JSON>("data");
				for(int i = 0; i < receiptArray.Length; i++) {
					// When MaxReceipt is above 0, only the newest MaxReceipt entries are kept,
					// matching the trimming done by ensureReceiptLength.
					if(MaxReceipt > 0 && receiptArray.Length - i > MaxReceipt) 
					{
						continue;
					}
					_data.Add(receiptArray[i]);
				}
			}
			
			public int Count
			{
				get
				{
					return data.Count;
				}
			}
			
			/// <summary>
			/// Removes from index 0, the oldest receipt, until the count is within the cap, and
			/// reports whether anything was removed.
			/// </summary>
			private bool ensureReceiptLength()
			{
				bool changed = false;
				while(MaxReceipt > 0 && data.Count > MaxReceipt) {
					data.RemoveAt(0);
					changed = true;
				}
				return changed;
			}
		}
		#endregion
		
		#region ItemDetail
		
		/// <summary>
		/// Clears the previous results before querying. Only Google Play is supported; any other
		/// stored payType throws. The answer comes later through GameItemDetailCallbackEvent.
		/// </summary>
		public void GetItemDetail()
		{
			ItemDetails.Clear();
			switch(payType)
			{
			case PayType.GooglePlay:
				GooglePlay.Inst.GetSkuDetail();
				break;
			default:
				throw new ArkException("Invalid payType in GetItemDetail: " + payType.ToString());
			}
		}
		
		/// <summary>
		/// Passes ItemDetails whether or not the query succeeded, so on false it may hold a partial
		/// result.
		/// </summary>
		private void getItemDetailCallback(bool resultOk)
		{						
			if(GameItemDetailCallbackEvent != null) {
				GameItemDetailCallbackEvent(resultOk, ItemDetails);
			} 
			else {
				ArkDebug.LogWarning("ArkPay.GameItemDetailCallbackEvent is null");
			}
		}

		/// <summary>
		/// Read-only description of one product. Price is a display string, not a number, and
		/// SourceData keeps the store's full JSON entry.
		/// </summary>
		public class ItemDetail
		{
			public ItemDetail (string title, string description, string price, string payId, string currencyType, JSON sourceData)
			{
				Title = title;
				Description = description;
				Price = price;
				PayId = payId;
				CurrencyType = currencyType;
				SourceData = sourceData;
			}
			
			public string Title {get;private set;}
			public string Description {get;private set;}
			public string Price {get;private set;}
			public string PayId {get;private set;}
			public string CurrencyType {get;private set;}
			public JSON SourceData {get;private set;}
			
			/// <summary>
			/// Fields are joined with " / " starting with the store id, for example "sku.a / Gems /
			/// 100 gems / 1.99 / USD".
			/// </summary>
			public override string ToString()
			{
				return PayId + " / " + Title + " / " + Description + " / " + Price + " / " + CurrencyType;
			}
		}
		
		#endregion /ItemDetail
	}
}

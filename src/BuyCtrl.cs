/*
 * Runs in-app purchases and sale offers: it fetches product lists and store-page settings from the
 * game server, asks the server to create an order, starts the store purchase through ArkPay,
 * commits the returned receipt to the server and then consumes the item. When pay init succeeds,
 * the store's owned purchases are matched against ArkPay's receipt storage and a persisted
 * OrderStore list. HandleStorageAndUnfinishReceipt commits pending receipts one per call, and each
 * commit callback calls it again until nothing remains. Consume calls are queued so only one is in
 * flight. Sale offers are parsed into static FlashSaleInfo objects and published through static
 * events, and many callbacks reach shared state through Instance, which Start sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExtraLog;
using Ark;
using GooglePlay = Ark.ArkPay.GooglePlay;
using ResultStatus = Ark.ArkClient.ResultStatus;
using MiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Singleton MonoBehaviour: Start stores the instance in s_instance and subscribes its pay
/// handlers, and later code reaches it through Instance or through static fields, so a second
/// BuyCtrl in a scene would replace the singleton and add its own pay handlers.
/// </summary>
public class BuyCtrl : MonoBehaviour
{
    /// <summary>
    /// Event payload raised by LoadStorePageCallback. StorePageList has three fixed slots: 0 for
    /// the coin tab, 1 for the ticket tab and 2 for the week_card tab. A slot stays null when the
    /// server reply lacks that key, so readers must check each entry before use.
    /// </summary>
    public class LoadStorePageArgs : EventArgs
    {
        public class StorePageInfo
        {
            public bool TabEnabled;
            public bool ProductBGEnabled;
            /// <summary>
            /// Starts empty, but LoadStorePageCallback overwrites it with whatever ToString returns
            /// for img_url in that tab's settings.
            /// </summary>
            public string BGUrls = string.Empty;
        }

        public StorePageInfo[] StorePageList;
    }

    /// <summary>
    /// Set in Start, so Instance returns null until this component's Start has run; CommitCallback
    /// calls Instance.SendGetReSale and depends on it.
    /// </summary>
    private static BuyCtrl s_instance;
    /// <summary>
    /// A public delegate field rather than an event, so outside code can both invoke and overwrite
    /// it; LoadStorePageCallback invokes it once per parsed store page reply.
    /// </summary>
    public Action<EventArgs> Event_LoadStorePageCallback;

    /// <summary>
    /// Static relays for server replies, all with the Ark callback signature. The handlers in this
    /// class mostly update local state first and then forward their arguments, so subscribers can
    /// read parsed results such as the static product lists instead of parsing the reply again.
    /// </summary>
    public static event Ark.ArkClient.ArkCallback s_ProductListCallback;
    public static event Ark.ArkClient.ArkCallback s_PeriodPassCallback;
    public static event Ark.ArkClient.ArkCallback s_BuyProductCallback;
    public static event Ark.ArkClient.ArkCallback s_WebReceiveCallback;
    /// <summary>
    /// Raised when the recovery chain has no stored or unfinished receipt left to commit, with the
    /// arguments of the last commit reply, or with NetworkError and the receipt when building a
    /// recovery commit threw.
    /// </summary>
    public static event Ark.ArkClient.ArkCallback s_StorageReceiveCallback;
    /// <summary>
    /// Raised for commit replies with a nonzero status, for a successful purchase commit that has
    /// neither game nor treasure data, and for an exception while parsing a purchase commit reply.
    /// </summary>
    public static event Ark.ArkClient.ArkCallback s_CommitPurchaseFailCallback;

    public static event EventHandler ReceiveGetCoinItemInfoEvent;
    public static event EventHandler BuyCoinItemEvent;
    public static event EventHandler RetryOrReloginEvent;
    public static event EventHandler ReceiveSpecialDealsInfoEvent;
    public static BuyCtrl Instance
    {
        get
        {
            return s_instance;
        }
    }

    /// <summary>
    /// Read from NetworkConnt.Instance once, when this component object is constructed, and never
    /// refreshed; every request sent by this class goes through it.
    /// </summary>
    public NetworkConnt m_NetWorkCnt = NetworkConnt.Instance;

    /// <summary>
    /// These three pay option flags are reset to false and then filled from the
    /// payment_options_page block of etc_setting by UpdateThirdPartyPayInfo; the web pay flag also
    /// needs a non-empty third party address.
    /// </summary>
    private bool m_bShowPayOptionUI;

    private bool m_bShowGooglePayBtn;

    private bool m_bShowThirdPayBtn;
    public bool IsShowPayOptionUI
    {
        set { m_bShowPayOptionUI = value; }
        get { return m_bShowPayOptionUI; }
    }
    public bool IsShowGooglePayBtn
    {
        set { m_bShowGooglePayBtn = value; }
        get { return m_bShowGooglePayBtn; }
    }
    public bool IsShowThirdPayBtn
    {
        set { m_bShowThirdPayBtn = value; }
        get { return m_bShowThirdPayBtn; }
    }
    /// <summary>
    /// Both m_user and m_userData hold the PlayerData instance that existed when this component was
    /// constructed; m_user supplies the ark id for commits and receipt matching, and m_userData
    /// receives balances in SetBaseUserInfo.
    /// </summary>
    private PlayerData m_user = PlayerData.Instance;
    /// <summary>
    /// Filled from purchase_id in MakeOrderCallback; it is sent with SendCommitPurchase and
    /// attached to the buy-fail logs of all commit paths.
    /// </summary>
    private string m_sPurchaseID = string.Empty; //每次要兌換時都會取得purchase_id
    /// <summary>
    /// Sent as pay_type in most requests; Init resets it to GooglePlay, and MakeOrderCallback and
    /// GamePayCallback branch on GooglePlay versus AppStore.
    /// </summary>
    private string m_sPayType = "GooglePlay"; //目前兌換方式，android為GooglePlay，iphone為AppStore，與商店查詢的類型為同個
    private string m_sAppID = "com.example.slots"; //目前遊戲的bundleId
    private PlayerData m_userData = PlayerData.Instance; //用來保存最後一次指令結束時的基本資料
    /// <summary>
    /// Set by the SendMakeOrder overloads before the order request and read again by
    /// MakeOrderCallback, SendCommitPurchase, CommitCallback and GamePayCallback, so it must not
    /// change while one purchase is in flight.
    /// </summary>
    private ProductInfo m_BuyingProduct; //正在購買中的商品
    public ProductInfo BuyingProduct
    {
        get { return m_BuyingProduct; }
    }
    /// <summary>
    /// CommitCallback moves the current value to m_PrevObtainProdData before replacing it and sets
    /// it to null on a failed commit; SendMakeOrder clears both unless the product belongs to a
    /// Lucky_Wheel event.
    /// </summary>
    private GetProductData m_ObtainProductData; //obtain 成功之後的资讯
    public GetProductData ObtainProductData
    {
        get { return m_ObtainProductData; }
    }
    private GetProductData m_PrevObtainProdData;
    public GetProductData PrevObtainProductData
    {
        get { return m_PrevObtainProdData; }
    }
    /// <summary>
    /// Cleared and rebuilt on each WEB_RECEIVE reply, one entry per purchase_list element.
    /// </summary>
    private List<GetProductData> m_WebProductDataList = new List<GetProductData>(); //网页兑换同步下来的商品资讯
    public List<GetProductData> WebProductDataList
    {
        get { return m_WebProductDataList; }
    }

    /// <summary>
    /// This class only appends to it, from successful recovery commits, and never clears it, so
    /// readers of StorageProductDataList decide when entries have been handled.
    /// </summary>
    private List<GetProductData> m_StorageProductDataList = new List<GetProductData>(); //Google或是App清单同步下来的资讯
    public List<GetProductData> StorageProductDataList
    {
        get { return m_StorageProductDataList; }
    }

    /// <summary>
    /// Entries come from the persisted OrderStore at pay init, from owned purchases not yet saved
    /// anywhere, and from store results that arrive without a pending order;
    /// HandleStorageAndUnfinishReceipt takes them from the front, one per call.
    /// </summary>
    private List<JSON> m_UnfinishProductJsonList = new List<JSON>(); //没有完成提交兑换清单的商品
    /// <summary>
    /// Set when an order or a recovery commit starts and cleared after the commit reply has been
    /// handled; a failed store purchase resets it in GamePayCallback.
    /// </summary>
    private bool m_bBuying;

    public bool IsBuying
    {
        get { return m_bBuying; }
    }

    private VIPInfo m_vipInfo; //兑换成功后顺便回传VIP资料
    public VIPInfo VIPInfoData
    {
        get { return m_vipInfo; }
    }

    /// <summary>
    /// m_bStoreIniting is set when ArkPay.Init is requested and cleared by GamePayInitCallback
    /// whatever the result; m_bStoreInited turns true only when the init message's own code is 0.
    /// Together they keep InitStore, ProductListCallback and PeriodPassCallBack from requesting a
    /// second init while one is pending or has succeeded.
    /// </summary>
    private bool m_bStoreIniting;
    private bool m_bStoreInited;

    public bool IsStoreInited
    {
        get { return m_bStoreInited; }
    }

    /// <summary>
    /// Consume queue: m_bConsuming is true while a consume call is outstanding, m_sConsumingPayID
    /// is the pay id being consumed, and m_ConsumeList holds that id plus any ids waiting behind
    /// it.
    /// </summary>
    private bool m_bConsuming;
    /// <summary>
    /// Set when the server accepted an order; GamePayCallback reads it to tell a purchase this
    /// class ordered from a store result that arrived without an order, and resets it in both
    /// cases.
    /// </summary>
    private bool m_bMakeOrder;
    private bool m_bReceiveUnfinishProduct; //未Consume或是商品需要提交的品项已经处理完毕
    private string m_sConsumingPayID = string.Empty;
    private List<string> m_ConsumeList = new List<string>();
    /// <summary>
    /// Data block of the last product list or period sale reply; those callbacks pass it to
    /// ArkPay.Init, and GamePayCallback passes it again when it reinitializes after code -1012.
    /// </summary>
    private JSON m_ProductDataJson;
    /// <summary>
    /// Both GetLocalPriceProductInfo overloads scan all entries and compare each entry's PayId, not
    /// the dictionary key, with the wanted pay id.
    /// </summary>
    private Dictionary<string, Ark.ArkPay.ItemDetail> m_detailsDic = new Dictionary<string, Ark.ArkPay.ItemDetail>(); //键值跟GG回馈的清单物件key相同
    /// <summary>
    /// Shared sale state, one object per event kind. The fetch callbacks overwrite fields of these
    /// objects in place, so UI code holding a reference sees each update, and m_isGetData tells
    /// whether a fetch has finished.
    /// </summary>
    public static FlashSaleInfo s_FlashSaleInfo = new FlashSaleInfo(ProductInfo.EventKind.Flash_Sale);
    public static FlashSaleInfo s_FlashSaleInfo_VipUp = new FlashSaleInfo(ProductInfo.EventKind.vip_level_up);
    public static FlashSaleInfo s_FlashSaleInfo_LvUp = new FlashSaleInfo(ProductInfo.EventKind.game_level_up);
    public static FlashSaleInfo s_FlashSaleInfo_Birthday = new FlashSaleInfo(ProductInfo.EventKind.birthday);
    private GameObject MsgPanel;
    /// <summary>
    /// Persisted list of serialized receipts not yet committed; HasReceiptRecord reloads it and
    /// deletes entries by list index, and addOrder calls StoreDone once an entry has been saved.
    /// </summary>
    private OrderStore m_UnfinishReceipt = new OrderStore("UnfinishReceipt", 0);
    public static event EventHandler s_FlashSaleInfoCallback = null;
    public static event EventHandler s_SpecialSaleGiftCallback = null;
    public static event EventHandler s_FlashSalePageCloseEvent = null;
    public static event EventHandler s_FlashSaleNumCallback = null;
    /// <summary>
    /// Invoked by SendFlashSalePageCloseEvent before the static s_FlashSalePageCloseEvent, with the
    /// same close flag.
    /// </summary>
    public delegate void FlashSalePageCloseDelegate(bool bIsBuyClose);
    public FlashSalePageCloseDelegate FlashSalePageCloseCallback;
    /// <summary>
    /// m_SpecialSaleGiftList holds the special-sale offers merged by GetSpecialSaleGiftCallback;
    /// PrepareSpecialSaleGiftQueue rebuilds m_SpecialSaleGiftQueue from its entries that still have
    /// time left.
    /// </summary>
    public List<FlashSaleInfo> m_SpecialSaleGiftList = new List<FlashSaleInfo>();
    public Queue<FlashSaleInfo> m_SpecialSaleGiftQueue = new Queue<FlashSaleInfo>();
    /// <summary>
    /// Payload of s_FlashSaleNumCallback; its fields stay 0 or empty when the reply has no data or
    /// parsing fails.
    /// </summary>
    public class AskFlashSaleLeftNumArgs : EventArgs
    {
        public int left_number = 0;
        public int total_number = 0;
        public int update_frequency = 0;
        public string sEvent = string.Empty;
    }

    public bool m_bIsVipUp = false;

    /// <summary>
    /// Resale offers for coins and gems, refreshed by SendGetReSale, which CommitCallback calls
    /// after each parsed purchase commit.
    /// </summary>
    public static FlashSaleInfo s_ReSaleCoinInfo = new FlashSaleInfo(ProductInfo.EventKind.ReSale_Coin);
    public static FlashSaleInfo s_ReSaleGemInfo = new FlashSaleInfo(ProductInfo.EventKind.ReSale_Gem);

    public static event VoidBoolCallBack s_ReSaleInfoCallback = null;

    public static FlashSaleInfo s_TacoSaleInfo = new FlashSaleInfo(ProductInfo.EventKind.Taco_Now);
    /// <summary>
    /// Rebuilt by ProductListCallback and PeriodPassCallBack and sorted there; SendMakeOrder
    /// indexes these lists directly, so the UI must list products in the same sorted order.
    /// </summary>
    public static List<ProductInfo> s_CoinProductList = new List<ProductInfo>();
    public static List<ProductInfo> s_GemProductList = new List<ProductInfo>();
    public static List<ProductInfo> s_PKTicketProductList = new List<ProductInfo>();
    public static List<PassInfo> s_WeeklyPassProductList = new List<PassInfo>();
    public static List<CommodityInfo> st_CoinCommodityList = new List<CommodityInfo>();
    public static List<CommodityInfo> st_TicketCommodityList = new List<CommodityInfo>();
    public static List<CommodityInfo> st_SMSCommodityList = new List<CommodityInfo>();


    // Use this for initialization
    void Start()
    {
        // Code that reads Instance before this Start has run gets null.
        s_instance = this;
        Init();

        // OnDestroy removes these same two handlers, so a destroyed component is not called back
        // by ArkPay.
        Ark.ArkPay.GamePayInitCallbackEvent += GamePayInitCallback;
        Ark.ArkPay.GamePayResultEvent_Verify += GamePayCallback;
    }

    /// <summary>
    /// 初始化介面
    /// </summary>
    public void Init()
    {
        //AppID
        m_sAppID = "com.example.slots";
        //Pay Type
        m_sPayType = "GooglePlay";
    }

    public string GetPayType()
    {
        return m_sPayType;
    }

    public string GetAppID()
    {
        return m_sAppID;
    }

    /// <summary>
    /// Handles the result of ArkPay.Init. A nonzero outer code ends here without loading persisted
    /// receipts. Otherwise the message is parsed again and its own code decides whether the store
    /// counts as initialized and owned purchases get resolved. In both inner cases the persisted
    /// OrderStore receipts are appended to the unfinished list; nothing commits them here,
    /// HandleStorageAndUnfinishReceipt sends them later.
    /// </summary>
    private void GamePayInitCallback(int code, string msg)
    {
        Debug.Log("GamePayInitCallback code: " + code + " msg: " + msg, Debug.PrintLevel.all);
        // Cleared before any check, so a failed init can be requested again by InitStore or by the
        // product list callbacks.
        m_bStoreIniting = false;
        try
        {
            if (code != 0)
            {
                Debug.LogError("pay init fail: " + msg);
                return;
            }

            JSON jInitCb = new JSON();
            jInitCb.serialized = msg;
            int iCode = jInitCb.ToInt("code");
            if (iCode == 0)
            {
                // Owned purchases come back asynchronously, and their callback may add to the same
                // unfinished list that the lines below fill from the OrderStore.
                m_bStoreInited = true;

                //resolve unfinished products
                ResolveUnfinishedTransaction();
            }
            else
            {
                Debug.LogError("pay init error: " + msg);
            }

            // Each stored string is parsed into a JSON and queued; a null list means nothing was
            // stored.
            List<string> receiptList = m_UnfinishReceipt.loadOrder();
            if (receiptList != null)
            {
                for (var i = 0; i < receiptList.Count; i++)
                {
                    JSON receiveReceiptJS = new JSON();
                    receiveReceiptJS.serialized = receiptList[i];
                    m_UnfinishProductJsonList.Add(receiveReceiptJS);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    /// <summary>
    /// Returns the first stored commit payload that either has no ark_id or matches the current
    /// user's ark id, or null when none qualifies; other users' receipts are logged and skipped.
    /// Example: storage holds [ark_id x, no ark_id] and the current user is y, so x is logged as a
    /// mismatch and the second receipt is returned.
    /// </summary>
    JSON GetStoreUserReceipt()
    {
        if (ArkPay.ReceiptStorage.Inst.Count > 0)
        {
            Debug.LogError("ArkPay.ReceiptStorage.Inst.Count: " + ArkPay.ReceiptStorage.Inst.Count);
            for (int i = 0; i < ArkPay.ReceiptStorage.Inst.Count; ++i)
            {
                JSON theReceipt = ArkPay.ReceiptStorage.Inst.GetReceiptByIndex(i);
                //避免沒有ark_id報錯
                if (theReceipt.fields.ContainsKey("ark_id") == false) //避免有些人沒有ark_id
                {
                    Debug.Log("don't have ark_id", Debug.PrintLevel.all);
                    return theReceipt;
                }
                if (theReceipt.ToString("ark_id") == m_user.m_sArkID) //刪除正確的Order
                {
                    Debug.Log("ark_id the same", Debug.PrintLevel.all);
                    return theReceipt;
                }
                Debug.LogError("theReceipt.ToString(ark_id): " + theReceipt.ToString("ark_id") + ", m_sArkID: " + m_user.m_sArkID);
            }
        }
        return null;
    }

    /// <summary>
    /// Commits one unfinished store receipt with COMMIT_RECEIPT: pay_id comes from the receipt's
    /// sku, the whole receipt goes in as pay_data, and local currency and amount are added when a
    /// matching item detail exists. The payload also travels as extra local data. If building or
    /// sending throws, the next queued item is tried, and when none is left the storage event
    /// reports NetworkError with this receipt.
    /// </summary>
    void SendCommitReceiptByUnFinish(JSON receiptInfo)
    {
        Debug.LogError("SendCommitPurchaseByUnFinish: " + receiptInfo.serialized);
        try
        {
            //Product Key
            string sPayID = receiptInfo.ToString("sku");
            Debug.Log("sPayID: " + sPayID, Debug.PrintLevel.all);

            // Marks buying for this recovery step; CommitReceiptByUnFinishCallback clears it after
            // a parsed reply.
            m_bBuying = true;

            //建立JSON資料
            JSON jsonData = new JSON();
            jsonData["pay_type"] = m_sPayType;
            jsonData["pay_id"] = sPayID;
            jsonData["pay_data"] = receiptInfo; //上面傳回來的JSON，直接代入
            jsonData["ark_id"] = m_user.m_sArkID;

            JSON product = GetLocalPriceProductInfo(sPayID);
            if (product != null)
            {
                jsonData["local_currency"] = product.ToString("local_currency");
                jsonData["local_amount"] = product.ToString("local_amount");
                Debug.Log("product: " + product.serialized, Debug.PrintLevel.all);
            }

            Debug.Log("jsonData: " + jsonData.serialized, Debug.PrintLevel.all);
            m_NetWorkCnt.sendCmd(CMD.COMMIT_RECEIPT,
                                 jsonData,
                                 CmdData.LEVEL.NORMAL,
                                 CommitReceiptByUnFinishCallback,
                                 0,
                                 jsonData); //次callback, 最後一個參數是跨callback傳入之參數
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            bool bFlag = HandleStorageAndUnfinishReceipt();
            if (!bFlag)
            {
                Debug.Log("HandleStorageAndUnfinishReceipt Finish", Debug.PrintLevel.all);
                if (s_StorageReceiveCallback != null)
                {
                    s_StorageReceiveCallback(string.Empty, ResultStatus.NetworkError, receiptInfo, string.Empty, null, null);
                }
            }
        }
    }

    /// <summary>
    /// Handles a COMMIT_RECEIPT reply and keeps the recovery chain going. Transport failures and
    /// empty replies only move on to the next item. The result code comes from status.id; on
    /// success data.commit_status decides: 0 and 1 both delete the persisted record and consume the
    /// item, but only 0 may record a reward. After any parsed reply HandleStorageAndUnfinishReceipt
    /// runs again, and the storage event fires once nothing is left.
    /// </summary>
    void CommitReceiptByUnFinishCallback(string sArkType, ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != ResultStatus.Ok)
        {
            Debug.LogError("CommitReceiptByUnFinishCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            bool bFlag = HandleStorageAndUnfinishReceipt();
            if (!bFlag)
            {
                Debug.Log("HandleStorageAndUnfinishReceipt Finish", Debug.PrintLevel.all);
                if (s_StorageReceiveCallback != null)
                {
                    s_StorageReceiveCallback(sArkType, status, cmdData, sSN, www, extraLocalData);
                }
            }
            return;
        }

        if (cmdData == null)
        {
            Debug.LogError("CommitCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=null sn=" + sSN);
            bool bFlag = HandleStorageAndUnfinishReceipt();
            if (!bFlag)
            {
                Debug.Log("HandleStorageAndUnfinishReceipt Finish", Debug.PrintLevel.all);
                if (s_StorageReceiveCallback != null)
                {
                    s_StorageReceiveCallback(sArkType, status, cmdData, sSN, www, extraLocalData);
                }
            }
            return;
        }

        Debug.Log("CommitReceiptByUnFinishCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);

        try
        {
            JSON statusJS = cmdData.ToJSON("status");
            int iStatusID = statusJS.ToInt("id");
            Debug.Log("iStatusID: " + iStatusID, Debug.PrintLevel.all);
            if (iStatusID == 0)
            {
                JSON dataJS = cmdData.ToJSON("data");
                int iCommitStatus = dataJS.ToInt("commit_status");
                Debug.LogError("iCommitStatus: " + iCommitStatus);

                // Both 0 and 1 count as settled on the server, so the local record is removed and
                // the store item consumed; HasReceiptRecord matches by signed_data and deletes the
                // first match.
                if (iCommitStatus == 0 || iCommitStatus == 1)
                {
                    JSON commitDataJS = dataJS.ToJSON("commit_data").ToJSON("pay_data");
                    Debug.Log("sPayData: " + commitDataJS.serialized, Debug.PrintLevel.all);
                    string commitSignedDataStr = commitDataJS.ToString("signed_data");

                    //删除这个资料
                    HasReceiptRecord(commitSignedDataStr, true);

                    JSON commitData = dataJS.ToJSON("commit_data");
                    string sItemPayID = commitData.ToString("pay_id");
                    AddConsume(sItemPayID);
                }

                if (iCommitStatus == 0)
                {
                    if (dataJS.fields.ContainsKey("give") && dataJS.fields.ContainsKey("game"))
                    {
                        // A reward entry is added only when give is true and a game block exists;
                        // its amounts and VIP data are parsed with the STORAGE type and appended
                        // to m_StorageProductDataList.
                        if (dataJS.ToBoolean("give")) //是否為初次儲值而給予贈品
                        {
                            JSON gameData = dataJS.ToJSON("game");
                            if (gameData != null)
                            {
                                GetProductData pdPurInfo = ParseProductData(dataJS, GetProductData.TYPE.STORAGE);
                                m_StorageProductDataList.Add(pdPurInfo);
                            }
                            else
                            {
                                Debug.LogError("gameData == null");
                            }
                        }
                        else
                        {
                            Debug.LogError("GIVE false, already used");
                        }
                    }
                    else
                    {
                        Debug.LogError("data.ContainsKey(\"give\"): " + dataJS.fields.ContainsKey("give") + ", data.ContainsKey(\"game\"): " + dataJS.fields.ContainsKey("game"));
                    }
                }
                else
                {
                    Debug.LogError("data: " + dataJS.serialized);
                }
            }
            else
            {
                switch (iStatusID)
                {
                    // Code 300 is handled like a settled commit: the persisted record is deleted
                    // and the item consumed, so the same receipt is not offered again; the other
                    // codes only log and keep the record.
                    case 300:
                        Debug.LogError("PAY DATA IS ILLEGAL(300): " + statusJS.ToString("msg"));
                        {
                            JSON dataJS = cmdData.ToJSON("data");
                            int iCommitStatus = dataJS.ToInt("commit_status");
                            Debug.LogError("iCommitStatus: " + iCommitStatus);

                            JSON commitDataJS = dataJS.ToJSON("commit_data").ToJSON("pay_data");
                            Debug.Log("sPayData: " + commitDataJS.serialized, Debug.PrintLevel.all);
                            string commitSignedDataStr = commitDataJS.ToString("signed_data");

                            //删除这个资料
                            HasReceiptRecord(commitSignedDataStr, true);

                            JSON commitData = dataJS.ToJSON("commit_data");
                            string sItemPayID = commitData.ToString("pay_id");
                            AddConsume(sItemPayID);
                        }
                        break;
                    case 305:
                        Debug.LogError("USER ORDER NOT EXIST(305): " + statusJS.ToString("msg"));
                        break;
                    case 302:
                        Debug.LogError("THIRD PARTY VERIFY FAIL(302): " + statusJS.ToString("msg"));
                        break;
                    default:
                        Debug.LogError("ERROR(" + iStatusID + "): " + statusJS.ToString("msg"));
                        break;
                }

                Debug.LogError("CommitCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
                // Every nonzero code, 300 included, is logged as a buy failure under the current
                // purchase id, raised to fail listeners and shown as an error for COMMIT_RECEIPT.
                LogCtrl.Instance.SendBuyFailLog(m_sPurchaseID, "commit", m_sPayType, iStatusID, string.Empty, string.Empty);

                if (s_CommitPurchaseFailCallback != null)
                {
                    s_CommitPurchaseFailCallback(sArkType, status, cmdData, sSN, www, extraLocalData);
                }

                NetworkConnt.Instance.ShowErrorCodeWithId(iStatusID, CMD.COMMIT_RECEIPT);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        // Sends the next stored or unfinished receipt, if any; when there is none, listeners learn
        // through the storage event that the chain has finished.
        bool bIsHandle = HandleStorageAndUnfinishReceipt();
        if (!bIsHandle)
        {
            Debug.LogError("HandleStorageAndUnfinishReceipt Finish");
            if (s_StorageReceiveCallback != null)
            {
                s_StorageReceiveCallback(sArkType, status, cmdData, sSN, www, extraLocalData);
            }
        }
        m_bBuying = false;
    }

    /// <summary>
    /// 透過PayID 取得當地商品資訊  
    /// </summary>
    /// <param name="sPayID"> PayID</param>
    /// <returns>當地商品資訊 </returns>
    JSON GetLocalPriceProductInfo(string sPayID)
    {
        // Finds the item detail whose PayId equals sPayID and returns a new JSON with its
        // price_currency_code and numeric price; an empty id, no match or an exception gives null,
        // and the caller then leaves out the local fields. Example: a detail with price "$4.99"
        // and code USD yields local_currency USD and local_amount 4.99.
        if (string.IsNullOrEmpty(sPayID))
        {
            Debug.LogError("GetLocalPriceProductInfo sPayID is null");
            return null;
        }

        try
        {
            List<string> sDetailKeys = new List<string>(m_detailsDic.Keys);
            // The key list is copied before the scan; details without SourceData are logged and
            // skipped.
            for (int i = 0; i < sDetailKeys.Count; i++)
            {
                if (m_detailsDic[sDetailKeys[i]].SourceData == null)
                {
                    Debug.LogError("details[ " + sDetailKeys[i] + " ].SourceData != null");
                }
                else
                {
                    if (m_detailsDic[sDetailKeys[i]].PayId == sPayID)
                    {
                        JSON result = new JSON();

                        result["local_currency"] = m_detailsDic[sDetailKeys[i]].SourceData.ToString("price_currency_code");

                        string sPrice = m_detailsDic[sDetailKeys[i]].SourceData.ToString("price");
                        result["local_amount"] = GetNumberPart(sPrice);

                        Debug.Log("GetLocalPriceProductInfo sPayID: " + sPayID + ", LocalCurrencyName: " + result.ToString("local_currency") + ", LocalPrice: " + result.ToString("local_amount"), Debug.PrintLevel.all);
                        return result;
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        return null;
    }

    /// <summary>
    /// 透過PayID 取得當地商品資訊  
    /// </summary>
    /// <param name="prod"> PayID</param>
    /// <returns>當地商品資訊 </returns>
    ProductInfo GetLocalPriceProductInfo(ProductInfo prod)
    {
        // Same search as the string overload, but it writes the local currency name and price into
        // the given product and returns that same object; null means no detail matched, and
        // SendCommitPurchase then omits the local fields.
        if (prod == null)
        {
            Debug.LogError("GetLocalPriceProductInfo prod is null");
            return null;
        }

        try
        {
            List<string> sDetailKeys = new List<string>(m_detailsDic.Keys);
            for (int i = 0; i < sDetailKeys.Count; i++)
            {
                if (m_detailsDic[sDetailKeys[i]].SourceData == null)
                {
                    Debug.LogError("details[ " + sDetailKeys[i] + " ].SourceData != null");
                }
                else
                {
                    ExtraLog.StandDebug.Log("prod.m_sPayID: " + prod.m_sPayID + ", m_detailsDic[ sDetailKeys[i] ]: " + m_detailsDic[sDetailKeys[i]].PayId);
                    if (m_detailsDic[sDetailKeys[i]].PayId == prod.m_sPayID)
                    {
                        prod.m_sLocalCurrencyName = m_detailsDic[sDetailKeys[i]].SourceData.ToString("price_currency_code");

                        string sPrice = m_detailsDic[sDetailKeys[i]].SourceData.ToString("price");
                        prod.m_dLocalPrice = GetNumberPart(sPrice);

                        ExtraLog.SBDebug.Log("PayID: " + prod.m_sPayID + ", LocalCurrencyName: " + prod.m_sLocalCurrencyName + ", LocalPrice: " + prod.m_dLocalPrice);
                        return prod;
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        return null;
    }

    /// <summary>
    /// 取當地商品數值資訊  
    /// </summary>
    /// <param name="sPriceData"> 當地商品資訊 </param>
    /// <returns>當地商品數值資訊 </returns>
    double GetNumberPart(string sPriceData)
    {
        // Keeps every digit and dot of the price text, drops all other characters and parses the
        // rest with the invariant culture. Example: "NT$1,990.00" becomes "1990.00" and then 1990.
        // A second dot is logged but still kept, so "1.2.3" fails to parse; text without digits,
        // or a null string, also throws, and each such failure returns -1.
        try
        {
            bool bIsDet = false;

            string sPrice = string.Empty;
            for (int i = 0; i < sPriceData.Length; i++)
            {
                if (sPriceData[i] == '.')
                {
                    if (bIsDet)
                    {
                        Debug.LogError("Already Dot!!!!!");
                    }

                    // Inserting at the current length appends the character.
                    sPrice = sPrice.Insert(sPrice.Length, sPriceData[i].ToString());

                    bIsDet = true;
                }
                else if (('0' <= sPriceData[i]) && (sPriceData[i] <= '9'))
                {
                    sPrice = sPrice.Insert(sPrice.Length, sPriceData[i].ToString());
                }
            }

            ExtraLog.SBDebug.Log("sPrice: " + sPrice);
            return Convert.ToDouble(sPrice, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        // The float literal widens to the double -1, the result for an unparsable price.
        return -1.0f;
    }

    /// <summary>
    /// Sends at most one pending commit per call and reports whether it did: a payload saved by
    /// SendCommitPurchase for the current user comes first, then the oldest unfinished store
    /// receipt. The commit callbacks call this again after each reply, which walks the backlog one
    /// item at a time; false means nothing was left to send.
    /// </summary>
    public bool HandleStorageAndUnfinishReceipt()
    {
        Debug.Log("HandleStorageAndUnfinishReceipt", Debug.PrintLevel.all);

        JSON storeReceipt = GetStoreUserReceipt();
        if (storeReceipt != null)
        {
            Debug.Log("<color='#dd3366'>GetStoreUserReceipt</color>", Debug.PrintLevel.all);
            SendCommitPurchaseByStorage(storeReceipt);
            return true;
        }

        // The in-memory entry is dropped as soon as its commit is sent; the persisted OrderStore
        // copy stays until a commit reply deletes it, so an item whose send failed comes back when
        // the OrderStore is reloaded at a later pay init.
        if (m_UnfinishProductJsonList.Count > 0)
        {
            Debug.LogError("m_UnfinishProductJsonList.Count: " + m_UnfinishProductJsonList.Count);
            JSON receiveReceiptJS = m_UnfinishProductJsonList[0];
            SendCommitReceiptByUnFinish(receiveReceiptJS);
            m_UnfinishProductJsonList.RemoveAt(0);
            return true;
        }

        Debug.Log("No need HandleStorageAndUnfinishReceipt", Debug.PrintLevel.all);
        return false;
    }

    /// <summary>
    /// 初始化商店
    /// </summary>
    public void InitStore()
    {
        // Requests ArkPay initialization with a fixed product catalogue, skipped while an init is
        // pending or after one has succeeded. The setting's pay_type is fixed to GooglePlay, and
        // each product is stored under its pay id with the dots removed, so "coin0.99" is keyed
        // "coin099" while its pay_id stays "coin0.99". The result comes back through
        // GamePayInitCallback.
        if (m_bStoreInited == false && m_bStoreIniting == false)
        {
            m_bStoreIniting = true;

            string[] productIDArray = {   
                "coin01", "coin02", "coin03", "coin04", "coin05", "coin06", 
                "gem01", "gem02", "gem03", "gem04", "gem05", "gem06", 
                "spec01","spec02","spec03","spec04","spec05","spec06",
                "spec0.99","spec1.99","spec2.99","spec3.99","spec4.99","spec5.99","spec6.99","spec7.99","spec8.99","spec9.99","spec10.99",
                "spec11.99","spec12.99","spec13.99","spec14.99","spec15.99","spec16.99","spec17.99","spec18.99","spec19.99","spec29.99",
                "spec39.99","spec49.99","spec59.99","spec69.99","spec79.99","spec89.99","spec99.99",
                "coin0.99","coin1.99","coin2.99","coin3.99","coin4.99","coin5.99","coin6.99","coin7.99","coin8.99","coin9.99","coin10.99",
                "coin11.99","coin12.99","coin13.99","coin14.99","coin15.99","coin16.99","coin17.99","coin18.99","coin19.99","coin29.99",
                "coin39.99","coin49.99","coin59.99","coin69.99","coin79.99","coin89.99","coin99.99",
                "gem0.99","gem1.99","gem2.99","gem3.99","gem4.99","gem5.99","gem6.99","gem7.99","gem8.99","gem9.99","gem10.99",
            "gem11.99","gem12.99","gem13.99","gem14.99","gem15.99","gem16.99","gem17.99","gem18.99","gem19.99","gem29.99",
            "gem39.99","gem49.99","gem59.99","gem69.99","gem79.99","gem89.99","gem99.99","treasure01", "treasure02", "treasure03", "treasure04", "treasure05",
            "treasure0.99","treasure2.99","treasure3.99","treasure5.99","treasure6.99","treasure7.99","treasure8.99","treasure10.99","treasure11.99","treasure12.99","treasure13.99","treasure14.99",
            "treasure15.99","treasure16.99","treasure17.99","treasure29.99","treasure39.99","pkticket01", "pkticket02", "pkticket03", "pkticket04", "pkticket05",
            "pkticket06","pkticket0.99","pkticket2.99","pkticket3.99","pkticket5.99","pkticket6.99","pkticket7.99","pkticket8.99","pkticket10.99","pkticket11.99","pkticket12.99","pkticket13.99","pkticket14.99",
            "pkticket15.99","pkticket16.99","pkticket17.99","pkticket18.99","pkticket29.99","pkticket39.99","pkticket69.99"
            };

            //讀取內購項目
            JSON setting = new JSON();
            setting["pay_type"] = "GooglePlay";

            JSON productHash = new JSON();
            for (int i = 0; i < productIDArray.Length; i++)
            {
                JSON product = new JSON();
                product["pay_id"] = productIDArray[i];
                productHash[productIDArray[i].Replace(".", string.Empty)] = product;
            }

            setting["products"] = productHash;
            Debug.Log("InitStore: " + setting.serialized, Debug.PrintLevel.all);
            // The purchase results of this verify-mode init reach GamePayCallback, which is
            // subscribed to the verify result event.
            ArkPay.Inst.Init(ArkPay.VerifyMode.Verify, setting);
        }
    }

    /// <summary>
    /// 讀取商店頁面設定
    /// </summary>
    public void SendLoadStorePage()
    {
        // Asks for the store tab settings in the device language; LoadStorePageCallback turns the
        // reply into LoadStorePageArgs.
        JSON jsonData = new JSON();
        jsonData["pay_type"] = m_sPayType;
        jsonData["lang"] = DeviceInformation.Languages(true);
        m_NetWorkCnt.sendCmd(CMD.ASK_STORE_PAGE,
                            jsonData,
                             CmdData.LEVEL.NORMAL,
                             LoadStorePageCallback);
    }

    /// <summary>
    /// 金幣兌換清單
    /// </summary>
    public void SendCoinProductList()
    {
        // The coin and gem requests send the same payload and share ProductListCallback, which
        // rebuilds the coin, gem and PK ticket lists from whatever the reply holds, so either call
        // refreshes all three lists.
        JSON jsonData = new JSON();
        jsonData["pay_type"] = m_sPayType;
        if (!string.IsNullOrEmpty(m_sAppID))
        {
            jsonData["app_id"] = m_sAppID;
        }

        m_NetWorkCnt.sendCmd(CMD.GET_PRODUCT_LIST,
                             jsonData,
                             CmdData.LEVEL.NORMAL,
                             ProductListCallback);
    }

    /// <summary>
    ///寶石兌換清單
    /// </summary>
    public void SendGemProductList()
    {
        JSON jsonData = new JSON();
        jsonData["pay_type"] = m_sPayType;
        if (!string.IsNullOrEmpty(m_sAppID))
        {
            jsonData["app_id"] = m_sAppID;
        }

        m_NetWorkCnt.sendCmd(CMD.GET_PRODUCT_LIST,
                             jsonData,
                             CmdData.LEVEL.NORMAL,
                             ProductListCallback);
    }

    /// <summary>
    /// 周周樂週期商品兌換清單
    /// </summary>
    public void SendWeeklyPassProductList()
    {
        // The week_card event selects the weekly pass offers, and PeriodPassCallBack fills
        // s_WeeklyPassProductList from the reply.
        JSON jsonData = new JSON();
        jsonData["pay_type"] = m_sPayType;
        jsonData["event"] = "week_card";
        if (!string.IsNullOrEmpty(m_sAppID))
        {
            jsonData["app_id"] = m_sAppID;
        }

        m_NetWorkCnt.sendCmd(CMD.GET_PERIOD_SALE,
                             jsonData,
                             CmdData.LEVEL.NORMAL,
                             PeriodPassCallBack);
    }

    /// <summary>
    ///獲得PK門票方案
    /// </summary>
    public void GetPKTicketProductList()
    {
        // Uses its own command but the same ProductListCallback, so this reply also clears the
        // coin and gem lists before refilling them from its product set.
        JSON jsonData = new JSON();
        jsonData["pay_type"] = m_sPayType;
        if (!string.IsNullOrEmpty(m_sAppID))
        {
            jsonData["app_id"] = m_sAppID;
        }

        m_NetWorkCnt.sendCmd(CMD.GET_PK_PRODUCT_LIST,
                             jsonData,
                             CmdData.LEVEL.NORMAL,
                             ProductListCallback);
    }

    /// <summary>
    /// Builds the three-slot store page settings from data.store_list and raises
    /// Event_LoadStorePageCallback. A transport failure returns without raising it. Parse errors
    /// are not caught in this method.
    /// </summary>
    public void LoadStorePageCallback(string sArkType, ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != ResultStatus.Ok)
        {
            Debug.LogError("LoadStorePageCallback callback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("LoadStorePageCallback callback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        if (extraLocalData != null)
        {
            Debug.Log("extraLocalData=" + extraLocalData.serialized, Debug.PrintLevel.all);
        }

        Debug.Log("OnDataReceived: [" + sSN + "]\n" +
            "----- Begin -----" + "\n" +
            cmdData.serialized + "\n" +
            "----- End -----" + "\n", Debug.PrintLevel.all);

        JSON dataJs = cmdData.ToJSON("data");
        JSON storeList = dataJs.ToJSON("store_list");

        int storeCount = 3;
        LoadStorePageArgs args = new LoadStorePageArgs();
        args.StorePageList = new LoadStorePageArgs.StorePageInfo[storeCount];

        if (storeList.fields.ContainsKey("coin"))
        {
            int storePos = 0;
            JSON storeInfo = storeList.ToJSON("coin");
            LoadStorePageArgs.StorePageInfo storePageInfo = new LoadStorePageArgs.StorePageInfo();
            storePageInfo.TabEnabled = storeInfo.ToBoolean("enable");
            storePageInfo.BGUrls = storeInfo.ToString("img_url");
            storePageInfo.ProductBGEnabled = storeInfo.ToBoolean("product_bg");
            args.StorePageList[storePos] = storePageInfo;
        }

        if (storeList.fields.ContainsKey("ticket"))
        {
            int storePos = 1;
            JSON storeInfo = storeList.ToJSON("ticket");
            LoadStorePageArgs.StorePageInfo storePageInfo = new LoadStorePageArgs.StorePageInfo();
            storePageInfo.TabEnabled = storeInfo.ToBoolean("enable");
            storePageInfo.BGUrls = storeInfo.ToString("img_url");
            storePageInfo.ProductBGEnabled = storeInfo.ToBoolean("product_bg");
            args.StorePageList[storePos] = storePageInfo;
        }

        // Only the week_card entry checks for product_bg before reading it; without the key its
        // flag keeps the default false.
        if (storeList.fields.ContainsKey("week_card"))
        {
            int storePos = 2;
            JSON storeInfo = storeList.ToJSON("week_card");
            LoadStorePageArgs.StorePageInfo storePageInfo = new LoadStorePageArgs.StorePageInfo();
            storePageInfo.TabEnabled = storeInfo.ToBoolean("enable");
            storePageInfo.BGUrls = storeInfo.ToString("img_url");
            if (storeInfo.fields.ContainsKey("product_bg"))
            {
                storePageInfo.ProductBGEnabled = storeInfo.ToBoolean("product_bg");
            }
            args.StorePageList[storePos] = storePageInfo;
        }

        if (Event_LoadStorePageCallback != null)
        {
            Event_LoadStorePageCallback(args);
        }
    }

    /// <summary>
    /// 指令回傳
    /// </summary>
    public void ProductListCallback(string sArkType, ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        // Handles a product list reply: sorts each product into the coin, gem or PK ticket list by
        // its first positive base amount, orders each list by price, updates the player's basic
        // data, raises s_ProductListCallback and, if the store is not initialized yet, initializes
        // ArkPay with this reply's data. A transport failure returns before any list is touched.
        if (status != ResultStatus.Ok)
        {
            Debug.LogError("ProductListCallback callback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("ProductListCallback callback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        if (extraLocalData != null)
        {
            Debug.Log("extraLocalData=" + extraLocalData.serialized, Debug.PrintLevel.all);
        }

        Debug.Log("OnDataReceived: [" + sSN + "]\n" +
            "----- Begin -----" + "\n" +
            cmdData.serialized + "\n" +
            "----- End -----" + "\n", Debug.PrintLevel.all);

        try
        {
            JSON dataJs = cmdData.ToJSON("data");
            JSON productJsArray = dataJs.ToJSON("products");
            JSON userDataJS = dataJs.ToJSON("user_info");

            // All three lists are cleared before parsing, so after any reply they hold only that
            // reply's products; an exception midway leaves them partly filled and skips the event
            // and the store init.
            List<string> pJsKeyList = new List<string>(productJsArray.fields.Keys);
            s_CoinProductList.Clear();
            s_GemProductList.Clear();
            s_PKTicketProductList.Clear();
            for (int i = 0; i < pJsKeyList.Count; i++)
            {
                JSON jsProductItem = productJsArray.ToJSON(pJsKeyList[i]);
                // Products without base_item or total_item are skipped; free_rate is read without
                // a check.
                if (jsProductItem == null ||
                    !jsProductItem.fields.ContainsKey("base_item") || !jsProductItem.fields.ContainsKey("total_item"))
                {
                    continue;
                }

                JSON jsBaseItem = (JSON)jsProductItem["base_item"];
                JSON jsTotalItem = (JSON)jsProductItem["total_item"];
                JSON jsFreeRate = (JSON)jsProductItem["free_rate"];

                ProductInfo cmdtInfo = new ProductInfo();
                cmdtInfo.m_sPayID = jsProductItem.ToString("pay_id");
                cmdtInfo.m_sProductID = jsProductItem.ToString("product_id");
                cmdtInfo.m_iTotalVP = jsTotalItem.ToInt("vip_point");
                cmdtInfo.m_sCurrencySymbol = "$";
                cmdtInfo.m_sCurrencyName = jsProductItem.ToString("currency_id");
                cmdtInfo.m_dPrice = jsProductItem.ToDouble("price");
                // tag must name a ProductTag member; an unknown name makes Enum.Parse throw, which
                // ends the whole parse in the catch below.
                cmdtInfo.m_tag = (jsProductItem["tag"] != null) ? (ProductTag)Enum.Parse(typeof(ProductTag), jsProductItem.ToString("tag")) : ProductTag.NONE;
                cmdtInfo.m_bFreeRateFlag = (jsProductItem["show_free_rate"] != null) ? jsProductItem.ToBoolean("show_free_rate") : false;

                // The first positive base amount in the order coin, ticket, pkticket picks the
                // list. Example: base coin 0 and ticket 50 puts the product in s_GemProductList; a
                // product with no positive amount is logged but added to no list.
                if (jsBaseItem.fields.ContainsKey("coin") && jsBaseItem.ToDouble("coin") > 0)
                {
                    cmdtInfo.m_dBaseCoins = jsBaseItem.ToDouble("coin");
                    cmdtInfo.m_dTotalCoins = jsTotalItem.ToDouble("coin");
                    cmdtInfo.m_dFreeRateCoins = jsFreeRate.ToDouble("coin");
                    s_CoinProductList.Add(cmdtInfo);
                }
                else if (jsBaseItem.fields.ContainsKey("ticket") && jsBaseItem.ToDouble("ticket") > 0)
                {
                    cmdtInfo.m_dBaseGems = jsBaseItem.ToDouble("ticket");
                    cmdtInfo.m_dTotalGems = jsTotalItem.ToDouble("ticket");
                    cmdtInfo.m_dFreeRateGems = jsFreeRate.ToDouble("ticket");
                    s_GemProductList.Add(cmdtInfo);
                }
                else if (jsBaseItem.fields.ContainsKey("pkticket") && jsBaseItem.ToDouble("pkticket") > 0)
                {
                    cmdtInfo.m_dBasePKTicket = jsBaseItem.ToDouble("pkticket");
                    cmdtInfo.m_dTotalPKTicket = jsTotalItem.ToDouble("pkticket");
                    cmdtInfo.m_dFreeRatePKTicket = jsFreeRate.ToDouble("pkticket");
                    s_PKTicketProductList.Add(cmdtInfo);
                }
                Debug.Log("cmdtInfo: " + cmdtInfo.ToString(),Debug.PrintLevel.all);
            }

            //Sort Price
            s_CoinProductList.Sort((ProductInfo x, ProductInfo y) => { return x.m_dPrice.CompareTo(y.m_dPrice); });
            s_GemProductList.Sort((ProductInfo x, ProductInfo y) => { return x.m_dPrice.CompareTo(y.m_dPrice); });
            s_PKTicketProductList.Sort((ProductInfo x, ProductInfo y) => { return x.m_dPrice.CompareTo(y.m_dPrice); });

            SetBaseUserInfo(userDataJS);

            if (s_ProductListCallback != null)
            {
                s_ProductListCallback(sArkType, status, cmdData, sSN, www, extraLocalData);
            }

            // The first product or period reply to arrive while no init is pending initializes the
            // store with the server's product data rather than InitStore's fixed list.
            m_ProductDataJson = dataJs; //store
            if (m_bStoreInited == false && m_bStoreIniting == false)
            {
                m_bStoreIniting = true;
                ArkPay.Inst.Init(ArkPay.VerifyMode.Verify, m_ProductDataJson);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    /// <summary>
    /// Handles the weekly pass reply: each product_content entry becomes a PassInfo, and its status
    /// decides which fields are read. A pass on sale gets its price, ids and total and first-time
    /// amounts; a held pass gets its remaining takes and next take time. Base coin and ticket are
    /// read for both. The list is then sorted by SaleType, player data updated,
    /// s_PeriodPassCallback raised, and the store initialized if needed.
    /// </summary>
    public void PeriodPassCallBack(string sArkType, ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != ResultStatus.Ok)
        {
            Debug.LogError("PeriodPassCallBack callback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        Debug.Log("PeriodPassCallBack callback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        if (extraLocalData != null)
        {
            Debug.Log("extraLocalData=" + extraLocalData.serialized, Debug.PrintLevel.all);
        }

        Debug.Log("OnDataReceived: [" + sSN + "]\n" +
            "----- Begin -----" + "\n" +
            cmdData.serialized + "\n" +
            "----- End -----" + "\n", Debug.PrintLevel.all);

        s_WeeklyPassProductList.Clear();
        try
        {
            JSON dataJs = cmdData.ToJSON("data");
            JSON[] productJsArray = dataJs.ToArray<JSON>("product_content");
            JSON userDataJS = dataJs.ToJSON("user_info");
            s_WeeklyPassProductList.Clear();
            for (int i = 0; i < productJsArray.Length; i++)
            {
                JSON productJs = productJsArray[i];
                if (productJs == null
                    || productJs.fields.ContainsKey("base_item") == false)
                    continue;

                JSON baseItemJs = (JSON)(productJs["base_item"]);
               
                PassInfo cmdtInfo = new PassInfo();
                cmdtInfo.m_sFlashSaleID = productJs.ToString("flash_sale_id");

                cmdtInfo.ChangeStatus(productJs.ToString("status"));
                cmdtInfo.SaleType = productJs.ToInt("sale_type");
                if (cmdtInfo.Status == PassInfo.StatusType.Product)
                {
                    cmdtInfo.IsSaling = productJs.ToBoolean("can_buy");

                    cmdtInfo.m_sPayID = productJs.ToString("pay_id");
                    cmdtInfo.m_sProductID = productJs.ToString("product_id");
                    cmdtInfo.m_sCurrencyName = productJs.ToString("currency_id");
                    cmdtInfo.m_dPrice = productJs.ToDouble("price");
                    cmdtInfo.OriginPrice =productJs.ToFloat("fake_price");
                    cmdtInfo.m_sCurrencySymbol = "$";

                    JSON totalItemJs = (JSON)(productJs["total_item"]);
                    JSON firstItemJs = (JSON)(productJs["first_item"]);

                    // VIP points come from first_item, while the coin and ticket totals come from
                    // total_item.
                    cmdtInfo.m_iTotalVP = firstItemJs.ToInt("vip_point");
                    cmdtInfo.m_dTotalCoins = totalItemJs.ToDouble("coin");
                    cmdtInfo.FirstAmontCoin = firstItemJs.ToDouble("coin");
                    cmdtInfo.m_dTotalGems = totalItemJs.ToDouble("ticket");
                    cmdtInfo.FirstAmontGem = firstItemJs.ToDouble("ticket");
                }
                else  //= PassInfo.StatusType.Holding
                {
                    cmdtInfo.RemainingTimes = productJs.ToInt("left_take_times");
                    // Both timestamps are read as doubles and truncated to long; SetReceivTime
                    // gets the next take time together with the server's current time.
                    cmdtInfo.SetReceivTime((long)productJs.ToDouble("next_take_timestamp"), (long)productJs.ToDouble("server_timestamp"));
                }


                if (baseItemJs.fields.ContainsKey("coin") && baseItemJs.ToDouble("coin") > 0)
                {
                    cmdtInfo.m_dBaseCoins = baseItemJs.ToDouble("coin");
                }

                if (baseItemJs.fields.ContainsKey("ticket") && baseItemJs.ToDouble("ticket") > 0)
                {
                    cmdtInfo.m_dBaseGems = baseItemJs.ToDouble("ticket");
                }

                s_WeeklyPassProductList.Add(cmdtInfo);
              
                Debug.Log("cmdtInfo: " + cmdtInfo.ToString(),Debug.PrintLevel.all);
            }
            s_WeeklyPassProductList.Sort((PassInfo a, PassInfo b) => { return a.SaleType - b.SaleType; });

            SetBaseUserInfo(userDataJS);

            if (s_PeriodPassCallback != null)
            {
                s_PeriodPassCallback(sArkType, status, cmdData, sSN, www, extraLocalData);
            }

            m_ProductDataJson = dataJs;//store
            if (m_bStoreInited == false && m_bStoreIniting == false)
            {
                m_bStoreIniting = true;
                ArkPay.Inst.Init(ArkPay.VerifyMode.Verify, m_ProductDataJson);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }


    /// <summary>
    /// Applies the server's payment settings, given as a deserialized reply dictionary, to the pay
    /// option flags, the third party address and the VIP window tabs. The three flags are reset
    /// first and PayOptionWindow reloads them, so a reply without etc_setting leaves every option
    /// hidden. The tabs are switched at the end: normal coin and ticket tabs show only when neither
    /// third party nor SMS pay is allowed, SMS tabs otherwise.
    /// </summary>
    private void UpdateThirdPartyPayInfo(IDictionary dataDic)
    {
        try
        {
            IsShowPayOptionUI = false;
            IsShowGooglePayBtn = false;
            IsShowThirdPayBtn = false;

            if (PayOptionWindow.Instance)
            {
                PayOptionWindow.Instance.GetServerFlags();
            }

            if ((dataDic.Contains("etc_setting")) && (dataDic["etc_setting"] is IDictionary))
            {
                IDictionary etcSetDic = (IDictionary)dataDic["etc_setting"];

                // The address comes straight from third_pay_web_url; a null or empty address turns
                // off both third party pay in the VIP window and the web pay button below.
                LobbyHost.m_sWebThirdPartyAdress = Convert.ToString(etcSetDic["third_pay_web_url"]);
                Debug.Log("m_sWebThirdPartyAdress : " + LobbyHost.m_sWebThirdPartyAdress,Debug.PrintLevel.all);


                if (VIPWindow.Instance)
                {
                    //Check Flag --> third_party_web | third_party_sms
                    VIPWindow.Instance.IsCanSMSPayFromServer = Convert.ToBoolean(etcSetDic["third_pay_sms"]);

                    if (LobbyHost.m_sWebThirdPartyAdress != null && LobbyHost.m_sWebThirdPartyAdress != string.Empty)
                    {
                        VIPWindow.Instance.IsCanThirdPartyPay = true;
                    }
                    else
                    {
                        VIPWindow.Instance.IsCanThirdPartyPay = false;
                    }

                    Debug.Log("IsCanSMSPayFromServer : " + VIPWindow.Instance.IsCanSMSPayFromServer,Debug.PrintLevel.all);
                    Debug.Log("IsCanThirdPartyPay : " + VIPWindow.Instance.IsCanThirdPartyPay,Debug.PrintLevel.all);
                }


                if (etcSetDic.Contains("payment_options_page") && (etcSetDic["payment_options_page"] is IDictionary))
                {
                    IDictionary payOptionDic = (IDictionary)etcSetDic["payment_options_page"];
                    IsShowPayOptionUI = Convert.ToBoolean(payOptionDic["enable"]);
                    IsShowGooglePayBtn = Convert.ToBoolean(payOptionDic["google_play"]);
                    // Web pay needs the web_pay flag and a non-empty address. Example: web_pay
                    // true with an empty third_pay_web_url leaves IsShowThirdPayBtn false.
                    IsShowThirdPayBtn = Convert.ToBoolean(payOptionDic["web_pay"]) && (LobbyHost.m_sWebThirdPartyAdress != null && LobbyHost.m_sWebThirdPartyAdress != string.Empty);                    

                    // PayOptionWindow is asked to reload its flags again now that they hold the
                    // server values.
                    if (PayOptionWindow.Instance)
                    {
                        PayOptionWindow.Instance.GetServerFlags();
                    }
                }
            }
            else
            {
                if (VIPWindow.Instance)
                {
                    VIPWindow.Instance.IsCanThirdPartyPay = false;
                    VIPWindow.Instance.IsCanSMSPayFromServer = false;
                }
            }

            if (VIPWindow.Instance)
            {
                if (VIPWindow.Instance.m_BuyCoinTAB != null)
                {
                    // Example: IsCanThirdPartyPay false and IsCanSMSPay false show m_BuyCoinTAB
                    // and hide m_BuyCoinTAB_SMS; either one true reverses both.
                    VIPWindow.Instance.m_BuyCoinTAB.SetActive(!(VIPWindow.Instance.IsCanThirdPartyPay || VIPWindow.Instance.IsCanSMSPay));
                }

                if (VIPWindow.Instance.m_BuyCoinTAB_SMS != null)
                {
                    VIPWindow.Instance.m_BuyCoinTAB_SMS.SetActive((VIPWindow.Instance.IsCanThirdPartyPay || VIPWindow.Instance.IsCanSMSPay));
                }

                if (VIPWindow.Instance.m_BuyTicketTAB != null)
                {
                    VIPWindow.Instance.m_BuyTicketTAB.SetActive(!(VIPWindow.Instance.IsCanThirdPartyPay || VIPWindow.Instance.IsCanSMSPay));
                }

                if (VIPWindow.Instance.m_BuyTicketTAB_SMS != null)
                {
                    VIPWindow.Instance.m_BuyTicketTAB_SMS.SetActive((VIPWindow.Instance.IsCanThirdPartyPay || VIPWindow.Instance.IsCanSMSPay));
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
    }

    /// <summary>
    /// Copies coin, VIP level and VIP point from a reply's user_info into the shared player data;
    /// an error is logged, and fields written before it keep their new values.
    /// </summary>
    private void SetBaseUserInfo(JSON userData)
    {
        try
        {
            m_userData.m_dMoneyNum = userData.ToDouble("coin");//Coin
            m_userData.m_iVIPType = userData.ToInt("vip_level");//VIP Level
            m_userData.m_iVIPPointNum = userData.ToInt("vip_point");//VIP Point
        }
        catch (SystemException e)
        {
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
    }

    /// <summary>
    /// Wraps a reply as NetworkConnt.ReceiveDataArgs: the status becomes m_iCode and the JSON is
    /// serialized and read back through MiniJSON into a plain dictionary. A null reply or any
    /// exception yields args built with -1.
    /// </summary>
    private NetworkConnt.ReceiveDataArgs GetDataArgs(int iArkStatus, JSON arkDataJson, WWW www)
    {
        try
        {
            if (arkDataJson == null)
            {
                Debug.LogError("GetDataArgs arkDataJson == null");
                return new NetworkConnt.ReceiveDataArgs(-1);
            }

            NetworkConnt.ReceiveDataArgs receiveDartaArgs = new NetworkConnt.ReceiveDataArgs();
            receiveDartaArgs.m_iCode = iArkStatus;
            receiveDartaArgs.m_ErrorStr = ErrorCls.ErrorStr.success;
            receiveDartaArgs.m_Data = (IDictionary)MiniJSON.Json.Deserialize(arkDataJson.serialized);

            return receiveDartaArgs;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
        }
        return new NetworkConnt.ReceiveDataArgs(-1);
    }

    /// <summary>
    /// Called by OrderStore.addOrder once a receipt string has been saved. On status 0 the
    /// receipt's sku is consumed, so a store purchase handled this way is consumed only after its
    /// receipt is persisted for a later server commit; a nonzero status leaves it unconsumed.
    /// </summary>
    void StoreDone(string sType, int iStatus, string sMessage, string sOrderData)
    {
        if (iStatus != 0)
        {
            return;
        }

        JSON receiptJS = new JSON();
        receiptJS.serialized = sOrderData;
        Debug.Log("receiptJS: " + receiptJS.serialized, Debug.PrintLevel.all);

        //Product Key
        string sItemPayID = receiptJS.ToString("sku");
        AddConsume(sItemPayID);
    }

    /// <summary>
    /// Delete results are only logged; a failed delete leaves the record in the OrderStore.
    /// </summary>
    void StoreDeleteDone(string sType, int iStatus, string sMessage, string sOrderData)
    {
        Debug.Log("StoreDeleteDone( " + sType + ", " + iStatus + ", " + sMessage + ", " + sOrderData + ")", Debug.PrintLevel.all);
    }

    /// <summary>
    /// Handles the result of one consume call and starts the next. The current pay id leaves the
    /// queue whether the consume succeeded or failed, so a failed consume is not retried here. The
    /// next id is taken from the end of the queue. Example: queue [a, b, c] with a being consumed;
    /// this callback removes a and starts c, leaving [b, c].
    /// </summary>
    void GoogleConsumeCallback(int code, string msg)
    {
        Debug.Log("GoogleConsumeCallback(" + code + ", " + msg + ")", Debug.PrintLevel.all);

        if (code == 0)
        {
            Debug.Log("Consume Success", Debug.PrintLevel.all);
        }
        else
        {
            Debug.LogError("Consume Fail");
        }

        // List.Remove drops only the first occurrence, so a pay id queued twice is consumed twice.
        m_ConsumeList.Remove(m_sConsumingPayID);
        if (m_ConsumeList.Count > 0)
        {
            m_bConsuming = true;
            m_sConsumingPayID = m_ConsumeList[m_ConsumeList.Count - 1];
            GooglePlay.Inst.ConsumeByPayId(m_sConsumingPayID);
        }
        else
        {
            m_bConsuming = false;
        }
    }

    public void ResolveUnfinishedTransaction()
    {
        Debug.Log("ResolveUnfinishedTransaction", Debug.PrintLevel.all);
        // The owned purchases reach ResolveGetOwnPurchaseCallback asynchronously.
        GooglePlay.Inst.GetOwnPurchaseRequest(ResolveGetOwnPurchaseCallback);
    }

    /// <summary>
    /// Sorts the store's owned but unconsumed purchases. A purchase whose signed_data is already in
    /// the receipt storage or in the OrderStore has been saved for a commit, so it is consumed now.
    /// Any other purchase is tagged with the bundle id, queued in memory and persisted, and
    /// StoreDone consumes it after the save. Item details are requested afterwards.
    /// </summary>
    void ResolveGetOwnPurchaseCallback(string sData)
    {
        Debug.Log("TotalResolving: " + sData, Debug.PrintLevel.all);

        JSON ownPurchaseJS = new JSON();
        ownPurchaseJS.serialized = sData;
        // A havepurchased value that is not a list of JSON objects makes this method throw before
        // item details are requested and the flag below is set.
        List<object> resultArray = (List<object>)ownPurchaseJS["havepurchased"];
        Debug.Log("resultArray: " + resultArray.Count, Debug.PrintLevel.all);
        for (int i = 0; i < resultArray.Count; i++)
        {
            JSON resultJS = (JSON)resultArray[i];
            Debug.Log("Resolving: " + resultJS.serialized, Debug.PrintLevel.all);
            //Product Key
            string sProdKey = resultJS.ToString("sku");
            //sReceiptData
            string sReceiptsPurchasedJS = resultJS.ToString("signed_data");

            if (HasReceiptDataInStorage(sReceiptsPurchasedJS))
            {
                Debug.Log("HasReceiptDataInStorage", Debug.PrintLevel.all);
                AddConsume(sProdKey);
            }
            else if (HasReceiptRecord(sReceiptsPurchasedJS))
            {
                Debug.Log("HasReceiptRecord in m_UnfinishReceipt", Debug.PrintLevel.all);
                AddConsume(sProdKey);
            }
            else
            {
                // The bundle id travels inside the receipt, which later becomes the pay_data of
                // its COMMIT_RECEIPT request.
                resultJS["bundle_id"] = m_sAppID;

                m_UnfinishProductJsonList.Add(resultJS);
                m_UnfinishReceipt.addOrder(StoreDone, resultJS.serialized);
            }
        }
        GetItemDetail();
        m_bReceiveUnfinishProduct = true;
        Debug.Log("m_UnfinishProductJsonList: " + m_UnfinishProductJsonList.Count, Debug.PrintLevel.all);
    }

    /// <summary>
    /// Checks whether any payload saved by SendCommitPurchase carries exactly this string as
    /// pay_data.signed_data; null entries are skipped.
    /// </summary>
    bool HasReceiptDataInStorage(string sReceiptData)
    {
        Debug.Log("HasReceiptDataInStorage(" + sReceiptData + ")", Debug.PrintLevel.all);
        Debug.Log("ArkPay.ReceiptStorage.Inst.Count: " + ArkPay.ReceiptStorage.Inst.Count, Debug.PrintLevel.all);
        for (int i = 0; i < ArkPay.ReceiptStorage.Inst.Count; ++i)
        {
            JSON correspondingOrder = ArkPay.ReceiptStorage.Inst.GetReceiptByIndex(i);

            if (correspondingOrder != null)
            {
                Debug.Log("correspondingOrder: " + correspondingOrder.serialized, Debug.PrintLevel.all);
                string signedData = correspondingOrder.ToJSON("pay_data").ToString("signed_data");

                if (sReceiptData == signedData)
                {
                    Debug.Log("sReceiptData == sSignedData", Debug.PrintLevel.all);
                    return true;
                }
            }
            else
            {
                Debug.Log("correspondingOrder == null", Debug.PrintLevel.all);
            }
        }
        Debug.Log("sReceiptData != sSignedData", Debug.PrintLevel.all);
        return false;
    }

    /// <summary>
    /// Looks for a persisted receipt whose signed_data equals sCommitSigned and, when bDelete is
    /// set, deletes that entry by its index. The stored strings are serialized receipts with the
    /// nested signed_data quotes escaped, so each value is extracted by key and its backslash-quote
    /// pairs are turned back into plain quotes before the exact comparison. Only the first match is
    /// handled.
    /// </summary>
    bool HasReceiptRecord(string sCommitSigned, bool bDelete = false)
    {
        Debug.Log("HasReceiptRecord( " + sCommitSigned + ", " + bDelete + ")", Debug.PrintLevel.all);

        List<string> sReceiptList = m_UnfinishReceipt.loadOrder();

        if (sReceiptList != null)
        {
            for (int i = 0; i < sReceiptList.Count; i++)
            {
                Debug.Log("sReceiptList[" + i + "]: " + sReceiptList[i], Debug.PrintLevel.all);

                string sSignedData = BaseFunc.GetValueByKey(sReceiptList[i], "signed_data");
                sSignedData = sSignedData.Replace("\\\"", "\"");

                if (sCommitSigned == sSignedData)
                {
                    if (bDelete == true)
                    {
                        Debug.Log("Delete Data sReceiptList[" + i + "]", Debug.PrintLevel.all);
                        m_UnfinishReceipt.deleteOrder(StoreDeleteDone, i);
                    }
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Queues a pay id for consumption and starts it at once when no consume is running; otherwise
    /// GoogleConsumeCallback picks it up later. Each call reassigns the consume callback, replacing
    /// any other handler on that delegate. Example: idle, AddConsume(a) starts a; AddConsume(b)
    /// while a runs leaves [a, b] with b waiting.
    /// </summary>
    void AddConsume(string sItemPayID)
    {
        Debug.Log("AddConsume: " + sItemPayID, Debug.PrintLevel.all);
        GooglePlay.Inst.GameConsumeCallbackEvent = GoogleConsumeCallback;
        m_ConsumeList.Add(sItemPayID);
        if (m_bConsuming == false)
        {
            m_bConsuming = true;
            m_sConsumingPayID = sItemPayID;
            Debug.Log("consume: " + m_sConsumingPayID, Debug.PrintLevel.all);
            GooglePlay.Inst.ConsumeByPayId(sItemPayID);
        }
    }

    /// <summary>
    /// Resends a payload saved by SendCommitPurchase unchanged with COMMIT_PURCHASE; the same JSON
    /// goes as extra local data so CommitByStorageCallback can remove exactly that receipt from
    /// storage.
    /// </summary>
    void SendCommitPurchaseByStorage(JSON jsonData)
    {
        Debug.Log("<color='#dd3366'>SendCommitPurchaseByStorage:</color>" + jsonData.serialized, Debug.PrintLevel.all);

        m_bBuying = true;
        m_NetWorkCnt.sendCmd(CMD.COMMIT_PURCHASE,
                             jsonData,
                             CmdData.LEVEL.NORMAL,
                             CommitByStorageCallback,
                             0,
                             jsonData);//次callback, 最後一個參數是跨callback傳入之參數
    }

    /// <summary>
    /// Handles the reply to a stored receipt commit and continues the recovery chain. The result
    /// code here is data.status. On 0 the receipt leaves storage, a game block becomes a reward
    /// entry, a treasure block is only logged, and the item is consumed. Code 300 also removes and
    /// consumes; 302 and other codes leave the receipt stored. Every parsed reply then hands over
    /// to HandleStorageAndUnfinishReceipt.
    /// </summary>
    void CommitByStorageCallback(string sArkType, ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != ResultStatus.Ok)
        {
            Debug.LogError("CommitByStorageCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            bool bFlag = HandleStorageAndUnfinishReceipt();
            if (!bFlag)
            {
                Debug.Log("HandleStorageAndUnfinishReceipt Finish", Debug.PrintLevel.all);
                if (s_StorageReceiveCallback != null)
                {
                    s_StorageReceiveCallback(sArkType, status, cmdData, sSN, www, extraLocalData);
                }
            }
            return;
        }

        if (cmdData == null)
        {
            Debug.LogError("CommitByStorageCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=null sn=" + sSN);
            bool bFlag = HandleStorageAndUnfinishReceipt();
            if (!bFlag)
            {
                Debug.Log("HandleStorageAndUnfinishReceipt Finish", Debug.PrintLevel.all);
                if (s_StorageReceiveCallback != null)
                {
                    s_StorageReceiveCallback(sArkType, status, cmdData, sSN, www, extraLocalData);
                }
            }
            return;
        }

        Debug.Log("CommitByStorageCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);

        try
        {
            JSON dataJS = cmdData.ToJSON("data");
            int iStatusID = dataJS.ToInt("status");
            if (iStatusID == 0)
            {
                bool bIsRemoveSuccess = ArkPay.ReceiptStorage.Inst.RemoveReceipt(extraLocalData);
                Debug.Log("bIsRemoveSuccess: " + bIsRemoveSuccess, Debug.PrintLevel.all);

                if (dataJS.fields.ContainsKey("treasure"))//兑换寶箱
                {
                    JSON treasureData = dataJS.ToJSON("treasure");
                    Debug.Log("treasureData: " + treasureData.serialized, Debug.PrintLevel.all);
                }
                else if (dataJS.fields.ContainsKey("game"))
                {
                    JSON gameData = dataJS.ToJSON("game");
                    Debug.Log("gameData: " + gameData.serialized, Debug.PrintLevel.all);
                    GetProductData pdPurInfo = ParseProductData(dataJS, GetProductData.TYPE.STORAGE);
                    m_StorageProductDataList.Add(pdPurInfo);
                }
                else
                {
                    Debug.LogError("no game && no treasure");
                }

                //Get signed_data
                string commitSignedData = dataJS.ToJSON("commit_data").ToJSON("pay_data").ToString("signed_data");
                JSON commitSignedJs = new JSON();
                commitSignedJs.serialized = commitSignedData;
                string sPayID = commitSignedJs.ToString("productId");
                Debug.Log("sPayID: " + sPayID, Debug.PrintLevel.all);
                AddConsume(sPayID);
            }
            else
            {
                if (iStatusID == 300)
                {
                    //清除資料
                    bool bIsRemoveSuccess = ArkPay.ReceiptStorage.Inst.RemoveReceipt(extraLocalData);

                    //Get signed_data
                    string commitSignedData = dataJS.ToJSON("commit_data").ToJSON("pay_data").ToString("signed_data");
                    JSON commitSignedJs = new JSON();
                    commitSignedJs.serialized = commitSignedData;
                    string sPayID = commitSignedJs.ToString("productId");
                    Debug.Log("sPayID: " + sPayID, Debug.PrintLevel.all);
                    AddConsume(sPayID);
                }
                else if (iStatusID == 302)
                {
                }
                else
                {
                    Debug.LogError("dataJS: " + dataJS.serialized);
                }
                // Every nonzero code is logged under the current purchase id, raised to fail
                // listeners and shown as an error for COMMIT_PURCHASE.
                Debug.LogError("CommitCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
                LogCtrl.Instance.SendBuyFailLog(m_sPurchaseID, "commit", m_sPayType, iStatusID, string.Empty, string.Empty);

                if (s_CommitPurchaseFailCallback != null)
                {
                    s_CommitPurchaseFailCallback(sArkType, status, cmdData, sSN, www, extraLocalData);
                }

                NetworkConnt.Instance.ShowErrorCodeWithId(iStatusID, CMD.COMMIT_PURCHASE);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        //Still Have Unfinishd
        bool bIsHandle = HandleStorageAndUnfinishReceipt();
        if (!bIsHandle)
        {
            Debug.Log("HandleStorageAndUnfinishReceipt Finish", Debug.PrintLevel.all);
            if (s_StorageReceiveCallback != null)
            {
                s_StorageReceiveCallback(sArkType, status, cmdData, sSN, www, extraLocalData);
            }
        }
        m_bBuying = false;
    }

    /// <summary>
    /// 同同通知Server
    /// </summary>
    /// <param name="jsonData"></param>
    private IEnumerator SendCommitPurchaseWaitforSecs(JSON jsonData, float fSecs)
    {
        // Waits fSecs of scaled game time and then sends the commit; SendCommitPurchase passes 0.1
        // s. The payload also travels as extra local data so CommitCallback can remove the stored
        // receipt.
        yield return new WaitForSeconds(fSecs);
        m_NetWorkCnt.sendCmd(CMD.COMMIT_PURCHASE,
                             jsonData,
                             CmdData.LEVEL.NORMAL,
                             CommitCallback,
                             0,
                             jsonData);//次callback, 最後一個參數是跨callback傳入之參數
    }

    /// <summary>
    /// Handles the commit of a purchase made in this session. A transport failure or an empty reply
    /// is logged and returns, leaving the stored receipt for the recovery path. With data.status 0
    /// the receipt is removed, the bought item consumed, and game or treasure data passed on
    /// through s_BuyProductCallback. A nonzero code, or success without either block, counts as
    /// failure. After a parsed reply the buying flag is cleared and resale offers are requested.
    /// </summary>
    void CommitCallback(string sArkType, ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != ResultStatus.Ok)
        {
            Debug.LogError("sendCmd callback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);

            if (cmdData != null)
            {
                JSON statusData = cmdData.ToJSON("status");
                // When the failed request returned a body, its status id and message go into the
                // fail log; otherwise the code is -1.
                LogCtrl.Instance.SendBuyFailLog(m_sPurchaseID, "commit", m_sPayType, statusData.ToInt("id"), statusData.ToString("msg"), cmdData.serialized);
            }
            else
            {
                LogCtrl.Instance.SendBuyFailLog(m_sPurchaseID, "commit", m_sPayType, -1, string.Empty, string.Empty);
            }
            return;
        }

        if (cmdData == null)
        {
            Debug.LogError("CommitCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=null  sn=" + sSN);
            SystemMessageControl.SystemMsgShow(null, SystemMessageControl.MsgKind.StringMsg, Txt.ERROR_CHECK_PAYMENT, PushBtnEventType.NONE, Txt.NON, Txt.NON);
            LogCtrl.Instance.SendBuyFailLog(m_sPurchaseID, "commit", m_sPayType, -2, string.Empty, string.Empty);
            return;
        }
        Debug.Log("CommitCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);

        if (extraLocalData != null)
        {
            Debug.Log("extraLocalData=" + extraLocalData.serialized, Debug.PrintLevel.all);
        }

        try
        {
            JSON dataJS = cmdData.ToJSON("data");
            int iStatusID = dataJS.ToInt("status");
            if (iStatusID == 0)
            {
                // Removal matches the payload passed as extra local data, which is the payload
                // SendCommitPurchase stored and sent.
                bool bIsRemoveSuccess = ArkPay.ReceiptStorage.Inst.RemoveReceipt(extraLocalData);
                Debug.Log("bIsRemoveSuccess: " + bIsRemoveSuccess, Debug.PrintLevel.all);

                // The consumed id is the pay id of the product being bought, not an id read from
                // the reply.
                AddConsume(m_BuyingProduct.m_sPayID);

                bool bIsOpenTreasure = false;
                if (dataJS.fields.ContainsKey("game"))
                {
                    bIsOpenTreasure = true;
                    JSON gameJS = dataJS.ToJSON("game");
                    GetProductData.TYPE type = GetProductData.TYPE.NOMARL;
                    if (m_BuyingProduct != null)
                    {
                        // A product with a flash-sale ID is recorded as a SUPER_DEAL reward, and
                        // any other as NOMARL.
                        type = (string.IsNullOrEmpty(m_BuyingProduct.m_sFlashSaleID)) ? GetProductData.TYPE.NOMARL : GetProductData.TYPE.SUPER_DEAL;
                    }
                    else
                    {
                        Debug.LogError("m_BuyingProduct == null");
                    }


                    // The previous result is kept before the new one replaces it.
                    m_PrevObtainProdData = m_ObtainProductData;
                    m_ObtainProductData = ParseProductData(dataJS, type);

                    LogCtrl.Instance.LogPlayerEvent(LogCtrl.EVENT_ID.BUY_SUCCESS, m_BuyingProduct.m_sProductID, SceneManager.GetActiveScene().name);
                    LogCtrl.Instance.SendEventToPartner(LogCtrl.PARTNER_EVENT_ID.Purchased, "totalPrice", (float)m_BuyingProduct.m_dPrice);

                    if (gameJS.fields.ContainsKey("event"))
                    {
                        string sEvent = gameJS.ToString("event");

                        if (sEvent == "week_card")
                        {
                            // For a weekly pass purchase the stored view count is logged and reset
                            // to 0.
                            string sWeeklyPassSawDataCount = PlayerPrefs.GetInt("WeeklyPassSawCount").ToString();
                            PlayerPrefs.SetInt("WeeklyPassSawCount", 0);
                            LogCtrl.Instance.LogPlayerEvent(LogCtrl.EVENT_ID.BUY_WEEKLYPASS, sWeeklyPassSawDataCount, string.Empty);
                        }
                    }


                    if (s_BuyProductCallback != null)
                    {
                        s_BuyProductCallback(sArkType, status, cmdData, sSN, www, extraLocalData);
                    }
                }

                if (dataJS.fields.ContainsKey("treasure"))
                {
                    bIsOpenTreasure = true;
                    JSON treasureData = dataJS.ToJSON("treasure");
                    Debug.Log("treasureData: " + treasureData.serialized, Debug.PrintLevel.all);

                    if (s_BuyProductCallback != null)
                    {
                        // For a treasure result subscribers get the treasure block instead of the
                        // full reply; when a game block is also present they are called twice.
                        s_BuyProductCallback(sArkType, status, treasureData, sSN, www, extraLocalData);
                    }
                }

                // Example: status 0 with neither a game nor a treasure block clears the result and
                // is logged as failure code -3.
                if (bIsOpenTreasure == false)
                {
                    m_ObtainProductData = null;

                    Debug.LogError("dataJS: " + dataJS.serialized);

                    LogCtrl.Instance.SendBuyFailLog(m_sPurchaseID, "commit", m_sPayType, -3, string.Empty, string.Empty);

                    if (s_CommitPurchaseFailCallback != null)
                    {
                        s_CommitPurchaseFailCallback(sArkType, status, cmdData, sSN, www, extraLocalData);
                    }

                    NetworkConnt.Instance.ShowErrorCodeWithId(iStatusID, CMD.COMMIT_PURCHASE);
                }
            }
            else
            {
                switch (iStatusID)
                {
                    // Code 300 deletes the persisted record matched by signed_data and consumes
                    // the item named in commit_data, as in the recovery path.
                    case 300:
                        Debug.LogError("PAY DATA IS ILLEGAL(300): " + cmdData.ToString("msg"));
                        dataJS = cmdData.ToJSON("data");
                        int iCommitStatus = dataJS.ToInt("commit_status");
                        Debug.LogError("iCommitStatus: " + iCommitStatus);

                        JSON commitDataJS = dataJS.ToJSON("commit_data").ToJSON("pay_data");
                        Debug.Log("sPayData: " + commitDataJS.serialized, Debug.PrintLevel.all);
                        string commitSignedDataStr = commitDataJS.ToString("signed_data");

                        //删除这个资料
                        HasReceiptRecord(commitSignedDataStr, true);

                        JSON commitData = dataJS.ToJSON("commit_data");
                        string sItemPayID = commitData.ToString("pay_id");
                        AddConsume(sItemPayID);
                        break;
                    case 305:
                        Debug.LogError("USER ORDER NOT EXIST(305): " + cmdData.ToString("msg"));
                        break;
                    case 302:
                        Debug.LogError("THIRD PARTY VERIFY FAIL(302): " + cmdData.ToString("msg"));
                        break;
                    default:
                        Debug.LogError("ERROR(" + iStatusID + "): " + cmdData.ToString("msg"));
                        break;
                }
                m_ObtainProductData = null;
                Debug.LogError("CommitCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN);
                LogCtrl.Instance.SendBuyFailLog(m_sPurchaseID, "commit", m_sPayType, iStatusID, string.Empty, string.Empty);

                if (s_CommitPurchaseFailCallback != null)
                {
                    s_CommitPurchaseFailCallback(sArkType, status, cmdData, sSN, www, extraLocalData);
                }

                NetworkConnt.Instance.ShowErrorCodeWithId(iStatusID, CMD.COMMIT_PURCHASE);
            }
        }
        catch (Exception e)
        {
            m_ObtainProductData = null;
            Debug.LogError(e.ToString());

            if (s_CommitPurchaseFailCallback != null)
            {
                s_CommitPurchaseFailCallback(sArkType, status, cmdData, sSN, www, extraLocalData);
            }
        }

        // Resale offers are requested after every parsed reply, success or failure, through the
        // singleton.
        m_bBuying = false;
        Instance.SendGetReSale();
    }
    /// <summary>
    /// Builds a new result object from a purchase reply's data block through ParseProductDataRef.
    /// </summary>
    public static GetProductData ParseProductData(JSON dataJS, GetProductData.TYPE type)
    {
        GetProductData pdPurInfo = new GetProductData();
        ParseProductDataRef(ref pdPurInfo, dataJS, type);
        return pdPurInfo;
    }

    /// <summary>
    /// Fills a result from a purchase reply's data block: the rotary data gets flash_sale,
    /// flash_resale and the game block's lucky_wheel_data, and the amounts, balances and VIP info
    /// come from the game block. A null vPd is replaced by a new object, which the ref parameter
    /// hands back to the caller.
    /// </summary>
    public static void ParseProductDataRef(ref GetProductData vPd, JSON dataJS, GetProductData.TYPE type)
    {
        if (vPd == null)
        {
            vPd = new GetProductData();
        }

        vPd.m_RotaryData.SetRotaryInitData(dataJS.ToJSON("flash_sale"));//原本的
        vPd.m_RotaryData.SetRotaryResaleData(dataJS.ToJSON("flash_resale"));

        JSON gameData = dataJS.ToJSON("game");
        ParseProductDataRef_Deep(ref vPd, gameData, type);

        vPd.m_RotaryData.SetRotaryResultData(gameData.ToJSON("lucky_wheel_data"));
    }

    /// <summary>
    /// Reads the reward amounts from a game block and updates the shared player balances. The
    /// amount source is chosen by precedence: lucky_wheel_data.item_sum_up, then product_item, then
    /// product_info. Coin, ticket, PK ticket and VIP point balances are set from after_user_data,
    /// and the VIP points before the purchase are derived from them.
    /// </summary>
    public static void ParseProductDataRef_Deep(ref GetProductData vPd, JSON gameData, GetProductData.TYPE type)
    {
        vPd.m_type = type;

        if (gameData.fields.ContainsKey("lucky_wheel_data"))
        {
            JSON luckyData = gameData.ToJSON("lucky_wheel_data");
            JSON itemSumJs = luckyData.ToJSON("item_sum_up");
            Debug.Log(itemSumJs.serialized, Debug.PrintLevel.all);
            vPd.m_dCoin = itemSumJs.ToDouble("coin");
            vPd.m_dGem = itemSumJs.ToDouble("ticket");
            vPd.m_iVPAdd = itemSumJs.ToInt("vip_point");
        }
        else if (gameData.fields.ContainsKey("product_item"))
        {
            JSON itemSumJs = gameData.ToJSON("product_item");
            Debug.Log(itemSumJs.serialized, Debug.PrintLevel.all);
            vPd.m_dCoin = itemSumJs.ToDouble("coin");
            vPd.m_dGem = itemSumJs.ToDouble("ticket");
            vPd.m_dPKTicket = itemSumJs.ToDouble("pkticket");
            vPd.m_iVPAdd = itemSumJs.ToInt("vip_point");
        }
        else if (gameData.fields.ContainsKey("product_info"))
        {
            // In the product_info case coin and VIP points come from total_item, but the gem
            // amount is read from product_info itself.
            JSON itemSumJs = gameData.ToJSON("product_info");
            Debug.Log(itemSumJs.serialized, Debug.PrintLevel.all);
            JSON totalItemJs = itemSumJs.ToJSON("total_item");
            Debug.Log(totalItemJs.serialized, Debug.PrintLevel.all);
            vPd.m_dCoin = totalItemJs.ToDouble("coin");
            vPd.m_dGem = itemSumJs.ToDouble("ticket");
            vPd.m_iVPAdd = totalItemJs.ToInt("vip_point");
        }
        else
        {
            Debug.LogError("no product_item or product_info");
        }

        JSON afterUserData = gameData.ToJSON("after_user_data");
        PlayerData.Instance.m_dMoneyNum = afterUserData.ToDouble("coin");
        PlayerData.Instance.m_iTicketBalance = afterUserData.ToInt("ticket");
        PlayerData.Instance.m_iPKTicket = afterUserData.ToInt("pkticket");
        PlayerData.Instance.m_iVIPPointNum = afterUserData.ToInt("vip_point");

        // Example: after_user_data vip_point 1500 and a reward of 200 VIP points give m_iVPOri
        // 1300.
        vPd.m_iVPOri = PlayerData.Instance.m_iVIPPointNum - vPd.m_iVPAdd;

        vPd.m_bIsVIPUp = GetUserVIPData(gameData, out vPd.m_nowVIP, out vPd.m_nextVIP);

    }

    /// <summary>
    /// Builds the current and next VIP level records from vip_level_info and updates the player's
    /// VIP data. The next level is the current one plus 1, so vip_level 3 gives 4. If
    /// after_vip_level_info exists, the purchase raised the level: rates for both records are
    /// filled, the player's VIP info becomes the next record and true is returned; otherwise the
    /// player gets the current record and false. The current record's rates are filled only in the
    /// level-up case.
    /// </summary>
    public static bool GetUserVIPData(JSON gameData, out VIPInfo nowVIP, out VIPInfo nextVIP)
    {
        JSON vipLevelInfo = gameData.ToJSON("vip_level_info");
        nowVIP = new VIPInfo();
        PlayerData.Instance.m_iVIPType = vipLevelInfo.ToInt("vip_level");
        nowVIP.m_iVIPLv = vipLevelInfo.ToInt("vip_level");
        nowVIP.m_iThisLvVp = vipLevelInfo.ToInt("need_vip_point");
        nowVIP.m_iNextLvVp = vipLevelInfo.ToInt("next_vip_point");
        nowVIP.m_iVIPNextLv = nowVIP.m_iVIPLv + 1;

        nextVIP = new VIPInfo();
        nextVIP.m_iVIPLv = nowVIP.m_iVIPNextLv;

        bool bIsVIPUp = false;
        if (gameData.fields.ContainsKey("after_vip_level_info"))
        {
            nowVIP.m_fVPRate = vipLevelInfo.ToFloat("add_point_odds");
            nowVIP.m_fBuyCoinRate = vipLevelInfo.ToFloat("buy_coin_odds");
            nowVIP.m_fSharePostRate = vipLevelInfo.ToFloat("share_post_odds");
            nowVIP.m_fDailyRate = vipLevelInfo.ToFloat("daily_bonus_odds");

            JSON nextVIPLevelInfo = gameData.ToJSON("after_vip_level_info");
            nextVIP.m_iThisLvVp = nextVIPLevelInfo.ToInt("need_vip_point");
            nextVIP.m_iNextLvVp = nextVIPLevelInfo.ToInt("next_vip_point");

            nextVIP.m_fVPRate = nextVIPLevelInfo.ToFloat("add_point_odds");
            nextVIP.m_fBuyCoinRate = nextVIPLevelInfo.ToFloat("buy_coin_odds");
            nextVIP.m_fSharePostRate = nextVIPLevelInfo.ToFloat("share_post_odds");
            nextVIP.m_fDailyRate = nextVIPLevelInfo.ToFloat("daily_bonus_odds");
            PlayerData.Instance.m_VIPInfo = nextVIP;
            bIsVIPUp = true;
        }
        else
        {
            PlayerData.Instance.m_VIPInfo = nowVIP;
            bIsVIPUp = false;
        }

        JSON afterUser = gameData.ToJSON("after_user_data");
        // m_iVPNum is also set from after_user_data, next to m_iVIPPointNum, which the caller
        // sets.
        PlayerData.Instance.m_iVPNum = afterUser.ToInt("vip_point");
        return bIsVIPUp;
    }

    /// <summary>
    /// 獲得所有商品資訊
    /// </summary>
    public void GetItemDetail()
    {
        // Called at the end of ResolveGetOwnPurchaseCallback, after the owned purchases have been
        // sorted.
        Debug.Log("GetItemDetail", Debug.PrintLevel.all);
        ArkPay.Inst.GetItemDetail();
    }

    /// <summary>
    /// 要求通知Server已經付款
    /// </summary>
    /// <param name="receiptInfo"></param>
    public void SendCommitPurchase(JSON receiptInfo)
    {
        // Builds the commit payload for m_BuyingProduct from the store receipt, with the server
        // purchase id, the user's ark id, the language and the local price when known. The payload
        // is saved in the receipt storage before the send, so a commit that never succeeds can be
        // resent by HandleStorageAndUnfinishReceipt; the send runs 0.1 s later through a
        // coroutine. m_BuyingProduct must be set, since the pay_id line reads it.
        m_bBuying = true;

        //建立JSON資料
        JSON jsonData = new JSON();
        jsonData["purchase_id"] = m_sPurchaseID;
        jsonData["pay_type"] = m_sPayType;
        jsonData["pay_data"] = receiptInfo; //上面傳回來的JSON，直接代入
        jsonData["ark_id"] = m_user.m_sArkID;
        jsonData["pay_id"] = m_BuyingProduct.m_sPayID;
        jsonData["lang"] = DeviceInformation.Languages(true);
        
        ProductInfo product = GetLocalPriceProductInfo(m_BuyingProduct);
        if (product != null)
        {
            jsonData["local_currency"] = product.m_sLocalCurrencyName;
            jsonData["local_amount"] = product.m_dLocalPrice;
        }

        Debug.Log("jsonData: " + jsonData.serialized, Debug.PrintLevel.all);

        ArkPay.ReceiptStorage.Inst.AddReceipt(jsonData);
       
        ArkUtility.StartAsync(SendCommitPurchaseWaitforSecs(jsonData, 0.1f));
    }

    /// <summary>
    /// 通知Server更換購商品
    /// </summary>
    public void SendMakeOrder(ProductInfo.Type type, int iItemID)
    {
        // Picks the product at index iItemID of the list for the given type and orders it. Only
        // the upper bound is checked, so a negative index throws from the list indexer; an index
        // at or past the end is logged and nothing is sent. Weekly passes pass the week_card
        // event, which replaces any flash sale event in the request.
        switch (type)
        {
            case ProductInfo.Type.Coin:
                if (iItemID < s_CoinProductList.Count)
                {
                    m_BuyingProduct = s_CoinProductList[iItemID];
                    SendMakeOrder();

                    LogCtrl.Instance.LogPlayerEvent(LogCtrl.EVENT_ID.SELECT_AND_BUY_THE_ITEM, s_CoinProductList[iItemID].m_sProductID.ToString(), SceneManager.GetActiveScene().name);
                }
                else
                {
                    Debug.LogError("iItemID(" + iItemID + ") > s_CoinProductList.Count(" + s_CoinProductList.Count + ")");
                }
                break;
            case ProductInfo.Type.Gem:
                if (iItemID < s_GemProductList.Count)
                {
                    m_BuyingProduct = s_GemProductList[iItemID];
                    SendMakeOrder();

                    LogCtrl.Instance.LogPlayerEvent(LogCtrl.EVENT_ID.SELECT_AND_BUY_THE_ITEM, s_GemProductList[iItemID].m_sProductID.ToString(), SceneManager.GetActiveScene().name);
                }
                else
                {
                    Debug.LogError("iItemID(" + iItemID + ") > s_GemProductList.Count(" + s_GemProductList.Count + ")");
                }
                break;
            case ProductInfo.Type.WeeklyPass:
                if (iItemID < s_WeeklyPassProductList.Count)
                {
                    m_BuyingProduct = s_WeeklyPassProductList[iItemID];
                    SendMakeOrder(ProductInfo.EventKind.week_card);

                    LogCtrl.Instance.LogPlayerEvent(LogCtrl.EVENT_ID.SELECT_AND_BUY_THE_ITEM, s_WeeklyPassProductList[iItemID].m_sProductID.ToString(), SceneManager.GetActiveScene().name);
                }
                else
                {
                    Debug.LogError("iItemID(" + iItemID + ") > s_GemProductList.Count(" + s_WeeklyPassProductList + ")");
                }
                break;
            case ProductInfo.Type.PKTicket:
                if (iItemID < s_PKTicketProductList.Count)
                {
                    m_BuyingProduct = s_PKTicketProductList[iItemID];
                    SendMakeOrder();

                    LogCtrl.Instance.LogPlayerEvent(LogCtrl.EVENT_ID.SELECT_AND_BUY_THE_ITEM, s_PKTicketProductList[iItemID].m_sProductID.ToString(), SceneManager.GetActiveScene().name);
                }
                else
                {
                    Debug.LogError("iItemID(" + iItemID + ") > s_CoinProductList.Count(" + s_CoinProductList.Count + ")");
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 通知Server更換購商品
    /// </summary>
    public void SendMakeOrder(ProductInfo itemInfo)
    {
        // Orders a product the caller already holds, such as a sale item, and reports checkout
        // with its price; a null product is logged and ignored.
        if (itemInfo != null)
        {
            m_BuyingProduct = itemInfo;
            SendMakeOrder();

            LogCtrl.Instance.SendEventToPartner(LogCtrl.PARTNER_EVENT_ID.InitiatedCheckout, "totalPrice", (float)itemInfo.m_dPrice);
        }
        else
        {
            Debug.LogError("itemInfo == null");
        }
    }

    /// <summary>
    /// Sends MAKE_ORDER for m_BuyingProduct and marks buying. A flash-sale product adds its sale id
    /// and its event kind lowercased, e.g. Flash_Sale gives "flash_sale"; a positive treasure box
    /// id adds box_id; a SpecialEvent other than None replaces the event. Earlier results are
    /// cleared unless the product belongs to a Lucky_Wheel event. MakeOrderCallback continues with
    /// the store purchase.
    /// </summary>
    void SendMakeOrder(ProductInfo.EventKind SpecialEvent = ProductInfo.EventKind.None)
    {
        if (m_BuyingProduct == null)
        {
            Debug.LogError("m_BuyingProduct == null");
            return;
        }

        try
        {
            m_bBuying = true;

            //建立JSON資料
            JSON jsonData = new JSON();
            jsonData["pay_type"] = m_sPayType;
            jsonData["pay_id"] = m_BuyingProduct.m_sPayID;
            jsonData["product_id"] = m_BuyingProduct.m_sProductID;

            JSON logData = new JSON();
            jsonData["log_data"] = LogCtrl.Instance.AddPayData(logData);

            if (!string.IsNullOrEmpty(m_BuyingProduct.m_sFlashSaleID))
            {
                jsonData["flash_sale_id"] = m_BuyingProduct.m_sFlashSaleID;
                jsonData["event"] = m_BuyingProduct.m_EventType.ToString().ToLower();
            }

            if (m_BuyingProduct.m_iTreasureBoxID > 0)
            {
                jsonData["box_id"] = m_BuyingProduct.m_iTreasureBoxID;
            }

            if (SpecialEvent != ProductInfo.EventKind.None)
            {
                jsonData["event"] = SpecialEvent.ToString().ToLower();
            }

            if (m_BuyingProduct.m_EventType != ProductInfo.EventKind.Lucky_Wheel)
            {
                m_ObtainProductData = null;
                m_PrevObtainProdData = null;
            }

            m_NetWorkCnt.sendCmd(CMD.MAKE_ORDER,
                                 jsonData,
                                 CmdData.LEVEL.IGNORE_BUT_RETRY,
                                 MakeOrderCallback);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    /// <summary>
    /// 為確認server產生訂單成功，準備調出google錢包進行支付。
    /// </summary>
    public void MakeOrderCallback(string sArkType, ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        // Continues a purchase once the server answered the order. Status id 0 stores the purchase
        // id, marks an order as pending and starts the store purchase or, in fake pay mode, builds
        // a placeholder receipt and commits it at once. Any other id shows the error and reports a
        // cancel through s_BuyProductCallback. Exceptions, including a reply without a body, land
        // in the catch, which shows a message and reports a cancel too.
        try
        {
            Debug.Log("MakeOrderCallback( " + sArkType + ", " + status + ", " + cmdData.serialized + ", " + sSN + ", " + www.text + ", " + extraLocalData + " )", Debug.PrintLevel.all);
            //statusJS裡面的狀態是否成功了
            JSON statusJS = cmdData.ToJSON("status");
            if (statusJS.ToInt("id") == 0)
            {
                //dataJS建立交易ID成功
                JSON dataJS = cmdData.ToJSON("data");
                m_sPurchaseID = dataJS["purchase_id"].ToString();
                Debug.Log("m_sPurchaseID: " + m_sPurchaseID, Debug.PrintLevel.all);
                // GamePayCallback relies on this flag to commit the store result rather than park
                // it as unfinished.
                m_bMakeOrder = true;

                //GooglePlay進行付款
                if (ArgsCtrl.Instance.m_bIsFakePay == false)
                {
                    ArkPay.Inst.Buy(m_sPayType, m_BuyingProduct.m_sProductID, string.Empty, string.Empty, string.Empty, null);
                }
                else
                {
                    // Fake pay skips the store: a receipt with a fixed signature and a random
                    // orderId between 0 and 9999998 is committed directly.
                    JSON receiptData = new JSON();

                    if (m_sPayType == "GooglePlay")
                    {
                        receiptData["signature"] = "fakesignature";
                        receiptData["signed_data"] = "{\"orderId\":\"" + UnityEngine.Random.Range(0, 9999999) + "\"}";
                    }
                    else if (m_sPayType == "AppStore")
                    {
                        Debug.LogError("Not support iOS now");
                        receiptData["receipt_data"] = "fakesignature";
                        receiptData["transaction_identifier"] = DateTime.Now.ToLongTimeString();
                    }
                    SendCommitPurchase(receiptData);
                }
            }
            else
            {
                //Error
                Debug.LogError("statusJS: " + statusJS.serialized);
                NetworkConnt.Instance.ShowErrorCodeWithId(statusJS.ToInt("id"), CMD.MAKE_ORDER);
                if (s_BuyProductCallback != null)
                {
                    s_BuyProductCallback(status.ToString(), ResultStatus.ThirdPartyCancel, null, string.Empty, null, null);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            SystemMessageControl.SystemMsgShow(null, SystemMessageControl.MsgKind.StringMsg, Txt.Content_UnexpectedMsg, PushBtnEventType.BackToLobby, Txt.NON, Txt.NON);
            if (s_BuyProductCallback != null)
            {
                s_BuyProductCallback(status.ToString(), ResultStatus.ThirdPartyCancel, null, string.Empty, null, null);
            }
        }
    }

    /// <summary>
    /// WEB_RECEIVE is sent with an empty payload; WebReceiveCmdCallback collects the purchase_list
    /// of the reply.
    /// </summary>
    public void SendWebReceiveCmd()
    {
        m_NetWorkCnt.sendCmd(CMD.WEB_RECEIVE,
                             new JSON(),
                             CmdData.LEVEL.NORMAL,
                             WebReceiveCmdCallback);
    }

    /// <summary>
    /// Rebuilds the web purchase list from data.purchase_list, parsing each entry as a game block
    /// with the WEB_OBTAIN type, then raises s_WebReceiveCallback. The event also fires for an
    /// empty reply and after a parse exception, but not after a transport failure. Each parsed
    /// entry also rewrites the player's balances and VIP data, so the last entry's values remain.
    /// </summary>
    private void WebReceiveCmdCallback(string sArkType, ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != ResultStatus.Ok)
        {
            Debug.LogError("WebReceiveCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        if (cmdData == null)
        {
            Debug.LogError("WebReceiveCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=null sn=" + sSN);
            if (s_WebReceiveCallback != null)
            {
                s_WebReceiveCallback(sArkType, status, cmdData, sSN, www, extraLocalData);
            }
            return;
        }

        Debug.Log("WebReceiveCallback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " arkData=" + cmdData.serialized + " sn=" + sSN, Debug.PrintLevel.all);
        if (extraLocalData != null)
        {
            Debug.Log("extraLocalData=" + extraLocalData.serialized, Debug.PrintLevel.all);
        }
        if (www != null)
        {
            Debug.Log("www.text=" + www.text, Debug.PrintLevel.all);
        }
        try
        {
            //初始化
            m_WebProductDataList.Clear();

            //取得data json資料
            JSON dataJS = cmdData.ToJSON("data");

            if (dataJS.fields.ContainsKey("purchase_list"))
            {
                JSON[] purchaseList = dataJS.ToArray<JSON>("purchase_list"); //循环所有commodity产生购买资料
                foreach (JSON gameJS in purchaseList)
                {
                    GetProductData pdPurInfo = new GetProductData();
                    ParseProductDataRef_Deep(ref pdPurInfo, gameJS, GetProductData.TYPE.WEB_OBTAIN);

                    m_WebProductDataList.Add(pdPurInfo);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        if (s_WebReceiveCallback != null)
        {
            s_WebReceiveCallback(sArkType, status, cmdData, sSN, www, extraLocalData);
        }
    }

    /// <summary>
    /// Receives the store purchase result. Success with a pending order commits the receipt;
    /// success without one queues the receipt as unfinished and persists it, and StoreDone consumes
    /// it after the save. On failure the order and buying flags are cleared, known GooglePlay codes
    /// are handled, the failure is logged except for GooglePlay code -1005 and AppStore code 2, and
    /// s_BuyProductCallback reports ThirdPartyCancel.
    /// </summary>
    private void GamePayCallback(int status, JSON receiptInfo)
    {
        Debug.Log(string.Format("GamePayCallback Status:{0}\nMessage:{1}", status.ToString(), receiptInfo.serialized), Debug.PrintLevel.all);
        if (status == 0)
        {
            m_bBuying = true;
            if (m_bMakeOrder)
            {
                m_bMakeOrder = false;
                SendCommitPurchase(receiptInfo);
            }
            else
            {
                m_bMakeOrder = false;

                receiptInfo["bundle_id"] = m_sAppID;

                m_UnfinishProductJsonList.Add(receiptInfo);
                m_UnfinishReceipt.addOrder(StoreDone, receiptInfo.serialized);

                return;
            }
        }
        else
        {
            m_bMakeOrder = false;
            m_bBuying = false;

            // Only GooglePlay results go through this switch; other codes get no special handling
            // beyond the logging below.
            if (receiptInfo.ToString("pay_type").CompareTo("GooglePlay") == 0)
            {
                switch (receiptInfo.ToInt("code"))
                {
                    case -1012:
                        Debug.LogWarning("GooglePlay store is updated, reinitializing.. ");
                        // The store is reinitialized with the last product data, and the user is
                        // told to check the payment.
                        ArkPay.Inst.Init(ArkPay.VerifyMode.Verify, m_ProductDataJson);
                        SystemMessageControl.SystemMsgShow(null, SystemMessageControl.MsgKind.StringMsg, Txt.ERROR_CHECK_PAYMENT, PushBtnEventType.NONE, Txt.NON, Txt.NON);
                        break;
                    case 7://已經購買過這個物品了
                        // The pending product's pay id is queued for consumption.
                        AddConsume(m_BuyingProduct.m_sPayID);
                        break;
                    case -1005:
                        Debug.LogError("Cancel");
                        break;
                    case -1002://Data Invaild" 網路問題
                        Debug.LogError("Data Invaild");
                        SystemMessageControl.SystemMsgShow(null, SystemMessageControl.MsgKind.StringMsg, Txt.ERROR_CHECK_PAYMENT, PushBtnEventType.NONE, Txt.NON, Txt.NON);
                        break;
                    case -1008://One Account Buy Something in the same time --> 一個帳號只能在同一時間購買一次
                        Debug.LogError("One Account Buy Something in the same time");
                        SystemMessageControl.SystemMsgShow(null, SystemMessageControl.MsgKind.StringMsg, Txt.ERROR_CHECK_PAYMENT, PushBtnEventType.NONE, Txt.NON, Txt.NON);
                        break;
                    case 3://Google帳號沒有登入
                        Debug.LogError("Google Account is not login");
                        SystemMessageControl.SystemMsgShow(null, SystemMessageControl.MsgKind.StringMsg, Txt.ERROR_CHECK_PAYMENT, PushBtnEventType.NONE, Txt.NON, Txt.NON);
                        break;
                }
            }

            if (receiptInfo.ToString("pay_type").CompareTo("GooglePlay") == 0 && receiptInfo.ToInt("code") != -1005)
            {
                LogCtrl.Instance.SendBuyFailLog(m_sPurchaseID, "store", m_sPayType, receiptInfo.ToInt("code"), receiptInfo.ToString("msg"), receiptInfo.serialized);
            }
            else if (receiptInfo.ToString("pay_type").CompareTo("AppStore") == 0 && receiptInfo.ToInt("Code") != 2)
            {
                LogCtrl.Instance.SendBuyFailLog(m_sPurchaseID, "store", m_sPayType, receiptInfo.ToInt("Code"), receiptInfo.ToString("Msg"), receiptInfo.serialized);
            }

            // m_BuyingProduct must be set here as well, because the failure is logged against its
            // product id.
            LogCtrl.Instance.LogPlayerEvent(LogCtrl.EVENT_ID.BUY_FAILD, m_BuyingProduct.m_sProductID, SceneManager.GetActiveScene().name);
            LogCtrl.Instance.SendEventToPartner(LogCtrl.PARTNER_EVENT_ID.PurchasedCancel, string.Empty, 0);

            if (s_BuyProductCallback != null)
            {
                s_BuyProductCallback(status.ToString(), ResultStatus.ThirdPartyCancel, receiptInfo, string.Empty, null, null);
            }
        }
    }

    void OnDestroy()
    {
        ArkPay.GamePayInitCallbackEvent -= GamePayInitCallback;
        ArkPay.GamePayResultEvent_Verify -= GamePayCallback;
    }

    /// <summary>
    /// Notifies the instance delegate first, then the static event, which receives the flag wrapped
    /// in a RotaryMainCtrl.RotaryCloseData.
    /// </summary>
    public void SendFlashSalePageCloseEvent(bool bIsBuyClose)
    {
        if (FlashSalePageCloseCallback != null)
        {
            FlashSalePageCloseCallback(bIsBuyClose);
        }

        if (s_FlashSalePageCloseEvent != null)
        {
            //購轉輪關閉轉盤時 bIsBuyClose會傳假
            RotaryMainCtrl.RotaryCloseData rotaryData = new RotaryMainCtrl.RotaryCloseData();
            rotaryData.m_bIsBuyClose = bIsBuyClose;
            s_FlashSalePageCloseEvent(this, rotaryData);
        }
    }

    /// <summary>
    /// 取得Flash Sale
    /// </summary>
    public void SendGetFlashSale()
    {
        // m_isGetData stays false from here until GetFlashSaleCallback finishes; a transport
        // failure or a missing status or data block leaves it false.
        s_FlashSaleInfo.m_isGetData = false;
        JSON jsonData = new JSON();
        jsonData["pay_type"] = m_sPayType;
        if (!string.IsNullOrEmpty(m_sAppID))
        {
            jsonData["app_id"] = m_sAppID;
        }
        jsonData["lang"] = DeviceInformation.Languages(true);
        jsonData["event"] = "flash_sale";

        m_NetWorkCnt.sendCmd(CMD.GET_FLASH_SALE, jsonData, CmdData.LEVEL.IGNORE_BUT_RETRY, GetFlashSaleCallback);
    }

    /// <summary>
    /// Fills s_FlashSaleInfo from a flash sale reply: a non-empty data block enables it with its
    /// timing, counts and one ProductInfo per product_content entry, each marked Flash_Sale; an
    /// empty block disables it. The event and m_isGetData follow even after a parse exception, but
    /// a transport failure or a missing status or data block returns first. cmdData is logged
    /// before the status check.
    /// </summary>
    public void GetFlashSaleCallback(string sArkType, ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        Debug.Log(string.Format("[GetFlashSaleCallback]  sArkType:{0}, status:{1}, cmdData:{2}, sSN:{3}, www:{4}, extraLocalData:{5}", sArkType, status, cmdData.serialized, sSN, www, extraLocalData), Debug.PrintLevel.all);
        if (status != ResultStatus.Ok)
        {
            Debug.LogError("GetFlashSaleCallback callback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        try
        {
            JSON statusData = cmdData.ToJSON("status");
            if (statusData == null)
            {
                Debug.LogError("error!    JSON statusData = cmdData.ToJSON(\"status\") is null");
                return;
            }
            Debug.Log("status.id: " + statusData.ToString("id"), Debug.PrintLevel.all);
            Debug.Log("status.msg: " + statusData.ToString("msg"), Debug.PrintLevel.all);

            JSON data = cmdData.ToJSON("data");
            if (data == null)
            {
                Debug.LogError("error!    JSON data = cmdData.ToJSON(\"data\") is null");
                return;
            }

            if (data.fields.Count > 0)
            {
                s_FlashSaleInfo.enable = true;
                s_FlashSaleInfo.ad_pic_url = data.ToString("ad_pic_url");
                s_FlashSaleInfo.left_time = data.ToFloat("left_time");
                s_FlashSaleInfo.left_number = data.ToInt("left_number");
                s_FlashSaleInfo.total_number = data.ToInt("total_number");
                Debug.Log(string.Format("ad_pic_url:{0} \nleft_time:{1} \nleft_number:{2} \n", s_FlashSaleInfo.ad_pic_url, s_FlashSaleInfo.left_time, s_FlashSaleInfo.left_number), Debug.PrintLevel.all);

                JSON[] productContentArr = data.ToArray<JSON>("product_content");
                // The product array is replaced, not extended, so the offer holds only this
                // reply's products.
                s_FlashSaleInfo.product_content = new ProductInfo[productContentArr.Length];
                ProductInfo[] _productContentArr = s_FlashSaleInfo.product_content;
                Debug.Log("s_FlashSaleInfo.product_content.count: " + _productContentArr.Length, Debug.PrintLevel.all);
                for (int i = 0; i < productContentArr.Length; ++i)
                {
                    JSON jsonData = productContentArr[i];
                    _productContentArr[i] = new ProductInfo();

                    _productContentArr[i].m_sFlashSaleID = jsonData.ToString("flash_sale_id");
                    _productContentArr[i].m_sProductID = jsonData.ToString("product_id");
                    _productContentArr[i].m_sPayID = jsonData.ToString("pay_id");
                    _productContentArr[i].m_sCurrencyName = jsonData.ToString("currency_id");
                    _productContentArr[i].m_dPrice = jsonData.ToDouble("price");

                    JSON baseItemJS = jsonData.ToJSON("base_item");
                    _productContentArr[i].m_dBaseCoins = baseItemJS.ToInt("coin");
                    _productContentArr[i].m_dBaseGems = baseItemJS.ToInt("ticket");
                    _productContentArr[i].m_iBaseVP = baseItemJS.ToInt("vip_point");

                    JSON freeRateJS = jsonData.ToJSON("free_rate");
                    _productContentArr[i].m_dFreeRateCoins = freeRateJS.ToDouble("coin");
                    _productContentArr[i].m_dFreeRateGems = freeRateJS.ToInt("ticket");
                    _productContentArr[i].m_dFreeRateVP = freeRateJS.ToDouble("vip_point");

                    JSON totalItemJS = jsonData.ToJSON("total_item");
                    _productContentArr[i].m_dTotalCoins = totalItemJS.ToInt("coin");
                    _productContentArr[i].m_dTotalGems = totalItemJS.ToInt("ticket");
                    _productContentArr[i].m_iTotalVP = totalItemJS.ToInt("vip_point");

                    _productContentArr[i].m_EventType = ProductInfo.EventKind.Flash_Sale;
                }
                Debug.Log("product_content.count:" + _productContentArr.Length, Debug.PrintLevel.all);
                for (int i = 0; i < _productContentArr.Length; ++i)
                {
                    Debug.Log("no." + i + " \n" + "item:" + (_productContentArr[i].ToString()) + " \n", Debug.PrintLevel.all);
                }
            }
            else
            {
                s_FlashSaleInfo.enable = false;
                Debug.Log("get no flash sale content", Debug.PrintLevel.all);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            Debug.LogError(ex.StackTrace);
            Debug.LogError(ex.Source);
        }


        if (s_FlashSaleInfoCallback != null)
        {
            s_FlashSaleInfoCallback(this, s_FlashSaleInfo);
        }

        s_FlashSaleInfo.m_isGetData = true;
    }

    /// <summary>
    /// Asks for the remaining count of one sale; the event is the enum name lowercased, e.g.
    /// Flash_Sale gives "flash_sale".
    /// </summary>
    public void SendAskFlashSaleLeftNum(string flashSaleID, ProductInfo.EventKind type = ProductInfo.EventKind.Flash_Sale)
    {
        JSON jsonData = new JSON();
        jsonData["pay_type"] = m_sPayType;
        jsonData["flash_sale_id"] = flashSaleID;
        jsonData["event"] = type.ToString().ToLower();

        ExtraLog.EvleTecDebug.Log(string.Format("[SendAskFlashSaleLeftNum]  jsonData[\"pay_type\"]:{0} \njsonData[\"flash_sale_id\"]:{1} \n", jsonData["pay_type"], jsonData["flash_sale_id"]));
        m_NetWorkCnt.sendCmd(CMD.ASK_FLASH_SALE_LEFT_NUM, jsonData, CmdData.LEVEL.IGNORE_BUT_RETRY, AskFlashSaleLeftNumCallback);
    }


    /// <summary>
    /// Reports the remaining count through s_FlashSaleNumCallback. The args start at 0, so an empty
    /// data block or a parse exception still raises the event with zeros; a transport failure or a
    /// missing status or data block returns without raising it.
    /// </summary>
    public void AskFlashSaleLeftNumCallback(string sArkType, ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        Debug.Log(string.Format("[AskFlashSaleLeftNumCallback]  sArkType:{0}, status:{1}, cmdData:{2}, sSN:{3}, www:{4}, extraLocalData:{5}", sArkType, status, cmdData.serialized, sSN, www, extraLocalData), Debug.PrintLevel.all);
        if (status != ResultStatus.Ok)
        {
            Debug.LogError("AskFlashSaleLeftNumCallback callback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        AskFlashSaleLeftNumArgs bind = new AskFlashSaleLeftNumArgs();
        bind.left_number = bind.update_frequency = 0;
        try
        {
            JSON statusData = cmdData.ToJSON("status");
            if (statusData == null)
            {
                Debug.LogError("error!    JSON statusData = cmdData.ToJSON(\"status\") is null");
                return;
            }
            ExtraLog.EvleTecDebug.Log("status.id: " + statusData.ToString("id"));
            ExtraLog.EvleTecDebug.Log("status.msg: " + statusData.ToString("msg"));

            JSON data = cmdData.ToJSON("data");
            if (data == null)
            {
                Debug.LogError("error!    JSON data = cmdData.ToJSON(\"data\") is null");
                return;
            }

            if (data.fields.Count > 0)
            {
                bind.left_number = data.ToInt("left_number");
                bind.total_number = data.ToInt("total_number");
                bind.update_frequency = data.ToInt("update_frequency");
                bind.sEvent = data.ToString("event");
            }
            else
            {
                Debug.LogError(string.Format("data.fields.Count:{0} error", data.fields.Count));
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            Debug.LogError(ex.StackTrace);
            Debug.LogError(ex.Source);
        }

        if (s_FlashSaleNumCallback != null)
        {
            s_FlashSaleNumCallback(this, bind);
        }
    }

    /// <summary>
    /// 傳送event 給server
    /// </summary>
    public void SendFlashSalePopUp(string sSaleID, ProductInfo.EventKind eventKind)
    {
        // Tells the server that a sale popup was shown. Both Taco first-purchase kinds are
        // reported as "flash_sale"; any other kind sends its enum name lowercased.
        string sMode = "flash_sale";
        string sEvent = string.Empty;

        switch (eventKind)
        {
            case ProductInfo.EventKind.Taco_Pre_First_Purchase:
            case ProductInfo.EventKind.Taco_Now_First_Purchase:
                sEvent = sMode;
                break;
            default:
                sEvent = eventKind.ToString().ToLower();
                break;
        }
        JSON jsonData = new JSON();
        jsonData["flash_sale_id"] = sSaleID;
        if (!string.IsNullOrEmpty(sEvent))
        {
            jsonData["event"] = sEvent;
        }

        m_NetWorkCnt.sendCmd(CMD.FLASH_SALE_POP_UP, jsonData, CmdData.LEVEL.IGNORE_BUT_RETRY, FlashSalePopUpCallback);
    }

    public void FlashSalePopUpCallback(string sArkType, ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        Debug.Log("[FlashSalePopUpCallback]  ", Debug.PrintLevel.all);
    }

    /// <summary>
    /// Requests the special-sale offer for one event kind. The event goes as the enum name without
    /// lowercasing, and it also travels as extra local data so the callback knows which event was
    /// asked for.
    /// </summary>
    public void SendGetSpecialSaleGift(ProductInfo.EventKind _event)
    {
        s_FlashSaleInfo.m_isGetData = false;
        JSON jsonData = new JSON();
        jsonData["pay_type"] = m_sPayType;
        if (!string.IsNullOrEmpty(m_sAppID))
        {
            jsonData["app_id"] = m_sAppID;
        }
        jsonData["lang"] = DeviceInformation.Languages(true);
        jsonData["event"] = _event.ToString();

        JSON extraJs = new JSON();
        extraJs["event"] = _event.ToString();

        m_NetWorkCnt.sendCmd(CMD.GET_FLASH_SALE, jsonData, CmdData.LEVEL.IGNORE_BUT_RETRY, GetSpecialSaleGiftCallback, 0, extraJs);
    }

    /// <summary>
    /// Updates the special-sale offers and the gift list for the event requested in the extra local
    /// data. The old list entry for that event is removed first, except for game_level_up. A
    /// non-empty reply is parsed into the shared FlashSaleInfo for the reply's event, raised to
    /// listeners and merged into the gift list; an empty reply disables the requested event's
    /// offer. Unless it returned early, the requested event's m_isGetData is set at the end, even
    /// after an exception.
    /// </summary>
    public void GetSpecialSaleGiftCallback(string sArkType, ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        Debug.Log(string.Format("[GetSpecialSaleGiftCallback]  sArkType:{0}, status:{1}, cmdData:{2}, sSN:{3}, www:{4}, extraLocalData:{5}", sArkType, status, cmdData.serialized, sSN, www, extraLocalData.serialized), Debug.PrintLevel.all);
        if (status != ResultStatus.Ok)
        {
            Debug.LogError("GetSpecialSaleGiftCallback callback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        try
        {
            JSON statusData = cmdData.ToJSON("status");
            if (statusData == null)
            {
                Debug.LogError("error!    JSON statusData = cmdData.ToJSON(\"status\") is null");
                return;
            }
            Debug.Log("status.id: " + statusData.ToString("id"), Debug.PrintLevel.all);
            Debug.Log("status.msg: " + statusData.ToString("msg"), Debug.PrintLevel.all);

            JSON data_fromExtra = cmdData.ToJSON("data");
            if (data_fromExtra == null)
            {
                Debug.LogError("error!    JSON data = cmdData.ToJSON(\"data\") is null");
                return;
            }

            if (extraLocalData.fields.ContainsKey("event"))
            {
                // The extra event must name a ProductInfo.EventKind member; otherwise Enum.Parse
                // throws into the catch.
                ProductInfo.EventKind _extra_event = (ProductInfo.EventKind)Enum.Parse(typeof(ProductInfo.EventKind), extraLocalData.ToString("event"));
                if (_extra_event != ProductInfo.EventKind.game_level_up) RemoveSpecialListElementByEvent(_extra_event);
            }

            if (data_fromExtra.fields.Count > 0)
            {
                // The reply's own event picks which shared info object is filled; any kind other
                // than the three listed falls back to the VIP level-up object.
                ProductInfo.EventKind _event_forSpecialSale = (ProductInfo.EventKind)Enum.Parse(typeof(ProductInfo.EventKind), data_fromExtra.ToString("event"));
                FlashSaleInfo _SpecialSaleGiftInfo;
                switch (_event_forSpecialSale)
                {
                    case ProductInfo.EventKind.vip_level_up:
                        _SpecialSaleGiftInfo = s_FlashSaleInfo_VipUp;
                        break;
                    case ProductInfo.EventKind.game_level_up:
                        _SpecialSaleGiftInfo = s_FlashSaleInfo_LvUp;
                        break;
                    case ProductInfo.EventKind.birthday:
                        _SpecialSaleGiftInfo = s_FlashSaleInfo_Birthday;
                        break;
                    default:
                        _SpecialSaleGiftInfo = s_FlashSaleInfo_VipUp;
                        break;
                }

                _SpecialSaleGiftInfo.enable = true;
                _SpecialSaleGiftInfo.ad_pic_url = data_fromExtra.ToString("ad_pic_url");
                _SpecialSaleGiftInfo.left_time = data_fromExtra.ToFloat("left_time");
                _SpecialSaleGiftInfo.left_number = data_fromExtra.ToInt("left_number");
                _SpecialSaleGiftInfo.total_number = data_fromExtra.ToInt("total_number");
                Debug.Log(string.Format("ad_pic_url:{0} \nleft_time:{1} \nleft_number:{2} \n", _SpecialSaleGiftInfo.ad_pic_url, _SpecialSaleGiftInfo.left_time, _SpecialSaleGiftInfo.left_number), Debug.PrintLevel.all);

                JSON[] productContentArr = data_fromExtra.ToArray<JSON>("product_content");
                _SpecialSaleGiftInfo.product_content = new ProductInfo[productContentArr.Length];
                ProductInfo[] _productContentArr = _SpecialSaleGiftInfo.product_content;
                Debug.Log("_SpecialSaleGiftInfo.product_content.count: " + _productContentArr.Length, Debug.PrintLevel.all);
                for (int i = 0; i < productContentArr.Length; ++i)
                {
                    JSON jsonData = productContentArr[i];
                    _productContentArr[i] = new ProductInfo();

                    _productContentArr[i].m_sFlashSaleID = jsonData.ToString("flash_sale_id");
                    _productContentArr[i].m_sProductID = jsonData.ToString("product_id");
                    _productContentArr[i].m_sPayID = jsonData.ToString("pay_id");
                    _productContentArr[i].m_sCurrencyName = jsonData.ToString("currency_id");
                    _productContentArr[i].m_dPrice = jsonData.ToDouble("price");

                    JSON baseItemJS = jsonData.ToJSON("base_item");
                    _productContentArr[i].m_dBaseCoins = baseItemJS.ToInt("coin");
                    _productContentArr[i].m_dBaseGems = baseItemJS.ToInt("ticket");
                    _productContentArr[i].m_iBaseVP = baseItemJS.ToInt("vip_point");

                    JSON freeRateJS = jsonData.ToJSON("free_rate");
                    _productContentArr[i].m_dFreeRateCoins = freeRateJS.ToDouble("coin");
                    _productContentArr[i].m_dFreeRateGems = freeRateJS.ToInt("ticket");
                    _productContentArr[i].m_dFreeRateVP = freeRateJS.ToDouble("vip_point");

                    JSON totalItemJS = jsonData.ToJSON("total_item");
                    _productContentArr[i].m_dTotalCoins = totalItemJS.ToInt("coin");
                    _productContentArr[i].m_dTotalGems = totalItemJS.ToInt("ticket");
                    _productContentArr[i].m_iTotalVP = totalItemJS.ToInt("vip_point");

                    switch (_event_forSpecialSale)
                    {
                        case ProductInfo.EventKind.vip_level_up:
                            _productContentArr[i].m_EventType = ProductInfo.EventKind.vip_level_up;
                            break;
                        case ProductInfo.EventKind.game_level_up:
                            _productContentArr[i].m_EventType = ProductInfo.EventKind.game_level_up;
                            break;
                        case ProductInfo.EventKind.birthday:
                            _productContentArr[i].m_EventType = ProductInfo.EventKind.birthday;
                            break;
                        default:
                            break;
                    }
                }
                Debug.Log("product_content.count:" + _productContentArr.Length, Debug.PrintLevel.all);
                for (int i = 0; i < _productContentArr.Length; ++i)
                {
                    Debug.Log("no." + i + " \n" + "item:" + (_productContentArr[i].ToString()) + " \n", Debug.PrintLevel.all);
                }

                if (s_SpecialSaleGiftCallback != null)
                {
                    s_SpecialSaleGiftCallback(this, _SpecialSaleGiftInfo);
                }

                if (_SpecialSaleGiftInfo != null)
                {
                    _SpecialSaleGiftInfo.m_isGetData = true;
                }

                // The first check returns the index of an entry with the same event and the same
                // first flash sale id, -2 when that event's entry has a different id, or -1 when
                // no entry has the event. An index means the offer is already listed and is left
                // alone; -2 replaces the outdated entry; -1 adds the offer. Example: a listed
                // birthday entry with id A and a reply with id B give -2, so A is removed and B
                // added.
                int _indexOfTypeDuplicate = CheckSpecialListTypeAndContentDuplicate(_SpecialSaleGiftInfo);
                int _indexOfContentDiff = CheckSpecialListDiffContent(_SpecialSaleGiftInfo);

                if (_indexOfTypeDuplicate < 0)
                {
                    _SpecialSaleGiftInfo.hasSaw = false;
                    if ((_indexOfTypeDuplicate == -2) && (_indexOfContentDiff >= 0))
                    {
                        m_SpecialSaleGiftList.RemoveAt(_indexOfContentDiff);
                    }
                    if (((_SpecialSaleGiftInfo.m_EventType == ProductInfo.EventKind.game_level_up) &&
                        (ArgsCtrl.Instance.m_bIsGameLvUpSaleInGiftbox)) ||
                        (_SpecialSaleGiftInfo.m_EventType != ProductInfo.EventKind.game_level_up))
                    {//如果是lvup我又不能在禮物盒顯示 就不加進去了
                        m_SpecialSaleGiftList.Add(_SpecialSaleGiftInfo);
                    }
                }
            }
            else
            {
                // For an empty reply the requested event's offer is disabled; list entries of that
                // kind are removed for vip_level_up and birthday, while game_level_up entries
                // stay.
                if (extraLocalData.fields.ContainsKey("event"))
                {
                    ProductInfo.EventKind _extra_event = (ProductInfo.EventKind)Enum.Parse(typeof(ProductInfo.EventKind), extraLocalData.ToString("event"));
                    switch (_extra_event)
                    {
                        case ProductInfo.EventKind.vip_level_up:
                            s_FlashSaleInfo_VipUp.enable = false;
                            RemoveSpecialListSameType(ProductInfo.EventKind.vip_level_up);
                            break;
                        case ProductInfo.EventKind.game_level_up:
                            s_FlashSaleInfo_LvUp.enable = false;
                            break;
                        case ProductInfo.EventKind.birthday:
                            s_FlashSaleInfo_Birthday.enable = false;
                            RemoveSpecialListSameType(ProductInfo.EventKind.birthday);
                            break;
                        default:
                            break;
                    }
                    Debug.Log("get no flash sale content | event = " + _extra_event.ToString(), Debug.PrintLevel.all);
                }
            }

        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            Debug.LogError(ex.StackTrace);
            Debug.LogError(ex.Source);
        }

        // Sits after the try, so it also runs when the parse threw.
        if (extraLocalData.fields.ContainsKey("event"))
        {
            ProductInfo.EventKind _extra_event = (ProductInfo.EventKind)Enum.Parse(typeof(ProductInfo.EventKind), extraLocalData.ToString("event"));
            switch (_extra_event)
            {
                case ProductInfo.EventKind.vip_level_up:
                    s_FlashSaleInfo_VipUp.m_isGetData = true;
                    break;
                case ProductInfo.EventKind.game_level_up:
                    s_FlashSaleInfo_LvUp.m_isGetData = true;
                    break;
                case ProductInfo.EventKind.birthday:
                    s_FlashSaleInfo_Birthday.m_isGetData = true;
                    break;
            }
        }
    }

    /// <summary>
    /// Rebuilds the popup queue from the gift list: the list is sorted by event kind value in
    /// descending order, and only offers with time left are queued.
    /// </summary>
    public void PrepareSpecialSaleGiftQueue()
    {
        m_SpecialSaleGiftQueue.Clear();
        if (m_SpecialSaleGiftList.Count >= 2)
        {
            m_SpecialSaleGiftList.Sort((FlashSaleInfo x, FlashSaleInfo y) =>
            {
                // The negated comparison gives descending order, e.g. kinds valued 3, 1 and 2 come
                // out as 3, 2, 1.
                return -((int)x.m_EventType).CompareTo((int)y.m_EventType);
            });
        }

        foreach (FlashSaleInfo _tmp in m_SpecialSaleGiftList)
        {
            if (_tmp.left_time > 0.0f)
            {
                m_SpecialSaleGiftQueue.Enqueue(_tmp);

                Debug.Log("[BuyCtrl_FlashSale] PrepareSpecialSaleGiftQueue Enqueue" + "\n" + _tmp.product_content.ToString(),Debug.PrintLevel.all);
            }
        }
    }

    /// <summary>
    /// Finds the object tagged TopBar and asks its TopBarControl to show the special-sale UI.
    /// </summary>
    public void ShowSpecialSaleGiftUI()
    {
        TopBarControl _TopBarCtrl = GameObject.FindGameObjectWithTag("TopBar").GetComponent<TopBarControl>();
        if (_TopBarCtrl != null)
        {
            _TopBarCtrl.ShowSpecialSaleGiftUI();
        }
    }

    /// <summary>
    /// Removes one entry with the given event kind, the last one found. Example: kinds [vip,
    /// birthday, vip] lose the entry at index 2.
    /// </summary>
    private void RemoveSpecialListElementByEvent(ProductInfo.EventKind _event)
    {
        int _index = 0;
        int removeIndex = -1;
        foreach (FlashSaleInfo _tmp in m_SpecialSaleGiftList)
        {
            if (_tmp.m_EventType == _event)
            {
                removeIndex = _index;
            }
            _index++;
        }

        if (removeIndex >= 0)
        {
            m_SpecialSaleGiftList.RemoveAt(removeIndex);
        }
    }

    /// <summary>
    /// Only the first entry with the same event kind is compared, by its first product's flash sale
    /// id; an offer or entry with an empty product_content makes the index access throw.
    /// </summary>
    private int CheckSpecialListTypeAndContentDuplicate(FlashSaleInfo input)
    {
        int _index = 0;
        foreach (FlashSaleInfo _tmp in m_SpecialSaleGiftList)
        {
            if (input.m_EventType == _tmp.m_EventType)
            {
                if (input.product_content[0].m_sFlashSaleID == _tmp.product_content[0].m_sFlashSaleID)
                {
                    return _index;
                }
                else
                {
                    return -2;
                }
            }
            _index++;
        }
        return -1;
    }

    /// <summary>
    /// Returns the index of the first entry with the same event kind but a different first flash
    /// sale id, or -1.
    /// </summary>
    private int CheckSpecialListDiffContent(FlashSaleInfo input)
    {
        int _index = 0;
        foreach (FlashSaleInfo _tmp in m_SpecialSaleGiftList)
        {
            if ((input.m_EventType == _tmp.m_EventType) && (input.product_content[0].m_sFlashSaleID != _tmp.product_content[0].m_sFlashSaleID))
            {
                return _index;
            }
            _index++;
        }
        return -1;
    }

    /// <summary>
    /// Same search as RemoveSpecialListElementByEvent: the last entry of that kind is removed, if
    /// there is one.
    /// </summary>
    private void RemoveSpecialListSameType(ProductInfo.EventKind _eventKind)
    {
        int _index = 0;
        int removeIndex = -1;
        foreach (FlashSaleInfo _tmp in m_SpecialSaleGiftList)
        {
            if (_eventKind == _tmp.m_EventType)
            {
                removeIndex = _index;
            }
            _index++;
        }

        if (removeIndex >= 0)
        {
            m_SpecialSaleGiftList.RemoveAt(removeIndex);
        }
    }

    /// <summary>
    /// Requests both resale offers, coin first and then gem, reusing one payload object with only
    /// the event changed; each reply goes to its own callback.
    /// </summary>
    public void SendGetReSale()
    {
        JSON jsonData = new JSON();
        jsonData["pay_type"] = m_sPayType;
        if (!string.IsNullOrEmpty(m_sAppID))
        {
            jsonData["app_id"] = m_sAppID;
        }
        jsonData["lang"] = DeviceInformation.Languages(true);
        jsonData["event"] = "resale_coin";

        m_NetWorkCnt.sendCmd(CMD.GET_FLASH_SALE,
                            jsonData,
                        CmdData.LEVEL.IGNORE_BUT_RETRY,
                        GetReSaleCoinCallback);

        jsonData["event"] = "resale_gem";
        m_NetWorkCnt.sendCmd(CMD.GET_FLASH_SALE,
                            jsonData,
                        CmdData.LEVEL.IGNORE_BUT_RETRY,
                        GetReSaleGemCallback);
    }

    /// <summary>
    /// Fills s_ReSaleCoinInfo from a resale reply. Status and data must both exist as keys and
    /// parse to JSON. An empty data block disables the offer and returns before m_isGetData is set,
    /// while a parse exception still lets it be set. The reply's event string decides each
    /// product's kind.
    /// </summary>
    public void GetReSaleCoinCallback(string sArkType, ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        Debug.Log(string.Format("[GetReSaleCoinCallback]  sArkType:{0}, status:{1}, cmdData:{2}, sSN:{3}, www:{4}, extraLocalData:{5}", sArkType, status, cmdData.serialized, sSN, www, extraLocalData.serialized), Debug.PrintLevel.all);
        if (status != ResultStatus.Ok)
        {
            Debug.LogError("GetReSaleCoinCallback callback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        try
        {
            JSON statusData = cmdData.ToJSON("status");
            if (statusData == null || !cmdData.fields.ContainsKey("status"))
            {
                Debug.LogError("error!    JSON statusData = cmdData.ToJSON(\"status\") is null");
                return;
            }

            JSON data = cmdData.ToJSON("data");
            if (data == null || !cmdData.fields.ContainsKey("data"))
            {
                Debug.LogError("error!    JSON data = cmdData.ToJSON(\"data\") is null");
                return;
            }

            if (data.fields.Count > 0)
            {
                s_ReSaleCoinInfo.enable = true;
                s_ReSaleCoinInfo.ad_pic_url = data.ToString("ad_pic_url");
                s_ReSaleCoinInfo.left_time = data.ToFloat("left_time");
                s_ReSaleCoinInfo.left_number = data.ToInt("left_number");
                s_ReSaleCoinInfo.total_number = data.ToInt("total_number");
                string sEvent = data.ToString("event");
                Debug.Log("sEvent: " + sEvent, Debug.PrintLevel.all);
                Debug.Log(string.Format("ad_pic_url:{0} \nleft_time:{1} \nleft_number:{2} \nevent:{3} \n", s_ReSaleCoinInfo.ad_pic_url, s_ReSaleCoinInfo.left_time, s_ReSaleCoinInfo.left_number, sEvent), Debug.PrintLevel.all);

                JSON[] productContentArr = data.ToArray<JSON>("product_content");
                s_ReSaleCoinInfo.product_content = new ProductInfo[productContentArr.Length];
                ProductInfo[] _productContentArr = s_ReSaleCoinInfo.product_content;
                for (int i = 0; i < productContentArr.Length; ++i)
                {
                    JSON jsonData = productContentArr[i];
                    _productContentArr[i] = new ProductInfo();

                    _productContentArr[i].m_sFlashSaleID = jsonData.ToString("flash_sale_id");
                    _productContentArr[i].m_sProductID = jsonData.ToString("product_id");
                    _productContentArr[i].m_sPayID = jsonData.ToString("pay_id");
                    _productContentArr[i].m_sCurrencyName = jsonData.ToString("currency_id");
                    _productContentArr[i].m_dPrice = jsonData.ToDouble("price");

                    JSON baseItemJS = jsonData.ToJSON("base_item");
                    _productContentArr[i].m_dBaseCoins = baseItemJS.ToInt("coin");
                    _productContentArr[i].m_dBaseGems = baseItemJS.ToInt("ticket");
                    _productContentArr[i].m_iBaseVP = baseItemJS.ToInt("vip_point");

                    JSON freeRateJS = jsonData.ToJSON("free_rate");
                    _productContentArr[i].m_dFreeRateCoins = freeRateJS.ToDouble("coin");
                    _productContentArr[i].m_dFreeRateGems = freeRateJS.ToDouble("ticket");
                    _productContentArr[i].m_dFreeRateVP = freeRateJS.ToDouble("vip_point");

                    JSON totalItemJS = jsonData.ToJSON("total_item");
                    _productContentArr[i].m_dTotalCoins = totalItemJS.ToInt("coin");
                    _productContentArr[i].m_dTotalGems = totalItemJS.ToInt("ticket");
                    _productContentArr[i].m_iTotalVP = totalItemJS.ToInt("vip_point");

                    // Example: a reply whose event is "resale_gem" reaching this callback marks
                    // its products ReSale_Gem; any value other than "resale_coin" does the same.
                    _productContentArr[i].m_EventType = (sEvent == "resale_coin") ? ProductInfo.EventKind.ReSale_Coin : ProductInfo.EventKind.ReSale_Gem;
                }

                for (int i = 0; i < _productContentArr.Length; ++i)
                {
                    Debug.Log("no." + i + " \n" + "item:" + (_productContentArr[i].ToString()) + " \n",Debug.PrintLevel.all);
                }
            }
            else
            {
                s_ReSaleCoinInfo.enable = false;
                Debug.Log("get no taco sale content", Debug.PrintLevel.all);
                return;
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            Debug.LogError(ex.StackTrace);
            Debug.LogError(ex.Source);
        }

        s_ReSaleCoinInfo.m_isGetData = true;
    }

    /// <summary>
    /// Mirror of GetReSaleCoinCallback for s_ReSaleGemInfo, with the same early returns and the
    /// same m_isGetData rule.
    /// </summary>
    public void GetReSaleGemCallback(string sArkType, ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        Debug.Log(string.Format("[GetReSaleGemCallback]  sArkType:{0}, status:{1}, cmdData:{2}, sSN:{3}, www:{4}, extraLocalData:{5}", sArkType, status, cmdData.serialized, sSN, www, extraLocalData.serialized), Debug.PrintLevel.all);
        if (status != ResultStatus.Ok)
        {
            Debug.LogError("GetReSaleGemCallback callback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        try
        {
            JSON statusData = cmdData.ToJSON("status");
            if (statusData == null || !cmdData.fields.ContainsKey("status"))
            {
                Debug.LogError("error!    JSON statusData = cmdData.ToJSON(\"status\") is null");
                return;
            }

            JSON data = cmdData.ToJSON("data");
            if (data == null || !cmdData.fields.ContainsKey("data"))
            {
                Debug.LogError("error!    JSON data = cmdData.ToJSON(\"data\") is null");
                return;
            }

            if (data.fields.Count > 0)
            {
                s_ReSaleGemInfo.enable = true;
                s_ReSaleGemInfo.ad_pic_url = data.ToString("ad_pic_url");
                s_ReSaleGemInfo.left_time = data.ToFloat("left_time");
                s_ReSaleGemInfo.left_number = data.ToInt("left_number");
                s_ReSaleGemInfo.total_number = data.ToInt("total_number");
                string sEvent = data.ToString("event");
                Debug.Log("sEvent: " + sEvent, Debug.PrintLevel.all);
                Debug.Log(string.Format("ad_pic_url:{0} \nleft_time:{1} \nleft_number:{2} \nevent:{3} \n", s_ReSaleGemInfo.ad_pic_url, s_ReSaleGemInfo.left_time, s_ReSaleGemInfo.left_number, sEvent), Debug.PrintLevel.all);

                JSON[] productContentArr = data.ToArray<JSON>("product_content");
                s_ReSaleGemInfo.product_content = new ProductInfo[productContentArr.Length];
                ProductInfo[] _productContentArr = s_ReSaleGemInfo.product_content;
                for (int i = 0; i < productContentArr.Length; ++i)
                {
                    JSON jsonData = productContentArr[i];
                    _productContentArr[i] = new ProductInfo();

                    _productContentArr[i].m_sFlashSaleID = jsonData.ToString("flash_sale_id");
                    _productContentArr[i].m_sProductID = jsonData.ToString("product_id");
                    _productContentArr[i].m_sPayID = jsonData.ToString("pay_id");
                    _productContentArr[i].m_sCurrencyName = jsonData.ToString("currency_id");
                    _productContentArr[i].m_dPrice = jsonData.ToDouble("price");

                    JSON baseItemJS = jsonData.ToJSON("base_item");
                    _productContentArr[i].m_dBaseCoins = baseItemJS.ToInt("coin");
                    _productContentArr[i].m_dBaseGems = baseItemJS.ToInt("ticket");
                    _productContentArr[i].m_iBaseVP = baseItemJS.ToInt("vip_point");

                    JSON freeRateJS = jsonData.ToJSON("free_rate");
                    _productContentArr[i].m_dFreeRateCoins = freeRateJS.ToDouble("coin");
                    _productContentArr[i].m_dFreeRateGems = freeRateJS.ToDouble("ticket");
                    _productContentArr[i].m_dFreeRateVP = freeRateJS.ToDouble("vip_point");

                    JSON totalItemJS = jsonData.ToJSON("total_item");
                    _productContentArr[i].m_dTotalCoins = totalItemJS.ToInt("coin");
                    _productContentArr[i].m_dTotalGems = totalItemJS.ToInt("ticket");
                    _productContentArr[i].m_iTotalVP = totalItemJS.ToInt("vip_point");

                    // Here the default is reversed: any event other than "resale_gem" marks the
                    // products ReSale_Coin.
                    _productContentArr[i].m_EventType = (sEvent == "resale_gem") ? ProductInfo.EventKind.ReSale_Gem : ProductInfo.EventKind.ReSale_Coin;
                }

                for (int i = 0; i < _productContentArr.Length; ++i)
                {
                    Debug.Log("no." + i + " \n" + "item:" + (_productContentArr[i].ToString()) + " \n", Debug.PrintLevel.all);
                }
            }
            else
            {
                s_ReSaleGemInfo.enable = false;
                Debug.Log("get no taco sale content", Debug.PrintLevel.all);
                return;
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            Debug.LogError(ex.StackTrace);
            Debug.LogError(ex.Source);
        }

        s_ReSaleGemInfo.m_isGetData = true;
    }

    /// <summary>
    /// Requests the taco offer with the NORMAL level, while the other sale requests here use
    /// IGNORE_BUT_RETRY.
    /// </summary>
    public void SendGetTacoSale()
    {
        JSON jsonData = new JSON();
        jsonData["pay_type"] = m_sPayType;
        if (!string.IsNullOrEmpty(m_sAppID))
        {
            jsonData["app_id"] = m_sAppID;
        }
        jsonData["lang"] = DeviceInformation.Languages(true);
        jsonData["event"] = "taco";

        m_NetWorkCnt.sendCmd(CMD.GET_FLASH_SALE,
                            jsonData,
                        CmdData.LEVEL.NORMAL,
                        GetTacoSaleCallback);
    }

    /// <summary>
    /// Fills s_TacoSaleInfo the way the resale callbacks fill theirs; products are flagged as taco
    /// packages only when the reply's event is "taco". An empty data block disables the offer and
    /// returns before m_isGetData is set.
    /// </summary>
    public void GetTacoSaleCallback(string sArkType, ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        Debug.Log(string.Format("[GetTacoSaleCallback]  sArkType:{0}, status:{1}, cmdData:{2}, sSN:{3}, www:{4}, extraLocalData:{5}", sArkType, status, cmdData.serialized, sSN, www, extraLocalData.serialized), Debug.PrintLevel.all);
        if (status != ResultStatus.Ok)
        {
            Debug.LogError("GetFlashSaleCallback callback: sArkType=" + sArkType + " arkStatus=" + status.ToString() + " error=" + www.error);
            return;
        }

        try
        {
            JSON statusData = cmdData.ToJSON("status");
            if (statusData == null || !cmdData.fields.ContainsKey("status"))
            {
                Debug.LogError("error!    JSON statusData = cmdData.ToJSON(\"status\") is null");
                return;
            }

            JSON data = cmdData.ToJSON("data");
            if (data == null || !cmdData.fields.ContainsKey("data"))
            {
                Debug.LogError("error!    JSON data = cmdData.ToJSON(\"data\") is null");
                return;
            }

            if (data.fields.Count > 0)
            {
                s_TacoSaleInfo.enable = true;
                s_TacoSaleInfo.ad_pic_url = data.ToString("ad_pic_url");
                s_TacoSaleInfo.left_time = data.ToFloat("left_time");
                s_TacoSaleInfo.left_number = data.ToInt("left_number");
                s_TacoSaleInfo.total_number = data.ToInt("total_number");
                string sEvent = data.ToString("event");
                Debug.Log("sEvent: " + sEvent, Debug.PrintLevel.all);
                Debug.Log(string.Format("ad_pic_url:{0} \nleft_time:{1} \nleft_number:{2} \nevent:{3} \n", s_TacoSaleInfo.ad_pic_url, s_TacoSaleInfo.left_time, s_TacoSaleInfo.left_number, sEvent), Debug.PrintLevel.all);

                JSON[] productContentArr = data.ToArray<JSON>("product_content");
                s_TacoSaleInfo.product_content = new ProductInfo[productContentArr.Length];
                ProductInfo[] _productContentArr = s_TacoSaleInfo.product_content;
                for (int i = 0; i < productContentArr.Length; ++i)
                {
                    JSON jsonData = productContentArr[i];
                    _productContentArr[i] = new ProductInfo();

                    _productContentArr[i].m_sFlashSaleID = jsonData.ToString("flash_sale_id");
                    _productContentArr[i].m_sProductID = jsonData.ToString("product_id");
                    _productContentArr[i].m_sPayID = jsonData.ToString("pay_id");
                    _productContentArr[i].m_sCurrencyName = jsonData.ToString("currency_id");
                    _productContentArr[i].m_dPrice = jsonData.ToDouble("price");

                    JSON baseItemJS = jsonData.ToJSON("base_item");
                    _productContentArr[i].m_dBaseCoins = baseItemJS.ToInt("coin");
                    _productContentArr[i].m_dBaseGems = baseItemJS.ToInt("ticket");
                    _productContentArr[i].m_iBaseVP = baseItemJS.ToInt("vip_point");

                    JSON freeRateJS = jsonData.ToJSON("free_rate");
                    _productContentArr[i].m_dFreeRateCoins = freeRateJS.ToDouble("coin");
                    _productContentArr[i].m_dFreeRateGems = freeRateJS.ToDouble("ticket");
                    _productContentArr[i].m_dFreeRateVP = freeRateJS.ToDouble("vip_point");

                    JSON totalItemJS = jsonData.ToJSON("total_item");
                    _productContentArr[i].m_dTotalCoins = totalItemJS.ToInt("coin");
                    _productContentArr[i].m_dTotalGems = totalItemJS.ToInt("ticket");
                    _productContentArr[i].m_iTotalVP = totalItemJS.ToInt("vip_point");

                    if (sEvent == "taco")
                    {
                        _productContentArr[i].m_bIsTacoPackage = true;
                        Debug.Log("ctArray[" + i + "].m_bIsTacoPackage: " + _productContentArr[i].m_bIsTacoPackage, Debug.PrintLevel.all);
                    }
                }

                for (int i = 0; i < _productContentArr.Length; ++i)
                {
                    Debug.Log("no." + i + " \n" + "item:" + (_productContentArr[i].ToString()) + " \n", Debug.PrintLevel.all);
                }
            }
            else
            {
                s_TacoSaleInfo.enable = false;
                Debug.Log("get no taco sale content", Debug.PrintLevel.all);
                return;
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
            Debug.LogError(ex.StackTrace);
            Debug.LogError(ex.Source);
        }

        s_TacoSaleInfo.m_isGetData = true;
    }
}

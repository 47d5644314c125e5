/*
 * Drives the store window. On start it hides its tabs and pages, subscribes to BuyCtrl and
 * ImageDownloader events, and asks the server for the store page setup. ReceiveInit hides disabled
 * tabs and queues background downloads, and each download callback lowers a pending counter. When
 * that counter reaches zero, FirstOpenShow picks the first tab. Opening a tab runs the ShowList
 * coroutine, which requests that tab's product list; ReceiveProductListEventFun then fills the
 * matching page, or hides an empty tab and falls back to coins. Purchases leave through
 * BuyProductHandler and return in BuyProductCallback, which shows the result and reloads the list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Ark;
using DG.Tweening;

/// <summary>
/// 購買 UI 制御
/// </summary>
public class PurchaseUICtrl : MonoBehaviour
{
    
#region MEMBER_DEF

    /// <summary>
    /// Used only by ShowLoadingCircle, which passes it to NetworkForDisconnect.setLoading while a
    /// purchase is pending.
    /// </summary>
    public const      float              con_fMaxWaitTime            = 70.0f;      // 送出 "購買封包" 後最長的等待時間 (大於等於 0)

    /// <summary>
    /// Shared DOTween id for the delayed download calls, so OnDestroy can kill any that are still
    /// waiting.
    /// </summary>
    private const     string             m_DelayDownloadImageTweenKey = "DelayDownloadImageTween";

    /// <summary>
    /// Invoked by CloseUI just before this object is destroyed.
    /// </summary>
    public Action   Event_ClosePurchaseUI;  // 結束購買 UI 事件
    
    [Header("Tab Page")]

    [SerializeField]
    private UIRadioTabGroup m_TabRoot;
    
    [SerializeField]
    private PurchaseUIPage[] m_Pages;

    [Header("Common Objects")]

    public GameObject m_LoadingCircle;
    
    public UILabel m_FakePayLabel;
    
    public UILabel m_VIPLabel;

    public GameObject       m_BuyingMsg;
    
    public GameObject       m_MsgPanel;                 // 訊息面板

    [Header("Background")]

    [SerializeField]
    private UISprite m_FrameSprite;

    [SerializeField]
    public UITexture m_BackgroundObject;

    [SerializeField]

    private StoreBackgroundInfo[] m_Stores = new StoreBackgroundInfo[3];

    public ImageDownloader m_ImageDownloader;
    
    /// <summary>
    /// Cast to int and used directly as the index into m_Pages and m_Stores; the &gt; -1 checks
    /// treat a negative value as no page open.
    /// </summary>
    private ProductInfo.Type            m_type              = ProductInfo.Type.Default;       // 當前查看的類型

    private VIPInfo         m_vipUpInfo         = null;             // vip 升等用         
    private Network_Period  m_PeriodObj         = null;             // 週限時用

    /// <summary>
    /// Set only by BuyProductHandler and TestBuyProduct. BuyProductCallback ignores replies while
    /// it is false, and ShowLoadingCircle shows the buying message only while it is true.
    /// </summary>
    private bool            m_bIsBuying         = false;            // 是否購買中
    /// <summary>
    /// Set after a completed purchase, which makes CloseUI skip the resale offer.
    /// </summary>
    private bool            m_bHasBought        = false;            // 是否購買過
    private bool            m_bCheckVipUp       = false;            // 是否檢查升等
    /// <summary>
    /// True once the current page received at least one product. It gates hiding the loading circle
    /// and marks the tab page as loaded, and ShowList clears it before each request.
    /// </summary>
    private bool            m_IsHasList         = false;            // 是否拿那東西

    /// <summary>
    /// Number of background downloads still pending. GetBackgroundImage raises it, each finish or
    /// error callback lowers it, and a timeout resets it to zero; FirstOpenShow runs only when it
    /// is zero or below.
    /// </summary>
    private int m_IsDownloadingBackground;

    /// <summary>
    /// Makes the weekly-pass view log and saved count happen once per opening of that tab;
    /// FirstOpenShow and OnTabSelect clear it.
    /// </summary>
    private bool m_IsSawWeekPass;

    /// <summary>
    /// Looked up by the TopBar tag in Init; it may stay null, and CloseUI checks for that.
    /// </summary>
    private TopBarControl m_TopBarCtrl;

    #endregion MEMBER_DEF

    #region METHOD_DEF
    private void Start() 
    {

        Init();
    }

    private void Update()
    {
        // Waits until no other system message is showing, then shows the VIP level-up message
        // once, clears the flag and refreshes the VIP label.
        if(m_bCheckVipUp && SystemMessageControl.IsMsgShow == false)
        {
            if (m_vipUpInfo != null)
            {
                SystemMessageControl.VIPUpMsgShow(m_MsgPanel, m_vipUpInfo);
                m_bCheckVipUp = false;

                ShowVIP();
            }
        }


    }

    /// <summary>
    /// Unsubscribes from the static BuyCtrl callbacks, which would otherwise keep calling into this
    /// destroyed object, then destroys textures created at runtime; stores still marked IsDefault
    /// keep their asset textures.
    /// </summary>
    private void OnDestroy()
    {
        // unregister event
        BuyCtrl.s_ProductListCallback       -= ReceiveProductListEventFun;
        BuyCtrl.s_BuyProductCallback        -= BuyProductCallback;
        BuyCtrl.s_PeriodPassCallback        -= ReceiveProductListEventFun;
        
        BuyCtrl.Instance.Event_LoadStorePageCallback -= ReceiveInit;

        if (m_ImageDownloader != null)
        {
            m_ImageDownloader.Event_DownloadFinishedWithWWW -= OnBackgroundFinishedWithWWW;
            m_ImageDownloader.Event_FileExisted             -= OnBackgroundFinished;
            m_ImageDownloader.Event_DownloadError           -= OnBackgroundDownloadError;
        }

        for (var i = 0; i < m_Stores.Length; i++)
        {
            if (m_Stores[i].IsDefault) continue;

            if (m_Stores[i].BackgroundTextures != null) DestroyImmediate(m_Stores[i].BackgroundTextures, false);
        }

        // The displayed texture is destroyed separately only when the current store does not hold
        // its default texture.
        if (m_BackgroundObject.mainTexture != null &&
            (int) m_type > 0 &&
            m_Stores[(int) m_type].IsDefault == false)
        {
            DestroyImmediate(m_BackgroundObject.mainTexture);
        }

        // Cancels any download call still waiting out its one-frame delay, so it cannot start
        // after this object is gone.
        if (DOTween.IsTweening(m_DelayDownloadImageTweenKey))
        {
            DOTween.Kill(m_DelayDownloadImageTweenKey);
        }
    }
    #endregion METHOD_DEF

    #region INIT_FUNC

    /// <summary>
    /// Order matters here. The UI is hidden first (interface alpha 0, tabs hidden), and all
    /// callbacks are registered before SendLoadStorePage, so the store-page reply reaches
    /// ReceiveInit.
    /// </summary>
    private void Init()
    {
        // UI 初始
        ShowLoadingCircle(true);
        Reset();
        ShowInterfaceBacktround(0.0f);
        ClearBackground();
        
        TigerCtrl.ShowGameObject(m_TabRoot.gameObject, false, 10000);
        
        // Stays false until a product list with items arrives.
        m_TabRoot.IsPageLoadFinished = false;
        
        m_IsSawWeekPass = false;

        m_VIPLabel.text = string.Empty;
        
        // Send 其他封包
        BuyCtrl.Instance.SendGetReSale();

        // Regist Event
        BuyCtrl.s_ProductListCallback   += ReceiveProductListEventFun;
        BuyCtrl.s_PeriodPassCallback    += ReceiveProductListEventFun;
        BuyCtrl.s_BuyProductCallback    += BuyProductCallback;
        
        BuyCtrl.Instance.Event_LoadStorePageCallback += ReceiveInit;

        if (ArgsCtrl.Instance.m_bIsFakePay)
        {
            m_FakePayLabel.text = "FAKEPAY";
        }
        else
        {
            m_FakePayLabel.text = string.Empty;
        }

        try
        {
            // The top bar is optional; if no object has the tag, m_TopBarCtrl stays null.
            var gob = GameObject.FindGameObjectWithTag("TopBar");
            
            if (gob != null) m_TopBarCtrl = gob.GetComponent<TopBarControl>();
        }
        catch (Exception) { }

        m_ImageDownloader.Event_DownloadFinishedWithWWW += OnBackgroundFinishedWithWWW;
        m_ImageDownloader.Event_FileExisted             += OnBackgroundFinished;
        m_ImageDownloader.Event_DownloadError           += OnBackgroundDownloadError;
        // Starts at zero, so a ReceiveInit that queues no downloads goes straight on to
        // FirstOpenShow.
        m_IsDownloadingBackground = 0;

        BuyCtrl.Instance.SendLoadStorePage();
    }    

    #endregion INIT_FUNC

    #region UTIL_FUNC

    private void Reset()
    {
        // Hides every page, then shows and resets only the page of the current type.
        foreach (var page in m_Pages) page.Hide();

        if ((int) m_type > -1)
        {
            m_Pages[(int) m_type].Show();
            m_Pages[(int) m_type].Reset();
        }
    }

    private void FirstOpenShow()
    {
        // Opens the tab asked for by VIPWindow.st_State and defaults to coins. If the weekly-pass
        // tab cannot be opened, SetHideTab(2) hides it and opens coins instead; afterwards the tab
        // group applies its preselection and becomes visible.
        if (VIPWindow.st_State == VIPWindow.StatePanel.BuyCoin) OpenCoinList();
        else if (VIPWindow.st_State == VIPWindow.StatePanel.BuyTicket) OpenGemList();
        else if (VIPWindow.st_State == VIPWindow.StatePanel.BuyWeeklyPass)
        {
            if (OpenWeeklyList() == false)
            {
                SetHideTab(2);
            }
            else
            {
                m_IsSawWeekPass = false;
            }
        }
        else OpenCoinList();

        m_TabRoot.doPreSelect();

        TigerCtrl.ShowGameObject(m_TabRoot.gameObject, true, 10000);
    }

    /// <summary>
    /// 初始相關資料
    /// </summary>
    /// <param name="Args">Arguments</param>
    private void ReceiveInit(EventArgs Args)
    {
        var StorePageArgs = (Args as BuyCtrl.LoadStorePageArgs);

        Debug.Log("[PurchaseUICtrl] ReceiveInit");

        // Entry i of StorePageList configures tab i and m_Stores[i]; a disabled tab is hidden and
        // gets no background download.
        for(int j = StorePageArgs.StorePageList.Length, i = 0; i < j; i++)
        {
            var Info = StorePageArgs.StorePageList[i];
            var TabEnabled = Info.TabEnabled;
            var BackgroundEnabled = Info.ProductBGEnabled;
            var BackgroundUrl = Info.BGUrls;
            
            if (TabEnabled == false)
            {
                m_TabRoot.HideTabButton(i);

                continue;
            }

            m_Stores[i].IsShowProductBG = BackgroundEnabled;
            GetBackgroundImage(i, BackgroundUrl);
        }        

        // If nothing was queued, no download callback will arrive, so the first page is shown from
        // here.
        if (m_IsDownloadingBackground <= 0) ChckRealFinished();
    }

    #endregion UTIL_FUNC

    #region REV_EVENT_FUNC
    /// <summary>
    /// 回應 "取得購買列表" 完成
    /// </summary>
    /// <param name="sArkType">Ark type</param>
    /// <param name="status">Result status</param>
    /// <param name="cmdData">Cmd data</param>
    /// <param name="sSN">SN</param>
    /// <param name="www">WWW</param>
    ///<param name="extraLocalData"></param>
    private void ReceiveProductListEventFun(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        Debug.Log("[PurchaseUICtrl] ReceiveProductListEventFun => m_type = " + m_type);

        ShowVIP();

        // Subscribed to both the product-list and period-pass callbacks. The reply arguments are
        // not read: the list comes from the BuyCtrl static list for the current m_type and fills
        // the page at the same index.
        int index = (int)m_type;

        switch (m_type)
        {
            case ProductInfo.Type.Coin:
                m_IsHasList = m_Pages[index].Set(m_type, BuyCtrl.s_CoinProductList);
                    
                m_Pages[index].SetBackground(m_Stores[index].IsShowProductBG);

                break;

            case ProductInfo.Type.Gem:
                m_IsHasList = m_Pages[index].Set(m_type, BuyCtrl.s_GemProductList);
                
                m_Pages[index].SetBackground(m_Stores[index].IsShowProductBG);

                break;

            case ProductInfo.Type.WeeklyPass:
                m_IsHasList = m_Pages[index].Set(m_type, BuyCtrl.s_WeeklyPassProductList);

                // The view is logged and the saved count raised only for the first non-empty
                // weekly list after the tab was opened.
                if (m_IsHasList == true && m_IsSawWeekPass == false)
                {
                    LogCtrl.Instance.LogPlayerEvent(LogCtrl.EVENT_ID.SAW_WEEKLYPASS, string.Empty, string.Empty);
                    
                    CheckWeeklyPassIsBaught();
                    
                    m_IsSawWeekPass = true;
                }

                break;
        }

        if (m_IsHasList)
        {
            m_TabRoot.IsPageLoadFinished = true;
        }
        else
        {
            // An empty coin or gem page stays on its tab; any other empty type hides its tab and
            // switches to coins.
            if (m_type != ProductInfo.Type.Coin && m_type != ProductInfo.Type.Gem)
            {
                SetHideTab(index);
            }
        }

        CheckToHideLoadingCircle();
    }

    /// <summary>
    /// 回應 "購買專案" 銷售動作做完的通知。
    /// </summary>
    /// <param name="sArkType">Ark type</param>
    /// <param name="status">Result status</param>
    /// <param name="cmdData">Cmd data</param>
    /// <param name="sSN">SN</param>
    /// <param name="www">WWW</param>
    ///<param name="extraLocalData"></param>
    private void BuyProductCallback(string sArkType, ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        Debug.Log("[PurchaseUICtrl] PurchaseUICtrl BuyProductCallback");

        // Replies for purchases not started from this window are ignored.
        if (!m_bIsBuying)
            return;

        m_bIsBuying = false;

        ShowLoadingCircle(false);

        // A cancelled or failed third-party payment only clears the loading state, with no message
        // and no list reload.
        if (status == ArkClient.ResultStatus.ThirdPartyCancel ||
            status == ArkClient.ResultStatus.ThirdPartyError) return;

        var buyProduct = BuyCtrl.Instance.ObtainProductData;

        // Hands the product to the message system for the rotary wheel only when its rotary data
        // is initialised.
        if (buyProduct.m_RotaryData.IsInit()) SystemMessageControl.RotaryWheelData = buyProduct;

        SystemMessageControl.ShowBuyInfoWithVpAdd(m_MsgPanel, true, buyProduct);
        // Marks the session as having bought, which suppresses the resale offer in CloseUI, then
        // reloads the current list.
        m_bHasBought = true;
        StartCoroutine(ShowList());
    }

    private void OnReceivedPeriodInfo()
    {
        // Unsubscribes first, so each OpenPeriodPassMsg request is handled once.
        NetworkForPromo.Instance.Event_ReceivedPeriodInfo -= OnReceivedPeriodInfo;
        ShowSingelPromoMessage();        
    }    

    /// <summary>
    /// 介面背景
    /// </summary>
    /// <param name="Alpha">Final value</param>
    private void ShowInterfaceBacktround(float Alpha = 1.0f)
    {
        m_FrameSprite.alpha = Alpha;
        m_BackgroundObject.alpha = Alpha;
        m_VIPLabel.alpha = Alpha;
    }

    /// <summary>
    /// 清除下載的背景
    /// </summary>
    private void ClearBackground()
    {
        // Runs only on the first two days of a month and deletes cached images older than 60 days
        // from one Purchase/<type> folder per enum value. On the 2nd the cutoff is 60 days back;
        // on the 3rd nothing is cleared.
        var Time = System.DateTime.Now;

        // 一個月清除一次
        if (Time.Day > 2) return;

        Time = Time.AddDays(-60);

        var types = Enum.GetValues(typeof(ProductInfo.Type));

        foreach (var type in types)
        {
            var dir = "Purchase/" + ((int)type);

            m_ImageDownloader.ClearFilesByDate(dir, Time);
        }
    }

    /// <summary>
    /// 取得背景圖片
    /// </summary>
    /// <param name="Index">索引</param>
    /// <param name="Url">網址</param>
    private void GetBackgroundImage(int Index, string Url)
    {
        // An empty URL keeps the current texture and does not count as a pending download.
        if (Url == string.Empty) return;
        
        var ImageName = ImageDownloader.GetFileName(Url);

        // Skips the download when the file name taken from the URL starts with the name of the
        // texture already held.
        if (ImageName.IndexOf(m_Stores[Index].BackgroundTextures.name) == 0) return;
        
        // The counter rises now, before the delayed call, so ReceiveInit already sees this
        // download as pending.
        m_IsDownloadingBackground++;
        var Dir = "Purchase/" + Index;
        // The key is the store index as a string, which the callbacks parse back. The download
        // starts one frame's delta time later under the shared tween id.
        DOVirtual.DelayedCall(Time.deltaTime, delegate { m_ImageDownloader.Download(string.Empty + Index, Url, Dir); }).SetId(m_DelayDownloadImageTweenKey);
    }

    /// <summary>
    /// 下載背景圖(Prefs Path)
    /// </summary>
    /// <param name="Key">關鍵字</param>
    /// <param name="ImagePath">路徑</param>
    private void OnBackgroundFinished(string Key, string ImagePath)
    {
        // The key is parsed back to a store index; an index beyond m_Stores returns without
        // lowering the counter.
        var Index = int.Parse(Key);

        if (Index >= m_Stores.Length) return;

        var Texture = ImageDownloader.LoadTexture2DFromFile(ImagePath);
        Texture.name = ImageDownloader.GetFileName(ImagePath);

        m_Stores[Index].BackgroundTextures = Texture;
        // Marks the store as holding a runtime texture, which OnDestroy will destroy.
        m_Stores[Index].IsDefault = false;

        m_IsDownloadingBackground--;

        ChckRealFinished();
    }

    /// <summary>
    /// 下載背景失敗
    /// </summary>
    /// <param name="Key">關鍵字</param>
    private void OnBackgroundDownloadError(string Key)
    {
        // A timeout drops all pending downloads at once and turns on product backgrounds for
        // stores whose texture name shows they are still on the built-in image. A single failure
        // turns on that store's product background and counts one download as done.
        if (Key == "TimeOut")
        {
            m_IsDownloadingBackground = 0;
            CheckBackgroundDefault();
        }
        else
        {
            var Index = int.Parse(Key);
            m_Stores[Index].IsShowProductBG = true;
            m_IsDownloadingBackground--;
        }
        
        Debug.LogWarning("[Purchase Background Loader] Error Image Key = " + Key + " | m_IsDownloadingBackground = " + m_IsDownloadingBackground);

        ChckRealFinished();
    }

    /// <summary>
    /// 下載背景圖(WWW)
    /// </summary>
    /// <param name="Key">關鍵字</param>
    /// <param name="Obj">WWW</param>
    private void OnBackgroundFinishedWithWWW(string Key, WWW Obj)
    {
        var Index = int.Parse(Key);

        if (Index >= m_Stores.Length) return;

        // Same bookkeeping as OnBackgroundFinished, but the texture comes from the WWW object and
        // is named after its URL.
        var Texture = ImageDownloader.GetTexture2DFromWWW(Obj);
        Texture.name = ImageDownloader.GetFileName(Obj.url);

        m_Stores[Index].BackgroundTextures = Texture;
        m_Stores[Index].IsDefault = false;

        m_IsDownloadingBackground--;

        ChckRealFinished();
    }

    /// <summary>
    /// 確認是否已經都完成下載
    /// </summary>
    private void ChckRealFinished()
    {
        CheckToHideLoadingCircle();

        // Every download callback calls this. Only once the counter is at zero or below does it
        // open the first page and show the current store's background.
        if (m_IsDownloadingBackground <= 0)
        {
            FirstOpenShow();
            ShowBackground((int) m_type);
        }
    }

    /// <summary>
    /// 顯示下載回來後的圖片
    /// </summary>
    /// <param name="Index"></param>
    private void ShowBackground(int Index)
    {
        m_BackgroundObject.mainTexture = m_Stores[Index].BackgroundTextures;
    }

    /// <summary>
    /// 確認預設背景
    /// </summary>
    private void CheckBackgroundDefault()
    {
        for (int i = 0, j = m_Stores.Length; i < j; i++)
        {
            // A texture name containing buycoin_texture marks a store still showing its default
            // image.
            if (m_Stores[i].BackgroundTextures.name.Contains("buycoin_texture"))
            {
                m_Stores[i].IsShowProductBG = true;
            }
        }
    }

    /// <summary>
    /// 顯示/隱藏 讀取圈圈
    /// </summary>
    /// <param name="show"></param>
    public void ShowLoadingCircle(bool show)
    {
        if (m_BuyingMsg != null)
        {
            // The buying message and the disconnect timer follow a pending purchase: show together
            // with m_bIsBuying starts the 70-second wait, and anything else cancels it. The
            // loading circle itself follows show alone.
            m_BuyingMsg.SetActive(show && m_bIsBuying);
            
            if (show && m_bIsBuying) NetworkForDisconnect.setLoading(con_fMaxWaitTime);
            
            else NetworkForDisconnect.cancelLoading();
        }

        m_LoadingCircle.SetActiveRecursively(show);
    }

    /// <summary>
    /// 確認隱藏讀取圈圈
    /// </summary>
    private void CheckToHideLoadingCircle()
    {
        // The circle stays until a non-empty list has arrived and every background download has
        // finished.
        if (m_IsHasList == true && m_IsDownloadingBackground <= 0)
        {
            ShowLoadingCircle(false);
        }
    }

    /// <summary>
    /// 顯示 VIP
    /// </summary>
    private void ShowVIP()
    {
        string msg = MultLang.GetText(MultLangSet._Lobby, 752);

        // The VIP type is zero-based, so type 0 is shown as 1.
        msg = string.Format(msg, PlayerData.Instance.m_iVIPType + 1);

        m_VIPLabel.text = msg;
    }

    #endregion REV_EVENT_FUNC

    #region SEND_EVENT_FUNC

    /// <summary>
    /// on buy button clicked
    /// </summary>
    /// <param name="id"></param>
    public void BuyProductHandler(int id)
    {
        Debug.Log("[PurchaseUICtrl] OnBuyBtnClick id = " + id);

        // Without an initialised store, an error message is shown and no order is sent.
        if (BuyCtrl.Instance.IsStoreInited == false)
        {
            SystemMessageControl.SystemMsgShow(null, SystemMessageControl.MsgKind.StringMsg,
                                               Txt.ERROR_CHECK_PAYMENT, PushBtnEventType.NONE, Txt.NON, Txt.NON);
            
            return;
        }

        // Set before sending, so BuyProductCallback accepts the reply and the buying message
        // appears.
        m_bIsBuying = true;
        BuyCtrl.Instance.SendMakeOrder(m_type, id);

        ShowLoadingCircle(true);
    }
    
    /// <summary>
    /// Page tab action
    /// </summary>
    /// <param name="TabIndex">Tab index</param>
    public void OnTabSelect(int TabIndex)
    {
        // The tab index is cast straight to ProductInfo.Type; reselecting the open tab does
        // nothing.
        if (TabIndex == (int) m_type) return;

        m_TabRoot.IsPageLoadFinished = false;
        
        var type = (ProductInfo.Type) TabIndex;

        if (type == ProductInfo.Type.Coin) OpenCoinList();
        else if (type == ProductInfo.Type.Gem) OpenGemList();
        else if (type == ProductInfo.Type.WeeklyPass) 
        {
            m_IsSawWeekPass = false;
            OpenWeeklyList();
        }
    }

    /// <summary>
    /// 顯示商品列表
    /// </summary>
    private IEnumerator ShowList()
    {
        // Resets and redraws before waiting 0.5 seconds. It then clears m_IsHasList, so the
        // loading circle stays until the new reply, and sends the request for the current type;
        // the reply arrives in ReceiveProductListEventFun.
        Reset();
        ShowBackground((int)m_type);
        ShowInterfaceBacktround(1.0f);
        ShowLoadingCircle(true);

        yield return new WaitForSeconds(0.5f);

        m_IsHasList = false;
        
        if (m_type == ProductInfo.Type.Coin) BuyCtrl.Instance.SendCoinProductList();

        else if (m_type == ProductInfo.Type.Gem) BuyCtrl.Instance.SendGemProductList();

        else if (m_type == ProductInfo.Type.WeeklyPass) BuyCtrl.Instance.SendWeeklyPassProductList();
    }

    /// <summary>
    /// Call coin list API
    /// </summary>
    public void OpenCoinList()
    {
        LogCtrl.Instance.LogPlayerEvent(LogCtrl.EVENT_ID.CLICK_BUYCOIN_BTN, string.Empty, string.Empty);

        // Coming from gems, the gem page is only reset; otherwise the previous page is hidden.
        if (m_type == ProductInfo.Type.Gem) m_Pages[(int)m_type].Reset();

        else
        {
            int index = (int)m_type;
            if (index > -1) m_Pages[index].Hide();
        }

        m_type = ProductInfo.Type.Coin;

        m_Pages[0].Show();
        StartCoroutine(ShowList());
    }

    /// <summary>
    /// Call gem list API
    /// </summary>
    public void OpenGemList()
    {
        LogCtrl.Instance.LogPlayerEvent(LogCtrl.EVENT_ID.CLICK_BUYGEM_BTN, string.Empty, string.Empty);

        if (m_type == ProductInfo.Type.Coin) m_Pages[(int)m_type].Reset();

        else
        {
            int index = (int)m_type;
            if (index > -1) m_Pages[index].Hide();

            // When not coming from coins, the tab group is also told to preselect tab 1.
            m_TabRoot.preSelect = 1;
        }

        m_type = ProductInfo.Type.Gem;
        
        m_Pages[1].Show();
        StartCoroutine(ShowList());
    }

    /// <summary>
    /// Call weekly list API
    /// </summary>
    public bool OpenWeeklyList()
    {
        // Returns false and changes nothing when m_TabRoot.GetIsTabHidden(2) returns false;
        // FirstOpenShow then hides tab 2.
        if (m_TabRoot.GetIsTabHidden(2) == false) return false;

        int index = (int) m_type;
        int preSelectIndex = 2;

        // With no page open, the tab group preselects tab 2 instead.
        if (index > -1) m_Pages[index].Hide();
        
        else m_TabRoot.preSelect = preSelectIndex;
        
        m_type = ProductInfo.Type.WeeklyPass;

        m_Pages[preSelectIndex].Show();
        
        StartCoroutine(ShowList());

        return true;
    }

    /// <summary>
    /// 開啟第三方支付網頁
    /// </summary>
    public void OpenThirdPartyPay()
    {
		string                      strAddress = LobbyHost.s_strWebCouponAdress;
        string playerData = PlayerData.Instance.GetPlayerDataHashString();
        // The address template takes three arguments: an autologin path segment, the device
        // language and the fixed store name googleplay. A player hash abc gives autologin/abc, and
        // an empty hash gives an empty segment.
        strAddress = string.Format(LobbyHost.s_strWebCouponAdress, (playerData == string.Empty ? string.Empty : "autologin/" + playerData), DeviceInformation.Languages(true), "googleplay");
        
		Debug.LogError ("[OpenThirdPartyPay] strAddress = " + LobbyHost.s_strWebCouponAdress);
        

        try
        {                
            ShowWebMsg(strAddress);                
        }
        catch (Exception)
        {
            Debug.LogError(" News Open Url External call error");
        }        
    }

    /// <summary>
    /// Used when a tab cannot show products: hides that tab and falls back to the coin list.
    /// </summary>
    private void SetHideTab(int TabIndex)
    {
        m_TabRoot.HideTabButton(TabIndex);
        OpenCoinList();
    }

    /// <summary>
    /// 開啟月週限時訊息
    /// </summary>
    public void OpenPeriodPassMsg()
    {        
        // The handler is added after the request is sent and removes itself on the first reply.
        NetworkForPromo.Instance.SendGetPeriodInfo(false);
        NetworkForPromo.Instance.Event_ReceivedPeriodInfo += OnReceivedPeriodInfo;        
    }

    /// <summary>
    /// 顯示遊戲內的促銷訊息
    /// </summary>
    private void ShowSingelPromoMessage()
    {
        // Shows at most one promo message per call. It uses the lobby agent when one exists;
        // otherwise it shows the first queued reward on the main game panel, or on the object
        // tagged Message, and removes it from the queue.
        if (LobbyHostAgent.Instance != null)
        {
            if (LobbyHostAgent.Instance.IsShowPromoRewardMsg() && SystemMessageControl.IsMsgShow == false)
                LobbyHostAgent.Instance.ShowPromoRewardMsg();
        }
        else
        {
            if (NetworkForPromo.Instance.m_ShowRewardList.Count != 0)
            {
                GameObject gob = null;

                if (MainGameAgent.Instance != null)
                    gob = MainGameAgent.Instance.getMainGameHostInstance().getMsgShowPanel();
                else
                    gob = GameObject.FindGameObjectWithTag("Message");

                if (gob != null && SystemMessageControl.IsMsgShow == false)
                {
                    SystemMessageControl.SystemRewardMsgShow(gob,
                        NetworkForPromo.Instance.m_ShowRewardList[0]);

                    NetworkForPromo.Instance.m_ShowRewardList.RemoveAt(0);
                }
            }
        }

        // While rewards remain queued, the method calls itself again after 3 seconds.
        if (NetworkForPromo.Instance.m_ShowRewardList.Count > 0)
            Invoke("ShowSingelPromoMessage", 3.0f);
    }        


    /// <summary>
    /// 顯示網頁訊息框
    /// </summary>
    /// <param name="strAddress"></param>
    public void ShowWebMsg(string strAddress)
    {
        Debug.Log( "ShowWebMsg" );

        try
        {
            SystemMessageControl.WebWindowMsgShow(m_MsgPanel, true, strAddress);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);

            Debug.LogError(ex.StackTrace);
        }
    }

    /// <summary>
    /// 按 x 時關閉 buyCoin 介面
    /// </summary>
    public void CloseUI()
    {
        // IsTacoCallBuyUI marks a store opened from the web side; without a top bar it counts as
        // false.
        bool isFromWeb = m_TopBarCtrl != null ? m_TopBarCtrl.IsTacoCallBuyUI : false;

        // The resale offer needs both resale infos enabled, no purchase in this session and the
        // normal resale flag; a web-opened store also needs the taco flag. Coin and weekly-pass
        // tabs offer coin resale, and the gem tab offers gem resale.
        if (BuyCtrl.s_ReSaleCoinInfo.enable && BuyCtrl.s_ReSaleGemInfo.enable && m_bHasBought == false && ArgsCtrl.Instance.m_bIsShowResale_normal)
        {            
            if ((!isFromWeb) || (isFromWeb && ArgsCtrl.Instance.m_bIsShowResale_taco))
            {
                if (m_TopBarCtrl != null)
                {
                    if (m_type == ProductInfo.Type.Coin || m_type == ProductInfo.Type.WeeklyPass)
                    {
                        m_TopBarCtrl.ShowReSaleCoinUI();
                    }
                    else if (m_type == ProductInfo.Type.Gem)
                    {
                        m_TopBarCtrl.ShowReSaleGemUI();
                    }
                }
            }
            
        }

        if(m_TopBarCtrl != null) m_TopBarCtrl.IsTacoCallBuyUI = false;
        // Close Buycoin UI
        if (Event_ClosePurchaseUI != null) Event_ClosePurchaseUI();

        // The close event has already fired; the global store flags are cleared after Destroy is
        // requested, within the same call.
        Destroy(gameObject);
        GameManager.Instance.bOpenBuyCoin = false;
        LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);

        LogCtrl.Instance.LogPlayerEvent(LogCtrl.EVENT_ID.CANCLE_BILLING_UI, string.Empty, string.Empty);
    }

    #endregion SEND_EVENT_FUNC

    #region TEST_FUNC

    public void TestBuyProduct(Int32 id)
    {
        // Same store check and buying state as BuyProductHandler, but no order is sent.
        Debug.Log("OnTestBuyBtnClick id = " + id);

        if (BuyCtrl.Instance.IsStoreInited == false)
        {
            SystemMessageControl.SystemMsgShow(null, SystemMessageControl.MsgKind.StringMsg, Txt.ERROR_CHECK_PAYMENT, PushBtnEventType.NONE, Txt.NON, Txt.NON);

            return;
        }

        m_bIsBuying = true;        

        ShowLoadingCircle(true);
    }

    #endregion TEST_FUNC

    /// <summary>
    /// Adds 1 to the saved view count at most once per call, when any weekly-pass item is on sale.
    /// </summary>
    private void CheckWeeklyPassIsBaught()
    {
        foreach (var item in BuyCtrl.s_WeeklyPassProductList)
        {
            if (item.Status == PassInfo.StatusType.Product)
            {
                var _SawCount = PlayerPrefs.GetInt("WeeklyPassSawCount");

                PlayerPrefs.SetInt("WeeklyPassSawCount", _SawCount + 1);
                break;
            }
        }
    }

    /// <summary>
    /// 商城背景資料
    /// </summary>
    [Serializable]
    public class StoreBackgroundInfo
    {
        /// <summary>
        /// Starts as the inspector texture and is replaced by the downloaded one, whose file name
        /// GetBackgroundImage compares against to skip repeat downloads.
        /// </summary>
        public Texture2D BackgroundTextures;

        [NonSerialized] public bool IsShowing = false;

        /// <summary>
        /// Passed to the page's SetBackground; the download error paths turn it on.
        /// </summary>
        [NonSerialized] public bool IsShowProductBG = true;

        /// <summary>
        /// Becomes false once a downloaded texture is stored; OnDestroy destroys only textures of
        /// stores where it is false.
        /// </summary>
        [NonSerialized] public bool IsDefault = true;
    }
}

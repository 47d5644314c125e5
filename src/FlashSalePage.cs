/*
 * Runs a flash-sale pop-up from opening to close. Start takes the current sale from the top bar,
 * and Init picks a layout by product kind and count, fills that FlashSaleItem and sets the state
 * to INIT. Update then steps a state machine each frame: load the ad picture from the local cache
 * or the web, show it or a default, report the pop-up, and reveal the close button after a delay.
 * The state is static so FlashSaleItem can read it to gate buy clicks. A purchase moves it to
 * WAITFOR_BUYCOMPLETE, and the purchase callback moves it to BUY_COMPLETE, which closes the page.
 */
using System.Collections;
using UnityEngine;

public class FlashSalePage : MonoBehaviour
{
    public enum ProductType
    {
        COIN = 0,   // 金幣折扣
        GEM  = 1,   // 鑽石折扣
        BOTH = 2    // 鑽金同時折扣 (很長 Banner)
    }

    /// <summary>
    /// The numeric values double as indices into SaleItems, so that array must hold the four
    /// layouts in this order.
    /// </summary>
    public enum SaleType
    {
        ONE      = 0,
        ONE_3in1 = 1,
        TWO      = 2,
        TWO_3in1 = 3,
    }

    public UITexture AdPicFromWebsiteTexture;
    public GameObject LoadingCircleObj;
    public FlashSaleItem[] SaleItems;
    public Texture DefaultAdTexture;
    public Texture DefaultAdTexture_3in1;
    public GameObject CloseBtn;
    public string TestPicUrl;
    public GameObject HintPanel;
    public Animator CloseAnim;

    public  GameObject DarkSceen; // CloseAnim 播放完成後，把背後的 DarkScreen 關閉

    [HideInInspector]
    public FlashSaleInfo m_FlashSaleInfo;    // flashsale event detail
    private int _downloadBGPicTimes = 0;
    /// <summary>
    /// With a maximum of one, a failed or timed-out download is not retried. The first attempt
    /// makes the count 1, which already meets the limit, so the page goes on with the default
    /// picture.
    /// </summary>
    private int _downloadBGPicTimesMax = 1;
    /// <summary>
    /// Seconds to wait for the web response before judging whatever has arrived.
    /// </summary>
    private float _downloadBGPicWaitSecMax = 7.0f;
    private Timer _waitBGPicTimer = new Timer();
    private Timer _closeBtnTimer = new Timer();
    private Timer _waitForBuyCompleteTimer = new Timer();
    private bool m_bIsInit = false;

    private TopBarControl m_TopBarCtrl = null;



    private string m_StreamAssetPath;
    private string m_PatchUrl;

    /// <summary>
    /// Static, so FlashSaleItem reads the same state; m_stateLast is what UpdateDownloadBGPicStatus
    /// compares against to spot the first frame of a new state.
    /// </summary>
    private static States m_stateNow;
    private static States m_stateLast = States.IDLE;

    public static States StateNow
    {
        get { return m_stateNow; }
        set { m_stateNow = value; }
    }

    private WWW LoadPicURL = null;
    private Texture2D PicTexture = null;

    private string m_DirectoryName = "FlashSale";

    private SaleType m_SaleType = SaleType.ONE;
    private ProductType m_ProductType = ProductType.COIN;  

    public enum States
    {
        INIT = 0,

        SEND_DOWNLOAD_REQUEST,
        WAIT_DOWNLOAD_RESPONSE,
        DOWNLOAD_COMPLETE,

        SHOW_CLOSE_BTN,

        IDLE,

        WAITFOR_BUYCOMPLETE,
        BUY_COMPLETE,

        STICKAT_LOADINGCIRCLE
    }

    /// <summary>
    /// Set only when a purchase ends the page; OnDestroy reports it to BuyCtrl.
    /// </summary>
    private bool m_bIsBuyClose = false;
  
    void Start()
    {
        m_TopBarCtrl = GameObject.FindGameObjectWithTag("TopBar").GetComponent<TopBarControl>();

        if (m_TopBarCtrl == null)
        {
            Debug.LogError("[FlashSalePage] TopBarCtrl = null");
            return;
        }

        m_FlashSaleInfo = m_TopBarCtrl.GetNowFlashSaleInfo;

        if (m_FlashSaleInfo != null)
        {
            m_FlashSaleInfo.hasSaw = true;
        }

        Init();
    }

    void Update()
    {
        // Until Init has run, Update does nothing, so the state machine never steps from an unset
        // state.
        if (m_bIsInit)
        {
            UpdateDownloadBGPicStatus();
        }
    }

    void OnDestroy()
    {
        if (BuyCtrl.Instance != null)
        {
            BuyCtrl.Instance.SendFlashSalePageCloseEvent(m_bIsBuyClose);
        }

        if (LobbyHost.Instance != null && LobbyHost.Instance.GetIsSomethingShowInFront())
        {
            LobbyHost.Instance.SetIsSomethingShowInFront(false);
        }
            
        // The two default textures are assigned assets, not made by this page, so they are kept.
        // Any other texture came from the cache file or the download and is freed here.
        if ((AdPicFromWebsiteTexture.mainTexture != DefaultAdTexture) && (AdPicFromWebsiteTexture.mainTexture != DefaultAdTexture_3in1))
        {
            DestroyImmediate(AdPicFromWebsiteTexture.mainTexture);
        }

        AdPicFromWebsiteTexture.mainTexture = null;
    }

    public void Init()
    {
        m_StreamAssetPath = Application.persistentDataPath;

        m_PatchUrl = (PlayerData.Instance.m_sIPCountry == "CN") ? ArgsCtrl.Instance.m_sPatchUrl_TS : ArgsCtrl.Instance.m_sPatchUrl_S3;
        m_bIsBuyClose = false;

        // A missing or disabled sale requests a forced close. With a null sale nothing further can
        // be set up, so Init stops here.
        if (m_FlashSaleInfo == null || !m_FlashSaleInfo.enable)
        {
            CloseBtnClicked(true);

            if (m_FlashSaleInfo == null)
            {
                return;
            }
        }

        // 判斷要打開的 Banner 長度
        if (m_FlashSaleInfo.product_content != null && m_FlashSaleInfo.product_content.Length > 0)
        {
            // 同時有贈送鑽石以及金幣  鑽石跟金幣排版需調整只有一個贈送則跟原本相同
            if (m_FlashSaleInfo.product_content[0].m_dTotalCoins > 0 && m_FlashSaleInfo.product_content[0].m_dTotalGems > 0)
            {
                // Only product 0 decides the layout: coins and gems together pick the wide BOTH
                // banner, coins alone pick COIN, and anything else picks GEM. More than two
                // products picks the 3in1 variant, so three products whose first has 500 coins and
                // no gems give COIN and ONE_3in1, filling SaleItems[1]. An empty list keeps the
                // defaults COIN and ONE.
                m_ProductType = ProductType.BOTH;
                m_SaleType = (m_FlashSaleInfo.product_content.Length > 2) ? SaleType.TWO_3in1 : SaleType.TWO;
            }
            else if (m_FlashSaleInfo.product_content[0].m_dTotalCoins > 0)
            {
                m_ProductType = ProductType.COIN;
                m_SaleType = (m_FlashSaleInfo.product_content.Length > 2) ? SaleType.ONE_3in1 : SaleType.ONE;
            }
            else
            {
                m_ProductType = ProductType.GEM;
                m_SaleType = (m_FlashSaleInfo.product_content.Length > 2) ? SaleType.ONE_3in1 : SaleType.ONE;
            }
        }

        _closeBtnTimer.Reset();
        CloseBtn.SetActive(false);

        // Because m_stateLast differs from INIT, the first Update counts as a state change, and
        // m_bIsInit lets Update start the machine.
        m_stateNow = States.INIT;
        m_stateLast = States.IDLE;
        m_bIsInit  = true;

        // The item is filled here but only activated at DOWNLOAD_COMPLETE, so it appears together
        // with the picture.
        SaleItems[(int)m_SaleType].SetContent(m_FlashSaleInfo, m_ProductType);
    }


    // 限時特惠禮包版型顯示邏輯
    public void ShowFinalFlashSalePageTexture(WWW Pic, Texture2D Texture)
    {
        // The picture source is chosen in order: a texture read from the cache file, then the
        // downloaded data if it is PNG or JPG, otherwise the default for the layout. Any exception
        // also falls back to the default.
        try
        {
            ShowLoadingCircle(false);

            if (Texture != null)
            {
                AdPicFromWebsiteTexture.mainTexture = Texture;
            }
            else
            {
                if (Pic != null)
                {
                    if (BaseFunc.IsPNG(Pic) || BaseFunc.IsJPG(Pic))
                    {
                        AdPicFromWebsiteTexture.mainTexture = Pic.texture;
                    }
                    else
                    {
                        SetDefaultAdTexture(AdPicFromWebsiteTexture);
                    }
                }
                else
                {
                    SetDefaultAdTexture(AdPicFromWebsiteTexture);
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("SetTextureToBuyCoinStyle Warning: " + e.Message);
            SetDefaultAdTexture(AdPicFromWebsiteTexture);
        }
    }

    public void CloseBtnClicked(bool isForceClose = false)
    {
        // A non-forced close of a game_level_up sale, while the gift-box option is off, only opens
        // HintPanel so the player can confirm. Forced closes from timeout, purchase or Init skip
        // this.
        if (!isForceClose && m_FlashSaleInfo.m_EventType == ProductInfo.EventKind.game_level_up && !ArgsCtrl.Instance.m_bIsGameLvUpSaleInGiftbox) // 過關闖將帶入禮物盒更改計畫
        {
            HintPanel.SetActive(true);
        }
        else
        {
            if (m_FlashSaleInfo == null)
            {
                Destroy(gameObject);
                return;
            }

            bool bDirectClose = true;

            // While the game manager is still in INIT, level-up, birthday and VIP sales leave
            // through the fly-to-gift-box animation; every other case destroys the page at once.
            if (GameManager.Instance.Status == CoGameManager.GameStates.INIT)
            {
                if (
                   m_FlashSaleInfo.m_EventType == ProductInfo.EventKind.game_level_up
                || m_FlashSaleInfo.m_EventType == ProductInfo.EventKind.birthday
                || m_FlashSaleInfo.m_EventType == ProductInfo.EventKind.vip_level_up
                )
                {
                    StartCoroutine(PlayCloseAnimAndDestroy());
                    bDirectClose = false;
                }
            }

            if (bDirectClose)
            {
                GameData.Instance.m_bIsShowFlashSale = false;
                Destroy(gameObject);
            }
        }
    }

    // Close HintPanel
    public void OnHintOKBtnClick()
    {
        GameData.Instance.m_bIsShowFlashSale = false;
        Destroy(gameObject);
    }

    // Close HintPanel
    public void OnHintCancelBtnClick()
    {
        HintPanel.SetActive(false);
    }

    // 播完飛回禮物盒動畫，再 Destory 這個 Page
    private IEnumerator PlayCloseAnimAndDestroy()
    {
        // The 0.8-second wait gives the animation time to play before the object, and the animator
        // with it, is destroyed.
        DarkSceen.SetActive(false);
        CloseAnim.Play("CloseAndFlyToGiftBox");
        yield return new WaitForSeconds(0.8f);
        Destroy(gameObject);
    }

    public void BuyProductHandler(int id)
    {
        Debug.Log("[FlashSale] OnBuyBtnClick id = " + id, Debug.PrintLevel.all);
        // Without an initialised store no order is sent and the state stays as it was, so the
        // player can click again.
        if (!BuyCtrl.Instance.IsStoreInited)
        {
            SystemMessageControl.SystemMsgShow(null, SystemMessageControl.MsgKind.StringMsg
                , Txt.ERROR_CHECK_PAYMENT
                , PushBtnEventType.NONE, Txt.NON, Txt.NON);
            return;
        }

        // The id is the button index from FlashSaleItem, which matches the product index set in
        // SetContent.
        ProductInfo BuyProductInfo = m_FlashSaleInfo.product_content[id];

        if (BuyProductInfo == null)
        {
            Debug.LogError(string.Format("[FlashSale]BuyProductHandler  FlashSaleInfo.Content content = m_flashSaleinfo.product_content[{0}] content == null", id));
            return;
        }

        // The callback is registered before the order is sent, so it is in place when the result
        // is reported.
        BuyCtrl.s_BuyProductCallback += OnBuyItemComplete;

        BuyProductInfo.m_EventType = this.m_FlashSaleInfo.m_EventType;
        BuyCtrl.Instance.SendMakeOrder(BuyProductInfo);
        // This state blocks further buy clicks and shows the loading circle on its first frame.
        m_stateNow = States.WAITFOR_BUYCOMPLETE;
        LogCtrl.Instance.LogPlayerEvent(LogCtrl.EVENT_ID.CLICK_SPECIALDEAL_BTN, id.ToString(), string.Empty);
    }

    private void SetDefaultAdTexture(UITexture target)
    {
        switch (m_SaleType)
        {
            case SaleType.ONE:
            case SaleType.TWO:
                target.mainTexture = DefaultAdTexture;
                break;

            case SaleType.ONE_3in1:
            case SaleType.TWO_3in1:
                target.mainTexture = DefaultAdTexture_3in1;
                break;
        }

        SaleItems[(int)m_SaleType].ShowDefaultProductBg();
    }

    private void UpdateDownloadBGPicStatus()
    {
        // bIsStateChange is true only on the first frame after the state changed, so states with
        // an entry step run that step once.
        bool bIsStateChange = false;

        if (m_stateLast != m_stateNow)
        {
            bIsStateChange = true;
            m_stateLast = m_stateNow;
        }

        switch (m_stateNow)
        {
            case States.INIT:
                {
                    _downloadBGPicTimes = 0;
                    ShowLoadingCircle(true);
                    m_stateNow = States.SEND_DOWNLOAD_REQUEST;
                    break;
                }

            case States.SEND_DOWNLOAD_REQUEST:
                {
                    _downloadBGPicTimes++;
                    _waitBGPicTimer.Reset();
                    m_stateNow = States.WAIT_DOWNLOAD_RESPONSE;
                    string fileURL = m_FlashSaleInfo.product_content != null ? m_FlashSaleInfo.ad_pic_url : m_FlashSaleInfo.ad_pic_url;
                    // StartCoroutine runs the coroutine up to its first yield at once, so a cache
                    // hit has already replaced the WAIT state set above with DOWNLOAD_COMPLETE.
                    StartCoroutine(LoadBGPicFromServer(fileURL));
                    break;
                }

            case States.WAIT_DOWNLOAD_RESPONSE:
                {
                    if (LoadPicURL == null)
                    {
                        break;
                    }

                    // A timeout is judged the same way as a finished download: only data that
                    // reads as JPG or PNG is kept.
                    if (LoadPicURL.isDone || _waitBGPicTimer.IsAbove(_downloadBGPicWaitSecMax, true))
                    {
                        if (BaseFunc.IsJPG(LoadPicURL) || BaseFunc.IsPNG(LoadPicURL))
                        {
                            // A valid picture is written to the cache, so the next opening reads
                            // it from disk.
                            StartCoroutine(SavePicToLocal(m_FlashSaleInfo.ad_pic_url));
                            m_stateNow = States.DOWNLOAD_COMPLETE;
                        }
                        else
                        {
                            // A failure retries while attempts remain and otherwise moves on, so
                            // ShowFinalFlashSalePageTexture falls back to the default picture.
                            if (_downloadBGPicTimes >= _downloadBGPicTimesMax)
                            {
                                m_stateNow = States.DOWNLOAD_COMPLETE;
                            }
                            else
                            {
                                m_stateNow = States.SEND_DOWNLOAD_REQUEST;
                            }
                        }
                    }
                    break;
                }

            case States.DOWNLOAD_COMPLETE:
                {
                    ShowFinalFlashSalePageTexture(LoadPicURL, PicTexture);
                    SaleItems[(int)m_SaleType].gameObject.SetActive(true);

                    ShowLoadingCircle(false);
                    // Reads product_content[0]; a sale with no products sends no pop-up.
                    if (m_FlashSaleInfo.product_content != null && m_FlashSaleInfo.product_content.Length > 0)
                    {
                        BuyCtrl.Instance.SendFlashSalePopUp(m_FlashSaleInfo.product_content[0].m_sFlashSaleID, m_FlashSaleInfo.m_EventType);
                    }
                    m_stateNow = States.SHOW_CLOSE_BTN;
                    break;
                }

            case States.SHOW_CLOSE_BTN:
                {
                    // Entering the state restarts the timer; the close button appears on a later
                    // frame once the configured delay has passed.
                    if (bIsStateChange)
                    {
                        _closeBtnTimer.Reset();
                    }
                    else
                    {
                        if (_closeBtnTimer.IsAbove(ArgsCtrl.Instance.m_fFlashSaleCloseBtnShowDelay, false))
                        {
                            // Show Close Button
                            CloseBtn.SetActive(true);
                            m_stateNow = States.IDLE;
                        }
                    }
                    break;
                }

            case States.IDLE:
                {
                    break;
                }

            case States.WAITFOR_BUYCOMPLETE:
                {
                    if (bIsStateChange)
                    {
                        _waitForBuyCompleteTimer.Reset();
                        ShowLoadingCircle(true);
                    }
                    else
                    {
                        // After 300 seconds without a result the page force-closes and shows the
                        // payment error message.
                        if (_waitForBuyCompleteTimer.IsAbove(300.0f, false))
                        {
                            CloseBtnClicked(true);

                            SystemMessageControl.SystemMsgShow(null, SystemMessageControl.MsgKind.StringMsg
                                                              , Txt.ERROR_CHECK_PAYMENT, PushBtnEventType.NONE, Txt.NON, Txt.NON);
                        }
                    }
                    break;
                }

            case States.BUY_COMPLETE:
                {
                    if (bIsStateChange)
                    {
                        // Setting m_bIsBuyClose after the close call still reaches OnDestroy in
                        // time, because Destroy takes effect at the end of the frame or after the
                        // close animation.
                        CloseBtnClicked(true);
                        m_bIsBuyClose = true;
                    }
                    break;
                }
        }
    }

    private IEnumerator LoadBGPicFromServer(string sFileURL)
    {
        // 如果 load 前還沒清乾淨就忘掉刪除乾淨
        if (LoadPicURL != null)
        {
            // A previous request is disposed before a retry replaces it.
            LoadPicURL.Dispose();
            LoadPicURL = null;
        }

        if (PicTexture != null)
        {
            PicTexture = null;
        }

        // The cache file is persistentDataPath/FlashSale/ plus a name derived from the URL, and
        // only a file longer than 10 bytes counts as cached.
        string _FilePath = m_StreamAssetPath + '/' + m_DirectoryName + '/' + ImageDownloader.GetFileName(sFileURL);
        if (System.IO.File.Exists(_FilePath) && System.IO.File.ReadAllBytes(_FilePath).Length > 10)
        {
            LoadPicURL = null;
            byte[] bytes = System.IO.File.ReadAllBytes(_FilePath);
            PicTexture = new Texture2D(1, 1);
            PicTexture.LoadImage(bytes);
            m_stateNow = States.DOWNLOAD_COMPLETE;
            yield break;
        }
        else
        {
            // With no usable cache file the picture is requested from the web, and
            // WAIT_DOWNLOAD_RESPONSE polls this request.
            LoadPicURL = new WWW(sFileURL);
        }

        yield return LoadPicURL;
    }

    private IEnumerator SavePicToLocal(string sFileURL)
    {
        string _FilePath = m_StreamAssetPath + '/' + m_DirectoryName + '/' + ImageDownloader.GetFileName(sFileURL);


        if (!System.IO.Directory.Exists(m_StreamAssetPath + '/' + m_DirectoryName))
        {
            System.IO.Directory.CreateDirectory(m_StreamAssetPath + '/' + m_DirectoryName);
        }

        Debug.Log("[FlashSalePage] start write:" + _FilePath, Debug.PrintLevel.all);

        // FileMode.Create overwrites an earlier file of the same name.
        System.IO.FileStream file = new System.IO.FileStream(_FilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
        file.Write(LoadPicURL.bytes, 0, LoadPicURL.bytes.Length);
        file.Close();

        yield break;
    }

    private void ShowLoadingCircle(bool show)
    {
        LoadingCircleObj.SetActive(show);
    }

    private void OnBuyItemComplete(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        // Unsubscribing first makes this handler run once per order.
        BuyCtrl.s_BuyProductCallback -= OnBuyItemComplete;

        Debug.Log("[FlashSale] OnBuyItemComplete cmdData = " + cmdData.serialized, Debug.PrintLevel.all);

        // Only a successful result shows the purchase summary, adding the rotary-wheel data when
        // it is initialised. Every result still ends in BUY_COMPLETE, which closes the page.
        if (status == Ark.ArkClient.ResultStatus.Ok)
        {
            GetProductData ProductData = BuyCtrl.Instance.ObtainProductData;

            if (ProductData.m_RotaryData.IsInit())
            {
                SystemMessageControl.RotaryWheelData = ProductData;
            }

            SystemMessageControl.ShowBuyInfoWithVpAdd(m_TopBarCtrl.m_MsgPanel
                                                     , true//bGetJackpot
                                                     , ProductData);
        }

        m_stateNow = States.BUY_COMPLETE;
    }
}

/*
 * Runs the coin purchase screen. It fills BuyCoinListItem rows from BuyCtrl's coin product list,
 * tracks the selected row, and drives a purchase through flags that network callbacks set and
 * Update consumes. OnEnable calls Init, which requests the product list, and then subscribes to
 * BuyCtrl's item-info, buy-result and retry events; OnDisable removes them. The handlers only set
 * fields such as m_bIsGettedItemInfo, m_bIsShowBuyResult and m_bIsShowRetryOrRelogin. Update turns
 * those fields into UI changes: refreshing rows, toggling VIPWindow's loading circle, and showing
 * result or retry messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BuyCoinUI : MonoBehaviour
{
    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it is null while no screen exists.
    /// </summary>
    static public BuyCoinUI Instance = null;

    public BuyCoinListItem[] m_BuyList;
    public UILabelPlus m_ItemVPLabel;
	public VIPInfoMono m_SelfVIPInfo;
	public GameObject m_VPUnitObj;
    public UILabel FakePayLabel;
    public GameObject LoadingCircle;

    public GameObject m_CreditPanel;
    public GameObject m_SMSPanel;

    private const string _kSpriteNameGetMoreCoin = "BuyCoins_Word_01";

    private const bool con_bIsUseStoreData = false;
	
	private GameManager gameManager = GameManager.Instance;
    private NetworkConnt m_pNetwork = NetworkConnt.Instance;
    private PlayerData userData = PlayerData.Instance;
    private BuyCtrl m_buyCtrl = BuyCtrl.Instance;

    /// <summary>
    /// Row index used when nothing has been chosen yet; Start also seeds m_LastSelected with it.
    /// selectNthBuyItem rejects it if the list has fewer than four rows.
    /// </summary>
    private const int con_iDefaultSelect = 3;
    public const float con_fMaxWaitTime = 70.0f;
    /// <summary>
    /// 604800 seconds is seven days. It is the loading-circle wait time while a purchase is
    /// pending, used in place of con_fMaxWaitTime.
    /// </summary>
    private const float con_fBuyCoinWaitTime = 604800.0f; // 7天
    private const int con_iBuyCoinLimit = 6;


    /// <summary>
    /// Stays false until the first selection, so that first automatic selection is silent and every
    /// later one plays the UI sound.
    /// </summary>
    private bool m_bNeedPlaySound = false;
    public int m_LastSelected = -1;
    /// <summary>
    /// True only while onBuyItemClicked runs; OnBuyClicked and further row clicks return early
    /// while it is set.
    /// </summary>
    private bool m_bIsSelecting = false;
	
	public enum BuyCoinTapGroup 
	{
		Default = -1,
		
		CreditCard = 0,
		SMS,
		
		Max
	}
	public static BuyCoinTapGroup st_initBuyCoinTapGroup = BuyCoinTapGroup.Default;
    private bool m_bFirstBuild = false;
    public GameObject[] SuperDealAdvertisements;
    public UISprite LeftTopAdvertising;
    /// <summary>
    /// Sprite name chosen by the current language: Spanish and Japanese get suffixed variants, and
    /// every other language gets the base name.
    /// </summary>
    private string _kSpriteNameGreatDealForOnce
    {
        get
        {
            string sSpriteName = "VIP_TopLabel_004";
    
            if(MultLang.GetUsingLangType() == MultLang.LangType.es)
            {
                sSpriteName = "VIP_TopLabel_004_es";
            }
            else if(MultLang.GetUsingLangType() == MultLang.LangType.ja)
            {
                sSpriteName = "VIP_TopLabel_004_ja";
            }
        
            return sSpriteName;
        }
    }
    public GameObject[] FreeRateHighLights;
    private bool m_bIsShowPromoKanBanGirl = false;
    private bool m_bIsShowPromoBG = false;
    private bool m_bFirstSoundIsDone = false;
	
	static private int st_iWaitingAppStoreTime = 6;

    private void OnDestroy()
    {
        // Clears the lobby front flag and the static instance so callers stop reaching a destroyed
        // screen.
        if (LobbyHostAgent.Instance != null)
        {
            LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
        }
        Instance = null;
        return;
    }

    
    

    
    private Timer m_WaitTimer = new Timer();
    private bool m_bIsSuccess = false;
    private bool m_bIsShowBuyResult = false;
    private bool m_bIsLoadingShow = false;

    /// <summary>
    /// True from OnBuyClicked until Update consumes a buy result or CancelBuying runs. While set,
    /// it blocks the back button, row selection and another purchase.
    /// </summary>
    private bool m_bIsBuying = false;

    public bool IsBuying
    {
        get { return m_bIsBuying; }
    }

    private bool m_bShouldUpdateMoney = false;

    /// <summary>
    /// Paired with m_bIsGettedItemInfo: this one marks a product-list request as outstanding, that
    /// one marks it answered. Update refreshes the rows only when both are true and no purchase is
    /// running.
    /// </summary>
    bool m_bIsBeginLoading = false;
    bool m_bIsGettedItemInfo = false;

    private double m_dGetCoin;
    private int m_iGetTicket;


    private bool m_bIsShowRetryOrRelogin = false;
    System.Collections.IDictionary m_vipInfoDic;

    private float m_fTimeForDaily;



    /// <summary>
    /// Handles the buy result and is ignored unless a purchase is running. It re-requests the
    /// product list, then reads the first receipt. That receipt's newest_user_status updates coins,
    /// tickets and VIP in PlayerData, and extra_coin and extra_ticket are stored.
    /// m_bIsShowBuyResult is set afterwards in every case so Update can finish the purchase.
    /// </summary>
    void ReceiveBuyCoinEventFun(object sender, EventArgs e)
    {
		Debug.Log ("BuyCoinUI ReceiveBuyCoinEventFun ",Debug.PrintLevel.all);
        if (!m_bIsBuying)
        {
            Debug.LogError("m_bIsBuying: " + m_bIsBuying);
            return;
        }

        // Clears m_bIsGettedItemInfo, so Update holds back the result message until the fresh
        // product list arrives.
        UpdateItemInfoOnlyByGameServer();

        try
        {
            NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;

            Debug.Log ("BuyCoinUI ReceiveBuyCoinEventFun "+ args.m_iCode, Debug.PrintLevel.all);
            if (args.m_iCode == (int)ResponeCode.kResponeSucess)
            {
                if (args.m_Data != null)
                {
                    if (args.m_Data.Contains("receipt_list") && args.m_Data["receipt_list"] != null)
                    {
                        System.Collections.IList list = (System.Collections.IList)args.m_Data["receipt_list"];
                        if (list != null)
                        {
                            Debug.Log("list != null", Debug.PrintLevel.all);
                            if (list.Count > 0)
                            {
                                // Only the first receipt is read; an empty list is logged and
                                // leaves m_bIsSuccess as it was.
                                System.Collections.IDictionary dic = (System.Collections.IDictionary)list[0];
                                if (dic == null)
                                {
                                    Debug.LogError("dic == null");
                                    return;
                                }

                                // User status is applied only when it is present as a dictionary;
                                // the extra coin and ticket amounts are read either way.
                                if (dic.Contains("newest_user_status") && dic["newest_user_status"] is System.Collections.IDictionary)
                                {
                                    System.Collections.IDictionary userStatusDic = (System.Collections.IDictionary)dic["newest_user_status"];
                                    userData.m_dMoneyNum = System.Convert.ToDouble(userStatusDic["coin_balance"]);
                                    userData.m_iTicketBalance = System.Convert.ToInt32(userStatusDic["ticket_balance"]);
                                    System.Collections.IDictionary vipDic = (System.Collections.IDictionary)userStatusDic["vip"];
                                    userData.m_iVIPType = System.Convert.ToInt32(vipDic["vip_type"]);
                                    userData.m_iVIPPointNum = System.Convert.ToInt32(vipDic["vip_point"]);
                                }


                                m_dGetCoin = System.Convert.ToDouble(dic["extra_coin"]);
                                m_iGetTicket = System.Convert.ToInt32(dic["extra_ticket"]);

                                Debug.Log("userData.m_dMoneyNum: " + userData.m_dMoneyNum, Debug.PrintLevel.all);
                                Debug.Log("userData.m_iTicketBalance: " + userData.m_iTicketBalance, Debug.PrintLevel.all);
                                Debug.Log("m_dGetCoin: " + m_dGetCoin, Debug.PrintLevel.all);
                                Debug.Log("m_iGetTicket: " + m_iGetTicket, Debug.PrintLevel.all);

                                m_vipInfoDic = dic;

                                m_bIsSuccess = true;
                            }
                            else
                            {
                                Debug.LogError("list.Count: " + list.Count);
                            }
                        }
                        else
                        {
                            Debug.LogError("3");
                            m_bIsSuccess = false;
                        }
                    }
                    else
                    {
                        Debug.LogError("2");
                        m_bIsSuccess = false;
                    }
                }
                else
                {
                    Debug.LogError("1");
                    m_bIsSuccess = false;
                }

                Debug.Log("m_bIsSuccess: " + m_bIsSuccess, Debug.PrintLevel.all);
                Debug.Log("args.m_iCode: " + args.m_iCode + ", args.m_sDescribe: " + args.m_sDescribe, Debug.PrintLevel.all);
            }
            else
            {
                m_bIsSuccess = false;

                Debug.Log("args.m_iCode: " + args.m_iCode + ", args.m_sDescribe: " + args.m_sDescribe, Debug.PrintLevel.all);
            }
        }
        catch (Exception ee)
        {
            Debug.LogError(ee.Message);
            Debug.LogError(ee.StackTrace);
        }

        m_bIsShowBuyResult = true;
        Debug.Log ("BuyCoinUI ReceiveBuyCoinEventFun - end",Debug.PrintLevel.all);
    }

    void ReceiveRetryOrReloginEventFun(object sender, EventArgs e)
    {
        Debug.Log("BuyCoinUI ReceiveRetryOrReloginEventFun ", Debug.PrintLevel.all);
        
        // Only raises a flag; Update shows the retry or relogin dialog on its next pass, and only
        // if no other message is open.
        m_bIsShowRetryOrRelogin = true;
    }


    void ReceiveGetItemInfoEventFun(object sender, EventArgs e)
    {
        Debug.Log("BuyCoinUI ReceiveGetItemInfoEventFun", Debug.PrintLevel.all);

        NetworkConnt.ReceiveDataArgs args = e as NetworkConnt.ReceiveDataArgs;

        // The list counts as received only when both the response code and the REST error are ok;
        // otherwise Update keeps waiting.
        if (args.m_iCode == (int)ResponeCode.kResponeSucess)
        {
            if (args.m_ErrorStr == P31RestKit.EnumRESTErrorCode.ok)
            {
                m_bIsGettedItemInfo = true;
            }
            else
            {
                Debug.LogError("ReceiveGetItemInfoEventFun Fail args.m_ErrorStr: " + args.m_ErrorStr);
            }
        }
        else
        {
            Debug.LogError("ReceiveGetItemInfoEventFun Fail args.m_iCode: " + args.m_iCode);
        }

    }






    void OnBuyClicked()
    {
        // A purchase starts only when none is running, the buy screen is open, and no row
        // selection is in progress.
        if (m_bIsBuying || !gameManager.bOpenBuyCoin || m_bIsSelecting)
        {
            return;
        }
        m_bIsBuying = true;

        Debug.Log("m_bIsBuying: " + m_bIsBuying, Debug.PrintLevel.all);

        if (MainGameAudioManager.Instance != null)
        {
            MainGameAudioManager.Instance.PlayDoUISound(true);
        }
		Debug.Log ("Buy item " + m_LastSelected, Debug.PrintLevel.all);
        m_bIsLoadingShow = true;
        Debug.Log("OnBuyClicked m_bIsLoadingShow " + m_bIsLoadingShow, Debug.PrintLevel.all);
        // Uses the seven-day wait instead of the 70-second default for the loading circle.
        ShowLoadingCircle(m_bIsLoadingShow, con_fBuyCoinWaitTime);
    }

    /// <summary>
    /// Lets other code end a pending purchase; Update hides the circle on its next frame because
    /// m_bIsLoadingShow no longer matches.
    /// </summary>
    public void CancelBuying()
    {
        m_bIsLoadingShow = false;
        Debug.Log("BuyCoinUI CancelBuying m_bIsLoadingShow " + m_bIsLoadingShow, Debug.PrintLevel.all);

        m_bIsBuying = false;
        Debug.Log("m_bIsBuying: " + m_bIsBuying, Debug.PrintLevel.all);
    }

    void OnBackClicked()
    {
        Debug.Log("OnBackClicked", Debug.PrintLevel.all);
        Debug.Log("m_bIsBuying: " + m_bIsBuying, Debug.PrintLevel.all);
        // Closing is refused while a purchase is pending.
        if (!m_bIsBuying)
        {
            gameManager.bOpenBuyCoin = false;

            if (VIPWindow.Instance != null)
            {
                VIPWindow.Instance.ScaleOutAndDismiss();
            }
        }
    }

    /// <summary>
    /// Row click handler attached by addClickEventHandlers, where args.ID is the row index.
    /// Clicking the row that is already selected changes nothing.
    /// </summary>
    void onBuyItemClicked(object sender, EventArgs e)
    {
        if (m_bIsSelecting || m_bIsBuying)
        {
            return;
        }

        m_bIsSelecting = true;

        UIButtonEventSender.OnTriggerArgs args = e as UIButtonEventSender.OnTriggerArgs;
        int itemID = args.ID;
        Debug.Log("Clicked on ID " + itemID, Debug.PrintLevel.all);
        if (itemID < m_BuyList.Length)
        {
            if (itemID != m_LastSelected)
            {
                selectNthBuyItem(itemID);
            }
        }

        m_bIsSelecting = false;
    }

    /// <summary>
    /// Returns 0 for an index outside the product list, for example n = 9 when there are six
    /// products.
    /// </summary>
    int GetVPByBuyCashItem(int n)
    {
        if (0 <= n && n < BuyCtrl.st_CoinCommodityList.Count)
        {
            return BuyCtrl.st_CoinCommodityList[n].m_iVPNum;
        }
        return 0;
    }

    /// <summary>
    /// Highlights only row n, shows its VP value with a pop tween, and records n in m_LastSelected.
    /// An out-of-range n is logged and ignored.
    /// </summary>
    private void selectNthBuyItem(int n)
    {
		if (n >= m_BuyList.Length)
		{
			Debug.LogError ("n < m_BuyList.Length");
			return;
		}
        if (!m_bNeedPlaySound)
        {
            m_bNeedPlaySound = true;
        }
        else if (MainGameAudioManager.Instance)
        {
            MainGameAudioManager.Instance.PlayDoUISound(true);
        }

        for (int i = 0; i < m_BuyList.Length; ++i )
        {
           m_BuyList[i].SetSelected(false);
        }
		
        m_BuyList[n].SetSelected(true);
		
		if (m_ItemVPLabel != null)
        {	
            m_ItemVPLabel.text = GetVPByBuyCashItem(n).ToString();
			
			// Animation
			if ( m_VPUnitObj != null)
			{
				Vector3 vInScale = new Vector3 (1.0f, 1.0f, 1.0f);
				Vector3 vOutScale = new Vector3 (1.3f, 1.3f, 1.0f);
				
				// Grows the VP unit to 1.3 over 0.15 s. ChooseFinish runs when that finishes and
				// shrinks it back to 1 over 0.1 s.
				TweenScale tweenScale = TweenScale.Begin(m_VPUnitObj, 0.15f, vOutScale);
				tweenScale.eventReceiver = this.gameObject;
				tweenScale.callWhenFinished = "ChooseFinish";	
			}
        }

        m_LastSelected = n;
    }
	
	private void ChooseFinish()
	{
		if (m_ItemVPLabel != null && m_VPUnitObj != null)
        {	
			Vector3 vInScale = new Vector3 (1.0f, 1.0f, 1.0f);
			Vector3 vOutScale = new Vector3 (1.3f, 1.3f, 1.0f);
			
			TweenScale tweenScale = TweenScale.Begin(m_VPUnitObj, 0.1f, vInScale);
        }
	}

    private void addClickEventHandlers()
    {
		
        for ( int i = 0 ; i < m_BuyList.Length ; ++i)
        {
            UIButtonEventSender buttonSender = UIButtonEventSender.AddTo(m_BuyList[i].gameObject, new EventHandler(onBuyItemClicked));
            // Each row's ID is its array index, which onBuyItemClicked uses to pick the row.
            buttonSender.ID = i;
        }
    }
	
    /// <summary>
    /// Shows or hides the amount and price labels on every row; Init hides them until product data
    /// arrives.
    /// </summary>
    private void setVisableInMayChangedProductDataOnItem(bool bIsVisible)
    {
        for ( int i = m_BuyList.Length - 1 ; i >= 0; --i)
        {
			m_BuyList[i].SetDataVisible(bIsVisible);
        }
    }
    /// <summary>
    /// Copies product i into row i, walking from the last row down. If there are more rows than
    /// products, the first index is already out of range. It logs and returns before any row is
    /// filled or made visible.
    /// </summary>
    private void setProductDataToItem()
    {
        for (int i = m_BuyList.Length - 1; i >= 0; --i)
        {
            if (0 > i || i >= BuyCtrl.st_CoinCommodityList.Count)
            {
                Debug.LogError("Error setProductDataToItem i: " + i);
                return;
            }
            CommodityInfo productData = BuyCtrl.st_CoinCommodityList[i];
            BuyCoinListItem listItem = m_BuyList[i];

            if (productData != null && productData.m_bAvailable)
            {
                listItem.m_dCoinToBuy = productData.m_dBaseValue;
                listItem.m_dFreeRate = productData.m_dFreeRate;
                listItem.m_iTicketsNum = productData.m_iTicketNum;
                listItem.m_dCost = productData.m_dServerPrice;
                listItem.m_sCurrencySymbol = productData.m_sServerCurrency;

                // Whole prices use N0 and others use N2, so 3.00 shows as 3 and 2.99 shows as
                // 2.99.
                if (BaseFunc.CompareDouble(listItem.m_dCost, Math.Floor(listItem.m_dCost), 5) == 0)
                {
                    listItem.m_sCurrencyFormat = "N0";
                }
                else
                {
                    listItem.m_sCurrencyFormat = "N2";
                }

                listItem.updateData();
            }
            else
            {
                Debug.LogWarning("BuyProduct.st_CommodityDic[" + i + "] not Available");
            }
        }
        setVisableInMayChangedProductDataOnItem(true);
    }
	
	/// <summary>
	/// Switches between the credit-card and SMS panels. The first call is silent and later calls
	/// play the UI sound. Choosing credit card reselects the last row, or the default row if none
	/// has been chosen.
	/// </summary>
	private void OnTabSelect(BuyCoinTapGroup id)
	{
		Debug.Log ("OnTabSelect: " + id, Debug.PrintLevel.all);
		if (m_CreditPanel == null || m_SMSPanel == null)
		{
            Debug.LogError("OnTabSelect m_CreditPanel: " + m_CreditPanel + ", m_SMSPanel: " + m_SMSPanel);
            return;
		}

        if (!m_bFirstSoundIsDone)
        {
            // DO NOTHING.
            m_bFirstSoundIsDone = true;
        }
        else
        {
            MainGameAudioManager.Instance.PlayDoUISound(true);
        }
		

		switch (id)
		{
			case BuyCoinTapGroup.CreditCard:
			m_CreditPanel.SetActive(true);
			m_SMSPanel.SetActive(false);
            if (m_LastSelected >= 0)
            {
                selectNthBuyItem(m_LastSelected);
            }
            else
            {
                selectNthBuyItem(con_iDefaultSelect);
            }
			break;
		
			case BuyCoinTapGroup.SMS:
			m_CreditPanel.SetActive(false);
			m_SMSPanel.SetActive(true);
			break;
			
			default:
		
			break;
		}
	}
	
    /// <summary>
    /// Runs on every enable. It marks the lobby page, resets the wait timer, hooks row clicks,
    /// hides product data and requests the product list; Update fills the rows once the list
    /// arrives.
    /// </summary>
    void Init()
    {
        int iTabIndex = 0;

        LobbyHost.st_LobbyPage = LobbyPage.BuyCoin;


        m_WaitTimer.Reset();

        Debug.Log("LobbyHost.st_LobbyPage: " + LobbyHost.st_LobbyPage, Debug.PrintLevel.all);

        FakePayLabel.text = string.Empty;
        addClickEventHandlers();

        {
            m_bFirstBuild = true;

            m_bNeedPlaySound = false;

            setVisableInMayChangedProductDataOnItem(false);
            UpdateItemInfo();
        }



        switchLeftTopAdvertising();

        switchSuperDealAdvertisements();

    }


    /// <summary>
    /// Asks BuyCtrl for the coin product list and raises the loading flags. The answer comes back
    /// through ReceiveGetItemInfoEventFun, which sets m_bIsGettedItemInfo.
    /// </summary>
    private void UpdateItemInfoOnlyByGameServer()
    {
        Debug.Log("UpdateItemInfoOnlyByGameServer - begin", Debug.PrintLevel.all);
        m_bIsGettedItemInfo = false;

        if (m_buyCtrl != null)
        {
            m_buyCtrl.SendCoinProductList();
        }
        else
        {
            Debug.LogError("Error BuyCtrl.Instance == null");
        }


        m_bIsBeginLoading = true;

        m_bIsLoadingShow = true;
        Debug.Log("UpdateItemInfoOnlyByGameServer m_bIsLoadingShow " + m_bIsLoadingShow, Debug.PrintLevel.all);

        Debug.Log("UpdateItemInfoOnlyByGameServer - end", Debug.PrintLevel.all);
    }

    private void UpdateItemInfo()
    {
        Debug.Log("UpdateItemInfo", Debug.PrintLevel.all);
        UpdateItemInfoOnlyByGameServer();
        Debug.Log("UpdateItemInfo - end", Debug.PrintLevel.all);
    }

    /// <summary>
    /// Shows the player's VIP level from PlayerData in the self VIP panel.
    /// </summary>
    private void InitSelfVIPInfo()
    {
        if (m_SelfVIPInfo != null)
        {
            VIPInfo st_info = new VIPInfo();
            st_info.m_iVIPLv = PlayerData.Instance.m_iVIPType;
            m_SelfVIPInfo.SetVIPDataLabel(st_info);
        }
    }






    private void switchLeftTopAdvertising()
    {
    }

    private void switchSuperDealAdvertisements()
    {
    }

    private void onGetSpecialDealInfo()
    {
        switchLeftTopAdvertising();
        switchSuperDealAdvertisements();
    }

	// Use this for initialization
	void Start ()
	{
		// Start runs before the first Update, so m_LastSelected holds the default before Update
		// first refreshes the rows.
		Instance = this;
		m_LastSelected = con_iDefaultSelect;
        InitSelfVIPInfo();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Each frame, Update syncs the loading circle with m_bIsLoadingShow and fills the rows
		// when a product list has arrived. It also shows a pending retry dialog, and reports a buy
		// result once the list is back and no message is open.
		bool bNeedUpdateInfo = false;
        if (m_bFirstBuild)
        {
            bNeedUpdateInfo = true;
            m_bFirstBuild = false;
        }
        // Calls into VIPWindow only when the wanted state differs from what is showing.
        if (m_bIsLoadingShow != IsLoadingCircle())
        {
            ShowLoadingCircle(m_bIsLoadingShow);
        }

        // Skipped while buying, so rows are not redrawn in the middle of a purchase.
        if (!m_bIsBuying && m_bIsBeginLoading && m_bIsGettedItemInfo)
        {
            m_bIsBeginLoading = false;
            
            m_bIsLoadingShow = false;
            Debug.Log("Update1 m_bIsLoadingShow " + m_bIsLoadingShow, Debug.PrintLevel.all);
            
            setProductDataToItem();
            selectNthBuyItem(m_LastSelected);
            InitSelfVIPInfo();
            
            {
                if (!SystemMessageControl.IsMsgShow)
                {
                    SystemMessageControl.SystemMsgBlackHide();
                }
            }


            for (int i = 0; i < FreeRateHighLights.Length; ++i)
            {
                FreeRateHighLights[i].SetActive(false);
            }
                
        }

        if (m_bIsShowRetryOrRelogin)
        {
            m_bIsShowRetryOrRelogin = false;

            if (!SystemMessageControl.IsMsgShow)
            {
                SystemMessageControl.ShowBuyRetryOrReloginMsg(VIPWindow.Instance.m_MsgPanel);
                m_bIsLoadingShow = false;
            }
        }

        // A buy result waits until the refreshed product list is in and no other message is open.
        // VIP-up news is shown only when no buy result is pending.
        if (m_bIsGettedItemInfo && !SystemMessageControl.IsMsgShow)
        {

            if (m_bIsShowBuyResult)
            {
                m_bIsShowBuyResult = false;

                // Only a failure shows a message here; success just sets m_bShouldUpdateMoney.
                if (m_bIsSuccess)
                {
                    m_bShouldUpdateMoney = true;
                }
                else
                {
                    m_bShouldUpdateMoney = false;
                    ShowMessage(MultLang.GetText(Txt.Fail_Please_Check_Network_BuyCoin), true);
                }

                InitSelfVIPInfo();

                m_bIsSuccess = false;
                m_bIsLoadingShow = false;
                Debug.Log("Update2 m_bIsLoadingShow " + m_bIsLoadingShow, Debug.PrintLevel.all);

                // Ends the purchase, which re-enables row clicks, buying and the back button.
                m_bIsBuying = false;
                Debug.Log("m_bIsBuying: " + m_bIsBuying, Debug.PrintLevel.all);


            }
            else if (VIPUpCtrl.Instance.IsVIPUp)
            {
                VIPUpCtrl.Instance.IsVIPUp = false;
                SystemMessageControl.VIPUpMsgShow(VIPWindow.Instance.m_MsgPanel, VIPUpCtrl.Instance.VIPUpInfo);
            }
        }
    }
	
	private bool IsLoadingCircle()
	{
		if (VIPWindow.Instance)
		{
			return VIPWindow.Instance.IsLoadingCircleShow();
		}
		return false;
	}
	
	/// <summary>
	/// The default wait is con_fMaxWaitTime (70); OnBuyClicked passes the seven-day value instead.
	/// </summary>
	private void ShowLoadingCircle(bool bIsLoading, float fWaitTime = con_fMaxWaitTime)
	{
		if (VIPWindow.Instance)
		{
			 VIPWindow.Instance.ShowLoadingCircle(bIsLoading, fWaitTime);
		}
	}
	private void ShowMessage(string sMsgWords, bool bIsBtnShow = true)
	{
        GameObject goMsgPanel = VIPWindow.Instance.m_MsgPanel;
        PushBtnEventType eventType = PushBtnEventType.NONE;
		
		if (goMsgPanel != null)
		{
            // When m_bShouldUpdateMoney is set and buttons are shown, the message's button carries
            // the UpdateMoneyLoud event.
            if (m_bShouldUpdateMoney)
            {
                eventType = PushBtnEventType.UpdateMoneyLoud;
            }

			if(bIsBtnShow)
			{
				SystemMessageControl.SystemMsgShow (goMsgPanel, SystemMessageControl.MsgKind.StringMsg, sMsgWords, eventType, string.Empty, string.Empty, true, true);
			}
			else
			{
				SystemMessageControl.SystemMsgShow (goMsgPanel, SystemMessageControl.MsgKind.StringMsg, sMsgWords, PushBtnEventType.NONE, string.Empty, string.Empty, false, false);
			}
		}
	}
 
    public void SetBuyCoinLoading(bool bIsShow)
    {
        m_bIsLoadingShow = bIsShow;
        Debug.Log("SetBuyCoinLoading m_bIsLoadingShow " + m_bIsLoadingShow, Debug.PrintLevel.all);
    }

    private void OnEnable()
    {
        Init();
		

        // These subscriptions match the removals in OnDisable, so a disabled screen stops
        // receiving BuyCtrl events.
        BuyCtrl.ReceiveGetCoinItemInfoEvent += ReceiveGetItemInfoEventFun;
        BuyCtrl.BuyCoinItemEvent += ReceiveBuyCoinEventFun;
        BuyCtrl.RetryOrReloginEvent += ReceiveRetryOrReloginEventFun;
    }

    private void OnDisable()
    {
        BuyCtrl.ReceiveGetCoinItemInfoEvent -= ReceiveGetItemInfoEventFun;
        BuyCtrl.BuyCoinItemEvent -= ReceiveBuyCoinEventFun;
        BuyCtrl.RetryOrReloginEvent -= ReceiveRetryOrReloginEventFun;
    }
}

/*
 * Runs the ticket-purchase page inside the VIP window. OnEnable calls Init, which adds an indexed
 * click handler to each list item, hides the price labels, starts an item-info load and marks a
 * first build. From then on, Update resolves the lobby or main-game host once, matches the VIP
 * window's loading circle to m_bIsLoadingShow, shows the labels again and reapplies the current
 * selection. Once item info is marked as received and no system message is open, it shows either a
 * pending buy result or a VIP level-up. OnBuyClicked sets m_bIsBuying to guard a purchase, and
 * CancelBuying or the result handling in Update clears it. ReceiveBuyTicketEventFun records the
 * server reply and marks the result for Update to show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using DarkTonic.MasterAudio;

public class BuyTicketUI : MonoBehaviour
{
    private const string _kSpriteNameGetMoreGem = "BuyCoins_Word_02";
    private const string _kSpriteNameGreatDealForOnce = "VIP_TopLabel_004";
    #region ref
    /// <summary>
    /// Set in Start and cleared in OnDestroy.
    /// </summary>
    public static BuyTicketUI Instance;
    #endregion
    /// <summary>
    /// Field initializers read these singletons once, when the component is created.
    /// </summary>
    private GameManager gameManager = GameManager.Instance;
    private NetworkConnt m_pNetwork = NetworkConnt.Instance;
    private PlayerData userData = PlayerData.Instance;
    public BuyTicketListItem[] m_BuyList;
    public UILabelPlus m_ItemVPLabel;
    public VIPInfoMono m_SelfVIPInfo;
    public GameObject m_VPUnitObj;

    public UILabel FakePayLabel;
    public GameObject LoadingCircle;
    public UISprite LeftTopAdvertising;
    public GameObject[] SuperDealAdvertisements;
    public GameObject[] FreeRateHighLights;
    private bool m_bNeedPlaySound = false;
    private bool m_bIsSelecting = false;
    private bool m_bFirstBuild = false;
    private bool m_bIsSuccess = false;
    private bool m_bIsShowBuyResult = false;
    /// <summary>
    /// An index into m_BuyList. Start sets it to con_iDefaultSelect (3), and Update reselects it
    /// every frame, so with fewer than four items selectNthBuyItem only logs an error.
    /// </summary>
    public int m_LastSelected = -1;
    private bool m_bIsLoadingShow = false;
    private bool m_bIsBuying = false;
    private bool m_bShouldUpdateTicket = false;
    private bool m_bIsBeginLoading = false;
    private bool m_bIsGettedItemInfo = false;
    private int m_iGetTicket = 0;
    private bool m_bIsShowPromoKanBanGirl = false;
    private bool m_bIsShowPromoBG = false;
    private bool m_bFirstSoundIsDone = false;
    private float m_fWaitTime;
    private Timer m_WaitTimer = new Timer();
    // Have to use BuyTicket max Price can buy.
    private static int st_iWaitingAppStoreTime = 6;
    private LobbyHost m_lobbyHost;
    private IMainGameHost m_maingameHost;
    private IDictionary m_vipInfoDic;

    private const bool con_bIsUseStoreData = false;
    private const int con_iDefaultSelect = 3;
    public const float con_fMaxWaitTime = 70;
    /// <summary>
    /// 60 × 60 × 24 × 7 = 604800 seconds, which is seven days. It is the wait time for the circle
    /// shown when a purchase starts; other loading uses con_fMaxWaitTime (70).
    /// </summary>
    private const float con_fBuyCoinWaitTime = 60 * 60 * 24 * 7;
    private const int con_iBuyTicketMin = 6;


    public bool IsBuying
    {
        get { return m_bIsBuying; }
    }

    void OnDestroy()
    {
        if (LobbyHostAgent.Instance != null)
        {
            LobbyHostAgent.Instance.SetIsSomethingShowInFront(false);
        }
        Instance = null;
    }

    /// <summary>
    /// Replies that arrive while no purchase is under way are dropped. Otherwise it restarts the
    /// item-info load first, so Update must see fresh item info before it shows the result. A code
    /// of 0 with null data, or any other code, marks failure. A code of 0 with data leaves
    /// m_bIsSuccess as it was.
    /// </summary>
    private void ReceiveBuyTicketEventFun(object sender, EventArgs e)
    {
        if (m_bIsBuying == false)
        {
            Debug.LogError("m_bIsBuying: " + m_bIsBuying);
            return;
        }
        UpdateItemInfoOnlyByGameServer();
        try
        {
            NetworkConnt.ReceiveDataArgs args = (NetworkConnt.ReceiveDataArgs)e;

            Debug.Log("BuyTicketUI ReceiveBuyTicketEventFun " + args.m_iCode);
            if (args.m_iCode == 0)
            {
                if (args.m_Data != null)
                {
                }
                else
                {
                    m_bIsSuccess = false;
                }
                Debug.Log("m_bIsSuccess: " + m_bIsSuccess);
                Debug.Log("args.m_iCode: " + args.m_iCode + ", args.m_sDescribe: " + args.m_sDescribe);
            }
            else
            {
                m_bIsSuccess = false;
                Debug.Log("args.m_iCode: " + args.m_iCode + ", args.m_sDescribe: " + args.m_sDescribe);
            }
        }
        catch (Exception exc)
        {
            Debug.LogError(exc.Message);
            Debug.LogError(exc.StackTrace);
        }
        m_bIsShowBuyResult = true;
        Debug.Log("BuyTicketUI ReceiveBuyTicketEventFun - end");
    }

    /// <summary>
    /// Only logs the call; it changes no state.
    /// </summary>
    private void ReceiveGetTicketItemInfoEventFun(object sender, EventArgs e)
    {
        Debug.Log("ReceiveGetTicketItemInfoEventFun");
        Debug.Log("ReceiveGetTicketItemInfoEventFun - end");
    }

    /// <summary>
    /// Ignored while a purchase is under way, while the coin window is not marked open, or during a
    /// selection. Otherwise it shows the circle right away with the seven-day wait instead of
    /// waiting for Update.
    /// </summary>
    private void OnBuyClicked()
    {
	    if (m_bIsBuying == true || gameManager.bOpenBuyCoin == false || m_bIsSelecting == true)
	    {
		    return;
	    }
        m_bIsBuying = true;

        Debug.Log("Buy item " + m_LastSelected);
        m_bIsLoadingShow = true;
	    Debug.Log("m_bIsLoadingShow " + m_bIsLoadingShow);
	    ShowLoadingCircle(m_bIsLoadingShow, con_fBuyCoinWaitTime);

        if (MainGameAudioManager.Instance != null)
        {
            MainGameAudioManager.Instance.PlayDoUISound(true);
        }
    }

    /// <summary>
    /// Clears both flags; the circle is removed by the next Update.
    /// </summary>
    public void CancelBuying()
    {
        m_bIsLoadingShow = false;
        Debug.Log("BuyTicketUI CancelBuying m_bIsLoadingShow " + m_bIsLoadingShow);
        m_bIsBuying = false;
    }

    /// <summary>
    /// Does nothing while buying. Otherwise it scales out the VIP window that holds this page, if
    /// that window exists.
    /// </summary>
    private void OnBackClicked()
    {
	    if (m_bIsBuying == false)
	    {
            gameManager.bOpenBuyCoin = false;

            if (VIPWindow.Instance != null)
            {
                VIPWindow.Instance.ScaleOutAndDismiss();
            }
        }
    }
    /// <summary>
    /// m_bIsSelecting blocks a click from starting again while one is handled. The ID is the list
    /// index set in addClickEventHandlers. IDs at or above the list length, or equal to the current
    /// selection, change nothing.
    /// </summary>
    private void onBuyItemClicked(System.Object sender, EventArgs e)
    {
	    if (m_bIsSelecting == true || m_bIsBuying == true)
	    {
		    return;
	    }
	    m_bIsSelecting = true;
        UIButtonEventSender.OnTriggerArgs args = (UIButtonEventSender.OnTriggerArgs)e;
        int iCurObjID = args.ID;
        Debug.Log("Clicked on ID " + iCurObjID);
        if (iCurObjID < m_BuyList.Length)
        {
            {
                if (iCurObjID != m_LastSelected)
                {
                    selectNthBuyItem(iCurObjID);
                }
            }
        }
        m_bIsSelecting = false;
    }
    /// <summary>
    /// Returns 0 for every n, so the VP label always shows "0".
    /// </summary>
    private int GetVPByBuyTicketItem(int n)
    {
        return 0;
    }
    /// <summary>
    /// The first call after Init only turns on m_bNeedPlaySound, so the default selection makes no
    /// sound; later calls play the UI sound.
    /// </summary>
    private void selectNthBuyItem(int n)
    {
        if (n >= m_BuyList.Length)
        {
            Debug.LogError("n < m_BuyList.Length");
            return;
        }
        #region play sound
        //play sound
        if (m_bNeedPlaySound == false)
        {
            m_bNeedPlaySound = true;
        }
        else
        {
            if (MainGameAudioManager.Instance)
            {
                MainGameAudioManager.Instance.PlayDoUISound(true);
            }
        }
        #endregion

        #region init select
        // All items are cleared before n is highlighted, so exactly one item ends up highlighted.
        for (int i = 0; i < m_BuyList.Length; i++)
        {
            m_BuyList[i].SetSelected(false);
        }
        m_BuyList[n].SetSelected(true);
        #endregion

        #region Reset and Play animation
        if (m_ItemVPLabel != null)
        {
            m_ItemVPLabel.text = GetVPByBuyTicketItem(n).ToString();
			if (m_VPUnitObj != null)
			{
				Vector3 vToScale = new Vector3(1.0f, 1.0f, 1.0f);
                Vector3 vFromScale = new Vector3(1.3f, 1.3f, 1.0f);
				
				// Scales the unit to 1.3 over 0.15 s, then calls ChooseFinish by name, which
				// scales it back to 1.0 over 0.10 s, giving a short pop.
				TweenScale s = TweenScale.Begin(m_VPUnitObj, 0.15f, vFromScale);
                s.eventReceiver = gameObject;
                s.callWhenFinished = "ChooseFinish";
			}
        }
        else
        {
            Debug.LogError(" m_ItemVPLabel == null ");
        }
        #endregion
        
        m_LastSelected = n;
    }
    private void ChooseFinish()
    {
		if (m_ItemVPLabel != null&& m_VPUnitObj != null)
		{
            Vector3 vToScale = new Vector3(1.0f, 1.0f, 1.0f);
            Vector3 vFromScale = new Vector3(1.3f, 1.3f, 1.0f);
			TweenScale s = TweenScale.Begin(m_VPUnitObj, 0.10f,  vToScale);
		}
    }

    // add button click event to all butons
    private void addClickEventHandlers()
    {
        // Each handler's ID is the item's array index; onBuyItemClicked and selectNthBuyItem
        // depend on that mapping.
        for (int iBuyItemID = 0; iBuyItemID < m_BuyList.Length; iBuyItemID++)
        {
            BuyTicketListItem obj = m_BuyList[iBuyItemID];
            UIButtonEventSender Obj_UB = UIButtonEventSender.AddTo(obj.gameObject, onBuyItemClicked);
            Obj_UB.ID = iBuyItemID;
        }
    }

    /// <summary>
    /// Unlike updateData, this does not null-check, so all three labels of every item must be
    /// assigned.
    /// </summary>
    private void setVisableInMayChangedProductDataOnItem(bool bIsVisible)
    {
        for (int i = m_BuyList.Length - 1; i >= 0; i--)
        {
            m_BuyList[i].m_CurrencyLabel.gameObject.SetActiveRecursively(bIsVisible);
            m_BuyList[i].m_TotalTicketsLabel.gameObject.SetActiveRecursively(bIsVisible);
            m_BuyList[i].m_TotalCostLabel.gameObject.SetActiveRecursively(bIsVisible);
        }
    }

    private void setProductDataToItem()
    {
        setVisableInMayChangedProductDataOnItem(true);
    }

    /// <summary>
    /// Runs on every enable, and on the first enable it runs before Start. It hides the price
    /// labels until Update shows them again, and marks a first build so that Update resolves the
    /// host again.
    /// </summary>
    private void Init()
    {
        LobbyHost.st_LobbyPage = LobbyPage.BuyCoin;
        m_WaitTimer.Reset();
        Debug.Log("LobbyHost.st_LobbyPage: " + LobbyHost.st_LobbyPage);
        FakePayLabel.text = string.Empty;

        addClickEventHandlers();
        m_bFirstBuild = true;
        m_bNeedPlaySound = false;
        setVisableInMayChangedProductDataOnItem(false);
        UpdateItemInfo();

        switchLeftTopAdvertising();
        switchSuperDealAdvertisements();
    }

    /// <summary>
    /// Only sets flags; the loading circle is applied by the next Update.
    /// </summary>
    private void UpdateItemInfoOnlyByGameServer()
    {
        m_bIsGettedItemInfo = false;
        m_bIsBeginLoading = true;
        m_bIsLoadingShow = true;
        Debug.Log("m_bIsLoadingShow " + m_bIsLoadingShow);
    }

    private void UpdateItemInfo()
    {
        UpdateItemInfoOnlyByGameServer();
    }
    /// <summary>
    /// Builds a VIPInfo that holds only the player's VIP level.
    /// </summary>
    private void InitSelfVIPInfo()
    {
        if(m_SelfVIPInfo != null)
        {
            VIPInfo tempInfo = new VIPInfo();
            tempInfo.m_iVIPLv = PlayerData.Instance.m_iVIPType;
	        m_SelfVIPInfo.SetVIPDataLabel(tempInfo);
        }
    }

    private void switchLeftTopAdvertising()
    {
    }
    /// <summary>
    /// Repeats the two advertising updates that Init performs.
    /// </summary>
    void onGetSpecialDealInfo()
    {
        switchLeftTopAdvertising();
        switchSuperDealAdvertisements();
    }
    private void switchSuperDealAdvertisements()
    {
    }

    // Use this for initialization
    void Start()
    {
        Instance = this;
        m_LastSelected = con_iDefaultSelect;
        InitSelfVIPInfo();
    }

    // Update is called once per frame
    void Update()
    {
        // The host is resolved only on the first Update after each Init.
        if (m_bFirstBuild == true)
        {
            m_bFirstBuild = false;
            if (gameManager.Status == GameManager.State.Lobby || gameManager.Status == GameManager.State.VIPLobby)
            {
                m_lobbyHost = LobbyHost.Instance;
            }
            else if (gameManager.Status == GameManager.State.MainGame)
            {
                m_maingameHost = (MainGameAgent.Instance != null) ? MainGameAgent.Instance.getMainGameHostInstance() : null;
                Debug.Log("m_maingameHost: " + m_maingameHost);
            }
        }
        if (m_bIsLoadingShow != IsLoadingCircle())
        {
            ShowLoadingCircle(m_bIsLoadingShow, con_fMaxWaitTime);
        }
        #region Delete WaitTimer
        // The loading flags are cleared every frame after the sync above, so the circle state only
        // reflects requests made since the previous Update.
        m_bIsBeginLoading = false;
        m_bIsLoadingShow = false;
        Debug.Log("m_bIsLoadingShow " + m_bIsLoadingShow);
        #endregion
        // Price labels are shown again and the selection reapplied on every frame.
        setProductDataToItem();

        selectNthBuyItem(m_LastSelected);
        InitSelfVIPInfo();

        //close SystemMsg
        #region SystemMsg
        if (SystemMessageControl.IsMsgShow == false)
        {
            SystemMessageControl.SystemMsgBlackHide();
        }
        #endregion
        
        #region FreeRateHighLights SetActive
        // Hides every free-rate highlight on every frame.
        for (int i = 0; i < FreeRateHighLights.Length; i++)
        {
            FreeRateHighLights[i].SetActive(false);
        }
        #endregion
        

        // Results are handled only when item info is marked as received and no system message is
        // open; a pending buy result takes priority over the VIP level-up message.
        if (m_bIsGettedItemInfo == true && SystemMessageControl.IsMsgShow == false)
        {
            if (m_bIsShowBuyResult == true)
            {
                m_bIsShowBuyResult = false;
                #region Buy ticket state
                if (m_bIsSuccess == true)
                {
                    #region Buy ticket success
                    string str = String.Format(MultLang.GetText(Txt.Obtained_Gem_GetTickets), m_iGetTicket.ToString("N0"));
                        
					// On success, m_bShouldUpdateTicket is set; on failure it is cleared so that
					// ShowMessage attaches no button event.
					m_bShouldUpdateTicket = true;
                    GameObject goPrentObj = VIPWindow.Instance.m_MsgPanel;
                    #endregion
                }
                else
                {
					m_bShouldUpdateTicket = false;
                    ShowMessage(MultLang.GetText(Txt.Fail_Please_Check_Network_BuyCoin));
                }
                // Afterwards the success, loading and buying flags are reset, so another purchase
                // can start.
                InitSelfVIPInfo();
                m_bIsSuccess = false;

                m_bIsLoadingShow = false;
                Debug.Log("m_bIsLoadingShow " + m_bIsLoadingShow);
                m_bIsBuying = false;
                #endregion
            }
            else if (VIPUpCtrl.Instance.IsVIPUp == true)
            {
                // The flag is cleared before the message is shown, so the level-up is shown once.
                VIPUpCtrl.Instance.IsVIPUp = false;
                SystemMessageControl.VIPUpMsgShow(VIPWindow.Instance.m_MsgPanel, VIPUpCtrl.Instance.VIPUpInfo);
            }
        }
    }

    /// <summary>
    /// The circle belongs to VIPWindow; with no window open this returns false.
    /// </summary>
    bool IsLoadingCircle()
    {
        if (VIPWindow.Instance)
        {
            return VIPWindow.Instance.IsLoadingCircleShow();
        }
        return false;
    }
    void ShowLoadingCircle(bool bIsLoading, float fWaitTime = con_fMaxWaitTime)
    {
        if (VIPWindow.Instance)
        {
            VIPWindow.Instance.ShowLoadingCircle(bIsLoading, fWaitTime);
        }
    }

    /// <summary>
    /// Uses the VIP window's message panel. The button event is UpdateTicketLoud when
    /// m_bShouldUpdateTicket is set, and NONE otherwise.
    /// </summary>
    void ShowMessage(string sMsgWords)
    {
		Debug.Log("ShowMessage: " + sMsgWords);
        GameObject goPrentObj = VIPWindow.Instance.m_MsgPanel;
        PushBtnEventType vPushBtnEventType = PushBtnEventType.NONE;
        if (goPrentObj != null)
        {
			if(m_bShouldUpdateTicket)
			{
				vPushBtnEventType = PushBtnEventType.UpdateTicketLoud;
			}
            Debug.Log("vPushBtnEventType: " + vPushBtnEventType);
            SystemMessageControl.SystemMsgShow(goPrentObj, SystemMessageControl.MsgKind.StringMsg, sMsgWords, vPushBtnEventType, string.Empty, string.Empty, true, false);
        }
    }

    /// <summary>
    /// Only records the request; the next Update applies it.
    /// </summary>
    public void SetBuyCoinLoading(bool bIsShow)
    {
        m_bIsLoadingShow = bIsShow;
        Debug.Log("m_bIsLoadingShow " + m_bIsLoadingShow);
    }
    #region OnEnableDisable----------------
    void OnEnable()
    {

        // Init runs on every enable, so the page is rebuilt each time it is shown.
        Init();
        
    }
    void OnDisable()
    {
        
    }
    #endregion
}

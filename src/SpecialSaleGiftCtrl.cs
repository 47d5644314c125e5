/*
 * Runs a polled state machine that fetches a special-sale gift offer for one event kind (VIP
 * level-up, game level-up or birthday) and keeps its remaining purchase count refreshed. Start
 * binds the matching shared FlashSaleInfo from BuyCtrl and the event handlers, and then
 * UpdateStatus runs every 0.5 s. Init moves to RequestInfo, which subscribes to the gift callback,
 * sends the request and waits until OnReceiveInfo sets ReceiveInfo. In ReceiveInfo the code asks
 * for the left count again whenever the refresh timer passes the server-given interval. Purchases
 * and the level-up dialog opening reset the machine to Init, and dialog-close events show the
 * offer on the top bar.
 */
using UnityEngine;
using ExtraLog;

public class SpecialSaleGiftCtrl : MonoBehaviour
{
    public enum State
    {
        Init,
        RequestInfo,
        WaitInfo,
        ReceiveInfo,
        HideAll,
    }

    State _nowStatus = State.Init;
    /// <summary>
    /// Starts at the enum default Init, the same as _nowStatus, so the first tick sees no change
    /// and skips the Init log.
    /// </summary>
    State _lastStatus;

    private static SpecialSaleGiftCtrl _instance = null;
    public static SpecialSaleGiftCtrl Instance { get { return _instance; } }

    public ProductInfo.EventKind m_eventType = ProductInfo.EventKind.vip_level_up;

    public State NowStatus { get { return _nowStatus; } }

    // ui
    public SuperDealBtnCtrl m_superDealBtnCtrl = null;
    FlashSaleInfo _flashSaleInfo = null;
    public TopBarControl _topBarCtrl = null;


    int _canBuyNumber = 0;

    Timer _refreshCanBuyTimer = new Timer();

    /// <summary>
    /// Start reads this again.
    /// </summary>
    BuyCtrl _buyCtrl = BuyCtrl.Instance;

    /// <summary>
    /// Each count reply replaces this with update_frequency; it is the threshold for the timer's
    /// IsAbove check.
    /// </summary>
    int _refreshFlashSaleCanBuyNumInterval = 10; // default



    void Awake()
    {
        _instance = this;
    }



    void Start()
    {
        _buyCtrl = BuyCtrl.Instance;

        switch(m_eventType)
        {
            case ProductInfo.EventKind.vip_level_up:
                _flashSaleInfo = BuyCtrl.s_FlashSaleInfo_VipUp;
                BuyCtrl.s_BuyProductCallback += OnBuyItemComplete;
                RotaryMainCtrl.s_HideLuckyWheelEvent += OnVpObtainedFinish;

                break;

            case ProductInfo.EventKind.game_level_up:
                _flashSaleInfo = BuyCtrl.s_FlashSaleInfo_LvUp;
                LevelUpMsg.s_LevelUpMsgOpenEvent += OnLvUpMsgOpen;
                LevelUpMsg.s_LevelUpMsgCloseEvent += OnLvUpMsgClose;
                BuyCtrl.s_BuyProductCallback += OnBuyItemComplete;
                
                break;

            case ProductInfo.EventKind.birthday:
                _flashSaleInfo = BuyCtrl.s_FlashSaleInfo_Birthday;
                BuyCtrl.s_BuyProductCallback += OnBuyItemComplete;

                break;

        }
        

        // Subscribed for every event kind and removed in OnDestroy.
        BuyCtrl.s_FlashSaleNumCallback += OnReceiceAskCanBuyNum;



        _refreshCanBuyTimer.Reset();

        // First tick after 0.1 s, then every 0.5 s; every state transition happens in
        // UpdateStatus.
        InvokeRepeating("UpdateStatus", 0.1f, 0.5f);
    }


    void OnDestroy()
    {
        switch (m_eventType)
        {
            case ProductInfo.EventKind.vip_level_up:
                RotaryMainCtrl.s_HideLuckyWheelEvent -= OnVpObtainedFinish;
                BuyCtrl.s_BuyProductCallback -= OnBuyItemComplete;

                break;

            case ProductInfo.EventKind.game_level_up:
                LevelUpMsg.s_LevelUpMsgOpenEvent -= OnLvUpMsgOpen;
                LevelUpMsg.s_LevelUpMsgCloseEvent -= OnLvUpMsgClose;
                BuyCtrl.s_BuyProductCallback -= OnBuyItemComplete;

                break;

            case ProductInfo.EventKind.birthday:
                BuyCtrl.s_BuyProductCallback -= OnBuyItemComplete;

                break;
        }

        BuyCtrl.s_FlashSaleNumCallback -= OnReceiceAskCanBuyNum;
    }



    void OnReceiveInfo(object o, System.EventArgs e)
    {
        FlashSaleInfo info = e as FlashSaleInfo;

        // Replies for other event kinds, or ones arriving outside WaitInfo, are ignored.
        if (_nowStatus != State.WaitInfo || info.m_EventType != m_eventType)
            return;

        _nowStatus = State.ReceiveInfo;
    }



    void OnReceiceAskCanBuyNum(object o, System.EventArgs e)
    {
        BuyCtrl.AskFlashSaleLeftNumArgs args = e as BuyCtrl.AskFlashSaleLeftNumArgs;

        if (args == null)
        {
            Debug.LogError("[OnReceiceAskCanBuyNum]  BuyCtrl.AskFlashSaleLeftNumArgs args = e as BuyCtrl.AskFlashSaleLeftNumArgs, args == null");
            return;
        }

        // Matches by the lowercased enum name, such as vip_level_up.
        if(args.sEvent != m_eventType.ToString().ToLower())
            return;

        _refreshFlashSaleCanBuyNumInterval = args.update_frequency;
        _canBuyNumber = args.left_number;

        // A positive total replaces the left count that is shown: left 3 and total 10 shows 10,
        // while left 3 and total 0 shows 3.
        if (args.total_number > 0)
            _canBuyNumber = args.total_number;

        // Restarting the timer makes the next ask wait a full interval.
        _refreshCanBuyTimer.Reset();

        if (_canBuyNumber >= 0 && m_superDealBtnCtrl != null)
            m_superDealBtnCtrl.ResetLeftNum(_canBuyNumber);

        _flashSaleInfo.left_number = args.left_number;
        _flashSaleInfo.total_number = args.total_number;

        StandDebug.Log("[OnReceiceAskCanBuyNum]  args.left_number: " + args.left_number);

        StandDebug.Log("[OnReceiceAskCanBuyNum]  args.total_number: " + args.total_number);

        StandDebug.Log("[OnReceiceAskCanBuyNum]  args.update_frequency: " + args.update_frequency);

        StandDebug.Log("[OnReceiceAskCanBuyNum]  fsRoot._canBuyNumber: " + _canBuyNumber);
    }



    void OnBuyItemComplete(string arkType,
                       Ark.ArkClient.ResultStatus status,
                       JSON arkData,
                       string sn,
                       WWW www,
                       JSON extraLocalData)
    {

        // Any purchase result restarts the cycle, so the offer is fetched again.
        _nowStatus = State.Init;
    }



    void AskCanBuyNumber()
    {
        if (_flashSaleInfo == null)
            return;

        // Only the first product's flash-sale id is asked about, and it is always tagged as
        // Flash_Sale.
        if (_flashSaleInfo.enable && _flashSaleInfo.product_content != null && _flashSaleInfo.product_content.Length >= 1)
        {
            ProductInfo product = _flashSaleInfo.product_content[0];
            if (product != null)
                _buyCtrl.SendAskFlashSaleLeftNum(product.m_sFlashSaleID, ProductInfo.EventKind.Flash_Sale);
        }
    }


    /// <summary>
    /// With no info or a disabled offer the button is reset through Init; otherwise it shows the
    /// offer.
    /// </summary>
    void SwitchFlashSaleBtnObj()
    {
        if (_flashSaleInfo == null)
        {
            m_superDealBtnCtrl.Init();
            return;
        }

        if (_flashSaleInfo.enable)
            m_superDealBtnCtrl.SetContent(_flashSaleInfo);
        else
            m_superDealBtnCtrl.Init();
    }


    void UpdateStatus()
    {
        bool statusChange = false;

        if (_lastStatus != _nowStatus)
        {
            statusChange = true;
            _lastStatus = _nowStatus;
        }


        // Tracing from Init: tick 1 sets RequestInfo; tick 2 sees the change, subscribes, sends
        // the request and sets WaitInfo; tick 3 only logs; OnReceiveInfo then sets ReceiveInfo.
        switch (_nowStatus)
        {
            case State.Init:
                if (statusChange) StandDebug.Log("[SpecialSaleGiftCtrl] Init");
                

                _nowStatus = State.RequestInfo;
                break;

            case State.RequestInfo:

                // Acting only on the change means the request is sent once per entry into this
                // state.
                if (statusChange)
                {
                    StandDebug.Log("[SpecialSaleGiftCtrl] RequestInfo");

                    BuyCtrl.s_SpecialSaleGiftCallback += OnReceiveInfo;
                    _buyCtrl.SendGetSpecialSaleGift(m_eventType);

                    _nowStatus = State.WaitInfo;
                }
                break;


            case State.WaitInfo:


                if (statusChange) StandDebug.Log("[SpecialSaleGiftCtrl] WaitInfo");
                // wait

                break;


            case State.ReceiveInfo:

                // Unsubscribed on entry, so later gift replies no longer change the state.
                if (statusChange)
                    BuyCtrl.s_SpecialSaleGiftCallback -= OnReceiveInfo;

                // Polling runs only for an enabled offer with a positive total.
                if (_flashSaleInfo.enable && _flashSaleInfo.total_number > 0 && _refreshCanBuyTimer.IsAbove(_refreshFlashSaleCanBuyNumInterval, true))
                    AskCanBuyNumber();
                break;
        }
    }


    void OnVpObtainedFinish(object o, System.EventArgs e)
    {
        RotaryMainCtrl.RotaryCloseData vData = e as RotaryMainCtrl.RotaryCloseData;
        // A buy-close defers the work: the handler subscribes itself to
        // VpObtainedMsg.VpOptianFinished and runs again when that fires.
        if (null != vData && true == vData.m_bIsBuyClose)
        {
            VpObtainedMsg.VpOptianFinished += OnVpObtainedFinish;
            return;
        }

        VpObtainedMsg.VpOptianFinished -= OnVpObtainedFinish;

        if (_topBarCtrl != null && m_eventType == ProductInfo.EventKind.vip_level_up)
            if (_flashSaleInfo != null && _flashSaleInfo.enable && BuyCtrl.Instance.m_bIsVipUp)
            {
                // Clearing the flag keeps the offer from being shown again for the same level-up.
                BuyCtrl.Instance.m_bIsVipUp = false;
                _topBarCtrl.ShowSpecialSaleGiftUI(_flashSaleInfo);
            }
    }

    void OnLvUpMsgOpen(object o, System.EventArgs e)
    {
        if (m_eventType == ProductInfo.EventKind.game_level_up)
        {
            // Restarts the cycle so the offer is fetched again when the level-up dialog opens.
            _nowStatus = State.Init;
        }
    }

    void OnLvUpMsgClose(object o, System.EventArgs e)
    {
        // Shown only when the offer is enabled and has not been seen yet.
        if (_topBarCtrl != null && m_eventType == ProductInfo.EventKind.game_level_up)
            if (_flashSaleInfo != null && _flashSaleInfo.hasSaw == false && _flashSaleInfo.enable)
                _topBarCtrl.ShowSpecialSaleGiftUI(_flashSaleInfo);
    }
}

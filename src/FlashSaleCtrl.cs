/*
 * Drives a flash-sale button through a small state machine that runs every half second. It asks
 * BuyCtrl for sale info, waits for the info callback, fills the button, and then keeps asking how
 * many items are left. Handlers on BuyCtrl's static events also move the state: a finished
 * purchase goes back to Init, which restarts the request cycle. Replies about the left number
 * update the button and the shared FlashSaleInfo. The info callback is attached only from
 * RequestInfo until the info is handled or the object is destroyed.
 */
using UnityEngine;
using System;
using Ark;
using ExtraLog;

public class FlashSaleCtrl : MonoBehaviour
{
    public enum State
    {
        Init,
        RequestInfo,
        WaitInfo,
        ReceiveInfo,
        HideAll
    }

    /// <summary>
    /// Awake assigns this, so the most recently awakened instance is the one returned.
    /// </summary>
    static FlashSaleCtrl _instance = null;
    public static FlashSaleCtrl Instance
    {
        get
        {
            return _instance;
        }
    }

    private State _nowStatus = State.Init;
    public State NowStatus
    {
        get { return _nowStatus; }
    }

    /// <summary>
    /// The state UpdateStatus saw on its previous tick; comparing it with _nowStatus lets each
    /// state's entry work run once per entry.
    /// </summary>
    private State _lastStatus = State.Init;

    	public SuperDealBtnCtrl	m_superDealBtnCtrl;

    /// <summary>
    /// Start reads both BuyCtrl statics again, so the values used are the ones present when Start
    /// runs.
    /// </summary>
    private BuyCtrl _buyCtrl = BuyCtrl.Instance;
    private FlashSaleInfo _flashSaleInfo = BuyCtrl.s_FlashSaleInfo;

    private int _canBuyNumber = 0;

    //刷新間隔.
    private int _refreshFlashSaleCanBuyNumInterval = 10;
    //刷新可以購買的時間.
    private Timer _refreshCanBuyTimer = new Timer();

	void Awake()
	{
        _instance = this;
    }

    void Start()
    {
        _buyCtrl = BuyCtrl.Instance;
        _flashSaleInfo = BuyCtrl.s_FlashSaleInfo;

        // These subscriptions are removed again in OnDestroy.
        BuyCtrl.s_BuyProductCallback += OnBuyItemComplete;
        BuyCtrl.s_FlashSaleNumCallback += OnReceiceAskCanBuyNum;

        _refreshCanBuyTimer.Reset();

        // 0.1秒後，每0.5秒執行一次UpdateStatus
        InvokeRepeating("UpdateStatus", 0.1f, 0.5f);
    }

    void OnDestroy()
    {
        BuyCtrl.s_BuyProductCallback -= OnBuyItemComplete;
        BuyCtrl.s_FlashSaleNumCallback -= OnReceiceAskCanBuyNum;
        BuyCtrl.s_FlashSaleInfoCallback -= OnReceiveInfo;
    }

    void OnReceiveInfo(object o, System.EventArgs e)
    {
        // Info replies that arrive when no request is pending are ignored, for example after a
        // purchase has reset the state to Init.
        if (_nowStatus != State.WaitInfo)
        {
            return;
        }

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

        _refreshFlashSaleCanBuyNumInterval = args.update_frequency;

        // A positive total_number replaces left_number as the shown count: left 3 with total 20
        // shows 20. A negative result leaves the button unchanged.
        _canBuyNumber = args.left_number;
        if (args.total_number > 0)
        {
            _canBuyNumber = args.total_number;
        }

        _refreshCanBuyTimer.Reset();

        //UI 控制
        if (_canBuyNumber >= 0 && m_superDealBtnCtrl != null)
            m_superDealBtnCtrl.ResetLeftNum(_canBuyNumber);

        // Stores the raw values in the shared FlashSaleInfo, which ReceiveInfo reads the next time
        // it is entered.
        _flashSaleInfo.left_number = args.left_number;
        _flashSaleInfo.total_number = args.total_number;

        StandDebug.Log("[OnReceiceAskCanBuyNum]  args.left_number: " + args.left_number);
        StandDebug.Log("[OnReceiceAskCanBuyNum]  args.total_number: " + args.total_number);
        StandDebug.Log("[OnReceiceAskCanBuyNum]  args.update_frequency: " + args.update_frequency);
        StandDebug.Log("[OnReceiceAskCanBuyNum]  fsRoot._canBuyNumber: " + _canBuyNumber);
    }

    void OnBuyItemComplete(string arkType, ArkClient.ResultStatus status, JSON arkData, string sn, WWW www, JSON extraLocalData)
    {
        // Going back to Init makes UpdateStatus fetch the sale info again over its next two ticks.
        _nowStatus = State.Init;
    }

    void AskCanBuyNumber()
    {
        // 可能物件已經銷毀了，不應該再動作。
        if (_flashSaleInfo == null)
        {
            return;
        }

        // Only the first product in product_content is queried.
        if (_flashSaleInfo.enable && _flashSaleInfo.product_content != null && _flashSaleInfo.product_content.Length >= 1)
        {
            ProductInfo product = _flashSaleInfo.product_content[0];
            if (null != product)
                _buyCtrl.SendAskFlashSaleLeftNum(product.m_sFlashSaleID, ProductInfo.EventKind.Flash_Sale);
        }
    }

    void SwitchFlashSaleBtnObj()
    {
        if (_flashSaleInfo == null)
        {
            m_superDealBtnCtrl.Init();
            return;
        }

        if (_flashSaleInfo.enable)
        {
            m_superDealBtnCtrl.SetContent(_flashSaleInfo);
        }
        else
        {
            m_superDealBtnCtrl.Init();
        }        
    }

    void UpdateStatus()
    {
        // changed is true only on the first tick after the state changes, and that tick runs the
        // entry work.
        var changed = false;
        if (_lastStatus != _nowStatus)
        {
            changed = true;
            _lastStatus = _nowStatus;
        }

        switch (_nowStatus)
        {
            case State.Init:
                if (changed)
                {
                    StandDebug.Log("[FlashSaleCtrl] Init");
                }

                // Init moves on at once, so RequestInfo's entry work runs on the following tick.
                _nowStatus = State.RequestInfo;
                break;

            case State.RequestInfo:
                if (changed)
                {
                    m_superDealBtnCtrl.Init();
                    StandDebug.Log("[FlashSaleCtrl] RequestInfo");
                    // The handler is subscribed before the request is sent, so a reply raised
                    // during SendGetFlashSale still reaches OnReceiveInfo.
                    BuyCtrl.s_FlashSaleInfoCallback += OnReceiveInfo;

                    _buyCtrl.SendGetFlashSale();
                    // Only OnReceiveInfo or a completed purchase moves the state on from WaitInfo.
                    _nowStatus = State.WaitInfo;
                }
                break;

            case State.WaitInfo:
                if (changed)
                {
                    StandDebug.Log("[FlashSaleCtrl] WaitInfo");
                }
                break;

            // On entry this state fills the button. On later ticks it polls the left number
            // whenever total_number is positive and the timer has passed the interval. Each reply
            // resets the timer.
            case State.ReceiveInfo:
                if (changed)
                {
                    StandDebug.Log("[FlashSaleCtrl] ReceiveInfo");
                    SwitchFlashSaleBtnObj();

                    if (_flashSaleInfo.enable)
                    {
                        // When both values are positive, the second call wins, so total_number is
                        // shown, the same rule OnReceiceAskCanBuyNum uses.
                        if (_flashSaleInfo.left_number > 0)
                        {
                            m_superDealBtnCtrl.ResetLeftNum(_flashSaleInfo.left_number);
                        }
                        if (_flashSaleInfo.total_number > 0)
                        {
                            m_superDealBtnCtrl.ResetLeftNum(_flashSaleInfo.total_number);
                        }

                        // 順便先問剩下幾個可以購買.
                        AskCanBuyNumber();
                    }

                    // The info callback is detached once the info is handled, so later info events
                    // do not reach OnReceiveInfo.
                    BuyCtrl.s_FlashSaleInfoCallback -= OnReceiveInfo;
                }
                else
                {
                    // 定時詢問剩餘可購買數量.
                    if (_flashSaleInfo.enable && _flashSaleInfo.total_number > 0
                        && _refreshCanBuyTimer.IsAbove(_refreshFlashSaleCanBuyNumInterval, true))
                    {
                        AskCanBuyNumber();
                    }
                }
                break;

       }
    }
}

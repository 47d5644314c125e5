/*
 * Runs a slot machine as a state machine that LateUpdate advances once per frame. It first
 * requests entry data (bet values, paytable, and an optional recover or double-up state), then
 * waits until both that data and the machine's intro tween are done before idling in WaitSpin. A
 * spin shows the bet taken from the ticket count and sends a spin request, or builds a fake result
 * in client mode. When the result arrives it goes to SevenWheelModel with either a prewin stop or
 * a plain stop. After the wheels stop it lights the paytable row, plays sounds and possibly a big
 * win popup, then waits for Collect or Double Up before returning to WaitSpin. Network and UI
 * callbacks only set fields; Proccess acts on them later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.iOS;
public class SevenSlotCore : MonoBehaviour
{
    //物件
    //============================
    public GameObject m_LoadingCircel;
    public GameObject m_GameRoot;
	public GameObject m_FlyCoin;
	public GameObject m_FlyGem;
    public UILabel m_BetLabel;
    public UILabel m_WinLabel;
    public UILabel m_BetHintLabel;
	public GameObject m_WinGem;
    public NumberCount m_WinNumAni;
    public GameObject SuperWinPrefabs;
    [SerializeField]
    private TicketGameSuperWin m_SuperWin;
    public EffectManager m_EffectMgr;
    public BgmManager m_BgmMgr;
    public SoundManager m_SoundMgr;
    public SevenSlotPaytable m_Paytable; 

    // 是否開啟Server先預判功能
    private bool m_bPrewinByServer = true;
    /// <summary>
    /// Index in the result array where the server marks a prewin; it is read only when the array is
    /// longer than this, e.g. length 4 or more for index 3.
    /// </summary>
    private int m_PrewinResultIndex = 3;
    /// <summary>
    /// Value at that index that means prewin; any other value gives a normal stop.
    /// </summary>
    private int m_DefinePrewin = 2;

	//選擇page
	public GameObject m_WheelObject;
    public SevenSlotLED m_LED;    //LED
	public GameObject m_BingoLine;
	public GameObject[] m_IdleShowObjs;
	public GameObject m_DarkBlack;



	private enum State {
		WaitStartData
        ,WaitSpin
		,WaitData
		,WaitWheelStop
		,Prewin
		,ShowBingo
        ,WaitShowBingo
        ,ShowWinEffect
        ,WaitShowWinEffect
        ,WaitCollect
	};

	//音效
	private enum SoundID
	{
		/// <summary>
		/// Values are passed to SoundManager as ints, so the explicit 15 and 20 fix those two IDs
		/// regardless of the members before them.
		/// </summary>
		SpinBtnPress = 0        //Buttonせpress
		,SpinBarPull            //bar被拉下
		,ReelStop               //輪子停止
		,MachineBGM             //機台BGM
		,ReelRoll               //輪子轉動
		,SmallBingo             //中獎效果小
		,BigBingo               //中獎效果大
		,BetPress               //Bet按鈕按下
		,MaxbetPress            //MaxbetButtonせ按下
		,RollSpeedUp            //輪轉切到gem
		,HighBingo              //中coin和gem
		,FireSeven              //中FireSeven
		,CountLoop              //跑分音效,loop
		,CountEnd               //跑分音效,end:此声audio有过3秒的预留空间
		,WinBell = 15           //中獎音效BigWin
		,SuperWind = 20					//中獎音效High or Mega Win
	}

    public int m_FireSevenSymbolID = 1;
    public int m_PrewinSymbolID = 1;
    /// <summary>
    /// Symbols eligible for the locally computed prewin; the server path ignores this list and
    /// takes result[0] instead.
    /// </summary>
    private List<int> m_PrewinSymbolList = new List<int> { 1, 2, 3 }; // 小於此ID都有預判效果

    [SerializeField]
    private GemPartyHost m_GemPartyHost;

    private PlayerData m_UserData;
    public BarManager m_BarMgr;
    public UIButton[] m_ControlBtnList;
	private bool m_IsPrewin = false;
	
	//server参数
	private int[] m_iPayLine = new int[3];
	private SevenWheelModel m_WheelModel;
	/// <summary>
	/// Flat symbol array from the last spin or recover; the local prewin check indexes it as reel *
	/// results per reel + payline row.
	/// </summary>
	private int[] m_ResultAry;
	private int m_iMaxBetID;
	private int m_iNowBetID;
	private double m_dWinValue;
	/// <summary>
	/// 0 means a money win; 2 routes the win to the gem sprite, gem fly effect and ticket balance.
	/// </summary>
	private int m_iWinType;
    private int[] m_iBetVauleList;
	private int m_iWinOddsID;
    /// <summary>
    /// Current bet amount for m_iNowBetID; it is 0 before any bet list exists or when the ID is
    /// past the list end, so labels and paytable show 0 instead of throwing.
    /// </summary>
    private int m_iBetValue
    {
        get
        {
            int iValue = 0;
            if (m_iBetVauleList != null && m_iBetVauleList.Length > m_iNowBetID)
            {
                iValue = m_iBetVauleList[m_iNowBetID];
            }
            return iValue;
        }
    }
	private bool m_HaveWinEffect = false;
	private float m_fWinEffectWait = 0f;
	private List<CouponInfo> m_CouponList = null;
	private int m_iServerErrorCode;
	public int m_FireSevenAmount;

	//
	private float m_fWaitToIdelTime;
	/// <summary>
	/// Minimum time in WaitData, counted from the spin, before a received result is applied, so the
	/// reels turn at least this long even when the reply is instant, as in client mode.
	/// </summary>
	private float m_fWaitStopReelLimitTime = 0.5f;


	private bool m_bBtnEnable;
    /// <summary>
    /// Reading this clears m_bBtnEnable whenever the state is not WaitSpin, so an enable flag
    /// cannot outlive the idle state; LateUpdate then locks the buttons.
    /// </summary>
    private bool CanPress {
        get {
            if (m_Status != State.WaitSpin) {
                m_bBtnEnable = false;
            }

            return m_bBtnEnable;
        }
    }
    /// <summary>
    /// A missing wheel model counts as stopped, so WaitWheelStop cannot hang on it.
    /// </summary>
    private bool m_bIsWheelAllStop
	{
		get
		{
            if (m_WheelModel == null) {
                return true;
            }
            return m_WheelModel.m_bIsAllStop;
		}
	}

	//check result
	private State m_Status;
	private bool m_IsReceivedSpinResult;
	private bool m_IsReceivedEnterTripleSevenData;
	/// <summary>
	/// Timeout for entry data in WaitStartData; once passed, the client disconnects with code 903.
	/// </summary>
	private float m_fSpinDataWaitTime = 21f;
	private Timer m_Timer = new Timer();
	public bool m_bIsClientMode;
	public bool m_bIsIdle;
	
	
	
	private void ChangeStatus(State pState)
	{
		m_Status = pState;
	}

    // Use this for initialization
    private void Awake()
    {
        if (m_WheelObject != null)
        {
            m_WheelModel = m_WheelObject.GetComponent<SevenWheelModel>(); 
        }
		m_bIsClientMode = false;
        // Network handlers and the static SevenWheelModel prewin events are removed again in
        // OnDestroy; the wheel events are static, so leaving them attached would keep a destroyed
        // instance reachable from them.
        NetworkConnt.Instance.ReceivedEnterTripleSevenSlotDataHandler += ReceivedEnterTripleSevenData;
        NetworkConnt.Instance.ReceivedSpinTripleSevenSlotHandler += ReceivedTripleSevenSpin;        
		SevenWheelModel.StartPrewinHandler += StartPrewinEventControl;
		SevenWheelModel.StopPrewinHandler += StopPrewinEventControl;
		// The entry request is sent from Awake, so the reply may arrive before Start; its handler
		// only fills fields and Proccess uses them later.
		InitData();
        if (m_BetHintLabel != null) {
            m_BetHintLabel.gameObject.SetActive(false);
        }
    }

    // Use this for initialization
	void Start()
	{
        m_UserData = PlayerData.Instance;
        // When a TicketGameManager exists the party host is dropped, so coin and gem fly effects
        // fall back to m_FlyCoin and m_FlyGem.
        if (TicketGameManager.Instance != null) {
            m_GemPartyHost = null;
        } else {
            m_GemPartyHost = MonoSingleton<GemPartyHost>.Instance;
        }
        m_BarMgr = BarManager.Instance;
        m_BarMgr.SetMoneyNumberCreaditSound(NumberAnimation.NumberAudioType.None);
        // Bar buttons stay disabled while the machine is open; OnDisable turns them back on.
        m_BarMgr.SetButtonEnable(false);
		m_FlyCoin.SetActive(false);
		m_FlyGem.SetActive(false);
		m_DoubleUpBtn.gameObject.SetActive (false);
		m_iBetBuffer = TicketGameBetData.Instance.m_iTicketSuperSevenBet;
	}

    private void OnDestroy() {
        NetworkConnt.Instance.ReceivedEnterTripleSevenSlotDataHandler -= ReceivedEnterTripleSevenData;
        NetworkConnt.Instance.ReceivedSpinTripleSevenSlotHandler -= ReceivedTripleSevenSpin;
       
		SevenWheelModel.StartPrewinHandler -= StartPrewinEventControl;
		SevenWheelModel.StopPrewinHandler -= StopPrewinEventControl;
        m_SoundMgr = null;
        m_BarMgr = null;
    }

    void OnDisable() {
		m_BgmMgr.StopBgmAll ();
		PlayGemFlyEffect (false);
		PlayCoinFlyEffect (false);
        m_BarMgr.SetButtonEnable(true);
    }
	
	private void StartPrewinEventControl()
	{
		Debug.Log("Start Prewin Event Controll received", Debug.PrintLevel.all);
		// Prewin start lights the LED without random colours at a 1 second gap; the stop event and
		// TurnoffBingoItem switch it off.
		ActiveLED(true, false, 1);
	}

	private void StopPrewinEventControl()
	{
		Debug.Log("Stop Prewin Event Controll received", Debug.PrintLevel.all);
		ActiveLED(false, false, 0.1f);
	}
	
	/// <summary>
	/// Puts the machine into loading: sends the entry request, shows the loading circle and dark
	/// block, and resets the timer so the 21 second entry timeout counts from here.
	/// </summary>
	private void InitData(){
		SendEnterTripleSeven();
		ActiveLoading(true);
		ActiveDarkBlock(true);
		m_Timer.Reset();
		ChangeStatus(State.WaitStartData);
		TurnoffBingoItem();
		m_bBtnEnable = false;
		// WaitStartData advances only after both start flags are true; the tween flag is set only
		// by MachineTweenPosEnd.
		m_bIsMachineTweenPosEnd = false;
		m_IsReceivedSpinResult = false;
		m_CouponList = new List<CouponInfo>();
		
	}


	void LateUpdate()
	{
		
		Proccess();
		// m_bButtonLock mirrors !m_bBtnEnable, so when the two are equal they disagree; the lock
		// is flipped and pushed to every control button. Example: m_bBtnEnable turns true while
		// the lock is true, so the lock turns false and LockButton enables the buttons. Nothing is
		// pushed before the intro tween ends.
		if (m_bIsMachineTweenPosEnd && m_bBtnEnable == m_bButtonLock) {
			m_bButtonLock = !m_bBtnEnable;
			LockButton();
		}
	}
	
	
	/// <summary>
	/// Runs one case of the state switch per frame; the network handlers and UI callbacks only set
	/// fields, and this switch reacts to them.
	/// </summary>
	private void Proccess()
	{
        switch (m_Status)
        {
            case State.WaitStartData:
                
                // A recover state jumps on to ShowBingo with the restored result; a pending double
                // up opens its screen on top of the idle machine.
                if (m_IsReceivedEnterTripleSevenData && m_bIsMachineTweenPosEnd) {
					ActiveLoading(false);
					ActiveDarkBlock(true);
					UpdateWinLabel(0, 0);
					UpdateBetLabel();
					InitCanSpin();
                    
                    m_BgmMgr.PlayBgm("luckyslot_BGM01");
                    if (m_bIsRecover) {
                        Recover();
                    }
                    if (m_bIsDoubleUp) {
                        OnClickDoubleUpHandle();
                    }
					
				}
				else if (m_Timer.IsAbove(m_fSpinDataWaitTime , true)) {
                    NetworkConnt.Instance.SetDisconnect(ErrorType.CleintProtect, 903, string.Empty, string.Empty, string.Empty, true);
                }
                break;
            case State.WaitSpin:
                // Once m_fWaitToIdelTime has passed since InitCanSpin, the stored bet is reloaded,
                // buttons enabled and idle objects shown; m_bIsIdle stops it repeating. The delay
                // starts at 0, then is 3 s after most wins or 0.25 s after double up.
                if (m_bIsIdle == false && m_Timer.IsAbove(m_fWaitToIdelTime, false))
				{
                    m_iNowBetID = TicketGameBetData.Instance.m_iTicketSuperSevenBet;
                    UpdateBetLabel();
                    UpdatePaytable();
					m_bBtnEnable = true;
					m_bIsIdle = true;
					ShowIdleObj();
				}
				
				break;
			case State.WaitData:
				// The result is pushed to the wheels before the prewin check, which reads the same
				// array, and the stop call then uses that check's outcome.
				if(m_IsReceivedSpinResult && m_Timer.IsAbove(m_fWaitStopReelLimitTime, false))
				{
                    Debug.Log("Wait Data Time:" + m_Timer.GetTime(), Debug.PrintLevel.all);
					SetResultToWheel();
					CheckResultHavePrewin();
					StopWheelRotate();
					ChangeStatus(State.WaitWheelStop);
				}
                else if (m_iServerErrorCode > 0){
                    TicketGameManager.Instance.ShowMsgByErrorCode(m_iServerErrorCode);
                    m_iServerErrorCode = 0;
                }
				
                break;
			case State.WaitWheelStop:
				if(m_bIsWheelAllStop)
				{
					ChangeStatus(State.ShowBingo);
				}
				break;
			case State.Prewin:
				break;
			case State.ShowBingo:
                // ShowBingo may set m_HaveWinEffect and reset the timer that ShowWinEffect then
                // measures.
                ShowBingo();
                ChangeStatus(State.ShowWinEffect);
				break;
			
			case State.ShowWinEffect:
				// With an effect pending, e.g. odds ID 0, the big win step runs 5 seconds after
				// ShowBingo; without one, Collect and Double Up appear at once. If
				// ShowBigWinEffect returns early for lack of a prefab, the state stays here and
				// the cleared flag sends the next frame down the second branch.
				if(m_HaveWinEffect && m_Timer.IsAbove(m_fWinEffectWait, true))
				{
					m_HaveWinEffect = false;
					ShowBigWinEffect();
				}
				else if(!m_HaveWinEffect)
				{
                    ChangeStatus(State.WaitCollect);
                    btnSetClickEnable(true, true);
				}
				break;
			case State.WaitShowWinEffect:
				// Only the effect manager is polled here; the super win popup is not.
				if(IsWinEffectShowFinished())
				{
					m_fWaitToIdelTime = 3;
                    ChangeStatus(State.WaitCollect);
                    btnSetClickEnable(true, true);
                }
				break;

            case State.WaitCollect:
                break;
			default:
				break;
        }
    }

	
	
	/// <summary>
	/// Re-enters WaitSpin with the timer reset and m_bIsIdle cleared, so the idle branch in
	/// Proccess fires again after m_fWaitToIdelTime.
	/// </summary>
	private void InitCanSpin()
	{
		m_bIsIdle = false;
		ChangeStatus(State.WaitSpin);
		m_Timer.Reset();
	}
	
	private void ShowIdleObj()
	{
		SetIdleShow(true);
		TurnoffBingoItem();
	}
	
	
	
	 
	private bool m_bButtonLock;
	
	private void LockButton()
	{
		bool bEnable = (!m_bButtonLock);
		for (int i = 0; i < m_ControlBtnList.Length; i++) {
			BaseFunc.SetButtonEnble(m_ControlBtnList[i], bEnable, 0.15f); 
		}
	}
	

	#region Check Result
	/// <summary>
	/// Hands the raw result array to the wheels as stop targets; with no wheel model nothing is
	/// set.
	/// </summary>
	private void SetResultToWheel(){
        if (m_WheelModel == null) {
            return;
        }
        m_WheelModel.SetStopCover(m_ResultAry);
    }

    private void CheckResultHavePrewin() {
        // server有給即直接判定
        m_IsPrewin = false;
		// Server path: result[3] equal to 2 means prewin, and result[0] becomes the symbol passed
		// to the prewin stop.
		if (m_bPrewinByServer && m_ResultAry.Length > m_PrewinResultIndex)
		{
			m_IsPrewin = (m_ResultAry[m_PrewinResultIndex] == m_DefinePrewin) ? true : false;
			m_PrewinSymbolID = m_ResultAry[0]; // 轉buff用
		}
		else
		{ // server沒給再自己算 數量由symbol列表取得
			// Local path, used when the array is too short: reel i's payline cell is result[i *
			// perReel + payline[i]], and only reels 0 and 1 are compared with reel 0's symbol, so
			// reel 0 always counts itself. Example: perReel 1, paylines 0, result {2,2,5} gives a
			// check value of 2 and a count of 2; 2 is in the list, so prewin on symbol 2.
			int iCount = 0;
			int iSingleReelResultAmount = m_WheelModel.m_iSingleReelResultAmount;
			int iCheckValue = m_ResultAry[0 * iSingleReelResultAmount + m_iPayLine[0]];
			for (int i = 0; i < m_iPayLine.Length - 1; i++) { //只需檢查到倒數第二位
				if (iCheckValue == m_ResultAry[i * iSingleReelResultAmount + m_iPayLine[i]]) {
					iCount++;
				}
			}
			// -1 means no prewin symbol when the condition fails.
			m_PrewinSymbolID = -1;
			if (iCount >= 2 && m_PrewinSymbolList.Contains(iCheckValue)) {
				m_PrewinSymbolID = iCheckValue;
				m_IsPrewin = true;
			}	
		}		
    }

	#endregion

	private void StopWheelRotate(){
        if (m_WheelModel == null) {
            return;
        }
        // A prewin stop gets 2, the prewin symbol and the fire seven symbol; otherwise the wheels
        // stop through their coroutine.
        if (m_IsPrewin) {
			m_WheelModel.StartPrewinStop(2, m_PrewinSymbolID, m_FireSevenSymbolID);
		}
		else {
			m_WheelModel.StopByCoroutine();
		}
			
	}
    /// <summary>
    /// Stops the bell started in ShowBingo. For odds IDs up to 2 it creates the popup under this
    /// object at 0.3 scale and counts up the win truncated to int. Without a prefab it returns
    /// before changing the state.
    /// </summary>
    private void ShowBigWinEffect() {
        m_SoundMgr.StopSound("WinBell");
        if (SuperWinPrefabs == null) {
            return;
        }

        //大獎秀獎範圍為O HUGE 與 SuperWin
        if (m_iWinOddsID == 0 || m_iWinOddsID <= 2)
        {
            GameObject o = Instantiate(SuperWinPrefabs) as GameObject;
            o.transform.parent = this.transform;
            o.transform.localScale = new Vector3(0.3f, 0.3f, 1);
            m_SuperWin = o.GetComponent<TicketGameSuperWin>();
            m_SuperWin.IsShowCoinEffect = false;
            m_SuperWin.Recounting((int)m_dWinValue);
            m_SuperWin.ClickCloseBtnEvt += SuperWinCloseHandler;
            m_SoundMgr.PlaySound("SuperWin");
        }
		ChangeStatus(State.WaitShowWinEffect);
    }

	/// <summary>
	/// Detaches itself from this popup's close event and stops the super win sound.
	/// </summary>
	public virtual void SuperWinCloseHandler(){
		m_SuperWin.ClickCloseBtnEvt -= SuperWinCloseHandler;
		m_SoundMgr.StopSound("SuperWin");

	}
	
	private void ShowCouponWinEffect(){
		ChangeStatus(State.WaitShowWinEffect);
	}
	
	private bool IsWinEffectShowFinished()
	{
		if (m_EffectMgr == null) {
			return true;
		}
		return !m_EffectMgr.IsEffectPlaying();
	}
	
	/// <summary>
	/// Destroys the whole machine root; lobby music restarts only when the game manager reports the
	/// lobby or VIP lobby state.
	/// </summary>
	private void ClosedMachine()
	{
		Destroy(m_GameRoot);
        if (GameManager.Instance.Status == GameManager.State.Lobby || GameManager.Instance.Status == GameManager.State.VIPLobby)
        {
            MainGameAudioManager.Instance.PlayLobbyBGM(1f);
        }
	}

   
    #region user input

	/// <summary>
	/// Same guard as SpinPress, but SpinReel runs one second later through SendMessage by name, so
	/// renaming SpinReel stops this path from reaching it; buttons stay disabled meanwhile.
	/// </summary>
	private void PullBar()
	{
        if (m_WheelModel == null || !CanPress)
        {
            return;
        }
        m_bBtnEnable = false;
        DelayFunction(1, "SpinReel");
		
	}
    private void DelayFunction(float fDelayTime, string strFunc) {
        StartCoroutine(ExcuteFunctionByCoroutine(fDelayTime, strFunc));
    }
    /// <summary>
    /// Methods called this way must be on a component of this GameObject and take no arguments;
    /// private ones such as UpdateMoney qualify.
    /// </summary>
    private IEnumerator ExcuteFunctionByCoroutine(float fWaitTime, string strFunc) {
        yield return new WaitForSeconds(fWaitTime);
        SendMessage(strFunc);
    }
	
	private void SpinPress()
	{
		if (m_WheelModel == null || !CanPress) {
            return;
        }
		
		m_bBtnEnable = false;
        // Kept in GameData so a later entry reply restores this bet through TCBetIndex.
        GameData.Instance.TCBetIndex = m_iNowBetID;
		m_SoundMgr.PlaySound((int)SoundID.SpinBtnPress);
		SpinReel();
	}

    /// <summary>
    /// With a TicketGameManager the check is delegated to it; otherwise the local ticket balance
    /// must cover the bet, so a bet of 0 always passes.
    /// </summary>
    private bool IsTicketNotEnough()
    {
        if (TicketGameManager.Instance != null)
        {
            return !TicketGameManager.Instance.CheckTicketEnough(m_iBetValue);
        }
        else
        {
            if (m_UserData.m_iTicketBalance < m_iBetValue)
            {
                return true;
            }
        }
        return false;
    }
	private void SpinReel()
    {
        // Client mode skips the balance check. A failed check re-enables the buttons and stays in
        // WaitSpin.
        if (!m_bIsClientMode && IsTicketNotEnough())
        {
            m_bBtnEnable = true;
            return;
        }

        // The ticket manager path sends the spin request at once through CallWhenHintOver; the
        // local path shows a floating "-bet" label and sends the request when its fade ends.
        if (TicketGameManager.Instance != null)
        {
            TicketGameManager.Instance.HintUpdateTicketNotSyncPlayerData(m_iBetValue * -1);
            CallWhenHintOver();
        }
        else
        {
            ShowClientTicketSpend();
        }
        // Saved before the wheels start; the idle branch reloads it on the next WaitSpin.
        TicketGameBetData.Instance.m_iTicketSuperSevenBet = m_iNowBetID;
		m_WheelModel.Spin();
		
		m_IsReceivedSpinResult = false;
        Debug.Log("Wait Data Time Start:" + m_Timer.GetTime(), Debug.PrintLevel.all);
		// Makes WaitData's minimum reel time count from this spin.
		m_Timer.Reset();
		ChangeStatus(State.WaitData);
		
		UpdateWinLabel(0, 0);
		TurnoffBingoItem();
		SetIdleShow(false);
	}
	
	private void ShowClientTicketSpend()
	{
        if (m_BetHintLabel == null)
        {
            SendSpinCmd();
            return;
        }
		m_BetHintLabel.gameObject.SetActive(true);
        m_BetHintLabel.text = "-" + m_iBetValue;
        // The label rises from y 286 to 321 over 1 second while fading to 0 in 0.8 s; NGUI calls
        // CallWhenHintOver on this GameObject when the fade ends.
        TweenPosition twP = TweenPosition.Begin(m_BetHintLabel.gameObject, 1f, new Vector3(59f, 321f, -1f));
        twP.from = new Vector3(59f, 286, -1f);
        TweenAlpha twA = TweenAlpha.Begin(m_BetHintLabel.gameObject, 0.8f, 0);
        twA.from = 1;
        twA.eventReceiver = this.gameObject;
        twA.callWhenFinished = "CallWhenHintOver";
    }
    private void CallWhenHintOver()
    {
        if (m_BetHintLabel != null) {
            m_BetHintLabel.gameObject.SetActive(false);
        }
        // Only the bar shows balance minus bet; PlayerData is left alone here and is overwritten
        // by the spin reply.
        double dValue = m_UserData.m_iTicketBalance - m_iBetValue;
        m_BarMgr.SetTicketNum(dValue);
        SendSpinCmd();
    }
	
	private void BetPress()
	{
		if (!CanPress) {
			return;
		}
		m_bBtnEnable = false;

		m_SoundMgr.PlaySound((int)SoundID.BetPress);
		TurnoffBingoItem();
		m_iNowBetID++;
		
		// Bet IDs wrap: with max bet ID 9, pressing at 9 returns to 0.
		m_iNowBetID = (m_iNowBetID>m_iMaxBetID)?0:m_iNowBetID;
		
		UpdateBetLabel();
		UpdatePaytable();
		m_bBtnEnable = true;
	}
	
	private void MaxBetPress()
	{
		if (!CanPress) {
			return;
		}
		m_bBtnEnable = false;;

		m_SoundMgr.PlaySound((int)SoundID.MaxbetPress);
		TurnoffBingoItem();
		m_iNowBetID = m_iMaxBetID;
		UpdateBetLabel();
		UpdatePaytable();
		m_bBtnEnable = true;
	}
	
    #endregion

	
	
	private void UpdateBetLabel()
	{
		m_BetLabel.text = m_iBetValue.ToString();
        Vector2 localScale = BaseFunc.CalcWidgetSize(m_BetLabel);
        Vector3 posBuff = m_BetLabel.gameObject.transform.localPosition;
	}

    /// <summary>
    /// A value of 0 only resets the counter. Otherwise win type 2 selects sprite 0 and any other
    /// type sprite 1, or the icon is hidden when it has no NGUISpriteChange.
    /// </summary>
    private void UpdateWinLabel(double dValue, int iType)
    {
        if (dValue == 0)
        {
            m_WinNumAni.SetTargetNumberAnimation(dValue, true);
        }
        else
        {
            m_WinNumAni.SetTargetNumberAnimation(dValue, true);
            NGUISpriteChange js = m_WinGem.GetComponent<NGUISpriteChange>();
			if(js != null)
			{
                if (iType == 2)
                {
                    js.ChangeSprite(0);
                }
                else
                {
                    js.ChangeSprite(1);
                }
            }
			else
			{
				m_WinGem.SetActive (false);
			}
		}
	}

	private int m_iBetBuffer;

	/// <summary>
	/// Both fly effects are switched off first so only one runs: gem for type 2, coin for any other
	/// type.
	/// </summary>
	private void PlayFlyEffect(int iType){
		PlayGemFlyEffect (false);
		PlayCoinFlyEffect (false);
		if (iType == 2)
		{
			PlayGemFlyEffect(true);
		}
		else
		{
			PlayCoinFlyEffect(true);
		}
	}
	private void SetIdleShow(bool bEnable)
	{
		if(m_IdleShowObjs == null) { return; }
		for (int i = 0; i < m_IdleShowObjs.Length; i++) {
			m_IdleShowObjs[i].SetActive(bEnable);
		}
	}
	
	private void PlayCoinFlyEffect(bool bEnable)
	{
        // Uses the party host when Start kept one, else the local object; with neither, nothing
        // happens.
        if (m_GemPartyHost != null)
        {
            m_GemPartyHost.FlyCoinSetActive(bEnable);
        }
        else if (m_FlyCoin != null)
        {
            m_FlyCoin.SetActive(bEnable);
        }
	}
	
	private void PlayGemFlyEffect(bool bEnable)
	{
        if (m_GemPartyHost != null)
		{
            m_GemPartyHost.FlyGemSetActive(bEnable);
		}
        else if (m_FlyGem != null)
		{
            m_FlyGem.SetActive(bEnable);
		}
	}
	
	private void TickeyNotEnoughAction()
	{
		ClosedMachine();
		m_BarMgr.OpenTopBarBuyTicketUI();
	}
	
	private bool m_bIsMachineTweenPosEnd;

	private void MachineTweenPosEnd()
	{
		m_bIsMachineTweenPosEnd = true;
	}

    #region FireSevenAni
    public GameObject[] m_FireSevenAni;
    /// <summary>
    /// Every entry must carry a UISpriteAnimationPlus, whose animation is reset on both switching
    /// on and off.
    /// </summary>
    private void ActiveFireSeven(bool bActive) {
        if (m_FireSevenAni == null || m_FireSevenAni.Length == 0) {
            return;
        }
        for (int i = 0; i < m_FireSevenAni.Length; ++i) {
            m_FireSevenAni[i].SetActive(bActive);
            m_FireSevenAni[i].GetComponent<UISpriteAnimationPlus>().ResetSpriteAnim ();
        }
    }
    #endregion
	
	private void ActiveLED(bool bActive, bool bRandColor = false, float fShingGap = 0.1f)
	{
		if (m_LED == null) {
			return;
		}
		m_LED.SetLEDActive(bActive, bRandColor, fShingGap);
	}
	
	private void ActiveLoading(bool bActive)
	{
        if (m_LoadingCircel != null && m_LoadingCircel.activeSelf != bActive) {
			m_LoadingCircel.SetActive(bActive);
		}
	}
	
	private void ActiveDarkBlock(bool bActive)
	{
		if (m_DarkBlack != null && m_DarkBlack.activeSelf!=bActive) {
			m_DarkBlack.SetActive(bActive);
		}
		
	}

    #region BingoItem
    private void TurnoffBingoLight() {
        if (m_Paytable == null) {
            return;
        }
        m_Paytable.CloseAllBingoLight();
    }
	
	/// <summary>
	/// Rescales every paytable row to the current bet amount, which is 0 while no bet list exists.
	/// </summary>
	private void UpdatePaytable()
	{
        if (m_Paytable == null) {
            return;
        }
        int iBetValue = m_iBetValue;
        m_Paytable.UpdateAllOddsByBet(iBetValue);
		
	}

    /// <summary>
    /// Runs 1.4 s after Collect through SendMessage and refreshes the bar and the ticket manager;
    /// it requires TicketGameManager.Instance to exist.
    /// </summary>
    private void UpdateMoney() 
    {
        BarManager.Instance.UpdateMoneyNumbers(true);
        BarManager.Instance.UpdateTicketNumbers(true);
        TicketGameManager.Instance.UpdateCoin(0, true);
        TicketGameManager.Instance.UpdateTicket(0, true);
    }

	/// <summary>
	/// Picks effects by odds ID. 0 gets random-colour LED, bell, fire seven and a 5 s wait before
	/// the big win step. 1 and 2 get the big bingo sound and a 1 s wait; 3 gets that sound and a 3
	/// s idle delay. 4 and up get the small bingo sound, a plain LED and a 3 s delay.
	/// </summary>
	private void ShowBingo()
	{		
		m_Paytable.SetActiveBingoLight(m_iWinOddsID, true);
		ActiveBingoLine(true);
        UpdateWinLabel(m_dWinValue, m_iWinType);
        if (m_iWinOddsID == 0)  // 10 同 10 同 10  for HugeWin
        {
			ActiveLED(true, true,0.05f);
			m_SoundMgr.PlaySound("WinBell");
            ActiveFireSeven (true);
        	m_HaveWinEffect = true;
			m_fWinEffectWait = 5f;
            m_Timer.Reset ();
		}
		else if (m_iWinOddsID <= 3) {
			ActiveLED(true, true,0.05f);
			m_SoundMgr.PlaySound((int)SoundID.BigBingo);
            if (m_iWinOddsID <= 2) {
                m_HaveWinEffect = true;
                m_fWinEffectWait = 1f;
                m_Timer.Reset();
            } else {
                m_fWaitToIdelTime = 3f;
            }
		}
		else
        {
			ActiveLED(true, false,0.1f);
			m_SoundMgr.PlaySound((int)SoundID.SmallBingo);
            m_fWaitToIdelTime = 3f;
        }
	}

	private void ActiveBingoLine(bool bActive)
	{
		if (m_BingoLine != null) {
			m_BingoLine.SetActive(bActive);
		}
	}

	/// <summary>
	/// Clears every win indicator: paytable lights, bingo line, LED and fire seven.
	/// </summary>
	private void TurnoffBingoItem()
	{
		TurnoffBingoLight();
		ActiveBingoLine(false);
		ActiveLED(false, false, 0.1f);
		ActiveFireSeven (false);
	}
    #endregion

	#region In game function

	private void SendEnterTripleSeven()
	{
		// In client mode the fake data sets this flag back to true before SendEnterTripleSeven
		// returns.
		m_IsReceivedEnterTripleSevenData = false;
		if (m_bIsClientMode) {
			ClientReceivedEnterTripleSeven();
		}
		else {
			SendCmdGetEnterTripleSevenData();
		}
	}
	
	private void SendSpinCmd()
	{
        if (m_bIsClientMode)
        {
			ClientReceivedSpinResult();
		}
        else
        {
			SendCmdGetTripleSevenSpin();
		}
	}
	
	
	#endregion

	#region Send get data cmd to Server
	private void SendCmdGetEnterTripleSevenData()
	{
		NetworkConnt.Instance.sendEnterTripleSevenSlotGame();
        m_IsReceivedEnterTripleSevenData = false;
	}
	
	private void SendCmdGetTripleSevenSpin()
	{
		// The assign field is forced to -1 before the request is sent.
		m_iClientAssign = -1; // 正式版不用
		NetworkConnt.Instance.sendSpinTripleSevenSlot(m_iNowBetID, m_iClientAssign);
		m_IsReceivedSpinResult = false;
		
	}
	#endregion


	#region Simulate Server
	/// <summary>
	/// When not -1, the next simulated spin uses this odds ID and then resets it to -1.
	/// </summary>
	private int m_iClientAssign = -1;

	private void ClientReceivedEnterTripleSeven()
	{
		// Fake bets are 2, 4, ..., 20 for IDs 0 to 9, so the max bet ID becomes 9, since it only
		// ever grows from its earlier value.
		m_iBetVauleList = new int[10];
		for (int i = 0; i < m_iBetVauleList.Length; i++) {
			m_iBetVauleList[i] = 2 * (i+1); 
			if (m_iMaxBetID < i) {
				m_iMaxBetID = i;
			}
		}
		
		
		// Row 3 pays gems at 10/4, which integer division makes 2. Other rows pay 20000/(i+1)
		// money: 20000, 10000, 6666, then 4000 at row 4. The base bet passed is 2.
		SevenSlotPaytable.SEVEN_SLOT_PAY_TALBE[] iBetValueList = new SevenSlotPaytable.SEVEN_SLOT_PAY_TALBE[m_Paytable.m_OddsLabelList.Length];
		for (int i = 0; i < iBetValueList.Length; i++) {
			if(i == 3) {
				iBetValueList[i].iType = 2;
				iBetValueList[i].dOddsGem = 10/(i+1);
			}
			else {
				iBetValueList[i].iType = 0;
				iBetValueList[i].dOddsMoney  = 20000/(i+1);
			}
		}
		m_Paytable.InitAllOddsBase(iBetValueList, 2);
		
		m_IsReceivedEnterTripleSevenData = true;
	}
	
	private void ClientReceivedSpinResult()
	{
		// One cell per wheel row: wheel count times results per reel. The integer Random.Range
		// excludes its upper bound, so the drawn odds ID is 0 to 8, and an assigned ID replaces
		// it.
		m_ResultAry = new int[m_WheelModel.m_Wheels.Length * m_WheelModel.m_iSingleReelResultAmount];
        m_iWinOddsID = UnityEngine.Random.Range(0, 9); // 中奖与否
		

		#region 产生轮盘顺序
		if (m_iClientAssign != -1) {
			m_iWinOddsID = m_iClientAssign;
			m_iClientAssign = -1; // 使用完即归回
		}
		// IDs 0 to 2 fill every cell with symbol 1 to 3, and 4 to 6 with symbol 4 to 6. 3 gives 1,
		// 2, 3 in order, and 7 puts a 1 at index 2 among 6s.
		for (int i = 0; i < m_ResultAry.Length; i++) {
			if (m_iWinOddsID == 0) {
				m_ResultAry[i] = 1;
			}
			else if (m_iWinOddsID == 1) {
				m_ResultAry[i] = 2;
			}
			else if (m_iWinOddsID == 2) {
				m_ResultAry[i] = 3;
			}
			else if (m_iWinOddsID == 3) {
				m_ResultAry[i] = i+1;
			}
			else if (m_iWinOddsID == 4) {
				m_ResultAry[i] = 4;
			}
			else if (m_iWinOddsID == 5) {
				m_ResultAry[i] = 5;
			}
			else if (m_iWinOddsID == 6) {
				m_ResultAry[i] = 6;
			}
			else if (m_iWinOddsID == 7) {
				if (i == 2) {
					m_ResultAry[i] = 1;
				}
				else {
					m_ResultAry[i] = 6;
				}
			}
			else if (m_iWinOddsID == 8) {
				if (i == 2) {
					m_ResultAry[i] = 6;
				}
				else {
					m_ResultAry[i] = i+1;
				}
			}
			else if (m_iWinOddsID == 9) {
				if (i == 2) {
					m_ResultAry[i] = 5;
				}
				else {
					m_ResultAry[i] = i+1;
				}
			}
		}
        #endregion
        #region 产生派彩
        // Pays 5000 to 49999; Range(0, 1) on ints always gives 0, so simulated wins are money.
        m_dWinValue = UnityEngine.Random.Range(5000, 50000);
        m_iWinType = UnityEngine.Random.Range(0, 1);
        #endregion
        m_IsReceivedSpinResult = true;
	}
	#endregion

	#region Received From Server

    /// <summary>
    /// A nonzero code shows an error and leaves the entry flag false, so WaitStartData later times
    /// out; a parse exception disconnects at once with code 903.
    /// </summary>
    private void ReceivedEnterTripleSevenData(object sender, EventArgs e)
	{
        NetworkConnt.ReceiveDataArgs pra = e as NetworkConnt.ReceiveDataArgs;
		IDictionary dataDic =  pra.m_Data;
        try {
            if (pra.m_iCode != 0) {
                TicketGameManager.Instance.ShowMsgByErrorCode(pra.m_iCode);
                return;
            }
            ParseServerEnterData(dataDic);
            m_IsReceivedEnterTripleSevenData = true;
        } catch (Exception e1) {
            Debug.Log("stack:" + e1.StackTrace + "======Message:" + e1.Message, Debug.PrintLevel.all);
            NetworkConnt.Instance.SetDisconnect(ErrorType.CleintProtect, 903, string.Empty, string.Empty, string.Empty, true);
        }
	}
	
	
	private void ParseServerEnterData(IDictionary dataDic)
	{
		//bet info
		IList iBetInfoList = (IList)dataDic["bet_info"];
		m_iBetVauleList = new int[iBetInfoList.Count];
		
		// Each bet_info entry is stored at its own bet_id, so IDs must be below the entry count;
		// an ID that never appears leaves 0 in its slot.
		foreach (IDictionary dic in iBetInfoList) {
			
			int iBetID = Convert.ToInt32(dic["bet_id"]);
			int iValue = Convert.ToInt32(dic["value"]);
			m_iBetVauleList[iBetID] = iValue;
		}
        // A bet index saved in GameData by an earlier spin takes precedence over the default of 0.
        if (GameData.Instance.TCBetIndex >= 0) {
            m_iNowBetID = GameData.Instance.TCBetIndex;
        } else {
            m_iNowBetID = 0; 
        }
			
		m_iMaxBetID = Convert.ToInt32(dataDic["max_bet_id"]);
		
		//paytable
		IList iPaytableList = (IList)dataDic["odds"];
		SevenSlotPaytable.SEVEN_SLOT_PAY_TALBE[] sPaytable = new SevenSlotPaytable.SEVEN_SLOT_PAY_TALBE[iPaytableList.Count];
		int i = 0;
		// Each odds row is read as [money, free spins, gems]; a row with no money gets type 2.
		foreach (IList dic in iPaytableList) {
			
			sPaytable[i].dOddsMoney = Convert.ToDouble(dic[0]);
            sPaytable[i].dOddsGem = Convert.ToDouble(dic[2]);
            sPaytable[i].iOddsFreeSpin = Convert.ToInt32(dic[1]);
			sPaytable[i].iType = (sPaytable[i].dOddsMoney > 0)?0:2;

			i++;
		}
		
		// m_iBetValue depends on m_iNowBetID, so the bet ID has to be set above before the base
		// odds are built.
		m_Paytable.InitAllOddsBase(sPaytable, m_iBetValue);




        if (dataDic.Contains("game_state"))
        {

            // Restores the pending win, odds ID, bet ID and reels, which Proccess replays through
            // Recover once setup ends. A positive money amount gives type 0; otherwise the gem
            // count is used with type 2.
            if (Convert.ToString(dataDic["game_state"]) == "recover")
            {
                m_bIsRecover = true;
                //win_amount
                IList iWinAmountList = (IList)dataDic["win_amount"];
                double iValue = Convert.ToDouble(iWinAmountList[0]);
                int iGem = Convert.ToInt32(iWinAmountList[2]);
                m_dWinValue = (iValue > 0) ? iValue : iGem;
                m_iWinType = (iValue > 0) ? 0 : 2;

                //中獎ID
                m_iWinOddsID = Convert.ToInt32(dataDic["prize"]);
                //當前押注ＩＤ
                m_iNowBetID = Convert.ToInt32(dataDic["bet_id"]);
                //結果
                IList iResultList = (IList)dataDic["spin_reels"];
                m_ResultAry = new int[iResultList.Count];

                for (i = 0; i < iResultList.Count; i++)
                {
                    m_ResultAry[i] = Convert.ToInt32(iResultList[i]);  
                }
            }
            // Makes Proccess open the double up screen once setup ends.
            if (Convert.ToString(dataDic["game_state"]) == "double_up")
            {
                m_bIsDoubleUp = true;
            }
        }
	}
	
	
    /// <summary>
    /// Error codes are only stored for WaitData to show; success stores -1 and sets the result flag
    /// after parsing, and a parse exception disconnects with 903.
    /// </summary>
    private void ReceivedTripleSevenSpin(object sender, EventArgs e){
        NetworkConnt.ReceiveDataArgs pra = e as NetworkConnt.ReceiveDataArgs;
        if (pra.m_iCode != 0) {
            m_iServerErrorCode = pra.m_iCode;
            Debug.Log("Triple Seven Received Error:CodeStatus:" + pra.m_iCode, Debug.PrintLevel.all);
            return;
        }
        m_iServerErrorCode = -1;
		IDictionary dataDic =  pra.m_Data;
        try {
            ParseServerSpinData(dataDic);
            m_IsReceivedSpinResult = true;
        }
        catch (Exception e1) {
            Debug.Log("stack:" + e1.StackTrace + "======Message:" + e1.Message, Debug.PrintLevel.all);
            NetworkConnt.Instance.SetDisconnect(ErrorType.CleintProtect, 903, string.Empty, string.Empty, string.Empty, true);
        }
		
	}
	
	
	private void ParseServerSpinData(IDictionary dataDic)
	{
		//結果
		IList iResultList = (IList)dataDic["spin_reels"];
		m_ResultAry = new int[iResultList.Count];
		
		for (int i = 0; i < iResultList.Count; i++) {
			m_ResultAry[i] = Convert.ToInt32(iResultList[i]);
			
		}
		
		//中獎ID
		m_iWinOddsID = Convert.ToInt32(dataDic["prize"]);
		
		//中獎金額
		IList iWinAmountList = (IList)dataDic["win_amount"];
        double dValue = Convert.ToDouble(iWinAmountList[0]);
        int iGem = Convert.ToInt32(iWinAmountList[2]);
        // Example: win_amount [0, x, 30] gives a win of 30 with type 2; [1500, x, 0] gives 1500
        // with type 0.
        m_dWinValue = (dValue > 0) ? dValue : iGem;
		m_iWinType = (dValue > 0) ? 0 : 2;
		
		//玩家金錢
		IDictionary iUserInfoDic = (IDictionary)dataDic["user_info"];
        // Balances come straight from the server before the result is shown; Collect later adds
        // the win to these same fields.
        PlayerData.Instance.m_dMoneyNum = Convert.ToDouble(iUserInfoDic["balance"]);
        PlayerData.Instance.m_iTicketBalance = Convert.ToInt32(iUserInfoDic["ticket"]);
		//優惠券
		m_CouponList.Clear();
		// Any coupon sets m_HaveWinEffect, so ShowWinEffect takes the big win step even for odds
		// IDs above 2, waiting the last m_fWinEffectWait.
		m_HaveWinEffect = false;
		if (dataDic["coupon"] != null) {
			IList iCounpList = (IList)dataDic["coupon"];
			foreach (IDictionary dic in iCounpList) {
				CouponInfo info = new CouponInfo();
				if (dic["id"] != null) {
					info.strCouponID = dic["id"].ToString();
				}
				if (dic["limited_times"] != null) {
					info.iCouponLimited = Convert.ToInt32(dic["limited_times"]);
				}
				info.dCouponAmount = Convert.ToDouble(dic["amount"]);
				info.iType = Convert.ToInt32(dic["type"]);
                m_CouponList.Add(info);
                m_HaveWinEffect = true;
			}
		}
	}
	#endregion
   
    #region Double Up
    public LuckyWheelNewBtn m_DoubleUpBtn;
    public UIButton m_CollectBtn;
    public UIButton m_SpinBtn;
    private bool m_bIsDoubleUp = false;
    private bool m_bIsRecover = false;
    public int m_recoverWinScore = 0;
    public bool m_isRecover = false;
    /// <summary>
    /// True shows Collect and Double Up and hides Spin; false does the opposite. The double up
    /// clickable state is rewritten only when init is set or it differs.
    /// </summary>
    private void btnSetClickEnable(bool isCanClick, bool isInit = false)
    {
		if(isInit ||m_DoubleUpBtn.getClickable() != isCanClick)
        	m_DoubleUpBtn.setClickable(isCanClick);
        m_CollectBtn.gameObject.SetActive(isCanClick);
        m_SpinBtn.gameObject.SetActive(!isCanClick);
		m_DoubleUpBtn.gameObject.SetActive (isCanClick);
    }
	/// <summary>
	/// Credits the win locally by type (0 to money, any other to tickets), refreshes the bar 1.4 s
	/// later after the fly effect, returns to WaitSpin and reports the reward for m_strGameName.
	/// </summary>
	public void OnClickCollectHandle()
	{
		TurnoffBingoItem();
		UpdateWinLabel(0, m_iWinType);
		PlayFlyEffect(m_iWinType);
		if (m_iWinType == 0)
		{
            PlayerData.Instance.m_dMoneyNum += m_dWinValue;
		}
		else
		{
            PlayerData.Instance.m_iTicketBalance += (int)m_dWinValue;
		}
		DelayFunction(1.4f, "UpdateMoney");

        btnSetClickEnable(false, false);
        InitCanSpin();
        NetworkConnt.Instance.SendTicketGameReward(m_strGameName);
    }

    /// <summary>
    /// Opens the double up screen for the ticket manager's game key and waits for its exit event;
    /// music stops and the win label reads 0.
    /// </summary>
    public void OnClickDoubleUpHandle()
    {
        
        TicketGameManager.Instance.HideLoadingCircle();
        
        TicketGameManager.Instance.CreateTicketDoubleUpScreen(TicketGameManager.Instance.m_GameKey);
        TicketDoubleCore.Instance.DoubleUpExitEvt += DoubleUpCloseHandler;
        
		m_BgmMgr.StopBgmAll ();
		m_WinLabel.text = "0";
    }
    /// <summary>
    /// Leaving double up returns to WaitSpin with a 0.25 s idle delay and the Collect and Double Up
    /// buttons hidden.
    /// </summary>
    public virtual void DoubleUpCloseHandler() {
        TicketDoubleCore.Instance.DoubleUpExitEvt -= DoubleUpCloseHandler;
        m_fWaitToIdelTime = 0.25f;
        btnSetClickEnable(false, false);
		InitCanSpin();
        TicketGameManager.Instance.ExitDoubleGame();
    }
    #endregion
    [SerializeField]
    private string m_strGameName = "SuperSeven";
    /// <summary>
    /// Sets the win icon for the restored type, snaps each wheel to its stored symbol, refreshes
    /// bet label and paytable, then jumps to ShowBingo so the restored win plays as if just spun.
    /// </summary>
    private void Recover()
    {
        NGUISpriteChange js = m_WinGem.GetComponent<NGUISpriteChange>();
        if (js != null)
        {
            if (m_iWinType == 2)
            {
                js.ChangeSprite(0);
            }
            else
            {
                js.ChangeSprite(1);
            }
        }
        else
        {
            m_WinGem.SetActive(false);
        }

        // Result index i addresses wheel i, so the restored array must not be longer than
        // m_Wheels. Symbols 1 to 6 each map to a fixed angle triple; any other ID leaves that
        // wheel unchanged.
        for (int i = 0; i < m_ResultAry.Length; i++)
        {
            switch (m_ResultAry[i])
            {
                case 1:
                    //angle 0 0 0
                    m_WheelModel.m_Wheels[i].ChangeInitSymbolByID(0, 0, 0);
                    break;
                case 2:
                    //angle 0 300 0
                    m_WheelModel.m_Wheels[i].ChangeInitSymbolByID(300, 0, 0);
                    break;
                case 3:
                    //angle 180 300 180
                    m_WheelModel.m_Wheels[i].ChangeInitSymbolByID(300, 180, 180);
                    break;
                case 4:
                    //angle 180 0 180
                    m_WheelModel.m_Wheels[i].ChangeInitSymbolByID(0, 180, 180);
                    break;
                case 5:
                    //angle 180 60 180
                    m_WheelModel.m_Wheels[i].ChangeInitSymbolByID(60, 180, 180);
                    break;
                case 6:
                    //angle 0 60 0
                    m_WheelModel.m_Wheels[i].ChangeInitSymbolByID(60, 0, 0);
                    break;
            }
        }
        UpdateBetLabel();
        UpdatePaytable();
        ChangeStatus(State.ShowBingo);
        // Buttons stay disabled until Collect or Double Up leads back to WaitSpin.
        m_bBtnEnable = false;
    }
}

/*
 * Runs a bonus round as a per-frame state machine. Server replies arrive through a network event,
 * fill the round's fields and raise one-shot flags, and the SUSPEND state polls those flags to
 * choose the next state. The round picks the first scatter location automatically, then runs a
 * card pick with its tween, then a series of free spins. Each spin's reels stop on server-sent
 * symbols, and its line wins are shown in up to two passes. Timed pauses go through Delay, which
 * parks the machine in DELAY and later resumes at a stored state. A share panel ends the round;
 * its callback closes the round, restores panel positions and stops the music.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class AladdinFeverCore : FeverGameBase
{
    /// <summary>
    /// 暫時性的物件
    /// </summary>
    public GameObject __________;

    /// <summary>
    /// GameReset sets this panel's depth to 75, and READY_TO_START_FREESPIN sets it to 30. Both
    /// writes are skipped when no panel is assigned, which the bool conversion of the Unity object
    /// checks.
    /// </summary>
    public UIPanel m_FeverUIPanel ;

    /// <summary>
    /// Places scatter symbols on the main reels, receives the server reel strips and exposes the
    /// effect controller. Nothing in this class assigns it, so it must be set from outside before
    /// those calls run.
    /// </summary>
    public MainGameHostPlus m_Host = null;
    public IMainGameHost m_IMainGameHost = null;
    
    public AladdinScatterBoxManager m_AladdinScatterBoxManager;
    public AladdinScatterCardManager m_AladdinScatterCardManager;

    public AladdinCardTweenCtrl m_AladdinCardTweenCtrl;
    public AladdinFreeSpinManager m_AladdinFreeSpinManager;
    public UILabelPlus m_TotalwinLabel;
    public UILabelPlus m_FeverSpinTimesLabel;
    public GameObject m_ScatterThreeChooseOneObj;
    public GameObject m_ScatterNineChooseOneObj;
    public GameObject m_ScatterNineChooseOneTweenEffectObj;
    public GameObject m_ScatterPlayingObj;
    public GameObject m_FeverEndObj;
    public GameObject m_Panel03Obj;
    public GameObject m_Panel04Obj;
    public GameObject m_Panel05Obj;
    public GameObject m_Panel09GameSceneObj;

    // 給外部使用 
    public int FeverSymbolID = 2;

    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it is null before the first Start and after the
    /// object is destroyed.
    /// </summary>
    public static AladdinFeverCore Instance;

    /// <summary>
    /// GameProcess receives this state from Update on every frame. Only SetGameState writes it, so
    /// every transition goes through SwitchState.
    /// </summary>
    private GameState m_GameState = GameState.NONE;
    private bool m_bIsClientCheckFever = true;

    Timer m_Timer = new Timer();
    /// <summary>
    /// SwitchState resets this to 0 on every transition, and NextStep increments it.
    /// </summary>
    private int m_iSubGameState = 0;
    /// <summary>
    /// The state that DELAY switches to once m_fDelay seconds have passed on m_Timer. Only Delay
    /// writes this field and m_fDelay.
    /// </summary>
    private GameState m_NextGameState = GameState.NONE;
    private float m_fLastTime;
    private float m_fDelay = 0;
    private float m_fLastSyncMute = 0;
    //免費Spin數
    int m_iTotalSpinTimes = 10;
    public AladdinFeverBar m_AladdinFeverBar = null;
    //演奏捲軸
    public AudioManager m_FeverAudioManager;
    //測試模式
    private bool m_bIsTestMode = false;

    /// <summary>
    /// Backs IsEnding. EnterFeverGame sets it to false, and OnEndClose sets it to true just before
    /// switching to END.
    /// </summary>
    private bool n_bIsEnding;
    /// <summary>
    /// The SUSPEND case clears each of these five flags before acting on it, so each time a flag is
    /// set it causes exactly one transition.
    /// </summary>
    private bool m_bIsReadyToFever;
    private bool m_bIsReadyToClick;
    private bool m_bIsReceiveStep;
    private bool m_bIsReadyToFreeSpin;
    private bool m_bIsReadyToEnd;
    /// <summary>
    /// FirstLineWinHandler sets this when m_ChangeWheelAry contains a 1 and clears it again in the
    /// same call, after using it to choose the next state.
    /// </summary>
    private bool m_bIsHaveSpecialSymbolOnWheel;
    /// <summary>
    /// These two flags select which pass SHOWLINE shows. STOP raises the first, SHOWFEVER raises
    /// the second, and FinishShareCoupon reads them to resume whichever pass was waiting on the
    /// share effect.
    /// </summary>
    private bool m_bIsFirstLineWin;
    private bool m_bIsSecondLineWin;
    /// <summary>
    /// Scatter locations from the server. READY_TO_CLICK sends the first entry automatically.
    /// ShowMainWheelScatterSymbol maps each entry onto a reel, and ScatterBoxPressDarkSetData uses
    /// entries as indexes into the scatter object list.
    /// </summary>
    private int[] m_ScatterLocateAry;
    /// <summary>
    /// The server's STEP value. Values 1, 2 and 3 choose the branches in SUSPEND,
    /// READY_TO_SHOW_STEP and RECOVERY; any other value matches none of them.
    /// </summary>
    private int m_iFeverStage;
    /// <summary>
    /// READY_TO_SHOW_POKER and READY_TO_START_FREESPIN only change panels when this is -1.
    /// OnEndClose re-shows the scatter symbols only when it is neither -1 nor -2.
    /// </summary>
    private int m_iScatterValue;
    private int[] m_ScatterValueAry;
    private int m_iSymbolNumber;
    private int[] m_SymbolNumberAry;
    /// <summary>
    /// RESULT reads this to choose the next step: above 0 spins again, while 0 or below hides the
    /// bar and moves toward the end.
    /// </summary>
    private int m_iFreeSpinTimesLeft;
    private double m_fFirstWin;
    private double m_fSecondWin;
    /// <summary>
    /// Flat reel result holding five entries per reel. STOP uses it as the stop targets, and
    /// SetBingoLineArray transposes it to look up line symbols.
    /// </summary>
    private int[] m_OriginWheelAry;
    /// <summary>
    /// A 1 anywhere in this array makes FirstLineWinHandler take the special-symbol path. The free
    /// spin manager also receives it to swap symbols.
    /// </summary>
    private int[] m_ChangeWheelAry;
    /// <summary>
    /// Cumulative win. The first line pass shows this minus m_fSecondWin, and the second pass and
    /// RESULT show it whole.
    /// </summary>
    private double m_fTotalWin;
    private float m_fLineBet;
    private double m_fUnchooseValue;
    private int[] m_ShowLineIDArray;
    private int[,] m_ShowBingoArray;
    private bool m_isFakeWheelGetFinish;
    /// <summary>
    /// SHOWLINE reads entry 0 as the int[] of line IDs and entry 1 as the int[,] of per-line rows.
    /// These dictionaries start empty and are replaced by GetBingoLineArray, so both entries must
    /// be present whenever the reference is not null.
    /// </summary>
    private Dictionary<int, object> m_FirstWinLineAry = new Dictionary<int, object>();
    private Dictionary<int, object> m_SecondWinLineAry = new Dictionary<int, object>();
    private int m_iBetLineCount = 10;
    /// <summary>
    /// Stays -1 until SendCmdNextLevel records a pick. The stage-2 card data, the card tween and
    /// the clicked scatter box all index with it.
    /// </summary>
    private int m_iClickIndex = -1;
    /// <summary>
    /// Five reel columns, each null until ResolveFakeWheel fills it. CheckFakeWheelSetFinish pushes
    /// the whole map to the host.
    /// </summary>
    private short[][] m_iFakeWheelMap = new short[5][];

    /// <summary>
    /// Values of "fever_id" in a server reply. GetServerDataByKind uses them to choose a parser;
    /// any other value is ignored there.
    /// </summary>
    private enum FeverDataKind
    {
        NONE = -1,
        LEVEL = 2,
        RECOVER = 3,
        RESULT = 4,
        INIT_FEVER = 5,
    }

    /// <summary>
    /// Values of "key" in each entry of the "fever_map" list. The parsers switch on them, and
    /// entries with other keys are skipped.
    /// </summary>
    private enum FeverDataKey
    {
        None = -1,
        SCATTER_LOCATION = 0,
        STEP = 1,
        SCATTER_VALUE = 2,
        SCATTER_VALUE_ARRAY = 3,
        SYMBOL_NUMBER = 4,
        SYMBOL_NUMBER_ARRAY = 5,
        FREESPIN_TIMES = 6,
        TOTAL_FREESPIN_TIMES = 7,
        FIRST_WIN_SCORE = 8,
        SECOND_WIN_SCORE = 9,
        ORIGIN_WHEEL = 10,
        CHANGE_WHEEL = 11,
        FIREST_LINEWIN = 12,
        SECOND_LINEWINE = 13,
        TOTALWIN = 14,
        BET_LINE_COUNT = 15,
        LINE_BET = 16,
        UNCHOOSE_VALUE = 17,
        FAKE_WHEEL = 99
    }

    /// <summary>
    /// DELAY and SUSPEND are holding states. SwitchState runs a state's one-off entry work, while
    /// GameProcess handles the states that must be polled on every frame.
    /// </summary>
    private enum GameState
    {
        NONE = -1,
        INIT_STATE = 0,            //初始狀態
        RECOVERY = 1,              //CASE 斷線重連

        READY_TO_START_FEVER = 2,
        READY_TO_CLICK = 3,
        READY_TO_SHOW_STEP = 4,
        READY_TO_SHOW_POKER = 5,
        READY_TO_SHOW_FREESPIN_TWEEN_ANIM = 6,
        READY_TO_START_FREESPIN = 7,
        START_FREE_SPIN = 8,
        STOP = 9,
        SHOWFEVER = 10,
        SHOWLINE = 11,
        RESULT = 12,
        READY_TO_END = 13,
        FEVER_NOWIN_TO_END = 14,
        END = 15,

        DELAY = 100,
        SUSPEND = 200,
    }

    public override bool IsEnding
    {
        get { return n_bIsEnding; }
    }

    /// <summary>
    /// Stays true because nothing in this class reassigns the field.
    /// </summary>
    public override bool IsClientCheckFever
    {
        get { return m_bIsClientCheckFever; }
    }

    /// <summary>
    /// Subscribes the reply handler and the share-effect handler on every call. END and OnDestroy
    /// remove both, so entering again before either has run would subscribe them twice.
    /// </summary>
    public override void EnterFeverGame(IDictionary dataDic)
    {
        Debug.Log("ENTER_FEVER_GAME",Debug.PrintLevel.all);
        n_bIsEnding = false;
        this.gameObject.SetActive(true);
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += ReceiveFeverNextLevelDelegate;
        //蓋過primary,先手動停掉再換音樂
        MainGameAudioManager.Instance.StopFreeSpinMusic();
        m_FeverAudioManager.ResetMusicState();
        // Zeroed first so a fresh round starts from nothing, while recovery data read just below
        // can still overwrite it.
        m_fTotalWin = 0;

        if (!m_bIsTestMode)
        {
            // A non-empty dataDic is treated as recovery data. Its "fever_map" fills the fields,
            // and RECOVERY chooses where to resume. Otherwise the first level is requested with
            // -1, and any reply is handled by ReceiveFeverNextLevelDelegate.
            if (dataDic != null && dataDic.Count > 0)
            {
                RecoverGame(dataDic);
                SwitchState(GameState.RECOVERY);
            }
            else
            {
                FeverSendNextLevel(-1);
            }
        }
        else
        {
            // Test mode only fills the scatter locations; INIT_STATE then resets the board and
            // waits in SUSPEND.
            FakeServerSendDataBack();
            m_GameState = GameState.INIT_STATE;
        }

        EffectManager.FinishPlayEffectEvent += onFinishShareCoupon;
    }

    /// <summary>
    /// Builds a new 25-element array in five groups of five on every call, and returns it
    /// regardless of the round's state.
    /// </summary>
    public override int[] GetClientAssignFeverData()
    {
        int[] nFeverData = new int[]
        {
            1, 10, 2, 12, 1,
            1, 10, 11, 12, 1,
            1, 10, 2, 12, 1,
            1, 10, 11, 12, 1,
            1, 10, 2, 12, 1,
        };

        return nFeverData;
    }

    /// <summary>
    /// Returns true for any input, including null, without reading it.
    /// </summary>
    public override bool CheckClientHaveFever(int[] nResultAry)
    {
        return true;
    }

    void Awake()
    {    
  
    }

    // Use this for initialization
    void Start()
    {
        Instance = this;
        FeverStageObjReset();
        m_FeverEndObj.SetActive(false);
    }



    /// <summary>
    /// Update is the only caller of GameProcess, so polled states advance once per frame and only
    /// while this component is active.
    /// </summary>
    void Update()
    {
        GameProcess(m_GameState);
    }

    /// <summary>
    /// Removing a delegate that is not subscribed does nothing in C#, so running this after END has
    /// already unsubscribed the handlers has no further effect.
    /// </summary>
    void OnDestroy()
    {
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
        EffectManager.FinishPlayEffectEvent -= onFinishShareCoupon;
        Instance = null;
        this.gameObject.SetActive(false);
    }

    //=============================================   狀態處理區
    void GameProcess(GameState mState)
    {
        switch (mState)
        {
            case GameState.NONE:
                break;
//=============================================  初始與 Suspend	

            case GameState.INIT_STATE:            //INIT
                // This state is reached after an INIT_FEVER reply whose handler has already set
                // m_bIsReadyToFever, so the first SUSPEND poll after the reset starts the round.
                GameReset();
                SwitchState(GameState.SUSPEND);
                break;

//=============================================   TURN PROCESS 

            case GameState.STOP:
                // Waits frame by frame until every reel has stopped, then starts the first line
                // pass after one second.
                if (!m_WheelControl.IsAllStop()) return;
                m_bIsFirstLineWin = true;
                m_bIsSecondLineWin = false;
                Delay(1.0f, GameState.SHOWLINE); 
                break;

            case GameState.END:
                break;
//=============================================  延遲
            case GameState.DELAY:
                // Once m_Timer reports that m_fDelay has passed, the stored state is entered and
                // the timer is cleared for the next Delay.
                if (m_Timer.IsAbove(m_fDelay, true))
                {
                    SwitchState(m_NextGameState);
                    m_Timer.Reset();
                }

         
                break;

//=============================================  中途延遲

            case GameState.SUSPEND:
                // The flags are checked in order within one pass. READY_TO_START_FEVER sets
                // m_bIsReadyToClick during its own SwitchState, so the click check below fires in
                // the same frame and the first scatter is requested with no frame in between.
                if (m_bIsReadyToFever)
                {
                    m_bIsReadyToFever = false;
                    SwitchState(GameState.READY_TO_START_FEVER);
                }

                if (m_bIsReadyToClick)
                {
                    m_bIsReadyToClick = false;
                    SwitchState(GameState.READY_TO_CLICK);
                }

                if (m_bIsReceiveStep)
                {
                    m_bIsReceiveStep=false;
             
                    if (m_iFeverStage == 1)         //狀態達到1
                    {
                        SwitchState(GameState.READY_TO_SHOW_STEP);     
                    }

                    // Stage 2 hands the recorded pick and the server symbol to the card manager
                    // before the step is shown.
                    if (m_iFeverStage == 2)         //狀態達到2
                    {
                        m_AladdinScatterCardManager.OnScatterCardClickSetData(m_iClickIndex, m_iSymbolNumber);
                        SwitchState(GameState.READY_TO_SHOW_STEP);
                    }

                    if (m_iFeverStage == 3)         //狀態達到3
                    {
                        SwitchState(GameState.READY_TO_SHOW_STEP);
                    }           

                }

                // Set by READY_TO_START_FREESPIN. The first spin starts one second after this flag
                // is seen.
                if (m_bIsReadyToFreeSpin)
                {
                    m_bIsReadyToFreeSpin = false;

                    Delay(1.0f, GameState.START_FREE_SPIN);
                }

                if (m_bIsReadyToEnd)
                {
                    m_bIsReadyToEnd = false;
                    OnEndClose();
                }

                break;
        }

    }

    void SwitchState(GameState mState)
    {
        SwitchState(mState, true);
    }

    /// <summary>
    /// Records the state and resets the sub-state before running the entry work. That work may call
    /// SwitchState or Delay again, and the innermost call decides the state that remains. For
    /// example, entering READY_TO_START_FEVER sets the click flag and then leaves the machine in
    /// SUSPEND.
    /// </summary>
    void SwitchState(GameState mState, bool bSyncMusic)
    {
        if (bSyncMusic)
        {
        }

        SetGameState(mState);

        m_iSubGameState = 0;

        switch (mState)
        {    
            case GameState.READY_TO_START_FEVER:
                m_bIsReadyToClick = true;

                SwitchState(GameState.SUSPEND);
                break;

            case GameState.READY_TO_CLICK:
                // Always sends the first scatter location. With an empty array it only logs, and
                // the machine waits in SUSPEND without a request.
                if (m_ScatterLocateAry.Length > 0)
                {
                    SendCmdNextLevel(m_ScatterLocateAry[0]);
                }
                else
                {
                    Debug.LogError(" jump Step 1 Error , Something Wrong !!!!!!");
                }

                SwitchState(GameState.SUSPEND);
                break;
            case GameState.READY_TO_SHOW_STEP:

                // Stage 1 plays two sounds and shows the card panel two seconds later.
                if (m_iFeverStage == 1)
                {
                    
                    m_FeverAudioManager.PlaySound(2);//取得hit1~5音效
                    m_FeverAudioManager.PlaySound(9);//scatter樣式1
                    Delay(2.0f, GameState.READY_TO_SHOW_POKER);
                    
                }

                if (m_iFeverStage == 2)
                {
                    m_AladdinScatterCardManager.ReceiveScatterCardPressDarkValue(m_SymbolNumberAry);
                    Delay(2.0f, GameState.READY_TO_SHOW_FREESPIN_TWEEN_ANIM);    
                }

                // Stage 3 is a spin result, so the reels are told to stop at once on
                // m_OriginWheelAry.
                if (m_iFeverStage == 3)
                {
                    SwitchState(GameState.STOP);
                }

                break;

             case GameState.READY_TO_SHOW_POKER:

                // When the scatter value is not -1, this state changes no panels and goes straight
                // back to SUSPEND to wait for the pick.
                if (m_iScatterValue == -1)
                {
                    ShowMainWheelScatterSymbol();

                    //演奏捲軸
                    m_FeverAudioManager.SetMusicState(1);

                    // 大廳轉盤 放置位子要不給走
                    if(GameData.Instance.IsTournament){
                        m_AladdinCardTweenCtrl.ChangeUIPositionForTournament();
                    }

                    m_ScatterThreeChooseOneObj.SetActive(false);
                    m_AladdinScatterCardManager.TweenAlphaReset();
                    m_ScatterNineChooseOneObj.SetActive(true);

                    m_ScatterNineChooseOneTweenEffectObj.SetActive(false);
                    m_ScatterPlayingObj.SetActive(false);

                    m_AladdinFreeSpinManager.m_FreeSpinsBackgroundObj.SetActive(true);
                    m_AladdinFreeSpinManager.m_TweenAlphaBackgroundReset();
                }

                SwitchState(GameState.SUSPEND);
                break;

            // In a tournament the sub win is zeroed here, after the card row is repositioned, and
            // the card tween then plays with the recorded pick.
            case GameState.READY_TO_SHOW_FREESPIN_TWEEN_ANIM:

                // 大廳轉盤 更改座標位置
                if (GameData.Instance.IsTournament)
                {
                    m_AladdinCardTweenCtrl.ChangePokerTweenPositionForTournamnet(m_SymbolNumberAry);
                    SetTourSubWinScoreToZero();//捲動效果會有延遲 移到整排對完在清0
                }
                
                m_AladdinCardTweenCtrl.ReceiveScatterCardTweenEffectValue(m_SymbolNumberAry, m_iClickIndex);
                m_FeverAudioManager.PlaySound(6); //增加魔神出現警告灯
                Delay(1.5f, GameState.READY_TO_START_FREESPIN);

                break;

            case GameState.READY_TO_START_FREESPIN:

                //層級設定 (優先設定)
                SetFeverSpinPanelDepth();
                SetFeverSpinZPosition();

                if (m_iScatterValue == -1)
                {
                    // Polls every 0.1 s for resolved reel strips. If they arrived before this
                    // state, the first call at 0 s pushes them and cancels the polling.
                    InvokeRepeating("CheckFakeWheelSetFinish", 0f, 0.1f);
                    m_ScatterThreeChooseOneObj.SetActive(false);
                    m_AladdinScatterCardManager.TweenAlphaDisappear();



                    m_FeverAudioManager.PlaySound(7);//增加scatter描繪背景音樂

                    //演奏捲軸
                    m_FeverAudioManager.SetMusicState(2);

                    m_ScatterPlayingObj.SetActive(true);

                    m_AladdinFreeSpinManager.TweenAlphaReset();
                    // The sprite index is the symbol number minus 10; a symbol of 12 gives sprite
                    // 2.
                    m_AladdinFreeSpinManager.m_SpCardSymbol.ChangeSprite(m_iSymbolNumber - 10);

                    m_bIsReadyToFreeSpin = true;
                }
                else
                {
                    Debug.LogError("Fever Spin Start ERROR");
                }

                // The bar is filled only the first time it is shown; START_FREE_SPIN refreshes the
                // text before every spin. With 7 spins left of 10 it reads "7/10".
                if (!m_AladdinFeverBar.IsDisplay)
                {
                    m_AladdinFeverBar.SetContent(m_iFreeSpinTimesLeft.ToString() + "/" + m_iTotalSpinTimes.ToString());
                    m_AladdinFeverBar.Display(true);
                }

                // 大廳轉盤 放置數字要不給走
                if (GameData.Instance.IsTournament) 
                {
                    OpenTourSubWinObj(true);
                    SetWinNum(m_fTotalWin);
                }
                else
                {
                    OpenTourSubWinObj(false);
                    SetWinNum(m_fTotalWin);
                }

                SwitchState(GameState.SUSPEND);

                break;

            // The reels start spinning before the result is requested with -1. The reply comes
            // back as stage 3 and leads through READY_TO_SHOW_STEP to STOP.
            case GameState.START_FREE_SPIN:

                m_AladdinFeverBar.SetContent(m_iFreeSpinTimesLeft.ToString() + "/" + m_iTotalSpinTimes.ToString());
                m_WheelControl.SpinAll(WheelController.SpinSpeed.Fast, Wheel.RotateDirection.Down);
                FeverSendNextLevel(-1);
                SwitchState(GameState.SUSPEND);
                break;
          
            case GameState.STOP:           
                Debug.Log("STOP",Debug.PrintLevel.all);
                m_WheelControl.StopAll(m_OriginWheelAry, WheelController.StopMode.Faster);
                break;
            
            // Freezes the first pass at total minus second win, then swaps in the free spin
            // symbols. Setting the second flag makes the SHOWLINE three seconds later show the
            // second pass, because FirstLineWinHandler already cleared the first flag.
            case GameState.SHOWFEVER:
                Debug.Log("SHOWFEVER", Debug.PrintLevel.all);
                StopShowFirstWinBingo();
                m_FeverAudioManager.PlaySound(12);//改變scatter音效
                m_AladdinFreeSpinManager.ChangeFreeSpinSymbolAndShow(m_ChangeWheelAry, m_iSymbolNumber, m_OriginWheelAry);
                m_bIsSecondLineWin = true;

                m_AladdinFreeSpinManager.m_DarkBlockScreenObj.gameObject.SetActive(true);
                Delay(3.0f, GameState.SHOWLINE);
                break;

            case GameState.SHOWLINE:

                Debug.Log("SHOWLINE",Debug.PrintLevel.all);

                if (m_bIsFirstLineWin)
                {
                    SetWinType(0);
                    if (m_FirstWinLineAry != null)
                    {
                        // Both entries are cast with as, so an entry of the wrong type becomes
                        // null rather than throwing.
                        m_ShowLineIDArray = m_FirstWinLineAry[0] as int[];
                        m_ShowBingoArray = m_FirstWinLineAry[1] as int[,];

                        SetBingoLineArray(m_ShowLineIDArray, m_ShowBingoArray);

                        // The first pass shows only the part of the win not earned in the second
                        // pass. With a total of 150 and a second win of 60 it shows 90. The win
                        // number is not updated here, because StopShowFirstWinBingo updates it
                        // later.
                        double dFirstLineScore = m_fTotalWin - m_fSecondWin;
                        SetWinNum(dFirstLineScore, false);
                        ShowBingoAndWinNum(dFirstLineScore);

                        // 押線顯示設定
                        int k = 0;
                        int u = 0;
                        int j = 0;
                        int[,] iShowBingoArray = new int[50, 5];

                        for (k = 0; k < 50; k++)
                        {
                            if (j < m_ShowLineIDArray.Length && m_ShowLineIDArray[j] == k)
                            {
                                for (u = 0; u < 5; u++)
                                {
                                    iShowBingoArray[k, u] = m_ShowBingoArray[k, u];
                                }
                                j++;
                            }
                            else
                            {
                                for (u = 0; u < 5; u++)
                                {
                                    iShowBingoArray[k, u] = -1;
                                }
                            }

                        }

                        // 押線顯示設定 - 設置顯示的線
                        int iAwardFrameMatchCount = m_ShowLineIDArray.Length;
                        GetLineShowArray(iAwardFrameMatchCount, iShowBingoArray);
                    }

                    // When a normal-or-higher win is showing, the handler is left to
                    // FinishShareCoupon, which calls it while m_bIsFirstLineWin is still set.
                    if (!CheckIsNormalWinAbove())
                    {
                        FirstLineWinHandler();
                    }
                }

                if (m_bIsSecondLineWin)
                {
                    SetWinType(0);

                    if (m_SecondWinLineAry != null)
                    {
                        m_ShowLineIDArray = m_SecondWinLineAry[0] as int[];
                        m_ShowBingoArray = m_SecondWinLineAry[1] as int[,];

                        SetBingoLineArray(m_ShowLineIDArray, m_ShowBingoArray);
                        SetWinNum(m_fTotalWin, false);
                        ShowBingoAndWinNum(m_fTotalWin);


                        // 押線顯示設定
                        int k = 0;
                        int u = 0;
                        int j = 0;
                        int[,] iShowBingoArray = new int[50, 5];

                        for (k = 0; k < 50; k++)
                        {
                            if (j < m_ShowLineIDArray.Length && m_ShowLineIDArray[j] == k)
                            {
                                for (u = 0; u < 5; u++)
                                {
                                    iShowBingoArray[k, u] = m_ShowBingoArray[k, u];
                                }
                                j++;
                            }
                            else
                            {
                                for (u = 0; u < 5; u++)
                                {
                                    iShowBingoArray[k, u] = -1;
                                }
                            }

                        }

                        // 押線顯示設定 - 設置顯示的線
                        int iAwardFrameMatchCount = 50; // do the reset to 50 this time, reference to old type aladdin
                        GetLineShowArray(iAwardFrameMatchCount, iShowBingoArray);

                        // The same deferral applies here: FinishShareCoupon calls
                        // SecondLineWinHandler, which repeats these three steps.
                        if (!CheckIsNormalWinAbove())
                        {
                            Delay(4f, GameState.RESULT);
                            m_bIsSecondLineWin = false;
                            m_AladdinFreeSpinManager.ChangeMainWheelSymbolAndShow(m_ChangeWheelAry, m_iSymbolNumber);
                        }
                    }
                    else
                    {
                        // With no second-pass line data, the result follows after a shorter 2.5 s
                        // and the main reels are still restored.
                        Delay(2.5f, GameState.RESULT);
                        m_bIsSecondLineWin = false;
                        m_AladdinFreeSpinManager.ChangeMainWheelSymbolAndShow(m_ChangeWheelAry, m_iSymbolNumber);
                    }

                }

                break;

            // Clears the line display and shows the full total. The bar is hidden once no spins
            // are left, and the round either spins again or moves toward its end.
            case GameState.RESULT:
                Debug.Log("RESULT", Debug.PrintLevel.all);
                StopShowBingo();
                m_AladdinFreeSpinManager.DisableFreeSpinSymbol();
                m_AladdinFreeSpinManager.m_DarkBlockScreenObj.gameObject.SetActive(false);
                
                    if (m_iFreeSpinTimesLeft <=0)
                    {
                        m_AladdinFeverBar.Display(false);
                    }

                if (m_iFreeSpinTimesLeft > 0)
                {
                    SwitchState(GameState.START_FREE_SPIN);
                }
                else
                {
                    m_AladdinFreeSpinManager.m_TweenAlphaBackgroundDisappear();
                    SwitchState(GameState.READY_TO_END);
                }

                break;

           
  
            
            // The state stays at READY_TO_END until the share panel's callback runs OnEndClose,
            // because GameProcess has no case for it.
            case GameState.READY_TO_END:
                Debug.Log("READY_TO_END", Debug.PrintLevel.all);

                NewAwardProcessData.ShareAwardArgs AwardData = new NewAwardProcessData.ShareAwardArgs();
                AwardData.dWinNum = m_fTotalWin;
                AwardData.callback = new EffectManager.CloseSharePanelCallback(OnEndClose);
                MainGameAgent.Instance.getMainGameHostInstance().OpenShareAwardPanel(AwardData);

                FeverStageObjReset();

                //演奏捲軸
                m_FeverAudioManager.SetMusicState(3);

                break;

            // Closes the round directly, without a share panel.
            case GameState.FEVER_NOWIN_TO_END:
                OnEndClose();
                break;

            case GameState.END:
                Debug.Log("END",Debug.PrintLevel.all);
                m_FeverAudioManager.StopMusic();
                m_FeverAudioManager.GetComponent<AudioSource>().clip = null;
                m_AladdinFreeSpinManager.TweenAlphaDisappear();
                // The handlers are removed here so no further replies or effect events reach a
                // finished round.
                NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
                EffectManager.FinishPlayEffectEvent -= onFinishShareCoupon;
                break;

//=============================================   抓 SERVER 資料發動
            case GameState.RECOVERY:           
                Debug.Log("RECOVERY", Debug.PrintLevel.all);
                GameReset();
                if (m_iFeverStage == 1)
                {
                    SwitchState(GameState.READY_TO_START_FEVER); 
                }
                else if (m_iFeverStage == 2)
                {
                    SwitchState(GameState.READY_TO_SHOW_POKER);
                }
                else if (m_iFeverStage == 3)
                {

                    // Stage 3 restores the panels and win display that the skipped states would
                    // have shown, then joins the normal path at READY_TO_START_FREESPIN.
                    m_ScatterPlayingObj.SetActive(true);
                    
                    m_AladdinFreeSpinManager.m_FreeSpinsBackgroundObj.SetActive(true);
                    m_AladdinFreeSpinManager.m_TweenAlphaBackgroundReset();
                    // 大廳轉盤 放置位子要不給走
                    if (GameData.Instance.IsTournament)
                    {
                        m_AladdinCardTweenCtrl.ChangeUIPositionForTournament();
                        OpenTourSubWinObj(true);
                        SetWinNum(m_fTotalWin);
                    }
                    else
                    {
                        OpenTourSubWinObj(false);
                        SetWinNum(m_fTotalWin);
                    }

                    SwitchState(GameState.READY_TO_START_FREESPIN);
                }
                else
                {
                    
                }
                


                break;

            case GameState.DELAY:
                break;
        }
    }

    /// <summary>
    /// Chooses the next state and its delay. SHOWFEVER is chosen only when the changed reels hold a
    /// 1 and second-pass lines exist; every other case goes to RESULT. The wait is 2.2 s when
    /// first-pass lines were shown and 1 s otherwise. A special symbol with both line sets gives
    /// 2.2 s to SHOWFEVER, while no special symbol and null first lines gives 1 s to RESULT.
    /// </summary>
    void FirstLineWinHandler()
    {
        m_bIsFirstLineWin = false;

        for (int i = 0; i < m_ChangeWheelAry.Length; i++)
        {
            if (m_ChangeWheelAry[i] == 1)
            {
                m_bIsHaveSpecialSymbolOnWheel = true;
            }
        }

        if (m_bIsHaveSpecialSymbolOnWheel)
        {
            m_bIsHaveSpecialSymbolOnWheel = false;

            if (m_FirstWinLineAry != null)
            {
                if (m_SecondWinLineAry != null)
                {
                    Delay(2.2f, GameState.SHOWFEVER);
                }
                else
                {
                    Delay(2.2f, GameState.RESULT);
                }
            }
            else
            {
                if (m_SecondWinLineAry != null)
                {
                    Delay(1.0f, GameState.SHOWFEVER);
                }
                else
                {
                    Delay(1.0f, GameState.RESULT);
                }
            }
        }
        else
        {
            if (m_FirstWinLineAry != null)
            {
                Delay(2.2f, GameState.RESULT);
            }
            else
            {
                Delay(1.0f, GameState.RESULT);
            }
        }
    }

    /// <summary>
    /// Repeats the non-deferred ending of the second SHOWLINE pass: result after 4 s, flag cleared,
    /// main reels restored.
    /// </summary>
    void SecondLineWinHandler()
    {
        Delay(4f, GameState.RESULT);
        m_bIsSecondLineWin = false;
        m_AladdinFreeSpinManager.ChangeMainWheelSymbolAndShow(m_ChangeWheelAry, m_iSymbolNumber);
    }

    /// <summary>
    /// After the base handling, resumes fever music on a big win and then continues whichever line
    /// pass was waiting. If neither flag is set, no state changes.
    /// </summary>
    public override void FinishShareCoupon()
    {
        base.FinishShareCoupon();
        if (GameData.Instance.IsWinTypeAbove(GameData.WIN_TYPE.BigWin)) //打開之後 倍率判斷已完成
            m_FeverAudioManager.PlayMusic();

        if (m_bIsFirstLineWin)
        {
            FirstLineWinHandler();
        }
        else if (m_bIsSecondLineWin)
        {
            SecondLineWinHandler();
        }
    }

    void SetGameState(GameState n)
    {
        m_GameState = n;
    }

    void NextStep()
    {
        m_iSubGameState++;
    }

    /// <summary>
    /// Delay(2.0f, GameState.READY_TO_SHOW_POKER) leaves the machine in DELAY, and about two
    /// seconds later GameProcess enters READY_TO_SHOW_POKER. Calling Delay again before then
    /// replaces the target and restarts the timer.
    /// </summary>
    void Delay(float fTime, GameState n_NextState)
    {
        m_NextGameState = n_NextState;
        m_fDelay = fTime;
        m_Timer.Reset();
        SwitchState(GameState.DELAY, false);
    }

    /// <summary>
    /// Scales the end message from 0.01 up to full size over 0.5 s with an overshoot ease.
    /// </summary>
    void FeverEndMsg()
    {
        m_FeverAudioManager.SetMusicState(3);
        Vector3 vEnd = new Vector3(1.0f, 1.0f, 1.0f);

        m_FeverEndObj.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        TweenScale mTween = TweenScale.Begin(m_FeverEndObj, 0.5f, vEnd);
        mTween.method = UITweener.Method.EaseOutBack;

    }

    /// <summary>
    /// Shrinks the message back over 0.8 s. The tween then calls OnEndClose by name on this object,
    /// so renaming that method breaks the callback without a compile error.
    /// </summary>
    void OnMsgEndClick()
    {
        Vector3 vEnd = new Vector3(0.01f, 0.01f, 0.01f);

        m_FeverEndObj.transform.localScale = Vector3.one;
        TweenScale mTween = TweenScale.Begin(m_FeverEndObj, 0.8f, vEnd);
        mTween.method = UITweener.Method.EaseInBack;
        mTween.callWhenFinished = "OnEndClose";
        mTween.eventReceiver = this.gameObject;
        m_FeverAudioManager.PlaySound(15);
        GameReset();
        FeverStageObjReset();
    }

    /// <summary>
    /// Several paths arrive here: the SUSPEND end flag, FEVER_NOWIN_TO_END, the share panel
    /// callback and the end tween. When the scatter value is neither -1 nor -2, the board is reset
    /// and the scatter symbols are put back on the main reels before the panels return to their
    /// normal Z.
    /// </summary>
    void OnEndClose()
    {
        if (GameData.Instance.IsTournament)
        {
            SetTourSubWinScoreToZero();
            OpenTourSubWinObj(false);
        }

        m_FeverEndObj.SetActive(false);

        if (m_iScatterValue != -1 && m_iScatterValue != -2)
        {
            GameReset();
            FeverStageObjReset();
            ShowMainWheelScatterSymbol();
        }

        ResetFeverSpinZPosition();


        n_bIsEnding = true;        
        
        SwitchState(GameState.END);
    }

    /// <summary>
    /// Maps each location's remainder mod 3 to a symbol index: 0 gives 3, 1 gives 2, and 2 gives 1.
    /// The i-th location goes to reel 2i. Locations {1,7,13} all give 2 and land on reels 0, 2 and
    /// 4. Any non-negative location yields 1 to 3.
    /// </summary>
    void ShowMainWheelScatterSymbol()
    {
        int iWheelIndex = 0;

        if (m_ScatterLocateAry != null)
        {
            for (int i = 0; i < m_ScatterLocateAry.Length; i++)
            {
                int iChangeScatterIndex = m_ScatterLocateAry[i] % 3;
                iChangeScatterIndex = Mathf.Abs(iChangeScatterIndex - 2) + 1;

                if (iChangeScatterIndex > 0)
                {
                    m_Host.ShowSymbolByWheelIndex(iWheelIndex, iChangeScatterIndex);
                }

                iWheelIndex += 2;
            }

            
        }
    }


    void StopShowBingo()
    {
        SetWinNum(m_fTotalWin);
        m_AwardControl.StopAwardDisplaySequence();
        m_Host.EffectController.activeGarbageWin(false);
    }

    /// <summary>
    /// Shows the first-pass amount, total minus second win, and stops the line sequence.
    /// </summary>
    void StopShowFirstWinBingo()
    {
        double dFirstWinNum = m_fTotalWin - m_fSecondWin;
        SetWinNum(dFirstWinNum);
        m_AwardControl.StopAwardDisplaySequence();
        m_Host.EffectController.activeGarbageWin(false);
    }

    /// <summary>
    /// Transposes the flat result, five entries per reel, into a [row, reel] grid, so entry 7 (reel
    /// 1, row 2) lands at [2,1]. The grid is 5 by 5, so the result must hold at most 25 entries.
    /// </summary>
    void SetBingoLineArray(int[] iShowLineAry, int[,] iCheckAry)
    {
        m_AwardControl.AwardLineIDAry = iShowLineAry;
        int[,] iNewOriginMainWheelAry = new int[5, 5];

        for (int i = 0; i < m_OriginWheelAry.Length; i++)
        {
            int iWheelIndex = i / 5;
            int iDisplayIndex = i % 5;
            iNewOriginMainWheelAry[iDisplayIndex, iWheelIndex] = m_OriginWheelAry[i];
        }

        m_AwardControl.AwardLineSymbolAry = GameData.Instance.GetSymbolIDWithBingoLineID(iShowLineAry, iNewOriginMainWheelAry, iCheckAry, null, null, 5);
    }

    /// <summary>
    /// Outside a tournament, ThisWinNum becomes the increase over the stored WinNum, never below 0.
    /// Raising WinNum from 50 to 80 gives 30, while moving from 50 to 40 gives 0. Passing false
    /// skips the on-screen number update.
    /// </summary>
    void SetWinNum(double dMoney, bool bIsUpdate = true)
    {
        // 大廳轉盤 放置位子要不給走
        if (GameData.Instance.IsTournament)
        {
            SetTourSubWinScore(dMoney);
        }
        else
        {
            GameData.Instance.ThisWinNum = ((dMoney - GameData.Instance.WinNum) > 0 ? (dMoney - GameData.Instance.WinNum) : 0);
            GameData.Instance.WinNum = dMoney;

            if (bIsUpdate)
                m_AwardControl.UpdateWinNumbers(true, false);
        }

        // In a tournament ThisWinNum is not recomputed above, so the win type comes from the last
        // value stored.
        SetWinType(GameData.Instance.ThisWinNum);
    }

    override public void PauseMusicWhenBigWinMusicIsPlaying()
    {
        if (GameData.Instance.IsWinTypeAbove(GameData.WIN_TYPE.BigWin))
        {
            m_FeverAudioManager.PauseMusic();
        }
    }

    /// <summary>
    /// Negative amounts show nothing, but an amount of 0 still starts the win effect coroutine.
    /// </summary>
    void ShowBingoAndWinNum(double dWinNum)
    {
        if (dWinNum < 0) return;
        StartCoroutine(SendShowWinEffectEvent(true, false, true));
    }

    /// <summary>
    /// This helper and the two below do nothing when no tournament scene manager exists.
    /// </summary>
    void OpenTourSubWinObj(bool bEnable)
    {
        // 大廳轉盤 放置位子要不給走
        if (TourSceneManager.Instance != null)
        {
            TourSceneManager.Instance.OpenTourSubWinObj(bEnable);
        }
    }

    void SetTourSubWinScore(double dScore)
    {
        // 大廳轉盤 放置位子要不給走
        if (TourSceneManager.Instance != null)
        {
            TourSceneManager.Instance.SetTourSubWinScore(dScore);
        }
    }

    void SetTourSubWinScoreToZero()
    {
        // 大廳轉盤 放置位子要不給走
        if (TourSceneManager.Instance != null)
        {
            TourSceneManager.Instance.SetTourSubWinScoreToZero();
        }
    }

    void SetFeverSpinPanelDepth()
    {
        if ((bool)m_FeverUIPanel)
        {
            m_FeverUIPanel.depth = 30;
        }
    }

    /// <summary>
    /// Moves four panels to Z -200 and keeps their X and Y. ResetFeverSpinZPosition, called from
    /// OnEndClose, gives each of them its own resting Z.
    /// </summary>
    void SetFeverSpinZPosition()
    {
        m_Panel03Obj.transform.localPosition = new Vector3(m_Panel03Obj.transform.localPosition.x, m_Panel03Obj.transform.localPosition.y, (-200));
        m_Panel04Obj.transform.localPosition = new Vector3(m_Panel04Obj.transform.localPosition.x, m_Panel04Obj.transform.localPosition.y, (-200));
        m_Panel05Obj.transform.localPosition = new Vector3(m_Panel05Obj.transform.localPosition.x, m_Panel05Obj.transform.localPosition.y, (-200));
        m_Panel09GameSceneObj.transform.localPosition = new Vector3(m_Panel09GameSceneObj.transform.localPosition.x, m_Panel09GameSceneObj.transform.localPosition.y, (-200));
    }

    void ResetFeverSpinZPosition()
    {
        m_Panel03Obj.transform.localPosition = new Vector3(m_Panel03Obj.transform.localPosition.x, m_Panel03Obj.transform.localPosition.y, (-3));
        m_Panel04Obj.transform.localPosition = new Vector3(m_Panel04Obj.transform.localPosition.x, m_Panel04Obj.transform.localPosition.y, (-4));
        m_Panel05Obj.transform.localPosition = new Vector3(m_Panel05Obj.transform.localPosition.x, m_Panel05Obj.transform.localPosition.y, (-5));
        m_Panel09GameSceneObj.transform.localPosition = new Vector3(m_Panel09GameSceneObj.transform.localPosition.x, m_Panel09GameSceneObj.transform.localPosition.y, (0));
    }

    /// <summary>
    /// Called from INIT_STATE, RECOVERY, OnMsgEndClick and OnEndClose. It clears the award line
    /// data so no stale lines are drawn, sets the panel depth back to 75 and resets the scatter
    /// boxes and cards.
    /// </summary>
    void GameReset()
    {

        m_AwardControl.AwardLineSymbolAry = null;
        m_AwardControl.AwardLineIDAry = null;

        //層級設定
        if ((bool)m_FeverUIPanel)
        {
            m_FeverUIPanel.depth = 75;
        }

        m_AladdinScatterBoxManager.ScatterBoxResetAll();
        ScatterCardResetAll();

    }

    /// <summary>
    /// A missing or empty "fever_map" only logs, and every field keeps its previous value. An entry
    /// that is not an IList makes the cast throw.
    /// </summary>
    void RecoverGame(IDictionary dicData)
    {
        Debug.Log("Go To RecoverGame",Debug.PrintLevel.all);
        IList lRecoverData = (IList)dicData["fever_map"];

        if (lRecoverData != null && lRecoverData.Count > 0)
        {
            SetRecoverData(lRecoverData);
        }
        else
        {
            Debug.LogError(" ===== No define recovery data can use!!!! ");
        }
    }


    void FakeServerSendDataBack()
    {
        m_ScatterLocateAry = new int[3] { 1, 7, 13 };
    }

    //開關匣送server指令過來 (OK)
    public void SendCmdNextLevel(int idx)
    {
        m_iClickIndex = idx;
        FeverSendNextLevel(idx);
    }

    /// <summary>
    /// LEVEL and RESULT replies use the same parser and both raise the step flag. INIT_FEVER
    /// replies fill only the scatter locations and total spins and raise the start flag.
    /// </summary>
    private void GetServerDataByKind(int nDataKind, IList lData)
    {
        switch ((FeverDataKind)nDataKind)
        {
            case FeverDataKind.LEVEL:
                SetLevelData(lData);
                m_bIsReceiveStep = true;
                break;
            
            case FeverDataKind.RECOVER:
                SetRecoverData(lData);
                break;

            case FeverDataKind.RESULT:
                SetLevelData(lData);
                m_bIsReceiveStep = true;
                break;

            case FeverDataKind.INIT_FEVER:
                SetLevelDataInit(lData);
                m_bIsReadyToFever = true;
                break;

        }
    }

    /// <summary>
    /// INIT_FEVER switches to INIT_STATE at once. Every other kind waits one second in DELAY before
    /// SUSPEND acts on its flags. This Delay replaces any pending one, so a reply that lands
    /// mid-pause redirects that pause to SUSPEND.
    /// </summary>
    private void ReceiveFeverNextLevelDelegate(System.Object sender, System.EventArgs e)
    {
        NetworkConnt.ReceiveFeverNextLevelArgs Data = e as NetworkConnt.ReceiveFeverNextLevelArgs;
        IList lLevelData = (IList)Data.m_FeverData["fever_map"];

        if (lLevelData != null)
        {
            int nFeverKind = System.Convert.ToInt16(Data.m_FeverData["fever_id"]);
            GetServerDataByKind(nFeverKind, lLevelData);

            if (nFeverKind == (int)(FeverDataKind.INIT_FEVER))
            {
                SwitchState(GameState.INIT_STATE);
            }
            else
            {
                Delay(1.0f, GameState.SUSPEND);
            }
        }
        else
        {
            Debug.LogError("FeverData error");
        }

    }

    /// <summary>
    /// Uses the recorded pick as an index into the scatter object list and passes it the scatter
    /// value, total spins, unchosen value and total win.
    /// </summary>
    private void OnScatterBoxClickSetData()
    {
        AladdinScatterBox ClickScatterBox = m_AladdinScatterBoxManager.m_ScatterObjectList[m_iClickIndex].GetComponent<AladdinScatterBox>();
        ClickScatterBox.ReceiveStageAndValue(m_iScatterValue, m_iTotalSpinTimes, m_fUnchooseValue, m_fTotalWin);
        //==============================   Audio scatter box on cliked ====================================//
        m_FeverAudioManager.PlaySound(14);
    }

    /// <summary>
    /// Pairs each location with the value at the same position, and skips the picked one. The value
    /// array must therefore be at least as long as the location array.
    /// </summary>
    private void ScatterBoxPressDarkSetData()
    {

        for (int i = 0; i < m_ScatterLocateAry.Length; i++)
        {
            AladdinScatterBox PressAllScatterBox = m_AladdinScatterBoxManager.m_ScatterObjectList[m_ScatterLocateAry[i]].GetComponent<AladdinScatterBox>();
            if (m_iClickIndex != m_ScatterLocateAry[i])
            {
                PressAllScatterBox.ReceivePressDarkValue(m_ScatterValueAry[i], m_iTotalSpinTimes, m_fUnchooseValue, m_fTotalWin);
            }
        }
    }

    private void ScatterCardResetAll()
    {
        m_AladdinScatterCardManager.ScatterCardReset();
    }

    private void FeverStageObjReset()
    {

        m_ScatterThreeChooseOneObj.SetActive(false);
        m_ScatterNineChooseOneObj.SetActive(false);
        m_ScatterNineChooseOneTweenEffectObj.SetActive(false);
        m_ScatterPlayingObj.SetActive(false);
    }


    /// <summary>
    /// Each entry is a dictionary with "key" and "value". Keys absent from a reply leave their
    /// fields unchanged, so values persist across replies. Convert.ToInt16 throws OverflowException
    /// for integers outside -32768 to 32767.
    /// </summary>
    private void SetLevelData(IList lData)
    {
        foreach (IDictionary dicData in lData)
        {

            int nKey = System.Convert.ToInt32(dicData["key"]);

            switch ((FeverDataKey)nKey)
            {
                case FeverDataKey.SCATTER_LOCATION:
                    {
                        m_ScatterLocateAry = AladdinFeverData.Instance.GetScatterBoxDataToArray((IList)dicData["value"]);
                    }
                    break;

                case FeverDataKey.STEP:
                    {
                        m_iFeverStage = System.Convert.ToInt16(dicData["value"]);
                    }
                    break;

                case FeverDataKey.SCATTER_VALUE:
                    {
                        m_iScatterValue = System.Convert.ToInt16(dicData["value"]);
                    }
                    break;

                case FeverDataKey.SCATTER_VALUE_ARRAY:
                    {
                        m_ScatterValueAry = AladdinFeverData.Instance.GetScatterBoxDataToArray((IList)dicData["value"]);
                    }
                    break;

                case FeverDataKey.SYMBOL_NUMBER:
                    {
                        m_iSymbolNumber = System.Convert.ToInt16(dicData["value"]);
                    }
                    break;

                case FeverDataKey.SYMBOL_NUMBER_ARRAY:
                    {
                        m_SymbolNumberAry = AladdinFeverData.Instance.GetScatterPokerDataToArray((IList)dicData["value"]);
                    }
                    break;

                case FeverDataKey.FREESPIN_TIMES:
                    {
                        m_iFreeSpinTimesLeft = System.Convert.ToInt16(dicData["value"]);
                    }
                    break;

                case FeverDataKey.TOTAL_FREESPIN_TIMES:
                    {
                        m_iTotalSpinTimes = System.Convert.ToInt16(dicData["value"]);
                    }
                    break;

                case FeverDataKey.FIRST_WIN_SCORE:
                    {
                        m_fFirstWin = System.Convert.ToDouble(dicData["value"]);
                    }
                    break;

                case FeverDataKey.SECOND_WIN_SCORE:
                    {
                        m_fSecondWin = System.Convert.ToDouble(dicData["value"]);
                    }
                    break;

                case FeverDataKey.ORIGIN_WHEEL:
                    {
                        m_OriginWheelAry = AladdinFeverData.Instance.GetWheelDataToArray((IList)dicData["value"]);
                    }
                    break;

                case FeverDataKey.CHANGE_WHEEL:
                    {
                        m_ChangeWheelAry = AladdinFeverData.Instance.GetWheelDataToArray((IList)dicData["value"]);
                    }
                    break;

                case FeverDataKey.FIREST_LINEWIN:
                    {
                        m_FirstWinLineAry = AladdinFeverData.Instance.GetBingoLineArray((IList)dicData["value"]);
                    }
                    break;

                case FeverDataKey.SECOND_LINEWINE:
                    {
                        m_SecondWinLineAry = AladdinFeverData.Instance.GetBingoLineArray((IList)dicData["value"]);
                    }
                    break;

                case FeverDataKey.TOTALWIN:
                    {
                        m_fTotalWin = System.Convert.ToDouble(dicData["value"]);
                    }
                    break;

                case FeverDataKey.BET_LINE_COUNT:
                    {
                        m_iBetLineCount = System.Convert.ToInt16(dicData["value"]);
                    }
                    break;

                case FeverDataKey.LINE_BET:
                    {
                        m_fLineBet = (float)System.Convert.ToDouble(dicData["value"]);
                    }
                    break;
                case FeverDataKey.UNCHOOSE_VALUE:
                    {
                        m_fUnchooseValue = System.Convert.ToDouble(dicData["value"]);
                    }
                    break;
                // If resolving fails, the error is only logged, and both the reel map and its
                // ready flag keep their previous values. CheckFakeWheelSetFinish then keeps
                // polling.
                case FeverDataKey.FAKE_WHEEL:
                    Debug.LogWarning("== Get_Fake_Wheel_Data ==");
                    try
                    {
                        m_iFakeWheelMap = ResolveFakeWheel((IList)dicData["value"]);
                    }
                    catch
                    {
                        Debug.LogError("..ResolveFakeWheel_Fail..");
                    }
                    break;

            }
        }
    }

    /// <summary>
    /// Uses the same key handling as SetLevelData. It runs for RECOVER replies and for recovery
    /// data passed to EnterFeverGame.
    /// </summary>
    private void SetRecoverData(IList lData)
    {

        foreach (IDictionary dicData in lData)
        {

            int nKey = System.Convert.ToInt32(dicData["key"]);

            switch ((FeverDataKey)nKey)
            {
                case FeverDataKey.SCATTER_LOCATION:
                    {
                        m_ScatterLocateAry = AladdinFeverData.Instance.GetScatterBoxDataToArray((IList)dicData["value"]);
                    }
                    break;

                case FeverDataKey.STEP:
                    {
                        m_iFeverStage = System.Convert.ToInt16(dicData["value"]);
                    }
                    break;

                case FeverDataKey.SCATTER_VALUE:
                    {
                        m_iScatterValue = System.Convert.ToInt16(dicData["value"]);
                    }
                    break;

                case FeverDataKey.SCATTER_VALUE_ARRAY:
                    {
                        m_ScatterValueAry = AladdinFeverData.Instance.GetScatterBoxDataToArray((IList)dicData["value"]);
                    }
                    break;

                case FeverDataKey.SYMBOL_NUMBER:
                    {
                        m_iSymbolNumber = System.Convert.ToInt16(dicData["value"]);
                    }
                    break;

                case FeverDataKey.SYMBOL_NUMBER_ARRAY:
                    {
                        m_SymbolNumberAry = AladdinFeverData.Instance.GetScatterPokerDataToArray((IList)dicData["value"]);
                    }
                    break;

                case FeverDataKey.FREESPIN_TIMES:
                    {
                        m_iFreeSpinTimesLeft = System.Convert.ToInt16(dicData["value"]);
                    }
                    break;

                case FeverDataKey.TOTAL_FREESPIN_TIMES:
                    {
                        m_iTotalSpinTimes = System.Convert.ToInt16(dicData["value"]);
                    }
                    break;

                case FeverDataKey.FIRST_WIN_SCORE:
                    {
                        m_fFirstWin = System.Convert.ToDouble(dicData["value"]);
                    }
                    break;

                case FeverDataKey.SECOND_WIN_SCORE:
                    {
                        m_fSecondWin = System.Convert.ToDouble(dicData["value"]);
                    }
                    break;

                case FeverDataKey.ORIGIN_WHEEL:
                    {
                        m_OriginWheelAry = AladdinFeverData.Instance.GetWheelDataToArray((IList)dicData["value"]);
                    }
                    break;

                case FeverDataKey.CHANGE_WHEEL:
                    {
                        m_ChangeWheelAry = AladdinFeverData.Instance.GetWheelDataToArray((IList)dicData["value"]);
                    }
                    break;

                case FeverDataKey.FIREST_LINEWIN:
                    {
                        m_FirstWinLineAry = AladdinFeverData.Instance.GetBingoLineArray((IList)dicData["value"]);
                    }
                    break;

                case FeverDataKey.SECOND_LINEWINE:
                    {
                        m_SecondWinLineAry = AladdinFeverData.Instance.GetBingoLineArray((IList)dicData["value"]);
                    }
                    break;

                case FeverDataKey.TOTALWIN:
                    {
                        m_fTotalWin = System.Convert.ToDouble(dicData["value"]);
                    }
                    break;

                case FeverDataKey.BET_LINE_COUNT:
                    {
                        m_iBetLineCount = System.Convert.ToInt16(dicData["value"]);
                    }
                    break;

                case FeverDataKey.LINE_BET:
                    {
                        m_fLineBet = (float)System.Convert.ToDouble(dicData["value"]);
                    }
                    break;
                case FeverDataKey.UNCHOOSE_VALUE:
                    {
                        m_fUnchooseValue = System.Convert.ToDouble(dicData["value"]);
                    }
                    break;
                case FeverDataKey.FAKE_WHEEL:
                    Debug.LogWarning("== Get_Fake_Wheel_Data ==");
                    try
                    {
                        m_iFakeWheelMap = ResolveFakeWheel((IList)dicData["value"]);
                    }
                    catch
                    {
                        Debug.LogError("..ResolveFakeWheel_Fail..");
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Reads only the scatter locations and total spin count; entries with any other key are
    /// ignored.
    /// </summary>
    private void SetLevelDataInit(IList lData)
    {
        foreach (IDictionary dicData in lData)
        {

            int nKey = System.Convert.ToInt32(dicData["key"]);

            switch ((FeverDataKey)nKey)
            {
                case FeverDataKey.SCATTER_LOCATION:
                    {
                        m_ScatterLocateAry = AladdinFeverData.Instance.GetScatterBoxDataToArray((IList)dicData["value"]);
                    }
                    break;

                case FeverDataKey.TOTAL_FREESPIN_TIMES:
                    {
                        m_iTotalSpinTimes = System.Convert.ToInt16(dicData["value"]);
                    }
                    break;
            }
        }
    }

    //server wheel data change to real aladdin short two array
    short[][] ResolveFakeWheel(IList lWheelData)
    {
        int iColumn = 5;
        int i = 0;
        short[][] iFakeWheelMap = new short[5][];
        IDictionary item = (IDictionary)lWheelData[0];

        for (i = 0; i < iColumn; i++)//get wheel_1~5
        {
            if (item.Contains(i.ToString()))
            {
                IList data = (IList)item[i.ToString()];
                iFakeWheelMap[i] = new short[data.Count];
                for (int j = 0; j < data.Count; j++)// get index data
                {
                    iFakeWheelMap[i][j] = System.Convert.ToInt16(data[j]);
                }
            }
        }
        m_isFakeWheelGetFinish = true;
        Debug.LogWarning("m_isFakeWheelGetFinish ::" + m_isFakeWheelGetFinish);
        return iFakeWheelMap;
    }

    /// <summary>
    /// Hands the strips to the host and clears the ready flag, so the same data is not pushed
    /// twice.
    /// </summary>
    void SetFakeWheel(short[][] _wheelData)
    {
        Debug.LogWarning("*******************SetFakeWheel*******************");
        m_Host.SetFakeWheel(_wheelData);
        m_isFakeWheelGetFinish = false;
    }

    /// <summary>
    /// Each call does nothing until strips are resolved. It then pushes them and cancels every
    /// pending invoke of this method by name.
    /// </summary>
    void CheckFakeWheelSetFinish()
    {
        if (!m_isFakeWheelGetFinish) return;

        SetFakeWheel(m_iFakeWheelMap);

        m_isFakeWheelGetFinish = false;
        CancelInvoke("CheckFakeWheelSetFinish");
    }

    /// <summary>
    /// Every row is -1, so no line qualifies, and row 0 also leaves the second-pass override off.
    /// AwardLineIDAry becomes 50 zeros, and no frame match list is touched.
    /// </summary>
    void ResetAwardFrameMatchList()
    {
        int i = 0;
        int k = 0;
        int[,] iShowBingoArray = new int[50, 5];

        for (i = 0; i < 50; i++)
        {
            for (k = 0; k < 5; k++)
            {
                iShowBingoArray[i, k] = -1;
            }
        }

        int iAwardFrameMatchCount = 50;
        GetLineShowArray(iAwardFrameMatchCount, iShowBingoArray);
    }

    /// <summary>
    /// Collects the qualifying line numbers into AwardLineIDAry and marks each collected line's
    /// frame match list: a column is true where that row is not -1. The result is delivered through
    /// AwardLineIDAry, and the return value is null.
    /// </summary>
    private int[] GetLineShowArray(int showCount, int[,] checkArray)
    {

        int[] iShowAry = new int[showCount];
        int iShowCount = 0;

        for (int i = 0; i < m_AwardControl.Lines.Length; i++)
        {
            bool[] AwardFrameMatchList = null;
            bool bHaveCount = false;

            // This check depends only on row 0, so it gives the same answer for every line. When
            // it is true during the second pass, every line is collected whatever its own row
            // holds.
            if (m_bIsSecondLineWin)
            {
                for (int k = 1; k < 5; k++)
                {
                    if (checkArray[0, k] != -1)
                    {
                        bHaveCount = true;
                    }
                }
            }

            // A line normally needs column 0 set and room left under showCount. With showCount 2
            // and rows 3 and 7 set, the array becomes {3,7}.
            if ((checkArray[i, 0] != -1 && iShowCount < showCount) || bHaveCount)
            {
                iShowAry[iShowCount] = i;
                iShowCount++;
                AwardFrameMatchList = m_AwardControl.GetAwardFrameMatchList(i);

                if (AwardFrameMatchList != null)
                {
                    for (int k = 0; k < AwardFrameMatchList.Length; k++)
                    {
                        if (checkArray[i, k] != -1)
                            AwardFrameMatchList[k] = true;
                        else
                            AwardFrameMatchList[k] = false;
                    }
                }
            }
        }

        m_AwardControl.AwardLineIDAry = iShowAry;

        return null;
    }
}

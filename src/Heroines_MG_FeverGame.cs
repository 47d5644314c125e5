/*
 * Runs the bonus round as a per-frame state machine: Update calls UpdateStatus, which waits on
 * m_statusTimer in the current GameStatus_ and then moves on through GoNextStatus. The host enters
 * through EnterFeverGame. The player picks one item panel in OnTouchItem, which fixes a free-spin
 * count and a win multiplier. Spin, StopSpin and ShowLine then loop until the remaining spin count
 * reaches zero and the result table opens. In network mode each step calls SendCmdNextLevel and
 * waits in WAIT_ROUND_DATA until ReceiveFeverNextLevelDelegate stores the reply and queues the
 * next status through ChangeStatus; offline, local generators supply the values. The host closes
 * the round with EndFeverGame, and the END status then unsubscribes and stops updating.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using PCGameCommon;//Misc
using System.Linq;

public class Heroines_MG_FeverGame : FeverGameBase
{

    #region 宣告

    #region UI控制

    public MainGameHostPlus m_MainGameHost;
    /// <summary>
    /// Set in Start and cleared in OnDestroy, so it is null before the component starts and after
    /// it is destroyed.
    /// </summary>
    public static Heroines_MG_FeverGame Instance;

    /// <summary>
    /// Wheel results are flat arrays of WHEEL_COUNT * WHEEL_LENGTH = 25 entries, where index i
    /// belongs to reel i / 5 and cell i % 5; for example, index 7 is reel 1, cell 2.
    /// </summary>
    private const int WHEEL_COUNT = 5;
    private const int WHEEL_LENGTH = 5;
    /// <summary>
    /// Number of visible cells per reel; CheckClientHaveFever scans cells 1 to 3 of each reel.
    /// </summary>
    private const int WHEEL_DISPLAY_COUNT = 3;

    private const string FEVER_BGM = "bgm_free01";

    #endregion //UI控制

    #region all UI Controller

    public UICamera m_camera;
    public GameObject m_BlockObj;
    public NumberAnimation m_winNumber;

    public Heroines_MG_FeverBar m_feverGameBar;
    public SoundManager m_soundMgr;

    //item & result Table
    public List<Heroines_MG_FeverItemController> m_feverItemList;
    public Heroines_MG_FeverResultPayTableController m_resultTableController;
    public Heroines_MG_FeveInforController m_inforController;

    //all Twn
    public TweenAlpha m_darkScreenTwn;
    public TweenAlpha m_selectItemTableTwn;
    public TweenScale m_resultTableTwn;
    public Heroines_MG_TimeData m_timeData;
    /// <summary>
    /// The status UpdateStatus switches on; m_lastStatus holds the last status that GoNextStatus
    /// actually entered, and the two are compared to decide when to restart m_statusTimer.
    /// </summary>
    private GameStatus_ m_status;
    private GameStatus_ m_lastStatus;
    /// <summary>
    /// Restarted only when GoNextStatus enters a status that differs from m_lastStatus, so every
    /// timed wait in UpdateStatus counts from the moment its status began.
    /// </summary>
    private Timer m_statusTimer = new Timer();
    /// <summary>
    /// Target status held while m_status is CHANGE_STATUS; the next UpdateStatus pass applies it.
    /// </summary>
    private GameStatus_ m_tempStatus;
    #endregion //all UI Controller

    #region 單機模式變數

    private int[] m_ScatterScoreAry = new int[WHEEL_COUNT * WHEEL_LENGTH];                     //<------- 測試用
    private int[,] m_iWheelSymbolChangeAry = new int[WHEEL_COUNT * WHEEL_LENGTH, WHEEL_DISPLAY_COUNT];    //<------- 測試用

    //single Mode
    private int m_nThisRoundAllWin_Net = -1;
    private int m_nThisRoundFreeSpin_Net = -1;
    private int m_nThisRoundTotalFreeSpin_Net = -1;
    /// <summary>
    /// Shown on the fever bar and then decremented by Spin; SHOW_LINE ends the round when it
    /// reaches 0.
    /// </summary>
    private int m_nSpinTimes_Net = -1;           //剩餘次數
    //結果參數
    private Dictionary<int, object> _nBingoLine = new Dictionary<int, object>();                       //===> 中獎資訊

    #endregion //單機模式變數

    #region 功能參數

    private bool m_isEnding;
    private bool m_bIsNetMode;
    private int m_lastTouch;
    private int[] _nResultAry;
    private int[] _nShowLineIDArray;
    private int[,] _nShowBingoArray;
    /// <summary>
    /// m_dWin_Net is one spin's win, m_dFinalWin_Net the running sum of spin wins, and
    /// m_dFinalTotalWin_Net that sum times the picked multiplier.
    /// </summary>
    private double m_dWin_Net = 0;
    private double m_dFinalWin_Net = 0;
    private double m_dFinalTotalWin_Net = 0;
    /// <summary>
    /// Set true when ResolveFakeWheel finishes parsing and false again when SetFakeWheel hands the
    /// map to the host.
    /// </summary>
    private bool m_isFakeWheelGetFinish = false;
    private short[][] m_iFakeWheelMap = new short[WHEEL_COUNT][];
    /// <summary>
    /// Six values read from server item data, taken in pairs per item panel: entry 2i is that
    /// panel's free spins and 2i+1 its multiplier, so three panels use all six.
    /// </summary>
    private int[] m_feverItemData = new int[WHEEL_COUNT+1];

    public MainGameHostPlus _MainGameHostPlus;

    #region 外界參數

    #region 所需參數
    /// <summary>
    /// Once SetFakeWheel has run, this blocks both parsing new fake-wheel data and applying it
    /// again until EndFeverGame clears it.
    /// </summary>
    private bool m_isFakeWheelAlready = false;
    /// <summary>
    /// Keeps SHOW_CLICK_ITEM_EFFECT from starting its delayed effect coroutines again on each frame
    /// while they are still pending.
    /// </summary>
    private bool m_updateFlag = false;
    /// <summary>
    /// True from GameInitial until END; CheckClientHaveFever returns false while it is set.
    /// </summary>
    private bool m_isPlayFeverGame = false;              

    public GameStatus_ GameStatus { get { return m_status; } }
    public GameStatus_ LastGameStatus { get { return m_lastStatus; } }
    public int LastTouch { get { return m_lastTouch; } }
    public override bool IsEnding { get { return m_isEnding; } }

    #endregion  //所需參數

    #endregion //外界參數

    #endregion //功能參數

    #region 自定義結構

    //==================================================================================================
    // GameStatus => Enum
    //==================================================================================================
    public enum GameStatus_
    {
        INIT,
        READY,
        WAIT_ROUND_DATA,
        SHOW_SELECT_ITEM_TABLE,
        WAIT_PLAYER,
        WAIT_DATA_ITEM_CLICK,

        SHOW_CLICK_ITEM_EFFECT,
        CLOSE_ITEM_TABLE,
        READY_TO_SPIN,

        SPIN,
        STOP_SPIN,
        SHOW_LINE,

        ENTER_FEVER_AGAIN,
        SHOW_LIGHT_TO_SCORE_EFFECT,
        SCORE_X_N,
        SHOW_RESULT_TABLE,

        CHANGE_STATUS,

        END
    }

    //==================================================================================================
    // Tween Type 用來指定重製的twn對象...
    //==================================================================================================
    private enum TweenType
    {
        ALL,
        GAME_VIEW,
        DARK_SCREEN,
        SLECET_ITEM_TABLE,
        RESULT_TABLE,
        ITEM,
        ITEM_ARRAY
    }

    public enum ScatterAction
    {
        INIT,                       // 初始化
        READY,                      // 等待接受請求
        SELECTED,                   // 播放中
        NOSELECTED                  // 播放結束
    }

    /// <summary>
    /// Values of the server's "fever_id" field. _FREE_SPIN is fixed at 2, so _RECOVER is 3, _END 4,
    /// _ITEM_DATA 5 and _PLAYER_SELECT_DATA 6.
    /// </summary>
    public enum FeverDataType
    {
        _NON,
        _FREE_SPIN = 2,
        _RECOVER,
        _END,
        _ITEM_DATA,
        _PLAYER_SELECT_DATA,
    }

    /// <summary>
    /// Values of the "key" field in each entry of a free-spin reply's "fever_map" list, 0 to 5 in
    /// declaration order.
    /// </summary>
    enum FeverFreeSpinDataKey
    {
        FREE_SPIN_COUNT,
        PLAYER_ALL_WIN,
        WHEEL_RESULT,
        BINGO_LINE,
        SINGLE_WIN,
        TOTAL_WIN
    }

    enum FeverPlayerSelectDataKey
    {
        PLAYER_FREE_SPIN,
        PLAYER_ALL_WIN,
    }

    enum FeverItemDataKey
    {
        ALL_DATA,
        /// <summary>
        /// The key value 99 marks the entry that carries fake-wheel data, both here and in
        /// RecoveryDataKey.
        /// </summary>
        FAKE_WHEEL = 99
    }

    /// <summary>
    /// Keys of a recovery map; SetRecoverData copies each into the same fields that a live round
    /// fills.
    /// </summary>
    enum RecoveryDataKey
    {
        PLAYER_ALL_WIN,
        FREE_SPIN_COUNT,
        TOTAL_WIN,
        PLAYER_FREE_SPIN,
        ALL_DATA,
        FAKE_WHEEL = 99
    }

    public enum FeverDataTestType
    {
        NONE,
        TOUCH
    }

    #endregion //自定義結構

    #endregion //宣告

    #region 繼承方法實作
    /**
    * @brief 進入 fever
    * @details 由mainhost呼叫
    */
    public override void EnterFeverGame(IDictionary dataDic)
    {
        // Subscribes to the server reply event and resets round values before any data arrives, so
        // a reply can't be missed or mixed with values from an earlier round.
        GameInitial();

        if(m_bIsNetMode == true)
        {
            // A non-empty dictionary from the host resumes an interrupted round; otherwise choice
            // -1 asks the server for the item values, and the _ITEM_DATA reply moves the state to
            // READY.
            if(dataDic != null && dataDic.Count > 0)
            {
                RecoverGame(dataDic);
            }
            else
            {
                //====> 向server要求資料
                SendCmdNextLevel(-1);
                GoNextStatus(GameStatus_.WAIT_ROUND_DATA);
            }
        }
        else
        {
            GoNextStatus(GameStatus_.READY);
        }
    }
    /**
    * @brief 離開 fevet
    * @details 由mainhost呼叫
    */
    public void EndFeverGame()
    {
        // Closes the result table with its tween; the END status waits for the fade before
        // resetting all panels and stopping updates.
        PlayTableAnimation(m_resultTableTwn, false);
        GoNextStatus(GameStatus_.END);

        // Lets the next fever entry parse and apply fake-wheel data again.
        m_isFakeWheelAlready = false;
    }
    /**
    * @brief 設定是否讓player觸控遊戲
    * @param[in] bTouch = true：可觸控
    * @param[in] bTouch = false：不可觸控
    */
    public void GameEnableTouch(bool bTouch)
    {
        // Touch is blocked by activating m_BlockObj, so passing true hides the blocker.
        m_BlockObj.SetActive(!bTouch);
    }
    #endregion  //繼承方法實作

    #region 與UI的互動區

    // = = = = = = = = = = = = = = = = = = = = = ==  = = = = = = = = = = = = =
    // On Item Touch  => 當按下選項時觸發的事件
    // = = = = = = = = = = = = = = = = = = = = = ==  = = = = = = = = = = = = =
    public bool OnTouchItem(int iIndex)
    {
        // Takes the tapped panel's own free-spin count and multiplier as the round values. Offline
        // these are final; in network mode the _PLAYER_SELECT_DATA reply overwrites them before
        // SHOW_CLICK_ITEM_EFFECT runs.
        m_soundMgr.PlaySound("sound_freeSelect");

        m_lastTouch = iIndex;
        m_nThisRoundAllWin_Net = m_feverItemList[iIndex].m_allWin;
        m_nThisRoundFreeSpin_Net = m_feverItemList[iIndex].m_freeSpin;
        // The remaining spin count starts at the granted free spins, so picking a panel with 4
        // free spins gives four calls to Spin before SHOW_LINE sees 0.
        m_nSpinTimes_Net = m_nThisRoundFreeSpin_Net;
        if (m_bIsNetMode)
        {
            SendCmdNextLevel(iIndex);                   //====> 向server要求資料
        }

        m_feverItemList[iIndex].SetBtnClickAnim(true);

        //text & button  => disenable
        foreach (Heroines_MG_FeverItemController feverItem in m_feverItemList)
        {
            feverItem.SetItemActive(Heroines_MG_FeverItemController.ItemControllerType.DIRECTION_BTN, false);
            feverItem.SetItemActive(Heroines_MG_FeverItemController.ItemControllerType.ICON_GOLD_WHITE, false);
            feverItem.SetCollider(false);
        }

        // Offline, WAIT_DATA_ITEM_CLICK advances after a timed delay; in network mode it waits
        // until the server reply calls ChangeStatus.
        GoNextStatus(GameStatus_.WAIT_DATA_ITEM_CLICK);
        GameEnableTouch(false);
        return true;
    }
    #endregion  //與UI的互動區

    // = = = = = = = = = = = = = = = = = = = = = ==  = = = = = = = = = = = = =
    // Start  => 初始化
    // = = = = = = = = = = = = = = = = = = = = = ==  = = = = = = = = = = = = =
    void Start()
    {
        Instance = this;
        // Read once here, so the mode chosen at scene start applies to every fever entry of this
        // instance.
        m_bIsNetMode = GameManager.m_bIsNetworkMode;

        // Starts with every panel and the dark screen hidden; PlayTableAnimation and READY
        // activate them when needed.
        m_darkScreenTwn.gameObject.SetActive(false);
        m_selectItemTableTwn.gameObject.SetActive(false);
        m_resultTableTwn.gameObject.SetActive(false);
        m_inforController.SetInforObjAll(false);
    }

    // = = = = = = = = = = = = = = = = = = = = = ==  = = = = = = = = = = = = =
    // Game Initial
    // = = = = = = = = = = = = = = = = = = = = = ==  = = = = = = = = = = = = =
    private void GameInitial()
    {
        // Each entry adds one handler; END removes it when the round closes, and OnDestroy removes
        // it if the object is destroyed first.
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent += ReceiveFeverNextLevelDelegate;

        // -1 means no panel has been picked yet.
        m_lastTouch = -1;
        m_isEnding = false;
        m_isPlayFeverGame = true;

        m_nThisRoundAllWin_Net = -1;
        m_nThisRoundFreeSpin_Net = -1;
        m_nSpinTimes_Net = -1;

        m_dWin_Net = 0;
        m_dFinalWin_Net = 0;
        m_dFinalTotalWin_Net = 0;

        if (_nBingoLine != null)
        {
            _nBingoLine.Clear();
        }
    }

    void OnDestroy()
    {
        // Unsubscribes so the network event does not keep calling into a destroyed component.
        NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
        Instance = null;
    }
    // = = = = = = = = = = = = = = = = = = = = = ==  = = = = = = = = = = = = =
    // Update  => 每個frame執行一次
    // = = = = = = = = = = = = = = = = = = = = = ==  = = = = = = = = = = = = =

    void Update()
    {
        // Once END sets m_isEnding, the state machine stops ticking until GameInitial clears the
        // flag on the next entry.
        if (!m_isEnding )
        {
            UpdateStatus();
        }
    }

    /// <summary>
    /// 主要的動作狀態
    /// </summary>
    void UpdateStatus()
    {
        switch (m_status)
        {
            //Init ::
            //=============================================>>>
            case GameStatus_.INIT:
                //do nothing
                //目前是由ChangeState來主導更新的動作,避免重覆的update狀態
                break;

            //Ready ::
            //=============================================>>>
            case GameStatus_.READY:

                // After the entry delay, fills the panels with values, shows the dark screen and
                // opens the selection table.
                if (m_statusTimer.IsAbove(m_timeData.ENTER_FEVER_GAME_DELAY_TIME, true))        //delay to show  animation
                {                  
                    RoundDataGenerator();            //生成物件面板數據                    

                    m_darkScreenTwn.gameObject.SetActive(true);
                    
                    for (int i = 0; i < m_feverItemList.Count; i++)
                    {
                        m_feverItemList[i].init();
                    }

                    PlayTableAnimation(m_selectItemTableTwn, true);
                    m_inforController.Reset();
                    GoNextStatus(GameStatus_.SHOW_SELECT_ITEM_TABLE);
                }

                break;
            //===================================================
            // show Select item Table
            //===================================================
            case GameStatus_.SHOW_SELECT_ITEM_TABLE:
                // Touch stays blocked until the selection table has finished fading in; then the
                // game waits for OnTouchItem.
                if (m_statusTimer.IsAbove(m_timeData.ITEM_TABLE_FADE_IN_TIME, true))
                {
                    GameEnableTouch(true);
                    GoNextStatus(GameStatus_.WAIT_PLAYER);

                    MonoSingleton<BgmManager>.Instance.PlayBgm("bgm_freemenu");
                    
                    //設定假轉輪
                    SetFakeWheel(m_iFakeWheelMap);
                }
                break;
            //===================================================
            // Wait Data Item Click
            //===================================================
            case GameStatus_.WAIT_DATA_ITEM_CLICK:
                //===================================
                //單機
                //===================================
                if(m_bIsNetMode == false)
                {
                    if (m_statusTimer.IsAbove(m_timeData.WAIT_DATA_ITEM_CLICK_DELAY_TIME, true))        //wait tween complete...
                    {
                        GoNextStatus(GameStatus_.SHOW_CLICK_ITEM_EFFECT);
                    }
                }
                break;
            //===================================================
            // 顯示點選後的Item Click效果 
            //===================================================
            case GameStatus_.SHOW_CLICK_ITEM_EFFECT:
                // Returns while the coroutines started below are still pending; the inner callback
                // clears the flag after it sets CLOSE_ITEM_TABLE.
                if (m_updateFlag) { return; }
                //EDIT ==> 資訊欄得數值修改
                m_inforController.SetAllWin(m_nThisRoundAllWin_Net);                

                m_feverItemList[m_lastTouch].SetItemActive(Heroines_MG_FeverItemController.ItemControllerType.ICON_GOLD, false);
                m_feverItemList[m_lastTouch].SetBtnClickAnim(false);
                m_feverItemList[m_lastTouch].SetBtnAlpha(true);
                m_feverItemList[m_lastTouch].SetItemActive(Heroines_MG_FeverItemController.ItemControllerType.ICON_NORMAL_WHITE, true);
                m_soundMgr.PlaySound("sound_freeEffectA");
                // Two nested delays: first the panel's effect and the info frame appear, then
                // after INFOR_EFFECT_TIME the info text and its tweens play and the state moves on
                // to close the table.
                StartCoroutine(HeroinesUtil.DelayedLambdaArg(m_timeData.CLICK_ITEM_LIGHT_EFFECT_DELAY_TIME, () =>
                {
                    m_feverItemList[m_lastTouch].SetItemActive(Heroines_MG_FeverItemController.ItemControllerType.EFFCET, true);
                    m_inforController.SetInforObj(Heroines_MG_FeveInforControllerType.BACK_GROUND, true);
                    m_inforController.PlayFrameAlpha(0, 1);
                    StartCoroutine(HeroinesUtil.DelayedLambdaArg(m_timeData.INFOR_EFFECT_TIME, () =>
                    {                        
                        m_inforController.SetInforObj(Heroines_MG_FeveInforControllerType.INFOR, true);
                        m_inforController.SetInforObj(Heroines_MG_FeveInforControllerType.EFFECT, true);
                        m_inforController.SetInforObj(Heroines_MG_FeveInforControllerType.INFOR_TWN, true);
                        m_inforController.PlayInforAlpha(1, 0, 1, UITweener.Style.Once);
                        m_inforController.PlayInforWordAlpha(1, 0, 1, UITweener.Style.Once);
                        GoNextStatus(GameStatus_.CLOSE_ITEM_TABLE);
                        m_updateFlag = false;
                    }));
                }));

                // Set after the coroutines are scheduled so that the check at the top of this case
                // blocks them from starting again on the next frame.
                m_updateFlag = true;
                break;
            //===================================================
            // 關閉選項面板
            //===================================================
            case GameStatus_.CLOSE_ITEM_TABLE:
                // Waits for the info rotation effect, then fades the selection table out and
                // changes from the menu music to the spin music.
                if (m_statusTimer.IsAbove(m_timeData.INFOR_ROTATION_EFFECT_TIME, true))
                {
                    m_feverItemList[m_lastTouch].SetItemActive(Heroines_MG_FeverItemController.ItemControllerType.ICON_NORMAL_WHITE, false);
                    PlayTableAnimation(m_selectItemTableTwn, false);
                    MonoSingleton<BgmManager>.Instance.StopBgmAll();
                    MonoSingleton<BgmManager>.Instance.PlayBgm(FEVER_BGM);
                    GoNextStatus(GameStatus_.READY_TO_SPIN);
                }
                break;
            //===================================================
            // 準備轉輪
            //===================================================
            case GameStatus_.READY_TO_SPIN:
                // Waits for the selection table fade-out to end before the first spin. Touch is
                // enabled again here because OnTouchItem blocked it.
                if (m_statusTimer.IsAbove(m_timeData.ITEM_TABLE_FADE_OUT_TIME, true))
                {
                    if (!m_feverGameBar.IsDisplay)
                    {
                        m_feverGameBar.Display(true);
                    }
                    Spin();
                    GameEnableTouch(true);
                }
                break;
            //===================================================
            // 進行轉輪
            //===================================================
            case GameStatus_.SPIN:
                // Wheels spin for SPIN_TIME. In network mode this timer starts only when the
                // server's spin data moves the state out of WAIT_ROUND_DATA.
                if (m_statusTimer.IsAbove(m_timeData.SPIN_TIME, true))
                {
                    StopSpin();
                }
                break;
            //===================================================
            // 轉輪停止
            //===================================================
            case GameStatus_.STOP_SPIN:
                if (m_statusTimer.IsAbove(m_timeData.STOP_SPIN_TIME, true))
                {
                    ShowLine();
                }
                break;
            //===================================================
            // 顯示連線狀態
            //===================================================
            case GameStatus_.SHOW_LINE:
                // A spin without winning lines waits only NO_BINGO_TIME before the next step; a
                // spin with wins waits SHOW_LINE_TIME.
                float _showTime = _nBingoLine == null ? m_timeData.NO_BINGO_TIME : m_timeData.SHOW_LINE_TIME;
                if (m_statusTimer.IsAbove(_showTime, true))
                {
                    // Spin decrements the count after showing it, so a 4-spin round shows 4, 3, 2
                    // and 1 and reaches 0 after the fourth spin.
                    if (m_nSpinTimes_Net == 0)
                    {
                        m_inforController.SetInforObj(Heroines_MG_FeveInforControllerType.EFFECT, false);
                        // With no total win the score effect is skipped and the result table opens
                        // at once; otherwise the light-to-score effect plays first, then
                        // SCORE_X_N, then the table.
                        if (m_dFinalWin_Net == 0)
                        {
                            MonoSingleton<BgmManager>.Instance.StopBgmAll();
                            MonoSingleton<BgmManager>.Instance.PlayBgm("bgm_freeresult");
                            PlayTableAnimation(m_resultTableTwn, true);
                            m_feverGameBar.Display(false);
                            GoNextStatus(GameStatus_.SHOW_RESULT_TABLE);
                        }
                        else
                        {
                            m_inforController.SetInforObj(Heroines_MG_FeveInforControllerType.EFFECT_LIGHT_TO_SCORE, true);
                            m_inforController.PlayLightToScoreAnim();
                            m_inforController.PlayInforWordAlpha(1, 0, 0.5f, UITweener.Style.PingPong);
                            m_soundMgr.PlaySound("sound_freeEffectB");
                            GoNextStatus(GameStatus_.SHOW_LIGHT_TO_SCORE_EFFECT);
                        }                        
                        GameEnableTouch(false);
                        // Fills the result table with the free spins granted, the summed spin
                        // wins, the multiplier and the multiplied total.
                        ResultTableAssign(m_nThisRoundFreeSpin_Net, m_dFinalWin_Net, m_nThisRoundAllWin_Net, m_dFinalTotalWin_Net);                     
                    }
                    else
                    {
                        Spin();
                    }                    
                }
                break;
            //===================================================
            // 顯示再一次進入Fever
            //===================================================
            case GameStatus_.ENTER_FEVER_AGAIN:
                if (m_statusTimer.IsAbove(m_timeData.FEVER_ENTER_AGAIN_SHOW_TIME, true))
                {
                    // Adds the picked free spins once more to the spins left and to the running
                    // total, then spins again.
                    m_nSpinTimes_Net += m_nThisRoundFreeSpin_Net;
                    m_nThisRoundTotalFreeSpin_Net += m_nThisRoundFreeSpin_Net;
                    m_feverGameBar.SetContent(m_nSpinTimes_Net.ToString());

                    Spin();
                }
                break;
            //===========================================================================================================
            // 顯示試算效果
            //===========================================================================================================
            case GameStatus_.SHOW_LIGHT_TO_SCORE_EFFECT:
                if (m_statusTimer.IsAbove(m_timeData.LIGHT_TO_SCORE_TIME, true))
                {
                    // The count sound plays only when the multiplier is above 1.
                    if (m_nThisRoundAllWin_Net > 1)
                    {
                        m_soundMgr.PlaySound("sound_freeCount");
                    }
                    // Replaces the displayed win with the multiplied total; for example, a spin
                    // sum of 200 with multiplier 3 shows 600.
                    SetWinNum(m_dFinalTotalWin_Net);
                    m_inforController.SetInforObj(Heroines_MG_FeveInforControllerType.EFFECT_LIGHT_TO_SCORE, false);
                    MonoSingleton<BgmManager>.Instance.StopBgmAll();
                    GoNextStatus(GameStatus_.SCORE_X_N);
                }
                break;
            //===================================================
            // 提示ScoreX17
            //===================================================
            case GameStatus_.SCORE_X_N:
                if (m_statusTimer.IsAbove(m_timeData.SCORE_X_N_TIME, true))
                {
                    PlayTableAnimation(m_resultTableTwn, true);
                    //all feverbar => off
                    m_feverGameBar.Display(false);
                    MonoSingleton<BgmManager>.Instance.PlayBgm("bgm_freeresult");
                    GoNextStatus(GameStatus_.SHOW_RESULT_TABLE);
                }
                break;
            //===================================================
            // 顯示結果面板
            //===================================================
            case GameStatus_.SHOW_RESULT_TABLE:
                // After the result table fades in, touch opens and the game waits until the host
                // calls EndFeverGame.
                if (m_statusTimer.IsAbove(m_timeData.ITEM_TABLE_FADE_IN_TIME, true))
                {
                    GameEnableTouch(true);
                    GoNextStatus(GameStatus_.WAIT_PLAYER);
                }
                break;
            //===================================================
            // END
            //===================================================
            case GameStatus_.END:
                // Waits one fade so the closing result table finishes before every tween is reset
                // and every panel is hidden.
                if (m_statusTimer.IsAbove(m_timeData.ITEM_TABLE_FADE_IN_TIME, true))
                {
                    ResetTween(TweenType.ALL);
                    m_inforController.SetInforObjAll(false);
                    // Stops Update from ticking and lets CheckClientHaveFever detect the bonus
                    // again.
                    m_isEnding = true;
                    m_isPlayFeverGame = false;

                    NetworkConnt.Instance.ReceiveFeverNextLevelDataEvent -= ReceiveFeverNextLevelDelegate;
                    GoNextStatus(GameStatus_.INIT);
                    GameEnableTouch(true);

                }
                break;
            //===================================================
            // do nothing
            //===================================================
            case GameStatus_.WAIT_PLAYER: //do nothing
            case GameStatus_.WAIT_ROUND_DATA: //do nothing
                break;

            // Applies a status queued by ChangeStatus; because m_status was set to CHANGE_STATUS
            // without touching m_lastStatus, GoNextStatus restarts the timer only if the target
            // differs from the status before the change.
            case GameStatus_.CHANGE_STATUS:
                GoNextStatus(m_tempStatus);
                break;

            default:
                break;
        }
    }


    // = = = = = = = = = = = = = = = = = = = = = ==  = = = = = = = = = = = = =
    // Privatr METHOD
    // = = = = = = = = = = = = = = = = = = = = = ==  = = = = = = = = = = = = =

    //==================================================================================================
    // 將item與result的數值設定
    // 基本上只由Item的物件數值=> FreeSpin, allWIn....
    // 結果面板：結果面板資訊
    //==================================================================================================
    private void ItemTableAssign(int _index, int _freeSpin, int _allWin)
    {
        // Writes one panel's multiplier and free-spin labels, which OnTouchItem later reads back
        // as the round values.
        m_feverItemList[_index].SetAllWin(_allWin);
        m_feverItemList[_index].SetFreeSpin(_freeSpin);
    }

    private void ResultTableAssign(int _freeSpin, double _totalWin, int _allWin, double _finalWin)
    {
        m_resultTableController.SetFreeSpinLabel(_freeSpin);
        m_resultTableController.SetScoreLabel(_totalWin, _allWin, _finalWin);
    }
    /// <summary>
    /// spin
    /// </summary>
    private void Spin()
    {

        // Clears the previous spin's result and win lines so that ShowLine and the SHOW_LINE wait
        // do not reuse them.
        CleanResultData();                                                  //清除參數        
        m_WheelControl.SpinAll(WheelController.SpinSpeed.Fast, Wheel.RotateDirection.Down);
        // Shows the count before decrementing it, so the bar displays the spin now starting,
        // counted down.
        m_feverGameBar.SetContent(m_nSpinTimes_Net.ToString());
        m_nSpinTimes_Net--;
        // Raises the music volume for the spin; ShowLine lowers it again when a spin wins.
        MonoSingleton<BgmManager>.Instance.StartTweenVolume(FEVER_BGM, 0.8f, 0.2f, UITweener.Style.Once);

        if (m_bIsNetMode)
        {
            // Choice 0 requests the next spin's result; the reply moves the state to SPIN while
            // the wheels are already turning.
            SendCmdNextLevel(0);
            GoNextStatus(GameStatus_.WAIT_ROUND_DATA);
        }
        else
        {
            // =========================================
            // 單機的轉盤數據生成器
            // =========================================
            WheelResultDataGenerator();
            GoNextStatus(GameStatus_.SPIN);
        }

        if (!MonoSingleton<BgmManager>.Instance.IsPlaying(FEVER_BGM))
        {
            MonoSingleton<BgmManager>.Instance.PlayBgm(FEVER_BGM);
        }
    }
    /// <summary>
    /// stop spin and display results
    /// </summary>
    private void StopSpin()
    {
        // Stops the wheels on _nResultAry, which the offline generator or the server reply must
        // have set before SPIN_TIME ran out.
        m_WheelControl.StopAll(_nResultAry, WheelController.StopMode.Fast);

        GoNextStatus(GameStatus_.STOP_SPIN);
    }
    /// <summary>
    /// show the bingo
    /// </summary>
    private void ShowLine()
    {
        if (_nBingoLine != null)        //是否有中獎
        {
            // Network data already holds the line IDs at key 0 and the position table at key 1,
            // and the server supplies the win amounts.
            if (m_bIsNetMode)
            {
                _nShowLineIDArray = _nBingoLine[0] as int[];
                _nShowBingoArray = _nBingoLine[1] as int[,];
            }
            else
            {
                // Offline, key 2 is this spin's win and is added to the running sum, and the line
                // IDs are built from the count at key 0 and the position table at key 1.
                m_dWin_Net = (_nBingoLine[2] == null) ? 0 : (double)_nBingoLine[2];
                m_dFinalWin_Net += m_dWin_Net;
                _nShowBingoArray = _nBingoLine[1] as int[,];
                _nShowLineIDArray = GetLineShowArray((int)_nBingoLine[0], _nShowBingoArray);
            }
            MonoSingleton<BgmManager>.Instance.StartTweenVolume(FEVER_BGM, 0.3f, 0.2f, UITweener.Style.Once);

        }
        // Runs even when there is no win, with null arrays, so the award display is reset for a
        // losing spin.
        SetBingoLineArray(_nShowLineIDArray, _nShowBingoArray);                 //設定播放ID
        // Recomputed after each spin; for example, a summed win of 150 with multiplier 5 gives
        // 750.
        m_dFinalTotalWin_Net = m_dFinalWin_Net * m_nThisRoundAllWin_Net;

        UpdateBingoAndWinNum(m_dFinalWin_Net);      //更新資訊
        //==========================================
        GoNextStatus(GameStatus_.SHOW_LINE);
    }




    private void CleanResultData()
    {
        _nResultAry = null;
        if (_nBingoLine != null)
        {
            _nBingoLine.Clear();
        }
        _nShowBingoArray = null;
        _nShowLineIDArray = null;
    }
    /// <summary>
    /// 改變Status
    /// </summary>
    /// <param name="state"></param>
    private void ChangeStatus(GameStatus_ state)
    {
        // Queues the status instead of entering it, so server replies take effect on the next
        // UpdateStatus pass inside the frame loop.
        m_status = GameStatus_.CHANGE_STATUS;
        m_tempStatus = state;
    }
    /// <summary>
    /// 執行狀態
    /// </summary>
    /// <param name="state"></param>
    private void GoNextStatus(GameStatus_ state)
    {
        m_status = state;
        // Entering the status already recorded in m_lastStatus keeps the timer running instead of
        // restarting it.
        if (m_status != m_lastStatus)
        {
            m_lastStatus = m_status;
            m_statusTimer.Reset();
        }
    }


    /// <summary>
    /// Returns the first showCount line indices whose first reel position is not -1. For each
    /// chosen line it sets the flags in the array from GetAwardFrameMatchList, one per reel, to
    /// whether that reel has a position; for example, with showCount 2 and rows 0 and 4 matching,
    /// it returns {0, 4}.
    /// </summary>
    private int[] GetLineShowArray(int showCount, int[,] checkArray)
    {
        int[] showArray = new int[showCount];
        int count = 0;
        // checkArray must have at least as many rows as m_AwardControl.Lines, because each line
        // index is used as a row.
        for (int i = 0; i < m_AwardControl.Lines.Length; i++)
        {
            if (checkArray[i, 0] != -1 && count < showCount)
            {
                showArray[count] = i;
                count++;
                bool[] frame = m_AwardControl.GetAwardFrameMatchList(i);
                if (frame != null)
                {
                    for (int m = 0; m < frame.Length; m++)
                    {
                        frame[m] = (checkArray[i, m] != -1);
                    }
                }
            }
        }
        return showArray;
    }

    private void StopShowBingo()
    {
    }
    /// <summary>
    /// 設置播放中獎畫面
    /// </summary>
    /// <param name="nShowLineAry"></param>
    /// <param name="nCheckAry"></param>
    private void SetBingoLineArray(int[] nShowLineAry, int[,] nCheckAry)
    {
        m_AwardControl.AwardLineIDAry = nShowLineAry;
        // Transposes the flat result into [cell, reel] order; for example, index 7 (reel 1, cell
        // 2) goes to voteTable[2, 1].
        int[,] voteTable = new int[WHEEL_COUNT, WHEEL_LENGTH];
        // Needs _nResultAry to be set, so it must run after the spin's result has been stored.
        for (int i = 0; i < _nResultAry.Length; i++)
        {
            int wheel = i / WHEEL_LENGTH;
            int pos = i % WHEEL_LENGTH;
            voteTable[pos, wheel] = _nResultAry[i];
        }
        // Looks up the symbol on each winning line from the transposed table and the position
        // table and hands it to the award display.
        m_AwardControl.AwardLineSymbolAry = GameData.Instance.GetSymbolIDWithBingoLineID(nShowLineAry, voteTable, nCheckAry, null, null, WHEEL_COUNT);
    }





    /// <summary>
    /// 更新中獎文字
    /// </summary>
    /// <param name="dMoney"></param>
    private void UpdateBingoAndWinNum(double dMoney)
    {
        SetWinNum(dMoney);
        ShowBingoAndWinNum();
    }

    private void SetWinNum(double dMoney)
    {
        // Negative amounts are ignored and leave the shown win unchanged.
        if (dMoney < 0)
        {
            return;
        }
        // The shared game data holds the win value, and the award control redraws its numbers from
        // it.
        GameData.Instance.WinNum = dMoney;
        m_AwardControl.UpdateWinNumbers(true, false);
    }

    private void ShowBingoAndWinNum()
    {
        // Plays the award sequence once, without looping and without scatter or line frames.
        m_AwardControl.loopShowAward = false;
        m_AwardControl.showScatterFrames = false;
        m_AwardControl.showLineAwardFrames = false;
        m_AwardControl.StartAwardDisplaySequence();
    }

    private Dictionary<int, object> GetBingoAndWinNum(int[] nResultAry)
    {
        // Reads the current _nResultAry field. ShowLine reads the returned dictionary as a count
        // at key 0, a position table at key 1 and a win at key 2.
        return GameData.Instance.GetBingoLineData(_nResultAry, iFeverID, 5, 5);
    }
    #region TWEEN ACTIVE Control
    //===============================================================
    // 作用Twn + 設定Twn _ isOpen ==> True代表Twn生效當時的動作
    //===============================================================
    private void PlayTableAnimation(TweenScale twn, bool isOpen)
    {
        // Both the panel and the dark screen are activated and reset before the tween's values are
        // set, so each call restarts from its from value.
        twn.gameObject.SetActive(true);
        twn.Reset();

        m_darkScreenTwn.gameObject.SetActive(true);
        m_darkScreenTwn.Reset();

        twn.style = UITweener.Style.Once;
        m_darkScreenTwn.duration = m_timeData.ITEM_TABLE_DARK_SCREEN_FADE_TIME;

        // Opening scales the panel from 0 to 1 with an overshoot over ITEM_TABLE_FADE_IN_TIME and
        // dims the screen to 0.7 alpha; closing reverses both over ITEM_TABLE_FADE_OUT_TIME. The
        // status timers wait for those same times.
        if (isOpen)
        {
            twn.method = UITweener.Method.EaseOutBack;

            twn.duration = m_timeData.ITEM_TABLE_FADE_IN_TIME;
            twn.from.x = twn.from.y = 0f;
            twn.to.x = twn.to.y = 1f;

            m_darkScreenTwn.from = 0f;
            m_darkScreenTwn.to = 0.7f;
        }
        else
        {
            twn.method = UITweener.Method.EaseInBack;

            twn.duration = m_timeData.ITEM_TABLE_FADE_OUT_TIME;
            twn.from.x = twn.from.y = 1f;
            twn.to.x = twn.to.y = 0f;

            m_darkScreenTwn.from = 0.7f;
            m_darkScreenTwn.to = 0f;
        }

        twn.enabled = true;
        m_darkScreenTwn.enabled = true;
    }

    /// <summary>
    /// Same as the scale version, but fades alpha from 0 to 1 or from 1 to 0, with no easing method
    /// set.
    /// </summary>
    private void PlayTableAnimation(TweenAlpha twn, bool isOpen)
    {
        twn.gameObject.SetActive(true);
        twn.Reset();

        m_darkScreenTwn.gameObject.SetActive(true);
        m_darkScreenTwn.Reset();

        twn.style = UITweener.Style.Once;
        m_darkScreenTwn.duration = m_timeData.ITEM_TABLE_DARK_SCREEN_FADE_TIME;

        if (isOpen)
        {
            twn.duration = m_timeData.ITEM_TABLE_FADE_IN_TIME;
            twn.from = 0f;
            twn.to = 1f;

            m_darkScreenTwn.from = 0f;
            m_darkScreenTwn.to = 0.7f;
        }
        else
        {
            twn.duration = m_timeData.ITEM_TABLE_FADE_OUT_TIME;
            twn.from = 1f;
            twn.to = 0f;

            m_darkScreenTwn.from = 0.7f;
            m_darkScreenTwn.to = 0f;
        }

        twn.enabled = true;
        m_darkScreenTwn.enabled = true;
    }
    //==============================================
    // Twn Reset => 初始的Twn設定 + 進入條件設定 ==>　所有的Twn都在這兒設定比較周全！
    //==============================================
    private void ResetTween(TweenType _type)
    {
        switch (_type)
        {
            // Used by END: resets the three panel tweens and hides the panels and the dark screen,
            // the same starting state that Start sets up.
            case TweenType.ALL:
                if (m_darkScreenTwn) { m_darkScreenTwn.Reset(); }
                if (m_selectItemTableTwn) { m_selectItemTableTwn.Reset(); }
                if (m_resultTableTwn) { m_resultTableTwn.Reset(); }
                foreach (Heroines_MG_FeverItemController _cnt in m_feverItemList)
                {
                }
                m_selectItemTableTwn.gameObject.SetActive(false);
                m_resultTableTwn.gameObject.SetActive(false);
                m_darkScreenTwn.gameObject.SetActive(false);
                break;
            case TweenType.DARK_SCREEN:
                if (m_darkScreenTwn) { m_darkScreenTwn.Reset(); }
                break;
            case TweenType.SLECET_ITEM_TABLE:
                if (m_selectItemTableTwn) { m_selectItemTableTwn.Reset(); }
                break;
            case TweenType.RESULT_TABLE:
                if (m_resultTableTwn) { m_resultTableTwn.Reset(); }
                break;
            case TweenType.ITEM_ARRAY:
                foreach (Heroines_MG_FeverItemController _cnt in m_feverItemList)
                {
                }
                break;
        }
    }

    #endregion  //TWEEN ACTIVE Control

    // ==========================================
    // 判斷是否會再次的進入Fever模式
    // ==========================================
    #region 進入FeverGame判斷方法
    //=============================
    //　繼承來自API的方法
    //=============================
    public override bool IsClientCheckFever
    {
        // Tells the base game that this class decides on the client whether a spin triggers the
        // bonus.
        get { return true; }
    }

    public override bool CheckClientHaveFever(int[] nResultAry)
    {
        // A spin made during the bonus never counts toward entering it again.
        if (m_isPlayFeverGame) { return false; }
        int count = 0;
        // For reel i it checks cells 1 to 3, flat indices i*5+1 to i*5+3; for example, reel 2
        // checks indices 11, 12 and 13.
        for (int i = 0; i < WHEEL_COUNT; i++)
        {
            for (int j = 1; j <= WHEEL_DISPLAY_COUNT; j++)
            {
                if (nResultAry[i * WHEEL_COUNT + j] == iFeverID)
                {
                    count++;
                }
            }
        }

        // Three or more fever symbols anywhere in the visible cells trigger the bonus, whether or
        // not they are on the same reel.
        return (count >= 3);
    }

    public override int[] GetClientAssignFeverData()
    {
        // A fixed result of 25 entries, one per cell of the five five-cell reels, returned
        // whenever the client assigns the bonus result.
        int[] _nResultAry = {
            15, 10,  1,  15, 11, 10, 11, 2,  16, 10,
            10, 12,  2,  17, 14, 10, 13, 2,  18, 11,
            10, 14,  3,  19, 18
        };

        return _nResultAry;
    }
    #endregion //進入FeverGame判斷方法

    // ==========================================
    // FeverGame 資料產生器 =>　前端數據還有後端數據
    // ==========================================
    #region FeverGame 資料產生器
    //=============================
    //　前端數據
    //=============================
    //轉盤資料產生器
    private void RoundDataGenerator()
    {
        if (m_bIsNetMode)
        {
            for (int i = 0; i < m_feverItemList.Count; i++)
            {
                // Network mode fills panel i from the server pair: entry 2i as free spins and 2i+1
                // as multiplier.
                ItemTableAssign(i, m_feverItemData[(2 * i)], m_feverItemData[(2 * i) + 1]);
            }
        }
        else
        {
            // Offline pairs by index: (6 free spins, x1), (4, x3) and (2, x5), so fewer spins come
            // with a larger multiplier.
            int[] limitSpin = new int[3] { 1, 3, 5 };
            int[] fakeLimitSpin = new int[3] { 6, 4, 2 };
            List<int> randomNumList = new List<int>();

            //隨機抽取不重複的編號
            int _randomNum;
            // Draws distinct indices from 0 to 2 to shuffle the three pairs across the panels;
            // only three distinct values exist, so the draw assumes at most three panels.
            for (int i = 0; i < m_feverItemList.Count; i++)
            {
                do
                {
                    _randomNum = UnityEngine.Random.Range(0, 3);
                } while (randomNumList.IndexOf(_randomNum) != -1);

                randomNumList.Add(_randomNum);
            }

            //轉盤設定結果
            for (int i = 0; i < m_feverItemList.Count; i++)
            {
                // The same random index picks both values, which keeps each pair together; for
                // example, index 1 gives 4 free spins and multiplier 3.
                ItemTableAssign(i, fakeLimitSpin[randomNumList[i]], limitSpin[randomNumList[i]]);
            }
        }
    }
    //=============================
    // wheel Data Generator
    //=============================
    private void WheelResultDataGenerator()
    {
        //===================================
        // 一般取得轉盤數據的生成
        //===================================
        _nResultAry = GameData.Instance.getStopReelSymbol();

        //bingo and win number    
        _nBingoLine = GetBingoAndWinNum(_nResultAry);
    }
    #endregion //FeverGame 資料產生器

    // ==========================================
    // FeverGame 單機模式 與 網路模式 轉換的方法集合
    // ==========================================
    #region FeverGame 單機模式 與 網路模式 轉換的方法集合
    //================================================================
    //　進入FeverGame的恢復機制
    //================================================================
    public void RecoverGame(IDictionary dicData)
    {
        // Recovery data uses the same "fever_map" list of key/value entries as live replies; an
        // empty or missing list leaves the state unchanged.
        IList mapList = (IList)dicData["fever_map"];
        if (mapList == null || mapList.Count <= 0) { Debug.Log(" ===== No define recovery data can use!!!! ", Debug.PrintLevel.all); return; }
        SetRecoverData(mapList);
        // A multiplier of 0 or less means no panel was picked, so the selection table is rebuilt
        // from the recovered item values.
        if (m_nThisRoundAllWin_Net <= 0)              //item table havn't select or havn't spin yet!!
        {
            GoNextStatus(GameStatus_.READY);
        }
        else                                            //current state is result table or havn't bingo yet!!
        {
            //make winNum to keep win money 
            UpdateBingoAndWinNum(m_dFinalWin_Net);

            m_inforController.SetAllWin(m_nThisRoundAllWin_Net);
            m_inforController.SetInforObj(Heroines_MG_FeveInforControllerType.BACK_GROUND, true);
            m_inforController.PlayFrameAlpha(0, 1);
            m_inforController.SetInforObj(Heroines_MG_FeveInforControllerType.INFOR, true);
            m_inforController.SetInforObj(Heroines_MG_FeveInforControllerType.EFFECT, true);
            m_inforController.SetInforObj(Heroines_MG_FeveInforControllerType.INFOR_TWN, true);
            m_inforController.PlayInforAlpha(1, 0, 1, UITweener.Style.Once);
            m_inforController.PlayInforWordAlpha(1, 0, 1, UITweener.Style.Once);

            GoNextStatus(GameStatus_.READY_TO_SPIN);
        }
        // Applies the recovered fake-wheel map, unless one was already applied during this entry.
        SetFakeWheel(m_iFakeWheelMap);
    }
    //================================================================
    // 發送封包
    //================================================================
    public void SendCmdNextLevel(int _choice = 0)
    {
        // Tournament play sends the ticket serial along with the choice; both paths pass -1 at
        // entry, a panel index on pick and 0 for each spin.
        if (GameData.Instance.IsTournament)
        {
            NetworkConnt.Instance.sendTourFeverGameNextLevel(_choice, PlayerData.Instance.m_iTicketSerialID);
        }
        else
        {
            NetworkConnt.Instance.sendFeverGameNextLevel(_choice);
        }
    }
    //================================================================
    // 從Server取回得數據
    //================================================================
    public void ReceiveFeverNextLevelDelegate(object sender, EventArgs e)
    {
        NetworkConnt.ReceiveFeverNextLevelArgs args = e as NetworkConnt.ReceiveFeverNextLevelArgs;
        //get fever Data Type
        int _iFeverDataType = Convert.ToInt32(args.m_FeverData["fever_id"]);
        IList _fevlist = (IList)args.m_FeverData["fever_map"];

        if (_fevlist != null)
        {
            GetServerDataByType((FeverDataType)_iFeverDataType, _fevlist);
        }
        else
        {
            Debug.LogError("FeverData error");
        }
    }
    //================================================================
    // 依資料類型處理Server數據
    //================================================================
    private void GetServerDataByType(FeverDataType _FeverDataType, IList _listData)
    {
        switch (_FeverDataType)
        {
            // Free-spin and end replies are read the same way and both resume the spin timer, so
            // the server's final spin ends through the usual SHOW_LINE check.
            case FeverDataType._FREE_SPIN:      //  滾輪階段：使用該API
                SetFreeSpinData(_listData);
                ChangeStatus(GameStatus_.SPIN);
                break;
            case FeverDataType._RECOVER:        //  恢復資料
                SetRecoverData(_listData);
                // Uses the same rule as RecoverGame: a multiplier of 0 or less returns to the
                // selection table, otherwise spinning resumes.
                ChangeStatus((m_nThisRoundAllWin_Net <= 0) ? GameStatus_.READY : GameStatus_.READY_TO_SPIN);
                break;
            case FeverDataType._END:            //  此Fever遊戲結束
                SetFreeSpinData(_listData);
                ChangeStatus(GameStatus_.SPIN);
                break;
            case FeverDataType._ITEM_DATA:       //　前端數據
                SetItemData(_listData);
                ChangeStatus(GameStatus_.READY);
                break;
            case FeverDataType._PLAYER_SELECT_DATA:
                SetPlayerSelectData(_listData);
                // The server's pick values replace those OnTouchItem copied from the panel before
                // the click effect shows them.
                ChangeStatus(GameStatus_.SHOW_CLICK_ITEM_EFFECT);
                break;
            default:
                Debug.LogError("FeverDataType type not define");
                break;
        }
    }
    //================================================================
    // 取用Item資料
    //================================================================
    private void SetItemData(IList lData)
    {
        foreach (IDictionary dicData in lData)
        {
            int iKey = Convert.ToInt32(dicData["key"]);
            switch ((FeverItemDataKey)iKey)
            {

                // Copies exactly six values; a list shorter than m_feverItemData throws an
                // exception.
                case FeverItemDataKey.ALL_DATA:
                    IList _itemData = (IList)dicData["value"];
                    for (int i = 0; i < m_feverItemData.Length; i++)
                    {
                        m_feverItemData[i] = Convert.ToInt32(_itemData[i]);
                    }
                    break;
                case FeverItemDataKey.FAKE_WHEEL:
                    Debug.LogWarning("== Get_Fake_Wheel_Data ==");
                    // Fake-wheel data is parsed only until SetFakeWheel has applied a map; if
                    // parsing fails, the error is logged and the previous map is kept.
                    if (!m_isFakeWheelAlready)
                    {
                        try
                        {
                            //繪製轉輪數據
                            IList wheelMap = (IList)dicData["value"];
                            m_iFakeWheelMap = ResolveFakeWheel(wheelMap);
                        }
                        catch
                        {
                            Debug.LogError("..ResolveFakeWheel_Fail..");
                        }
                    }
                    break;
            }
        }
    }
    //================================================================
    //　取用player資料
    //================================================================
    private void SetPlayerSelectData(IList lData)
    {
        foreach (IDictionary dicData in lData)
        {
            int iKey = Convert.ToInt32(dicData["key"]);
            switch ((FeverPlayerSelectDataKey)iKey)
            {
                //玩家所得的自由選擇資訊：FreeSpin
                case FeverPlayerSelectDataKey.PLAYER_FREE_SPIN:
                    // Only the granted free spins and the multiplier are updated; the remaining
                    // count is not reset here.
                    m_nThisRoundFreeSpin_Net = Convert.ToInt32(dicData["value"]);
                    break;
                //玩家所得的自由選擇資訊：PlayerWin
                case FeverPlayerSelectDataKey.PLAYER_ALL_WIN:
                    m_nThisRoundAllWin_Net = Convert.ToInt32(dicData["value"]);
                    break;
            }
        }
    }
    //================================================================
    // 取用FreeSpin資料
    //================================================================
    private void SetFreeSpinData(IList lData)
    {
        foreach (IDictionary dicData in lData)
        {
            int iKey = Convert.ToInt32(dicData["key"]);
            switch ((FeverFreeSpinDataKey)iKey)
            {
                //===========================
                // 剩餘次數(nSpinTimes)
                //===========================
                case FeverFreeSpinDataKey.FREE_SPIN_COUNT:
                    // The server's remaining count replaces the local one that Spin decremented,
                    // so the server decides when SHOW_LINE ends the round.
                    m_nSpinTimes_Net = Convert.ToInt32(dicData["value"]);
                    break;
                case FeverFreeSpinDataKey.PLAYER_ALL_WIN:
                    m_nThisRoundAllWin_Net = Convert.ToInt32(dicData["value"]);
                    break;
                //===================================
                // result　轉盤
                //===================================
                case FeverFreeSpinDataKey.WHEEL_RESULT:
                    // Replaces _nResultAry with a new array, which StopSpin and SetBingoLineArray
                    // then read.
                    ConvertWheelDataToArray((IList)dicData["value"], ref _nResultAry);
                    break;
                //====================================
                // 中獎連線
                //====================================
                case FeverFreeSpinDataKey.BINGO_LINE:
                    // An empty or missing list yields null, which the rest of the spin treats as
                    // no win.
                    _nBingoLine = GetBingoLineArray((IList)dicData["value"]);
                    break;
                //====================================
                // 這次轉得分數：SingleWin 
                //====================================
                case FeverFreeSpinDataKey.SINGLE_WIN:
                    m_dWin_Net = Convert.ToDouble(dicData["value"]);
                    break;
                //===============================
                // 這次轉得分數：TotalWin 
                //===============================
                case FeverFreeSpinDataKey.TOTAL_WIN:
                    // Network mode takes the running sum of wins from the server instead of adding
                    // up spin wins as the offline path does.
                    m_dFinalWin_Net = Convert.ToDouble(dicData["value"]);
                    break;
            }
        }
    }
    //================================================================
    // 取用返回資料
    //================================================================
    private void SetRecoverData(IList lData)
    {
        foreach (IDictionary dicData in lData)
        {
            int iKey = Convert.ToInt32(dicData["key"]);
            switch ((RecoveryDataKey)iKey)
            {
                case RecoveryDataKey.PLAYER_ALL_WIN:
                    m_nThisRoundAllWin_Net = Convert.ToInt32(dicData["value"]);
                    break;
                case RecoveryDataKey.FREE_SPIN_COUNT:
                    m_nSpinTimes_Net = Convert.ToInt32(dicData["value"]);
                    break;
                case RecoveryDataKey.TOTAL_WIN:
                    m_dFinalWin_Net = Convert.ToDouble(dicData["value"]);
                    break;
                case RecoveryDataKey.PLAYER_FREE_SPIN:
                    m_nThisRoundFreeSpin_Net = Convert.ToInt32(dicData["value"]);
                    break;
                // Recovered panel values use the same six-entry layout as live item data.
                case RecoveryDataKey.ALL_DATA:
                    IList _itemData = (IList)dicData["value"];
                    for (int i = 0; i < m_feverItemData.Length; i++)
                    {
                        m_feverItemData[i] = Convert.ToInt32(_itemData[i]);
                    }
                    break;
                case RecoveryDataKey.FAKE_WHEEL:
                    Debug.LogWarning("== Get_Fake_Wheel_Data ==");
                    if (!m_isFakeWheelAlready)
                    {
                        try
                        {
                            //繪製轉輪數據
                            IList wheelMap = (IList)dicData["value"];
                            m_iFakeWheelMap = ResolveFakeWheel(wheelMap);
                        }
                        catch
                        {
                            Debug.LogError("..ResolveFakeWheel_Fail..");
                        }
                    }
                    break;
            }
        }
    }
    //================================================================
    // 轉換中獎的轉輪數據
    //================================================================
    private void ConvertWheelDataToArray(IList reelResultList, ref int[] targetAry)
    {
        int arrayIndex = 0;
        // Always allocates a new array of 25 entries; every reel list must have WHEEL_LENGTH
        // entries stored as long values, since more entries overflow reelData and other types fail
        // the cast.
        targetAry = new int[WHEEL_COUNT * WHEEL_LENGTH];
        int outCounter;
        int inCounter = 0;
        int _index = 0;
        for (outCounter = 0; outCounter < WHEEL_COUNT; outCounter++)
        {
            IList reelCache = (IList)reelResultList[outCounter];
            int[] reelData = new int[WHEEL_LENGTH];
            inCounter = 0;
            foreach (long symbolIndex in reelCache)
            {
                reelData[inCounter] = Convert.ToInt32(symbolIndex);
                inCounter++;
            }

            // Each reel is written in reverse order; a reel list [a, b, c, d, e] for reel 1
            // becomes e, d, c, b, a at indices 5 to 9.
            _index = WHEEL_LENGTH - 1;

            for (; _index >= 0; _index--)
            {
                targetAry[arrayIndex] = reelData[_index];
                arrayIndex++;
            }
        }
    }
    //================================================================
    // 取得中獎的行
    //================================================================
    private Dictionary<int, object> GetBingoLineArray(IList lWinLine)
    {
        if (lWinLine == null || lWinLine.Count == 0)
        {
            return null;
        }
        int count = 0;
        int[] lineId = new int[lWinLine.Count];
        // Rows are indexed by the server's line ID and columns by reel, so every line ID must be
        // below LinesMax.
        int[,] checkPos = new int[GameData.Instance.sceneData.LinesMax, WHEEL_COUNT];
        foreach (IDictionary dicBingo in lWinLine)
        {
            //ID
            lineId[count] = Convert.ToInt16(dicBingo["line_id"]);
            //symbol positions
            IList symbolPos = (IList)dicBingo["symbols"];
            int loopIndex = 0;
            foreach (long pos in symbolPos)
            {
                int p = Convert.ToInt32(pos);
                // Position 0 marks a reel that is not part of the win (-1). Other positions are
                // mirrored as WHEEL_LENGTH-1-p to match the reversed reel order, so p=1 becomes 3
                // and p=3 becomes 1.
                if (p != 0)
                {
                    checkPos[lineId[count], loopIndex] = Convert.ToInt16(WHEEL_LENGTH - 1 - p);
                }
                else
                {
                    checkPos[lineId[count], loopIndex] = -1;
                }
                loopIndex++;
            }
            //save
            count++;
        }

        Dictionary<int, object> _dicBingo = null;
        if (count > 0)
        {
            _dicBingo = new Dictionary<int, object>();
            // Key 0 holds the line IDs and key 1 the position table, the layout ShowLine reads in
            // network mode.
            _dicBingo.Add(0, lineId);
            _dicBingo.Add(1, checkPos);
        }
        return _dicBingo;
    }
    //================================================================
    // 解析假的轉輪
    //================================================================
    private short[][] ResolveFakeWheel(IList lWheelData)
    {
        int _nRow = WHEEL_COUNT;
        short[][] _wheelData = new short[WHEEL_COUNT][];
        // Only the first entry of the list is read; its keys "0" to "4" hold one symbol list per
        // reel, and a missing key leaves that reel's row null.
        IDictionary _dicWheelData = (IDictionary)lWheelData[0];

        for (int i = 0; i < _nRow; i++)
        {
            if (_dicWheelData.Contains(i.ToString()))
            {
                IList _listWheel = (IList)_dicWheelData[i.ToString()];
                _wheelData[i] = new short[_listWheel.Count];
                for (int k = 0; k < (_listWheel.Count); k++)
                {
                    _wheelData[i][k] = Convert.ToInt16(_listWheel[k]);
                }
            }
        }
        m_isFakeWheelGetFinish = true;
        Debug.LogWarning("m_isFakeWheelGetFinish ::"+ m_isFakeWheelGetFinish);
        return _wheelData;
    }
    //================================================================
    // 設定假的轉輪
    //================================================================
    private void SetFakeWheel(short[][] _wheelData)
    {
        // Applies a map once per fever entry; EndFeverGame clears the flag for the next entry.
        if (m_isFakeWheelAlready) { return; }
        Debug.LogWarning("*******************SetFakeWheel*******************");
        _MainGameHostPlus.SetFakeWheel(_wheelData);
        m_isFakeWheelGetFinish = false;
        m_isFakeWheelAlready = true;
    }
    #endregion //FeverGame 單機模式 與 網路模式 轉換的方法集合

}

/*
 * Runs a grid of Wheel_Grid reels through a slot spin. SpinAll starts every stopped wheel.
 * WaitingForStop starts a per-frame coroutine that watches the wheels stop in index order.
 * StopAll, StopSingle, QuickStop or the prewin chain then schedule coroutines that give each wheel
 * its final symbols. Results arrive as one flat int array with SYMBOL_AMOUNT entries per wheel,
 * which is sliced per wheel and turned into Symbol.Infomation before stopping. Prewin state
 * (m_PreWinWheelArray, m_PreWinFrameIDAry, m_HavePreWin, m_PreWinWheelStartID) is built by
 * GetServerPreWin, CheckLocalPreWin or GetScatterPrewinData before the stop, and lets StopSingle
 * skip flagged wheels; Init must run first, since it sizes these arrays and subscribes
 * OnWheelSingleStop, which counts stops in WheelStopConut.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Class. 輪帶控制-Grid
/// </summary>
public class WheelController_Grid : MonoBehaviour
{
    #region 常數

    /// <summary>
    /// 常數。滾輪轉動逾時時間，超過後強制停輪
    /// </summary>
    public const float WHEEL_ROTATING_TIME = 50f;

    #endregion

    #region 委派

    /// <summary>
    /// 委派。所有滾輪要開始滾動的通知
    /// </summary>
    public System.Action Event_SpinAll;

    /// <summary>
    /// 委派。單支滾輪滾動的通知
    /// </summary>
    public System.Action<int> Event_SpinSingleWheel;
    /// <summary>
    /// 委派。當滾輪轉動通知
    /// </summary>
    public Action Event_WheelRotateStart;
    /// <summary>
    /// 委派。當單支滾輪將要停通知
    /// </summary>
    public Action<int> Event_StopSingleWheel;

    /// <summary>
    /// 委派。當滾輪全部停止通知
    /// </summary>
    public Action Event_StopAllWheel;

    /// <summary>
    /// 委派。當遊戲進入預測
    /// </summary>
    public Action<int> Event_PrewinStart;

    /// <summary>
    /// 委派。當遊戲結束預測
    /// </summary>
    public Action<int> Event_PrewinFinished;
    #endregion

    #region 輪帶停輪模式列舉

    /// <summary>
    /// 滾輪停輪模式枚舉
    /// </summary>
    public enum StopMode
    {
        /// <summary>
        /// 正常
        /// </summary>
        Normal,

        /// <summary>
        /// 停輪較慢
        /// </summary>
        Slow,

        /// <summary>
        /// 停輪超慢
        /// </summary>
        Slower
    }

    #endregion

    #region 欄位

    /// <summary>
    /// Compent. 遊戲音效控制器
    /// </summary>
    [SerializeField]
    private MainGameAudioManager m_AudioController;

    /// <summary>
    /// 引動器
    /// </summary>
    [SerializeField]
    private MainGameHostPlus_Grid m_MainGameHost;

    /// <summary>
    /// Compent. 獎金展示控制器
    /// </summary>
    public AwardDisplayControl AwardController;

    /// <summary>
    /// Compent. 輪帶Array
    /// </summary>
    public Wheel_Grid[] Wheels;

    /// <summary>
    /// Compent. 符號覆蓋動畫Ary
    /// </summary>
    public SymbolAnimCover[] m_SymbolAnimAry;

    /// <summary>
    /// 是否假滾動
    /// </summary>
    public bool isFakeSpin;

    /// <summary>
    /// 滾動方向
    /// </summary>
    [SerializeField]
    private Wheel_Grid.RotateDirection m_RotateDirection = Wheel_Grid.RotateDirection.Down;

    /// <summary>
    /// float. 假滾時延遲真實停輪時間
    /// </summary>
    public float FakeDelayTime = 0.3f;

    /// <summary>
    /// float. 快速滾動時假滾時間;
    /// </summary>
    public float FastStopFakeDelayTime = 0.4f;

    /// <summary>
    /// float. 預設正常停輪時間
    /// </summary>
    public float m_StopTimeNormal = 1.4f;

    /// <summary>
    /// float. prewin停輪時間
    /// </summary>
    public float m_StopTimePrewin = 1.0f;

    /// <summary>
    /// float. 快速停輪時間
    /// </summary>
    public float m_StopTimeFast = 1.0f;

    /// <summary>
    /// float. 超快速停輪時間
    /// </summary>
    public float m_StopTimeFaster = 1.8f;

    /// <summary>
    /// float. 快速停輪間隔時間
    /// </summary>
    public float m_StopGapTimeFast = 0.25f;

    /// <summary>
    /// float. 預設停輪間隔時間
    /// </summary>
    public float m_StopGapTimeNormal = 0.35f;

    /// <summary>
    /// float. 停輪抖動需耗時間
    /// </summary>
    public float m_EndNeedTimeNormalMode = 0.35f;

    /// <summary>
    /// float. 停輪結束Y測位置
    /// </summary>
    public float m_EndPosNormalMode;

    /// <summary>
    /// float. 快速停輪結束Y軸位置
    /// </summary>
    public float m_EndPosFastMode = 100f;

    /// <summary>
    /// float. 快速停輪抖動需耗時間
    /// </summary>
    public float m_EndNeedTimeFastMode = 0.3f;

    /// <summary>
    /// float. 超快速停輪結束Y軸位置
    /// </summary>
    public float m_EndPosFasterMode = 150;

    /// <summary>
    /// float. 超快速停輪抖動需耗時間
    /// </summary>
    public float m_EndNeedTimeFasterMode = 0.3f;

    /// <summary>
    /// int. 預計停輪數量
    /// </summary>
    [NonSerialized]
    public int WheelStopConut;

    /// <summary>
    /// bool. Check停輪時時間
    /// </summary>
    [NonSerialized]
    public bool m_StopOnTime;

    /// <summary>
    /// 遊戲資料
    /// </summary>
    GameData gameData = GameData.Instance;

    /// <summary>
    /// bool. [陣列]是否由Prewin控制停輪
    /// </summary>
    bool[] m_PreWinWheelArray;

    /// <summary>
    /// 陣列。預測的滾輪
    /// </summary>
    private int[] m_PreWinFrameIDAry;

    /// <summary>
    /// bool. 是否啟動PreWin，啟動prewin時開啟
    /// </summary>
    bool m_HavePreWin;

    /// <summary>
    /// int. 首次PreWin啟動
    /// </summary>
    private int m_PreWinWheelStartID = -1;

    /// <summary>
    /// int. 最後檢查過的停輪Index
    /// </summary>
    private int m_LastStopIndex;

    /// <summary>
    /// float. 輪帶已轉動的時間
    /// </summary>
    private float m_RotatingTime;

    /// <summary>
    /// [NonSerialized] int. 滾輪欄數
    /// </summary>
    [NonSerialized]
    public int REEL_ROW = 3;

    /// <summary>
    /// [NonSerialized] int. 滾輪列數
    /// </summary>
    [NonSerialized]
    public int REEL_COLUMN = 5;

    /// <summary>
    /// [NonSerialized] int. 滾輪Array數
    /// </summary>
    [NonSerialized]
    public int REEL_AMOUNT = 5;

    /// <summary>
    /// [NonSerialized] int. 符號數量
    /// </summary>
    [NonSerialized]
    public int SYMBOL_AMOUNT = 1;

    /// <summary>
    /// [NonSerialized] int. 滾輪總數量
    /// </summary>
    [NonSerialized]
    public int TOTAL_REEL_AMOUNT = 15;

    /// <summary>
    /// [NonSerialized] int. 最大吃分線
    /// </summary>
    [NonSerialized]
    public int MAX_LINES = 1;

    #endregion
    #region Unity Events

    /// <summary>
    /// Unity events Start
    /// </summary>
    void Start() { }

    /// <summary>
    /// Unity events OnDestory
    /// </summary>
    void OnDestory()
    {
        // Removes the stop callback that Init added to each wheel, skipping empty slots, so a
        // wheel that outlives this controller no longer calls back into it.
        for (int i = 0; i < Wheels.Length; i++)
        {
            Wheel_Grid wheel = Wheels[i];
            if (wheel != null)
            {
                wheel.Event_WheelStopping -= OnWheelSingleStop;
            }
        }

        // Both arrays are cleared only after the loop, because the loop needs Wheels to find the
        // handlers to remove.
        Wheels = null;
        m_SymbolAnimAry = null;
    }

    #endregion

    #region 公開方法

    /// <summary>
    /// 初始化Scene
    /// </summary>
    public void Init()
    {
        // Converts the three configured end positions from offsets into absolute local Y values
        // measured down from wheel 0's stop anchor: with the anchor at y 0 and m_EndPosFastMode at
        // 100, the fast breaking position becomes -100. The fields are overwritten in place, so a
        // second call subtracts again, turning -100 into 100.
        m_EndPosNormalMode = Wheels[0].SymbolStopPosition.localPosition.y - m_EndPosNormalMode;
        m_EndPosFastMode = Wheels[0].SymbolStopPosition.localPosition.y - m_EndPosFastMode;
        m_EndPosFasterMode = Wheels[0].SymbolStopPosition.localPosition.y - m_EndPosFasterMode;
        // Grid size and symbol counts come from GameData and replace the inspector defaults.
        // TOTAL_REEL_AMOUNT is rows × columns, for example 3 × 5 = 15, and it sizes every
        // per-wheel prewin array.
        REEL_ROW = GameData.Instance.wheelRows;
        REEL_COLUMN = GameData.Instance.wheelColumns;
        REEL_AMOUNT = GameData.Instance.sceneData.WheelAmout;
        SYMBOL_AMOUNT = GameData.Instance.SymbolAmount;
        TOTAL_REEL_AMOUNT = REEL_ROW * REEL_COLUMN;

        MAX_LINES = GameData.Instance.sceneData.LinesMax;

        // Allocated here, before ResetPreWinData below, which loops over this array. Starting
        // WheelStopConut at the full total makes IsAllStop true before the first spin.
        m_PreWinWheelArray = new bool[this.TOTAL_REEL_AMOUNT];
        WheelStopConut = this.TOTAL_REEL_AMOUNT;


        // Every wheel reports its stop through OnWheelSingleStop, which feeds WheelStopConut and
        // the all-stopped event; a null entry in Wheels throws here.
        for (int i = 0; i < Wheels.Length; i++)
        {
            Wheel_Grid wheel = Wheels[i];
            wheel.Event_WheelStopping += OnWheelSingleStop;
        }

        ResetPreWinData();
    }

    /// <summary>
    /// 滾動所有軸-預設依照WCL
    /// </summary>
    /// <param name="direction"></param>
    /// <param name="Mode"></param>
    public void SpinAll(Wheel_Grid.RotateDirection direction, SlotGame.GamePlayMode Mode = SlotGame.GamePlayMode.Normal)
    {
        // Every listed mode maps to WheelSpeed.Normal, and any other mode keeps the Normal
        // default, so this overload always spins at normal speed and only forwards the direction
        // and Mode.
        SlotGame.WheelSpeed _Speed = SlotGame.WheelSpeed.Normal;
        switch (Mode)
        {
            case SlotGame.GamePlayMode.FeatureGame:
            case SlotGame.GamePlayMode.FreeGame:
                _Speed = SlotGame.WheelSpeed.Normal;
                break;
            case SlotGame.GamePlayMode.FeverGame:
                _Speed = SlotGame.WheelSpeed.Normal;
                break;
            case SlotGame.GamePlayMode.Normal:
                _Speed = SlotGame.WheelSpeed.Normal;
                break;

        }

        SpinAll(_Speed, direction, Mode);
    }

    /// <summary>
    /// 滾動所有軸
    /// </summary>
    /// <param name="speed"></param>
    /// <param name="direction"></param>
    /// <param name="Mode"></param>
    public void SpinAll(SlotGame.WheelSpeed speed, Wheel_Grid.RotateDirection direction, SlotGame.GamePlayMode Mode = SlotGame.GamePlayMode.Normal)
    {
        // The stop count is reset below only once the spin is accepted.
        m_StopOnTime = false;
        //send spin event to all wheel.
        bool isAllStoped = true;
        // A spin is accepted only when every wheel reports State.Stop. If even one is still
        // moving, the whole call is ignored: no event is raised and no wheel is spun, though
        // m_StopOnTime has already been cleared.
        for (int TempIndex = 0, length = Wheels.Length; TempIndex < length; TempIndex++)
        {
            Wheel_Grid tempWheel = Wheels[TempIndex];
            if (tempWheel.Status != Wheel_Grid.State.Stop)
            {
                isAllStoped = false;
                break;
            }
        }

        if (isAllStoped)
        {
            // Event_SpinAll fires before any wheel starts. Each wheel is then started through
            // SpinSingle, which applies the mode's rotate flag and raises Event_SpinSingleWheel
            // once per wheel.
            WheelStopConut = 0;
            if (Event_SpinAll != null)
                Event_SpinAll();
            for (int Index = 0; Index < Wheels.Length; Index++)
                SpinSingle(Index, speed, direction, Mode);
        }
    }

    /// <summary>
    /// 給單一輪轉動
    /// </summary>
    /// <param name="wheelIndex"></param>
    /// <param name="Mode"></param>
    public void SpinSingle(int wheelIndex, SlotGame.WheelSpeed speed, Wheel_Grid.RotateDirection direction, SlotGame.GamePlayMode Mode = SlotGame.GamePlayMode.Normal)
    {
        // Free and feature games pass false as the wheel's rotate flag, while fever and normal
        // games pass true; a mode not listed keeps false.
        bool isRotate = false;
        switch (Mode)
        {
            case SlotGame.GamePlayMode.FeatureGame:
            case SlotGame.GamePlayMode.FreeGame:
                isRotate = false;
                break;
            case SlotGame.GamePlayMode.FeverGame:
            case SlotGame.GamePlayMode.Normal:
                isRotate = true;
                break;
            default:
                break;
        }

        // A wheel that is not stopped is skipped silently, so calling this on a spinning wheel has
        // no effect.
        if (Wheels[wheelIndex].Status == Wheel_Grid.State.Stop)
            Spin(wheelIndex, Wheels[wheelIndex], speed, direction, isRotate);
    }

    /// <summary>
    /// 停得判斷，執行停輪
    /// </summary>
    /// <param name="WheelIndex">輪帶索引</param>
    /// <param name="wheel">wheel</param>
    /// <param name="speed">wheel speed</param>
    /// <param name="direction">停輪滾動方向</param>
    /// <param name="IsRotate"> 滾輪轉速</param>
    private void Spin(int WheelIndex, Wheel_Grid wheel, SlotGame.WheelSpeed speed, Wheel_Grid.RotateDirection direction, bool IsRotate = false)
    {
        // The speed enum is passed as its integer value and isFakeSpin is forwarded unchanged; the
        // direction comes from the caller, not from m_RotateDirection.
        wheel.Spin(isFakeSpin, (int)speed, direction, IsRotate);
        // A wheel spun again (SpinSingle: the fever's respins) is no longer stopped.
        WheelStopConut = Mathf.Max(0, WheelStopConut - 1);
        // Raised after the wheel's own Spin call, with the index of the wheel that started.
        if (Event_SpinSingleWheel != null)
            Event_SpinSingleWheel(WheelIndex);
    }

    /// <summary>
    /// 依照內部的結果陣列停輪
    /// </summary>
    /// <param name="ResultBuffer">結果</param>
    public void WaitingForStop(int[] ResultBuffer)
    {
        // Resetting to -1 lets DoWaitingForCheckPrewin accept wheel 0 as the first newly stopped
        // wheel of this round.
        m_LastStopIndex = -1;
        // The watcher coroutine is started before Event_WheelRotateStart is raised. QuickStop's
        // StopAllCoroutines also ends it.
        StartCoroutine(WaitingForStopWheel(ResultBuffer));
        if (Event_WheelRotateStart != null)
            Event_WheelRotateStart();
    }

    /// <summary>
    /// Cotoutine. 等待停輪
    /// </summary>
    /// <param name="ResultBuffer"></param>
    /// <returns></returns>
    private IEnumerator WaitingForStopWheel(int[] ResultBuffer)
    {
        // A local count of wheels handled this round, separate from the WheelStopConut field; it
        // also serves as the index of the next wheel to watch.
        int _WheelStopConut = 0;
        m_RotatingTime = 0;
        int _Count = Wheels.Length;
        // Wheels are taken strictly in index order, at most one per frame: if wheel 3 stops before
        // wheel 2, wheel 3 is handled only after wheel 2 reports State.Stop.
        while (_WheelStopConut < _Count)
        {
            //所有輪帶停輪超過時間會自動停輪，根據戴表判斷
            if (m_RotatingTime >= WHEEL_ROTATING_TIME)
                break;

            if (Wheels[_WheelStopConut].Status == Wheel_Grid.State.Stop)
            {
                DoWaitingForCheckPrewin(_WheelStopConut, ResultBuffer);
                _WheelStopConut++;
            }
            yield return null;
            // Time accumulates only while waiting. SetStopAtribuite subtracts m_RotatingTime from
            // stop gaps, so stops scheduled during this loop see the elapsed time.
            m_RotatingTime += Time.deltaTime;
        }

        //超時會強制停輪，從已經在轉動中的輪帶開始，根據最終結果停輪
        if (m_RotatingTime >= WHEEL_ROTATING_TIME)
        {
            // After WHEEL_ROTATING_TIME (50 seconds) the loop stops waiting, and every wheel still
            // rotating is stopped with its slice of ResultBuffer.
            SolveKeepRotating(ResultBuffer);
        }
        // Cleared at the end, so later SetStopAtribuite calls subtract nothing from the gap time.
        m_RotatingTime = 0;
    }

    /// <summary>
    /// 檢查是否有Prewin的輪帶
    /// </summary>
    /// <param name="WheelNo"></param>
    /// <param name="ResultBuffer"></param>
    private void DoWaitingForCheckPrewin(int WheelNo, int[] ResultBuffer)
    {
        bool _HavePreWin = false;
        // The m_LastStopIndex guard makes each wheel's handling run once per round, even if this
        // is called again with the same index.
        if (m_LastStopIndex < WheelNo)
        {
            Debug.Log(">>>====[prewin] Check Wheel(" + WheelNo + ")'s next need Prewin(" + m_PreWinWheelStartID + ")====");
            //停輪換成下一輪
            m_LastStopIndex = WheelNo;
            // _WheelNo is the wheel after the one that just stopped; the prewin decisions below
            // are made for that next wheel.
            int _WheelNo = WheelNo + 1;
            // When the next wheel is the current prewin start, the stop button is disabled and
            // that wheel is re-spun or stopped through ReactiveAndPrewinStopWheel, which reads the
            // frame array.
            if (m_HavePreWin && m_PreWinWheelStartID == _WheelNo)
            {
                if (m_PreWinFrameIDAry != null)
                {
                    m_MainGameHost.InputController.EnableStopButton(false);
                    ReactiveAndPrewinStopWheel(m_PreWinWheelStartID, ResultBuffer);
                }
            }

            if (m_PreWinWheelStartID != -1)
            {
                if (m_PreWinFrameIDAry != null)
                {
                    // The equality check means frames are shown and hidden only for wheels whose
                    // entry is exactly 1; wheels marked 2 by CheckLocalPreWin get no frame here.
                    _HavePreWin = CheckPreWinByWheelIndex(WheelNo, m_PreWinFrameIDAry, 1, false);
                    if (_HavePreWin)
                    {
                        // The wheel that just stopped had a prewin frame, so the frame is hidden
                        // and Event_PrewinFinished reports its index.
                        AwardController.ShowReelPrewinFrames(WheelNo, false);
                        if (Event_PrewinFinished != null)
                            Event_PrewinFinished(WheelNo);
                    }

                    _HavePreWin = CheckPreWinByWheelIndex(_WheelNo, m_PreWinFrameIDAry, 1, false);
                    if (_HavePreWin)
                    {                        
                        // The next wheel is a prewin wheel. Normal spin music switches to special
                        // spin music, the sequence audio's playing index is stopped if that
                        // singleton exists, the next wheel's frame is shown and Event_PrewinStart
                        // reports its index.
                        m_AudioController.StopNormalSpinMusic();
                        m_AudioController.PlaySpecialSpinMusic();
                        if (FortunePandaSequenceSpinAudio.Instance != null)
                        {
                            FortunePandaSequenceSpinAudio.Instance.StopAudioNO(FortunePandaSequenceSpinAudio.Instance.m_iPlayingIndex);
                        }
                        AwardController.ShowReelPrewinFrames(_WheelNo, true);
                        if (Event_PrewinStart != null)
                            Event_PrewinStart(_WheelNo);
                    }
                    else if(WheelNo == m_PreWinWheelStartID)
                    {
                        // When the stopped wheel is the prewin start, the next wheel's entry is
                        // not 1 and it is not past the last wheel, the special music stops and
                        // StopSingle is called for the stopped wheel. StopSingle does nothing if
                        // that wheel is flagged in m_PreWinWheelArray.
                        if (_WheelNo < TOTAL_REEL_AMOUNT)
                        {
                            m_AudioController.StopSpecialSpinMusic();
                            StopSingle(WheelNo, ResultBuffer, m_MainGameHost.NowPlayMode);
                        }
                    }

                    // Moving the start one wheel forward walks the prewin along: with a start of
                    // 6, wheel 5 stopping hands wheel 6 to ReactiveAndPrewinStopWheel and raises
                    // the start to 7, and wheel 6 stopping then hands over wheel 7 and raises it
                    // to 8.
                    if (WheelNo >= m_PreWinWheelStartID - 1)
                    {
                        m_PreWinWheelStartID++;
                    }   
                }


                
            }
        }
    }

    /// <summary>
    /// 延遲超時停輪
    /// </summary>
    /// <param name="ResultBuffer">結果</param>
    private void SolveKeepRotating(int[] ResultBuffer)
    {
        // Only wheels still in State.Rotating are stopped. Each takes its SYMBOL_AMOUNT entries
        // from the flat result, starting at SYMBOL_AMOUNT × index.
        for (int WheelIndex = 0; WheelIndex < Wheels.Length; WheelIndex++)
        {
            if (Wheels[WheelIndex].Status == Wheel_Grid.State.Rotating)
            {
                int[] _ResultBuffer = new int[SYMBOL_AMOUNT];
                for (int i = 0; i < SYMBOL_AMOUNT; i++)
                {
                    _ResultBuffer[i] = ResultBuffer[SYMBOL_AMOUNT * WheelIndex + i];
                }
                // Stops are staggered by index: with the defaults 1.4 and 0.35, wheel 0 stops
                // after 1.4 s and wheel 3 after 1.4 + 0.35 × 3 = 2.45 s.
                float _WaitTime = m_StopTimeNormal + m_StopGapTimeNormal * WheelIndex;
                Symbol.Infomation[] _Infos = GetSymbolInfoInMainGame(WheelIndex, _ResultBuffer);
                // Timeout stops use main-game symbol types, StopType.Normal and no shiny flag,
                // whatever the play mode; the wheel's breaking settings are not changed here.
                StartCoroutine(StopWheelWithCoroutine(_WaitTime, WheelIndex, _Infos, false, SlotGame.StopType.Normal));
            }
        }
    }

    /// <summary>
    /// 判斷所有輪帶是否已經停止
    /// </summary>
    /// <returns></returns>
    public bool IsAllStop()
    {
        // True only when the count equals TOTAL_REEL_AMOUNT, the rows × columns value from Init.
        // It holds right after Init and turns false once SpinAll accepts a spin and sets the count
        // to 0.
        return WheelStopConut == TOTAL_REEL_AMOUNT;
    }

    /// <summary>
    /// 停輪控制區
    /// </summary>
    /// <param name="resultAry"></param>
    /// <param name="PlayMode"></param>
    public void StopAll(int[] resultAry, SlotGame.GamePlayMode PlayMode)
    {
        // A null result stops nothing. Otherwise every wheel goes through StopSingle, so
        // prewin-flagged wheels are still left to the prewin chain.
        if (resultAry == null)
            return;

        for (int Index = 0; Index < Wheels.Length; Index++)
        {
            StopSingle(Index, resultAry, PlayMode);
        }
    }

    /// <summary>
    /// 單輪停輪控制
    /// </summary>
    /// <param name="wheelIndex"></param>
    /// <param name="resultAry"></param>
    /// <param name="PlayMode"></param>
    public void StopSingle(int wheelIndex, int[] resultAry, SlotGame.GamePlayMode PlayMode)
    {
        //如果沒有prewin，就正常停輪，如果有prewin，在由main grme(MainLogic)執行
        if (!m_PreWinWheelArray[wheelIndex])
        {
            // Reached only for wheels not flagged in m_PreWinWheelArray. The flat result holds
            // SYMBOL_AMOUNT entries per wheel in wheel order: with SYMBOL_AMOUNT 3, wheel 2 reads
            // entries 6, 7 and 8.
            int[] _ResultBuffer = new int[SYMBOL_AMOUNT];
            
            for (int i = 0; i < SYMBOL_AMOUNT; i++)
            {
                _ResultBuffer[i] = resultAry[SYMBOL_AMOUNT * wheelIndex + i];
            }

            Symbol.Infomation[] _Infos = null;
            // Fever games resolve symbol types through GameData.Instance, other modes through
            // SlotGame.SlotGameData; both map the index with convertToSymbolIndex.
            if (PlayMode == SlotGame.GamePlayMode.FeverGame)
            {
                _Infos = GetSymbolInfo(wheelIndex, _ResultBuffer);
            }
            else
            {               
                _Infos = GetSymbolInfoInMainGame(wheelIndex, _ResultBuffer);
            }
            // SetStopAtribuite also writes the breaking position and time onto the wheel.
            // GetWheelStopType may then raise the mode's stop type to Special when the special
            // symbol lands in an inner position.
            SlotGame.WheelStopArgs _Atribuite = SetStopAtribuite(wheelIndex, PlayMode);
            SlotGame.StopType _StopType = GetWheelStopType(wheelIndex, _ResultBuffer, _Atribuite.WheelStopType);
            _Atribuite.WheelStopType = _StopType;
            // The delay is the attribute's WaitTime. The shiny flag says whether any prewin is
            // active, not whether this wheel is part of it.
            StartCoroutine(StopWheelWithCoroutine(_Atribuite.WaitTime, wheelIndex, _Infos, m_HavePreWin, _Atribuite.WheelStopType));
        }       
    }

    /// <summary>
    /// 快速或超輪速停輪
    /// </summary>
    /// <param name="ResultBuffer">結果</param>
    public void QuickStop(int[] ResultBuffer)
    {
        // StopAllCoroutines cancels every pending delayed stop and the WaitingForStopWheel
        // watcher, so neither the timeout nor the prewin walk continues after a quick stop.
        StopAllCoroutines();
        m_StopOnTime = true;
        // Only wheels still rotating are handled. Each gets isStopOnTime true, which reaches the
        // wheel only in fake-spin mode, through StartWheelStopCorutine.
        for (int i = Wheels.Length, WheelIndex = 0; WheelIndex < i; WheelIndex++)
        {
            Debug.Log(">>>>>>[Quick Stop!!] Wheels[" + WheelIndex + "].Status = " + Wheels[WheelIndex].Status);

            if (Wheels[WheelIndex].Status == Wheel_Grid.State.Rotating)
            {
                ReactiveAndStopOneWheel(WheelIndex, ResultBuffer, true);
            }
        }
    }

    /// <summary>
    /// 重新啟動並且停止單輪
    /// </summary>
    /// <param name="WheelIndex"></param>
    /// <param name="ResultBuffer"></param>
    public void ReactiveAndStopOneWheel(int WheelIndex, int[] ResultBuffer, bool isStopOnTime = false)
    {
        Wheel_Grid wheel = Wheels[WheelIndex];
        //判斷需要重新啟動

        if (CheckPreWinByWheelIndex(WheelIndex, m_PreWinFrameIDAry, 1, true))
        {
            // A wheel whose prewin entry is 1 or more is spun again at speed 2000 in the
            // configured direction and is not stopped here. With no frame array the check is false
            // and the wheel stops normally.
            wheel.Spin(this.isFakeSpin, 2000, m_RotateDirection);
            return;
        }

        int[] _ResultBuffer = new int[SYMBOL_AMOUNT];
        for (int i = 0; i < SYMBOL_AMOUNT; i++)
        {
            _ResultBuffer[i] = ResultBuffer[SYMBOL_AMOUNT * WheelIndex + i];
        }

        // Uses normal-mode breaking settings whatever the play mode, copies them onto the wheel
        // directly, and waits only 0.01 s, so the wheel stops almost at once.
        SlotGame.WheelStopArgs _Attribute = SetStopAtribuite(WheelIndex, StopMode.Normal);
        wheel.BreakingPosition = _Attribute.BreakingPos;
        wheel.BreakingNeedTime = _Attribute.BreakingNeedTime;
        SlotGame.StopType _StopType = GetWheelStopType(WheelIndex, _ResultBuffer, _Attribute.WheelStopType);
        Symbol.Infomation[] _Infos = GetSymbolInfoInMainGame(WheelIndex, _ResultBuffer);
        StartCoroutine(StopWheelWithCoroutine(0.01f, WheelIndex, _Infos, m_HavePreWin, _StopType, isStopOnTime));
    }

    /// <summary>
    /// 依照目前的預計開始滾動的滾輪如Prewin的Index滾動
    /// </summary>
    /// <param name="iRespin">現在滾輪Index</param>
    /// <param name="ResultBuffer">結果</param>
    public void ReactiveAndPrewinStopWheel(int iRespin, int[] ResultBuffer)
    {
        // Indices past the grid and wheels that are not rotating are ignored, so a call for the
        // wheel after the last one has no effect.
        if (iRespin < TOTAL_REEL_AMOUNT)
        {
            if (Wheels[iRespin].Status == Wheel_Grid.State.Rotating)
            {
                // Only entries above 0 re-spin the wheel at speed 2000; an entry of 0 skips the
                // re-spin but the wheel is still stopped below.
                if (m_PreWinFrameIDAry[iRespin] > 0)
                {
                    Wheels[iRespin].Spin(this.isFakeSpin, 2000, m_RotateDirection);                    
                }

                int _PreWinIndex = iRespin;
                // A threshold of 0 tested with "at or above" accepts every entry other than -1.
                // Any wheel with prewin data is therefore stopped with the slower breaking
                // settings after m_StopTimePrewin (1.0 s by default), as StopType.Normal.
                if (CheckPreWinByWheelIndex(_PreWinIndex, m_PreWinFrameIDAry, 0, true))
                {
                    int[] _ResultBuffer = new int[SYMBOL_AMOUNT];
                    for (int i = 0; i < SYMBOL_AMOUNT; i++)
                    {
                        _ResultBuffer[i] = ResultBuffer[SYMBOL_AMOUNT * iRespin + i];
                    }
                    // The StopMode overload does not touch the wheel, so the breaking position and
                    // time are copied onto it here.
                    SlotGame.WheelStopArgs _Attribute = SetStopAtribuite(iRespin, WheelController_Grid.StopMode.Slower);
                    Wheels[iRespin].BreakingPosition = _Attribute.BreakingPos;
                    Wheels[iRespin].BreakingNeedTime = _Attribute.BreakingNeedTime;
                    Symbol.Infomation[] _Infos = GetSymbolInfoInMainGame(iRespin, _ResultBuffer);
                    StartCoroutine(StopWheelWithCoroutine(m_StopTimePrewin, iRespin, _Infos, m_HavePreWin, SlotGame.StopType.Normal));
                }
            }
        }       
    }

    /// <summary>
    /// 停止轉動的輪子
    /// </summary>
    /// <param name="rotatingList"></param>
    /// <param name="resultAry"></param>
    /// <param name="GamePlayMode"></param>
    public void StopRotatingWheels(List<int> rotatingList, int[] resultAry, SlotGame.GamePlayMode GamePlayMode, List<int> bingoList)
    {
        // A null result stops nothing. Each listed wheel index gets its slice, symbol types from
        // GameData.Instance as in GetSymbolInfo, and the mode's stop attributes, without going
        // through GetWheelStopType.
        if (resultAry == null)
            return;

        for (int i = 0; i < rotatingList.Count; i++)
        {
            int[] _ResultBuffer = new int[SYMBOL_AMOUNT];
            for (int j = 0; j < SYMBOL_AMOUNT; j++)
            {
                _ResultBuffer[j] = resultAry[SYMBOL_AMOUNT * rotatingList[i] + j];
            }

            Symbol.Infomation[] _Infos = new Symbol.Infomation[SYMBOL_AMOUNT];
            for (int j = 0; j < _Infos.Length; j++)
            {
                int _SymbolIndex = _ResultBuffer[j];
                Symbol.Types _Symbol = Symbol.Types.Normal;                
                _Symbol = GameData.Instance.GetSymbolType(_SymbolIndex);
                _Infos[j] = new Symbol.Infomation(_Symbol, GameData.Instance.convertToSymbolIndex(_SymbolIndex));
            }

            SlotGame.WheelStopArgs _Atribuite = SetStopAtribuite(rotatingList[i], GamePlayMode);
            // The shiny flag is set per wheel: true only for indices that also appear in
            // bingoList.
            bool _IsShiny = bingoList.Contains(rotatingList[i]);
            StartCoroutine(StopWheelWithCoroutine(_Atribuite.WaitTime, rotatingList[i], _Infos, _IsShiny, _Atribuite.WheelStopType));
        }
    }

    /// <summary>
    /// Coroutine. 停輪動畫
    /// </summary>
    /// <param name="WaitTime"></param>
    /// <param name="WheelIndex"></param>
    /// <param name="infos"></param>
    /// <param name="IsShiny"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    private IEnumerator StopWheelWithCoroutine(float WaitTime, int WheelIndex, Symbol.Infomation[] infos, bool IsShiny = false, SlotGame.StopType type = SlotGame.StopType.Normal, bool isStopOnTime = false)
    {
        // Waits in scaled game time. The coroutine belongs to this component, so StopAllCoroutines
        // in QuickStop cancels any stop still waiting.
        yield return new WaitForSeconds(WaitTime);
        DoStopSingle(WheelIndex, infos, IsShiny, type, isStopOnTime);
    }

    /// <summary>
    /// 執行單輪停輪
    /// </summary>
    /// <param name="wheelIndex"></param>
    /// <param name="infos"></param>
    /// <param name="type"></param>
    public void DoStopSingle(int wheelIndex, Symbol.Infomation[] infos, bool IsShiny = false, SlotGame.StopType type = SlotGame.StopType.Normal, bool isStopOnTime = false)
    {                
        // In fake-spin mode the wheel runs its own stop coroutine with FakeDelayTime,
        // FastStopFakeDelayTime and the isStopOnTime flag; otherwise it stops at once with the
        // given symbols and type.
        if (isFakeSpin)
            Wheels[wheelIndex].StartWheelStopCorutine(infos, type, FakeDelayTime, FastStopFakeDelayTime, isStopOnTime);
        else
            Wheels[wheelIndex].Stop(infos, type);

        // The cover animation at the same index receives the same symbols; a missing array, or one
        // too short for this index, is skipped.
        if (m_SymbolAnimAry != null && wheelIndex < m_SymbolAnimAry.Length)
        {
            m_SymbolAnimAry[wheelIndex].ChangeSymbol(infos);
        }
    }

    /// <summary>
    /// 重制Prewin資料
    /// </summary>
    public void ResetPreWinData()
    {
        // Clears the prewin state for the next spin. It needs Init to have allocated
        // m_PreWinWheelArray first.
        m_PreWinWheelStartID = -1;        
        for (int i = 0; i < TOTAL_REEL_AMOUNT; i++)
        {
            m_PreWinWheelArray[i] = false;
        }
        m_PreWinFrameIDAry = null;
        m_HavePreWin = false;
    }

    /// <summary>
    /// 取的Prewein資料
    /// </summary>
    /// <param name="iPrewinAry">prewin資料</param>
    /// <param name="iPrewinWheelIndex">需要prewin的輪帶Index</param>
    /// <returns>prewin資料Ary(判斷的欄位陣列)</returns>
    public int[] GetServerPreWin(int[] iPrewinAry, int iPrewinWheelIndex)
    {
        int i;
        // Every entry starts at -1, meaning no prewin, and m_PreWinWheelStartID is cleared before
        // any early return.
        int[] _PreWinAry = new int[TOTAL_REEL_AMOUNT];
        bool _HavePreWin = false;

        
        for (int j = 0; j < TOTAL_REEL_AMOUNT; j++)
        {
            _PreWinAry[j] = -1;
        }

        m_PreWinWheelStartID = -1;

        // With no server data, or an index of -1, the all -1 array is returned, while
        // m_HavePreWin, the flags and m_PreWinFrameIDAry keep their earlier values.
        if (iPrewinAry == null || iPrewinWheelIndex == -1)
        {
            return _PreWinAry;
        }
        // The server array must hold at least TOTAL_REEL_AMOUNT entries; only that many are
        // copied, and any entry other than -1 counts as prewin.
        for (i = 0; i < TOTAL_REEL_AMOUNT; i++)
        {
            _PreWinAry[i] = iPrewinAry[i];
            if (_PreWinAry[i] != -1)
                _HavePreWin = true;
        }

        if (!_HavePreWin)
        {
            return _PreWinAry;
        }

        m_PreWinWheelStartID = iPrewinWheelIndex;
        // From the server's start wheel onward, wheels with data are flagged, so StopSingle leaves
        // them to the prewin chain. Earlier flags are not cleared here, only by ResetPreWinData or
        // CheckLocalPreWin.
        for (i = m_PreWinWheelStartID; i < TOTAL_REEL_AMOUNT; i++)
        {
            if (!m_PreWinWheelArray[i])
            {
                if (_PreWinAry[i] != -1)
                    m_PreWinWheelArray[i] = true;
            }
        }
        m_HavePreWin = true;
        // The returned array is the same object kept as m_PreWinFrameIDAry, so a later change
        // through either reference shows in both.
        m_PreWinFrameIDAry = _PreWinAry;
        return _PreWinAry;

    }


    /// <summary>
    /// 由輪帶GetReelByPrewinGroup呼叫，取的要Prewin的輪帶Index
    /// </summary>
    /// <param name="iWheelIndex">輪帶Index</param>
    /// <param name="iCheckAry">需要的測試Ary</param>
    /// <param name="iType">判斷是否需要prewin，mainGrid中是=1，滿場鐘聲freeGame中是1或2</param>
    /// <param name="bOver">true為 >= ，false為 == </param>
    /// <returns>需要Prewin的輪帶Index陣列</returns>
    private int[] GetPreWinFrameByWheelIndex(int iWheelIndex, int[] iCheckAry, int iType, bool bOver = true)
    {
        if (iCheckAry == null)
        {
            return null;
        }


        int i;
        int[] r_CheckAry = null;
        ArrayList _TmpList = new ArrayList();

        if (iWheelIndex < TOTAL_REEL_AMOUNT)
        {
            if (bOver)
            {
                if (iCheckAry[iWheelIndex] >= iType)
                {
                    _TmpList.Add(iWheelIndex);
                }
            }
            else
            {
                if (iCheckAry[iWheelIndex] == iType)
                {
                    _TmpList.Add(iWheelIndex);
                }
            }

            if (_TmpList.Count > 0)
            {
                r_CheckAry = new int[_TmpList.Count];
                for (i = 0; i < _TmpList.Count; i++)
                {
                    r_CheckAry[i] = (int)_TmpList[i];
                }
            }
        }
        return r_CheckAry;
    }

    /// <summary>
    /// 本地檢查Prewin
    /// </summary>
    /// <param name="iWheelIndex">輪帶Index</param>
    /// <param name="iCheckAry">需要的測試Ary</param>
    /// <param name="iType">判斷是否需要prewin，mainGrid中是=1，滿場鐘聲freeGame中是1或2</param>
    /// <param name="bOver">滿場鐘聲FreeGame中Prewin是大於等於，STOP輪的Prewin資料是等於</param>
    /// <returns></returns>
    private bool CheckPreWinByWheelIndex(int iWheelIndex, int[] iCheckAry, int iType, bool bOver = true)
    {
        // A null frame array, or an index at or past TOTAL_REEL_AMOUNT, gives false. With bOver
        // true the test is entry ≥ iType, otherwise equality: an entry of 2 with iType 1 passes
        // the first test and fails the second.
        if (iCheckAry == null)
        {
            return false;
        }

        if (iWheelIndex < TOTAL_REEL_AMOUNT)
        {
            if (bOver)
            {
                if (iCheckAry[iWheelIndex] >= iType)
                {
                    return true;
                }
            }
            else
            {
                if (iCheckAry[iWheelIndex] == iType)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 本地檢查Prewin
    /// </summary>
    /// <param name="iResultAry">結果陣列</param>
    /// <param name="iBingoLineAry">吃分線陣列</param>
    /// <param name="iPreWinSymbol">預測符號</param>
    /// <param name="IsNeedBonusOnLine">是否滿足吃分線大於等於3的條件</param>
    /// <returns></returns>
    public int[] CheckLocalPreWin(int[,] iResultAry, int[,] iBingoLineAry, int iPreWinSymbol, bool IsNeedBonusOnLine)
    {
        int i, j, iInLineCount, _Line, _Symbol;
        // _Response and _WheelStatus are indexed by wheel in column-major order (wheel = column ×
        // REEL_ROW + row), so with 3 rows the cell at row 1, column 2 is wheel 7; iResultAry is
        // indexed [row, column].
        int[] _Response = new int[TOTAL_REEL_AMOUNT];   //incl. action order
        _Symbol = SYMBOL_AMOUNT;

        // Rebuilds the prewin state from scratch: the flag and start are cleared, every response
        // entry starts at -1 and every wheel flag is cleared.
        m_HavePreWin = false;
        m_PreWinWheelStartID = -1;

        int[] _WheelStatus = new int[TOTAL_REEL_AMOUNT];
       
        for (i = 0; i < TOTAL_REEL_AMOUNT; i++)
        {
            _Response[i] = -1;
            // Every wheel status starts at 1 and nothing in this method changes it, so each "!=
            // -1" test below takes its first branch.
            _WheelStatus[i] = 1;  //wheel stop (1) or  not rotating (0)
            m_PreWinWheelArray[i] = false;
        }

        try
        {
            if (IsNeedBonusOnLine)
            {
                // Line mode. For each pay line, iBingoLineAry[line, column] gives the row the line
                // crosses in that column, and iInLineCount counts the prewin symbols found along
                // that line so far.
                for (_Line = 0; _Line < MAX_LINES; _Line++)
                {
                    iInLineCount = 0;
                                            
                    for (j = 0; j < REEL_COLUMN; j++)
                    {
                        //--> check whether the wheel has no rotation and preset the prewin settings. from j --> j+1 are not sure ---> need to check next
                        if (_WheelStatus[j] != -1)
                        {
                            // Once two symbols have been found in earlier columns, the line's cell
                            // in this column is marked 2 if it holds the prewin symbol and 1
                            // otherwise. The mark is made before this column's own symbol is
                            // counted.
                            if ((iInLineCount >= 2) && (iPreWinSymbol == iResultAry[iBingoLineAry[_Line, j], j]))
                            {
                                _Response[j * REEL_ROW + iBingoLineAry[_Line, j]] = 2; //j*REEL_ROW:表示步階 ,+iBingoLineAry[_Line, j]:Down
                            }
                            else if ((iInLineCount >= 2))
                            {
                                _Response[j * REEL_ROW + iBingoLineAry[_Line, j]] = 1;
                            }
                        }
                        else
                        {
                            _Response[j * REEL_ROW + iBingoLineAry[_Line, j]] = 0;    //預先定義有停輪的
                        } 
                        
                        //--> check prewin
                        if (iPreWinSymbol == iResultAry[iBingoLineAry[_Line, j], j])
                        {
                            iInLineCount += 1;
                        }
                       
                        // The start is set when a line reaches two symbols, unless a start already
                        // exists at or before this column. With the symbol in columns 0 and 1 of a
                        // line, the start becomes 1 × REEL_ROW = 3, the first wheel of column 1.
                        if ((!m_HavePreWin) || ((m_PreWinWheelStartID != -1) && (m_PreWinWheelStartID > j * REEL_ROW)))
                        {
                            // The j != 4 test keeps j + 1 inside a five-column status array. When
                            // a start is set, every response entry is wiped back to -1, so only
                            // marks made afterwards remain.
                            if ((iInLineCount == 2) && (j != 4) && (_WheelStatus[j + 1] != -1))     //j != 4, j+1 sure to be stopped
                            {
                                m_HavePreWin = true;
                                m_PreWinWheelStartID = j * REEL_ROW;      //easy for counting
                                for (i = 0; i < TOTAL_REEL_AMOUNT; i++) //reset the line     
                                {
                                    _Response[i] = -1;
                                }
                            }
                        }
                    } //--> end of each reel column check
                } //--> end of lines check
            }
            else
            {
                #region 計算不吃列(SlotGame-HotMoney179型態的遊戲)
                // Count mode. Every cell of each column is scanned top to bottom, and symbols are
                // counted across the whole grid regardless of lines.
                iInLineCount = 0;
                for (j = 0; j < REEL_COLUMN; j++)
                {
                    // Once two symbols have been counted in earlier columns, every cell of this
                    // column is marked 1 before its rows are scanned.
                    if (iInLineCount >= 2)
                    {
                        for (i = 0; i < REEL_ROW; i++)
                        {
                            if (_WheelStatus[j] != -1)
                            {
                                _Response[j * REEL_ROW + i] = 1;
                            }
                            else
                            {
                                _Response[j * REEL_ROW + i] = 0;
                            }
                        }
                    }

                    for (_Line = 0; _Line < REEL_ROW; _Line++)
                    {
                        #region Prewin setting
                        // A cell is upgraded to 2 when two symbols were already counted before
                        // reaching it, which can also happen inside the column that holds the
                        // second symbol.
                        if ((iInLineCount >= 2) && (iPreWinSymbol == iResultAry[_Line, j]) && (_WheelStatus[j] != -1))
                        {
                            _Response[j * REEL_ROW + _Line] = 2; //j*REEL_ROW:表示步階 ,+_Line:Down
                        }
                        #endregion 
                        if (iPreWinSymbol == iResultAry[_Line, j])
                        {
                            iInLineCount += 1;
                        }
                        
                         
                        // The start is the exact wheel where the second symbol appears. With
                        // symbols at row 0 column 0 and row 2 column 1, the count reaches 2 at
                        // wheel 1 × 3 + 2 = 5, and columns 2 onward are then marked.
                        if (  (!m_HavePreWin) && (iInLineCount == 2) )
                        {
                            m_HavePreWin = true;
                            m_PreWinWheelStartID = j * REEL_ROW + _Line;
                        }
                    }
                }
                #endregion 計算不吃列(SlotGame-HotMoney179型態的遊戲)
            }

            if (m_HavePreWin)
            {
                // Every wheel after the start is flagged, whether or not it holds prewin data, so
                // StopSingle skips them all; in the example above, with a start of 5, wheels 6 to
                // 14 are flagged.
                for (i = m_PreWinWheelStartID + 1; i < TOTAL_REEL_AMOUNT; i++) //prewin setting for next reel
                {
                    if (!m_PreWinWheelArray[i])
                    {
                        m_PreWinWheelArray[i] = true;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // An exception is only logged. The partly built response is still stored and returned.
            Debug.Log(" =======( CheckPreWin error )====(" + ex.Message + ")");
        }

        // The response becomes m_PreWinFrameIDAry, which DoWaitingForCheckPrewin and the re-spin
        // checks read during the stop.
        m_PreWinFrameIDAry = _Response;
        return _Response;
    }

    /// <summary>
    /// 檢查Scatter Prewin
    /// </summary>
    /// <param name="iPreWinSymbol">判斷預測Prewin的Scatter symbol</param>
    /// <param name="iResultAry">結果Ary</param>
    public void GetScatterPrewinData(int iPreWinSymbol, int[,] iResultAry)
    {
        // A per-column setting from GameData. A column whose value is -1 never receives scatter
        // marks and cannot be the column after the start.
        int[] _PrewinSetting = gameData.GetScatterPrewinSetting();
        if (_PrewinSetting == null || _PrewinSetting.Length == 0)
        {
            Debug.LogError("Scatter Prewin Setting Error Check GameData.GetScatterPrewinSetting");
            return;
        }

        int j, i, k, _Line;
        int _iInLineCount = 0;
        int _prewinCount = 0;

        int _iPrewinWheelStartID = -1;
        // Entries never written keep the array default 0, not -1, so they count as set during the
        // merge below.
        int[] _Response = new int[TOTAL_REEL_AMOUNT];

        bool _HavePreWin = false;

        try
        {
            for (j = 0; j < REEL_COLUMN; j++)
            {
                // As in CheckLocalPreWin's count mode, once two scatters have been counted in
                // earlier columns, every cell of an allowed column is marked, here with the
                // current _prewinCount; disallowed columns get -1.
                if (_iInLineCount >= 2)
                {
                    for (i = 0; i < REEL_ROW; i++)
                    {
                        if (_PrewinSetting[j] != -1)
                        {
                            // _prewinCount becomes 1 once the prewin start is set, so scatter
                            // prewin reels are marked 1.
                            _Response[j * REEL_ROW + i] = _prewinCount;
                        }
                        else
                        {
                            _Response[j * REEL_ROW + i] = -1;
                        }
                    }
                }

                // Rows are fixed at three here, independent of REEL_ROW.
                for (_Line = 0; _Line < 3; _Line++)
                {
                    if ((_iInLineCount >= 2) && (iPreWinSymbol == iResultAry[_Line, j]) && _PrewinSetting[j] != -1)
                    {
                        _Response[j * REEL_ROW + _Line] = _prewinCount; //j*REEL_ROW:表示步階 ,+_Line:Down
                    }

                    if (iPreWinSymbol == iResultAry[_Line, j])
                    {
                        _iInLineCount += 1;
                    }

                    // Only the first column to reach two scatters sets the start, at the top wheel
                    // of that column, and only if it is not column 4 and the next column is
                    // allowed. With scatters at row 1 column 0 and row 0 column 1, the start
                    // becomes wheel 3 and columns 2 onward are marked 1.
                    if ((!_HavePreWin) && (_iPrewinWheelStartID == -1) && (_iInLineCount == 2) && (j != 4) && (_PrewinSetting[j + 1] != -1))
                    {
                        _HavePreWin = true;
                        _prewinCount++;
                        _iPrewinWheelStartID = j * REEL_ROW;      //easy for counting
                    }
                }
            }

            if (_HavePreWin)
            {
                // Flags the wheels after the start, up to Wheels.Length, adding to any flags
                // already set; none are cleared.
                for (k = _iPrewinWheelStartID + 1; k < Wheels.Length; k++) //prewin setting for next reel
                {
                    if (!m_PreWinWheelArray[k])
                    {
                        m_PreWinWheelArray[k] = true;
                    }
                }

                // With no existing frame data, the scatter response is taken whole. Otherwise it
                // only fills entries still at -1, so earlier data from GetServerPreWin or
                // CheckLocalPreWin wins wherever both have a value.
                if(m_PreWinFrameIDAry == null)
                {
                    m_PreWinFrameIDAry = _Response;    
                }
                else
                {
                    for(k = 0; k < m_PreWinFrameIDAry.Length; k++)
                    {
                        bool _isWheelDonePrewinSetting = false;
                        bool _isWheelPrewinSetting = false;
                        if(m_PreWinFrameIDAry[k] != -1)
                        {
                            _isWheelDonePrewinSetting = true;
                        }

                        if(_Response[k] != -1)
                        {
                            _isWheelPrewinSetting = true;
                        }

                        if(!_isWheelDonePrewinSetting && _isWheelPrewinSetting)
                        {
                            m_PreWinFrameIDAry[k] = _Response[k];
                        }
                    }
                }

                // m_HavePreWin ends up true here either way. The start becomes the lower of the
                // existing and the new start, so the prewin walk begins at the earlier wheel.
                m_HavePreWin = (m_HavePreWin) ? m_HavePreWin : _HavePreWin;
                if(m_PreWinWheelStartID != -1)
                {
                    m_PreWinWheelStartID = (m_PreWinWheelStartID < _iPrewinWheelStartID) ? m_PreWinWheelStartID : _iPrewinWheelStartID;
                }
                else
                {
                    m_PreWinWheelStartID = _iPrewinWheelStartID;
                }                
            }

        }
        catch (Exception ex)
        {
            Debug.Log(" =======( Check Scatter PreWin error )====(" + ex.Message + ")");
        }
    }

    /// <summary>
    /// 停輪後Callback 
    /// </summary>
    /// <param name="Index"></param>
    private void OnWheelSingleStop(int Index)
    {
        // Called by each wheel's Event_WheelStopping; the single-stop event fires before the count
        // is raised.
        if (Event_StopSingleWheel != null)
            Event_StopSingleWheel(Index);

        WheelStopConut++;
        // The equality test makes Event_StopAllWheel fire once, on the stop that brings the count
        // to Wheels.Length. Since SpinAll resets the count to 0, a spin of N wheels fires it on
        // the Nth stop.
        if (WheelStopConut == Wheels.Length)
        {
            if (Event_StopAllWheel != null)
                Event_StopAllWheel();
        }
    }

    /// <summary>
    /// 設置停輪屬性
    /// </summary>
    /// <param name="WheelIndex">輪帶Index</param>
    /// <param name="Mode">遊戲模式</param>
    /// <returns></returns>
    private SlotGame.WheelStopArgs SetStopAtribuite(int WheelIndex, SlotGame.GamePlayMode Mode)
    {
        // Free, feature and fever games all use the Slow settings with StopType.FreeGame, and
        // normal games use the Normal settings with StopType.Normal; any other mode keeps a fresh
        // attribute with only WheelNo set.
        SlotGame.WheelStopArgs _Atribute = new SlotGame.WheelStopArgs();
        _Atribute.WheelNo = WheelIndex;
        switch (Mode)
        {
            case SlotGame.GamePlayMode.FreeGame:

                _Atribute = SetStopAtribuite(WheelIndex, StopMode.Slow);
                _Atribute.WheelStopType = SlotGame.StopType.FreeGame;
                break;
            case SlotGame.GamePlayMode.FeatureGame:

                _Atribute = SetStopAtribuite(WheelIndex, StopMode.Slow);
                _Atribute.WheelStopType = SlotGame.StopType.FreeGame;
                break;

            case SlotGame.GamePlayMode.FeverGame:

                _Atribute = SetStopAtribuite(WheelIndex, StopMode.Slow);
                _Atribute.WheelStopType = SlotGame.StopType.FreeGame;
                break;
            case SlotGame.GamePlayMode.Normal:

                _Atribute = SetStopAtribuite(WheelIndex, StopMode.Normal);
                _Atribute.WheelStopType = SlotGame.StopType.Normal;
                break;
        }

        // In normal and free games the elapsed rotating time is taken off the gap: a 0.35 s gap
        // after 0.1 s of waiting becomes 0.25 s. The value goes below zero once the elapsed time
        // exceeds the gap.
        if (Mode == SlotGame.GamePlayMode.Normal || SlotGame.GamePlayMode.FreeGame == Mode)
        {
            _Atribute.StopGapTime = _Atribute.StopGapTime - m_RotatingTime;
        }

        // Unlike the StopMode overload, this one writes the breaking position and time onto the
        // wheel, so calling it changes how that wheel will stop.
        Wheels[WheelIndex].BreakingPosition = _Atribute.BreakingPos;
        Wheels[WheelIndex].BreakingNeedTime = _Atribute.BreakingNeedTime;
        return _Atribute;
    }

    /// <summary>
    /// 設置停輪屬性
    /// </summary>
    /// <param name="WheelIndex"></param>
    /// <param name="Mode"></param>
    /// <returns></returns>
    private SlotGame.WheelStopArgs SetStopAtribuite(int WheelIndex, StopMode Mode)
    {
        SlotGame.WheelStopArgs _Attribute = new SlotGame.WheelStopArgs();
        _Attribute.WheelNo = WheelIndex;

        // Normal copies m_StopGapTimeNormal into both the gap and the stop time. Slow and Slower
        // share the fast gap and, with the defaults, a 0.3 s breaking time, but differ in stop
        // time (1.0 s and 1.8 s) and end position. Positions are the Init-converted Y values, and
        // no wheel is modified here.
        switch (Mode)
        {
            case StopMode.Normal:
                _Attribute.StopGapTime = this.m_StopGapTimeNormal;
                _Attribute.StopTime = this.m_StopGapTimeNormal;
                _Attribute.BreakingPos = new Vector3(0.0f, m_EndPosNormalMode, 0.0f);
                _Attribute.BreakingNeedTime = m_EndNeedTimeNormalMode;
                break;
            case StopMode.Slow:
                _Attribute.StopGapTime = this.m_StopGapTimeFast;
                _Attribute.StopTime = this.m_StopTimeFast;
                _Attribute.BreakingPos = new Vector3(0.0f, this.m_EndPosFastMode, 0.0f);
                _Attribute.BreakingNeedTime = this.m_EndNeedTimeFastMode;
                break;
            case StopMode.Slower:
                _Attribute.StopGapTime = this.m_StopGapTimeFast;
                _Attribute.StopTime = this.m_StopTimeFaster;
                _Attribute.BreakingPos = new Vector3(0.0f, this.m_EndPosFasterMode, 0.0f);
                _Attribute.BreakingNeedTime = this.m_EndNeedTimeFasterMode;
                break;
        }
        return _Attribute;
    }

    /// <summary>
    /// 顯示輪帶靜態符號
    /// </summary>
    /// <param name="WheelIndex"></param>
    /// <param name="IsShow"></param>
    public void ShowWheelStaticSymbol(int WheelIndex, bool IsShow)
    {
        // The argument 1 is forwarded unchanged to the wheel's show and hide calls.
        if (IsShow)
            Wheels[WheelIndex].ShowSymbolForSingle(1);
        else
            Wheels[WheelIndex].HideSymbolForSingle(1);

    }

    /// <summary>
    /// 顯示所有輪帶靜態符號
    /// </summary>
    /// <param name="IsShow">是否顯示</param>
    public void ShowAllWheelStaticSymbol(bool IsShow)
    {
        int Count = Wheels.Length;
        for (int TempIndex = 0; TempIndex < Count; TempIndex++)
        {
            ShowWheelStaticSymbol(TempIndex, IsShow);
        }
    }

    /// <summary>
    /// 顯示單輪符號動畫
    /// </summary>
    /// <param name="WheelIndex">輪帶選定</param>
    public void ShowSymbolAnim(int WheelIndex)
    {
        // The static symbols are hidden only when the cover animation reports that it started, so
        // a wheel whose animation does not play keeps showing its symbols.
        bool isOn = m_SymbolAnimAry[WheelIndex].PlaySymbolsAnim(1);
        if (isOn)
            ShowWheelStaticSymbol(WheelIndex, false);
    }

    /// <summary>
    /// 顯示所有輪帶符號動畫
    /// </summary>
    public void ShowAllSymbolAnim()
    {
        int count = Wheels.Length;
        for (int TempIndex = 0; TempIndex < count; TempIndex++)
        {
            ShowSymbolAnim(TempIndex);
        }
    }

    /// <summary>
    /// 隱藏所有輪帶符號動畫
    /// </summary>
    public void HideAllSymbolAnim()
    {
        // Restores the static symbols before stopping each cover animation. This method and
        // ShowAllSymbolAnim index m_SymbolAnimAry with every wheel index, so it needs at least as
        // many entries as Wheels.
        int count = Wheels.Length;
        for (int TempIndex = 0; TempIndex < count; TempIndex++)
        {
            ShowWheelStaticSymbol(TempIndex, true);
            m_SymbolAnimAry[TempIndex].StopSymbolsAnim(1);
        }
    }

    /// <summary>
    /// 變更輪帶符號
    /// </summary>
    /// <param name="nReslutAry"></param>
    /// <param name="nWheelCount"></param>
    /// <param name="nSymbolCount"></param>
    public void ChangeWheelSymbol(int[] nReslutAry, int nWheelCount, int nSymbolCount)
    {
        // Null or empty input changes nothing. The source index uses SYMBOL_AMOUNT as the stride,
        // not nSymbolCount: with SYMBOL_AMOUNT 3 and nSymbolCount 2, wheel 1 reads entries 3 and
        // 4.
        if (nReslutAry == null || nReslutAry.Length <= 0)
            return;

        for (int i = 0; i < nWheelCount; i++)
        {
            for (int j = 0; j < nSymbolCount; j++)
                ChangeWheelSymbol(i, j, nReslutAry[(i * SYMBOL_AMOUNT) + j]);
        }
    }

    /// <summary>
    /// 變更輪帶符號
    /// </summary>
    /// <param name="wheelIndex"></param>
    /// <param name="symbolIndex"></param>
    /// <param name="symbolID"></param>
    public void ChangeWheelSymbol(int wheelIndex, int symbolIndex, int symbolID)
    {
        // The symbol type and display index are worked out before the range checks, so they are
        // computed even when the wheel index falls outside both arrays.
        Symbol.Types _Symbol = gameData.GetSymbolType(symbolID);
        Symbol.Infomation _Info = new Symbol.Infomation(_Symbol, gameData.convertToSymbolIndex(symbolID));
        // The wheel and its cover animation are updated separately, each only when its array
        // exists and holds the index.
        if (Wheels != null && wheelIndex < Wheels.Length)
            Wheels[wheelIndex].ChangeSymbolForSingle(_Info, symbolIndex);

        if (m_SymbolAnimAry != null && wheelIndex < m_SymbolAnimAry.Length)
        {
            m_SymbolAnimAry[wheelIndex].ChangeOneSymbol(_Info, symbolIndex);
        }
    }

    /// <summary>
    /// 主遊戲取得符號資訊
    /// [MainGame specific.]
    /// </summary>
    /// <param name="WheelIndex"></param>
    /// <param name="ResultBuffer"></param>
    /// <returns></returns>
    private Symbol.Infomation[] GetSymbolInfoInMainGame(int WheelIndex, int[] ResultBuffer)
    {
        // Reads the first SYMBOL_AMOUNT entries of the per-wheel buffer. Types come from the
        // static SlotGame.SlotGameData.GetSymbolType, while the index mapping uses GameData's
        // convertToSymbolIndex.
        Symbol.Infomation[] _Info = new Symbol.Infomation[SYMBOL_AMOUNT];
        Wheel_Grid wheel = Wheels[WheelIndex];
        for (int i = 0; i < _Info.Length; i++)
        {
            int _SymbolIndex = ResultBuffer[i];
            Symbol.Types _Symbol = SlotGame.SlotGameData.GetSymbolType(_SymbolIndex);
            _Info[i] = new Symbol.Infomation(_Symbol, gameData.convertToSymbolIndex(_SymbolIndex));
        }
        return _Info;
    }

    /// <summary>
    /// 取得符號資訊
    /// </summary>
    /// <param name="WheelIndex"></param>
    /// <param name="resultForSingleWheel"></param>
    /// <returns></returns>
    public Symbol.Infomation[] GetSymbolInfo(int WheelIndex, int[] resultForSingleWheel)
    {
        // Same shape as GetSymbolInfoInMainGame, but both the type and the index come from
        // GameData.Instance.
        Symbol.Infomation[] _Info = new Symbol.Infomation[SYMBOL_AMOUNT];
        Wheel_Grid wheel = Wheels[WheelIndex];
        for (int i = 0; i < _Info.Length; i++)
        {
            int _SymbolIndex = resultForSingleWheel[i];
            Symbol.Types _Symbol = Symbol.Types.Normal;      
            _Symbol = GameData.Instance.GetSymbolType(_SymbolIndex);

            _Info[i] = new Symbol.Infomation(_Symbol, GameData.Instance.convertToSymbolIndex(_SymbolIndex));
        }
        return _Info;
    }

    /// <summary>
    /// 取得輪帶停輪狀態
    /// </summary>
    /// <param name="WheelIndex">輪帶Index</param>
    /// <param name="ResultBuffer">結果</param>
    /// <param name="_StopType">停輪屬性</param>
    /// <returns></returns>
    private SlotGame.StopType GetWheelStopType(int WheelIndex, int[] ResultBuffer, SlotGame.StopType _StopType = SlotGame.StopType.Normal)
    {
        Wheel_Grid Wheel = Wheels[WheelIndex];
        // Only inner positions are checked (i > 0 and i < SYMBOL_AMOUNT − 1), so with 3 symbols
        // only index 1 counts, and with 1 or 2 symbols none do.
        for (int i = 0; i < ResultBuffer.Length; i++)
        {
            int _SymbolIndex = ResultBuffer[i];
            if (_SymbolIndex == gameData.SPSymbolID && i > 0 && i < this.SYMBOL_AMOUNT - 1)
            {
                // Wheel ranges compare wheelNo with multiples of REEL_ROW: with 3 rows, wheels 0
                // to 8 become Special on the special symbol, and wheels 9 to 14 only while a
                // prewin is active.
                if (Wheel.wheelNo < REEL_ROW * 3)
                {
                    _StopType = SlotGame.StopType.Special;
                }
                else if (Wheel.wheelNo < REEL_ROW * 4 && m_HavePreWin)
                {
                    _StopType = SlotGame.StopType.Special;
                }
                else if (Wheel.wheelNo < REEL_ROW * 5 && m_HavePreWin)
                {
                    _StopType = SlotGame.StopType.Special;
                }

                // A non-Normal result ends the loop at the first special symbol, so a FreeGame
                // type passed in stays FreeGame for wheels outside those ranges; a Normal type
                // keeps scanning.
                if (_StopType != SlotGame.StopType.Normal)
                    break;
            }
        }
        return _StopType;
    }

    #endregion
}

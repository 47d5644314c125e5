using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;
using System.Collections;

public class WheelManager : MonoBehaviour
{

    /// <summary>
    /// Set by StopAll from its bStopNow flag; when true, every rotating wheel is stopped in the
    /// same call instead of on a timer.
    /// </summary>
    private bool m_bIsStopSameTime = false;
    /// <summary>
    /// Holds only the most recent pre-win wheel index, so ReceiveWheelStopAndSendPreWinEndMessage
    /// unsubscribes from whichever wheel was registered last.
    /// </summary>
    private int RegisterPreWinIndex = 0;
    /// <summary>
    /// Holds only the most recent index passed to SendWheelStopMessage, so
    /// ReceiveWheelStopSendNextMessage unsubscribes from that wheel.
    /// </summary>
    private int RegisterNormalWheelIndex = 0;

    private int m_iVisibleSymbolCountPerWheel = 3;       // 每滾輪要顯示幾個Symbol
    /// <summary>
    /// Used as the per-wheel stride into the flat result array; each stop method overwrites it with
    /// the current wheel's Symbols.Length before slicing, and SetupClientFakeReel also uses it as
    /// the number of fake reels.
    /// </summary>
    private int m_iWheelSymbolMax = 5;                   // 每滾輪最多有幾個Symbol

    /// <summary>
    /// Assigned to the wheel's ReadyStopSpeed only in StopMode.Immediate; the other modes leave
    /// ReadyStopSpeed untouched.
    /// </summary>
    private int ImmediateStopSpeed = 1800;               //Immediate停止速度

    public WheelManager.ReadyToShowNextWheelDelegate OnReadyToShowNextWheelEvent;
    public WheelManager.ReadyToShowEachWheelPreWinDelegate OnReadyToShowEachWheelPreWinEvent;
    public WheelManager.ReadyToEndEachWheelPreWinDelegate OnEndEachWheelPreWinEvent;
    public WheelManager.CheckWheelDisplayDelegate OnCheckWheelDisplayEvent;

    //Stop關於時間相關參數
    private float m_fStopTimeShort;                        // 一開始的stop時間
    /// <summary>
    /// No code in this class assigns it, so Normal-mode delays in GetStopGapTime come from the
    /// per-wheel gap alone, for example wheel 2 stops after 0 + 2 * 0.45 = 0.9 s.
    /// </summary>
    private float m_fStopTimeNormal;                       // 一開始的stop時間  natural
    /// <summary>
    /// Replaced by any positive fPreWinTime passed to StopSingleWithPreWinInfo, and the new value
    /// stays for later calls that pass no time.
    /// </summary>
    private float m_fStopTimePreWin = 1.2f;
    private float m_fStopTimeFast = 1f;
    /// <summary>
    /// Faster starts its first stop later than Fast (1.8 s against 1 s), but both then space wheels
    /// by m_fStopGapTimeFast.
    /// </summary>
    private float m_fStopTimeFaster = 1.8f;
    private float m_fStopGapTimeFast = 0.25f;              // fast和faster要在前一個停止後多久再停
    private float m_fStopGapTimeNormal = 0.45f;

    //Stop關於Breaking Target Params
    private float m_fEndPosNormalMode = -417f;
    private float m_fEndNeedTimeNormalMode = 0.35f;
    private float m_fEndPosFastMode = -517f;
    private float m_fEndNeedTimeFastMode = 0.3f;
    private float m_fEndPosFasterMode = -567f;
    private float m_fEndNeedTimeFasterMode = 0.3f;

    // 取得gameData的Instance (singleton)
    private GameData gameData = GameData.Instance;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        // Clearing the array means any stop coroutine still pending after destruction would fail
        // on Wheels access, so pending stops should be cancelled with StopExistCoroutine first.
        Wheels = null;
    }

    public delegate void CheckWheelDisplayDelegate(int index);
    public delegate void ReadyToEndEachWheelPreWinDelegate();
    public delegate void ReadyToShowEachWheelPreWinDelegate(IDictionary dataDic);
    public delegate void ReadyToShowNextWheelDelegate();

    /// <summary>
    /// The numeric value is passed straight to WheelNew.Spin as the speed; Fast and Faster share
    /// 2000, so they spin identically and cannot be told apart once cast to int.
    /// </summary>
    public enum SpinSpeed
    {
        Normal = 1800,
        Fast = 2000,
        Faster = 2000,
    }

    /// <summary>
    /// Callers of the single-wheel stop methods pass an int that is cast to this enum without a
    /// range check, so 0 is Normal and 3 is Immediate.
    /// </summary>
    public enum StopMode
    {
        Normal,
        Fast,
        Faster,
        Immediate,
    }

    public WheelNew[] Wheels;      //滾輪控制目標

    public SymbolAnimCover[] SymbolAnimCovers;

    /// <summary>
    /// Checks every wheel without stopping early; an empty Wheels array yields true.
    /// </summary>
    public bool IsAllStop()
    {
        bool bRet = true;
        for (int i = 0; i < Wheels.Length; i++) {
            if (Wheels[i].Status != WheelNew.State.Stop) {
                bRet = false;
            }
        }
        return bRet;
    }


    /// <summary>
    /// 判斷是否單一的Wheel已經停止
    /// </summary>
    /// <param name="i">這是第幾個wheel</param>
    /// <returns></returns>
    public bool IsStopSingle(int i)
    {
        if (Wheels[i].Status != WheelNew.State.Stop)
        {
            return false;
        }
        return true;
    }

    // 全部以igw的表現轉動
    public void SpinAll(SpinSpeed speed, WheelNew.RotateDirection direction)
    {
        // All-or-nothing: if any wheel is not in Stop, no wheel is spun and the mismatch is logged
        // at all three log levels.
        bool allCanRotate = true;
        foreach (WheelNew wl in Wheels)
        {
            if (wl.Status != WheelNew.State.Stop)
            {
                allCanRotate = false;
                Debug.Log("============================ wl.Status != WheelNew.State.Stop ==============================");
                Debug.LogWarning("============================ wl.Status != WheelNew.State.Stop ==============================");
                Debug.LogError("============================ wl.Status != WheelNew.State.Stop ==============================");
                break;
            }
        }

        if (allCanRotate)
        {
            for (int i = 0; i < Wheels.Length; i++)
            {
                SpinSingle(i, speed, direction);
            }
        }
    }

    /// <summary>
    /// Returns silently on a null result array or a wheel that is not rotating; with no pre-win it
    /// schedules the stop after m_fStopTimeShort seconds and raises OnReadyToShowNextWheelEvent
    /// when the wheel reports it has stopped.
    /// </summary>
    public void StopSingleWithoutPreWinInfo(int[] resultAry, int stopModeIndex, int i, WheelStateController.WheelPrewinState IsHavePreWin = WheelStateController.WheelPrewinState.NoPrewin)
    {
        if (resultAry == null)
        {
            return;
        }

        if (Wheels[i].Status != WheelNew.State.Rotating)
        {
            return;
        }

        StopMode stopMode = (StopMode)stopModeIndex;
        Debug.Log("stopMode == " + stopMode.ToString());

        // Slices this wheel's symbols out of the flat result array; with 5 symbols per wheel,
        // wheel 2 reads resultAry[10] to resultAry[14], so the array must hold at least (i + 1) *
        // length entries.
        int[] tempArray = new int[Wheels[i].Symbols.Length];
        m_iWheelSymbolMax = Wheels[i].Symbols.Length;
        for (int j = 0; j < Wheels[i].Symbols.Length; j++)
        {
            tempArray[j] = resultAry[i * m_iWheelSymbolMax + j];
        }

        Symbol.Infomation[] infos = new Symbol.Infomation[Wheels[i].Symbols.Length];
        for (int j = 0; j < infos.Length; j++)
        {
            int nowResult = tempArray[j];
            Symbol.Types nowResulttype = Symbol.Types.Normal;

            // The raw result code is kept for the type lookup, while the Infomation stores the
            // converted symbol index.
            nowResulttype = GameData.Instance.GetSymbolType(nowResult);
            infos[j] = new Symbol.Infomation(nowResulttype, GameData.Instance.convertToSymbolIndex(nowResult));
        }

        float stopGapTime = m_fStopTimeShort;

        // The result is built first but nothing is stopped here; a pre-win wheel must be stopped
        // through StopSingleWithPreWinInfo or it keeps rotating.
        if (IsHavePreWin != WheelStateController.WheelPrewinState.NoPrewin) // 有prewin的話，交由stopSinglewithprewininfo處理預告資訊
        {
            return;
        }

        SetStopAtribuite(i, stopMode);

        // The stop listener is attached before the coroutine starts so the wheel's stop event
        // cannot fire before anyone is subscribed.
        SendWheelStopMessage(i);

        object[] parms = new object[3] { stopGapTime, i, infos };

        // Started by name so StopExistCoroutine can cancel it by the same name; the string
        // overload takes one argument, which is why the delay, index and symbols are packed into
        // an object array.
        StartCoroutine("StopWheelWithCoroutine_Obj", parms);
    }

    /// <summary>
    /// Same slicing and validation as the no-pre-win path, but the stop waits for the pre-win
    /// duration and listeners are told about the pre-win before the wheel begins stopping.
    /// </summary>
    public void StopSingleWithPreWinInfo(int[] resultAry, int stopModeIndex, int i, float fPreWinTime = -1f)
    {
        if (resultAry == null)
        {
            return;
        }

        if (Wheels[i].Status != WheelNew.State.Rotating)
        {
            return;
        }

        StopMode stopMode = (StopMode)stopModeIndex;
        Debug.Log("stopMode == " + stopMode.ToString());

        int[] tempArray = new int[Wheels[i].Symbols.Length];
        m_iWheelSymbolMax = Wheels[i].Symbols.Length;
        for (int j = 0; j < Wheels[i].Symbols.Length; j++)
        {
            tempArray[j] = resultAry[i * m_iWheelSymbolMax + j];
        }

        Symbol.Infomation[] infos = new Symbol.Infomation[Wheels[i].Symbols.Length];
        for (int j = 0; j < infos.Length; j++)
        {
            int nowResult = tempArray[j];
            Symbol.Types nowResulttype = Symbol.Types.Normal;

            nowResulttype = GameData.Instance.GetSymbolType(nowResult);
            infos[j] = new Symbol.Infomation(nowResulttype, GameData.Instance.convertToSymbolIndex(nowResult));
        }

        // The default of -1 keeps whatever pre-win time was last set, starting at 1.2 s.
        if (fPreWinTime > 0f)
        {
            m_fStopTimePreWin = fPreWinTime;
        }
        float stopGapTime = m_fStopTimePreWin;
        float tempBossMessageGapTime = m_fStopTimePreWin;

        SetStopAtribuite(i, stopMode);

        // Listeners read these keys: durationTime is a boxed float, current_wheel_index and
        // stop_mode are boxed ints.
        System.Collections.Generic.Dictionary<string, object> preWinEventData = new System.Collections.Generic.Dictionary<string, object>();
        preWinEventData.Add("durationTime", tempBossMessageGapTime);
        preWinEventData.Add("current_wheel_index", i);
        preWinEventData.Add("stop_mode", stopModeIndex);

        // The end-of-pre-win listener is registered only when someone subscribes to
        // OnReadyToShowEachWheelPreWinEvent; otherwise the wheel still stops but no pre-win end is
        // raised.
        SendReadyToShowEachWheelPreWinMessage(preWinEventData, i); // 此時SpinControl收通知，將JackpotSummaryHandler加入

        object[] parms = new object[3] { stopGapTime, i, infos };

        StartCoroutine("StopWheelWithCoroutine_Obj", parms);

    }

    private void ReceiveWheelStopAndSendPreWinEndMessage()
    {
        // Unsubscribes before raising the event so one registration produces exactly one end
        // notification even if the wheel stops again later.
        Wheels[RegisterPreWinIndex].OnWheelStopEvent -= ReceiveWheelStopAndSendPreWinEndMessage;
        if (OnEndEachWheelPreWinEvent != null)
        {
            Debug.Log("ReceiveWheelStopAndSendPreWinEndMessage");
            OnEndEachWheelPreWinEvent();
        }
    }

    private void ReceiveWheelStopSendNextMessage()
    {
        // Self-removing like the pre-win handler, so each SendWheelStopMessage call yields at most
        // one next-wheel notification.
        Wheels[RegisterNormalWheelIndex].OnWheelStopEvent -= ReceiveWheelStopSendNextMessage;
        if (OnReadyToShowNextWheelEvent != null)
        {
            Debug.Log("ReceiveWheelStopSendNextMessage");
            OnReadyToShowNextWheelEvent();
        }
    }

    /* Wheel停止時，通知SpinControl檢查結果是否正確
     * 註冊了下一個訊息 ReceiveWheelStopSendNextMessage
     * 若Wheel3 Stop則訊息為IGW // normal wheel
     */
    private void SendWheelStopMessage(int index)
    {
        Debug.Log("SendWheelStopMessage");
        // Pairs with ReceiveWheelStopSendNextMessage, which detaches this handler from the wheel
        // recorded in RegisterNormalWheelIndex.
        Wheels[index].OnWheelStopEvent += ReceiveWheelStopSendNextMessage;
        RegisterNormalWheelIndex = index;
    }

    /* 載出Control程式集，呼叫方法為 CheckLastWheelResult
    * 註冊了下一個訊息 SpecialEventDisplayDirector.ShowJackpotWheel
    * VIP預告
    */
    private void SendCheckWheelDisplayMessage(int wheelIndex)
    {
        if (OnCheckWheelDisplayEvent != null)
        {
            OnCheckWheelDisplayEvent(wheelIndex);
        }
    }
    /* 載出GameScene程式集，呼叫方法為ReceivePreWinMessage
    * 註冊了下一個訊息 SendCheckWheelDisplayMessage
    * @ Param: dataDic: dataDic: key:durationTime object:預告時間 *
    *                              key:current_wheel_index object:現在的wheel_index *
    *          index: 現在轉動的wheel_index
    */
    private void SendReadyToShowEachWheelPreWinMessage(IDictionary dataDic, int index)
    {
        if (OnReadyToShowEachWheelPreWinEvent != null)
        {
            Debug.Log("SendReadyToShowEachWheelPreWinMessage");
            Wheels[index].OnWheelStopEvent += ReceiveWheelStopAndSendPreWinEndMessage;
            RegisterPreWinIndex = index;

            OnReadyToShowEachWheelPreWinEvent(dataDic);
        }
    }

    /// <summary>
    /// Stops every rotating wheel either all at once (bStopNow) or staggered by GetStopGapTime;
    /// unlike the single-wheel methods it raises no next-wheel or pre-win events and only the
    /// per-wheel check event from StopSingle.
    /// </summary>
    public void StopAll(int[] resultAry, StopMode stopMode, bool bStopNow = false)
    {
        if (resultAry == null)
        {
            return;
        }

        m_bIsStopSameTime = bStopNow;

        for (int i = 0; i < Wheels.Length; i++)
        {
            if (Wheels[i].Status != WheelNew.State.Rotating)
            {
                // Skips a wheel that is not rotating; the wheels after it are still scheduled.
                continue;
            }

            int[] tempArray = new int[Wheels[i].Symbols.Length];
            m_iWheelSymbolMax = Wheels[i].Symbols.Length;
            for (int j = 0; j < Wheels[i].Symbols.Length; j++)
            {
                tempArray[j] = resultAry[i * m_iWheelSymbolMax + j];
            }

            // Added for debugging.
            Debug.Log("Wheel [" + i + "] Contains ' " + Wheels[i].Symbols.Length + " ' Symbols ");

            Symbol.Infomation[] infos = new Symbol.Infomation[Wheels[i].Symbols.Length];
            for (int j = 0; j < infos.Length; j++)
            {
                int nowResult = tempArray[j];
                Symbol.Types nowResulttype = Symbol.Types.Normal;

                nowResulttype = GameData.Instance.GetSymbolType(nowResult);
                infos[j] = new Symbol.Infomation(nowResulttype, GameData.Instance.convertToSymbolIndex(nowResult));
            }

            // Computed even when stopping at once; StopMode.Immediate falls into the default
            // branch there, logs an error and uses Normal timing.
            float stopGapTime = GetStopGapTime(i, stopMode);

            SetStopAtribuite(i, stopMode);

            if (m_bIsStopSameTime)
            {
                // Bypasses the coroutine, so the wheel stops in this frame and StopExistCoroutine
                // cannot cancel it.
                StopSingle(i, infos);
            }
            else
            {
                object[] parms = new object[3] { stopGapTime, i, infos };
                StartCoroutine("StopWheelWithCoroutine_Obj", parms);
            }
        }
    }

    // 讓第i個滾輪依照IGW的方式轉動
    public void SpinSingle(int iWheelIndex, SpinSpeed speed, WheelNew.RotateDirection direction)
    {
        // Wheels that are not in Stop are ignored without logging, unlike SpinAll.
        if (Wheels[iWheelIndex].Status == WheelNew.State.Stop)
        {
            Spin(Wheels[iWheelIndex], speed, direction);
        }
    }

    private void Spin(WheelNew wheelNew, SpinSpeed speed, WheelNew.RotateDirection direction)
    {
        wheelNew.Spin((int)speed, direction ,true);   
    }

    /// <summary>
    /// Typed counterpart of StopWheelWithCoroutine_Obj; it can only be started with the IEnumerator
    /// overload, so StopExistCoroutine does not cancel it.
    /// </summary>
    private IEnumerator StopWheelWithCoroutine(float fWaitTime, int iWheelIndex, Symbol.Infomation[] infos, WheelNew.StopType type = WheelNew.StopType.Normal)
    {
        yield return new WaitForSeconds(fWaitTime);
        StopSingle(iWheelIndex, infos, type);
    }

    public void StopExistCoroutine()
    {
        // StopCoroutine with a name cancels every coroutine started under that name on this
        // behaviour, so all pending scheduled wheel stops are dropped at once.
        StopCoroutine("StopWheelWithCoroutine_Obj");
    }

    private IEnumerator StopWheelWithCoroutine_Obj(object[] parms)
    {
        // Unboxing requires exact types: element 0 must be a boxed float and element 1 a boxed
        // int, or the cast throws when the coroutine starts.
        float fWaitTime = (float)parms[0];
        int iWheelIndex = (int)parms[1];
        Symbol.Infomation[] infos = (Symbol.Infomation[])parms[2];
        WheelNew.StopType type;
        // An optional fourth element carries the StopType as a boxed int; the callers in this
        // class pass three elements, giving StopType.Normal.
        if (parms.Length >= 4) {
            type = (WheelNew.StopType)((int)parms[3]);
        } else {
            type = WheelNew.StopType.Normal;
        }
        yield return new WaitForSeconds(fWaitTime);
        StopSingle(iWheelIndex, infos, type);
        Debug.Log("Wheel[ " + iWheelIndex + " ] is call stop");
    }

    public void StopSingle(int iWheelIndex, Symbol.Infomation[] infos, WheelNew.StopType type = WheelNew.StopType.Normal)
    {
        // The cover for this wheel is updated only when SymbolAnimCovers exists and has an entry
        // at this index; otherwise just the wheel changes.
        Wheels[iWheelIndex].Stop(infos, type);
        if (SymbolAnimCovers != null) {
            if (iWheelIndex < SymbolAnimCovers.Length)
                SymbolAnimCovers[iWheelIndex].ChangeSymbol( infos );
        }
        // Subscribed on every stop; the handler removes itself, so one stop leads to one
        // OnCheckWheelDisplayEvent for this wheel.
        Wheels[iWheelIndex].OnWheelStopAndCheckPreviousEvent += ReceiveStopWheelEventAndCheckPreviousWheel;
    }

    private void ReceiveStopWheelEventAndCheckPreviousWheel(int wheelIndex)
    {
        Wheels[wheelIndex].OnWheelStopAndCheckPreviousEvent -= ReceiveStopWheelEventAndCheckPreviousWheel;
        // Forwards the index the wheel itself reported, not a stored index, so overlapping stops
        // on different wheels stay separate.
        SendCheckWheelDisplayMessage(wheelIndex);
    }

    // stopMode分為 Normal, Fast, Faster, Immediate
    private void SetStopAtribuite(int iWheelIndex, StopMode stopMode)
    {
        // Starts from the Normal target so Immediate, and any unlisted value, keeps the Normal
        // breaking position and time; Immediate only adds the faster ready-stop speed.
        Vector3 position = new Vector3(0, m_fEndPosNormalMode, 0);
        float needTime = m_fEndNeedTimeNormalMode;

        switch (stopMode)
        {
            case StopMode.Normal:
                position = new Vector3(0, m_fEndPosNormalMode, 0);
                needTime = m_fEndNeedTimeNormalMode;
                break;

            case StopMode.Fast:
                position = new Vector3(0, m_fEndPosFastMode, 0);
                needTime = m_fEndNeedTimeFastMode;
                break;

            case StopMode.Faster:
                position = new Vector3(0, m_fEndPosFasterMode, 0);
                needTime = m_fEndNeedTimeFasterMode;
                break;

            case StopMode.Immediate:
                Wheels[iWheelIndex].ReadyStopSpeed = ImmediateStopSpeed;
                break;

            default:
                break;
        }

        Wheels[iWheelIndex].BreakingPosition = position;
        Wheels[iWheelIndex].BreakingNeedTime = needTime;
    }

    // 回傳每個滾輪實際要停止的延遲時間
    public float GetStopGapTime(int wheelIndex, StopMode stopMode)
    {
        // Delay grows linearly with wheel index: Fast wheel 3 waits 1 + 3 * 0.25 = 1.75 s, Faster
        // wheel 3 waits 1.8 + 0.75 = 2.55 s, Normal wheel 3 waits 0 + 3 * 0.45 = 1.35 s.
        float r = m_fStopTimeNormal + wheelIndex * m_fStopGapTimeNormal;
        switch (stopMode)
        {
            case StopMode.Normal:
                break;

            case StopMode.Fast:
                r = m_fStopTimeFast + wheelIndex * m_fStopGapTimeFast; // Fast 與 Fasters 的 Gap 設定一致, 故使用m_fStopGapTimeFast
                break;

            case StopMode.Faster:
                r = m_fStopTimeFaster + wheelIndex * m_fStopGapTimeFast;
                break;
            default:
                Debug.LogError("GetStopGapTime Type Error");
                break;
        }

        return r;
    }

    /// <summary>
    /// data(int 可顯示symbol 數量, string wheel index, string wheel symbol max )
    /// </summary>
    public void ReceiveStartGameWheelInfo(int visibleSymbol, int wheelMax, int wheelSymbolMax)
    {
        // Sets the stride used later for slicing result arrays and sizing fake reels; the visible
        // count is pushed to Wheels[0].
        m_iVisibleSymbolCountPerWheel = visibleSymbol;
        m_iWheelSymbolMax = wheelSymbolMax;

        Wheels[0].SetSymbolCountPerWheel(m_iVisibleSymbolCountPerWheel);
    }

    public void SetupClientFakeReel()
    {
        try
        {
            // Only runs offline; the reel tables come from gameData, and any exception, such as a
            // missing table or a size mismatch, is caught and logged instead of thrown.
            if (GameManager.m_bIsNetworkMode == false)
            {
                // Allocates one row per reel, each DefaultIconsPerReel long, for getFakeReel to
                // fill by ref; a null returned through the ref skips setup.
                short[][] client_FakeReel = new short[m_iWheelSymbolMax][];
                for (int i = 0; i < m_iWheelSymbolMax; ++i)
                {
                    client_FakeReel[i] = new short[gameData.sceneData.DefaultIconsPerReel];
                }

                gameData.getFakeReel(ref client_FakeReel);
                if (client_FakeReel != null)
                {
                    SetFakeWheel(client_FakeReel, m_iWheelSymbolMax, gameData.sceneData.DefaultIconsPerReel, true);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("SetupClientFakeReel Error(check scene AllReelDataTable,DefaultIconsPerReel):" + e.Message);
        }
    }

    /// <summary>
    /// Gives each wheel a random starting offset into its fake reel, loads the rotated symbols,
    /// stores the reel data in gameData, and optionally overwrites the visible symbols with
    /// initWheelData.
    /// </summary>
    public void SetFakeWheel(short[][] fakeWheelData, int iAmoutOfWheel, int iAmoutOfSymbolInAWheel, bool bSymChange, short[] initWheelData = null )
    {
        Debug.Log("SetFakeWheel");
        Symbol.Infomation[] infos = new Symbol.Infomation[iAmoutOfSymbolInAWheel];

        int[] iRand = new int[Wheels.Length];
        // When a reel has more symbols than there are wheels, a repeated offset decrements i so
        // that wheel is drawn again, making every wheel's offset distinct; otherwise duplicates
        // are allowed.
        for (int i = 0; i < Wheels.Length; i++) {
            iRand[i] = UnityEngine.Random.Range(0, infos.Length);
            if (infos.Length > Wheels.Length) {
                for (int j = 0; j < i; j++) {
                    if (iRand[i] == iRand[j]) {
                        i--;
                        break;
                    }
                }
            }
        }
        for (int i = 0; i < Wheels.Length; i++) {
            Debug.Log("iRand[" + i + "]: " + iRand[i]);
            for (int j = 0; j < infos.Length; j++) {
                // Rotates the reel by the chosen offset with wraparound: with 20 symbols and
                // offset 18, j = 0 reads entry 18 and j = 2 wraps to entry 0.
                int nowResult = fakeWheelData[i][(j + iRand[i]) % infos.Length];
                Symbol.Types nowResulttype = Symbol.Types.Normal;

                nowResulttype = Wheels[0].GetSymbolType(nowResult);
                infos[j] = new Symbol.Infomation(nowResulttype, gameData.convertToSymbolIndex(nowResult));
            }
            // bSymChange chooses between SetupAllSymbol and SetupFakeReelSymbol on the wheel;
            // SetupClientFakeReel passes true.
            if (bSymChange == false) {
                Wheels[i].SetupFakeReelSymbol(infos);
            } else
            {
                Wheels[i].SetupAllSymbol(infos);
            }
            // Each wheel's wheelNo is set to its array position here.
            Wheels[i].wheelNo = i;
        }
        // save fake reel data
        gameData.m_FakeReelData = fakeWheelData;
        gameData.m_iFakeSymNum = iAmoutOfSymbolInAWheel;
        if (initWheelData != null) {
            int[] iResult = new int[initWheelData.Length];
            int[,] matrixResult = new int[Wheels.Length, m_iWheelSymbolMax];
            {
                int[] tmpResults = new int[initWheelData.Length];
                for (int i = 0; i < tmpResults.Length; i++) {
                    tmpResults[i] = initWheelData[i];
                    iResult[i] = initWheelData[i];
                }

                int elementInWheel = 0;
                for (int i = 0; i < Wheels.Length; i++) {
                    for (int j = 0; j < m_iWheelSymbolMax; j++) {
                        matrixResult[i, j] = initWheelData[elementInWheel];
                        elementInWheel++;
                    }
                }
                // Applies the initial layout using the same flat layout as the stop methods, wheel
                // i starting at i * m_iWheelSymbolMax.
                ResetSymbolByResult(Wheels, tmpResults);
            }
        }
    }

    /// <summary>
    /// Writes each symbol in place without spinning, using m_iWheelSymbolMax as the stride while
    /// iterating each wheel's own symbol count; resultAry must cover the last wheel's last index.
    /// </summary>
    public void ResetSymbolByResult(WheelNew[] pWheelAry, int[] resultAry)
    {
        Debug.Log("ResetSymbolByResult");
        for (int i = 0; i < pWheelAry.Length; i++) {
            Symbol[] wheelSymbols = pWheelAry[i].Symbols;

            for (int j = 0; j < wheelSymbols.Length; j++) {
                int ChangeIndex = j;

                int nowResult = resultAry[i * m_iWheelSymbolMax + ChangeIndex];
                // Symbol type is resolved through Wheels[0] for every wheel, not through the wheel
                // being changed.
                Symbol.Types nowResulttype = Wheels[0].GetSymbolType(nowResult);
                Symbol.Infomation info = new Symbol.Infomation(nowResulttype, gameData.convertToSymbolIndex(nowResult));

                pWheelAry[i].ChangeSymbolForSingle(info, ChangeIndex);
                if (SymbolAnimCovers != null) {
                    if (i < SymbolAnimCovers.Length) {
                        SymbolAnimCovers[i].ChangeOneSymbol(info, ChangeIndex);
                    }

                }
            }
        }
    }

    public void ChangeSymbolForSingle(Symbol.Infomation sym, int ChangeIndex, int iWheelIndex)
    {
        // Changes only the wheel symbol; the matching cover is updated separately through
        // ChangeOneSymbol.
        Wheels[iWheelIndex].ChangeSymbolForSingle(sym, ChangeIndex);
    }

    public void ShowSymbolForSingle(int iSymbolIndex, int iWheelIndex)
    {
        Wheels[iWheelIndex].ShowSymbolForSingle(iSymbolIndex);
    }

    public void HideSymbolForSingle(int iSymbolIndex, int iWheelIndex)
    {
        Wheels[iWheelIndex].HideSymbolForSingle(iSymbolIndex);
    }

    public int[] GetWheelNowResult(int iWheelIndex)
    {
        int[] iRes = new int[m_iWheelSymbolMax];
        // Returns the array produced by the wheel itself, so its length follows that wheel rather
        // than m_iWheelSymbolMax.
        iRes = Wheels[iWheelIndex].GetWheelNowResult();

        return iRes;
    }

    /// <summary>
    /// Updates only the animation cover at this wheel index; the wheel's own symbol is left as it
    /// is, and an index beyond the covers does nothing.
    /// </summary>
    public void ChangeOneSymbol(Symbol.Infomation sym, int ChangeIndex, int iWheelIndex)
    {
        if (SymbolAnimCovers != null) {
            if (iWheelIndex < SymbolAnimCovers.Length) {
                SymbolAnimCovers[iWheelIndex].ChangeOneSymbol(sym, ChangeIndex);
            }
        }
    }
}

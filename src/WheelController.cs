/*
 * Drives a set of reels as a group. Spins start only from the stopped state. StopAll splits a flat
 * result array into five symbol IDs per reel, turns them into symbol info through GameData, sets
 * each reel's braking target and duration, and schedules each reel's stop in a coroutine. The
 * coroutine's delay grows with the reel index, so the reels land one after another. An optional
 * matching array of animation covers gets the same symbols whenever a reel stops or a symbol
 * changes on a moving reel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class WheelController : MonoBehaviour
{
    /// <summary>
    /// Set in Start, not Awake. A later instance's Start replaces it, and the OnDestroy of any
    /// instance clears it.
    /// </summary>
    public static WheelController Instance;

    /// <summary>
    /// These values are passed to Wheel.Spin as ints. Fast and Faster both have the value 2000, so
    /// C# treats them as the same value and they compare equal.
    /// </summary>
    public enum SpinSpeed
    {
        Normal = 1400,
        Fast = 2000,
        Faster = 2000,
    }
    //停輪模式
    public enum StopMode
    {
        Normal = 0,
        Fast = 1,
        Faster = 2,         //繳費停輪模式
    }
    /// <summary>
    /// Reels are listed by index, and reel w reads entries 5w to 5w+4 of a result array.
    /// m_SymbolAnimAry uses the same index and may be shorter or null.
    /// </summary>
    public Wheel[] m_WheelAry;
    public SymbolAnimCover[] m_SymbolAnimAry;
    //共用，停輪模式
    private float m_fStopTimeNormal = 0f;//一般停輪模式
    private float m_fStopTimeFast = 0;//快速停輪模式
    private float m_fStopTimeFaster = 1.2f;//繳費停輪模式
    private float m_fStopGapTimeFast = 0.4f;
    private float m_fStopGapTimeNormal = 0.5f;
    private float m_fEndPosNormalMode = -600;//+螢幕長度
    private float m_fEndNeedTimeNormalMode = 0.35f;
    private float m_fEndPosFastMode = -700;//+螢幕長度
    private float m_fEndNeedTimeFastMode = 0.3f;
    private float m_fEndPosFasterMode = -750;//+螢幕長度
    private float m_fEndNeedTimeFasterMode = 0.3f;

    void Start()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 確認是不是全部的輪子都停下了
    /// </summary>
    /// <returns></returns>
    public bool IsAllStop()
    {
        // Returns true only if every reel is in Stop. An empty reel array also returns true.
        bool isAllStoped = true;
        for (int i = 0; i < m_WheelAry.Length; ++i)
        {
            if (m_WheelAry[i].Status != Wheel.State.Stop)
            {
                isAllStoped = false;
            }
        }
        return isAllStoped;
    }
    /// <summary>
    /// 讓全部輪子依照指定速度及方向開始轉動
    /// </summary>
    /// <param name="speed"></param>
    /// <param name="direction"></param>
    public void SpinAll(SpinSpeed speed, Wheel.RotateDirection direction)
    {
        // Every reel must be stopped first. If any reel is still moving, none is started.
        bool SpinAll = true;
        foreach (var i in m_WheelAry)
        {
            if (i.Status != Wheel.State.Stop)
            {
                SpinAll = false;
                break;
            }
        }
        if (SpinAll)
        {
            for (int i = 0; i < m_WheelAry.Length; i++)
            {
                SpinSingle(i, speed, direction);
            }
        }
    }
    /// <summary>
    /// 讓單顆輪子開始轉動
    /// </summary>
    /// <param name="wheelIndex"></param>
    /// <param name="speed"></param>
    /// <param name="direction"></param>
    public void SpinSingle(int wheelIndex, SpinSpeed speed, Wheel.RotateDirection direction)
    {
        // A reel that is not in Stop is left alone, so calling this again does not restart it.
        if (m_WheelAry[wheelIndex].Status != Wheel.State.Stop) return;
        Spin(m_WheelAry[wheelIndex], speed, direction);
    }
    private void Spin(Wheel wheel, WheelController.SpinSpeed speed, Wheel.RotateDirection direction)
    {
        wheel.Spin((int)speed, direction, true);                 //true==back to head
    }
    /// <summary>
    /// 讓全部的輪子依照結果及指定停輪模式停下來
    /// </summary>
    /// <param name="resultAry"></param>
    /// <param name="stopMode"></param>
    public void StopAll(int[] resultAry, WheelController.StopMode stopMode)
    {
        // resultAry must hold at least five entries per reel. For example, with five reels, reel 2
        // reads entries 10 to 14 and the array needs 25 entries.
        if (resultAry == null) return;
        for (int wheelIndex = 0; wheelIndex < m_WheelAry.Length; wheelIndex++)
        {
            int[] wheelResult = new int[5];
            for (int i = 0; i < 5; i++)
            {
                wheelResult[i] = resultAry[5 * wheelIndex + i];
            }
            Symbol.Infomation[] infoAry = new Symbol.Infomation[5];
            for (int i = 0; i < infoAry.Length; i++)
            {
                int TmpSymbolID = wheelResult[i];
                Symbol.Types type = Symbol.Types.Normal;
                type = GameData.Instance.GetSymbolType(TmpSymbolID);
                infoAry[i] = new Symbol.Infomation(type, GameData.Instance.convertToSymbolIndex(TmpSymbolID));
            }
            // The delay is computed and the braking attributes are set now, before the coroutine
            // waits, so the reel already holds its mode's target when Stop runs. For example, in
            // Fast mode reel 3 stops after 0 + 3 × 0.4 = 1.2 s.
            float waitTime = GetStopGapTime(wheelIndex, stopMode);
            SetStopAtribuite(wheelIndex, stopMode);
            StartCoroutine(StopWheelWithCoroutine(waitTime, wheelIndex, infoAry));
        }
    }
    private IEnumerator StopWheelWithCoroutine(float fWaitTime, int wheelIndex, Symbol.Infomation[] infos, Wheel.StopType type = Wheel.StopType.Normal)
    {
        // All the reels' coroutines start in the same frame, so each delay is measured from the
        // StopAll call, and the different delays spread the stops apart.
        yield return new WaitForSeconds(fWaitTime);
        StopSingle(wheelIndex, infos, type);
    }
    /// <summary>
    /// 讓單顆輪子依照指定的結果停下來
    /// </summary>
    /// <param name="wheelIndex"></param>
    /// <param name="infos"></param>
    /// <param name="type"></param>
    public void StopSingle(int wheelIndex, Symbol.Infomation[] infos, Wheel.StopType type = Wheel.StopType.Normal)
    {
        m_WheelAry[wheelIndex].Stop(infos, type);
        // The animation cover is updated only when one exists at this reel index.
        if (m_SymbolAnimAry != null && wheelIndex < m_SymbolAnimAry.Length)
        {
            m_SymbolAnimAry[wheelIndex].ChangeSymbol(infos);
        }
    }
    /// <summary>
    /// 設定輪子停輪屬性
    /// </summary>
    /// <param name="wheelIndex"></param>
    /// <param name="stopMode"></param>
    private void SetStopAtribuite(int wheelIndex, WheelController.StopMode stopMode)
    {
        // Starts from the Normal values, -600 and 0.35 s. Fast gives -700 and 0.3 s, Faster gives
        // -750 and 0.3 s, and any other mode keeps the Normal values.
        Vector3 ItemPosition = new Vector3(0f, m_fEndPosNormalMode, 0f) ;   // Attribute, but get from outside of Wheel
        float ItemBreakingNeedTime = m_fEndNeedTimeNormalMode;              // Attribute, but get from outside of Wheel
        switch (stopMode)
        {
            case StopMode.Normal:
                //Already Set (ItemPosition, ItemBreakingNeedTime);
                break;
            case StopMode.Fast:
                ItemPosition = new Vector3(0f, m_fEndPosFastMode, 0f);
                ItemBreakingNeedTime = m_fEndNeedTimeFastMode;
                break;
            case StopMode.Faster:
                ItemPosition = new Vector3(0f, m_fEndPosFasterMode, 0f);
                ItemBreakingNeedTime = m_fEndNeedTimeFasterMode;
                break;
            default:
                //Default Use StopMode.Normal Attribute, so no code here
                break;
        }
        m_WheelAry[wheelIndex].BreakingPosition = ItemPosition;
        m_WheelAry[wheelIndex].BreakingNeedTime = ItemBreakingNeedTime;
    }

    /// <summary>
    /// 依照輪子index及停輪模式得到它下一次相對應的延遲時間
    /// </summary>
    /// <param name="wheelIndex"></param>
    /// <param name="stopMode"></param>
    private float GetStopGapTime(int wheelIndex, WheelController.StopMode stopMode)
    {
        // In Normal mode reel i waits i × 0.5 s, so five reels stop between 0 and 2.0 s. In Faster
        // mode the wait is 1.2 + i × 0.4 s, so reel 2 stops at 2.0 s. An unknown mode logs an
        // error and keeps the Normal delay.
        float fWaitTime = m_fStopTimeNormal + wheelIndex * m_fStopGapTimeNormal;     // Local Way
        switch (stopMode)
        {
            case StopMode.Normal:
                //Already set above, so no code here
                break;
            case StopMode.Fast:
                fWaitTime = m_fStopTimeFast + wheelIndex * m_fStopGapTimeFast;
                break;
            case StopMode.Faster:
                fWaitTime = m_fStopTimeFaster + wheelIndex * m_fStopGapTimeFast;
                break;
            default:
                Debug.LogError("Type Error");
                break;
        }
        return fWaitTime;
    }
    /// <summary>
    /// 待機線(轉動中)的滾台切換圖示
    /// </summary>
    /// <param name="nReslutAry"></param>
    /// <param name="nWheelCount"></param>
    /// <param name="nSymbolCount"></param>
    public void ChangeWheelSymbol(int[] nReslutAry, int nWheelCount, int nSymbolCount)
    {
        // The lookup uses a fixed stride of five entries per reel, as StopAll does, whatever
        // nSymbolCount is. For example, reel 1, position 2 reads entry 7.
        if (nReslutAry == null || nReslutAry.Length <= 0) return;
        for (int wheelIndex = 0; wheelIndex < nWheelCount; ++wheelIndex)
        {
            for (int symbolIndex = 0; symbolIndex < nSymbolCount; ++symbolIndex)
            {
                ChangeWheelSymbol(wheelIndex, symbolIndex, nReslutAry[wheelIndex * 5 + symbolIndex]);
            }
        }
    }
    /// <summary>
    /// 切換指定滾台指定位置的圖示
    /// </summary>
    /// <param name="wheelIndex"></param>
    /// <param name="symbolIndex"></param>
    /// <param name="symbolID"></param>
    public void ChangeWheelSymbol(int wheelIndex, int symbolIndex, int symbolID)
    {
        // Any exception raised here is logged and swallowed, so one bad symbol does not stop the
        // caller's loop.
        try
        {
            Symbol.Types type = gameData.GetSymbolType(symbolID);
            Symbol.Infomation info = new Symbol.Infomation(type, gameData.convertToSymbolIndex(symbolID));
            if (m_WheelAry != null && wheelIndex < m_WheelAry.Length)
            {
                m_WheelAry[wheelIndex].ChangeSymbolForSingle(info, symbolIndex);
            }
            if (m_SymbolAnimAry != null && wheelIndex < m_SymbolAnimAry.Length)
            {
                m_SymbolAnimAry[wheelIndex].ChangeOneSymbol(info, symbolIndex);
            }
        }
        catch (Exception e)
        {
            Debug.Log("!!!!!!!!!!!!FeatureGameChangeSymbolToWild Faild:error message[" + e.Message + "]", Debug.PrintLevel.all);
        }
    }
    private void OnDestroy()
    {
        // Clears the shared reference without checking that it points to this instance, and drops
        // the reel array.
        Instance = null;
        m_WheelAry = null;
    }

    /// <summary>
    /// Captured once when the component is constructed, so ChangeWheelSymbol uses this GameData
    /// instance, while StopAll reads GameData.Instance on every call.
    /// </summary>
    private GameData gameData = GameData.Instance;
}

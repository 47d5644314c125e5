/*
 * Tracks the current time as a base timestamp plus the unscaled seconds elapsed since that base
 * was set. Reset or Init records Time.unscaledTime and sets the base in TimeData. The GetNow
 * properties add the elapsed time from GetTime to the base.
 */
using UnityEngine;

public class TimeStamper
{
    float m_BaseUnscaledTime = 0;
    TimeData m_BaseTimeStamp = new TimeData();

    public long GetNow_16
    {
        // Elapsed seconds are multiplied by 1,000,000 for the 16-digit form, so 2.5 s adds
        // 2,500,000.
        get { return m_BaseTimeStamp.Timestamp_16 + (long)(GetTime() * 1000000.0f); }
    }

    public int GetNow_10
    {
        // The cast truncates, so 2.9 s elapsed adds 2 to the 10-digit base.
        get { return m_BaseTimeStamp.Timestamp_10 + (int)(GetTime()); }
    }

    public long GetBase_16
    {
        get { return m_BaseTimeStamp.Timestamp_16; }
    }

    public int GetBase_10
    {
        get { return m_BaseTimeStamp.Timestamp_10; }
    }

    /// <summary>
    /// タイムスタンプを減らして、日数を出力する
    /// </summary>
    public int GetBase_Date
    {
        get { return m_BaseTimeStamp.Date; }
    }
    
    /// <summary>
    /// 現在のタイムスタンプを初期化して、比較対象にする
    /// </summary>
    /// <param name="lTimeStamp_16">タイムスタンプ　値は16桁</param>
    public void Reset( long lTimeStamp_16 )
    {
        // 現在のプレーヤー側のタイムテンプ
        m_BaseUnscaledTime = Time.unscaledTime;
        m_BaseTimeStamp.Reset(lTimeStamp_16);
    }

    /// <summary>
    /// 現在のタイムスタンプを初期化して、比較対象にする
    /// </summary>
    public void Init()
    {
        m_BaseUnscaledTime = Time.unscaledTime;
        m_BaseTimeStamp.Reset();
    }

    /// <summary>
    /// 時間を獲得する
    /// BaseUnscaledTimeからの時間
    /// </summary>
    public float GetTime()
    {
        float fCurrentTime = Time.unscaledTime;
        float fGetTime = fCurrentTime - m_BaseUnscaledTime;
        return fGetTime;
    }
}

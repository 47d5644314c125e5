/*
 * Stores one moment as a microsecond Unix timestamp plus a yyyyMMdd date read at UTC+8, taken from
 * current UTC time or a given timestamp.
 */
using System;

// 时间数据
public class TimeData
{
    public TimeData()
    {
        Reset();
    }

    public void Reset()
    {
        Reset(System.DateTime.UtcNow);
    }

    public void Reset(long lTimeStamp)
    {
        // Passes seconds, e.g. 1427068800000000 becomes 1427068800.0.
        Reset(BaseFunc.ConvertFromUnixTimestamp(lTimeStamp / 1000000.0));

        // Logs when the rebuilt timestamp does not match the input.
        if (lTimeStamp != m_lTimestamp)
        {
            UnityEngine.Debug.LogError("lTimeStamp != m_lTimestamp");
        }
    }

    private void Reset(DateTime now)
    {
        var gmt = now;
        var china = gmt.AddHours(8); // 使用国服时间判断日期
        // 2015-03-22 16:00 UTC yields 20150323.
        m_iDate = Convert.ToInt32(string.Format("{0:yyyyMMdd}", china));
        m_lTimestamp = (long)((gmt - new System.DateTime(1970, 1, 1)).TotalMilliseconds * 1000); // 获得微秒时间戳
    }

    public int Timestamp_10
    {
        // Truncates to whole seconds.
        get { return (int)(m_lTimestamp / 1000000); }
    }

    public long Timestamp_16
    {
        get { return m_lTimestamp; }
    }

    public int Date
    {
        get { return m_iDate; }
    }

    int m_iDate;            // 日期（如：20150323）
    long m_lTimestamp;      // 微秒的时间戳
}

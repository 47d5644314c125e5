using System;
using System.Globalization;

/// <summary>
/// A stopwatch on the clock's date, so it keeps running while the app is closed: Reset() starts
/// it, GetLastTime()/SetLastTime() save and restore its start as text.
/// </summary>
public class DateTimer
{
    private DateTime m_Start = DateTime.UtcNow;

    public void Reset()
    {
        m_Start = DateTime.UtcNow;
    }

    /// <summary>
    /// Seconds since the start.
    /// </summary>
    public double GetTime()
    {
        return (DateTime.UtcNow - m_Start).TotalSeconds;
    }

    public bool IsAbove(double dSeconds, bool bReset = false)
    {
        if (GetTime() < dSeconds)
        {
            return false;
        }
        if (bReset)
        {
            Reset();
        }
        return true;
    }

    public string GetLastTime()
    {
        return m_Start.ToString("o", CultureInfo.InvariantCulture);
    }

    public void SetLastTime(string sTime)
    {
        DateTime start;
        if (DateTime.TryParse(sTime, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out start))
        {
            m_Start = start.ToUniversalTime();
        }
    }
}

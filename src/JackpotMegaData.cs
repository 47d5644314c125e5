/*
 * Holds one mega jackpot result read from a keyed dictionary; JackpotGrand reads it from GameData
 * for the award, the new pool, the player balance and the counter time.
 */
using System.Collections;
using System;

public class JackpotMegaData
{
    public enum JpType
    {
        mega = 1
    }
        
    public double Award;
    public double JackpotNewPool;
    public JpType JackpotType;
    public double PlayerBalance;
    public int PlayerTicket;
    public int ShowTime;

    public JackpotMegaData()
    {

    }

    public JackpotMegaData(IDictionary DataDic)
    {
        Award = Convert.ToDouble(DataDic["award"]);
        JackpotNewPool = Convert.ToDouble(DataDic["mega_pool"]);
        PlayerBalance = Convert.ToDouble(DataDic["balance"]);
        PlayerTicket = Convert.ToInt32(DataDic["ticket"]);

        string _JpType = Convert.ToString(DataDic["jp_type"]);
        // Enum.Parse accepts the name mega or a numeric string; text that is neither throws.
        JackpotType = (JpType)Enum.Parse(typeof(JpType), _JpType);

        // Seconds the award counter in JackpotGrand takes to reach the award.
        ShowTime = Convert.ToInt32(DataDic["Perform_time"]);
    }

    public string ToString()
    {
        return "[JackpotMegaData] Pool = " + JackpotNewPool + " | Award = " + Award + " | Player Balance = " + PlayerBalance;
    }
}

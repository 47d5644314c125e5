/// <summary>
/// One command sent to the game server and waiting for its reply: what was sent, whom to call
/// back, and its timers and resend count.
/// </summary>
public class CmdData
{
    /// <summary>How a failure of the command is handled (the order is the strength).</summary>
    public enum LEVEL
    {
        IGNORE,
        IGNORE_BUT_RETRY,
        NORMAL,
    }

    public CMD m_CmdName;
    public JSON m_cmdData;
    public Ark.ArkClient.ArkCallback m_callback;
    public string m_sSN;
    public LEVEL m_Level;
    public float m_fTimeout;
    public float m_fDelayTime;
    public JSON m_extraLocalData;
    public int m_iResendTimes;
    /// <summary>Runs from the first send.</summary>
    public Timer m_timer = new Timer();
    /// <summary>Runs from the latest send.</summary>
    public Timer m_SingleTimer = new Timer();

    public CmdData(CMD cmdName, JSON cmdData, Ark.ArkClient.ArkCallback callback, string sSN, LEVEL level, float fTimeout, float fDelayTime, JSON extraLocalData)
    {
        m_CmdName = cmdName;
        m_cmdData = cmdData;
        m_callback = callback;
        m_sSN = sSN;
        m_Level = level;
        m_fTimeout = fTimeout;
        m_fDelayTime = fDelayTime;
        m_extraLocalData = extraLocalData;
    }
}

/// <summary>
/// The server addresses read from the config file website.sc.
/// </summary>
public class NetConfig
{
    public string m_sArkHost;
    public int m_iArkPort;
    public string m_sArkProtocol;
    public string m_sGameHost;
    public int m_iGamePort;
    public string m_sGameProtocol;
    public string m_sErrLogHost;
    public int m_iErrLogPort;
    public string m_sErrLogProtocol;
    public string m_sIGSIDHost;
    public int m_iIGSIDPort;
    public string m_sIGSIDProtocol;
    public string m_sAppSecret;
    public string m_sGameCode;
}

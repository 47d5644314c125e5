using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The top-up rebates of web purchases waiting to be shown in the lobby: each entry is the
/// reward's data (extra_coin, extra_ticket). The lobby agent counts them out of the shown balance
/// until they are shown, one at a time.
/// </summary>
public class WebPayCtrl
{
    private static readonly WebPayCtrl _instance = new WebPayCtrl();

    public static WebPayCtrl Instance
    {
        get { return _instance; }
    }

    public List<IDictionary> m_ShowWebPayList = new List<IDictionary>();

    private WebPayCtrl()
    {
    }
}

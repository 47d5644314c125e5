using UnityEngine;

/// <summary>
/// The special-win screens: 1 the big win, 2 the grand win at the top of the stalk. Closing one goes on to the
/// collect board (TicketJBMainControl.OutSideShowCollect).
/// </summary>
public class TicketJBSpecialWinControl : MonoBehaviour
{
    public TicketJBMainControl m_MainControl;
    public GameObject[] m_WinPanels = new GameObject[2];
    public UILabel[] m_WinLabels = new UILabel[2];
    public GameObject m_CloseButton;
    public int m_iOpenIndex = -1;

    void Start()
    {
        UIEventListener.Get(m_CloseButton).onClick = OnClose;
    }

    public void OpenSpecialWin(int iKind, int iAmount)
    {
        m_iOpenIndex = iKind - 1;
        for (int i = 0; i < m_WinPanels.Length; i++)
            if (m_WinPanels[i] != null) m_WinPanels[i].SetActive(i == m_iOpenIndex);
        if (m_iOpenIndex >= 0 && m_iOpenIndex < m_WinLabels.Length && m_WinLabels[m_iOpenIndex] != null)
            m_WinLabels[m_iOpenIndex].text = iAmount.ToString("N0");
    }

    void OnClose(GameObject btn)
    {
        foreach (GameObject p in m_WinPanels)
            if (p != null) p.SetActive(false);
        m_iOpenIndex = -1;
        if (m_MainControl != null) m_MainControl.OutSideShowCollect();
    }
}

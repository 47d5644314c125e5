using UnityEngine;

/// <summary>
/// The ticket games' big-win screen: the win counts up from zero (with or without the coin shower), and the close
/// button tells ClickCloseBtnEvt and takes the screen away.
/// </summary>
public class TicketGameSuperWin : MonoBehaviour
{
    public bool IsShowCoinEffect = true;
    public GameObject m_CoinEffect;
    public NumberAnimation m_WinNumber;
    public UILabel m_WinLabel;
    public GameObject m_CloseButton;

    public event System.Action ClickCloseBtnEvt;

    void Start()
    {
        UIEventListener.Get(m_CloseButton).onClick = OnClickClose;
    }

    /// <summary>Counts the win up from zero.</summary>
    public void Recounting(int iWin)
    {
        if (m_CoinEffect != null) m_CoinEffect.SetActive(IsShowCoinEffect);
        if (m_WinNumber != null)
        {
            m_WinNumber.SetNumberNow(0);
            m_WinNumber.SetTargetNumberAnimation(iWin);
        }
        else if (m_WinLabel != null)
        {
            m_WinLabel.text = iWin.ToString("N0");
        }
    }

    void OnClickClose(GameObject btn)
    {
        if (ClickCloseBtnEvt != null) ClickCloseBtnEvt();
        Destroy(gameObject);
    }
}

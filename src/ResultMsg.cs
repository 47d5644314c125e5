using UnityEngine;

/// <summary>
/// The message that ends a free game or a bonus game: the free-spin count and the win, over a dark
/// block, with a share button that tournaments close.
/// </summary>
public class ResultMsg : MonoBehaviour
{
    public UILabel m_TimesLabel;
    public UILabel m_WinLabel;
    public GameObject m_BlackBlock;
    public GameObject m_ShareButton;

    public virtual void setFreeGameMsgAndShow(int iFreeGameTimes, double dFreeGameWin)
    {
        setFreeGameMsg(iFreeGameTimes, dFreeGameWin);
        gameObject.SetActive(true);
        showBlackBlock(true);
    }

    public virtual void setBonusGameMsgAndShow(double dBonusGameWin)
    {
        setBonusGameMsg(dBonusGameWin);
        gameObject.SetActive(true);
        showBlackBlock(true);
        TourCloseShareButton();
    }

    public void setFreeGameMsg(int iFreeGameTimes, double dFreeGameWin)
    {
        if (m_TimesLabel != null)
        {
            m_TimesLabel.text = iFreeGameTimes.ToString();
        }
        m_WinLabel.text = dFreeGameWin.ToString("N0");
    }

    public void setBonusGameMsg(double dBonusGameWin)
    {
        m_WinLabel.text = dBonusGameWin.ToString("N0");
    }

    public void showBlackBlock(bool bShow)
    {
        m_BlackBlock.SetActive(bShow);
    }

    /// <summary>
    /// Nothing is shared from a tournament.
    /// </summary>
    public void TourCloseShareButton()
    {
        if (GameData.Instance.IsTournament)
        {
            m_ShareButton.SetActive(false);
        }
    }

    /// <summary>
    /// The close button.
    /// </summary>
    public void CloseMsg()
    {
        showBlackBlock(false);
        gameObject.SetActive(false);
    }
}

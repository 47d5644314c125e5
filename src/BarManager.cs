using UnityEngine;
using System;

/// <summary>
/// Keeps the top bar (TopBarControl) showing the player's balance, tickets, level and experience,
/// and opens its buy windows. A plain singleton: the bar registers itself when its scene loads.
/// </summary>
public class BarManager
{
    public class UpdateMoneyNumberEventArgs : EventArgs
    {
        public bool m_bUseAnimation;
    }

    public static event EventHandler UpdateMoneyNumberEventHandler;

    private static readonly BarManager _instance = new BarManager();

    public static BarManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Set while the bar's store is open (the store's close clears it).
    /// </summary>
    public bool m_OpenBarApp { get { return GameManager.Instance.bOpenBuyCoin; } }

    private TopBarControl m_TopBar;
    private double m_dShownMoney;
    private int m_iShownTicket;

    private BarManager()
    {
    }

    public TopBarControl GetTopBarControl()
    {
        return m_TopBar;
    }

    /// <summary>
    /// Takes the scene's top bar (the given one, else the first found) and shows the player on it.
    /// </summary>
    public void InitObj(TopBarControl topBar = null)
    {
        m_TopBar = topBar != null ? topBar : UnityEngine.Object.FindObjectOfType(typeof(TopBarControl)) as TopBarControl;
        SetMoneyNum(PlayerData.Instance.m_dMoneyNum);
        SetTicketNum(PlayerData.Instance.m_iTicketBalance);
        UpdateLvNumbers();
        UpdateExpNumbers(false);
    }

    public void ReleaseObj(TopBarControl topBar)
    {
        if (m_TopBar == topBar)
        {
            m_TopBar = null;
        }
    }

    /// <summary>
    /// The balance the bar shows, in place of the player's (e.g. before a reward is counted in).
    /// </summary>
    public void SetMoneyNum(double dMoney)
    {
        m_dShownMoney = dMoney;
        if (m_TopBar.m_MoneyNumber != null)
        {
            m_TopBar.m_MoneyNumber.SetNumberNow(dMoney);
        }
    }

    /// <summary>
    /// Counts the bar to the player's balance.
    /// </summary>
    public void UpdateMoneyNumbers(bool bUseAnimation = true)
    {
        double money = GameData.Instance.IsTournament ? PlayerData.Instance.m_dTournamentCredit : PlayerData.Instance.m_dMoneyNum;
        m_dShownMoney = money;
        if (m_TopBar != null && m_TopBar.m_MoneyNumber != null)
        {
            if (bUseAnimation)
            {
                m_TopBar.m_MoneyNumber.SetTargetNumberAnimation(money);
            }
            else
            {
                m_TopBar.m_MoneyNumber.SetNumberNow(money);
            }
        }
        if (UpdateMoneyNumberEventHandler != null)
        {
            UpdateMoneyNumberEventArgs args = new UpdateMoneyNumberEventArgs();
            args.m_bUseAnimation = bUseAnimation;
            UpdateMoneyNumberEventHandler(this, args);
        }
    }

    /// <summary>
    /// Counts an amount onto the shown balance.
    /// </summary>
    public void UpdateAddMoneyNum(double dAdd)
    {
        m_dShownMoney += dAdd;
        if (m_TopBar != null && m_TopBar.m_MoneyNumber != null)
        {
            m_TopBar.m_MoneyNumber.SetTargetNumberAnimation(m_dShownMoney);
        }
    }

    public void SetMoneyNumberCreaditSound(NumberAnimation.NumberAudioType type)
    {
        if (m_TopBar != null && m_TopBar.m_MoneyNumber != null)
        {
            m_TopBar.m_MoneyNumber.numAudioType = type;
        }
    }

    public void SetTicketNum(double dTicket)
    {
        m_iShownTicket = (int)dTicket;
        if (m_TopBar != null)
        {
            m_TopBar.m_TicketLabel.text = dTicket.ToString("N0");
        }
    }

    public void UpdateTicketNumbers(bool bUseAnimation = true)
    {
        SetTicketNum(PlayerData.Instance.m_iTicketBalance);
    }

    public void UpdateAddTicketNum(int iAdd)
    {
        SetTicketNum(m_iShownTicket + iAdd);
    }

    public void UpdateLvNumbers()
    {
        if (m_TopBar.m_LevelLabel != null)
        {
            m_TopBar.m_LevelLabel.text = PlayerData.Instance.m_iLvNum.ToString();
        }
    }

    public void UpdateExpNumbers(bool bUseAnimation = true)
    {
        if (m_TopBar.m_ExpBar != null && PlayerData.Instance.m_dExpMax > 0)
        {
            m_TopBar.m_ExpBar.sliderValue = (float)(PlayerData.Instance.m_dExpNum / PlayerData.Instance.m_dExpMax);
        }
    }

    /// <summary>
    /// Turns the bar's buttons on or off with the spin buttons.
    /// </summary>
    public void SetButtonEnable(bool bEnable)
    {
        if (m_TopBar != null)
        {
            m_TopBar.m_BuyCoinsOption.GetComponent<Collider>().enabled = bEnable;
        }
    }

    public void OpenTopBarBuyCoinUI()
    {
        if (m_TopBar != null)
        {
            m_TopBar.OpenBuyCoinUI();
        }
    }

    public void OpenTopBarBuyTicketUI()
    {
        if (m_TopBar != null)
        {
            m_TopBar.OpenBuyTicketUI();
        }
    }

    public void CloseTopBarBuyCoinUI()
    {
        if (m_TopBar != null)
        {
            m_TopBar.CloseBuyCoinUI();
        }
    }
}

using UnityEngine;

/// <summary>
/// The bar at the top of the lobby and of each game: balance, tickets, level and experience, the
/// buy buttons and the windows they open, the treasure chest and jackpot, and the message panel.
/// </summary>
public class TopBarControl : MonoBehaviour
{
    public NumberAnimation m_MoneyNumber;
    public UILabel m_TicketLabel;
    public UILabel m_LevelLabel;
    public UISlider m_ExpBar;

    public GameObject m_BuyCoinsOption;
    public GameObject m_BuyTicketOption;
    public GameObject m_MsgPanel;
    public GameObject m_JackpotObject;
    public TreasureGame.TreasureTop TreasureChest;
    public SlotsRaceHintCtrl m_SlotsRaceHintCtrl;

    public GameObject m_BuyCoinUI;
    public GameObject m_BuyTicketUI;
    public GameObject m_FlashSaleUI;
    public GameObject m_SpecialSaleGiftUI;
    public GameObject m_ReSaleCoinUI;
    public GameObject m_ReSaleGemUI;
    public GameObject m_ReSaleLuckyWheelUI;

    private bool m_bIsTacoCallBuyUI;
    private FlashSaleInfo m_FlashSaleInfo;

    /// <summary>
    /// Set when the low-balance deal opened the buy window.
    /// </summary>
    public bool IsTacoCallBuyUI
    {
        get { return m_bIsTacoCallBuyUI; }
        set { m_bIsTacoCallBuyUI = value; }
    }

    /// <summary>
    /// The flash sale the bar shows now (null when none).
    /// </summary>
    public FlashSaleInfo GetNowFlashSaleInfo
    {
        get { return m_FlashSaleInfo; }
    }

    void Awake()
    {
        BarManager.Instance.InitObj(this);
    }

    void OnDestroy()
    {
        BarManager.Instance.ReleaseObj(this);
    }

    public void OpenBuyCoinUI()
    {
        ShowBuyCoinUI();
    }

    public void ShowBuyCoinUI()
    {
        Show(m_BuyCoinUI, true);
    }

    public void CloseBuyCoinUI()
    {
        Show(m_BuyCoinUI, false);
    }

    public void OpenBuyTicketUI()
    {
        Show(m_BuyTicketUI, true);
    }

    public void ShowFlashSaleUI(bool bShow)
    {
        Show(m_FlashSaleUI, bShow);
    }

    public void ShowSpecialSaleGiftUI()
    {
        Show(m_SpecialSaleGiftUI, true);
    }

    public void ShowSpecialSaleGiftUI(FlashSaleInfo info)
    {
        m_FlashSaleInfo = info;
        ShowSpecialSaleGiftUI();
    }

    public void ShowReSaleCoinUI()
    {
        Show(m_ReSaleCoinUI, true);
    }

    public void ShowReSaleGemUI()
    {
        Show(m_ReSaleGemUI, true);
    }

    public void ShowReSaleLuckyWheel(FlashSaleInfo info)
    {
        m_FlashSaleInfo = info;
        Show(m_ReSaleLuckyWheelUI, true);
    }

    private static void Show(GameObject obj, bool bShow)
    {
        if (obj != null)
        {
            obj.SetActive(bShow);
        }
    }
}

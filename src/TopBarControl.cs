using UnityEngine;

/// <summary>
/// The bar at the top of the lobby and of each game: balance, tickets, level and experience, the
/// buy buttons and the windows they open, the sale pages (each showing is a copy of the page the
/// bar holds), the treasure chest and jackpot, and the message panel.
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
    private GameObject m_ShownPage;
    private GameObject m_ShownBuyCoinUI;
    private TreasureGame.TopData m_TreasureData;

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
        TacoCtrl.s_TacoSaleInfoCallback += OnTacoSale;
    }

    /// <summary>
    /// The chest shows the treasure game's level and state from the player's data, again each time the server sends them.
    /// </summary>
    void Update()
    {
        if (m_TreasureData != GameData.Instance.m_TreasureGameData)
        {
            m_TreasureData = GameData.Instance.m_TreasureGameData;
            TreasureChest.Set(m_TreasureData);
        }
    }

    void OnDestroy()
    {
        BarManager.Instance.ReleaseObj(this);
        GameManager.Instance.bOpenBuyCoin = false;   // a store left open goes with the bar
        TacoCtrl.s_TacoSaleInfoCallback -= OnTacoSale;
    }

    /// <summary>
    /// The low-balance check's answer: the low-balance deal (BuyCtrl.s_TacoSaleInfo) on the sale
    /// page, or else the coin store.
    /// </summary>
    private void OnTacoSale(bool bIsTacoSale)
    {
        if (bIsTacoSale)
        {
            m_FlashSaleInfo = BuyCtrl.s_TacoSaleInfo;
            ShowPage(m_FlashSaleUI);
        }
        else
        {
            m_bIsTacoCallBuyUI = true;
            ShowBuyCoinUI();
        }
    }

    public void OpenBuyCoinUI()
    {
        ShowBuyCoinUI();
    }

    /// <summary>
    /// Shows a copy of the bar's store (the store destroys itself when it closes); the back key closes it while it is open.
    /// </summary>
    public void ShowBuyCoinUI()
    {
        m_ShownBuyCoinUI = (GameObject)Instantiate(m_BuyCoinUI, m_BuyCoinUI.transform.parent);
        GameManager.Instance.bOpenBuyCoin = true;
        Show(m_ShownBuyCoinUI, true);
    }

    /// <summary>
    /// The back key's close: the store's own close, and the key works again once let go (AndroidStub turns it off at each press).
    /// </summary>
    public void CloseBuyCoinUI()
    {
        m_ShownBuyCoinUI.GetComponent<PurchaseUICtrl>().CloseUI();
        AndroidStub.Instance.StartCoroutine("delayOpenKeyPad", 0.5f);
    }

    public void OpenBuyTicketUI()
    {
        Show(m_BuyTicketUI, true);
    }

    /// <summary>
    /// The sale page shown now: a copy of one of the bar's sale pages (a page destroys itself when
    /// it closes), or null once it is closed.
    /// </summary>
    public GameObject ShownPage
    {
        get { return m_ShownPage; }
    }

    /// <summary>
    /// Shows the flash sale (BuyCtrl.s_FlashSaleInfo) on its page; bShowDark: the lobby behind is
    /// dimmed (the lobby's own show at entry passes false).
    /// </summary>
    public void ShowFlashSaleUI(bool bShowDark)
    {
        m_FlashSaleInfo = BuyCtrl.s_FlashSaleInfo;
        FlashSalePage page = ShowPage(m_FlashSaleUI);
        if (page.DarkSceen != null)
        {
            page.DarkSceen.SetActive(bShowDark);
        }
    }

    public void ShowSpecialSaleGiftUI()
    {
        ShowPage(m_SpecialSaleGiftUI);
    }

    public void ShowSpecialSaleGiftUI(FlashSaleInfo info)
    {
        m_FlashSaleInfo = info;
        ShowSpecialSaleGiftUI();
    }

    public void ShowReSaleCoinUI()
    {
        m_FlashSaleInfo = BuyCtrl.s_ReSaleCoinInfo;
        ShowPage(m_ReSaleCoinUI);
    }

    public void ShowReSaleGemUI()
    {
        m_FlashSaleInfo = BuyCtrl.s_ReSaleGemInfo;
        ShowPage(m_ReSaleGemUI);
    }

    public void ShowReSaleLuckyWheel(FlashSaleInfo info)
    {
        m_FlashSaleInfo = info;
        ShowPage(m_ReSaleLuckyWheelUI);
    }

    /// <summary>
    /// A new copy of the sale page under the bar's message panel; it reads GetNowFlashSaleInfo when
    /// it starts.
    /// </summary>
    private FlashSalePage ShowPage(GameObject page)
    {
        m_ShownPage = (GameObject)Instantiate(page, m_MsgPanel.transform);
        m_ShownPage.SetActive(true);
        return m_ShownPage.GetComponent<FlashSalePage>();
    }

    private static void Show(GameObject obj, bool bShow)
    {
        obj.SetActive(bShow);
    }
}

using UnityEngine;

/// <summary>
/// Opens lobby windows and places on request from outside them (banners, purchases): the store on
/// a page, web pages, the friend, rank and contest windows, the treasure box, a machine of the
/// lobby's menu.
/// </summary>
public class ShowUIManager
{
    private static readonly ShowUIManager _instance = new ShowUIManager();

    public static ShowUIManager Instance
    {
        get { return _instance; }
    }

    private ShowUIManager()
    {
    }

    /// <summary>
    /// The top bar of the scene (null when it has none).
    /// </summary>
    public TopBarControl GetTopbarCtrl()
    {
        return BarManager.Instance.GetTopBarControl();
    }

    public void ShowBuyCoinUI()
    {
        ShowStore(VIPWindow.StatePanel.BuyCoin);
    }

    public void ShowBuyGemUI()
    {
        ShowStore(VIPWindow.StatePanel.BuyTicket);
    }

    public void ShowWeekCardUI()
    {
        ShowStore(VIPWindow.StatePanel.BuyWeeklyPass);
    }

    public void ShowVipInfoUI()
    {
        ShowStore(VIPWindow.StatePanel.VIPStatus);
    }

    /// <summary>
    /// Opens the top bar's store window on the page: the coin store, or for gems and the VIP status
    /// the VIP window (its panels are the VIP status and the gem store); the window reads
    /// VIPWindow.st_State when it is made.
    /// </summary>
    private void ShowStore(VIPWindow.StatePanel page)
    {
        TopBarControl topBar = GetTopbarCtrl();
        VIPWindow.st_State = page;
        if (page == VIPWindow.StatePanel.BuyTicket || page == VIPWindow.StatePanel.VIPStatus)
        {
            topBar.OpenBuyTicketUI();
        }
        else
        {
            topBar.OpenBuyCoinUI();
        }
    }

    public void ShowWebLink(string sUrl)
    {
        Application.OpenURL(sUrl);
    }

    /// <summary>
    /// Shows the page in the lobby's web window.
    /// </summary>
    public void ShowWebEmbedUrl(string sUrl)
    {
        LobbyHost.Instance.ShowWebMsg(sUrl);
    }

    public void ShowNewsUI()
    {
        ShowWebEmbedUrl(AnnounceCtrl.Instance.NewsWebSite);
    }

    /// <summary>
    /// The third-party web shop.
    /// </summary>
    public void OpenThirdParty()
    {
        ShowWebEmbedUrl(LobbyHost.m_sWebThirdPartyAdress);
    }

    /// <summary>
    /// Opens the friend window on its invite page.
    /// </summary>
    public void ShowInviteFriendUI()
    {
        SocialUIStarter starter = Object.FindObjectOfType(typeof(SocialUIStarter)) as SocialUIStarter;
        if (starter != null)
        {
            LobbyFriendUIMgr.st_initFriendTapGroup = LobbyFriendUIMgr.FriendTapGroup.InviteFriend;
            starter.StartFriendUI();
        }
    }

    public void ShowRankUI()
    {
        SocialUIStarter starter = Object.FindObjectOfType(typeof(SocialUIStarter)) as SocialUIStarter;
        if (starter != null)
        {
            starter.StartRankingUI();
        }
    }

    /// <summary>
    /// The contest rank, as its lobby entrance opens it.
    /// </summary>
    public void ShowSpecialRankUI()
    {
        ContestEntrance entrance = Object.FindObjectOfType(typeof(ContestEntrance)) as ContestEntrance;
        if (entrance != null)
        {
            entrance.OnEntranceButton(entrance.m_ContestIcon);
        }
    }

    /// <summary>
    /// Opens the treasure game, as the top bar's treasure chest does when pressed.
    /// </summary>
    public void ShowTreasureBoxUI()
    {
        TopBarControl topBar = GetTopbarCtrl();
        if (topBar != null && topBar.TreasureChest != null)
        {
            topBar.TreasureChest.OnCallTreasureGame();
        }
        else
        {
            Debug.LogError("ShowUIManager.ShowTreasureBoxUI: no top bar treasure chest");
        }
    }

    /// <summary>
    /// Scrolls the lobby's machine menu to the game (game id) and picks it there.
    /// </summary>
    public void AutoDragToOneSlotGame(int iGameID)
    {
        if (MachineStartMenu.Instance != null && MachineStartMenu.Instance.m_MachineMenuBuilder != null)
        {
            MachineStartMenu.Instance.m_MachineMenuBuilder.AutoDragToOneSlot(iGameID);
        }
    }
}

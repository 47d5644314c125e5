using UnityEngine;

/// <summary>
/// The ticket games' manager: the game in play (m_GameKey), the player's tickets and coins as the
/// games spend and win them, the loading circle, the double-up screen and the way back.
/// </summary>
public class TicketGameManager : MonoSingleton<TicketGameManager>
{
    /// <summary>The ticket game in play (its scene name).</summary>
    public string m_GameKey = string.Empty;
    public GameObject m_LoadingCircle;
    public UILabel m_TicketLabel;
    public UILabel m_CoinLabel;

    private GameObject m_DoubleUpScreen;

    /// <summary>The game shows the player's tickets and coins as it starts (and as it reloads after a take).</summary>
    void Start()
    {
        UpdateTicket(0, true);
        UpdateCoin(0, true);
    }

    /// <summary>Whether the player has the tickets a bet takes.</summary>
    public bool CheckTicketEnough(double dBet)
    {
        return PlayerData.Instance.m_iTicketBalance >= dBet;
    }

    /// <summary>Adds (or, negative, takes) tickets, and shows the new count when asked.</summary>
    public void UpdateTicket(double dChange, bool bIsShow)
    {
        PlayerData.Instance.m_iTicketBalance += (int)dChange;
        if (bIsShow && m_TicketLabel != null)
            m_TicketLabel.text = PlayerData.Instance.m_iTicketBalance.ToString("N0");
    }

    /// <summary>Adds coins won, and shows the new balance when asked.</summary>
    public void UpdateCoin(double dChange, bool bIsShow)
    {
        PlayerData.Instance.m_dMoneyNum += dChange;
        if (bIsShow && m_CoinLabel != null)
            m_CoinLabel.text = PlayerData.Instance.m_dMoneyNum.ToString("N0");
    }

    /// <summary>Shows a ticket change the server has not confirmed yet (the player's data is not touched).</summary>
    public void HintUpdateTicketNotSyncPlayerData(int iChange)
    {
        if (m_TicketLabel != null)
            m_TicketLabel.text = (PlayerData.Instance.m_iTicketBalance + iChange).ToString("N0");
    }

    public void ShowLoadingCircle()
    {
        if (m_LoadingCircle != null)
            m_LoadingCircle.SetActive(true);
        NetworkForDisconnect.setLoading(70f);
    }

    public void HideLoadingCircle()
    {
        if (m_LoadingCircle != null)
            m_LoadingCircle.SetActive(false);
        NetworkForDisconnect.cancelLoading();
    }

    /// <summary>Asks for the game's latest winners again.</summary>
    public void RefreshWinner()
    {
        NetworkConnt.Instance.SendGetTicketGameWinner(m_GameKey);
    }

    /// <summary>Opens the double-up game over the ticket game.</summary>
    public void CreateTicketDoubleUpScreen(string sGameKey)
    {
        m_GameKey = sGameKey;
        if (m_DoubleUpScreen != null)
            return;
        GameObject prefab = Resources.Load("TicketDoubleUp") as GameObject;
        m_DoubleUpScreen = Instantiate(prefab);
        m_DoubleUpScreen.GetComponent<TicketDoubleCore>().m_sGameName = sGameKey;
    }

    /// <summary>Closes the double-up screen; the top bar shows the coins and tickets its take left the player.</summary>
    public void ExitDoubleGame()
    {
        if (m_DoubleUpScreen != null)
            Destroy(m_DoubleUpScreen);
        m_DoubleUpScreen = null;
        BarManager.Instance.UpdateMoneyNumbers(true);
        BarManager.Instance.UpdateTicketNumbers(true);
    }

    /// <summary>Reloads the ticket game through the loading scene (the game in play when no double-up named one).</summary>
    public void ReloadGameScene()
    {
        GameManager.Instance.LoadPassSceneToTicketGame(string.IsNullOrEmpty(m_GameKey) ? GameConfig.Instance.TicketGameName : m_GameKey);
    }

    /// <summary>The game's take is being sent: its answer sets the player's coins and tickets to the server's, shows them and reloads the game.</summary>
    public void WaitTakeReward()
    {
        NetworkConnt.Instance.ReceiveDoubleUpTicketGameRewardEvent += ReceiveTakeReward;
    }

    void ReceiveTakeReward(object sender, System.EventArgs e)
    {
        NetworkConnt.Instance.ReceiveDoubleUpTicketGameRewardEvent -= ReceiveTakeReward;
        NetworkConnt.ReceiveDataArgs args = (NetworkConnt.ReceiveDataArgs)e;
        if (args.m_iCode > 0)
        {
            ShowMsgByErrorCode(args.m_iCode);
            return;
        }
        System.Collections.IDictionary user = (System.Collections.IDictionary)args.m_Data["user_info"];
        UpdateCoin(System.Convert.ToDouble(user["balance"]) - PlayerData.Instance.m_dMoneyNum, true);
        UpdateTicket(System.Convert.ToInt32(user["ticket"]) - PlayerData.Instance.m_iTicketBalance, true);
        ReloadGameScene();
    }

    /// <summary>A ticket game reply failed: the player is told the code and goes back to the lobby.</summary>
    public void ShowMsgByErrorCode(int iErrorCode)
    {
        HideLoadingCircle();
        SystemMessageControl.SystemMsgShow(null, SystemMessageControl.MsgKind.StringMsg,
            MultLang.GetText(Txt.Content_UnexpectedMsg) + " (" + iErrorCode + ")", PushBtnEventType.BackToLobby);
    }
}

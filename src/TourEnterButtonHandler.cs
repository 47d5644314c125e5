/*
 * SetButtonMessage stores which receiver and method names to call, keeps the tournament and game
 * ids for callers to read, and fills the labels. AddPlayer changes the player count as others join
 * and redraws it. Either button plays the click sound and closes the message before calling the
 * receiver by name through SendMessage, and the DontRequireReceiver option means a receiver
 * without that method is passed over without an error.
 */
using UnityEngine;

/// <summary>
/// The message that offers to enter a tournament: its fee, time left and players; the OK and
/// cancel buttons call the named methods on the receiver.
/// </summary>
public class TourEnterButtonHandler : MsgButtonHandler
{
    public UILabel m_MoneyLabel;
    public UILabel m_GemLabel;
    public UILabel m_LeftTimeLabel;
    public UILabel m_PlayersLabel;

    private GameObject m_EventReceiver;
    private string m_sOKFuncName;
    private string m_sCancelFuncName;
    private int m_iPlayers;
    private int m_iTotalPlayers;

    public string TourID { get; private set; }
    public int GameID { get; private set; }

    public void SetButtonMessage(GameObject eventReceiver, string sOKFuncName, string sCancelFuncName, double dMoney, double dGem, string sTourID, double dLeftTime, int iPlayers, int iTotalPlayers, int iGameID)
    {
        m_EventReceiver = eventReceiver;
        m_sOKFuncName = sOKFuncName;
        m_sCancelFuncName = sCancelFuncName;
        TourID = sTourID;
        GameID = iGameID;
        m_iPlayers = iPlayers;
        m_iTotalPlayers = iTotalPlayers;
        m_MoneyLabel.text = dMoney.ToString("N0");
        m_GemLabel.text = dGem.ToString("N0");
        m_LeftTimeLabel.text = BaseFunc.getTimeString((float)dLeftTime);
        ShowPlayers();
    }

    public void AddPlayer(int iAddPlayer)
    {
        // The value is added as given, so a negative one lowers the count; the total never changes
        // after SetButtonMessage.
        m_iPlayers += iAddPlayer;
        ShowPlayers();
    }

    public void PushEnterBtnUIEvent()
    {
        PlayBtnSound();
        CloseEvent();
        // With no OK method name, the button only closes the message.
        if (!string.IsNullOrEmpty(m_sOKFuncName))
            m_EventReceiver.SendMessage(m_sOKFuncName, SendMessageOptions.DontRequireReceiver);
    }

    public void PushCancelBtnUIEvent()
    {
        PlayBtnSound();
        CloseEvent();
        if (m_EventReceiver != null && !string.IsNullOrEmpty(m_sCancelFuncName))
            m_EventReceiver.SendMessage(m_sCancelFuncName, SendMessageOptions.DontRequireReceiver);
    }

    private void ShowPlayers()
    {
        // For example, 12 players of 50 shows as "12 / 50".
        m_PlayersLabel.text = m_iPlayers + " / " + m_iTotalPlayers;
    }
}

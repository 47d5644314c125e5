using UnityEngine;

/// <summary>The ticket games' manager: what the network layer asks of it.</summary>
public class TicketGameManager : MonoSingleton<TicketGameManager>
{
    /// <summary>A ticket game reply failed: the player is told the code and goes back to the lobby.</summary>
    public void ShowMsgByErrorCode(int iErrorCode)
    {
        SystemMessageControl.SystemMsgShow(null, SystemMessageControl.MsgKind.StringMsg,
            MultLang.GetText(Txt.Content_UnexpectedMsg) + " (" + iErrorCode + ")", PushBtnEventType.BackToLobby);
    }
}

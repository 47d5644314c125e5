/// <summary>What a system message's button does when pressed.</summary>
public enum PushBtnEventType
{
    NONE,
    None = NONE,
    BackToLobby,
    BackToPKLobby,
    BackToTourLobby,
    ReconnetAndBackToLobby,
    ReloadTourRoom,
    UpdateMoney,
    UpdateMoneyLoud,
    UpdateTicketLoud,
    ExitApp,
}

/*
 * A confirm message that deletes a game's downloaded content and resets the icon it was opened
 * from. The caller sets exactly one icon through one of the three setters before the delete button
 * is pressed. On delete, only the first icon that is set is acted on, checked in the order
 * machine, ticket game, table game. The message then clears the shared "delete message shown" flag
 * and closes.
 */
using UnityEngine;

/// <summary>The message that asks before deleting a game's downloaded content.</summary>
public class DelAssetBundleMsg : MsgButtonHandler
{
    private GameIconControl m_GameIcon;
    private TicketGameMenuItem m_TicketGameIcon;
    private TableGameMenuItem m_TableGameIcon;

    public void SetGameIconData(GameIconControl gic)
    {
        m_GameIcon = gic;
    }

    public void SetTicketGameIconData(TicketGameMenuItem gic)
    {
        m_TicketGameIcon = gic;
    }

    public void SetTableGameIconData(TableGameMenuItem gic)
    {
        m_TableGameIcon = gic;
    }

    /// <summary>The delete button: the game's content goes, its icon shows it must be downloaded again.</summary>
    public void PushDeleteBtnUIEvent()
    {
        PlayBtnSound();
        if (m_GameIcon != null)
        {
            // A machine icon is deleted by game id, then marked not downloaded and refreshed so it
            // redraws as needing a download.
            MonoSingleton<AssetDeleter>.Instance.DeleteAssetBundleByGameID(m_GameIcon.GameID);
            m_GameIcon.SetDownloadFinish(false);
            m_GameIcon.Refresh();
        }
        else if (m_TicketGameIcon != null)
        {
            MonoSingleton<AssetDeleter>.Instance.DeleteAssetBundle(m_TicketGameIcon.m_strGameName);
            // A ticket game is deleted by its name string, and its icon goes back to the Idle
            // download state with empty text.
            m_TicketGameIcon.ChangeDownloadState(GameIconControl.DownloadState.Idle, string.Empty);
        }
        else if (m_TableGameIcon != null)
        {
            // For a table game, only the icon's state is reset here.
            m_TableGameIcon.ChangeDownloadState(GameIconControl.DownloadState.Idle, string.Empty);
        }
        // The flag is cleared before closing, so another delete message can be opened.
        SystemMessageControl.IsCheckDeleteMsgShow = false;
        CloseEvent();
    }
}

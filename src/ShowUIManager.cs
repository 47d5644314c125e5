using UnityEngine;

/// <summary>
/// Opens lobby windows and places on request from outside them (banners, purchases): the treasure
/// box, a machine of the lobby's menu.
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
    /// Opens the treasure game, as the top bar's treasure chest does when pressed.
    /// </summary>
    public void ShowTreasureBoxUI()
    {
        TopBarControl topBar = BarManager.Instance.GetTopBarControl();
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

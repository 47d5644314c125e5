/*
 * A confirmation dialog for downloading one patch group. A Show overload activates the dialog
 * object, stores the group on its DownloadDialog component and records which menu item, if any,
 * asked. OnYes starts the patch through ResourceManager, sets that item's bar to 0 in the Waiting
 * state and hides. OnNo only hides.
 */
using UnityEngine;

namespace UIRelated
{
public class DownloadDialog : RequiredMsg
{

    /// <summary>
    /// These requesters are static, so every DownloadDialog shares them. Each Show overload that
    /// takes a requester sets one and clears the other two. The two-argument overload leaves them
    /// as they were.
    /// </summary>
    static GameIconControl _gic = null;
    static TicketGameMenuItem _ticketGameMenuItem = null;
    static TableGameMenuItem _tableGameMenuItem = null;
    /// <summary>
    /// Stays -1 until a Show call stores the group that OnYes patches.
    /// </summary>
    private int _nGroup = -1;

    #region Show
    public static void Show(GameObject Self, int nGroup)
    {
        if(Self != null)
        {
            Self.SetActiveRecursively(true);
            Self.GetComponent<DownloadDialog>()._nGroup = nGroup;
        }
    }

    public static void Show(GameObject Self, int nGroup, GameIconControl gic)
    {
        if(Self != null)
        {
            Self.SetActiveRecursively(true);
            Self.GetComponent<DownloadDialog>()._nGroup = nGroup;
            _gic = gic;
            _ticketGameMenuItem = null;
            _tableGameMenuItem = null;
        }
    }

    public static void Show(GameObject Self, int nGroup, TicketGameMenuItem tickegmi)
    {
        if(Self != null)
        {
            Self.SetActiveRecursively(true);
            Self.GetComponent<DownloadDialog>()._nGroup = nGroup;
            _ticketGameMenuItem = tickegmi;
            _gic = null;
            _tableGameMenuItem = null;
        }
    }

    public static void Show(GameObject Self, int nGroup, TableGameMenuItem tablegmi)
    {
        if(Self != null)
        {
            Self.SetActiveRecursively(true);
            Self.GetComponent<DownloadDialog>()._nGroup = nGroup;
            _tableGameMenuItem = tablegmi;
            _gic = null;
            _ticketGameMenuItem = null;
        }
    }
    #endregion

    public void Hide()
    {
        gameObject.SetActiveRecursively(false);
        // Only _gic is cleared here. The other two requesters remain until a Show overload that
        // takes a requester replaces them.
        _gic = null;
    }

    public void OnYes()
    {
        OnButtonSound();
        ResourceManager.Instance.StartPatch(_nGroup, false, true);
        // Stops at the first non-null requester in this order. If none is set, the patch still
        // starts and the dialog just hides.
        if(_gic!=null)
        {
            _gic.ShowDownloadBar(0f);
            _gic.ChangeDownloadState(GameIconControl.DownloadState.Waiting, string.Empty);        
        }
        else if(_ticketGameMenuItem!=null)
        {
            _ticketGameMenuItem.ShowDownloadBar(0f);
            _ticketGameMenuItem.ChangeDownloadState(GameIconControl.DownloadState.Waiting, string.Empty);
        }
        else if(_tableGameMenuItem!=null)
        {
            _tableGameMenuItem.ShowDownloadBar(0f);
            _tableGameMenuItem.ChangeDownloadState(GameIconControl.DownloadState.Waiting, string.Empty);
        }
        Hide();
    }

    public void OnNo()
    {
        OnButtonSound();
        Hide();
    }
}
}

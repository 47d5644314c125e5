using System;
using UnityEngine;
using UIRelated;

/// <summary>
/// The lobby's machine picker: takes the taps and long presses on the game icons that its
/// MachineMenuBuilder_NoPage lays out, and raises DecideMachineEvent with the machine number (game
/// id - 1) of a machine the player may play. A tap on a game whose content is not on the device
/// asks to download it; a long press on a downloaded game offers to delete its content. The icons'
/// download bars follow the content downloads.
/// </summary>
public class MachineStartMenu : MonoBehaviour
{
    public class DecideMachineArgs : EventArgs
    {
        public int ID;
        public DecideMachineArgs(int id)
        {
            ID = id;
        }
    }

    public event EventHandler DecideMachineEvent;

    /// <summary>
    /// The menu that ShowUIManager sends the player to (the lobby's, or the slots race board's
    /// while it shows its list).
    /// </summary>
    public static MachineStartMenu Instance;

    public MachineMenuBuilder_NoPage m_MachineMenuBuilder;
    public GameObject m_DownloadDialogObj;
    public GameObject m_MsgPanel;

    /// <summary>Set once a machine is chosen: further taps are ignored until the scene changes.</summary>
    public bool m_bIsStartGaming = false;
    /// <summary>Set by the builder while the icons are dragged: a release then is no tap.</summary>
    public bool IsDrag = false;

    private const float con_fDeletePressTime = 1.5f;

    private GameIconControl m_PressingGic;
    private Timer m_PressTimer = new Timer();
    private bool m_bIsPatchEventSet = false;

    public void SetInstance()
    {
        Instance = this;
    }

    public void ResetInstance()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void SetPatchFileEvent()
    {
        if (!m_bIsPatchEventSet)
        {
            m_bIsPatchEventSet = true;
            MonoSingleton<ResourceManager>.Instance.SetPatchFileEvent(OnPatch, true);
        }
    }

    public void ClearPatchFileEvent()
    {
        // At quit the resource manager may be gone before the menu.
        if (m_bIsPatchEventSet && MonoSingleton<ResourceManager>.Instance != null)
        {
            m_bIsPatchEventSet = false;
            MonoSingleton<ResourceManager>.Instance.RemovePatchFileEvent(OnPatch, false);
        }
    }

    public void AddGameIconClickTriggerHandler(GameObject target, int iMachineNO)
    {
        UIButtonEventSender sender = GetSender(target, UIButtonEventSender.Trigger.OnClick);
        sender.OnTriggerEvent -= OnGameIconClick;
        sender.OnTriggerEvent += OnGameIconClick;
        sender.ID = iMachineNO;
    }

    public void AddGameIconPressTriggerHandler(GameObject target, int iMachineNO)
    {
        UIButtonEventSender sender = GetSender(target, UIButtonEventSender.Trigger.OnPress);
        sender.OnTriggerEvent -= OnGameIconPress;
        sender.OnTriggerEvent += OnGameIconPress;
        sender.ID = iMachineNO;
    }

    /// <summary>
    /// An icon that the builder refilled with another game answers for that game.
    /// </summary>
    public void ResetGameIconClickTriggerHandler(GameObject target, int iMachineNO)
    {
        AddGameIconClickTriggerHandler(target, iMachineNO);
    }

    public void ResetGameIconPressTriggerHandler(GameObject target, int iMachineNO)
    {
        AddGameIconPressTriggerHandler(target, iMachineNO);
    }

    /// <summary>
    /// Picks a game from outside the menu (a banner, once the menu has scrolled to it), as a tap on
    /// its icon would. iGameID is the game id (machine number + 1).
    /// </summary>
    public void OnGameSelectExternal(int iGameID)
    {
        SelectMachine(iGameID - 1);
    }

    private UIButtonEventSender GetSender(GameObject target, UIButtonEventSender.Trigger trigger)
    {
        foreach (UIButtonEventSender sender in target.GetComponents<UIButtonEventSender>())
        {
            if (sender.trigger == trigger)
            {
                return sender;
            }
        }
        UIButtonEventSender added = target.AddComponent<UIButtonEventSender>();
        added.trigger = trigger;
        return added;
    }

    private void OnGameIconClick(object sender, EventArgs e)
    {
        // The tap ends the press, so the long press does not go on to the delete prompt.
        m_PressingGic = null;

        UIButtonEventSender.OnTriggerArgs trigArgs = e as UIButtonEventSender.OnTriggerArgs;
        SelectMachine(trigArgs.ID);
    }

    /// <summary>
    /// Raises DecideMachineEvent for a machine that can be played; for an open game whose content
    /// is missing and not downloading it shows the download dialog. Locked, closed or unknown
    /// machines do nothing.
    /// </summary>
    private void SelectMachine(int iMachineNO)
    {
        if (m_bIsStartGaming || IsDrag || SystemMessageControl.IsMsgShow)
        {
            return;
        }

        GameIconControl gic = m_MachineMenuBuilder.GetGameIconControlAt(iMachineNO);
        if (!gic.IsAvailable)
        {
            Debug.Log("MachineStartMenu machine " + iMachineNO + " is not open", Debug.PrintLevel.all);
            return;
        }

        if (gic.CanPlay)
        {
            Debug.Log("MachineStartMenu start machine " + iMachineNO, Debug.PrintLevel.all);
            m_bIsStartGaming = true;
            MainGameAudioManager.Instance.PlayStartMachineSound();
            DecideMachineEvent(this, new DecideMachineArgs(iMachineNO));
        }
        else if (!gic.IsGameExist() && !gic.IsGameDownloading() && PlayerData.Instance.m_iLvNum >= gic.debugLevelLimit)
        {
            DownloadDialog.Show(m_DownloadDialogObj, iMachineNO + 1, gic);
        }
    }

    private void OnGameIconPress(object sender, EventArgs e)
    {
        UIButtonEventSender.OnTriggerArgs trigArgs = e as UIButtonEventSender.OnTriggerArgs;
        if (m_bIsStartGaming || IsDrag)
        {
            return;
        }

        // Only downloaded content can be deleted: not a game built into the app, nor one still
        // downloading.
        GameIconControl gic = m_MachineMenuBuilder.GetGameIconControlAt(trigArgs.ID);
        if (gic.IsGameExist() && !gic.IsGameDownloading()
            && !MonoSingleton<ResourceManager>.Instance.IsSceneBuiltIn(trigArgs.ID + 1))
        {
            m_PressingGic = gic;
            m_PressTimer.Reset();
        }
    }

    /// <summary>
    /// Shows the download events on the icon of the game (the patch group is the game id).
    /// </summary>
    private void OnPatch(int nType, int nGroup, object Args = null)
    {
        GameIconControl gic = m_MachineMenuBuilder.GetGameIconControlAt(nGroup - 1);

        switch ((PatchFileNet.PatchEventType)nType)
        {
            case PatchFileNet.PatchEventType.PROGRESSED:
                float fProgress = (float)Args;
                gic.ShowDownloadBar(fProgress);
                gic.ChangeDownloadState(GameIconControl.DownloadState.Loading, string.Format(" {0:0}%", fProgress * 100f));
                break;
            case PatchFileNet.PatchEventType.SUCCEED:
                gic.ChangeDownloadState(GameIconControl.DownloadState.Finish);
                gic.SetDownloadFinish(true);
                break;
            case PatchFileNet.PatchEventType.DOWNLOAD_NO_SPACE:
                gic.ChangeDownloadState(GameIconControl.DownloadState.NoSpace);
                break;
            case PatchFileNet.PatchEventType.DOING_TIME_OUT:
                gic.ChangeDownloadState(GameIconControl.DownloadState.TimeOut);
                break;
            case PatchFileNet.PatchEventType.ERROR:
            case PatchFileNet.PatchEventType.EXCEPTION:
            case PatchFileNet.PatchEventType.NOT_FOUND:
                gic.ChangeDownloadState(GameIconControl.DownloadState.Error);
                break;
        }
    }

    void Start()
    {
        m_bIsStartGaming = false;
        m_DownloadDialogObj.SetActive(false);
        // The lobby's own menu serves the lobby for its whole life; the slots race board sets and
        // clears its menu while it shows the list.
        if (m_MachineMenuBuilder.m_buildType == MachineMenuBuilder_NoPage.BuildType.GameLobby)
        {
            SetInstance();
            SetPatchFileEvent();
        }
    }

    void Update()
    {
        if (m_PressingGic == null)
        {
            return;
        }

        if (IsDrag || m_bIsStartGaming)
        {
            m_PressingGic = null;
        }
        else if (m_PressTimer.GetTime() > con_fDeletePressTime && !SystemMessageControl.IsMsgShow)
        {
            if (m_MsgPanel != null)
            {
                SystemMessageControl.ShowCheckDeleteAssetBundleMsg(m_MsgPanel, m_PressingGic);
            }
            m_PressingGic = null;
        }
    }

    void OnDestroy()
    {
        ClearPatchFileEvent();
        ResetInstance();
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes, from the build or from a downloaded bundle, and owns the PatchManager that
/// downloads a game's content: one patch group per game id (1-based, as the server numbers
/// games), titled by its main-game scene in GameConfig.
/// </summary>
public class ResourceManager : MonoSingleton<ResourceManager>
{
    /// <summary>The downloads' progress commands (patch event types the menus watch).</summary>
    public enum DOWNLOAD_COMMAND
    {
        CHECK_PERCENTAGE = PatchFileNet.PatchEventType.PROGRESSED,
        CHECK_FINISH = PatchFileNet.PatchEventType.SUCCEED,
    }

    private const int con_iMachineIndexMax = 64;

    /// <summary>How files on the device are addressed ("file:///" or "file://").</summary>
    public static string FileURI = "file:///";

    /// <summary>Set once the device is ready to download content.</summary>
    public bool EnablePatch = false;

    /// <summary>The groups that may be patched by polling.</summary>
    public List<int> AssignGroup = new List<int>();

    private PatchManager m_PatchManager;
    private NetPatch.PatchEventMethod m_OnPatchEvent;

    public PatchManager getFilePatchManager { get { return m_PatchManager; } }

    public override void Initialize()
    {
        DontDestroyOnLoad(gameObject);
        m_PatchManager = new PatchManager(gameObject);
        m_PatchManager.FileURI = FileURI;
        m_PatchManager.OnPatchEvent = OnPatch;
        AddGroups();
    }

    /// <summary>The patch check address under the patch root of the player's region (the announcement may change the root after start).</summary>
    private static string PatchHost()
    {
        return ((PlayerData.Instance.m_sIPCountry == "CN") ? ArgsCtrl.Instance.m_sPatchUrl_TS : ArgsCtrl.Instance.m_sPatchUrl_S3) + "/check";
    }

    /// <summary>One group per game, each with its scene bundle; re-adding reconfigures the groups for a new patch root.</summary>
    private void AddGroups()
    {
        m_PatchManager.RemoteHost = PatchHost();
        for (int i = 0; i < con_iMachineIndexMax || !string.IsNullOrEmpty(FindGroupSceneName(i + 1)); i++)
        {
            string sScene = FindGroupSceneName(i + 1);
            if (!string.IsNullOrEmpty(sScene) && sScene != "none")
            {
                bool bNew = string.IsNullOrEmpty(m_PatchManager.GetTitleName(i + 1));
                m_PatchManager.Add(i + 1, sScene, sScene);
                if (bNew)
                    m_PatchManager.AddBundle(sScene, i + 1);
            }
        }
    }

    void Update()
    {
        if (EnablePatch)
        {
            if (m_PatchManager.RemoteHost != PatchHost())
                AddGroups();
            m_PatchManager.Update();
        }
    }

    /// <summary>Loads a scene of the build, or the scene bundle of a game downloaded.</summary>
    public void LoadSceneAsync(string sSceneName)
    {
        int nGroup = FindSceneGroup(sSceneName);
        if (!IsSceneBuiltIn(sSceneName) && nGroup > 0 && m_PatchManager.IsBundleExist(nGroup))
        {
            m_PatchManager.LoadSceneBundle(nGroup, sSceneName, true);
            return;
        }
        SceneManager.LoadSceneAsync(sSceneName);
    }

    /// <summary>A game can be played: its scene is in the build or its content is downloaded.</summary>
    public bool IsSceneExist(int nGroup)
    {
        return IsSceneBuiltIn(nGroup) || m_PatchManager.IsBundleExist(nGroup);
    }

    public bool IsSceneExist(List<int> groupList)
    {
        foreach (int nGroup in groupList)
        {
            if (!IsSceneExist(nGroup))
                return false;
        }
        return true;
    }

    public bool IsSceneBuiltIn(int nGroup)
    {
        return IsSceneBuiltIn(FindGroupSceneName(nGroup));
    }

    private bool IsSceneBuiltIn(string sSceneName)
    {
        return !string.IsNullOrEmpty(sSceneName) && Application.CanStreamedLevelBeLoaded(sSceneName);
    }

    /// <summary>The group of a game's scene or title, -1 when unknown: a machine's game id, or for a ticket game (named by TicketGameData) a group after the machines'.</summary>
    public int FindSceneGroup(string sSceneName)
    {
        int iIndex = GameConfig.Instance.ConvertMGsceneNameToIndex(sSceneName);
        if (GameConfig.Instance.ConvertIndexToMGsceneName(iIndex) == sSceneName)
            return iIndex + 1;
        for (int nGroup = con_iMachineIndexMax + 1; !string.IsNullOrEmpty(FindGroupSceneName(nGroup)); nGroup++)
        {
            if (FindGroupSceneName(nGroup) == sSceneName)
                return nGroup;
        }
        return -1;
    }

    public string FindGroupSceneName(int nGroup)
    {
        if (nGroup > con_iMachineIndexMax)
            return TicketGameData.Instance.Name((TicketGameData.Key)(nGroup - con_iMachineIndexMax - 1));
        return GameConfig.Instance.ConvertIndexToMGsceneName(nGroup - 1);
    }

    public string GetTitleName(int nGroup)
    {
        return m_PatchManager != null ? m_PatchManager.GetTitleName(nGroup) : string.Empty;
    }

    public string[] GetTitleArray()
    {
        return m_PatchManager.GetTitleArray();
    }

    /// <summary>Downloads a game's content (bForce: even while another download runs).</summary>
    public void StartPatch(int nGroup, bool bForce = false, bool bPassDeleter = false)
    {
        m_PatchManager.StartPatch(nGroup, bForce, bPassDeleter);
    }

    public void AssignGroupByName(List<string> sceneNameList)
    {
        foreach (string sName in sceneNameList)
        {
            int nGroup = FindSceneGroup(sName);
            if (nGroup > 0 && !AssignGroup.Contains(nGroup))
                AssignGroup.Add(nGroup);
        }
    }

    public bool IsAssignGroup(int nGroup)
    {
        return AssignGroup.Contains(nGroup);
    }

    /// <summary>Looks for content updates again (now, or at the next polling time).</summary>
    public void ResetCheckTime(bool bNow = false)
    {
        m_PatchManager.EnablePolling(bNow);
    }

    /// <summary>Listens to the download events (bAdd: alongside the others, else instead of them).</summary>
    public void SetPatchFileEvent(NetPatch.PatchEventMethod onPatch, bool bAdd)
    {
        if (bAdd)
            m_OnPatchEvent += onPatch;
        else
            m_OnPatchEvent = onPatch;
    }

    /// <summary>Stops one listener; the others (menus, loading scene, tournaments) keep theirs whatever bAdded says.</summary>
    public void RemovePatchFileEvent(NetPatch.PatchEventMethod onPatch, bool bAdded)
    {
        m_OnPatchEvent -= onPatch;
    }

    private void OnPatch(int nType, int nGroup, object Args = null)
    {
        if (m_OnPatchEvent != null)
            m_OnPatchEvent(nType, nGroup, Args);
    }
}

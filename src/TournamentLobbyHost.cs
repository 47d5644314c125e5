using UnityEngine;

/// <summary>The tournament lobby's host: its message layer, its loading state and what it shows in front.</summary>
public class TournamentLobbyHost : MonoBehaviour
{
    public static TournamentLobbyHost Instance = null;

    /// <summary>Where the lobby's messages are shown.</summary>
    public GameObject m_MsgLayerObj;
    /// <summary>Set while the lobby is loading its data.</summary>
    public bool IsLoading;

    private bool m_bIsSomethingShowInFront;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public bool GetIsSomethingShowInFront()
    {
        return m_bIsSomethingShowInFront;
    }

    public void SetIsSomethingShowInFront(bool bIsSomethingShowInFront)
    {
        m_bIsSomethingShowInFront = bIsSomethingShowInFront;
    }

    /// <summary>Shows a player's info (from a winner list).</summary>
    public void OpenFriendInfo(string sUserID)
    {
        NetworkConnt.Instance.SendGetSocialGetPersonalInfo(sUserID);
    }
}

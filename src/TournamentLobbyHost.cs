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

    /// <summary>The room the lobby offers to enter.</summary>
    private TournamentRoomData m_Room;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>Offers the tab's running tournament: its entry fee, time left and players.</summary>
    void Start()
    {
        if (GameData.Instance.m_RoomDataList.Count == 0)
            return;
        m_Room = GameData.Instance.m_RoomDataList[0];
        SystemMessageControl.EnterTourGameMsgShow(m_MsgLayerObj, gameObject, "EnterTourGame", "LeaveTourLobby",
            m_Room.m_dEntryFee, 0, m_Room.m_sTourID, m_Room.m_dTimeLeft, m_Room.m_iPlayers, m_Room.m_iMaxPlayers, m_Room.m_iGameID);
    }

    /// <summary>The offer's OK: pays the entry with a new ticket and plays the tournament's machine.</summary>
    void EnterTourGame()
    {
        IsLoading = true;
        TourUserGameData.Instance.TourID = m_Room.m_sTourID;
        GameData.Instance.sceneData.MachineNO = m_Room.m_iGameID - 1;
        TourGameManager.Instance.RequestEnterTourGame(true);
    }

    /// <summary>
    /// The entry granted: the machine loads as the tournament's. A refused entry leaves the player in the lobby, out of
    /// any tournament (TourGameManager would end a tournament that has no time left with its result window).
    /// </summary>
    void ReceiveEnterTourGame(object sender, System.EventArgs e)
    {
        if (((NetworkConnt.ReceiveDataArgs)e).m_iCode == 0)
            GameData.Instance.IsTournament = true;
        else
            IsLoading = false;
    }

    void OnEnable()
    {
        NetworkConnt.Instance.ReceiveTournamentEnterGameEvent += ReceiveEnterTourGame;
    }

    void OnDisable()
    {
        NetworkConnt.Instance.ReceiveTournamentEnterGameEvent -= ReceiveEnterTourGame;
    }

    /// <summary>The offer's cancel: back to the lobby.</summary>
    void LeaveTourLobby()
    {
        GameManager.Instance.LoadPassSceneToLobby();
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

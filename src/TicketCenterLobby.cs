using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The ticket center lobby scene's host. On entering it asks the server for the ticket games
/// (GET_TICKET_LOBBY_INFO2), fills TicketGameData with them (a game is available only when the server says "on"),
/// and has the menu (TicketGameMenu) built from them, the last game played first. Entering a ticket game stops the
/// lobby music and goes through the loading scene with the game's name (GameManager.LoadPassSceneToTicketGame).
/// </summary>
public class TicketCenterLobby : MonoSingleton<TicketCenterLobby>
{
    public TicketGameMenu m_GameMenu;
    public GameObject m_LoadingCircle;

    private bool m_IsDataReady = false;
    private bool m_bIsBuildMenuFinished = false;

    void Start()
    {
        NetworkConnt.Instance.ReceiveTicketLobbyInfoAryFormatEvent += ReceiveTicketLobbyInfo;
        GameData.Instance.ResetTCBetIndex();
        m_LoadingCircle.SetActive(true);
        NetworkConnt.Instance.SendGetTicketLobbyInfoAryFormat();
    }

    void OnDestroy()
    {
        NetworkConnt.Instance.ReceiveTicketLobbyInfoAryFormatEvent -= ReceiveTicketLobbyInfo;
    }

    void Update()
    {
        if (m_bIsBuildMenuFinished || !m_IsDataReady)
            return;
        m_bIsBuildMenuFinished = true;
        m_LoadingCircle.SetActive(false);
        m_GameMenu.BuildMenu(TicketGameData.Instance.TicketGameInfoList, GameConfig.Instance.TicketGameName);
    }

    void ReceiveTicketLobbyInfo(object sender, EventArgs e)
    {
        NetworkConnt.ReceiveDataArgs args = (NetworkConnt.ReceiveDataArgs)e;
        if (args.m_iCode > 0 || !args.m_Data.Contains("game_list"))
        {
            Debug.LogError("Ticket Lobby Info Error Code is " + args.m_iCode);
            return;
        }
        TicketGameData.Instance.TicketGameInfoList.Clear();
        foreach (IDictionary game in (IList)args.m_Data["game_list"])
        {
            TicketGameInfo info = new TicketGameInfo();
            info.m_strGameNm = Convert.ToString(game["game_name"]);
            info.m_bAvailable = Convert.ToString(game["available"]) == "on";
            TicketGameData.Instance.TicketGameInfoList.Add(info);
        }
        m_IsDataReady = true;
    }

    public void LoadGame(string strGameName)
    {
        if (MainGameAudioManager.Instance != null)
            MainGameAudioManager.Instance.StopLobbyBGM();
        GameManager.Instance.LoadPassSceneToTicketGame(strGameName);
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The table-game lobby's menu: one icon (TableGameMenuItem) per table game of the server's list, the chosen game
/// opened first. Tapping an available game opens its enter panel (FishHunterOpenUI) when the lobby has one, else goes
/// straight on; entering asks the server for a seat (CLICK_TABLE_GAME) and, when it agrees, enters the game through
/// the lobby (TableGameLobby.LoadGame). It also keeps the jackpot pool shown on the fish-hunter entry, from the
/// jackpot status replies.
/// </summary>
public class TableGameMenu : MonoSingleton<TableGameMenu>
{
    public GameObject m_ItemPrefab;
    public Transform m_Grid;
    public TableGameLobby m_Lobby;
    public FishHunterOpenUI m_EnterGameUI;
    public List<TableGameMenuItem> m_Items = new List<TableGameMenuItem>();

    private Dictionary<TableGameMenuItem, GameInfo> m_GameInfos = new Dictionary<TableGameMenuItem, GameInfo>();
    private string m_strFishHunterJackpotNum = "0";
    private GameInfo m_ClickedGame;

    public string GetFishHunterJackpotNum
    {
        get { return m_strFishHunterJackpotNum; }
    }

    void OnEnable()
    {
        NetworkConnt.Instance.JpStatusCallbackEvent += ReceiveJpStatus;
    }

    void OnDisable()
    {
        NetworkConnt.Instance.JpStatusCallbackEvent -= ReceiveJpStatus;
    }

    void ReceiveJpStatus(JSON jpStatus)
    {
        m_strFishHunterJackpotNum = jpStatus.ToDouble("mega_pool").ToString("N0");
    }

    public void BuildMenu(List<GameInfo> gameInfoList, string strOpenGame)
    {
        foreach (TableGameMenuItem old in m_Items)
            if (old != null) Destroy(old.gameObject);
        m_Items.Clear();
        m_GameInfos.Clear();

        foreach (GameInfo info in gameInfoList)
        {
            GameObject o = Instantiate(m_ItemPrefab) as GameObject;
            o.name = info.m_strGameNm;
            o.transform.parent = m_Grid;
            TableGameMenuItem item = o.GetComponent<TableGameMenuItem>();
            if (item == null) item = o.AddComponent<TableGameMenuItem>();
            m_Items.Add(item);
            m_GameInfos[item] = info;
            UIEventListener.Get(o).onClick = OnItemClick;
        }
    }

    void OnItemClick(GameObject o)
    {
        TableGameMenuItem item = o.GetComponent<TableGameMenuItem>();
        m_EnterGameUI.OpenUI(item);
    }

    /// <summary>Asks the server to seat the player at the item's game, when the server lists it as available.</summary>
    public void SendClickTableGameCmd(TableGameMenuItem item)
    {
        GameInfo info;
        if (!m_GameInfos.TryGetValue(item, out info) || !info.m_bIsAvailable)
            return;
        m_ClickedGame = info;
        JSON json = new JSON();
        json["game_id"] = info.m_iGameID;
        NetworkConnt.Instance.sendCmd(CMD.CLICK_TABLE_GAME, json, CmdData.LEVEL.NORMAL, ClickTableGameCallback);
    }

    /// <summary>Status 10: the player is at a table already (the reply is handed here, not to the common handler).</summary>
    void ClickTableGameCallback(string sArkType, Ark.ArkClient.ResultStatus status, JSON cmdData, string sSN, WWW www, JSON extraLocalData)
    {
        if (status != Ark.ArkClient.ResultStatus.Ok)
            return;
        int iCode = cmdData.ToJSON("status").ToInt("id");
        if (iCode == 10)
        {
            SystemMessageControl.SystemMsgShow(null, SystemMessageControl.MsgKind.StringMsg, Txt.OCEAN_KING_IS_PLAYING, PushBtnEventType.NONE, Txt.NON, Txt.NON);
            return;
        }
        if (iCode != 0)
            return;
        m_Lobby.LoadGame(m_ClickedGame.m_strGameNm);
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The table-game lobby's menu: one icon (TableGameMenuItem) per table game of the server's list, the chosen game
/// opened first; tapping an available game enters it through the lobby (TableGameLobby.LoadGame). It also keeps
/// the jackpot pool shown on the fish-hunter entry, from the jackpot status replies.
/// </summary>
public class TableGameMenu : MonoSingleton<TableGameMenu>
{
    public GameObject m_ItemPrefab;
    public Transform m_Grid;
    public TableGameLobby m_Lobby;
    public List<TableGameMenuItem> m_Items = new List<TableGameMenuItem>();
    public string m_strOpenGame = string.Empty;

    private Dictionary<TableGameMenuItem, GameInfo> m_GameInfos = new Dictionary<TableGameMenuItem, GameInfo>();
    private string m_strFishHunterJackpotNum = "0";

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
        if (jpStatus != null)
            m_strFishHunterJackpotNum = jpStatus.ToDouble("mega_pool").ToString("N0");
    }

    public void BuildMenu(List<GameInfo> gameInfoList, string strOpenGame)
    {
        foreach (TableGameMenuItem old in m_Items)
            if (old != null) Destroy(old.gameObject);
        m_Items.Clear();
        m_GameInfos.Clear();
        m_strOpenGame = strOpenGame;

        foreach (GameInfo info in gameInfoList)
        {
            GameObject o = m_ItemPrefab != null ? Instantiate(m_ItemPrefab) as GameObject : new GameObject();
            o.name = info.m_strGameNm;
            if (m_Grid != null) o.transform.parent = m_Grid;
            TableGameMenuItem item = o.GetComponent<TableGameMenuItem>();
            if (item == null) item = o.AddComponent<TableGameMenuItem>();
            m_Items.Add(item);
            m_GameInfos[item] = info;
            UIEventListener.Get(o).onClick = OnItemClick;
        }
    }

    void OnItemClick(GameObject o)
    {
        SendClickTableGameCmd(o.GetComponent<TableGameMenuItem>());
    }

    /// <summary>Enters the item's game when the server lists it as available.</summary>
    public void SendClickTableGameCmd(TableGameMenuItem item)
    {
        GameInfo info;
        if (item == null || !m_GameInfos.TryGetValue(item, out info) || !info.m_bIsAvailable)
            return;
        TableGameLobby lobby = m_Lobby != null ? m_Lobby : FindObjectOfType(typeof(TableGameLobby)) as TableGameLobby;
        if (lobby != null) lobby.LoadGame(info.m_strGameNm);
    }
}

using System;
using System.Collections.Generic;
using Ark;
using OceanTreasure;
using UnityEngine;

namespace ValriZo
{
    /// <summary>
    /// The fish table's client: one socket to the table server (Ark.ArkSocketClient over the signed-in
    /// Ark client) and the table's systems, each registered under the name the server uses for it
    /// ("game", "player", "fish", "weapon", "skill", "item", "jackpot", "rank", "gamemarquee", "table").
    /// Every message from the table goes to the system its "sys" field names, which hands it to the
    /// handler of its "cmd"; Send goes the other way.
    /// </summary>
    public class GameClient
    {
        private static GameClient instance;
        public static GameClient Instance { get { return instance; } }

        private readonly Ark.ArkClient m_ArkClient;
        private ArkSocketClient m_Socket;
        private readonly Dictionary<string, BaseSystem> m_Systems = new Dictionary<string, BaseSystem>();
        private readonly List<BaseSystem> m_SystemList = new List<BaseSystem>();

        private GameSystem m_GameSystem;
        private PlayerSystem m_PlayerSystem;
        private FishSystem m_FishSystem;
        private SkillSystem m_SkillSystem;
        private JackpotSystem m_JackpotSystem;
        private DailyRankSystem m_DailyRankSystem;

        /// <summary>Raised when the table is joined (true) or the join failed (false).</summary>
        public event Action<bool> OnJoinTableEvent;
        /// <summary>Raised when the table's socket closes without ExitGame.</summary>
        public event Action OnDisconnectEvent;

        private bool m_bExiting;

        public GameClient(Ark.ArkClient arkClient)
        {
            instance = this;
            m_ArkClient = arkClient;

            m_GameSystem = new GameSystem(this);
            m_PlayerSystem = new PlayerSystem(this);
            m_FishSystem = new FishSystem(this);
            new WeaponSystem(this);
            m_SkillSystem = new SkillSystem(this);
            new ItemSystem(this);
            m_JackpotSystem = new JackpotSystem(this);
            m_DailyRankSystem = new DailyRankSystem(this);
            new GameMarqueeSystem(this);
            new TableSystem(this);

            for (int i = 0; i < m_SystemList.Count; ++i)
                m_SystemList[i].Init();
        }

        public bool IsConnected
        {
            get { return m_Socket != null && m_Socket.IsConnected; }
        }

        public Ark.ArkClient ArkClient
        {
            get { return m_ArkClient; }
        }

        public void Register(string name, BaseSystem system)
        {
            if (m_Systems.ContainsKey(name))
            {
                Debug.LogError("GameClient: system " + name + " registered twice");
                return;
            }
            m_Systems.Add(name, system);
            m_SystemList.Add(system);
        }

        public BaseSystem getSystem(string name)
        {
            BaseSystem system;
            m_Systems.TryGetValue(name, out system);
            return system;
        }

        public GameSystem getGameSystem() { return m_GameSystem; }
        public PlayerSystem getPlayerSystem() { return m_PlayerSystem; }
        public FishSystem getFishSystem() { return m_FishSystem; }
        public SkillSystem getSkillSystem() { return m_SkillSystem; }
        public JackpotSystem getJackpotSystem() { return m_JackpotSystem; }
        public DailyRankSystem getDailyRankSystem() { return m_DailyRankSystem; }

        /// <summary>
        /// Asks the Ark server where the tables are, connects, signs the socket in and sits down at a
        /// table of this type (one with a free seat, or a new one). The server then sends "join_table".
        /// </summary>
        public void JoinTable(string tableType)
        {
            m_bExiting = false;
            if (m_Socket == null)
                m_Socket = new ArkSocketClient(m_ArkClient, 1024 * 64, 15000, 10000);
            m_Socket.tableFastJoin(OnTableJoined, OnMessage, OnClose, tableType);
        }

        private void OnTableJoined(ArkSocketClient client, JSON json)
        {
            bool joined = client != null;
            Global.DebugLog("GameClient join table " + (joined ? "ok" : "failed") + ": " + json.serialized);
            if (!joined && m_GameSystem.OnJoinTableFail != null)
                m_GameSystem.OnJoinTableFail();
            OnJoinTableEvent(joined);
        }

        /// <summary>A message from the table: to the system named by "sys".</summary>
        private void OnMessage(ArkSocketClient client, JSON json)
        {
            if (!json.fields.ContainsKey("sys"))
                return;
            getSystem(json.ToString("sys")).onMessqge(json);
        }

        private void OnClose(ArkSocketClient client)
        {
            Global.DebugLog("GameClient socket closed");
            if (!m_bExiting && OnDisconnectEvent != null)
                OnDisconnectEvent();
        }

        /// <summary>Sends a command to a table system; false when the socket is not connected.</summary>
        public bool Send(string cmd, JSON data, string sysName)
        {
            if (!IsConnected)
                return false;
            m_Socket.sendCmd(cmd, data, sysName);
            return true;
        }

        /// <summary>Steps every system (their timers and polls).</summary>
        public void Update()
        {
            if (!IsConnected)
                return;
            for (int i = 0; i < m_SystemList.Count; ++i)
                m_SystemList[i].Update();
        }

        /// <summary>Leaves the table and closes the socket; the reason code is logged.</summary>
        public void ExitGame(int reason)
        {
            Global.DebugLog("GameClient ExitGame reason " + reason);
            m_bExiting = true;
            if (m_Socket.IsConnected)
                m_Socket.sendCmd("leave", new JSON(), "table");
            m_Socket.closeSocket();
        }
    }
}

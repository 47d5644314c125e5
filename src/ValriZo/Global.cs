using UnityEngine;

namespace ValriZo
{
    /// <summary>
    /// The fish game's session-wide state: the client of the table the player sits at, the player's
    /// name and account data sent when the seat is taken, and the hit and award tuning the fish code
    /// reads. It steps the client's systems every frame.
    /// </summary>
    public class Global : MonoBehaviour
    {
        private static Global instance;
        public static Global Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("__Global__").AddComponent<Global>();
                    DontDestroyOnLoad(instance.gameObject);
                }
                return instance;
            }
        }

        /// <summary>Demo tables get a test balance when the seat is taken (GameSystem.onJoinTable).</summary>
        public bool Demo;
        /// <summary>Sent with init_player: the player's name and extra account data.</summary>
        public string Name = string.Empty;
        public JSON AccountData = new JSON();

        /// <summary>Radius around a bullet's impact inside which fish are hit (PlayerSystem sets it by bet).</summary>
        public float HIT_RANGE = 192;
        /// <summary>Odds bounds of the award stages: above [0] an award counts up in two stages, above [1] in three.</summary>
        public int[] DOUBLE_FISH_RANGE = { 20, 50 };
        /// <summary>Percent chances (out of 100) that a net over double fish catches three of them, or else two.</summary>
        public int THREE_HIT_GATE = 30;
        public int TWO_HIT_GATE = 50;
        /// <summary>A roll (0..99) above this adds another fish of a flock to the hit.</summary>
        public int FLOCK_MULTIPLE_GATE = 50;

        /// <summary>Log lines of the fish game are written only while this is set.</summary>
        public static bool IsDebugLog = true;

        private GameClient m_GameClient;

        public GameClient GameClient()
        {
            return m_GameClient;
        }

        /// <summary>The client of the table being entered; the one before leaves its table.</summary>
        public void SetGameClient(GameClient client)
        {
            if (m_GameClient != null && m_GameClient != client)
                m_GameClient.ExitGame(0);
            m_GameClient = client;
        }

        public static void DebugLog(string msg)
        {
            if (IsDebugLog)
                Debug.Log(msg, Debug.PrintLevel.all);
        }

        private void Update()
        {
            if (m_GameClient != null)
                m_GameClient.Update();
        }

        private void OnDestroy()
        {
            if (m_GameClient != null)
                m_GameClient.ExitGame(0);
            if (instance == this)
                instance = null;
        }
    }
}

using UnityEngine;

namespace BattleTournament
{
    /// <summary>
    /// The PK main window's battle list.
    /// </summary>
    public class BattleTourMainUI : MonoBehaviour
    {
        /// <summary>
        /// A battle's state in the server's user_battle_list ("status").
        /// </summary>
        public enum ListState
        {
            PLAYING,
            RETRY,
            FINISH,
            WIN
        }
    }
}

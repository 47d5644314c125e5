/*
 * Turns blocking overlays on and off for the bet upgrade, for item popups and for bet changes. The
 * popup and bet-change overlays are chosen by the local player's seat, which is looked up once and
 * folded into the range 0 to 1.
 */
using UnityEngine;

namespace OceanTreasure
{
    public class BlockingPanel : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] m_PopItem;
        [SerializeField]
        private GameObject[] m_ChangeBet;
        [SerializeField]
        private GameObject m_BetUpgrade;
        /// <summary>
        /// Stays -1 until the first block call reads the seat from the game system.
        /// </summary>
        private int playerSeat = -1;

        private void Start()
        {
            for (int i = 0; i < m_PopItem.Length; i++)
            {
                m_PopItem[i].SetActive(false);
            }

            for (int i = 0; i < m_ChangeBet.Length; i++)
            {
                m_ChangeBet[i].SetActive(false);
            }
        }

        /// <summary>
        /// Seats 2 and 3 map to 1 and 0 (3 - 2 = 1, 3 - 3 = 0), so each array needs two entries;
        /// seats 0 and 1 are kept.
        /// </summary>
        private void SetPlayerSeat()
        {
            if (playerSeat < 0)
                playerSeat = ValriZo.GameClient.Instance.getGameSystem().getMainPlayerSeat();
            if (playerSeat > 1)
                playerSeat = 3 - playerSeat;
        }

        public void BlockPopItem(bool b)
        {
            SetPlayerSeat();
            m_PopItem[playerSeat].SetActive(b);
        }

        public void BlockChangeBet(bool b)
        {
            // This logs the value before SetPlayerSeat runs, so the first call shows -1.
            ValriZo.Global.DebugLog(playerSeat.ToString());
            SetPlayerSeat();
            // A seat past the end of m_ChangeBet is logged and ignored rather than throwing.
            if (playerSeat >= m_ChangeBet.Length)
            {
                Debug.LogError("BlockChangeBet: Length ERROR!!" + playerSeat);
                return;
            }
            m_ChangeBet[playerSeat].SetActive(b);
        }

        public void BlockBetUpgrade(bool b)
        {
            m_BetUpgrade.SetActive(b);
        }
    }
}

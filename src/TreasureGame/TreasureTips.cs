/*
 * Stores a bet limit and an odds limit through Init; Show activates the object and writes those
 * values into the {i}, {i1} and {i2} placeholders of the two labels.
 */
using UnityEngine;

namespace TreasureGame
{
    public class TreasureTips : MonoBehaviour
    {
        /// <summary>
        /// Both stay zero until Init runs, so Init needs to come before Show.
        /// </summary>
        private double m_BetLimit;
        private int m_OddsLimit;
        
        [SerializeField]
        private UILabel m_TotalWinLabel;
        [SerializeField]
        private UILabel m_KeysLabel;

        public void Init(double Bet, int Odds)
        {
            m_BetLimit = Bet;
            m_OddsLimit = Odds;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            m_TotalWinLabel.text = m_TotalWinLabel.text.Replace("{i}", m_BetLimit.ToString());
            
            string _Tips = m_KeysLabel.text;
            _Tips = _Tips.Replace("{i1}", m_BetLimit.ToString());
            _Tips = _Tips.Replace("{i2}", m_OddsLimit.ToString());
            m_KeysLabel.text = _Tips;
        }

        
    }
}

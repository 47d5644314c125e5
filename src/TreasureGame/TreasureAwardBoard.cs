using UnityEngine;

namespace TreasureGame
{
    /// <summary>
    /// The treasure game's award board: the coins and gems won so far.
    /// </summary>
    public class TreasureAwardBoard : MonoBehaviour
    {
        [SerializeField] private UILabel m_CoinLabel;
        [SerializeField] private UILabel m_GemLabel;

        public void SetCoin(double Coin)
        {
            m_CoinLabel.text = string.Format("{0:N0}", Coin);
        }

        public void SetGem(int Gem)
        {
            m_GemLabel.text = string.Format("{0:N0}", Gem);
        }
    }
}

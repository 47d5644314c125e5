using UnityEngine;

namespace BattleTournament
{
    /// <summary>Makes the coins that fly to the balance when PK winnings are collected, from StartPosition.</summary>
    public class CoinCreator : MonoBehaviour
    {
        /// <summary>Where the coins start from.</summary>
        public Transform StartPosition;
    }
}

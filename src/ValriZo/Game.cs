using UnityEngine;
using System.Collections.Generic;

namespace ValriZo
{
    /// <summary>
    /// Per-table state for the player's session: seat, scene, background music, jackpot and bet
    /// options.
    /// </summary>
    public class Game
    {
        /// <summary> data base id </summary>
        public string id;

        /// <summary> player vdata base id </summary>
        public string player_id;

        /// <summary> player seat no. </summary>
        public int seat;

        public string BGM;
        public int SceneID;
        public int jackpot;
        public int BetType;
        public List<int> BetList = new List<int>();
    }

    /// <summary>
    /// One coin or item balance change, with its credit type and whether it is a withholding.
    /// </summary>
    public class CreditInfo
    {
        public CreditType type;
        public ItemType itemType;
        public double creditDiff;
        public bool isWithholding;
        public float time;
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace ValriZo
{
    /// <summary>
    /// One caught fish as the server pays it: its server id, kind, odds, the coins and gems won, the
    /// items it dropped, where it died and how long its award shows.
    /// </summary>
    public class DieFishData
    {
        /// <summary>An item a fish dropped: item id and quantity.</summary>
        public class item
        {
            public int id;
            public int quantity;
        }

        public int Sid;
        public int Kind;
        public int Type;
        public int SubType;
        public int Odds;
        public double Wins;
        public int Gem;
        public int WinType;
        public Vector3 Pos;
        public float ShowAwardsTime;
        public float DelayAwardsTime;
        public List<item> Item;

        public void AddItem(int id, int quantity)
        {
            Item.Add(new item { id = id, quantity = quantity });
        }
    }
}

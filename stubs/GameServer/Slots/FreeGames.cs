// Stand-in for the game's servers: what a title's free spins add to the draw (G42's wild reels and multiplier wheel).
using System;
using System.Linq;

namespace GameServer.Slots
{
    internal static class FreeGames
    {
        /// <summary>A free spin's draw of the title: G42 turns none, one or two of reels 1..3 wild, the wild wheels'
        /// stops (G42_FreeGame reads them off the reels).</summary>
        public static void Spin(SlotSession s, int[] buffer, Random rng)
        {
            if (s.GameId != 42) return;
            int per = s.Set.SymbolsPerReel;
            foreach (int w in Enumerable.Range(1, 3).OrderBy(_ => rng.Next()).Take(rng.Next(3)))
                for (int i = 0; i < per; i++) buffer[w * per + i] = s.Set.WildId;
        }

        /// <summary>G42's multiplier wheel: the numbers a free spin's win may be multiplied by.</summary>
        static readonly int[] Multiples = { 1, 2, 3, 5 };

        /// <summary>What the free spin's win is multiplied by (free_multiple), 0 for a title without a multiplier.</summary>
        public static int Multiple(SlotSession s, Random rng) => s.GameId == 42 ? Multiples[rng.Next(Multiples.Length)] : 0;
    }
}

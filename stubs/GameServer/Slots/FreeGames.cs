// Stand-in for the game's servers: what a title's free spins add to the draw (G42's wild reels).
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
    }
}

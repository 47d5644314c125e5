// Stand-in for the game's servers: the hourly credit tournament: a ticket buys tournament credit; its spins' wins are the score; prizes by rank when the hour ends.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer.Tournament
{
    internal sealed class TourState
    {
        public string TourId;
        public int TicketSerialId;
        public double Credit;
        public double Score;
        public bool GaveUp;
        public int GameId;
        public bool Paid;
    }

    internal static class Tours
    {
        public const double EntryFee = 10000;
        public const double StartCredit = 100000;
        public const int MaxPlayers = 100;
        public static readonly double[] CoinPrizes = { 100000, 50000, 20000 };
        public static readonly int[] TicketPrizes = { 10, 5, 2 };

        public static string Current(long now) => "TOUR" + now / 3600;

        public static long HourOf(string id) => id != null && id.StartsWith("TOUR") && long.TryParse(id.Substring(4), out var h) ? h : -1;

        /// <summary>The tournament's title: one of the playable titles that every device holds, changing every hour.</summary>
        public static int GameOf(string id)
        {
            var ids = Slots.SlotCatalog.DataSets.Keys.Except(Patch.PatchService.ContentGames).OrderBy(x => x).ToArray();
            long h = HourOf(id);
            return ids.Length == 0 ? 1 : ids[(int)(Math.Abs(h) % ids.Length)];
        }

        public static List<Player> Ranking(World w, string id) =>
            w.Players.Values.Where(p => p.TourHistory.Any(t => t.TourId == id))
             .OrderByDescending(p => p.TourHistory.Where(t => t.TourId == id).Max(t => t.Score)).ThenBy(p => p.ArkId).ToList();

        /// <summary>Moves the prizes of finished tournaments into the player's waiting rewards, once.</summary>
        public static void Settle(World w, Player p, long now)
        {
            foreach (var t in p.TourHistory.Where(t => !t.Paid && HourOf(t.TourId) < now / 3600).ToList())
            {
                t.Paid = true;
                var ranking = Ranking(w, t.TourId);
                int rank = ranking.IndexOf(p) + 1;
                if (rank >= 1 && rank <= CoinPrizes.Length && p.TourHistory.Where(x => x.TourId == t.TourId).Max(x => x.Score) == t.Score)
                    p.TourRewards.Add(new TourReward { TourId = t.TourId, Rank = rank, Coin = CoinPrizes[rank - 1], Ticket = TicketPrizes[rank - 1] });
            }
        }
    }
}

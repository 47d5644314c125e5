// Stand-in for the game's servers: G47 GoldenHen's own rounds: the jackpot symbols the bet level swaps, and the egg pick.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Commands;

namespace GameServer.Slots
{
    /// <summary>
    /// G47's four jackpot tiers (0 grand, 1 major, 2 minor, 3 mini, the in-slot pools' order): each has a plain
    /// symbol and its golden form, and opens from a bet (bet_id) up. START_GAME's extra_info.gold_sym lists them
    /// mini first, as G47_SpecialBetLineCtrl fills its levels; a spin shows the golden form of each open tier.
    /// </summary>
    internal static class GoldenHen
    {
        public const int GameId = 47;
        static readonly int[] Plain = { 10, 11, 12, 13 }, Golden = { 20, 21, 22, 23 };
        static readonly int[] OpensAt = { 5, 4, 3, 2 };    // bet_id compared with the client's bet index (bet_id - 1)

        public static JsonObject ExtraInfo() => new JsonObject
        {
            ["gold_sym"] = Js.List(Enumerable.Range(0, 4).Reverse().Select(t => (JsonNode)new JsonObject
            {
                ["bet_id"] = OpensAt[t],
                ["value"] = Player.BetValue(OpensAt[t]),
                ["sym"] = Js.Ints(new[] { Plain[t], Golden[t] }),
            })),
        };

        /// <summary>The tiers open at a bet: G47_SpecialBetLineCtrl's level from the bet index.</summary>
        public static bool IsOpen(int tier, int betId) => betId - 1 >= OpensAt[tier];

        /// <summary>Each tier's symbol in the form the bet shows.</summary>
        public static void Swap(int[] buffer, int betId)
        {
            for (int i = 0; i < buffer.Length; i++)
                for (int t = 0; t < 4; t++)
                {
                    if (buffer[i] == Plain[t] && IsOpen(t, betId)) buffer[i] = Golden[t];
                    else if (buffer[i] == Golden[t] && !IsOpen(t, betId)) buffer[i] = Plain[t];
                }
        }
    }

    /// <summary>
    /// G47's egg pick (three bonus symbols, run as the title's fever): twelve eggs hide the four jackpots; each
    /// ENTER_FEVER_NEXT_LEVEL opens the egg chosen, and the first jackpot found three times is won: its in-slot
    /// pool is paid and starts again. fever_map: key 0 the egg's jackpot, 1 every egg's jackpot (-1 unopened; all
    /// once won), 2 the jackpot won (-1 while picking), 3 the win; fever_id 1 a pick, 2 the result, 3 recovery.
    /// </summary>
    internal sealed class GoldenHenEggs : FeverGame
    {
        public const int Eggs = 12, Pick = 1, Result = 2, Recovery = 3;
        public World World;
        readonly int[] m_Opened = Enumerable.Repeat(-1, Eggs).ToArray();
        int m_Tier = -1;        // the jackpot this pick game pays
        int m_Won = -1;

        protected override void Init(Random rng)
        {
            // the jackpot is one of those the bet opens (the mini when none is), the smaller ones more often
            int betId = Array.IndexOf(Player.BetValues, (int)BetPerLine) + 1;
            var open = Enumerable.Range(0, 4).Where(t => GoldenHen.IsOpen(t, betId)).DefaultIfEmpty(3).ToList();
            m_Tier = open.OrderByDescending(t => t + rng.NextDouble() * 2).First();
        }

        public override int OpeningKind => Recovery;

        public override JsonArray OpeningMap() => Map(-1);

        public override void AddSpins(int n) { }

        public override (int Kind, JsonArray Map) Next(Random rng, int choose, out bool finished)
        {
            finished = false;
            if (choose < 0 || choose >= Eggs || m_Opened[choose] >= 0 || m_Won >= 0) return (Recovery, Map(-1));
            int[] found = Enumerable.Range(0, 4).Select(t => m_Opened.Count(a => a == t)).ToArray();
            // the others show at most twice; the jackpot's third egg comes once they are used up or by chance
            var others = Enumerable.Range(0, 4).Where(t => t != m_Tier && found[t] < 2).ToList();
            int award = found[m_Tier] == 2 && (others.Count == 0 || rng.Next(3) == 0) ? m_Tier
                : others.Count > 0 && (found[m_Tier] == 2 || rng.Next(2) == 0) ? others[rng.Next(others.Count)] : m_Tier;
            m_Opened[choose] = award;
            if (m_Opened.Count(a => a == m_Tier) < 3) return (Pick, Map(award));

            m_Won = m_Tier;
            string key = Jackpots.InGameKey(GameId, Jackpots.InGame[m_Tier].Name);
            Win = Math.Round(World.JackpotPool(key, Jackpots.InGame[m_Tier].Seed));
            World.Jackpots[key] = Jackpots.InGame[m_Tier].Seed;
            finished = true;
            // the eggs left unopened are shown too
            for (int i = 0; i < Eggs; i++)
                if (m_Opened[i] < 0) m_Opened[i] = Enumerable.Range(0, 4).First(t => t != m_Tier && m_Opened.Count(a => a == t) < 3);
            return (Result, Map(award));
        }

        JsonArray Map(int award) => new JsonArray
        {
            Int(0, award),
            Ints(1, Js.Ints(m_Opened)),
            Int(2, m_Won),
            Float(3, Win),
        };
    }
}

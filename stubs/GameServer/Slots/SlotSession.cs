// Stand-in for the game's servers: a player's state inside a slot title (bet, free spins, pending bonus or fever game).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer.Slots
{
    internal sealed class SlotSession
    {
        public int GameId;
        public ReelSet Set;
        public int BetId = 1;
        public int Lines;
        public double BetPerLine;
        public int[] LastBuffer;
        public bool Tour;           // spins paid with the tournament ticket's credit

        // free spins won from scatters
        public int FreeLeft;
        public int FreeTotal;
        public double FreeWin;
        public bool ForcedFree;     // a test's hook forced them (ForceNextSpin 2): they start no other round

        // G11's boat wilds that stay: buffer cell -> spins left
        public Dictionary<int, int> Sticky = new Dictionary<int, int>();

        // a bonus game (own scene) won and not finished
        public BonusGame Bonus;

        // a fever game won and not finished
        public FeverGame Fever;

        public JsonObject GameState() => new JsonObject
        {
            ["is_bonus"] = Bonus != null ? 1 : 0,
            ["is_fever"] = Fever != null ? 1 : 0,
            ["is_free"] = FreeLeft > 0 ? 1 : 0,
            ["free_times"] = FreeLeft,
            ["free_total_times"] = FreeTotal,
            ["free_total_win"] = FreeWin,
        };
    }
}

// Stand-in for the game's servers: one fish table: seats, the fish in the sea, shots, kills paid by the fish's odds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer.Fish
{
    internal sealed partial class FishTable
    {
        public const int Seats = 4;

        readonly World _world;
        public string Id;
        public string Type;
        public readonly FishConnection[] SeatList = new FishConnection[Seats];
        public IEnumerable<FishConnection> Players => SeatList.Where(s => s != null);

        public FishTable(World world) { _world = world; }

        public int SeatOf(FishConnection c) => Array.IndexOf(SeatList, c);

        public int Join(FishConnection c)
        {
            int seat = Array.IndexOf(SeatList, null);
            SeatList[seat] = c;
            c.Table = this;
            OnJoin(c, seat);
            return seat;
        }

        public void Leave(FishConnection c)
        {
            int seat = SeatOf(c);
            if (seat < 0) return;
            OnLeave(c, seat);
            SeatList[seat] = null;
            c.Table = null;
        }

        public void Broadcast(string sys, string cmd, JsonObject data, FishConnection except = null)
        {
            foreach (var p in Players.ToList())
                if (p != except) p.Push(sys, cmd, (JsonObject)data.Clone());
        }

        partial void OnJoin(FishConnection c, int seat);
        partial void OnLeave(FishConnection c, int seat);
    }
}

// Stand-in for the game's servers: smaller pieces of a player's state (week-card passes, tournament prizes).
namespace GameServer
{
    internal sealed class PeriodPass
    {
        public int DaysLeft;
        public double DailyCoin;
        public int DailyTicket;
    }

    internal sealed class TourReward
    {
        public string TourId;
        public int Rank;
        public double Coin;
        public int Ticket;
    }
}

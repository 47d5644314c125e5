// Stand-in for the game's servers: smaller pieces of a player's state (week-card passes, tournament prizes).
namespace GameServer
{
    internal sealed class PeriodPass
    {
        public int DaysLeft;
        public double DailyCoin;
        public int DailyTicket;
        public long LastDay = -1;     // the day it last paid (it pays once a day, the day it is bought included)
    }

    internal sealed class TourReward
    {
        public string TourId;
        public int Rank;
        public double Coin;
        public int Ticket;
    }
}

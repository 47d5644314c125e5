// Stand-in for the game's servers: rank contests and the slots race: points from spins, ranks and prizes per contest period.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameServer.Commands;

namespace GameServer.Contest
{
    internal static class ContestBook
    {
        /// <summary>Contest points: one point per 100 coins bet, plus the win over the bet; kept per day and per week.</summary>
        public static void AddScore(Ctx c, int gameId, double totalBet, double win)
        {
            double points = Math.Floor(totalBet / 100) + Math.Max(0, Math.Floor((win - totalBet) / 100));
            var p = c.P;
            long day = Player.Today;
            if (p.ContestDay != day) { p.ContestDay = day; p.ContestScore = 0; }
            long week = (day + 3) / 7;
            if (p.ContestWeek != week) { p.ContestWeek = week; p.WeekScore = 0; }
            p.ContestScore += points;
            p.WeekScore += points;
            if (p.RaceGameId == gameId) p.RaceScore += win;
        }
    }
}

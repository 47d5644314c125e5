/*
 * Holds one parsed jackpot status reply: pool, minimum bet and last winner.
 */
using UnityEngine;

public class JackpotStatusData
{
    public double JackpotPool = 0;
    public int MinBet = 0;
    public JackpotWinnerData LastWinner;
}

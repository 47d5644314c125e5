/*
 * Plain fields for one jackpot winner, filled from server JSON by JackpotWinnerBase.
 */
using UnityEngine;

public class JackpotWinnerData
{
    public string UserID;
    public string UserName;
    public string Country;
    public string JpType;
    public double RewardAmount;
    public string FBID;
    public double Timestamp;
}

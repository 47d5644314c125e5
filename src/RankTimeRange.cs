/// <summary>
/// The time span of a global ranking (sent as its number in GET_GLOBAL_RANK).
/// </summary>
public enum RankTimeRange
{
    DailyRank
}

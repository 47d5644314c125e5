/// <summary>
/// The contest rank tabs. The values are the server's range / page codes (GET_GLOBAL_RANK "range",
/// GetRankPage.default_page): today 0, this week (season) 1, yesterday 3, last week 4, contest info 99.
/// </summary>
public enum ContestRankType
{
    Daily = 0,
    Today = 0,
    ThisWeek = 1,
    Yesterday = 3,
    LastWeek = 4,
    ContestInfo = 99,
}

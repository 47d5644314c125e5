/// <summary>What the global rank is sorted by (GET_GLOBAL_RANK sort_by).</summary>
public enum RankSortType
{
    TotalWin,
    SingleWin,
}

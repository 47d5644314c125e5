/// <summary>
/// G06 bonus: the total-win label; the same as HaTotalWin (Points, SetPoints, AddPoints).
/// </summary>
public class MoTotalWin : HaTotalWin
{
}

/// <summary>
/// G11 bonus: the total-win label; the same as HaTotalWin (Points, SetPoints, AddPoints).
/// </summary>
public class MarcoPolo_TotalWin : HaTotalWin
{
}

/// <summary>
/// G11 bonus: one stage's items; the same set as HaItemSet (Reset, EnableTouch, SetScore,
/// EnableShowResult, OpenAll, _Actor).
/// </summary>
public class MarcoPolo_ItemSet : HaItemSet
{
}

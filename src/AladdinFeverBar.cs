/// <summary>
/// The fever round's spin-count bar of this title: the same bar as NewYearFeverBar (IsDisplay,
/// Display, SetContent).
/// </summary>
public class AladdinFeverBar : NewYearFeverBar
{
}

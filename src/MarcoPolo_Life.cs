/// <summary>
/// G11 bonus: the picks left; the same counter as HaLife (MaxLife, RemainLife, Visible, Reset,
/// SetLife, DecLife).
/// </summary>
public class MarcoPolo_Life : HaLife
{
}

/// <summary>
/// G05 bonus: the idle clip an item plays; the same as MarcoPolo_Clip (Show, Hide).
/// </summary>
public class HaClip : MarcoPolo_Clip
{
}

/// <summary>
/// G11 bonus: the actor that opens the picked item; the same as HaActor.
/// </summary>
public class MarcoPolo_Actor : HaActor
{
}

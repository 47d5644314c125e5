/// <summary>
/// The bonus game's result page text: the same as Comment (PerLineBet, SetScore).
/// </summary>
public class OceanComment : Comment
{
}

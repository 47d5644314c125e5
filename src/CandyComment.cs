/// <summary>
/// G19 bonus: the result page's text (PerLineBet, SetScore), as the other bonus games' Comment.
/// </summary>
public class CandyComment : Comment
{
}

/// <summary>
/// G16 bonus: the result page's text (PerLineBet, SetScore), as the other bonus games' PageComment.
/// </summary>
public class Baseball_BG_PageComment : PageComment
{
}

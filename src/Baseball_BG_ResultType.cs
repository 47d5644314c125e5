/// <summary>
/// G16 bonus: what a hit in a direction gives: a ground ball (a hit that scores), a home run, or an out (fly or line
/// out, which costs one of the three lives).
/// </summary>
public enum Baseball_BG_ResultType
{
    GROUND = 0,
    HOME_RUN = 1,
    FLY_OUT = 2,
    LINE_OUT = 3
}

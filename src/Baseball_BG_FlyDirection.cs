/// <summary>
/// G16 bonus: the five directions the batter may hit to, one button each, left to right.
/// </summary>
public enum Baseball_BG_FlyDirection
{
    LEFT = 0,
    LEFT_CENTER,
    CENTER,
    RIGHT_CENTER,
    RIGHT
}

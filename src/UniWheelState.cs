/// <summary>
/// The reel states as the G42 scripts name them, on WheelNew's own states (G42_PrewinAnim compares both its
/// G42_Wheel and the manager's reels with them).
/// </summary>
public static class UniWheelState
{
    public const WheelNew.State STOPPED = WheelNew.State.Stop;
}

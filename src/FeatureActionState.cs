/// <summary>
/// Steps of an in-reel feature (FeatureRemote subclasses): set up, waiting for its turn, opening,
/// preparing, showing the result, ending.
/// </summary>
public enum FeatureActionState
{
    Initializing,
    WaitingForPlay,
    Opening,
    Prepare,
    ShowTime,
    Ending
}

/// <summary>
/// Where the free game of the current scene (if any) can be found.
/// </summary>
public class FreeGameAgent
{
    private static readonly FreeGameAgent _instance = new FreeGameAgent();

    public static FreeGameAgent Instance
    {
        get { return _instance; }
    }

    public FreeGameBase FreeGame;
}

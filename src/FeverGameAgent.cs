/// <summary>
/// Where the fever game of the current scene (if any) can be found; the main-game host sets it.
/// </summary>
public class FeverGameAgent
{
    private static readonly FeverGameAgent _instance = new FeverGameAgent();

    public static FeverGameAgent Instance
    {
        get { return _instance; }
    }

    public FeverGameBase FeverGame;
}

/// <summary>The app store the game is sold through (sent to the server as a number).</summary>
public enum Store
{
    Default,
    GOOGLE,
}

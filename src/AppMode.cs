/// <summary>
/// How the app runs; the first two are GameData.APP_MODE's values, TOURNAMENT the iPad
/// tournament build, in which the props button is a check button.
/// </summary>
public enum AppMode
{
    APPLE_VIEW,
    RELEASE,
    TOURNAMENT
}

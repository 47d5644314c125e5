/// <summary>The device platform the client runs on.</summary>
public enum Platform
{
    Android,
}

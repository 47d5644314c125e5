/// <summary>The two cloud sites the config files are fetched from.</summary>
public enum CloudType
{
    S3,
    TS,
}

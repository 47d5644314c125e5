/// <summary>How far the assets a login needs are downloaded.</summary>
public enum DownloadAssetsLevel
{
    Default,
}

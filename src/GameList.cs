/// <summary>
/// The game list's download notices, numbered as the content download's events
/// (PatchFileNet.PatchEventType).
/// </summary>
public class GameList
{
    public enum NotifyType
    {
        DownloadSuccess = PatchFileNet.PatchEventType.SUCCEED
    }
}

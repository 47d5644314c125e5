/// <summary>The events of a content download, as ResourceManager's patch events number them.</summary>
public class PatchFileNet
{
    public enum PatchEventType
    {
        PROGRESSED = 1,
        SUCCEED = 2,
        ERROR = 3,
        LATEST = 4,
        EXCEPTION,
        DOING_TIME_OUT,
        NOT_FOUND,
        DOWNLOAD_NO_SPACE,
    }
}

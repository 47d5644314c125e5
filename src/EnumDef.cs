/// <summary>
/// Enumerations shared with the server, numbered as it sends them.
/// </summary>
public class EnumDef
{
    /// <summary>
    /// The slots race's state: none, waiting to start, contesting, finished, awarding.
    /// </summary>
    public enum SLOTSRACE_FLOW_STATUS
    {
        NONE = 0,
        WAIT = 1,
        CONTESTING = 2,
        FINISH = 3,
        AWARDING = 4,
    }
}

/// <summary>
/// Where a lost connection came from. SetDisconnect adds the value to the error code, so each
/// kind keeps its own range above the command codes (command value * 10000 + status).
/// </summary>
public enum ErrorType
{
    Default = 0,
    NetwortFail = 10000000,
    SendFail = 20000000,
    GameSeverReturnErr = 30000000,
    ArkFail = 40000000,
    CleintProtect = 50000000,
}

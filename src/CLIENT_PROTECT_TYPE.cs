/// <summary>What the client is waiting for while WaitCtrl guards it against a stall.</summary>
public enum CLIENT_PROTECT_TYPE
{
    DEFAULT,
    WAIT_NORMAL,
    WAIT_DOWNLOAD,
    WAIT_UNZIP,
    WAIT_DOWNLOAD_AND_UNZIP,
    WAIT_BUY_SPECIAL,
    WAIT_CREATE_GAME,
    WAIT_LOGIN_THIRDPARTY,
    WAIT_BACKGROUND,
    WAIT_TIME_SPECIAL,
}

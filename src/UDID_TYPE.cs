/// <summary>Which device id a log names the device by.</summary>
public enum UDID_TYPE
{
    NONE,
    DEFAULT,
    IMEI,
    ANDROID_ID,
    ADVERTISING_ID,
}

/// <summary>How the player logs in (the guest login, a social account, the company account).</summary>
public enum LoginType
{
    Default,
    GuestLogin,
    FacebookLogin,
    FBIDLogin,
    TWITTERIDLogin,
    IGSIDLogin,
    WECHATLogin,
}

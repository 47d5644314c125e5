/// <summary>Whether the app must, may or need not be updated (LOGIN update_info).</summary>
public enum UpdateAppType
{
    Default,
    ShouldUpdate,
    CouldUpdate,
    DonnotNeedUpdate,
}

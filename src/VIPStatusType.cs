/// <summary>The VIP tiers (Default: none).</summary>
public enum VIPStatusType
{
    Default = -1,
    One = 0,
    Two,
    Three,
    Four,
    Five,
    Six,
    Seven,
    Eight,
    Nine,
}

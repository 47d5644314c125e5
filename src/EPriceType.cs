/// <summary>What a product is paid in.</summary>
public enum EPriceType
{
    NONE,
    Gems,
    USD,
}

/// <summary>The social networks a player's third_party_info can name (its type).</summary>
public enum ThirdPartyType
{
    facebook,
    twitter,
    wechat,
}

// Stand-in for the Facebook SDK's access token (see FB.cs). It is declared in the global
// namespace rather than Facebook.Unity: NetworkConnt.FlagsAndConnect.cs and NetworkConnt.SocialThirdPartyTicket.cs import both
// Facebook.Unity and dalverex.ark, which has the game's own AccessToken, and mean Facebook's by
// the plain name; a global type is found before either import, while code inside dalverex.ark
// still finds its own.
public class AccessToken
{
    public AccessToken(string tokenString, string userId)
    {
        TokenString = tokenString;
        UserId = userId;
    }

    /// <summary>The token of the signed-in local player, or null when logged out.</summary>
    public static AccessToken CurrentAccessToken { get; set; }

    public string TokenString { get; private set; }
    public string UserId { get; private set; }
}

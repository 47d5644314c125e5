/*
 * Draws a button that refreshes the current mobile access token and passes the result to the
 * inherited handler.
 */
namespace Facebook.Unity.Example
{
    using Facebook.Unity;

    internal class AccessTokenMenu : MenuBase
    {

        protected override void GetGui()
        {
            if (this.Button("Refresh Access Token"))
            {
                FB.Mobile.RefreshCurrentAccessToken(this.HandleResult);
            }
        }
    }
}

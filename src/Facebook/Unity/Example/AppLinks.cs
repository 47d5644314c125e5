/*
 * Draws menu buttons that request the app link and, on mobile only, fetch deferred app link data,
 * sending each result to the inherited handler.
 */
namespace Facebook.Unity.Example
{
    using Facebook.Unity;

    internal class AppLinks : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Get App Link"))
            {
                FB.GetAppLink(this.HandleResult);
            }

            if (Constants.IsMobile)
            {
                if (this.Button("Fetch Deferred App Link"))
                {
                    FB.Mobile.FetchDeferredAppLinkData(this.HandleResult);
                }
            }
        }
    }
}

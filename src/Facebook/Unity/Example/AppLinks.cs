/*
 * A sample menu that requests the app link, and on mobile also the deferred app link; HandleResult
 * receives both results.
 */
namespace Facebook.Unity.Example
{
	internal class AppLinks : MenuBase
	{
		protected override void GetGui()
		{
			if (Button("Get App Link"))
			{
				FB.GetAppLink(new FacebookDelegate<IAppLinkResult>(HandleResult));
			}
			// IsMobile is checked first, so the deferred-link button is drawn only on mobile.
			if (Constants.IsMobile && Button("Fetch Deferred App Link"))
			{
				FB.Mobile.FetchDeferredAppLinkData(new FacebookDelegate<IAppLinkResult>(HandleResult));
			}
		}
	}
}

/*
 * A sample menu with one button that asks the Facebook SDK to refresh the current access token and
 * passes the result to HandleResult.
 */
namespace Facebook.Unity.Example
{
	internal class AccessTokenMenu : MenuBase
	{
		protected override void GetGui()
		{
			if (Button("Refresh Access Token"))
			{
				FB.Mobile.RefreshCurrentAccessToken(new FacebookDelegate<IAccessTokenRefreshResult>(HandleResult));
			}
		}
	}
}

// Stands in for the Google Mobile Ads SDK: MobileAds, the SDK's start-up settings.
namespace GoogleMobileAds.Api
{
    public class MobileAds
    {
        private static string appId;
        private static bool iOSAppPauseOnBackground;

        public static void Initialize(string appId)
        {
            MobileAds.appId = appId;
            UnityEngine.Debug.Log("MobileAds initialized for " + appId);
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
            iOSAppPauseOnBackground = pause;
        }
    }
}

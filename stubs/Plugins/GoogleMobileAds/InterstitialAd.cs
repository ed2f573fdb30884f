// Stands in for the Google Mobile Ads SDK: InterstitialAd, serving a test ad that always loads.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        /// <summary>
        /// The request is ignored, and OnAdLoaded fires inside this call. OnAdFailedToLoad never
        /// fires, unlike in the SDK, which loads asynchronously and can fail.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            loaded = true;
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        // Shows the loaded test ad: it opens and is closed.
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            UnityEngine.Debug.Log("Interstitial shown: " + adUnitId);
            if (OnAdOpening != null)
            {
                OnAdOpening(this, EventArgs.Empty);
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }
}

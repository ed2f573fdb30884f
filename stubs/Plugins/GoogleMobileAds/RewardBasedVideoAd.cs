// Stands in for the Google Mobile Ads SDK: RewardBasedVideoAd, serving a test ad that always loads.
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;
        private bool loaded;
        private string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RewardBasedVideoAd();
                }
                return instance;
            }
        }

        private RewardBasedVideoAd()
        {
        }

        // The test ad is ready as soon as it is asked for.
        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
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

        // Plays the loaded test ad to its end: it opens, starts, rewards the viewer and closes.
        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            UnityEngine.Debug.Log("Rewarded video shown: " + adUnitId);
            if (OnAdOpening != null)
            {
                OnAdOpening(this, EventArgs.Empty);
            }
            if (OnAdStarted != null)
            {
                OnAdStarted(this, EventArgs.Empty);
            }
            if (OnAdRewarded != null)
            {
                OnAdRewarded(this, new Reward { Type = "Reward", Amount = 1 });
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }
}

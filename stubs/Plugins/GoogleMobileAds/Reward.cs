// Stands in for the Google Mobile Ads SDK: Reward, what a rewarded ad grants.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }
}

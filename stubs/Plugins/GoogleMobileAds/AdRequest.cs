// Stands in for the Google Mobile Ads SDK: AdRequest and its Builder.
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Nothing in this stub reads the test devices or the child-directed tag kept here, so an
    /// interstitial loads the same way whatever the request holds.
    /// </summary>
    public class AdRequest
    {
        private readonly List<string> testDevices;
        private readonly bool tagForChildDirectedTreatment;

        private AdRequest(Builder builder)
        {
            testDevices = new List<string>(builder.testDevices);
            tagForChildDirectedTreatment = builder.tagForChildDirectedTreatment;
        }

        public class Builder
        {
            internal readonly List<string> testDevices = new List<string>();
            internal bool tagForChildDirectedTreatment;

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public Builder TagForChildDirectedTreatment(bool tag)
            {
                tagForChildDirectedTreatment = tag;
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(this);
            }
        }
    }
}

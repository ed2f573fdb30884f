/*
 * Runs rewarded video and interstitial ads through the Google Mobile Ads SDK and caps how many
 * rewarded videos count toward each day. Awake publishes the most recently awakened component as
 * the static Instance, and Start initializes the SDK, wires the rewarded-video callbacks and
 * requests the first video. Per-kind counters and last-shown times persist in PlayerPrefs:
 * savePrefs writes them, while reset and canUserPlayVideo reload them and zero a count once a day
 * has passed since its timestamp. The reward kind set through Reward or generateRewardType is read
 * only when the SDK reports the reward, which then grants gems, coins or a spin.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using System.Collections.Generic;


/// <summary>
/// Kinds of reward a finished rewarded video can grant; HandleRewardBasedVideoRewarded switches on
/// this value.
/// </summary>
public enum ADS_REWARD
{
    GEM , Coins , SPIN
}
public class AdsManager : MonoBehaviour {

    /// <summary>
    /// Awake overwrites this with Application.persistentDataPath plus a slash, so this value holds
    /// only until the first manager wakes.
    /// </summary>
    public static string FilePath = "F:\\SuperMarket\\SuperMarketFiles\\";

    /// <summary>
    /// Set in Awake; Start, RequestRewardBasedVideo, isAdLoaded and ShowRewardBasedVideo reach the
    /// video ad through it rather than through this.
    /// </summary>
    private static AdsManager instance;
    /// <summary>
    /// Read at the moment the SDK reports a reward; until something sets it, it holds GEM, the
    /// enum's first value.
    /// </summary>
    private ADS_REWARD reward;
    /// <summary>
    /// Amounts granted per rewarded video; resetAdsConstraints may replace both with parsed values.
    /// </summary>
    public static int GEM_REWARD = 1;
    public static int COINS_REWARD = 50;
    /// <summary>
    /// Starting timestamps; when PlayerPrefs has no stored time, the reload code passes these
    /// values back in as the default string.
    /// </summary>
    long lastVideoAdsShownTime = Util.getCurrentMillis(false);
    long lastVideoAdsShownTimeCoins = Util.getCurrentMillis(false);
    /// <summary>
    /// resetAdsConstraints sets this to minutes times 60000, so "3" gives 180000 ms.
    /// </summary>
    long TIME_GAP_BETWEEN_ADS = 2 * 60000; // 2 minutes 
    /// <summary>
    /// Daily caps for gem and coin videos, compared against the two shown counters.
    /// </summary>
    public static int maxAdsWithinDay = 5;
    public static int maxAdsWithinDayCoins = 50;
    public string appId = "";
    public string Rewarded_Video_Ad_Unit_Id="";
    public string Interestial_ad_Unit_id = "";

    /// <summary>
    /// Serializable so Unity can edit rewardPriorities in the Inspector.
    /// </summary>
    [Serializable]
    public struct RewardPriority
    {
        public ADS_REWARD type;
        public int percentage;
    }
    public List<RewardPriority> rewardPriorities;
    int adsShowCoinsCount;
    int adsShownCount;

    public ADS_REWARD Reward { get => reward; set => reward = value; } 

	// Use this for initialization
	void Awake ()
    {
        // Sets the frame-rate cap for the whole app, not only for ads.
        Application.targetFrameRate = 60;

        // When the key is absent, the current static value is kept as the default.
        timeIncrementer = PlayerPrefs.GetInt("timeIncrementer", timeIncrementer);

        instance = this;

        FilePath = Application.persistentDataPath + "/";

    }
    public static AdsManager Instance { get => instance; }
    public long LastVideoAdsShownTime { get => lastVideoAdsShownTime; set => lastVideoAdsShownTime = value; }
    public long LastVideoAdsShownTimeCoins { get => lastVideoAdsShownTimeCoins; set => lastVideoAdsShownTimeCoins = value; }
    public int AdsShownCount { get => adsShownCount; set => adsShownCount = value; }
    public int AdsCoinsShownCount { get => adsShowCoinsCount; set => adsShowCoinsCount = value; }

    public void generateRewardType(ADS_REWARD _reward)
    {
        
        reward = _reward;
    }

    /// <summary>
    /// Times are stored as strings because PlayerPrefs only stores 32-bit ints; reset and
    /// canUserPlayVideo parse them back with Int64.TryParse.
    /// </summary>
    public void savePrefs()
    {
        PlayerPrefs.SetInt("AdsShownCount", AdsShownCount);
        PlayerPrefs.SetInt("AdsCoinsShownCount", AdsCoinsShownCount);
        PlayerPrefs.SetString("LastVideoAdsShownTime", LastVideoAdsShownTime.ToString());
        PlayerPrefs.SetString("LastVideoAdsShownTimeCoins", LastVideoAdsShownTimeCoins.ToString());
        PlayerPrefs.Save();
    }

    public static int timeIncrementer;
    /// <summary>
    /// Any value that fails to parse leaves its old setting, except timegap, which falls back to 2
    /// minutes. Example: ("8", "x", "2", "100", "40") gives 8 gem videos and 40 coin videos a day,
    /// a 120000 ms gap, 2 gems and 100 coins per reward.
    /// </summary>
    public void resetAdsConstraints(string maxAds, string timegap, string gemsReward, string coinsReward , string maxAdsCoins)
    {
        // Reused for each field; a failed TryParse sets it to 0, but the if keeps that 0 from
        // being assigned.
        int parsed;
        if (int.TryParse(maxAds, out parsed))
            maxAdsWithinDay = parsed;
        if (int.TryParse(maxAdsCoins, out parsed))
            maxAdsWithinDayCoins = parsed;
        int iTimeGaps;
        if (!int.TryParse(timegap, out iTimeGaps))
            iTimeGaps = 2;
        TIME_GAP_BETWEEN_ADS = iTimeGaps * 60000;

        if (int.TryParse(gemsReward, out parsed))
            GEM_REWARD = parsed;
        if (int.TryParse(coinsReward, out parsed))
            COINS_REWARD = parsed;

    }

    /// <summary>
    /// Reloads counters and timestamps from PlayerPrefs, then zeroes each counter whose last video
    /// was at least a day ago.
    /// </summary>
    public void reset()
    {
        adsShownCount = PlayerPrefs.GetInt("AdsShownCount",0);
        adsShowCoinsCount = PlayerPrefs.GetInt("AdsCoinsShownCount", 0);

       
        // If the stored text is not a number, TryParse leaves the field at 0 and savePrefs writes
        // that 0 back, so later reads parse.
        if (!Int64.TryParse(PlayerPrefs.GetString("LastVideoAdsShownTime", lastVideoAdsShownTime.ToString()), out lastVideoAdsShownTime))
        {
            this.savePrefs();
        }
        // A failed parse here also yields 0, which the day check below reads as long ago, zeroing
        // the coin count.
        Int64.TryParse(PlayerPrefs.GetString("LastVideoAdsShownTimeCoins", lastVideoAdsShownTimeCoins.ToString()), out lastVideoAdsShownTimeCoins);

        // 1000*60*60*24 is 86,400,000 ms, which still fits in int before the long comparison.
        if(Util.getCurrentMillis(true) - lastVideoAdsShownTime >= 1000*60*60*24)
        {
            adsShownCount = 0;
        }
        if (Util.getCurrentMillis(true) - lastVideoAdsShownTimeCoins >= 1000 * 60 * 60 * 24)
        {
            adsShowCoinsCount = 0;
        }
        
    }

    /// <summary>
    /// Repeats reset's reload and day check without re-saving, then answers true while either kind
    /// is under its cap. Example: 5 of 5 gem videos and 10 of 50 coin videos shown still gives
    /// true.
    /// </summary>
    public bool canUserPlayVideo()
    {
        adsShownCount = PlayerPrefs.GetInt("AdsShownCount", 0);
        adsShowCoinsCount = PlayerPrefs.GetInt("AdsCoinsShownCount", 0);

        
        Int64.TryParse(PlayerPrefs.GetString("LastVideoAdsShownTime", lastVideoAdsShownTime.ToString()), out lastVideoAdsShownTime);
        Int64.TryParse(PlayerPrefs.GetString("LastVideoAdsShownTimeCoins", lastVideoAdsShownTimeCoins.ToString()), out lastVideoAdsShownTimeCoins);


        if (Util.getCurrentMillis(true) - lastVideoAdsShownTime >= 1000 * 60 * 60 * 24)
        {
            adsShownCount = 0;
           
        }
        if (Util.getCurrentMillis(true) - lastVideoAdsShownTimeCoins >= 1000 * 60 * 60 * 24)
        {
            adsShowCoinsCount = 0;
            
        }

        if (AdsShownCount < maxAdsWithinDay || this.AdsCoinsShownCount < maxAdsWithinDayCoins)
            return true;
        return false;
    }




    /// <summary>
    /// Uses the fields as last loaded by reset or canUserPlayVideo. Under the cap the wait is gap
    /// minus elapsed; at the cap it is a day minus elapsed. Example: gap 120000 and last video
    /// 45000 ms ago gives 75000; a negative wait returns "Not".
    /// </summary>
    public string getNextAdTimeGemsString()
    {
        long mill = 0;
        if (adsShownCount < maxAdsWithinDay)
        {
            mill =  TIME_GAP_BETWEEN_ADS - (Util.getCurrentMillis(true) - lastVideoAdsShownTime);
        }
        else
        {
            mill = (1000 * 60 * 60 * 24) - (Util.getCurrentMillis(true) - lastVideoAdsShownTime);
        }

        if (mill < 0)
            return "Not";
        return Util.GetTimeStringfromMilliseconnds(mill);
    }
    /// <summary>
    /// Same calculation as the gem version, using the coin timestamp and coin cap.
    /// </summary>
    public string getNextAdTimeForCoinsString()
    {
        long mill = 0;
        if (AdsCoinsShownCount < maxAdsWithinDayCoins)
        {
            mill = TIME_GAP_BETWEEN_ADS - (Util.getCurrentMillis(true) - lastVideoAdsShownTimeCoins);
        }
        else
        {
            mill = (1000 * 60 * 60 * 24) - (Util.getCurrentMillis(true) - lastVideoAdsShownTimeCoins);
        }

        if (mill < 0)
            return "Not";
        return Util.GetTimeStringfromMilliseconnds(mill);
    }

    /// <summary>
    /// SDK's shared rewarded-video object, assigned in Start.
    /// </summary>
    private RewardBasedVideoAd rewardBasedVideo;
    private InterstitialAd interstitial;

    /// <summary>
    /// Consecutive failed video loads; a successful load or a closed ad sets it back to zero.
    /// </summary>
    int failedCount = 0;
    public int FailedCount
    {
        get
        {
            return failedCount;
        }
    }

    /// <summary>
    /// Runs after Awake, so instance is already set when the handlers are attached.
    /// </summary>
    void Start()
    {
        // Initialize the Google Mobile Ads SDK.
        MobileAds.SetiOSAppPauseOnBackground(true);

        MobileAds.Initialize(appId);

        instance.rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Called when an ad request has successfully loaded.
        instance.rewardBasedVideo.OnAdLoaded += instance.HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        instance.rewardBasedVideo.OnAdFailedToLoad += instance.HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        instance.rewardBasedVideo.OnAdOpening += instance.HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        instance.rewardBasedVideo.OnAdStarted += instance.HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        instance.rewardBasedVideo.OnAdRewarded += instance.HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        instance.rewardBasedVideo.OnAdClosed += instance.HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        instance.rewardBasedVideo.OnAdLeavingApplication += instance.HandleRewardBasedVideoLeftApplication;
        // Starts the first load so a video can be ready before the player asks for one.
        RequestRewardBasedVideo();
    }

    // The video ad is one for the whole app: a manager of a scene that closed stops handling it.
    void OnDestroy()
    {
        // Start may never have run, leaving no ad object to detach from.
        if (rewardBasedVideo != null)
        {
            rewardBasedVideo.OnAdLoaded -= HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening -= HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdStarted -= HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;
        }
    }

    /// <summary>
    /// Only stored and exposed here; initInterestialAds replaces the default of 3.
    /// </summary>
    int daysToConsideForInterestials = 3;

    public int DaysToConsideForInterestials
    {
        get
        {
            return daysToConsideForInterestials;
        }
    }

    bool enableInterestialAds = false;
    /// <summary>
    /// Until this is called with enable true, no interstitial exists and ShowInterestialAd does
    /// nothing. Each enabled call builds a new ad object, attaches handlers and requests a load.
    /// </summary>
    public void initInterestialAds(bool enable, int _daysToConsideForInterestials)
    {
        daysToConsideForInterestials = _daysToConsideForInterestials;
        enableInterestialAds = enable;
        if (enableInterestialAds)
        {
            interstitial = new InterstitialAd(Interestial_ad_Unit_id);

            // Called when an ad request has successfully loaded.
            interstitial.OnAdLoaded += HandleOnAdLoaded;
            // Called when an ad request failed to load.
            interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            // Called when an ad is shown.
            interstitial.OnAdOpening += HandleOnAdOpened;
            // Called when the ad is closed.
            interstitial.OnAdClosed += HandleOnAdClosed;
            // Called when the ad click caused the user to leave the application.
            interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;

            RequestInterstitial();
        }
    }


    /// <summary>
    /// Shows only an ad that has finished loading and logs the analytics event before showing it.
    /// </summary>
    public void ShowInterestialAd()
    {
        if (enableInterestialAds)
        {
            if (interstitial.IsLoaded())
            {
                Singleton<CustomAnalytics>.Instance.InterestialAdShown();
                interstitial.Show();
            }
        }
    }

    /// <summary>
    /// Once ten consecutive loads fail, no further retry is requested; a load or a closed ad zeroes
    /// the count.
    /// </summary>
    int failedInterestialCount = 0;
    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        failedInterestialCount = 0;
    }

    /// <summary>
    /// Failures 1 to 9 each request again; the tenth stops the chain.
    /// </summary>
    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        failedInterestialCount++;
        if(failedInterestialCount < 10)
        { 
            RequestInterstitial();
        }
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Requests the next ad as soon as one closes so the next ShowInterestialAd call finds one
    /// loaded.
    /// </summary>
    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        failedInterestialCount = 0;
        RequestInterstitial();
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
    }

    private void RequestInterstitial()
    {
        // A plain request, without the test-device and child-directed settings of CreateAdRequest.
        AdRequest request = new AdRequest.Builder().Build();
        this.interstitial.LoadAd(request);
    }

    /// <summary>
    /// Used only for rewarded videos: the simulator counts as a test device and requests are not
    /// tagged for child-directed treatment.
    /// </summary>
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")
            .TagForChildDirectedTreatment(false)
            .Build();
    }

    /// <summary>
    /// Loads through Instance but uses this component's ad unit id.
    /// </summary>
    public void RequestRewardBasedVideo()
    {

        Instance.rewardBasedVideo.LoadAd(CreateAdRequest(), Rewarded_Video_Ad_Unit_Id);
    }

    /// <summary>
    /// False while no manager has awoken.
    /// </summary>
    public bool isAdLoaded()
    {
        if (Instance == null)
            return false;
        return Instance.rewardBasedVideo.IsLoaded();
    }
    /// <summary>
    /// Skips the call when nothing is loaded; counters and timestamps are not changed here.
    /// </summary>
    public void ShowRewardBasedVideo()
    {
       
        if (Instance.rewardBasedVideo.IsLoaded())
        {
            Instance.rewardBasedVideo.Show();
        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        failedCount = 0;
    }

    /// <summary>
    /// Same ten-failure retry rule as the interstitial.
    /// </summary>
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        failedCount++;
        if(failedCount < 10)
        { 
            RequestRewardBasedVideo();
        }
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Loads the next video right after one closes.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        failedCount = 0;
        RequestRewardBasedVideo();
    }

    /// <summary>
    /// Since reward is read only here, changing it between Show and this callback changes what is
    /// granted. Gems and coins are added to both the XP balance and the GameData totals, then shown
    /// and logged.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        switch (reward)
        {
            case ADS_REWARD.GEM:
                XP.Gems += GEM_REWARD;
                Game.GameData.GemsMadeCount += GEM_REWARD;
                // The effect starts at the rewarded-ads unit's position, with the amount as its
                // text.
                HudEffect.Insatnce.Effect(RewardedVideoAdsUnit.Instance.transform.position, EFFECT_TYPE.GEMS, (GEM_REWARD).ToString());
                Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Gems_Key, GEM_REWARD, "Rewrded Ads");
                break;


            case ADS_REWARD.Coins:
                XP.Coins+= COINS_REWARD;
                Game.GameData.CoinsMadeCount += COINS_REWARD;
                HudEffect.Insatnce.Effect(RewardedVideoAdsUnit.Instance.transform.position, EFFECT_TYPE.COINS, (COINS_REWARD).ToString());
                Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, COINS_REWARD, "Rewrded Ads");
                break;

            case ADS_REWARD.SPIN:
                // The spin case grants no currency here; SpinWheelUIHandler handles it.
                Singleton<SpinWheelUIHandler>.Instance.spinFromRewardedAds();
                break;
        }

     
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

    
}

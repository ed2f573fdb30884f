using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleJSON;

/// <summary>
/// The game's own analytics: a profile on the analytics server (created at the first launch,
/// updated once the game's profile is known), its general parameters and the events the game
/// reports, each posted by an AnalyticsRequest from a pool to the analytics path of the game's
/// server. Events wait for the profile: until it is started they are not sent.
/// </summary>
public class CustomAnalytics : Singleton<CustomAnalytics>
{
    public const string Coins_Key = "Coins";
    public const string Gems_Key = "Gems";
    public const string event_Red_Gift_Box_Purchased = "Red_Gift_Box_Purchased";
    public const string event_ShipmentPurchased = "Shipment_Purchased";

    /// <summary>
    /// The analytics profile is created or updated and events may be sent.
    /// </summary>
    public static bool isStarted = false;
    /// <summary>
    /// The game's profile (from WELCOME_API) is known, so the analytics profile can be updated.
    /// </summary>
    public static bool gotRequiredInfo = false;
    /// <summary>
    /// The analytics server's id for this player, -1 until it made one.
    /// </summary>
    public static int gameAliveUserID = -1;
    public static bool enableFenvotroAnalytics = true;

    Stack<AnalyticsRequest> pool = new Stack<AnalyticsRequest>();

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        gameAliveUserID = PlayerPrefs.GetInt("gameAliveUserID", -1);
    }

    /// <summary>
    /// Posts one request to GAME_SERVER_URL/analytics/STATE. The profile requests carry the
    /// player's general parameters; every request carries the analytics id once there is one.
    /// </summary>
    public void addHttpRequest(ANALYTICS_STATE state, JSONObject jc)
    {
        if (!enableFenvotroAnalytics)
        {
            return;
        }
        if (jc == null)
        {
            jc = new JSONObject();
        }
        if (gameAliveUserID != -1)
        {
            jc.Add(MiveRiaConstants.ATTRIBUTE_USER_ID, gameAliveUserID);
        }
        if (state == ANALYTICS_STATE.CREATE_ANALYTICS_PROFILE || state == ANALYTICS_STATE.UPDATE_OR_GET_ANALYTICS_PROFILE)
        {
            addGeneralParameters(jc);
        }
        jc.Add("time", Util.getCurrentMillis(true));

        AnalyticsRequest request;
        if (pool.Count > 0)
        {
            request = pool.Pop();
        }
        else
        {
            GameObject obj = new GameObject("AnalyticsRequest");
            obj.transform.SetParent(transform);
            request = obj.AddComponent<AnalyticsRequest>();
        }
        request.request(HttpRequestHandler.getServerUrl() + "analytics/" + state.ToString(), state, jc);
    }

    public void addHttpRequestbackToPool(AnalyticsRequest request)
    {
        pool.Push(request);
    }

    void addGeneralParameters(JSONObject jc)
    {
        jc.Add("GameUserID", PlayerProfile.getInstance().UserID);
        jc.Add("xpLevel", XP.CurrentXP);
        jc.Add("coins", XP.Coins);
        jc.Add("gems", XP.Gems);
        jc.Add("avatar", (int)Game.GameData.AvtarID);
        jc.Add("language", Assets.SimpleLocalization.LocalizationManager.Language);
        jc.Add("platform", Application.platform.ToString());
        jc.Add("version", Application.version);
    }

    /// <summary>
    /// Called once the welcome answer gave the game's profile: when the next scene has read the save
    /// (the server's copy may come meanwhile), the analytics profile is updated with its values, or
    /// created first when this player has none yet.
    /// </summary>
    public void startAnalytics()
    {
        SceneManager.sceneLoaded += startWithSave;
    }

    void startWithSave(Scene scene, LoadSceneMode mode)
    {
        SceneManager.sceneLoaded -= startWithSave;
        Game.GameData save = Game.GameData.Instance;
        gotRequiredInfo = true;
        if (gameAliveUserID == -1)
        {
            addHttpRequest(ANALYTICS_STATE.CREATE_ANALYTICS_PROFILE, new JSONObject());
        }
        else
        {
            addHttpRequest(ANALYTICS_STATE.UPDATE_OR_GET_ANALYTICS_PROFILE, new JSONObject());
        }
    }

    void fireEvent(string eventName, JSONObject parameters = null)
    {
        if (!isStarted)
        {
            return;
        }
        JSONObject jc = new JSONObject();
        jc.Add("event", eventName);
        jc.Add("params", parameters != null ? parameters : new JSONObject());
        addHttpRequest(ANALYTICS_STATE.FIRE_EVENT, jc);
    }

    void updateGeneralParameter(string key, JSONNode value)
    {
        if (!isStarted)
        {
            return;
        }
        JSONObject jc = new JSONObject();
        jc.Add(key, value);
        addHttpRequest(ANALYTICS_STATE.UPDATE_GENERAL_PARAMETERS, jc);
    }

    static JSONObject param(string key, JSONNode value)
    {
        JSONObject jc = new JSONObject();
        jc.Add(key, value);
        return jc;
    }

    /// <summary>
    /// The first launch: the analytics profile is made (or the launch reported when it exists).
    /// </summary>
    public void AppOpened()
    {
        if (gameAliveUserID == -1)
        {
            addHttpRequest(ANALYTICS_STATE.CREATE_ANALYTICS_PROFILE, new JSONObject());
        }
        else
        {
            fireEvent("App_Opened");
        }
    }

    public void AvatarSelected(string avatar)
    {
        updateGeneralParameter("avatar", avatar);
    }

    public void GameLanguageSelected(string language)
    {
        updateGeneralParameter("language", language);
    }

    /// <summary>
    /// Coins or gems earned (currency is Coins_Key or Gems_Key), and where from.
    /// </summary>
    public void logSourceEvent(string currency, float amount, string source)
    {
        JSONObject jc = new JSONObject();
        jc.Add("currency", currency);
        jc.Add("amount", amount);
        jc.Add("source", source);
        fireEvent("Source", jc);
    }

    /// <summary>
    /// Coins or gems spent, and on what.
    /// </summary>
    public void logSinkEvent(string currency, float amount, string sink)
    {
        JSONObject jc = new JSONObject();
        jc.Add("currency", currency);
        jc.Add("amount", amount);
        jc.Add("sink", sink);
        fireEvent("Sink", jc);
    }

    public void FTUE_Step_Analytics(int step, string stepName)
    {
        JSONObject jc = new JSONObject();
        jc.Add("step", step);
        jc.Add("name", stepName);
        fireEvent("FTUE_Step", jc);
    }

    public void AchivementClaimed(string achivementId, int targetIndex)
    {
        JSONObject jc = new JSONObject();
        jc.Add("achivement", achivementId);
        jc.Add("targetIndex", targetIndex);
        fireEvent("Achivement_Claimed", jc);
    }

    public void SaleCreated()
    {
        fireEvent("Sale_Created");
    }

    public void SaleDeleted()
    {
        fireEvent("Sale_Deleted");
    }

    public void SaleSlotIncremeneted()
    {
        fireEvent("Sale_Slot_Incremented", param("slots", PlayerProfile.getInstance().SaleSlots.Count));
    }

    public void TreeCut()
    {
        fireEvent("Tree_Cut");
    }

    public void SpinWheelClicked(string spinType)
    {
        fireEvent("Spin_Wheel_Clicked", param("type", spinType));
    }

    public void SpinWheelUsed(string rewardType, int rewardQty)
    {
        JSONObject jc = new JSONObject();
        jc.Add("reward", rewardType);
        jc.Add("qty", rewardQty);
        fireEvent("Spin_Wheel_Used", jc);
    }

    public void AppShared()
    {
        fireEvent("App_Shared");
    }

    public void CashierHired(string duration)
    {
        fireEvent("Cashier_Hired", param("duration", duration));
    }

    public void SellerDealBaught(string dealId, string paidWith)
    {
        JSONObject jc = new JSONObject();
        jc.Add("deal", dealId);
        jc.Add("paidWith", paidWith);
        fireEvent("Seller_Deal_Bought", jc);
    }

    public void ShipmentPurchased(int packageId)
    {
        fireEvent(event_ShipmentPurchased, param("package", packageId));
    }

    public void ShipmentPurchasedUpdated(int packageId, int times, int barnItems)
    {
        JSONObject jc = new JSONObject();
        jc.Add("package", packageId);
        jc.Add("times", times);
        jc.Add("barnItems", barnItems);
        fireEvent("Shipment_Purchased_Updated", jc);
    }

    public void MapDemandSupplied(ActualDemand demand, int xp, int coins)
    {
        JSONObject jc = new JSONObject();
        jc.Add("xp", xp);
        jc.Add("coins", coins);
        jc.Add("items", demand != null ? demand.order.Count : 1);
        fireEvent("Map_Demand_Supplied", jc);
    }

    public void TruckPurchased()
    {
        fireEvent("Truck_Purchased");
    }

    public void AxePurchased(int qty)
    {
        fireEvent("Axe_Purchased", param("qty", qty));
    }

    public void WoodenBlockPurchased(int qty)
    {
        fireEvent("Wooden_Block_Purchased", param("qty", qty));
    }

    public void ItemsPurchased(int gems)
    {
        fireEvent("Items_Purchased", param("gems", gems));
    }

    public void InValidIap()
    {
        fireEvent("Invalid_IAP");
    }

    public void FirstPurchase(string purchaseId)
    {
        JSONObject jc = new JSONObject();
        jc.Add("purchase", purchaseId);
        jc.Add("xpLevel", XP.CurrentXP);
        fireEvent("First_Purchase", jc);
    }

    public void logGemsPurchasedEvent(string purchaseId, int salePercent, float price)
    {
        JSONObject jc = new JSONObject();
        jc.Add("purchase", purchaseId);
        jc.Add("salePercent", salePercent);
        jc.Add("price", price);
        fireEvent("Gems_Purchased", jc);
    }

    public void logCoinsPurchasedEvent(string purchaseId, int salePercent, float price)
    {
        JSONObject jc = new JSONObject();
        jc.Add("purchase", purchaseId);
        jc.Add("salePercent", salePercent);
        jc.Add("price", price);
        fireEvent("Coins_Purchased", jc);
    }

    public void InterestialAdShown()
    {
        fireEvent("Interstitial_Ad_Shown");
    }

    public void VideoAdsShown()
    {
        fireEvent("Video_Ad_Shown");
    }

    public void VideoAdsClickeGems()
    {
        fireEvent("Video_Ad_Clicked", param("reward", Gems_Key));
    }

    public void VideoAdsClickeCoins()
    {
        fireEvent("Video_Ad_Clicked", param("reward", Coins_Key));
    }

    public void logIngameCompletedEvent()
    {
        JSONObject jc = new JSONObject();
        jc.Add("xpLevel", XP.CurrentXP);
        jc.Add("coins", ObjectiveHandler.totalCoinsEarned);
        fireEvent("Ingame_Completed", jc);
    }

    public void logRedGiftBoxPurchased()
    {
        fireEvent(event_Red_Gift_Box_Purchased);
    }

    /// <summary>
    /// A level reached, as an event.
    /// </summary>
    public void logXpRechedEvent()
    {
        fireEvent("XP_Reached", param("xpLevel", XP.CurrentXP));
    }

    /// <summary>
    /// A level reached, in the profile's general parameters.
    /// </summary>
    public void logXpRechedEvent2()
    {
        updateGeneralParameter("xpLevel", XP.CurrentXP);
    }
}

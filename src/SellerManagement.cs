/*
 * Keeps one persisted seller state that creates timed discount sales and rotating gift deals.
 * getInstance loads it from a binary file, or builds a new one, then starts a new session and
 * schedules a Job that fires every 3,000 ms. Each jobCompleted runs GenerateActualDeal, then
 * GenerateActualSale, then schedules the next Job. Deals get their gift contents from
 * getActualDealForDeal_Type, which edits the shared consumedProductsForFeatureDeal list so
 * surprise deals avoid repeating products. Once a deal is generated in a session, no new sale is
 * created until the next newSession. setJson and getJson exchange the same state as JSON.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SellerManagement : JobCallbacks
{
    /// <summary>
    /// GenerateActualDeal sets these to true when it moves the camera to the seller: the first flag
    /// on the very first deal, the second on later deals. Nothing in this class sets them back to
    /// false.
    /// </summary>
    static public bool isShowingSellerHelp = false;
    static public bool isShowingAfterSellerHelp = false;
    static public bool opneCurrentDeal = false;

    /// <summary>
    /// Discount values passed to the Sale constructor. resetDiscounts can overwrite them. The
    /// level-3 value is reused by the level-4 first sale, the weekend sale and the sales for levels
    /// above 17.
    /// </summary>
    public static int SALE_DISCOUNT_LEVEL_3 = 20;
    public static int SALE_DISCOUNT_LEVEL_7 = 30;
    public static int SALE_DISCOUNT_LEVEL_17 = 35;

    public static int shortDeal_Xp = 25;
    public static int longDeal_Xp = 50;

    /// <summary>
    /// Milliseconds, computed in int arithmetic before widening to long. 2*60*60*1000 is 7,200,000.
    /// The job interval is 3,000. The two-day value is 172,800,000, which is still below the int
    /// maximum, so nothing overflows.
    /// </summary>
    public static long TIME_FOR_LAST_PURCHSE_SALE = 2 * 60 * 60 * 1000; // 2 hours.
    public static long TIME_FOR_DEAl_GENERATION = 3*1000;
    public static long TIME_FOR_2DAYS_CHECK = 2 *24* 60 * 60 * 1000;

    /// <summary>
    /// Lazily created singleton. It is filled only by loadData and cleared only by setNull.
    /// </summary>
    static SellerManagement instance;

    // Variables need to be saved.
    bool sellerHelpShown;
    bool hasDoneIap;
    bool sellerHelpAlreadyActivated;
    bool redGiftBoxHelpAlreadyActivated;

    /// <summary>
    /// Pre-incremented before each Deal is built, so the first deal gets id 1 and ids never repeat
    /// within the saved state.
    /// </summary>
    long dealIDGenerator;
    /// <summary>
    /// Bumped by newSession on every load. It is passed into each Deal so a deal knows which
    /// session created it.
    /// </summary>
    public long currentSessionID;
    /// <summary>
    /// Position in the four-step deal rotation used for levels other than 6, 7 and 13. It always
    /// stays in 0..3.
    /// </summary>
    int loopDealGenerationIndex;
    /// <summary>
    /// Passed as the isLong argument of getActualDealForDeal_Type. It is flipped only for deals
    /// generated at level 6.
    /// </summary>
    bool isShortDeal;

    /// <summary>
    /// Pending timer that calls jobCompleted back. It is replaced after every run, so one Job is in
    /// flight at a time.
    /// </summary>
    [SerializeField]
    Job job;

    [SerializeField]
    public Sale currentSale;

    /// <summary>
    /// Both are wall-clock milliseconds taken from Util.getCurrentMillis.
    /// </summary>
    long lastIapDoneTiming;
    long lastSaleGeneratedTime;

    /// <summary>
    /// Minimum XP.CurrentXP before GenerateActualDeal does anything. At exactly this level, deals
    /// alternate between short and long surprise deals.
    /// </summary>
    public static int Seller_Unlocked_Level = 6;
    public static string CurrentfilePath = "SellerManagement.txt";

    /// <summary>
    /// One-shot guards for the level 4, 9 and 17 sales. Once set, those sales never repeat for this
    /// saved state.
    /// </summary>
    bool firstSaleGenerated = false;
    bool secondSaleGenerated = false;
    bool thirdSaleGenerated = false;
    /// <summary>
    /// Set to true whenever any sale is created. It is never cleared in this class.
    /// </summary>
    public static bool generatedSale;
    /// <summary>
    /// Set once a deal is generated and cleared by newSession. While it is true, GenerateActualSale
    /// creates no sale, so a deal and a new sale are never both created in one session.
    /// </summary>
    bool generateDealAtThisSession = false;

    /// <summary>
    /// Products already handed out by surprise deals, stored as PRODUCT_IDS.
    /// getActualDealForDeal_Type adds to it and resets it, and getJson/setJson carry it.
    /// </summary>
    [SerializeField]
    public List<PRODUCT_IDS> consumedProductsForFeatureDeal = new List<PRODUCT_IDS>();

    [SerializeField]
    public Deal currentDeal;

    /// <summary>
    /// Private so instances come only from loadData. Building one schedules the first 3,000 ms
    /// generation job right away.
    /// </summary>
    private SellerManagement()
    {
        job = new Job(Util.getCurrentMillis(), TIME_FOR_DEAl_GENERATION, this);
        JobController.getInstance().addJob(job);
    }

    /// <summary>
    /// Int32.TryParse writes 0 to its out argument on failure. A null or non-numeric string
    /// therefore sets that discount to 0 rather than keeping the previous value.
    /// </summary>
    public static void resetDiscounts(string saleLvl3, string saleLvl7, string saleLvl17)
    {
        Int32.TryParse(saleLvl3, out SellerManagement.SALE_DISCOUNT_LEVEL_3);
        Int32.TryParse(saleLvl7, out SellerManagement.SALE_DISCOUNT_LEVEL_7);
        Int32.TryParse(saleLvl17, out SellerManagement.SALE_DISCOUNT_LEVEL_17);
    }

    /// <summary>
    /// Only drops the cached reference. The next getInstance call reloads the state from the file.
    /// </summary>
    public static void setNull()
    {
        instance = null;
    }

    public bool SellerHelpShown
    {
        get { return sellerHelpShown; }
    }
    public long LastIapDoneTime
    {
        get { return lastIapDoneTiming; }
    }
    public long LastSaleGeneratedTime
    {
        get { return lastSaleGeneratedTime; }
    }
    public bool HasDoneIAp
    {
        get { return hasDoneIap; }
        set
        {
            hasDoneIap = value;
        }
    }
    /// <summary>
    /// Marks the player as a payer. Every sale branch except the level-4 one, and the one-time
    /// special offer swap in getActualDealForDeal_Type, are skipped once hasDoneIap is true.
    /// </summary>
    public void IapDone()
    {
        HasDoneIAp = true;
        lastIapDoneTiming = Util.getCurrentMillis();
    }

    /// <summary>
    /// Calls loadData each time, but loadData does work only while instance is null, so later calls
    /// just return the cached object.
    /// </summary>
    public static SellerManagement getInstance()
    {
        loadData();
        return instance;
    }

    /// <summary>
    /// Maps a deal type to its display price text. The two one-time types share the same string.
    /// Any type not listed falls through to the default string.
    /// </summary>
    public static string getDealPrice(Deal_Type type)
    {
        switch (type)
        {
            case Deal_Type.DEAL_SURPRISE: return "Cal";
            case Deal_Type.DEAL_SURPRISE_ONE_TIME: return "0.99$";
            case Deal_Type.DEAL_SPECIAL_OFFER_1: return "1.99$";
            case Deal_Type.DEAL_SPECIAL_OFFER_2: return "2.99$";
            case Deal_Type.DEAL_SPECIAL_OFFER_ONE_TIME: return "0.99$";
            default: return "cal";
        }
    }

    public void saveData()
    {
        // Bumps the profile's global data version before every write, so each save counts as a
        // change.
        PlayerProfile.getInstance().DataGlobalVersion++;
        Util.WriteToBinaryFile<SellerManagement>(AdsManager.FilePath + CurrentfilePath, this);
    }

    /// <summary>
    /// Callback from the scheduled Job. The deal is evaluated before the sale, so a deal generated
    /// in this tick sets generateDealAtThisSession and blocks the sale in the same tick. A fresh
    /// Job is queued each time, so generation keeps running every 3,000 ms.
    /// </summary>
    public bool jobCompleted()
    {
        this.GenerateActualDeal();
        this.GenerateActualSale();

        job = new Job(Util.getCurrentMillis(), TIME_FOR_DEAl_GENERATION, this);
        JobController.getInstance().addJob(job);
        return true;
    }

    /// <summary>
    /// Fields restored from the binary file include no live job in JobController, so the timer is
    /// restarted here.
    /// </summary>
    public void onAfterDeserilize()
    {
        job = new Job(Util.getCurrentMillis(), TIME_FOR_DEAl_GENERATION, this);
        JobController.getInstance().addJob(job);
    }

    /// <summary>
    /// A missing or unreadable file leaves ReadFromBinaryFile returning null, which leads to a
    /// brand-new state. Both paths start a new session. Only the loaded path saves right away; by
    /// then instance is already set, so the nested getInstance call does not recurse into loading.
    /// </summary>
    public static void loadData()
    {
        if (instance == null)
        {
            instance = Util.ReadFromBinaryFile<SellerManagement>(AdsManager.FilePath + CurrentfilePath);

            if (instance == null)
            {
                instance = new SellerManagement();
                instance.newSession();
            }
            else
            {
                instance.onAfterDeserilize();
                instance.newSession();

                getInstance().saveData();
            }
        }
    }

    /// <summary>
    /// Re-allows one sale decision per session and gives the session a new id. For example, with
    /// currentSessionID at 4 before the call, the next deals carry session 5.
    /// </summary>
    public void newSession()
    {
        generateDealAtThisSession = false;
        currentSessionID++;
    }

    /// <summary>
    /// True when there is no current sale or its remaining time has run out. It measures no two-day
    /// interval itself.
    /// </summary>
    public bool twodaysCheck()
    {
        if ((currentSale == null || (currentSale != null && currentSale.getRemainingTime() <= 0)))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Chooses at most one sale per call when there is no live sale, trying branches in order. For
    /// example, a non-paying player at level 10 on a weekend fails the level 4, 9 and 17 checks and
    /// gets a two-day SALE_WEEKEND at the level-3 discount. At level 20 on a weekday they get a
    /// SALE_DISCOUNT instead.
    /// </summary>
    public void GenerateActualSale()
    {
        if (XP.CurrentXP >= 4) {
            bool generate = false;
            // An expired sale is dropped even when no replacement ends up being created.
            if ((currentSale == null || twodaysCheck()))
            {
                currentSale = null;
                generate = true;
            }

            if (generate)
            {
                if (!generateDealAtThisSession)
                {
                    // The level-4 sale ignores HasDoneIAp and lasts 12*60*60*1000 = 43,200,000 ms,
                    // unlike the two-day sales below.
                    if (XP.CurrentXP == 4 && twodaysCheck() && !firstSaleGenerated)
                    {
                        lastSaleGeneratedTime = Util.getCurrentMillis();
                        currentSale = new Sale(Util.getCurrentMillis(), 12 * 60 * 60 * 1000, SALE_TYPE.SALE_DISCOUNT, SALE_DISCOUNT_LEVEL_3);
                        SellerManagement.generatedSale = true;
                        firstSaleGenerated = true;
                    }
                    else if (XP.CurrentXP == 9 && !SellerManagement.getInstance().HasDoneIAp && twodaysCheck() && !secondSaleGenerated)
                    {
                        SellerManagement.generatedSale = true;
                        lastSaleGeneratedTime = Util.getCurrentMillis();
                        currentSale = new Sale(Util.getCurrentMillis(), SellerManagement.getSaleSustainTime(SALE_TYPE.SALE_STRIP), SALE_TYPE.SALE_STRIP, SALE_DISCOUNT_LEVEL_7);
                        secondSaleGenerated = true;
                    }
                    else if (XP.CurrentXP == 17 && !SellerManagement.getInstance().HasDoneIAp && twodaysCheck() && !thirdSaleGenerated)
                    {
                        SellerManagement.generatedSale = true;
                        lastSaleGeneratedTime = Util.getCurrentMillis();
                        currentSale = new Sale(Util.getCurrentMillis(), SellerManagement.getSaleSustainTime(SALE_TYPE.SALE_STRIP), SALE_TYPE.SALE_STRIP, SALE_DISCOUNT_LEVEL_17);
                        thirdSaleGenerated = true;
                    }
                    else if (!SellerManagement.getInstance().HasDoneIAp && Util.isWeekend())
                    {
                        SellerManagement.generatedSale = true;
                        lastSaleGeneratedTime = Util.getCurrentMillis();
                        currentSale = new Sale(Util.getCurrentMillis(), SellerManagement.getSaleSustainTime(SALE_TYPE.SALE_WEEKEND), SALE_TYPE.SALE_WEEKEND, SALE_DISCOUNT_LEVEL_3);
                    }
                    else if (XP.CurrentXP > 17 && !SellerManagement.getInstance().HasDoneIAp && twodaysCheck())
                    {
                        SellerManagement.generatedSale = true;
                        lastSaleGeneratedTime = Util.getCurrentMillis();
                        currentSale = new Sale(Util.getCurrentMillis(), SellerManagement.getSaleSustainTime(SALE_TYPE.SALE_DISCOUNT), SALE_TYPE.SALE_DISCOUNT, SALE_DISCOUNT_LEVEL_3);
                    }

                    // Runs whenever the sale slot was empty and no deal was made this session,
                    // even if no branch created a sale.
                    SaleUIManager.ActualUiUpdate();
                }
            }
        }
    }

    /**
   * To generate deal.
   * 
   * Mall should be shown. Allow generation when the player is idle.
   * Onwards it will generate underlying deals in a pattern.
   * 
   * Level 6 onwards.
   * Lvl 13 (here once per player one time offer only applies)
   */
    public void GenerateActualDeal()
    {
        // Deals are considered only on the map scene, after loading, at or above the unlock level,
        // and while no popup, help, UI panel or ad-button hand is showing.
        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME)
            && XP.CurrentXP >= Seller_Unlocked_Level
            && LoadingGame.loadingComplete && !DavidPopupHandler.isActive
            && Singleton<FtueManager>.Instance.IsDavidHelpShown
            && !UIManager.isUIActive
            && !MapEngine.Instance.AdvertisementsBtnHandObject.activeSelf)
        {
            bool generate = false;
            // A new deal needs an empty slot or the current deal's own canGenerateNextDeal to
            // allow it. The UI check is repeated here.
            if ((currentDeal == null || (currentDeal != null && currentDeal.canGenerateNextDeal())) && !UIManager.isUIActive)
            {
                // Level 7 never gets a deal, so neither help nor camera movement happens there.
                if (XP.CurrentXP == 7)
                {
                    generate = false;
                }
                else
                {
                    generate = true;
                }


                if (generate)
                {
                    // The first deal shows the seller help once and forces the first surprise deal
                    // to be short. A lucky-wheel selection is cleared so the camera can focus on
                    // the seller.
                    if (!sellerHelpShown)
                    {
                        sellerHelpShown = true;
                        isShowingSellerHelp = true;
                        CameraController.moveCameraTouchEnabled = true;
                        isShortDeal = false;
                        if (CameraController.clickedItemView != null &&
                            CameraController.clickedItemView.FactoryType == FACTORY_TYPE.LUCKY_WHEEL)
                        {
                            CameraController.clickedItemView = null;
                        }
                        CameraController.moveCameraToDest(DealSeller.Instance.gameObject, true);
                    }
                    else
                    {
                        // Later deals focus the camera on the seller unless mall-upgrade help is
                        // showing. The deal is still generated when the camera does not move.
                        if (!MallUpgrader.isShowingHelp)
                        {
                            isShowingAfterSellerHelp = true;
                            if (CameraController.clickedItemView != null &&
                                CameraController.clickedItemView.FactoryType == FACTORY_TYPE.LUCKY_WHEEL)
                            {
                                CameraController.clickedItemView = null;
                            }
                            CameraController.moveCameraToDest(DealSeller.Instance.gameObject, true);
                        }
                    }
                }
            }

            if (generate)
            {
                generateDealAtThisSession = true;
                // At level 6 the player alternates surprise deal lengths. For example, the first
                // pass has isShortDeal false, which gives the short deal with 6 units per item,
                // and flips it to true, so the next deal is long.
                if (XP.CurrentXP == Seller_Unlocked_Level)
                {
                    ActualDeal actualDeal = SellerManagement.getActualDealForDeal_Type(Deal_Type.DEAL_SURPRISE,
                                                                                       this.consumedProductsForFeatureDeal, this.isShortDeal);
                    this.dealIDGenerator++;
                    currentDeal = new Deal(Util.getCurrentMillis(), actualDeal, actualDeal.type,
                            this.dealIDGenerator, this.currentSessionID, XP.CurrentXP);
                    isShortDeal = !isShortDeal;
                }
                else if (XP.CurrentXP == 13)
                {
                    ActualDeal actualDeal = SellerManagement.getActualDealForDeal_Type(Deal_Type.DEAL_SURPRISE_ONE_TIME,
                                                                                       this.consumedProductsForFeatureDeal);
                    this.dealIDGenerator++;
                    currentDeal = new Deal(Util.getCurrentMillis(), actualDeal, actualDeal.type,
                            this.dealIDGenerator, this.currentSessionID, XP.CurrentXP);
                }
                else
                {
                    // Rotation for other levels: surprise, special offer 1, surprise, special
                    // offer 2. Surprise deals here pass isShortDeal without flipping it, so they
                    // keep the last length chosen at level 6.
                    if (loopDealGenerationIndex == 0)
                    {
                        ActualDeal actualDeal = SellerManagement.getActualDealForDeal_Type(Deal_Type.DEAL_SURPRISE,
                                                                                           this.consumedProductsForFeatureDeal, this.isShortDeal);
                        this.dealIDGenerator++;
                        currentDeal = new Deal(Util.getCurrentMillis(), actualDeal, actualDeal.type,
                               this.dealIDGenerator, this.currentSessionID, XP.CurrentXP);
                    }
                    else if (loopDealGenerationIndex == 1)
                    {
                        ActualDeal actualDeal = SellerManagement.getActualDealForDeal_Type(Deal_Type.DEAL_SPECIAL_OFFER_1,
                                                                                           this.consumedProductsForFeatureDeal);
                        this.dealIDGenerator++;
                        currentDeal = new Deal(Util.getCurrentMillis(), actualDeal, actualDeal.type,
                               this.dealIDGenerator, this.currentSessionID, XP.CurrentXP);
                    }
                    else if (loopDealGenerationIndex == 2)
                    {
                        ActualDeal actualDeal = SellerManagement.getActualDealForDeal_Type(Deal_Type.DEAL_SURPRISE,
                                                                                           this.consumedProductsForFeatureDeal, this.isShortDeal);
                        this.dealIDGenerator++;
                        currentDeal = new Deal(Util.getCurrentMillis(), actualDeal, actualDeal.type,
                               this.dealIDGenerator, this.currentSessionID, XP.CurrentXP);
                    }
                    else if (loopDealGenerationIndex == 3)
                    {
                        ActualDeal actualDeal = SellerManagement.getActualDealForDeal_Type(Deal_Type.DEAL_SPECIAL_OFFER_2,
                                                                                           this.consumedProductsForFeatureDeal);
                        this.dealIDGenerator++;
                        currentDeal = new Deal(Util.getCurrentMillis(), actualDeal, actualDeal.type,
                               this.dealIDGenerator, this.currentSessionID, XP.CurrentXP);
                    }

                    // Wraps after four steps. For example, index 3 gives special offer 2, becomes
                    // 4, and resets to 0.
                    this.loopDealGenerationIndex++;
                    if (this.loopDealGenerationIndex > 3)
                    {
                        this.loopDealGenerationIndex = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns milliseconds: two days (172,800,000) for every listed type except the plain surprise
    /// deal, which returns -1 instead of a duration. Any unlisted type gets one day, 86,400,000.
    /// </summary>
    public static long getDealSustainTime(Deal_Type type)
    {
        switch (type)
        {
            case Deal_Type.DEAL_SURPRISE:
                return -1;
            case Deal_Type.DEAL_SURPRISE_ONE_TIME:
                return 2 * 24 * 60 * 60 * 1000;
            case Deal_Type.DEAL_SPECIAL_OFFER_1:
                return 2 * 24 * 60 * 60 * 1000;
            case Deal_Type.DEAL_SPECIAL_OFFER_2:
                return 2 * 24 * 60 * 60 * 1000;
            case Deal_Type.DEAL_SPECIAL_OFFER_ONE_TIME:
                return 2 * 24 * 60 * 60 * 1000;
            default:
                return 1 * 24 * 60 * 60 * 1000;
        }
    }

    /// <summary>
    /// All three sale types last two days. Only an unlisted type falls through to one day.
    /// </summary>
    public static long getSaleSustainTime(SALE_TYPE type)
    {
        switch (type)
        {
            case SALE_TYPE.SALE_DISCOUNT:
                return 2 * 24 * 60 * 60 * 1000;
            case SALE_TYPE.SALE_STRIP:
                return 2 * 24 * 60 * 60 * 1000;
            case SALE_TYPE.SALE_WEEKEND:
                return 2 * 24 * 60 * 60 * 1000;
        }
        return 1 * 24 * 60 * 60 * 1000;
    }

    public static int getShortDealItemCount()
    {
        return 6;
    }

    /// <summary>
    /// The PlayerPrefs key makes the 8 a once-per-device value. This is called for each gifted
    /// product, so in the very first long deal the first item gets 8 units and the remaining items
    /// get 12.
    /// </summary>
    public static int getLongDealItemCount()
    {
        int firstDeal = PlayerPrefs.GetInt("firstLongDeal", 0);
        if (firstDeal == 0)
        {
            firstDeal++;
            PlayerPrefs.SetInt("firstLongDeal", firstDeal);
            PlayerPrefs.Save();
            return 8;
        }
        return 12;
    }

    /// <summary>
    /// Builds the contents of a deal. The consumed list is the caller's own list and is changed in
    /// place. isLong picks the long surprise variant only when the type is DEAL_SURPRISE.
    /// </summary>
    public static ActualDeal getActualDealForDeal_Type(Deal_Type type, List<PRODUCT_IDS> consumedProductsForFeatureDeal, bool isLong = false)
    {
        ActualDeal actualDeal = new ActualDeal();
        if (type == Deal_Type.DEAL_SURPRISE)
        {
            // Can be short deal or long deal.
            if (isLong == false)
            {
                actualDeal.considerSessionForSustain = false;
                actualDeal.dealmode = Deal_Mode.Repeating;
                actualDeal.reapeatType = RepeatingDealType.deal_short;
                actualDeal.type = type;
                actualDeal.dealSustainTime = SellerManagement.getDealSustainTime(type);
                actualDeal.dealItemsToGift = new List<DealItem>();


                // Up to 4 products are taken first from future-unlocking products not yet
                // consumed. Each pick is recorded as consumed so later surprise deals skip it.
                List<ProductInfo> products = Inventory.Instance.getFutureUnlockingProducts();
                List<ProductInfo> productsToGift = new List<ProductInfo>();
                int count = 4;
                for (int i = 0; i < products.Count; i++)
                {
                    if (!consumedProductsForFeatureDeal.Contains((PRODUCT_IDS)products[i].Id))
                    {
                        consumedProductsForFeatureDeal.Add((PRODUCT_IDS)products[i].Id);
                        productsToGift.Add(new ProductInfo(products[i].Id, getShortDealItemCount(), products[i].Name));

                        if (productsToGift.Count >= count)
                        {
                            break;
                        }
                    }
                }
                // When fewer than 4 are found, the consumed history is replaced by just this
                // deal's picks and the rest are filled from all products. For example, picking A
                // and B out of future products leaves the list as A, B, then two more from the
                // full list, such as C and D. If every product is already picked, the deal holds
                // fewer than 4 items.
                if (productsToGift.Count < 4)
                {
                    consumedProductsForFeatureDeal.Clear();
                    for (int i = 0; i < productsToGift.Count; i++)
                    {
                        consumedProductsForFeatureDeal.Add((PRODUCT_IDS)productsToGift[i].Id);
                    }

                    products = Inventory.Instance.getAllProducts();
                    for (int i = 0; i < products.Count; i++)
                    {
                        if (!consumedProductsForFeatureDeal.Contains((PRODUCT_IDS)products[i].Id))
                        {
                            consumedProductsForFeatureDeal.Add((PRODUCT_IDS)products[i].Id);
                            productsToGift.Add(new ProductInfo(products[i].Id, getShortDealItemCount(), products[i].Name));

                            if (productsToGift.Count >= count)
                            {
                                break;
                            }
                        }
                    }
                }

                for (int i = 0; i < productsToGift.Count; i++)
                {
                    actualDeal.dealItemsToGift.Add(new DealItem(productsToGift[i].Id, DealItemType.Item_Product, productsToGift[i].Qty));
                }
            }
            else
            {
                // Same selection as the short branch, but quantities come from
                // getLongDealItemCount.
                actualDeal.considerSessionForSustain = false;
                actualDeal.dealmode = Deal_Mode.Repeating;
                actualDeal.reapeatType = RepeatingDealType.dealLong;
                actualDeal.type = type;
                actualDeal.dealSustainTime = SellerManagement.getDealSustainTime(type);
                actualDeal.dealItemsToGift = new List<DealItem>();

                List<ProductInfo> products = Inventory.Instance.getFutureUnlockingProducts();
                List<ProductInfo> productsToGift = new List<ProductInfo>();
                int count = 4;
                for (int i = 0; i < products.Count; i++)
                {
                    if (!consumedProductsForFeatureDeal.Contains((PRODUCT_IDS)products[i].Id))
                    {
                        consumedProductsForFeatureDeal.Add((PRODUCT_IDS)products[i].Id);
                        productsToGift.Add(new ProductInfo(products[i].Id, getLongDealItemCount(), products[i].Name));

                        if (productsToGift.Count >= count)
                        {
                            break;
                        }
                    }
                }

                if (productsToGift.Count < 4)
                {
                    consumedProductsForFeatureDeal.Clear();
                    for (int i = 0; i < productsToGift.Count; i++)
                    {
                        consumedProductsForFeatureDeal.Add((PRODUCT_IDS)productsToGift[i].Id);
                    }

                    products = Inventory.Instance.getAllProducts();
                    for (int i = 0; i < products.Count; i++)
                    {
                        if (!consumedProductsForFeatureDeal.Contains((PRODUCT_IDS)products[i].Id))
                        {
                            consumedProductsForFeatureDeal.Add((PRODUCT_IDS)products[i].Id);
                            productsToGift.Add(new ProductInfo(products[i].Id, getLongDealItemCount(), products[i].Name));

                            if (productsToGift.Count >= count)
                            {
                                break;
                            }
                        }
                    }
                }

                for (int i = 0; i < productsToGift.Count; i++)
                {
                    actualDeal.dealItemsToGift.Add(new DealItem(productsToGift[i].Id, DealItemType.Item_Product, productsToGift[i].Qty));
                }
            }
        }
        else if (type == Deal_Type.DEAL_SURPRISE_ONE_TIME)
        {
            // Fixed bundle: 5 envelope collectors, 2 paper boxes, 25 gems and 100 coins. Gems and
            // coins use -1 as their item id because they are currencies, not products.
            actualDeal.considerSessionForSustain = true;
            actualDeal.dealmode = Deal_Mode.One_Time;
            actualDeal.reapeatType = RepeatingDealType.dealLong;
            actualDeal.type = type;
            actualDeal.dealSustainTime = SellerManagement.getDealSustainTime(type);
            actualDeal.dealItemsToGift = new List<DealItem>();
            actualDeal.dealItemsToGift.Add(new DealItem((int)PRODUCT_IDS.ENVELOPE_COLLECTTOR, DealItemType.Item_Product, 5));
            actualDeal.dealItemsToGift.Add(new DealItem((int)PRODUCT_IDS.BUILDING_PAPER_BOX, DealItemType.Item_Product, 2));
            actualDeal.dealItemsToGift.Add(new DealItem(-1, DealItemType.Item_gems, 25));
            actualDeal.dealItemsToGift.Add(new DealItem(-1, DealItemType.Item_coins, 100));
        }
        else if (type == Deal_Type.DEAL_SPECIAL_OFFER_1)
        {
            // A non-paying player at level 13 or above gets the one-time special offer instead.
            // The returned deal then carries DEAL_SPECIAL_OFFER_ONE_TIME as its type, and the Deal
            // built from it uses that type.
            if (SellerManagement.getInstance().HasDoneIAp == false && XP.CurrentXP >= 13)
            {
                // here once per player one time offer only applies.
                actualDeal = SellerManagement.getActualDealForDeal_Type(Deal_Type.DEAL_SPECIAL_OFFER_ONE_TIME, consumedProductsForFeatureDeal);
            }
            else
            {
                actualDeal.considerSessionForSustain = true;
                actualDeal.dealmode = Deal_Mode.Repeating;
                actualDeal.reapeatType = RepeatingDealType.dealLong;
                actualDeal.type = type;
                actualDeal.dealSustainTime = SellerManagement.getDealSustainTime(type);
                actualDeal.dealItemsToGift = new List<DealItem>();
                actualDeal.dealItemsToGift.Add(new DealItem((int)PRODUCT_IDS.ENVELOPE_COLLECTTOR, DealItemType.Item_Product, 4));
                actualDeal.dealItemsToGift.Add(new DealItem((int)PRODUCT_IDS.BUILDING_PAPER_BOX, DealItemType.Item_Product, 2));
                actualDeal.dealItemsToGift.Add(new DealItem(-1, DealItemType.Item_gems, 25));
                actualDeal.dealItemsToGift.Add(new DealItem(-1, DealItemType.Item_coins, 200));
            }
        }
        else if (type == Deal_Type.DEAL_SPECIAL_OFFER_2)
        {
            if (SellerManagement.getInstance().HasDoneIAp == false && XP.CurrentXP >= 13)
            {
                // here once per player one time offer only applies.
                actualDeal = SellerManagement.getActualDealForDeal_Type(Deal_Type.DEAL_SPECIAL_OFFER_ONE_TIME, consumedProductsForFeatureDeal);
            }
            else
            {
                actualDeal.considerSessionForSustain = true;
                actualDeal.dealmode = Deal_Mode.Repeating;
                actualDeal.reapeatType = RepeatingDealType.dealLong;
                actualDeal.type = type;
                actualDeal.dealSustainTime = SellerManagement.getDealSustainTime(type);
                actualDeal.dealItemsToGift = new List<DealItem>();
                actualDeal.dealItemsToGift.Add(new DealItem((int)PRODUCT_IDS.ENVELOPE_COLLECTTOR, DealItemType.Item_Product, 6));
                actualDeal.dealItemsToGift.Add(new DealItem((int)PRODUCT_IDS.BUILDING_PAPER_BOX, DealItemType.Item_Product, 3));
                actualDeal.dealItemsToGift.Add(new DealItem(-1, DealItemType.Item_gems, 50));
                actualDeal.dealItemsToGift.Add(new DealItem(-1, DealItemType.Item_coins, 250));
            }
        }
        else if (type == Deal_Type.DEAL_SPECIAL_OFFER_ONE_TIME)
        {
            // Currency-only bundle of 60 gems and 500 coins. Any type not handled by this method
            // returns the new ActualDeal with nothing set.
            actualDeal.considerSessionForSustain = true;
            actualDeal.dealmode = Deal_Mode.One_Time;
            actualDeal.reapeatType = RepeatingDealType.dealLong;
            actualDeal.type = type;
            actualDeal.dealSustainTime = SellerManagement.getDealSustainTime(type);
            actualDeal.dealItemsToGift = new List<DealItem>();
            actualDeal.dealItemsToGift.Add(new DealItem(-1, DealItemType.Item_gems, 60));
            actualDeal.dealItemsToGift.Add(new DealItem(-1, DealItemType.Item_coins, 500));
        }

        return actualDeal;
    }

    //Reset Instance for new user
    public void reset() {
        // Clears the saved progress fields and the deal, sale and consumed history. The job
        // reference is dropped here but no new job is scheduled.
        sellerHelpShown = false;
        hasDoneIap = false;
        sellerHelpAlreadyActivated = false;
        redGiftBoxHelpAlreadyActivated = false;
        
        dealIDGenerator = 0;
        currentSessionID = 0;
        loopDealGenerationIndex = 0;
        isShortDeal = false;

        lastIapDoneTiming = 0;
        lastSaleGeneratedTime = 0;

        firstSaleGenerated = false;
        secondSaleGenerated = false;
        thirdSaleGenerated = false;

        job = null;
        currentDeal = null;
        currentSale = null;
        consumedProductsForFeatureDeal.Clear();
    }
    /// <summary>
    /// Loads every saved field from JSON and then writes the file through saveData. The "job" key
    /// that getJson writes is not read; a fresh 3,000 ms job bound to the static instance is queued
    /// instead, in addition to any job already pending.
    /// </summary>
    public void setJson(string jsonString)
    {
        SimpleJSON.JSONNode _sellerManagementJson = SimpleJSON.JSONNode.Parse(jsonString);

        sellerHelpShown = _sellerManagementJson["sellerHelpShown"].AsBool;
        hasDoneIap = _sellerManagementJson["hasDoneIap"].AsBool;
        sellerHelpAlreadyActivated = _sellerManagementJson["sellerHelpAlreadyActivated"].AsBool;
        redGiftBoxHelpAlreadyActivated = _sellerManagementJson["redGiftBoxHelpAlreadyActivated"].AsBool;

        dealIDGenerator = _sellerManagementJson["dealIDGenerator"].AsLong;
        currentSessionID = _sellerManagementJson["currentSessionID"].AsLong;
        loopDealGenerationIndex = _sellerManagementJson["loopDealGenerationIndex"].AsInt;
        isShortDeal = _sellerManagementJson["isShortDeal"].AsBool;

        lastIapDoneTiming = _sellerManagementJson["lastIapDoneTiming"].AsLong;
        lastSaleGeneratedTime = _sellerManagementJson["lastSaleGeneratedTime"].AsLong;

        firstSaleGenerated = _sellerManagementJson["firstSaleGenerated"].AsBool;
        secondSaleGenerated = _sellerManagementJson["secondSaleGenerated"].AsBool;
        thirdSaleGenerated = _sellerManagementJson["thirdSaleGenerated"].AsBool;

        job = new Job(Util.getCurrentMillis(), TIME_FOR_DEAl_GENERATION, instance);
        JobController.getInstance().addJob(job);


        SimpleJSON.JSONNode _deal = _sellerManagementJson["currentDeal"];
        currentDeal = null;
        // The deal and the sale are rebuilt only when their key gives a node with non-empty text.
        // Otherwise they stay null.
        if (_deal != null && _deal.ToString().Length > 0)
        {
            currentDeal = new Deal();
            currentDeal.setJosn(_deal.ToString());
        }

        _deal = _sellerManagementJson["currentSale"];
        currentSale = null;
        if (_deal != null && _deal.ToString().Length > 0)
        {
            currentSale = new Sale();
            currentSale.setJosn(_deal.ToString());
        }

        SimpleJSON.JSONArray _productsListForConsumedProduct = _sellerManagementJson["consumedProductsForFeatureDeal"].AsArray;
        if (_productsListForConsumedProduct != null)
        {
            consumedProductsForFeatureDeal.Clear();
            for (int i = 0; i < _productsListForConsumedProduct.Count; i++)
            {
                consumedProductsForFeatureDeal.Add((PRODUCT_IDS)_productsListForConsumedProduct[i].AsInt);
            }
        }

        saveData();
    }
    /// <summary>
    /// Writes the same keys setJson reads, plus "job". The job, deal, sale and consumed list are
    /// added only when they are non-null. generateDealAtThisSession and the static discount values
    /// are not included.
    /// </summary>
    public SimpleJSON.JSONObject getJson()
    {
        SimpleJSON.JSONObject _sellerManagementJson = new SimpleJSON.JSONObject();

        _sellerManagementJson.Add("sellerHelpShown", new SimpleJSON.JSONBool(sellerHelpShown));
        _sellerManagementJson.Add("hasDoneIap", new SimpleJSON.JSONBool(hasDoneIap));
        _sellerManagementJson.Add("sellerHelpAlreadyActivated", new SimpleJSON.JSONBool(sellerHelpAlreadyActivated));
        _sellerManagementJson.Add("redGiftBoxHelpAlreadyActivated", new SimpleJSON.JSONBool(redGiftBoxHelpAlreadyActivated));

        _sellerManagementJson.Add("dealIDGenerator", new SimpleJSON.JSONNumber(dealIDGenerator));
        _sellerManagementJson.Add("currentSessionID", new SimpleJSON.JSONNumber(currentSessionID));
        _sellerManagementJson.Add("loopDealGenerationIndex", new SimpleJSON.JSONNumber(loopDealGenerationIndex));
        _sellerManagementJson.Add("isShortDeal", new SimpleJSON.JSONBool(isShortDeal));

        _sellerManagementJson.Add("lastIapDoneTiming", new SimpleJSON.JSONNumber(lastIapDoneTiming));
        _sellerManagementJson.Add("lastSaleGeneratedTime", new SimpleJSON.JSONNumber(lastSaleGeneratedTime));

        _sellerManagementJson.Add("firstSaleGenerated", new SimpleJSON.JSONBool(firstSaleGenerated));
        _sellerManagementJson.Add("secondSaleGenerated", new SimpleJSON.JSONBool(secondSaleGenerated));
        _sellerManagementJson.Add("thirdSaleGenerated", new SimpleJSON.JSONBool(thirdSaleGenerated));

        if (job != null)
        {
            _sellerManagementJson.Add("job", job.getJson());
        }

        if (currentDeal != null)
        {
            _sellerManagementJson.Add("currentDeal", currentDeal.getJsonObject());
        }
        if (currentSale != null)
        {
            _sellerManagementJson.Add("currentSale", currentSale.getJsonObject());
        }

        if (consumedProductsForFeatureDeal != null)
        {
            SimpleJSON.JSONArray _productsListForConsumedProduct = new SimpleJSON.JSONArray();

            // Enum values are written as their int codes, which setJson casts back to PRODUCT_IDS.
            for (int i = 0; i < consumedProductsForFeatureDeal.Count; i++)
            {
                _productsListForConsumedProduct.Add(new SimpleJSON.JSONNumber((int)consumedProductsForFeatureDeal[i]));
            }

            _sellerManagementJson.Add("consumedProductsForFeatureDeal", _productsListForConsumedProduct);
        }

        return _sellerManagementJson;
    }
}

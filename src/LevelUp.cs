/*
 * When the level-up popup is enabled, it gathers everything the new level grants into a list of
 * ItemUnlcoked entries and builds one UI card per entry under itemParent. It also credits gift
 * currency and products, and queues server sync requests and analytics. Entries come from the XP
 * table (customers, shelves), from GiftManager (booster, gifts) and from calculateItemsUnlocked
 * (factories, decoratives, new products). closeLevelUpPopup restores the scene UI, adds quantities
 * for new products and may open daily rewards. The GiftCoins and GiftGems coroutines credit
 * currency, and they read the count fields that are set while the cards are built.
 */
using Assets.SimpleLocalization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelUp : MonoBehaviour
{
    public Text titleText, congratulationsText, levelText, titleLevelXPText;
    public Transform itemParent;
    private List<ItemUnlcoked> items;
    public GameObject CusotomerUnlocked, Shelfunlocked, FactoryUnlockItem, FenceUnlokced, otherUnlockItem;
    public Animator levelUpConfettiAnimator;
    public ScrollRect scrollrect;
    /// <summary>
    /// Amounts of the current coin and gem gifts, written in setData just before each coroutine
    /// starts and read by that coroutine.
    /// </summary>
    private int giftCoinsRecievedCount, giftGemsRecievedCount;

    /// <summary>
    /// Runs each time the popup is activated, so the entry list and cards are rebuilt for the level
    /// just reached; the XP profile update is queued after setData has finished.
    /// </summary>
    private void OnEnable()
    {
        Singleton<FtueManager>.Instance.AlreadyVisitedDecotratives = false;
        Singleton<FtueManager>.Instance.AlreadyVisitedFactories    = false;

        this.setData();
        UIManager.isUIActive = true;
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_XP_IN_PROFILE, null, null);
    }

    private void setData()
    {
        this.titleLevelXPText.text = XP.CurrentXP.ToString();
        this.giftCoinsRecievedCount = 0;
        this.giftGemsRecievedCount = 0;

        UIManager.isUIActive = true;

        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            if (UIManager.Instance.infoButton != null)
                UIManager.Instance.infoButton.SetActive(false);
        }
        else
        {
            GameOverScreen.Instance.enableLineParticles(false);
        }
        // Unity defers Destroy to the end of the frame, so the children stay in place while the
        // loop runs and indexing up to childCount reaches every card left from an earlier
        // level-up.
        try
        {
            for (int i = 0; i < this.itemParent.childCount; i++)
            {
                UnityEngine.Object.Destroy(this.itemParent.GetChild(i).gameObject);
            }
        }
        catch (UnityException e)
        {
            Debug.Log(e.Message);
        }

        this.titleText.text = SupermallConstants.Level_Up;
        this.congratulationsText.text = SupermallConstants.Congratulations;
        this.levelText.text = Util.AppendString(SupermallConstants.You_are_now_at_level, " ", XP.CurrentXP.ToString());

        this.titleText.font = Assets.SimpleLocalization.Localise.getFont();
        this.congratulationsText.font = Assets.SimpleLocalization.Localise.getFont();
        this.levelText.font = Assets.SimpleLocalization.Localise.getFont();

        this.items = new List<ItemUnlcoked>();

        // Customer and shelf entries come from the XP table row for the level just reached. A null
        // customer array adds nothing, and a shelf count of 0 adds no shelf card.
        XPSystemDetail mCurrentXPDetails = XP.Instance.GetXPDetails(XP.CurrentXP);

        if(mCurrentXPDetails.Customersunlocked != null)
        {
            for (int i = 0; i < mCurrentXPDetails.Customersunlocked.Length; i++)
            {
                items.Add(new ItemUnlcoked(ITEM_UNLOCK_TYPE.ITEM_TYPE_CUSTOMER_UNLOCKED, mCurrentXPDetails.Customersunlocked[i], 1, "Customer"));
            }
        }

        POWERUP_TYPE boosterToBeUnlocked = Singleton<GiftManager>.Instance.getBoosterUnlocked(XP.CurrentXP);

        if (boosterToBeUnlocked != POWERUP_TYPE.TYPE_NONE)
        {
            // The booster enum value travels as ItemId and is cast back to POWERUP_TYPE when its
            // icon is looked up.
            this.items.Add(new ItemUnlcoked(ITEM_UNLOCK_TYPE.ITEM_TYPE_BOOSTER, (int)boosterToBeUnlocked, 0, "Booster"));
        }

        if (mCurrentXPDetails.CountShelveUnlcoked != 0)
        {
            items.Add(new ItemUnlcoked(ITEM_UNLOCK_TYPE.ITEM_TYPE_SHELF_UNLCOOKED, mCurrentXPDetails.CountShelveUnlcoked, 1, "Shelf"));
        }

        // Coin and gem gifts carry -1 as ItemId because only the amount is used. Product gifts
        // carry the product's Id and Name so the icon can be found by name. Gift types other than
        // these three add no entry.
        GIFT gift = Singleton<GiftManager>.Instance.getGiftForXpLevel(XP.CurrentXP);

        for( int i = 0; i < gift.gifts.Count; i ++ )
        {
            if (gift.gifts[i].giftType == ITEM_UNLOCK_TYPE.ITEM_TYPE_GIFT_GEMS)
            {
                items.Add(new ItemUnlcoked(ITEM_UNLOCK_TYPE.ITEM_TYPE_GIFT_GEMS, -1, gift.gifts[i].giftAmount, "Gems"));
            }
            else if (gift.gifts[i].giftType == ITEM_UNLOCK_TYPE.ITEM_TYPE_GIFT_COINS)
            {
                items.Add(new ItemUnlcoked(ITEM_UNLOCK_TYPE.ITEM_TYPE_GIFT_COINS, -1, gift.gifts[i].giftAmount, "Coins"));
            }
            else if (gift.gifts[i].giftType == ITEM_UNLOCK_TYPE.ITEM_TYPE_GIFT_PRODUCT)
            {
                ProductInfo productInfo = Inventory.getProduct(gift.gifts[i].id);
                items.Add(new ItemUnlcoked(ITEM_UNLOCK_TYPE.ITEM_TYPE_GIFT_PRODUCT, productInfo.Id, gift.gifts[i].giftAmount, productInfo.Name));
            }
        }

        int NoOfShelfUnlocked = GameEngine.xpDetails.NoOfShlefForXp;

        // Factory, decorative and product entries are appended after the table and gift entries,
        // so their cards come later under itemParent.
        this.calculateItemsUnlocked();

        // The scroll view stays disabled while cards are being added; it is re-enabled with its
        // position set inside the loop.
        scrollrect.enabled = false;

        // For each entry, one prefab is instantiated under itemParent at unit scale and filled
        // through ItemUnlockedDetails.setData. The prefab depends on the type: fence,
        // factory-style, other, shelf or customer. Cards keep the list order.
        for( int i = 0; i < items.Count; i ++ )
        {
            ItemUnlcoked eachItem = items[i];

            switch (eachItem.Type)
            {
                case ITEM_UNLOCK_TYPE.ITEM_TYPE_Decorative:

                    // Fence-type decoratives use the FenceUnlokced prefab, which receives the id
                    // and no icon. All other decoratives get their icon on the factory-style card.
                    if (Util.isFenceType((Decorative_type)eachItem.ItemId, FACTORY_TYPE.DECORATIVE))
                    {
                        GameObject obj = (GameObject)GameObject.Instantiate(FenceUnlokced);
                        obj.transform.parent = itemParent;
                        obj.transform.localScale = new Vector3(1f, 1f, 1f);
                        obj.GetComponent<ItemUnlockedDetails>().setData(null, eachItem.CountUnlocked, eachItem.ItemId, true);
                    }
                    else
                    {
                        GameObject obj = (GameObject)GameObject.Instantiate(FactoryUnlockItem);
                        obj.transform.parent = itemParent;
                        obj.transform.localScale = new Vector3(1f, 1f, 1f);
                        obj.GetComponent<ItemUnlockedDetails>().setData(LoadAllAssets.GetDecorativeIcon((Decorative_type)eachItem.ItemId), eachItem.CountUnlocked, -1, false);
                    }
                    break;

                case ITEM_UNLOCK_TYPE.ITEM_TYPE_BOOSTER:

                    GameObject booster = (GameObject)GameObject.Instantiate(FactoryUnlockItem);
                    booster.transform.parent = itemParent;
                    booster.transform.localScale = new Vector3(1f, 1f, 1f);
                    booster.GetComponent<ItemUnlockedDetails>().setData(LoadAllAssets.getPowerIcon((POWERUP_TYPE)eachItem.ItemId), eachItem.CountUnlocked, -1, false);
                    break;

                case ITEM_UNLOCK_TYPE.ITEM_TYPE_FACTORY:

                    GameObject factoryUnlocked = (GameObject)GameObject.Instantiate(FactoryUnlockItem);
                    factoryUnlocked.transform.parent = itemParent;
                    factoryUnlocked.transform.localScale = new Vector3(1f, 1f, 1f);
                    factoryUnlocked.GetComponent<ItemUnlockedDetails>().setData(LoadAllAssets.GetFactoryIcon((FACTORY_TYPE)eachItem.ItemId), eachItem.CountUnlocked, -1, false);
                    break;

                case ITEM_UNLOCK_TYPE.ITEM_TYPE_PRODUCTS:

                    // Products whose names contain "Blade" or "Wodden_Blocks" get no card here.
                    // The rest look up their icon under the name with "_o" appended, so a product
                    // named Apple would use "Apple_o".
                    if(eachItem.ItemName.Contains("Blade") || eachItem.ItemName.Contains("Wodden_Blocks"))
                    {

                    }
                    else
                    {
                        GameObject productUnlocked = (GameObject)GameObject.Instantiate(otherUnlockItem);
                        productUnlocked.transform.parent = itemParent;
                        productUnlocked.transform.localScale = new Vector3(1f, 1f, 1f);

                        if (eachItem.ItemName.Contains("Blade") || eachItem.ItemName.Contains("Wodden_Blocks") )
                        {
                            productUnlocked.GetComponent<ItemUnlockedDetails>().setData(LoadAllAssets.GetProductIcon(eachItem.ItemName, true), eachItem.CountUnlocked, -1, false);
                        }
                        else
                        {
                            productUnlocked.GetComponent<ItemUnlockedDetails>().setData(LoadAllAssets.GetProductIconO((eachItem.ItemName + "_o")), eachItem.CountUnlocked, -1, false);
                        }
                    }
                    break;


                case ITEM_UNLOCK_TYPE.ITEM_TYPE_GIFT_GEMS:

                    GameObject giftGems = (GameObject)GameObject.Instantiate(otherUnlockItem);
                    giftGems.transform.parent = itemParent;
                    giftGems.transform.localScale = new Vector3(1f, 1f, 1f);
                    giftGems.GetComponent<ItemUnlockedDetails>().setData(LoadAllAssets.Gems, eachItem.CountUnlocked, -1, false);
                    // The field is set before StartCoroutine because a coroutine runs
                    // synchronously up to its first yield. GiftGems therefore credits this amount
                    // at once and shows the HUD effect a second later.
                    this.giftGemsRecievedCount = eachItem.CountUnlocked;
                    StartCoroutine("GiftGems", giftGems);
                    break;

                case ITEM_UNLOCK_TYPE.ITEM_TYPE_GIFT_COINS:
                    GameObject giftCoins = (GameObject)GameObject.Instantiate(otherUnlockItem);
                    giftCoins.transform.parent = itemParent;
                    giftCoins.transform.localScale = new Vector3(1f, 1f, 1f);
                    giftCoins.GetComponent<ItemUnlockedDetails>().setData(LoadAllAssets.Coins, eachItem.CountUnlocked, -1, false);
                    this.giftCoinsRecievedCount = eachItem.CountUnlocked;
                    StartCoroutine("GiftCoins", giftCoins);
                    break;


                case ITEM_UNLOCK_TYPE.ITEM_TYPE_GIFT_PRODUCT:

                    GameObject giftProduct = (GameObject)GameObject.Instantiate(otherUnlockItem);
                    giftProduct.transform.parent = itemParent;
                    giftProduct.transform.localScale = new Vector3(1f, 1f, 1f);
                    // Gift products are added to the inventory as soon as the card is built, with
                    // the gift amount as the quantity. Names containing "Blade" or "Wodden_Blocks"
                    // use GetProductIcon, and the others use the "_o" icon.
                    if (eachItem.ItemName.Contains("Blade") || eachItem.ItemName.Contains("Wodden_Blocks"))
                    {
                        giftProduct.GetComponent<ItemUnlockedDetails>().setData(LoadAllAssets.GetProductIcon(eachItem.ItemName, true), eachItem.CountUnlocked, -1, false);
                    }
                    else
                    {
                        giftProduct.GetComponent<ItemUnlockedDetails>().setData(LoadAllAssets.GetProductIconO(Util.AppendString(eachItem.ItemName, "_o")), eachItem.CountUnlocked, -1, false);
                    }
                    Inventory.AddProductUnitQtyOrganic((PRODUCT_IDS)eachItem.ItemId, eachItem.CountUnlocked);
                    break;

                case ITEM_UNLOCK_TYPE.ITEM_TYPE_SHELF_UNLCOOKED:

                    GameObject shelfUnlocked = (GameObject)GameObject.Instantiate(Shelfunlocked);
                    shelfUnlocked.transform.parent = itemParent;
                    shelfUnlocked.transform.localScale = new Vector3(1f, 1f, 1f);
                    shelfUnlocked.GetComponent<ItemUnlockedDetails>().setData(null, eachItem.CountUnlocked, -1, false);
                    break;

                case ITEM_UNLOCK_TYPE.ITEM_TYPE_CUSTOMER_UNLOCKED:

                    GameObject customerUnlocked = (GameObject)GameObject.Instantiate(CusotomerUnlocked);
                    customerUnlocked.transform.parent = itemParent;
                    customerUnlocked.transform.localScale = new Vector3(1f, 1f, 1f);
                    customerUnlocked.GetComponent<ItemUnlockedDetails>().setData(null, eachItem.CountUnlocked, eachItem.ItemId, false);
                    break;
            }

            // At XP level 4 the strip starts centred at 0.5; at any other level it starts at its
            // left edge, 0.
            if (XP.CurrentXP == 4)
            {
                scrollrect.horizontalNormalizedPosition = 0.5f;
                scrollrect.enabled = true;
            }
            else
            {
                scrollrect.horizontalNormalizedPosition = 0;
                scrollrect.enabled = true;
            }
        }

            // Outside the map scene, the game-over hand and dummy image are hidden. In the map
            // scene, the map's factory count is set to the sum of newly unlocked factories and
            // decoratives.
            if (!Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            GameOverScreen.Instance.mapHandObject.SetActive(false);
            GameOverScreen.Instance.dummyImage.gameObject.SetActive(false);
        }
        else
        {
            MapEngine.Instance.setFactoryCount(Factory.Instance.getNewUnlockedFacotryCount(true) + Decoratives.Instance.getNewUnlockedFacotryCount(true), false, -1);
        }

        ToDoHandler.getInstance().addTask(this.items);

        levelUpConfettiAnimator.SetInteger(SupermallConstants.State, UnityEngine.Random.Range(0, 1));
        // Stopping before playing restarts the cheer from the beginning if it is still playing.
        SoundManager.Stop(SOUND.LEVEL_UP_CHEEER);
        SoundManager.Play(SOUND.LEVEL_UP_CHEEER);

        if (XP.CurrentXP == 4)
        {
            scrollrect.horizontalNormalizedPosition = 0.5f;
            scrollrect.enabled = true;
        }
        else
        {
            scrollrect.horizontalNormalizedPosition = 0;
            scrollrect.enabled = true;
        }

        Singleton<CustomAnalytics>.Instance.logXpRechedEvent();
        Singleton<CustomAnalytics>.Instance.logXpRechedEvent2();

        // The play button stays disabled until closeLevelUpPopup re-enables it. The save request
        // and three leaderboard updates are queued as HTTP requests.
        UIManager.enablePlayButton(false);
        SaveShopScreen.inputFieldText = PlayerProfile.getInstance().UserID;
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null);
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_LEADER_BOARD_GLOBAL, null, null);
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_LEADER_BOARD_RICHEST, null, null);
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_LEADER_BOARD_MOST_LIKED, null, null);
    }

    /// <summary>
    /// Clears isUIActive only when no other page is showing, re-enables play and adds quantities
    /// for products that are new at this level. It then restores either the game-over screen (map
    /// hand shown, next button hidden) or the map UI, depending on the scene.
    /// </summary>
    public void closeLevelUpPopup()
    {
        if (UIManager.CurrentPage.Equals(UI_PAGES_ID.NONE))
        {
            UIManager.isUIActive = false;
        }

        UIManager.enablePlayButton(true);

        Inventory.Instance.AddQtyForNewProduct(XP.CurrentXP);

        if (!Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            GameOverScreen.Instance.setMapCount();
            GameOverScreen.Instance.handleButtons();
            GameOverScreen.Instance.NextDayHandObject.SetActive(false);
            GameOverScreen.Instance.mapHandObject.SetActive(true);
            GameOverScreen.Instance.NextButton.gameObject.SetActive(false);
            GameOverScreen.Instance.enableLineParticles(true);
        }
        else
        {
            Singleton<MallUpgrader>.Instance.UpdateUi();
            MapEngine.Instance.handleAdvertisementButton();
            MapEngine.Instance.startDavidHelp();
        }

        // Deactivating the popup stops any coroutine still running on it. A GiftGems or GiftCoins
        // coroutine cut off during its one-second wait skips its HUD effect, although its amount
        // was already credited.
        this.transform.gameObject.SetActive(false);
        DemandGenerationDetails.getInstance().xpLevelUP();
        checkDailyRewards();
    }

    /// <summary>
    /// Appends factory, decorative and product entries to items, so setData must create the list
    /// first. A building type counts as already placed when its key is present in the inventory's
    /// planted dictionary.
    /// </summary>
    public void calculateItemsUnlocked()
    {

        bool isFactoryAlreadyUnlocked = false;
        int count;

        // Dog and cat houses are checked separately. Each gets an entry only when none is planted
        // and its factory reports ready to unlock; the entries use ItemId 20 or 21 and a count of
        // 1.
        isFactoryAlreadyUnlocked = Inventory.Instance.alreadyPlantedFactories.TryGetValue(FACTORY_TYPE.DOG_HOUSE, out count);

        FactoryDetails tempFactoryDetails = Factory.GetFactory(FACTORY_TYPE.DOG_HOUSE);

        if (!isFactoryAlreadyUnlocked && tempFactoryDetails != null && tempFactoryDetails.isReadyToUnlock())
        {
            items.Add(new ItemUnlcoked(ITEM_UNLOCK_TYPE.ITEM_TYPE_FACTORY, 20, 1, tempFactoryDetails.TYPE+""));
        }

        count = 0;
        isFactoryAlreadyUnlocked = Inventory.Instance.alreadyPlantedFactories.TryGetValue(FACTORY_TYPE.CAT_HOUSE, out count);

        tempFactoryDetails = Factory.GetFactory(FACTORY_TYPE.CAT_HOUSE);

        if (!isFactoryAlreadyUnlocked && tempFactoryDetails != null && tempFactoryDetails.isReadyToUnlock())
        {
            items.Add(new ItemUnlcoked(ITEM_UNLOCK_TYPE.ITEM_TYPE_FACTORY, 21, 1, tempFactoryDetails.TYPE + ""));
        }

        // Covers factory types 0 to 11 except MARKET. A planted type gets an entry for
        // MaxFactories minus the planted count when that is non-zero: a maximum of 3 with 1
        // planted gives 2. An unplanted type that is ready gets an entry with count 0.
        for (int i = 0; i < 12; i++)
        {
            count = 0;
            isFactoryAlreadyUnlocked = Inventory.Instance.alreadyPlantedFactories.TryGetValue((FACTORY_TYPE)i, out count);

            FactoryDetails factoryDetails = Factory.GetFactory((FACTORY_TYPE)i);
            if (factoryDetails != null)
            {
                if (!factoryDetails.TYPE.Equals(FACTORY_TYPE.MARKET))
                {
                    if (isFactoryAlreadyUnlocked)
                    {
                        int countUnlocked = factoryDetails.MaxFactories - count;
                        if (countUnlocked != 0)
                        {
                            items.Add(new ItemUnlcoked(ITEM_UNLOCK_TYPE.ITEM_TYPE_FACTORY, i, countUnlocked, factoryDetails.TYPE + ""));
                        }
                    }
                    else if (factoryDetails != null && factoryDetails.isReadyToUnlock())
                    {
                        items.Add(new ItemUnlcoked(ITEM_UNLOCK_TYPE.ITEM_TYPE_FACTORY, i, 0, factoryDetails.TYPE + ""));
                    }
                }
            }
        }

        // Decorative types 0 to 48 are considered only when flagged ShowAtLevelUP. Planted ones
        // are skipped, and unplanted ones that are ready get an entry with count 0.
        for (int i = 0; i < 49; i++)
        {
            count = 0;
            isFactoryAlreadyUnlocked = Inventory.Instance.alreadyPlantedDecoratives.TryGetValue((Decorative_type)i, out count);
            DecorativeDetails decorativeDetails = Decoratives.GetDecorative((Decorative_type)i);

            if (!decorativeDetails.ShowAtLevelUP)
            {
                continue;
            }

            if (decorativeDetails != null)
            {
                if (isFactoryAlreadyUnlocked)
                {
                    continue;
                }
                else if (decorativeDetails != null && decorativeDetails.isReadyToUnlock())
                {
                    items.Add(new ItemUnlcoked(ITEM_UNLOCK_TYPE.ITEM_TYPE_Decorative, i, 0, decorativeDetails.TYPE + ""));
                }
            }
        }

        // Each newly unlocked product reported by the inventory gets a products entry with its Id
        // and Name and a count of 0.
        List<ProductInfo> newProductsToUnlock = Inventory.Instance.getNewProductsUnlocked();

        for (int i = 0; i < newProductsToUnlock.Count; i++)
        {
            items.Add(new ItemUnlcoked(ITEM_UNLOCK_TYPE.ITEM_TYPE_PRODUCTS, newProductsToUnlock[i].Id, 0, newProductsToUnlock[i].Name));
        }
    }

    /// <summary>
    /// Read-only record of one unlock. It holds the kind and an id whose meaning depends on the
    /// kind: a factory, decorative, booster or product value, or -1 for currency gifts. It also
    /// holds the count or amount, and a name used for icon lookup and name matching.
    /// </summary>
    public class ItemUnlcoked : IComparable<ItemUnlcoked>
    {
        private ITEM_UNLOCK_TYPE type;
        private int itemId, countUnlocked;
        private string itemName;

        public ItemUnlcoked(ITEM_UNLOCK_TYPE _type, int _itemid, int _countUnlocked, string _itemName)
        {
            type = _type;
            itemId = _itemid;
            countUnlocked = _countUnlocked;
            itemName = _itemName;
        }

        public ITEM_UNLOCK_TYPE Type
        {
            get
            {
                return type;
            }
        }

        public int ItemId
        {
            get
            {
                return itemId;
            }
        }

        public int CountUnlocked
        {
            get
            {
                return countUnlocked;
            }
        }

        public string ItemName
        {
            get
            {
                return itemName;
            }
        }

        /// <summary>
        /// Two factories are ordered by price, cheaper first. Any other pair is ordered by the
        /// numeric value of the unlock type, so every entry of a lower type sorts before any entry
        /// of a higher type.
        /// </summary>
        public int CompareTo(ItemUnlcoked obj)
        {
            if (this.type == obj.Type && type == ITEM_UNLOCK_TYPE.ITEM_TYPE_FACTORY)
            {
                int temp = Factory.GetFactory((FACTORY_TYPE)this.itemId).getFactoryPrice();
                int temp1 = Factory.GetFactory((FACTORY_TYPE)obj.ItemId).getFactoryPrice();

                return temp.CompareTo(temp1);
            }
            else
            {
                return this.type.CompareTo(obj.Type);
            }
        }
    }

    /// <summary>
    /// Credits gems and adds them to GemsMadeCount and analytics immediately. After one second it
    /// plays a HUD effect from the card's position showing the amount.
    /// </summary>
    private IEnumerator GiftGems(GameObject gameobject)
    {
        XP.Gems += this.giftGemsRecievedCount;
        Game.GameData.GemsMadeCount += this.giftGemsRecievedCount;

        Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Gems_Key, this.giftGemsRecievedCount , "Level up");
        yield return new WaitForSeconds(1);

        HudEffect.Insatnce.Effect(gameobject.transform.position, EFFECT_TYPE.GEMS, this.giftGemsRecievedCount.ToString(), LoadAllAssets.Gems);
     }


    /// <summary>
    /// Works like GiftGems, but for coins: the credit and analytics happen immediately and the HUD
    /// effect follows one second later.
    /// </summary>
    private IEnumerator GiftCoins(GameObject gameobject)
    {
        XP.Coins += this.giftCoinsRecievedCount;
        Game.GameData.CoinsMadeCount += this.giftCoinsRecievedCount;
         
        Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, this.giftCoinsRecievedCount , "Level up");
        yield return new WaitForSeconds(1);

        HudEffect.Insatnce.Effect(gameobject.transform.position, EFFECT_TYPE.COINS, this.giftCoinsRecievedCount.ToString(), LoadAllAssets.Coins);
     }

     /// <summary>
     /// Acts only at XP level 2. It stores the current time, stores the day index when it is not
     /// -1, and passes the day index to DayRewardsUiHandler. Unless rewards were already shown, it
     /// then opens the daily rewards page in the map scene, or the game-over screen's rewards panel
     /// elsewhere.
     /// </summary>
     public void checkDailyRewards()
    {
       if (XP.CurrentXP == 2){
        
        long appEndTime = -1;
        int physicalWeek = -1;

            long CurrentTimeMillies = Util.getCurrentMillis(true);
            if (appEndTime != -1)
            {
                TimeSpan span = TimeSpan.FromMilliseconds(CurrentTimeMillies - appEndTime);
                if (span.Days >= 1)
                {
                    physicalWeek++;
                    if (physicalWeek > 10)
                    {
                        physicalWeek = -1;
                    }
                }
                else
                {
                    physicalWeek = -1;
                }
            }
            else
            {
                physicalWeek = 0;
            }

            appEndTime = CurrentTimeMillies;
            PlayerPrefs.SetString("app_StartTime", appEndTime.ToString());

            if(physicalWeek != -1)
                PlayerPrefs.SetInt("physcialDay", physicalWeek);

            DayRewardsUiHandler.setDay(physicalWeek);
            PlayerPrefs.Save();

            if (DayRewardsUiHandler.PhyscialDay != -1 &&  DayRewardsUiHandler.alreadyShownDailyRewards == false)
            {
                 if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                {
                    UIManager.ShowPage(UI_PAGES_ID.DailyRewards);
                }
                else
                {
                    GameOverScreen.Instance.dailyRewards.SetActive(true);
                }
            }
        }
    }
}

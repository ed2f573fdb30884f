/*
 * Represents one object placed on the map grid, such as a decoration, building, tree, farm or
 * animal house, along with its production slots, production queue and products waiting for
 * collection. The constructor picks the setup from the item id read as a FACTORY_TYPE and, unless
 * told not to, raises that type's planted count in Inventory. Each ProductionItem slot keeps a
 * reference back to this item; when a slot's job finishes, it edits this item's queue, collect
 * list and State, and the State setter raises FactoryStateChange. getJson writes the whole item in
 * short keys, including its slots and running job. As a JobCallbacks target, the item only acts
 * when its construction job completes.
 */
using Assets.SimpleLocalization;
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SupermallConstants;

[Serializable]
public class MapItem : JobCallbacks
{
    /// <summary>
    /// Raised by the State setter with the item and its new state on every assignment, even when
    /// the value is unchanged.
    /// </summary>
    public static event Action<MapItem, int> FactoryStateChange;

    /// <summary>
    /// Row, UNDERSCORE and column joined together, rebuilt whenever either position setter runs.
    /// </summary>
    [SerializeField]
    private string uniqueId;
    /// <summary>
    /// Construction job, assigned through JobAssign and cleared when jobCompleted finishes
    /// construction.
    /// </summary>
    private Job job;
    private Decorative_type decorativeID = Decorative_type.NONE;
    [SerializeField]
    private ProductionItem[] productionItems;
    private int itemId;
    private int flipID;
    private int flipAnimID;
    private int mapItemPositionRow;
    private int mapItemPositionCol;
    private int currntUpgradeIndex;
    /// <summary>
    /// State codes for this item's state field. ProductionItem uses its own, differently numbered
    /// set for slot states.
    /// </summary>
    public const int STATE_IS_IN_CONSTRUCTION = 0;
    public const int STATE_IS_UPGRADING = 1;
    public const int STATE_IS_WORKING = 2;
    public const int STATE_IS_FREE = 3;
    public const int STATE_IS_ALL_PRODUCT_FINISH = 4;
    public const int STATE_IS_AVAILABLE_FOR_COLLECT = 5;
    public const int STATE_IS_OPENING = 6;
    private int state;
    private int requiredTilesNumberInrows;
    private int requiredTilesNumberInCols;
    /// <summary>
    /// Queue limits used by getCountThatAreGoingTobeCreatedWithinTime: when maxQueCount is above
    /// zero, currentQueCount caps the items made per cycle.
    /// </summary>
    private int maxQueCount;
    private int currentQueCount;
    /// <summary>
    /// Number of slots that start unlocked. The apple tree branch uses 2, and the default branch
    /// replaces it with the full product count, or 1 when there are no details.
    /// </summary>
    private int defaultUnlockedProductionItems = 2;
  
    private FactoryDetails factoryDetails;
    private List<ProductionItem> queueForProduction;
    private List<PRODUCT_IDS> productToCollect;
    private Seller[] seller;

    public MapItem(int itemId, int decorativeID, bool considerCount = true)
    {
        // The item id doubles as a FACTORY_TYPE. decorativeID only matters for decorations.
        FACTORY_TYPE type = (FACTORY_TYPE)itemId;
        this.decorativeID = (Decorative_type)decorativeID;
        switch (type)
        {
            case FACTORY_TYPE.DECORATIVE:
                this.itemId = itemId;
                // ToArray takes a copy of the market's seller list at construction, so later
                // changes to Market.Sellers are not seen here.
                seller = Market.Sellers.ToArray();

                // Passing false for considerCount leaves the Inventory tallies untouched.
                if (considerCount)
                {
                    DecorativeDetails details = Decoratives.GetDecorative(this.decorativeID);
                    int count = -1;
                    // The tally is raised by removing and re-adding the key. With 2 stored it
                    // becomes 3; for an unseen type TryGetValue yields 0, so the stored value
                    // becomes 1.
                    Inventory.Instance.alreadyPlantedDecoratives.TryGetValue(details.TYPE, out count);
                    if (count != -1)
                    {
                        Inventory.Instance.alreadyPlantedDecoratives.Remove(details.TYPE);
                        count++;
                        Inventory.Instance.alreadyPlantedDecoratives.Add(details.TYPE, count);
                    }
                    else
                    {
                        Inventory.Instance.alreadyPlantedDecoratives.Add(details.TYPE, 1);
                    }
                }
                break;
            case FACTORY_TYPE.DOG_HOUSE:
            case FACTORY_TYPE.CAT_HOUSE:
                this.itemId = itemId;
                this.factoryDetails = Factory.GetFactory(itemId);
                if (considerCount)
                {
                    int count = -1;
                    Inventory.Instance.alreadyPlantedFactories.TryGetValue(this.factoryDetails.TYPE, out count);
                    if (count != -1)
                    {
                        Inventory.Instance.alreadyPlantedFactories.Remove(this.factoryDetails.TYPE);
                        count++;
                        Inventory.Instance.alreadyPlantedFactories.Add(this.factoryDetails.TYPE, count);
                    }
                    else
                    {
                        Inventory.Instance.alreadyPlantedFactories.Add(this.factoryDetails.TYPE, 1);
                    }
                }
                break;
            case FACTORY_TYPE.BARN:
            case FACTORY_TYPE.SALE_FACTORY:
                // Barns and sale factories get no details, slots or lists, so getJson leaves out
                // pro_Items and writes empty queue and collect arrays for them.
                this.itemId = itemId;
                break;
            case FACTORY_TYPE.MARKET:
                this.itemId = itemId;
                seller = Market.Sellers.ToArray();
                break;
            case FACTORY_TYPE.APPLE_TREE:
                this.itemId = itemId;
                factoryDetails = Factory.GetFactory(itemId);
                if (considerCount)
                {
                    int count = -1;
                    Inventory.Instance.alreadyPlantedFactories.TryGetValue(factoryDetails.TYPE, out count);
                    if (count != -1)
                    {
                        Inventory.Instance.alreadyPlantedFactories.Remove(factoryDetails.TYPE);
                        count++;
                        Inventory.Instance.alreadyPlantedFactories.Add(factoryDetails.TYPE, count);
                    }
                    else
                    {
                        Inventory.Instance.alreadyPlantedFactories.Add(factoryDetails.TYPE, 1);
                    }
                }
                // One slot per product. The first two start complete, and the rest keep the locked
                // state every ProductionItem starts with; with 4 products, slots 0 and 1 are
                // complete and slots 2 and 3 stay locked.
                productionItems = new ProductionItem[factoryDetails.FactoryItems.Length];
                for (int i = 0; i < productionItems.Length; i++)
                {
                    productionItems[i] = new ProductionItem(factoryDetails.FactoryItems[i], this);
                    if (i < defaultUnlockedProductionItems)
                    {
                        productionItems[i].State = ProductionItem.STATE_IS_COMPLETE;
                    }
                }
                queueForProduction = new List<ProductionItem>();
                productToCollect = new List<PRODUCT_IDS>();
                break;
            case FACTORY_TYPE.FARM:
                this.itemId = itemId;
                factoryDetails = Factory.GetFactory(itemId);
                if (considerCount)
                {
                    int count = -1;
                    Inventory.Instance.alreadyPlantedFactories.TryGetValue(factoryDetails.TYPE, out count);
                    if (count != -1)
                    {
                        Inventory.Instance.alreadyPlantedFactories.Remove(factoryDetails.TYPE);
                        count++;
                        Inventory.Instance.alreadyPlantedFactories.Add(factoryDetails.TYPE, count);
                    }
                    else
                    {
                        Inventory.Instance.alreadyPlantedFactories.Add(factoryDetails.TYPE, 1);
                    }
                }

                // The state field is written directly here, so the constructor raises no
                // FactoryStateChange.
                state = STATE_IS_FREE;

                // A farm gets a single slot with no product assigned;
                // ProductionItem.SetProductInfo can fill it later.
                productionItems = new ProductionItem[1];
                productionItems[0] = new ProductionItem( this);
                productToCollect = new List<PRODUCT_IDS>();
                queueForProduction = new List<ProductionItem>();
                break;
            case FACTORY_TYPE.COWSHED:
            case FACTORY_TYPE.HENCOOP:
                this.itemId = itemId;
                factoryDetails = Factory.GetFactory(itemId);

                if (considerCount)
                {
                    int count = -1;
                    Inventory.Instance.alreadyPlantedFactories.TryGetValue(factoryDetails.TYPE, out count);
                    if (count != -1)
                    {
                        Inventory.Instance.alreadyPlantedFactories.Remove(factoryDetails.TYPE);
                        count++;
                        Inventory.Instance.alreadyPlantedFactories.Add(factoryDetails.TYPE, count);
                    }
                    else
                    {
                        Inventory.Instance.alreadyPlantedFactories.Add(factoryDetails.TYPE, 1);
                    }
                }

                state = STATE_IS_FREE;

                // One slot per animal, all making FactoryItems[0] and all free; an AnimalCount of
                // 3 gives three free slots for the same product.
                productionItems = new ProductionItem[factoryDetails.AnimalCount];
                for (int i = 0; i < productionItems.Length; i++)
                {
                    productionItems[i] = new ProductionItem(factoryDetails.FactoryItems[0], this);
                    productionItems[i].State = ProductionItem.STATE_IS_FREE;
                }
                productToCollect = new List<PRODUCT_IDS>();
                queueForProduction = new List<ProductionItem>();
                break;
            default:
                // Any other type is treated as a building that starts under construction. When
                // Factory.GetFactory returns null, the tally below is keyed by the raw item id
                // instead.
                this.factoryDetails = Factory.GetFactory(itemId);
                  
                if (considerCount)
                {
                    int count = -1;
                    if (factoryDetails != null)
                    {
                        Inventory.Instance.alreadyPlantedFactories.TryGetValue(factoryDetails.TYPE, out count);
                        if (count != -1)
                        {
                            Inventory.Instance.alreadyPlantedFactories.Remove(factoryDetails.TYPE);
                            count++;
                            Inventory.Instance.alreadyPlantedFactories.Add(factoryDetails.TYPE, count);
                        }
                        else
                        {
                            Inventory.Instance.alreadyPlantedFactories.Add(factoryDetails.TYPE, 1);
                        }
                     }
                    else
                    {
                        Inventory.Instance.alreadyPlantedFactories.TryGetValue((FACTORY_TYPE)itemId, out count);
                        if (count != -1)
                        {
                            Inventory.Instance.alreadyPlantedFactories.Remove((FACTORY_TYPE)itemId);
                            count++;
                            Inventory.Instance.alreadyPlantedFactories.Add((FACTORY_TYPE)itemId, count);
                        }
                        else
                        {
                            Inventory.Instance.alreadyPlantedFactories.Add((FACTORY_TYPE)itemId, 1);
                        }
                    }
                }

                this.itemId = itemId;

                state = STATE_IS_IN_CONSTRUCTION;

                if (factoryDetails != null)
                {
                    // Setting the unlocked count to the full product count makes every slot free.
                    // The queue limits come from AnimalCount and MaxAnimalCount.
                    defaultUnlockedProductionItems = factoryDetails.FactoryItems.Length;
                    this.currentQueCount = factoryDetails.AnimalCount;
                    this.maxQueCount = factoryDetails.MaxAnimalCount;
                     productionItems = new ProductionItem[factoryDetails.FactoryItems.Length];
                    for (int i = 0; i < productionItems.Length; i++)
                    {
                        productionItems[i] = new ProductionItem(factoryDetails.FactoryItems[i], this);
                        if (i < defaultUnlockedProductionItems)
                        {
                            productionItems[i].State = ProductionItem.STATE_IS_FREE;
                        }
                    }
                }
                else
                {
                    // With no details, the item gets one free slot with no product, and both queue
                    // limits are 1.
                    defaultUnlockedProductionItems = 1;
                    this.currentQueCount = 1;
                    this.maxQueCount = 1;
                    productionItems = new ProductionItem[1];
                    for (int i = 0; i < productionItems.Length; i++)
                    {
                        productionItems[i] = new ProductionItem(PRODUCT_IDS.NONE, this);
                        if (i < defaultUnlockedProductionItems)
                        {
                            productionItems[i].State = ProductionItem.STATE_IS_FREE;
                        }
                    }
                }
                queueForProduction = new List<ProductionItem>();
                productToCollect = new List<PRODUCT_IDS>();

                break;
        }
    }

    /// <summary>
    /// Builds the save record with short keys. A missing job is written as an empty object, and
    /// null queue or collect lists become empty arrays. pro_Items is left out entirely when there
    /// are no slots.
    /// </summary>
    public JSONObject getJson()
    {
        JSONObject jsonObject = new JSONObject();

        JSONArray jsonProdArray = new JSONArray();

        if (productionItems != null)
        {
            for (int i = 0; i < productionItems.Length; i++)
            {
                jsonProdArray.Add(productionItems[i].getJson());
            }
            jsonObject.Add("pro_Items", jsonProdArray);
        }
        jsonObject.Add("f_Id", new JSONNumber(flipID));
        jsonObject.Add("f_AId", new JSONNumber(FlipAnimID));
        if (job != null)
        {
            // The running job is written under j_mapI, and each queued slot below writes its own
            // job through ProductionItem.getJson.
            jsonObject.Add("j_mapI", job.getJson());
        }
        else
        {
            jsonObject.Add("j_mapI", new JSONObject());
        }
        jsonObject.Add("d_Id", new JSONNumber((int)decorativeID));
        jsonObject.Add("i_Id", new JSONNumber(itemId));
        jsonObject.Add("cQCnt", new JSONNumber(currentQueCount));


        jsonProdArray = new JSONArray();
        if (queueForProduction != null)
        {
            for (int i = 0; i < queueForProduction.Count; i++)
            {
                jsonProdArray.Add(queueForProduction[i].getJson());
            }
            jsonObject.Add("qForPro", jsonProdArray);
        }
        else
        {
            jsonProdArray = new JSONArray();
            jsonObject.Add("qForPro", jsonProdArray);
        }
        if (productToCollect != null)
        {
            jsonProdArray = new JSONArray();
            for (int i = 0; i < productToCollect.Count; i++)
            {
                // Products waiting for collection are stored as their enum numbers, in collection
                // order.
                jsonProdArray.Add(new JSONNumber((int)productToCollect[i]));
            }
            jsonObject.Add("proToClct", jsonProdArray);
        }
        else
        {
            jsonProdArray = new JSONArray();
            jsonObject.Add("proToClct", jsonProdArray);
        }

        jsonObject.Add("row", new JSONNumber(mapItemPositionRow));
        jsonObject.Add("col", new JSONNumber(mapItemPositionCol));
        jsonObject.Add("st", new JSONNumber(state));
        return jsonObject;
    }

    public string UniqueId
    {
        get
        {
            return uniqueId;
        }
    }

    public Job JobAssign
    {
        get
        {
            return job;
        }

        set
        {
            job = value;
        }
    }

    public Decorative_type DecorativeID
    {
        get
        {
            return decorativeID;
        }

        set
        {
            decorativeID = value;
        }
    }

    public ProductionItem[] ProductionItems
    {
        get
        {
            return productionItems;
        }

        set
        {
            productionItems = value;
        }
    }

    /// <summary>
    /// Finds the first slot whose product matches id and returns a shallow copy of it, or null if
    /// none matches. Setting the copy's state does not change the slot, but the copy shares the
    /// slot's job, parent and product info objects.
    /// </summary>
    public ProductionItem getProductionItem(PRODUCT_IDS id)
    {
        for (int i = 0; i < productionItems.Length; i++)
        {
            if (productionItems[i].ItemID == id)
            {
                return (ProductionItem)productionItems[i].Clone();
            }
        }
        return null;
    }
    public int ItemId
    {
        get
        {
            return itemId;
        }

        set
        {
            itemId = value;
        }
    }

    public void setFlipID(int flip)
    {
        flipID = flip;
    }

    public int FlipAnimID
    {
        get
        {
            return flipAnimID;
        }

        set
        {
            flipAnimID = value;
        }
    }

    public int FlipID
    {
        get
        {
            // For fence items, stored values 0 or 2 become FENCE_HORIZONTAL and 1 or 3 become
            // FENCE_VERTICAL, and the result is written back to flipID. Any other value is
            // returned unchanged.
            if (Util.isFenceType(decorativeID, (FACTORY_TYPE)itemId))
            {
                if (flipID == 0 || flipID == 2)
                {
                    flipID = (int)Fence_type.FENCE_HORIZONTAL;
                }
                else if (flipID == 1 || flipID == 3)
                {
                    flipID = (int)Fence_type.FENCE_VERTICAL;
                }
                return flipID;
            }
            return flipID;
        }
        set
        {
            if (Util.isFenceType(decorativeID, (FACTORY_TYPE)itemId))
            {
                // A value above 3 that equals one fence code stores the other code, so setting
                // FENCE_HORIZONTAL stores FENCE_VERTICAL. Other values above 3 leave flipID as it
                // was.
                if (value > 3)
                {
                    if (value == (int)Fence_type.FENCE_HORIZONTAL)
                    {
                        flipID = (int)Fence_type.FENCE_VERTICAL;
                    }
                    else if (value == (int)Fence_type.FENCE_VERTICAL)
                    {
                        flipID = (int)Fence_type.FENCE_HORIZONTAL;
                    }
                }
                else
                {
                    flipID = value++;
                    // Values 0 to 3 map to an orientation the same way the getter does: 0 or 2
                    // give horizontal, and 1 or 3 give vertical.
                    if (flipID == 0 || flipID == 2)
                    {
                        flipID = (int)Fence_type.FENCE_HORIZONTAL;
                    }
                    else if (flipID == 1 || flipID == 3)
                    {
                        flipID = (int)Fence_type.FENCE_VERTICAL;
                    }
                }
            }
            else
            {
                // Items that are not fences cycle through 0 to 3, and anything above 3 wraps to 0;
                // for example, 4 becomes 0.
                flipID = value;
                if (flipID > 3)
                {
                    flipID = 0;
                }
            }
        }
    }

    public int MapItemPositionRow
    {
        get
        {
            return mapItemPositionRow;
        }

        set
        {
            mapItemPositionRow = value;
            // Both position setters rebuild uniqueId, so after setting row 4 and column 7 it holds
            // "4", UNDERSCORE and "7".
            uniqueId = mapItemPositionRow + UNDERSCORE + mapItemPositionCol;
        }
    }

    public int MapItemPositionCol
    {
        get
        {
            return mapItemPositionCol;
        }

        set
        {
            mapItemPositionCol = value;
            uniqueId = mapItemPositionRow + UNDERSCORE + mapItemPositionCol;
        }
    }

    public int getCurrentUpgradeIndex
    {
        get
        {
            return currntUpgradeIndex;
        }

        set
        {
            currntUpgradeIndex = value;
        }
    }

    public int State
    {
        get
        {
            return state;
        }

        set
        {
            // Every assignment raises FactoryStateChange if anyone is listening. Direct writes to
            // the state field, as in the constructor, raise nothing.
            state = value;
            if (FactoryStateChange != null)
            {
                FactoryStateChange(this, state);
            }
        }
    }

    public int getTotalRows
    {
        get
        {
            return requiredTilesNumberInrows;
        }

        set
        {
            requiredTilesNumberInrows = value;
        }
    }

    public int getTotalCols
    {
        get
        {
            return requiredTilesNumberInCols;
        }

        set
        {
            requiredTilesNumberInCols = value;
        }
    }

    public int MaxQueCount
    {
        get
        {
            return maxQueCount;
        }

        set
        {
            maxQueCount = value;
        }
    }

    public int CurrentQueCount
    {
        get
        {
            return currentQueCount;
        }

        set
        {
            currentQueCount = value;
        }
    }

    public FactoryDetails FactoryDetails
    {
        get
        {
            return factoryDetails;
        }
    }

    public List<ProductionItem> QueueForProduction
    {
        get
        {
            return queueForProduction;
        }

        set
        {
            queueForProduction = value;
        }
    }

    public List<PRODUCT_IDS> ProductToCollect
    {
        get
        {
            return productToCollect;
        }

        set
        {
            productToCollect = value;
        }
    }

    public Seller[] Seller
    {
        get
        {
            return seller;
        }
    }

    /// <summary>
    /// The listed building types go through STATE_IS_UPGRADING after construction instead of
    /// becoming free right away.
    /// </summary>
    public bool HasOpeningEffect()
    {
        switch ((FACTORY_TYPE)itemId)
        {
            case FACTORY_TYPE.COWSHED:
            case FACTORY_TYPE.BAKERY:
            case FACTORY_TYPE.HENCOOP:
            case FACTORY_TYPE.DAIRY:
            case FACTORY_TYPE.TEXTILE:
            case FACTORY_TYPE.TAILOR:
            case FACTORY_TYPE.SNACK:
            case FACTORY_TYPE.ICECREAM:
            case FACTORY_TYPE.PASTRY:
              return true;
        }
        return false;
    }
    bool JobCallbacks.jobCompleted()
    {
        bool isAnimate = false;
        // Only completion of construction does anything here, and it returns true so the caller
        // can animate. Buildings with an opening effect move to upgrading and have their
        // construction notification cancelled by UniqueId. Other buildings become free. The job is
        // then cleared, so getJson writes an empty job from then on.
        switch (state)
        {
            case STATE_IS_IN_CONSTRUCTION:
            if (HasOpeningEffect())
            {
                State = STATE_IS_UPGRADING;
                Singleton<LocalNotificationManager>.Instance.cancelConstructionNotification(UniqueId);
            }
            else
            {
               State = STATE_IS_FREE;
            }
            isAnimate = true;
            job = null;
            break;
            case STATE_IS_UPGRADING:
            break;
            case STATE_IS_WORKING:
            break;
            case STATE_IS_FREE:
            break;
        }
        return isAnimate;
    }

    /// <summary>
    /// Estimates how many of a product this item makes in the given time, in milliseconds. A cycle
    /// lasts at least two hours. The number of cycles is the time divided by the cycle length,
    /// rounded down but never below 1. The items per cycle are the cycle length divided by the
    /// product's time.
    /// </summary>
    public int getCountThatAreGoingTobeCreatedWithinTime(long time, PRODUCT_IDS id)
    {
        ProductInfo productOnTop = Inventory.getProduct(id);

        int itemCountWillBeCreated = 0;

        long factoryShowTime = Math.Max(productOnTop.Time, MILLISECONDS_IN_2_HOUR);
        
        int loopCount = (int)(time / factoryShowTime);
        if (loopCount < 1)
        {
            loopCount = 1;
        }
        // Example: a product time of 1,800,000 over 18,000,000 gives a cycle of 7,200,000, 2
        // cycles and 4 per cycle. With maxQueCount above zero and currentQueCount 3, the result is
        // 2 × min(4, 3) = 6. Otherwise it is 2 × 1 × ProductionUnit.
        int itemCountInOneShow = (int)(factoryShowTime / productOnTop.Time);
        if (maxQueCount > 0)
        {
            itemCountWillBeCreated += loopCount * (Math.Min(itemCountInOneShow, currentQueCount));
        }
        else
        {
            itemCountWillBeCreated += loopCount * (Math.Min(itemCountInOneShow, 1)) * productOnTop.ProductionUnit;
        }
        return itemCountWillBeCreated;
    }
}

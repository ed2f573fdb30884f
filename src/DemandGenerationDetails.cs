/*
 * The demands of the farm map, kept in its own binary file: the single demands of the street
 * customers and the multiple-item orders of the village Gana (Mike's cart and truck), the receipt
 * handlers that make them on their timers, the customers on the map and the cart and truck.
 * getInstance loads it from the file or builds a new one; loaded receipts put their jobs back in
 * JobController.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DemandGenerationDetails
{
    /// <summary>
    /// How often a receipt handler lets its receipts make demands from the barn again (ms).
    /// </summary>
    public static long TIME_FOR_DEMAND_GENERATOR = 5 * 60 * 1000;
    /// <summary>
    /// The level at which Mike's orders from Gana unlock.
    /// </summary>
    public static int GANA_UNLOCK_XP_LEVEL = 3;
    /// <summary>
    /// Every maxCounter-th multiple order asks for this share of a product the barn holds.
    /// </summary>
    public static int percentForMaxDemandForPerticlularDemand = 90;
    public static int maxCounterForMaxDemandForPerticlularDemand = 5;
    public static string CurrentfilePath = "DemandGenerationDetails.txt";

    const long MILLIS_IN_MINUTE = 60 * 1000;

    static DemandGenerationDetails instance;

    public List<ActualDemand> singleDemand = new List<ActualDemand>();
    public List<ActualDemand> multipleDemand = new List<ActualDemand>();
    public DemandRecieptHandler singleDgen;
    public DemandRecieptHandler multplDgen;
    public List<MapCustomerDetails> customers = new List<MapCustomerDetails>();
    public MapTransportDetails cart;
    public MapTransportDetails truck;
    public Dictionary<DEMAND_CUSTOMERS, long> previosulyAssignedTime = new Dictionary<DEMAND_CUSTOMERS, long>();
    public bool servedMultipleDemnads;
    public int counterFor90Prercent = maxCounterForMaxDemandForPerticlularDemand;
    public int CustomerIDGenerator;
    private bool startedSingleDemand;
    private bool generateSecondCustomer;

    private DemandGenerationDetails()
    {
    }

    public static DemandGenerationDetails getInstance()
    {
        loadData();
        return instance;
    }

    /// <summary>
    /// Drops the cached state; the next getInstance reads the file again.
    /// </summary>
    public static void setNull()
    {
        instance = null;
    }

    public static void loadData()
    {
        if (instance == null)
        {
            instance = Util.ReadFromBinaryFile<DemandGenerationDetails>(AdsManager.FilePath + CurrentfilePath);
            if (instance == null)
            {
                instance = new DemandGenerationDetails();
            }
            else
            {
                instance.onAfterDeserilize();
            }
            // A player already at Mike's level whose orders never started (the level-up popup left open) gets them now.
            if (instance.multplDgen == null && XP.CurrentXP >= GANA_UNLOCK_XP_LEVEL)
            {
                instance.startMultipleDemand(false);
            }
        }
    }

    /// <summary>
    /// A state read from the file has no live jobs: the receipt handlers put theirs back.
    /// </summary>
    void onAfterDeserilize()
    {
        if (singleDgen != null)
        {
            singleDgen.OnAfterDeserialize();
        }
        if (multplDgen != null)
        {
            multplDgen.OnAfterDeserialize();
        }
    }

    public void saveData()
    {
        PlayerProfile.getInstance().DataGlobalVersion++;
        Util.WriteToBinaryFile<DemandGenerationDetails>(AdsManager.FilePath + CurrentfilePath, this);
    }

    public bool StartedSingleDemand
    {
        get { return startedSingleDemand; }
        set { startedSingleDemand = value; }
    }

    /// <summary>
    /// Set once the first customer is served: the next customer is the girl, who takes the next
    /// order.
    /// </summary>
    public bool GenerateSecondCustomer
    {
        get { return generateSecondCustomer; }
        set { generateSecondCustomer = value; }
    }

    /// <summary>
    /// The products demands ask for: what the player's buildings make and can be sold, up to the
    /// current level (the level's sellable products while no building makes any).
    /// </summary>
    public List<PRODUCT_IDS> TempConsumableList
    {
        get
        {
            List<PRODUCT_IDS> list = new List<PRODUCT_IDS>();
            List<PRODUCT_IDS> unlocked = new List<PRODUCT_IDS>();
            ProductInfo[] products = Inventory.Instance.ProductInfo;
            for (int i = 0; i < products.Length; i++)
            {
                ProductInfo info = products[i];
                if (!info.Saleable || info.LevelForUnlock > XP.CurrentXP)
                {
                    continue;
                }
                unlocked.Add((PRODUCT_IDS)info.Id);
                FactoryDetails factory = Factory.GetFactoryThatProduces(info.Id);
                if (factory != null && Inventory.Instance.alreadyPlantedFactories.ContainsKey(factory.TYPE))
                {
                    list.Add((PRODUCT_IDS)info.Id);
                }
            }
            return list.Count > 0 ? list : unlocked;
        }
    }

    #region Receipt handlers

    public DemandRecieptHandler getDemandRecieptHandlerForType(DemandRecieptType type)
    {
        return type == DemandRecieptType.SINGLE_DEMAND ? singleDgen : multplDgen;
    }

    /// <summary>
    /// Starts the street customers' demands. The first time, during the tutorial, the first
    /// customer comes for the cream just made.
    /// </summary>
    public void startSingleDemand()
    {
        if (singleDgen != null)
        {
            return;
        }
        ActualDemand first = new ActualDemand();
        first.type = DemandRecieptType.SINGLE_DEMAND;
        first.id = DemandRecieptID.DEMAND_1;
        first.timerID = DemandRecieptTimerID.DEMAND_NONE;
        first.order = new List<Order>() { new Order((int)PRODUCT_IDS.CREAM, 1, false, 0) };
        singleDemand.Add(first);
        MapDemandGenerationUnit.Instance.generateCustomer(first, true);

        singleDgen = new DemandRecieptHandler(DemandRecieptType.SINGLE_DEMAND, DEMAND_STATE.DEMAND_COMPLETED);
        singleDgen.start();
        saveData();
    }

    /// <summary>
    /// Starts Mike's orders; showHelp brings Mike in with his introduction.
    /// </summary>
    public void startMultipleDemand(bool showHelp)
    {
        multplDgen = new DemandRecieptHandler(DemandRecieptType.MULTIPLE_DEMAND, DEMAND_STATE.DEMAND_COMPLETED);
        multplDgen.start();
        if (showHelp && MapEngine.Instance != null)
        {
            MapDemandGenerationUnit.isMikeHelpActive = true;
            CameraController.moveCameraToDest(MapEngine.Instance.DefaultFactory[0].gameObject, true);
            UIManager.ShowPage(UI_PAGES_ID.MIKE_POPUP);
        }
        saveData();
    }

    /// <summary>
    /// On a new level: Mike's orders start at their level, and the handlers get the receipts the
    /// level allows.
    /// </summary>
    public void xpLevelUP()
    {
        if (multplDgen == null && XP.CurrentXP >= GANA_UNLOCK_XP_LEVEL)
        {
            startMultipleDemand(true);
        }
        XPSystemDetail details = XP.Instance.GetXPDetails(XP.CurrentXP);
        if (singleDgen != null && singleDgen.reciepts != null)
        {
            while (singleDgen.reciepts.Count < details.MaxSingleDemandRecipets && singleDgen.reciepts.Count < 7)
            {
                singleDgen.addDemandRecipet();
            }
        }
        if (multplDgen != null && multplDgen.reciepts != null)
        {
            while (multplDgen.reciepts.Count < details.MaxMultipleDemandRecipets && multplDgen.reciepts.Count < 7)
            {
                multplDgen.addDemandRecipet();
            }
        }
        saveData();
    }

    /// <summary>
    /// Which timer a new demand runs on: short ones (the first three) and long ones.
    /// </summary>
    public DemandRecieptTimerID getDemandID(DemandRecieptType type)
    {
        return (DemandRecieptTimerID)UnityEngine.Random.Range((int)DemandRecieptTimerID.DEMAND_1, (int)DemandRecieptTimerID.DEMAND_6);
    }

    public static string getDealTypeForEvent(DemandRecieptTimerID timerID, DemandRecieptType type)
    {
        if (timerID <= DemandRecieptTimerID.DEMAND_3)
        {
            return "short";
        }
        return "long";
    }

    /// <summary>
    /// How long a receipt waits before it makes its next demand (ms): a minute per place for the
    /// street customers, three minutes and two more per place for Gana's orders.
    /// </summary>
    public static long getTimeForDemandReciept(DemandRecieptID demandId, DemandRecieptType type)
    {
        if (type == DemandRecieptType.SINGLE_DEMAND)
        {
            return MILLIS_IN_MINUTE * ((int)demandId + 1);
        }
        return MILLIS_IN_MINUTE * (3 + 2 * (int)demandId);
    }

    /// <summary>
    /// The production time a demand for a product the barn lacks is sized to (ms): ten minutes
    /// for the shortest timer, ten more for each longer one.
    /// </summary>
    public static long getTimeForDemandNotAvaibleSystem(DemandRecieptTimerID timerID, DemandRecieptType type)
    {
        return 10 * MILLIS_IN_MINUTE * ((int)timerID + 2);
    }

    /// <summary>
    /// How many of a product the player's buildings make within the time.
    /// </summary>
    public int getOrderCountForTime(long time, PRODUCT_IDS id)
    {
        int count = 0;
        List<MapItem> items = MapInfo.Instance.ItemsOnMap;
        for (int i = 0; i < items.Count; i++)
        {
            FactoryDetails details = items[i].FactoryDetails;
            if (details != null && Array.IndexOf(details.FactoryItems, id) >= 0)
            {
                count += items[i].getCountThatAreGoingTobeCreatedWithinTime(time, id);
            }
        }
        return count;
    }

    #endregion

    #region Demands

    public void addSinlgeActualDemand(ActualDemand demand)
    {
        singleDemand.Add(demand);
        if (MapDemandGenerationUnit.Instance != null)
        {
            MapCustomer customer = MapDemandGenerationUnit.Instance.getMapCustomerForOrder();
            if (customer != null)
            {
                demand.customerID = customer.MapCustomerDetails.CustomerId;
                customer.assignOrder(demand.order[0]);
                GenerateSecondCustomer = false;
            }
        }
    }

    public void removeSingleActualDemand(int customerID)
    {
        for (int i = 0; i < singleDemand.Count; i++)
        {
            if (singleDemand[i].customerID == customerID)
            {
                bool wasFirst = singleDemand[i].timerID == DemandRecieptTimerID.DEMAND_NONE && StartedSingleDemand;
                singleDemand.RemoveAt(i);
                if (wasFirst)
                {
                    GenerateSecondCustomer = true;
                }
                break;
            }
        }
        StartedSingleDemand = false;
    }

    public void addMultipleActualDemand(ActualDemand demand)
    {
        multipleDemand.Add(demand);
        counterFor90Prercent--;
    }

    public int getMultipleDemandsCount()
    {
        return multipleDemand.Count;
    }

    /// <summary>
    /// Gana's orders the barn holds everything for.
    /// </summary>
    public int getCountOfMultipleDemandThatAreFullFilled()
    {
        int count = 0;
        for (int i = 0; i < multipleDemand.Count; i++)
        {
            bool complete = true;
            for (int j = 0; j < multipleDemand[i].order.Count; j++)
            {
                Order o = multipleDemand[i].order[j];
                if (o.Qty > Inventory.GetProduct(o.ProductID).OrganicCount)
                {
                    complete = false;
                    break;
                }
            }
            if (complete)
            {
                count++;
            }
        }
        return count;
    }

    public bool hasActualDemandForProdcutID(int productId)
    {
        for (int i = 0; i < singleDemand.Count; i++)
        {
            for (int j = 0; j < singleDemand[i].order.Count; j++)
            {
                if (singleDemand[i].order[j].ProductID == productId)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public ActualDemand getActualDemandForDemandID(DemandRecieptID id)
    {
        for (int i = 0; i < singleDemand.Count; i++)
        {
            if (singleDemand[i].id == id)
            {
                return singleDemand[i];
            }
        }
        return null;
    }

    public bool isDemandPresent(DemandRecieptType type, DemandRecieptID id)
    {
        List<ActualDemand> list = type == DemandRecieptType.SINGLE_DEMAND ? singleDemand : multipleDemand;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].id == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The product demanded most over all demands, with the quantity asked; null without demands.
    /// </summary>
    public ProductInfo getMaxDemandedProduct()
    {
        Dictionary<int, int> totals = new Dictionary<int, int>();
        addOrders(totals, singleDemand);
        addOrders(totals, multipleDemand);
        int bestId = -1;
        int bestQty = 0;
        foreach (KeyValuePair<int, int> pair in totals)
        {
            if (pair.Value > bestQty)
            {
                bestId = pair.Key;
                bestQty = pair.Value;
            }
        }
        if (bestId == -1)
        {
            return null;
        }
        return new ProductInfo(bestId, bestQty, Inventory.GetProduct(bestId).Name);
    }

    static void addOrders(Dictionary<int, int> totals, List<ActualDemand> demands)
    {
        for (int i = 0; i < demands.Count; i++)
        {
            for (int j = 0; j < demands[i].order.Count; j++)
            {
                Order o = demands[i].order[j];
                int qty = 0;
                totals.TryGetValue(o.ProductID, out qty);
                totals[o.ProductID] = qty + o.Qty;
            }
        }
    }

    #endregion

    #region Customers

    public MapCustomerDetails addNewCustomer(MAP_CUSTOMER_STATE state, PATH_ID pathID, bool isReverse, int nodeId, Order order, CUSTOMER_TYPE type)
    {
        MapCustomerDetails details = new MapCustomerDetails(state, pathID, isReverse, nodeId, order, type);
        customers.Add(details);
        return details;
    }

    public void removeCustomer(MapCustomerDetails details)
    {
        customers.Remove(details);
    }

    public bool hasCustomerWithPathOnMap(PATH_ID pathID)
    {
        for (int i = 0; i < customers.Count; i++)
        {
            if (customers[i].Path_ID == pathID && !customers[i].Served)
            {
                return true;
            }
        }
        return false;
    }

    public bool isCustomerAvailbaleWithCustomerID(int customerID)
    {
        for (int i = 0; i < customers.Count; i++)
        {
            if (customers[i].CustomerId == customerID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Before the map is left: only the customers still waiting with an order are kept, to stand
    /// at their stalls when the map is back.
    /// </summary>
    public void RemoveInActiveMapCustomers()
    {
        customers.RemoveAll(x => x.Order == null || x.Served || x.CustomerState == MAP_CUSTOMER_STATE.EXIT_FROM_MAP);
    }

    #endregion
}

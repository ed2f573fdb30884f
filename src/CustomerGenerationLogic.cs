/*
 * Plans each supermarket day's customers up front and then hands them out one at a time. The
 * welcome config is parsed once into the two static settings lists through setServerSettings and
 * setServerSettingsGlass. startLogic then picks a random mode and the XP row, builds customers
 * until the selling count is spent, sorts them and splits the level's gameplay XP among them.
 * getCustomer walks that list with the nextCustomer cursor. startLogic must run before
 * getCustomer; each run replaces the list and resets the cursor.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Plans the supermarket day: by the player's XP level and a game mode it picks the settings,
/// then lists today's customers (category, type, orders, XP) until the day's selling count is
/// ordered. The settings come from the welcome config's InGameSettings (InGameSettingsGlass for
/// the glass mall); without them each level row of XP gives one EASY setting.
/// </summary>
public class CustomerGenerationLogic
{
    /// <summary>
    /// Created lazily on the first read of Instance and kept for the rest of the run, so the day's
    /// list and cursor survive between calls.
    /// </summary>
    static CustomerGenerationLogic instance;

    /// <summary>
    /// The number of customers the last startLogic planned; it is static so other code can read it
    /// without the instance.
    /// </summary>
    public static int maxCustomers;

    /// <summary>
    /// Null until setServerSettings runs; getXpSetting falls back to defaultSettings while this is
    /// null or empty.
    /// </summary>
    static List<XP_GAME_SETTINGS> serverSettings;
    static List<XP_GAME_SETTINGS> serverSettingsGlass;

    public List<CategoryOrderDetails> categoryOrderDetails = new List<CategoryOrderDetails>();

    public float CUSTOMER_GNERATATION_DELAY;

    SELECTED_SETTING selectedSetting;
    /// <summary>
    /// Index of the next customer getCustomer hands out; startLogic resets it to 0.
    /// </summary>
    int nextCustomer;

    public static CustomerGenerationLogic Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CustomerGenerationLogic();
            }
            return instance;
        }
    }

    public static void setServerSettings(JSONNode settings)
    {
        serverSettings = parseSettings(settings);
    }

    public static void setServerSettingsGlass(JSONNode settings)
    {
        serverSettingsGlass = parseSettings(settings);
    }

    public SELECTED_SETTING getSelectedSetting()
    {
        return selectedSetting;
    }

    public int getCustomerRemainigCount()
    {
        // For example, 5 planned customers with 2 already handed out leaves 3.
        return categoryOrderDetails.Count - nextCustomer;
    }

    /// <summary>
    /// The next customer of the day, or null when all have come.
    /// </summary>
    public CategoryOrderDetails getCustomer()
    {
        // Past the end it keeps returning null without moving the cursor.
        if (nextCustomer >= categoryOrderDetails.Count)
        {
            return null;
        }
        CategoryOrderDetails customer = categoryOrderDetails[nextCustomer];
        nextCustomer++;
        return customer;
    }

    public void startLogic()
    {
        XPSystemDetail level = GameEngine.xpDetails;
        // Random.Range with int arguments excludes the upper bound, so the +1 lets HARD be drawn
        // along with every mode from EASY up.
        GAME_MODE mode = (GAME_MODE)Random.Range((int)GAME_MODE.EASY, (int)GAME_MODE.HARD + 1);
        selectedSetting = new SELECTED_SETTING(mode, getXpSetting(XP.CurrentXP));
        // The delay comes from the current level's row, not from the selected setting.
        CUSTOMER_GNERATATION_DELAY = level.CustomerGenerationParameter.TimeParametes.ShortDelay;
        categoryOrderDetails = new List<CategoryOrderDetails>();
        nextCustomer = 0;

        List<int> products = Singleton<SupermallEngine>.Instance.GetAssignProductsDistinct();
        // A local snapshot of each assigned product's quantity, lowered as orders are planned so
        // later orders prefer products that still have enough; the inventory itself is not changed
        // here.
        Dictionary<int, int> stock = new Dictionary<int, int>();
        for (int i = 0; i < products.Count; i++)
        {
            stock[products[i]] = Inventory.GetProduct(products[i]).Qty;
        }
        List<CUSTOMER_TYPE> types = new List<CUSTOMER_TYPE>();
        List<int> unlocked = XP.Instance.getCurrentlyUnlockedCustomers(XP.CurrentXP);
        for (int i = 0; i < unlocked.Count; i++)
        {
            // Vip customers are left out of the day's plan.
            if ((CUSTOMER_TYPE)unlocked[i] != CUSTOMER_TYPE.Vip)
            {
                types.Add((CUSTOMER_TYPE)unlocked[i]);
            }
        }

        int itemsLeft = selectedSetting.SellingCount;
        // Max with 1 keeps a zero or negative setting from giving an empty Random.Range below.
        int maxOrders = Mathf.Max(1, selectedSetting.MaxOrderPerCusrtomer);
        // Each pass adds at least one order of quantity at least 1, so itemsLeft drops every pass
        // and the loop ends. With no products or no customer types, the day is left empty.
        while (itemsLeft > 0 && products.Count > 0 && types.Count > 0)
        {
            CategoryOrderDetails customer = new CategoryOrderDetails();
            customer.category = selectedSetting.getCategoryFromPool();
            customer.customerType = getCustomerType(types, customer.category);
            CustomerDetails.CustomerAttributes attributes = CustomerGenerationDetails.Instance.customerDetails.GetCustomerDetails(customer.customerType);
            customer.order = new List<Order>();
            // With maxOrders 3, Random.Range(1, 4) gives 1 to 3 orders, capped by the product
            // count so each order can take a different product.
            int orderCount = Mathf.Min(Random.Range(1, maxOrders + 1), products.Count);
            for (int i = 0; i < orderCount && itemsLeft > 0; i++)
            {
                // The quantity comes from the customer type's attributes, clamped to at least 1
                // and to what is left. A qty of 4 with 3 items left gives 3, and a qty of 0 gives
                // 1.
                int qty = Mathf.Clamp(attributes.qty, 1, itemsLeft);
                int productId = getProductForOrder(products, stock, customer.order, qty);
                customer.order.Add(new Order(productId, qty, false, i));
                // Can go below zero when the fallback picked a product without enough stock; such
                // a product is then offered only through the not-yet-ordered list.
                stock[productId] -= qty;
                itemsLeft -= qty;
            }
            categoryOrderDetails.Add(customer);
        }
        // Sorted by CategoryOrderDetails' own comparison before XP is assigned, so the larger XP
        // shares go to the first customers in that order.
        categoryOrderDetails.Sort();

        // Round robin: 10 XP over 4 customers gives 3, 3, 2, 2.
        int[] xp = distribute(level.TotalXpForGamePlay, categoryOrderDetails.Count);
        for (int i = 0; i < categoryOrderDetails.Count; i++)
        {
            categoryOrderDetails[i].XP_RewardFor_Customer = xp[i];
        }
        maxCustomers = categoryOrderDetails.Count;
    }

    /// <summary>
    /// A customer type of the category among the unlocked ones, else any unlocked one.
    /// </summary>
    CUSTOMER_TYPE getCustomerType(List<CUSTOMER_TYPE> types, CUSTOMER_CATEGORY category)
    {
        List<CUSTOMER_TYPE> ofCategory = new List<CUSTOMER_TYPE>();
        for (int i = 0; i < types.Count; i++)
        {
            if (CustomerGenerationDetails.Instance.customerDetails.GetCustomerDetails(types[i]).category == category)
            {
                ofCategory.Add(types[i]);
            }
        }
        // The fallback list is never empty, because startLogic only calls this while types has
        // entries.
        if (ofCategory.Count == 0)
        {
            ofCategory = types;
        }
        return ofCategory[Random.Range(0, ofCategory.Count)];
    }

    /// <summary>
    /// A product not yet in the orders, chosen among those still in stock for qty, Sam's
    /// (bought from the seller) first; else among all not yet ordered.
    /// </summary>
    int getProductForOrder(List<int> products, Dictionary<int, int> stock, List<Order> orders, int qty)
    {
        List<int> fromSeller = new List<int>();
        List<int> inStock = new List<int>();
        List<int> notOrdered = new List<int>();
        for (int i = 0; i < products.Count; i++)
        {
            int id = products[i];
            // Products already in this customer's order are skipped, so one customer never orders
            // the same product twice. Since orderCount never exceeds products.Count, at least one
            // product stays available when the list holds no repeats.
            if (orders.Exists(x => x.ProductID == id))
            {
                continue;
            }
            notOrdered.Add(id);
            if (stock[id] >= qty)
            {
                inStock.Add(id);
                if (Inventory.GetProduct(id).BFromSeller)
                {
                    fromSeller.Add(id);
                }
            }
        }
        // Seller products with enough stock come first, then any product with enough stock, then
        // any product not yet ordered.
        List<int> choice = fromSeller.Count > 0 ? fromSeller : (inStock.Count > 0 ? inStock : notOrdered);
        return choice[Random.Range(0, choice.Count)];
    }

    int[] distribute(int sum, int slot)
    {
        int[] arr = new int[slot];
        // The slot > 0 check returns an empty array for a day without customers instead of
        // dividing by zero.
        for (int i = 0; i < sum && slot > 0; i++)
        {
            arr[i % slot]++;
        }
        return arr;
    }

    /// <summary>
    /// The setting of the highest xp row not above the level (the first row below all).
    /// </summary>
    XP_GAME_SETTINGS getXpSetting(int currentXp)
    {
        // The glass gameplay scene reads its own settings list; every other scene reads the plain
        // one.
        List<XP_GAME_SETTINGS> settings = Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME) ? serverSettingsGlass : serverSettings;
        if (settings == null || settings.Count == 0)
        {
            settings = defaultSettings();
        }
        XP_GAME_SETTINGS selected = null;
        for (int i = 0; i < settings.Count; i++)
        {
            // The highest row at or below the level wins. Rows 1, 5 and 10 with level 7 pick 5.
            if (settings[i].xp <= currentXp && (selected == null || settings[i].xp > selected.xp))
            {
                selected = settings[i];
            }
        }
        // A level below every row takes the lowest row. Rows 1 and 5 with level 0 pick 1.
        if (selected == null)
        {
            selected = settings[0];
            for (int i = 1; i < settings.Count; i++)
            {
                if (settings[i].xp < selected.xp)
                {
                    selected = settings[i];
                }
            }
        }
        return selected;
    }

    /// <summary>
    /// One setting per XP level row: selling and order limits from the row, delays and task
    /// counts from its customer generation parameters, the four categories in equal parts.
    /// </summary>
    static List<XP_GAME_SETTINGS> defaultSettings()
    {
        List<XP_GAME_SETTINGS> settings = new List<XP_GAME_SETTINGS>();
        XPSystemDetail[] rows = XP.Instance.xpDetails;
        for (int i = 0; i < rows.Length; i++)
        {
            XPSystemDetail row = rows[i];
            TimeParameters time = row.CustomerGenerationParameter.TimeParametes;
            Taskparams tasks = row.CustomerGenerationParameter.TaskParams;
            MODE_SETTINGS mode = new MODE_SETTINGS();
            mode.mode = GAME_MODE.EASY;
            mode.dealyBwnTasks = new DELAY_TASK_GENERATION();
            mode.dealyBwnTasks.MIN_DELAY = time.ShortDelay;
            mode.dealyBwnTasks.MAX_DELAY = time.LongDelay;
            mode.delayRefreshTasks = new TASK_GENERATION_DEALY_REFRESH_TIME();
            mode.delayRefreshTasks.MIN_DELAY = time.ShortDelay;
            mode.delayRefreshTasks.MAX_DELAY = time.LongDelay;
            mode.maxTasks = new MAX_TASK_GENERATION();
            mode.maxTasks.MIN_TASKS = tasks.MinTasks;
            mode.maxTasks.MAX_TASKS = tasks.MaxTasks;
            mode.categorySettings = new List<CATEGORY_SETTINGS>();
            // Covers every category from CATEGORY_1 up to but excluding CATEGORY_NONE, each fixed
            // at 25 percent for both minimum and maximum.
            for (int c = (int)CUSTOMER_CATEGORY.CATEGORY_1; c < (int)CUSTOMER_CATEGORY.CATEGORY_NONE; c++)
            {
                CATEGORY_SETTINGS category = new CATEGORY_SETTINGS();
                category.category = (CUSTOMER_CATEGORY)c;
                category.minPercentage = 25;
                category.maxPercentage = 25;
                mode.categorySettings.Add(category);
            }
            XP_GAME_SETTINGS setting = new XP_GAME_SETTINGS();
            setting.xp = row.CURRENT_XP;
            setting.maxSellingCount = row.MaxItemForSale;
            setting.maxOrdersPerCustomer = row.MaxProductPerCustomer;
            // Without server settings, the demand limit equals the row's selling limit.
            setting.maxOrdersToDemand = row.MaxItemForSale;
            setting.gameSetings = new List<MODE_SETTINGS>();
            setting.gameSetings.Add(mode);
            settings.Add(setting);
        }
        return settings;
    }

    /// <summary>
    /// Reads an array of XP_GAME_SETTINGS objects, keys named as the fields, enums as numbers.
    /// </summary>
    static List<XP_GAME_SETTINGS> parseSettings(JSONNode settingsArray)
    {
        List<XP_GAME_SETTINGS> settings = new List<XP_GAME_SETTINGS>();
        for (int i = 0; i < settingsArray.Count; i++)
        {
            JSONNode node = settingsArray[i];
            XP_GAME_SETTINGS setting = new XP_GAME_SETTINGS();
            setting.xp = node["xp"].AsInt;
            setting.maxSellingCount = node["maxSellingCount"].AsInt;
            setting.maxOrdersPerCustomer = node["maxOrdersPerCustomer"].AsInt;
            setting.maxOrdersToDemand = node["maxOrdersToDemand"].AsInt;
            setting.gameSetings = new List<MODE_SETTINGS>();
            JSONNode modes = node["gameSetings"];
            for (int j = 0; j < modes.Count; j++)
            {
                JSONNode modeNode = modes[j];
                MODE_SETTINGS mode = new MODE_SETTINGS();
                // Enum fields are cast straight from the JSON numbers, with no range check.
                mode.mode = (GAME_MODE)modeNode["mode"].AsInt;
                mode.dealyBwnTasks = new DELAY_TASK_GENERATION();
                mode.dealyBwnTasks.MIN_DELAY = modeNode["dealyBwnTasks"]["MIN_DELAY"].AsFloat;
                mode.dealyBwnTasks.MAX_DELAY = modeNode["dealyBwnTasks"]["MAX_DELAY"].AsFloat;
                mode.maxTasks = new MAX_TASK_GENERATION();
                mode.maxTasks.MIN_TASKS = modeNode["maxTasks"]["MIN_TASKS"].AsInt;
                mode.maxTasks.MAX_TASKS = modeNode["maxTasks"]["MAX_TASKS"].AsInt;
                mode.delayRefreshTasks = new TASK_GENERATION_DEALY_REFRESH_TIME();
                mode.delayRefreshTasks.MIN_DELAY = modeNode["delayRefreshTasks"]["MIN_DELAY"].AsFloat;
                mode.delayRefreshTasks.MAX_DELAY = modeNode["delayRefreshTasks"]["MAX_DELAY"].AsFloat;
                mode.categorySettings = new List<CATEGORY_SETTINGS>();
                JSONNode categories = modeNode["categorySettings"];
                for (int k = 0; k < categories.Count; k++)
                {
                    CATEGORY_SETTINGS category = new CATEGORY_SETTINGS();
                    category.category = (CUSTOMER_CATEGORY)categories[k]["category"].AsInt;
                    category.minPercentage = categories[k]["minPercentage"].AsInt;
                    category.maxPercentage = categories[k]["maxPercentage"].AsInt;
                    mode.categorySettings.Add(category);
                }
                setting.gameSetings.Add(mode);
            }
            settings.Add(setting);
        }
        return settings;
    }
}

/*
 * The catalogue of the map's buildings, one FactoryDetails per FACTORY_TYPE that can be built or
 * produces something, with the products each makes. A factory unlocks at the level of its first
 * product. Prices come from the welcome config through the set*Price calls.
 */
using System.Collections.Generic;

/// <summary>
/// This is a lazily made singleton around one catalogue list. The static lookups reach it through
/// Instance, so every caller, and the prices the set*Price calls write, share the same
/// FactoryDetails objects. Each FACTORY_TYPE appears in the list at most once, so a lookup by type
/// has a single answer.
/// </summary>
public class Factory
{
    /// <summary>
    /// Held only through Instance, and null until the first access.
    /// </summary>
    private static Factory instance;

    /// <summary>
    /// Gems for the production slot a factory buys next, by the number of slots it has now.
    /// </summary>
    public static int[] QUE_PRICE = { 0, 0, 5, 7, 9, 11, 13, 15, 17, 19 };

    /// <summary>
    /// Production slots a factory starts with, and the most it can buy up to.
    /// </summary>
    public const int DEFAULT_QUE_COUNT = 2;
    /// <summary>
    /// QUE_PRICE has ten entries, one per slot count from 0 to 9, so every count below this maximum
    /// has a price. A building with its 2 default slots pays QUE_PRICE[2] = 5 gems for a third
    /// slot, and one with 9 pays 19 for its tenth.
    /// </summary>
    public const int MAX_QUE_COUNT = 10;

    /// <summary>
    /// The last two arguments are the slot counts. The processing buildings get DEFAULT_QUE_COUNT
    /// and MAX_QUE_COUNT, cowshed and hencoop get 1 and 1, and apple tree, farm, market and the pet
    /// houses get 0 and 0. Market and the pet houses list no products, so GetFactoryThatProduces
    /// never returns them. A product listed by two entries would resolve to the earlier one.
    /// </summary>
    List<FactoryDetails> factoryDetails = new List<FactoryDetails>()
    {
        new FactoryDetails(FACTORY_TYPE.APPLE_TREE, new PRODUCT_IDS[] { PRODUCT_IDS.APPLE }, 0, 0),
        new FactoryDetails(FACTORY_TYPE.FARM, new PRODUCT_IDS[] { PRODUCT_IDS.WHEAT, PRODUCT_IDS.CORN, PRODUCT_IDS.COTTON, PRODUCT_IDS.STRAWBERRY, PRODUCT_IDS.TOMATO, PRODUCT_IDS.POTATO, PRODUCT_IDS.SILK }, 0, 0),
        new FactoryDetails(FACTORY_TYPE.COWSHED, new PRODUCT_IDS[] { PRODUCT_IDS.MILK }, 1, 1),
        new FactoryDetails(FACTORY_TYPE.BAKERY, new PRODUCT_IDS[] { PRODUCT_IDS.BREAD, PRODUCT_IDS.COOKIES, PRODUCT_IDS.BAGEL }, DEFAULT_QUE_COUNT, MAX_QUE_COUNT),
        new FactoryDetails(FACTORY_TYPE.HENCOOP, new PRODUCT_IDS[] { PRODUCT_IDS.EGG }, 1, 1),
        new FactoryDetails(FACTORY_TYPE.DAIRY, new PRODUCT_IDS[] { PRODUCT_IDS.CREAM, PRODUCT_IDS.CHEESE, PRODUCT_IDS.BUTTER, PRODUCT_IDS.YOGURT }, DEFAULT_QUE_COUNT, MAX_QUE_COUNT),
        new FactoryDetails(FACTORY_TYPE.MARKET, new PRODUCT_IDS[0], 0, 0),
        new FactoryDetails(FACTORY_TYPE.TEXTILE, new PRODUCT_IDS[] { PRODUCT_IDS.COTTON_FABRIC, PRODUCT_IDS.SILK_FABRIC }, DEFAULT_QUE_COUNT, MAX_QUE_COUNT),
        new FactoryDetails(FACTORY_TYPE.TAILOR, new PRODUCT_IDS[] { PRODUCT_IDS.SHIRT, PRODUCT_IDS.HAT, PRODUCT_IDS.DRESS, PRODUCT_IDS.SUIT }, DEFAULT_QUE_COUNT, MAX_QUE_COUNT),
        new FactoryDetails(FACTORY_TYPE.SNACK, new PRODUCT_IDS[] { PRODUCT_IDS.POPCORN, PRODUCT_IDS.CHEESE_BURGER, PRODUCT_IDS.SANDWICH, PRODUCT_IDS.NACHOS, PRODUCT_IDS.PIZZA, PRODUCT_IDS.BAKED_POTATO_WRAP, PRODUCT_IDS.STRAWBERRY_JAM, PRODUCT_IDS.FRIES, PRODUCT_IDS.BAKED_POTATO }, DEFAULT_QUE_COUNT, MAX_QUE_COUNT),
        new FactoryDetails(FACTORY_TYPE.ICECREAM, new PRODUCT_IDS[] { PRODUCT_IDS.STRAWBERY_MILK_SHAKE, PRODUCT_IDS.ICECREAM, PRODUCT_IDS.POPSICLE, PRODUCT_IDS.FROZEN_YOGURT, PRODUCT_IDS.STRABERRY_YOGURT, PRODUCT_IDS.APPLE_JUICE }, DEFAULT_QUE_COUNT, MAX_QUE_COUNT),
        new FactoryDetails(FACTORY_TYPE.PASTRY, new PRODUCT_IDS[] { PRODUCT_IDS.MUFFIN, PRODUCT_IDS.PASTERY, PRODUCT_IDS.CHEESE_CAKE, PRODUCT_IDS.STRAWBERY_ROLL, PRODUCT_IDS.Apple_PIE }, DEFAULT_QUE_COUNT, MAX_QUE_COUNT),
        new FactoryDetails(FACTORY_TYPE.DOG_HOUSE, new PRODUCT_IDS[0], 0, 0),
        new FactoryDetails(FACTORY_TYPE.CAT_HOUSE, new PRODUCT_IDS[0], 0, 0),
    };

    /// <summary>
    /// The catalogue is built on the first access and kept from then on; every static helper below
    /// goes through this property, so calling any of them first creates it.
    /// </summary>
    public static Factory Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Factory();
            }
            return instance;
        }
    }

    /// <summary>
    /// The catalogue entry of a type, or null for a map item that is no factory (barn, supplier...).
    /// </summary>
    public static FactoryDetails GetFactory(FACTORY_TYPE type)
    {
        // List.Find returns the first match or null. DECORATIVE, which getFactoryName does name,
        // has no entry here and so gives null.
        return Instance.factoryDetails.Find(x => x.TYPE == type);
    }

    public static FactoryDetails GetFactory(int type)
    {
        // Any int, including one outside FACTORY_TYPE, is cast straight through; a value with no
        // catalogue entry gives null.
        return GetFactory((FACTORY_TYPE)type);
    }

    /// <summary>
    /// The building that makes a product, or null when none does (bought-in products).
    /// </summary>
    public static FactoryDetails GetFactoryThatProduces(int productId)
    {
        // The scan walks the entries in list order and the products within each. CREAM, for
        // example, is found in DAIRY's array and returns that entry, while an id that no array
        // lists falls through to null.
        List<FactoryDetails> list = Instance.factoryDetails;
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = 0; j < list[i].FactoryItems.Length; j++)
            {
                if ((int)list[i].FactoryItems[j] == productId)
                {
                    return list[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// How many buildings the player can place more of now, market excepted; 0 once the build
    /// shop's factories were visited, when considerVisit is set.
    /// </summary>
    public int getNewUnlockedFacotryCount(bool considerVisit = true)
    {
        // With considerVisit false, the visit flag is ignored and the count below is always taken.
        if (considerVisit && Singleton<FtueManager>.Instance.AlreadyVisitedFactories)
        {
            return 0;
        }
        int count = 0;
        for (int i = 0; i < factoryDetails.Count; i++)
        {
            FactoryDetails details = factoryDetails[i];
            // MARKET is never counted, whatever its limit.
            if (details.TYPE == FACTORY_TYPE.MARKET)
            {
                continue;
            }
            int planted = 0;
            // TryGetValue leaves planted at 0 for a type never placed, so an unbuilt type counts
            // whenever its MaxFactories is above 0. A type at its limit, for example one planted
            // against a MaxFactories of 1, does not count.
            Inventory.Instance.alreadyPlantedFactories.TryGetValue(details.TYPE, out planted);
            if (planted < details.MaxFactories)
            {
                count++;
            }
        }
        // The result is at most 13, the number of entries other than MARKET.
        return count;
    }

    /// <summary>
    /// DECORATIVE gets a name here even though the catalogue has no entry for it; any other
    /// unlisted type falls back to the generic factory name.
    /// </summary>
    public static string getFactoryName(FACTORY_TYPE type)
    {
        switch (type)
        {
            case FACTORY_TYPE.APPLE_TREE: return SupermallConstants.Apple_Tree;
            case FACTORY_TYPE.FARM: return SupermallConstants.Farm;
            case FACTORY_TYPE.COWSHED: return SupermallConstants.Cowshed;
            case FACTORY_TYPE.BAKERY: return SupermallConstants.Bakery;
            case FACTORY_TYPE.HENCOOP: return SupermallConstants.Hencoop;
            case FACTORY_TYPE.DAIRY: return SupermallConstants.Dairy;
            case FACTORY_TYPE.MARKET: return SupermallConstants.Market;
            case FACTORY_TYPE.TEXTILE: return SupermallConstants.Textile_Factory;
            case FACTORY_TYPE.TAILOR: return SupermallConstants.Tailor_Factory;
            case FACTORY_TYPE.SNACK: return SupermallConstants.Snack_Factory;
            case FACTORY_TYPE.ICECREAM: return SupermallConstants.Icecream_Factory;
            case FACTORY_TYPE.PASTRY: return SupermallConstants.Pastry_Factory;
            case FACTORY_TYPE.DECORATIVE: return SupermallConstants.Decorative;
            case FACTORY_TYPE.DOG_HOUSE: return SupermallConstants.Dog_House;
            case FACTORY_TYPE.CAT_HOUSE: return SupermallConstants.Cat_House;
            default: return SupermallConstants.Factory;
        }
    }

    /// <summary>
    /// Only Create_Factory reads details, so the other task types work with a null details; an
    /// unknown type gives an empty title.
    /// </summary>
    public static string getTitleForTask(TaskType type, FactoryDetails details)
    {
        switch (type)
        {
            case TaskType.Create_Factory: return getFactoryName(details.TYPE);
            case TaskType.Create_Product: return SupermallConstants.Create_new_item;
            case TaskType.Collect_Product: return SupermallConstants.Collect_Prodcut;
            case TaskType.Create_DeCoratve: return SupermallConstants.Decorate_Village;
            default: return string.Empty;
        }
    }

    /// <summary>
    /// The line that tells what a building is for, shown on its task.
    /// </summary>
    public static string getCreateMessegeForTaskFromDictionary(FactoryDetails details)
    {
        // details must be non-null here. MARKET, DECORATIVE and any other type without a case give
        // an empty message.
        switch (details.TYPE)
        {
            case FACTORY_TYPE.APPLE_TREE: return SupermallConstants.Always_collect_the_apples_from_backyard_for_free;
            case FACTORY_TYPE.FARM: return SupermallConstants.andharvestcropsonyourfarmland;
            case FACTORY_TYPE.COWSHED: return SupermallConstants.Getfreshmilkfromcowshedanduseittomakallyummyproducts;
            case FACTORY_TYPE.HENCOOP: return SupermallConstants.CollectthoseeggsfromHenCooptomakeallthosedeliciouspastriescake;
            case FACTORY_TYPE.BAKERY: return SupermallConstants.MuffinPastryorApplepiebakitinthebakeryeatandenjoy;
            case FACTORY_TYPE.DAIRY: return SupermallConstants.CreateyourhighquilityCheeseButterYougurtandCreame;
            case FACTORY_TYPE.SNACK: return SupermallConstants.MunchonNachosSandwichJamandfriesthesnackfactoryprovidesitall;
            case FACTORY_TYPE.TAILOR: return SupermallConstants.Tailorshopmakesthebestclothesintown;
            case FACTORY_TYPE.TEXTILE: return SupermallConstants.CottonandSilmakethefinestfabricthatyoucangetfromtheTextilefactory;
            case FACTORY_TYPE.ICECREAM: return SupermallConstants.Besticecreamafactorycanmake;
            case FACTORY_TYPE.PASTRY: return SupermallConstants.Yummypastryismadeinthisfactroy;
            case FACTORY_TYPE.DOG_HOUSE: return SupermallConstants.Adopt_dog;
            case FACTORY_TYPE.CAT_HOUSE: return SupermallConstants.Adopt_Cat;
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Each setter forwards the config string to its entry's setPrice. Every type used here has a
    /// catalogue entry, so GetFactory is not null for them. MARKET has no setter here.
    /// </summary>
    public void setFarmPrices(string data) { GetFactory(FACTORY_TYPE.FARM).setPrice(data); }
    public void setAppleTreePrice(string data) { GetFactory(FACTORY_TYPE.APPLE_TREE).setPrice(data); }
    public void setBakeryPrice(string data) { GetFactory(FACTORY_TYPE.BAKERY).setPrice(data); }
    public void setDAIRYPrice(string data) { GetFactory(FACTORY_TYPE.DAIRY).setPrice(data); }
    public void setCowShedPrice(string data) { GetFactory(FACTORY_TYPE.COWSHED).setPrice(data); }
    public void setHenCoopPrice(string data) { GetFactory(FACTORY_TYPE.HENCOOP).setPrice(data); }
    public void setIceCreamPrice(string data) { GetFactory(FACTORY_TYPE.ICECREAM).setPrice(data); }
    public void setPastryPrice(string data) { GetFactory(FACTORY_TYPE.PASTRY).setPrice(data); }
    public void setSnacksPrice(string data) { GetFactory(FACTORY_TYPE.SNACK).setPrice(data); }
    public void setTailorPrice(string data) { GetFactory(FACTORY_TYPE.TAILOR).setPrice(data); }
    public void setTextilePrice(string data) { GetFactory(FACTORY_TYPE.TEXTILE).setPrice(data); }
    public void setCatHousePrices(string data) { GetFactory(FACTORY_TYPE.CAT_HOUSE).setPrice(data); }
    public void setDogHousePrices(string data) { GetFactory(FACTORY_TYPE.DOG_HOUSE).setPrice(data); }
}

using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// The visited friend's farm, read from the GET_FRIENDS_DATA answer: the save game (setJson: level,
/// map items, products, pets, supermarket upgrade, sellers), the map's customers, cart and truck
/// (setDemandGenerationDetails), the tree sets (setTresetData) and the seller's deal
/// (setSelelrmanagementData). It stands beside the player's own state and changes none of it.
/// </summary>
public class FriendsMapInfo
{
    public static int currentXp = 1;
    public static float currentsubXp;
    public static int friendsSupermallUPgradeIndex;
    static List<int> sellerPackageStates = new List<int>();

    static FriendsMapInfo instance;

    List<MapItem> itemsOnMap = new List<MapItem>();
    List<MapCustomerDetails> mapCustomerDetails = new List<MapCustomerDetails>();
    Dictionary<int, ProductInfo> products = new Dictionary<int, ProductInfo>();
    public Deal currentDeal;
    public MapTransportDetails Cart;
    public MapTransportDetails Truck;
    public List<PetData> pets = new List<PetData>();
    Dictionary<string, TreeSetData> listOfTreeSet = new Dictionary<string, TreeSetData>();
    List<string> listOfTreeSetCleared = new List<string>();

    public static FriendsMapInfo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FriendsMapInfo();
            }
            return instance;
        }
    }

    public static void setNull()
    {
        instance = null;
    }

    public List<MapItem> ItemsOnMap
    {
        get { return itemsOnMap; }
    }

    public List<MapCustomerDetails> MapCustomerDetails
    {
        get { return mapCustomerDetails; }
    }

    public Dictionary<string, TreeSetData> ListOfTreeSet
    {
        get { return listOfTreeSet; }
    }

    public List<string> ListOfTreeSetCleared
    {
        get { return listOfTreeSetCleared; }
    }

    public PetData isPetAvailable(Pet pet)
    {
        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i].PetType == pet)
            {
                return pets[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The friend's stock of a product (count, organic count, whether it came from a seller).
    /// </summary>
    public static ProductInfo GetProduct(int id)
    {
        ProductInfo product;
        if (Instance.products.TryGetValue(id, out product))
        {
            return product;
        }
        return new ProductInfo(id, 0, Inventory.GetProduct((PRODUCT_IDS)id).Name, false);
    }

    /// <summary>
    /// Sam's packages the friend has ready or running, as Market.getNewSellerUnlockedCount counts the player's.
    /// </summary>
    public static int getNewSellerUnlockedCount()
    {
        int count = 0;
        if (currentXp >= Market.Sellers[0].LevelForUnlcok)
        {
            for (int i = 0; i < sellerPackageStates.Count; i++)
            {
                if (sellerPackageStates[i] == 2 || sellerPackageStates[i] == 1)
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// The friend's save game, as Game.GameData writes it: "xp", "inv" (Inventory.getJsonData),
    /// "map" (MapInfo.getJson), "market" (Market.getJson) and "ftue" (FtueManager.getJosn).
    /// </summary>
    public void setJson(JSONNode root)
    {
        JSONNode xp = root["xp"];
        currentXp = xp["xp"] != null ? xp["xp"].AsInt : 1;
        currentsubXp = xp["subXp"].AsFloat;

        friendsSupermallUPgradeIndex = root["ftue"]["smI"].AsInt;

        sellerPackageStates.Clear();
        JSONArray sellers = root["market"]["sellers"].AsArray;
        if (sellers != null && sellers.Count > 0)
        {
            JSONArray packages = sellers[0]["pkges"].AsArray;
            for (int i = 0; packages != null && i < packages.Count; i++)
            {
                sellerPackageStates.Add(packages[i]["st"].AsInt);
            }
        }

        // Inventory.getJsonData: "pdts" in the order of the catalogue, and the pets.
        products.Clear();
        ProductInfo[] catalogue = Inventory.Instance.ProductInfo;
        JSONArray pdts = root["inv"]["pdts"].AsArray;
        for (int i = 0; pdts != null && i < pdts.Count && i < catalogue.Length; i++)
        {
            ProductInfo product = new ProductInfo(catalogue[i].Id, pdts[i]["cnt"].AsInt, catalogue[i].Name, pdts[i]["bFS"].AsInt == 1);
            product.OrganicCount = pdts[i]["pcnt"].AsInt;
            products[catalogue[i].Id] = product;
        }
        pets.Clear();
        JSONArray petArray = root["inv"]["pets"].AsArray;
        for (int i = 0; petArray != null && i < petArray.Count; i++)
        {
            PetData pet = new PetData();
            pet.setJosn(petArray[i]);
            pets.Add(pet);
        }

        itemsOnMap.Clear();
        JSONArray items = root["map"]["items"].AsArray;
        for (int i = 0; items != null && i < items.Count; i++)
        {
            itemsOnMap.Add(MapInfo.readItem(items[i], false));
        }
    }

    /// <summary>
    /// The customers walking the friend's map, and its cart and truck.
    /// </summary>
    public void setDemandGenerationDetails(DemandGenerationDetails details)
    {
        mapCustomerDetails = details.customers;
        Cart = details.cart;
        Truck = details.truck;
    }

    public void setTresetData(TreeSetDataController data)
    {
        listOfTreeSet = data.ListOfTreeSet;
        listOfTreeSetCleared = data.ListOfTreeSetCleared;
    }

    /// <summary>
    /// The deal the friend's seller offers.
    /// </summary>
    public void setSelelrmanagementData(SellerManagement data)
    {
        currentDeal = data.currentDeal;
    }
}

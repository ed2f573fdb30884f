/*
 * The player's farm map as the save game holds it: the items on the map (MapItem, with their
 * production and jobs) and the items put back into storage (StoredItem), read and written by
 * setJson and getJson. tileIndex is the draw rank of every tile of the map.
 */
using System.Collections.Generic;
using SimpleJSON;

public class MapInfo
{
    /// <summary>
    /// The map is MAP_SIZE tiles square.
    /// </summary>
    public const int MAP_SIZE = 60;

    /// <summary>
    /// Each tile's draw rank: 0 for the tile farthest back ([MAP_SIZE - 1, MAP_SIZE - 1]), one more
    /// for each row nearer the viewer, so a tile with a higher rank is drawn over one with a lower.
    /// </summary>
    public static int[,] tileIndex = createTileIndex();

    private static MapInfo instance;

    private List<MapItem> itemsOnMap = new List<MapItem>();
    private List<StoredItem> storedItems = new List<StoredItem>();

    static int[,] createTileIndex()
    {
        int[,] index = new int[MAP_SIZE, MAP_SIZE];
        for (int x = 0; x < MAP_SIZE; x++)
        {
            for (int y = 0; y < MAP_SIZE; y++)
            {
                index[x, y] = 2 * (MAP_SIZE - 1) - x - y;
            }
        }
        return index;
    }

    public static MapInfo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MapInfo();
            }
            return instance;
        }
    }

    public static void setInstanceToNull()
    {
        instance = null;
    }

    public List<MapItem> ItemsOnMap
    {
        get
        {
            return itemsOnMap;
        }
    }

    /// <summary>
    /// The stored count of a kind of item, or null when none was ever stored.
    /// </summary>
    public StoredItem getStoredItem(FACTORY_TYPE type, Decorative_type decorativeType)
    {
        for (int i = 0; i < storedItems.Count; i++)
        {
            if (storedItems[i].factoryType == type && storedItems[i].decorativeType == decorativeType)
            {
                return storedItems[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Puts one item of a kind into storage, to be placed again without paying.
    /// </summary>
    public void storeItem(FACTORY_TYPE type, Decorative_type decorativeType)
    {
        StoredItem item = getStoredItem(type, decorativeType);
        if (item == null)
        {
            item = new StoredItem();
            item.factoryType = type;
            item.decorativeType = decorativeType;
            storedItems.Add(item);
        }
        item.count++;
    }

    public JSONObject getJson()
    {
        JSONObject json = new JSONObject();
        JSONArray items = new JSONArray();
        for (int i = 0; i < itemsOnMap.Count; i++)
        {
            items.Add(itemsOnMap[i].getJson());
        }
        json.Add("items", items);
        JSONArray stored = new JSONArray();
        for (int i = 0; i < storedItems.Count; i++)
        {
            stored.Add(storedItems[i].getJson());
        }
        json.Add("stored", stored);
        return json;
    }

    /// <summary>
    /// Rebuilds the map from the save game: each item with its production, queue, products to
    /// collect and state; a job that was running is put back in JobController.
    /// </summary>
    public void setJson(JSONNode json)
    {
        itemsOnMap.Clear();
        storedItems.Clear();
        JSONArray items = json["items"].AsArray;
        for (int i = 0; items != null && i < items.Count; i++)
        {
            itemsOnMap.Add(readItem(items[i], true));
        }
        JSONArray stored = json["stored"].AsArray;
        for (int i = 0; stored != null && i < stored.Count; i++)
        {
            StoredItem item = new StoredItem();
            item.factoryType = (FACTORY_TYPE)stored[i]["fT"].AsInt;
            item.decorativeType = (Decorative_type)stored[i]["dT"].AsInt;
            item.count = stored[i]["cnt"].AsInt;
            storedItems.Add(item);
        }
    }

    /// <summary>
    /// One map item as MapItem.getJson writes it. Only the player's own map (ownMap) adds to the
    /// player's planted counts and runs its jobs in JobController; a friend's farm is shown as it stands.
    /// </summary>
    public static MapItem readItem(JSONNode node, bool ownMap)
    {
        MapItem item = new MapItem(node["i_Id"].AsInt, node["d_Id"].AsInt, ownMap);
        item.MapItemPositionRow = node["row"].AsInt;
        item.MapItemPositionCol = node["col"].AsInt;
        item.setFlipID(node["f_Id"].AsInt);
        item.FlipAnimID = node["f_AId"].AsInt;
        item.CurrentQueCount = node["cQCnt"].AsInt;

        Job job = readJob(node["j_mapI"]);
        if (job != null)
        {
            job.Callback = item;
            item.JobAssign = job;
            if (ownMap)
            {
                JobController.getInstance().addJob(job);
            }
        }

        JSONArray production = node["pro_Items"].AsArray;
        if (production != null && item.ProductionItems != null)
        {
            for (int i = 0; i < production.Count && i < item.ProductionItems.Length; i++)
            {
                readProductionItem(production[i], item.ProductionItems[i], ownMap);
            }
        }

        JSONArray queue = node["qForPro"].AsArray;
        if (queue != null && item.QueueForProduction != null)
        {
            for (int i = 0; i < queue.Count; i++)
            {
                // A production item queued itself (the apple tree's) is saved twice alike: it is
                // the same item again, not a copy.
                int same = -1;
                for (int k = 0; production != null && k < production.Count && k < item.ProductionItems.Length; k++)
                {
                    if (production[k].ToString() == queue[i].ToString() && !item.QueueForProduction.Contains(item.ProductionItems[k]))
                    {
                        same = k;
                        break;
                    }
                }
                if (same != -1)
                {
                    item.QueueForProduction.Add(item.ProductionItems[same]);
                    continue;
                }
                ProductionItem queued = item.getProductionItem((PRODUCT_IDS)queue[i]["i_ID"].AsInt);
                if (queued != null)
                {
                    readProductionItem(queue[i], queued, ownMap);
                    item.QueueForProduction.Add(queued);
                }
            }
        }

        JSONArray toCollect = node["proToClct"].AsArray;
        if (toCollect != null && item.ProductToCollect != null)
        {
            for (int i = 0; i < toCollect.Count; i++)
            {
                item.ProductToCollect.Add((PRODUCT_IDS)toCollect[i].AsInt);
            }
        }

        item.State = node["st"].AsInt;
        return item;
    }

    /// <summary>
    /// A production item's product, state and job; only a job that is being worked on runs.
    /// </summary>
    static void readProductionItem(JSONNode node, ProductionItem productionItem, bool ownMap)
    {
        PRODUCT_IDS id = (PRODUCT_IDS)node["i_ID"].AsInt;
        if (id != productionItem.ItemID)
        {
            if (id == PRODUCT_IDS.NONE)
            {
                productionItem.ResetProductInfo();
            }
            else
            {
                productionItem.SetProductInfo(Inventory.GetProduct(id));
            }
        }
        productionItem.State = node["st"].AsInt;
        Job job = readJob(node["j"]);
        productionItem.Job = job;
        if (job != null)
        {
            job.Callback = productionItem;
            if (ownMap && (productionItem.State == ProductionItem.STATE_IS_WORKING || productionItem.State == ProductionItem.STATE_IS_SKIP))
            {
                JobController.getInstance().addJob(job);
            }
        }
    }

    /// <summary>
    /// A saved job, or null where the item had none (an empty object).
    /// </summary>
    static Job readJob(JSONNode node)
    {
        if (node == null || node.Count == 0)
        {
            return null;
        }
        return new Job().set_JSON_Object_Job(node.ToString());
    }
}

/*
 * Holds one product type's stock, split into a plain count and an organic count whose sum is Qty,
 * alongside catalogue data such as unlock level, shelf, recipe, price and production time. Stock
 * grows through AddCount, which can report to ProductsCountMaintainer, and shrinks through
 * RemoveCount, which takes organic units first. getJson saves only counts and flags, and the
 * catalogue fields are marked NonSerialized, so they come only from the full constructor.
 * CompareTo sorts by total quantity and sets apart seller items holding four or more organic
 * units.
 */
using System;
using UnityEngine;
using System.Linq;
using SimpleJSON;
using System.Text;

[Serializable]
public class ProductInfo : IComparable<ProductInfo>
{
    [NonSerialized] string pName;
    /// <summary>
    /// Plain, non-organic stock; Qty adds the organic count to it.
    /// </summary>
    int pCount = 0;
    [NonSerialized] int pLevelForUnlock;
    int pOrganicCount = 0;
    [NonSerialized] int pAvailableLevelForMall;
    int pXpToReward;
    [NonSerialized] Color pColour;
    [NonSerialized] int pShelfType;
    [NonSerialized] int pCategory;
    [NonSerialized] bool pSaleable;
    [NonSerialized] int pMaxDemand;
    [NonSerialized] Ingredient[] pInputItems;
    [NonSerialized] float pSellingCost;
    [NonSerialized] long pTime;
    [NonSerialized] int pProductionUnit;
    public bool pOrganicCreated;
    public bool bFromSeller = false;
    bool pLocked;

    int pId = -1;  // Unique id for a product type

    /// <summary>
    /// Catalogue constructor: the starting qty goes into the organic count without a report to the
    /// maintainer, and milk and wheat start with OrganicCreated set.
    /// </summary>
    public ProductInfo(PRODUCT_IDS id, string name, int qty, int levelForUnlock, int availableLevelForMall, Color colour, int shelfType, CATEGORY category, bool saleable, int maxDemand, Ingredient[] inputItems,
                       float sellingCost, long time, int productionUnit, bool locked, int xpToReward)
    {
        pId = (int)id;
        pName = name;
        if (id == PRODUCT_IDS.MILK || id == PRODUCT_IDS.CORN)
            AddCount(qty, true, false);
        else
            AddCount(qty, true, false);
        pLevelForUnlock = levelForUnlock;
        pColour = colour;
        pShelfType = shelfType;
        pCategory = (int)category;
        pSaleable = saleable;
        pMaxDemand = maxDemand;
        pInputItems = inputItems;
        pSellingCost = sellingCost;
        pTime = time;
        pProductionUnit = productionUnit;
        pAvailableLevelForMall = availableLevelForMall;
        pLocked = locked;
        this.pXpToReward = xpToReward;
        if (id == PRODUCT_IDS.MILK || id == PRODUCT_IDS.WHEAT)
            OrganicCreated = true;
    }

    public ProductInfo(int id, int count, int levelForUnlock)
    {
        pId = id;
        pCount = count;
        pLevelForUnlock = levelForUnlock;
    }

    public ProductInfo(int id, int qty, string name)
    {
        pId = id;
        pCount = qty;
        pName = name;
    }

    public ProductInfo(int id, int qty, string name, bool _bFromSeller)
    {
        pId = id;
        pCount = qty;
        pName = name;
        bFromSeller = _bFromSeller;
    }

    public ProductInfo()
    {
    }

    /// <summary>
    /// Only counts and flags are written; the product id and catalogue data are not among the keys.
    /// </summary>
    public JSONObject getJson() {
        JSONObject obj = new JSONObject();
        obj.Add("cnt", new JSONNumber((double)pCount));
        obj.Add("pcnt", new JSONNumber((double)pOrganicCount));
        obj.Add("Lkd", new JSONNumber((double)(pLocked ? 1 : 0)));
        obj.Add("OCreated", new JSONNumber((double)(pOrganicCreated ? 1 : 0)));
        obj.Add("bFS", new JSONNumber((double)(bFromSeller ? 1 : 0)));
        return obj;
    }

    public int Id { get { return pId; } }
    public string Name { get { return pName; } }
    public int Qty { get { return pCount + pOrganicCount; } }
    public int NonOrganic { get { return pCount; } }
    public int LevelForUnlock { get { return pLevelForUnlock; } }
    public int OrganicCount { get { return pOrganicCount; } set { this.pOrganicCount = value; } } 
    public int AvailableLevelForMall { get { return pAvailableLevelForMall; } }
    public int XpToReward { get { return pXpToReward; } }

    public string IconName {
        get { return pName; }
    }

    /// <summary>
    /// Shared by every instance and cleared before each use; the two icon name properties build
    /// their strings in it.
    /// </summary>
    static StringBuilder sb = new StringBuilder();

    public string SamProductIconName {
        get {
            sb.Length = 0;
            sb.Capacity = 0;
            sb.Append(pName);
            sb.Append("_sam");
            return sb.ToString();
        }
    }

    public string OrganincProductIconName {
        get {
            sb.Length = 0;
            sb.Capacity = 0;
            sb.Append(pName);
            sb.Append("_o");
            return sb.ToString();
        }
    }
    public Color Colour { get { return pColour; } }
    public int ShelfType { get { return pShelfType; } }
    public int Category { get { return pCategory; } }
    public bool Saleable { get { return pSaleable; } }
    public int MaxDemand { get { return pMaxDemand; } }
    public Ingredient [] Ingredient { get { return pInputItems; }}
    public float SellingCost { get { return pSellingCost; } }
    /// <summary>
    /// pTime is held in minutes: a value of 2 gives 120000 ms.
    /// </summary>
    public long Time { get { return pTime * 1000 * 60; } }//converting back to milliseconds
    public int ProductionUnit { get { return pProductionUnit; } }

    public bool OrganicCreated
    {
        get
        {
            return pOrganicCreated;
        }
        set
        {
            pOrganicCreated = value;
        }
    }

    public bool BFromSeller
    {
        get
        {
            return bFromSeller;
        }
        set
        {
            bFromSeller = value;
        }
    }

    public bool Locked
    {
        get
        {
            return pLocked;
        }

        set
        {
            pLocked = value;
        }
    }

    /// <summary>
    /// Adds to the organic or the plain count, reporting to ProductsCountMaintainer only when
    /// checkMainter is true. The return value is the plain count, even when organic units were
    /// added.
    /// </summary>
    public int AddCount(int count, bool isOrganic = false, bool checkMainter = true)
    {
        if (checkMainter)
        {
            if (isOrganic)
                ProductsCountMaintainer.getInstance().addOrganicProductsProduced(this.Name, count);
            else
                ProductsCountMaintainer.getInstance().addunOrganicProductsBaught(this.Name, count);
        }

        if (isOrganic)
            pOrganicCount += count;
        else
            pCount += count;
        return pCount;
    }

    /// <summary>
    /// Adds both kinds at once, with no report to the maintainer.
    /// </summary>
    public int AddCountClosingMall(int count, int organicQty)
    {
        pOrganicCount += organicQty;
        pCount += count;
        return pCount;
    }

    public void SetValue(int count, bool isLocked)
    {
        pCount = count;
        pLocked = isLocked;
    }

    /// <summary>
    /// Removes from one kind only; when count is at least what is held, that count drops to zero
    /// instead of below.
    /// </summary>
    public void trash5(int count, bool organic)
    {
        if (organic)
        {
            if (pOrganicCount > count)
            {
                pOrganicCount -= count;
                count = 0;
            }
            else
            {
                pOrganicCount = 0;
            }
        }
        else
        {
            if (pCount > count)
            {
                pCount -= count;
                count = 0;
            }
            else
            {
                pCount = 0;
            }
        }
    }

    /// <summary>
    /// Takes organic units first and returns {organic taken, plain taken}. Example: organic 3,
    /// plain 10 and count 5 leave organic 0 and plain 8 and return {3, 2}. If plain stock runs
    /// short it is clamped to zero, but the second slot still holds the full remainder asked for.
    /// </summary>
    public int[] RemoveCount(int count)
    {
        int[] temp = new int[2];
        if (this.pOrganicCount > count)
        {
            this.pOrganicCount -= count;
            temp[0] = count;
            temp[1] = 0;
            count = 0;
        }
        else
        {
            temp[0] = this.pOrganicCount;
            temp[1] = count - this.pOrganicCount;
            count -= this.pOrganicCount;
            this.pOrganicCount = 0;
        }
        pCount -= count;
        if(pCount <= 0) {
            pCount = 0;
        }

        if (this.pOrganicCount <= 0)
        {
            this.pOrganicCount = 0;
        }

        return temp;
    }

    public void ResetCount()
    {
        pCount = 0;
        pOrganicCount = 0;
    }

    public void SetColor(Color clr)
    {
        pColour = clr;
    }

    /// <summary>
    /// Items from a seller with four or more organic units rank after all others and equal to each
    /// other; any other pair compares by Qty. Example: true.CompareTo(false) is 1, so a qualifying
    /// item sorts after a non-qualifying one.
    /// </summary>
    public int CompareTo(ProductInfo obj)
    {
        if (bFromSeller)
        {
            int res = Qty.CompareTo(obj.Qty);
            if(OrganicCount >= 4)
            {
                res = bFromSeller.CompareTo(obj.BFromSeller && obj.OrganicCount >= 4);
            }
            else if (obj.BFromSeller && obj.OrganicCount >= 4)
            {
                res = -1;
            }
            return res;
        }
        else
        {
            if (obj.BFromSeller && obj.OrganicCount >= 4)
                return -1;
            return Qty.CompareTo(obj.Qty);
        }
    }
}

/// <summary>
/// An input item held in ProductInfo's input array: a product id paired with a quantity.
/// </summary>
public class Ingredient
{
    public PRODUCT_IDS Id;
    public int Qty;

    public Ingredient(PRODUCT_IDS id, int qty)
    {
        this.Id = id;
        this.Qty = qty;
    }
}

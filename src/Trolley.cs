/// <summary>
/// The hero's trolley. It holds a count of items loaded from the inventory for the products on
/// the shelves; the items stay counted in the inventory until they are put on a shelf.
/// </summary>
public class Trolley
{
    static Trolley instance;

    int currentItemsCount;
    int trolleyLimit;

    public static Trolley getInstance()
    {
        if (instance == null)
        {
            instance = new Trolley();
            instance.resetLimit();
        }
        return instance;
    }

    public int CurrentItemsCount
    {
        get
        {
            return currentItemsCount;
        }
    }

    public int TrolleyLimit
    {
        get
        {
            return trolleyLimit;
        }
    }

    /// <summary>
    /// Takes the limit of the trolley's current upgrade.
    /// </summary>
    public void resetLimit()
    {
        trolleyLimit = SupermallDesigner.getTrolleyLimit(FtueManager.Instance.TrolyUpgradeIndex);
    }

    /// <summary>
    /// How many items fillTrolley would load: the free room, at most the shelf products' stock
    /// not yet in the trolley.
    /// </summary>
    public int intemsTofillTrolley()
    {
        int room = trolleyLimit - currentItemsCount;
        int available = Inventory.Instance.totalItemAssignShelf() - currentItemsCount;
        int items = room < available ? room : available;
        return items > 0 ? items : 0;
    }

    public void fillTrolley()
    {
        currentItemsCount += intemsTofillTrolley();
    }

    /// <summary>
    /// How many of the product go from the trolley to a shelf asking for count: bounded by the
    /// trolley's load and the product's stock.
    /// </summary>
    public int fillFromTrolley(int count, int productId)
    {
        int moved = count;
        if (moved > currentItemsCount)
        {
            moved = currentItemsCount;
        }
        int stock = Inventory.GetProduct(productId).Qty;
        if (moved > stock)
        {
            moved = stock;
        }
        return moved > 0 ? moved : 0;
    }

    public void RemoveFromTrolley(int count)
    {
        currentItemsCount -= count;
        if (currentItemsCount < 0)
        {
            currentItemsCount = 0;
        }
    }
}

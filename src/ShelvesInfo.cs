/*
 * Holds the shop's shelf layout: which product each of ten shelves stocks, its stock and organic
 * stock, its lock state and its grid node. ShelvesInfo is a lazily created singleton, read from a
 * binary file named after the current scene or after a given name. When no file yields data, init
 * builds it fresh. init fills the shelves from SupermallEngine's inventory list, and Load later
 * re-binds saved shelves to their scene views and tiles; both advance the shared static pid. Shelf
 * tracks stock per shelf, reports served organic items to ObjectiveHandler and reports sold items
 * to ProductsCountMaintainer. JSON export and import use the same key names, and import writes
 * straight to the binary file.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Shelf {
  /// <summary>
  /// Marked for Unity's serializer. The class is also [System.Serializable], so runtime
  /// serialization covers every field not marked [NonSerialized].
  /// </summary>
  [UnityEngine.SerializeField]
  int shelfID;
  int currentItemId;
  int currentUpgradeId;
  int currentItemsCount;
  int OrganicProductCount;
  bool locked;
  int[] nodeID;
  /// <summary>
  /// The view, target node and queue are scene objects and are skipped by serialization. A shelf
  /// read back from disk therefore has them null until they are set again, as Load does for
  /// ShelfView.
  /// </summary>
  [NonSerialized]
  ShelfView shelfView;
  bool shelfBusy;
  [NonSerialized]
  ANode targetNode;
  [NonSerialized]
  List<Transform> activeQueue;

  public struct ShelfBusyByCustomer
  {
      public  bool ShelfBusy ;
    public int CustomerId;
  }

  public Shelf() { }

  /// <summary>
  /// OrganicProductCount is not a parameter and starts at 0.
  /// </summary>
  public Shelf(int shelfID, int currentItemId, int currentUpgradeId, int currentItemsCount, bool locked, int[] nodeId, ShelfView shelfview) {
    this.shelfID = shelfID;
    this.currentItemId = currentItemId;
    this.currentUpgradeId = currentUpgradeId;
    this.currentItemsCount = currentItemsCount;
    this.locked = locked;
    this.nodeID = nodeId;
    this.shelfView = shelfview;
  }


  /// <summary>
  /// Organic stock is counted inside currentItemsCount, not on top of it.
  /// AddShelfProductToInventory returns the difference between the two as ordinary stock.
  /// </summary>
  public int OrgacnicItemCount
  {
      get { return OrganicProductCount; }
      set { OrganicProductCount = value; }
  }

    public void addOrganicProductCount(int count)
    {
        OrganicProductCount = OrganicProductCount + count;
    }
  public ShelfView ShelfView
  {
    get { return shelfView; }
    set { shelfView = value; }
  }

  public bool ShelfBusy
  {
    get { return shelfBusy; }
    set { shelfBusy = value; }
  }

  public ANode TargetNode
  {
    get { return targetNode; }
    set { targetNode = value; }
  }

  public List<Transform> ActiveQueue {
    get { return activeQueue; }
    set { activeQueue = value; }
  }

  public int[] NodeID
  {
    get { return nodeID; }
    set { nodeID = value; }
  }

  public int CurrentItemId
  {
    get { return currentItemId; }
    set { currentItemId = value; }
  }

  public bool Locked
  {
    get { return locked; }
    set { locked = value; }
  }

  public int ShelfID
  {
    get { return shelfID; }
    set { shelfID = value; }
  }

  public int CurrentUpgradeId
  {
    get { return currentUpgradeId; }
    set { currentUpgradeId = value; }
  }

  public int CurrentItemsCount
  {
    get { return currentItemsCount; }
    set { currentItemsCount = value; }
  }

  /// <summary>
  /// Adds without any upper limit and returns the new total.
  /// </summary>
  public int AddCurrentItemsCount(int count)
  {
    return currentItemsCount = currentItemsCount + count;
  }
    /// <summary>
    ///  if organic product is there
    /// </summary>
    /// <param name="count"></param>
    /// <returns>returns remaning product count in organic product</returns>
  public int RemoveCurrentItemsCount(int count)
  {
        // Organic stock is served first. When it exceeds count, all of count comes from it and
        // count is returned. Example: organic 5 and count 3 leaves organic 2, adds 3 to the
        // served-organic tally and returns 3. When count equals or exceeds the organic stock, the
        // whole organic stock is tallied and cleared. Either way total stock drops by count,
        // clamped at 0, and the full count is reported as sold.
        int oldvalue = 0;
        if ( OrganicProductCount > count)
        {
            // Remove out of organic product
            OrganicProductCount = OrganicProductCount - count;
            oldvalue = count;
            int tempObjective = -1;
            // The tally for this product is raised by count; the dictionary key is removed and
            // added again with the new value.
            ObjectiveHandler.getInstance().OrganicItemsServedDetails.TryGetValue((PRODUCT_IDS)currentItemId, out tempObjective);
            if (tempObjective == -1)
            {
                ObjectiveHandler.getInstance().OrganicItemsServedDetails.Add((PRODUCT_IDS)currentItemId , count);
            }
            else
            {
                tempObjective = tempObjective + count;
                ObjectiveHandler.getInstance().OrganicItemsServedDetails.Remove((PRODUCT_IDS)currentItemId);
                ObjectiveHandler.getInstance().OrganicItemsServedDetails.Add((PRODUCT_IDS)currentItemId, tempObjective);

            }
        }
        else
        {
            // Remove outof shelf self
            int tempObjective = -1;
            // This branch is reached when count is at least the organic stock, equal included. For
            // example, organic 3 and count 3 comes here and clears the organic stock.
            if (OrgacnicItemCount > 0)     // count > OrganicProductCount
            {
                ObjectiveHandler.getInstance().OrganicItemsServedDetails.TryGetValue((PRODUCT_IDS)currentItemId, out tempObjective);
                if (tempObjective == -1)
                {
                    ObjectiveHandler.getInstance().OrganicItemsServedDetails.Add((PRODUCT_IDS)currentItemId, OrganicProductCount);
                }
                else
                {
                    tempObjective = tempObjective + OrgacnicItemCount;
                    oldvalue = OrgacnicItemCount;
                    ObjectiveHandler.getInstance().OrganicItemsServedDetails.Remove((PRODUCT_IDS)currentItemId);
                    ObjectiveHandler.getInstance().OrganicItemsServedDetails.Add((PRODUCT_IDS)currentItemId, tempObjective);
                }
                OrgacnicItemCount = 0;
            }
        }
        // Example: total 2 and count 5 would give -3, so the total is clamped to 0. The sold count
        // below still uses the full 5.
        currentItemsCount -= count;
    if (currentItemsCount <= 0) {
      currentItemsCount = 0;
    }

    ProductsCountMaintainer.getInstance().addSoldProductsCount(count, (PRODUCT_IDS)currentItemId);
    return oldvalue;
  }

  /// <summary>
  /// Compares only the first two coordinates, so both arrays need at least two entries. This
  /// overload takes int[] and does not replace object.Equals.
  /// </summary>
  public bool Equals(int[] tNode) {
    if (nodeID[0] == tNode[0] && nodeID[1] == tNode[1]) {
      return true;
    } else {
      return false;
    }
  }
}
[System.Serializable]
public class ShelvesInfo
{
    /// <summary>
    /// Cached singleton. The accessors below read a file only while it is null, and setInstace
    /// clears it.
    /// </summary>
    static ShelvesInfo instance;
    /// <summary>
    /// Indexed by position: init and Load treat index i as the shelf whose view is
    /// SupermallEngine.Shelves[i].
    /// </summary>
    public List<Shelf> shelves = new List<Shelf>();
    public static int SHELF_TYPE_BAKERY = 1;
    public static int SHELF_TYPE_FRIDGE = 2;
    public static int SHELF_TYPE_CLOTHES = 3;

    /// <summary>
    /// Never assigned here, so it is 0. That is the same value getShelfTypeForProductID returns for
    /// unlisted products.
    /// </summary>
    public static int SHELF_TYPE_NORMAL;
    /// <summary>
    /// One upgrade counter per shelf type, indexed by the SHELF_TYPE values 0 to 3. Any other index
    /// throws.
    /// </summary>
    public int[] ShelvesUpgradePerType = new int[4];
    /// <summary>
    /// The file name comes from the current scene name. If no data can be read, a new instance is
    /// built and init places the shelves.
    /// </summary>
    public static ShelvesInfo Instance
    {
        get
        {
            if (instance == null)
            {
                ShelvesInfo temIns = Util.ReadFromBinaryFile<ShelvesInfo>(AdsManager.FilePath + Util.getCurrentSceneName());
                if (temIns == null)
                {
                    instance = new ShelvesInfo();
                    instance.init();
                }
                else
                {
                    instance = temIns;
                }
            }
            return instance;
        }
    }


    /// <summary>
    /// Reads the whole file only to test whether it yields data. Nothing is cached.
    /// </summary>
    public static bool isDataPresentFor(string fileName)
    {
       ShelvesInfo temIns = Util.ReadFromBinaryFile<ShelvesInfo>(AdsManager.FilePath + fileName);
        if (temIns == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Works like Instance but takes an explicit file name. Whichever accessor runs first decides
    /// the cached data, and later calls with another name return that data unchanged.
    /// </summary>
    public static ShelvesInfo getInstanceForGamePlay(string fileName)
    {
        if (instance == null)
        {
            ShelvesInfo temIns = Util.ReadFromBinaryFile<ShelvesInfo>(AdsManager.FilePath + fileName);
            if (temIns == null)
            {
                instance = new ShelvesInfo();
                instance.init();
            }
            else
            {
                instance = temIns;
            }
        }
        return instance;
    }
    public void upgradeShelfType(int shelfType)
    {
        // Recreated if deserialized data left it null.
        if (ShelvesUpgradePerType == null)
            ShelvesUpgradePerType = new int[4];
        ShelvesUpgradePerType[shelfType] = ShelvesUpgradePerType[shelfType] + 1;
        
        
    }

    /// <summary>
    /// Uses the same null guard as upgradeShelfType, and a read outside 0 to 3 throws as well.
    /// </summary>
    public int getUpgradeForShelfType(int shelfType)
    {
        if (ShelvesUpgradePerType == null)
            ShelvesUpgradePerType = new int[4];
        return ShelvesUpgradePerType[shelfType];
    }

    /// <summary>
    /// Maps each listed product to its shelf type. Unlisted products get 0.
    /// </summary>
    public static int getShelfTypeForProductID(PRODUCT_IDS id)
    {
        switch (id)
        {

            case PRODUCT_IDS.APPLE:
                return SHELF_TYPE_NORMAL;
                

            case PRODUCT_IDS.EGG :
                return SHELF_TYPE_FRIDGE;
                

            case PRODUCT_IDS.STRAWBERRY:
                return SHELF_TYPE_NORMAL;
                

            case PRODUCT_IDS.MILK :
                return SHELF_TYPE_FRIDGE;
                

            case PRODUCT_IDS.TOMATO:
                return SHELF_TYPE_NORMAL;
                

            case PRODUCT_IDS.POTATO:
                return SHELF_TYPE_NORMAL;
                

            case PRODUCT_IDS.SHIRT:
                return SHELF_TYPE_CLOTHES;
                

            case PRODUCT_IDS.DRESS:
                return SHELF_TYPE_CLOTHES;
                

            case PRODUCT_IDS.HAT:
                return SHELF_TYPE_CLOTHES;
                

            case PRODUCT_IDS.SUIT:
                return SHELF_TYPE_CLOTHES;
                

            case PRODUCT_IDS.PASTERY:
                return SHELF_TYPE_BAKERY;
               

            case PRODUCT_IDS.MUFFIN:
                return SHELF_TYPE_BAKERY;
                

            case PRODUCT_IDS.BROWNIE:
                return SHELF_TYPE_BAKERY;
              

            case PRODUCT_IDS.CHEESE_CAKE:
                return SHELF_TYPE_BAKERY;
               

            case PRODUCT_IDS.DONUT:
                return SHELF_TYPE_BAKERY;
               

            case PRODUCT_IDS.Apple_PIE:
                return SHELF_TYPE_BAKERY;
              

            case PRODUCT_IDS.BREAD:
                return SHELF_TYPE_BAKERY;
               

            case PRODUCT_IDS.BAKED_POTATO_WRAP:
                return SHELF_TYPE_BAKERY;
               
            case PRODUCT_IDS.COOKIES:
                return SHELF_TYPE_BAKERY;
                

            case PRODUCT_IDS.CHOCKLATE_COOKIE:
                return SHELF_TYPE_BAKERY;
                

            case PRODUCT_IDS.BAGEL:
                return SHELF_TYPE_BAKERY;
               

            case PRODUCT_IDS.POPCORN:
                return SHELF_TYPE_BAKERY;
               

            case PRODUCT_IDS.STRAWBERRY_JAM:
                return SHELF_TYPE_FRIDGE;
                

            case PRODUCT_IDS.CHEESE_BURGER:
                return SHELF_TYPE_BAKERY;
               

            case PRODUCT_IDS.FRIES:
                return SHELF_TYPE_BAKERY;
               

            case PRODUCT_IDS.NACHOS:
                return SHELF_TYPE_BAKERY;
                

            case PRODUCT_IDS.BAKED_POTATO:
                return SHELF_TYPE_BAKERY;
               

            case PRODUCT_IDS.SANDWICH:
                return SHELF_TYPE_BAKERY;
               
            case PRODUCT_IDS.APPLE_JUICE:
                return SHELF_TYPE_FRIDGE;
               

            case PRODUCT_IDS.PIZZA:
                return SHELF_TYPE_BAKERY;
               

            case PRODUCT_IDS.POPSICLE:
                return SHELF_TYPE_FRIDGE;
                

            case PRODUCT_IDS.FROZEN_YOGURT:
                return SHELF_TYPE_FRIDGE;
               

            case PRODUCT_IDS.ICECREAM:
                return SHELF_TYPE_FRIDGE;
                

            case PRODUCT_IDS.CREAM:
                return SHELF_TYPE_FRIDGE;
                

            case PRODUCT_IDS.CHEESE:
                return SHELF_TYPE_FRIDGE;
                

            case PRODUCT_IDS.STRAWBERY_MILK_SHAKE:
                return SHELF_TYPE_FRIDGE;
                

            case PRODUCT_IDS.YOGURT:
                return SHELF_TYPE_FRIDGE;
              

            case PRODUCT_IDS.BUTTER:
                return SHELF_TYPE_FRIDGE;
               

            case PRODUCT_IDS.STRABERRY_YOGURT:
                return SHELF_TYPE_FRIDGE;

           
            case PRODUCT_IDS.CARROT:
                return SHELF_TYPE_NORMAL;


            case PRODUCT_IDS.Pineapple:
                return SHELF_TYPE_NORMAL;
               
            case PRODUCT_IDS.Fish:
                return SHELF_TYPE_FRIDGE;

            case PRODUCT_IDS.Chocolate:
                return SHELF_TYPE_FRIDGE;

            case PRODUCT_IDS.Chocolate_Cake:
                return SHELF_TYPE_FRIDGE;

            case PRODUCT_IDS.Peanut_butter:
                return SHELF_TYPE_BAKERY;

            case PRODUCT_IDS.Bread_slices:
                return SHELF_TYPE_BAKERY;

            case PRODUCT_IDS.Coke:
                return SHELF_TYPE_FRIDGE;

            case PRODUCT_IDS.Orange_Juice:
                return SHELF_TYPE_FRIDGE;



             default:
                return 0;

        }
    }

    public List<Shelf> Shelves { get { return shelves; }set { shelves = value; } }

  
  /// <summary>
  /// Linear search that matches on the first two node coordinates. Returns null when no shelf
  /// stands on that node.
  /// </summary>
  public Shelf getShelfForNodeId(int[] nodeID) {
    for (int i = 0; i < shelves.Count; i++) {
      if (shelves[i].Equals(nodeID)) {
        return shelves[i];
      }
    }
    return null;
  }
  /**
  * it will check the load wheather item is in inventory or not 
  * @param : will wanted items like [appel, milk]
  **/
  public void changeShelfStatusAsPerItems(PRODUCT_IDS[] items) {
    // The engine's inventory list is cleared first. The first items.Length shelves then take the
    // items in order, get their index as id, unlock and refresh their view. The remaining shelves
    // are emptied, locked with item -1, and their tile is made walkable. Every shelf's stock is
    // reset to 0, and items beyond the shelf count are ignored.
    Singleton<SupermallEngine>.Instance.ProductItemAvailableInInvetory.Clear();
    for (int i = 0; i < shelves.Count; i++) {
      int[] nodeId = new int[2];
      bool locked = true;
      shelves[i].CurrentItemsCount = 0;
      if (i < items.Length) {
        locked = false;
        shelves[i].CurrentItemId = (int)items[i];
        shelves[i].ShelfID = i;
        shelves[i].Locked = locked;
        shelves[i].ShelfView.SetShelfView(false);
      } else {
                shelves[i].ShelfView.tile.node.Walkable = true;
                shelves[i].CurrentItemId = -1;
        shelves[i].ShelfID = i;
        shelves[i].Locked = locked;
      }
    }
  }
    /// <summary>
    /// Shared position in SupermallEngine's inventory list. init uses it to pick the next product,
    /// both init and Load increment it for each active shelf, and this class never resets it.
    /// </summary>
    public static int pid=0;
    /**
  * Initally shelf item is not assigned
  **/
  public void init() {
    // Sums the quantity of every product in the inventory list. With nothing in stock the shortage
    // popup opens, CanPlay stays false and no shelves are created.
    int itemscount = 0;
    SupermallEngine.CanPlay = false;
    for (int c = 0; c < Singleton<SupermallEngine>.Instance.ProductItemAvailableInInvetory.Count; c++)
    {
      ProductInfo product = Inventory.GetProduct((PRODUCT_IDS)Singleton<SupermallEngine>.Instance.ProductItemAvailableInInvetory[c].Id);
      itemscount = itemscount + product.Qty;
    }
    if (itemscount < 1)
    {
      UIManager.ShowPage(UI_PAGES_ID.POP_UP);
      Singleton<PopUp>.Instance.SetData<ShelvesInfo>(this, SupermallConstants.Items_shortage, SupermallConstants.You_dont_have_enough_items_to_continue, PopUp.PopUpType.ITEMS_SHORTAGE, PopUp.Type.INFORMATION);
    }
    else {

            SupermallEngine.CanPlay = true;
            // Always creates ten shelves, since Load indexes shelves 0 to 9. In the gameplay scene
            // the active count is the smaller of NoOfShlefForXp and the inventory list size;
            // elsewhere it is the smaller of 9 and that size. Example: 4 allowed and 6 products
            // gives shelves 0 to 3 stocked and 4 to 9 hidden. All shelves start unlocked at node
            // [0,0].
            for (int i = 0; i < 10; i++)
            {
                
                int[] nodeId = new int[2];
                bool locked = false;
                if (Util.getCurrentSceneName().Equals(SupermallConstants.GAMEPLAY_SCENE_NAME))
                {
                    if (i < GameEngine.xpDetails.NoOfShlefForXp && i < Singleton<SupermallEngine>.Instance.ProductItemAvailableInInvetory.Count)
                    {
                        locked = false;
                        Shelf shelf = new Shelf(i, -1, 0, 0, locked, nodeId, Singleton<SupermallEngine>.Instance.Shelves[i]);
                        // Takes the product at pid rather than at i, so pid must still fall within
                        // the inventory list.
                        shelf.CurrentItemId = Singleton<SupermallEngine>.Instance.ProductItemAvailableInInvetory[pid].Id;
                        shelves.Add(shelf);
                        Singleton<SupermallEngine>.Instance.Shelves[i].gameObject.SetActive(true);
                        // shelves[i] is the shelf just added only while shelves was empty before
                        // init, as it is for a new instance.
                        Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Add(shelves[i].CurrentItemId);
                        Singleton<SupermallEngine>.Instance.Shelves[i].SetValue(shelf);
                        pid = pid + 1;

                    }
                    else
                    {
                        Shelf shelf = new Shelf(i, -1, 0, 0, locked, nodeId, Singleton<SupermallEngine>.Instance.Shelves[i]);
                        shelves.Add(shelf);
                        Singleton<SupermallEngine>.Instance.Shelves[i].gameObject.SetActive(false);
                    }
                }else
                {
                    if (i < 9 && i < Singleton<SupermallEngine>.Instance.ProductItemAvailableInInvetory.Count)
                    {
                        locked = false;
                        Shelf shelf = new Shelf(i, -1, 0, 0, locked, nodeId, Singleton<SupermallEngine>.Instance.Shelves[i]);
                        shelf.CurrentItemId = Singleton<SupermallEngine>.Instance.ProductItemAvailableInInvetory[pid].Id;
                        shelves.Add(shelf);
                        Singleton<SupermallEngine>.Instance.Shelves[i].gameObject.SetActive(true);
                        Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Add(shelves[i].CurrentItemId);
                        Singleton<SupermallEngine>.Instance.Shelves[i].SetValue(shelf);
                        pid = pid + 1;

                    }
                    else
                    {
                        Shelf shelf = new Shelf(i, -1, 0, 0, locked, nodeId, Singleton<SupermallEngine>.Instance.Shelves[i]);
                        shelves.Add(shelf);
                        Singleton<SupermallEngine>.Instance.Shelves[i].gameObject.SetActive(false);
                    }

                }
            
            }
        }
  }

  /***
  * Load the status of the shelves that use selected and remaining goods(product ) left from last time
  * 
  **/
  public void Load()
  {
        // Rebuilds the mall's product list from the saved shelves, and shelves must hold at least
        // ten entries. Shelves in the active range, with the same limits as init, are re-bound to
        // their scene view and shown, since serialization does not keep the view. The rest are
        // re-bound and hidden.
        Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Clear();

        List<ProductInfo> productsOfAll = Inventory.GetProductsForCategory(CATEGORY.All);
        for (int i = 0; i < 10; i++)
        {
            if (Util.getCurrentSceneName().Equals(SupermallConstants.GAMEPLAY_SCENE_NAME))
            {
                if (i < GameEngine.xpDetails.NoOfShlefForXp && i < Singleton<SupermallEngine>.Instance.ProductItemAvailableInInvetory.Count)
                {
                    // A shelf placed before stands where it was left (a confirmed move in edit mode).
                    if (shelves[i].CurrentItemId != -1)
                    {
                        // The tile is found by name under the Grid; for example, NodeID {3,5}
                        // looks up "[3,5]". If no child has that name, Find returns null and the
                        // GetComponent call throws.
                        Singleton<SupermallEngine>.Instance.Shelves[i].ChangeShelfNode(Grid.Instance.transform.Find("[" + shelves[i].NodeID[0] + "," + shelves[i].NodeID[1] + "]").GetComponent<Tile>());
                    }
                    // An unassigned shelf gets the first product of the All category. With no
                    // products it stays -1, and -1 is still added to the mall list.
                    if(shelves[i].CurrentItemId==-1&& productsOfAll.Count > 0)
                    {
                        shelves[i].CurrentItemId = productsOfAll[0].Id;

                    }
                        shelves[i].ShelfView = Singleton<SupermallEngine>.Instance.Shelves[i];
                        Singleton<SupermallEngine>.Instance.Shelves[i].gameObject.SetActive(true);
                        Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Add(shelves[i].CurrentItemId);
                        Singleton<SupermallEngine>.Instance.Shelves[i].SetValue(shelves[i]);

                        // This only logs: the shelf keeps the id even when the inventory has no
                        // such product.
                        if ((Inventory.getProduct((PRODUCT_IDS)shelves[i].CurrentItemId) == null))
                        {
                            Debug.LogError("Shelf could not assign item for Item id " + shelves[i].CurrentItemId);
                        }
                    pid = pid + 1;
                }
                else
                {
                    shelves[i].ShelfView = Singleton<SupermallEngine>.Instance.Shelves[i];
                    Singleton<SupermallEngine>.Instance.Shelves[i].gameObject.SetActive(false);
                }
            }
            else
            {

                // Outside the gameplay scene the cap is 9 instead of the XP-based shelf count.
                if (i < 9 && i < Singleton<SupermallEngine>.Instance.ProductItemAvailableInInvetory.Count)
                {
                    // A shelf placed before stands where it was left (a confirmed move in edit mode).
                    if (shelves[i].CurrentItemId != -1)
                    {
                        Singleton<SupermallEngine>.Instance.Shelves[i].ChangeShelfNode(Grid.Instance.transform.Find("[" + shelves[i].NodeID[0] + "," + shelves[i].NodeID[1] + "]").GetComponent<Tile>());
                    }
                    if (shelves[i].CurrentItemId == -1 && productsOfAll.Count > 0)
                    {
                        shelves[i].CurrentItemId = productsOfAll[0].Id;

                    }
                    shelves[i].ShelfView = Singleton<SupermallEngine>.Instance.Shelves[i];
                    Singleton<SupermallEngine>.Instance.Shelves[i].gameObject.SetActive(true);
                    Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Add(shelves[i].CurrentItemId);
                    Singleton<SupermallEngine>.Instance.Shelves[i].SetValue(shelves[i]);

                    if ((Inventory.getProduct((PRODUCT_IDS)shelves[i].CurrentItemId) == null))
                    {
                        Debug.LogError("Shelf could not assign item for Item id " + shelves[i].CurrentItemId);
                    }
                    pid = pid + 1;
                }
                else
                {
                    shelves[i].ShelfView = Singleton<SupermallEngine>.Instance.Shelves[i];
                    Singleton<SupermallEngine>.Instance.Shelves[i].gameObject.SetActive(false);
                }

            }  
        }
  }
    public List<Shelf> GetShelvesForProductId(int itemId)
    {
        // Includes locked shelves, and returns an empty list when none match.
        return shelves.FindAll((x => x.CurrentItemId == itemId));
    }
    public void AddShelfProductToInventory()
    {
        for (int i = 0; i < shelves.Count; i++)
        {
          // Locked or empty shelves keep their numbers. Example: 8 in stock with 3 organic returns
          // 5 ordinary and 3 organic items, and then both counts become 0.
          if (!shelves[i].Locked && shelves[i].CurrentItemsCount>0)
          {
                Inventory.addFromShelfRemainingItems((PRODUCT_IDS)shelves[i].CurrentItemId, shelves[i].CurrentItemsCount - shelves[i].OrgacnicItemCount, shelves[i].OrgacnicItemCount);
                shelves[i].CurrentItemsCount = 0;
                shelves[i].OrgacnicItemCount = 0;
          }
        }
    }

    /// <summary>
    /// Builds shelves from the "shelf_list" array, using the same keys that getShelvesInfoObject
    /// writes, and saves them straight to the binary file. The cached instance is not touched, so
    /// it shows the new data only after it is cleared. Each NodeID takes the length of its JSON
    /// array, and the upgrade counters start at zero.
    /// </summary>
    public static void setShelvesInfoObject(string the_JSON_string, string fileName) {
    var json_string = SimpleJSON.JSONNode.Parse(the_JSON_string);
    JSONArray shelvesJsonArray = json_string["shelf_list"].AsArray;
    ShelvesInfo tempinfo = new ShelvesInfo();
    tempinfo.shelves = new List<Shelf>();
    for (int i = 0; i < shelvesJsonArray.Count; i++) {
      Shelf shelf = new Shelf();

      SimpleJSON.JSONNode node = shelvesJsonArray[i];
      shelf.ShelfID = node["shelfID"].AsInt;
      shelf.CurrentItemId = node["currentItemId"].AsInt;
      shelf.CurrentUpgradeId = node["currentUpgradeId"].AsInt;
      shelf.CurrentItemsCount = node["currentItemsCount"].AsInt;
      shelf.OrgacnicItemCount = node["organicProductCount"].AsInt;
      shelf.Locked = node["locked"].AsBool;
      JSONArray jsonArray = node["nodeID"].AsArray;
      shelf.NodeID = new int[jsonArray.Count];
      for (int j = 0; j < jsonArray.Count; j++) {
        shelf.NodeID[j]= jsonArray[j].AsInt;
      }
      tempinfo.shelves.Add(shelf);
    }
        Util.WriteToBinaryFile<ShelvesInfo>(AdsManager.FilePath + fileName, tempinfo, false);
        PlayerProfile.getInstance().DataGlobalVersion++;
        tempinfo = null;

  }
    /// <summary>
    /// Clears the cache so the next accessor reads the file again.
    /// </summary>
    public  static void setInstace(ShelvesInfo info)
    {
        instance = null;
    }

    /// <summary>
    /// Writes each shelf's ids, counts, lock state and node. Views, busy state and the per-type
    /// upgrade counters are not included.
    /// </summary>
    public SimpleJSON.JSONObject getShelvesInfoObject() {
    SimpleJSON.JSONObject shelvesObject = new SimpleJSON.JSONObject();
    JSONArray shelvesJSONArray = new JSONArray();
    foreach (Shelf shelf in shelves) {
      SimpleJSON.JSONObject shelfObject = new SimpleJSON.JSONObject();
      shelfObject.Add("shelfID", new SimpleJSON.JSONNumber(shelf.ShelfID));
      shelfObject.Add("currentItemId", new SimpleJSON.JSONNumber(shelf.CurrentItemId));
      shelfObject.Add("currentUpgradeId", new SimpleJSON.JSONNumber(shelf.CurrentUpgradeId));
      shelfObject.Add("currentItemsCount", new SimpleJSON.JSONNumber(shelf.CurrentItemsCount));
      shelfObject.Add("organicProductCount", new SimpleJSON.JSONNumber(shelf.OrgacnicItemCount));
      shelfObject.Add("locked", new SimpleJSON.JSONBool(shelf.Locked));
      JSONArray nodeIdList = new JSONArray();
      for (int i = 0; i < shelf.NodeID.Length; i++) {
          nodeIdList.Add(new SimpleJSON.JSONNumber(shelf.NodeID[i]));
      }
      shelfObject.Add("nodeID", nodeIdList);
      shelvesJSONArray.Add(shelfObject);
    }
    shelvesObject.Add("shelf_list", shelvesJSONArray);
    return shelvesObject;
  }

  /// <summary>
  /// Index 2 needs 3. Every other index, out-of-range ones included, needs 2.
  /// </summary>
  public static int getBlcksRequiredForThisUpgrade(int upgradeIndex)
    {
        switch (upgradeIndex)
        {
            case 0:

                return 2;

            case 1:
                return 2;

            case 2:
                return 3;

            default:
                return 2;
        }
    }

    /// <summary>
    /// Returns 20, 25 and 30 for indexes 0 to 2, and 20 for any other index.
    /// </summary>
    public static int getGemsRequiredForThisUpgrade(int upgradeIndex)
    {
        switch (upgradeIndex)
        {
            case 0:
                return 20;

            case 1:
                return 25;

            case 2:
                return 30;

            default:
                return 20;
        }
    }
}

/*
 * Measures how well the current stock covers customer orders and turns the result into UI state: a
 * fill bar, a high/low animator, per-shelf percentages, tutorial hints and the start button's grey
 * state. capacityCalculater calls CustomerGenerationLogic.startLogic, sums the ordered quantity
 * per product and compares it with inventory. It then branches on the current day and the
 * FtueManager flags to decide which shelf to point at or whether to open the deal popup. Other
 * code triggers it through the static notiffyCapacityCalculater, which reaches every instance that
 * subscribed in OnEnable. The remaining public helpers are queries over product lists and customer
 * orders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreCapacityBarControl : MonoBehaviour
{
    public GameObject samPopup;
    public Animator highlowbar;

    /// <summary>
    /// Static event joined by each enabled instance. With several enabled bars, one notification
    /// runs the full calculation once per bar.
    /// </summary>
    public static event Action calclualeCapacity = null;
    /// <summary>
    /// Assigned in Awake, so with several components it refers to the one that woke last. Nothing
    /// in this class clears it.
    /// </summary>
    private static StoreCapacityBarControl instance;

    public Image loadingsprite;
    public Image parentBoundsSprite;
    private float widthBound;
    private float heightBound;

    /// <summary>
    /// Setting Percent resizes the fill image to that percentage of the parent image's width and
    /// keeps the fill's height. Example: a parent width of 300 and a value of 40 give a width of
    /// 120. The setter itself does not clamp the value.
    /// </summary>
    public float Percent
    {
        get
        {
            return percent;
        }
        set
        {
            this.percent = value;
            loadingsprite.rectTransform.sizeDelta = new Vector2(parentBoundsSprite.rectTransform.sizeDelta.x*percent / 100,loadingsprite.rectTransform.sizeDelta.y);
        }
    }

    private bool maxOrdersChanged;
    /// <summary>
    /// Backing value of Percent. Writing this field directly changes the number without resizing
    /// the fill image.
    /// </summary>
    public float percent ;
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Subscribing only while enabled means a disabled bar ignores notiffyCapacityCalculater.
    /// </summary>
    private void OnEnable()
    {
        calclualeCapacity += capacityCalculater;
    }

    private void OnDisable()
    {
        calclualeCapacity -= capacityCalculater;
    }

    public void capacityCalculater()
    {
        // startLogic is called before categoryOrderDetails is read, so the counts below come from
        // the state that call leaves.
        CustomerGenerationLogic.Instance.startLogic();
        // Maps each product id to its total ordered quantity across all categories and all of
        // their orders.
        Dictionary<PRODUCT_IDS, int> unTotalOrdered = new Dictionary<PRODUCT_IDS, int>();
        int totalOrdered = 0;
        foreach (CategoryOrderDetails cordet in CustomerGenerationLogic.Instance.categoryOrderDetails)
        {
            foreach (Order o in cordet.order)
            {
                int t = 0;
                unTotalOrdered.TryGetValue((PRODUCT_IDS)o.ProductID, out t);
                // A missing key leaves t at 0, which is treated as a new entry. Example: orders of
                // 3 and then 2 apples store 3, then remove and re-add the key with 5.
                if (t == 0)
                {
                    t = o.Qty;
                    totalOrdered += o.Qty;
                    unTotalOrdered.Add((PRODUCT_IDS)o.ProductID, t);
                }
                else
                {
                    t += o.Qty;
                    totalOrdered += o.Qty;
                    unTotalOrdered.Remove((PRODUCT_IDS)o.ProductID);
                    unTotalOrdered.Add((PRODUCT_IDS)o.ProductID, t);
                }
            }
        }
        // SellingCount from the selected setting is the target unit count that the bar measures
        // the stock against.
        int maxOrders = CustomerGenerationLogic.Instance.getSelectedSetting().SellingCount;
        int totalRemainItems = 0;
        bool zeroItemUnavailable = false;
        int itemIdWhichIsUnavailable = -1;
        int minNoOfOdersForUnavailableItem = Int32.MaxValue;
        // For each ordered product, a stock below the ordered amount adds the difference to
        // totalRemainItems. Among the short products, the one with the smallest order is
        // remembered, and zeroItemUnavailable records whether any ordered product has no stock.
        foreach (KeyValuePair<PRODUCT_IDS, int> pIdToOrderCount in unTotalOrdered)
        {
            int diff = 0;
            int itemCount = 0;

            itemCount = Inventory.getProduct(pIdToOrderCount.Key).Qty;
            if (itemCount < 1)
                zeroItemUnavailable = true;
            diff = itemCount - pIdToOrderCount.Value;
            if (diff < 0)
            {
                if(pIdToOrderCount.Value < minNoOfOdersForUnavailableItem)
                {
                    itemIdWhichIsUnavailable = (int)pIdToOrderCount.Key;
                    minNoOfOdersForUnavailableItem = pIdToOrderCount.Value;
                }
                totalRemainItems += -diff;
            }
        }
        // Example: a SellingCount of 20 and shortfalls of 3 and 2 give 15 sold and 15 * 100 / 20 =
        // 75 percent, using integer division. A SellingCount of 0 shows a full bar.
        int itemsSold = maxOrders - totalRemainItems;
        if(maxOrders == 0)
        { 
            Percent = 100;
        }
        else
        {
            Percent = (itemsSold * 100 / maxOrders);
        }
        if (Percent > 100)
        {
            Percent = 100;
        }
        // Day 2 before the shelf-change help has been shown. Apples are topped up and the finger
        // points at the shelf holding item 25, unless some shelf holds item id 0, in which case
        // the hints are cleared.
        if(XP.CurrentDAY == 2 && !Singleton<FtueManager>.Instance.ItemChangeShelfHelpShowm)
        {
            // Set when any shelf's CurrentItemId is 0; every shelf is checked, without stopping
            // early.
            bool noProductNoneSelected = false;
            foreach(Shelf shelf in Singleton<SupermallEngine>.Instance.Info.Shelves)
            {
                if(shelf.CurrentItemId == 0)
                {
                    noProductNoneSelected = true;
                }
            }
            int AppleCount = Inventory.GetProduct(PRODUCT_IDS.APPLE).Qty;
            if (!noProductNoneSelected && AppleCount < 4)
            {
                // Example: with 1 apple in stock, 3 are added so the count reaches 4.
                Inventory.GetProduct(PRODUCT_IDS.APPLE).AddCount(4-AppleCount, true, true);
            }
            // A shelf holding item 0 clears the hint: animator state 0, position 0, finger hidden,
            // no hole highlight and start button not greyed.
            if (noProductNoneSelected)
            {
                highlowbar.SetInteger(SupermallConstants.State, 0);
                Singleton<SupermallEngine>.Instance.setPostoion(0);
                Singleton<SupermallEngine>.Instance.fingerText.text = SupermallConstants.Items_Shortage_Select_other_Item_you_wish_to_sell;
                Singleton<SupermallEngine>.Instance.fingerText.font = Assets.SimpleLocalization.Localise.getFont();
                Singleton<UiTest>.Instance.greyStartButton(false);
                Singleton<SupermallEngine>.Instance.pointingFingure.SetActive(false);
                Singleton<HoleInImage>.Instance.setHoleAt(HOLE_AT.NONE);
            }
            else
            {
                highlowbar.SetInteger(SupermallConstants.State, 0);
                foreach (Shelf shelf in Singleton<SupermallEngine>.Instance.Info.Shelves)
                {
                    // Only the first shelf holding item id 25 gets the shortage text, the finger
                    // above it and the hole at ShelfID + 1, and the start button is greyed. If no
                    // shelf matches, the start button state is left unchanged.
                    if (shelf.CurrentItemId > -1)
                    {
                        if (shelf.CurrentItemId== 25)
                        {
                            ProductInfo twProduct = Inventory.getProduct((PRODUCT_IDS)shelf.CurrentItemId);
                            Singleton<UiTest>.Instance.greyStartButton(true);
                            Singleton<SupermallEngine>.Instance.fingerText.text = SupermallConstants.Items_Shortage_Select_other_Item_you_wish_to_sell;
                            Singleton<SupermallEngine>.Instance.fingerText.font = Assets.SimpleLocalization.Localise.getFont();
                            Singleton<SupermallEngine>.Instance.pointingFingure.SetActive(true);
                            Singleton<SupermallEngine>.Instance.pointingFingure.transform.position = shelf.ShelfView.transform.position + new Vector3(0, 1f, 0);
                            Singleton<HoleInImage>.Instance.setHoleAt((HOLE_AT)(shelf.ShelfID + 1));
                            break;
                        }
                    }
                }
            }
        }else if(XP.CurrentDAY == 2 && Singleton<FtueManager>.Instance.ItemChangeShelfHelpShowm)
        {
            // Same day 2 checks after the help has been shown, except that no apples are added and
            // the start button is greyed before the shelf search.
            bool noProductNoneSelected = false;
            foreach (Shelf shelf in Singleton<SupermallEngine>.Instance.Info.Shelves)
            {
                if (shelf.CurrentItemId == 0)
                {
                    noProductNoneSelected = true;
                }
            }
            if (noProductNoneSelected)
            {
                highlowbar.SetInteger(SupermallConstants.State, 0);
                Singleton<SupermallEngine>.Instance.setPostoion(0);
                Singleton<SupermallEngine>.Instance.fingerText.text = SupermallConstants.Items_Shortage_Select_other_Item_you_wish_to_sell;
                Singleton<SupermallEngine>.Instance.fingerText.font = Assets.SimpleLocalization.Localise.getFont();
                Singleton<UiTest>.Instance.greyStartButton(false);
                Singleton<SupermallEngine>.Instance.pointingFingure.SetActive(false);
                Singleton<HoleInImage>.Instance.setHoleAt(HOLE_AT.NONE);
            }
            else
            {
                Singleton<UiTest>.Instance.greyStartButton(true);
                highlowbar.SetInteger(SupermallConstants.State, 0);
                foreach (Shelf shelf in Singleton<SupermallEngine>.Instance.Info.Shelves)
                {
                    if (shelf.CurrentItemId > -1)
                    {
                        if (shelf.CurrentItemId == 25)
                        {
                            ProductInfo twProduct = Inventory.getProduct((PRODUCT_IDS)shelf.CurrentItemId);
                            Singleton<UiTest>.Instance.greyStartButton(true);
                            Singleton<SupermallEngine>.Instance.fingerText.text = SupermallConstants.Items_Shortage_Select_other_Item_you_wish_to_sell;
                            Singleton<SupermallEngine>.Instance.fingerText.font = Assets.SimpleLocalization.Localise.getFont();
                            Singleton<SupermallEngine>.Instance.pointingFingure.SetActive(true);
                            Singleton<HoleInImage>.Instance.setHoleAt((HOLE_AT)(shelf.ShelfID + 1));
                            Singleton<SupermallEngine>.Instance.pointingFingure.transform.position = shelf.ShelfView.transform.position + new Vector3(0, 1f, 0);
                            break;
                        }
                    }
                }
            }
        }
        else if (XP.CurrentDAY == 4)
        {
            // Day 4. While BuyDealInGameShown is false, the first seller's second package job is
            // finished if it exists, the deal count is reset and the deal popup opens, whatever
            // the stock.
            highlowbar.SetInteger(SupermallConstants.State, 0);
            if (!Singleton<FtueManager>.Instance.BuyDealInGameShown)
            {
                Singleton<UiTest>.Instance.greyStartButton(true);
                if (Market.Sellers[0].Packages[1].Job != null)
                {
                    Market.Sellers[0].Packages[1].Job.FinishThisTask();
                }
                Singleton<UiTest>.Instance.setMarketDealCount(0);
                samPopup.SetActive(true);
                Singleton<SamPopupHandler>.Instance.setData(Util.AppendString(new string[]{
                    SupermallConstants.Another_deal_is_available_for_you,"\n",SupermallConstants.would_you_like_to_selling_newer_products
                }),HELP_EMOTIONS.NORMAL);
            }
            else
            {
                highlowbar.SetInteger(SupermallConstants.State, 0);
                bool unavailable = false;
                Singleton<HoleInImage>.Instance.setHoleAt(HOLE_AT.NONE);
                // Otherwise the scan stops at the first shelf whose product has fewer than 4
                // units. If GetProductsForCategory with 4 returns anything, the finger and hole
                // point at that shelf. If not, they point at the market count button, with the
                // hole at BUY_FROM_SAM.
                foreach (Shelf shelf in Singleton<SupermallEngine>.Instance.Info.Shelves)
                {
                    if (shelf.CurrentItemId > -1)
                    {
                        ProductInfo p = Inventory.getProduct((PRODUCT_IDS)shelf.CurrentItemId);
                        int t = 4;
                        int orderCount = 0;
                        unTotalOrdered.TryGetValue((PRODUCT_IDS)p.Id, out orderCount);
                        if (p.Qty < t)
                        {
                            unavailable = true;
                            highlowbar.SetInteger(SupermallConstants.State, 1);
                            List<ProductInfo> bc = Inventory.GetProductsForCategory(CATEGORY.All, t);
                            if (bc.Count > 0)
                            {
                                Singleton<SupermallEngine>.Instance.fingerText.text = SupermallConstants.Items_Shortage_Select_other_Item_you_wish_to_sell;
                                Singleton<SupermallEngine>.Instance.fingerText.font = Assets.SimpleLocalization.Localise.getFont();
                                Singleton<SupermallEngine>.Instance.setPostoion(shelf.ShelfID);
                                Singleton<SupermallEngine>.Instance.pointingFingure.SetActive(true);
                                Singleton<SupermallEngine>.Instance.pointingFingure.transform.position = shelf.ShelfView.transform.position + new Vector3(0, 1f, 0);
                                Singleton<HoleInImage>.Instance.setHoleAt((HOLE_AT)(shelf.ShelfID + 1));
                            }
                            else
                            {
                                if (Singleton<FtueManager>.Instance.BuyDealInGameShown)
                                {
                                    Singleton<SupermallEngine>.Instance.fingerText.text = SupermallConstants.Buy_a_Deal_to_continue_play;
                                    Singleton<SupermallEngine>.Instance.fingerText.font = Assets.SimpleLocalization.Localise.getFont();
                                    Singleton<SupermallEngine>.Instance.setPostoion(0);
                                    Singleton<SupermallEngine>.Instance.pointingFingure.SetActive(true);
                                    // The finger is offset from the parent of the market count UI
                                    // rather than placed on a shelf.
                                    Singleton<SupermallEngine>.Instance.pointingFingure.transform.position = Singleton<UiTest>.Instance.marketCountUI.transform.parent.position + new Vector3(0.5f, 0, 0.5f);
                                    Singleton<HoleInImage>.Instance.setHoleAt(HOLE_AT.BUY_FROM_SAM);
                                }
                                else
                                {
                                    Singleton<UiTest>.Instance.greyStartButton(true);
                                    if (Market.Sellers[0].Packages[1].Job != null)
                                    {
                                        Market.Sellers[0].Packages[1].Job.FinishThisTask();
                                    }
                                    Singleton<UiTest>.Instance.setMarketDealCount(0);
                                    samPopup.SetActive(true);
                                    Singleton<SamPopupHandler>.Instance.setData(Util.AppendString(new string[]{
                                        SupermallConstants.Another_deal_is_available_for_you,"\n",SupermallConstants.would_you_like_to_selling_newer_products
                                }),HELP_EMOTIONS.NORMAL);
                                }
                            }
                            break;
                        }
                    }
                }
                // The start button is greyed only when a short shelf was found, and it is
                // un-greyed otherwise.
                if (!unavailable)
                {
                    Singleton<UiTest>.Instance.greyStartButton(false);
                }
                else
                {
                    Singleton<UiTest>.Instance.greyStartButton(true);
                }
            }
            
        }
        else
        {
            // Every other day. A shelf is short below shelfDefault, which is 4 units. In the
            // gameplay scene only the first NoOfShlefForXp shelves are examined, while other
            // scenes examine all shelves.
            highlowbar.SetInteger(SupermallConstants.State, 0);
            bool unavailable = false;
            int unavailableShelf = 0;
            int shelfDefault = 4;
            int loopTemp = 0;
            // The first pass only counts short shelves, so the hole highlight is removed when none
            // of the examined shelves is short.
            foreach (Shelf shelf in Singleton<SupermallEngine>.Instance.Info.Shelves)
            {
                if(Util.getCurrentSceneName().Equals(SupermallConstants.GAMEPLAY_SCENE_NAME) && loopTemp >= GameEngine.xpDetails.NoOfShlefForXp){
                    break;
                }
                if (shelf.CurrentItemId > -1)
                {
                    ProductInfo p = Inventory.getProduct((PRODUCT_IDS)shelf.CurrentItemId);
                    if (p.Qty < shelfDefault)
                    {
                        unavailableShelf++;
                    }
                }
                loopTemp++;
            }
            if (unavailableShelf == 0)
            {
                Singleton<HoleInImage>.Instance.setHoleAt(HOLE_AT.NONE);
            }
            loopTemp = 0;
            // The second pass acts on the first short shelf and then stops. Example: stocks of 6,
            // 2 and 1 on three eligible shelves act on the second shelf only.
            foreach (Shelf shelf in Singleton<SupermallEngine>.Instance.Info.Shelves)
            {
                if (Util.getCurrentSceneName().Equals(SupermallConstants.GAMEPLAY_SCENE_NAME) && loopTemp >= GameEngine.xpDetails.NoOfShlefForXp)
                {
                    break;
                }
                if (shelf.CurrentItemId > -1)
                {
                    ProductInfo p = Inventory.getProduct((PRODUCT_IDS)shelf.CurrentItemId);
                    int orderCount = 0;
                    unTotalOrdered.TryGetValue((PRODUCT_IDS)p.Id, out orderCount);
                    if (p.Qty < shelfDefault)
                    {
                        unavailable = true;
                        highlowbar.SetInteger(SupermallConstants.State, 1);
                        List<ProductInfo> bc = Inventory.GetProductsForCategory(CATEGORY.All, shelfDefault);
                        // A non-empty list from GetProductsForCategory with 4 leads to the swap
                        // hint on this shelf. An empty list leads to the deal path, which either
                        // points at the market count button or, while BuyDealInGameShown is false,
                        // finishes the first seller's second package job and opens the deal popup.
                        if (bc.Count > 0)
                        {
                            Singleton<SupermallEngine>.Instance.fingerText.text = SupermallConstants.Items_Shortage_Select_other_Item_you_wish_to_sell;
                            Singleton<SupermallEngine>.Instance.fingerText.font = Assets.SimpleLocalization.Localise.getFont();
                            Singleton<SupermallEngine>.Instance.setPostoion(shelf.ShelfID);
                            Singleton<UiTest>.Instance.greyStartButton(true);
                            Singleton<SupermallEngine>.Instance.pointingFingure.SetActive(true);
                            Singleton<HoleInImage>.Instance.setHoleAt((HOLE_AT)(shelf.ShelfID + 1));
                            Singleton<SupermallEngine>.Instance.pointingFingure.transform.position = shelf.ShelfView.transform.position + new Vector3(0, 1f, 0);
                        }
                        else
                        {
                            if (Singleton<FtueManager>.Instance.BuyDealInGameShown)
                            {
                                // Unlike the day 4 path, the hole stays on the short shelf while
                                // the finger moves to the market count button.
                                Singleton<HoleInImage>.Instance.setHoleAt((HOLE_AT)(shelf.ShelfID + 1));
                                Singleton<SupermallEngine>.Instance.fingerText.text = SupermallConstants.Buy_a_Deal_to_continue_play;
                                Singleton<SupermallEngine>.Instance.fingerText.font = Assets.SimpleLocalization.Localise.getFont();
                                Singleton<UiTest>.Instance.greyStartButton(true);
                                Singleton<SupermallEngine>.Instance.setPostoion(0);
                                Singleton<SupermallEngine>.Instance.pointingFingure.SetActive(true);
                                Singleton<SupermallEngine>.Instance.pointingFingure.transform.position = Singleton<UiTest>.Instance.marketCountUI.transform.parent.position + new Vector3(0.5f, 0, 0.5f);
                            }
                            else
                            {
                                Singleton<HoleInImage>.Instance.setHoleAt((HOLE_AT)(shelf.ShelfID + 1));
                                Singleton<UiTest>.Instance.greyStartButton(true);
                                if (Market.Sellers[0].Packages[1].Job != null)
                                {
                                    Market.Sellers[0].Packages[1].Job.FinishThisTask();
                                }
                                Singleton<UiTest>.Instance.setMarketDealCount(0);
                                samPopup.SetActive(true);
                                Singleton<SamPopupHandler>.Instance.setData(Util.AppendString(new string[]{
                                        SupermallConstants.Another_deal_is_available_for_you,"\n",SupermallConstants.would_you_like_to_selling_newer_products
                                }),HELP_EMOTIONS.NORMAL);
                            }
                        }
                        break;
                    }
                }
                loopTemp++;
            }
            if (!unavailable)
            {
                Singleton<UiTest>.Instance.greyStartButton(false);
            }
            else
            {
                Singleton<UiTest>.Instance.greyStartButton(true);
            }
        }
        // Runs after every day branch. Each shelf view is refreshed with percentages computed from
        // its product's stock and ordered quantity.
        bool d = false;
        for (int i = 0; i < Singleton<SupermallEngine>.Instance.Shelves.Length; i++)
        {
            Singleton<SupermallEngine>.Instance.Shelves[i].SetShelfView(false);
            ProductInfo p = Inventory.GetProduct(Singleton<SupermallEngine>.Instance.Shelves[i].Shelf.CurrentItemId);
            int orderCount = 0;
            unTotalOrdered.TryGetValue((PRODUCT_IDS)p.Id, out orderCount);
            if (orderCount != 0)
            {
                // Percent divides by at least 4, so small orders are measured against 4 units,
                // while DemandPercentage always uses 4. Example: 3 in stock with 10 ordered gives
                // 30 and 75; 3 in stock with 2 ordered gives 75 and 75. A shelf with no orders
                // gets Percent 0, and its DemandPercentage is not changed.
                Singleton<SupermallEngine>.Instance.Shelves[i].Percent = (100 * p.Qty) / Mathf.Max(orderCount, 4);
                Singleton<SupermallEngine>.Instance.Shelves[i].DemandPercentage = (100 * p.Qty) / 4;
                if (Singleton<SupermallEngine>.Instance.Shelves[i].DemandPercentage < 100)
                {
                    d = true;
                }
            }
            else
            {
                Singleton<SupermallEngine>.Instance.Shelves[i].Percent = 0;
            }
        }
        // Once BuyDealInGameShown is true, no new seller is unlocked and the start button is not
        // interactable, the map button's animator is switched to state 1.
        if (Singleton<FtueManager>.Instance.BuyDealInGameShown && Market.getNewSellerUnlockedCount() == 0 && !Singleton<UiTest>.Instance.isStartButtonInteractable())
        {
            Singleton<UiTest>.Instance.mainMenuMapButton.GetComponent<Animator>().SetInteger(SupermallConstants.State, 1);
        }

        // Cashier details are refreshed last, after all the stock-driven state above has been set.
        Singleton<CashierHandler>.Instance.setDetails();
    }
    /// <summary>
    /// True when no product in the list has positive stock, and also for an empty list.
    /// </summary>
    public bool isAllBFromSellerSold(List<ProductInfo> bFromSeller)
    {
        for (int i = 0; i < bFromSeller.Count; i++)
        {
            if (bFromSeller[i].Qty > 0)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the index in product of the first bFromSeller entry, and failing that the first
    /// normalProduct entry, whose stock covers the customer's qty and which containsOrder does not
    /// report as already ordered. Returns 0 when neither list has a match; IndexOf gives -1 if the
    /// chosen entry is not in product.
    /// </summary>
    public int getRandomIndexForbFromSeller(List<ProductInfo> product, List<ProductInfo> bFromSeller,CustomerOrderDetails customer,List<ProductInfo> normalProduct)
    {
        ProductInfo randomProductInfo = null;
        for (int i = 0; i < bFromSeller.Count; i++)
        {
            if(bFromSeller[i].Qty >= customer.qty && !containsOrder(customer, bFromSeller[i]) )
            {
                randomProductInfo = bFromSeller[i];
                break;
            } 
        }
        if(randomProductInfo != null)
        {
            return product.IndexOf(randomProductInfo);
        }

        for (int i = 0; i < normalProduct.Count; i++)
        {
            if(normalProduct[i].Qty >= customer.qty && !containsOrder(customer, normalProduct[i]) )
            {
                randomProductInfo = normalProduct[i];
                break;
            } 
        }
        if(randomProductInfo != null)
        {
            return product.IndexOf(randomProductInfo);
        }
        return 0;
    }

    /// <summary>
    /// Same test as isAllBFromSellerSold: true only when no product in the list has positive stock,
    /// and true for an empty list.
    /// </summary>
    public bool hasAnyProductsNotToAssigned(List<ProductInfo> product)
    {
        for (int i = 0; i < product.Count; i++)
        {
            if (product[i].Qty > 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True when the customer's order list already has a line for this product id. When
    /// maxOrdersChanged is set or the order list is null, it returns false, so the product counts
    /// as not yet ordered.
    /// </summary>
    public bool containsOrder(CustomerOrderDetails customerOrder, ProductInfo pinfo)
    {
        if(maxOrdersChanged)
        {
            return false;
        }
        if(customerOrder.order == null)
        {
            return false;
        }
        for (int i = 0; i < customerOrder.order.Count; i++)
        {
            if(customerOrder.order[i].ProductID == pinfo.Id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first order line matching the product id, or null when there is none or the
    /// order list is null.
    /// </summary>
    public Order getOrderForProdcut(CustomerOrderDetails customerOrder, ProductInfo pinfo)
    {
        if(customerOrder.order == null)
        {
            return null;
        }
        for (int i = 0; i < customerOrder.order.Count; i++)
        {
            if(customerOrder.order[i].ProductID == pinfo.Id)
            {
                return customerOrder.order[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Spreads sum units over slot entries. When sum exceeds slot, it adds one unit per entry in
    /// turn and wraps to the start, so 7 over 3 slots gives 3, 2, 2. For a positive sum no larger
    /// than slot, the first sum entries are set to 1, so 2 over 4 gives 1, 1, 0, 0.
    /// </summary>
    private int[] distribute(int sum,int slot)
    {
        int[] ar = new int[slot];
        if(sum <= slot)
        {
            int i = 0;
            do
            {
                ar[i] = 1;
                sum--;
                i++;
                if(i > ar.Length)
                {
                    i = 0;
                }
            } while (sum > 0);
            return ar;
        }else
        {
            int i=0;
            do
            {
                ar[i]++;
                sum--;
                i++;
                if(i >= ar.Length)
                {
                    i = 0;
                }
            } while (sum > 0);
            return ar;
        }
    }

    /// <summary>
    /// Invokes the event once, which runs capacityCalculater on each subscribed instance. It does
    /// nothing while no instance is subscribed.
    /// </summary>
    public static void notiffyCapacityCalculater()
    {
        if (calclualeCapacity != null)
            calclualeCapacity();
    }
    /// <summary>
    /// Returns the component stored by Awake, which is null until some instance has woken.
    /// </summary>
    public static StoreCapacityBarControl Instance
    {
        get
        {
            return instance;
        }
    }
}

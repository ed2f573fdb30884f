/*
 * Runs the map order popup: it lists the pending multi-item demands, lets the player pick a
 * customer, prices the chosen order in coins and XP, and sends it out by cart or truck. OnEnable
 * does the full refresh. It gives new demands a customer and a message line, picks the selected
 * customer, and builds the item rows and totals. It then schedules updateUi, which redoes the row
 * and price work for that customer. setAnimatorStates runs at the end of both and records whether
 * stock covers the selected order. The supply methods read the demand, currentPrice, currentXp and
 * isCompleteCurrentDemand left by the last refresh, so a refresh must run before a supply click.
 * Served or discarded demands leave the shared DemandGenerationDetails list through
 * removeDemandActual.
 */
using System;
using System.Collections.Generic;
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

public class DemandPopUp : MonoBehaviour
{
    /// <summary>
    /// One entry per customer figure on the map. Each entry pairs a customerID with its
    /// customerObj, which is shown, hidden and animated according to whether a demand exists for
    /// that ID.
    /// </summary>
    [SerializeField]
    public List<CUSTOMERS> allCustomerUI;
    public Animator cowBoyAnimator;
    /// <summary>
    /// Totals for the currently shown order, rebuilt by OnEnable and updateUi. They are read later
    /// by supplyByCart, supplyByTruck and the missing-resource page as the reward to grant.
    /// </summary>
    private int currentPrice, currentXp;
    public GameObject demandObject;
    public Transform demandParent;
    public GameObject handObject;
    public Image cartFloatText, truckFloatText;
    public Text truckBuyText;
    public Text messegeText;
    public Text moreProfitText;
    public GameObject nextDemandItem;
    public Text orderDetails;
    public Text titleText;
    public Text unlockText;
    public Text coinsTextDefault, coinsText, xpText;
    /// <summary>
    /// Written only by setAnimatorStates, for the selected customer. The supply methods use it to
    /// choose between delivering at once and opening the missing-resource page.
    /// </summary>
    private bool isCompleteCurrentDemand = false;
    public GameObject OrderDetails;
    public GameObject cartHandObject;

    public Button cartButton, truckButton;

    public Animator cartButtonAnimator, truckButtonAnimator;
    /// <summary>
    /// The demand whose rows are on screen. The supply paths set it to null after serving, and
    /// removeDemand does the same after a discard.
    /// </summary>
    private ActualDemand demand;
    /// <summary>
    /// Bounds for the bonus percentage rolled once per demand. Short deals use the first pair and
    /// others the second, both passed to UnityEngine.Random.Range with an exclusive upper bound, so
    /// 10..14 and 15..24.
    /// </summary>
    public static int MIKE_DEMAND_EXTRA_PROFIT_PERCENTILE_MIN_SHORT = 10;
    public static int MIKE_DEMAND_EXTRA_PROFIT_PERCENTILE_MAX_SHORT = 15;
    public static int MIKE_DEMAND_EXTRA_PROFIT_PERCENTILE_MIN = 15;
    public static int MIKE_DEMAND_EXTRA_PROFIT_PERCENTILE_MAX = 25;
    /// <summary>
    /// NONE means no customer is selected. OnEnable resets it to NONE before choosing one, and
    /// updateUiForSelected skips the refresh while it stays NONE.
    /// </summary>
    public DEMAND_CUSTOMERS customerSelected = DEMAND_CUSTOMERS.NONE;
    /// <summary>
    /// Gem price charged by BuyTruck. It is also written into truckBuyText on every enable.
    /// </summary>
    public static int TRUCK_BUY_COST = 55;
    /// <summary>
    /// Write-only wrapper around customerSelected. It exists so callers can set the selection
    /// without reading it.
    /// </summary>
    public DEMAND_CUSTOMERS CustomerSelected
    {
        set
        {
            customerSelected = value;
        }
    }


    /// <summary>
    /// Re-runs the full OnEnable refresh 0.3 seconds later. Invoke finds the method by its string
    /// name, so renaming OnEnable breaks this call silently.
    /// </summary>
    public void CustomEnable()
    {
        Invoke("OnEnable", 0.3f);
    }

    /// <summary>
    /// Linear scan of the shared demand list. It returns the first demand whose customerID matches,
    /// or null when no demand belongs to that customer.
    /// </summary>
    public ActualDemand getActualDemandForCustomer(int customerID)
    {
        for (int i = 0; i < DemandGenerationDetails.getInstance().multipleDemand.Count; i++)
        {
            if (DemandGenerationDetails.getInstance().multipleDemand[i].customerID == customerID)
            {
                return DemandGenerationDetails.getInstance().multipleDemand[i];
            }
        }
        return null;
    }


    private void printDemandDetails()
    {
    }
    /// <summary>
    /// Refreshes the popup for one customer. It resets the buttons, re-evaluates cart and truck
    /// availability, looks up that customer's demand, rebuilds the item rows and the coin and XP
    /// totals, then updates every customer animator.
    /// </summary>
    public void updateUi(int customerIDTemp)//updates ui when some customer is selected from map
    {
        // Stopping before playing restarts the click sound, so fast repeated taps do not stack
        // copies.
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BTN_CLICK);
        DEMAND_CUSTOMERS temp = (DEMAND_CUSTOMERS)customerIDTemp;
        truckFloatText.gameObject.SetActive(false);
        cartFloatText.gameObject.SetActive(false);
        cartButton.interactable = true;
        truckButton.interactable = true;
        // The price is accumulated from zero below. Without this reset each selection would add on
        // top of the previous customer's total.
        currentPrice = 0;
        CustomerSelected = temp;
        if (DemandGenerationDetails.getInstance().multipleDemand != null
            && DemandGenerationDetails.getInstance().multipleDemand.Count > 0)
        {
            // The cart is offered only while it waits for an order and holds no reward yet. In
            // every other case the button is disabled and its floating notice is shown.
            if (MapDemandGenerationUnit.Instance.cart != null
                 && MapDemandGenerationUnit.Instance.cart.MapTransoportDetails.State == TRANSPOPRT_STATE.WAITING_FOR_ORDER
                 && MapDemandGenerationUnit.Instance.cart.MapTransoportDetails.Reward == null)
            {
                cartFloatText.gameObject.SetActive(false);
                cartButton.interactable = true;
                cartButtonAnimator.SetInteger(SupermallConstants.State, 1);
            }
            else
            {
                cartFloatText.gameObject.SetActive(true);
                cartButton.interactable = false;
                cartButtonAnimator.SetInteger(SupermallConstants.State, 0);
            }
            // The truck is handled like the cart, with an extra unlock check first.
            if (FtueManager.Instance.TruckUnlocked
                && MapDemandGenerationUnit.Instance.truck != null
                && MapDemandGenerationUnit.Instance.truck.MapTransoportDetails.State == TRANSPOPRT_STATE.WAITING_FOR_ORDER
                 && MapDemandGenerationUnit.Instance.truck.MapTransoportDetails.Reward == null)
            {
                truckFloatText.gameObject.SetActive(false);
                truckButton.interactable = true;
                truckButtonAnimator.SetInteger(SupermallConstants.State, 1);
            }
            else
            {
                // While the truck is still locked, the busy notice stays hidden, because the buy
                // panel covers that case instead.
                if (FtueManager.Instance.TruckUnlocked)
                {
                    truckFloatText.gameObject.SetActive(true);
                }
                truckButton.interactable = false;
                truckButtonAnimator.SetInteger(SupermallConstants.State, 0);
            }
            // With an empty or null list, demand keeps whatever value it already had, and the
            // row-building block below runs on that.
            demand = getActualDemandForCustomer((int)customerSelected);
        }
        else
        {
            cartButtonAnimator.SetInteger(SupermallConstants.State, 0);
            cartButton.interactable = false;
            truckButton.interactable = false;
            truckFloatText.gameObject.SetActive(false);
            cartFloatText.gameObject.SetActive(false);
        }
        // Unity's Destroy is deferred to the end of the frame. childCount therefore stays constant
        // during this loop, and indexing by i reaches every old row.
        for (int i = 0; i < demandParent.childCount; i++)
        {
            Destroy(demandParent.GetChild(i).gameObject);
        }
        currentXp = 0;
        // Each order line adds one row, its share of the price and its share of the XP. For
        // example, Qty 6 at SellingCost 3 adds 18 coins.
        if (demand != null)
        {
            long currentTimeNeeded = 0;
            for (int i = 0; i < demand.order.Count; i++)
            {
                GameObject d = Instantiate(demandObject);
                DemandItem demandItem = d.GetComponent<DemandItem>();
                ProductInfo p = Inventory.GetProduct(demand.order[i].ProductID);
                demandItem.setData(demand.order[i].Qty, p.OrganicCount, LoadAllAssets.GetProductIconO(p.OrganincProductIconName));
                d.transform.SetParent(demandParent);
                // Fewer rows are drawn larger: one row is scaled 1.5, two rows 1.3, and three or
                // more keep scale 1.
                if (demand.order.Count == 1)
                {
                    d.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }
                else if (demand.order.Count == 2)
                {
                    d.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                }
                else
                {
                    d.transform.localScale = Vector3.one;
                }
                // The cast truncates each line separately before adding it to the total.
                currentPrice += (int)(p.SellingCost * demand.order[i].Qty);
                int xpOfItmTotal = Util.CalculateXp(p.Time);
                // Products of category 3 earn a flat 1 XP per production batch, instead of the
                // time-based value from Util.CalculateXp.
                if (p.Category == 3)
                {
                    xpOfItmTotal = 1;
                }
                // XP scales with how many production batches the quantity represents. With Qty 6,
                // ProductionUnit 2 and per-batch XP 4, that is 3.0 × 4 = 12. With Qty 1,
                // ProductionUnit 4 and per-batch XP 1, the result 0.25 truncates to 0 and is
                // raised to 1.
                float noOfLevelsOfNooJ = (float)demand.order[i].Qty / (float)p.ProductionUnit;
                long currentTimetotal = demand.order[i].Qty * p.Time / (long)p.ProductionUnit;
                int exp = (int)(noOfLevelsOfNooJ * xpOfItmTotal);
                if (exp < 1)
                {
                    exp = 1;
                }
                // Bought-in products give half XP. The second clamp keeps the result at least 1
                // after halving, so 1 / 2 = 0 becomes 1 again.
                if (p.BFromSeller)
                {
                    exp = exp / 2;
                }
                if (exp < 1)
                {
                    exp = 1;
                }
                currentXp += exp;
            }
            messegeText.text = getCharString(customerSelected, demand.textID);
            messegeText.font = Localise.getFont();
            coinsTextDefault.text = currentPrice.ToString();
            int currentPriceBefore = currentPrice;
            // A percentile of 0 or -1 means none has been rolled yet. The rolled value is stored
            // on the demand, so reopening the popup shows the same bonus.
            if (demand.profitPercentile == -1 || demand.profitPercentile == 0)
            {
                if (DemandGenerationDetails.getDealTypeForEvent(demand.timerID, demand.type).Equals("short"))
                {
                    demand.profitPercentile = UnityEngine.Random.Range(MIKE_DEMAND_EXTRA_PROFIT_PERCENTILE_MIN_SHORT,
                    MIKE_DEMAND_EXTRA_PROFIT_PERCENTILE_MAX_SHORT);
                }
                else
                {
                    demand.profitPercentile = UnityEngine.Random.Range(MIKE_DEMAND_EXTRA_PROFIT_PERCENTILE_MIN,
                    MIKE_DEMAND_EXTRA_PROFIT_PERCENTILE_MAX);
                }
                // Integer arithmetic. A base of 35 with 12% gives 35 * 12 / 100 = 4, so the price
                // becomes 39.
                currentPrice += currentPrice * demand.profitPercentile / 100;
            }
            else
            {
                currentPrice += currentPrice * demand.profitPercentile / 100;
            }
            moreProfitText.text = "+" + demand.profitPercentile + "% " + SupermallConstants.Profit;
            moreProfitText.font = Localise.getFont();
            // When the percentage adds nothing, a flat 2 coins is added so the bonus price always
            // differs from the base. For example, a base of 5 at 10% gives 50 / 100 = 0, so the
            // display shows 7.
            if (currentPriceBefore == currentPrice)
            {
                currentPrice += 2;
            }
            xpText.text = currentXp.ToString();

            coinsText.text = currentPrice.ToString();
            coinsText.font = Localise.getFont();
            xpText.font = Localise.getFont();
        }
        setAnimatorStates();
    }

    /// <summary>
    /// Shows a figure only for customers that own a demand. It sets each animator to 0–3: 3 or 2
    /// for the selected customer and 1 or 0 for the rest, the higher value when stock covers the
    /// whole order.
    /// </summary>
    public void setAnimatorStates()
    {
        foreach (CUSTOMERS c in allCustomerUI)
        {
            if (containsActualDemandForCustomer((int)c.customerID))
            {
                if (!c.customerObj.activeSelf)
                {
                    c.customerObj.SetActive(true);
                }
                Animator anim = c.customerObj.GetComponent<Animator>();
                ActualDemand d = getActualDemandForCustomer((int)c.customerID);
                // A postionId of -1 marks a demand not yet announced. Setting it to 0 makes the
                // sound and unlock effect play once per demand rather than on every refresh.
                if (d.postionId == -1)
                {
                    d.postionId = 0;
                    SoundManager.Play(SOUND.ITEM_READY);
                    MapEngine.Instance.showUIEffect(c.customerObj.transform.position - new Vector3(0, 50), Vector3.one, SupermallConstants.Ui_Effect_Unlock);
                }
                // Only this branch writes isCompleteCurrentDemand. The supply paths therefore see
                // the stock state of the selected customer as of the last call.
                if (customerSelected == c.customerID)
                {
                    bool isDemandComplete = true;
                    for (int i = 0; i < d.order.Count; i++)
                    {
                        Order o = d.order[i];
                        ProductInfo p = Inventory.GetProduct(o.ProductID);
                        if (o.Qty > p.OrganicCount)
                        {
                            isDemandComplete = false;
                            break;
                        }
                    }
                    if (isDemandComplete)
                    {
                        anim.SetInteger(SupermallConstants.STATE, 3);
                    }
                    else
                    {
                        anim.SetInteger(SupermallConstants.STATE, 2);
                    }
                    isCompleteCurrentDemand = isDemandComplete;
                }
                else
                {
                    // Same stock check for customers that are not selected. Here the result only
                    // drives the animator.
                    bool isDemandComplete = true;
                    for (int i = 0; i < d.order.Count; i++)
                    {
                        Order o = d.order[i];
                        ProductInfo p = Inventory.GetProduct(o.ProductID);
                        if (o.Qty > p.OrganicCount)
                        {
                            isDemandComplete = false;
                            break;
                        }
                    }
                    if (isDemandComplete)
                    {
                        anim.SetInteger(SupermallConstants.STATE, 1);
                    }
                    else
                    {
                        anim.SetInteger(SupermallConstants.STATE, 0);
                    }
                }
            }
            else
            {
                c.customerObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// An id of -1 returns false straight away. A demand whose customerID is still -1, which
    /// OnEnable later assigns, is thus never matched to a customer.
    /// </summary>
    private bool containsActualDemandForCustomer(int id)
    {
        if (id == -1)
        {
            return false;
        }
        for (int i = 0; i < DemandGenerationDetails.getInstance().multipleDemand.Count; i++)
        {
            if (id == DemandGenerationDetails.getInstance().multipleDemand[i].customerID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Keeps the requested customer ID if it has no demand yet. Otherwise it falls back to a fresh
    /// pick.
    /// </summary>
    private DEMAND_CUSTOMERS getCustomerIDToAssinActualDemandAgain(int id)
    {
        if (containsActualDemandForCustomer(id))
        {
            return getCustomerIDToAssinActualDemand();
        }
        else
        {
            return (DEMAND_CUSTOMERS)id;
        }

    }

    /// <summary>
    /// Picks a customer for a new demand among IDs 0..7 that have no demand of their own. It uses
    /// previosulyAssignedTime to avoid reusing a customer chosen recently, and CHEF is the starting
    /// value when the list is empty or nothing qualifies.
    /// </summary>
    private DEMAND_CUSTOMERS getCustomerIDToAssinActualDemand()
    {
        DEMAND_CUSTOMERS id = DEMAND_CUSTOMERS.CHEF;
        if (DemandGenerationDetails.getInstance().multipleDemand != null && DemandGenerationDetails.getInstance().multipleDemand.Count > 0)
        {
            // Once seven or more picks are remembered, the history is wiped, so IDs become
            // eligible again.
            if (DemandGenerationDetails.getInstance().previosulyAssignedTime.Count >= 7)
            {
                DemandGenerationDetails.getInstance().previosulyAssignedTime.Clear();
            }
            // The inclusive bound checks eight IDs, 0 through 7.
            for (int i = 0; i <= 7; i++)
            {
                if (!containsActualDemandForCustomer(i))
                {
                    long timeAssigned = -1;
                    // A stored time of -1 makes the customer available at once. Any other stored
                    // time must be more than 5 * 60 * 1000 = 300000 clock units old before the
                    // customer is picked again and re-stamped.
                    DemandGenerationDetails.getInstance().previosulyAssignedTime.TryGetValue((DEMAND_CUSTOMERS)i, out timeAssigned);
                    if (timeAssigned == -1)
                    {
                        id = (DEMAND_CUSTOMERS)i;
                        DemandGenerationDetails.getInstance().previosulyAssignedTime.Add((DEMAND_CUSTOMERS)i, Util.getCurrentMillis(true));
                        break;
                    }
                    else
                    {
                        if (Util.getCurrentMillis(true) - timeAssigned > 5 * 60 * 1000)
                        {
                            DemandGenerationDetails.getInstance().previosulyAssignedTime.Remove((DEMAND_CUSTOMERS)i);
                            DemandGenerationDetails.getInstance().previosulyAssignedTime.Add((DEMAND_CUSTOMERS)i, Util.getCurrentMillis(true));
                            id = (DEMAND_CUSTOMERS)i;
                            break;
                        }
                    }
                }

            }

        }
        // When the chosen ID already owns a demand, for example the CHEF default with no free
        // pick, the history is cleared and the search repeats.
        if (containsActualDemandForCustomer((int)id))
        {
            DemandGenerationDetails.getInstance().previosulyAssignedTime.Clear();
            id = getCustomerIDToAssinActualDemand();
        }
        return id;

    }


    /// <summary>
    /// Trades gems for the truck, or opens the shop when the balance is short. On success it hides
    /// the buy panel, re-evaluates the truck button and plays the unlock effect on it.
    /// </summary>
    public void BuyTruck()
    {
        if (XP.Gems >= TRUCK_BUY_COST)
        {
            CustomAnalytics.Instance.TruckPurchased();
            CustomAnalytics.Instance.logSinkEvent(CustomAnalytics.Gems_Key, TRUCK_BUY_COST, "TRUCK_BUY");
            XP.Gems -= TRUCK_BUY_COST;
            // The analytics events and the gem deduction come before this unlock flag is set.
            FtueManager.Instance.TruckUnlocked = true;
           
            if (FtueManager.Instance.TruckUnlocked)
            {
                truckBuyText.text = TRUCK_BUY_COST.ToString();
                truckBuyText.transform.parent.parent.gameObject.SetActive(false);
                truckBuyText.font = Localise.getFont();
            }
            else
            {
                truckBuyText.transform.parent.parent.gameObject.SetActive(true);
            }
            // Unlike updateUi, this check does not look at the truck's pending reward.
            if (FtueManager.Instance.TruckUnlocked
                && MapDemandGenerationUnit.Instance.truck != null
                && MapDemandGenerationUnit.Instance.truck.MapTransoportDetails.State == TRANSPOPRT_STATE.WAITING_FOR_ORDER)
            {
                truckButton.interactable = true;
                truckButtonAnimator.SetInteger(SupermallConstants.State, 1);
            }
            else
            {
                truckButton.interactable = false;
                truckButtonAnimator.SetInteger(SupermallConstants.State, 0);
            }
            SoundManager.Play(SOUND.ITEM_READY);
            MapEngine.Instance.showUIEffect(truckButton.transform.position - new Vector3(0, 50, 0), Vector3.one, SupermallConstants.Ui_Effect_Unlock);
        }
        else
        {
            // Too few gems: the shop page opens with setData(0) instead.
            UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
            ShopScreen.Instance.setData(0);
        }
    }
    void localise()
    {
        orderDetails.text = SupermallConstants.Order_Details;
        orderDetails.font = Localise.getFont();
        titleText.text = SupermallConstants.Map_of_Gana;
        unlockText.text = SupermallConstants.Unlock;
        unlockText.font = Localise.getFont();
        titleText.font = Localise.getFont();
    }
    /// <summary>
    /// True when stock covers every line, meaning each Qty is at most the product's OrganicCount.
    /// An empty order counts as complete.
    /// </summary>
    bool isDemandComplete(ActualDemand demand1)
    {

        {
            bool isDemandComplete = true;
            for (int i = 0; i < demand1.order.Count; i++)
            {
                Order o = demand1.order[i];
                ProductInfo p = Inventory.GetProduct(o.ProductID);
                if (o.Qty > p.OrganicCount)
                {
                    isDemandComplete = false;
                    break;
                }
            }
            return isDemandComplete;

        }

    }

    /// <summary>
    /// Full refresh, run by Unity on enable and also called directly. It shows the first-time hint,
    /// sets the localized texts and the truck buy panel, and assigns customers and message lines to
    /// demands. It then picks the selected customer, builds the rows and totals (or a next-order
    /// card when the list is empty), and schedules updateUi.
    /// </summary>
    void OnEnable()
    {

        // The PlayerPrefs key holds -1 until the first opening. The hand hint over the cart
        // therefore appears once per install.
        int mikePopupHelpShown = PlayerPrefs.GetInt("mikePopupHelpShown", -1);
        if (mikePopupHelpShown == -1)
        {
            cartHandObject.SetActive(true);
            mikePopupHelpShown = 0;
            PlayerPrefs.SetInt("mikePopupHelpShown", mikePopupHelpShown);
            PlayerPrefs.Save();
        }
        else
        {
            cartHandObject.SetActive(false);
        }

        localise();
        // These fetches replace the serialized animator references with the animators on the
        // buttons' parents each time the popup opens.
        cartButtonAnimator = cartButton.transform.parent.GetComponent<Animator>();
        truckButtonAnimator = truckButton.transform.parent.GetComponent<Animator>();
        // The buy panel sits two levels above truckBuyText. It is hidden once the truck is
        // unlocked and shown otherwise, with the cost text filled in either way.
        if (FtueManager.Instance.TruckUnlocked)
        {
            truckBuyText.text = TRUCK_BUY_COST.ToString();
            truckBuyText.transform.parent.parent.gameObject.SetActive(false);
            truckBuyText.font = Localise.getFont();
        }
        else
        {
            truckBuyText.text = TRUCK_BUY_COST.ToString();
            truckBuyText.transform.parent.parent.gameObject.SetActive(true);
            truckBuyText.font = Localise.getFont();
        }
        // Clears the selection so the loop below picks one afresh from the current demands.
        customerSelected = DEMAND_CUSTOMERS.NONE;
        handObject.SetActive(false);
        cartButton.interactable = true;
        truckButton.interactable = true;
        truckFloatText.gameObject.SetActive(false);
        cartFloatText.gameObject.SetActive(false);
        currentPrice = 0;
        OrderDetails.SetActive(true);
        // The speech bubble is hidden only when the list exists and is empty.
        if (DemandGenerationDetails.getInstance().multipleDemand != null && DemandGenerationDetails.getInstance().multipleDemand.Count == 0)
        {
            messegeText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            messegeText.transform.parent.gameObject.SetActive(true);
        }
        if (DemandGenerationDetails.getInstance().multipleDemand != null
            && DemandGenerationDetails.getInstance().multipleDemand.Count > 0)
        {
            printDemandDetails();
            if (MapDemandGenerationUnit.Instance.cart != null
                && MapDemandGenerationUnit.Instance.cart.MapTransoportDetails.State == TRANSPOPRT_STATE.WAITING_FOR_ORDER
                && MapDemandGenerationUnit.Instance.cart.MapTransoportDetails.Reward == null)
            {
                cartFloatText.gameObject.SetActive(false);
                cartButton.interactable = true;
                cartButtonAnimator.SetInteger(SupermallConstants.State, 1);
            }
            else
            {
                cartFloatText.gameObject.SetActive(true);
                cartButton.interactable = false;
                cartButtonAnimator.SetInteger(SupermallConstants.State, 0);
            }
            if (FtueManager.Instance.TruckUnlocked
                && MapDemandGenerationUnit.Instance.truck != null
                && MapDemandGenerationUnit.Instance.truck.MapTransoportDetails.State == TRANSPOPRT_STATE.WAITING_FOR_ORDER
                 && MapDemandGenerationUnit.Instance.truck.MapTransoportDetails.Reward == null)
            {
                truckFloatText.gameObject.SetActive(false);
                truckButton.interactable = true;
                truckButtonAnimator.SetInteger(SupermallConstants.State, 1);
            }
            else
            {
                if (FtueManager.Instance.TruckUnlocked)
                {
                    truckFloatText.gameObject.SetActive(true);
                }
                truckButton.interactable = false;
                truckButtonAnimator.SetInteger(SupermallConstants.State, 0);
            }
            // Every demand gets a customer and a message index, both stored on the demand. A
            // complete demand always takes the selection, so the last complete one wins. Otherwise
            // the first demand seen keeps it. For example, with A incomplete and B and C complete,
            // C ends up selected.
            for (int i = 0; i < DemandGenerationDetails.getInstance().multipleDemand.Count; i++)
            {
                ActualDemand d = DemandGenerationDetails.getInstance().multipleDemand[i];
                if (d.customerID == -1)
                {
                    int id_index_randome = (int)getCustomerIDToAssinActualDemand();
                    d.customerID = id_index_randome;

                }
                // This check runs after the customer assignment above, so CustomerSelected never
                // receives -1 from a fresh demand.
                if (isDemandComplete(d))
                {
                    CustomerSelected = (DEMAND_CUSTOMERS)d.customerID;
                }
                else if (customerSelected == DEMAND_CUSTOMERS.NONE)
                {
                    CustomerSelected = (DEMAND_CUSTOMERS)d.customerID;
                }
                // Random.Range(0, 3) yields 0, 1 or 2, matching the three cases per customer in
                // getCharString.
                if (d.textID == -1)
                {
                    int r = UnityEngine.Random.Range(0, 3);
                    d.textID = r;
                }
            }
            // The row and price block below works on the selected customer's demand. It duplicates
            // updateUi's logic and also sums the production time.
            demand = getActualDemandForCustomer((int)customerSelected);
        }
        else
        {
            cartButton.interactable = false;
            truckButton.interactable = false;
        }
        // Rows are rebuilt from scratch, as in updateUi.
        for (int i = 0; i < demandParent.childCount; i++)
        {
            Destroy(demandParent.GetChild(i).gameObject);
        }
        currentXp = 0;
        if (demand != null)
        {
            long currentTimeNeeded = 0;
            for (int i = 0; i < demand.order.Count; i++)
            {
                GameObject d = Instantiate(demandObject);
                DemandItem demandItem = d.GetComponent<DemandItem>();
                ProductInfo p = Inventory.GetProduct(demand.order[i].ProductID);
                demandItem.setData(demand.order[i].Qty, p.OrganicCount, LoadAllAssets.GetProductIconO(p.OrganincProductIconName));
                d.transform.SetParent(demandParent);
                if (demand.order.Count == 1)
                {
                    d.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }
                else if (demand.order.Count == 2)
                {
                    d.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                }
                else
                {
                    d.transform.localScale = Vector3.one;
                }
                currentPrice += (int)(p.SellingCost * demand.order[i].Qty);
                int xpOfItmTotal = Util.CalculateXp(p.Time);
                if (p.Category == 3)
                {
                    xpOfItmTotal = 1;
                }
                float noOfLevelsOfOnj = (float)demand.order[i].Qty / (float)p.ProductionUnit;
                long currentTimetotal = demand.order[i].Qty * p.Time / (long)p.ProductionUnit;
                int exp = (int)(noOfLevelsOfOnj * xpOfItmTotal);
                if (exp < 1)
                {
                    exp = 1;
                }
                if (p.BFromSeller)
                {
                    exp = exp / 2;
                }
                if (exp < 1)
                {
                    exp = 1;
                }
                currentXp += exp;
                currentTimeNeeded += currentTimetotal;
            }
            messegeText.text = getCharString(customerSelected, demand.textID);
            messegeText.font = Localise.getFont();
            coinsTextDefault.text = currentPrice.ToString();
            int currentPriceBefore = currentPrice;
            if (demand.profitPercentile == -1 || demand.profitPercentile == 0)
            {

                if (DemandGenerationDetails.getDealTypeForEvent(demand.timerID, demand.type).Equals("short"))
                {

                    demand.profitPercentile = UnityEngine.Random.Range(MIKE_DEMAND_EXTRA_PROFIT_PERCENTILE_MIN_SHORT,
                    MIKE_DEMAND_EXTRA_PROFIT_PERCENTILE_MAX_SHORT);
                }
                else
                {
                    demand.profitPercentile = UnityEngine.Random.Range(MIKE_DEMAND_EXTRA_PROFIT_PERCENTILE_MIN,
                    MIKE_DEMAND_EXTRA_PROFIT_PERCENTILE_MAX);
                }
                currentPrice += currentPrice * demand.profitPercentile / 100;
            }
            else
            {
                currentPrice += currentPrice * demand.profitPercentile / 100;
            }
            moreProfitText.text = "+" + demand.profitPercentile + "% " + SupermallConstants.Profit;
            moreProfitText.font = Localise.getFont();
            if (currentPriceBefore == currentPrice)
            {
                currentPrice += 2;
            }
            xpText.text = currentXp.ToString();

            coinsText.text = currentPrice.ToString();
            coinsText.font = Localise.getFont();
            xpText.font = Localise.getFont();
        }
        else if (DemandGenerationDetails.getInstance().multipleDemand.Count == 0)
        {
            // No pending demands: the order details are hidden, and a single card shows the demand
            // expected to arrive first, with this popup passed along as its owner.
            OrderDetails.SetActive(false);
            GameObject d = Instantiate(nextDemandItem);
            NextOrderGanaItem demandItem = d.GetComponent<NextOrderGanaItem>();
            demandItem.setData(DemandGenerationDetails.getInstance().getDemandRecieptHandlerForType(DemandRecieptType.MULTIPLE_DEMAND).getDemandWhichWillComeFirst(), this);
            d.transform.SetParent(demandParent);
            d.transform.localScale = Vector3.one;
        }
        // Every customer with a demand is first set to state 4. setAnimatorStates then overwrites
        // each with 0–3 straight after.
        foreach (CUSTOMERS c in allCustomerUI)
        {
            if (containsActualDemandForCustomer((int)c.customerID))
            {
                if (!c.customerObj.activeSelf)
                {
                    c.customerObj.SetActive(true);
                }
                Animator anim = c.customerObj.GetComponent<Animator>();
                anim.SetInteger(SupermallConstants.State, 4);
            }
        }
        setAnimatorStates();
        // The delayed updateUi repeats the selection refresh after 0.2 seconds. Invoke resolves
        // the method by name.
        Invoke("updateUiForSelected", .2f);
    }
    /// <summary>
    /// Does nothing while no customer is selected.
    /// </summary>
    private void updateUiForSelected()
    {
        if (customerSelected != DEMAND_CUSTOMERS.NONE)
            updateUi((int)customerSelected);
    }
    /// <summary>
    /// Sets every customer animator to state 4 and hides every figure. setAnimatorStates shows
    /// again only those with demands on the next enable.
    /// </summary>
    void OnDisable()
    {
        foreach (CUSTOMERS c in allCustomerUI)
        {
            Animator anim = c.customerObj.GetComponent<Animator>();
            anim.SetInteger(SupermallConstants.State, 4);
            c.customerObj.SetActive(false);
        }
    }
    /// <summary>
    /// Before hiding the popup, this shows the social-button hand hint once the player has at least
    /// 3 XP, no multi-demand has been fulfilled and a to-do task exists.
    /// </summary>
    public void close()
    {
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BTN_CLICK);
        // The same three-part condition gates the hint after a truck delivery, and after any cart
        // delivery except the first.
        if (XP.CurrentXP >= 3 && DemandGenerationDetails.getInstance().getCountOfMultipleDemandThatAreFullFilled() == 0 && ToDoHandler.getInstance().IsAnyTaskAvailable())
        {
            MapEngine.Instance.socialButtonHandObject.SetActive(true);
        }
        UIManager.HidePage(UI_PAGES_ID.DemandPopup);
    }
    /// <summary>
    /// Handles the cart button. When stock covers the order, it removes the goods, drops the
    /// demand, loads the cart with the reward and sends it off. Otherwise it opens the
    /// missing-resource page listing the shortfalls. Demand data is saved at the end in every path
    /// past the first guard.
    /// </summary>
    public void supplyByCart()
    {
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BTN_CLICK);
        // Leaves the popup open only when the cart exists, is not waiting and holds no reward. A
        // cart that is busy but holds a reward passes through.
        if (MapDemandGenerationUnit.Instance.cart != null
         && MapDemandGenerationUnit.Instance.cart.MapTransoportDetails.State != TRANSPOPRT_STATE.WAITING_FOR_ORDER
         && MapDemandGenerationUnit.Instance.cart.MapTransoportDetails.Reward == null)
        {
            return;
        }
        UIManager.HidePage(UI_PAGES_ID.DemandPopup);
        // isCompleteCurrentDemand comes from the last setAnimatorStates call, not from a fresh
        // stock check.
        if (MapDemandGenerationUnit.Instance.cart != null && isCompleteCurrentDemand)
        {
            if (demand != null)
            {
                for (int i = 0; i < demand.order.Count; i++)
                {
                    ProductInfo p = Inventory.GetProduct(demand.order[i].ProductID);
                    p.RemoveCount(demand.order[i].Qty);
                    ProductsCountMaintainer.getInstance().addSoldProductsCount(demand.order[i].Qty, (PRODUCT_IDS)p.Id);

                }
                // removeDemandActual reads the demand field. It has to run before demand is set to
                // null below, or the demand would stay in the list.
                removeDemandActual();
                CustomAnalytics.Instance.MapDemandSupplied(demand, currentXp, currentPrice);
                demand = null;
            }
            // The reward uses the totals computed during the last refresh, including the profit
            // bonus.
            MapDemandGenerationUnit.Instance.cart.MapTransoportDetails.setReward(currentXp, currentPrice);
            MapDemandGenerationUnit.Instance.cart.exit();
            int mapdemandCount = 0;
            // The key is absent (-1) only before the first cart delivery. That delivery logs an
            // FTUE step and takes the tutorial path, where the camera follows the departing cart.
            mapdemandCount = PlayerPrefs.GetInt("mapdemandCount", -1);
           bool  isAnyTutorial = false;
            if (mapdemandCount == -1)
            {
                CustomAnalytics.Instance.FTUE_Step_Analytics(8, "First Mike Demand served");
                PlayerPrefs.SetInt("mapdemandCount", 1);
                PlayerPrefs.Save();
                isAnyTutorial = true;
            }
            // Every path that leaves this popup through a supply button resets the factory's
            // previous count to -1.
            MapEngine.Instance.DefaultFactory[0].setMikePrevCount(-1);

            if (!isAnyTutorial)
            {
                if (XP.CurrentXP >= 3 && DemandGenerationDetails.getInstance().getCountOfMultipleDemandThatAreFullFilled() == 0 && ToDoHandler.getInstance().IsAnyTaskAvailable())
                {
                    MapEngine.Instance.socialButtonHandObject.SetActive(true);
                }
            }
            else
            {
                MapTransport.isFirstTime = true;
                CameraController.moveCameraToDest(MapDemandGenerationUnit.Instance.cart.gameObject, true);
            }
        }
        else if (MapDemandGenerationUnit.Instance.cart != null && !isCompleteCurrentDemand)
        {
            // For each short line, the gap between required and held quantity is recorded. For
            // example, needing 5 while holding 2 lists 3.
            List<ProductInfo> plist = new List<ProductInfo>();
            for (int i = 0; i < demand.order.Count; i++)
            {
                Order o = demand.order[i];
                ProductInfo p = Inventory.GetProduct(o.ProductID);
                if (o.Qty > p.OrganicCount)
                {
                    plist.Add(new ProductInfo(p.Id, Math.Abs(o.Qty - p.OrganicCount), p.Name));
                }
            }
            UIManager.ShowPage(UI_PAGES_ID.MISSING_RESOURCE);
            // The price and XP are handed to the missing-resource page, so that page can complete
            // the delivery with the same reward after the gap is filled.
            NotEnoughResourceHandler.Instance.currentPrice = currentPrice;
            NotEnoughResourceHandler.Instance.currentXp = currentXp;
            NotEnoughResourceHandler.Instance.setData(plist, NOT_ENOUGH_RESOURCE_TYPE.TYPE_MAP_DEMAND, null, null, null, demand, null, MapDemandGenerationUnit.Instance.cart, null);
            MapEngine.Instance.DefaultFactory[0].setMikePrevCount(-1);
        }
        // Saved even when no cart exists and neither branch ran.
        DemandGenerationDetails.getInstance().saveData();
    }
    /// <summary>
    /// Truck version of supplyByCart. It follows the same guard, delivery and shortfall paths, but
    /// has no first-delivery tutorial and always checks the social hint after delivering.
    /// </summary>
    public void supplyByTruck()
    {
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BTN_CLICK);
        // The same guard as for the cart: a truck that is busy and holds no reward keeps the popup
        // open.
        if (MapDemandGenerationUnit.Instance.truck != null
         && MapDemandGenerationUnit.Instance.truck.MapTransoportDetails.State != TRANSPOPRT_STATE.WAITING_FOR_ORDER
         && MapDemandGenerationUnit.Instance.truck.MapTransoportDetails.Reward == null)
        {
            return;
        }
        UIManager.HidePage(UI_PAGES_ID.DemandPopup);

        if (MapDemandGenerationUnit.Instance.truck != null && isCompleteCurrentDemand)
        {
            if (demand != null)
            {
                for (int i = 0; i < demand.order.Count; i++)
                {
                    ProductInfo p = Inventory.GetProduct(demand.order[i].ProductID);
                    p.RemoveCount(demand.order[i].Qty);
                    ProductsCountMaintainer.getInstance().addSoldProductsCount(demand.order[i].Qty, (PRODUCT_IDS)p.Id);
                }
                // Here analytics is logged before the demand is removed. demand is still non-null
                // for both calls.
                CustomAnalytics.Instance.MapDemandSupplied(demand, currentXp, currentPrice);
                removeDemandActual();
                demand = null;
            }
            MapDemandGenerationUnit.Instance.truck.MapTransoportDetails.setReward(currentXp, currentPrice);
            MapDemandGenerationUnit.Instance.truck.exit();
            MapEngine.Instance.DefaultFactory[0].setMikePrevCount(-1);
            if (XP.CurrentXP >= 3 && DemandGenerationDetails.getInstance().getCountOfMultipleDemandThatAreFullFilled() == 0 && ToDoHandler.getInstance().IsAnyTaskAvailable())
            {
                MapEngine.Instance.socialButtonHandObject.SetActive(true);
            }
        }
        else if (MapDemandGenerationUnit.Instance.truck != null && !isCompleteCurrentDemand)
        {
            List<ProductInfo> plist = new List<ProductInfo>();
            for (int i = 0; i < demand.order.Count; i++)
            {
                Order o = demand.order[i];
                ProductInfo p = Inventory.GetProduct(o.ProductID);
                if (o.Qty > p.OrganicCount)
                {
                    plist.Add(new ProductInfo(p.Id, Math.Abs(o.Qty - p.OrganicCount), p.Name));
                }
            }
            UIManager.ShowPage(UI_PAGES_ID.MISSING_RESOURCE);
            NotEnoughResourceHandler.Instance.currentPrice = currentPrice;
            NotEnoughResourceHandler.Instance.currentXp = currentXp;
            NotEnoughResourceHandler.Instance.setData(plist, NOT_ENOUGH_RESOURCE_TYPE.TYPE_MAP_DEMAND, null, null, null, demand, null, MapDemandGenerationUnit.Instance.truck, null);
            MapEngine.Instance.DefaultFactory[0].setMikePrevCount(-1);
        }
        DemandGenerationDetails.getInstance().saveData();
    }

    /// <summary>
    /// Maps a customer and message index to a localized line. Each customer has three lines for
    /// indices 0–2. Index 0, any other index and any other customer all give the generic greeting.
    /// </summary>
    public static string getCharString(DEMAND_CUSTOMERS type, int textID)
    {
        switch (type)
        {
            case DEMAND_CUSTOMERS.CHEF:
                switch (textID)
                {
                    case 0:
                        return SupermallConstants.Hi_there_Can_you_send_these_items;
                    case 1:
                        return SupermallConstants.Restaurant_emergency_Send_these_items_quickly;
                    case 2:
                        return SupermallConstants.VIP_Guests_at_dinner_tonight_Help_me;
                    default:
                        return SupermallConstants.Hi_there_Can_you_send_these_items;
                }

            case DEMAND_CUSTOMERS.DOCTOR:
                switch (textID)
                {
                    case 0:
                        return SupermallConstants.Hi_there_Can_you_send_these_items;
                    case 1:
                        return SupermallConstants.A_patient_requires_these_items_urgently;
                    case 2:
                        return SupermallConstants.The_hospital_is_short_of_these_items;
                    default:
                        return SupermallConstants.Hi_there_Can_you_send_these_items;
                }
            case DEMAND_CUSTOMERS.HEROINE:
                switch (textID)
                {
                    case 0:
                        return SupermallConstants.Hi_there_Can_you_send_these_items;
                    case 1:
                        return SupermallConstants.Shooting_schedule_makes_me_too_busy_to_go_out;
                    case 2:
                        return SupermallConstants.Paparazzis_everywhere_Please_send_these_across;
                    default:
                        return SupermallConstants.Hi_there_Can_you_send_these_items;
                }
            case DEMAND_CUSTOMERS.POLICE:
                switch (textID)
                {
                    case 0:
                        return SupermallConstants.Hi_there_Can_you_send_these_items;
                    case 1:
                        return SupermallConstants.Oh_no_I_forgot_to_pick_up_groceries;
                    case 2:
                        return SupermallConstants.Hello_fellow_citizen_Can_I_get_these_items;
                    default:
                        return SupermallConstants.Hi_there_Can_you_send_these_items;
                }
            case DEMAND_CUSTOMERS.POP_STAR:
                switch (textID)
                {
                    case 0:
                        return SupermallConstants.Hi_there_Can_you_send_these_items;
                    case 1:
                        return SupermallConstants.We_need_these_items_for_our_after_gig_party;
                    case 2:
                        return SupermallConstants.All_this_touring_doesnt_allow_me_to_sho;
                    default:
                        return SupermallConstants.Hi_there_Can_you_send_these_items;
                }
            case DEMAND_CUSTOMERS.REPORTER:
                switch (textID)
                {
                    case 0:
                        return SupermallConstants.Hi_there_Can_you_send_these_items;
                    case 1:
                        return SupermallConstants.Hi_Help_me_There_is_requirement_of;
                    case 2:
                        return SupermallConstants.Hi_Help_me_There_is_requirement_of;
                    default:
                        return SupermallConstants.Hi_there_Can_you_send_these_items;
                }
            case DEMAND_CUSTOMERS.SCIENTIST:
                switch (textID)
                {
                    case 0:
                        return SupermallConstants.Hi_there_Can_you_send_these_items;
                    case 1:
                        return SupermallConstants.I_need_these_items_ASAP_Quick_send_them_over;
                    case 2:
                        return SupermallConstants.Quantum_physics_is_easy_Shopping_in_supermarket_is_not;
                    default:
                        return SupermallConstants.Hi_there_Can_you_send_these_items;
                }
            case DEMAND_CUSTOMERS.TEACHER:
                switch (textID)
                {
                    case 0:
                        return SupermallConstants.Hi_there_Can_you_send_these_items;
                    case 1:
                        return SupermallConstants.We_need_some_items_for_show_and_tell;
                    case 2:
                        return SupermallConstants.The_principal_has_asked_for_some_items;
                    default:
                        return SupermallConstants.Hi_there_Can_you_send_these_items;
                }
            default:
                return SupermallConstants.Hi_there_Can_you_send_these_items;
        }
    }

    /// <summary>
    /// Returns the world position of the last entry in allCustomerUI whose ID matches. When none
    /// matches it returns zero, which RemoveThisDemand treats as "no figure".
    /// </summary>
    public Vector3 getCustomerObjectOdType(int customerID)
    {
        Vector3 v = Vector2.zero;
        foreach (CUSTOMERS c in allCustomerUI)
        {
            if ((int)c.customerID == customerID)
            {
                v = c.customerObj.transform.position;
            }
        }
        return v;
    }

    /// <summary>
    /// Discards the shown demand. This works only once a multi-demand has been served, as recorded
    /// by servedMultipleDemnads. It plays the removal effect over the customer, then removes the
    /// demand 0.2 seconds later.
    /// </summary>
    public void RemoveThisDemand()
    {
        if (DemandGenerationDetails.getInstance().multipleDemand != null && demand != null && DemandGenerationDetails.getInstance().servedMultipleDemnads)
        {
            Vector3 v = getCustomerObjectOdType(demand.customerID);
            // The effect is skipped when no customer figure matches the demand's ID.
            if (!v.Equals(Vector3.zero))
            {
                MapEngine.Instance.showUIEffect(v - new Vector3(0, 50, 0), Vector3.one, SupermallConstants.Ui_Effect_Remove);
            }
            // The delay lets the effect start before the popup rebuilds. Invoke finds removeDemand
            // by its string name.
            Invoke("removeDemand", .2f);
        }
    }


    /// <summary>
    /// Drops the demand from the list, restarts the job of the receipt with the same id at the
    /// current time with a duration of 900000, and rebuilds the popup.
    /// </summary>
    private void removeDemand()
    {
        removeDemandActual();
        // demand is still set here, because removeDemandActual does not clear the field. That lets
        // its id locate the receipt.
        if (DemandGenerationDetails.getInstance().multplDgen.getDemandReciept(demand.id) != null && DemandGenerationDetails.getInstance().multplDgen.getDemandReciept(demand.id).Job != null)
        {
            DemandGenerationDetails.getInstance().multplDgen.getDemandReciept(demand.id).Job.InitiatedTime = Util.getCurrentMillis(true);
            DemandGenerationDetails.getInstance().multplDgen.getDemandReciept(demand.id).Job.TimeRequredToCompleteJob = 900000;
        }
        SoundManager.Play(SOUND.RECYCLE);
        demand = null;
        // Calling OnEnable directly re-runs the full refresh, so the list, selection and rows
        // reflect the removal.
        OnEnable();
    }

    /// <summary>
    /// Handles a tap on a supply button that is disabled. When that vehicle exists but is not
    /// waiting for an order, it shows the "not available" text over the first default factory and
    /// closes the popup.
    /// </summary>
    public void suppplyBUttonClicked(bool isCartButton)
    {
        if (isCartButton)
        {
            if (!cartButton.IsInteractable() && MapDemandGenerationUnit.Instance.cart != null && MapDemandGenerationUnit.Instance.cart.MapTransoportDetails.State != TRANSPOPRT_STATE.WAITING_FOR_ORDER)
            {
                TextManager.Instance.addText(MapEngine.Instance.DefaultFactory[0].gameObject, TextManager.TEXTS.CART_NOT_AVAILBLE, "", false, -1);
                UIManager.HidePage(UI_PAGES_ID.DemandPopup);
            }
        }
        else
        {
            if (!truckButton.IsInteractable() && MapDemandGenerationUnit.Instance.truck != null && MapDemandGenerationUnit.Instance.truck.MapTransoportDetails.State != TRANSPOPRT_STATE.WAITING_FOR_ORDER)
            {
                TextManager.Instance.addText(MapEngine.Instance.DefaultFactory[0].gameObject, TextManager.TEXTS.TRUCK_NOT_AVAILBLE, "", false, -1);
                UIManager.HidePage(UI_PAGES_ID.DemandPopup);
            }
        }
    }

    /// <summary>
    /// Removes the shown demand from the shared list. It does nothing when demand is null. The
    /// first removal also shows the social-button hint.
    /// </summary>
    public void removeDemandActual()
    {
        if (demand == null)
        {
            return;
        }

        // The check comes before the flag is set, so the hint appears only on the first served or
        // discarded demand.
        if (!DemandGenerationDetails.getInstance().servedMultipleDemnads)
        {
            MapEngine.Instance.socialButtonHandObject.SetActive(true);
        }
        DemandGenerationDetails.getInstance().servedMultipleDemnads = true;
        // Removes by reference and leaves the demand field untouched. Callers null it themselves
        // afterwards.
        DemandGenerationDetails.getInstance().multipleDemand.Remove(demand);
    }
}

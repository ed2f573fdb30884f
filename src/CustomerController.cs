/*
 * Runs one shopper's whole visit as a chain of coroutines keyed on `state`. The shopper enters,
 * queues for a bucket, walks to shelves to collect each order, may pause at a thinking spot, takes
 * the lift between floors, queues and pays at billing, then leaves and pays out earned coins and
 * XP. Each coroutine (`Walk`, `Queue`, `GoForThinking`, `Order`, `OrderAvailable`) ends by setting
 * the next state and then either starting `CustomUpdate` or asking `PathRequestManager` for a
 * path. The path callback `PathFound` then chooses the next coroutine from the state that was
 * current when the request was made. The steps share `state`, `currentOrder`, `shelf`,
 * `currentQueueNode`, `coins` and the patience bar `ProgressBar`, so only one step should drive a
 * customer at a time.
 */
using Assets.SimpleLocalization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// One instance per customer object; `Start` places it at the mall entrance and begins the state
/// chain, and it removes itself with `Destroy` once the exit walk completes.
/// </summary>
public class CustomerController : MonoBehaviour
{
    /// <summary>
    /// The current value is read by `PathFound`, the end of `Walk`, `Queue` and `CustomUpdate` to
    /// pick the next step; several values (GO_FOR_ORDER, GO_FOR_BILLING, WAITING_IN_BILLING_QUEUE)
    /// only mark that a callback or queue coroutine is still running.
    /// </summary>
    public enum STATE
    {
        ENTER_IN_MALL,
        EXIT_FROM_MALL,
        DIRECT_EXIT_FROM_MALL,
        MALL_ENTRY_COUNTER,
        WAITING_FOR_BUCKET,
        BUCKET_AVAILABLE,
        GO_FOR_ORDER,
        GET_ORDER,
        WAITING_FOR_ORDER,
        GO_FOR_THINKING,
        PRODUCT_NOT_AVAILABLE,
        THINKING,
        GO_FOR_BILLING,
        WAITING_IN_BILLING_QUEUE,
        BILLING_DONE,
        LIFT,
        IN_LIFT,
        BUCKET_NOT_AVAILABLE,
    }

    public CustomerSpriteSorting spriteSorting;
    public GameObject heartObject;
    /// <summary>
    /// Share of patience left when the bucket wait ends, as (1 - bar fill) * 100; for example, a
    /// fill of 0.3 gives 70, which is passed to `CustomerGenerationDetails.SetPopularity`.
    /// </summary>
    private float bucketPopularity;
    /// <summary>
    /// Same rule as the bucket value but for billing: (1 - fill) * 100, reset to 0 on every billing
    /// loop pass that did not pay.
    /// </summary>
    private float BillingPopularity;
    public Text requiredQty;
    /// <summary>
    /// Drives every dispatch in this class; changing it outside the coroutines can leave a running
    /// coroutine dispatching on a state it did not expect.
    /// </summary>
    public STATE state = STATE.ENTER_IN_MALL;
    /// <summary>
    /// Static counter shared by all customers; `Start` post-increments it, so instances get 0, 1, 2
    /// … in start order, used in the object name and in path request labels.
    /// </summary>
    static int CUSTOMET_ID;
    public int customerId;
    /// <summary>
    /// Orders still to collect; element 0 is the one being served, and entries are removed when
    /// fully served or given up, so an empty list sends the customer to billing or to the exit.
    /// </summary>
    public List<Order> ordersDetails = new List<Order>();
    int noOfOrderRequired = 0;
    public Image CurrentOrderIcon;
    public Image OrderIconBg;
    public GameObject msgBox;
    public GameObject Think;
    public Image productIconThink;
    public Image greenEmotIcon;
    public Image yellowEmotIcon;
    public Image RedEmotIcon;
    public Image trolleyIcon;
    /// <summary>
    /// Shelf chosen for the current order, set in `OnShelfFoundForSameNode`; `Queue`, `Order`,
    /// `OrderAvailable`, `GoForOrders` and `Nodes(path, true)` all need it to be set first.
    /// </summary>
    Shelf shelf;
    /// <summary>
    /// Last path handed back by the pathfinder, kept so the MALL_ENTRY_COUNTER and GO_FOR_BILLING
    /// steps can walk it.
    /// </summary>
    public List<ANode> queue = new List<ANode>();
    /// <summary>
    /// Queue slot this customer holds; it is set back to available when the customer leaves the
    /// bucket, shelf or billing queue and in `OnDestroy`, so the next customer in line can step
    /// forward.
    /// </summary>
    public CustomerWaitingQueue currentQueueNode;
    public Image ProgressBar;
    /// <summary>
    /// Absolute `Time.time` deadline reused by several waits (thinking, picking items, the
    /// one-second billing delay).
    /// </summary>
    float timeRequire = 0;
    public Text OrderText;
    /// <summary>
    /// Only searched by `GetSameOrder`.
    /// </summary>
    List<Order> tempListOfOrder = new List<Order>();
    /// <summary>
    /// The timing values below are in seconds and are set from outside; `SPEED_CHANGE` multiplies
    /// the patience bar's fill rate and is raised by `SetEmoji`.
    /// </summary>
    public float TIME_TO_GET_THIS_ORDER { get; set; }
    public float TIME_FOR_WAIT_SHELF_EMPTY { get; set; }
    public float TIME_FOR_CUSTOMER_THINKING { get; set; }
    public float TIME_FOR_CUSTOMER_WAIT_BILLING { get; set; }
    public float TIME_PATIENCELEVEl { get; set; }
    public float CUSTOMER_WALK_SPEED { get; set; }
    public float TIME_FOR_WAITING_BUCKET { get; set; }
    public float SPEED_CHANGE { get; set; }

    private Order currentOrder;
    /// <summary>
    /// Position in the lift queue: it starts at the last ground-floor queue index, drops by one per
    /// slot stepped into, and is reset to 0 when the queue walk ends.
    /// </summary>
    public int currentWaitingNodeIndex = 0;
    public CUSTOMER_GENDER GENDER = CUSTOMER_GENDER.MALE;
    /// <summary>
    /// Running total of `Sub_Xp_Reward` added in `TryToAddXp`, compared with `Max_Xp_Reward` to cap
    /// the payout.
    /// </summary>
    private float adddedXp = 0f;
    /// <summary>
    /// Unpaid fractional XP; whole units are paid out and subtracted, and the remainder carries
    /// over.
    /// </summary>
    private float currentXp = 0f;
    private float _Max_Xp_Reward;
    private float _Sub_Xp_Reward;
    /// <summary>
    /// When set, `OrderAvailable` may leave a dirt object on the shelf after a fully served order.
    /// </summary>
    public bool DIRT { get; set; }
    private CUSTOMER_TYPE customerType = CUSTOMER_TYPE.Normal;
    public int liftcapacity = 1;

    public float Max_Xp_Reward
    {
        get
        {
            return _Max_Xp_Reward;
        }

        set
        {
            _Max_Xp_Reward = value;
        }
    }

    public float Sub_Xp_Reward
    {
        get
        {
            return _Sub_Xp_Reward;
        }

        set
        {
            _Sub_Xp_Reward = value;
        }
    }

    public CUSTOMER_TYPE CustomerType
    {
        get
        {
            return customerType;
        }

        set
        {
            customerType = value;
        }
    }

    #region Animation

    public Animator walkSide;
    public Animator[] customerAnimators;
    public Animator Exit;
    /// <summary>
    /// Set once this customer has spawned dirt, so one customer creates dirt at most once.
    /// </summary>
    public bool canDirt = false;
    /// <summary>
    /// Static across all customers; dirt is spawned only while it is 0, and each spawn increments
    /// it.
    /// </summary>
    public static int NoOfCustomerCreatingDirt = 0;

    #endregion Animation

    #region private variable

    private ProductInfo product;
    /// <summary>
    /// Sale value built up while picking items; at the start of the exit walk it gets the profit
    /// bonus and is paid into XP.Coins and the game data.
    /// </summary>
    private float coins;
    /// <summary>
    /// Direction code from `Grid`, written to the `walkSide` animator's Walk parameter.
    /// </summary>
    private int dir;
    /// <summary>
    /// True while the patience grace period (`TIME_PATIENCELEVEl`) has not run out; `TryToAddXp`
    /// pays nothing when it is false.
    /// </summary>
    private bool smileyOn = false;

    #endregion private variable


    /// <summary>
    /// Makes order 0 current and loads its icon and quantity text into the bubble, but ends with
    /// the bubble hidden; `product` must resolve, or the `Name` read fails.
    /// </summary>
    public void setItemIcon()
    {
        // With no orders, it only hides the bubble and leaves `currentOrder` unchanged.
        if (ordersDetails.Count > 0)
        {
            Think.SetActive(true);
            currentOrder = ordersDetails[0];
            product = Inventory.GetProduct(currentOrder.ProductID);
            productIconThink.sprite = LoadAllAssets.GetProductIcon(product.Name, true);
            requiredQty.text = Util.AppendString("x", currentOrder.Qty.ToString());

            requiredQty.gameObject.SetActive(false);
            CurrentOrderIcon.sprite = productIconThink.sprite;
            Think.SetActive(false);
            productIconThink.gameObject.SetActive(false);
        }
        else
        {
            Think.SetActive(false);
            productIconThink.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets the UI, takes a fresh id, and snaps to the first entry point; the escalator's active
    /// flag decides between animator state 4 and 2 and whether the exit animator runs.
    /// </summary>
    void Start()
    {
        Think.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        msgBox.SetActive(false);

        ProgressBar.fillAmount = 0.0f;
        customerId = CUSTOMET_ID++;
        transform.position = Singleton<SupermallEngine>.Instance.enterInMall[0].position;
        state = STATE.ENTER_IN_MALL;
        gameObject.name = "Customer " + customerId;
        if (Singleton<SupermallEngine>.Instance.escalatorIn.activeSelf)
        {
            Exit.enabled = true;
            changeAnimatorStates(4);
        }
        else
        {
            Exit.enabled = false;
            changeAnimatorStates(2);
        }
        // With `state` at ENTER_IN_MALL, this makes `CustomUpdate` start `Walk` along
        // `enterInMall`.
        StartCoroutine(CustomUpdate());
    }


    /// <summary>
    /// Once served customers reach one below the day's maximum (for example 19 of 20), thinking
    /// time is zeroed, so later give-ups go straight back to GET_ORDER instead of GO_FOR_THINKING.
    /// </summary>
    void Update()
    {
        if (CustomerGenerationLogic.maxCustomers - 1 == SupermallEngine.NumberOfCustomerServed)
        {
            TIME_FOR_CUSTOMER_THINKING = 0;
        }
    }


    /// <summary>
    /// Get Products which need same shelf
    /// </summary>
    private int GetSameOrder(Order order)
    {
        // Returns the index of the first entry with the same product id, or -1 if there is none or
        // the list is empty.
        for (int i = 0; i < tempListOfOrder.Count; i++)
        {
            if (tempListOfOrder[i].ProductID == order.ProductID)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// The five-argument overload matches shelf-search callbacks and passes the shelf node on
    /// unchanged.
    /// </summary>
    void OnPathFound(ANode startNode, ANode targetNode, ANode shelf, List<ANode> path, bool success)
    {
        PathFound(startNode, targetNode, shelf, path, success);
    }

    /// <summary>
    /// The four-argument overload serves ordinary path requests and passes a null shelf.
    /// </summary>
    void OnPathFound(ANode startNode, ANode targetNode, List<ANode> path, bool success)
    {
        PathFound(startNode, targetNode, null, path, success);
    }

    /// <summary>
    /// Shared callback for all path requests; the action depends on `state` as it stands when the
    /// path comes back, so each request site sets `state` before calling `RequestPath`.
    /// </summary>
    void PathFound(ANode startNode, ANode targetNode, ANode shelf, List<ANode> path, bool success)
    {
        if (success)
        {
            switch (state)
            {
                // The entry path leads to the bucket queue start; it is stored and walked by
                // `CustomUpdate` under MALL_ENTRY_COUNTER.
                case STATE.ENTER_IN_MALL:
                    queue = path;
                    state = STATE.MALL_ENTRY_COUNTER;
                    StartCoroutine(CustomUpdate());
                    break;

                // `Nodes(path, true)` swaps the last point for the first slot of the shelf's
                // active queue, so the walk ends at the head of that queue; the end of `Walk` then
                // moves to GO_FOR_ORDER.
                case STATE.GET_ORDER:
                    queue = path;
                    if (path.Count > 0)
                    {
                        Think.SetActive(true);
                        productIconThink.gameObject.SetActive(true);
                    }
                    StartCoroutine(Walk(Nodes(path, true)));
                    break;

                // `GoForThinking` has its own time-scaled movement and runs the thinking wait when
                // it arrives.
                case STATE.GO_FOR_THINKING:
                    StartCoroutine(GoForThinking(path));
                    break;

                // Nothing more is started here; the request is only recorded.
                case STATE.GO_FOR_ORDER:
                    break;

                // The bubble switches to the dollar icon while walking to the billing node; the
                // end of `Walk` then enters the billing queue.
                case STATE.GO_FOR_BILLING:
                    Think.SetActive(true);
                    productIconThink.gameObject.SetActive(true);
                    productIconThink.sprite = LoadAllAssets.Instance.dollarIcon;
                    CurrentOrderIcon.sprite = LoadAllAssets.Instance.dollarIcon;
                    queue = path;
                    StartCoroutine(Walk(Nodes(queue)));
                    break;

                // The walk's end handler drops the order after a short pause.
                case STATE.PRODUCT_NOT_AVAILABLE:
                    StartCoroutine(Walk(Nodes(path)));
                    break;

                case STATE.LIFT:
                    StartCoroutine(Walk(Nodes(path)));
                    break;

                case STATE.BUCKET_NOT_AVAILABLE:
                    StartCoroutine(Walk(Nodes(path)));
                    break;

                case STATE.DIRECT_EXIT_FROM_MALL:
                    StartCoroutine(Walk(Nodes(path)));
                    break;
                case STATE.EXIT_FROM_MALL:
                    break;
            }
        }
        else
        {
            // On failure, only these two states get a follow-up; a failed request in any other
            // state starts nothing from here.
            switch (state)
            {
                // A failed path to a thinking spot sends the customer back to pick up orders
                // again.
                case STATE.GO_FOR_THINKING:
                    state = STATE.GET_ORDER;
                    StartCoroutine(CustomUpdate());
                    break;

                // The path is walked anyway; with an empty list, `Walk` skips the movement and
                // runs its end handler at once, so the order is still dropped.
                case STATE.PRODUCT_NOT_AVAILABLE:
                    StartCoroutine(Walk(Nodes(path)));
                    break;
            }
        }
    }

    /// <summary>
    /// Maps the state to an animator state number on both animators: 2 for entering, leaving and
    /// bucket states, 4 on entry while the escalator is active, and 0 for other states. Entry
    /// without the escalator changes nothing.
    /// </summary>
    public void changeWalkAnim()
    {
        switch (state)
        {
            case STATE.EXIT_FROM_MALL:
                changeAnimatorStates(2);
                break;

            case STATE.ENTER_IN_MALL:
                if (Singleton<SupermallEngine>.Instance.escalatorIn.activeSelf)
                {
                    changeAnimatorStates(4);
                }
                break;
            case STATE.MALL_ENTRY_COUNTER:
                changeAnimatorStates(2);
                break;
            case STATE.WAITING_FOR_BUCKET:
                changeAnimatorStates(2);
                break;
            case STATE.DIRECT_EXIT_FROM_MALL:
                changeAnimatorStates(2);
                break;

            case STATE.BUCKET_NOT_AVAILABLE:
                changeAnimatorStates(2);
                break;

            default:
                changeAnimatorStates(0);
                break;
        }
    }

    /// <summary>
    /// Moves through the points one frame step at a time with `MoveTowards`, holds still while the
    /// engine is paused or help is showing, and then runs the state's end handler. `speed` is a
    /// per-frame distance, not scaled by `deltaTime`.
    /// </summary>
    IEnumerator Walk(List<Vector3> path)
    {
        int i = 0;
        // `gizmoPath` is pointed at this walk's list for debugging.
        gizmoPath.Clear();
        gizmoPath = path;
        bool error = false;
        if (path.Count > 0)
        {
            float speed = 1.0f;
            #region comments
            switch (state)
            {
                // The exit payout runs when the exit walk starts, not when it ends: the served
                // count, the profit, the 2X bonus, the VIP reward and the check for the day's end.
                case STATE.EXIT_FROM_MALL:
                    if (customerType != CUSTOMER_TYPE.Vip)
                    {
                        // VIP customers are left out of the served count, so they do not push the
                        // day toward its limit.
                        SupermallEngine.NumberOfCustomerServed += 1;
                    }

                    FlexibleGrid f;
                    FlexibleGrid nextF;

                    // The exit's first direction comes from exit gate tiles 7 to 8, no matter
                    // where the path starts.
                    f = Singleton<SupermallEngine>.Instance.exitGate[7].GetComponent<FlexibleGrid>();
                    nextF = Singleton<SupermallEngine>.Instance.exitGate[8].GetComponent<FlexibleGrid>();

                    Vector2 CurrentPos = new Vector2(f.x, f.y);
                    Vector2 NextPos = new Vector2(nextF.x, nextF.y);
                    dir = Grid.Instance.GetDirectionInQueue(CurrentPos, NextPos);

                    // With the boost, the step is `CUSTOMER_WALK_SPEED * Boost_Delta` per frame;
                    // otherwise it is 0.02 of the walk speed, so a walk speed of 2 gives 0.04
                    // units per frame.
                    if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_GAME_BOOST))
                    {
                        speed = CUSTOMER_WALK_SPEED * PowerUpHandler.Boost_Delta;
                    }
                    else
                    {
                        speed = CUSTOMER_WALK_SPEED * 0.02f;
                    }

                    // The VIP flag is cleared before the end-of-day check so that a leaving VIP no
                    // longer holds the day open.
                    if (customerType == CUSTOMER_TYPE.Vip)
                        PowerUpHandler.Instance.VIPCUSTOMER_Generated = false;

                    // This condition checks when we reached the destination of total customers 
                    if (CustomerGenerationLogic.maxCustomers == SupermallEngine.NumberOfCustomerServed && !PowerUpHandler.Instance.VIPCUSTOMER_Generated)
                    {
                        // The hero's pending path is cleared and its state set to FINISH so it
                        // stops working for the day; it is taken out of the lift if it is inside.
                        Singleton<HeroController>.Instance.PathToFollow.Clear();
                        Singleton<HeroController>.Instance.nodesToWalk.Clear();
                        Singleton<HeroController>.Instance.setHeroWalkAnim(2);
                        Singleton<HeroController>.Instance.setHeroAnimations(0);
                        Singleton<HeroController>.Instance.setHeroAnimations(6);
                        Singleton<HeroController>.Instance.State = HeroController.STATE.FINISH;
                        if (Singleton<HeroController>.Instance.isInLift)
                        {
                            Singleton<HeroController>.Instance.behindLift(false);
                        }
                        SoundManager.Play(SOUND.CHEERS);
                    }
                    // Decides the profit coins
                    int profit = (int)((coins * MallUpgrader.getProfitPercentage(FtueManager.Instance.SupermMallIndex)) / 100);

                    coins = coins + profit;

                    // This condition check the powerup 2X type for profit, it increases 10% more coins.
                    if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_2XPORFIT))
                    {
                        // The 2X power-up adds a further 10 percent on top of the profit, for
                        // example 150 becomes 165.
                        coins = coins + ((coins * 10) / 100);
                        TextManager.Instance.addText(gameObject, TextManager.TEXTS.TWO_X_PROFIT, string.Empty, false, -1);
                    }
                    // During Objective the total coins earned
                    ObjectiveHandler.totalCoinsEarned += (int)coins;
                    // This value get appended into the XP script, that shows the effect on hud.
                    XP.Coins += coins;
                    // `XP.Coins` gets the exact float, while `CoinsMadeCount` gets it rounded to
                    // the nearest int.
                    Game.GameData.CoinsMadeCount += Mathf.RoundToInt(coins);

                    // The coin effect and the VIP bonus are skipped when the bill is zero, for
                    // example when a customer left with nothing bought.
                    if (coins > 0)
                    {
                        HudEffect.Insatnce.Effect(Singleton<SupermallEngine>.Instance.billingDesk.position, EFFECT_TYPE.COINS, coins.ToString(), null, false);
                        // This condition check for the VIP customer type for them separate reward.
                        // Visible the text on the customer head.
                        if (customerType == CUSTOMER_TYPE.Vip)
                        {
                            TextManager.Instance.addText(gameObject, TextManager.TEXTS.VIP_1_GEM, string.Empty, false, -1);
                            XP.Coins += PowerUpHandler.VIP_COIN_REWARD;
                            Game.GameData.CoinsMadeCount += PowerUpHandler.VIP_COIN_REWARD;
                            // Custom events of on coins reward from VIP.
                            CustomAnalytics.Instance.logSourceEvent(CustomAnalytics.Coins_Key, PowerUpHandler.VIP_COIN_REWARD, "Vip rewarded");
                            HudEffect.Insatnce.Effect(Singleton<SupermallEngine>.Instance.billingDesk.position, EFFECT_TYPE.COINS, PowerUpHandler.VIP_COIN_REWARD.ToString(), null, false);
                        }

                        // Ends the day only while the engine is still in STATE_PLAY; setting
                        // STATE_FINISH here stops the same block at the end of `Walk` from running
                        // twice.
                        if (!PowerUpHandler.Instance.VIPCUSTOMER_Generated && CustomerGenerationLogic.maxCustomers == SupermallEngine.NumberOfCustomerServed && SupermallEngine.State == SupermallEngine.STATE.STATE_PLAY)
                        {
                            SupermallEngine.State = SupermallEngine.STATE.STATE_FINISH;
                            Singleton<SupermallEngine>.Instance.StopGenrateCustomer();
                            Singleton<SupermallEngine>.Instance.Info.AddShelfProductToInventory();

                            // An interstitial ad is shown only after the configured day, for
                            // players with no purchase, and when the ads popup is not already
                            // shown.
                            if (XP.CurrentDAY > AdsManager.Instance.DaysToConsideForInterestials && !SellerManagement.getInstance().HasDoneIAp && !UIManager.Instance.shownAdsPopup())
                            {
                                AdsManager.Instance.ShowInterestialAd();
                            }
                        }
                    }
                    break;

                // The entry direction is taken from `enterInMall` tiles 0 to 1; on the escalator
                // the step is fixed at 0.01 per frame, whatever the boost.
                case STATE.ENTER_IN_MALL:
                    f = Singleton<SupermallEngine>.Instance.enterInMall[0].GetComponent<FlexibleGrid>();
                    nextF = Singleton<SupermallEngine>.Instance.enterInMall[1].GetComponent<FlexibleGrid>();

                    CurrentPos = new Vector2(f.x, f.y);
                    NextPos = new Vector2(nextF.x, nextF.y);
                    dir = Grid.Instance.GetDirectionInQueue(CurrentPos, NextPos);

                    if (!Singleton<SupermallEngine>.Instance.escalatorIn.activeSelf)
                    {
                        if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_GAME_BOOST))
                        {
                            speed = CUSTOMER_WALK_SPEED * PowerUpHandler.Boost_Delta;
                        }
                        else
                        {
                            speed = CUSTOMER_WALK_SPEED * 0.02f;
                        }
                    }
                    else
                    {
                        speed = 0.01f;
                    }
                    break;

                default:
                    // For other walks, the direction points from the current position to the first
                    // point.
                    dir = Grid.Instance.GetDirection(transform.position, path[i]);
                    if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_GAME_BOOST))
                    {
                        speed = CUSTOMER_WALK_SPEED * PowerUpHandler.Boost_Delta;
                    }
                    else
                    {
                        speed = CUSTOMER_WALK_SPEED * 0.02f;
                    }
                    break;
            }
            #endregion comments

            // The direction and walk animation are set once before moving, then again at each
            // reached point.
            walkSide.SetInteger(SupermallConstants.Walk, dir);
            changeWalkAnim();

            while (true)
            {
                if (!SupermallEngine.Pause && !FtueManager.Instance.isHelpShowing())
                {
                    // `MoveTowards` does not overshoot and returns the target exactly once it is
                    // within one step, so the exact equality test below is reached.
                    transform.position = Vector3.MoveTowards(transform.position, path[i], speed);
                    float d = Vector3.Distance(transform.position, path[i]);

                    if (transform.position == path[i])
                    {
                        i++;
                        if (i < path.Count)
                        {
                            /***
                                *- Using for especially set in correct order when customer is Exiting
                                */
                            if (state == STATE.EXIT_FROM_MALL)
                            {
                                // Managing the after Exits are set or not descend the customer using
                                // Escalator down.
                                if (i >= 9)
                                {
                                    if (i == 9)
                                        Exit.SetTrigger(SupermallConstants.Exit);
                                    if (Singleton<SupermallEngine>.Instance.escalatorOut.activeSelf)
                                    {
                                        speed = 0.01f;
                                        changeAnimatorStates(-1);
                                    }
                                    // Otherwise stairs increase customer speed.
                                    else if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_GAME_BOOST))
                                    {
                                        speed = CUSTOMER_WALK_SPEED * PowerUpHandler.Boost_Delta;
                                    }
                                    else
                                    {
                                        speed = CUSTOMER_WALK_SPEED * 0.02f;
                                    }
                                }
                                else
                                {
                                    changeWalkAnim();
                                }

                                FlexibleGrid f1 = null;
                                FlexibleGrid nextF1 = null;
                                // Paths with more than 8 points are taken to be the full
                                // `exitGate` list, so tiles i-1 and i give the direction;
                                // `exitGate` must then have at least as many entries as the path.
                                // Shorter exit paths keep the fixed 7→8 direction.
                                if (path.Count > 8)
                                {
                                    f1 = Singleton<SupermallEngine>.Instance.exitGate[i - 1].GetComponent<FlexibleGrid>();
                                    nextF1 = Singleton<SupermallEngine>.Instance.exitGate[i].GetComponent<FlexibleGrid>();
                                }
                                else
                                {

                                    f1 = Singleton<SupermallEngine>.Instance.exitGate[7].GetComponent<FlexibleGrid>();
                                    nextF1 = Singleton<SupermallEngine>.Instance.exitGate[8].GetComponent<FlexibleGrid>();
                                }
                                Vector2 CurrentPos1 = new Vector2(f1.x, f1.y);
                                Vector2 NextPos1 = new Vector2(nextF1.x, nextF1.y);
                                dir = Grid.Instance.GetDirectionInQueue(CurrentPos1, NextPos1);
                            }
                            else
                            {
                                dir = Grid.Instance.GetDirection(transform.position, path[i]);
                                changeWalkAnim();
                            }

                            walkSide.SetInteger(SupermallConstants.Walk, dir);
                        }
                    }

                    // The loop ends once the last point has been reached.
                    if (i == path.Count)
                        break;
                }
                // Both body animators are frozen while help is showing, so the customer stops
                // animating along with stopping movement.
                if (FtueManager.Instance.isHelpShowing())
                {
                    customerAnimators[0].enabled = false;
                    customerAnimators[1].enabled = false;
                }
                else
                {
                    customerAnimators[0].enabled = true;
                    customerAnimators[1].enabled = true;
                }
                yield return null;
            }
        }
        // Runs after the loop, and also at once when the path was empty.
        changeAnimatorStates(1);

        switch (state)
        {
            // At the entrance, a customer with orders shows the bubble and heads for the bucket
            // queue start; one with no orders is routed straight to the out gate.
            case STATE.ENTER_IN_MALL:
                if (ordersDetails.Count > 0)
                {
                    Think.SetActive(true);
                    productIconThink.gameObject.SetActive(true);
                    PathRequestManager.RequestPath("Customer id:" + customerId + " State : " + state, transform.position, Grid.GetNodeFromId(SupermallConstants.START_QUEUE_FOR_BUCKET).position, OnPathFound);
                }
                else
                {
                    state = STATE.DIRECT_EXIT_FROM_MALL;
                    PathRequestManager.RequestPath("Customer id:" + customerId + " State : " + state, transform.position, Grid.GetNodeFromId(SupermallConstants.OUT_GATE_NODE).position, OnPathFound);
                }
                break;

            // After reaching the bucket queue start, the customer joins the bucket queue through
            // `CustomUpdate`.
            case STATE.MALL_ENTRY_COUNTER:
                state = STATE.WAITING_FOR_BUCKET;
                StartCoroutine(CustomUpdate());
                break;

            // At the billing node the bubble is hidden and the billing queue starts; `Queue` ends
            // in BILLING_DONE.
            case STATE.GO_FOR_BILLING:
                Think.SetActive(false);
                productIconThink.gameObject.SetActive(false);
                state = STATE.WAITING_IN_BILLING_QUEUE;
                StartCoroutine(Queue(Singleton<SupermallEngine>.Instance.queueForBilling));

                break;

            // The direct exit becomes a normal EXIT_FROM_MALL walk, so the payout block at the top
            // of `Walk` runs for it as well.
            case STATE.DIRECT_EXIT_FROM_MALL:
                state = STATE.EXIT_FROM_MALL;
                StartCoroutine(Walk(Nodes(Singleton<SupermallEngine>.Instance.directExit)));
                break;

            // Unity's `Destroy` takes effect at the end of the frame, so the day-end check below
            // still runs; the check repeats the one at the start of the exit walk in case the
            // served count reached the limit after that.
            case STATE.EXIT_FROM_MALL:
                Singleton<SupermallEngine>.Instance.CustomersToRemove.Add(this);
                Destroy(gameObject);
                if (!PowerUpHandler.Instance.VIPCUSTOMER_Generated && CustomerGenerationLogic.maxCustomers == SupermallEngine.NumberOfCustomerServed && SupermallEngine.State == SupermallEngine.STATE.STATE_PLAY)
                {
                    SupermallEngine.State = SupermallEngine.STATE.STATE_FINISH;
                    Singleton<SupermallEngine>.Instance.StopGenrateCustomer();
                    Singleton<SupermallEngine>.Instance.Info.AddShelfProductToInventory();

                    if (XP.CurrentDAY > AdsManager.Instance.DaysToConsideForInterestials && !SellerManagement.getInstance().HasDoneIAp && !UIManager.Instance.shownAdsPopup())
                    {
                        AdsManager.Instance.ShowInterestialAd();
                    }
                }
                break;

            // Waits 0.5 s, drops the unavailable order, counts it in `serverRequest`, then goes
            // thinking or straight back to GET_ORDER depending on the thinking time.
            case STATE.PRODUCT_NOT_AVAILABLE:
                yield return new WaitForSeconds(0.5f);
                Think.SetActive(false);
                productIconThink.gameObject.SetActive(false);
                SupermallEngine.serverRequest += 1;
                ordersDetails.Remove(currentOrder);
                if (TIME_FOR_CUSTOMER_THINKING > 0)
                {
                    state = STATE.GO_FOR_THINKING;
                    StartCoroutine(CustomUpdate());
                }
                else
                {
                    Think.SetActive(false);
                    state = STATE.GET_ORDER;
                    StartCoroutine(CustomUpdate());
                }
                break;

            // At the lift node, the customer joins the lift queue for the floor under them; other
            // floors start nothing.
            case STATE.LIFT:
                ANode targetNode = Grid.Instance.NodeFromWorldPointToIsoPoint(transform.position);
                if (targetNode.floor == ANode.Floor.GROUND_FLOOR)
                {
                    StartCoroutine(Queue(Singleton<SupermallEngine>.Instance.queueForLiftGroundFloor));
                }
                else if (targetNode.floor == ANode.Floor.FIRST_FLOOR)
                {
                    StartCoroutine(Queue(Singleton<SupermallEngine>.Instance.queueForLiftFirstFloor));
                }
                break;

            case STATE.IN_LIFT:
                state = STATE.GET_ORDER;
                StartCoroutine(CustomUpdate());
                break;

            // Arriving at the shelf queue head only sets GO_FOR_ORDER; the public `GoForOrders`
            // method is what moves the customer into the shelf's queue.
            case STATE.GET_ORDER:
                state = STATE.GO_FOR_ORDER;
                break;

            // With no bucket, the customer leaves along `exitGate` from index 7 onward; for
            // example, 12 exit gate points give a 5-point walk, which `Walk` treats as a short
            // path with the fixed 7→8 direction.
            case STATE.BUCKET_NOT_AVAILABLE:
                state = STATE.EXIT_FROM_MALL;
                List<Transform> newExit = new List<Transform>();
                for (int j = 7; j < Singleton<SupermallEngine>.Instance.exitGate.Count; j++)
                {
                    newExit.Add(Singleton<SupermallEngine>.Instance.exitGate[j]);
                }
                StartCoroutine(Walk(Nodes(newExit)));
                break;
        }
    }

    /// <summary>
    /// Writes the same State integer to both animators and sets whether they run from the help
    /// flag, so every state change also picks up the pause-for-help rule.
    /// </summary>
    public void changeAnimatorStates(int _state)
    {
        customerAnimators[0].SetInteger(SupermallConstants.State, _state);
        customerAnimators[1].SetInteger(SupermallConstants.State, _state);
        if (FtueManager.Instance.isHelpShowing())
        {
            customerAnimators[0].enabled = false;
            customerAnimators[1].enabled = false;
        }
        else
        {
            customerAnimators[0].enabled = true;
            customerAnimators[1].enabled = true;
        }
    }

    /// <summary>
    /// Steps through queue slots one at a time, moving only when the next slot's `available` flag
    /// is set, freeing the slot behind and claiming each slot on arrival. `path` needs at least two
    /// entries, because index 1 is read up front.
    /// </summary>
    IEnumerator Queue(List<Transform> path)
    {
        int i = 0;
        bool available = false;

        CustomerWaitingQueue nextQueueNode = path[0].GetComponent<CustomerWaitingQueue>();

        FlexibleGrid f = path[0].GetComponent<FlexibleGrid>();
        FlexibleGrid nextF = path[1].GetComponent<FlexibleGrid>();

        Vector2 CurrentPos = new Vector2(f.x, f.y);
        Vector2 NextPos = new Vector2(nextF.x, nextF.y);

        // The first slot starts as both current and next, so it is marked taken only once the
        // customer reaches it.
        currentQueueNode = nextQueueNode;
        dir = Grid.Instance.GetDirectionInQueue(CurrentPos, NextPos);

        walkSide.SetInteger(SupermallConstants.Walk, dir);
        switch (state)
        {
            case STATE.ENTER_IN_MALL:
            case STATE.EXIT_FROM_MALL:
            case STATE.MALL_ENTRY_COUNTER:
            case STATE.WAITING_FOR_BUCKET:
                changeWalkAnim();
                break;
            case STATE.LIFT:
                changeAnimatorStates(0);
                // The lift queue index starts at the last ground-floor slot; `RequestToGoInLift`
                // gets the floor the customer stands on.
                currentWaitingNodeIndex = Singleton<SupermallEngine>.Instance.queueForLiftGroundFloor.Count - 1;
                ANode currentNode = Grid.Instance.NodeFromWorldPointToIsoPoint(transform.position);
                LiftSystem.RequestToGoInLift(this, currentNode.floor);
                break;
            case STATE.WAITING_IN_BILLING_QUEUE:
                break;
            default:
                changeAnimatorStates(0);
                break;
        }

        while (true)
        {
            if (!SupermallEngine.Pause && !FtueManager.Instance.isHelpShowing())
            {
                if (nextQueueNode.available)
                {
                    changeWalkAnim();
                    // A null current slot ends the queue walk at once.
                    if (currentQueueNode == null)
                    {
                        break;
                    }
                    // The slot being left is freed every frame while moving, so the customer
                    // behind can follow.
                    currentQueueNode.available = true;
                    float speed;
                    if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_GAME_BOOST))
                    {
                        speed = CUSTOMER_WALK_SPEED * PowerUpHandler.Boost_Delta;
                    }
                    else
                    {
                        speed = CUSTOMER_WALK_SPEED * 0.02f;
                    }
                    transform.position = Vector3.MoveTowards(transform.position, path[i].position, speed);
                    // On reaching a slot it becomes current and is marked taken; the next slot
                    // becomes the one to wait on.
                    if (transform.position == path[i].position)
                    {
                        currentQueueNode = nextQueueNode;
                        currentQueueNode.available = false;

                        if (state == STATE.LIFT)
                        {
                            currentWaitingNodeIndex--;
                        }

                        f = path[i].GetComponent<FlexibleGrid>();
                        i += 1;
                        if (i < path.Count)
                        {
                            nextF = path[i].GetComponent<FlexibleGrid>();
                            CurrentPos = new Vector2(f.x, f.y);
                            NextPos = new Vector2(nextF.x, nextF.y);
                            dir = Grid.Instance.GetDirectionInQueue(CurrentPos, NextPos);
                            walkSide.SetInteger(SupermallConstants.Walk, dir);
                            nextQueueNode = path[i].GetComponent<CustomerWaitingQueue>();
                        }
                    }
                }
                else
                {
                    // While blocked in the bucket or order queue, the bubble is hidden and the
                    // customer faces the next slot. `f` still holds the last reached tile, so the
                    // direction is from there.
                    if (state == STATE.WAITING_FOR_BUCKET || state == STATE.WAITING_FOR_ORDER)
                    {
                        Think.SetActive(false);
                        if (i + 1 < path.Count)
                        {
                            nextF = path[i + 1].GetComponent<FlexibleGrid>();
                            CurrentPos = new Vector2(f.x, f.y);
                            NextPos = new Vector2(nextF.x, nextF.y);
                            dir = Grid.Instance.GetDirectionInQueue(CurrentPos, NextPos);
                            walkSide.SetInteger(SupermallConstants.Walk, dir);
                        }
                    }
                    // Waiting for a bucket uses animator state 4; any other blocked wait uses 1.
                    if (state == STATE.WAITING_FOR_BUCKET)
                    {
                        changeAnimatorStates(4);
                    }
                    else
                    {
                        changeAnimatorStates(1);
                    }
                }

                // The customer keeps holding the last slot after the loop; later steps (bucket
                // taken, order finished, billing done) free it.
                if (i == path.Count) break;
            }
            if (FtueManager.Instance.isHelpShowing())
            {
                customerAnimators[0].enabled = false;
                customerAnimators[1].enabled = false;
            }
            else
            {
                customerAnimators[0].enabled = true;
                customerAnimators[1].enabled = true;
            }
            yield return null;
        }
        changeAnimatorStates(1);
        switch (state)
        {
            case STATE.WAITING_FOR_BUCKET:
                state = STATE.BUCKET_AVAILABLE;
                StartCoroutine(CustomUpdate());
                break;

            case STATE.WAITING_IN_BILLING_QUEUE:
                state = STATE.BILLING_DONE;
                StartCoroutine(CustomUpdate());
                break;

            // At the shelf queue head, `Order` starts only if the shelf is free, and the shelf is
            // then marked busy; if it is busy, nothing further is started here.
            case STATE.WAITING_FOR_ORDER:
                if (!shelf.ShelfBusy)
                {
                    shelf.ShelfBusy = true;
                    StartCoroutine(Order());
                }
                break;

            // After the lift queue, the index is reset and the lift is asked to take its next
            // rider.
            case STATE.LIFT:
                currentWaitingNodeIndex = 0;
                if (state == STATE.LIFT)
                {
                    LiftSystem.Instance.TryGetNext();
                }
                break;
        }
    }


    #region Functions
    /// <summary>
    /// State dispatcher: each call handles the current state once. Short states start another
    /// coroutine or a path request, while BUCKET_AVAILABLE and BILLING_DONE loop here frame by
    /// frame until they end.
    /// </summary>
    public IEnumerator CustomUpdate()
    {
        switch (state)
        {
            case STATE.ENTER_IN_MALL:
                StartCoroutine(Walk(Nodes(Singleton<SupermallEngine>.Instance.enterInMall)));
                break;
            case STATE.MALL_ENTRY_COUNTER:
                StartCoroutine(Walk(Nodes(queue)));
                break;
            case STATE.WAITING_FOR_BUCKET:
                StartCoroutine(Queue(Singleton<SupermallEngine>.Instance.queueForBucket));
                break;

            case STATE.BUCKET_AVAILABLE:
                changeAnimatorStates(4);
                // `SmileyTime` marks when the grace period ends; only after that does the bar
                // fill.
                timeRequire = Time.time + TIME_FOR_WAITING_BUCKET + TIME_PATIENCELEVEl;
                float SmileyTime = Time.time + TIME_PATIENCELEVEl;
                ProgressBar.fillAmount = 0;
                Think.SetActive(false);
                msgBox.SetActive(true);
                greenEmotIcon.gameObject.SetActive(false);
                yellowEmotIcon.gameObject.SetActive(false);
                RedEmotIcon.gameObject.SetActive(false);
                SPEED_CHANGE = 1f;
                OrderIconBg.color = Color.white;
                smileyOn = false;
                bool helpShown = false;

                while (true)
                {
                    if (!SupermallEngine.Pause && !FtueManager.Instance.isHelpShowing())
                    {
                        // During happy hour, or while the outgoing bucket stand is empty, the
                        // grace period restarts each frame and the bar stays at 0.
                        if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_HAPPYHOUR) || Singleton<OutBucketStandController>.Instance.BucketsAvailableCount <= 0)
                        {
                            SmileyTime = Time.time + TIME_PATIENCELEVEl;
                            ProgressBar.fillAmount = 0;
                            SetEmoji();
                        }
                        if (SmileyTime >= Time.time)
                        {
                            smileyOn = true;
                        }
                        else
                        {
                            smileyOn = false;
                            // The fill rate per second is SPEED_CHANGE / TIME_FOR_WAITING_BUCKET.
                            // With a 10 s wait, reaching 0.5 takes 5 s at rate 1, then 0.625 s at
                            // rate 4 to reach 0.75, then about 0.31 s at rate 8.
                            ProgressBar.fillAmount += (1 / TIME_FOR_WAITING_BUCKET * Time.deltaTime) * SPEED_CHANGE;
                            SetEmoji();
                        }
                        // The wait ends when patience runs out or the incoming stand has a bucket;
                        // both exits are checked only while not paused.
                        if (ProgressBar.fillAmount >= 1f)
                        {
                            break;
                        }
                        if (Singleton<InBucketStandController>.Instance.BucketsAvailableCount > 0)
                        {
                            break;
                        }

                        // The tutorial arrow points at the outgoing stand until its help has been
                        // shown; after day 1, a suggestion hand is shown instead.
                        if (!FtueManager.Instance.Is_BucketsHelpShown && Singleton<OutBucketStandController>.Instance.BucketsAvailableCount > 0)
                        {
                            FtueManager.Instance.ShowArrowCloneHelp(Singleton<OutBucketStandController>.Instance.transform, SupermallConstants.TapheretomoveBucketsToMovingPoint
                                , true, 0f, 3f, -0.4f, true);
                        }
                        else if (Singleton<OutBucketStandController>.Instance.BucketsAvailableCount > 0 && XP.CurrentDAY > 1)
                        {
                            Singleton<OutBucketStandController>.Instance.EnableSuggestiveHand();
                        }
                        productIconThink.sprite = LoadAllAssets.Instance.BucketIcon;
                        CurrentOrderIcon.sprite = LoadAllAssets.Instance.BucketIcon;
                    }
                    if (FtueManager.Instance.isHelpShowing())
                    {
                        customerAnimators[0].enabled = false;
                        customerAnimators[1].enabled = false;
                    }
                    else
                    {
                        customerAnimators[0].enabled = true;
                        customerAnimators[1].enabled = true;
                    }
                    yield return null;
                }
                msgBox.SetActive(false);
                // Popularity is reported from the remaining patience whichever way the wait ended.
                bucketPopularity = (1.0f - ProgressBar.fillAmount) * 100.0f;
                CustomerGenerationDetails.SetPopularity((int)bucketPopularity);
                // A bucket is taken: the queue slot is freed and the stand count is reduced and
                // clamped at 0.
                if (Singleton<InBucketStandController>.Instance.BucketsAvailableCount > 0)
                {
                    Think.SetActive(true);

                    currentQueueNode.available = true;

                    Singleton<InBucketStandController>.Instance.BucketsAvailableCount -= 1;
                    if (Singleton<InBucketStandController>.Instance.BucketsAvailableCount <= 0)
                    {
                        Singleton<InBucketStandController>.Instance.BucketsAvailableCount = 0;
                    }

                    if (!FtueManager.Instance.Is_firstCustomerHelpShown)
                    {
                        FtueManager.Instance.ShowArrowCloneHelp(transform, SupermallConstants.CustomerHelp, false, 0f, 3.5f, 1f, false);
                        FtueManager.Instance.Is_firstCustomerHelpShown = true;
                    }
                    // A short 0.25 s bucket pickup pose plays before the first order is requested.
                    walkSide.SetInteger(SupermallConstants.Walk, 2);
                    changeAnimatorStates(3);
                    yield return new WaitForSeconds(0.25f);
                    state = STATE.GET_ORDER;

                    StartCoroutine(CustomUpdate());
                }
                else
                {
                    // No bucket: popularity is set to 0, the slot is freed, and the customer walks
                    // to the exit node, and the end of `Walk` then continues along the exit gate.
                    CustomerGenerationDetails.SetPopularity(0);

                    currentQueueNode.available = true;
                    state = STATE.BUCKET_NOT_AVAILABLE;
                    PathRequestManager.RequestPath("Customer id:" + customerId + " State : " + state, transform.position, Grid.GetNodeFromId(SupermallConstants.EXIT_NODE).position, OnPathFound);
                }
                break;

            // When orders remain but the mall's available product list is empty, no request is
            // made and the coroutine ends with the customer standing where they are.
            case STATE.GET_ORDER:
                if (ordersDetails.Count > 0)
                {
                    if (Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Count > 0)
                    {
                        msgBox.SetActive(false);
                        ProgressBar.fillAmount = 0f;
                        currentOrder = ordersDetails[0];
                        product = Inventory.GetProduct(currentOrder.ProductID);

                        ANode startNode = Grid.Instance.NodeFromWorldPointToIsoPoint(transform.position);

                        // A `true` result means a shelf search was sent; `OnShelfFoundForSameNode`
                        // continues from there. `false` means no node stocks the product.
                        if (GetShortestPathShlefWithNode(currentOrder))
                        {
                        }
                        else
                        {
                            // The product has no shelf, so the customer shows its icon and walks
                            // to a random thinking spot; the end of `Walk` then drops the order.
                            state = STATE.PRODUCT_NOT_AVAILABLE;
                            Think.SetActive(true);
                            productIconThink.gameObject.SetActive(true);
                            productIconThink.sprite = LoadAllAssets.GetProductIcon(product.Name, true);
                            CurrentOrderIcon.sprite = productIconThink.sprite;
                            ANode targetNode = GetNodeForThinking();
                            // Picks again once per frame while the chosen spot is the customer's
                            // own tile.
                            while (startNode.ToString() == targetNode.ToString())
                            {
                                targetNode = GetNodeForThinking();
                                yield return null;
                            }

                            PathRequestManager.RequestPath("Customer id:" + customerId + " Requested product: " + product.Name + " State : " + state, transform.position, targetNode.position, OnPathFound);
                        }
                    }
                }
                else
                {
                    // With no orders left, a customer on the first floor takes the lift first; on
                    // the ground floor they go to billing.
                    ANode currentNode = Grid.Instance.NodeFromWorldPointToIsoPoint(transform.position);
                    Think.SetActive(false);
                    if (currentNode.floor == ANode.Floor.FIRST_FLOOR)
                    {
                        state = STATE.LIFT;
                        PathRequestManager.RequestPath("Customer id:" + customerId + " State : " + state, transform.position, Grid.GetNodeFromId(SupermallConstants.FIRST_FLOOR_LIFT_CUSTOMER).position, OnPathFound);
                    }
                    else
                    {
                        state = STATE.GO_FOR_BILLING;
                        PathRequestManager.RequestPath("Customer id:" + customerId + " State : " + state, transform.position, Grid.GetNodeFromId(SupermallConstants.BILLING_NODE_FOR_CUSTOMER).position, OnPathFound);
                    }
                }
                yield return null;
                break;

            // Reached after the lift: with orders left, state is set to GET_ORDER and the path
            // goes to the stored shelf's target node, so `PathFound` walks it into the shelf
            // queue; otherwise the customer heads to billing.
            case STATE.LIFT:
                if (ordersDetails.Count > 0)
                {
                    state = STATE.GET_ORDER;
                    PathRequestManager.RequestPath(string.Empty, transform.position, shelf.TargetNode.position, OnPathFound);
                }
                else
                {
                    state = STATE.GO_FOR_BILLING;
                    PathRequestManager.RequestPath(string.Empty, transform.position, Grid.GetNodeFromId(SupermallConstants.BILLING_NODE_FOR_CUSTOMER).position, OnPathFound);
                }
                break;

            // Heads to a random thinking spot while orders remain; otherwise it takes the same
            // lift-or-billing route as GET_ORDER.
            case STATE.GO_FOR_THINKING:
                if (ordersDetails.Count > 0)
                {
                    PathRequestManager.RequestPath("Customer id:" + customerId + " State : " + state, transform.position, GetNodeForThinking().position, OnPathFound);
                }
                else
                {
                    ANode currentNode = Grid.Instance.NodeFromWorldPointToIsoPoint(transform.position);
                    if (currentNode.floor == ANode.Floor.FIRST_FLOOR)
                    {
                        state = STATE.LIFT;
                        PathRequestManager.RequestPath("Customer id:" + customerId + " State : " + state, transform.position, Grid.GetNodeFromId(SupermallConstants.FIRST_FLOOR_LIFT_CUSTOMER).position, OnPathFound);
                    }
                    else
                    {
                        state = STATE.GO_FOR_BILLING;
                        PathRequestManager.RequestPath("Customer id:" + customerId + " State : " + state, transform.position, Grid.GetNodeFromId(SupermallConstants.BILLING_NODE_FOR_CUSTOMER).position, OnPathFound);
                    }
                }
                break;

            case STATE.GO_FOR_ORDER:
                // On Path found callback 
                break;

            case STATE.GO_FOR_BILLING:
                //billing callback
                break;

            case STATE.WAITING_IN_BILLING_QUEUE:
                //customer waiting for his turn in queue
                break;

            // The customer is at the billing counter; the bar fills like the bucket wait, but at
            // rate SPEED_CHANGE / TIME_FOR_CUSTOMER_WAIT_BILLING.
            case STATE.BILLING_DONE:
                timeRequire = Time.time + TIME_FOR_CUSTOMER_WAIT_BILLING + TIME_PATIENCELEVEl;
                SmileyTime = Time.time + TIME_PATIENCELEVEl;
                greenEmotIcon.gameObject.SetActive(false);
                yellowEmotIcon.gameObject.SetActive(false);
                RedEmotIcon.gameObject.SetActive(false);
                ProgressBar.fillAmount = 0;
                msgBox.SetActive(true);

                greenEmotIcon.gameObject.SetActive(false);
                yellowEmotIcon.gameObject.SetActive(false);
                RedEmotIcon.gameObject.SetActive(false);
                SPEED_CHANGE = 1f;
                OrderIconBg.color = Color.white;
                smileyOn = false;

                // The billing help arrow targets the object tagged "biilingCounter", which must
                // exist.
                if (!FtueManager.Instance.Is_Show_BillingHelp)
                {
                    GameObject billingCounter = GameObject.FindGameObjectWithTag("biilingCounter");
                    FtueManager.Instance.ShowArrowCloneHelp(billingCounter.transform, SupermallConstants.TapHeretocollectBill, true, 0f, 0f, 0f, true);
                }

                while (true)
                {
                    if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_HAPPYHOUR))
                    {
                        SmileyTime = Time.time + TIME_PATIENCELEVEl;
                        ProgressBar.fillAmount = 0;
                        SetEmoji();
                    }
                    if (SmileyTime >= Time.time)
                    {
                        smileyOn = true;
                    }
                    else
                    {
                        smileyOn = false;
                        ProgressBar.fillAmount += (1 / TIME_FOR_CUSTOMER_WAIT_BILLING * Time.deltaTime) * SPEED_CHANGE;
                        SetEmoji();
                    }
                    // Auto-collect or a bought cashier pays the bill after a fixed 1 s, with no
                    // hero needed.
                    if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_AUTOCOLLECT) || Singleton<CashierHandler>.Instance.isCashierBaught())
                    {
                        if (Singleton<CashierHandler>.Instance.isCashierBaught())
                        {
                            Singleton<CashierHandler>.Instance.setAnimatorState(CashierHandler.BILLING);
                        }
                        if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_AUTOCOLLECT))
                        {
                            BillingCounter.Instance.setAnimatorState(BILLING_STATE.AUTO_BILLING_TYPING);
                        }
                        // Popularity comes from the fill at the moment billing starts.
                        BillingPopularity = (1f - ProgressBar.fillAmount) * 100f;
                        CustomerGenerationDetails.SetPopularity((int)BillingPopularity);

                        timeRequire = Time.time + 1f;
                        SmileyTime = Time.time + TIME_PATIENCELEVEl;
                        while (true)
                        {
                            if (Time.time >= timeRequire)
                            {
                                // `smileyOn` keeps the value from the last outer-loop pass, so XP
                                // is paid only if billing began inside the grace period.
                                TryToAddXp(0);
                                SoundManager.Play(SOUND.PAYMENT_DONE);
                                Singleton<CashierHandler>.Instance.setAnimatorState(CashierHandler.IDLE);
                                break;
                            }
                            yield return null;
                        }
                        break;
                    }
                    else
                    {
                        // Otherwise payment needs the hero standing idle on the hero billing node;
                        // the hero is switched to BILLING for the 1 s payment.
                        if (Singleton<HeroController>.Instance.currentNode.Equals(Grid.GetNodeFromId(SupermallConstants.BILLING_NODE_FOR_HERO)) && Singleton<HeroController>.Instance.State == HeroController.STATE.STANDING)
                        {
                            Singleton<HeroController>.Instance.State = HeroController.STATE.BILLING;
                            BillingPopularity = (1f - ProgressBar.fillAmount) * 100f;
                            CustomerGenerationDetails.SetPopularity((int)BillingPopularity);

                            timeRequire = Time.time + 1f;
                            SmileyTime = Time.time + TIME_PATIENCELEVEl;
                            while (true)
                            {
                                if (Time.time >= timeRequire)
                                {
                                    TryToAddXp(0);
                                    SoundManager.Play(SOUND.PAYMENT_DONE);
                                    break;
                                }
                                yield return null;
                            }
                            break;
                        }
                    }
                    BillingPopularity = 0f;
                    // For the first five days, a hint hand points at the counter once the bar
                    // passes 0.2, and is hidden while help, an inventory highlight or a pause is
                    // showing.
                    if (XP.CurrentDAY <= 5)
                    {
                        if (!SupermallEngine.Pause && !Singleton<InvetoryView>.Instance.isHIghlightingWithFinger && !FtueManager.Instance.isHelpShowing()
                        && !Singleton<FtueManager>.Instance.Hand.activeSelf && ProgressBar.fillAmount > 0.2f)
                        {
                            GameObject billingCounter = GameObject.FindGameObjectWithTag("biilingCounter");
                            Singleton<FtueManager>.Instance.ShowHandAtPostion(billingCounter.transform.position + new Vector3(0f, 0.5f, 0f), true, 3f);
                        }
                        else if (Singleton<FtueManager>.Instance.isHelpShowing() || Singleton<InvetoryView>.Instance.isHIghlightingWithFinger || SupermallEngine.Pause)
                        {
                            Singleton<FtueManager>.Instance.hideHand();
                        }
                    }
                    // Patience ran out: the customer leaves without the payment sound or XP, and
                    // popularity is reported as 0.
                    if (ProgressBar.fillAmount >= 1f)
                    {
                        BillingPopularity = (1f - ProgressBar.fillAmount) * 100f;
                        CustomerGenerationDetails.SetPopularity((int)BillingPopularity);
                        break;
                    }
                    yield return null;
                }
                // Reached whether or not the bill was collected; the served-customers objective
                // counts both.
                ObjectiveHandler.getInstance().CustomersServed += 1;
                Singleton<HeroController>.Instance.billingDone.SetTrigger(SupermallConstants.BillingDone);
                msgBox.SetActive(false);

                // The hero goes back to STANDING. With auto-collect or a cashier, this happens
                // only if the hero was billing on the billing node.
                if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_AUTOCOLLECT) || Singleton<CashierHandler>.Instance.isCashierBaught())
                {
                    if (Singleton<HeroController>.Instance.currentNode.Equals(Grid.GetNodeFromId(SupermallConstants.BILLING_NODE_FOR_HERO)) && Singleton<HeroController>.Instance.State == HeroController.STATE.BILLING)
                    {
                        Singleton<HeroController>.Instance.State = HeroController.STATE.STANDING;
                    }
                }
                else
                {
                    Singleton<HeroController>.Instance.State = HeroController.STATE.STANDING;
                }

                // The bucket goes back to the outgoing stand, capped at 4, so 4 stays 4.
                Singleton<OutBucketStandController>.Instance.bucketsAvailableCount += 1;
                if (Singleton<OutBucketStandController>.Instance.bucketsAvailableCount > 4)
                {
                    Singleton<OutBucketStandController>.Instance.bucketsAvailableCount = 4;
                }
                // The billing slot is freed and the exit walk along `exitGate` begins, which is
                // where the coins are paid.
                currentQueueNode.available = true;
                state = STATE.EXIT_FROM_MALL;

                StartCoroutine(CustomUpdate());
                break;

            case STATE.EXIT_FROM_MALL:
                StartCoroutine(Walk(Nodes(Singleton<SupermallEngine>.Instance.exitGate)));
                break;
        }
    }
    #endregion Functions

    #region EmotionFunction
    /// <summary>
    /// Sets the mood from the bar: below 0.5 green, below 0.75 yellow with fill rate 4, otherwise
    /// red with rate 8. Icons are toggled only on a change, and the green branch leaves
    /// SPEED_CHANGE as it was.
    /// </summary>
    private void SetEmoji()
    {
        if (ProgressBar.fillAmount < 0.5f)
        {
            if (!greenEmotIcon.gameObject.activeSelf)
            {
                greenEmotIcon.gameObject.SetActive(true);
                yellowEmotIcon.gameObject.SetActive(false);
                RedEmotIcon.gameObject.SetActive(false);
            }
            OrderIconBg.color = Color.white;
            ProgressBar.color = LoadAllAssets.Instance.WAITING_RED;
        }
        else if (ProgressBar.fillAmount < 0.75f)
        {
            if (!yellowEmotIcon.gameObject.activeSelf)
            {
                greenEmotIcon.gameObject.SetActive(false);
                yellowEmotIcon.gameObject.SetActive(true);
                RedEmotIcon.gameObject.SetActive(false);
            }

            SPEED_CHANGE = 4f;
            OrderIconBg.color = LoadAllAssets.Instance.FILL_WAITING_ORANGE;
            ProgressBar.color = LoadAllAssets.Instance.WAITING_RED;
        }
        else
        {
            if (!RedEmotIcon.gameObject.activeSelf)
            {
                greenEmotIcon.gameObject.SetActive(false);
                yellowEmotIcon.gameObject.SetActive(false);
                RedEmotIcon.gameObject.SetActive(true);
            }
            SPEED_CHANGE = 8f;
            OrderIconBg.color = LoadAllAssets.Instance.FILL_WAITING_RED;
            ProgressBar.color = LoadAllAssets.Instance.WAITING_RED;
        }
    }
    #endregion

    #region Path Finding
    /// <summary>
    /// Callback for the shelf search; it is ignored once the customer is already queued at a shelf.
    /// The shelf found becomes `shelf`, and the route depends on whether it is on the customer's
    /// floor.
    /// </summary>
    private void OnShelfFoundForSameNode(ANode startNode, ANode targetNode, ANode _shelf, List<ANode> path, bool success)
    {
        if (state == STATE.WAITING_FOR_ORDER)
        {
            return;
        }
        shelf = Singleton<SupermallEngine>.Instance.Info.getShelfForNodeId(_shelf.Id);
        product = Inventory.GetProduct(currentOrder.ProductID);
        // The incoming target is replaced by the shelf's own target node.
        targetNode = shelf.TargetNode;
        productIconThink.sprite = LoadAllAssets.GetProductIcon(product.Name, true);
        requiredQty.text = Util.AppendString("x", currentOrder.Qty.ToString());

        requiredQty.gameObject.SetActive(false);
        string request = "Customer id:" + customerId + " Requested product: " + product.Name + " State : " + state;
        if (targetNode != null)
        {
            // When the shelf is on the other floor, the customer goes to their own floor's lift
            // node with state LIFT, and the end of `Walk` then joins the lift queue.
            if (startNode.floor == ANode.Floor.GROUND_FLOOR && targetNode.floor == ANode.Floor.FIRST_FLOOR)
            {
                state = STATE.LIFT;
                Think.SetActive(true);
                productIconThink.gameObject.SetActive(true);
                PathRequestManager.RequestPath(request, base.transform.position, Grid.GetNodeFromId(SupermallConstants.GROUND_FLOOR_LIFT_CUSTOMER).position, OnPathFound);
            }
            else if (startNode.floor == ANode.Floor.FIRST_FLOOR && targetNode.floor == ANode.Floor.GROUND_FLOOR)
            {
                state = STATE.LIFT;
                Think.SetActive(true);
                productIconThink.gameObject.SetActive(true);
                PathRequestManager.RequestPath(request, base.transform.position, Grid.GetNodeFromId(SupermallConstants.FIRST_FLOOR_LIFT_CUSTOMER).position, OnPathFound);
            }
            else
            {
                // On the same floor, the state stays GET_ORDER, so `PathFound` walks into the
                // shelf's queue.
                PathRequestManager.RequestPath(request, base.transform.position, targetNode.position, OnPathFound);
            }
        }
    }

    /// <summary>
    /// `Random.Range` with ints excludes the upper bound, so any thinking tile can be picked;
    /// `thinkingNodes` must not be empty.
    /// </summary>
    private ANode GetNodeForThinking()
    {
        ANode node = null;
        Tile t = Singleton<SupermallEngine>.Instance.thinkingNodes[Random.Range(0, Singleton<SupermallEngine>.Instance.thinkingNodes.Count)];
        node = Grid.Instance.grid[t.x, t.y];
        return node;
    }

    #endregion Path Finding

    #region Custom Engine

    /// <summary>
    /// Walks to the thinking spot at CUSTOMER_WALK_SPEED * deltaTime (units per second, unlike
    /// `Walk`), waits TIME_FOR_CUSTOMER_THINKING seconds, then returns to GET_ORDER.
    /// </summary>
    private IEnumerator GoForThinking(List<ANode> path)
    {
        int i = 0;
        // Creating nodes of path for THINKING node for arrival.
        gizmoPath.Clear();
        gizmoPath = Nodes(path);
        if (path.Count > 0)
        {
            dir = Grid.Instance.GetDirection(transform.position, path[i].position);
            walkSide.SetInteger(SupermallConstants.Walk, dir);
            changeWalkAnim();
            while (true)
            {
                if (!SupermallEngine.Pause && !FtueManager.Instance.isHelpShowing())
                {
                    changeWalkAnim();
                    transform.position = Vector3.MoveTowards(transform.position, path[i].position, CUSTOMER_WALK_SPEED * Time.deltaTime);
                    if (transform.position == path[i].position)
                    {
                        i += 1;
                        if (i < path.Count)
                        {
                            dir = Grid.Instance.GetDirection(transform.position, path[i].position);
                            walkSide.SetInteger(SupermallConstants.Walk, dir);
                        }
                    }
                }
                // The end check sits outside the pause test, so an empty or finished path ends the
                // loop even while paused.
                if (i == path.Count) break;
                if (FtueManager.Instance.isHelpShowing())
                {
                    customerAnimators[0].enabled = false;
                    customerAnimators[1].enabled = false;
                }
                else
                {
                    customerAnimators[0].enabled = true;
                    customerAnimators[1].enabled = true;
                }
                yield return null;
            }
        }
        changeAnimatorStates(1);
        Think.SetActive(true);
        state = STATE.THINKING;
        // The thinking wait uses `Time.time` only, so it keeps running during
        // `SupermallEngine.Pause`.
        timeRequire = Time.time + TIME_FOR_CUSTOMER_THINKING;
        Think.SetActive(false);
        productIconThink.gameObject.SetActive(false);

        while (true)
        {
            if (Time.time >= timeRequire)
            {
                break;
            }
            yield return null;
        }
        Think.SetActive(false);
        state = STATE.GET_ORDER;
        StartCoroutine(CustomUpdate());
    }

    /// <summary>
    /// Go For Orders
    /// </summary>
    public void GoForOrders()
    {
        // Moves a customer at the shelf queue head into the shelf's active queue; `shelf` must
        // already be set by `OnShelfFoundForSameNode`.
        state = STATE.WAITING_FOR_ORDER;
        StartCoroutine(Queue(shelf.ActiveQueue));
    }

    /// <summary>
    /// Starts `Order` one frame later.
    /// </summary>
    private IEnumerator waitingForOrder()
    {
        yield return null;
        StartCoroutine(Order());
    }

    /// <summary>
    /// Order
    /// </summary>
    /// return type : IEnumerator
    private IEnumerator Order()
    {
        // Two paths: an empty shelf starts a patience wait for restocking, and a stocked shelf
        // goes straight to `OrderAvailable` with full patience (1).
        bool orderAvailable = false;
        smileyOn = false;
        Think.SetActive(false);

        if (shelf.CurrentItemsCount == 0)
        {
            SoundManager.Play(SOUND.SHELF_EMPTY_CUSTOMER_REACHED);

            timeRequire = Time.time + TIME_FOR_WAIT_SHELF_EMPTY + TIME_PATIENCELEVEl;
            float SmileyTime = Time.time + TIME_PATIENCELEVEl;
            ProgressBar.fillAmount = 0;
            msgBox.SetActive(true);
            CurrentOrderIcon.sprite = productIconThink.sprite;

            greenEmotIcon.gameObject.SetActive(false);
            yellowEmotIcon.gameObject.SetActive(false);
            RedEmotIcon.gameObject.SetActive(false);
            SPEED_CHANGE = 1;
            OrderIconBg.color = Color.white;
            changeAnimatorStates(1);

            while (true)
            {
                // Happy hour keeps restarting the grace period and clearing the bar.
                if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_HAPPYHOUR))
                {
                    SmileyTime = Time.time + TIME_PATIENCELEVEl;
                    ProgressBar.fillAmount = 0;
                    SetEmoji();
                }
                if (SmileyTime >= Time.time)
                {
                    smileyOn = true;
                }
                else
                {
                    smileyOn = false;
                    if (!SupermallEngine.Pause && !FtueManager.Instance.isHelpShowing())
                    {
                        // Unlike the bucket wait, only the fill is held during pause or help; the
                        // exits below are still checked.
                        ProgressBar.fillAmount += (1f / TIME_FOR_WAIT_SHELF_EMPTY) * Time.deltaTime * SPEED_CHANGE;
                    }
                    if (XP.CurrentDAY <= 5)
                    {
                        if (!SupermallEngine.Pause && !Singleton<InvetoryView>.Instance.isHIghlightingWithFinger && !FtueManager.Instance.isHelpShowing()
                            && !Singleton<FtueManager>.Instance.Hand.activeSelf && ProgressBar.fillAmount > 0.2f)
                        {
                            Singleton<FtueManager>.Instance.ShowHandAtPostion(shelf.ShelfView.transform.position + new Vector3(0f, 0.5f, 0f), true, 3f);
                        }
                        else if (Singleton<FtueManager>.Instance.isHelpShowing() || Singleton<InvetoryView>.Instance.isHIghlightingWithFinger || SupermallEngine.Pause)
                        {
                            Singleton<FtueManager>.Instance.hideHand();
                        }
                    }
                    SetEmoji();
                }
                // With the shelf empty and no stock of its item in the inventory, a refill cannot
                // come, so the customer gives up at once.
                if (shelf.CurrentItemsCount <= 0 && Inventory.GetProduct(shelf.CurrentItemId).Qty <= 0)
                {
                    break;
                }
                if (ProgressBar.fillAmount >= 1f)
                {
                    if (!canDirt && !shelf.ShelfView.isDirty)
                    {
                        Debug.Log("Generate Dirt");
                    }
                    break;
                }
                // Stock arrived: the remaining patience goes through, for example a fill of 0.3
                // passes 0.7 and reports popularity 70.
                if (shelf.CurrentItemsCount > 0)
                {
                    orderAvailable = true;
                    StartCoroutine(OrderAvailable(1f - ProgressBar.fillAmount));
                    break;
                }
                yield return null;
            }
            // Giving up: the shelf and queue slot are freed, the order is dropped and marked
            // pending, and the customer looks for the next order.
            if (orderAvailable == false)
            {
                shelf.ShelfBusy = false;
                currentQueueNode.available = true;
                msgBox.SetActive(false);
                SupermallEngine.serverRequest += 1;
                ordersDetails.Remove(currentOrder);
                if (!currentOrder.PendingOrder)
                {
                    currentOrder.PendingOrder = true;
                }

                float rewardPopularity = (1f - ProgressBar.fillAmount);
                float popularity = rewardPopularity * 100.0f;
                int organicDelivered = 0;
                int itemServedPopularity = 0;
                float avgOfTimeAndItemsServed = 0f;
                // Popularity 0 is reported only when the inventory still held stock the player
                // could have shelved.
                if (Inventory.GetProduct(shelf.CurrentItemId).Qty > 0)
                {
                    CustomerGenerationDetails.SetPopularity((int)avgOfTimeAndItemsServed);
                }

                msgBox.SetActive(false);
                Think.SetActive(false);
                state = STATE.GET_ORDER;
                StartCoroutine(CustomUpdate());
            }
        }
        else
        {
            smileyOn = true;
            StartCoroutine(OrderAvailable(1f));
        }
    }

    /// <summary>
    /// Order if available
    /// </summary>
    /// <param name="remainingTime"></param>
    /// return type : IEnumerator
    private IEnumerator OrderAvailable(float remainingTime)
    {
        requiredQty.text = Util.AppendString("x", currentOrder.Qty.ToString());
        requiredQty.gameObject.SetActive(false);

        float rewardPopularity = remainingTime * 100f;
        float total = rewardPopularity;
        CustomerGenerationDetails.SetPopularity((int)total);
        // On a dirty shelf one item is not usable: with 3 on the shelf and 5 wanted, 2 are usable,
        // which is fewer than 5, so this branch takes 2.
        if (shelf.ShelfView.isDirty && currentOrder.Qty > shelf.CurrentItemsCount - 1)
        {
            ProgressBar.color = LoadAllAssets.Instance.FILLING_ORDER;
            int countForRemove = shelf.CurrentItemsCount - 1;
            ProgressBar.fillAmount = 0f;
            greenEmotIcon.gameObject.SetActive(false);
            yellowEmotIcon.gameObject.SetActive(false);
            RedEmotIcon.gameObject.SetActive(false);
            trolleyIcon.gameObject.SetActive(false);
            msgBox.SetActive(false);
            changeAnimatorStates(5);
            // Only the dirty item is left: the customer waits like an empty shelf until patience
            // runs out (dropping the order), more stock arrives or the dirt is cleared. The order
            // then stays first, so the check at the end restarts `Order`.
            if (countForRemove == 0)
            {
                timeRequire = Time.time + TIME_FOR_WAIT_SHELF_EMPTY + TIME_PATIENCELEVEl;
                float SmileyTime = Time.time + TIME_PATIENCELEVEl;
                ProgressBar.fillAmount = 0;
                msgBox.SetActive(true);
                CurrentOrderIcon.sprite = productIconThink.sprite;

                greenEmotIcon.gameObject.SetActive(false);
                yellowEmotIcon.gameObject.SetActive(false);
                RedEmotIcon.gameObject.SetActive(false);
                SPEED_CHANGE = 1;
                OrderIconBg.color = Color.white;
                changeAnimatorStates(1);

                while (true)
                {
                    if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_HAPPYHOUR))
                    {
                        SmileyTime = Time.time + TIME_PATIENCELEVEl;
                        ProgressBar.fillAmount = 0;
                        SetEmoji();
                    }
                    if (SmileyTime >= Time.time)
                    {
                        smileyOn = true;
                    }
                    else
                    {
                        smileyOn = false;
                        ProgressBar.fillAmount += (1f / TIME_FOR_WAIT_SHELF_EMPTY) * Time.deltaTime * SPEED_CHANGE;
                        SetEmoji();
                    }
                    if (ProgressBar.fillAmount >= 1f)
                    {
                        SupermallEngine.serverRequest += 1;
                        ordersDetails.Remove(currentOrder);
                        break;
                    }
                    if (shelf.CurrentItemsCount - 1 > 0 || !shelf.ShelfView.isDirty)
                        break;
                    yield return null;
                }
            }
            else
            {
                // Picking time is per item: 0.5 s × 2 = 1 s, with the bar filling at 1 / 1 s.
                timeRequire = Time.time + (TIME_TO_GET_THIS_ORDER * countForRemove);
                while (true)
                {
                    ProgressBar.fillAmount += (1f / (TIME_TO_GET_THIS_ORDER * countForRemove)) * Time.deltaTime;
                    if (Time.time >= timeRequire)
                        break;
                    yield return null;
                }
                changeAnimatorStates(1);

                trolleyIcon.gameObject.SetActive(false);
                // The returned count is what the XP bonus below is based on.
                int organicDelivered = shelf.RemoveCurrentItemsCount(countForRemove);
                int itemServedPopularity = ((countForRemove * 100) / currentOrder.Qty);

                SupermallEngine.itemsServed += countForRemove;
                int currentSellCount = -1;
                // Adds the items served to the per-product tally by replacing the entry.
                ObjectiveHandler.getInstance().ItemsServedDetails.TryGetValue((PRODUCT_IDS)currentOrder.ProductID, out currentSellCount);
                if (currentSellCount == -1)
                {
                    ObjectiveHandler.getInstance().ItemsServedDetails.Add((PRODUCT_IDS)currentOrder.ProductID, countForRemove);
                }
                else
                {
                    currentSellCount += countForRemove;
                    ObjectiveHandler.getInstance().ItemsServedDetails.Remove((PRODUCT_IDS)currentOrder.ProductID);
                    ObjectiveHandler.getInstance().ItemsServedDetails.Add((PRODUCT_IDS)currentOrder.ProductID, currentSellCount);
                }

                ProductInfo product1 = Inventory.GetProduct(currentOrder.ProductID);
                int extraXp = 0;
                // Bonus XP = (int)(count / ProductionUnit × CalculateXp(Time)), with category 3
                // forced to base 1, at least 1, then halved for seller-bought stock and again at
                // least 1. For example, 2 of 4 with base 6 gives 3, and seller stock gives 1.
                if (organicDelivered != 0)
                {
                    int xpForDelivery = Util.CalculateXp(product1.Time);
                    if (product1.Category == 3)
                    {
                        xpForDelivery = 1;
                    }
                    float percentage = ((float)organicDelivered) / product1.ProductionUnit;
                    int _extraXp = (int)(percentage * xpForDelivery);
                    if (_extraXp < 1)
                    {
                        _extraXp = 1;
                    }
                    extraXp = _extraXp;
                    if (product1.BFromSeller)
                    {
                        extraXp = extraXp / 2;
                    }
                    if (extraXp < 1)
                    {
                        extraXp = 1;
                    }
                }
                // Coins build up here but are paid only at exit.
                coins += product1.SellingCost * countForRemove;
                // The order keeps its reduced quantity and stays first in the list, so the check
                // at the end comes back to it.
                currentOrder.RemoveQty(countForRemove);
                if (!currentOrder.PendingOrder)
                {
                    currentOrder.PendingOrder = true;
                }
                TryToAddXp(extraXp);
            }
        }
        else if (currentOrder.Qty <= shelf.CurrentItemsCount)
        {
            ProgressBar.color = LoadAllAssets.Instance.FILLING_ORDER;
            ProgressBar.fillAmount = 0f;
            ProgressBar.fillAmount = 0f;
            greenEmotIcon.gameObject.SetActive(false);
            yellowEmotIcon.gameObject.SetActive(false);
            RedEmotIcon.gameObject.SetActive(false);
            msgBox.SetActive(false);
            trolleyIcon.gameObject.SetActive(false);
            productIconThink.gameObject.SetActive(false);
            timeRequire = Time.time + (TIME_TO_GET_THIS_ORDER * currentOrder.Qty);
            changeAnimatorStates(5);
            while (true)
            {
                ProgressBar.fillAmount += (1f / (TIME_TO_GET_THIS_ORDER * currentOrder.Qty)) * Time.deltaTime;
                if (Time.time >= timeRequire)
                    break;

                yield return null;
            }

            trolleyIcon.gameObject.SetActive(false);
            coins += product.SellingCost * currentOrder.Qty;
            int organicDelivered = 0;
            organicDelivered = shelf.RemoveCurrentItemsCount(currentOrder.Qty);
            SupermallEngine.itemsServed += currentOrder.Qty;
            ProductInfo product1 = Inventory.GetProduct(currentOrder.ProductID);
            int extraXp = 0;
            if (organicDelivered != 0)
            {
                int xpForDelivery = Util.CalculateXp(product1.Time);
                if (product1.Category == 3)
                {
                    xpForDelivery = 1;
                }
                float percentage = ((float)organicDelivered) / product1.ProductionUnit;
                int _extraXp = (int)(percentage * xpForDelivery);
                if (_extraXp < 1)
                {
                    _extraXp = 1;
                }
                extraXp = _extraXp;
                if (product1.BFromSeller)
                {
                    extraXp = extraXp / 2;
                }
                if (extraXp < 1)
                {
                    extraXp = 1;
                }
            }
            int currentSellCount = -1;
            ObjectiveHandler.getInstance().ItemsServedDetails.TryGetValue((PRODUCT_IDS)currentOrder.ProductID, out currentSellCount);
            if (currentSellCount == -1)
            {
                ObjectiveHandler.getInstance().ItemsServedDetails.Add((PRODUCT_IDS)currentOrder.ProductID, currentOrder.Qty);
            }
            else
            {
                currentSellCount += currentOrder.Qty;
                ObjectiveHandler.getInstance().ItemsServedDetails.Remove((PRODUCT_IDS)currentOrder.ProductID);
                ObjectiveHandler.getInstance().ItemsServedDetails.Add((PRODUCT_IDS)currentOrder.ProductID, currentSellCount);
            }
            int itemServedPopularity = (currentOrder.Qty * 100) / currentOrder.Qty;
            int avgOfTimeAndItemsServed = 0;
            SupermallEngine.serverRequest += 1;
            // The fully served order is removed, so the next order decides whether this shelf is
            // reused.
            ordersDetails.Remove(currentOrder);

            TryToAddXp(extraXp);
            // Dirt needs this customer's DIRT flag, no dirt anywhere from customers, a clean shelf
            // with stock left, and every shelf full.
            if (DIRT && NoOfCustomerCreatingDirt == 0 && !canDirt && !shelf.ShelfView.isDirty && shelf.CurrentItemsCount > 0 && Singleton<SupermallEngine>.Instance.CheckAllShelvesAreFull())
            {
                NoOfCustomerCreatingDirt += 1;
                canDirt = true;
                shelf.ShelfView.isDirty = true;
                // The dirt object copies the shelf's icon, is linked to the shelf view and is
                // placed at the shelf.
                DirtInfo dirtInfo = Instantiate(Singleton<SupermallEngine>.Instance.DirtObject);
                dirtInfo.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = shelf.ShelfView.ShlefIcon.sprite;
                dirtInfo.shelfview = shelf.ShelfView;
                dirtInfo.name = Singleton<SupermallEngine>.Instance.DirtObject.name;
                dirtInfo.gameObject.SetActive(true);
                Vector3 pos = shelf.ShelfView.transform.position;
                if (!FtueManager.Instance.Is_DirtHelpShown)
                {
                    FtueManager.Instance.ShowArrowCloneHelp(dirtInfo.transform, SupermallConstants.Tapontheitemtoplaceitback, true, 0f, 0f, 0f, true);
                }
                dirtInfo.transform.position = pos;
                dirtInfo.SetLayer();
            }
        }
        else if (shelf.CurrentItemsCount > 0)
        {
            ProgressBar.color = LoadAllAssets.Instance.FILLING_ORDER;
            int countForRemove = shelf.CurrentItemsCount;
            timeRequire = Time.time + (TIME_TO_GET_THIS_ORDER * countForRemove);
            ProgressBar.fillAmount = 0;
            greenEmotIcon.gameObject.SetActive(false);
            yellowEmotIcon.gameObject.SetActive(false);
            RedEmotIcon.gameObject.SetActive(false);
            trolleyIcon.gameObject.SetActive(false);
            msgBox.SetActive(false);
            changeAnimatorStates(5);
            while (true)
            {
                ProgressBar.fillAmount += (1f / (TIME_TO_GET_THIS_ORDER * countForRemove)) * Time.deltaTime;
                if (Time.time >= timeRequire)
                    break;
                yield return null;
            }
            changeAnimatorStates(1);
            trolleyIcon.gameObject.SetActive(false);
            int organicDelivered = shelf.RemoveCurrentItemsCount(countForRemove);
            int itemServedPopularity = (countForRemove * 100) / currentOrder.Qty;

            SupermallEngine.itemsServed += countForRemove;
            int currentSellCount = -1;
            ObjectiveHandler.getInstance().ItemsServedDetails.TryGetValue((PRODUCT_IDS)currentOrder.ProductID, out currentSellCount);
            if (currentSellCount == -1)
            {
                ObjectiveHandler.getInstance().ItemsServedDetails.Add((PRODUCT_IDS)currentOrder.ProductID, countForRemove);
            }
            else
            {
                currentSellCount += countForRemove;
                ObjectiveHandler.getInstance().ItemsServedDetails.Remove((PRODUCT_IDS)currentOrder.ProductID);
                ObjectiveHandler.getInstance().ItemsServedDetails.Add((PRODUCT_IDS)currentOrder.ProductID, currentSellCount);
            }
            coins += product.SellingCost * countForRemove;

            int avgOfTimeAndItemsServed = 0;
            ProductInfo product1 = Inventory.GetProduct(currentOrder.ProductID);
            int extraXp = 0;
            if (organicDelivered != 0)
            {
                long deliveryTime = (organicDelivered * product1.Time) / product1.ProductionUnit;
                int xpForDelivery = Util.CalculateXp(product1.Time);
                if (product1.Category == 3)
                {
                    xpForDelivery = 1;
                }
                float percentage = ((float)organicDelivered) / product1.ProductionUnit;
                int _extraXp = (int)(percentage * xpForDelivery);
                if (_extraXp < 1)
                {
                    _extraXp = 1;
                }
                extraXp = _extraXp;
                if (product1.BFromSeller)
                {
                    extraXp = extraXp / 2;
                }
                if (extraXp < 1)
                {
                    extraXp = 1;
                }
            }

            // With the remainder still first in the list, the end check reruns `Order`, which then
            // waits on the now empty shelf.
            currentOrder.RemoveQty(countForRemove);
            if (!currentOrder.PendingOrder)
            {
                currentOrder.PendingOrder = true;
            }
            TryToAddXp(extraXp);
        }
        // Every branch ends here: the shelf view and dirt visuals are refreshed and the quantity
        // text is cleared.
        shelf.ShelfView.SetShelfProduct(false);
        if (shelf.ShelfView.isDirty)
            shelf.ShelfView.SetDirtProduct(false);
        requiredQty.text = string.Empty;
        requiredQty.font = Localise.getFont();
        requiredQty.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.02f);
        msgBox.SetActive(false);
        ProgressBar.fillAmount = 0;
        Think.SetActive(false);
        // If the next order is for the same product, the shelf stays busy and `Order` runs again;
        // otherwise the shelf and slot are freed.
        if (ordersDetails.Count > 0 && currentOrder.ProductID == ordersDetails[0].ProductID)
        {
            currentOrder = ordersDetails[0];
            StartCoroutine(Order());
        }
        else
        {
            shelf.ShelfBusy = false;
            currentQueueNode.available = true;
            if (TIME_FOR_CUSTOMER_THINKING > 0)
            {
                state = STATE.GO_FOR_THINKING;
                StartCoroutine(CustomUpdate());
            }
            else
            {
                Think.SetActive(false);
                state = STATE.GET_ORDER;
                StartCoroutine(CustomUpdate());
            }
        }
    }

    /// <summary>
    /// Pays XP only inside the grace period. Each call adds Sub_Xp_Reward to the running totals and
    /// pays whole units while the total added stays within Max_Xp_Reward. For example, 0.4 per call
    /// pays 1 on the third call and keeps 0.2.
    /// </summary>
    private void TryToAddXp(int extraXpToAdd = 0)
    {
        if (smileyOn)
        {
            if (extraXpToAdd == 0)
            {
                adddedXp += Sub_Xp_Reward;
                currentXp += Sub_Xp_Reward;
                if (currentXp >= 1 && adddedXp <= Max_Xp_Reward && Max_Xp_Reward > 0)
                {
                    int xp = (int)currentXp;
                    currentXp -= xp;
                    // This effect is shown as small time interval below the top bar groups. 
                    XPEffect effect = GameObjectPooling.Instance.getEffectsObject();
                    effect.setXp = xp;
                    effect.setData();
                    effect.gameObject.SetActive(true);
                    effect.gameObject.transform.position = gameObject.transform.position + new Vector3(0, 0.5f, 0);
                }
            }
            else
            {
                // With a bonus, the bonus is paid even when the accumulator has no whole unit or
                // the cap is reached; for example, a bonus of 3 with 0.5 pending shows 3.
                adddedXp += Sub_Xp_Reward;
                currentXp += Sub_Xp_Reward;
                int xp = 0;
                if (currentXp >= 1 && adddedXp <= Max_Xp_Reward && Max_Xp_Reward > 0)
                {
                    int xpFromReward = (int)currentXp;
                    currentXp -= xpFromReward;
                    xp = xpFromReward;
                }
                xp += extraXpToAdd;
                // This effect is shown as small time interval below the top bar groups. 
                XPEffect effect = GameObjectPooling.Instance.getEffectsObject();
                effect.setXp = xp;
                effect.setData();
                effect.gameObject.SetActive(true);
                effect.gameObject.transform.position = transform.position + new Vector3(0, 0.5f, 0);
            }
        }
    }

    #region General

    /// <summary>
    /// Converts nodes to positions; with `order` set and a non-empty list, the last point is
    /// replaced by the first slot of the shelf's active queue, so `shelf` must be set.
    /// </summary>
    private List<Vector3> Nodes(List<ANode> node, bool order = false)
    {
        List<Vector3> vec = new List<Vector3>();
        for (int i = 0; i < node.Count; i++)
        {
            ANode nodeIs = node[i];
            vec.Add(nodeIs.position);
        }
        if (order && node.Count > 0)
        {
            vec.RemoveAt(vec.Count - 1);
            vec.Add(shelf.ActiveQueue[0].position);
        }
        return vec;
    }

    /// <summary>
    /// Sends every node that holds the product and the order's quantity to
    /// `RequestNodeFromTargets`; the result arrives in `OnShelfFoundForSameNode`.
    /// </summary>
    private bool GetShortestPathShlefWithNode(Order order)
    {
        List<ANode> m = Singleton<SupermallEngine>.Instance.getNodeForProduct(order.ProductID);
        if (m.Count > 0)
        {
            List<Vector3> v = new List<Vector3>();
            for (int i = 0; i < m.Count; i++)
            {
                ANode node = m[i];
                v.Add(node.position);
            }
            string request = "Customer id:" + customerId + " Requested product: " + order.ProductID + " State : " + state;
            PathRequestManager.RequestNodeFromTargets(transform.position, v.ToArray(), order.Qty, OnShelfFoundForSameNode);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Plain conversion of a list of transforms to their positions, in order.
    /// </summary>
    private List<Vector3> Nodes(List<Transform> node)
    {
        List<Vector3> vec = new List<Vector3>();
        for (int i = 0; i < node.Count; i++)
        {
            Transform nodeIs = node[i];
            vec.Add(nodeIs.position);
        }
        return vec;
    }

    /// <summary>
    /// The whole visit runs in coroutines, so stopping them freezes the customer in place; the
    /// queue slot stays held until `OnDestroy`.
    /// </summary>
    public void StopAllTask()
    {
        CancelInvoke();
        StopAllCoroutines();
    }

    #endregion General

    #endregion Custom Engine

    #region Debugging
    /// <summary>
    /// Last path given to `Walk` or `GoForThinking`, kept for debugging.
    /// </summary>
    List<Vector3> gizmoPath = new List<Vector3>();

    void OnDrawGizmos()
    {
    }
    #endregion Debugging

    /// <summary>
    /// Frees a held queue slot so the customers behind are not blocked after this one is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (currentQueueNode != null)
            currentQueueNode.available = true;
    }

    /// <summary>
    /// Passes the sorting change on and hides the bubble canvas (the parent of `msgBox`) while the
    /// customer is behind the lift.
    /// </summary>
    public void behindLift(bool behind)
    {
        spriteSorting.behindLift(behind);
        // Show and hide canvas
        if (behind)
            msgBox.transform.parent.gameObject.SetActive(false);
        else
            msgBox.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// The heart shows exactly while happy hour is active, and is checked every frame.
    /// </summary>
    private void LateUpdate()
    {
        if (PowerUpHandler.Instance.isPowerUPEnabled(POWERUP_TYPE.TYPE_HAPPYHOUR))
        {
            heartObject.SetActive(true);
        }
        else
        {
            heartObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unity calls this when a click is released over this customer's collider. Outside billing, it
    /// shows a hint hand over the first unlocked, active, empty shelf that has an assigned item.
    /// </summary>
    void OnMouseUpAsButton()
    {

        if (state != STATE.BILLING_DONE && state != STATE.WAITING_IN_BILLING_QUEUE)
        {
            if (Singleton<SupermallEngine>.Instance.isCustomerAvailableForOrder())
            {
                for (int i = 0; i < Singleton<SupermallEngine>.Instance.Shelves.Length; i++)
                {
                    if (Singleton<SupermallEngine>.Instance.Shelves[i].Shelf != null && Singleton<SupermallEngine>.Instance.Shelves[i].gameObject.activeSelf
                        && !Singleton<SupermallEngine>.Instance.Shelves[i].Shelf.Locked
                        && Singleton<SupermallEngine>.Instance.Shelves[i].Shelf.CurrentItemsCount == 0
                        && Singleton<SupermallEngine>.Instance.Shelves[i].Shelf.CurrentItemId != -1
                        && FtueManager.Instance.Is_Show_StockAll
                        )
                    {
                        // The hand is shown only up to day 3; the shelf the hero is filling is
                        // skipped, and the hand appears only if the inventory has the item and no
                        // other hint or pause is in the way.
                        if (XP.CurrentDAY <= 3)
                        {
                            Shelf f = Singleton<HeroController>.Instance.FillingShelfView;
                            if (Singleton<HeroController>.Instance.State == HeroController.STATE.FILLING_SHELF && f != null && Singleton<SupermallEngine>.Instance.Shelves[i].shelfID == f.ShelfID)
                                continue;

                            if (Inventory.GetProduct(Singleton<SupermallEngine>.Instance.Shelves[i].Shelf.CurrentItemId).Qty > 0 && !SupermallEngine.Pause && !Singleton<InvetoryView>.Instance.isHIghlightingWithFinger && !FtueManager.Instance.isHelpShowing()
                                && !Singleton<FtueManager>.Instance.Hand.activeSelf)
                            {
                                Singleton<FtueManager>.Instance.hideHand();
                                Singleton<FtueManager>.Instance.ShowHandAtPostion(Singleton<SupermallEngine>.Instance.Shelves[i].transform.position + new Vector3(0f, 0.5f, 0f), true, 1.5f);
                                break;
                            }
                        }
                        // While paused, any hint hand is hidden for each matching shelf.
                        if (SupermallEngine.Pause)
                        {
                            Singleton<FtueManager>.Instance.hideHand();
                        }
                    }
                }
            }            
        }
    }
}

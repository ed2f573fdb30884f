/*
 * Runs the supermarket scene as a singleton. It prepares shelves once the map is loaded, spawns
 * configured customer prefabs, steps them each frame, and handles taps and drags for assigning and
 * moving shelves. Spawning uses two coroutines started by name: UpdateTaskCount keeps refilling a
 * budget, MAX_TASK_ON_SCREEN, and GenerateCusomer spends that budget while buckets and the
 * customer cap allow. Moving a shelf in edit mode ends with asynchronous path requests, and their
 * callbacks count results in shared fields before the move is committed. AssignTargetNodeToShelf
 * works through the shelves one at a time, polling fields that the PathReachable callback sets, to
 * give each shelf a reachable approach node that no other shelf has claimed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class SupermallEngine : Singleton<SupermallEngine>
{
   /// <summary>
   /// Counts customers spawned by GenerateCusomer. When it reaches
   /// CustomerGenerationLogic.maxCustomers, new customers get zero thinking time and the spawn loop
   /// can end. generateVipCustomer does not increment it.
   /// </summary>
   public static int NumberOfCustomerGenerated;
    public DirtInfo DirtObject;

    /// <summary>
    /// Optional; setPostoion does nothing while this is null.
    /// </summary>
    public FingerPostionHandler postionHandler;
    public Animator supermallAnimator;
    public UIEffectHandler uieffect;
    public GameObject escalatorIn, escalatorOut;
    /// <summary>
    /// Customer prefabs chosen by CUSTOMER_TYPE in both spawn methods. UNCLE uses grandpa, and any
    /// type without its own case falls back to girl.
    /// </summary>
    public GameObject girl;
    public GameObject grandma;
    public GameObject grandpa;
    public GameObject kid;
    public GameObject guy;
    public GameObject vip;
    public GameObject newGuy;
    public GameObject newGirl;
    public GameObject newKid;
    /// <summary>
    /// Shown only when Game.GameData.isDebugOn; LateUpdate writes the generation mode and the
    /// current task budget into them.
    /// </summary>
    public Text txtTotalRequest,Items_Sold;
    public List<Transform> enterInMall;
    public List<Transform> queueForBucket;
    public List<Transform> queueForBilling;
    public List<Transform> exitGate;
    public List<Tile> thinkingNodes;
    public List<Transform> queueForLiftGroundFloor;
    public List<Transform> queueForLiftFirstFloor;
    public GameObject Trolly;
    public GameObject mainMenu;
    public List<Transform> directExit;

 

    /// <summary>
    /// Update reacts to taps only in ASSIGN_SHELF and EDIT_MODE, and LateUpdate writes only in
    /// STATE_PLAY; the other values do nothing in this class.
    /// </summary>
    public enum STATE
    {
        STATE_FILL_ALL_SHELVES,
        STATE_PLAY,
        STATE_PAUSE,
        STATE_BUY,
        STATE_UPGRADE,
        POP_UP,
        EDIT_MODE,
        ASSIGN_SHELF,
        STATE_FINISH,
        IDLE

    };
    /// <summary>
    /// Live customers. Update calls GoForOrders on those in GO_FOR_ORDER, and the spawn methods
    /// append to this list.
    /// </summary>
    private List<CustomerController> customers = new List<CustomerController>();
    /// <summary>
    /// Controllers added here are taken out of customers at the start of the next Update that runs
    /// with CanPlay true, before any customer is stepped.
    /// </summary>
    private List<CustomerController> customersToRemove = new List<CustomerController>();
    public static float timeLeft;

    public static int itemsServed = 0;
    /// <summary>
    /// Pause, like an active UI, makes Update return at once, so it stops both customer stepping
    /// and tap handling. CanPlay gates only the customer stepping.
    /// </summary>
    public static bool Pause;
    public static bool CanPlay;
    private bool startgeneratingCustomer;
    public ShelfView[] Shelves;

    public GameObject pointingFingure;
    public Text fingerText;
    
    /// <summary>
    /// Static, so it is shared by every scene load; Start moves it to ASSIGN_SHELF once the map is
    /// loaded.
    /// </summary>
    public static STATE state = STATE.STATE_FILL_ALL_SHELVES;

    public Transform billingDesk;
    /// <summary>
    /// Budget of customers that may still be spawned before the next refresh. UpdateTaskCount
    /// overwrites it, and GenerateCusomer decrements it per spawn but forces it back to 2 when
    /// exactly two customers remain to be generated.
    /// </summary>
    public int MAX_TASK_ON_SCREEN;
    private int iTotalRequest;
    public static int serverRequest;

    private static int numberOfCustomerServed = 0;

    /// <summary>
    /// Added to Customers.Count to cap spawning at maxCustomers; isCustomerAvailableForOrder also
    /// reads it.
    /// </summary>
    public static int NumberOfCustomerServed { get => numberOfCustomerServed; set => numberOfCustomerServed = value; }

    public void setPostoion(int indx)
    {
        if (postionHandler != null)
        {
            postionHandler.setPostion(indx);
        }
    }

    public void StartgeneratingCustomer()
    {
        startgeneratingCustomer = true;
    }
    /// <summary>
    /// Creates a copy of the uieffect prefab under the UIManager transform. Effect 0 is drawn at
    /// half scale and every other id at full scale. The id is then written to the Animator's State
    /// integer, but only when the handler's animator field is set.
    /// </summary>
    public void showUIEffect(Vector3 postion, int effectID = 0)
    {
        var uIEffectHandler = Instantiate(uieffect);
        var animator = uIEffectHandler.animator;

        uIEffectHandler.transform.parent = UIManager.Instance.transform;
        if (effectID == 0)
        {
            uIEffectHandler.transform.localScale = Vector3.one / 2;
        }
        else
        {
            uIEffectHandler.transform.localScale = Vector3.one;
        }

        // Placed after reparenting, so this world position is where the effect appears.
        uIEffectHandler.transform.position = postion;
        uIEffectHandler.gameObject.SetActive(true);
        if (animator)
        {
            uIEffectHandler.GetComponent<Animator>().SetInteger(SupermallConstants.State, effectID);
        }
    }

    /// <summary>
    /// Frees every shelf: clears ShelfBusy and marks each child of each of its queue transforms as
    /// available again through its CustomerWaitingQueue component.
    /// </summary>
    public void resetAllShelvesQue()
    {
        for (int i = 0; i < Shelves.Length; i++)
        {
            ShelfView shelfView = Shelves[i];
            shelfView.Shelf.ShelfBusy = false;
            for (int j = 0; j < shelfView.queue.Length; j++)
            {
                for (int k = 0; k < shelfView.queue[j].childCount; k++)
                {
                    GameObject obj = shelfView.queue[j].GetChild(k).gameObject;
                    obj.GetComponent<CustomerWaitingQueue>().available = true;
                }
            }
        }
    }

    public List<CustomerController> Customers
    {
        get
        {
            return customers;
        }
    }

    public List<CustomerController> CustomersToRemove
    {
        get
        {
            return customersToRemove;
        }
    }

    /// <summary>
    /// Shortcut to the ShelvesInfo singleton; Start checks it for null before loading.
    /// </summary>
    public ShelvesInfo Info
    {
        get
        {
            return ShelvesInfo.Instance;
        }
    }

    public static STATE State { get => state; set => state = value; }

    /// <summary>
    /// Rebuilt from the inventory on every read, so each access returns a fresh list.
    /// </summary>
    public List<ProductInfo> ProductItemAvailableInInvetory { get { return Inventory.Instance.GetProductForMall(); } }

    /// <summary>
    /// Product ids stored as ints and cast back to PRODUCT_IDS when read. It is created empty in
    /// Start and may hold duplicates, which GetAssignProductsDistinct removes.
    /// </summary>
    public List<int> ProductItemAvailableInMall { get; set; }
    /// <summary>
    /// Unity runs Start as a coroutine here. Nothing after the debug toggle happens unless
    /// GameEngine.MapLoaded is set.
    /// </summary>
    IEnumerator Start()
    {
        if (Game.GameData.isDebugOn)
        {
            Items_Sold.gameObject.SetActive(true);
            txtTotalRequest.gameObject.SetActive(true);
        }
        else {
            Items_Sold.gameObject.SetActive(false);
            txtTotalRequest.gameObject.SetActive(false);
        }
        if (GameEngine.MapLoaded)
        {
            // Background and ambient sounds are stopped only in the two gameplay scenes.
            if (Util.getCurrentSceneName().Equals(SupermallConstants.GAMEPLAY_SCENE_NAME)||Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME)) {
                SoundManager.StopAllSound();
                SoundManager.Stop(SOUND.BIRD);
                SoundManager.Stop(SOUND.MAP_BG);
                SoundManager.Stop(SOUND.SUPERMARKET_BG);

            }
            state = STATE.ASSIGN_SHELF;
            // Yielding an ordinary object resumes on the next frame, so shelf data is loaded one
            // frame after the state change.
            yield return Grid.Instance;
            ProductItemAvailableInMall = new List<int>();
            if (Info == null) { }
            else
            {
                Info.Load();
            }
                // Picks the mall layout animation from the FTUE manager's mall index.
                supermallAnimator.SetInteger(SupermallConstants.superMallIndex, Singleton<FtueManager>.Instance.SupermMallIndex);
            // Recomputed after Info.Load so the capacity bar reflects the loaded shelves.
            StoreCapacityBarControl.notiffyCapacityCalculater();
        }
    }
    

    public void BuyRemainingRequiredItes(List<ProductInfo> shortageProducts)
    {
      
    }
  
    public List<ProductInfo> checkItemsAvailabiltyAndGenerateOrderList() {
       
        List < ProductInfo> shortageProducts = new List<ProductInfo>();
            return shortageProducts;
    }

    /// <summary>
    /// Returns false as soon as an unlocked shelf holds no items, and locked shelves are ignored.
    /// For example, counts 0 (locked) and 3 give true. Each true result also starts a new ResetDirt
    /// timer.
    /// </summary>
    public bool CheckAllShelvesAreFull()
    {
        for (int i = 0; i < Info.shelves.Count; i++)
        {
            int shelfCapacity = GetShelfCapacity(Info.shelves[i]);

            if (Info.shelves[i].CurrentItemsCount < 1 && !Info.shelves[i].Locked)
            {
                return false;
            }
        }
        StartCoroutine(ResetDirt());
        return true;
    }

    /// <summary>
    /// After 20 seconds, sets the shared CustomerController.NoOfCustomerCreatingDirt count back to
    /// zero. Each call runs its own timer.
    /// </summary>
    public IEnumerator ResetDirt() {
       
        yield return new WaitForSeconds(20);
        CustomerController.NoOfCustomerCreatingDirt = 0;
        Debug.Log("<color=green>reset dirt</color>");
    }
    /// <summary>
    /// Goes through GenerateCustomerSequence, which logs the stock first and then calls
    /// startGeneratingCustomers.
    /// </summary>
    public void StartGenrateCustomer()
    {
        StartCoroutine(GenerateCustomerSequence());
    }

    /// <summary>
    /// Uses the string overloads, which stop only coroutines that were started by the same string
    /// names, as startGeneratingCustomers does.
    /// </summary>
    public void StopGenrateCustomer()
    {
        StopCoroutine("UpdateTaskCount");
        StopCoroutine("GenerateCusomer");
    }


    /// <summary>
    /// Copies the per-type timings, walk speed and dirt value onto the controller. Callers run this
    /// before forcing the thinking time to zero, because this call would overwrite that change.
    /// </summary>
    public void setCustomerAttributes(CustomerController controller, CustomerDetails.CustomerAttributes attributes) {
        controller.TIME_TO_GET_THIS_ORDER = attributes.TimeGetOrder;
        controller.TIME_FOR_WAIT_SHELF_EMPTY = attributes.Time_ShelfEmpty;
        controller.TIME_PATIENCELEVEl = attributes.PatienceLevel;
        controller.TIME_FOR_CUSTOMER_WAIT_BILLING = attributes.Time_Billing;
        controller.TIME_FOR_CUSTOMER_THINKING = attributes.Time_Thinking;
        controller.CUSTOMER_WALK_SPEED = attributes.walkSpeed;
        controller.TIME_FOR_WAITING_BUCKET = attributes.Time_BucketWait;
        controller.DIRT = attributes.dirt;

    }

    public void assignSheves(PRODUCT_IDS[] items)
    {
        Info.changeShelfStatusAsPerItems(items);
    }

    /// <summary>
    /// Runs until stopped. The first pass draws 2 or 3, since the integer Range excludes its
    /// maximum. Later passes take the value from the selected setting's task pool, and each pass
    /// waits that setting's refresh time. isFirstTime is never set back to true, so the random
    /// first draw happens only once per engine instance.
    /// </summary>
    IEnumerator UpdateTaskCount()
    {
        while (true)
        {
            if (isFirstTime)
            {
                isFirstTime = false;
                MAX_TASK_ON_SCREEN = UnityEngine.Random.Range(2,4);
            }
            else { MAX_TASK_ON_SCREEN = CustomerGenerationLogic.Instance.getSelectedSetting().getMaxTasksFromTasksPool(); }

            yield return new WaitForSeconds(CustomerGenerationLogic.Instance.getSelectedSetting().getMaxRefreshTime());
        }
    }
    /// <summary>
    /// Waits the configured generation delay, then loops. A customer is spawned only while budget
    /// is left and the FTUE stock-all flag is set.
    /// </summary>
    IEnumerator GenerateCusomer()
    {
        yield return new WaitForSeconds(CustomerGenerationLogic.Instance.CUSTOMER_GNERATATION_DELAY);

        while (true)
        {
            if (MAX_TASK_ON_SCREEN > 0 && Singleton<FtueManager>.Instance.Is_Show_StockAll)
            {
                List<CustomerController> customerDoingThinking = new List<CustomerController>();
               if(Singleton<FtueManager>.Instance.isHelpShowing())
                {
                    yield return null; 
                }
                if (customerDoingThinking.Count > 0)
                {
                    MAX_TASK_ON_SCREEN--;
                    if (CustomerGenerationLogic.Instance.getCustomerRemainigCount() == 2)
                        MAX_TASK_ON_SCREEN = 2;
                    int index = UnityEngine.Random.Range(0, customerDoingThinking.Count);
                    customerDoingThinking[index].state = CustomerController.STATE.GET_ORDER;
                }
                else
                {
                    // Customers still waiting for a bucket; spawning requires more free buckets
                    // than this.
                    int waitingCount = getListOfCustomersWaitingForQue().Count;


                    // Free buckets across both the in and out stands.
                    int BucketsCount = OutBucketStandController.Instance.BucketsAvailableCount + InBucketStandController.Instance.BucketsAvailableCount;
                    // Spawns only under the total cap and with a spare bucket. For example, 3
                    // served plus 4 live is 7, which is below a cap of 10; with 2 buckets and 1
                    // customer waiting, a customer is spawned.
                    if (NumberOfCustomerServed + Singleton<SupermallEngine>.Instance.Customers.Count < CustomerGenerationLogic.maxCustomers && BucketsCount > waitingCount)
                    {
                        // May return null when the generation logic has nothing to hand out; the
                        // loop then waits one second.
                        CategoryOrderDetails categoryOrderDetail = CustomerGenerationLogic.Instance.getCustomer();
                        if (categoryOrderDetail != null)
                        {

                            NumberOfCustomerGenerated++;
                            UpdateCustomers.SetCustomers();
                            MAX_TASK_ON_SCREEN--;
                            // Once exactly two customers remain to be generated, the budget is
                            // reset to 2 so those last two are not held back by a used-up budget.
                            if (CustomerGenerationLogic.Instance.getCustomerRemainigCount() == 2)
                                MAX_TASK_ON_SCREEN = 2;
                            GameObject obj = null;
                            CUSTOMER_TYPE type = categoryOrderDetail.customerType;
                            switch (type)
                            {
                                case CUSTOMER_TYPE.GIRL:
                                    obj = Instantiate(Singleton<SupermallEngine>.Instance.girl);
                                    break;
                                case CUSTOMER_TYPE.GRANDMA:
                                    obj = Instantiate(Singleton<SupermallEngine>.Instance.grandma);
                                    break;
                                case CUSTOMER_TYPE.UNCLE:
                                    obj = Instantiate(Singleton<SupermallEngine>.Instance.grandpa);
                                    break;
                                case CUSTOMER_TYPE.KID:
                                    obj = Instantiate(Singleton<SupermallEngine>.Instance.kid);
                                    break;
                                case CUSTOMER_TYPE.Vip:
                                    obj = Instantiate(Singleton<SupermallEngine>.Instance.vip);
                                    break;
                                case CUSTOMER_TYPE.GUY:
                                    obj = Instantiate(Singleton<SupermallEngine>.Instance.guy);
                                    break;
                                case CUSTOMER_TYPE.NEW_GUY:
                                    obj = Instantiate(Singleton<SupermallEngine>.Instance.newGuy);
                                    break;
                                case CUSTOMER_TYPE.NEW_GIRL:
                                    obj = Instantiate(Singleton<SupermallEngine>.Instance.newGirl);
                                    break;
                                case CUSTOMER_TYPE.NEW_KID:
                                    obj = Instantiate(Singleton<SupermallEngine>.Instance.newKid);
                                    break;
                                default:
                                    obj = Instantiate(Singleton<SupermallEngine>.Instance.girl);
                                    break;
                            }
                            CustomerController customerController = obj.GetComponent<CustomerController>();
                            customerController.ordersDetails = categoryOrderDetail.order;
                            CustomerDetails.CustomerAttributes customerAtrribute = CustomerGenerationDetails.Instance.customerDetails.GetCustomerDetails(type);
                            customerController.setItemIcon();
                            customerController.Max_Xp_Reward = categoryOrderDetail.XP_RewardFor_Customer;
                            // Integer division drops the remainder: 10 XP over 3 orders gives 3
                            // per item.
                            customerController.Sub_Xp_Reward = customerController.Max_Xp_Reward / customerController.ordersDetails.Count;
                            customerController.CustomerType = type;
                            Singleton<SupermallEngine>.Instance.setCustomerAttributes(customerController, customerAtrribute);
                            // Customers spawned at or past the cap skip thinking. This must follow
                            // setCustomerAttributes, which sets the thinking time.
                            if (NumberOfCustomerGenerated >= CustomerGenerationLogic.maxCustomers)
                            {
                                customerController.TIME_FOR_CUSTOMER_THINKING = 0;
                            }
                            // The spawned customer starts with its 2D collider disabled.
                            obj.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                            Singleton<SupermallEngine>.Instance.Customers.Add(customerController);
                            yield return new WaitForSeconds(CustomerGenerationLogic.Instance.getSelectedSetting().getDelayBetweenTask());
                        }
                        else
                        {
                            yield return new WaitForSeconds(1);

                        }

                    }
                    else
                    {
                        // No room or no bucket: retry in a second. The loop ends for good only
                        // when the generated count equals the cap exactly.
                        yield return new WaitForSeconds(1);

                        if (NumberOfCustomerGenerated == CustomerGenerationLogic.maxCustomers)
                        {
                            break;

                        }
                    }
                }

            }
            // Pause between passes: the setting's task delay once stocking is enabled, otherwise
            // one second.
            if (Singleton<FtueManager>.Instance.Is_Show_StockAll)
            {
                yield return new WaitForSeconds(CustomerGenerationLogic.Instance.getSelectedSetting().getDelayBetweenTask());
            }
            else {
                yield return new WaitForSeconds(1);

            }
        }
    }

    /// <summary>
    /// Builds a customer straight from the given order, the same way the spawn loop does. It skips
    /// the budget and bucket checks, the generated-count increment and the collider change.
    /// </summary>
    public void generateVipCustomer(CustomerOrderDetails orderDetail) {

        CUSTOMER_TYPE type = orderDetail.customerType;
        GameObject obj = null;
        

        switch (type)
        {
            case CUSTOMER_TYPE.GIRL:
                obj = Instantiate(girl);
                break;
            case CUSTOMER_TYPE.GRANDMA:
                obj = Instantiate(grandma);
                break;
            case CUSTOMER_TYPE.UNCLE:
                obj = Instantiate(grandpa);
                break;
            case CUSTOMER_TYPE.KID:
                obj = Instantiate(kid);
                break;
            case CUSTOMER_TYPE.Vip:
                obj = Instantiate(vip);
                break;
            case CUSTOMER_TYPE.GUY:
                obj = Instantiate(guy);
                break;
            case CUSTOMER_TYPE.NEW_GUY:
                obj = Instantiate(newGuy);
                break;
            case CUSTOMER_TYPE.NEW_GIRL:
                obj = Instantiate(newGirl);
                break;
            case CUSTOMER_TYPE.NEW_KID:
                obj = Instantiate(newKid);
                break;
            default:
                obj = Instantiate(girl);
                break;
        }
        CustomerController customerController = obj.GetComponent<CustomerController>();
        
        CustomerDetails.CustomerAttributes customerAtrribute = CustomerGenerationDetails.Instance.customerDetails.GetCustomerDetails(type);
        customerController.ordersDetails = orderDetail.order;
        customerController.setItemIcon();
        customerController.Max_Xp_Reward = orderDetail.XP_RewardFor_Customer;
        customerController.Sub_Xp_Reward = customerController.Max_Xp_Reward / customerController.ordersDetails.Count;
        customerController.CustomerType = type;
        setCustomerAttributes(customerController, customerAtrribute);
        if (NumberOfCustomerGenerated >= CustomerGenerationLogic.maxCustomers)
        {
            customerController.TIME_FOR_CUSTOMER_THINKING = 0;
        }
        Customers.Add(customerController);
    }
    /// <summary>
    /// Logs each mall product's stock, split into organic and non-organic counts, then starts
    /// generation one frame later.
    /// </summary>
    public IEnumerator GenerateCustomerSequence()
    {
        for (int i = 0; i < Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall.Count; i++)
        {
            ProductInfo pro = Inventory.GetProduct((PRODUCT_IDS)Singleton<SupermallEngine>.Instance.ProductItemAvailableInMall[i]);
            Debug.Log("<color=green> inventoryCount" + pro.Id + " : " + pro.Name + " : " + pro.Qty + " nonorganic:" + pro.NonOrganic + " Organic" + pro.OrganicCount + "</color>");
        }

        yield return null;
        startGeneratingCustomers();
    }


    /// <summary>
    /// Hides the objective pop-up. If none of the three FTUE flags is set yet and the trolley is
    /// empty, it points an arrow at the object tagged "inventory". Setting the flag makes that help
    /// appear only once.
    /// </summary>
    public void startGeneratingCustomers()
    {
        {

            UIManager.HidePage(UI_PAGES_ID.Objctive_PopUp);
            if (!Singleton<FtueManager>.Instance.Is_BucketsHelpShown && !Singleton<FtueManager>.Instance.Is_Show_StockAll && !Singleton<FtueManager>.Instance.Is_Show_StockCartFromInventory&&Trolley.getInstance().CurrentItemsCount<=0)
            {
                Singleton<FtueManager>.Instance.Is_Show_StockCartFromInventory = true;
                GameObject inventory = GameObject.FindGameObjectWithTag("inventory");
                Singleton<FtueManager>.Instance.destroyAllArrowHelps();
                Singleton<FtueManager>.Instance.ShowArrowCloneHelp(inventory.transform, SupermallConstants.YourcartisemptyTapthestorageroomtorefillthecart, true,1.5f, 0, 0, true);

            }
        }
        // Started by string so StopGenrateCustomer can stop them by the same names.
        StartCoroutine("UpdateTaskCount");
        StartCoroutine("GenerateCusomer");

    }

    /// <summary>
    /// Spreads a positive sum over slot counts. When sum is at most slot, the first sum entries
    /// become 1, for example 2 over 4 gives [1,1,0,0]. Otherwise it deals 1 at a time round-robin,
    /// for example 7 over 3 gives [3,2,2].
    /// </summary>
    private int[] distribute(int sum, int slot)
    {
        int[] arr = new int[slot];
        if (sum <= slot)
        {
            int i = 0;
            do
            {
                arr[i] = 1;
                sum--;
                i++;
                if (i > arr.Length)
                {
                    i = 0;
                }
            } while (sum > 0);
            return arr;
        }
        int j = 0;
        do
        {
            arr[j]++;
            sum--;
            j++;
            if (j >= arr.Length)
            {
                j = 0;
            }
        } while (sum > 0);
        return arr;
    }

    /// <summary>
    /// Treats input as over the UI when UIManager reports active UI, or when an EventSystem raycast
    /// at the mouse finds two or more hits; a single hit does not count.
    /// </summary>
    bool IsPointerOverUIObject()
    {
        if (UIManager.isUIActive)
            return true;
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count >= 2;
    }
    /// <summary>
    /// Last tap's 2D raycast result.
    /// </summary>
    RaycastHit2D hit;
    /// <summary>
    /// Shelf being dragged while the button is held; it is cleared on release.
    /// </summary>
    ShelfView shelfObj;
    /// <summary>
    /// Shelf selected for editing. It persists across drags until EditModeOk succeeds or
    /// EditModeCancel runs, so only one shelf can be edited at a time.
    /// </summary>
    ShelfView shelfObjForEdit = null;
    /// <summary>
    /// Tile the shelf stood on before its first drag; EditModeCancel moves the shelf back here.
    /// </summary>
    Tile shelfObjOrignalPos = null;
    ShelfView shelfview;
    // Update is called once per frame
    void Update()
    {
        if (UIManager.isUIActive || Pause)
        {
            return;
        }
        if (CanPlay)
        {
            // Removed before stepping, so a customer queued for removal is never stepped again.
            customers.RemoveAll(x => customersToRemove.Contains(x));
            for (int i = 0; i < customers.Count; i++)
            {
                CustomerController controller = customers[i];
                if (controller.state == CustomerController.STATE.GO_FOR_ORDER)
                {
                    controller.GoForOrders();
                }
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 mousep = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
            // A zero direction and zero distance hits only colliders lying under the tapped point.
            hit = Physics2D.Raycast(mousep, Vector2.zero, 0f);
            if (hit)
            {
                shelfview = hit.transform.GetComponent<ShelfView>();
                Debug.Log("returning 0" + shelfview);
                switch (state)
                {
                    case STATE.ASSIGN_SHELF:
                        // Shelf assignment taps are ignored on day 1.
                        if (XP.CurrentDAY == 1) { return; }
                        if (IsPointerOverUIObject())
                        {
                            Debug.Log("returning 2" + LoadinShutter.Instance.isLoadingActive);
                            Debug.Log("returning 3" + IsPointerOverUIObject());
                            return;
                        }
                        if (shelfview)
                        {
                            // Locked shelves do not open the shelf panel.
                            Shelf shelf = Singleton<SupermallEngine>.Instance.Info.Shelves[shelfview.shelfID];
                            if (shelf.Locked)
                            {
                                break;
                            }
                            Singleton<SupermallEngine>.Instance.pointingFingure.SetActive(false);
                            UIManager.ShowPage(UI_PAGES_ID.SHELF);
                            SoundManager.Play(SOUND.ITEM_CLICK);

                            ShelfViewUI.Instance.SetData(shelfview, true);
                        }
                        break;
                    case STATE.EDIT_MODE:
                        if (LoadinShutter.Instance.isLoadingActive) { return; }
                        // The first tap on a shelf selects it and records its tile once. Later
                        // taps anywhere keep dragging the shelf already selected.
                        if (shelfview && shelfObjForEdit == null)
                        {
                            if (shelfObjOrignalPos == null)
                                shelfObjOrignalPos = shelfview.tile;

                            shelfObj = shelfview;
                            UIManager.Instance.editMode.SetActive(true);
                        }
                        else if (shelfObjForEdit)
                        {
                            shelfObj = shelfObjForEdit;
                        }
                        break;
                }
            }
        }
        if (Input.GetMouseButton(0) && shelfObj != null)
        {
            shelfObj.EditMode_Shadow.SetActive(true);
            // Lifts the shelf sprite slightly and shows its shadow while it is being dragged.
            shelfObj.EditMode_Shelf.transform.localPosition = new Vector3(0f, 0.127f, 0f);
            Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            v.z = 0;
            // Converts the pointer to grid coordinates, rounded to the nearest tile.
            int x = Mathf.RoundToInt(Grid.Instance.IsoToScreenPoints(v).x);
            int y = Mathf.RoundToInt(Grid.Instance.IsoToScreenPoints(v).y);
            try
            {
                // Tiles are looked up by their child name "[x,y]". Outside the grid, Find returns
                // null and GetComponent throws; the catch logs the error and the shelf stays put.
                Tile t = Grid.Instance.transform.Find("[" + x + "," + y + "]").GetComponent<Tile>();
                // The shelf moves only onto walkable tiles, snapping to that tile's position.
                if (t.node.Walkable)
                {
                    shelfObj.transform.position = (Vector2)Grid.Instance.ScreenToIsoPoints(x, y);
                    shelfObj.GetComponent<ShelfView>().ChangeShelfNode(t);
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (shelfObjForEdit == null)
            {
                // On release, the dragged shelf becomes the edit selection unless one is already
                // held.
                shelfObjForEdit = shelfObj;
            }
            shelfObj = null;
        }

        switch (state)
        {
            case STATE.STATE_FILL_ALL_SHELVES:
                break;
            case STATE.STATE_PLAY:
                break;
            case STATE.STATE_PAUSE:
                break;
            case STATE.STATE_BUY:
                break;
            case STATE.STATE_UPGRADE:
                break;
        }
    }
    /// <summary>
    /// True if any customer is waiting in the billing queue or has finished billing.
    /// </summary>
    public bool isCustomerAvailableForBilling()
    {
        bool bAvailable = false;

        for (int i = 0; i < customers.Count; i++)
        {
            CustomerController controller = customers[i];
            if (controller.state == CustomerController.STATE.WAITING_IN_BILLING_QUEUE || controller.state == CustomerController.STATE.BILLING_DONE)
            {
                bAvailable = true;
                break;
            }
        }

        return bAvailable;
    }
    /// <summary>
    /// True at the very start, with no customers and none served, or while any customer still has
    /// orders left.
    /// </summary>
    public bool isCustomerAvailableForOrder()
    {
        bool bAvailable = false;
        if (customers.Count == 0 && NumberOfCustomerServed==0) {
            return true;
        }
        for (int i = 0; i < customers.Count; i++)
        {
            CustomerController controller = customers[i];
            if (controller.ordersDetails.Count > 0)
            {
                bAvailable = true;
                break;
            }
        }
        return bAvailable;
    }

  

    /// <summary>
    /// Node ids of every shelf currently showing the product; empty when none does.
    /// </summary>
    public List<int[]> getNodeIdForProduct(int productID)
    {
        List<int[]> nodeIdList = new List<int[]>();

        for (int i = 0; i < Singleton<SupermallEngine>.Instance.Info.Shelves.Count; i++)
        {
            Shelf shelf = Singleton<SupermallEngine>.Instance.Info.Shelves[i];
            if (shelf.CurrentItemId == productID)
            {
                nodeIdList.Add(shelf.NodeID);
            }
        }

        return nodeIdList;
    }

    public List<ANode> getNodeForProduct(int productID)
    {
        List<ANode> nodeList = new List<ANode>();

        for (int i = 0; i < Singleton<SupermallEngine>.Instance.Info.Shelves.Count; i++)
        {
            Shelf shelf = Singleton<SupermallEngine>.Instance.Info.Shelves[i];
            if (shelf.CurrentItemId == productID)
            {
                nodeList.Add(shelf.ShelfView.tile.node);
            }
        }

        return nodeList;
    }

    /// <summary>
    /// Starting at -1 lets a matching empty shelf still be chosen. The strict comparison keeps the
    /// first shelf on ties, so counts 2, 5, 5 pick the second shelf. Returns null when no shelf
    /// holds the product.
    /// </summary>
    public static int[] getNodeIdForProductWithHighestQuantity(int productID)
    {
        int currentCount = -1;
        int[] retVal = new int[2];
        for (int i = 0; i < Singleton<SupermallEngine>.Instance.Info.Shelves.Count; i++)
        {
            Shelf shelf = Singleton<SupermallEngine>.Instance.Info.Shelves[i];
            if (shelf.CurrentItemId == productID)
            {
                if (currentCount<shelf.CurrentItemsCount) {
                    currentCount = shelf.CurrentItemsCount;
                    retVal = shelf.NodeID;
                }
            }
        }
        if (currentCount == -1)
        {
            return null;
        }
        return retVal;
    }

    public int GetShelfCapacity(Shelf _shelf)
    {
        // Upgrade ids are offset by one for the capacity table, so upgrade 0 reads level 1.
        return SupermallDesigner.getShelfCapacityPerUpgrade(_shelf.CurrentUpgradeId+1);
    }

    /// <summary>
    /// Confirms a moved shelf only after path checks and does nothing if its tile's node is not a
    /// shelf place. On the ground floor, the path from the floor's reachability node to the first
    /// listed node must exist first; checkInvReachability then continues. On the first floor, the
    /// shelf checks start at once. An empty OtherNodecanSet means no check is still collecting
    /// results.
    /// </summary>
    public void EditModeOk()
    {
        if (shelfObjForEdit.tile.node.placeShelf == ANode.PLACE_SHELF.NONE) { return; }
        if (shelfObjForEdit != null && (int)shelfObjForEdit.tile.node.floor == 0)
        {
            var target = Grid.GetNode(SupermallConstants.NODE_IDS[0]).position;
            PathRequestManager.RequestPath(Grid.GetNodeFromId(SupermallConstants.NODE_REACHABILITY_GROUND_FLOOR).position, target, checkInvReachability);
        }
        else if (shelfObjForEdit != null && OtherNodecanSet.Count == 0)
        {
            shelfCountInFloor = 0;
            List<ANode> neighbours = Grid.Instance.GetNeighbours(shelfObjForEdit.tile.node);

            for (int i1 = 0; i1 < Info.shelves.Count; i1++)
            {
                neighbours = (Grid.Instance.GetNeighbours(Info.shelves[i1].ShelfView.tile.node));
                List<Vector3> targetNodes = new List<Vector3>();

                for (int i = 0; i < neighbours.Count; i++)
                {
                    ANode node = neighbours[i];
                    targetNodes.Add(node.position);
                }
                // Only shelves on the edited shelf's floor are checked. Each one adds one expected
                // callback, and its path may end at any of its neighbour tiles.
                if ((int)shelfObjForEdit.tile.node.floor == 0 && (int)Info.shelves[i1].ShelfView.tile.node.floor == 0)
                {
                    shelfCountInFloor++;
                    PathRequestManager.RequestNodeFromTargets(Grid.GetNodeFromId(SupermallConstants.NODE_REACHABILITY_GROUND_FLOOR).position, targetNodes.ToArray(), Info.shelves[i1], CheckReachability);
                }
                else if (shelfObjForEdit.tile.node.floor == ANode.Floor.FIRST_FLOOR && Info.shelves[i1].ShelfView.tile.node.floor == ANode.Floor.FIRST_FLOOR)
                {
                    shelfCountInFloor++;
                    PathRequestManager.RequestNodeFromTargets(Grid.GetNodeFromId(SupermallConstants.NODE_REACHABILITY_FIRST_FLOOR).position, targetNodes.ToArray(), Info.shelves[i1], CheckReachability);
                }
            }
        }
    }
    /// <summary>
    /// Path callback for the ground-floor check. If the target is unreachable nothing happens, so
    /// the shelf stays selected and the edit UI stays open. If it is reachable, the same per-shelf
    /// checks as in EditModeOk are started.
    /// </summary>
    void checkInvReachability(ANode start, ANode End, List<ANode> way, bool reachable)
    {
        if (reachable && shelfObjForEdit != null && OtherNodecanSet.Count == 0)
        {
            shelfCountInFloor = 0;
            List<ANode> neighbours = Grid.Instance.GetNeighbours(shelfObjForEdit.tile.node);
            for (int i1 = 0; i1 < Info.shelves.Count; i1++)
            {
                neighbours = (Grid.Instance.GetNeighbours(Info.shelves[i1].ShelfView.tile.node));
                List<Vector3> targetNodes = new List<Vector3>();

                for (int i = 0; i < neighbours.Count; i++)
                {
                    ANode node = neighbours[i];
                    targetNodes.Add(node.position);
                }
                if ((int)shelfObjForEdit.tile.node.floor == 0 && (int)Info.shelves[i1].ShelfView.tile.node.floor == 0)
                {
                    shelfCountInFloor++;
                    PathRequestManager.RequestNodeFromTargets(Grid.GetNodeFromId(SupermallConstants.NODE_REACHABILITY_GROUND_FLOOR).position, targetNodes.ToArray(), Info.shelves[i1], CheckReachability);
                }
                else if (shelfObjForEdit.tile.node.floor == ANode.Floor.FIRST_FLOOR && Info.shelves[i1].ShelfView.tile.node.floor == ANode.Floor.FIRST_FLOOR)
                {
                    shelfCountInFloor++;
                    PathRequestManager.RequestNodeFromTargets(Grid.GetNodeFromId(SupermallConstants.NODE_REACHABILITY_FIRST_FLOOR).position, targetNodes.ToArray(), Info.shelves[i1], CheckReachability);
                }
            }
        }
    }
    /// <summary>
    /// Number of shelf reachability results expected for the current confirmation.
    /// </summary>
    private int shelfCountInFloor = 0;
    /// <summary>
    /// Results collected so far for the current confirmation.
    /// </summary>
    List<bool> OtherNodecanSet = new List<bool>();
    /// <summary>
    /// Collects one result per callback. When the expected count is reached, the move is committed
    /// only if every shelf was reachable: the shelf is lowered and unshadowed, the selections are
    /// cleared and the edit UI is hidden. For example, with 3 ground-floor shelves and a false
    /// second result, nothing is committed. The list is cleared either way so OK can be pressed
    /// again.
    /// </summary>
    void CheckReachability(ANode start, ANode End, ANode shelf, List<ANode> way, bool reachable)
    {
        OtherNodecanSet.Add(reachable);
        Debug.Log(OtherNodecanSet.Count + "==" + shelfCountInFloor);
        if (OtherNodecanSet.Count == shelfCountInFloor)
        {
            Debug.Log(!OtherNodecanSet.Contains(false));
            if (!OtherNodecanSet.Contains(false))
            {
                shelfObjForEdit.EditMode_Shadow.SetActive(false);
                shelfObjForEdit.EditMode_Shelf.transform.localPosition = Vector3.zero;
                shelfObjForEdit = null;
                shelfObjOrignalPos = null;
                shelfObj = null;
                UIManager.Instance.editMode.SetActive(false);
            }
            OtherNodecanSet.Clear();
        }
    }
    /// <summary>
    /// Puts the selected shelf back on the tile recorded at its first tap, both visually and in its
    /// node, and then clears the edit state.
    /// </summary>
    public void EditModeCancel()
    {
        shelfObjForEdit.EditMode_Shadow.SetActive(false);
        shelfObjForEdit.EditMode_Shelf.transform.localPosition = Vector3.zero;
        shelfObjForEdit.transform.position = (Vector2)Grid.Instance.ScreenToIsoPoints(shelfObjOrignalPos.x, shelfObjOrignalPos.y);
        shelfObjForEdit.GetComponent<ShelfView>().ChangeShelfNode(shelfObjOrignalPos);
        shelfObj = null;
        shelfObjOrignalPos = null;
        shelfObjForEdit = null;
        UIManager.Instance.editMode.SetActive(false);
    }

    /// <summary>
    /// Keeps each product id once, in first-seen order.
    /// </summary>
    public List<int> GetAssignProductsDistinct()
    {
        List<int> productDistinct = new List<int>();

        for (int i = 0; i < ProductItemAvailableInMall.Count; i++)
        {
            if (!productDistinct.Contains(ProductItemAvailableInMall[i]))
            {
                productDistinct.Add(ProductItemAvailableInMall[i]);
            }
        }

        return productDistinct;
    }
    void LateUpdate()
    {
        if (state == STATE.STATE_PLAY)
        {
            if (Game.GameData.isDebugOn) { 
            if (Items_Sold != null && GameEngine.xpDetails != null)
            {
                Items_Sold.text = "Mode :" + CustomerGenerationLogic.Instance.getSelectedSetting().Mode;

            }
            if (txtTotalRequest != null)
            {
                txtTotalRequest.text = "maxTasks : " + MAX_TASK_ON_SCREEN;
            }
            }
        }
    }

    private void FixedUpdate()
    {
        // Advances the job controller on every physics step.
        JobController.getInstance().update();
    }

    private bool isFirstTime = true;

    /// <summary>
    /// Customers heading to or doing thinking.
    /// </summary>
    public List<CustomerController> getListOfFreeCusomers()
    {
        List<CustomerController> listOfCustomerController = new List<CustomerController>();

        for (int i = 0; i < customers.Count; i++)
        {
            CustomerController controller = customers[i];
            if (controller.state == CustomerController.STATE.GO_FOR_THINKING || controller.state == CustomerController.STATE.THINKING) { listOfCustomerController.Add(controller); }
        }

        return listOfCustomerController;
    }

    /// <summary>
    /// Every customer except those going to billing, heading to thinking or thinking.
    /// </summary>
    public List<CustomerController> getListOfCustomersDoingTask()
    {
        List<CustomerController> listOfCustomerController = new List<CustomerController>();

        for (int i = 0; i < customers.Count; i++)
        {
            CustomerController controller = customers[i];
            if (controller.state != CustomerController.STATE.GO_FOR_BILLING && controller.state != CustomerController.STATE.GO_FOR_THINKING && controller.state != CustomerController.STATE.THINKING) { listOfCustomerController.Add(controller); }
        }

        return listOfCustomerController;
    }

    /// <summary>
    /// Customers waiting for a bucket or with one available; GenerateCusomer compares this count
    /// with the free buckets.
    /// </summary>
    public List<CustomerController> getListOfCustomersWaitingForQue()
    {
        List<CustomerController> listOfCustomerController = new List<CustomerController>();

        for (int i = 0; i < customers.Count; i++)
        {
            CustomerController controller = customers[i];
            if (controller.state == CustomerController.STATE.WAITING_FOR_BUCKET || controller.state == CustomerController.STATE.BUCKET_AVAILABLE) { listOfCustomerController.Add(controller); }
        }

        return listOfCustomerController;
    }
    public void AssignTargetNodeToAllShelf()
    {
        StartCoroutine(AssignTargetNodeToShelf());
    }
    /// <summary>
    /// Handshake with PathReachable: inProcess marks a pending request, and value is 0 while
    /// waiting, 1 if the path is reachable and unclaimed, or 2 if it is unreachable or already
    /// another shelf's target.
    /// </summary>
    private bool inProcess;
    private int value;
    /// <summary>
    /// Handles shelves one after another so that targets claimed earlier are seen by later checks.
    /// For each shelf it clears the old target and tries the neighbours in priority order, one path
    /// request at a time, polling once per frame. When all shelves are done it notifies UiTest.
    /// </summary>
    IEnumerator AssignTargetNodeToShelf()
    {
        for (int i = 0; i < Singleton<SupermallEngine>.Instance.Info.Shelves.Count; i++)
        {
            ANode n = Singleton<SupermallEngine>.Instance.Info.Shelves[i].ShelfView.tile.node;
            List<ANode> target = Grid.GetNeighboursByPriority(n);
            Shelf shelf = Singleton<SupermallEngine>.Instance.Info.Shelves[i];
            shelf.TargetNode = null;
            ShelfView assignShelfNode = shelf.ShelfView;
            inProcess = false; value = 0;
            int j = 0;
            while (j < target.Count)
            {
                if (!inProcess)
                {
                    inProcess = true;
                    if (assignShelfNode.tile.node.floor == ANode.Floor.FIRST_FLOOR)
                    {
                        PathRequestManager.RequestPath(Grid.GetNodeFromId(SupermallConstants.NODE_REACHABILITY_FIRST_FLOOR).position, target[j].position, PathReachable);
                    }
                    else if ((int)assignShelfNode.tile.node.floor == 0)
                    {
                        PathRequestManager.RequestPath(Grid.GetNodeFromId(SupermallConstants.NODE_REACHABILITY_GROUND_FLOOR).position, target[j].position, PathReachable);
                    }
                }
                else
                {
                    // The first reachable, unclaimed neighbour becomes this shelf's target, and
                    // the loop moves to the next shelf.
                    if (value == 1)
                    {
                        assignShelfNode.SetTargetShelf(target[j]);
                        inProcess = false;
                        break;
                    }
                    else if (value == 2)
                    {
                        inProcess = false;
                        value = 0;
                        // If even the last candidate fails, it is assigned anyway, so every shelf
                        // with neighbours ends up with a target. For example, when two shelves
                        // share neighbour N and the first has claimed it, the second moves on to
                        // another neighbour.
                        if (j == target.Count - 1 && shelf.TargetNode == null)
                        {
                            assignShelfNode.SetTargetShelf(target[j]);
                            Debug.Log("shelf assigned null " + shelf.ShelfID);
                        }
                        j++;
                        
                    }
                }
                yield return null;
            }
        }
        Singleton<UiTest>.Instance.AssignedProductFinish();
    }
    /// <summary>
    /// Path callback for the target search. A reachable end node still gives 2 when any shelf's
    /// TargetNode already equals that node's id.
    /// </summary>
    private void PathReachable(ANode start, ANode End, List<ANode> way, bool reachable)
    {
        if (reachable)
        {
            value = 1;
            for (int i = 0; i < Singleton<SupermallEngine>.Instance.Info.Shelves.Count; i++)
            {
                if (Singleton<SupermallEngine>.Instance.Info.Shelves[i].TargetNode != null && Singleton<SupermallEngine>.Instance.Info.Shelves[i].TargetNode.Equals(End.Id))
                {
                    value = 2;
                    break;
                }
            }
        }
        else
        {
            value = 2;
        }
    }
}

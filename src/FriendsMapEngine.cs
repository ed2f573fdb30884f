/*
 * Builds and runs the map view of a selected friend's mall: it places default and saved factories,
 * the cart and the truck, and keeps a capped crowd of walking customers moving. Start queues the
 * friend-related HTTP requests and map sounds, then starts the Load coroutine and two customer
 * coroutines, and sets a repeating timer that shows one waiting customer's product bubble. Load
 * fills MapItemsOnMap, which LateUpdate walks every frame to drive each placed view. The customer
 * coroutines share maxCustomers and listofMapCustomers; the cap coroutine is started first so the
 * cap is set before spawning begins.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;


/// <summary>
/// Scene-level controller for a friend's map; the last instance to run Awake is exposed through
/// Instance.
/// </summary>
public class FriendsMapEngine : MonoBehaviour {


    #region VARS
    public Animator dealSellerAnimator;
    public GameObject giftBoxObject;
    public Animator giftBoxAnimation;
    public UIEffectHandler uiEffect;

    /// <summary>
    /// Bit mask with only the buy layer's bit set, built in onStartCoroutine by shifting 1 left by
    /// that layer's index.
    /// </summary>
    LayerMask buyLayer;

    public const float CustomerGenerationDelay = 5.0f;
    /// <summary>
    /// Period, in seconds, between recomputations of maxCustomers by the cap coroutine.
    /// </summary>
    public const float CustomerGenerationDelayLong = 300.0f;

    /// <summary>
    /// Prefab table searched by GetFactoryObject; entry 0 is the fallback when no entry matches.
    /// </summary>
    public MapEngine.FactoryObj[] Factories;

    //separate prefeb for boy/girl and male/female
    public GameObject grandMaPrefeb;
    public GameObject grandPaPrefeb;

    public GameObject girlPrefeb;
    public GameObject boyPrefeb;
    public GameObject kidPrefeb;

    public GameObject boyNewPrefeb;
    public GameObject girlNewPrefeb;
    public GameObject kidNewPrefeb;

    static FriendsMapEngine instance;
    /// <summary>
    /// Outer key is the item or factory type id. Inner key is the item's UniqueId for saved items,
    /// or the factory type name for default factories, so each default type holds at most one view.
    /// </summary>
    Dictionary<int, Dictionary<string, MapItemView>> mapItemsOnMap = new Dictionary<int, Dictionary<string, MapItemView>>();
    public Dictionary<int, Dictionary<string, MapItemView>> MapItemsOnMap { get { return mapItemsOnMap; } }

    /// <summary>
    /// Customers currently on the map; spawning adds to it, and removeCustomer and
    /// removeAllCustomers shrink it.
    /// </summary>
    List<MapCustomer> listofMapCustomers = new List<MapCustomer>();

    public Animator supermallAnimator;

    private void Awake()
    {
        instance = this;
    }

    public static FriendsMapEngine Instance { get { return instance; } }
    MapTransport cart;
    MapTransport truck;

    public GameObject cartObj;
    public GameObject truckObj;


    //Default items (For first 1 level) 
    public MapItemView[] DefaultFactory;


    /// <summary>
    /// Customer cap, recomputed every CustomerGenerationDelayLong seconds as the smaller of 5 and
    /// the count of unlocked customer types.
    /// </summary>
    int maxCustomers;
    /// <summary>
    /// Flips after each customer that gets a path, so successive customers enter from opposite ends
    /// of their path.
    /// </summary>
    bool isReverse;

    #endregion

    #region UNITY BASE METHODS

    void Start()
    {

        StartCoroutine(onStartCoroutine());

    }

    /// <summary>
    /// Runs the startup sequence once. Each StartCoroutine call runs its coroutine up to its first
    /// yield before returning, so the order of calls here sets which work happens first.
    /// </summary>
    IEnumerator onStartCoroutine()
    {
        // Friend requests are fetched only when none has been sent yet. Likes are fetched every
        // time, and like status only when the friend is not already liked.
        if(!PlayerProfile.SelectedFriend.IsFriendRequestSent)
        {
            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_CUSTOM_FRIENDS_FOR_USER, null, null, null);
        }
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_LIKES, null, null, null);
        if (!PlayerProfile.SelectedFriend.IsLiked)
        {
            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.LIKE_USER_STATUS, null, null, null);
        }

        // Background and bird sounds restart only in the map scene and only when the map music is
        // not already playing, so reentering the scene does not stop and restart it.
        if ((Util.getCurrentSceneName() == SupermallConstants.MAP_SCENE_NAME) && !(SoundManager.isplaying(SOUND.MAP_BG)))
        {
            SoundManager.StopAllSound();
            SoundManager.Play(SOUND.MAP_BG);
            SoundManager.Play(SOUND.BIRD);
        }
        buyLayer = 1 << LayerMask.NameToLayer(SupermallConstants.LAYER_BUY_FOR);
        StartCoroutine("Load");

        // Started before the spawn coroutine so that maxCustomers is computed before the spawn
        // loop first compares against it.
        StartCoroutine(startMapCustomerGeerationUnitTimerForMaxCustomer());
        StartCoroutine(startMapCustomerGeerationUnit());
        // After a 10 second delay, every 6 seconds, hides all product bubbles and shows one.
        InvokeRepeating("startMApCustomerUIHandler", 10.0f, 6.0f);

        yield return null;
    }

    #endregion



    /// <summary>
    /// Registers DefaultFactory[index] under its factory type id, keyed by the type's name, and
    /// sets its animator to the open mode. A second call for the same type leaves the first
    /// registered view in place.
    /// </summary>
    void addDefaultItem(int index)
    {

        Dictionary<string, MapItemView> tempFactory = new Dictionary<string, MapItemView>();
        // TryGetValue overwrites tempFactory through its out parameter, so the dictionary built on
        // the line above is never used on this path.
        bool hasFactory = MapItemsOnMap.TryGetValue((int)DefaultFactory[index].FactoryType, out tempFactory);
        if (hasFactory == true)
        {
            if (tempFactory.ContainsKey(DefaultFactory[index].FactoryType.ToString()) == false)
                tempFactory.Add(DefaultFactory[index].FactoryType.ToString(), DefaultFactory[index]);
        }
        else
        {
            tempFactory = new Dictionary<string, MapItemView>();
            tempFactory.Add(DefaultFactory[index].FactoryType.ToString(), DefaultFactory[index]);
            MapItemsOnMap.Add((int)DefaultFactory[index].FactoryType, tempFactory);
        }
        if (DefaultFactory[index].FactoryModeAnim)
        {
            DefaultFactory[index].FactoryModeAnim.SetInteger(SupermallConstants.FactoryMode, (int)(FACTORY_MODE.FACTORY_MODE_OPEN));
        }


    }
    public FriendsMapInfo Map { get { return FriendsMapInfo.Instance; } }



    /// <summary>
    /// Opens and registers the default factories, sets the mall repair animation, then instantiates
    /// every saved item, the cart and the truck before telling the friends UI to show the shop.
    /// </summary>
    IEnumerator Load()
    {
        for (int i = 0; i < DefaultFactory.Length; i++)
        {
            if (DefaultFactory[i].FactoryModeAnim != null)
            {
                DefaultFactory[i].FactoryModeAnim.SetInteger(SupermallConstants.FactoryMode, (int)(FACTORY_MODE.FACTORY_MODE_OPEN));
            }
            if (DefaultFactory[i])
            {
                addDefaultItem(i);
            }
            // The SoundManager keeps a list of factory types; a type's animal sound starts only
            // the first time that type is added.
            if (Singleton<SoundManager>.Instance.Factory.Contains(DefaultFactory[i].FactoryType) == false)
            {
                Singleton<SoundManager>.Instance.Factory.Add(DefaultFactory[i].FactoryType);
                SoundManager.AnimalSound(DefaultFactory[i].FactoryType);
            }



        }




        {

            // Upgrade index 0 plays REPAIR_3, and shows the idle gift box once the friend's XP
            // reaches the unlock threshold. Index 1 plays REPAIR_2. Any other index leaves the
            // mall animator untouched.
            if(FriendsMapInfo.friendsSupermallUPgradeIndex==0)
            {
                supermallAnimator.SetInteger(SupermallConstants.REPAIR, (int)START_REPAIR_MODE.REPAIR_3);
                if (FriendsMapInfo.currentXp >= MallUpgrader.XP_LEVEL_TO_ULCOK)
                {
                    giftBoxObject.SetActive(true);
                    giftBoxAnimation.SetBool(SupermallConstants.IsBlue, false);
                    giftBoxAnimation.SetInteger(SupermallConstants.State, (int)BoxMovementOnMallLevelUp.GIFTBOX_STATE_IDEL);
                }
            }
            else if(FriendsMapInfo.friendsSupermallUPgradeIndex == 1)
            {
                supermallAnimator.SetInteger(SupermallConstants.REPAIR, (int)START_REPAIR_MODE.REPAIR_2);
            }

        }

        StartCoroutine(BirdsGenerator.Instance.CustomStart());


        // A brief wait, so the item instantiation loop starts on a later frame than the setup
        // above.
        yield return new WaitForSeconds(0.01f);

        int count = 0;
        // Each saved item gets a fresh view cloned from its prefab. The four branches differ in
        // prefab choice (decoratives also use DecorativeID), in flip handling and in step order.
        // Each registers the view in MapItemsOnMap under ItemId and UniqueId.
        foreach (MapItem item in Map.ItemsOnMap)
        {
            count++;

            if (item.ItemId == (int)FACTORY_TYPE.PRODUCT_ORDERING_FACTORY)
            {
                MapItemView handler = GameObject.Instantiate(GetFactoryObject((FACTORY_TYPE)item.ItemId).gameObject).GetComponent<MapItemView>();
                handler.transform.SetParent(transform);
                handler.transform.localScale = Vector3.one;
                // The prefab's size defines the item's footprint: x becomes the row count and y
                // the column count.
                item.getTotalRows = (int)handler.size.x;
                item.getTotalCols = (int)handler.size.y;
                handler.Item = item;
                // Layer 0 is Unity's Default layer, so the clone does not keep the layer its
                // prefab had.
                handler.gameObject.layer = 0;
                if (handler.Layer != null)
                {
                    Vector3 setLayerOnNormalTile = Vector3.zero;
                    // The sorting value comes from the tile index at the item's row and column,
                    // together with its row count rounded to an integer.
                    setLayerOnNormalTile.y = Util.getLayerValue(MapInfo.tileIndex[item.MapItemPositionRow, item.MapItemPositionCol], Mathf.RoundToInt(item.getTotalRows));
                    handler.Layer.SetLayerForNormal(setLayerOnNormalTile);
                }

                handler.name = ((FACTORY_TYPE)(item.ItemId)).ToString();
                handler.Set();
                handler.ChangeConstructionAnim();

                Dictionary<string, MapItemView> tempFactory = new Dictionary<string, MapItemView>();
                bool hasFactory = MapItemsOnMap.TryGetValue(handler.Item.ItemId, out tempFactory);
                if (hasFactory == true)
                {
                    if (tempFactory.ContainsKey(handler.Item.UniqueId) == false)
                        tempFactory.Add(handler.Item.UniqueId, handler);
                }
                else
                {
                    tempFactory = new Dictionary<string, MapItemView>();
                    tempFactory.Add(handler.Item.UniqueId, handler);
                    MapItemsOnMap.Add(handler.Item.ItemId, tempFactory);
                }
                if (handler.FactoryModeAnim != null)
                {
                    handler.FactoryModeAnim.SetInteger(SupermallConstants.FactoryMode, (int)(FACTORY_MODE.FACTORY_MODE_OPEN));
                }
            }
            else if (item.ItemId == (int)FACTORY_TYPE.FLOWER_FACTORY)
            {
                MapItemView handler = GameObject.Instantiate(GetFactoryObject((FACTORY_TYPE)item.ItemId).gameObject).GetComponent<MapItemView>();
                handler.transform.SetParent(transform);
                handler.transform.localScale = Vector3.one;
                handler.gameObject.layer = 0;
                if (handler.Layer != null)
                {
                    Vector3 setLayerOnNormalTile = Vector3.zero;
                    setLayerOnNormalTile.y = Util.getLayerValue(MapInfo.tileIndex[item.MapItemPositionRow, item.MapItemPositionCol], Mathf.RoundToInt(item.getTotalRows));
                    handler.Layer.SetLayerForNormal(setLayerOnNormalTile);
                }
                item.getTotalRows = (int)handler.size.x;
                item.getTotalCols = (int)handler.size.y;
                handler.Item = item;

                handler.name = ((FACTORY_TYPE)(item.ItemId)).ToString();
                handler.FactoryModeAnim.SetInteger(SupermallConstants.FactoryMode, (int)(FACTORY_MODE.FACTORY_MODE_OPEN));
                handler.Set();
                handler.ChangeConstructionAnim();

                Dictionary<string, MapItemView> tempFactory = new Dictionary<string, MapItemView>();
                bool hasFactory = MapItemsOnMap.TryGetValue(handler.Item.ItemId, out tempFactory);
                if (hasFactory == true)
                {
                    if (tempFactory.ContainsKey(handler.Item.UniqueId) == false)
                        tempFactory.Add(handler.Item.UniqueId, handler);
                }
                else
                {
                    tempFactory = new Dictionary<string, MapItemView>();
                    tempFactory.Add(handler.Item.UniqueId, handler);
                    MapItemsOnMap.Add(handler.Item.ItemId, tempFactory);
                }
            }
            else if (item.ItemId == (int)FACTORY_TYPE.DECORATIVE)
            {
                // DecorativeID selects the decorative variant; without it, GetFactoryObject would
                // only match entries whose decorativeType is NONE.
                MapItemView handler = GameObject.Instantiate(GetFactoryObject((FACTORY_TYPE)item.ItemId, item.DecorativeID).gameObject).GetComponent<MapItemView>();
                handler.transform.SetParent(transform);
                handler.transform.localScale = Vector3.one;
                item.getTotalRows = (int)handler.size.x;
                item.getTotalCols = (int)handler.size.y;
                handler.Item = item;
                if (handler.flipAnimation != null)
                {
                    // FlipAnimID is passed straight to the animator, so saved orientation is
                    // restored as an animator state.
                    handler.flipAnimation.SetInteger(SupermallConstants.Flip, item.FlipAnimID);
                }
                if (handler.Layer != null)
                {
                    Vector3 setLayerOnNormalTile = Vector3.zero;
                    setLayerOnNormalTile.y = Util.getLayerValue(MapInfo.tileIndex[item.MapItemPositionRow, item.MapItemPositionCol], Mathf.RoundToInt(item.getTotalRows));
                    handler.Layer.SetLayerForNormal(setLayerOnNormalTile);
                }
                handler.name = ((FACTORY_TYPE)(item.ItemId)).ToString();
                handler.Set();
                handler.ChangeConstructionAnim();
                handler.FactoryModeAnim.SetInteger(SupermallConstants.FactoryMode, (int)(FACTORY_MODE.FACTORY_MODE_OPEN));
                Dictionary<string, MapItemView> tempFactory = new Dictionary<string, MapItemView>();
                bool hasFactory = MapItemsOnMap.TryGetValue(handler.Item.ItemId, out tempFactory);
                if (hasFactory == true)
                {
                    if (tempFactory.ContainsKey(handler.Item.UniqueId) == false)
                        tempFactory.Add(handler.Item.UniqueId, handler);
                }
                else
                {
                    tempFactory = new Dictionary<string, MapItemView>();
                    tempFactory.Add(handler.Item.UniqueId, handler);
                    MapItemsOnMap.Add(handler.Item.ItemId, tempFactory);
                }
            }
            else
            {
                MapItemView handler = GameObject.Instantiate(GetFactoryObject((FACTORY_TYPE)item.ItemId).gameObject).GetComponent<MapItemView>();
                handler.transform.SetParent(transform);
                handler.transform.localScale = Vector3.one;
                item.getTotalRows = (int)handler.size.x;
                item.getTotalCols = (int)handler.size.y;
                handler.Item = item;
                handler.gameObject.layer = 0;
                if (handler.Layer != null)
                {
                    Vector3 setLayerOnNormalTile = Vector3.zero;
                    setLayerOnNormalTile.y = Util.getLayerValue(MapInfo.tileIndex[item.MapItemPositionRow, item.MapItemPositionCol], Mathf.RoundToInt(item.getTotalRows));
                    handler.Layer.SetLayerForNormal(setLayerOnNormalTile);
                }

                handler.name = ((FACTORY_TYPE)(item.ItemId)).ToString();
                handler.Set();
                handler.ChangeConstructionAnim();

                Dictionary<string, MapItemView> tempFactory = new Dictionary<string, MapItemView>();
                bool hasFactory = MapItemsOnMap.TryGetValue(handler.Item.ItemId, out tempFactory);
                if (hasFactory == true)
                {
                    if (tempFactory.ContainsKey(handler.Item.UniqueId) == false)
                        tempFactory.Add(handler.Item.UniqueId, handler);
                }
                else
                {
                    tempFactory = new Dictionary<string, MapItemView>();
                    tempFactory.Add(handler.Item.UniqueId, handler);
                    MapItemsOnMap.Add(handler.Item.ItemId, tempFactory);
                }
                handler.FactoryModeAnim.SetInteger(SupermallConstants.FactoryMode, (int)(FACTORY_MODE.FACTORY_MODE_OPEN));
            }
            // Pausing between items spreads the instantiation over several frames instead of
            // building the whole map in one frame.
            yield return new WaitForSeconds(0.005f);
        }

        if (FriendsMapInfo.Instance.currentDeal != null)
        {
            // The deal seller stays visible only when the friend has a current deal.
            dealSellerAnimator.SetBool(SupermallConstants.disApear, false);
        }
        NameBoardHandler.EnableNameUI();

        // A null Cart means no saved cart state. New details are created in WAITING_FOR_ORDER at
        // the cart's buy node on the truck path and stored back into FriendsMapInfo, so later
        // loads take the else branch.
        if (FriendsMapInfo.Instance.Cart == null)
        {
            Graphs pathForTruck = PathManager.Instance.GetPathForPathID(PATH_ID.TRUCK_PATH);
            Node buyNodeForCart = pathForTruck.getNodeWithID(pathForTruck.getBuyNodeForTransport(TRANSPOPRT_TYPE.CART));
            FriendsMapInfo.Instance.Cart = new MapTransportDetails(TRANSPOPRT_STATE.WAITING_FOR_ORDER, PATH_ID.TRUCK_PATH, buyNodeForCart.id,
                TRANSPOPRT_TYPE.CART, true);
            GameObject obj = GameObject.Instantiate(cartObj);
            obj.transform.SetParent(transform);
            obj.transform.localScale = new Vector3(0.6F, 0.6F, 0.6F);
            cart = obj.GetComponent<MapTransport>();
            // Position is set on the new details before CustomStart. The else branch relies on the
            // position already stored in the saved details.
            cart.MapTransoportDetails.CurrentPosition = buyNodeForCart.transform.position;
            obj.GetComponent<MapTransport>().CustomStart(FriendsMapInfo.Instance.Cart);
            // The cowboy on the first default factory shows only while the cart carries no reward.
            // This makes DefaultFactory non-empty a requirement.
            if(cart.MapTransoportDetails.Reward ==null)
            {
                DefaultFactory[0].EnableCowboyObject(true);
            }
            else
            {
                DefaultFactory[0].EnableCowboyObject(false);
            }
        }
        else
        {
            GameObject obj = GameObject.Instantiate(cartObj);
            obj.transform.SetParent(transform);
            obj.transform.localScale = new Vector3(0.6F, 0.6F, 0.6F);
            cart = obj.GetComponent<MapTransport>();
            obj.GetComponent<MapTransport>().CustomStart(FriendsMapInfo.Instance.Cart);
            if (cart.MapTransoportDetails.Reward == null)
            {
                DefaultFactory[0].EnableCowboyObject(true);
            }
            else
            {
                DefaultFactory[0].EnableCowboyObject(false);
            }
        }

        // Same pattern as the cart, using the truck's own buy node on the same truck path.
        if (FriendsMapInfo.Instance.Truck == null)
        {
            Graphs pathForTruck = PathManager.Instance.GetPathForPathID(PATH_ID.TRUCK_PATH);
            Node buyNodeForCart = pathForTruck.getNodeWithID(pathForTruck.getBuyNodeForTransport(TRANSPOPRT_TYPE.TRUCK));
            FriendsMapInfo.Instance.Truck = new MapTransportDetails(TRANSPOPRT_STATE.WAITING_FOR_ORDER, PATH_ID.TRUCK_PATH, buyNodeForCart.id,
                TRANSPOPRT_TYPE.TRUCK, false);
            GameObject obj = GameObject.Instantiate(truckObj);
            obj.transform.SetParent(transform);
            obj.transform.localScale = new Vector3(0.6F, 0.6F, 0.6F);
            truck = obj.GetComponent<MapTransport>();
            truck.MapTransoportDetails.CurrentPosition = buyNodeForCart.transform.position;
            obj.GetComponent<MapTransport>().CustomStart(FriendsMapInfo.Instance.Truck);
        }
        else
        {
            GameObject obj = GameObject.Instantiate(truckObj);
            obj.transform.SetParent(transform);
            obj.transform.localScale = new Vector3(0.6F, 0.6F, 0.6F);
            truck = obj.GetComponent<MapTransport>();
            obj.GetComponent<MapTransport>().CustomStart(FriendsMapInfo.Instance.Truck);
        }

        yield return null;

        // Runs after one more frame, once the map, cart and truck have all been created.
        Singleton<FriendsUIhandler>.Instance.clickedShop();
    }

    #region  FACTORY_METHODS
    /// <summary>
    /// Linear search for the first entry whose type and decorative type both match. Calls without
    /// d_type match only entries marked NONE, and a miss returns Factories[0] rather than null.
    /// </summary>
    public MapEngine.FactoryObj GetFactoryObject(FACTORY_TYPE type, Decorative_type d_type = Decorative_type.NONE)
    {
        for (int i = 0; i < Factories.Length; i++)
        {
            if (Factories[i].type == type && d_type == Factories[i].decorativeType)
            {
                return Factories[i];
            }

        }
        return Factories[0];
    }

    #endregion

    #region Customer_GENERATION
    /// <summary>
    /// Returns a new, unparented clone of the prefab for the given customer type. UNCLE uses the
    /// grandpa prefab, and any type not listed falls back to the grandma prefab.
    /// </summary>
    public GameObject generateCustomer(CUSTOMER_TYPE type)
    {
        GameObject obj;
        switch (type)
        {
            case CUSTOMER_TYPE.GIRL:
                obj = GameObject.Instantiate(girlPrefeb);
                break;
            case CUSTOMER_TYPE.GRANDMA:
                obj = GameObject.Instantiate(grandMaPrefeb);
                break;
            case CUSTOMER_TYPE.UNCLE:
                obj = GameObject.Instantiate(grandPaPrefeb);
                break;
            case CUSTOMER_TYPE.KID:
                obj = GameObject.Instantiate(kidPrefeb);
                break;
            case CUSTOMER_TYPE.GUY:
                obj = GameObject.Instantiate(boyPrefeb);
                break;
            case CUSTOMER_TYPE.NEW_GUY:
                obj = GameObject.Instantiate(boyNewPrefeb);
                break;
            case CUSTOMER_TYPE.NEW_GIRL:
                obj = GameObject.Instantiate(girlNewPrefeb);
                break;
            case CUSTOMER_TYPE.NEW_KID:
                obj = GameObject.Instantiate(kidNewPrefeb);
                break;
            default:
                obj = GameObject.Instantiate(grandMaPrefeb);
                break;
        }
        return obj;
    }

    /// <summary>
    /// Only drops the customer from the tracked list; its GameObject is not destroyed here.
    /// </summary>
    public void removeCustomer(MapCustomer customerToremove)
    {
        listofMapCustomers.Remove(customerToremove);
    }


    /// <summary>
    /// Destroys every tracked customer's GameObject, then empties the list.
    /// </summary>
    public void removeAllCustomers()
    {
        for (int i = 0; i < listofMapCustomers.Count; i++)
        {
            GameObject.Destroy(listofMapCustomers[i].gameObject);
        }
        listofMapCustomers.Clear();
    }


    /// <summary>
    /// Prefers the first unlocked type that has no unserved customer on the map, in the order
    /// returned by XP. If every unlocked type already has one, a random unlocked type is chosen.
    /// Example: unlocked [GIRL, KID] with an unserved GIRL on the map gives KID.
    /// </summary>
    public CUSTOMER_TYPE getIDToGenerateCustomer()
    {

        CUSTOMER_TYPE type = CUSTOMER_TYPE.GRANDMA;

        List<int> tempUnlockedCustomers = XP.Instance.getCurrentlyUnlockedCustomers(XP.CurrentXP);

        bool selectCustomer = false;

        for (int i = 0; i < tempUnlockedCustomers.Count; i++)
        {
            type = (CUSTOMER_TYPE)tempUnlockedCustomers[i];
            if (hasCustomerWithType(type) == true)
            {
                selectCustomer = true;
                break;
            }
        }

        if (selectCustomer == false)
        {
            // The int overload of Random.Range excludes its upper bound, so the index always falls
            // inside the list.
            type = (CUSTOMER_TYPE)tempUnlockedCustomers[UnityEngine.Random.Range(0,
                tempUnlockedCustomers.Count)];
        }

        return type;

    }

    /// <summary>
    /// Returns false as soon as any tracked customer of this type is still unserved. Returns true
    /// otherwise, including when the list is empty; the name reads the other way round from the
    /// result.
    /// </summary>
    bool hasCustomerWithType(CUSTOMER_TYPE type)
    {
        bool canContinue = true;
        for (int i = 0; i < listofMapCustomers.Count; i++)
        {
            if (type == listofMapCustomers[i].MapCustomerDetails.Customer_Type
                && listofMapCustomers[i].MapCustomerDetails.Served == false)
            {
                canContinue = false;
                break;
            }

        }
        return canContinue;
    }

    IEnumerator startMapCustomerGeerationUnitTimerForMaxCustomer()
    {
        while (true)
        {

            List<int> unlockedCustomers = XP.Instance.getCurrentlyUnlockedCustomers(XP.CurrentXP);
            // Example: 3 unlocked types give a cap of 3, and 8 give 5. The value is refreshed only
            // every 300 seconds, so newly unlocked types raise the cap on the next pass.
            maxCustomers = Mathf.Min(5, unlockedCustomers.Count);

            yield return new WaitForSeconds(CustomerGenerationDelayLong);
        }
    }

    /// <summary>
    /// Spawns one customer at the entry node of a path chosen for its type, returning true on
    /// success. With a demand, the cap is ignored and the customer starts WAITING_FOR_ORDER with
    /// the demand's first order. Without one, it starts GO_FOR_THINKING with no order.
    /// </summary>
    public bool generateCustomer(ActualDemand demand = null)
    {
        // The cap check uses a strict greater-than, so this path alone could reach one above
        // maxCustomers. The spawn loop calls it only while the count is below the cap.
        if (demand == null && listofMapCustomers.Count > maxCustomers)
        {
            return false;
        }


        CUSTOMER_TYPE customerType = getIDToGenerateCustomer();


        // PATH_NONE means no path is available for this type. In that case nothing is spawned and
        // isReverse is left unchanged.
        PATH_ID randomPath = PathManager.Instance.getPathIndexForCustomer(customerType);


        if (randomPath != PATH_ID.PATH_NONE)
        {
            // The pre-toggle value picks this customer's entry end, and the toggled value is kept
            // for the next customer.
            bool tempIsReverse = isReverse;
            isReverse = !isReverse;
            MapCustomerDetails mapDetail = null;
            Graphs graph = PathManager.Instance.GetPathForPathID(randomPath);
            Node node = graph.getNodeWithID(graph.getEnterNode(tempIsReverse));
            Order order = null;
            if (demand != null)
            {
                order = demand.order[0];
            }
            if (demand == null)
            {
                mapDetail = new MapCustomerDetails(MAP_CUSTOMER_STATE.GO_FOR_THINKING,
                    randomPath, tempIsReverse, node.Id, order, customerType);
            }
            else
            {
                mapDetail = new MapCustomerDetails(MAP_CUSTOMER_STATE.WAITING_FOR_ORDER,
                    randomPath, tempIsReverse, node.Id, order, customerType);
            }
            if (demand != null)
                demand.customerID = mapDetail.CustomerId;
            mapDetail.CurrentPosition = node.transform.position;

            GameObject obj = generateCustomer(mapDetail.Customer_Type);
            obj.transform.SetParent(transform);
            listofMapCustomers.Add(obj.GetComponent<MapCustomer>());
            // false marks a fresh spawn, unlike the restored customers started with true in
            // startMapCustomerGeerationUnit.
            obj.GetComponent<MapCustomer>().CustomStart(mapDetail, false);
            return true;
        }

        return false;
    }

    /// <summary>
    /// First recreates every saved customer without any cap check. Then, every five seconds, spawns
    /// one new customer while the tracked count is below maxCustomers.
    /// </summary>
    IEnumerator startMapCustomerGeerationUnit()
    {
        for (int i = 0; i < Map.MapCustomerDetails.Count; i++)
        {
            GameObject obj = generateCustomer(Map.MapCustomerDetails[i].Customer_Type);
            obj.transform.SetParent(transform);
            listofMapCustomers.Add(obj.GetComponent<MapCustomer>());
            obj.GetComponent<MapCustomer>().CustomStart(Map.MapCustomerDetails[i], true);
        }

        while (true)
        {
            if (listofMapCustomers.Count < maxCustomers)
            {
                generateCustomer();
            }

            yield return new WaitForSeconds(5);
        }
    }
    #endregion

    #region Update Methods
    /// <summary>
    /// Drives birds and every registered map item view from here, once per frame after all Update
    /// calls, rather than through their own Update methods.
    /// </summary>
    void LateUpdate()
    {
        if (BirdsGenerator.Instance != null)
            BirdsGenerator.Instance.CustomUpate();


        foreach (KeyValuePair<int, Dictionary<string, MapItemView>> pair in MapItemsOnMap)
        {
            foreach (KeyValuePair<string, MapItemView> pair_internal in pair.Value)
            {
                pair_internal.Value.CustomLateUpdate(false);
            }

        }
    }

    /// <summary>
    /// Hides every customer's product bubble, then shows the bubble of one customer chosen at
    /// random from those waiting for an order. This leaves at most one bubble raised by each tick.
    /// </summary>
    void startMApCustomerUIHandler()
    {
        for (int i = 0; i < listofMapCustomers.Count; i++)
        {
            MapCustomer customer = listofMapCustomers[i];
            customer.disableProductUI(true);
        }

        List<MapCustomer> listOfCustomerWaitingForOrder = getListOFCustomersWaiting();

        if (listOfCustomerWaitingForOrder.Count > 0)
        {
            int randInt = UnityEngine.Random.Range(0, listOfCustomerWaitingForOrder.Count);
            if (randInt >= listOfCustomerWaitingForOrder.Count)
            {
                randInt = listOfCustomerWaitingForOrder.Count - 1;
            }
            if (randInt < listOfCustomerWaitingForOrder.Count)
            {
                listOfCustomerWaitingForOrder[randInt].enableProductUi();
            }
        }


    }

    /// <summary>
    /// Builds a new list on each call, holding only customers whose state is WAITING_FOR_ORDER.
    /// </summary>
    List<MapCustomer> getListOFCustomersWaiting()
    {
        List<MapCustomer> customerListWaiting = new List<MapCustomer>();
        for (int i = 0; i < listofMapCustomers.Count; i++)
        {
            MapCustomer customer = listofMapCustomers[i];
            if (customer.MapCustomerDetails.CustomerState == MAP_CUSTOMER_STATE.WAITING_FOR_ORDER)
            {
                customerListWaiting.Add(customer);
            }
        }
        return customerListWaiting;
    }

    #endregion
    /// <summary>
    /// Clones the uiEffect template under the template's own parent and places the clone at a world
    /// position. It is activated explicitly, so it shows whatever the template's active state, and
    /// effectID is passed to the animator as its State to choose the effect.
    /// </summary>
    public void showUIEffect(Vector3 postion, Vector3 scale, int effectID)
    {
        UIEffectHandler temp = Instantiate(uiEffect);
        temp.transform.parent = uiEffect.transform.parent;
        temp.transform.localScale = scale;
        temp.transform.position = postion;
        temp.gameObject.SetActive(true);
        temp.animator.SetInteger(SupermallConstants.State, effectID);


    }


   
}

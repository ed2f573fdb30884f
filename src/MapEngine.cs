/*
 * The farm map's engine. At start it lays out the map's items from the saved map (MapInfo; a new
 * map gets the default items), registers the scene's fixed buildings (DefaultFactory; element 0 is
 * Mike the supplier) and fills the loading bar. Every frame it ticks the game's jobs and each
 * item's view. It places new and moved items: the build shop puts the item on the map as menuItem
 * in STATE_BUY mode, the player drags it and confirms (EditOk: the spot must be free; the price is
 * paid unless a stored one is used; a building starts its construction) or cancels (EditCancel).
 */
using System.Collections;
using System.Collections.Generic;
using IsoTools;
using UnityEngine;
using UnityEngine.UI;

public class MapEngine : MonoBehaviour
{
    /// <summary>
    /// The map's mode: NORMAL, where the map's items and characters take taps, or STATE_BUY, while
    /// an item is being placed or moved.
    /// </summary>
    public enum MAP_MODE
    {
        NORMAL,
        STATE_BUY
    }

    /// <summary>
    /// The prefab of a map item, by its type (and decoration kind).
    /// </summary>
    public class FactoryObj : MonoBehaviour
    {
        public FACTORY_TYPE type;
        public Decorative_type decorativeType = Decorative_type.NONE;

        // A copy made from the prefab comes with an item of its kind, that it is placed with.
        void Awake()
        {
            GetComponent<MapItemView>().Item = new MapItem((int)type, (int)decorativeType, false);
        }
    }

    private static MapEngine instance;

    public static MapEngine Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// While the tutorial for the first cream runs, only the dairy takes taps.
    /// </summary>
    public static bool isCreateCreamFtueShow = false;

    public FactoryObj[] Factories;
    /// <summary>
    /// The scene's fixed buildings; element 0 is Mike the supplier.
    /// </summary>
    public MapItemView[] DefaultFactory;
    /// <summary>
    /// What a new map starts with.
    /// </summary>
    public DefaultItemOnMap[] DefaultItemsOnMap;

    public EffectHandler effect;
    public EffectHandler puffEffect;
    public UIEffectHandler uiEffect;

    public GameObject barn;
    public GameObject luckyWheelObject;
    public GameObject factoryCreateButton;
    public Text factoryCountText;
    public GameObject flipButton;
    public Animator editMenuAnimator;
    public GameObject advertisementsButton;

    public GameObject factoryBtnHandObject;
    public GameObject dummyFactoryBtnObject;
    public GameObject editOkhandObject;
    public GameObject socialButtonObject;
    public GameObject socialButtonHandObject;
    public GameObject socialCountBg;
    public GameObject AdvertisementsBtnHandObject;

    [System.NonSerialized]
    public MAP_MODE MapMode = MAP_MODE.NORMAL;
    /// <summary>
    /// The item being placed or moved.
    /// </summary>
    [System.NonSerialized]
    public MapItemView menuItem;
    [System.NonSerialized]
    public bool dragMenuItem;
    /// <summary>
    /// Where menuItem sits from the pointer while it is dragged (iso).
    /// </summary>
    [System.NonSerialized]
    public Vector3 PointerDiff = Vector3.zero;
    [System.NonSerialized]
    public MapItemView SelectedMapItemView;

    Dictionary<int, Dictionary<string, MapItemView>> mapItemsOnMap = new Dictionary<int, Dictionary<string, MapItemView>>();

    public Dictionary<int, Dictionary<string, MapItemView>> MapItemsOnMap
    {
        get { return mapItemsOnMap; }
    }

    public MapInfo Map
    {
        get { return MapInfo.Instance; }
    }

    // The moved item's place and flip before the move, to go back to on cancel.
    bool editingPlacedItem;
    int editRow, editCol, editFlip;

    #region Unity methods

    void Awake()
    {
        instance = this;
        MapItem.FactoryStateChange += onFactoryStateChange;
    }

    void OnDestroy()
    {
        MapItem.FactoryStateChange -= onFactoryStateChange;
        if (instance == this)
        {
            instance = null;
        }
    }

    void Start()
    {
        StartCoroutine(Load());
    }

    void Update()
    {
        JobController.getInstance().update();
        dragItem();
    }

    void LateUpdate()
    {
        if (BirdsGenerator.Instance != null)
        {
            BirdsGenerator.Instance.CustomUpate();
        }
        bool isMenuItemNotNull = menuItem != null;
        foreach (Dictionary<string, MapItemView> views in mapItemsOnMap.Values)
        {
            foreach (MapItemView view in new List<MapItemView>(views.Values))
            {
                view.CustomLateUpdate(isMenuItemNotNull);
            }
        }
    }

    #endregion

    #region Loading the map

    IEnumerator Load()
    {
        if (!SoundManager.isplaying(SOUND.MAP_BG))
        {
            SoundManager.StopAllSound();
            SoundManager.Play(SOUND.MAP_BG);
            SoundManager.Play(SOUND.BIRD);
        }

        for (int i = 0; i < DefaultFactory.Length; i++)
        {
            addDefaultItem(DefaultFactory[i]);
        }
        if (BirdsGenerator.Instance != null)
        {
            StartCoroutine(BirdsGenerator.Instance.CustomStart());
        }
        yield return null;

        bool newMap = Map.ItemsOnMap.Count == 0;
        if (newMap)
        {
            // The field products of the first level (its wheat), as closing a level-up gives a new level's.
            Inventory.Instance.AddQtyForNewProduct(XP.CurrentXP);
            for (int i = 0; i < DefaultItemsOnMap.Length; i++)
            {
                MapItem item = new MapItem((int)DefaultItemsOnMap[i].FactoryType, (int)Decorative_type.NONE, true);
                item.MapItemPositionRow = DefaultItemsOnMap[i].row;
                item.MapItemPositionCol = DefaultItemsOnMap[i].col;
                item.setFlipID(1);
                Map.ItemsOnMap.Add(item);
            }
        }

        // The map's items take the loading bar from where the scene loader left it to half.
        float percentPerItem = Map.ItemsOnMap.Count > 0 ? Mathf.Max(0f, 50f - LoadingGame.Instance.Percent) / Map.ItemsOnMap.Count : 0f;
        List<MapItem> items = new List<MapItem>(Map.ItemsOnMap);
        for (int i = 0; i < items.Count; i++)
        {
            MapItemView view = createView(items[i]);
            if (newMap && items[i].ItemId == (int)FACTORY_TYPE.APPLE_TREE)
            {
                view.DefaultFactory();
            }
            LoadingGame.Instance.Percent += percentPerItem;
            yield return null;
        }
        if (LoadingGame.Instance.Percent < 50f)
        {
            LoadingGame.Instance.Percent = 50f;
        }

        GameObjectPooling pooling = Singleton<GameObjectPooling>.Instance;
        yield return StartCoroutine(pooling.poolEffectItems(8f));
        yield return StartCoroutine(pooling.poolTickerItems(8f));
        yield return StartCoroutine(pooling.poolSeedsItems(8f));
        yield return StartCoroutine(pooling.poolTaskItems(8f));
        yield return StartCoroutine(pooling.poolSaleProfileUIs(4f));
        yield return StartCoroutine(pooling.poolAchivementsItems(4f));

        LoadingGame.Instance.Percent = 100f;
        LoadingGame.loadingComplete = true;
        CameraController.Instance.loadingGame.SetActive(false);
        FtueManager.isLoadingForTheFirstTime = false;

        handleAdvertisementButton();
        setFactoryCount(Factory.Instance.getNewUnlockedFacotryCount(true) + Decoratives.Instance.getNewUnlockedFacotryCount(true), false);
        Singleton<FtueManager>.Instance.changeSupermarketrBg(false);
        if (!Singleton<FtueManager>.Instance.isHelpComplete())
        {
            Singleton<FtueManager>.Instance.showCurrentHelp();
        }
        else
        {
            // A day's return brings its daily reward.
            if (DayRewardsUiHandler.PhyscialDay != -1 && !DayRewardsUiHandler.alreadyShownDailyRewards)
            {
                UIManager.ShowPage(UI_PAGES_ID.DailyRewards);
            }
            startDavidHelp();
        }
    }

    /// <summary>
    /// A fixed building of the scene: it stands where the scene put it, open, and blocks its tiles.
    /// </summary>
    void addDefaultItem(MapItemView view)
    {
        if (view.Item == null)
        {
            view.Item = new MapItem((int)view.FactoryType, (int)view.decorative_type, false);
        }
        view.Item.MapItemPositionRow = Mathf.RoundToInt(view.positionX);
        view.Item.MapItemPositionCol = Mathf.RoundToInt(view.positionY);
        view.Item.getTotalRows = (int)view.size.x;
        view.Item.getTotalCols = (int)view.size.y;
        Util.writeCollisionCell(view.Item.MapItemPositionRow, view.Item.MapItemPositionCol, view.Item, false);

        Dictionary<string, MapItemView> views;
        if (!mapItemsOnMap.TryGetValue((int)view.FactoryType, out views))
        {
            views = new Dictionary<string, MapItemView>();
            mapItemsOnMap.Add((int)view.FactoryType, views);
        }
        views[view.FactoryType.ToString()] = view;
        if (view.FactoryModeAnim != null)
        {
            view.FactoryModeAnim.SetInteger(SupermallConstants.FactoryMode, (int)FACTORY_MODE.FACTORY_MODE_OPEN);
        }
        if (!Singleton<SoundManager>.Instance.Factory.Contains(view.FactoryType))
        {
            Singleton<SoundManager>.Instance.Factory.Add(view.FactoryType);
            SoundManager.AnimalSound(view.FactoryType);
        }
    }

    /// <summary>
    /// The view of a saved item, from its prefab, on its tiles.
    /// </summary>
    MapItemView createView(MapItem item)
    {
        MapItemView view = Instantiate(GetFactoryObject((FACTORY_TYPE)item.ItemId, item.DecorativeID).gameObject).GetComponent<MapItemView>();
        view.transform.SetParent(transform);
        view.transform.localScale = Vector3.one;
        item.getTotalRows = (int)view.size.x;
        item.getTotalCols = (int)view.size.y;
        view.Item = item;
        view.gameObject.layer = 0;
        if (view.flipAnimation != null && view.isFenceType(item.DecorativeID))
        {
            view.flipAnimation.SetInteger(SupermallConstants.Flip, item.FlipAnimID);
        }
        view.name = item.DecorativeID != Decorative_type.NONE ? item.DecorativeID.ToString() : ((FACTORY_TYPE)item.ItemId).ToString();
        view.Set();
        view.ChangeConstructionAnim();
        if (view.Layer != null)
        {
            view.Layer.SetLayerForNormal(new Vector3(0f, Util.getLayerValue(MapInfo.tileIndex[item.MapItemPositionRow, item.MapItemPositionCol], Mathf.RoundToInt(item.getTotalRows)), 0f));
        }
        if (view.FactoryModeAnim != null)
        {
            view.FactoryModeAnim.SetInteger(SupermallConstants.FactoryMode, (int)FACTORY_MODE.FACTORY_MODE_OPEN);
        }
        register(view);
        return view;
    }

    void register(MapItemView view)
    {
        Dictionary<string, MapItemView> views;
        if (!mapItemsOnMap.TryGetValue(view.Item.ItemId, out views))
        {
            views = new Dictionary<string, MapItemView>();
            mapItemsOnMap.Add(view.Item.ItemId, views);
        }
        views[view.Item.UniqueId] = view;
    }

    void unregister(MapItemView view)
    {
        Dictionary<string, MapItemView> views;
        if (mapItemsOnMap.TryGetValue(view.Item.ItemId, out views))
        {
            views.Remove(view.Item.UniqueId);
        }
    }

    #endregion

    #region Items on the map

    public FactoryObj GetFactoryObject(FACTORY_TYPE type, Decorative_type d_type = Decorative_type.NONE)
    {
        for (int i = 0; i < Factories.Length; i++)
        {
            if (Factories[i].type == type && Factories[i].decorativeType == d_type)
            {
                return Factories[i];
            }
        }
        return Factories[0];
    }

    /// <summary>
    /// The views of one type of item by their unique ids (empty when there is none).
    /// </summary>
    public Dictionary<string, MapItemView> getItemsOfType(int type)
    {
        Dictionary<string, MapItemView> views;
        if (mapItemsOnMap.TryGetValue(type, out views))
        {
            return views;
        }
        return new Dictionary<string, MapItemView>();
    }

    public MapItemView getItemViewWithUniqueId(int itemId, string uniqueId)
    {
        MapItemView view = null;
        getItemsOfType(itemId).TryGetValue(uniqueId, out view);
        return view;
    }

    /// <summary>
    /// Whether the item may be flipped: the decorations, and the buildings that have a front.
    /// </summary>
    public bool isFlipAble(FACTORY_TYPE type, Decorative_type decorativeType)
    {
        switch (type)
        {
            case FACTORY_TYPE.DECORATIVE:
            case FACTORY_TYPE.COWSHED:
            case FACTORY_TYPE.HENCOOP:
            case FACTORY_TYPE.BAKERY:
            case FACTORY_TYPE.DAIRY:
            case FACTORY_TYPE.TEXTILE:
            case FACTORY_TYPE.TAILOR:
            case FACTORY_TYPE.SNACK:
            case FACTORY_TYPE.ICECREAM:
            case FACTORY_TYPE.PASTRY:
                return true;
        }
        return false;
    }

    /// <summary>
    /// A free spot for an item of cols by rows tiles, the nearest to the middle of the screen;
    /// {-1, -1} when the map has none.
    /// </summary>
    public int[] getNewLocationForPlantingFactory(int factoryType, int decorativeType, int cols, int rows)
    {
        Vector3 centre = IsoWorld.Instance.ScreenToIso(CameraController.mainCamera.transform.position);
        int bestX = -1;
        int bestY = -1;
        float bestDistance = float.MaxValue;
        for (int x = 0; x <= MapInfo.MAP_SIZE - cols; x++)
        {
            for (int y = 0; y <= MapInfo.MAP_SIZE - rows; y++)
            {
                float distance = (x - centre.x) * (x - centre.x) + (y - centre.y) * (y - centre.y);
                if (distance < bestDistance && isFree(x, y, cols, rows))
                {
                    bestDistance = distance;
                    bestX = x;
                    bestY = y;
                }
            }
        }
        return new int[] { bestX, bestY };
    }

    bool isFree(int x, int y, int cols, int rows)
    {
        if (x < 0 || y < 0 || x + cols > MapInfo.MAP_SIZE || y + rows > MapInfo.MAP_SIZE)
        {
            return false;
        }
        for (int i = x; i < x + cols; i++)
        {
            for (int j = y; j < y + rows; j++)
            {
                if (!GridMap.GetNode(new int[] { i, j }).walkable)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// A decoration put back into storage: it leaves the map and can be placed again without
    /// paying.
    /// </summary>
    public void removeThisObjectFromMap(MapItemView view)
    {
        MapItem item = view.Item;
        Util.writeCollisionCell(item.MapItemPositionRow, item.MapItemPositionCol, item, true);
        unregister(view);
        Map.ItemsOnMap.Remove(item);
        Map.storeItem((FACTORY_TYPE)item.ItemId, item.DecorativeID);
        int count;
        if (Inventory.Instance.alreadyPlantedDecoratives.TryGetValue(item.DecorativeID, out count))
        {
            if (count > 1)
            {
                Inventory.Instance.alreadyPlantedDecoratives[item.DecorativeID] = count - 1;
            }
            else
            {
                Inventory.Instance.alreadyPlantedDecoratives.Remove(item.DecorativeID);
            }
        }
        SoundManager.Play(SOUND.RECYCLE);
        showPuffEffect(view.transform.position, 1, 1);
        ShowInputUI.Instance.DisableObject(true);
        Destroy(view.gameObject);
        StartFenceAnimationAgain();
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);
    }

    /// <summary>
    /// The fences work out again which neighbours they join.
    /// </summary>
    public void StartFenceAnimationAgain()
    {
        foreach (MapItemView view in getItemsOfType((int)FACTORY_TYPE.DECORATIVE).Values)
        {
            view.OnceCameOnScreen = false;
        }
    }

    #endregion

    #region Placing and moving items

    /// <summary>
    /// Moves a placed item: it becomes menuItem, its tiles are freed while it moves.
    /// </summary>
    public void goForEditForThisItem(MapItemView view)
    {
        if (MapMode != MAP_MODE.NORMAL)
        {
            return;
        }
        disableINputAndTimeUi();
        menuItem = view;
        editingPlacedItem = true;
        editRow = view.Item.MapItemPositionRow;
        editCol = view.Item.MapItemPositionCol;
        editFlip = view.Item.FlipID;
        Util.writeCollisionCell(editRow, editCol, view.Item, true);
        handlePolyGonCollider(view);
        handleFactoryCreteBUtton(false);
        handleFlipButton(view.FactoryType, view.decorative_type);
        MapMode = MAP_MODE.STATE_BUY;
        editMenuAnimator.SetTrigger(SupermallConstants.up);
        PointerDiff = Vector3.zero;
        dragMenuItem = true;
        view.gameObject.layer = LayerMask.NameToLayer(SupermallConstants.LAYER_BUY_FOR);
        if (view.Layer != null)
        {
            view.Layer.SetLayerForEdit(new Vector3());
        }
        view.showEditEffcect();
    }

    /// <summary>
    /// Drags menuItem with the pointer, tile by tile, keeping it on the map.
    /// </summary>
    void dragItem()
    {
        if (MapMode != MAP_MODE.STATE_BUY || !dragMenuItem || menuItem == null || !Input.GetMouseButton(0) || Util.IsPointerOverUIObject())
        {
            return;
        }
        Vector3 pointer = IsoWorld.Instance.ScreenToIso(CameraController.mainCamera.ScreenToWorldPoint(Input.mousePosition));
        if (Input.GetMouseButtonDown(0))
        {
            PointerDiff = new Vector3(menuItem.positionX - pointer.x, menuItem.positionY - pointer.y, 0f);
        }
        int x = Mathf.Clamp(Mathf.RoundToInt(pointer.x + PointerDiff.x), 0, MapInfo.MAP_SIZE - (int)menuItem.size.x);
        int y = Mathf.Clamp(Mathf.RoundToInt(pointer.y + PointerDiff.y), 0, MapInfo.MAP_SIZE - (int)menuItem.size.y);
        menuItem.positionX = x;
        menuItem.positionY = y;
        menuItem.positionZ = 0;
    }

    /// <summary>
    /// The edit menu's OK: menuItem stays where it is, if its tiles are free. A new item is paid
    /// for (or taken from storage) and a building starts its construction.
    /// </summary>
    public void EditOk()
    {
        if (menuItem == null)
        {
            return;
        }
        int x = Mathf.RoundToInt(menuItem.positionX);
        int y = Mathf.RoundToInt(menuItem.positionY);
        if (!isFree(x, y, (int)menuItem.size.x, (int)menuItem.size.y))
        {
            SoundManager.Play(SOUND.BTN_CLICK);
            return;
        }
        MapItemView view = menuItem;
        if (editingPlacedItem)
        {
            unregister(view);
            view.Item.MapItemPositionRow = x;
            view.Item.MapItemPositionCol = y;
            register(view);
            Util.writeCollisionCell(x, y, view.Item, false);
        }
        else
        {
            placeNewItem(view, x, y);
        }
        SoundManager.Play(SOUND.BUY_ITEM);
        finishEdit();
        view.handleFlip();
        if (view.isFenceType(view.decorative_type))
        {
            StartFenceAnimationAgain();
        }
        if (!Singleton<FtueManager>.Instance.isHelpComplete() && Singleton<FtueManager>.Instance.getActualCurrentHelp().action == ACTION_TO_DO.CREATE_FACTORY)
        {
            editOkhandObject.SetActive(false);
            FtueManager.callHelpActionDone();
        }
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);
    }

    void placeNewItem(MapItemView view, int x, int y)
    {
        FACTORY_TYPE type = view.FactoryType;
        Decorative_type decorativeType = type == FACTORY_TYPE.DECORATIVE ? view.Item.DecorativeID : Decorative_type.NONE;
        int flip = view.Item.FlipID;
        StoredItem stored = Map.getStoredItem(type, decorativeType);
        bool fromStorage = stored != null && stored.count > 0;

        MapItem item = new MapItem((int)type, (int)decorativeType, true);
        item.MapItemPositionRow = x;
        item.MapItemPositionCol = y;
        item.getTotalRows = (int)view.size.x;
        item.getTotalCols = (int)view.size.y;
        item.setFlipID(flip);

        if (fromStorage)
        {
            stored.count--;
        }
        else if (type == FACTORY_TYPE.DECORATIVE)
        {
            DecorativeDetails details = Decoratives.GetDecorative(decorativeType);
            if (details.PriceType == PRICE_TYPE.GEMS)
            {
                XP.Gems -= details.PricePerDecorative;
                Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Gems_Key, details.PricePerDecorative, decorativeType.ToString());
            }
            else
            {
                XP.Coins -= details.PricePerDecorative;
                Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Coins_Key, details.PricePerDecorative, decorativeType.ToString());
            }
        }
        else
        {
            int price = item.FactoryDetails.getFactoryPriceAtConfirm();
            XP.Coins -= price;
            Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Coins_Key, price, type.ToString());
        }

        view.Item = item;
        // What reads the view's item as it is enabled (a shed's animals) takes the placed one.
        view.gameObject.SetActive(false);
        view.gameObject.SetActive(true);
        Map.ItemsOnMap.Add(item);
        view.Set();
        register(view);
        if (type == FACTORY_TYPE.DECORATIVE)
        {
            ToDoHandler.getInstance().updateTask((int)decorativeType, TaskType.Create_DeCoratve, 1);
        }
        else
        {
            view.StartConstruction();
            ToDoHandler.getInstance().updateTask((int)type, TaskType.Create_Factory, 1);
            SocialManager.isTodoTaskHelpActivated = false;
        }
        setFactoryCount(Factory.Instance.getNewUnlockedFacotryCount(true) + Decoratives.Instance.getNewUnlockedFacotryCount(true), false);
    }

    /// <summary>
    /// The edit menu's cancel: a new item is dropped, a moved one goes back where it was.
    /// </summary>
    public void EditCancel()
    {
        if (menuItem == null)
        {
            return;
        }
        MapItemView view = menuItem;
        if (editingPlacedItem)
        {
            view.Item.setFlipID(editFlip);
            view.positionX = editRow;
            view.positionY = editCol;
            view.positionZ = 0;
            Util.writeCollisionCell(editRow, editCol, view.Item, false);
            finishEdit();
            view.handleFlip();
        }
        else
        {
            finishEdit();
            Destroy(view.gameObject);
        }
        SoundManager.Play(SOUND.BTN_CLICK);
    }

    /// <summary>
    /// The edit menu's flip: turns menuItem round (a fence turns from across to along).
    /// </summary>
    public void EditFlip()
    {
        if (menuItem == null)
        {
            return;
        }
        SoundManager.Play(SOUND.BTN_CLICK);
        if (menuItem.isFenceType(menuItem.decorative_type))
        {
            menuItem.Item.FlipID = menuItem.Item.FlipID;
            menuItem.flipAnimation.SetInteger(SupermallConstants.Flip, menuItem.Item.FlipID);
        }
        else
        {
            menuItem.Item.FlipID = menuItem.Item.FlipID + 1;
            menuItem.handleFlip();
        }
    }

    void finishEdit()
    {
        MapItemView view = menuItem;
        menuItem = null;
        editingPlacedItem = false;
        dragMenuItem = false;
        MapMode = MAP_MODE.NORMAL;
        editMenuAnimator.SetTrigger(SupermallConstants.down);
        handleFactoryCreteBUtton(true);
        handlePolyGonCollider(view);
        view.gameObject.layer = 0;
        if (view.Layer != null && view.Item != null)
        {
            view.Layer.SetLayerForNormal(new Vector3(0f, Util.getLayerValue(MapInfo.tileIndex[view.Item.MapItemPositionRow, view.Item.MapItemPositionCol], Mathf.RoundToInt(view.size.x)), 0f));
        }
    }

    /// <summary>
    /// The item being placed takes no taps (its colliders are off) until it is placed.
    /// </summary>
    public void handlePolyGonCollider(MapItemView view)
    {
        bool placing = view == menuItem;
        Collider2D[] colliders = view.GetComponentsInChildren<Collider2D>(true);
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = !placing;
        }
    }

    public void handleFlipButton(FACTORY_TYPE type, Decorative_type decorativeType)
    {
        flipButton.SetActive(isFlipAble(type, decorativeType));
    }

    public void handleFactoryCreteBUtton(bool show)
    {
        factoryCreateButton.SetActive(show);
    }

    #endregion

    #region Buttons, counts and helps

    /// <summary>
    /// The count of new buildings and decorations on the build button (hidden at 0). showHand puts
    /// the tutorial hand on it; visitedTab, 0 or 1, marks that build shop tab as seen.
    /// </summary>
    public void setFactoryCount(int count, bool showHand, int visitedTab = -1)
    {
        if (visitedTab == (int)TAB_SELECTED.FACTORIES)
        {
            Singleton<FtueManager>.Instance.AlreadyVisitedFactories = true;
        }
        else if (visitedTab == (int)TAB_SELECTED.DECORATIVES)
        {
            Singleton<FtueManager>.Instance.AlreadyVisitedDecotratives = true;
        }
        factoryCountText.text = count.ToString();
        factoryCountText.transform.parent.gameObject.SetActive(count > 0);
        factoryBtnHandObject.SetActive(showHand);
    }

    /// <summary>
    /// Hides the to-do count and hand on the social button; state, when 0 or more, is the state
    /// its animator goes to.
    /// </summary>
    public void disableSocialUiCount(int state)
    {
        socialButtonHandObject.SetActive(false);
        socialCountBg.SetActive(false);
        if (state >= 0)
        {
            socialButtonObject.GetComponent<Animator>().SetInteger(SupermallConstants.State, state);
        }
    }

    public void disableINputAndTimeUi()
    {
        ShowInputUI.Instance.DisableObject(true);
        ShowTimeUI.Instance.DisableObject();
    }

    /// <summary>
    /// A to-do's "Do it" is taking the camera to where its building will go.
    /// </summary>
    public bool isShowingHelpForToDo()
    {
        return ToDoHandler.itemToBuild != null && CameraController.moveCamera;
    }

    /// <summary>
    /// At the roadside shop's level David, who runs it, introduces himself once.
    /// </summary>
    public void startDavidHelp()
    {
        if (XP.CurrentXP < FtueManager.ROADS_SIDE_SHOP_UNLOCK || Singleton<FtueManager>.Instance.IsDavidHelpShown)
        {
            return;
        }
        foreach (MapItemView view in getItemsOfType((int)FACTORY_TYPE.SALE_FACTORY).Values)
        {
            CameraController.moveCameraToDest(view.gameObject, true);
            break;
        }
        UIManager.ShowPage(UI_PAGES_ID.DAVID_POPUP);
    }

    /// <summary>
    /// After David's shop: the hand shows the advertisements button, where friends' sales are.
    /// </summary>
    public void startAppHelp()
    {
        DavidPopupHandler.isActive = false;
        advertisementsButton.SetActive(true);
        AdvertisementsBtnHandObject.SetActive(true);
    }

    /// <summary>
    /// The advertisements button comes with the roadside shop's level.
    /// </summary>
    public void handleAdvertisementButton()
    {
        advertisementsButton.SetActive(XP.CurrentXP >= FtueManager.ROADS_SIDE_SHOP_UNLOCK);
    }

    /// <summary>
    /// The advertisements button: opens the page of friends' sales.
    /// </summary>
    public void OpenAdvertisements()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        AdvertisementsBtnHandObject.SetActive(false);
        UIManager.ShowPage(UI_PAGES_ID.Advertisements);
    }

    /// <summary>
    /// The first dairy opened: the tutorial for its first cream begins; it ends once the dairy is at work.
    /// </summary>
    void onFactoryStateChange(MapItem item, int state)
    {
        if (item.ItemId == (int)FACTORY_TYPE.DAIRY && state == FactoryDetails.STATE_NEW_BUILDING_FOR_TO_DO_HELP
            && !Singleton<FtueManager>.Instance.CreateItemHelpShown && ToDoHandler.getInstance().Contains((int)PRODUCT_IDS.CREAM, TaskType.Create_Product))
        {
            isCreateCreamFtueShow = true;
        }
        else if (item.ItemId == (int)FACTORY_TYPE.DAIRY && state == FactoryDetails.STATE_WORKING_ON)
        {
            isCreateCreamFtueShow = false;
        }
    }

    #endregion

    #region Effects

    /// <summary>
    /// An effect on the map (its animation effectId) that goes after time seconds.
    /// </summary>
    public void showEffect(Vector3 position, int effectId, float time)
    {
        showEffect(effect, position, effectId, time);
    }

    /// <summary>
    /// A puff of dust where something appears or goes, lasting time seconds.
    /// </summary>
    public void showPuffEffect(Vector3 position, int effectId, int time)
    {
        showEffect(puffEffect, position, effectId, time);
    }

    private void showEffect(EffectHandler prefab, Vector3 position, int effectId, float time)
    {
        EffectHandler effectObject = Instantiate(prefab);
        effectObject.transform.SetParent(transform);
        effectObject.transform.position = position;
        effectObject.animId = effectId;
        effectObject.gameObject.SetActive(true);
        Destroy(effectObject.gameObject, time);
    }

    /// <summary>
    /// An effect on the screen's UI, at a screen point.
    /// </summary>
    public void showUIEffect(Vector3 postion, Vector3 scale, int effectID)
    {
        UIEffectHandler temp = Instantiate(uiEffect);
        temp.transform.SetParent(uiEffect.transform.parent);
        temp.transform.localScale = scale;
        temp.transform.position = postion;
        temp.gameObject.SetActive(true);
        temp.animator.SetInteger(SupermallConstants.State, effectID);
    }

    #endregion
}

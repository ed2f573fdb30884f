/*
 * Animates one animal inside a hen coop or cow shed map item. It mirrors the first production
 * item's state into an Animator and a hungry bubble, wanders between preset local positions while
 * the map item is in state 2, and feeds or collects when a dragged input is released over it.
 * OnEnable and OnDisable subscribe to and unsubscribe from the static
 * ProductionItem.AnimalStateChange event. Start waits frame by frame for production items before
 * applying the first state. An outside caller drives CustomLateUpdate and layerSorting every
 * frame, and MouseOver and CustomMouseUp on input. isloopRunning stops CustomLateUpdate from
 * starting a second walk cycle while one runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
public class AnimalController : MonoBehaviour
{
	/// <summary>
	/// Selects the Animator speed in Start: 0 gives 1, 1 gives 1.1, and any other value a random
	/// speed between 0.9 and 1.1.
	/// </summary>
	public int id;
    public MapItemView mapItemView;
	public Animator AnimalAnim;
	private ProductionItem productionItem;
    public GameObject Food;
    /// <summary>
    /// Renderers whose sortingOrder layerSorting recomputes each call from the base values saved in
    /// arraybackup.
    /// </summary>
    public SpriteRenderer[] childObjects;
    /// <summary>
    /// Local positions the walk cycle moves between; HenStages reads indices 0 to 2, so it needs at
    /// least three entries.
    /// </summary>
    public Vector3[] AnimPostions;

    /// <summary>
    /// Each child's sortingOrder captured on the first on-screen layerSorting call, used as a fixed
    /// base so that offsets do not pile up from frame to frame.
    /// </summary>
    int[] arraybackup;
    /// <summary>
    /// Handle to the running walkAndEat coroutine, stopped by onStateChange and CustomMouseUp.
    /// </summary>
    private Coroutine corutine;
    /// <summary>
    /// Counts moving frames across walk cycles and is reset to 0 by CustomLateUpdate whenever the
    /// map item leaves state 2. Hens use animation state 12 while it is 0 or 1, so only the first
    /// two moving frames after a reset use 12.
    /// </summary>
    private int loopCount;
    private bool isloopRunning;
    private float speed;
    /// <summary>
    /// Last known local position; layerSorting reads its y to order sprites.
    /// </summary>
    private Vector3 currentPostion = Vector3.zero;
    /// <summary>
    /// Index of the next destination. walkAndEat reads it before advancing it, so each cycle walks
    /// to the index picked by the cycle before.
    /// </summary>
    private int random;
    /// <summary>
    /// Seconds spent moving in the current cycle; it caps hen movement at maxFlyTime.
    /// </summary>
    private float flyTime;
    /// <summary>
    /// filledsortingArrays makes the sorting backup run once. fly is set by CustomMouseUp to force
    /// state 12 for the whole next move, and is cleared when a cycle finishes.
    /// </summary>
    private bool filledsortingArrays, fly;

    private void OnEnable()
    {
        // The event is static and fires for every production item; onStateChange filters it down
        // to this map item.
        ProductionItem.AnimalStateChange += onStateChange;
        // On the map scene the production item is cached early and the food object is hidden
        // before Start finishes.
        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            if (mapItemView != null && mapItemView.Item.ProductionItems.Length > 0)
            {
                productionItem = mapItemView.Item.ProductionItems[0];
                Food.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Start runs as a coroutine and yields one frame per check until the map item has production
    /// items. The map scene checks only the length; other scenes also check Item and
    /// ProductionItems for null.
    /// </summary>
    private IEnumerator Start()
    {
        while (true)
        {
            yield return null;
            if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
            {
                if (mapItemView != null && mapItemView.Item.ProductionItems.Length > 0)
                {
                    break;
                }
            }
            else {
                if (mapItemView != null && mapItemView.Item != null && mapItemView.Item.ProductionItems != null && mapItemView.Item.ProductionItems.Length > 0)
                {
                    break;
                }
            }
        }
        // Gives animals slightly different speeds so that several animals in one building do not
        // animate in lockstep.
        switch (id) {
            case 0: AnimalAnim.speed = 1f;break;
            case 1:AnimalAnim.speed = 1.1f;break;
            default: AnimalAnim.speed = UnityEngine.Random.Range(0.9f,1.1f);break;
        }
        productionItem = mapItemView.Item.ProductionItems[0];
        // With no running job, state 2 is applied, which chagneState treats as the hungry state.
        if (productionItem.Job != null)
        {
            chagneState(productionItem.State, true);
        }
        else
        {
            chagneState(2, true);
        }
        // Seeds the sort position before any walk has happened.
        currentPostion = transform.localPosition;
    }

    private void OnDisable()
    {
        // Unsubscribing keeps the static event from calling into a disabled or destroyed animal.
        ProductionItem.AnimalStateChange -= onStateChange;
    }

    /// <summary>
    /// Ignores map items of FACTORY_TYPE.NONE and a missing Animator. When the item's parent has
    /// this map item's UniqueId, it stops any walk cycle and clears isloopRunning so that
    /// CustomLateUpdate can start a fresh one, then applies the new state with food handling.
    /// </summary>
    private void onStateChange(ProductionItem _item, int state)
    {
        if (mapItemView.FactoryType == FACTORY_TYPE.NONE)
            return;

        if (!AnimalAnim)
            return;
        if (corutine != null && _item.Parent.UniqueId == mapItemView.Item.UniqueId)
        {
            isloopRunning = false;
            StopCoroutine(corutine);
        }
        if (_item.Parent.UniqueId == mapItemView.Item.UniqueId)
        {
            chagneState(state,true);
        }
    }

    /// <summary>
    /// Compares x before y: returns 2 when the target has smaller x and 0 when larger, then 1 for
    /// smaller y and 3 for larger y, and -1 when the points are equal. Example: (1,1) to (1,3)
    /// gives 3.
    /// </summary>
    public int GetDirectionInQueue(Vector2 currentPos, Vector2 nextPos)
    {
        if (currentPos.x > nextPos.x)
            return 2;
        if (currentPos.x < nextPos.x)
            return 0;
        if (currentPos.y > nextPos.y)
            return 1;
        if (currentPos.y < nextPos.y)
            return 3;
        return -1;
    }

    /// <summary>
    /// Writes the state to the Animator parameter. With handlefood, state 2 shows the hungry bubble
    /// unless the map item state is 0, 1 or 6, and any other state hides it.
    /// </summary>
    public void chagneState(int state, bool handlefood)
    {
        AnimalAnim.SetInteger(SupermallConstants.State, state);
        if (handlefood)
        {
            if (mapItemView != null && mapItemView.HungryAnimObj)
            {
                if (state == 2)
                {
                    if (mapItemView.Item.State != 0 && mapItemView.Item.State != 6 && mapItemView.Item.State != 1)
                    {
                        mapItemView.HungryAnimObj.SetActive(true);
                    }
                    // Sets the bubble icon to the first ingredient's product even when the bubble
                    // stays hidden. The bubble needs an Image on its first grandchild.
                    mapItemView.HungryAnimObj.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = LoadAllAssets.GetProductIcon(productionItem.ProductInfo.Ingredient[0].Id);
                }
                else
                {
                    mapItemView.HungryAnimObj.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Off screen the Animator is turned off to save its updates, and no walk is started. On screen
    /// it is turned back on; while the map item is in state 2 a walk cycle starts if none is
    /// running, and otherwise loopCount is reset.
    /// </summary>
    public void CustomLateUpdate(bool onScreen) {
        if (onScreen)
        {
            if (!AnimalAnim.enabled)
            {
                AnimalAnim.enabled = true;
            }
            if (mapItemView.Item.State == 2)
            {
                if (!isloopRunning)
                {
                    isloopRunning = true;
                    corutine = StartCoroutine(walkAndEat());
                }
            }
            else {
                loopCount = 0;
            }
        }
        else if (AnimalAnim.enabled)
        {
            AnimalAnim.enabled = false;
        }
    }

    /// <summary>
    /// Acts only when on screen and the map item exists. sortingOrder is set to backup +
    /// (int)((layerValue + y * -50) * 4), where layerValue comes from the tile at the item's row
    /// and column. Example: backup 3, layerValue 10, y 0.2 gives (10 - 10) * 4 = 0, so the order is
    /// 3; y -0.1 gives 60, so 63. Lower y draws on top.
    /// </summary>
    public void layerSorting(bool onScreen, bool isMapItemNotNull, bool isMenuItemNotNull,bool isMenuItemEqualsCurrent)
    {
        if (onScreen && isMapItemNotNull)
        {
            if (!filledsortingArrays)
            {
                filledsortingArrays = true;
                arraybackup = new int[childObjects.Length];
                for (int j = 0; j < childObjects.Length; j++)
                {
                    arraybackup[j] = childObjects[j].sortingOrder;
                }
            }
            // When the open menu item is this one, sprites move to the FrontUI layer, otherwise to
            // the default layer; the order formula is the same in both branches.
            if (isMenuItemNotNull && isMenuItemEqualsCurrent)
            {
                for (int j = 0; j < childObjects.Length; j++)
                {
                    Vector3 mypos = currentPostion;
                    int yPos = 0;
                    float constantAddvalue = Util.getLayerValue(MapInfo.tileIndex[mapItemView.Item.MapItemPositionRow, mapItemView.Item.MapItemPositionCol], 1);
                    childObjects[j].sortingOrder = arraybackup[j] + (((int)((constantAddvalue  + (mypos.y +yPos) * -50f) * 4)));

                    childObjects[j].sortingLayerName = SupermallConstants.FrontUI;
                }
            }
            else
            {
                for (int j = 0; j < childObjects.Length; j++)
                {
                    Vector3 mypos = currentPostion;
                    int yPos = 0;
                    float constantAddvalue = Util.getLayerValue(MapInfo.tileIndex[mapItemView.Item.MapItemPositionRow, mapItemView.Item.MapItemPositionCol], 1);
                    childObjects[j].sortingOrder = arraybackup[j] + (((int)((constantAddvalue + (mypos.y + yPos) * -50f) * 4)));
                    childObjects[j].sortingLayerName = SupermallConstants.defaultLayer;
                }
            }
        }
    }

    /// <summary>
    /// Runs one cycle: move toward dest, eat (state 10) for 6 s, idle (state 0) for 7.06 s for hens
    /// or 5 s otherwise, then clear isloopRunning so that CustomLateUpdate can start the next
    /// cycle.
    /// </summary>
    private IEnumerator walkAndEat() {
        Vector2 dest = AnimPostions[random];
        flyTime = 0;
        // Hens pick a random next index, which may repeat the current one; other animals step
        // through the positions in order, wrapping to 0 at the end.
        if (mapItemView.FactoryType == FACTORY_TYPE.HENCOOP)
        {
            random = UnityEngine.Random.Range(0, AnimPostions.Length);
        }
        else
        {
            random++;
            if (random >= AnimPostions.Length)
            {
                random = 0;
            }
        }
        int dir = GetDirectionInQueue((Vector2)transform.localPosition, dest);
        // Faces the sprite by the sign of x scale: directions 0 and 3 use -0.37, the others 0.37.
        if (dir == 0 || dir == 3) {
            transform.localScale = new Vector3(-0.37f, transform.localScale.y, transform.localScale.z);
        } else {
            transform.localScale = new Vector3(0.37f, transform.localScale.y, transform.localScale.z);
        }

        // Speeds in local units per second: hens 0.2 + 0.4 = 0.6, other animals 0.3.
        float speedTime = 1f;
        speed = 0.2f * speedTime;
        if (mapItemView.FactoryType == FACTORY_TYPE.HENCOOP)
        {
            speed += speed * 2;
        }
        else {
            speed = 0.3f * speedTime;
        }
        // Hens stop after a random 0.7 to 1.5 s even if they have not arrived, which keeps their
        // hops short.
        float maxFlyTime = UnityEngine.Random.Range(0.7f,1.5f);
        while (true)
        {
            speedTime = Time.deltaTime;
            flyTime += speedTime;
            // MoveTowards never overshoots and returns dest once within one step, so the arrival
            // check below is eventually met. At 0.6 units/s and 60 fps a step is 0.01.
            transform.localPosition = Vector2.MoveTowards(transform.localPosition, dest, speed * speedTime);
            currentPostion = transform.localPosition;
            int dir1 = GetDirectionInQueue((Vector2)transform.localPosition, dest);
            if (dir1 == 0 || dir1 == 3)
            {
                transform.localScale = new Vector3(-0.37f, transform.localScale.y, transform.localScale.z);
            }
            else
            {
                transform.localScale = new Vector3(0.37f, transform.localScale.y, transform.localScale.z);
            }
            // State 12 is the hop or fly animation, used for a hen's first two frames or after a
            // tap; state 11 is used otherwise.
            if ((loopCount <= 1 && mapItemView.FactoryType == FACTORY_TYPE.HENCOOP) || fly)
            {
                AnimalAnim.SetInteger(SupermallConstants.State, 12);
            }
            else
            {
                AnimalAnim.SetInteger(SupermallConstants.State, 11);
            }
            loopCount++;
            Vector2 playerPosition = (Vector2)transform.localPosition;
            if (mapItemView.FactoryType == FACTORY_TYPE.HENCOOP)
            {
                if (playerPosition == dest || flyTime >= maxFlyTime)
                {
                    break;
                }
            }
            else if (playerPosition == dest)
            {
                break;
            }
            yield return null;
        }
        // Stores the arrival point for layerSorting before the eat and idle pauses.
        currentPostion = transform.localPosition;
        AnimalAnim.SetInteger(SupermallConstants.State, 10);
        if (mapItemView.FactoryType == FACTORY_TYPE.HENCOOP)
        {
            yield return new WaitForSeconds(6);
        }
        else {
            yield return new WaitForSeconds(6);
        }
        AnimalAnim.SetInteger(SupermallConstants.State, 0);
        if (mapItemView.FactoryType == FACTORY_TYPE.HENCOOP)
        {
            yield return new WaitForSeconds(7.06f);
        }
        else
        {
            yield return new WaitForSeconds(5);
        }
        // Resetting the flags here lets CustomLateUpdate start the next cycle and ends the forced
        // fly.
        isloopRunning = false;
        fly = false;
    }

    /// <summary>
    /// Runs only while a drag is active and branches on the selected factory type. With a dragged
    /// product and the item hungry (state 2), it feeds; with no product, the item ready (state 1)
    /// and the matching collect tool, it collects.
    /// </summary>
    public void MouseOver()
    {
        if (!ShowInputUI.enableDrag)
            return;
        switch (ShowInputUI.Instance.SelectedItem)
        {
            case FACTORY_TYPE.HENCOOP:
                if (ShowInputUI.Instance.product != null && productionItem.State == 2)
                {
                    ShowInputUI.Instance.DisableOther(true);
                    // Each shortfall is recorded as the missing amount. Example: need 3, have 1,
                    // so 2 are missing.
                    List<ProductInfo> missingResources = new List<ProductInfo>();
                    for (int i = 0; i < productionItem.ProductInfo.Ingredient.Length; i++)
                    {
                        ProductInfo ingr = Inventory.GetProduct(productionItem.ProductInfo.Ingredient[i].Id);
                        if (ingr.Qty < productionItem.ProductInfo.Ingredient[i].Qty)
                        {
                            missingResources.Add(new ProductInfo((int)productionItem.ProductInfo.Ingredient[i].Id,
                                Mathf.Abs(ingr.Qty - productionItem.ProductInfo.Ingredient[i].Qty), ingr.Name));
                        }
                    }
                    // Feeding spawns a pooled seed effect per ingredient, takes the amounts from
                    // the dragged product, and replaces any existing job. It sets the item to 0
                    // and the parent to 2, starts a job now with ProductInfo.Time in milliseconds,
                    // schedules a notification in seconds and queues a save.
                    if (missingResources.Count == 0)
                    {
                        SoundManager.Play(SOUND.FEED_ANIMAL);
                        for (int i = 0; i < productionItem.ProductInfo.Ingredient.Length; i++)
                        {
                            
                            ProductInfo ingr = Inventory.GetProduct(productionItem.ProductInfo.Ingredient[i].Id);

                            Seeds seed = GameObjectPooling.Instance.getSeedsObject();
                            seed.gameObject.SetActive(true);
                            seed.transform.SetParent(MapEngine.Instance.transform);
                            seed.transform.position = this.transform.position;
                            seed.transform.localScale = new Vector3(1, 1, 1);
                            seed.SetDetails(LoadAllAssets.GetProductIconO(ingr.OrganincProductIconName), productionItem.ProductInfo.Ingredient[i].Qty);

                            ShowInputUI.Instance.product.RemoveCount(productionItem.ProductInfo.Ingredient[i].Qty);
                            ProductInputDetails.Instance.updateUI();
                        }

                        // Removes the old job from the controller list first, so that it does not
                        // keep running next to the new one.
                        if (productionItem.Job != null)
                        {
                            if (JobController.getInstance().jobList.Contains(productionItem.Job))
                            {
                                JobController.getInstance().jobList.Remove(productionItem.Job);
                            }
                            productionItem.Job = null;
                        }
                        productionItem.State = 0;
                        productionItem.Parent.State = 2;

                        productionItem.Job = new Job(Util.getCurrentMillis(true), productionItem.ProductInfo.Time, productionItem);
                        productionItem.updateTasksAndAchivements();
                        // Milliseconds are converted to whole seconds for the notification.
                        // Example: 300000 ms gives 300 s.
                        LocalNotificationManager.Instance.addItemCompletedNotification(productionItem.ProductInfo.Name, Mathf.RoundToInt((float)TimeSpan.FromMilliseconds((double)productionItem.ProductInfo.Time).TotalSeconds));
                        JobController.getInstance().addJob(productionItem.Job);
                        HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);
                    }
                    else
                    {
                        // Closes the input and timer UIs before opening the missing resources page
                        // with the shortfall list.
                        ProductInputDetails.Instance.disableUi();
                        ShowTimeUI.Instance.DisableObject();
                        ShowInputUI.Instance.DisableObject(true);
                        UIManager.ShowPage(UI_PAGES_ID.MISSING_RESOURCE);
                        NotEnoughResourceHandler.Instance.setData(missingResources, NOT_ENOUGH_RESOURCE_TYPE.TYPE_MAP_ITEM_VIEW, mapItemView, ShowInputUI.Instance.product);
                    }
                }
                else if(ShowInputUI.Instance.product == null && productionItem.State == 1 && ShowInputUI.Instance.CollectItemType == COLLECT_ITEM.EGG_BASKET)
                {
                    SoundManager.Play(SOUND.HEN);
                    ShowInputUI.Instance.DisableOther(true);
                    // Collects only if the barn still has room. Example: capacity 50, 48 items
                    // stored, unit 2 gives 50 >= 50, so it collects; unit 3 shows the storage
                    // pop-up instead.
                    if (GameEngine.xpDetails.BARN_CAPACITY >= (Inventory.Instance.totalItems() + productionItem.ProductInfo.ProductionUnit))
                    {
                        // Stop then Play restarts the collect sound when it is already playing.
                        SoundManager.Stop(SOUND.COLLECT_ITEM);
                        SoundManager.Play(SOUND.COLLECT_ITEM);
                        productionItem.State = 2;
                        Inventory.AddProductUnitQty(productionItem.ItemID);
                        // The parent goes to state 5 while other products still wait to be
                        // collected, otherwise to state 3.
                        productionItem.Parent.ProductToCollect.Remove(PRODUCT_IDS.EGG);

                        if (productionItem.Parent.ProductToCollect.Count > 0)
                        {
                            productionItem.Parent.State = 5;
                        }
                        else
                        {
                            productionItem.Parent.State = 3;
                        }
                        ToDoHandler.getInstance().updateAchivement(productionItem.ProductInfo.Id, TaskType.Collect_Product, productionItem.ProductInfo.ProductionUnit);
                        ToDoHandler.getInstance().updateTask(productionItem.ProductInfo.Id, TaskType.Collect_Product, productionItem.ProductInfo.ProductionUnit);
                        HudEffect.Insatnce.addXpEffect(mapItemView.transform.position, Util.CalculateXp(Inventory.GetProduct(productionItem.ItemID).Time));
                        MapEngine.Instance.showEffect(mapItemView.transform.position, 3, 1.5f);
                        Sprite sp = LoadAllAssets.GetProductIconO(productionItem.ProductInfo.OrganincProductIconName);
                        HudEffect.Insatnce.Effect(mapItemView.transform.position, EFFECT_TYPE.BARN, productionItem.ProductInfo.ProductionUnit.ToString(), sp, true);
                        HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);
                    }
                    else
                    {
                        ProductInputDetails.Instance.disableUi();
                        ShowTimeUI.Instance.DisableObject();
                        ShowInputUI.Instance.DisableObject(true);
                        UIManager.ShowPage(UI_PAGES_ID.POP_UP);
                        PopUp.Instance.SetData<AnimalController>(this, SupermallConstants.Barn_Capacity, SupermallConstants.You_dont_have_enough_storage_to_continue, PopUp.PopUpType.ITEMS_SHORTAGE, PopUp.Type.CONFIRMATION);
                    }
                }
                break;

            // Same feed and collect flow as the hen coop, using milk and the milk pot, plus a
            // tutorial step check.
            case FACTORY_TYPE.COWSHED:
                if (ShowInputUI.Instance.product != null && productionItem.State == 2)
                {
                    ShowInputUI.Instance.DisableOther(true);
                    List<ProductInfo> missingResources = new List<ProductInfo>();
                    for (int i = 0; i < productionItem.ProductInfo.Ingredient.Length; i++)
                    {
                        ProductInfo ingr = Inventory.GetProduct(productionItem.ProductInfo.Ingredient[i].Id);
                        if (ingr.Qty < productionItem.ProductInfo.Ingredient[i].Qty)
                        {
                            missingResources.Add(new ProductInfo((int)productionItem.ProductInfo.Ingredient[i].Id,
                                Mathf.Abs(ingr.Qty - productionItem.ProductInfo.Ingredient[i].Qty), ingr.Name));
                        }
                    }
                    if (missingResources.Count == 0)
                    {
                        SoundManager.Play(SOUND.FEED_ANIMAL);
                        for (int i = 0; i < productionItem.ProductInfo.Ingredient.Length; i++)
                        {
                            ProductInfo ingr = Inventory.GetProduct(productionItem.ProductInfo.Ingredient[i].Id);

                            Seeds seed = GameObjectPooling.Instance.getSeedsObject();
                            seed.gameObject.SetActive(true);
                            seed.transform.localScale = new Vector3(1, 1, 1);
                            seed.transform.SetParent(MapEngine.Instance.transform);
                            seed.transform.position = this.transform.position;
                            seed.SetDetails(LoadAllAssets.GetProductIconO(ingr.OrganincProductIconName), productionItem.ProductInfo.Ingredient[i].Qty);
                            ShowInputUI.Instance.product.RemoveCount(productionItem.ProductInfo.Ingredient[i].Qty);
                            ProductInputDetails.Instance.updateUI();
                        }

                        if (productionItem.Job != null)
                        {
                            if (JobController.getInstance().jobList.Contains(productionItem.Job))
                            {
                                JobController.getInstance().jobList.Remove(productionItem.Job);
                            }
                            productionItem.Job = null;
                        }

                        productionItem.Parent.State = 2;
                        productionItem.State = 0;
                        productionItem.Job = new Job(Util.getCurrentMillis(true), productionItem.ProductInfo.Time, productionItem);
                        JobController.getInstance().addJob(productionItem.Job);
                        LocalNotificationManager.Instance.addItemCompletedNotification(productionItem.ProductInfo.Name, Mathf.RoundToInt((float)TimeSpan.FromMilliseconds((double)productionItem.ProductInfo.Time).TotalSeconds));

                        productionItem.updateTasksAndAchivements();
                        // If the current tutorial step is a drag onto the cow shed, feeding marks
                        // that step done.
                        if (Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag != null && Singleton<FtueManager>.Instance.getActualCurrentHelp().action == ACTION_TO_DO.DRAG)
                        {
                            if (Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag.Equals(SupermallConstants.TAG_CowShed))
                            {
                                FtueManager.callHelpActionDone();
                            }
                        }
                        HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);
                    }
                    else
                    {
                        ProductInputDetails.Instance.disableUi();
                        ShowTimeUI.Instance.DisableObject();
                        ShowInputUI.Instance.DisableObject(true);
                        UIManager.ShowPage(UI_PAGES_ID.MISSING_RESOURCE);
                        NotEnoughResourceHandler.Instance.setData(missingResources, NOT_ENOUGH_RESOURCE_TYPE.TYPE_MAP_ITEM_VIEW, mapItemView, ShowInputUI.Instance.product);
                    }
                }
                else if (ShowInputUI.Instance.product == null && productionItem.State == 1 && ShowInputUI.Instance.CollectItemType == COLLECT_ITEM.MILK_POT)
                {
                    ShowInputUI.Instance.DisableOther(true);
                    SoundManager.Play(SOUND.COW);
                    if (GameEngine.xpDetails.BARN_CAPACITY >= (Inventory.Instance.totalItems() +  productionItem.ProductInfo.ProductionUnit))
                    {
                        // Removes milk from the parent's pending products before choosing the
                        // parent state 5 or 3.
                        productionItem.Parent.ProductToCollect.Remove(PRODUCT_IDS.MILK);
                        productionItem.State = 2;

						if (productionItem.Parent.ProductToCollect.Count > 0)
						{
							productionItem.Parent.State = 5;
						} else{
                            productionItem.Parent.State = 3;
                        }
                        SoundManager.Stop(SOUND.COLLECT_ITEM);
                        SoundManager.Play(SOUND.COLLECT_ITEM);
                        Inventory.AddProductUnitQty(productionItem.ItemID);
                        HudEffect.Insatnce.addXpEffect(mapItemView.transform.position, Util.CalculateXp(Inventory.GetProduct(productionItem.ItemID).Time));
                        MapEngine.Instance.showEffect(mapItemView.transform.position, 3, 1.5f);
                        Sprite sp = LoadAllAssets.GetProductIconO(productionItem.ProductInfo.OrganincProductIconName);
                        HudEffect.Insatnce.Effect(mapItemView.transform.position, EFFECT_TYPE.BARN, productionItem.ProductInfo.ProductionUnit.ToString(), sp, true);
                        ToDoHandler.getInstance().updateAchivement(productionItem.ProductInfo.Id, TaskType.Collect_Product, productionItem.ProductInfo.ProductionUnit);
                        ToDoHandler.getInstance().updateTask(productionItem.ProductInfo.Id, TaskType.Collect_Product, productionItem.ProductInfo.ProductionUnit);
                        if (Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag != null && Singleton<FtueManager>.Instance.getActualCurrentHelp().action == ACTION_TO_DO.DRAG)
                        {
                            if (Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag.Equals(SupermallConstants.TAG_CowShed))
                            {
                                FtueManager.callHelpActionDone();
                            }
                        }

                        HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);
                    }
                    else
                    {
                        ProductInputDetails.Instance.disableUi();
                        ShowTimeUI.Instance.DisableObject();
                        ShowInputUI.Instance.DisableObject(true);
                        UIManager.ShowPage(UI_PAGES_ID.POP_UP);
                        PopUp.Instance.SetData<AnimalController>(this, SupermallConstants.Barn_Capacity, SupermallConstants.You_dont_have_enough_storage_to_continue, PopUp.PopUpType.ITEMS_SHORTAGE, PopUp.Type.CONFIRMATION);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Snaps the hen to slot 0, 1 or 2 for item state 2, 0 or 1; any other state leaves it where it
    /// is.
    /// </summary>
    void HenStages()
    {
        int a = productionItem.State;

        if (a == 2)
        {
            this.transform.localPosition = AnimPostions[0];
        }
        else if (a == 0)
        {
            this.transform.localPosition = AnimPostions[1];
        }
        else if (a == 1)
        {
            this.transform.localPosition = AnimPostions[2];
        }
    }

    /// <summary>
    /// Acts only while the map item is in state 2. It cancels the current walk and sets fly, so
    /// that the next cycle CustomLateUpdate starts plays state 12 for its whole move.
    /// </summary>
    public void CustomMouseUp()
    {
        if (mapItemView != null && mapItemView.Item.State == 2)
        {
            if (corutine != null)
            {
                StopCoroutine(corutine);
            }
            isloopRunning = false;
            fly = true;
        }
    }
}

/*
 * Shows a timer popup anchored over a tapped map building, with the remaining time, a progress bar
 * and the gem cost of skipping its Job; for production factories it also rebuilds a row of
 * production-queue slots. SetData positions and fills the popup and stores the factory type and
 * item. updateUi later rebuilds the same content from those stored fields, so SetData must have
 * run first. LateUpdate recomputes the time, bar width and requiredGems each frame from the shared
 * Job, and Skip charges that requiredGems, finishes the job and starts a delayed coroutine. Other
 * scripts reach the popup through the static Instance.
 */
using Assets.SimpleLocalization;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShowTimeUI : MonoBehaviour
{

    /// <summary>
    /// Set in SetData to the tap-to-speed-up hint, in the current localized font.
    /// </summary>
    public Text hintText;

    public RectTransform slotsRect;

    /// <summary>
    /// Skip button animator. Its GameObject is shown only while Job is non-null, and its integer
    /// parameter named by SupermallConstants.State is 1 while the forced-buy tutorial is pending
    /// and 0 after it.
    /// </summary>
    public Animator skipBtnAnimator;

    /// <summary>
    /// Assigned in Awake, so the most recently awakened popup is the one other scripts and
    /// changeHandState reach.
    /// </summary>
    public static ShowTimeUI Instance;
    /// <summary>
    /// Prefabs: queObject is instantiated once per unlocked queue slot, and queBuyObject once as
    /// the button for unlocking the next slot.
    /// </summary>
    public GameObject queObject, queBuyObject;                          // use for production ques

    /// <summary>
    /// updateUi and pointerEntered read this stored value instead of taking a type argument.
    /// </summary>
    private FACTORY_TYPE factoryType;                                      // Give si the type of item for which build progress is run.
    /// <summary>
    /// Object is the popup root. isActive reports its state, its children other than the last are
    /// shown or hidden together, and its child 0 gates LateUpdate. handObject is the tutorial
    /// pointer.
    /// </summary>
    public GameObject Object, handObject;
    public Text Heading, Time;
    public Text Gems;
    /// <summary>
    /// Width runs from 0 to 192 with the job's percentage, and the height stays 29.
    /// </summary>
    public RectTransform ProgressBar;
    /// <summary>
    /// Two slot rows: queue slots 0 to 4 go in the upper row and slots 5 onward in the lower row.
    /// Rebuilds keep child 0 of the upper row but empty the lower row completely.
    /// </summary>
    public GameObject productionQueueObject,productionQueueObjectlower;
    /// <summary>
    /// Job whose time is displayed; null hides the skip button and stops LateUpdate's refresh. For
    /// an open production factory with a non-empty queue, it is replaced by the first queued
    /// product's job.
    /// </summary>
    private Job Job;
    /// <summary>
    /// Set every LateUpdate from the remaining time and charged by Skip. It is forced to 0 until
    /// the tutorial help is complete, which makes skipping free.
    /// </summary>
    private int requiredGems;

    /// <summary>
    /// Item the popup is showing. SetData stores it, and updateUi, pointerEntered and
    /// openSkipForOtherFarmItem reuse it.
    /// </summary>
    private MapItem mapItem;

    public Text factoryName;

    /// <summary>
    /// changePostion uses its rect height to keep the popup's lower half on screen.
    /// </summary>
    public RectTransform recttra;
    public FACTORY_TYPE Factory_Type
    {
        get
        {
            return factoryType;
        }
    }
    void Awake()
    {
        Instance = this;
    }

    public MapItem Item
    {
        get
        {
            return mapItem;
        }
    }

    /// <summary>
    /// Opens the popup over the building at position. After the screen point is clamped and the
    /// labels are localized, the factory type picks the layout. Open production factories get the
    /// queue rows, and Job may become the queue head's. Production factories under construction get
    /// the timer panel and the construction sound. All other types get the timer panel, with the
    /// queue rows and ShowInputUI hidden. The skip button and tutorial hand are settled last, after
    /// Job may have changed.
    /// </summary>
    public void SetData(Transform position, string heading, Job job, FACTORY_TYPE type, MapItem item)
    {
        // While another UI is active the call does nothing, so the previous item, type and Job
        // stay in place.
        if (UIManager.isUIActive)
        {
            return;
        }
        hintText.text = SupermallConstants.Tap_to_speed_up_the_progress;
        hintText.font = Localise.getFont();
        factoryType = type;
        mapItem = item;
        handObject.SetActive(false);
        Object.SetActive(true);
        // The building's world position is converted to screen space for the overlay, and
        // changePostion may then raise it.
        Vector3 pos = CameraController.mainCamera.WorldToScreenPoint(position.position);
        transform.position = pos;
        changePostion(pos);
        Heading.text = heading;
        Heading.font = Localise.getFont();

        this.Job = job;

        // The same checks after the switch override this first skip/hand setup. The animator state
        // set here survives only when the later block skips its FTUE_INDEX branch.
        if (this.Job != null)
        {
            skipBtnAnimator.gameObject.SetActive(true);
        }
        else
        {
            skipBtnAnimator.gameObject.SetActive(false);
        }
        if (!Singleton<FtueManager>.Instance.ForcefullBuyShown)
        {
            skipBtnAnimator.SetInteger(SupermallConstants.State, 1);
            handObject.SetActive(true);
        }
        else
        {
            handObject.SetActive(false);
            skipBtnAnimator.SetInteger(SupermallConstants.State, 0);
        }
        // The seven production factory types share one case; every other type falls to default.
        switch (factoryType)
        {
            case FACTORY_TYPE.PASTRY:
                case FACTORY_TYPE.TEXTILE:
                case FACTORY_TYPE.TAILOR:
                case FACTORY_TYPE.SNACK:
                case FACTORY_TYPE.BAKERY:
                case FACTORY_TYPE.DAIRY:
                case FACTORY_TYPE.ICECREAM:
                // The queue layout needs the building past both construction states and an opening
                // effect. If neither this test nor the under-construction test matches, the switch
                // changes nothing and the rows keep their previous visibility.
                if(item.State != FactoryDetails.STATE_FACTORYBUILDING_UNDER_CONSTRUCTION && item.State != FactoryDetails.STATE_FACTORYBUILDING_CONSTRUCTION_OVER && item.HasOpeningEffect()){
                productionQueueObject.SetActive(true);
                productionQueueObjectlower.SetActive(true);
                // With products queued, the first queued product takes over: its localized name
                // becomes the heading and its Job drives the timer and the skip cost.
                if (mapItem.QueueForProduction.Count > 0)
                {
                    // The last child of Object is left out of every show/hide loop.
                    for (int i = 0; i < Object.transform.childCount - 1; i++)
                    {
                        Object.transform.GetChild(i).gameObject.SetActive(true);
                    }
                    Heading.text = Inventory.getProductNameLocalised(mapItem.QueueForProduction[0].ProductInfo.Id);
                    Heading.font = Localise.getFont();
                    this.Job = mapItem.QueueForProduction[0].Job;

                    // Starting at index 1 keeps child 0 of the upper row. Destroy is deferred to
                    // the end of the frame, so childCount does not shrink during the loop and the
                    // new slots sit beside old ones that vanish later.
                    for (int i = 1; i < productionQueueObject.transform.childCount; i++)
                    {
                        Destroy(productionQueueObject.transform.GetChild(i).gameObject);
                    }
                    for (int i = 0; i < productionQueueObjectlower.transform.childCount; i++)
                    {
                        Destroy(productionQueueObjectlower.transform.GetChild(i).gameObject);
                    }
                    // One slot is made per unlocked queue slot. Example: CurrentQueCount 7 with 3
                    // queued products gives icons in slots 0 to 2, empty slots 3 and 4 in the
                    // upper row, and empty slots 5 and 6 in the lower row. Queued products beyond
                    // CurrentQueCount get no slot.
                    for (int i = 0; i < item.CurrentQueCount; i++)
                    {
                        if (i < mapItem.QueueForProduction.Count)
                        {
                            GameObject obj = Instantiate(queObject);
                                // SetParent keeps the world transform, which is why each slot's
                                // localScale is assigned only after parenting.
                                if (i < 5)
                                {
                                    obj.transform.SetParent(productionQueueObject.transform);
                                }
                                else
                                {
                                    obj.transform.SetParent(productionQueueObjectlower.transform);
                                }
                            // Slot 0 holds the product whose Job the timer shows and is drawn 1.3
                            // times larger.
                            if (i == 0)
                            {
                                obj.transform.localScale = new Vector3(1.3f, 1.3f, 1);
                            }
                            else
                            {
                                obj.transform.localScale = Vector3.one;
                            }
                            obj.GetComponent<ProductionQueObjectUI>().setData(LoadAllAssets.GetProductIconO(mapItem.QueueForProduction[i].ProductInfo.OrganincProductIconName), item);
                        }
                        else
                        {
                            // Unlocked slots with nothing queued get a null sprite.
                            GameObject obj = Instantiate(queObject);
                            if (i < 5)
                            {
                                obj.transform.SetParent(productionQueueObject.transform);
                            }
                            else
                            {
                                obj.transform.SetParent(productionQueueObjectlower.transform);
                            }
                            obj.transform.localScale = Vector3.one;
                            obj.GetComponent<ProductionQueObjectUI>().setData(null, item);
                        }
                    }
                    // A buy button follows the slots while more can be unlocked. It goes in the
                    // row the next slot index would use, priced QUE_PRICE indexed by the current
                    // count; 3 unlocked slots show QUE_PRICE[3] as text.
                    if (item.CurrentQueCount < item.MaxQueCount)
                    {
                        GameObject obj = Instantiate(queBuyObject);
                        if (item.CurrentQueCount < 5)
                        {
                            obj.transform.SetParent(productionQueueObject.transform);
                        }
                        else
                        {
                            obj.transform.SetParent(productionQueueObjectlower.transform);
                        }
                        obj.transform.localScale = Vector3.one;
                        obj.GetComponent<BuyProductionQueItem>().SetData(item, Factory.QUE_PRICE[item.CurrentQueCount] + "");
                    }
                }
                else
                {
                        // Empty queue: the panel children are hidden, which includes child 0 when
                        // Object has more than one child and so stops LateUpdate's refresh. Job
                        // keeps the value passed in, and every unlocked slot is drawn empty.
                        for (int i = 0; i < Object.transform.childCount - 1; i++)
                        {
                            Object.transform.GetChild(i).gameObject.SetActive(false);
                        }

                        for (int i = 1; i < productionQueueObject.transform.childCount; i++)
                        {
                            Destroy(productionQueueObject.transform.GetChild(i).gameObject);
                        }
                        for (int i = 0; i < productionQueueObjectlower.transform.childCount; i++)
                        {
                            Destroy(productionQueueObjectlower.transform.GetChild(i).gameObject);
                        }
                        for (int i = 0; i < item.CurrentQueCount; i++)
                    {
                        GameObject obj = Instantiate(queObject);
                            if (i < 5)
                            {
                                obj.transform.SetParent(productionQueueObject.transform);
                            }
                            else
                            {
                                obj.transform.SetParent(productionQueueObjectlower.transform);
                            }
                            obj.transform.localScale = Vector3.one;
                        obj.GetComponent<ProductionQueObjectUI>().setData(null, item);
                    }
                    if (item.CurrentQueCount < item.MaxQueCount)
                    {
                        GameObject obj = Instantiate(queBuyObject);
                            if (item.CurrentQueCount<5)
                            {
                                obj.transform.SetParent(productionQueueObject.transform);
                            }
                            else
                            {
                                obj.transform.SetParent(productionQueueObjectlower.transform);
                           }
                            obj.transform.localScale = Vector3.one;
                        obj.GetComponent<BuyProductionQueItem>().SetData(item, Factory.QUE_PRICE[item.CurrentQueCount] + "");
                    }
                }

                // Both queue cases show the rows here, and ShowInputUI is anchored to the upper
                // row.
                productionQueueObject.SetActive(true);
                productionQueueObjectlower.SetActive(true);
                ShowInputUI.Instance.SetData(productionQueueObject.transform, mapItem, factoryType);
                factoryName.text = Factory.getFactoryName(mapItem.FactoryDetails.TYPE);
                factoryName.font = Localise.getFont();
            }else if (item.State == FactoryDetails.STATE_FACTORYBUILDING_UNDER_CONSTRUCTION && item.HasOpeningEffect()){
                    if (!SoundManager.isplaying(SOUND.CONSTRUCTION))
                    {
                        SoundManager.Play(SOUND.CONSTRUCTION);
                    }
                    for (int i = 0; i < Object.transform.childCount - 1; i++)
                    {
                        Object.transform.GetChild(i).gameObject.SetActive(true);
                    }
                    productionQueueObject.SetActive(false);
                    productionQueueObjectlower.SetActive(false);
                    handObject.SetActive(false);
                }
                break;
            // Non-production types show only the timer panel, and the queue rows and ShowInputUI
            // are hidden.
            default:
                for (int i = 0; i < Object.transform.childCount - 1; i++)
                {
                    Object.transform.GetChild(i).gameObject.SetActive(true);
                }
                productionQueueObjectlower.SetActive(false);
                productionQueueObject.SetActive(false);
                ShowInputUI.Instance.DisableObject(true);
                break;
        }
        // Final skip/hand pass, using Job as possibly replaced above. During the forced-buy
        // tutorial the hand and animator state 1 are set, except at FtueIndex.SKIP_FOR_1ST_SELL,
        // where the hand stays hidden.
        handObject.SetActive(false);
        if (this.Job != null)
        {
            skipBtnAnimator.gameObject.SetActive(true);
        }
        else
        {
            skipBtnAnimator.gameObject.SetActive(false);
        }
        if (!Singleton<FtueManager>.Instance.ForcefullBuyShown)
        {
            if (Singleton<FtueManager>.Instance.FTUE_INDEX != FtueIndex.SKIP_FOR_1ST_SELL)
            {
                skipBtnAnimator.SetInteger(SupermallConstants.State, 1);
                handObject.SetActive(true);
            }
        }
        else
        {
            handObject.SetActive(false);
            skipBtnAnimator.SetInteger(SupermallConstants.State, 0);
        }
    }

    /// <summary>
    /// Raises the popup if its lower half would fall below the screen bottom at y = 0: y - (y -
    /// h/2) reduces to h/2, so the lower edge sits at 0. Example: y 40 and height 200 give 40 - 100
    /// &lt; 0, so y becomes 100. Higher positions are left as SetData set them, and the top edge is
    /// not checked.
    /// </summary>
    public void changePostion(Vector3 postionToSet){
		float diffHeight = recttra.rect.height / 2;
        if (postionToSet.y - diffHeight < 0)
        {
            postionToSet.y = postionToSet.y - (postionToSet.y - diffHeight);
            transform.position = postionToSet;
        }
    }
    /// <summary>
    /// Rebuilds the popup for the item and type stored by the last SetData, without moving it;
    /// mapItem must already be set for production types. Unlike SetData, it does not check the
    /// construction state or HasOpeningEffect, sets factoryName before the queue, and its final
    /// tutorial pass has no FTUE_INDEX exception.
    /// </summary>
    public void updateUi()
    {
        if (UIManager.isUIActive)
        {
            return;
        }
        handObject.SetActive(false);
        if (this.Job != null)
        {
            skipBtnAnimator.gameObject.SetActive(true);
        }
        else
        {
            skipBtnAnimator.gameObject.SetActive(false);
        }
        if (!Singleton<FtueManager>.Instance.ForcefullBuyShown)
        {
            skipBtnAnimator.SetInteger(SupermallConstants.State, 1);
            handObject.SetActive(true);
        }
        else
        {
            handObject.SetActive(false);
            skipBtnAnimator.SetInteger(SupermallConstants.State, 0);
        }
        switch (factoryType)
        {
            case FACTORY_TYPE.BAKERY:
            case FACTORY_TYPE.DAIRY:
            case FACTORY_TYPE.TEXTILE:
            case FACTORY_TYPE.TAILOR:
            case FACTORY_TYPE.SNACK:
            
            case FACTORY_TYPE.ICECREAM:

            case FACTORY_TYPE.PASTRY:
                factoryName.text = Factory.getFactoryName(mapItem.FactoryDetails.TYPE);
                factoryName.font = Localise.getFont();
                // Same rebuild as SetData: the heading and Job follow the first queued product.
                if (mapItem.QueueForProduction.Count > 0)
                {
                    for (int i = 0; i < Object.transform.childCount - 1; i++)
                    {
                        Object.transform.GetChild(i).gameObject.SetActive(true);
                    }
                    Heading.text = Inventory.getProductNameLocalised(mapItem.QueueForProduction[0].ProductInfo.Id);
                    Heading.font = Localise.getFont();
                    this.Job = mapItem.QueueForProduction[0].Job;

                    for (int i = 1; i < productionQueueObject.transform.childCount; i++)
                    {
                        Destroy(productionQueueObject.transform.GetChild(i).gameObject);
                    }
                    for (int i = 0; i < productionQueueObjectlower.transform.childCount; i++)
                    {
                        Destroy(productionQueueObjectlower.transform.GetChild(i).gameObject);
                    }
                    // Slot layout as in SetData: indices 0 to 4 go in the upper row, 5 onward in
                    // the lower row, and slot 0 is scaled 1.3.
                    for (int i = 0; i < mapItem.CurrentQueCount; i++)
                    {
                        if (i < mapItem.QueueForProduction.Count)
                        {
                            GameObject obj = Instantiate(queObject);
                            if (i < 5)
                            {
                                obj.transform.SetParent(productionQueueObject.transform);
                            }
                            else
                            {
                                obj.transform.SetParent(productionQueueObjectlower.transform);
                            }
                            if (i == 0)
                            {
                                obj.transform.localScale = new Vector3(1.3f, 1.3f, 1);
                            }
                            else
                            {
                                obj.transform.localScale = Vector3.one;
                            }
                            obj.GetComponent<ProductionQueObjectUI>().setData(LoadAllAssets.GetProductIconO(mapItem.QueueForProduction[i].ProductInfo.OrganincProductIconName), mapItem);
                        }
                        else
                        {
                            GameObject obj = Instantiate(queObject);
                            if (i < 5)
                            {
                                obj.transform.SetParent(productionQueueObject.transform);
                            }
                            else
                            {
                                obj.transform.SetParent(productionQueueObjectlower.transform);
                            }
                            obj.transform.localScale = Vector3.one;
                            obj.GetComponent<ProductionQueObjectUI>().setData(null, Item);
                        }
                    }
                    // The buy button is priced QUE_PRICE[CurrentQueCount] and placed after the
                    // last slot.
                    if (mapItem.CurrentQueCount < mapItem.MaxQueCount)
                    {
                        GameObject obj = Instantiate(queBuyObject);
                        if (mapItem.CurrentQueCount < 5)
                        {
                            obj.transform.SetParent(productionQueueObject.transform);
                        }
                        else
                        {
                            obj.transform.SetParent(productionQueueObjectlower.transform);
                        }
                        obj.transform.localScale = Vector3.one;
                        obj.GetComponent<BuyProductionQueItem>().SetData(mapItem, Factory.QUE_PRICE[mapItem.CurrentQueCount] + "");
                    }
                }
                else
                {
                    // An empty queue hides the panel children and leaves Job unchanged.
                    for (int i = 0; i < Object.transform.childCount - 1; i++)
                    {
                        Object.transform.GetChild(i).gameObject.SetActive(false);
                    }

                    for (int i = 1; i < productionQueueObject.transform.childCount; i++)
                    {
                        Destroy(productionQueueObject.transform.GetChild(i).gameObject);
                    }
                    for (int i = 0; i < productionQueueObjectlower.transform.childCount; i++)
                    {
                        Destroy(productionQueueObjectlower.transform.GetChild(i).gameObject);
                    }
                    for (int i = 0; i < mapItem.CurrentQueCount; i++)
                    {
                        GameObject obj = Instantiate(queObject);

                        if (i < 5)
                        {
                            obj.transform.SetParent(productionQueueObject.transform);
                        }
                        else
                        {
                            obj.transform.SetParent(productionQueueObjectlower.transform);
                        }
                        obj.transform.localScale = Vector3.one;
                        obj.GetComponent<ProductionQueObjectUI>().setData(null, Item);
                    }
                    if (mapItem.CurrentQueCount < mapItem.MaxQueCount)
                    {
                        GameObject obj = Instantiate(queBuyObject);
                        if (mapItem.CurrentQueCount < 5)
                        {
                            obj.transform.SetParent(productionQueueObject.transform);
                        }
                        else
                        {
                            obj.transform.SetParent(productionQueueObjectlower.transform);
                        }
                        obj.transform.localScale = Vector3.one;
                        obj.GetComponent<BuyProductionQueItem>().SetData(mapItem, Factory.QUE_PRICE[mapItem.CurrentQueCount] + "");
                    }
                }

                productionQueueObject.SetActive(true);
                productionQueueObjectlower.SetActive(true);
                ShowInputUI.Instance.SetData(productionQueueObject.transform, mapItem, factoryType);
                break;
            // Non-production types show only the timer panel, and the queue rows and ShowInputUI
            // are hidden.
            default:
                for (int i = 0; i < Object.transform.childCount - 1; i++)
                {
                    Object.transform.GetChild(i).gameObject.SetActive(true);
                }
                productionQueueObject.SetActive(false);
                productionQueueObjectlower.SetActive(false);
                ShowInputUI.Instance.DisableObject(true);
                break;
        }
        // Skip button visibility reflects Job after the queue head may have replaced it.
        handObject.SetActive(false);
        if (this.Job != null)
        {
            skipBtnAnimator.gameObject.SetActive(true);
        }
        else
        {
            skipBtnAnimator.gameObject.SetActive(false);
        }
        if (!Singleton<FtueManager>.Instance.ForcefullBuyShown)
        {
            skipBtnAnimator.SetInteger(SupermallConstants.State, 1);
            handObject.SetActive(true);

        }
        else
        {
            handObject.SetActive(false);
            skipBtnAnimator.SetInteger(SupermallConstants.State, 0);
        }
    }

    /// <summary>
    /// Runs 0.2 s after being started. If the shown item is a farm, it searches the map views of
    /// items with the same ItemId for the first one the enumeration yields in STATE_WORKING_ON. It
    /// moves the camera there, marks that view as clicked and ends scrolling. With no working farm,
    /// or a null lookup result, nothing happens.
    /// </summary>
    IEnumerator openSkipForOtherFarmItem()
    {
        yield return new WaitForSeconds(0.2f);
        if (mapItem!=null &&mapItem.FactoryDetails.TYPE == FACTORY_TYPE.FARM)
        {
            var temp = MapEngine.Instance.getItemsOfType(mapItem.ItemId);
            GameObject itemObjectForFTUE = null;

            if (temp != null)
            {
                foreach (KeyValuePair<string, MapItemView> entry in temp)
                {
                    if (entry.Value.Item.State == FactoryDetails.STATE_WORKING_ON)
                    {
                        itemObjectForFTUE = entry.Value.gameObject;
                        break;
                    }
                }
            }
            if (itemObjectForFTUE != null)
            {
                MapItemView itemView = itemObjectForFTUE.GetComponent<MapItemView>();
                CameraController.moveCameraToDest(itemObjectForFTUE, false);
                CameraController.clickedItemView = itemView;
                CameraController.Scrolling = false;
            }
        }
    }
    /// <summary>
    /// Runs 0.2 s after being started and advances the tutorial. When the current help step targets
    /// the farm tag, it searches the views from getItemsOfType(1) for the first in
    /// STATE_WORKING_ON. If none is found, the tutorial hand is hidden, ForcefullBuyShown is set
    /// and the step is reported done. If one is found, the popup is reopened over it. Any other
    /// step is simply reported done.
    /// </summary>
    IEnumerator changeHandState()
    {
        yield return new WaitForSeconds(.2f);
        if (Singleton<FtueManager>.Instance.getActualCurrentHelp().actionObjectTag.Equals(SupermallConstants.TAG_Farm))
        {
            var ftueFarms = MapEngine.Instance.getItemsOfType(1).Values.ToArray();
            var farms = new GameObject[ftueFarms.Length];
            for (int i = 0; i < ftueFarms.Length; i++)
            {
                farms[i] = ftueFarms[i].gameObject;
            }
            GameObject itemObjectForFTUE = null;
            for (int i = 0; i < farms.Length; i++)
            {
                GameObject obj = farms[i];
                if (obj.GetComponent<MapItemView>().Item.State == FactoryDetails.STATE_WORKING_ON)
                {
                    itemObjectForFTUE = obj;
                    break;
                }
            }
            if (itemObjectForFTUE == null)
            {
                Singleton<FtueManager>.Instance.Hand.SetActive(false);
                Singleton<FtueManager>.Instance.ForcefullBuyShown = true;
                FtueManager.callHelpActionDone();
            }
            else
            {
                Singleton<FtueManager>.Instance.Hand.SetActive(false);
                MapItemView view = itemObjectForFTUE.GetComponent<MapItemView>();
                // The title and Job come from the found view's first ProductionItems entry, so
                // that list must not be empty.
                Instance.SetData(view.transform, Inventory.getProductNameLocalised(view.Item.ProductionItems[0].ProductInfo.Id), view.Item.ProductionItems[0].Job, view.FactoryType, view.Item);
            }
        }
        else
        {
            FtueManager.callHelpActionDone();
        }
    }

    /// <summary>
    /// Charges the requiredGems computed by the most recent LateUpdate, so the price is at most one
    /// frame old. Job must be non-null here.
    /// </summary>
    public void Skip()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        // subtract the gems as per the remaining time.
        if (XP.Gems >= requiredGems)
        {
            XP.Gems -= requiredGems;
            Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Gems_Key, requiredGems, "Time Skip");

            // finish the job
            this.Job.FinishThisTask();

            // While the forced-buy tutorial is pending and help is incomplete, the coroutine named
            // by SupermallConstants.changeHandState starts; otherwise the one named by
            // SupermallConstants.openSkipForOtherFarmItem starts. Starting by string needs the
            // name to match a coroutine method on this component.
            if (!Singleton<FtueManager>.Instance.ForcefullBuyShown && !Singleton<FtueManager>.Instance.isHelpComplete())
            {
                StartCoroutine(SupermallConstants.changeHandState);
            }
            else
            {
                StartCoroutine(SupermallConstants.openSkipForOtherFarmItem);
            }

            // The popup and the input panel are hidden once the job is finished.
            Object.SetActive(false);
            ShowInputUI.Instance.DisableObject(true);
        }
        else
        {
            // If Enough gems not here Open the gem tab in the Shop screen.   
            UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
            ShopScreen.Instance.setData(0);
        }
    }
    /// <summary>
    /// Returns false when Object is unassigned or destroyed, since Unity's null check also covers
    /// destroyed objects.
    /// </summary>
    public bool isActive()
    {
        return ((Object != null) && Object.activeSelf);
    }
    /// <summary>
    /// Refreshes only while Object and its child 0 are active. Example: Percentage 50 gives a bar
    /// 96 wide. requiredGems follows the remaining time and stays 0 until tutorial help is
    /// complete.
    /// </summary>
    private void LateUpdate()
    {
        if (Object == null)
            return;
        if (!Object.activeSelf)
            return;
        if (!(Object.transform.GetChild(0).gameObject.activeSelf))
            return;

        if (Job != null)
        {
            Time.text = Util.GetTimeStringfromMilliseconnds(Job.RemainingTime);
            ProgressBar.sizeDelta = new Vector2(192 * Job.Percentage / 100, 29);

            requiredGems = Util.CalculateGems(Job.RemainingTime);
            if (!Singleton<FtueManager>.Instance.isHelpComplete())
            {
                requiredGems = 0;
            }
            Gems.text = requiredGems + "";
            Gems.font = Localise.getFont();
        }
    }

    /// <summary>
    /// Hides the popup and stops the construction sound. The popup stays open while create-item
    /// help is shown, the cream tutorial flag is set and the to-do list holds task 43 of type
    /// Create_Product.
    /// </summary>
    public void DisableObject()
    {
        if (Singleton<FtueManager>.Instance.CreateItemHelpShown && MapEngine.isCreateCreamFtueShow && ToDoHandler.getInstance().Contains(43, TaskType.Create_Product))
        {
            return;
        }
        if (Object != null)
        {
            Object.SetActive(false);
        }
        if (SoundManager.isplaying(SOUND.CONSTRUCTION))
        {
            SoundManager.Stop(SOUND.CONSTRUCTION);
        }
    }

    /// <summary>
    /// While the popup is active for a production factory, forwards the pointer to the map view
    /// matching ItemId and UniqueId, calling CustomMouseOver when one exists; other types do
    /// nothing. The lookup runs twice, once for the null check and once for the call.
    /// </summary>
    public void pointerEntered()
    {
        if (Instance.isActive())
        {
            switch (factoryType)
            {
                case FACTORY_TYPE.PASTRY:
                    case FACTORY_TYPE.TEXTILE:
                    case FACTORY_TYPE.TAILOR:
                    case FACTORY_TYPE.SNACK:
                case FACTORY_TYPE.BAKERY:
                case FACTORY_TYPE.DAIRY:
                case FACTORY_TYPE.ICECREAM:
                    if (MapEngine.Instance.getItemViewWithUniqueId(mapItem.ItemId, mapItem.UniqueId) != null)
                    {
                        MapEngine.Instance.getItemViewWithUniqueId(mapItem.ItemId, mapItem.UniqueId).CustomMouseOver();
                    }
                    break;
            }
        }
    }
}

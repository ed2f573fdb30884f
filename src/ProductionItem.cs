/*
 * One production slot of a MapItem, holding the product it makes, its running job and a state
 * code. The slot keeps a reference to its parent item. When its job completes, it marks itself
 * complete, adds its product to the parent's collect list and removes the head of the parent's
 * queue. It then either starts the next queued slot's job or updates the parent's state, and
 * refreshes any open factory UI. State changes raise AnimalStateChange only for slots whose parent
 * is a cowshed or hencoop.
 */
using SimpleJSON;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ProductionItem : JobCallbacks, ICloneable
{
    /// <summary>
    /// Slot state codes. They are numbered differently from MapItem's state codes.
    /// </summary>
    public const int STATE_IS_WORKING = 0;
    public const int STATE_IS_COMPLETE = 1;
    public const int STATE_IS_FREE = 2;
    public const int STATE_IS_LOCKED = 3;
    public const int STATE_IS_SKIP = 4;
    public const int STATE_PRODUCTION_ON = 0;
    public static event Action<ProductionItem, int> AnimalStateChange;
    private PRODUCT_IDS itemID;
    private Job job;
    /// <summary>
    /// The parent and product info are skipped by serialization and by getJson, so a rebuilt slot
    /// needs them set again through the Parent and ProductInfo setters; jobCompleted reads parent
    /// directly.
    /// </summary>
    [NonSerialized]
    private MapItem parent;
    [NonSerialized]
    private ProductInfo productInfo;
    /// <summary>
    /// New slots start locked unless their creator assigns another state.
    /// </summary>
    private int state= STATE_IS_LOCKED;

    public ProductionItem(PRODUCT_IDS id, MapItem parent)
    {
        itemID = id;
        this.parent = parent;
        productInfo = Inventory.GetProduct(id);
    }

    /// <summary>
    /// A slot with no product and no product info, used by farms; SetProductInfo can assign one
    /// later.
    /// </summary>
    public ProductionItem(MapItem parent)
    {
        itemID = PRODUCT_IDS.NONE;
        this.parent = parent;
    }

    public JSONObject getJson()
    {
        JSONObject jsonObject = new JSONObject();
        jsonObject.Add("st", new JSONNumber(state));
        jsonObject.Add("i_ID", new JSONNumber((int)itemID));
        if (job != null)
        {
            jsonObject.Add("j", job.getJson());
        }
        else
        {
            jsonObject.Add("j", new JSONObject());
        }
        return jsonObject;
    }
    public int State
    {
        get
        {
            return state;
        }

        set
        {
            state = value;

            if (AnimalStateChange != null)
            {
                // The event fires only for slots inside cowsheds or hencoops, and on every
                // assignment, including repeats.
                if (parent != null && (parent.ItemId == (int)FACTORY_TYPE.COWSHED || parent.ItemId == (int)FACTORY_TYPE.HENCOOP))
                {
                    AnimalStateChange(this, state);
                }
            }
        }
    }

    public PRODUCT_IDS ItemID
    {
        get
        {
            return itemID;
        }
    }

    public Job Job
    {
        get
        {
            return job;
        }

        set
        {
            job = value;
        }
    }

    public MapItem Parent
    {
        get
        {
            return parent;
        }

        set
        {
            parent = value;
        }
    }

    /// <summary>
    /// Makes a shallow copy: the job, parent and product info objects stay shared with the
    /// original.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }

    public ProductInfo ProductInfo
    {
        get
        {
            return productInfo;
        }

        set
        {
            productInfo = value;
        }
    }

    public void SetProductInfo(ProductInfo info)
    {
        productInfo = info;
        // The item id is taken from the info's Id so the two stay consistent. ResetProductInfo
        // clears both together.
        itemID = (PRODUCT_IDS)info.Id;
    }
    public void ResetProductInfo()
    {
        productInfo = null;
        itemID = PRODUCT_IDS.NONE;
    }

    public void updateTasksAndAchivements()
    {
        if (productInfo != null)
        {
            // Achievements are credited with the product's ProductionUnit, while tasks are
            // credited with 1 per call.
            productInfo.OrganicCreated = true;
            ToDoHandler.getInstance().updateAchivement(productInfo.Id, TaskType.Create_Product, Inventory.GetProduct(productInfo.Id).ProductionUnit);
            ToDoHandler.getInstance().updateTask(productInfo.Id, TaskType.Create_Product, 1);

        }
    }

    bool JobCallbacks.jobCompleted()
    {
        bool isAnimate = false;
        switch (state)
        {
            case STATE_IS_WORKING:
                State = STATE_IS_COMPLETE;
                isAnimate = true;

                parent.ProductToCollect.Add(itemID);

                if (FactoryCurrentProductionItemUI.Insatance != null && (int)FactoryCurrentProductionItemUI.Insatance.factoryType == parent.ItemId)
                {
                    FactoryProductionViewScreen.Instance.SetProductOnTop(itemID);
                    FactoryCurrentProductionItemUI.Insatance.DestroyCurrentQueueObj();
                }
                // The head of the parent's queue is taken to be the slot that just finished. If
                // another slot is then at the head, it gets a new job starting now and lasting its
                // product's Time, registered with JobController, and the parent becomes working.
                if (parent.QueueForProduction.Count > 0)
                {
                    parent.QueueForProduction.RemoveAt(0);
                }
                if (parent.QueueForProduction != null && parent.QueueForProduction.Count > 0)
                {
                    ProductionItem cloneItem = parent.QueueForProduction[0];
                    ProductInfo info = Inventory.GetProduct(cloneItem.ItemID);
                    cloneItem.Job = new Job(Util.getCurrentMillis(true), info.Time, cloneItem);
                    JobController.getInstance().addJob(cloneItem.Job);
                    parent.State = MapItem.STATE_IS_WORKING;

                    cloneItem.State = ProductionItem.STATE_IS_WORKING;
                }
                else
                {
                    parent.State = MapItem.STATE_IS_ALL_PRODUCT_FINISH;

                }

                // Closes the timer and input panels if they are showing this slot's parent.
                if (ShowTimeUI.Instance.isActive() && ShowTimeUI.Instance.Item.UniqueId == Parent.UniqueId)
                {
                    ShowTimeUI.Instance.DisableObject();
                    ShowInputUI.Instance.DisableObject(true);
                }
                break;

            case STATE_IS_COMPLETE:
                break;

            case STATE_IS_FREE:
                break;
            // A skipped slot finishes like a working one but starts no next job. The parent
            // becomes available for collection while queued slots remain, and all finished once
            // the queue is empty.
            case STATE_IS_SKIP:
                State = STATE_IS_COMPLETE;
                isAnimate = true;

                parent.ProductToCollect.Add(itemID);

                if (FactoryCurrentProductionItemUI.Insatance != null && (int)FactoryCurrentProductionItemUI.Insatance.factoryType == parent.ItemId)
                {
                    FactoryProductionViewScreen.Instance.SetProductOnTop(itemID);
                }
                if (parent.QueueForProduction.Count > 0)
                {
                    parent.QueueForProduction.RemoveAt(0);
                }
                // The ready sound is stopped before it is played so it restarts from the
                // beginning.
                SoundManager.Stop(SOUND.ITEM_READY);
                SoundManager.Play(SOUND.ITEM_READY);

                if (parent.QueueForProduction.Count <= 0)
                {
                    parent.State = MapItem.STATE_IS_ALL_PRODUCT_FINISH;
                }
                else
                {
                    parent.State = MapItem.STATE_IS_AVAILABLE_FOR_COLLECT;
                }
                break;
        }
        return isAnimate;
    }

}

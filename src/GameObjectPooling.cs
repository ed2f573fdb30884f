/*
 * Pre-creates and recycles UI and effect objects so gameplay can reuse them instead of
 * instantiating each time. Each pool coroutine fills one list during loading and adds its share of
 * progress to LoadingGame.Instance.Percent. Each get method removes and returns the first pooled
 * instance, or a fresh inactive one when the list is empty. The matching addBack method
 * deactivates a returned object, parents it back under this transform and appends it to its list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPooling : Singleton<GameObjectPooling>
{
    private List<Ticker> tickerList = new List<Ticker>();
    private List<XPEffect> effectItemList = new List<XPEffect>();
    private List<TaskItemUI> taskItemList = new List<TaskItemUI>();
    private List<Seeds> seedsItemList = new List<Seeds>();
    private List<AchivementUI> achivements = new List<AchivementUI>(); 
    
    
    public GameObject TodoTaskItemPrefeb;

    public GameObject achivementItem;

    public Ticker ticker;
    public Seeds seed;
    public XPEffect effect;

    public SaleProfileUI saleProfileUI;

    /// <summary>
    /// Item count for most fill coroutines. The achievements pool uses five times this and the
    /// seeds pool a fixed 50, yet every coroutine divides its progress share by this value.
    /// </summary>
    public int maxPoolItems = 10;
    private List<SaleProfileUI> saleProfileUIs = new List<SaleProfileUI>();


    /// <summary>
    /// Adds percentToAdd in equal steps, one per item; for example, percentToAdd 5 with 10 items
    /// adds 0.5 per item.
    /// </summary>
    public IEnumerator poolEffectItems(float percentToAdd)
    {
        float adder = percentToAdd / maxPoolItems;
        float added = 0;
        for (int i = 0; i < maxPoolItems; i++)
        {
            XPEffect seedAnim = Instantiate(effect);
            seedAnim.transform.SetParent(transform, false);
            seedAnim.transform.position = transform.position;
            effectItemList.Add(seedAnim);
            added += adder;
            LoadingGame.Instance.Percent += adder;
        }
        // Both branches add the same difference, so this call's total progress ends at exactly
        // percentToAdd whatever rounding the repeated float additions left.
        if (added < percentToAdd)
        {
            LoadingGame.Instance.Percent += percentToAdd - added;
        }
        else if (added > percentToAdd)
        {
            LoadingGame.Instance.Percent += percentToAdd - added;
        }
        // The only yield comes after every item exists, so the whole pool is built within one
        // frame.
        yield return new WaitForSeconds(0.001f);
    }

    /// <summary>
    /// Unlike the effect pool, this waits after each ticker; a 0.001 second wait resumes on a later
    /// frame, so creation spreads over about one frame per item.
    /// </summary>
    public IEnumerator poolTickerItems(float percentToAdd)
    {
        float adder = percentToAdd / maxPoolItems;
        float added = 0;
        for (int i = 0; i < maxPoolItems; i++)
        {
            Ticker seedAnim = Instantiate(ticker);
            seedAnim.transform.SetParent(transform, false);
            seedAnim.transform.position = transform.position;
            tickerList.Add(seedAnim);
            added += adder;
            LoadingGame.Instance.Percent += adder;
            yield return new WaitForSeconds(0.001f);
        }
        if (added < percentToAdd)
        {
            LoadingGame.Instance.Percent += percentToAdd - added;
        }
        else if (added > percentToAdd)
        {
            LoadingGame.Instance.Percent += percentToAdd - added;
        }
    }

    public IEnumerator poolSeedsItems(float percentToAdd)
    {
        float adder = percentToAdd / maxPoolItems;
        float added = 0;
        // Creates 50 seeds while adder still divides by maxPoolItems, so added overshoots. With
        // percentToAdd 10 and maxPoolItems 10, adder is 1 and added reaches 50; the else branch
        // then subtracts 40, leaving a net 10.
        for (int i = 0; i < 50; i++)
        {
            Seeds seedAnim = Instantiate(seed);
            seedAnim.transform.SetParent(transform, false);
            seedAnim.transform.position = transform.position;
            seedsItemList.Add(seedAnim);
            added += adder;
            LoadingGame.Instance.Percent += adder;
        }
        if (added < percentToAdd)
        {
            LoadingGame.Instance.Percent += percentToAdd - added;
        }
        else if (added > percentToAdd)
        {
            LoadingGame.Instance.Percent += percentToAdd - added;
        }
        yield return new WaitForSeconds(0.001f);
    }

    public IEnumerator poolTaskItems(float percentToAdd)
    {
        float adder = percentToAdd / maxPoolItems;
        float added = 0;
        for (int i = 0; i < maxPoolItems; i++)
        {
            // The prefab is a GameObject, so each instance's TaskItemUI component is what gets
            // pooled; tasks are spread one per frame like tickers.
            GameObject obj = Instantiate(TodoTaskItemPrefeb);
            obj.transform.SetParent(transform, false);
            taskItemList.Add(obj.GetComponent<TaskItemUI>());
            added += adder;
            LoadingGame.Instance.Percent += adder;
            yield return new WaitForSeconds(0.001f);
        }
        if (added < percentToAdd)
        {
            LoadingGame.Instance.Percent += percentToAdd - added;
        }
        else if (added > percentToAdd)
        {
            LoadingGame.Instance.Percent += percentToAdd - added;
        }
    }
    public IEnumerator poolSaleProfileUIs(float percentToAdd)
    {
        float adder = percentToAdd / maxPoolItems;
        float added = 0;
        for (int i = 0; i < maxPoolItems; i++)
        {
            SaleProfileUI obj = Instantiate(saleProfileUI);
            obj.transform.SetParent(transform, false);
            saleProfileUIs.Add(obj);
            added += adder;
            LoadingGame.Instance.Percent += adder;
        }
        if (added < percentToAdd)
        {
            LoadingGame.Instance.Percent += percentToAdd - added;
        }
        else if (added > percentToAdd)
        {
            LoadingGame.Instance.Percent += percentToAdd - added;
        }
        yield return new WaitForSeconds(0.001f);
    }
    public IEnumerator poolAchivementsItems(float percentToAdd)
    {
        // The local maxPoolItems hides the field and gives five times as many items, for example
        // 50 when the field is 10, with a step a fifth as large.
        int maxPoolItems = this.maxPoolItems * 5;
        float adder = percentToAdd / maxPoolItems;
        float added = 0;
        for (int i = 0; i < maxPoolItems; i++)
        {
            GameObject obj = Instantiate(achivementItem);
            obj.transform.SetParent(transform, false);
            achivements.Add(obj.GetComponent<AchivementUI>());
            added += adder;
            LoadingGame.Instance.Percent += adder;
        }
        if (added < percentToAdd)
        {
            LoadingGame.Instance.Percent += percentToAdd - added;
        }
        else if (added > percentToAdd)
        {
            LoadingGame.Instance.Percent += percentToAdd - added;
        }
        yield return new WaitForSeconds(0.001f);
    }

    /// <summary>
    /// Takes the first pooled item. On an empty pool it builds one, adds it and then removes it
    /// again, so either way the list loses the returned item and the caller holds it until it is
    /// handed back.
    /// </summary>
    public SaleProfileUI getSaleProfileUIObject()
    {
        SaleProfileUI seedAnim = null;
        if (saleProfileUIs.Count > 0)
        {
            seedAnim = saleProfileUIs[0];
        }
        else
        {
            SaleProfileUI obj = Instantiate(saleProfileUI);
            obj.transform.SetParent(transform, false);
            obj.transform.position = transform.position;
            saleProfileUIs.Add(obj);
            // Items created here start inactive, so the caller must activate them.
            obj.gameObject.SetActive(false);
            seedAnim = obj;
        }
        saleProfileUIs.Remove(seedAnim);
        return seedAnim;
    }

    public Seeds getSeedsObject()
    {
        Seeds seedAnim = null;
        if (seedsItemList.Count > 0)
        {
            seedAnim = seedsItemList[0];
        }
        else
        {
            Seeds obj = Instantiate(seed);
            obj.transform.SetParent(transform, false);
            obj.transform.position = transform.position;
            seedsItemList.Add(obj);
            obj.gameObject.SetActive(false);
            seedAnim = obj;
        }
        seedsItemList.Remove(seedAnim);
        return seedAnim;
    }

    public XPEffect getEffectsObject()
    {
        XPEffect seedAnim = null;
        if (effectItemList.Count > 0)
        {
            seedAnim = effectItemList[0];
        }
        else
        {
            XPEffect obj = Instantiate(effect);
            obj.transform.SetParent(transform, false);
            obj.transform.position = transform.position;
            effectItemList.Add(obj);
            obj.gameObject.SetActive(false);
            seedAnim = obj;
        }
        effectItemList.Remove(seedAnim);
        return seedAnim;
    }

    /// <summary>
    /// Built from a GameObject prefab, so the new instance is deactivated through the GameObject,
    /// and its TaskItemUI is what is pooled and returned.
    /// </summary>
    public TaskItemUI getTodoTaskObject()
    {
        TaskItemUI seedAnim = null;
        if (taskItemList.Count > 0)
        {
            seedAnim = taskItemList[0];
        }
        else
        {
            GameObject obj = Instantiate(TodoTaskItemPrefeb);
            obj.transform.SetParent(transform, false);
            obj.SetActive(false);
            seedAnim = obj.GetComponent<TaskItemUI>();
            taskItemList.Add(seedAnim);
        }
         taskItemList.Remove(seedAnim);
        return seedAnim;
    }


    public Ticker getTickerObject()
    {
        Ticker seedAnim = null;
        if (tickerList.Count > 0)
        {
            seedAnim = tickerList[0];

        }
        else
        {
            // New tickers are not moved to this transform's position, unlike new seeds, effects
            // and sale profiles.
            seedAnim = Instantiate(ticker);
            seedAnim.transform.SetParent(transform, false);
            seedAnim.gameObject.SetActive(false);
            tickerList.Add(seedAnim);
        }
         tickerList.Remove(seedAnim);
        return seedAnim;
    }

    public AchivementUI getAchivementObject()
    {
        AchivementUI seedAnim = null;
        if (achivements.Count > 0)
        {
            seedAnim = achivements[0];
        }
        else
        {
            GameObject obj = Instantiate(achivementItem);
            obj.transform.SetParent(transform, false);
            obj.SetActive(false);
            seedAnim = obj.GetComponent<AchivementUI>();
            achivements.Add(seedAnim);
        }
        achivements.Remove(seedAnim);
        return seedAnim;
    }

    /// <summary>
    /// Deactivates the object and reparents it here without keeping its world position. Nothing
    /// checks whether it is already pooled, so returning one item twice lists it twice.
    /// </summary>
    public void addBackToTickerPool(Ticker obj)
    {
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(transform, false);
        tickerList.Add(obj);
    }
    public void addBackToTaskPool(TaskItemUI obj)
    {
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(transform, false);
        taskItemList.Add(obj);
    }
    public void addBackToAchivemtPool(AchivementUI obj)
    {
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(transform, false);
        achivements.Add(obj);
    }

    public void addSeedBackToSeedPool(Seeds obj)
    {
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(transform, false);
        seedsItemList.Add(obj);
    }

    public void addSalePRofileUIbacktoPool(SaleProfileUI obj)
    {
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(transform, false);
        saleProfileUIs.Add(obj);
    }
    /// <summary>
    /// Returns XP effects to the effect list, not the seed list.
    /// </summary>
    public void addEffectBackToSeedPool(XPEffect obj)
    {
        obj.gameObject.SetActive(false);
        obj.transform.SetParent(transform, false);
        effectItemList.Add(obj);
    }
}

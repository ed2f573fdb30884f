/*
 * Defines serializable task-generation settings for each game mode and XP level, plus
 * SELECTED_SETTING, which turns one mode's settings into draw pools. Its constructor or reset
 * picks the mode setting, derives a selling count from the shelf item total, and fills a shuffled
 * pool of customer categories and a pool of task counts. Callers draw from these with
 * getCategoryFromPool and getMaxTasksFromTasksPool, which refill a pool once it is empty.
 * CategoryOrderDetails sorts entries by the newQty of their customer type.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
[System.Serializable]
public class DELAY_TASK_GENERATION
{
    public float MIN_DELAY = 0.0f;
    public float MAX_DELAY = 0.0f;
}
[System.Serializable]
public class MAX_TASK_GENERATION
{
    public int MIN_TASKS = 0;
    public int MAX_TASKS = 0;
}
[System.Serializable]
public class TASK_GENERATION_DEALY_REFRESH_TIME
{
    public float MIN_DELAY = 0.0f;
    public float MAX_DELAY = 0.0f;
}
[System.Serializable]
public class CATEGORY_SETTINGS
{
    public CUSTOMER_CATEGORY category;
    public int minPercentage;
    public int maxPercentage;
}
[System.Serializable]
public class MODE_SETTINGS
{
    public GAME_MODE mode;
    public DELAY_TASK_GENERATION dealyBwnTasks;
    public MAX_TASK_GENERATION maxTasks;
    public TASK_GENERATION_DEALY_REFRESH_TIME delayRefreshTasks;
    public List<CATEGORY_SETTINGS> categorySettings;
}
[System.Serializable]
public class XP_GAME_SETTINGS
{
    public int xp;
    public List<MODE_SETTINGS> gameSetings;
    public int maxSellingCount = 0;
    public int maxOrdersPerCustomer = 0;
    public int maxOrdersToDemand = 0;
    /// <summary>
    /// Returns the first entry for the mode. If none matches, it returns the last entry. It returns
    /// null only when the list is empty, because the exception thrown there is caught at once.
    /// </summary>
    public MODE_SETTINGS getModeSetting(GAME_MODE mode)
    {
        for (int i = 0; i < gameSetings.Count;i++)
        {
            if (mode == gameSetings[i].mode)
            {
                return gameSetings[i];
            }
        }
        if(gameSetings.Count == 0)
        {
            try
            {
                throw new System.Exception();
            }
            catch(System.Exception)
            {                
                return null;
            }            
        }
        return gameSetings[gameSetings.Count - 1];
    }
}



public class SELECTED_SETTING
{
    GAME_MODE mode; 
    MODE_SETTINGS modeSetting;
    List<CUSTOMER_CATEGORY> pool;
    int sellingCount = 0;
    int maxOrderPerCusrtomer;
    int maxOrdersToCreate = 0;
    List<int> taskPool;
    /// <summary>
    /// These cache each category's rolled percentage and entry count, so refilling the pool repeats
    /// the same mix. Reset clears both so the next setup rolls new values.
    /// </summary>
    Dictionary<CUSTOMER_CATEGORY, int> countOfCategories = new Dictionary<CUSTOMER_CATEGORY, int>();
    Dictionary<CUSTOMER_CATEGORY, int> percentSelected = new Dictionary<CUSTOMER_CATEGORY, int>();
    public SELECTED_SETTING(GAME_MODE _mode, XP_GAME_SETTINGS setting)
    {
        mode = _mode;
        modeSetting = setting.getModeSetting(mode);
        pool = new List<CUSTOMER_CATEGORY>();
        int shelfItemCount = Inventory.Instance.totalItemAssignShelf();
        int productCatalouge = SupermallEngine.Instance.ProductItemAvailableInMall.Count;
        maxOrderPerCusrtomer = setting.maxOrdersPerCustomer;
        maxOrdersToCreate = setting.maxOrdersToDemand;
        int sellingCount = 0;
        // If the shelf total is below the maximum, that total is used. Otherwise, if half the
        // total is below the maximum, the maximum is used; if not, half the total is used. With a
        // maximum of 10: 8 items give 8, 15 items give 10 (15/2 is 7), and 30 items give 15.
        if (shelfItemCount < setting.maxSellingCount) { sellingCount = shelfItemCount; }
        else if (shelfItemCount / 2 < setting.maxSellingCount) { sellingCount = setting.maxSellingCount; }
        else { sellingCount = shelfItemCount/2;  }
        
        this.sellingCount = sellingCount;
        resetCategoryPool();
        resetTaskPool();
    }
    public GAME_MODE Mode { get { return this.mode; } }
    public int SellingCount { get { return sellingCount; } }
    public int MaxOrdersToCreate { get { return maxOrdersToCreate; } }
    public int MaxOrderPerCusrtomer { get { return maxOrderPerCusrtomer; } }
    public void reset(GAME_MODE _mode, XP_GAME_SETTINGS setting)
    {
        mode = _mode;
        modeSetting = setting.getModeSetting(mode);
        pool = new List<CUSTOMER_CATEGORY>();
        int shelfItemCount = Inventory.Instance.totalItemAssignShelf();
        int productCatalouge = SupermallEngine.Instance.ProductItemAvailableInMall.Count;
        maxOrderPerCusrtomer = setting.maxOrdersPerCustomer;
        maxOrdersToCreate = setting.maxOrdersToDemand;
        int sellingCount = 0;
        if (shelfItemCount < setting.maxSellingCount) { sellingCount = shelfItemCount; }
        else if (shelfItemCount / 2 < setting.maxSellingCount) { sellingCount = setting.maxSellingCount; }
        else { sellingCount = shelfItemCount / 2; }

        this.sellingCount = sellingCount;
        // The caches are cleared before rebuilding so the new mode's percentages are rolled fresh.
        percentSelected.Clear();
        countOfCategories.Clear();
        resetCategoryPool();
        resetTaskPool();
    }
    public List<CUSTOMER_CATEGORY> CATEGORY_POOL { get { return pool; } }
    /// <summary>
    /// Holds MIN_TASKS up to MAX_TASKS minus one. The pool is empty when MIN_TASKS is not below
    /// MAX_TASKS.
    /// </summary>
    void resetTaskPool()
    {
        this.taskPool = new List<int>();
        for(int i = (int)modeSetting.maxTasks.MIN_TASKS; i < modeSetting.maxTasks.MAX_TASKS; i++)
        {
            taskPool.Add(i);
        }
      
    }
    /// <summary>
    /// Draws without replacement, refilling when the pool runs out, and falls back to MIN_TASKS
    /// when the range is empty. With a minimum of 2 and a maximum of 5, the pool is {2,3,4}, and
    /// each value comes back once in random order before the refill.
    /// </summary>
    public int getMaxTasksFromTasksPool()
    {
        if(taskPool.Count == 0)
        {
            resetTaskPool();
            if(taskPool.Count == 0)
            {
                return (int)modeSetting.maxTasks.MIN_TASKS;
            }
        }
        int index = Random.Range(0, taskPool.Count);
        int task = taskPool[index];
        taskPool.Remove(task);
        return (int)task;
    }
    void resetCategoryPool()
    {
        pool = new List<CUSTOMER_CATEGORY>();
        // The pool aims at twice the selling count, or 50 entries when the selling count is zero.
        int count = this.sellingCount*2;
        if(count == 0)
        {
            count = 50;
        }

        for (int i = 0; i < modeSetting.categorySettings.Count; i++)
        {

            int percentage = 0;
            if (percentSelected.ContainsKey(modeSetting.categorySettings[i].category))
            { percentSelected.TryGetValue(modeSetting.categorySettings[i].category, out percentage); }
            else { percentage = Random.Range(modeSetting.categorySettings[i].minPercentage, modeSetting.categorySettings[i].maxPercentage); percentSelected.Add(modeSetting.categorySettings[i].category, percentage); }
            int orderCount = 0;
            if (countOfCategories.ContainsKey(modeSetting.categorySettings[i].category))
            { countOfCategories.TryGetValue(modeSetting.categorySettings[i].category,out orderCount); }
            else { orderCount = (count*percentage/ 100); countOfCategories.Add(modeSetting.categorySettings[i].category, orderCount); }

            for (int j = 0; j < orderCount; j++)
            {
                pool.Add(modeSetting.categorySettings[i].category);
            }
        }
        // Draws take index 0, so the order left here decides the draw order.
        Util.reshuffle(pool);
        Debug.Log(pool.Count.ToString());
    }
    /// <summary>
    /// Removes and returns the front entry, refilling first if the pool is null or empty. It
    /// returns CATEGORY_NONE if the pool is still empty, for example when every category count is
    /// zero.
    /// </summary>
    public CUSTOMER_CATEGORY getCategoryFromPool()
    {
        if (pool == null || pool.Count == 0)
        {
            resetCategoryPool();
        }

        int index = 0;
        CUSTOMER_CATEGORY category = CUSTOMER_CATEGORY.CATEGORY_NONE;
        if (pool.Count > 0)
        {
            category = pool[index];
            pool.RemoveAt(index);
        }
        return category;
    }
    /// <summary>
    /// Removes the first matching entry. If the category is absent, the whole pool is rebuilt,
    /// dropping any entries left, and searched again. It returns CATEGORY_NONE if the category is
    /// still absent.
    /// </summary>
    public CUSTOMER_CATEGORY getCategoryFromPool(CUSTOMER_CATEGORY categoryToSearch)
    {
        if (pool.Count == 0)
        {
            resetCategoryPool();
        }
        int index = pool.IndexOf(categoryToSearch);
        if(index == -1) { resetCategoryPool(); index = pool.IndexOf(categoryToSearch); }
        if(index == -1) { return CUSTOMER_CATEGORY.CATEGORY_NONE; }
        CUSTOMER_CATEGORY category = pool[index];
        pool.RemoveAt(index);
        return category;
    }
    public int getMaxTasks(int PREV_MAX_TASK_ON_SCREEN)
    {
        // Picks an integer from MIN_TASKS up to MAX_TASKS minus one, without touching the task
        // pool.
        return Random.Range((int)modeSetting.maxTasks.MIN_TASKS, (int)modeSetting.maxTasks.MAX_TASKS);
    }
    public int getMinTask()
    {
        return (int)modeSetting.maxTasks.MIN_TASKS;
    }
    public int getMaxTask()
    {
        return (int)modeSetting.maxTasks.MAX_TASKS;
    }
    public float getMaxRefreshTime()
    {
        // The float overload of Random.Range includes both ends.
        return ((float)Random.Range(modeSetting.delayRefreshTasks.MIN_DELAY, modeSetting.delayRefreshTasks.MAX_DELAY));
    }
    public float getDelayBetweenTask()
    {
        return ((float)Random.Range(modeSetting.dealyBwnTasks.MIN_DELAY, modeSetting.dealyBwnTasks.MAX_DELAY));
    }
}

/// <summary>
/// Sorting Array
/// </summary>
public class CategoryOrderDetails : System.IComparable<CategoryOrderDetails>
{
    public CUSTOMER_CATEGORY category;

    public List<Order> order;

    public int XP_RewardFor_Customer;

    public CUSTOMER_TYPE customerType;

    /// <summary>
    /// Orders entries by the newQty of each customer type, read through the
    /// CustomerGenerationDetails singleton, so Instance must be set before sorting. List.Sort
    /// therefore puts lower newQty first.
    /// </summary>
    public int CompareTo(CategoryOrderDetails obj)
    {
        var attribute = CustomerGenerationDetails.Instance.customerDetails.GetCustomerDetails(customerType);
        return attribute.newQty.CompareTo(CustomerGenerationDetails.Instance.customerDetails.GetCustomerDetails(obj.customerType).newQty);
    }
}

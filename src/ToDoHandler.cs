/*
 * The to-do list and the achievements. Level ups add tasks for what they unlock; placing,
 * making and collecting count them down until they are done. The achievements count products
 * sold, harvested, made and collected toward their bronze, silver and gold targets. Its state is
 * part of the save game (getJson/setJson).
 */
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Only one instance exists, made on the first getInstance call. Its constructor builds the full
/// achievement list, so setJson can only fill in progress for achievement ids that list already
/// holds.
/// </summary>
public class ToDoHandler
{
    static ToDoHandler instance;

    /// <summary>
    /// The building a task's "Do it" is placing, waiting for the build shop.
    /// </summary>
    public static MapItemView itemToBuild;

    /// <summary>
    /// There is one target per medal level. PRODUCT_TARGETS apply to single-product achievements,
    /// and COUNT_TARGETS to the two that count across all products. XP_REWARDS is handed to every
    /// achievement along with its targets.
    /// </summary>
    static readonly int[] PRODUCT_TARGETS = { 10, 50, 200 };
    static readonly int[] COUNT_TARGETS = { 100, 500, 2000 };
    static readonly int[] XP_REWARDS = { 5, 10, 20 };

    /// <summary>
    /// Tasks stay in the order they are added. MoveTaskToLast is the only method here that reorders
    /// them.
    /// </summary>
    public List<TodoTask> Tasks = new List<TodoTask>();
    /// <summary>
    /// This list is filled only by the constructor, with 35 entries. No method here adds or removes
    /// entries afterwards; the other methods change only their counters and flags.
    /// </summary>
    public List<AchiveMent> Achivements = new List<AchiveMent>();

    public static ToDoHandler getInstance()
    {
        if (instance == null)
        {
            instance = new ToDoHandler();
        }
        return instance;
    }

    ToDoHandler()
    {
        // An itemId of -1 ties the achievement to no product. updateAchivement matches an item id
        // exactly, so a harvest reported with the strawberry id raises only Strawbery_Farmer, and
        // one reported with -1 raises only Ultimate_Harvester.
        addAchivement(ACHIVEMENT_ID.Smart_Seller, TaskType.SELL_PRODUCTS, -1, COUNT_TARGETS);
        addAchivement(ACHIVEMENT_ID.Ultimate_Harvester, TaskType.HARVEST_PRODUCTS, -1, COUNT_TARGETS);
        addAchivement(ACHIVEMENT_ID.Apple_Tycoon, TaskType.Collect_Product, PRODUCT_IDS.APPLE);
        addAchivement(ACHIVEMENT_ID.The_Milk_Man, TaskType.Collect_Product, PRODUCT_IDS.MILK);
        addAchivement(ACHIVEMENT_ID.King_of_Cream, TaskType.Create_Product, PRODUCT_IDS.CREAM);
        addAchivement(ACHIVEMENT_ID.Tasty_Bite, TaskType.Create_Product, PRODUCT_IDS.BREAD);
        addAchivement(ACHIVEMENT_ID.Cookie_Lover, TaskType.Create_Product, PRODUCT_IDS.COOKIES);
        addAchivement(ACHIVEMENT_ID.Butter_king, TaskType.Create_Product, PRODUCT_IDS.BUTTER);
        addAchivement(ACHIVEMENT_ID.PopCorn_Magician, TaskType.Create_Product, PRODUCT_IDS.POPCORN);
        addAchivement(ACHIVEMENT_ID.Strawbery_Farmer, TaskType.HARVEST_PRODUCTS, PRODUCT_IDS.STRAWBERRY);
        addAchivement(ACHIVEMENT_ID.Bakers_Dream, TaskType.Create_Product, PRODUCT_IDS.BAGEL);
        addAchivement(ACHIVEMENT_ID.Style_Icon, TaskType.Create_Product, PRODUCT_IDS.SUIT);
        addAchivement(ACHIVEMENT_ID.Delicious_surprise, TaskType.Create_Product, PRODUCT_IDS.PASTERY);
        addAchivement(ACHIVEMENT_ID.Burger_Mania, TaskType.Create_Product, PRODUCT_IDS.CHEESE_BURGER);
        addAchivement(ACHIVEMENT_ID.Sandwitch_Spot, TaskType.Create_Product, PRODUCT_IDS.SANDWICH);
        addAchivement(ACHIVEMENT_ID.Crunchy_Nachos, TaskType.Create_Product, PRODUCT_IDS.NACHOS);
        addAchivement(ACHIVEMENT_ID.Frozen_King, TaskType.Create_Product, PRODUCT_IDS.ICECREAM);
        addAchivement(ACHIVEMENT_ID.Frozen_Treat, TaskType.Create_Product, PRODUCT_IDS.POPSICLE);
        addAchivement(ACHIVEMENT_ID.Yogurt_City, TaskType.Create_Product, PRODUCT_IDS.YOGURT);
        addAchivement(ACHIVEMENT_ID.Twist_Toppings, TaskType.Create_Product, PRODUCT_IDS.PIZZA);
        addAchivement(ACHIVEMENT_ID.Famous_Frozen_Yogurt, TaskType.Create_Product, PRODUCT_IDS.FROZEN_YOGURT);
        addAchivement(ACHIVEMENT_ID.The_Art_of_Muffin, TaskType.Create_Product, PRODUCT_IDS.MUFFIN);
        addAchivement(ACHIVEMENT_ID.Quick_Snack, TaskType.Create_Product, PRODUCT_IDS.BAKED_POTATO_WRAP);
        addAchivement(ACHIVEMENT_ID.The_Berry_Boutique, TaskType.Create_Product, PRODUCT_IDS.STRAWBERRY_JAM);
        addAchivement(ACHIVEMENT_ID.Fry_Guy, TaskType.Create_Product, PRODUCT_IDS.FRIES);
        addAchivement(ACHIVEMENT_ID.Lovely_Cakes, TaskType.Create_Product, PRODUCT_IDS.CHEESE_CAKE);
        addAchivement(ACHIVEMENT_ID.Captain_Hats, TaskType.Create_Product, PRODUCT_IDS.HAT);
        addAchivement(ACHIVEMENT_ID.Classy_Boutique, TaskType.Create_Product, PRODUCT_IDS.DRESS);
        addAchivement(ACHIVEMENT_ID.Sweetie_Bites, TaskType.Create_Product, PRODUCT_IDS.STRAWBERY_MILK_SHAKE);
        addAchivement(ACHIVEMENT_ID.Buttons_and_Bows, TaskType.Create_Product, PRODUCT_IDS.SHIRT);
        addAchivement(ACHIVEMENT_ID.Anytime_Rolls, TaskType.Create_Product, PRODUCT_IDS.STRAWBERY_ROLL);
        addAchivement(ACHIVEMENT_ID.Dream_Pies, TaskType.Create_Product, PRODUCT_IDS.Apple_PIE);
        addAchivement(ACHIVEMENT_ID.Snack_Attack, TaskType.Create_Product, PRODUCT_IDS.BAKED_POTATO);
        addAchivement(ACHIVEMENT_ID.Yummy_Dairy, TaskType.Create_Product, PRODUCT_IDS.CHEESE);
        addAchivement(ACHIVEMENT_ID.The_Apple_Blender, TaskType.Create_Product, PRODUCT_IDS.APPLE_JUICE);
    }

    /// <summary>
    /// Product achievements take the product's numeric id and the 10/50/200 targets.
    /// </summary>
    void addAchivement(ACHIVEMENT_ID id, TaskType type, PRODUCT_IDS product)
    {
        addAchivement(id, type, (int)product, PRODUCT_TARGETS);
    }

    void addAchivement(ACHIVEMENT_ID id, TaskType type, int itemId, int[] targets)
    {
        Achivements.Add(new AchiveMent(id, type, itemId, targets, XP_REWARDS));
    }

    #region Tasks

    /// <summary>
    /// This is true when any task has this item and type, found with the same linear search as
    /// getTask.
    /// </summary>
    public bool Contains(int itemId, TaskType type)
    {
        return getTask(itemId, type) != null;
    }

    /// <summary>
    /// It returns the first match. addTask and addTaskToClollectProduct never add a second task for
    /// the same item and type, but setJson adds saved tasks as they come.
    /// </summary>
    public TodoTask getTask(int itemId, TaskType type)
    {
        for (int i = 0; i < Tasks.Count; i++)
        {
            if (Tasks[i].ItemID == itemId && Tasks[i].Type == type)
            {
                return Tasks[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Counts a task down; it is done, and leaves the list, once nothing of it is left.
    /// </summary>
    public void updateTask(int itemId, TaskType type, int count)
    {
        // Target holds what is left to do, not the goal. For example, Target 3 with count 2 leaves
        // 1 and the task stays; a further count of 2 brings it to -1, so the task is removed. An
        // item and type with no task is ignored.
        TodoTask task = getTask(itemId, type);
        if (task != null)
        {
            task.Target -= count;
            if (task.Target <= 0)
            {
                Tasks.Remove(task);
            }
        }
    }

    /// <summary>
    /// The tasks a level up brings: a building to place (as many as it unlocked), a decoration to
    /// place, a new product to make.
    /// </summary>
    public void addTask(List<LevelUp.ItemUnlcoked> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            LevelUp.ItemUnlcoked item = items[i];
            switch (item.Type)
            {
                // A factory task that already exists has its Target replaced, not increased. For
                // example, one left plus a level up unlocking 2 gives Target 2.
                case ITEM_UNLOCK_TYPE.ITEM_TYPE_FACTORY:
                    TodoTask task = getTask(item.ItemId, TaskType.Create_Factory);
                    if (task == null)
                    {
                        Tasks.Add(new TodoTask(TaskType.Create_Factory, item.ItemId, item.CountUnlocked));
                    }
                    else
                    {
                        task.Target = item.CountUnlocked;
                    }
                    break;
                // Each decoration gets a single task with Target 1, and it is not added again if
                // it is already listed.
                case ITEM_UNLOCK_TYPE.ITEM_TYPE_Decorative:
                    if (!Contains(item.ItemId, TaskType.Create_DeCoratve))
                    {
                        Tasks.Add(new TodoTask(TaskType.Create_DeCoratve, item.ItemId, 1));
                    }
                    break;
                // An unlocked product gets a task only when some factory produces it. Other
                // products are skipped.
                case ITEM_UNLOCK_TYPE.ITEM_TYPE_PRODUCTS:
                    if (Factory.GetFactoryThatProduces(item.ItemId) != null)
                    {
                        addTaskToClollectProduct(item.ItemId, TaskType.Create_Product);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// With Target 1, a single updateTask call with any positive count finishes and removes this
    /// task.
    /// </summary>
    public void addTaskToClollectProduct(int productId, TaskType type)
    {
        if (!Contains(productId, type))
        {
            Tasks.Add(new TodoTask(type, productId, 1));
        }
    }

    /// <summary>
    /// The task keeps its Target and only moves to the end of the list. It does nothing when there
    /// is no such task.
    /// </summary>
    public void MoveTaskToLast(TaskType type, int itemId)
    {
        TodoTask task = getTask(itemId, type);
        if (task != null)
        {
            Tasks.Remove(task);
            Tasks.Add(task);
        }
    }

    /// <summary>
    /// Something waits in the to-do list: a task, or an achievement to claim.
    /// </summary>
    public bool IsAnyTaskAvailable()
    {
        // This can be true with the task list empty, as long as a medal is waiting.
        return Tasks.Count > 0 || IsOnlyAchivementAvailableToCollect();
    }

    #endregion

    #region Achievements

    /// <summary>
    /// Unlike updateTask, this updates every matching achievement, not just the first. CurrentCount
    /// has no upper bound and keeps rising after the gold target, which
    /// unlockGoogleAchivementsAchivements relies on when it compares against all targets.
    /// </summary>
    public void updateAchivement(int itemId, TaskType type, int count)
    {
        for (int i = 0; i < Achivements.Count; i++)
        {
            if (Achivements[i].ItemID == itemId && Achivements[i].Type == type)
            {
                Achivements[i].CurrentCount += count;
            }
        }
    }

    /// <summary>
    /// After a medal is claimed: the achievement moves on to its next target, or is done after
    /// the gold one.
    /// </summary>
    public void RemoveAchivement(int itemId, TaskType type)
    {
        // Only the first matching achievement whose CanClaim is true changes. With three targets,
        // claims at index 0 and 1 move TarrgetIndex to 1 and then 2; the claim at index 2 sets
        // Claimed instead. If no match can claim, nothing changes.
        for (int i = 0; i < Achivements.Count; i++)
        {
            AchiveMent achivement = Achivements[i];
            if (achivement.ItemID == itemId && achivement.Type == type && achivement.CanClaim)
            {
                if (achivement.TarrgetIndex < achivement.Targets.Length - 1)
                {
                    achivement.TarrgetIndex++;
                }
                else
                {
                    achivement.Claimed = true;
                }
                break;
            }
        }
    }

    /// <summary>
    /// An achievement's medal waits to be claimed.
    /// </summary>
    public bool IsOnlyAchivementAvailableToCollect()
    {
        // It stops at the first claimable achievement. An empty list, or none claimable, gives
        // false.
        for (int i = 0; i < Achivements.Count; i++)
        {
            if (Achivements[i].CanClaim)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reports every target reached and not yet reported to Google Play.
    /// </summary>
    public void unlockGoogleAchivementsAchivements()
    {
        // GoogleUnlockedIndex marks the last target already reported, separate from TarrgetIndex
        // and claims. For example, with index 0, targets 10/50/200 and CurrentCount 60, the loop
        // reports level 1 for 50 and then stops because 60 is below 200. A large jump in count
        // reports several levels in one call.
        for (int i = 0; i < Achivements.Count; i++)
        {
            AchiveMent achivement = Achivements[i];
            while (achivement.GoogleUnlockedIndex + 1 < achivement.Targets.Length && achivement.CurrentCount >= achivement.Targets[achivement.GoogleUnlockedIndex + 1])
            {
                achivement.GoogleUnlockedIndex++;
                Singleton<GooglePlaySericesHandler>.Instance.IncreamentAchivement(achivement.ID, achivement.GoogleUnlockedIndex);
            }
        }
    }

    /// <summary>
    /// This maps each id to its title constant. An id not listed gives an empty string.
    /// </summary>
    public static string getAchivementsTitle(ACHIVEMENT_ID id)
    {
        switch (id)
        {
            case ACHIVEMENT_ID.Smart_Seller: return SupermallConstants.Smart_Seller;
            case ACHIVEMENT_ID.Ultimate_Harvester: return SupermallConstants.Ultimate_Harvester;
            case ACHIVEMENT_ID.Apple_Tycoon: return SupermallConstants.Apple_Tycoon;
            case ACHIVEMENT_ID.The_Milk_Man: return SupermallConstants.The_Milk_Man;
            case ACHIVEMENT_ID.King_of_Cream: return SupermallConstants.King_of_Cream;
            case ACHIVEMENT_ID.Tasty_Bite: return SupermallConstants.Tasty_Bite;
            case ACHIVEMENT_ID.Cookie_Lover: return SupermallConstants.Cookie_Lover;
            case ACHIVEMENT_ID.Butter_king: return SupermallConstants.Butter_king;
            case ACHIVEMENT_ID.PopCorn_Magician: return SupermallConstants.Pop_Corn_Magician;
            case ACHIVEMENT_ID.Strawbery_Farmer: return SupermallConstants.Strawberry_Farmer;
            case ACHIVEMENT_ID.Bakers_Dream: return SupermallConstants.Bakers_Dream;
            case ACHIVEMENT_ID.Style_Icon: return SupermallConstants.Style_Icon;
            case ACHIVEMENT_ID.Delicious_surprise: return SupermallConstants.Delicious_surprise;
            case ACHIVEMENT_ID.Burger_Mania: return SupermallConstants.Burger_Mania;
            case ACHIVEMENT_ID.Sandwitch_Spot: return SupermallConstants.Sandwich_Spot;
            case ACHIVEMENT_ID.Crunchy_Nachos: return SupermallConstants.Crunchy_Nachos;
            case ACHIVEMENT_ID.Frozen_King: return SupermallConstants.Frozen_King;
            case ACHIVEMENT_ID.Frozen_Treat: return SupermallConstants.Frozen_Treat;
            case ACHIVEMENT_ID.Yogurt_City: return SupermallConstants.Yogurt_City;
            case ACHIVEMENT_ID.Twist_Toppings: return SupermallConstants.Twist_Toppings;
            case ACHIVEMENT_ID.Famous_Frozen_Yogurt: return SupermallConstants.Famous_Frozen_Yogurt;
            case ACHIVEMENT_ID.The_Art_of_Muffin: return SupermallConstants.The_Art_of_Muffin;
            case ACHIVEMENT_ID.Quick_Snack: return SupermallConstants.Quick_Snack;
            case ACHIVEMENT_ID.The_Berry_Boutique: return SupermallConstants.The_Berry_Boutique;
            case ACHIVEMENT_ID.Fry_Guy: return SupermallConstants.Fry_Guy;
            case ACHIVEMENT_ID.Lovely_Cakes: return SupermallConstants.Lovely_Cakes;
            case ACHIVEMENT_ID.Captain_Hats: return SupermallConstants.Captain_Hats;
            case ACHIVEMENT_ID.Classy_Boutique: return SupermallConstants.Classy_Boutique;
            case ACHIVEMENT_ID.Sweetie_Bites: return SupermallConstants.Sweetie_Bites;
            case ACHIVEMENT_ID.Buttons_and_Bows: return SupermallConstants.Buttons_and_Bows;
            case ACHIVEMENT_ID.Anytime_Rolls: return SupermallConstants.Anytime_Rolls;
            case ACHIVEMENT_ID.Dream_Pies: return SupermallConstants.Dreamy_Pies;
            case ACHIVEMENT_ID.Snack_Attack: return SupermallConstants.Snack_Attack;
            case ACHIVEMENT_ID.Yummy_Dairy: return SupermallConstants.Yummy_Dairy;
            case ACHIVEMENT_ID.The_Apple_Blender: return SupermallConstants.The_Apple_Blender;
            default: return string.Empty;
        }
    }

    /// <summary>
    /// Four achievements have their own message. The rest are built from their product and type.
    /// </summary>
    public static string getAchivementsMessege(ACHIVEMENT_ID id)
    {
        switch (id)
        {
            case ACHIVEMENT_ID.Smart_Seller: return SupermallConstants.Sell_products;
            case ACHIVEMENT_ID.Ultimate_Harvester: return SupermallConstants.Become_a_Harvester;
            case ACHIVEMENT_ID.Apple_Tycoon: return SupermallConstants.Collect_Apples;
            case ACHIVEMENT_ID.Strawbery_Farmer: return SupermallConstants.Harvest_Strawberry;
        }
        // Because this uses getInstance, calling the static method creates the handler if it does
        // not exist yet.
        AchiveMent achivement = getInstance().Achivements.Find(x => x.ID == id);
        if (achivement == null)
        {
            return string.Empty;
        }
        // Collect_Product uses the Collect verb and every other type uses Create. For example,
        // Tasty_Bite gives Create, a space, and the localised bread name.
        string verb = achivement.Type == TaskType.Collect_Product ? SupermallConstants.Collect : SupermallConstants.Create;
        return Util.AppendString(verb, " ", Inventory.getProductNameLocalised(achivement.ItemID));
    }

    #endregion

    #region Save

    public JSONObject getJson()
    {
        JSONObject json = new JSONObject();
        JSONArray tasks = new JSONArray();
        for (int i = 0; i < Tasks.Count; i++)
        {
            JSONObject task = new JSONObject();
            task.Add("t", new JSONNumber((int)Tasks[i].Type));
            task.Add("i", new JSONNumber(Tasks[i].ItemID));
            task.Add("tg", new JSONNumber(Tasks[i].Target));
            tasks.Add(task);
        }
        json.Add("tasks", tasks);
        JSONArray achivements = new JSONArray();
        for (int i = 0; i < Achivements.Count; i++)
        {
            JSONObject achivement = new JSONObject();
            achivement.Add("id", new JSONNumber((int)Achivements[i].ID));
            achivement.Add("c", new JSONNumber(Achivements[i].CurrentCount));
            achivement.Add("ti", new JSONNumber(Achivements[i].TarrgetIndex));
            // Claimed is stored as 1 or 0 and read back by comparing with 1.
            achivement.Add("cl", new JSONNumber(Achivements[i].Claimed ? 1 : 0));
            achivement.Add("g", new JSONNumber(Achivements[i].GoogleUnlockedIndex));
            achivements.Add(achivement);
        }
        json.Add("achv", achivements);
        return json;
    }

    public void setJson(JSONNode json)
    {
        // The saved tasks replace the whole list. When the "tasks" entry does not give an array,
        // the loop is skipped and the list stays empty.
        Tasks.Clear();
        JSONArray tasks = json["tasks"].AsArray;
        for (int i = 0; tasks != null && i < tasks.Count; i++)
        {
            Tasks.Add(new TodoTask((TaskType)tasks[i]["t"].AsInt, tasks[i]["i"].AsInt, tasks[i]["tg"].AsInt));
        }
        // The achievements are not cleared; saved entries are matched by id. An achievement
        // missing from the save keeps its current values, and a saved id with no matching entry is
        // ignored.
        JSONArray achivements = json["achv"].AsArray;
        for (int i = 0; achivements != null && i < achivements.Count; i++)
        {
            ACHIVEMENT_ID id = (ACHIVEMENT_ID)achivements[i]["id"].AsInt;
            AchiveMent achivement = Achivements.Find(x => x.ID == id);
            if (achivement != null)
            {
                achivement.CurrentCount = achivements[i]["c"].AsInt;
                achivement.TarrgetIndex = achivements[i]["ti"].AsInt;
                // Any value other than 1, including a missing entry read as 0, leaves the
                // achievement unclaimed.
                achivement.Claimed = achivements[i]["cl"].AsInt == 1;
                achivement.GoogleUnlockedIndex = achivements[i]["g"].AsInt;
            }
        }
    }

    #endregion
}

/*
 * Tracks one supermarket day's challenge. reset() replaces the singleton, zeroes totalCoinsEarned
 * and calls setObjective. From the fourth day on, setObjective sums the planned customers' order
 * quantities and selling value, then picks a random challenge type with a target sized from those
 * sums. The served counts are set from outside through CustomersServed and the two dictionaries.
 * isObjectiveCompleted compares them with the target, and getReward pays only when it holds.
 * Bonus_Reward and WinScreenReward are static and survive reset.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The supermarket day's challenge and what the day served, for the results screens. reset()
/// starts a day: from the fourth day on it sets a challenge sized on the day's planned customers.
/// </summary>
public class ObjectiveHandler
{
    const int FIRST_OBJECTIVE_DAY = 4;
    const int HAPPINESS_TARGET = 80;

    static ObjectiveHandler instance;

    // Coins the day's customers paid.
    public static int totalCoinsEarned;
    // Paid at 100 popularity (welcome config ingameResultBuonus).
    public static int Bonus_Reward = 20;
    // Paid in proportion to popularity (welcome config ingameResultReward).
    public static int WinScreenReward = 50;

    OBJECTIVE_TYPE objective = OBJECTIVE_TYPE.OBJECTIVE_NONE;
    int target;
    int customersServed;
    Dictionary<PRODUCT_IDS, int> itemsServedDetails = new Dictionary<PRODUCT_IDS, int>();
    Dictionary<PRODUCT_IDS, int> organicItemsServedDetails = new Dictionary<PRODUCT_IDS, int>();

    public static ObjectiveHandler getInstance()
    {
        if (instance == null)
        {
            instance = new ObjectiveHandler();
        }
        return instance;
    }

    /// <summary>
    /// Each value is replaced only when its string parses as an int, so an unparsable config such
    /// as "abc" keeps the previous value (20 or 50 at start).
    /// </summary>
    public static void resetBonusReward(string bonus, string rewardFactor)
    {
        int parsed;
        if (int.TryParse(bonus, out parsed))
            Bonus_Reward = parsed;
        if (int.TryParse(rewardFactor, out parsed))
            WinScreenReward = parsed;
    }

    /// <summary>
    /// A new day: nothing served yet and the day's challenge picked.
    /// </summary>
    public static void reset()
    {
        // CustomerGenerationLogic's categoryOrderDetails must already hold the day's customers
        // here, since the target is computed from them at this point and not updated later.
        instance = new ObjectiveHandler();
        totalCoinsEarned = 0;
        instance.setObjective();
    }

    void setObjective()
    {
        // Days 1 to 3 get no challenge, so isObjectiveCompleted is false and getReward returns 0
        // for them.
        if (XP.CurrentDAY < FIRST_OBJECTIVE_DAY)
        {
            objective = OBJECTIVE_TYPE.OBJECTIVE_NONE;
            return;
        }
        int items = 0;
        float coins = 0;
        List<CategoryOrderDetails> customers = CustomerGenerationLogic.Instance.categoryOrderDetails;
        for (int i = 0; i < customers.Count; i++)
        {
            for (int j = 0; j < customers[i].order.Count; j++)
            {
                Order order = customers[i].order[j];
                items += order.Qty;
                coins += Inventory.GetProduct(order.ProductID).SellingCost * order.Qty;
            }
        }
        // The int overload of Random.Range excludes its upper bound, so OBJECTIVE_NONE itself is
        // never picked; the candidates are the enum values from OBJECTIVE_EARN_COINS up to the one
        // just before it.
        objective = (OBJECTIVE_TYPE)Random.Range((int)OBJECTIVE_TYPE.OBJECTIVE_EARN_COINS, (int)OBJECTIVE_TYPE.OBJECTIVE_NONE);
        switch (objective)
        {
            case OBJECTIVE_TYPE.OBJECTIVE_EARN_COINS:
                // Planned orders worth 250.5 coins give 187.875, truncated to 187; Max keeps the
                // target at least 1 when no orders are planned.
                target = Mathf.Max(1, (int)(coins * 3 / 4));
                break;
            case OBJECTIVE_TYPE.OBJECTIVE_SELL_ITEMS:
                // Integer division: 10 planned items give a target of 7.
                target = Mathf.Max(1, items * 3 / 4);
                break;
            case OBJECTIVE_TYPE.OBJECTIVE_MAINTAIN_HAPPINESS:
                target = HAPPINESS_TARGET;
                break;
            case OBJECTIVE_TYPE.OBJECTIVE_SERVE_CUSTOMERS:
                // 3 customers give 2, while a single customer gives 0, which Max raises to 1.
                target = Mathf.Max(1, customers.Count * 3 / 4);
                break;
        }
    }

    public OBJECTIVE_TYPE Objective
    {
        get
        {
            return objective;
        }
    }

    public int Target
    {
        get
        {
            return target;
        }
    }

    public int CustomersServed
    {
        get
        {
            return customersServed;
        }
        set
        {
            customersServed = value;
        }
    }

    public Dictionary<PRODUCT_IDS, int> ItemsServedDetails
    {
        get
        {
            return itemsServedDetails;
        }
    }

    public Dictionary<PRODUCT_IDS, int> OrganicItemsServedDetails
    {
        get
        {
            return organicItemsServedDetails;
        }
    }

    public bool isObjectiveCompleted()
    {
        switch (objective)
        {
            case OBJECTIVE_TYPE.OBJECTIVE_EARN_COINS:
                return totalCoinsEarned >= target;
            case OBJECTIVE_TYPE.OBJECTIVE_SELL_ITEMS:
                int sold = 0;
                // Counts every product served; organicItemsServedDetails is not added in.
                foreach (int count in itemsServedDetails.Values)
                {
                    sold += count;
                }
                return sold >= target;
            case OBJECTIVE_TYPE.OBJECTIVE_MAINTAIN_HAPPINESS:
                return CustomerGenerationDetails.CurrentPopularityForLevel >= target;
            case OBJECTIVE_TYPE.OBJECTIVE_SERVE_CUSTOMERS:
                return customersServed >= target;
        }
        // OBJECTIVE_NONE lands here and is never completed.
        return false;
    }

    /// <summary>
    /// The challenge's coins (the level's perfection reward): the offer when preview, else what
    /// the day earned, 0 unless completed.
    /// </summary>
    public float getReward(bool preview)
    {
        if (objective == OBJECTIVE_TYPE.OBJECTIVE_NONE)
        {
            return 0;
        }
        // A preview shows the offer whatever the day's progress, so the reward can be displayed
        // before the day ends.
        if (preview || isObjectiveCompleted())
        {
            return GameEngine.xpDetails.PerfectionReward;
        }
        return 0;
    }
}

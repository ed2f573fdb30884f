/*
 * Holds static tuning for the mall: shelf, trolley, refill, billing and lift values. It also has
 * lookup functions that turn an upgrade level into a shelf or trolley capacity, extending the
 * trolley table past its end.
 */
using UnityEngine;

public class SupermallDesigner
{
    // Shelves and Trolley capacity
    public static int[,] SHELF_LIMIT_PER_UPGRADE = { { 10, 16}, { 20, 26} };

    public const int Max_SHELVES = 10;
    public const int Default_Unlock = 4;

    // Refill resources
    public const int MAX_BUCKET = 4;

    // Billing
    public const float TIME_FOR_BILLING = 1f;

    // Lift
    public const int LIFT_CAPACITY = 1;
    public const float LIFT_SPEED = 2.5f;



    public static float[,] SHELF_FILL_TIME_PER_UPGRADE = { { 0.5f, 1f, 1.5f }, { 1f, 2f, 3f }, { 1.5f, 3f, 5f } };
    public static int[] TROLLEY_LIMIT_PER_UPGRADE = { 12, 14, 16, 20 };




    public const float TIME_FOR_FILL_TROLLLY = 1f;
    public const float TIME_FOR_FILL_SHLEF = 1.5f;

    public const int ShelfUpgradeFactore = 4;

    /// <summary>
    /// Upgrade IDs 1, 2 and 3 map to 4, 6 and 9. Any other ID, including 0 or a negative one, gets
    /// 12.
    /// </summary>
    public static int getShelfCapacityPerUpgrade(int upgradeID)
    {
        switch (upgradeID)
        {
            case 1: return 4;
            case 2: return 6;
            case 3: return 9;
            default: return 12;
        }
    }

    /// <summary>
    /// Indices inside the table read it directly. Past the end, the limit grows by 2 per step from
    /// the last entry, 20. For example, index 4 gives (4-4+1)*2 = 2, so 22, and index 5 gives 24. A
    /// negative index passes the bound test and throws on the array read.
    /// </summary>
    public static int getTrolleyLimit(int upgradeIndex)
    {
        if (upgradeIndex < TROLLEY_LIMIT_PER_UPGRADE.Length)
        {
            return TROLLEY_LIMIT_PER_UPGRADE[upgradeIndex];
        }

        int lastupgradeOffset = (upgradeIndex - TROLLEY_LIMIT_PER_UPGRADE.Length + 1) * 2;

        return TROLLEY_LIMIT_PER_UPGRADE[TROLLEY_LIMIT_PER_UPGRADE.Length - 1] + lastupgradeOffset;
    }

    /// <summary>
    /// Equals getTrolleyLimit(upgradeIndex + 1). For example, index 2 gives 20 and index 3 gives 20
    /// + 2 = 22.
    /// </summary>
    public static int getTrolleyLimitNext(int upgradeIndex)
    {
        upgradeIndex++;
        if (upgradeIndex < TROLLEY_LIMIT_PER_UPGRADE.Length)
        {
            return TROLLEY_LIMIT_PER_UPGRADE[upgradeIndex];
        }

        int lastupgradeOffset = (upgradeIndex - TROLLEY_LIMIT_PER_UPGRADE.Length + 1) * 2;

        return TROLLEY_LIMIT_PER_UPGRADE[TROLLEY_LIMIT_PER_UPGRADE.Length - 1] + lastupgradeOffset;
    }
}

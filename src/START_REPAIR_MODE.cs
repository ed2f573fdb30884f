/// <summary>
/// REPAIR values of the supermarket's animator.
/// </summary>
public enum START_REPAIR_MODE
{
    REPAIR_2 = 2,
    REPAIR_3 = 3
}

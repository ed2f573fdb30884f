/// <summary>
/// The states a factory's production item takes (ProductionItem.State): in the queue and being
/// made, or started by a skip, which finishes it at once.
/// </summary>
public static class ProductionState
{
    public const int InQueue = ProductionItem.STATE_IS_WORKING;
    public const int Started = ProductionItem.STATE_IS_SKIP;
}

/// <summary>
/// Demand states: free, working, completed. An unset value reads as free.
/// </summary>
public enum DEMAND_STATE
{
    DEMAND_IS_FREE,
    DEMAND_IS_WORKING,
    DEMAND_COMPLETED,
    DEMAND_NOT_INITIATED,
    DEMAND_NOT_AVAILABLE
}

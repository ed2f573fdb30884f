/// <summary>
/// Objective kinds. OBJECTIVE_NONE is last at 4, so the default is earning coins.
/// </summary>
public enum OBJECTIVE_TYPE
{
    OBJECTIVE_EARN_COINS,
    OBJECTIVE_SELL_ITEMS,
    OBJECTIVE_MAINTAIN_HAPPINESS,
    OBJECTIVE_SERVE_CUSTOMERS,
    OBJECTIVE_NONE
}

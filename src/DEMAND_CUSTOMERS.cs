/// <summary>
/// Demand customer roles. NONE is -1, so CHEF is 0 and the default.
/// </summary>
public enum DEMAND_CUSTOMERS
{
    NONE = -1,
    CHEF,
    DOCTOR,
    TEACHER,
    POLICE,
    REPORTER,
    SCIENTIST,
    POP_STAR,
    HEROINE
}

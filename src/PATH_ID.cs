/// <summary>
/// Movement paths. PATH_NONE is -1, so TRUCK_PATH is 0 and the default.
/// </summary>
public enum PATH_ID
{
    PATH_NONE=-1,
    TRUCK_PATH,
    CUSTOMER_PATH_1,
    CUSTOMER_PATH_2,
    CUSTOMER_PATH_3,
    CUSTOMER_PATH_4
}

/// <summary>
/// Values the map's characters share: the customers' animator states, their walk directions and
/// the effect shown when one is served.
/// </summary>
public static class MapCommonTypes
{
    public const int NO_ANIMATION = 0;
    public const int HAPPY_CUSTOMER = CustomerState.HAPPYCUSTOMER;
    public const int LEFT_DIR = SupermallConstants.LEFT;
    public const int RIGHT_DIR = SupermallConstants.RIGHT;
    public const int CUSTOMER_SERVEED = 3;
}

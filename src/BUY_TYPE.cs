/// <summary>
/// Currency for a purchase: COINS is 0 and the default, GEMS is 1.
/// </summary>
public enum BUY_TYPE
{
    COINS,
    GEMS
}

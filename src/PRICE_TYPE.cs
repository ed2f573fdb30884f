/// <summary>
/// Price currency: COINS is 0 and GEMS is 1, the same values as BUY_TYPE.
/// </summary>
public enum  PRICE_TYPE 
{
    COINS,
    GEMS
   
}

/// <summary>
/// Shop screens: SCREEN_GEMS is 0 and the default, SCREEN_COINS is 1.
/// </summary>
public enum SHOP_SCREEN_ENUM
{
    SCREEN_GEMS ,
    SCREEN_COINS 
}

/// <summary>
/// Sale kinds, numbered 0 to 2: discount, strip and weekend.
/// </summary>
public enum SALE_TYPE
{
    SALE_DISCOUNT,
    SALE_STRIP,
    SALE_WEEKEND
}

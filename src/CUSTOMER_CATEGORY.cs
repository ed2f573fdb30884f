/// <summary>
/// Four customer categories at 0 to 3, then CATEGORY_NONE at 4.
/// </summary>
public enum CUSTOMER_CATEGORY
{
    CATEGORY_1,
    CATEGORY_2,
    CATEGORY_3,
    CATEGORY_4,
    CATEGORY_NONE
}

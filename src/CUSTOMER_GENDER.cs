/// <summary>
/// Customer gender. MALE is 0 and the default, FEMALE is 1.
/// </summary>
public enum CUSTOMER_GENDER
{
    MALE,
    FEMALE
}

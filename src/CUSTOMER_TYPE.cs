/// <summary>
/// Customer types are numbered from 1, so default(CUSTOMER_TYPE), which is 0, matches no member.
/// </summary>
public enum CUSTOMER_TYPE
{
    GRANDMA = 1,
    GIRL = 2,
    GUY = 3,
    UNCLE = 4,
    KID = 5,
    NEW_GUY = 6,
    NEW_GIRL = 7,
    NEW_KID = 8,
    Vip = 9,
    Normal = 10


}

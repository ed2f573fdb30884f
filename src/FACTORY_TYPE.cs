/// <summary>
/// Factory kinds with explicit values. NONE is -1 and the rest run from 0 to 21 without gaps, so
/// stored numbers stay the same even if members are reordered.
/// </summary>
public enum FACTORY_TYPE
{
    NONE = -1,
    APPLE_TREE = 0,
    FARM = 1,
    COWSHED = 2,
    BAKERY = 3,
    HENCOOP = 4,
    DAIRY = 5,
    MARKET = 6,
    TEXTILE = 7,
    TAILOR = 8,
    SNACK = 9,
    ICECREAM = 10,
    PASTRY = 11,
    SUPPLIER = 12,
    DECORATIVE = 13,
    LUCKY_WHEEL=14,
    ROAD_SODE_SHOP = 15,
    SUPERMALL=16,
    GLASS_SUPERMALL =17,
    BARN = 18,
    SALE_FACTORY=19,
    DOG_HOUSE = 20,
    CAT_HOUSE = 21,
    PRODUCT_ORDERING_FACTORY = 22,
    FLOWER_FACTORY = 23,
    FOREST = 24
}

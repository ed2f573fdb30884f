/// <summary>
/// Hole positions. NONE is 13, so an unset value means CASHIER.
/// </summary>
public enum HOLE_AT
{
    CASHIER,
    SHELF_1,
    SHELF_2,
    SHELF_3,
    SHELF_4,
    SHELF_5,
    SHELF_6,
    SHELF_7,
    SHELF_8,
    SHELF_9,
    SHELF_10,
    BUY_FROM_SAM,
    FINISH_MAP,
    NONE
}

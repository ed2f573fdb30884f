/*
 * Unlock and gift kinds share one enum with values 0 to 8. ITEM_TYPE_GIFT_COINS is 7, placed after
 * the customer and shelf unlocks.
 */
using UnityEngine;
/// <summary>
/// its enum t manage main types of Gifts
/// </summary>
public enum ITEM_UNLOCK_TYPE {
    ITEM_TYPE_FACTORY,
    ITEM_TYPE_PRODUCTS,
    ITEM_TYPE_Decorative,
    ITEM_TYPE_GIFT_PRODUCT,
    ITEM_TYPE_GIFT_GEMS,
    ITEM_TYPE_CUSTOMER_UNLOCKED,
    ITEM_TYPE_SHELF_UNLCOOKED,
    ITEM_TYPE_GIFT_COINS,
    ITEM_TYPE_BOOSTER,
}

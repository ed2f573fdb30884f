/*
 * Describes one gift as a kind, an amount and a product id.
 */
using UnityEngine;

[System.Serializable]
public struct ACTUAL_GIFT
{
    public ITEM_UNLOCK_TYPE giftType;
    public int giftAmount;
    public PRODUCT_IDS id;
}

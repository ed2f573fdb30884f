/// <summary>
/// Deal enums. DealItemType skips 1, so Item_Product is 0, Item_gems is 2 and Item_coins is 3.
/// </summary>
public enum DealItemType
{
    Item_Product,
    Item_gems = 2,
    Item_coins,
}
public enum RepeatingDealType
{
    deal_short,
    dealLong
}
public enum Deal_Type
{
    DEAL_SURPRISE,
    DEAL_SURPRISE_ONE_TIME,
    DEAL_SPECIAL_OFFER_1,
    DEAL_SPECIAL_OFFER_2,
    DEAL_SPECIAL_OFFER_ONE_TIME,

}
public enum Deal_Mode
{
    One_Time,
    Repeating,
    XP,
}

/// <summary>
/// Map item kinds. NONE is 0, so an unset value means no item.
/// </summary>
public enum MAP_ITEM_TYPE
{
    NONE,
    BG_MAP,
    ROAD,
    FACTORY,
    TREE,
    MARKET,
    BARN
}

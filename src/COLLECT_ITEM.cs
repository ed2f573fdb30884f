/// <summary>
/// Collectible item kinds. NONE is 0, so an unset value means none.
/// </summary>
public enum COLLECT_ITEM
{
    NONE,
    CUTTING_TOOL,
    MILK_POT,
    EGG_BASKET,
    Blade,
    BuildMenu,
    Product
} 

/// <summary>
/// Product identifiers. NONE is -1, so APPLE is 0 and each later member takes the next number. A
/// member's number therefore depends on its position, not its name.
/// </summary>
public enum PRODUCT_IDS
{
    NONE = -1,
    APPLE,
    EGG,
    STRAWBERRY,
    MILK,
    BANANA,
    CARROT,
    TOMATO,
    POTATO,
    WHEAT,
    CORN,
    CACAO,
    COTTON,
    SILK,

    /// <summary>
    /// Blank lines do not affect numbering: SHIRT follows SILK and is 13.
    /// </summary>
    SHIRT,
    DRESS,
    HAT,
    SUIT,
    COTTON_FABRIC,
    SILK_FABRIC,
    MUFFIN,
    PASTERY,
    BROWNIE,
    CHEESE_CAKE,
    DONUT,
    Apple_PIE,
    BREAD,
    BAKED_POTATO_WRAP,
    COOKIES,
    CHOCKLATE_COOKIE,
    BAGEL,


    STRAWBERY_ROLL,

    POPCORN,
    STRAWBERRY_JAM,
    CHEESE_BURGER,

    FRIES,
    NACHOS,
    BAKED_POTATO,
    SANDWICH,
    APPLE_JUICE,
    PIZZA,
    POPSICLE,
    FROZEN_YOGURT,
    ICECREAM,
    CREAM,
    CHEESE,
    STRAWBERY_MILK_SHAKE,
    YOGURT,
    BUTTER,
    STRABERRY_YOGURT,
    
    /// <summary>
    /// The count continues without a break: STRABERRY_YOGURT is 48, Blade is 49 and Orange_Juice
    /// ends at 58.
    /// </summary>
    Blade,
    Blocks,
    Pineapple,
    Fish,
    Chocolate,
    Chocolate_Cake,
    Peanut_butter,
    Bread_slices,
    Coke,
    Orange_Juice,
    ENVELOPE_COLLECTTOR,
    BUILDING_PAPER_BOX,
    SAW_MILL,
    LOGS,
    SEWING,
    CLOTH,
    TABLE_SAW,
    PLANKS,
    DRESS_MAKER,
    SKIRTS,
    GLASS_BLOWER,
    GLASS,
    CHEMIST,
    GLOBE,
    PLUMBING,
    PIPES,
    MAPPING,
    WORLD_MAP,
    VISION,
    GLASSES
    

}

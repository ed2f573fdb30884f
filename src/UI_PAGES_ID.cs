/*
 * Identifies each UI page or popup, from NONE at 0 to Info at 38. Values are implicit, so each
 * member's number depends on its position.
 */
using UnityEngine;
using UnityEngine.UI;

public enum UI_PAGES_ID
{
    /// <summary>
    /// Because NONE is 0, an unset page id means no page.
    /// </summary>
    NONE,
    SHELF,
    MARKETPLACE,
    SUPER_MALL,
    SELLER_SHOP,
    POP_UP,
    GAME_FINISH,
    PLANT_FACTORY,
    ITEM_PRODUCTION,
    BARN,
    SAM_POPUP,
    Objctive_PopUp,
    Pause,
    SocialUi,
    DemandPopup,
    SARA_POPUP,
    MIKE_POPUP,
    MISSING_RESOURCE,
    SHOP_SCREEN,
    SAVE_SHOP_SCREEN,
    SupriseDeals,
    SupriseDealsOneTime,
    SpecialDealsOneTime,
    SellerHelp,
    MallUpGradePopup,
    LuckkyWheelUI,
    HireMeCashierUI,
    RoadsideShopUI,
    StorageUI,
    ConnectionErrorPopup,
    InGameDecoratives,
    RewardedAdPopUP,
    GLASS_SUPER_MALL,
    LanguageSelect,
    settings,
    Advertisements,
    DAVID_POPUP,
    DailyRewards,
    Info
}

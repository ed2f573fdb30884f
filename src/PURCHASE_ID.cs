/// <summary>
/// Purchase ids, starting with GEM_1 at 0. GEM_7 (17) and COINS_7 (18) come after the deal ids
/// rather than with their own series.
/// </summary>
public enum PURCHASE_ID
{
    NONE = -1,
    GEM_1 = 0,
    GEM_2,
    GEM_3,
    GEM_4,
    GEM_5,
    GEM_6,
    COIN_1,
    COIN_2,
    COIN_3,
    COIN_4,
    COIN_5,
    COIN_6,
    HIRE_ME,
    DEAL_SURPRISE_ONE_TIME,
    DEAL_SPECIAL_OFFER_1,
    DEAL_SPECIAL_OFFER_2,
    DEAL_SPECIAL_ONE_TIME,
    GEM_7,
    COINS_7

}

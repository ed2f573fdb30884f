/// <summary>
/// Holds one string constant per achievement, for code that needs an achievement's identifier as
/// text. Each value is ACHIEVEMENT_ID_ followed by the achievement's words in capitals. The field
/// names do not line up one to one with the ACHIVEMENT_ID members, in spelling or in order:
/// king_of_crme stands beside King_of_Cream, captain_caps beside Captain_Hats, tasty_bite_bread
/// beside Tasty_Bite. Any mapping between the two must therefore be written out per member, not
/// built from names. The order of the fields has no effect on anything.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Because these are const, each string is copied into every assembly that uses it when that
    /// assembly is compiled, so changing a value means rebuilding all of them. A field name and its
    /// value need not match exactly. For example, buttons__bows has a double underscore, but its
    /// value ACHIEVEMENT_ID_BUTTONS_BOWS has a single one, so searching for one spelling will not
    /// find the other.
    /// </summary>
    public const string achievement_butter_king = "ACHIEVEMENT_ID_BUTTER_KING";

    // achievement achievement_the_berry_boutique
    public const string achievement_the_berry_boutique = "ACHIEVEMENT_ID_THE_BERRY_BOUTIQUE";

    // achievement achievement_famous_frozen_yogurt
    public const string achievement_famous_frozen_yogurt = "ACHIEVEMENT_ID_FAMOUS_FROZEN_YOGURT";

    // achievement achievement_cookie_lover
    public const string achievement_cookie_lover = "ACHIEVEMENT_ID_COOKIE_LOVER";

    // achievement achievement_the_art_of_muffin
    public const string achievement_the_art_of_muffin = "ACHIEVEMENT_ID_THE_ART_OF_MUFFIN";

    // achievement achievement_lovely_cakes
    public const string achievement_lovely_cakes = "ACHIEVEMENT_ID_LOVELY_CAKES";

    // achievement achievement_snack_attack
    public const string achievement_snack_attack = "ACHIEVEMENT_ID_SNACK_ATTACK";

    // achievement achievement_sweetie_bites
    public const string achievement_sweetie_bites = "ACHIEVEMENT_ID_SWEETIE_BITES";

    // achievement achievement_anytime_rolls
    public const string achievement_anytime_rolls = "ACHIEVEMENT_ID_ANYTIME_ROLLS";

    // achievement achievement_sandwith_spot
    public const string achievement_sandwith_spot = "ACHIEVEMENT_ID_SANDWITH_SPOT";

    // achievement achievement_delicious_surprise
    public const string achievement_delicious_surprise = "ACHIEVEMENT_ID_DELICIOUS_SURPRISE";

    // achievement achievement_ultimate_harvester
    public const string achievement_ultimate_harvester = "ACHIEVEMENT_ID_ULTIMATE_HARVESTER";

    // achievement achievement_king_of_crme
    public const string achievement_king_of_crme = "ACHIEVEMENT_ID_KING_OF_CRME";
    
    // achievement achievement_yogurt_city
    public const string achievement_yogurt_city = "ACHIEVEMENT_ID_YOGURT_CITY";

    // achievement achievement_bakers_dream
    public const string achievement_bakers_dream = "ACHIEVEMENT_ID_BAKERS_DREAM";

    // achievement achievement_the_apple_blender
    public const string achievement_the_apple_blender = "ACHIEVEMENT_ID_THE_APPLE_BLENDER";

    // achievement achievement_fry_guy
    public const string achievement_fry_guy = "ACHIEVEMENT_ID_FRY_GUY";

    // achievement achievement_buttons__bows
    public const string achievement_buttons__bows = "ACHIEVEMENT_ID_BUTTONS_BOWS";

    // achievement achievement_frozen_king
    public const string achievement_frozen_king = "ACHIEVEMENT_ID_FROZEN_KING";

    // achievement achievement_captain_caps
    public const string achievement_captain_caps = "ACHIEVEMENT_ID_CAPTAIN_CAPS";

    // achievement achievement_crunchy_nachos
    public const string achievement_crunchy_nachos = "ACHIEVEMENT_ID_CRUNCHY_NACHOS";

    // achievement achievement_apple_tycoon
    public const string achievement_apple_tycoon = "ACHIEVEMENT_ID_APPLE_TYCOON";

    // achievement achievement_yummy_dairy
    public const string achievement_yummy_dairy = "ACHIEVEMENT_ID_YUMMY_DAIRY";

    // achievement achievement_popcorn_magician
    public const string achievement_popcorn_magician = "ACHIEVEMENT_ID_POPCORN_MAGICIAN";

    // achievement achievement_twist_toppings
    public const string achievement_twist_toppings = "ACHIEVEMENT_ID_TWIST_TOPPINGS";

    // achievement achievement_quick_snack
    public const string achievement_quick_snack = "ACHIEVEMENT_ID_QUICK_SNACK";

    // achievement achievement_tasty_bite_bread
    public const string achievement_tasty_bite_bread = "ACHIEVEMENT_ID_TASTY_BITE_BREAD";

    // achievement achievement_classy_boutique
    public const string achievement_classy_boutique = "ACHIEVEMENT_ID_CLASSY_BOUTIQUE";

    // achievement achievement_the_smart_seller
    public const string achievement_the_smart_seller = "ACHIEVEMENT_ID_THE_SMART_SELLER";

    // achievement achievement_burger_mania
    public const string achievement_burger_mania = "ACHIEVEMENT_ID_BURGER_MANIA";

    // achievement achievement_frozen_treat
    public const string achievement_frozen_treat = "ACHIEVEMENT_ID_FROZEN_TREAT";

    // achievement achievement_style_icon
    public const string achievement_style_icon = "ACHIEVEMENT_ID_STYLE_ICON";

    // achievement achievement_the_milk_man
    public const string achievement_the_milk_man = "ACHIEVEMENT_ID_THE_MILK_MAN";

    // achievement achievement_dream_pies
    public const string achievement_dream_pies = "ACHIEVEMENT_ID_DREAM_PIES";

    // achievement achievement_strawberry_farmer
    public const string achievement_strawberry_farmer = "ACHIEVEMENT_ID_STRAWBERRY_FARMER";
}

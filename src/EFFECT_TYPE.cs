/*
 * Effect kinds, numbered 0 to 4: coins, gems, XP, barn and build menu.
 */
using UnityEngine;

public enum EFFECT_TYPE
{
    COINS,
    GEMS,
    XP,
    BARN,
    BUILD_MENU
    

}

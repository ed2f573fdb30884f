/*
 * Pairs an XP level with the power-up type linked to it.
 */
using UnityEngine;

[System.Serializable]
public struct BOOSTER_UNLOCKED
{
    public int XpLevel;
    public POWERUP_TYPE type;
}

/*
 * Answers level-based reward questions from two Inspector-set lists. It finds the gift for an
 * exact XP level, whether any booster or a given booster is unlocked at a level, and which booster
 * unlocks exactly at a level. Every lookup takes the first matching entry in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiftManager : Singleton<GiftManager>{

    [SerializeField]
    public List<GIFT> listOfGift;

    [SerializeField]
    public List<BOOSTER_UNLOCKED> boosterUnlock;

    public GIFT getGiftForXpLevel(int xpLEvel)
    {
        for (int i = 0; i < listOfGift.Count; i++)
        {
            if (listOfGift[i].XpLevel == xpLEvel)
            {
                return listOfGift[i];
            }
        }
        // With no exact match, the search repeats for level -1, so that entry acts as the default
        // gift.
        return getGiftForXpLevel(-1);
    }

    public bool isBoosterUnlocked(int xpLevel)
    {
        for (int i = 0; i < boosterUnlock.Count; i++)
        {
            // True as soon as any entry's level is at or below xpLevel; for example, entries at 5
            // and 12 give true for level 5 and false for level 4.
            if (boosterUnlock[i].XpLevel <= xpLevel)
            {
                return true;
            }
        }
        return false;
    }

    public bool isBoosterUnlocked(POWERUP_TYPE type, int xpLevel)
    {
        for (int i = 0; i < boosterUnlock.Count; i++)
        {
            if (boosterUnlock[i].XpLevel <= xpLevel)
            {
                if (type == boosterUnlock[i].type)
                {
                    return true;
                }
            }
        }
        return false;
    }


    public POWERUP_TYPE getBoosterUnlocked(int xpLEvel)
    {
        for (int i = 0; i < boosterUnlock.Count; i++)
        {
            if (boosterUnlock[i].XpLevel == xpLEvel)
            {
                return boosterUnlock[i].type;
            }
        }
        // Levels with no booster entry give TYPE_NONE.
        return POWERUP_TYPE.TYPE_NONE;
    }
}

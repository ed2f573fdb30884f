/*
 * Lists the gifts for one XP level. A default GIFT holds a null list.
 */
using System.Collections.Generic;

[System.Serializable]
public struct GIFT
{
    public int XpLevel;
    public List<ACTUAL_GIFT> gifts;
}

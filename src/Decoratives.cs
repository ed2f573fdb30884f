/*
 * Keeps one shared catalogue of decorative items, with one DecorativeDetails per Decorative_type,
 * built when the lazily created instance is first read. Server data comes in through
 * setDecorativePrices, which finds each JSON entry's catalogue item by numeric id and hands that
 * item its own JSON. The static GetDecorative overloads always search the shared instance, so
 * callers need no reference of their own. Other static helpers sort a type into a family, either
 * road, lamp or a category name from SupermallConstants. The unlocked count combines the player's
 * placed decoratives from Inventory with a visit flag from FtueManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class Decoratives {

    /// <summary>
    /// Null until Instance is first read, then holds the single catalogue every static lookup uses.
    /// </summary>
    private static Decoratives instance ;

    /// <summary>
    /// A Decoratives built directly gets its own list, but the static lookups still search only the
    /// object held by Instance.
    /// </summary>
    public Decoratives(){}

    public static Decoratives Instance
    {
        get
        {
            // The first read creates the catalogue, and every later read returns that same object.
            if (instance == null)
            {
                instance = new Decoratives();
            }
            return instance;
        }
    }

    /// <summary>
    /// Holds one entry per type. Lookups match on TYPE, so the listing order only affects the
    /// iteration order of DecorativeList and getNewUnlockedFacotryCount. If two entries shared a
    /// type, Find would return the first.
    /// </summary>
    List<DecorativeDetails> decorativeDetails = new List<DecorativeDetails>()
    {
        new DecorativeDetails(Decorative_type.BUSH),
        new DecorativeDetails(Decorative_type.BUSH_1),
        new DecorativeDetails(Decorative_type.BUSH_2),
        new DecorativeDetails(Decorative_type.BUSH_3),
        new DecorativeDetails(Decorative_type.BUSH_4),
        new DecorativeDetails(Decorative_type.FENCE),
        new DecorativeDetails(Decorative_type.FENCE_1),
        new DecorativeDetails(Decorative_type.FENCE_2),
        new DecorativeDetails(Decorative_type.FENCE_3),
        new DecorativeDetails(Decorative_type.FENCE_4),
        new DecorativeDetails(Decorative_type.FENCE_5),
        new DecorativeDetails(Decorative_type.FENCE_6),
        new DecorativeDetails(Decorative_type.FENCE_7),
        new DecorativeDetails(Decorative_type.FENCE_8),
        new DecorativeDetails(Decorative_type.FENCE_9),
        new DecorativeDetails(Decorative_type.FENCE_10),
        new DecorativeDetails(Decorative_type.POND),
        new DecorativeDetails(Decorative_type.POND_1),
        new DecorativeDetails(Decorative_type.POND_2),
        new DecorativeDetails(Decorative_type.POND_3),
        new DecorativeDetails(Decorative_type.POND_4),
        new DecorativeDetails(Decorative_type.SCULPTURE),
        new DecorativeDetails(Decorative_type.SCULPTURE_1),
        new DecorativeDetails(Decorative_type.SCULPTURE_2),
        new DecorativeDetails(Decorative_type.SCULPTURE_3),
        new DecorativeDetails(Decorative_type.SCULPTURE_4),
        new DecorativeDetails(Decorative_type.SCULPTURE_5),
        new DecorativeDetails(Decorative_type.LAMP),
        new DecorativeDetails(Decorative_type.LAMP_1),
        new DecorativeDetails(Decorative_type.LAMP_2),
        new DecorativeDetails(Decorative_type.LAMP_3),
        new DecorativeDetails(Decorative_type.LAMP_4),
        new DecorativeDetails(Decorative_type.POND_5),
        new DecorativeDetails(Decorative_type.BUSH_5),
        new DecorativeDetails(Decorative_type.SCULPTURE_6),
        new DecorativeDetails(Decorative_type.SCULPTURE_7),
        new DecorativeDetails(Decorative_type.SCULPTURE_8),
        new DecorativeDetails(Decorative_type.SCULPTURE_9),
        new DecorativeDetails(Decorative_type.SCULPTURE_10),
        new DecorativeDetails(Decorative_type.SCULPTURE_11),
        new DecorativeDetails(Decorative_type.SCULPTURE_12),
        new DecorativeDetails(Decorative_type.SCULPTURE_13),
        new DecorativeDetails(Decorative_type.SCULPTURE_14),
        new DecorativeDetails(Decorative_type.SCULPTURE_15),
        new DecorativeDetails(Decorative_type.ROAD),
        new DecorativeDetails(Decorative_type.ROAD_1),
        new DecorativeDetails(Decorative_type.ROAD_2),
        new DecorativeDetails(Decorative_type.ROAD_3),
        new DecorativeDetails(Decorative_type.ROAD_4),
        new DecorativeDetails(Decorative_type.ROAD_5),
    };

    /// <summary>
    /// Counts entries that are already placed or have MaxDecoratives above zero. For example, with
    /// 3 placed entries and 10 unplaced ones whose MaxDecoratives is 2, the rest having 0, it
    /// returns 13. If considerVisit is true and the screen was already visited, it returns 0
    /// instead.
    /// </summary>
    public int getNewUnlockedFacotryCount(bool considerVisit = true) {
        int count = 0 ;
        for (int i = 0; i < decorativeDetails.Count; i++)
        {
            // Finds the entry again by its own TYPE, which gives back decorativeDetails[i] itself,
            // because each type appears once.
            DecorativeDetails removedItem = GetDecorative(decorativeDetails[i].TYPE);

            // A placed entry counts no matter what its MaxDecoratives is. An unplaced one counts
            // only when MaxDecoratives is positive.
            if (!Inventory.Instance.alreadyPlantedDecoratives.ContainsKey (removedItem.TYPE)) {
                if (removedItem.MaxDecoratives > 0) {
                    count++;
                }
            } else {
                count++;
            }
        }
        // The visit check runs after the loop, so the count is always computed even when 0 is
        // returned. With considerVisit false, the true count is returned regardless of the flag.
        if ( considerVisit && Singleton<FtueManager>.Instance.AlreadyVisitedDecotratives )
        {
            return 0;
        }
        return count ;
    }

    /// <summary>
    /// Every array element is read as an object whose integer DecId must equal the numeric value of
    /// a catalogue type, because the lookup result is used without a null check. Each matching
    /// entry then reads its own fields in setJson.
    /// </summary>
    public void setDecorativePrices(SimpleJSON.JSONArray ja)
    {        
        // Logs how many entries the server sent.
        Debug.Log(""+ja.Count);
        for (int i = 0; i < ja.Count; i++)
        {
            SimpleJSON.JSONObject tempDec = ja[i].AsObject;
			int decId =tempDec["DecId"].AsInt;
            DecorativeDetails currentDetail = GetDecorative(decId);
            currentDetail.setJson(tempDec);
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so changes made through it also change what
    /// GetDecorative finds.
    /// </summary>
    public List<DecorativeDetails> DecorativeList
    {
        get
        {
            return decorativeDetails;
        }
    }

    /// <summary>
    /// Returns the first entry whose TYPE matches, or the default value of DecorativeDetails when
    /// none does.
    /// </summary>
    public static DecorativeDetails GetDecorative(Decorative_type type)
    {
        return Instance.decorativeDetails.Find(x => x.TYPE == type);
    }

    /// <summary>
    /// Compares against the enum's underlying integer, so server ids must use the same numbering as
    /// Decorative_type.
    /// </summary>
    public static DecorativeDetails GetDecorative(int type)
    {
        return Instance.decorativeDetails.Find(x => (int)x.TYPE == type);
    }
    
    /// <summary>
    /// True only for ROAD and ROAD_1 through ROAD_5.
    /// </summary>
    public static bool isRoad (Decorative_type type) {
        if ( type == Decorative_type.ROAD || type == Decorative_type.ROAD_1 || type == Decorative_type.ROAD_2 || type == Decorative_type.ROAD_3 || type == Decorative_type.ROAD_4 || type == Decorative_type.ROAD_5 ) {
            return true ;
        } else {
            return false ;
        }
    }

    /// <summary>
    /// True only for LAMP and LAMP_1 through LAMP_4.
    /// </summary>
    public static bool isLamp (Decorative_type type) {
        if ( type == Decorative_type.LAMP || type == Decorative_type.LAMP_1 || type == Decorative_type.LAMP_2 || type == Decorative_type.LAMP_3 || type == Decorative_type.LAMP_4 ) {
            return true ;
        } else {
            return false ;
        }
    }

    /// <summary>
    /// Maps each type to the category label shown for it. SCULPTURE_9 through SCULPTURE_13 report
    /// Monument, while the other sculpture numbers, including 14 and 15, report Sculpture.
    /// </summary>
    public static string getDecorativeName (Decorative_type type) {
        switch (type) {
            case Decorative_type.BUSH :
            case Decorative_type.BUSH_1 :
            case Decorative_type.BUSH_2 :
            case Decorative_type.BUSH_3 :
            case Decorative_type.BUSH_4 :
            case Decorative_type.BUSH_5 :
                return SupermallConstants.Bush ;
            
            case Decorative_type.FENCE :
            case Decorative_type.FENCE_1 :
            case Decorative_type.FENCE_2 :
            case Decorative_type.FENCE_3 :
            case Decorative_type.FENCE_4 :
            case Decorative_type.FENCE_5 :
            case Decorative_type.FENCE_6 :
            case Decorative_type.FENCE_7 :
            case Decorative_type.FENCE_8 :
            case Decorative_type.FENCE_9 :
            case Decorative_type.FENCE_10 :
                return SupermallConstants.Fence ;
            
            case Decorative_type.POND :
            case Decorative_type.POND_1 :
            case Decorative_type.POND_2 :
            case Decorative_type.POND_3 :
            case Decorative_type.POND_4 :
            case Decorative_type.POND_5 :
                return SupermallConstants.Pond ;
            
            case Decorative_type.SCULPTURE :
            case Decorative_type.SCULPTURE_1 :
            case Decorative_type.SCULPTURE_2 :
            case Decorative_type.SCULPTURE_3 :
            case Decorative_type.SCULPTURE_4 :
            case Decorative_type.SCULPTURE_5 :
            case Decorative_type.SCULPTURE_6 :
            case Decorative_type.SCULPTURE_7 :
            case Decorative_type.SCULPTURE_8 :
            case Decorative_type.SCULPTURE_14 :
            case Decorative_type.SCULPTURE_15 :
                return SupermallConstants.Sculpture ;
            
            case Decorative_type.SCULPTURE_9 :
            case Decorative_type.SCULPTURE_10 :
            case Decorative_type.SCULPTURE_11 :
            case Decorative_type.SCULPTURE_12 :
            case Decorative_type.SCULPTURE_13 :
                return SupermallConstants.Monument ;
            
            case Decorative_type.LAMP :
            case Decorative_type.LAMP_1 :
            case Decorative_type.LAMP_2 :
            case Decorative_type.LAMP_3 :
            case Decorative_type.LAMP_4 :
                return SupermallConstants.Lamp ;

            case Decorative_type.ROAD :
            case Decorative_type.ROAD_1 :
            case Decorative_type.ROAD_2 :
            case Decorative_type.ROAD_3 :
            case Decorative_type.ROAD_4 :
            case Decorative_type.ROAD_5 :
                return SupermallConstants.Road ;

            // Any type without a case here, including values added to the enum later, gets the
            // generic Decorative label.
            default :
                return SupermallConstants.Decorative ;
        }
    }
}

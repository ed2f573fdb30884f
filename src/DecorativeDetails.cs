/*
 * Describes one kind of decoration, keyed by its Decorative_type. The constructor fills in a
 * price, a currency, a display name and a level-up flag from a fixed switch, and attaches an
 * unlock table from getNumberOFDecoratives. Each table entry pairs a Level threshold with a Count,
 * and every table built here has exactly one entry. isReadyToUnlock, getNextUnlockXpLevel and
 * MaxDecoratives compare those thresholds with XP.CurrentXP on each call, so their answers change
 * as XP grows without rebuilding the object. setJson can later replace the currency and price,
 * leaving everything else as the constructor set it.
 */
using System;
using SimpleJSON;

[Serializable]
public class DecorativeDetails
{
    /// <summary>
    /// Currency of the price; set by the constructor and overwritten by setJson.
    /// </summary>
    PRICE_TYPE  priceType;
    Decorative_type pTYPE;
    bool        pShowAtLevelUP;
    /// <summary>
    /// Unlock table assigned once in the constructor. isReadyToUnlock reads entry 0 directly, so it
    /// needs at least one entry.
    /// </summary>
    NoOfDecoratives[] pNoOfDecoratives;
    /// <summary>
    /// Display name shared by a whole family: every FENCE type reads "Fence", while SCULPTURE_9 to
    /// SCULPTURE_13 read "Monument" instead of "Sculpture".
    /// </summary>
    string      decorativeName;
    int         pricePerDecorative;
    /// <summary>
    /// A Decorative_type with no case in the switch keeps the field defaults: price 0, a null name,
    /// the PRICE_TYPE whose value is zero, and ShowAtLevelUP false.
    /// </summary>
    public DecorativeDetails(Decorative_type type)
    {
        pTYPE = type;
        // Built before the switch, so even a type the switch skips still gets an unlock table.
        pNoOfDecoratives = getNumberOFDecoratives(type);
        // Prices are in coins except for the gem-priced entries: SCULPTURE_1, 3, 5, 6 and 15 (10
        // or 25), SCULPTURE_9 to 13 (150), and every road (5).
        switch (pTYPE) 
        {
            case Decorative_type.BUSH:
                pricePerDecorative = 100;
                decorativeName = "Bush";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.BUSH_1:
                pricePerDecorative = 100;
                decorativeName = "Bush";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = false;
                break;  
            case Decorative_type.BUSH_2:
                pricePerDecorative = 200;
                decorativeName = "Bush";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = false;
                break;  
            case Decorative_type.BUSH_3:
                pricePerDecorative = 400;
                decorativeName = "Bush";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = false;
                break;  
            case Decorative_type.BUSH_4:
                pricePerDecorative = 200;
                decorativeName = "Bush";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = false;
                break;  
            case Decorative_type.BUSH_5:
                pricePerDecorative = 750;
                decorativeName = "Bush";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = false;
                break;  
            case Decorative_type.FENCE:
                pricePerDecorative = 10;
                decorativeName = "Fence";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.FENCE_1:
                pricePerDecorative = 60;
                decorativeName = "Fence";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = false;
                break;
            case Decorative_type.FENCE_2:
                pricePerDecorative = 30;
                decorativeName = "Fence";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = false;
                break;
            case Decorative_type.FENCE_3:
                pricePerDecorative = 50;
                decorativeName = "Fence";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = false;
                break;
            case Decorative_type.FENCE_4:
                pricePerDecorative = 70;
                decorativeName = "Fence";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.FENCE_5:
                pricePerDecorative = 100;
                decorativeName = "Fence";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.FENCE_6:
                pricePerDecorative = 100;
                decorativeName = "Fence";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.FENCE_7:
                pricePerDecorative = 150;
                decorativeName = "Fence";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.FENCE_8:
                pricePerDecorative = 150;
                decorativeName = "Fence";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.FENCE_9:
                pricePerDecorative = 200;
                decorativeName = "Fence";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.FENCE_10:
                pricePerDecorative = 200;
                decorativeName = "Fence";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.POND:
                priceType = PRICE_TYPE.COINS;
                pricePerDecorative = 200;
                decorativeName = "Pond";
                ShowAtLevelUP = false;
                break;
            case Decorative_type.POND_1:
                pricePerDecorative = 200;
                decorativeName = "Pond";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = false;
                break;  
            case Decorative_type.POND_2:
                pricePerDecorative = 300;
                decorativeName = "Pond";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;  
            case Decorative_type.POND_3:
                pricePerDecorative = 600;
                decorativeName = "Pond";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;  
            case Decorative_type.POND_4:
                pricePerDecorative = 900;
                decorativeName = "Pond";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;  
            case Decorative_type.POND_5:
                pricePerDecorative = 900;
                decorativeName = "Pond";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;  
            case Decorative_type.SCULPTURE:
                pricePerDecorative = 1000;
                decorativeName = "Sculpture";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = false;
                break;
            case Decorative_type.SCULPTURE_1:
                pricePerDecorative = 10;
                decorativeName = "Sculpture";
                priceType = PRICE_TYPE.GEMS;
                ShowAtLevelUP = false;
                break;
            case Decorative_type.SCULPTURE_2:
                pricePerDecorative = 1000;
                decorativeName = "Sculpture";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = false;
                break;
            case Decorative_type.SCULPTURE_3:
                pricePerDecorative = 25;
                decorativeName = "Sculpture";
                priceType = PRICE_TYPE.GEMS;
                ShowAtLevelUP = false;
                break;
            case Decorative_type.SCULPTURE_4:
                pricePerDecorative = 2000;
                decorativeName = "Sculpture";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = false;
                break;
            case Decorative_type.SCULPTURE_5:
                pricePerDecorative = 25;
                decorativeName = "Sculpture";
                priceType = PRICE_TYPE.GEMS;
                ShowAtLevelUP = false;
                break;
            case Decorative_type.SCULPTURE_6:
                pricePerDecorative = 25;
                decorativeName = "Sculpture";
                priceType = PRICE_TYPE.GEMS;
                ShowAtLevelUP = false;
                break;
            case Decorative_type.SCULPTURE_7:
                pricePerDecorative = 2000;
                decorativeName = "Sculpture";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = false;
                break;
            case Decorative_type.SCULPTURE_8:
                pricePerDecorative = 1000;
                decorativeName = "Sculpture";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = false;
                break;
            case Decorative_type.SCULPTURE_9:
                pricePerDecorative = 150;
                decorativeName = "Monument";
                priceType = PRICE_TYPE.GEMS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.SCULPTURE_10:
                pricePerDecorative = 150;
                decorativeName = "Monument";
                priceType = PRICE_TYPE.GEMS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.SCULPTURE_11:
                pricePerDecorative = 150;
                decorativeName = "Monument";
                priceType = PRICE_TYPE.GEMS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.SCULPTURE_12:
                pricePerDecorative = 150;
                decorativeName = "Monument";
                priceType = PRICE_TYPE.GEMS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.SCULPTURE_13:
                pricePerDecorative = 150;
                decorativeName = "Monument";
                priceType = PRICE_TYPE.GEMS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.SCULPTURE_14:
                pricePerDecorative = 2000;
                decorativeName = "Sculpture";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = false;
                break;
            case Decorative_type.SCULPTURE_15:
                pricePerDecorative = 10;
                decorativeName = "Sculpture";
                priceType = PRICE_TYPE.GEMS;
                ShowAtLevelUP = false;
                break; 
            case Decorative_type.LAMP:
                pricePerDecorative = 400;
                decorativeName = "Lamp";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.LAMP_1:
                pricePerDecorative = 600;
                decorativeName = "Lamp";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.LAMP_2:
                pricePerDecorative = 800;
                decorativeName = "Lamp";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.LAMP_3:
                pricePerDecorative = 1000;
                decorativeName = "Lamp";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;
            case Decorative_type.LAMP_4:
                pricePerDecorative = 1300;
                decorativeName = "Lamp";
                priceType = PRICE_TYPE.COINS;
                ShowAtLevelUP = true;
                break;
            // All six road types fall through to one case and share the same price, name and
            // currency.
            case Decorative_type.ROAD:
            case Decorative_type.ROAD_1:
            case Decorative_type.ROAD_2:
            case Decorative_type.ROAD_3:
            case Decorative_type.ROAD_4:
            case Decorative_type.ROAD_5:
                pricePerDecorative = 5;
                decorativeName = "Road";
                priceType = PRICE_TYPE.GEMS;
                ShowAtLevelUP = false;
                break;
        }
    }
    /// <summary>
    /// Read-only to callers; only the constructor and setJson change the currency.
    /// </summary>
    public PRICE_TYPE PriceType
    {
        get { return priceType; }
    }
    public Decorative_type TYPE 
    {
        get { return pTYPE;}
    }
    /// <summary>
    /// The constructor sets the flag through this setter for every listed type; callers may change
    /// it afterwards.
    /// </summary>
    public bool ShowAtLevelUP
    {
        get { return pShowAtLevelUP;}
        set { pShowAtLevelUP = value;}
    }
    
    /// <summary>
    /// True once XP.CurrentXP reaches the first entry's Level; only entry 0 is checked. FENCE_4 has
    /// (10,2), so XP 9 gives false and XP 10 gives true.
    /// </summary>
    public bool isReadyToUnlock()
    {
        return XP.CurrentXP >= NOfDecoratives[0].Level;
    }
    
    /// <summary>
    /// Returns the Level of the first entry still above XP.CurrentXP, or -1 when every threshold is
    /// met. With one-entry tables this is that entry's Level or -1: for POND_3 (11,2), XP 5 gives
    /// 11 and XP 11 gives -1.
    /// </summary>
    public int getNextUnlockXpLevel()
    {
        int nextUnlockLevel = -1;
        for (int i = 0; i < NOfDecoratives.Length; i++) 
        {
            if (NOfDecoratives[i].Level > XP.CurrentXP ) 
            {
                nextUnlockLevel = NOfDecoratives[i].Level;
                break;
            }
        }
        return nextUnlockLevel;
    }

    /// <summary>
    /// Sums Count over every entry whose Level XP.CurrentXP has reached, and returns 0 if none was
    /// reached. For FENCE (2,4), XP 1 gives 0 and XP 2 gives 4 + 1000 = 1004.
    /// </summary>
    public int MaxDecoratives
    {
        get 
        {   
            int count =0;
            bool hasDecorativeExceeded = false;
            for (int i = 0; i < NOfDecoratives.Length; i++) 
            {
                if (XP.CurrentXP >= NOfDecoratives[i].Level) 
                {
                    count += NOfDecoratives[i].Count;
                    hasDecorativeExceeded = true;
                }
            }
            // The 1000 is added once, not per entry, and only when at least one entry was counted.
            if (hasDecorativeExceeded) 
            {
                return count + 1000;
            }
            return count;
        }
    }

    /// <summary>
    /// Replaces currency and price from the node's "priceType" and "Price" keys; the name, level-up
    /// flag and unlock table are untouched. The int cast to PRICE_TYPE accepts any value, including
    /// one with no named member.
    /// </summary>
    public void setJson(JSONObject node)
    {
        priceType = (PRICE_TYPE)node["priceType"].AsInt;
        pricePerDecorative = node["Price"].AsInt;
    }

    /// <summary>
    /// Inside this class the name NoOfDecoratives refers to this nested struct, which hides the
    /// top-level struct of the same name. The arrays here are therefore of the nested type and not
    /// interchangeable with arrays of the top-level one.
    /// </summary>
    [Serializable]
    public struct NoOfDecoratives
    {
        /// <summary>
        /// Threshold that the unlock methods compare with XP.CurrentXP.
        /// </summary>
        int pLevel;
        /// <summary>
        /// How many of this decoration the entry adds to MaxDecoratives once its Level is reached.
        /// </summary>
        int pCount;
        public NoOfDecoratives(int level,int count)
        {
            pLevel = level;
            pCount = count;
        }
        public int Level
        {
            get{return pLevel;}
        }

        public int Count
        {
            get{return pCount;}
        }
    }

    /// <summary>
    /// Returns the stored array itself, not a copy, so every caller shares the same entries.
    /// </summary>
    public NoOfDecoratives[] NOfDecoratives
    {
        get{return pNoOfDecoratives;}
    }

    public string DecorativeName
    {
        get{return decorativeName;}
    }

    public int PricePerDecorative
    {
        get{return pricePerDecorative;}
    }

    /// <summary>
    /// Builds a new one-entry table on every call. Types with the same numbers share a case, so
    /// BUSH_1, BUSH_3, BUSH_4 and BUSH_5 all get (2,2).
    /// </summary>
    public NoOfDecoratives[] getNumberOFDecoratives(Decorative_type factoryType)
    {
        switch (factoryType)
        {
            // Fence thresholds rise from 2 for FENCE through FENCE_3 up to 40 for FENCE_10; FENCE
            // allows 4 and the rest allow 2.
            case Decorative_type.FENCE: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(2,4)
            };
            case Decorative_type.FENCE_1: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(2,2)
            };
            case Decorative_type.FENCE_2: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(2,2)
            };
            case Decorative_type.FENCE_3: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(2,2)
            };
            case Decorative_type.FENCE_4: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(10,2)
            };
            case Decorative_type.FENCE_5: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(13,2)
            };
            case Decorative_type.FENCE_6: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(16,2)
            };
            case Decorative_type.FENCE_7: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(19,2)
            };
            case Decorative_type.FENCE_8: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(22,2)
            };
            case Decorative_type.FENCE_9: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(30,2)
            };
            case Decorative_type.FENCE_10: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(40,2)
            };
            case Decorative_type.BUSH: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(2,1)
            };
            case Decorative_type.BUSH_2: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(2,2)
            };
            case Decorative_type.BUSH_1:
            case Decorative_type.BUSH_3:
            case Decorative_type.BUSH_4:
            case Decorative_type.BUSH_5: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(2,2)
            };
            // Pond thresholds do not follow variant order: POND_4 unlocks at 7, before POND_3 at
            // 11.
            case Decorative_type.POND: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(2,1)
            };
            case Decorative_type.POND_1: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(2,1)
            };
            case Decorative_type.POND_2: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(5,2)
            };
            case Decorative_type.POND_3: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(11,2)
            };
            case Decorative_type.POND_4: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(7,2)
            };
            case Decorative_type.POND_5: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(15,2)
            };            
            case Decorative_type.LAMP: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(8,2)
            };
            case Decorative_type.LAMP_1: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(12,2)
            };
            case Decorative_type.LAMP_2: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(14,2)
            };
            case Decorative_type.LAMP_3: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(20,2)
            };
            // LAMP_4 is the only entry with a Count above 4, allowing 8.
            case Decorative_type.LAMP_4: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(25,8)
            };
            case Decorative_type.ROAD:
            case Decorative_type.ROAD_1:
            case Decorative_type.ROAD_2:
            case Decorative_type.ROAD_3:
            case Decorative_type.ROAD_4:
            case Decorative_type.ROAD_5: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(2,1)
            };
            case Decorative_type.SCULPTURE:
            case Decorative_type.SCULPTURE_1:
            case Decorative_type.SCULPTURE_2:
            case Decorative_type.SCULPTURE_3:
            case Decorative_type.SCULPTURE_4:
            case Decorative_type.SCULPTURE_5:
            case Decorative_type.SCULPTURE_6:
            case Decorative_type.SCULPTURE_7:
            case Decorative_type.SCULPTURE_8: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(2,2)
            };
            // The "Monument" variants unlock at 10, while the other sculptures unlock at 2.
            case Decorative_type.SCULPTURE_9:
            case Decorative_type.SCULPTURE_10:
            case Decorative_type.SCULPTURE_11:
            case Decorative_type.SCULPTURE_12:
            case Decorative_type.SCULPTURE_13: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(10,2)
            };
            case Decorative_type.SCULPTURE_14:
            case Decorative_type.SCULPTURE_15: return  new NoOfDecoratives[]
            { 
                        new NoOfDecoratives(2,1)
            };

            // Reached only by a type with no case above, since every type priced in the
            // constructor has its own case here.
            default: return  new NoOfDecoratives[]
                     { 
                           new NoOfDecoratives(50,1)
                     };
        }
    }
}

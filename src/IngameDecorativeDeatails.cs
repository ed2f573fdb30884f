/*
 * Holds the price and XP unlock tiers for one in-game decorative type. The constructor builds a
 * tier table from getNumberOFDecoratives and sets a default price, name and currency for the type.
 * setJson can later overwrite the currency and price, but not the name or tiers. Each tier is a
 * (Level, Count) pair compared against XP.CurrentXP. isReadyToUnlock checks only the first tier,
 * getNextUnlockXpLevel finds the first tier above the current XP, and MaxDecoratives adds up the
 * counts of every tier already reached.
 */
using UnityEngine;
using SimpleJSON;
using System;



[Serializable]
public class IngameDecorativeDeatails{
   
   public BUY_TYPE buyType;
     [Serializable]
     public struct NoOfDecoratives
    {
         
        public int Level
        {
            get { return pLevel; }
        }
        public int Count
        {
            get { return pCount; }
        }

        int pLevel;
        int pCount;

        public NoOfDecoratives(int level,int count)
        {
            pLevel=level;
            pCount=count;
        }
    }
    private INGAME_DECORATIVE_TYPE pTYPE;
    private NoOfDecoratives[] pNoOfDecoratives;
    string decorativeName;
    int pricePerDecorative;
    public IngameDecorativeDeatails(INGAME_DECORATIVE_TYPE type)
    {
        pTYPE=type;
        pNoOfDecoratives=getNumberOFDecoratives(type);
        
        switch (pTYPE)
        {
            case INGAME_DECORATIVE_TYPE.DECORATIVE_BASKKET:
            {
                pricePerDecorative = 20;
                decorativeName="Basket";
                buyType=BUY_TYPE.GEMS;
                
                break;
            }
            default:
            {
                pricePerDecorative = 500;
                decorativeName="Decorative";
                buyType=BUY_TYPE.COINS;
                break;
            }

        }
    }
    public BUY_TYPE Buy_Type
    {
       get { return buyType; }

    }
    public INGAME_DECORATIVE_TYPE TYPE
    {
        get { return pTYPE; }
    }
    public bool isReadyToUnlock()
    {
       // getNumberOFDecoratives always returns at least one tier, so index 0 exists. The first
       // tier is treated as the unlock threshold.
       return XP.CurrentXP >= NOfDecoratives[0].Level;
    }
    public void setJson(JSONObject node)
    {
        // The raw integer is cast without a check, so any number becomes a BUY_TYPE value even if
        // no named member has it.
        buyType = (BUY_TYPE)node["priceType"].AsInt;
        pricePerDecorative = node["Price"].AsInt;
    }
    /// <summary>
    /// This relies on the tiers being in ascending Level order. For the basket at XP 3, the first
    /// Level above 3 is 4. It returns -1 once XP reaches every tier (XP 50 or more).
    /// </summary>
    public int getNextUnlockXpLevel()
    {
        int level=-1;
        for(int i=0;i<NOfDecoratives.Length ;i++)
        {
             if (NOfDecoratives[i].Level>XP.CurrentXP )
             {
                 level=NOfDecoratives[i].Level;
                 break;
             }
        }
        return level;
    }
    /// <summary>
    /// For the basket at XP 3, tiers 2 and 3 are reached, giving count 8 and a result of 1008. At
    /// XP 1 no tier is reached and the result is 0, because the 1000 is added only when some tier
    /// counts.
    /// </summary>
    public int MaxDecoratives
    {
        get
        {
            int count = 0;
            bool addPromoCount=false;
            for (int i = 0; i <NOfDecoratives.Length ; i++)
            {
                if (XP.CurrentXP >= NOfDecoratives[i].Level)
                {
                    count += NOfDecoratives[i].Count;
                    addPromoCount=true;
                }
            }
            if (addPromoCount)
            {
                return count+1000;
            }
            return count;
        }
    }

    public NoOfDecoratives[] NOfDecoratives
    {
        get { return pNoOfDecoratives; }
    }

    public string DecorativeName
    {
        get { return decorativeName; }
    }
    public int PricePerDecorative
    {
        get { return pricePerDecorative; }
    }
    /// <summary>
    /// The basket gets four tiers (levels 2, 3, 4 and 50 with counts 4, 4, 4 and 28). Every other
    /// type gets one tier of one decorative at level 50.
    /// </summary>
    public NoOfDecoratives[] getNumberOFDecoratives(INGAME_DECORATIVE_TYPE factoryType)
    {
        switch (factoryType)
        {
            case INGAME_DECORATIVE_TYPE.DECORATIVE_BASKKET:
                {
                    NoOfDecoratives[] ngs1={new NoOfDecoratives(2,4),new NoOfDecoratives(3,4),new NoOfDecoratives(4,4),new NoOfDecoratives(50,28)};
                     
                    return ngs1;
                }
            default:
                {
                      NoOfDecoratives[] ngs1={new NoOfDecoratives(50,1)};
                    
                    return ngs1;
                }
        }
    }

}

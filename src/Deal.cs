/*
 * Models a timed offer ("deal"), a timed sale and the offer's reward items, and converts each to
 * and from SimpleJSON objects so they can be stored and restored. A Deal wraps one ActualDeal,
 * which holds the offer's rules and a list of DealItem rewards. Deal.setJosn and getJsonObject
 * recurse through that nesting using matching keys. Timing checks compare
 * Util.getCurrentMillis(USE_TRUE_TIME: true) with a start time plus a sustain time, all in
 * milliseconds. While UIManager.Pause is set, the boolean timing checks return false and the
 * remaining-time getters return a fixed 3600000. Deal and Sale also read XP, session and purchase
 * state from XP and SellerManagement to decide when a replacement may be generated.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;

/// <summary>
/// Per-player instance of an offer: when it started, which ActualDeal rules apply, and the XP level
/// and session it was created in, which canGenerateNextDeal uses.
/// </summary>
[Serializable]
public class Deal
{
    /// <summary>
    /// Start time on the same millisecond clock as Util.getCurrentMillis(USE_TRUE_TIME: true); all
    /// elapsed and remaining time is measured from it.
    /// </summary>
    public long dealStartedTime;

    public ActualDeal actualDeal;


    public Deal_Type dealID;
    public long dealUniqueId;
    public long createdSessionId;
    public int generatedAtXpLevel;

    /// <summary>
    /// Neither constructor assigns this, so a newly built deal starts unbought.
    /// </summary>
    public bool isBaught;

	public Deal()
	{
		

	}

    public Deal(long _dealStartedTime,ActualDeal _deal,Deal_Type _dealID,long _dealUniqueId,long _createdSessionId,int _generatedAtXpLevel)
    {
        dealStartedTime = _dealStartedTime;
        actualDeal = _deal;
        dealID = _dealID;
        dealUniqueId = _dealUniqueId;
        createdSessionId = _createdSessionId;
        generatedAtXpLevel = _generatedAtXpLevel;
    }

    /// <summary>
    /// Reads the keys that getJsonObject writes. Enums come back by casting the stored int, so
    /// renumbering Deal_Type would change how saved deals load.
    /// </summary>
    public void setJosn(string jsonString)
    {
        JSONNode N = SimpleJSON.JSONNode.Parse(jsonString);
        dealStartedTime = N["dealStartedTime"].AsLong;

        JSONNode tempNode = (SimpleJSON.JSONNode)N["actualDeal"];


        // When the node is null or prints as empty, the previous actualDeal stays in place, which
        // is null on an object made with the empty constructor.
        if (tempNode != null && tempNode.ToString().Length > 0)
        {
            actualDeal = new ActualDeal();
            actualDeal.setJosn(tempNode.ToString());
        }

        dealID = (Deal_Type) N["dealID"].AsInt;
        dealUniqueId = N["dealUniqueId"].AsLong;
        createdSessionId = N["createdSessionId"].AsLong;
        generatedAtXpLevel = N["generatedAtXpLevel"].AsInt;
        isBaught = N["isBaught"].AsBool;
    }

    /// <summary>
    /// Writes actualDeal through its own getJsonObject, so actualDeal must be set before this is
    /// called; the enum is stored as its int value.
    /// </summary>
    public JSONObject getJsonObject()
    {
        JSONObject N = new JSONObject();
        N.Add("dealStartedTime", new JSONNumber(dealStartedTime));
        N.Add("actualDeal", actualDeal.getJsonObject());
        N.Add("dealID", new JSONNumber((int)dealID));
        N.Add("dealUniqueId", new JSONNumber(dealUniqueId));
        N.Add("createdSessionId", new JSONNumber(createdSessionId));
        N.Add("generatedAtXpLevel", new JSONNumber(generatedAtXpLevel));
        N.Add("isBaught", new JSONBool(isBaught));

        return N;
    }

    /// <summary>
    /// True once elapsed time reaches the sustain time: a deal started at 1,000,000 with a sustain
    /// of 60,000 gives 60,000 &gt;= 60,000 at a clock of 1,060,000, so it is over.
    /// </summary>
    public bool isTimeOver()
    {
        if(UIManager.Pause)
            return false;

        if (Util.getCurrentMillis(USE_TRUE_TIME: true) - dealStartedTime >= actualDeal.dealSustainTime)
        {
            return true;
        }
        return false;                                                                                            
    }

    /// <summary>
    /// Remaining milliseconds, clamped to 0: with the numbers above, a clock of 1,030,000 gives
    /// 30,000, and 1,070,000 gives 0 instead of -10,000. The clock is read separately for the check
    /// and for the subtraction.
    /// </summary>
    public long getRemainingTime()
    {
        if(UIManager.Pause)
            return 3600000L;                                                         
        {
            if (dealStartedTime + actualDeal.dealSustainTime <= Util.getCurrentMillis(USE_TRUE_TIME: true))
            {
                return 0;
            }
        }

        return (dealStartedTime + actualDeal.dealSustainTime) - Util.getCurrentMillis(USE_TRUE_TIME: true);
    }

    /// <summary>
    /// Halves with integer division, so a sustain of 60,001 ms counts as half elapsed after 30,000
    /// ms.
    /// </summary>
    public bool isDealActiveForHalfSustainTime()
    {
        if(UIManager.Pause)
            return false;

        if (Util.getCurrentMillis(USE_TRUE_TIME: true) - dealStartedTime >= actualDeal.dealSustainTime / 2)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Decides whether this deal may be replaced; the branches are tried in order and the first one
    /// that applies decides.
    /// </summary>
    public bool canGenerateNextDeal()
    {

        // XP-mode deals ignore time entirely: a deal generated at level 5 needs XP above 6, so 7
        // or more.
        if (actualDeal.dealmode == Deal_Mode.XP )
        {

            if (XP.CurrentXP > (generatedAtXpLevel + 1))
                return true;
            else
                return false;

        }

        if (actualDeal.considerSessionForSustain)
        {
            // In a later session than the one that created the deal, half the sustain time is
            // enough.
            if (SellerManagement.getInstance().currentSessionID > createdSessionId)
            {
                return isDealActiveForHalfSustainTime();
            }
            else
            {
                // Within the creating session, XP growth frees the deal before its time runs out;
                // the time check is the last fallback.
                if (XP.CurrentXP > (generatedAtXpLevel + 1) && actualDeal.type == Deal_Type.DEAL_SURPRISE)
                {
                    return true;
                }
                if (XP.CurrentXP > generatedAtXpLevel)
                {
                    return true;
                }
                return isTimeOver();
            }
        }
        else
        {
            // Without session handling, any XP above the creation level allows the next deal, and
            // elapsed time is not checked.
            if (XP.CurrentXP > generatedAtXpLevel )
                return true;
            else
                return false;
        }
    }
	
}

/// <summary>
/// Timed sale with a discount percentage; unlike Deal it has no nested objects, so its JSON is
/// flat.
/// </summary>
[Serializable]
public class Sale
{
    public long SaleStartedTime;
    public long SaleSustainTime;
    public SALE_TYPE type;
    public int SalePercentage;

    public Sale()
    {

    }

    public Sale(long _SaleStartedTime,long _SaleSustainTime,SALE_TYPE _type,int _SalePercentage)
    {
        SaleStartedTime = _SaleStartedTime;
        SaleSustainTime = _SaleSustainTime;
        type = _type;
        SalePercentage = _SalePercentage;
    }

    public void setJosn(string jsonString)
    {
        JSONNode N = SimpleJSON.JSONNode.Parse(jsonString);
        SaleStartedTime = N["SaleStartedTime"].AsLong;
        SaleSustainTime = N["SaleSustainTime"].AsLong;
        type = (SALE_TYPE) N["type"].AsInt;
        SalePercentage = N["SalePercentage"].AsInt;
    }

    public JSONObject getJsonObject()
    {
        JSONObject N = new JSONObject();
        N.Add("SaleStartedTime", new JSONNumber(SaleStartedTime));
        N.Add("SaleSustainTime", new JSONNumber(SaleSustainTime));
        N.Add("type", new JSONNumber((int)type));
        N.Add("SalePercentage", new JSONNumber(SalePercentage));


        return N;
    }

    /// <summary>
    /// Same clamp as Deal.getRemainingTime, but the clock is read once, so the check and the result
    /// agree.
    /// </summary>
    public long getRemainingTime()
    {
        if(UIManager.Pause)
            return 3600000L;   
        
        long sustainTimeTime = SaleStartedTime + SaleSustainTime;
        long currentTime = Util.getCurrentMillis(USE_TRUE_TIME: true);

        long remainingTime = sustainTimeTime - currentTime;
        if(remainingTime <=0)
            return 0;
        else
            return remainingTime;
    }

    public bool isTimeOver()
    {
        if(UIManager.Pause)
            return false;

        // Both conditions must hold: the sale's own time must be over, and at least
        // SellerManagement.TIME_FOR_LAST_PURCHSE_SALE must have passed since LastIapDoneTime. A
        // recent purchase therefore keeps the sale open past its sustain time.
        if (Util.getCurrentMillis(USE_TRUE_TIME: true) - SaleStartedTime >= SaleSustainTime &&
            Util.getCurrentMillis(USE_TRUE_TIME: true) - SellerManagement.getInstance().LastIapDoneTime >= SellerManagement.TIME_FOR_LAST_PURCHSE_SALE)
        {
            return true;
           
        }
        return false;
    }

    /// <summary>
    /// Delegates to isTimeOver, so the pause and recent-purchase rules also gate the next sale.
    /// </summary>
    public bool canGenerateNextSale()
    {
        return isTimeOver();
    }
}

/// <summary>
/// Rules of an offer: its type, mode, repeat kind, rewards, duration and whether session changes
/// count toward expiry.
/// </summary>
[Serializable]
public class ActualDeal
{
    public Deal_Type type;

    public Deal_Mode dealmode;
    public RepeatingDealType  reapeatType;
    public List<DealItem> dealItemsToGift;
    /// <summary>
    /// Duration in milliseconds, measured from Deal.dealStartedTime.
    /// </summary>
    public long dealSustainTime;
    public bool considerSessionForSustain;

    public ActualDeal()
    {

    }

    public void setJosn(string jsonString)
    {
        JSONNode N = SimpleJSON.JSONNode.Parse(jsonString);
        type = (Deal_Type)N["type"].AsInt;
        dealmode = (Deal_Mode)N["dealmode"].AsInt;
        reapeatType = (RepeatingDealType)N["reapeatType"].AsInt;


        JSONArray tempArray = N["dealItemsToGift"].AsArray;

        // An absent or empty array leaves dealItemsToGift as it was. On a fresh object that is
        // null, so an empty list saved as [] loads back as null.
        if (tempArray != null && tempArray.Count > 0)
        {
            dealItemsToGift = new List<DealItem>();
            for (int i = 0; i < tempArray.Count; i++)
            {
                DealItem temp = new DealItem();
                temp.setJosn(tempArray[i].ToString());
                dealItemsToGift.Add(temp);
            }

        }

        dealSustainTime = N["dealSustainTime"].AsLong;
        considerSessionForSustain = N["considerSessionForSustain"].AsBool;
    }

    public JSONObject getJsonObject()
    {
        JSONObject N = new JSONObject();
        N.Add("type", new JSONNumber((int)type));
        N.Add("dealmode", new JSONNumber((int)dealmode));
        N.Add("reapeatType", new JSONNumber((int)reapeatType));

        // A null list writes no dealItemsToGift key at all, which setJosn then treats like an
        // empty array.
        if(dealItemsToGift != null)
        {
            JSONArray tempArray = new JSONArray();

            for (int i = 0; i < dealItemsToGift.Count; i++)
            {
                tempArray.Add(dealItemsToGift[i].getJsonObject());

            }

            N.Add("dealItemsToGift", tempArray);
        }


        N.Add("dealSustainTime", new JSONNumber(dealSustainTime));
        N.Add("considerSessionForSustain", new JSONBool(considerSessionForSustain));
        return N;
    }

}

/// <summary>
/// One reward in an offer: a product id, its item type and how many to grant.
/// </summary>
[Serializable]
public class DealItem
{
    public int prodcutID;
    public DealItemType type;
    public int countToReward;//eg : 10000 coins

    public DealItem(int _pID,DealItemType _type,int _countToReward)
    {
        prodcutID = _pID;
        type = _type;
        countToReward = _countToReward;
    }

    public DealItem()
    {
    }

    /// <summary>
    /// Reads the keys written by getJsonObject; the type enum is cast back from its stored int.
    /// </summary>
    public void setJosn(string jsonString)
    {
        JSONNode N = SimpleJSON.JSONNode.Parse(jsonString);
        prodcutID = N["prodcutID"].AsInt;
        type = (DealItemType) N["type"].AsInt;
        countToReward = N["countToReward"].AsInt;
    }

    public JSONObject getJsonObject()
    {
        JSONObject N = new JSONObject();
        N.Add("prodcutID", new JSONNumber(prodcutID));
        N.Add("type", new JSONNumber((int)type));
        N.Add("countToReward", new JSONNumber(countToReward));
        return N;
    }
}

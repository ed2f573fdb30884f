using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Another player as the server describes one: a friend, a friend request, a gift sender, an
/// advertiser or a visited market. setData reads the profile the server keeps (the same keys the
/// game sends in its friend notifications), setGiftData a received gift.
/// </summary>
public class FriendsProfile
{
    string userID = "-1";
    string userName = "None";
    string picUrl = "None";
    string xpLvl = "1";
    AVTAR_ID avtarId;
    Game_Avatar gameAvatar;
    int likesCount;
    bool isLiked;
    bool isRecievedGift;
    bool isFriendRequestSent;
    int giftAutoId = -1;
    PRODUCT_IDS giftProductId = PRODUCT_IDS.NONE;
    int giftGemsCount;
    public List<SaleSlot> saleSlots = new List<SaleSlot>();
    List<saleIDRequest> saleRequests = new List<saleIDRequest>();

    public string UserID
    {
        get { return userID; }
        set { userID = value; }
    }

    public string UserName
    {
        get { return userName; }
        set { userName = value; }
    }

    public string PicUrl
    {
        get { return picUrl; }
        set { picUrl = value; }
    }

    public string XP_Lvl
    {
        get { return xpLvl; }
        set { xpLvl = value; }
    }

    public AVTAR_ID AvtarId
    {
        get { return avtarId; }
        set { avtarId = value; }
    }

    public Game_Avatar GameAvatar
    {
        get { return gameAvatar; }
        set { gameAvatar = value; }
    }

    public int LikesCount
    {
        get { return likesCount; }
        set { likesCount = value; }
    }

    public bool IsLiked
    {
        get { return isLiked; }
        set { isLiked = value; }
    }

    public bool IsRecievedGift
    {
        get { return isRecievedGift; }
        set { isRecievedGift = value; }
    }

    public bool IsFriendRequestSent
    {
        get { return isFriendRequestSent; }
        set { isFriendRequestSent = value; }
    }

    public int GiftAutoId
    {
        get { return giftAutoId; }
    }

    public PRODUCT_IDS GiftProductId
    {
        get { return giftProductId; }
    }

    public int GiftGemsCount
    {
        get { return giftGemsCount; }
    }

    public void setData(JSONNode node)
    {
        if (node == null)
        {
            return;
        }
        userID = (string)node[MiveRiaConstants.ATTRIBUTE_USER_ID];
        if (node[MiveRiaConstants.ATTRIBUTE_USER_NAME] != null)
        {
            userName = (string)node[MiveRiaConstants.ATTRIBUTE_USER_NAME];
        }
        if (node["picUrl"] != null)
        {
            picUrl = (string)node["picUrl"];
        }
        if (node[MiveRiaConstants.ATTRIBUTE_XP_LVL] != null)
        {
            xpLvl = (string)node[MiveRiaConstants.ATTRIBUTE_XP_LVL];
        }
        if (node[MiveRiaConstants.ATTRIBUTE_likes] != null)
        {
            likesCount = node[MiveRiaConstants.ATTRIBUTE_likes].AsInt;
        }
        JSONNode wallet = node["Wallet"];
        if (wallet != null)
        {
            JSONArray array = wallet["sale_slots"].AsArray;
            saleSlots.Clear();
            for (int i = 0; i < array.Count; i++)
            {
                SaleSlot slot = new SaleSlot();
                slot.setJson(array[i]);
                saleSlots.Add(slot);
            }
            if (wallet["AvtarId"] != null)
            {
                avtarId = (AVTAR_ID)wallet["AvtarId"].AsInt;
            }
            if (wallet[MiveRiaConstants.ATTRIBUTE_GAME_AVTAR] != null)
            {
                gameAvatar = (Game_Avatar)wallet[MiveRiaConstants.ATTRIBUTE_GAME_AVTAR].AsInt;
            }
        }
        if (node["AvtarId"] != null)
        {
            avtarId = (AVTAR_ID)node["AvtarId"].AsInt;
        }
        if (node[MiveRiaConstants.ATTRIBUTE_GAME_AVTAR] != null)
        {
            gameAvatar = (Game_Avatar)node[MiveRiaConstants.ATTRIBUTE_GAME_AVTAR].AsInt;
        }
    }

    /// <summary>
    /// A received gift: the sender's profile and the gift (its id to consume it, a product and gems).
    /// </summary>
    public void setGiftData(JSONNode node)
    {
        setData(node);
        giftAutoId = node["GiftAutoId"].AsInt;
        giftProductId = node["GiftProductId"] != null ? (PRODUCT_IDS)node["GiftProductId"].AsInt : PRODUCT_IDS.NONE;
        giftGemsCount = node["GiftGemsCount"].AsInt;
    }

    /// <summary>
    /// The dearest item still on sale, or null when nothing is on sale.
    /// </summary>
    public SaleSlot getHighestSoldSaleSlot()
    {
        SaleSlot highest = null;
        for (int i = 0; i < saleSlots.Count; i++)
        {
            SaleSlot slot = saleSlots[i];
            if (slot.ItemToBeSold != -1 && !slot.isBaught && (highest == null || slot.Price > highest.Price))
            {
                highest = slot;
            }
        }
        return highest;
    }

    /// <summary>
    /// The other items still on sale.
    /// </summary>
    public List<SaleSlot> getOtherSaleSlots(SaleSlot slot)
    {
        List<SaleSlot> others = new List<SaleSlot>();
        for (int i = 0; i < saleSlots.Count; i++)
        {
            if (saleSlots[i] != slot && saleSlots[i].ItemToBeSold != -1 && !saleSlots[i].isBaught)
            {
                others.Add(saleSlots[i]);
            }
        }
        return others;
    }

    /// <summary>
    /// Items sold.
    /// </summary>
    public int getSoldCount()
    {
        int count = 0;
        for (int i = 0; i < saleSlots.Count; i++)
        {
            if (saleSlots[i].isBaught)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Items on sale and not sold yet.
    /// </summary>
    public int getItemSaleCount()
    {
        int count = 0;
        for (int i = 0; i < saleSlots.Count; i++)
        {
            if (!saleSlots[i].isBaught && saleSlots[i].ItemToBeSold != -1)
                count++;
        }
        return count;
    }

    /// <summary>
    /// A purchase from this market waiting for the server's answer: the request knows its market
    /// until the answer comes, even when the player has gone elsewhere meanwhile.
    /// </summary>
    public void addSaleRequest(saleIDRequest request)
    {
        request.Friend = this;
        saleRequests.Add(request);
    }

    public void removeSaleRequest(saleIDRequest request)
    {
        saleRequests.Remove(request);
    }

    public SaleSlot getSaleSlot(int saleID)
    {
        for (int i = 0; i < saleSlots.Count; i++)
        {
            if (saleSlots[i].SaleID == saleID)
            {
                return saleSlots[i];
            }
        }
        return null;
    }
}

using System;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// One slot of a roadside shop: the item on sale (-1 when the slot is empty), its quantity and
/// price, and once bought, who bought it. Saved with PlayerProfile and sent to the server as the
/// "sale_slots" of the profile's Wallet.
/// </summary>
[Serializable]
public class SaleSlot
{
    int saleID;
    int itemToBeSold = -1;
    int qty;
    int price;
    public bool isBaught;
    public string baughtBy = string.Empty;
    public string baughtByName = string.Empty;
    public Game_Avatar baughtByGameAvtarId;
    public AVTAR_ID baughtByAvtarId;
    public string baughtByPicUrl = "None";

    public SaleSlot()
    {
    }

    public SaleSlot(int id, int item, int _qty, int _price)
    {
        saleID = id;
        itemToBeSold = item;
        qty = _qty;
        price = _price;
    }

    public int SaleID
    {
        get { return saleID; }
        set { saleID = value; }
    }

    public int ItemToBeSold
    {
        get { return itemToBeSold; }
        set { itemToBeSold = value; }
    }

    public int Qty
    {
        get { return qty; }
        set { qty = value; }
    }

    public int Price
    {
        get { return price; }
        set { price = value; }
    }

    /// <summary>
    /// Empties the slot (after the money of a sold item is claimed or the sale is deleted); the
    /// slot keeps its id.
    /// </summary>
    public void reset()
    {
        itemToBeSold = -1;
        qty = 0;
        price = 0;
        isBaught = false;
        baughtBy = string.Empty;
        baughtByName = string.Empty;
        baughtByGameAvtarId = Game_Avatar.NONE;
        baughtByAvtarId = AVTAR_ID.GIRL;
        baughtByPicUrl = "None";
    }

    public JSONObject getJson()
    {
        JSONObject obj = new JSONObject();
        obj.Add("SaleID", saleID);
        obj.Add("ItemToBeSold", itemToBeSold);
        obj.Add("Qty", qty);
        obj.Add("Price", price);
        obj.Add("isBaught", isBaught);
        obj.Add("baughtBy", baughtBy);
        obj.Add("baughtByName", baughtByName);
        obj.Add("baughtByGameAvtarId", (int)baughtByGameAvtarId);
        obj.Add("baughtByAvtarId", (int)baughtByAvtarId);
        obj.Add("baughtByPicUrl", baughtByPicUrl);
        return obj;
    }

    /// <summary>
    /// Reads a slot as getJson writes it. With addNotification, a slot that this data shows sold
    /// for the first time is reported in the log.
    /// </summary>
    public void setJson(JSONNode node, bool addNotification = false)
    {
        bool wasBaught = isBaught;
        saleID = node["SaleID"].AsInt;
        itemToBeSold = node["ItemToBeSold"] != null ? node["ItemToBeSold"].AsInt : -1;
        qty = node["Qty"].AsInt;
        price = node["Price"].AsInt;
        isBaught = node["isBaught"].AsBool;
        baughtBy = node["baughtBy"] != null ? (string)node["baughtBy"] : string.Empty;
        baughtByName = node["baughtByName"] != null ? (string)node["baughtByName"] : string.Empty;
        baughtByGameAvtarId = (Game_Avatar)node["baughtByGameAvtarId"].AsInt;
        baughtByAvtarId = (AVTAR_ID)node["baughtByAvtarId"].AsInt;
        baughtByPicUrl = node["baughtByPicUrl"] != null ? (string)node["baughtByPicUrl"] : "None";
        if (addNotification && isBaught && !wasBaught)
        {
            Debug.Log(Util.AppendString("Sale slot ", saleID.ToString(), " sold to ", Util.getUserName(baughtByName, baughtBy)));
        }
    }
}

/*
 * Holds one order as a product ID, a quantity, a pending flag and an index, and converts it to and
 * from a JSON object whose four keys match in both directions. Orders compare equal by product ID
 * alone.
 */
using System;
using UnityEngine;

using SimpleJSON;

[System.Serializable]
public class Order: IEquatable<Order>{  
	public int index;
    int qty;
    int productID;
    bool pendingOreder;




    /// <summary>
    /// -1 in every field marks an order that holds no real data yet.
    /// </summary>
    public Order()
    {
		index = -1;
        qty = -1;
        productID = -1;
    }

    public Order(int itemRequired, int qty,bool pendingOrder=false,int _index=0)
    {
		productID = itemRequired;
        this.qty = qty;
		pendingOreder = pendingOrder;
		index = _index;
    }

    public int Qty
    {
        get
        {
            return qty;
        }

        set
        {
            qty = value;
        }
    }

	public bool PendingOrder
	{
		get
		{
			return pendingOreder;
		}
		
		set
		{
			pendingOreder = value;
		}
	}

    public int ProductID
    {
        get
        {
			return productID;
        }

        set
        {
			productID = value;
        }
    }
   

	public int AddQty(int count){
		qty = qty + count;
		return qty;
	}

	/// <summary>
	/// The quantity is clamped at zero: removing 5 from 3 leaves 0. AddQty has no matching upper
	/// limit.
	/// </summary>
	public int RemoveQty(int count){
		qty = qty - count;
		if (qty <0) {
			qty =0;
		}
		return qty;
	}

	/// <summary>
	/// Quantity, index and pending state are ignored here, and a null argument throws when
	/// productID is read.
	/// </summary>
	public bool Equals(Order other){
		if (other.productID == productID) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reads the same four keys that get_OrderJsonObject writes, so the two round-trip an order.
	/// </summary>
	public static Order set_OrderJsonObject(string orderStr)
	{
		JSONNode node = SimpleJSON.JSONNode.Parse(orderStr);
		Order ord = new Order ();
		ord.index= node ["order_index"].AsInt;
		ord.qty= node ["order_qty"].AsInt;
		ord.productID= node ["order_productID"].AsInt;
		ord.pendingOreder= node ["order_pendingOrder"].AsBool;
		return ord;
	}

	public JSONObject get_OrderJsonObject()
	{
		var orderJson = new JSONObject();
		orderJson.Add ("order_index",new JSONNumber(index));
		orderJson.Add ("order_qty",new JSONNumber(qty));
		orderJson.Add ("order_productID",new JSONNumber(productID));
		orderJson.Add ("order_pendingOrder",new JSONBool(pendingOreder));
		return orderJson;
	}

}

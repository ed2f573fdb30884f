/*
 * Holds one generated customer demand (its receipt type, receipt id and timer id, its order list,
 * and its customer, text and position ids) and converts it to and from SimpleJSON.
 * set_ActualDemandJSONObject builds a demand from a JSON string and hands each order entry to
 * Order.set_OrderJsonObject. get_ActualDemanJsonObject writes the same keys back, storing each
 * enum as its integer value.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;
using System;


[System.Serializable]
public  class ActualDemand  {

	public DemandRecieptType type;
	public DemandRecieptID id;
	public DemandRecieptTimerID timerID;
	/// <summary>
	/// Stays null when the parsed JSON has no entries under "order". A null list is written out as
	/// an empty array, so both null and empty come back as null after a round trip.
	/// </summary>
	public List<Order>  order;
	public int customerID=-1;
	public int textID=-1;
	public int postionId = -1;
	/// <summary>
	/// Neither JSON method reads or writes this field, so a parsed demand keeps the default of -1.
	/// </summary>
	public int profitPercentile=-1;

	public static ActualDemand set_ActualDemandJSONObject(string jsonStr)
	{
		JSONNode Jnode = JSON.Parse(jsonStr);
		
		
		ActualDemand demand =  new ActualDemand();
		int customerId =Jnode["customerID"].AsInt;
		int exactDemand=Jnode["textID"].AsInt;
		int recieptTypeId=Jnode["DemandRecieptType"].AsInt;
		int demandRecieptId = Jnode["DemandRecieptID"].AsInt;
		int demandrecieptTimerId = Jnode["DemandRecieptTimerID"].AsInt;
		int postionId = Jnode["postionId"].AsInt;
		
		JSONArray tempOrderlist = Jnode ["order"].AsArray;
		
		if (tempOrderlist != null && tempOrderlist.Count > 0) {
			List<Order> tempOrderArray = new List<Order> ();
			for (int i=0; i<tempOrderlist.Count; i++) {
				tempOrderArray.Add (Order.set_OrderJsonObject(tempOrderlist[i].ToString()));
			}
			demand.order = tempOrderArray;
		}
		demand.customerID=customerId;
		demand.textID=exactDemand;
		demand.timerID=(DemandRecieptTimerID)demandrecieptTimerId;
		demand.id=(DemandRecieptID)demandRecieptId;
		demand.type=(DemandRecieptType)recieptTypeId;
		demand.postionId=postionId;
		
		return demand;
	}
    
	public JSONObject get_ActualDemanJsonObject()
	{
		
		JSONObject convert = new JSONObject();
		convert.Add("customerID", new JSONNumber(customerID));
		convert.Add("textID", new JSONNumber(textID));
		convert.Add("DemandRecieptType", new JSONNumber(System.Convert.ToInt32(type)));
		convert.Add("DemandRecieptID", new JSONNumber(System.Convert.ToInt32(id)));
		convert.Add("DemandRecieptTimerID", new JSONNumber(System.Convert.ToInt32(timerID)));
		convert.Add("postionId", new JSONNumber(postionId));
		JSONArray tempOrderArray = new JSONArray ();
		
		for (int i=0; order != null && i<order.Count; i++) {
			tempOrderArray.Add (order[i].get_OrderJsonObject ());
		}
		convert.Add ("order", tempOrderArray);
		return convert;
	}
}

[System.Serializable]
class Postion{
	public float x;
	public float y;
	public float z;
}

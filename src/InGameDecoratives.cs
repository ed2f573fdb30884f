/*
 * Keeps one shared record of the shop's decorative items: a fixed list of per-item details, the
 * lists of bought and shown types, and a count of extra baskets. Price data goes through
 * setDecorativePrices into each detail entry, saved state comes in through setJosn, and
 * getJsonObject writes the lists and count back out as the enum's integer values. Every method
 * works on the shared Instance, so the lazily created singleton is the single place this state
 * lives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class InGameDecoratives
{
	
	/// <summary>
	/// Created on the first read of Instance and reused after that.
	/// </summary>
	private static InGameDecoratives instance;
	
	private int additionalBaskets = 0; // store this from json 
	
	public List<INGAME_DECORATIVE_TYPE> alreadyPurchasedDecoratives = new List<INGAME_DECORATIVE_TYPE>();

	public List<INGAME_DECORATIVE_TYPE> enabledDecoratives = new List<INGAME_DECORATIVE_TYPE>();
	
	/// <summary>
	/// One detail entry per type in a fixed order; setDecorativePrices expects the price array to
	/// follow this same order.
	/// </summary>
	private List<IngameDecorativeDeatails> decorativeDetails = new List<IngameDecorativeDeatails>()

	{
		new IngameDecorativeDeatails(INGAME_DECORATIVE_TYPE.DECORATIVE_BASKKET),
		
		new IngameDecorativeDeatails(INGAME_DECORATIVE_TYPE.DECORATIVE_BUSH),
		new IngameDecorativeDeatails(INGAME_DECORATIVE_TYPE.DECORATIVE_BUSH_1),
		new IngameDecorativeDeatails(INGAME_DECORATIVE_TYPE.DECORATIVE_BUSH_2),
		
		
		new IngameDecorativeDeatails(INGAME_DECORATIVE_TYPE.DECORATIVE_PAINTING),
		
		new IngameDecorativeDeatails(INGAME_DECORATIVE_TYPE.DECORATIVE_LIGHTS),
		new IngameDecorativeDeatails(INGAME_DECORATIVE_TYPE.DECORATIVE_LIGHTS_1),
		
		new IngameDecorativeDeatails(INGAME_DECORATIVE_TYPE.DECORATIVE_FLOWER_POT),
		new IngameDecorativeDeatails(INGAME_DECORATIVE_TYPE.DECORATIVE_CARPET),
		new IngameDecorativeDeatails(INGAME_DECORATIVE_TYPE.DECORATIVE_CURTAIN),
		new IngameDecorativeDeatails(INGAME_DECORATIVE_TYPE.DECORATIVE_MAT),
		new IngameDecorativeDeatails(INGAME_DECORATIVE_TYPE.DECORATIVE_PLANTS),
		new IngameDecorativeDeatails(INGAME_DECORATIVE_TYPE.DECORATIVE_POT),
	};
	
	public static InGameDecoratives Instance
	{
		get
		{
			if( instance == null )
			{
				instance = new InGameDecoratives();
			}
			return instance;
		}
	}
	
	public void setDecorativePrices (JSONArray ja)
	{
		// Entry i is applied only when its DecId equals the type of the i-th detail entry, so an
		// entry placed at a different position leaves that item's details unchanged. For example,
		// a bush entry at position 1 updates the bush, while a painting entry at position 1 is
		// skipped.
		for (int i =0; i < ja.Count; i++)
		{
			JSONObject decJSONObj = ja [i].AsObject;
			
			int decIndex = decJSONObj ["DecId"].AsInt;
			
			if (decIndex == (int)decorativeDetails[i].TYPE)
			{	
				// Looking up by integer id finds the same entry as decorativeDetails[i], since the
				// check above has just matched them.
				GetDecorative(decIndex).setJson(decJSONObj);
			}
		}
	}
	
	public List<IngameDecorativeDeatails> DecorativeList
	{
		get
		{
			return decorativeDetails;
		}
	}

	public int AdditionalBaskets
	{
		get
		{
			return additionalBaskets;
		}
		set
		{
			additionalBaskets = value;
		}
	}
	
	public bool isAlreadyPurchsed(INGAME_DECORATIVE_TYPE type)
	{
		return alreadyPurchasedDecoratives.Contains(type);
	}
	
	public bool isDecorativeEnabled(INGAME_DECORATIVE_TYPE type)
	{
		return enabledDecoratives.Contains(type);
	}
	
	public void enableDecorative(INGAME_DECORATIVE_TYPE type)
	{
		// List.Add does not check for an existing entry, so enabling a type twice stores it twice.
		// One disableDecorative call removes only the first match, so the type still counts as
		// enabled.
		enabledDecoratives.Add(type);
	}

	public void disableDecorative(INGAME_DECORATIVE_TYPE type)
	{
		
		enabledDecoratives.Remove(type);
		
	}
	
	
	public static  IngameDecorativeDeatails GetDecorative(INGAME_DECORATIVE_TYPE type)
	{
		// List.Find returns null when no entry has this type, so callers must handle a missing
		// item.
		return Instance.decorativeDetails.Find(x=> x.TYPE == type);
	}
	
	
	/// <summary>
	/// Same search, comparing the enum's integer value, for ids read straight from JSON.
	/// </summary>
	public static  IngameDecorativeDeatails GetDecorative(int type)
	{
		return Instance.decorativeDetails.Find(x=> (int)x.TYPE == type);
	}

	public void setJosn(JSONArray array,int additionalBaskets,JSONArray Earray)
	{
		 {
			// Clearing first makes loading replace the earlier state instead of adding to it; each
			// JSON number is cast straight to the enum.
			Instance.alreadyPurchasedDecoratives.Clear();
			for (int i=0;i<array.Count;i++)
			{
				Instance.alreadyPurchasedDecoratives.Add ((INGAME_DECORATIVE_TYPE)array[i].AsInt);
			
			}
			Instance.enabledDecoratives.Clear();

				for (int i = 0; i < Earray.Count; i++)
			{				
				Instance.enabledDecoratives.Add ((INGAME_DECORATIVE_TYPE)Earray[i].AsInt);				
			}

			Instance.AdditionalBaskets = additionalBaskets;
		}
	}
	
	public JSONObject getJsonObject()
	{
		
		JSONObject jsonObj = new JSONObject();
		
		JSONArray already = new JSONArray ();
		
		for (int i=0;i< Instance.alreadyPurchasedDecoratives.Count;i++)
		{
			already.Add(new JSONNumber((int)Instance.alreadyPurchasedDecoratives[i]));
		
		}
		
		// Bought types are stored under iDeco as integers, the form setJosn reads back with AsInt.
		jsonObj.Add("iDeco",already);

		JSONArray enabled  = new JSONArray ();

		for (int i=0;i< Instance.enabledDecoratives.Count;i++)
		{
			enabled.Add(new JSONNumber((int)Instance.enabledDecoratives[i]));
			
		}
		jsonObj.Add("iEDeco",enabled);
		// Reads this object's own field, which is the same as Instance when called through the
		// singleton.
		jsonObj.Add ("ABkt",new JSONNumber(additionalBaskets));
		
		return jsonObj;
		
	}	
	
	/// <summary>
	/// Several variants, such as the three bushes, share one display name; any type not listed here
	/// falls back to the general decorative tag.
	/// </summary>
	public static string getDecorativeName(INGAME_DECORATIVE_TYPE type)
	{
		switch(type)
		{
		case INGAME_DECORATIVE_TYPE.DECORATIVE_BASKKET:
			return SupermallConstants.Basket;

		case INGAME_DECORATIVE_TYPE.DECORATIVE_BUSH:
		case INGAME_DECORATIVE_TYPE.DECORATIVE_BUSH_1:
		case INGAME_DECORATIVE_TYPE.DECORATIVE_BUSH_2:
			return SupermallConstants.Bush;

		case INGAME_DECORATIVE_TYPE.DECORATIVE_LIGHTS:
		case INGAME_DECORATIVE_TYPE.DECORATIVE_LIGHTS_1:
			return SupermallConstants.Lights;

		case INGAME_DECORATIVE_TYPE.DECORATIVE_MAT:
			return SupermallConstants.Mat;

		case INGAME_DECORATIVE_TYPE.DECORATIVE_CARPET:
			return SupermallConstants.Carpet;

		case INGAME_DECORATIVE_TYPE.DECORATIVE_CURTAIN:
			return SupermallConstants.Curtain;

		case INGAME_DECORATIVE_TYPE.DECORATIVE_PAINTING:
			return SupermallConstants.Painting;

		case INGAME_DECORATIVE_TYPE.DECORATIVE_POT:
			return SupermallConstants.Pot;

		case INGAME_DECORATIVE_TYPE.DECORATIVE_FLOWER_POT:
			return SupermallConstants.Flower_pot;

		case INGAME_DECORATIVE_TYPE.DECORATIVE_PLANTS:
			return SupermallConstants.Money_plant;

		default:
			return SupermallConstants.TAG_Decorative;
		}
	}
}

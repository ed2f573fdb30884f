/*
 * Models one seller package (its products, profit values, unlock level, purchase counters and
 * state) plus a timed Job, and the products it contains. The constructor creates a Job when
 * running in the friends scene, or when the given state is working, and only in the second case
 * registers it with JobController. getJson serialises the counters, the raw buy interval, the
 * state and the job. When the job finishes, the jobCompleted callback moves a working package to
 * complete and tells the seller shop UI if that page is open. SellerProduct resolves its product
 * id by XP and its quantity from shared static values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;

[System.Serializable]
public class SellerPackages:JobCallbacks
{
	/// <summary>
	/// Package lifecycle values held in state: working while a Job runs, complete once the Job
	/// reports back, free otherwise.
	/// </summary>
	public const int STATE_IS_WORKING	= 0;
	public const int STATE_IS_COMPLETE 	= 1;
	public const int STATE_IS_FREE 		= 2;
		
	public int baughtFirstTime;
	public long TimeForLoop;
	public int NumberOFTimesBought;
	public int PackageId = 0;
	public int LevelForUnlock = 0;

	/// <summary>
	/// Raw interval as passed in; the PackageBuyTimeInterval getter scales it by 1000*60 before it
	/// is handed to a Job.
	/// </summary>
	private long    packageBuyTimeInterval = 0L;
	private int state = SellerPackages.STATE_IS_FREE;

	public int[] ProfitValues;

	public List<SellerProduct> SellerPackageProudctsInfo;
	private Job job = null;
	[NonSerialized]
	private Seller parent;

	public SellerPackages(int _packageID, int _levelForUnlock, long _packageBuyTimeInterval, List<SellerProduct> _productInfo, int[] _profitValues, int _state, Seller _parent=null)
	{
		PackageId             = _packageID;
        packageBuyTimeInterval= _packageBuyTimeInterval;
		SellerPackageProudctsInfo = _productInfo;
		LevelForUnlock		  = _levelForUnlock;
		ProfitValues		  = _profitValues;
		state = _state;
		parent = _parent;
		// In the friends scene the package is forced to working whatever state was passed, and its
		// Job is created but never added to JobController.
		if(Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME)) 
		{ 
			State = STATE_IS_WORKING;
			this.Job          = new Job(Util.getCurrentMillis(true), PackageBuyTimeInterval,this);
		} 
		else
		{
			if(state == SellerPackages.STATE_IS_WORKING)
			{
				State = STATE_IS_WORKING;
				this.Job          = new Job(Util.getCurrentMillis(true), PackageBuyTimeInterval,this);
				JobController.getInstance().addJob(this.Job);
			}
		}
	}
	
	public SimpleJSON.JSONObject getJson()
	{
		SimpleJSON.JSONObject jsonObj			= new SimpleJSON.JSONObject();
		jsonObj.Add("BghtFt"	, new SimpleJSON.JSONNumber(this.baughtFirstTime));
		jsonObj.Add("BghtCnt"	, new SimpleJSON.JSONNumber(this.NumberOFTimesBought));
		// Writes the unscaled field, not the multiplied property value.
		jsonObj.Add("pkgBuyTme"	, new SimpleJSON.JSONNumber(this.packageBuyTimeInterval));
		jsonObj.Add("st"		, new SimpleJSON.JSONNumber(this.state));
		if(this.job != null)
        {
			jsonObj.Add("j" , this.job.getJson());
        }
        else
        {
			// An empty object keeps the "j" key present even when no Job exists.
			jsonObj.Add("j" , new JSONObject());
		}
		return jsonObj;
	}

	public int State 
	{
		get
		{
			return this.state;
		}
		set
		{
			this.state = value;
		}
	}

	public long PackageBuyTimeInterval
	{
		get
		{
			// Example: a stored 5 returns 5*1000*60 = 300000.
			return packageBuyTimeInterval*1000*60;
		}
		set
		{
			packageBuyTimeInterval = value;
		}
	}

	public Job Job
	{
		get
		{
			return this.job;
		}
		set
		{
			this.job = value;
		}
	}
	public Seller Parent
	{
		get
		{
			return this.parent;
		}
		set
		{
			this.parent = value;
		}
	}

	bool JobCallbacks.jobCompleted ()
	{
		bool isJobCompleted = false;
		// Only the working state changes, so a second call, or a call on a free package, returns
		// false and leaves state untouched.
		switch ( state ) 
		{
			case STATE_IS_WORKING:
				isJobCompleted = true;
				state = SellerPackages.STATE_IS_COMPLETE;
				if(UIManager.CurrentPage == UI_PAGES_ID.SELLER_SHOP)
				{
					SellerShopUI.Instance.TaskComplete(this);

				}
				break;
		}

		return isJobCompleted;
	}
}

[System.Serializable]
public class SellerProduct 
{
	/// <summary>
	/// Static, so shared by every SellerProduct; resetSellerQty can overwrite both values at
	/// runtime.
	/// </summary>
	public static int FIRST_SELLER_PACK_QTY = 13;
	public static int SECOND_SELLER_PACK_QTY = 13;
	public int ProductId;
	public int Qty;
	public int UnlockLevel;
	
	public SellerProduct()
	{
		
	}
	
	public SellerProduct(PRODUCT_IDS _pId , int _count,int _unlockLevel )
	{
		ProductId = (int)_pId;
		Qty 	  = _count;
		UnlockLevel = _unlockLevel;
	}

	public static void resetSellerQty(string pack1,string pack2){
		int parsedQty;
		// A string that does not parse leaves the current quantity unchanged.
		if(int.TryParse(pack1,out parsedQty)) FIRST_SELLER_PACK_QTY = parsedQty;
		if(int.TryParse(pack2,out parsedQty)) SECOND_SELLER_PACK_QTY = parsedQty;
	}

public int getProductID {
	get {
		// Below the XP threshold every id is returned as stored; at or above it, the nine listed
		// ids are swapped for another product id and all others pass through.
		if (XP.CurrentXP >= Seller.PRODUCR_CHANGE_XP_LEVEL) {
			if(ProductId == (int)PRODUCT_IDS.SAW_MILL){
				return (int)PRODUCT_IDS.LOGS;
			}		
			if(ProductId == (int)PRODUCT_IDS.SEWING){
				return (int)PRODUCT_IDS.CLOTH;
			}
			if(ProductId == (int)PRODUCT_IDS.TABLE_SAW){
				return (int)PRODUCT_IDS.PLANKS;
			}
			if(ProductId == (int)PRODUCT_IDS.DRESS_MAKER){
				return (int)PRODUCT_IDS.SKIRTS;
			}
			if(ProductId == (int)PRODUCT_IDS.GLASS_BLOWER){
				return (int)PRODUCT_IDS.GLASS;
			}
			if(ProductId == (int)PRODUCT_IDS.CHEMIST){
				return (int)PRODUCT_IDS.GLOBE;
			}
			if(ProductId == (int)PRODUCT_IDS.PLUMBING){
				return (int)PRODUCT_IDS.PIPES;
			}
			if(ProductId == (int)PRODUCT_IDS.MAPPING){
				return (int)PRODUCT_IDS.WORLD_MAP;
			}
			if(ProductId == (int)PRODUCT_IDS.VISION){
				return (int)PRODUCT_IDS.GLASSES;
			}
			return ProductId;
		} else {
			return ProductId;
		}
	}
}	

	public int getQty(int packId){
		// Pack id 0 gets the first quantity; any other id, including negatives, gets the second.
		if(packId == 0){
			return FIRST_SELLER_PACK_QTY;
		}	
		return SECOND_SELLER_PACK_QTY;
	}
}

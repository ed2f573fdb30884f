/*
 * Holds a fixed, static catalogue of two sellers, each with two product packages, and moves the
 * packages' changing progress to and from SimpleJSON. getJson puts each seller's package JSON
 * under "sellers". setJson writes a saved array back onto the same Sellers entries by position, so
 * saved order must match declaration order. The other helpers count packages by their State field
 * and the player's XP.CurrentXP, or reset first-purchase flags once XP reaches 5.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using Assets.SimpleLocalization;

public class Market : MonoBehaviour
{

    /// <summary>
    /// Shared by every Market instance. SAM is declared with ID 0 and unlock level 1, and BOB with
    /// ID 1 and unlock level 10. List position equals SellerID, and setJson and getSamSeller depend
    /// on that because they address sellers by index. The positional arguments of each
    /// SellerPackages are read by that class's constructor.
    /// </summary>
    public static readonly List<Seller> Sellers = new List<Seller>() { new Seller(0, "SAM", 1, new List<SellerPackages>() { new SellerPackages(0, 0, 30, new List<SellerProduct>() { new SellerProduct(PRODUCT_IDS.MILK, 10, 0), new SellerProduct(PRODUCT_IDS.BREAD, 10, 0),
        new SellerProduct(PRODUCT_IDS.COOKIES, 10, 0), new SellerProduct(PRODUCT_IDS.CREAM, 10, 0), new SellerProduct(PRODUCT_IDS.APPLE, 6, 0) }, new int[]{ 50, 40, 30, 20, 20, 20 },2,null),
        new SellerPackages(1, 0, 120, new List<SellerProduct>() { new SellerProduct(PRODUCT_IDS.CHEESE, 10, 0), new SellerProduct(PRODUCT_IDS.EGG, 10, 0),
        new SellerProduct(PRODUCT_IDS.BAGEL, 10, 0), new SellerProduct(PRODUCT_IDS.BUTTER, 10, 0), new SellerProduct(PRODUCT_IDS.APPLE, 6, 0) }, new int[]{ 100, 80, 60, 50, 40, 40 },0,null)}),
        new Seller(1, "BOB", 10, new List<SellerPackages>() { new SellerPackages(0, 0, 30, new List<SellerProduct>() { new SellerProduct(PRODUCT_IDS.STRAWBERRY , 10, 0), new SellerProduct(PRODUCT_IDS.MILK, 10, 0),
        new SellerProduct(PRODUCT_IDS.BANANA, 10, 0), new SellerProduct(PRODUCT_IDS.WHEAT, 10, 0), new SellerProduct(PRODUCT_IDS.APPLE, 6, 0) }, new int[]{ 50, 40, 30, 20, 20, 20 },2,null), 
        new SellerPackages(1, 0, 120, new List<SellerProduct>() { new SellerProduct(PRODUCT_IDS.STRAWBERRY, 12, 0), new SellerProduct(PRODUCT_IDS.MILK, 12, 0),
        new SellerProduct(PRODUCT_IDS.BANANA, 12, 0), new SellerProduct(PRODUCT_IDS.WHEAT, 12, 0), new SellerProduct(PRODUCT_IDS.APPLE, 6, 0) }, new int[]{ 100, 80, 60, 50, 40, 40 },0,null) })

    };

    /// <summary>
    /// Adds up the packages whose State is 1 or 2 for each checked seller whose LevelForUnlcok has
    /// been reached by XP.CurrentXP. The loop bound of 1 means only Sellers[0] is examined. For
    /// example, with XP 1 and SAM's packages in States 2 and 0, the result is 1.
    /// </summary>
    public static int getNewSellerUnlockedCount()
    {
        int count = 0;
        for (int i = 0; i < 1; i++)
        {
            Seller dat = Sellers[i];           

            if (XP.CurrentXP >= dat.LevelForUnlcok)
            {

                for (int j = 0; j < dat.Packages.Count; j++)
                {
                    SellerPackages package = dat.Packages[j];

                    if (package.State == 2 || package.State == 1)
                    {
                        count++;
                    }
                }

            }
        }

        return count;
    }

    /// <summary>
    /// Produces {"sellers":[...]} with one entry per seller, in list order.
    /// </summary>
    public static JSONObject getJson()
    {
        JSONObject result = new JSONObject();

        JSONArray ja = new JSONArray();
        for (int i = 0; i < Sellers.Count; i++)
        {
            ja.Add(Sellers[i].getJson());
        }

        result.Add("sellers", ja);

        return result;
    }

	/// <summary>
	/// Expects the array stored under "sellers", where each element has a "pkges" array. Element i
	/// is applied to Sellers[i]. A longer array throws an index error, and a shorter one leaves the
	/// remaining sellers unchanged.
	/// </summary>
	public static void setJson(JSONArray array)
    {
        for (int i = 0; i < array.Count; i++)
        {
			Sellers[i].setJson(array [i]["pkges"].AsArray);
        }
    }

    /// <summary>
    /// Below 5 XP nothing changes. At 5 or more, every package of every seller gets baughtFirstTime
    /// set to 0.
    /// </summary>
    public static void ChangeNewTagForpackages()
    {
        for (int i = 0; i < Sellers.Count; i++)
        {            
            for (int j = 0; j < Sellers[i].Packages.Count; j++)
            {
                if(XP.CurrentXP >= 5) 
                {
                    Sellers[i].Packages[j].baughtFirstTime = 0;
                }
            }   
        }
    }    

    /// <summary>
    /// Index 0 is the entry declared with the name "SAM".
    /// </summary>
    public static Seller getSamSeller()
    {
        return Sellers[0];
    }
}

/// <summary>
/// One seller's identity plus its package list. Only the packages' progress is persisted, because
/// the identity fields come from the static catalogue.
/// </summary>
[Serializable]
public class Seller
{
    public int SellerID;
    public string SellerName;
    public int LevelForUnlcok;
    public List<SellerPackages> Packages;
    public static int PRODUCR_CHANGE_XP_LEVEL = 5;

    public Seller(int _sellerID, string _sellerName, int _levelForUnlcok, List<SellerPackages> _pakages)
    {
        SellerID = _sellerID;
        SellerName = _sellerName;
        Packages = _pakages;
        LevelForUnlcok = _levelForUnlcok;
    }

    public Seller() { }

    /// <summary>
    /// Writes only the packages under "pkges". SellerID, SellerName and LevelForUnlcok are not
    /// saved.
    /// </summary>
    public JSONObject getJson()
	{
		JSONObject result = new JSONObject();

		JSONArray ja1 = new JSONArray();
		foreach(SellerPackages pkg in Packages) 
		{
			ja1.Add(pkg.getJson());
		}

		result.Add("pkges", ja1);

		return result;
	}

    /// <summary>
    /// Restores package i from element i, so the array must not be longer than Packages. Keys:
    /// BghtFt, BghtCnt, pkgBuyTme, st, and an optional nested "j" job object.
    /// </summary>
    public void setJson(JSONArray array)
    {
		for(int i = 0; i < array.Count; i++)
		{
            Packages[i].baughtFirstTime = array[i]["BghtFt"].AsInt;
            Packages[i].NumberOFTimesBought = array[i]["BghtCnt"].AsInt;
            Packages[i].PackageBuyTimeInterval = array[i]["pkgBuyTme"].AsLong;
            Packages[i].State = (int)array[i]["st"].AsInt ;

            // A job is rebuilt only when "j"."iniT" is a non-empty string. Otherwise any existing
            // Job is cleared. The booleans showP and fnTa are stored as 1 or 0.
            if (!string.IsNullOrEmpty((string)array[i]["j"]["iniT"]))
            {
                Job job = new Job(array[i]["j"]["iniT"].AsLong, array[i]["j"]["T_req"].AsLong, Packages[i]);
                job.ProgressionPart = array[i]["j"]["progPart"].AsInt;
                job.ProgressionState = array[i]["j"]["progrSte"].AsInt;
                job.ShowProgression = array[i]["j"]["showP"].AsInt == 1 ? true : false;
                job.FinishThisTaskBool = array[i]["j"]["fnTa"].AsInt == 1 ? true : false;
                Packages[i].Job = job;
            }
            else
            {
                Packages[i].Job = null;
            }
		}
	}

    /// <summary>
    /// Counts packages whose State is anything other than 0. For example, States {2, 0} give 1.
    /// </summary>
    public int getDealsAvailable()
    {
        int count = 0;
        for (int i = 0; i < Packages.Count; i++)
        {
            var pkgInfo = Packages[i];
            if (pkgInfo.State != 0)
            {
                count += 1;
            }
        }
        return count;
    }
}

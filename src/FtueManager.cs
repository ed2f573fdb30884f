/*
 * Runs a step-by-step tutorial over the serialized help array: ftueIndex picks the current Help
 * entry, showCurrentHelp presents it (a character bubble, a popup page or a floating hint, plus a
 * hand, a drag demo or a camera move), and helpAction hides it, advances the index and shows the
 * next step. Other code reports a finished step through the static callHelpActionDone, which
 * raises the helpActionDone event that Start subscribes to. The same index also drives the
 * supermarket animator's REPAIR value in changeSupermarketrBg. A separate dictionary tracks
 * free-standing arrow prompts by target name, and setJosn and getJosn save and restore the
 * tutorial flags, times and counters under short JSON keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using SimpleJSON;
using Assets.SimpleLocalization;

/// <summary>
/// Runs as a singleton, and the static members such as callHelpActionDone reach the live object
/// through Instance.
/// </summary>
public class FtueManager : Singleton<FtueManager> {
	public const int INT_SOCIAL_POPUP5 = 6;

	/// <summary>
	/// The drag-demo object. While it is active, ShowHandAtPostion does nothing, so the hand and
	/// the drag animation never show together.
	/// </summary>
	public GameObject dragObject;

 	[SerializeField]
	public Help[] help;
	/// <summary>
	/// The current step. It is saved as ftI, advanced by one in helpAction, and moved back by one
	/// in getCurrentHelp for some kinds of step.
	/// </summary>
	int ftueIndex = 0;
	/// <summary>
	/// Chooses the finished supermarket look in changeSupermarketrBg: 0 gives REPAIR 4 or 6 and 1
	/// gives 5. It is saved as smI.
	/// </summary>
	int superMallIndex = 0;
	private bool isCreateItemHelpShown = false;
	bool isSuperMarketRepaired = false;
	bool isBaughtFirstDeal = false;
	bool stockApple = false;
	bool stockAll = false;
	bool stockCartFromInventory = false;
	bool billingHelp = false;
	bool bucketHelp = false;

	/// <summary>
	/// A one-shot switch. When it is set, the next helpAction advances the index without showing
	/// the new step and then resets it to false.
	/// </summary>
	public static bool dontShowHHelpAfterAction = false;
	public GameObject currentHelpObject;

	/// <summary>
	/// A static event, so its subscribers are not tied to one scene object. Start adds helpAction
	/// and OnDestroy removes it again.
	/// </summary>
	public static event System.Action helpActionDone;

	bool firstCustomerHelpShown = false;
	bool forcefullBuyShown = false;
	bool achivementHelpShown = false;
	bool itemChangeShelfHelpShowm = false;
	bool buyDealInGameShown = false;
	bool mallUpgraderHelpShown = false;
	public GameObject butterFliesObject;

	bool alreadyVisitedDecotratives = false;
	bool alreadyVisitedFactories = false;

	bool truckUnlocked = false;

	private long cashierBaughtTime = 0;
	bool cashierBaught = false;
	bool cashierBaughtFor_7_Days = false;

	private long cashierBaughtTimeGlass = 0;
	bool cashierBaughtGlass = false;
	bool cashierBaughtFor_7_DaysGlass = false;

	bool skipForBuyPackageDone = false;
	bool helpShownForSpeedShoe = false;
	bool helpShownForSpeedPowerUp = false;
	bool isDavidHelpShown = false;
	bool hasShiftedBuilding = false;

	Animator supermarketAnimator;

	public bool IsDavidHelpShown
	{
		get { return isDavidHelpShown; }
		set { isDavidHelpShown = value; }
	}

	public bool Is_firstCustomerHelpShown
    {
		get { return firstCustomerHelpShown; }
		set { firstCustomerHelpShown = value; }
    }

	public bool HasShiftedBuilding
	{
		get { return hasShiftedBuilding; }
		set { hasShiftedBuilding = value; }
	}

	public bool HelpShownForPowerUp
	{
		get { return helpShownForSpeedPowerUp; }
		set { helpShownForSpeedPowerUp = value; }
	}

	public bool HelpShownForSpeedShoe
	{
		get { return helpShownForSpeedShoe; }
		set { helpShownForSpeedShoe = value; }
	}

	public bool SkipForBuyPackageDone
	{
		get { return skipForBuyPackageDone; }
		set { skipForBuyPackageDone = value; }
	}

	public bool CashierBaughtFor_7_Days
	{
		get { return cashierBaughtFor_7_Days; }
		set { cashierBaughtFor_7_Days = value; }
	}

	public bool CashierBaught
	{
		get { return cashierBaught; }
		set { cashierBaught = value; }
	}

	public bool CashierBaughtFor_7_DaysGlass
	{
		get { return cashierBaughtFor_7_DaysGlass; }
		set { cashierBaughtFor_7_DaysGlass = value; }
	}

	public bool CashierBaughtGlass
	{
		get { return cashierBaughtGlass; }
		set { cashierBaughtGlass = value; }
	}

	public bool TruckUnlocked {
		get { return truckUnlocked; }
		set { truckUnlocked = value; }
	}

	public bool AlreadyVisitedDecotratives
	{
		get { return alreadyVisitedDecotratives; }
		set { alreadyVisitedDecotratives = value; }
	}

	public bool AlreadyVisitedFactories
	{
		get { return alreadyVisitedFactories; }
		set { alreadyVisitedFactories = value; }
	}

	/// <summary>
	/// Starts at 86400000 ms, which is 24 hours, before the moment this instance is created, as
	/// measured by Util.getCurrentMillis(false). setJosn replaces it with the saved lST value.
	/// </summary>
	long lastSpinnTime = Util.getCurrentMillis (false) - 86400000;

	public long LastSpinnTime
	{
		get { return lastSpinnTime; }
		set { lastSpinnTime = value; }
	}

	public long CashierBaughtTime
	{
		get { return cashierBaughtTime; }
		set { cashierBaughtTime = value; }
	}

	public long CashierBaughtTimeGlass
	{
		get { return cashierBaughtTimeGlass; }
		set { cashierBaughtTimeGlass = value; }
	}

	long vipGeneratedTime = 0;

	long shoeBosterStartTime = 0;

    public long VipGeneratedTime
    {
        get
        {
			return vipGeneratedTime;
        }

        set
        {
			vipGeneratedTime = value;
        }
    }

	public long ShoeBosterStartTime
	{
		get { return shoeBosterStartTime; }
		set { shoeBosterStartTime = value; }
	}

	int vipGeneratedCount = 0;

    public int VipGeneratedCount
    {
        get
        {
			return vipGeneratedCount;
        }

        set
        {
			vipGeneratedCount = value;
        }
    }

	public bool MallUpgraderHelpShown
	{
		get { return mallUpgraderHelpShown; }
		set { mallUpgraderHelpShown = value; }
	}

	public int SupermMallIndex
	{
		get { return superMallIndex; }
		set { superMallIndex = value; }
    }

	/// <summary>
	/// Spawns butterFliesObject at a world point as a child of this manager and plays the
	/// factory-open sound. SetParent keeps the world scale by changing localScale, so setting
	/// localScale back to 1 makes the effect take on this manager's scale.
	/// </summary>
	public void GenerateButterFlyObjectAtPotion(Vector3 position)
	{
		GameObject butterflyobject = Instantiate (butterFliesObject,position,Quaternion.identity) as GameObject;
		butterflyobject.transform.SetParent(transform);
		butterflyobject.transform.localScale = new Vector3(1f, 1f, 1f);
        SoundManager.Play(SOUND.FACTORY_OPEN_SOUND);
    }

	int trolyUpgradeIndex = 0;

    public int TrolyUpgradeIndex
    {
        get
        {
			return trolyUpgradeIndex;
        }

        set
        {
			trolyUpgradeIndex = value;
        }
    }

	public bool CreateItemHelpShown
	{
		get { return isCreateItemHelpShown; }
		set { isCreateItemHelpShown = value; }
	}
	public bool BuyDealInGameShown
	{
		get { return buyDealInGameShown; }
		set { buyDealInGameShown = value; }
	}

	public bool ForcefullBuyShown
	{
		get { return forcefullBuyShown; }
		set { forcefullBuyShown = value; }
	}
	public bool AchivementHelpShown
	{
		get { return achivementHelpShown; }
		set { achivementHelpShown = value; }
	}

	public bool ItemChangeShelfHelpShowm
	{
		get { return itemChangeShelfHelpShowm; }
		set { itemChangeShelfHelpShowm = value; }
	}

	public int FTUE_INDEX
	{
		get { return ftueIndex; }
		set { ftueIndex = value; }
	}
	bool facebookLiked = false;

    public bool IsFacebookLiked
    {
        get
        {
			return facebookLiked;
        }

        set
        {
			facebookLiked = value;
        }
    }

    /// <summary>
    /// Restores state saved by getJosn, so every key here must match the key written there. Flags
    /// are stored as 1 or 0, and only the exact value 1 reads as true.
    /// </summary>
    public void setJosn(JSONObject jc)
	{
		ftueIndex = jc ["ftI"].AsInt;
		superMallIndex = jc ["smI"].AsInt;
		isCreateItemHelpShown = jc ["isCIHS"].AsInt == 1 ? true : false;
		isSuperMarketRepaired = jc ["isSMRd"].AsInt == 1 ? true : false;
		isBaughtFirstDeal = jc ["isBFDeal"].AsInt == 1 ? true : false;
		stockApple = jc ["sAple"].AsInt == 1 ? true : false;
		stockAll = jc ["sAll"].AsInt == 1 ? true : false;
		stockCartFromInventory = jc ["sCFrmInv"].AsInt == 1 ? true : false;
		billingHelp = jc ["blngHlp"].AsInt == 1 ? true : false;
		bucketHelp = jc ["bktHlp"].AsInt == 1 ? true : false;
		forcefullBuyShown = jc ["fbuyHlp"].AsInt == 1 ? true : false;
		achivementHelpShown = jc ["AchHlp"].AsInt == 1 ? true : false;
		itemChangeShelfHelpShowm = jc ["iCHS"].AsInt == 1 ? true : false;
		buyDealInGameShown = jc ["bDIS"].AsInt == 1 ? true : false;
		dirtHelp = jc ["dHlp"].AsInt == 1 ? true : false;
		bucketHelp = jc ["bHlp"].AsInt == 1 ? true : false;
		mallUpgraderHelpShown = jc ["mUHS"].AsInt == 1 ? true : false;
		truckUnlocked = jc ["tUckd"].AsInt == 1 ? true : false;
		lastSpinnTime = jc ["lST"].AsLong;
		cashierBaught = jc ["cbgt"].AsInt == 1 ? true : false;
		CashierBaughtTime = jc ["cBT"].AsLong;
		CashierBaughtFor_7_Days = jc ["cbgt7"].AsInt == 1 ? true : false;
		SkipForBuyPackageDone = jc ["sfbpd7"].AsInt == 1 ? true : false;
		HelpShownForSpeedShoe = jc ["hsfss"].AsInt == 1 ? true : false;
		HelpShownForPowerUp = jc ["hsfPU"].AsInt == 1 ? true : false;
		VipGeneratedTime = jc ["vipT"].AsLong;
		VipGeneratedCount = jc ["vipC"].AsInt;
		alreadyVisitedDecotratives = jc ["avD"].AsInt == 1 ? true : false;
		alreadyVisitedFactories = jc ["avF"].AsInt == 1 ? true : false;

		HasShiftedBuilding = jc ["hasSB"].AsInt == 1 ? true : false;
		IsDavidHelpShown = jc["isDHS"].AsInt == 1 ? true : false;

		if(IsFacebookLiked = jc["isFliked"] != null)
        {
			IsFacebookLiked = jc["isFliked"].AsInt == 1 ? true : false;
        }

		// The null-checked keys are optional. When a save lacks one of them, the field keeps its
		// current value instead of being overwritten.
		if(jc["sBSTime"] != null)
        {
			ShoeBosterStartTime = jc["sBSTime"].AsLong;
        }

		if (jc ["cbgtGlass"] != null) {
			CashierBaughtGlass = jc ["cbgtGlass"].AsInt == 1 ? true : false;
		}
		if (jc ["cBTGlass"] != null) {
			cashierBaughtTimeGlass = jc ["cBTGlass"].AsLong;
		}
		if (jc ["cbgt7Glass"] != null) {
			cashierBaughtFor_7_DaysGlass = jc ["cbgt7Glass"].AsInt == 1 ? true : false;
		}

		if(jc ["firstCustomerHelpShown"] != null)
        {
			firstCustomerHelpShown = jc ["firstCustomerHelpShown"].AsInt == 1 ? true : false;
		}

		if(jc ["trolyUpgradeIndex"] != null)
        {
			trolyUpgradeIndex = jc ["trolyUpgradeIndex"].AsInt;
		}
	}

	/// <summary>
	/// Builds a new JSON object holding every saved field on each call, with booleans written as 1
	/// or 0 so that setJosn can read them back through AsInt.
	/// </summary>
	public JSONObject getJosn()
	{
		JSONObject jc = new JSONObject ();
		jc.Add ("ftI", new JSONNumber (ftueIndex));
		jc.Add ("smI", new JSONNumber (superMallIndex));
		jc.Add ("isCIHS", new JSONNumber (isCreateItemHelpShown == true ? 1 : 0));
		jc.Add ("isSMRd", new JSONNumber (isSuperMarketRepaired == true ? 1 : 0));
		jc.Add ("isBFDeal", new JSONNumber (isBaughtFirstDeal == true ? 1 : 0));
		jc.Add ("sAple", new JSONNumber (stockApple == true ? 1 : 0));
		jc.Add ("sAll", new JSONNumber (stockAll == true ? 1 : 0));
		jc.Add ("sCFrmInv", new JSONNumber (stockCartFromInventory == true ? 1 : 0));
		jc.Add ("blngHlp", new JSONNumber (billingHelp == true ? 1 : 0));
		jc.Add ("bktHlp", new JSONNumber (bucketHelp == true ? 1 : 0));
		jc.Add ("fbuyHlp", new JSONNumber (forcefullBuyShown == true ? 1 : 0));
		jc.Add ("AchHlp", new JSONNumber (achivementHelpShown == true ? 1 : 0));
		jc.Add ("iCHS", new JSONNumber (itemChangeShelfHelpShowm == true ? 1 : 0));
		jc.Add ("bDIS", new JSONNumber (buyDealInGameShown == true ? 1 : 0));
		jc.Add ("dHlp", new JSONNumber (dirtHelp == true ? 1 : 0));
		jc.Add ("bHlp", new JSONNumber (bucketHelp == true ? 1 : 0));
		jc.Add ("mUHS", new JSONNumber (mallUpgraderHelpShown == true ? 1 : 0));
		jc.Add ("tUckd", new JSONNumber (truckUnlocked == true ? 1 : 0));
		jc.Add ("lST", new JSONNumber (lastSpinnTime));
		jc.Add ("cbgt", new JSONNumber (cashierBaught == true ? 1 : 0));
		jc.Add ("cBT", new JSONNumber (CashierBaughtTime));

		jc.Add ("cbgt7", new JSONNumber (CashierBaughtFor_7_Days == true ? 1 : 0));
		jc.Add ("sfbpd7", new JSONNumber (SkipForBuyPackageDone == true ? 1 : 0));
		jc.Add ("hsfss", new JSONNumber (HelpShownForSpeedShoe == true ? 1 : 0));
		jc.Add ("hsfPU", new JSONNumber (HelpShownForPowerUp == true ? 1 : 0));
		jc.Add ("vipT", new JSONNumber (VipGeneratedTime));
		jc.Add ("vipC", new JSONNumber (VipGeneratedCount));
		jc.Add ("avD", new JSONNumber (alreadyVisitedDecotratives == true ? 1 : 0));
		jc.Add ("avF", new JSONNumber (alreadyVisitedFactories == true ? 1 : 0));

		jc.Add ("hasSB", new JSONNumber (HasShiftedBuilding == true ? 1 : 0));
		jc.Add ("isDHS", new JSONNumber (IsDavidHelpShown == true ? 1 : 0));
		jc.Add ("isFliked", new JSONNumber (IsFacebookLiked == true ? 1 : 0));
		jc.Add ("sBSTime", new JSONNumber (ShoeBosterStartTime));

		jc.Add ("cbgtGlass", new JSONNumber (CashierBaughtGlass == true ? 1 : 0));
		jc.Add ("cBTGlass", new JSONNumber (CashierBaughtTimeGlass));
		jc.Add ("cbgt7Glass", new JSONNumber (CashierBaughtFor_7_DaysGlass == true ? 1 : 0));

		jc.Add ("firstCustomerHelpShown", new JSONNumber (Is_firstCustomerHelpShown == true ? 1 : 0));

		jc.Add ("trolyUpgradeIndex", new JSONNumber (TrolyUpgradeIndex));

		return jc;
	}

	public bool SuperMarketRepaired
	{
		get { return isSuperMarketRepaired; }
		set { isSuperMarketRepaired = value; }
	}

	public bool BaughtFirstDeal
	{
		get { return isBaughtFirstDeal; }
		set { isBaughtFirstDeal = value; }
	}

	public bool Is_Show_StockAppleHelp
	{
		get { return stockApple; }
		set { stockApple = value; }
	}

	public bool Is_BucketsHelpShown
	{
		get { return bucketHelp; }
		set { bucketHelp = value; }
	}

	public bool Is_Show_StockAll
	{
		get { return stockAll; }
		set { stockAll = value; }
	}

	public bool Is_Show_StockCartFromInventory
	{
		get { return stockCartFromInventory; }
		set { stockCartFromInventory = value; }
	}

	public bool Is_Show_BillingHelp
	{
		get { return billingHelp; }
		set { billingHelp = value; }
	}

	/// <summary>
	/// Needs an object tagged with the supermarket tag whose first child carries an Animator;
	/// otherwise the lookups here throw. It also subscribes helpAction so that callHelpActionDone
	/// advances this instance.
	/// </summary>
	private void Start()
	{
		SuperMarket = GameObject.FindGameObjectWithTag (SupermallConstants.TAG_SuperMarket);
		supermarketAnimator = SuperMarket.transform.GetChild(0).GetComponent<Animator> ();
	
		helpActionDone += helpAction;
	}

	/// <summary>
	/// The entry point other code uses to report that the player finished the current step. It does
	/// nothing before the singleton exists.
	/// </summary>
	public static void callHelpActionDone()
	{
		if (Instance == null) {
			return;
		}

		if (helpActionDone != null) {
			helpActionDone ();
		} 
		else 
		{ 
			// If the event has no subscribers left, the live instance's helpAction is subscribed
			// again before raising the event, so the step still advances.
			helpActionDone += Instance.helpAction;
			helpActionDone ();
		}
	}

	/// <summary>
	/// Clones IngameArrow above a target and registers the clone under the target's GameObject
	/// name. showHand and showArrow choose between a hand and an arrow, and hide or show a "tap to
	/// continue" label. hintX shifts the label and the hint bubble sideways.
	/// </summary>
	public void ShowArrowCloneHelp(Transform transform,string Messege,bool showHand,float addItionalX , float hintX = 0,float additionalY = 0,bool showArrow = true)
	{
		if (arrowObjects == null) {
			arrowObjects = new Dictionary<string, GameObject> ();
		}


		// Example: with a target at (2, 1), addItionalX = 0 and additionalY = 0, the arrow spawns
		// at (2, 1.5, 0).
		Vector3 temp = transform.position;
		temp.x += addItionalX;
		temp.y += 0.5f + additionalY;
		temp.z = 0f;
		GameObject helpArrow = Instantiate (IngameArrow,temp,Quaternion.identity);
		temp = helpArrow.transform.position;
		temp.z = 0;
		helpArrow.transform.position = temp;
		helpArrow.SetActive (true);
		HelpArrow arrow = helpArrow.GetComponent<HelpArrow> ();
		// Sorting order 290 on the default layer is meant to draw the arrow above the other
		// canvases on that layer.
		arrow.canvas.sortingLayerName = SupermallConstants.defaultLayer;
		arrow.canvas.sortingOrder = 290;

		if (showArrow) {
			if (showHand) {
				arrow.uiHand.SetActive (true);
			} else {
				arrow.uiArrow.SetActive (true);
				arrow.actualArrow.SetActive (true);
			}
		} else {
			if (showHand) {
				arrow.uiHand.SetActive (true);
				arrow.actualArrow.SetActive (false);
				arrow.tapToContine.text = SupermallConstants.TAP_TO_CONTINUE;
				arrow.tapToContine.transform.parent.gameObject.SetActive (false);
			} else {
				arrow.uiArrow.SetActive (true);

				arrow.actualArrow.SetActive (false);
				arrow.tapToContine.text = SupermallConstants.TAP_TO_CONTINUE;
				// Moves only the label's parent on x by hintX. The new y is taken from the label
				// itself rather than from its parent.
				arrow.tapToContine.transform.parent.position = new Vector3 (arrow.tapToContine.transform.parent.position.x + hintX, arrow.tapToContine.transform.position.y, 0);
				arrow.tapToContine.transform.parent.gameObject.SetActive (true);
				arrow.tapToContineHIghlight.SetInteger (SupermallConstants.State, 1);
			}
		}

		// Dictionary.Add throws on a duplicate key, so a second arrow for a target with the same
		// name must wait until the first is removed with destroyArrowObject or
		// destroyAllArrowHelps.
		arrowObjects.Add (transform.gameObject.name, helpArrow);

		// Messege must not be null; pass string.Empty when no hint bubble should appear.
		if (!Messege.Equals (string.Empty)) {
			arrow.hint.SetActive (true);
			arrow.hint.transform.position = new Vector3 (arrow.hint.transform.position.x + hintX, arrow.hint.transform.position.y,0);
			arrow.hint.transform.GetChild (0).GetComponent<Text> ().text = Messege;
			arrow.hint.transform.GetChild (0).GetComponent<Text> ().font = Localise.getFont();
		}
	}

	/// <summary>
	/// Also reports true while powerUP.speedShoeHelpIsOn is set, even when no arrow is registered.
	/// </summary>
	public bool isHelpShowing()
	{
		return arrowObjects.Count > 0 || powerUP.speedShoeHelpIsOn ;
	}

	public bool isHelpShowingFor(string name)
	{
		return arrowObjects.ContainsKey (name);
	}

	/// <summary>
	/// Removes the entry and destroys the arrow. A name with no arrow registered is a no-op.
	/// </summary>
	public void destroyArrowObject(string name)
	{
		GameObject obj = null;
		arrowObjects.TryGetValue (name, out obj);
		if (obj != null) {
			arrowObjects.Remove (name);
			Destroy (obj);
		}

	}

	public void removeAllArrowObjects()
	{
		arrowObjects.Clear ();

	}

	/// <summary>
	/// Only hides the arrow. Its entry stays, so isHelpShowing and isHelpShowingFor still count it.
	/// </summary>
	public void disableArrowObject(string name)
	{
		GameObject obj = null;
		arrowObjects.TryGetValue (name, out obj);
		if (obj != null) {
			obj.SetActive (false);
		}

	}

	/// <summary>
	/// Pass true to hide every registered arrow and false to show them all again. The entries
	/// themselves are left untouched.
	/// </summary>
	public void disableAllHelp(bool disable)
	{
		foreach (var item in arrowObjects) {
			item.Value.SetActive (!disable);
		}
	}

	/// <summary>
	/// The dictionary is cleared only after the loop, because removing entries from a Dictionary
	/// while enumerating it throws.
	/// </summary>
	public void destroyAllArrowHelps()
	{
		foreach (var item in arrowObjects) {
			Destroy(item.Value);
		}

		arrowObjects.Clear ();
	}

	Dictionary<string, GameObject> arrowObjects = new Dictionary<string, GameObject>();
	public GameObject IngameArrow;
	public GameObject FarmFeedHelpUI;
	public GameObject HintObject;
	public GameObject Hand;
	GameObject SuperMarket;
	public GameObject UiHand;
	public Sprite newMarketImage;
	public Sprite oldMarketImage;
	public Sprite glassSupermallImage;
	public Sprite spinWheelImage;
	public static int ROADS_SIDE_SHOP_UNLOCK = 5;
	public static int SPINNER_UNLOCKLED_LEVEL = 1;
	/// <summary>
	/// Chooses between REPAIR 4 and 6 once the tutorial is done and superMallIndex is 0.
	/// </summary>
	public static bool isLoadingForTheFirstTime = true;

	/// <summary>
	/// Places FarmFeedHelpUI at the target and hides the hand. A nonzero add raises the panel by
	/// add + 2: add = 1 puts it 3 units above, and add = -3 puts it 1 unit below. An add of exactly
	/// 0 puts it on the target.
	/// </summary>
	public void ShowFarmFeedHintText(Transform transform,string messege,float add)
	{
		Hand.SetActive (false);

		FarmFeedHelpUI.SetActive (true);

		if (add != 0) {
			FarmFeedHelpUI.transform.position = transform.position + new Vector3 (0, add + 2,0);
		} else {
			FarmFeedHelpUI.transform.position = transform.position;
		}

		FarmFeedHelpUI.transform.GetChild (0).GetComponent<Text> ().text = messege;
		FarmFeedHelpUI.transform.GetChild (0).GetComponent<Text> ().font = Localise.getFont();
	}

	/// <summary>
	/// Reverses ShowFarmFeedHintText by showing the hand again.
	/// </summary>
	public void HideFarmFeedUI()
	{
		Hand.SetActive (true);
		FarmFeedHelpUI.SetActive (false);
	}

	/// <summary>
	/// Uses the same placement rule as ShowFarmFeedHintText but with HintObject, and it leaves the
	/// hand as it is.
	/// </summary>
	public void ShowHintText(Transform transform,string messege,float add)
	{
		HintObject.SetActive (true);

		if (add != 0) {
			HintObject.transform.position = transform.position + new Vector3 (0, add + 2,0);
		} else {
			HintObject.transform.position = transform.position;
		}

		HintObject.transform.GetChild (0).GetComponent<Text> ().text = messege;
		HintObject.transform.GetChild (0).GetComponent<Text> ().font = Localise.getFont();
	}

	/// <summary>
	/// Runs after the repair animation starts: one second later it shows the XP effect, and one
	/// more second later it marks the market as repaired, refreshes the animator and completes the
	/// tutorial step.
	/// </summary>
	IEnumerator particleSystemCallback()
	{
		yield return new WaitForSeconds (1.0f);
		HudEffect.Insatnce.addXpEffect (SuperMarket.transform.position,1);
		yield return new WaitForSeconds (1.0f);
		isSuperMarketRepaired = true;
		changeSupermarketrBg (true);
		callHelpActionDone ();
	}

	/// <summary>
	/// Advances the tutorial only on the first deal. Later calls change nothing.
	/// </summary>
	public void BuyDealDone()
	{
		if (!BaughtFirstDeal) {
			BaughtFirstDeal = true;
			callHelpActionDone ();
		}
	}

	/// <summary>
	/// The analytics event is sent on every call, but the repair runs only while REPAIR is still 0.
	/// Repeated taps during the animation therefore do not restart it or advance the step twice.
	/// </summary>
	public void repairSuperMarket()
	{
		Singleton<CustomAnalytics>.Instance.FTUE_Step_Analytics (1, "Superamrket repaired");

		if (supermarketAnimator.GetInteger (SupermallConstants.REPAIR) == 0) {
			disableCurrentHelp ();
			supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 1);
			SoundManager.Stop (SOUND.BTN_CLICK);
			SoundManager.Play (SOUND.REPAIR);
			GenerateButterFlyObjectAtPotion (SuperMarket.transform.position);
			// The coroutine is started by its string name, so renaming particleSystemCallback
			// would silently break this call.
			StartCoroutine ("particleSystemCallback");
		}
	
	}

	/// <summary>
	/// Replays the butterfly, puff and XP effects at the supermarket and reapplies the animator
	/// state for the current progress.
	/// </summary>
	public void upgrademallImage()
	{
		GenerateButterFlyObjectAtPotion(SuperMarket.transform.position);
		Singleton<FtueManager> .Instance.changeSupermarketrBg(true);
		MapEngine.Instance.showPuffEffect (SuperMarket.transform.position, 1, 7);
		HudEffect.Insatnce.addXpEffect (SuperMarket.transform.position,1);
	}

	/// <summary>
	/// Invoke finds the method by name at run time, so the string must stay equal to
	/// disableCurrentHelp.
	/// </summary>
	public void callDisableHelpAfterTime(float time)
	{
		Invoke ("disableCurrentHelp", time);
	}
	/// <summary>
	/// Hides the prompts that showCurrentHelp opened for the current step, matching its
	/// conversation type and action. It does nothing once the tutorial is finished.
	/// </summary>
	public void disableCurrentHelp()
	{
		if (ftueIndex >= help.Length) {
			return;
		}

		Singleton<FtueManager> .Instance.hideHand();

		Help currentHelp = help [ftueIndex];
		GameObject helpingObject = null;

		switch (currentHelp.type) {
		case CONVERSATION_TYPE.HERO:
			helpingObject = GameObject.FindGameObjectWithTag (currentHelp.actionObjectTag);
			Singleton<CharactorHelpUIHandler>.Instance.disableUI ();
			switch (currentHelp.action) {
			case ACTION_TO_DO.CLICK_ON_OBJECT:
				Hand.SetActive (false);
				FarmFeedHelpUI.SetActive (false);
				break;
			case ACTION_TO_DO.DRAG:
				dragObject.SetActive (false);
				FarmFeedHelpUI.SetActive (false);
				break;
			case ACTION_TO_DO.NONE:
				// Steps of type HERO with action NONE are advanced with the bubble's next button,
				// so the button is turned off here.
				Singleton<CharactorHelpUIHandler>.Instance.enableNextButton (false);
				break;
			}
			break;
		case CONVERSATION_TYPE.SAM:
			helpingObject = GameObject.FindGameObjectWithTag (currentHelp.actionObjectTag);
			// SAM steps open the SAM_POPUP page, so it is closed here.
			UIManager.HidePage (UI_PAGES_ID.SAM_POPUP);
			switch (currentHelp.action) {
			case ACTION_TO_DO.CLICK_ON_OBJECT:
				Hand.SetActive (false);
				FarmFeedHelpUI.SetActive (false);
				break;
			case ACTION_TO_DO.DRAG:
				dragObject.SetActive (false);
				FarmFeedHelpUI.SetActive (false);
				break;
			}
			break;
		case CONVERSATION_TYPE.NONE:
			helpingObject = GameObject.FindGameObjectWithTag (currentHelp.actionObjectTag);
			switch (currentHelp.action) {
			case ACTION_TO_DO.CLICK_ON_OBJECT:
				Hand.SetActive (false);
				// Only steps of type NONE show HintObject, so only they hide it.
				HintObject.SetActive (false);
				FarmFeedHelpUI.SetActive (false);
				break;
			case ACTION_TO_DO.DRAG:
				dragObject.SetActive (false);
				HintObject.SetActive (false);
				FarmFeedHelpUI.SetActive (false);
				break;
			}
			break;
		}
	}

	public bool isHelpComplete()
	{
		if (ftueIndex >= help.Length) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns an empty string once the tutorial is finished.
	/// </summary>
	public string getActionTag()
	{
		if (ftueIndex >= help.Length) {
			return string.Empty;
		}

		Help currentHelp = help [ftueIndex];
		return currentHelp.actionObjectTag;
	}

	/// <summary>
	/// Advances one step: it hides the current prompts, moves the index, refreshes the supermarket
	/// look for the new index, then shows the next step unless the one-shot switch is set.
	/// </summary>
	public void helpAction()
	{
		if (ftueIndex >= help.Length) {
			return;
		}

		disableCurrentHelp ();
		ftueIndex++;
		changeSupermarketrBg (false);
		if (!dontShowHHelpAfterAction) {
			showCurrentHelp ();
		}
		dontShowHHelpAfterAction = false;
	}

	/// <summary>
	/// Skipped while the drag demo is active. With hideAfterShow set, the hand hides itself after
	/// the given number of seconds.
	/// </summary>
	public void ShowHandAtPostion(Vector3 postion,bool hideAfterShow = false,float seconds = 0)
	{
		if (dragObject.activeSelf) {
			return;
		}

		Hand.SetActive (true);
		Hand.transform.position = postion;

		if (hideAfterShow) {
			Invoke ("hideHand", seconds);
		}
	}

	public void hideHand()
	{
		Hand.SetActive (false);
	}

	/// <summary>
	/// For DRAG, CREATE_FACTORY, or silent steps (NONE action with NONE type), it moves ftueIndex
	/// itself back by one and returns the previous entry. Each such call changes the shared index,
	/// so callers that only need a lookup should use getActualCurrentHelp.
	/// </summary>
	public Help getCurrentHelp()
	{
		if (ftueIndex >= help.Length) {
			return new Help();
		}

		if (help [ftueIndex].action == ACTION_TO_DO.DRAG || help [ftueIndex].action == ACTION_TO_DO.CREATE_FACTORY ||(help[ftueIndex].action == ACTION_TO_DO.NONE && help[ftueIndex].type == CONVERSATION_TYPE.NONE)) {

			ftueIndex--;
		}

		return help [ftueIndex];
	}

	/// <summary>
	/// Returns the entry at ftueIndex without any adjustment, or a default Help once the tutorial
	/// is finished.
	/// </summary>
	public Help getActualCurrentHelp()
    {
		if (ftueIndex >= help.Length)
		{
			return new Help();
		}

		return help[ftueIndex];
	}

	/// <summary>
	/// Looks one step ahead without moving the index, and returns a default Help when there is no
	/// next step.
	/// </summary>
	public Help getNextHelp()
	{
		int tempFtueIndex = ftueIndex + 1;
		if (tempFtueIndex >= help.Length) {
			return new Help ();
		}
		return help [tempFtueIndex];
	}

	/// <summary>
	/// Ends the current step's prompts and also hides the factory-button hand and the dummy button
	/// that CREATE_FACTORY steps turn on.
	/// </summary>
	public void showDragEffect (GameObject srcObj)
	{
		if (ftueIndex >= help.Length) {
			return;
		}

		Help currentHelp = help [ftueIndex];

		disableCurrentHelp ();

		MapEngine.Instance.factoryBtnHandObject.SetActive(false);
		MapEngine.Instance.dummyFactoryBtnObject.SetActive(false);
	}

	/// <summary>
	/// Ends the current step's prompts, hides the factory-button helpers, then shows UiHand at the
	/// current step's target object.
	/// </summary>
	public void showUiHand (GameObject srcObj)
	{
		if (ftueIndex >= help.Length) {
			return;
		}

		Help currentHelp = help [ftueIndex];

		disableCurrentHelp ();

		GameObject destObj = GameObject.FindGameObjectWithTag(currentHelp.actionObjectTag);

		MapEngine.Instance.factoryBtnHandObject.SetActive(false);
		MapEngine.Instance.dummyFactoryBtnObject.SetActive(false);

		UiHand.SetActive(true);
		Vector3 pos = destObj.transform.position;
		// The target's position is passed to ScreenToWorldPoint, so it is treated as screen
		// coordinates.
		UiHand.transform.position = CameraController.mainCamera.ScreenToWorldPoint(pos);
	}

	/// <summary>
	/// Starts the display coroutine by name. Any StopCoroutine for it must use the same string.
	/// </summary>
	public void showCurrentHelp()
	{
		if (ftueIndex >= help.Length) {

			return;
		}

		StartCoroutine("showCurrentHelpCorotine");
	}

	public void EnableNameUI()
	{
		// Turns on the name board only on the map scene once the tutorial has reached step 32, the
		// step whose message asks for the market's name.
		if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && ftueIndex >= 32) {
			NameBoardHandler.EnableNameUI ();
		}
	}

	/// <summary>
	/// Shows the current step: it waits for the entry's delay, turns off the play button, finds the
	/// target object, then opens the bubble or popup and the hand, drag demo, factory helpers or
	/// camera move that the action needs.
	/// </summary>
	IEnumerator showCurrentHelpCorotine()
	{
		// The entry is read before the delay, so a change to ftueIndex during the wait does not
		// change which step is shown.
		Help currentHelp = help [ftueIndex];

		if (currentHelp.delay > 0) {
			yield return new WaitForSeconds (currentHelp.delay);
		}
		UIManager.enablePlayButton (false);

		switch (currentHelp.type) {
		case CONVERSATION_TYPE.HERO:
			GameObject objHero = null;
			// For farm steps it picks a particular farm rather than the first object with the tag.
			// If any farm is AVAILABLE, it takes the first UNLOCKED farm when there is one,
			// otherwise the first AVAILABLE farm. If no farm is AVAILABLE, it takes the first
			// PLAYING farm.
			if (currentHelp.actionObjectTag.Equals(SupermallConstants.TAG_Farm))
			{
				MapItemView[] itemViews = MapEngine.Instance.getItemsOfType(1).Values.ToArray();

				GameObject[] farmObjectsWithWheat = new GameObject[itemViews.Length];

				for (int i = 0; i < itemViews.Length; i++)
				{
					farmObjectsWithWheat[i] = itemViews[i].gameObject;
				}

				GameObject toReturn = null;

				bool totalAvailable = false;

				for (int i = 0; i < farmObjectsWithWheat.Length; i++)
				{
					GameObject item = farmObjectsWithWheat[i];

					// Example: with farm states [PLAYING, AVAILABLE, UNLOCKED], totalAvailable is
					// true and an UNLOCKED farm exists, so the third farm is chosen. With
					// [PLAYING, PLAYING], the first farm is chosen.
					if (item.GetComponent<MapItemView>().Item.State == (int)ITEM_STATE.AVAILABLE)
					{
						totalAvailable = true;
						break;
					}
				}

				if (totalAvailable)
                {
					bool allFarmAreNotUnlocked = true;

					for (int i = 0; i < farmObjectsWithWheat.Length; i++)
					{
						GameObject item = farmObjectsWithWheat[i];

						if(item.GetComponent<MapItemView>().Item.State == (int)ITEM_STATE.UNLOCKED)
                        {
							allFarmAreNotUnlocked = false;
							break;
						}
					}

					if (allFarmAreNotUnlocked)
					{
						for (int i = 0; i < farmObjectsWithWheat.Length; i++)
						{
							GameObject item = farmObjectsWithWheat[i];

							if (item.GetComponent<MapItemView>().Item.State == (int)ITEM_STATE.AVAILABLE)
							{
								toReturn = item;
								break;
							}
						}
					} else
                    {
						for (int i = 0; i < farmObjectsWithWheat.Length; i++)
						{
							GameObject item = farmObjectsWithWheat[i];

							if (item.GetComponent<MapItemView>().Item.State == (int)ITEM_STATE.UNLOCKED)
							{
								toReturn = item;
								break;
							}
						}
					}
                } else
                {
					for (int i = 0; i < farmObjectsWithWheat.Length; i++)
					{
						GameObject item = farmObjectsWithWheat[i];

						if (item.GetComponent<MapItemView>().Item.State == (int)ITEM_STATE.PLAYING)
						{
							toReturn = item;
							break;
						}
					}
				}


				if(toReturn != null)
                {
					objHero = toReturn;
                } else
                {
					// Falls back to a tag search when no farm is in a matching state. The
					// highlight call below then needs that object to carry a MapItemView.
					objHero = GameObject.FindGameObjectWithTag(currentHelp.actionObjectTag);
				}

				objHero.GetComponent<MapItemView>().highlighTheObject(true);
			}
			else
				objHero = GameObject.FindGameObjectWithTag (currentHelp.actionObjectTag);

			currentHelpObject = objHero;

			// Step 32 hides the hand and passes true as the last argument to setData. Every other
			// step passes false.
			if (FTUE_INDEX == 32) {
				Hand.SetActive (false);
				Singleton<CharactorHelpUIHandler>.Instance.setData (objHero.transform.position,getMessege(FTUE_INDEX), currentHelp.emotionType,true);
			} else {
				// Cowshed bubbles sit 2 units above the shed. If that point is within 1 unit of
				// this manager's position, they go 2 units higher. Example: a shed at y = 3 gives
				// y = 5, or y = 7 when it is that close.
				if (objHero.tag != null && objHero.CompareTag(SupermallConstants.TAG_CowShed))
				{
					Vector3 pos = new Vector3(objHero.transform.position.x, objHero.transform.position.y + 2, 0);
					var distance = Vector2.Distance(transform.position, pos);
					if (distance < 1f) {
						pos.y = pos.y + 2;
					}
					Singleton<CharactorHelpUIHandler>.Instance.setData(pos, getMessege(FTUE_INDEX), currentHelp.emotionType,false);
				} else {
					Singleton<CharactorHelpUIHandler>.Instance.setData(objHero.transform.position, getMessege(FTUE_INDEX), currentHelp.emotionType, false);
				}
			}

			switch (currentHelp.action) {
			case ACTION_TO_DO.CLICK_ON_OBJECT:

				Hand.SetActive (true);

				Vector3 pos1 = Vector3.zero;

					pos1 = objHero.transform.position;

					// The hand is raised by a different amount for each kind of target: 0.4 above
					// a farm, 1.3 above an apple tree and 2 above anything else.
					if (currentHelp.actionObjectTag.Equals (SupermallConstants.TAG_Farm)) {
						pos1.y = pos1.y + 0.4f;
					} else if (currentHelp.actionObjectTag.Equals (SupermallConstants.TAG_AppleTree)) {
						pos1.y = pos1.y + 1.3f;
					} else {
						pos1.y = pos1.y + 2;
					}

				// Moves this manager's own transform to the screen point of the hand target. The
				// cowshed distance check above measures from this transform.
				transform.position = CameraController.mainCamera.WorldToScreenPoint (pos1);


				// For the supermarket, every step except step 1 points the hand at the play button
				// rather than at the building.
				if (SupermallConstants.TAG_SuperMarket.Equals (objHero.tag) && ftueIndex != 1) {
					Hand.transform.position = UIManager.Instance.getplayButtonpostion ();
				} else {
					Hand.transform.position = pos1;
				}

				Singleton<CharactorHelpUIHandler> .Instance.enableNextButton (false);

				break;
			// The drag demo starts at the object tagged srcActionTagForDrag, uses that object's
			// Image sprite, and sets the parent's Animator State to 2 before the demo runs.
			case ACTION_TO_DO.DRAG:

				dragObject.SetActive (true);

				GameObject src = GameObject.FindGameObjectWithTag (currentHelp.srcActionTagForDrag);

				Sprite s = src.GetComponent<Image> ().sprite;
				Animator animator1 = src.transform.parent.GetComponent<Animator> ();

				// An exception from the animator is only logged, so the drag demo still starts.
				try
				{
					if (animator1 != null) {
						animator1.SetInteger (SupermallConstants.State, 2);
					}
				}catch (System.Exception e) {
					Debug.Log(e.Message);
				}


				dragObject.GetComponent<DragEffect> ().setData (src, objHero.transform.position, s);

				Singleton<CharactorHelpUIHandler> .Instance.enableNextButton (false);
				break;
			case ACTION_TO_DO.CREATE_FACTORY:

				MapEngine.Instance.factoryBtnHandObject.SetActive (true);
				MapEngine.Instance.dummyFactoryBtnObject.SetActive (true);

				break;
			// A step with no action waits for the player to press the bubble's next button.
			case ACTION_TO_DO.NONE:
				Singleton<CharactorHelpUIHandler> .Instance.enableNextButton (true);
				break;
			}

			break;
		case CONVERSATION_TYPE.SAM:

			// Uses the same farm choice as the HERO branch but does not highlight the chosen farm.
			if (currentHelp.actionObjectTag.Equals(SupermallConstants.TAG_Farm))
			{
				MapItemView[] itemViews = MapEngine.Instance.getItemsOfType(1).Values.ToArray();

				GameObject[] farmObjectsWithWheat = new GameObject[itemViews.Length];

				for (int i = 0; i < itemViews.Length; i++)
				{
					farmObjectsWithWheat[i] = itemViews[i].gameObject;
				}

				GameObject toReturn = null;

				bool totalAvailable = false;

				for (int i = 0; i < farmObjectsWithWheat.Length; i++)
				{
					GameObject item = farmObjectsWithWheat[i];

					if (item.GetComponent<MapItemView>().Item.State == (int)ITEM_STATE.AVAILABLE)
					{
						totalAvailable = true;
						break;
					}
				}

				if (totalAvailable)
				{
					bool allFarmAreNotUnlocked = true;

					for (int i = 0; i < farmObjectsWithWheat.Length; i++)
					{
						GameObject item = farmObjectsWithWheat[i];

						if(item.GetComponent<MapItemView>().Item.State == (int)ITEM_STATE.UNLOCKED)
						{
							allFarmAreNotUnlocked = false;
							break;
						}
					}

					if (allFarmAreNotUnlocked)
					{
						for (int i = 0; i < farmObjectsWithWheat.Length; i++)
						{
							GameObject item = farmObjectsWithWheat[i];

							if (item.GetComponent<MapItemView>().Item.State == (int)ITEM_STATE.AVAILABLE)
							{
								toReturn = item;
								break;
							}
						}
					} else
					{
						for (int i = 0; i < farmObjectsWithWheat.Length; i++)
						{
							GameObject item = farmObjectsWithWheat[i];

							if (item.GetComponent<MapItemView>().Item.State == (int)ITEM_STATE.UNLOCKED)
							{
								toReturn = item;
								break;
							}
						}
					}
				} else
				{
					for (int i = 0; i < farmObjectsWithWheat.Length; i++)
					{
						GameObject item = farmObjectsWithWheat[i];

						if (item.GetComponent<MapItemView>().Item.State == (int)ITEM_STATE.PLAYING)
						{
							toReturn = item;
							break;
						}
					}
				}


				if(toReturn != null)
				{
					objHero = toReturn;
				} else
				{
					objHero = GameObject.FindGameObjectWithTag(currentHelp.actionObjectTag);
				}
			} else
				objHero = GameObject.FindGameObjectWithTag (currentHelp.actionObjectTag);

			currentHelpObject = objHero;

			UIManager.ShowPage (UI_PAGES_ID.SAM_POPUP);
			Singleton<SamPopupHandler> .Instance.setData (getMessege(FTUE_INDEX), currentHelp.emotionType);

			// There is no case for action NONE here, so such steps show only the popup page.
			switch (currentHelp.action) {
			case ACTION_TO_DO.CLICK_ON_OBJECT:

				Hand.SetActive (true);

				Vector3 pos1 = Vector3.zero;

					pos1 = objHero.transform.position;

					if (currentHelp.actionObjectTag.Equals (SupermallConstants.TAG_Farm)) {
						pos1.y = pos1.y + 0.4f;
					} else if (currentHelp.actionObjectTag.Equals (SupermallConstants.TAG_AppleTree)) {
						pos1.y = pos1.y + 1.3f;
					} else {
						pos1.y = pos1.y + 2;
					}

				transform.position = CameraController.mainCamera.WorldToScreenPoint (pos1);


				if (SupermallConstants.TAG_SuperMarket.Equals (objHero.tag) && ftueIndex != 1) {
					Hand.transform.position = UIManager.Instance.getplayButtonpostion ();
				} else {
					Hand.transform.position = pos1;
				}
				break;
			case ACTION_TO_DO.DRAG:

				dragObject.SetActive (true);

				GameObject src1 = GameObject.FindGameObjectWithTag (currentHelp.srcActionTagForDrag);
				Animator animator2 = src1.transform.parent.GetComponent<Animator> ();
				try
				{
					if (animator2 != null) {
						animator2.SetInteger (SupermallConstants.State, 2);
					}
				}catch (System.Exception e) {
					Debug.Log(e.Message);
				}
				Sprite s = src1.GetComponent<Image> ().sprite;

				dragObject.GetComponent<DragEffect> ().setData (src1, objHero.transform.position, s);
				break;
			case ACTION_TO_DO.CREATE_FACTORY:

				MapEngine.Instance.factoryBtnHandObject.SetActive (true);
				MapEngine.Instance.dummyFactoryBtnObject.SetActive (true);

				break;
			}
			break;
		// Type NONE has no character: the target gets a floating hint, and this is the only type
		// that supports GO_TO_DEST.
		case CONVERSATION_TYPE.NONE:

			if (currentHelp.actionObjectTag.Equals(SupermallConstants.TAG_Farm))
			{
				MapItemView[] itemViews = MapEngine.Instance.getItemsOfType(1).Values.ToArray();

				GameObject[] farmObjectsWithWheat = new GameObject[itemViews.Length];

				for (int i = 0; i < itemViews.Length; i++)
				{
					farmObjectsWithWheat[i] = itemViews[i].gameObject;
				}

				GameObject toReturn = null;

				bool totalAvailable = false;

				for (int i = 0; i < farmObjectsWithWheat.Length; i++)
				{
					GameObject item = farmObjectsWithWheat[i];

					if(item.GetComponent<MapItemView>().Item.State == (int)ITEM_STATE.AVAILABLE)
					{
						totalAvailable = true;
						break;
					}
				}

				if (totalAvailable)
				{
					bool allFarmAreNotUnlocked = true;

					for (int i = 0; i < farmObjectsWithWheat.Length; i++)
					{
						GameObject item = farmObjectsWithWheat[i];

						if(item.GetComponent<MapItemView>().Item.State == (int)ITEM_STATE.UNLOCKED)
						{
							allFarmAreNotUnlocked = false;
							break;
						}
					}

					if (allFarmAreNotUnlocked)
					{
						for (int i = 0; i < farmObjectsWithWheat.Length; i++)
						{
							GameObject item = farmObjectsWithWheat[i];

							if (item.GetComponent<MapItemView>().Item.State == (int)ITEM_STATE.AVAILABLE)
							{
								toReturn = item;
								break;
							}
						}
					} else
					{
						for (int i = 0; i < farmObjectsWithWheat.Length; i++)
						{
							GameObject item = farmObjectsWithWheat[i];

							if (item.GetComponent<MapItemView>().Item.State == (int)ITEM_STATE.UNLOCKED)
							{
								toReturn = item;
								break;
							}
						}
					}
				} else
				{
					for (int i = 0; i < farmObjectsWithWheat.Length; i++)
					{
						GameObject item = farmObjectsWithWheat[i];

						if (item.GetComponent<MapItemView>().Item.State == (int)ITEM_STATE.PLAYING)
						{
							toReturn = item;
							break;
						}
					}
				}


				if(toReturn != null)
				{
					objHero = toReturn;
				} else
				{
					objHero = GameObject.FindGameObjectWithTag(currentHelp.actionObjectTag);
				}

				objHero.GetComponent<MapItemView>().highlighTheObject(true);
			}
			else
				objHero = GameObject.FindGameObjectWithTag (currentHelp.actionObjectTag);

			currentHelpObject = objHero;

			switch (currentHelp.action) {
			case ACTION_TO_DO.CLICK_ON_OBJECT:
				
				Hand.SetActive (true);

				Vector3 pos1 = Vector3.zero;

					pos1 = objHero.transform.position;
				// add is the hint offset passed on below. With the +2 in ShowHintText, the hint
				// sits 3 units above a farm, 3.6 above an apple tree and 4 above anything else.
				float add = 0;

					if (currentHelp.actionObjectTag.Equals (SupermallConstants.TAG_Farm)) {
						pos1.y = pos1.y + 0.4f;
					add = 1;
				} else if (currentHelp.actionObjectTag.Equals (SupermallConstants.TAG_AppleTree)) {
						pos1.y = pos1.y + 1.3f;
					add = 1.6f;
					} else {
						pos1.y = pos1.y + 2;
					add = 2;
				}

				transform.position = CameraController.mainCamera.WorldToScreenPoint (pos1);

				if (SupermallConstants.TAG_SuperMarket.Equals (objHero.tag) && ftueIndex != 1) {
					Hand.transform.position = UIManager.Instance.getplayButtonpostion ();
				} else {
					Hand.transform.position = pos1;
				}

				// Steps whose message is empty in getMessege show no hint at all.
				if (getMessege (FTUE_INDEX) != null && !getMessege (FTUE_INDEX).Equals (string.Empty)) {
					// On step 19 the farm-feed panel is used instead, and it hides the hand that
					// was just turned on.
					if (FTUE_INDEX == 19) {
					ShowFarmFeedHintText(objHero.transform, getMessege(FTUE_INDEX), add);
					} else {
					ShowHintText(objHero.transform, getMessege(FTUE_INDEX), add);
					}
				}

				break;

			// Only pans the camera to the target. A market target also has its deal count set to
			// 0.
			case ACTION_TO_DO.GO_TO_DEST:
				CameraController.moveCameraToDest (objHero, true);
				if (objHero.CompareTag(SupermallConstants.TAG_Market))
				{
					objHero.GetComponent<MapItemView>().setMarketDealCount(0);
				}
				break;
			case ACTION_TO_DO.DRAG:

				dragObject.SetActive (true);
				GameObject dragObj = GameObject.FindGameObjectWithTag (currentHelp.srcActionTagForDrag);
				Sprite s = dragObj.GetComponent<Image> ().sprite;

				Animator anim3 =  dragObj.transform.parent.GetComponent<Animator> ();

				try
				{
					if (anim3 != null) {
						anim3.SetInteger (SupermallConstants.State, 2);
					}
				}catch (System.Exception e) {
					Debug.Log(e.Message);
				}

				// Apple-tree and farm steps give the drag demo every object with the target tag as
				// a destination, instead of only the chosen object.
				if (currentHelp.actionObjectTag.Equals (SupermallConstants.TAG_AppleTree))
				{
					List<Vector3> destList = new List<Vector3>();
					GameObject[] destobjs = GameObject.FindGameObjectsWithTag(currentHelp.actionObjectTag);

					for (int i = 0; i < destobjs.Length; i++)
					{
						// Subtracting (0, -1, 0) raises each destination: a tree at y = 3 becomes
						// a target at y = 4. Farms below are raised by 0.5 in the same way.
						destList.Add(destobjs[i].transform.position - new Vector3(0, -1f, 0));
					}

					dragObject.GetComponent<DragEffect> ().setData (dragObj, destList, s);
				}
				else if (currentHelp.actionObjectTag.Equals (SupermallConstants.TAG_Farm)) {
					List<Vector3> destList = new List<Vector3>();
					GameObject[] destobjs = GameObject.FindGameObjectsWithTag(currentHelp.actionObjectTag);

					for (int i = 0; i < destobjs.Length; i++)
					{
						destList.Add(destobjs[i].transform.position - new Vector3(0, -0.5f, 0));
					}

					dragObject.GetComponent<DragEffect> ().setData (dragObj, destList, s);
				}
				else
					dragObject.GetComponent<DragEffect> ().setData (dragObj,  objHero.transform.position + new Vector3(0,1.5f,0.5f), s);


				if (getMessege (FTUE_INDEX) != null && !getMessege (FTUE_INDEX).Equals (string.Empty)) {
					if (currentHelp.actionObjectTag.Equals (SupermallConstants.TAG_AppleTree)) {
						// An add of -3 gives -3 + 2 = -1 in ShowHintText, so for apple trees the
						// hint sits one unit below the tree.
						ShowHintText (objHero.transform, getMessege (FTUE_INDEX), -3f);
					} else if (FTUE_INDEX == 19) {
						ShowFarmFeedHintText(objHero.transform, getMessege(FTUE_INDEX), 0f);
					} else {
						ShowHintText (objHero.transform, getMessege (FTUE_INDEX), 0f);
					}
				}
				break;
			case ACTION_TO_DO.CREATE_FACTORY:

				MapEngine.Instance.factoryBtnHandObject.SetActive (true);
				MapEngine.Instance.dummyFactoryBtnObject.SetActive (true);

				break;
			}


			break;
		}

	}

	public void moveCameraToGameObject(GameObject gameObject)
	{
		CameraController.moveCameraToDest (gameObject, true);
	}

	/// <summary>
	/// Sets REPAIR from progress. If the market is not repaired, REPAIR is 0. During the tutorial,
	/// step 31 gives 3, step 33 gives 4, steps after 33 give 4, and every other step gives 2. After
	/// the tutorial, superMallIndex 0 gives 4 on the first load or 6 otherwise, and 1 gives 5. Any
	/// other index leaves REPAIR unchanged. supportEffect is not read.
	/// </summary>
	public void changeSupermarketrBg(bool supportEffect = false)
	{
		if (SuperMarket != null) 
		{
			if(isSuperMarketRepaired)
			{
				if (!FtueManager.Instance.isHelpComplete ())
				{
					if (FtueManager.Instance.FTUE_INDEX == 31) {
						supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 3);
					} else if (FtueManager.Instance.FTUE_INDEX == 33)
					{
						supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 4);
					} else if (FtueManager.Instance.FTUE_INDEX > 33) {
						// Writes 4 only when the value differs, so an animator already at 4 is
						// left as it is.
						if (supermarketAnimator.GetInteger (SupermallConstants.REPAIR) != 4) {
							supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 4);
						}
					} else {
						supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 2);
					}
				} else {
					if (superMallIndex == 0) {
						if (isLoadingForTheFirstTime) {
							supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 4);
						} else {
							supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 6);
						}
						} else 
					if (superMallIndex == 1)
					{
						supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 5);
					}
                }
            }
			else
			{
				supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 0);
			}
		} else 
		{
			// When no supermarket is cached yet, it is looked up by tag first, and the same
			// mapping is then applied. Without that object, the lookup throws.
			SuperMarket = GameObject.FindGameObjectWithTag (SupermallConstants.TAG_SuperMarket);
			supermarketAnimator = SuperMarket.transform.GetChild(0).GetComponent<Animator> ();
			if(isSuperMarketRepaired)
			{
				if (!FtueManager.Instance.isHelpComplete ())
				{
					if (FtueManager.Instance.FTUE_INDEX == 31) {
						supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 3);
					} else if (FtueManager.Instance.FTUE_INDEX == 33)
					{
						supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 4);
					} else if (FtueManager.Instance.FTUE_INDEX > 33) {
						if (supermarketAnimator.GetInteger (SupermallConstants.REPAIR) != 4) {
							supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 4);
						}
					} else {
						supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 2);
					}
				} else {
					if (superMallIndex == 0) {
						if (isLoadingForTheFirstTime) {
							supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 4);
						} else {
							supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 6);
						}
					} else if (superMallIndex == 1)
					{
						supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 5);
					}
				}
			}
			else
			{
				supermarketAnimator.SetInteger (SupermallConstants.REPAIR, 0);
			}
		}


	}
	/// <summary>
	/// Saved under the dHlp key.
	/// </summary>
	bool dirtHelp = false;

	public bool Is_DirtHelpShown
	{
		get { return dirtHelp; }
		set { dirtHelp = value; }
    }

    /// <summary>
    /// Removes this instance from the static event so that callHelpActionDone does not call a
    /// destroyed object.
    /// </summary>
    private void OnDestroy()
    {
		helpActionDone -= helpAction;
	}

	/// <summary>
	/// Maps a step index to its localized text. Every other index returns string.Empty, which the
	/// NONE branch treats as "show no hint".
	/// </summary>
	public static string getMessege(int index)
	{
		switch (index) {
		case 1: return SupermallConstants.This_market_needs_little_renovation;
		case 2: return SupermallConstants.It_just_looks_great_as_it_used_to_be;
		case 4: return SupermallConstants.Hello_welcome_to_the_village_Its_nice_to_see_this_market_back_in_action;
		case 5: return SupermallConstants.I_am_Sam_The_dealer_Who_gets_you_everything;
		case 6: return SupermallConstants.Tap_on_market_to_buy_supplies_you_need;
		case 8: return SupermallConstants.I_am_really_excited_to_sell_Lets_start_my_first_day_at_Market;
		case 10: return SupermallConstants.How_about_buying_our_own_Cowshed_to_produce_milk;
		case 11: return SupermallConstants.Tap_on_cowshed_and_drag_the_wheat_over_the_cows_to_feed_them;
		case 13: return SupermallConstants.Tap_on_cowshed;
		case 15: return SupermallConstants.Tap_on_CowShed_and_Drag_backet_to_collect_Milk;
		case 17: return SupermallConstants.I_will_need_more_wheat_to_feed_my_cows;
		case 19: return SupermallConstants.Tap_an_empty_field_and_drag_wheat_to_plant_the_seed;
		case 23: return SupermallConstants.Tap_a_wheat_field_and_pick_up_sickle_then_drag_it_accros_wheat_harvest;
		case 26: return SupermallConstants.Feed_the_Cows;
		case 29: return SupermallConstants.Always_collect_the_apples_from_backyard_for_free;
		case 30: return SupermallConstants.Drag_Basket_to_collect_Apples;
		case 32: return SupermallConstants.What_should_I_name_the_Market;
		case 33: return SupermallConstants.Lets_Sell_these_organic_apples_and_milk_for_higher_profit;
		default: return string.Empty;
		}
	}
}

/*
 * Spawns and tracks customer characters, plus the truck and cart transports, on the map. Start
 * sets up three things: a coroutine that refreshes maxCustomers, a coroutine that waits for
 * loading, rebuilds saved customers and transports from DemandGenerationDetails and then tops up
 * customers every few seconds, and a repeating handler that picks which waiting customer shows its
 * product UI. Each spawn path registers details with DemandGenerationDetails, instantiates a
 * prefab under this transform, adds it to listofMapCustomers and then calls CustomStart.
 * listofMapCustomers is the shared state that the query helpers read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapDemandGenerationUnit : MonoBehaviour {
	public const float waitingTimeForCustomer = 3.0f;
	/// <summary>
	/// Pause between top-up attempts in the generation loop of startMapCustomerGeerationUnit.
	/// </summary>
	public const float CustomerGenerationDelay = 5f;
	/// <summary>
	/// Interval at which maxCustomers is recomputed.
	/// </summary>
	public const float CustomerGenerationDelayLong = 300f;
	public const int maxCustomerForCurrentXp = 6;
	public const int maxAvailbaleDemandsToBeGenerated = 1;
	public const int maxMultipleDemandsPerReciept = 4;
	/// <summary>
	/// Spawned customers on the map. Every spawn path appends here, and removeCustomer takes
	/// entries out.
	/// </summary>
	public List<MapCustomer> listofMapCustomers = new List<MapCustomer>();
	/// <summary>
	/// Spawn position used only for the first-time help customer.
	/// </summary>
	public Transform firstCustomerStartPotion;
	public static bool firstCustomerPopupShown;
	/// <summary>
	/// Set true when the help customer is spawned. Nothing in this class resets it.
	/// </summary>
	public static bool isMapDemandHelpActive;
	public static bool isMikeHelpActive;

	void Awake(){
		
		// Assigned in Awake so that Instance is available before any Start runs.
		instance = this;
	}

	public GameObject cartObj;
	public GameObject truckObj;
	public GameObject grandMaPrefeb;
	public GameObject grandPaPrefeb;
	public GameObject girlPrefeb;
	public GameObject boyPrefeb;
	public GameObject kidPrefeb;
	public GameObject boyNewPrefeb;
	public GameObject girlNewPrefeb;
	public GameObject kidNewPrefeb;
	public MapTransport cart;
	public MapTransport truck;
	static MapDemandGenerationUnit instance = null;

	void Start(){

		// StartCoroutine runs up to the first yield at once, so maxCustomers is already set when
		// the generation coroutine starts.
		StartCoroutine (startMapCustomerGeerationUnitTimerForMaxCustomer());
		StartCoroutine (startMapCustomerGeerationUnit ());
		// Invoked by method name: the first call comes after 10 s and then every 6 s. Renaming the
		// method stops these calls without a compile error.
		InvokeRepeating ("startMApCustomerUIHandler", 10f, 6f);
	}

	public static MapDemandGenerationUnit Instance{
		get{ 
			return instance;
		}
	}

	public void removeCustomer(MapCustomer customerToremove){
		
		// Only unlinks the customer; its GameObject is not destroyed here.
		listofMapCustomers.Remove (customerToremove);
	}

	public void removeAllCustomers(){
		// Destroys every customer object, then empties the list. DemandGenerationDetails is not
		// touched.
		for (int i = 0; i < listofMapCustomers.Count; i++) {
			Destroy (listofMapCustomers [i].gameObject);
		}
		listofMapCustomers.Clear ();
	}

	/// <summary>
	/// Maps a type to its prefab; UNCLE uses grandPaPrefeb, and any type without a case gets the
	/// grandma prefab.
	/// </summary>
	public GameObject generateCustomer(CUSTOMER_TYPE type){
		GameObject obj;
		switch (type) {
			case CUSTOMER_TYPE.GIRL: 
				obj = Instantiate (girlPrefeb);
				break;
			case CUSTOMER_TYPE.GRANDMA: 
				obj = Instantiate (grandMaPrefeb);
				break;
			case CUSTOMER_TYPE.UNCLE: 
				obj = Instantiate (grandPaPrefeb);
				break;
			case CUSTOMER_TYPE.KID:
				obj = Instantiate (kidPrefeb);
				break;
			case CUSTOMER_TYPE.GUY:
				obj = Instantiate (boyPrefeb);
				break;
		case CUSTOMER_TYPE.NEW_GUY:
			obj = Instantiate (boyNewPrefeb);
			break;
		case CUSTOMER_TYPE.NEW_GIRL:
			obj = Instantiate (girlNewPrefeb);
			break;
		case CUSTOMER_TYPE.NEW_KID:
			obj = Instantiate (kidNewPrefeb);
			break;
			default: 
				obj = Instantiate (grandMaPrefeb);
				break;
		}
		return obj;
	}

	/// <summary>
	/// Flipped on every spawn, so consecutive customers alternate walking direction.
	/// </summary>
	bool isReverse;
	int maxCustomers;

	/// <summary>
	/// Walks the unlocked types in order and returns the first type with no unserved customer on
	/// the map. If every type has one, it picks a random unlocked type. Example: unlocked [GRANDMA,
	/// GIRL] with an unserved grandma present gives GIRL. It needs at least one unlocked type.
	/// </summary>
	public CUSTOMER_TYPE getIDToGenerateCustomer(){
		
		CUSTOMER_TYPE custIndex = CUSTOMER_TYPE.GRANDMA;
		List<int> indexs = XP.Instance.getCurrentlyUnlockedCustomers (XP.CurrentXP);
		bool found = false;
		for (int i = 0; i < indexs.Count; i++) {
			custIndex = (CUSTOMER_TYPE) indexs [i];
			if (hasCustomerWithType (custIndex)) {
				found = true;
				break;
			} 
			
		}
		if (!found) {
			custIndex = (CUSTOMER_TYPE)indexs [UnityEngine.Random.Range (0, indexs.Count)];
		}
		return custIndex;
	}

	/// <summary>
	/// Returns true when NO unserved customer of this type is in the list, and false as soon as one
	/// is found.
	/// </summary>
	bool hasCustomerWithType(CUSTOMER_TYPE type) 
	{
		bool hasCustomer = true;
		for (int i = 0; i < listofMapCustomers.Count; i++) {
			if (type == listofMapCustomers [i].MapCustomerDetails.Customer_Type && !listofMapCustomers [i].MapCustomerDetails.Served) {
				hasCustomer = false;
				break;
			}
		}
		return hasCustomer;
	}

	/// <summary>
	/// True if some unserved customer is assigned to pathID.
	/// </summary>
	public bool hasPathCustomerWithPath(PATH_ID pathID)
	{
		bool hasCustomer = false;
		for (int i = 0; i < listofMapCustomers.Count; i++) {
			if (pathID == listofMapCustomers [i].MapCustomerDetails.Path_ID && !listofMapCustomers [i].MapCustomerDetails.Served) {
				hasCustomer = true;
				break;
			}
		}
		return hasCustomer;
	}

	/// <summary>
	/// True if any listed customer of this type holds an order, served or not.
	/// </summary>
	bool hasCustomerWithTypeAndOrder(CUSTOMER_TYPE type) 
	{
		bool hasCustomer = false;
		for (int i = 0; i < listofMapCustomers.Count; i++) {
			if (type == listofMapCustomers[i].MapCustomerDetails.Customer_Type && listofMapCustomers[i].MapCustomerDetails.Order != null ) {
				hasCustomer = true;
				break;
			}
		}
		return hasCustomer;
	}

	/// <summary>
	/// Spawns one customer and returns whether it did. The help branch always uses path 4 and a
	/// grandma in GO_FOR_ORDER, placed at firstCustomerStartPotion and flagged as the first
	/// customer, then moves the camera to the path's buy node. The normal branch picks type, path
	/// and state from the demand and the loading status.
	/// </summary>
	public bool generateCustomer(ActualDemand demand = null, bool firstTimeHelp = false){
		
		if (firstTimeHelp) {
			PATH_ID pathID = PATH_ID.CUSTOMER_PATH_4;
			if (pathID != PATH_ID.PATH_NONE) {
				
				isMapDemandHelpActive = true;
				CUSTOMER_TYPE index = CUSTOMER_TYPE.GRANDMA;
				bool shouldReverse = isReverse;
				isReverse = !isReverse;
				Graphs pathtofollow = PathManager.Instance.GetPathForPathID(pathID);

				// The help customer's node id is the path's thinkingbuyNOdeDivider rather than its
				// entry node.
				Node startNode = pathtofollow.getNodeWithID(pathtofollow.thinkingbuyNOdeDivider);
				Order order = null;
				if (demand != null) {
					// Only the first order of the demand is given to the customer.
					order = demand.order [0];
				} 

				MapCustomerDetails newDetail = DemandGenerationDetails.getInstance ().addNewCustomer (MAP_CUSTOMER_STATE.GO_FOR_ORDER, pathID, shouldReverse, startNode.Id, order, index);
				newDetail.IsFirstCustomer = true;
				if (demand != null) {
					// Writes the new customer id back so the demand stays linked to its customer.
					demand.customerID = newDetail.CustomerId;
				}
				newDetail.CurrentPosition = firstCustomerStartPotion.position;
				GameObject obj = generateCustomer (newDetail.Customer_Type);
				obj.transform.SetParent (transform);
				listofMapCustomers.Add (obj.GetComponent<MapCustomer> ());
				obj.GetComponent<MapCustomer> ().CustomStart (newDetail, false);




				GameObject buyPotionGameObject = pathtofollow.getNodeWithID (pathtofollow.buyNode).gameObject;
				CameraController.moveCameraToDest (buyPotionGameObject);
				return true;

			}
		} else {
			// The cap applies only to spawns without a demand. Because the test is >, a count
			// equal to the cap still passes: with maxCustomers 3 and 3 customers, a fourth is
			// spawned.
			if (demand == null && listofMapCustomers.Count > maxCustomers) {
				return false;
			}
			CUSTOMER_TYPE index = getIDToGenerateCustomer ();
			// In second-customer mode the type is forced to GIRL whatever was chosen above.
			if (DemandGenerationDetails.getInstance ().GenerateSecondCustomer) {
				index = CUSTOMER_TYPE.GIRL;
			}
			PATH_ID pathID = PATH_ID.CUSTOMER_PATH_2;
			if (demand == null) {
				pathID = PathManager.Instance.getPathIndexForCustomer (index);
			} else {
				pathID = PathManager.Instance.getPathIndexForCustomerDemand (index);
			}
			// PATH_NONE means no path is free for this type; nothing is registered and false is
			// returned.
			if (pathID != PATH_ID.PATH_NONE) {
				bool shouldReverse = isReverse;
				isReverse = !isReverse;
				Graphs pathtofollow = PathManager.Instance.GetPathForPathID (pathID);
				Node startNode = pathtofollow.getNodeWithID (pathtofollow.getEnterNode (shouldReverse));
				Order order = null;
				if (demand != null) {
					order = demand.order [0];
				}
				MapCustomerDetails newDetail;
				// True while the loading screen is shown or loading has not completed.
				bool state = false;
				if (CameraController.Instance.loadingGame.activeSelf == true 
					|| LoadingGame.loadingComplete == false) {
					state = true;
				}

				// During loading, a customer with a demand starts at the buy node in
				// WAITING_FOR_ORDER instead of walking in from the entry node.
				if (state && demand != null) {
					startNode = pathtofollow.getNodeWithID(pathtofollow.buyNode);
				}
				// Customers without a demand start in GO_FOR_THINKING with no order.
				if (demand == null) {
					newDetail = DemandGenerationDetails.getInstance ().addNewCustomer (MAP_CUSTOMER_STATE.GO_FOR_THINKING, pathID, shouldReverse, startNode.Id, order, index);
				} else {
					if (state) {
						newDetail = DemandGenerationDetails.getInstance ().addNewCustomer (MAP_CUSTOMER_STATE.WAITING_FOR_ORDER, pathID, shouldReverse, startNode.Id, order, index);
					} else {
						newDetail = DemandGenerationDetails.getInstance ().addNewCustomer (MAP_CUSTOMER_STATE.GO_FOR_ORDER, pathID, shouldReverse, startNode.Id, order, index);
					}
				}
				if (demand != null) {
					demand.customerID = newDetail.CustomerId;
				}
				newDetail.CurrentPosition = startNode.transform.position;

				GameObject obj = generateCustomer (newDetail.Customer_Type);
				obj.transform.SetParent (transform);
				// Added to the list before CustomStart, so list queries made during start-up
				// already see it.
				listofMapCustomers.Add (obj.GetComponent<MapCustomer> ());
				obj.GetComponent<MapCustomer> ().CustomStart (newDetail, false);
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// Sets maxCustomers to the unlocked customer count capped at 5, for example 3 unlocked gives 3
	/// and 8 gives 5. Newly unlocked types raise the cap only at the next 300 s tick.
	/// </summary>
	IEnumerator startMapCustomerGeerationUnitTimerForMaxCustomer(){
		while (true) {
			List<int> unlockedCustomers = XP.Instance.getCurrentlyUnlockedCustomers (XP.CurrentXP);
			maxCustomers = Mathf.Min (5, unlockedCustomers.Count);
			yield return new WaitForSeconds (CustomerGenerationDelayLong);
		}
	}


	/// <summary>
	/// True if some other unserved customer shares the candidate's path.
	/// </summary>
	bool hasOtherPathCustomerWithPath(MapCustomer candidate)
	{
		for (int i = 0; i < listofMapCustomers.Count; i++) {
			if (listofMapCustomers [i] != candidate
			    && candidate.MapCustomerDetails.Path_ID == listofMapCustomers [i].MapCustomerDetails.Path_ID
			    && !listofMapCustomers [i].MapCustomerDetails.Served) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first listed customer without an order that may receive one, or null. In
	/// second-customer mode any non-grandma qualifies. Otherwise an unserved customer of its type
	/// must exist and no other unserved customer may share its path.
	/// </summary>
	public MapCustomer getMapCustomerForOrder(){

		for (int i = 0; i < listofMapCustomers.Count; i++) {
			if (DemandGenerationDetails.getInstance ().GenerateSecondCustomer) {
				if (listofMapCustomers [i].MapCustomerDetails.Order == null
				    && listofMapCustomers [i].MapCustomerDetails.Customer_Type != CUSTOMER_TYPE.GRANDMA) {
					return listofMapCustomers [i];
				}
			} else {
				if (listofMapCustomers [i].MapCustomerDetails.Order == null
				    && !hasCustomerWithType (listofMapCustomers [i].MapCustomerDetails.Customer_Type)
				    && !hasOtherPathCustomerWithPath (listofMapCustomers [i])) {
					return listofMapCustomers [i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Collects the customers currently in WAITING_FOR_ORDER.
	/// </summary>
	List<MapCustomer> getListOFCustomersWaiting(){

		List<MapCustomer> listOfCustomersOnWat = new List<MapCustomer> ();
		for (int i = 0; i < listofMapCustomers.Count; i++) {
			MapCustomer cust = listofMapCustomers [i];
			if (cust.MapCustomerDetails.CustomerState == MAP_CUSTOMER_STATE.WAITING_FOR_ORDER) {
                listOfCustomersOnWat.Add (cust);
			}
		}
		return listOfCustomersOnWat;
	}

	public void DisableHandWaving(){
		for (int i = 0; i < listofMapCustomers.Count; i++) {
			MapCustomer cust = listofMapCustomers [i];
			cust.disableProductUI (true);
		}
	}
	/// <summary>
	/// Hides every product UI, then shows it on one random waiting customer. The integer
	/// Random.Range excludes its maximum, so 3 waiting customers give an index of 0 to 2.
	/// </summary>
	void startMApCustomerUIHandler(){

		for (int i = 0; i < listofMapCustomers.Count; i++) {
			MapCustomer cust = listofMapCustomers [i];
			cust.disableProductUI (true);
		}
		List<MapCustomer> listOfCustomersOnWat = getListOFCustomersWaiting ();
		if (listOfCustomersOnWat.Count > 0) {
			int waitingCustomers = UnityEngine.Random.Range (0, listOfCustomersOnWat.Count);
			if (waitingCustomers >= listOfCustomersOnWat.Count) {
				waitingCustomers = listOfCustomersOnWat.Count - 1;
			}
			if (waitingCustomers < listOfCustomersOnWat.Count) {
                listOfCustomersOnWat [waitingCustomers].enableProductUi ();
			}
		}
	}

	IEnumerator startMapCustomerGeerationUnit(){
		// Polls every frame until loading reaches 50 percent.
		while (LoadingGame.Instance.Percent < 50) {
			yield return null;
		}
		// Re-creates saved customers with CustomStart(detail, true). A detail is skipped when the
		// list already holds a customer of that type with an order.
		for (int i = 0; i < DemandGenerationDetails.getInstance().customers.Count; i++) {
			MapCustomerDetails detail = DemandGenerationDetails.getInstance().customers[i];
			if (!hasCustomerWithTypeAndOrder (detail.Customer_Type)) {
				GameObject obj = generateCustomer (detail.Customer_Type);
				obj.transform.SetParent (this.transform);
				listofMapCustomers.Add (obj.GetComponent<MapCustomer> ());
				obj.GetComponent<MapCustomer> ().CustomStart (detail, true);
			}
		}
		// Without saved truck details, new ones are made at the truck's buy node on TRUCK_PATH and
		// positioned there. Otherwise the saved details are reused with their stored position.
		if (DemandGenerationDetails.getInstance ().truck == null) {

			Graphs pathtofollowFortruck = PathManager.Instance.GetPathForPathID (PATH_ID.TRUCK_PATH);

			Node startNodeFortruck = pathtofollowFortruck.getNodeWithID (pathtofollowFortruck.getBuyNodeForTransport (TRANSPOPRT_TYPE.TRUCK));
			DemandGenerationDetails.getInstance().truck = new MapTransportDetails (TRANSPOPRT_STATE.WAITING_FOR_ORDER,
				PATH_ID.TRUCK_PATH,
				startNodeFortruck.id,
				TRANSPOPRT_TYPE.TRUCK, false);
			GameObject obj = Instantiate (truckObj);
			obj.transform.SetParent (this.transform);
			obj.transform.localScale = Vector3.one;
			truck = obj.GetComponent<MapTransport> ();
			DemandGenerationDetails.getInstance().truck.CurrentPosition = startNodeFortruck.transform.position;
			obj.GetComponent<MapTransport>().CustomStart(DemandGenerationDetails.getInstance().truck);
		} else {
			
			GameObject obj = Instantiate (truckObj);
			obj.transform.SetParent (this.transform);
			obj.transform.localScale = Vector3.one;
			truck = obj.GetComponent<MapTransport> ();
			obj.GetComponent<MapTransport>().CustomStart(DemandGenerationDetails.getInstance().truck);
		}

		// The cart follows the same steps and also uses TRUCK_PATH, starting at the cart's buy
		// node.
		if (DemandGenerationDetails.getInstance ().cart == null) {
			Graphs pathtofollowFortruck = PathManager.Instance.GetPathForPathID (PATH_ID.TRUCK_PATH);
			Node startNodeFortruck = pathtofollowFortruck.getNodeWithID (pathtofollowFortruck.getBuyNodeForTransport (TRANSPOPRT_TYPE.CART));
			DemandGenerationDetails.getInstance().cart = new MapTransportDetails (TRANSPOPRT_STATE.WAITING_FOR_ORDER,
				PATH_ID.TRUCK_PATH,
				startNodeFortruck.id,
				TRANSPOPRT_TYPE.CART, true);
			GameObject obj = Instantiate (cartObj);
			obj.transform.SetParent (this.transform);
			obj.transform.localScale = Vector3.one;
			cart = obj.GetComponent<MapTransport> ();
			DemandGenerationDetails.getInstance().cart.CurrentPosition = startNodeFortruck.transform.position;
			obj.GetComponent<MapTransport>().CustomStart(DemandGenerationDetails.getInstance().cart);
		} else {
			GameObject obj = Instantiate (cartObj);
			obj.transform.SetParent (this.transform);
			obj.transform.localScale = Vector3.one;
			cart = obj.GetComponent<MapTransport> ();
			obj.GetComponent<MapTransport>().CustomStart(DemandGenerationDetails.getInstance().cart);
		}

		while (true) {
			// Compares the saved customer count in DemandGenerationDetails, not
			// listofMapCustomers, with maxCustomers. At most one spawn is tried every 5 s, and
			// generateCustomer can still refuse it.
			if (DemandGenerationDetails.getInstance().customers.Count < maxCustomers) {
				generateCustomer ();
			}
			yield return new WaitForSeconds (CustomerGenerationDelay);
		}
	}
		
}

/*
 * Schedules and builds customer demands for one receipt slot, driven by a Job registered with
 * JobController. When the job finishes on the map scene, jobCompleted either builds a missing
 * demand through handleAvalbleSystem or handleNotAvalbleSystem, spawns the customer for a pending
 * single demand, or schedules the next job. Products come from the consumable and organic lists in
 * Inventory and DemandGenerationDetails, and quantities are drawn at random. Finished demands are
 * handed to DemandGenerationDetails. A receipt loaded from JSON needs one of the
 * OnAfterDeserialize overloads to reattach and re-register its job.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System;

[System.Serializable]
public  class DemandReciept : JobCallbacks{
	
	private DemandRecieptID demandId;
	private DemandRecieptType type;
	/// <summary>
	/// Set to DEMAND_COMPLETED when jobCompleted runs on the map scene, and set back to
	/// DEMAND_IS_WORKING when the next job is scheduled.
	/// </summary>
	private DEMAND_STATE state;
	/// <summary>
	/// The pending timer, registered with JobController, with its Callback set to this receipt.
	/// </summary>
	private Job job;
	List<int> alreadyGeneratedOrderForItems=new List<int>();

	
	/// <summary>
	/// Leaves every field at its default and schedules no job. set_DemandRecieptJsonObject uses it
	/// and then fills the fields.
	/// </summary>
	public DemandReciept (){
	}
	
	
	/// <summary>
	/// A not-initiated receipt gets a job for the full receipt time from DemandGenerationDetails,
	/// and a completed one gets a zero-length job; both are marked working. A receipt passed in as
	/// already working gets no job here.
	/// </summary>
	public DemandReciept(DemandRecieptID _demandId,DemandRecieptType _type,DEMAND_STATE _state) 
	{
		demandId=_demandId;
		type=_type;
		state=_state;
		if(state==DEMAND_STATE.DEMAND_NOT_INITIATED){
			state= DEMAND_STATE.DEMAND_IS_WORKING;
			job=new Job(Util.getCurrentMillis(true),DemandGenerationDetails.getTimeForDemandReciept(demandId,_type),this);
			JobController.getInstance().addJob(job);
		}
		if(state==DEMAND_STATE.DEMAND_COMPLETED){
			state= DEMAND_STATE.DEMAND_IS_WORKING;
			job=new Job(Util.getCurrentMillis(true),0,this);
			JobController.getInstance().addJob(job);
		}
	}

	public DemandRecieptID DemandRecieptID {
		get { return demandId; }
	}

	public Job Job {
		get {
			return job;
		}
		set {
			job = value;
		}
	}

	public DemandRecieptType Type {
		get {
			return type;
		}
	}

	public void OnBeforeSerialize(){}


	/// <summary>
	/// Restores the timer after loading. Remaining time is the required time minus the elapsed
	/// time. For example, 60000 required, started at 1000 and now at 70000 gives 60000 - 69000 =
	/// -9000, so the job has expired. An expired job is replaced by a new one, while a running job
	/// only gets its callback reattached and is added back to JobController.
	/// </summary>
	public void OnAfterDeserialize(int random)
	{
		if (job != null) {
			long timeRemeaningToCompletejob = job.TimeRequredToCompleteJob - (Util.getCurrentMillis (true) - job.InitiatedTime);

			if (timeRemeaningToCompletejob <= 0) {
				
				// The draw is compared with the receipt id's integer value. At or above it, the
				// new job has zero length; below it, the full receipt time starts over, so higher
				// ids need a higher draw to skip the wait.
				if (random >= (int)this.DemandRecieptID ) {				
					job = new Job (Util.getCurrentMillis (true), 0, this);
					JobController.getInstance ().addJob (job);
				} else {
					
					job = new Job (Util.getCurrentMillis (true), DemandGenerationDetails.getTimeForDemandReciept (demandId, type), this);
					JobController.getInstance ().addJob (job);
				}
			} else {
				job.Callback = this;
				JobController.getInstance().addJob(job);
			}
		}
	}
	
	/// <summary>
	/// Same restore without a random draw: an expired job is always replaced by a zero-length job,
	/// and a running one is reattached and re-added.
	/// </summary>
	public void OnAfterDeserialize()
	{
		if (job != null) {
			long timeRemeaningToCompletejob = job.TimeRequredToCompleteJob - (Util.getCurrentMillis (true) - job.InitiatedTime);
			
			if (timeRemeaningToCompletejob <= 0) {
				
				job = new Job (Util.getCurrentMillis (true), 0, this);
				JobController.getInstance ().addJob (job);
			} else {
				job.Callback = this;
                JobController.getInstance().addJob(job);
			}
		}
	}

	/// <summary>
	/// Builds one demand without needing stock on hand, taking quantities mainly from
	/// getOrderCountForTime. Single-demand receipts produce one order and go to
	/// addSinlgeActualDemand. Every other type produces up to three orders and goes to
	/// addMultipleActualDemand.
	/// </summary>
	public void handleNotAvalbleSystem()
	{
		if (type == DemandRecieptType.SINGLE_DEMAND) {
			DemandRecieptTimerID newTime;
			// This timer id sets both the time used for the order counts and the timerID stored in
			// the demand, unless it is switched to DEMAND_6 further down.
			newTime = DemandGenerationDetails.getInstance().getDemandID(type);
			
			List<ProductInfo> productsAvailableToSale = new List<ProductInfo> ();
			
			// Candidates are consumables, deduplicated by id, skipping any product that already
			// has an actual demand, so a product with a pending demand is not offered again here.
			for (int i=0; i<DemandGenerationDetails.getInstance().TempConsumableList.Count; i++) {
				ProductInfo info = Inventory.getProduct(DemandGenerationDetails.getInstance().TempConsumableList[i]);				
				if(!DoesListContainProduct(productsAvailableToSale,info.Id) && !DemandGenerationDetails.getInstance().hasActualDemandForProdcutID(info.Id) )
				{
					productsAvailableToSale.Add(info);
				}
				
			}
			for(int i = 0; i < productsAvailableToSale.Count; i++)
			{
				LoggerController.getInstance().logDebugMessage("DemandReciept","PRODUCT NAME IS :"+productsAvailableToSale[i].Name);
			}
			
			
			
			if (productsAvailableToSale.Count > 0) {
				ActualDemand tempActualDemand = new ActualDemand ();
				tempActualDemand.id = demandId;
				tempActualDemand.type = type;
				tempActualDemand.timerID = newTime;
				
				long timeForDemand = DemandGenerationDetails.getTimeForDemandNotAvaibleSystem (newTime, type);
				// Random.Range with ints excludes its upper bound, so this gives an index from 0
				// to Count - 1.
				int selectedProductForThisDemand = UnityEngine.Random.Range (0, productsAvailableToSale.Count);
				
				int orderCount =DemandGenerationDetails.getInstance().getOrderCountForTime (timeForDemand,(PRODUCT_IDS)productsAvailableToSale[selectedProductForThisDemand].Id); 
				int qty = orderCount;
				List< Order > tempOrderList = new List<Order> ();
				Order tempOrder=null;
				// A positive order count is used as it is. Otherwise the product's organic count
				// is added to it and the result is raised to at least 1: organic 3 with order
				// count 0 gives 3, and organic 0 with order count -2 gives 1.
				if (qty > 0) {
					tempOrder = new Order (productsAvailableToSale [selectedProductForThisDemand].Id, qty, false, 0);
				} else {
					qty=productsAvailableToSale [selectedProductForThisDemand].OrganicCount+orderCount;
					if(qty<=0){
						qty=1;
					}
					tempOrder = new Order (productsAvailableToSale [selectedProductForThisDemand].Id, qty, false, 0);
				}
				
				if (tempOrder != null && !doesOrderListCOntainsOrderForThisProdcutID (tempOrderList, tempOrder.ProductID)) {
					tempOrderList.Add (tempOrder);
				}
				// Quantities above 10 are redrawn from 60 percent up to one below the original, so
				// 20 becomes 12 to 19. Smaller ones become 1 up to one below the original, and
				// Random.Range returns 1 when the original is 1.
				for (int i = 0; i < tempOrderList.Count; i++) {
					if (tempOrderList[i].Qty > 10) {
						tempOrderList [i].Qty = UnityEngine.Random.Range (60 * tempOrderList [i].Qty / 100, tempOrderList [i].Qty);
					} else {
						tempOrderList [i].Qty =  UnityEngine.Random.Range (1, tempOrderList [i].Qty);
						
					}
				}
				tempActualDemand.order = tempOrderList;
				
				DemandGenerationDetails.getInstance ().addSinlgeActualDemand (tempActualDemand);
			
			} else {
				
				// Reached with an empty candidate list. The same filter runs once more, and if
				// that still finds nothing, the existing-demand check is dropped so that every
				// consumable qualifies.
				for (int i=0; i<DemandGenerationDetails.getInstance().TempConsumableList.Count; i++) {
					ProductInfo info = Inventory.getProduct(DemandGenerationDetails.getInstance().TempConsumableList[i]);
					if(!DoesListContainProduct(productsAvailableToSale,info.Id) && !DemandGenerationDetails.getInstance().hasActualDemandForProdcutID(info.Id) )
					{
						productsAvailableToSale.Add(info);
					}
					
				}
				
				if (productsAvailableToSale.Count <= 0) {
					for (int i=0; i<DemandGenerationDetails.getInstance().TempConsumableList.Count; i++) {
						ProductInfo info = Inventory.getProduct(DemandGenerationDetails.getInstance().TempConsumableList[i]);
						if(!DoesListContainProduct(productsAvailableToSale,info.Id))
						{
							productsAvailableToSale.Add(info);
						}
						
					}
				}
				
				//we have run out of products
				for(int i = 0; i < productsAvailableToSale.Count; i++)
				{
					LoggerController.getInstance().logDebugMessage("DemandReciept","PRODUCT NAME IS :"+productsAvailableToSale[i].Name);
				}
				
				int percentage = 0;
				int selectedProductIndex = 0;
				List<Order> temporderList = new List<Order> ();
				// Walks the candidates in order until one has a positive order count. The list is
				// recreated on every pass, so it ends holding exactly that one order. After a full
				// pass with no positive count, the timer id switches to DEMAND_6 and the walk
				// restarts at index 0; that timer id is the one stored in the demand.
				do {
					temporderList = new List<Order> ();
					Order tempOrder=null;
					long timeForDemand = DemandGenerationDetails.getTimeForDemandNotAvaibleSystem (newTime, type);
					int orderCount = DemandGenerationDetails.getInstance().getOrderCountForTime (timeForDemand,(PRODUCT_IDS)productsAvailableToSale[selectedProductIndex].Id);
				
				
					// Multiplying by 100 and then dividing by 100 leaves the count unchanged, e.g.
					// 7 * 100 / 100 = 7.
					percentage = orderCount * 100 / 100;
					if (percentage > 0) {
						tempOrder = new Order ( productsAvailableToSale[selectedProductIndex].Id,percentage, false, 0);
					}
				
					if (tempOrder != null && !doesOrderListCOntainsOrderForThisProdcutID (temporderList, tempOrder.ProductID)) {
						temporderList.Add (tempOrder);
					}
					
					selectedProductIndex++;
					
					if (selectedProductIndex >= productsAvailableToSale.Count) {
						newTime = DemandRecieptTimerID.DEMAND_6;
						selectedProductIndex = 0;
					}
					
				} while(percentage == 0);
				
				for (int i = 0; i < temporderList.Count; i++) {
					if (temporderList [i].Qty > 10) {
						temporderList [i].Qty = UnityEngine.Random.Range (60 * temporderList [i].Qty / 100, temporderList [i].Qty);
					} else {
						temporderList [i].Qty = UnityEngine.Random.Range (1, temporderList [i].Qty);
					}
				}
				ActualDemand tempActualDemand = new ActualDemand ();
				tempActualDemand.id = demandId;
				tempActualDemand.timerID = newTime;
				tempActualDemand.type = type;
				tempActualDemand.order = temporderList;
				DemandGenerationDetails.getInstance().addSinlgeActualDemand(tempActualDemand);
				
			}
		} else {
			DemandRecieptTimerID newTime;
			newTime = DemandGenerationDetails.getInstance().getDemandID(type);
			
			List<ProductInfo> productsAvailableToSale = new List<ProductInfo> ();
			bool singleProductGenerationFlag=false;
			// Once the shared counterFor90Prercent is zero or below, this demand is built from
			// organic products and the counter is reset to
			// maxCounterForMaxDemandForPerticlularDemand.
			if(DemandGenerationDetails.getInstance().counterFor90Prercent<=0){
				
				singleProductGenerationFlag=true;
				DemandGenerationDetails.getInstance().counterFor90Prercent=DemandGenerationDetails.maxCounterForMaxDemandForPerticlularDemand;
			}
			List<ProductInfo> tempList=Inventory.Instance.GetOrganicProducts();
			// The organic list is used only when the flag is set and the list is not empty.
			// Otherwise candidates are the deduplicated consumables, this time without excluding
			// products that already have a demand.
			if(singleProductGenerationFlag && tempList.Count>0){
				for(int i=0;i<tempList.Count;i++){
					productsAvailableToSale.Add(tempList[i]);
				}
			
			}else{
				for (int i=0; i<DemandGenerationDetails.getInstance().TempConsumableList.Count; i++) {
					ProductInfo info = Inventory.getProduct(DemandGenerationDetails.getInstance().TempConsumableList[i]);
					if(!DoesListContainProduct(productsAvailableToSale,info.Id))
					{
						productsAvailableToSale.Add(info);
					}
				}
			}
			for(int i = 0; i < productsAvailableToSale.Count; i++)
			{
				LoggerController.getInstance().logDebugMessage("DemandReciept","PRODUCT NAME IS :"+productsAvailableToSale[i].Name);
			}
			
			
			
			
			if (productsAvailableToSale.Count > 0) {
				for (int i=0; i < productsAvailableToSale.Count; i++) {
					LoggerController.getInstance().logDebugMessage("DemandReciept","Single list is: "+productsAvailableToSale[i].Id);
					
				}
				
				// Random.Range(2, 4) with ints gives 2 or 3, which is then capped by the number of
				// candidates.
				int numberOfProductToIncludeForMultipleDemand = UnityEngine.Random.Range (2, 4);
				
				int numberOfOrders = UnityEngine.Mathf.Min (numberOfProductToIncludeForMultipleDemand,productsAvailableToSale.Count);
				
				List<Order> olist = new List<Order> ();
				ActualDemand tempActualDemand = new ActualDemand ();
				for (int i=0; i<numberOfOrders; i++) {
					
					int percentage=0;
					int counter=0;
					long timeForDemand = 0;
					
					// The inner loop redraws until it hits a product not yet in olist, so the
					// taken check after it passes. The quantity is then raised to at least 1, so
					// percentage is never 0 and the outer loop ends after one pass.
					do {
						int selectedProduct=0;
						do{
							selectedProduct = UnityEngine.Random.Range (0, productsAvailableToSale.Count);
						}while(doesOrderListCOntainsOrderForThisProdcutID(olist,productsAvailableToSale[selectedProduct].Id));
						if (!checkWhtherOrderAlreadyTakenForProduct (olist, (PRODUCT_IDS)productsAvailableToSale [selectedProduct].Id)) {
							Order tempOrder=null;
							
							timeForDemand = DemandGenerationDetails.getTimeForDemandNotAvaibleSystem (newTime, type);
							int orderCount = DemandGenerationDetails.getInstance().getOrderCountForTime (timeForDemand, (PRODUCT_IDS)productsAvailableToSale [selectedProduct].Id);
							
							percentage = orderCount;
							// With the organic flag set, the quantity is the organic count times
							// percentForMaxDemandForPerticlularDemand over 100 in integer math; if
							// that percent were 50, an organic count of 7 would give 350 / 100 =
							// 3.
							if(singleProductGenerationFlag){
								percentage=(productsAvailableToSale[selectedProduct].OrganicCount*DemandGenerationDetails.percentForMaxDemandForPerticlularDemand)/100;
							}
							if(percentage<=0){
								percentage=1;
							}
							if (percentage > 0) {
								tempOrder = new Order (productsAvailableToSale [selectedProduct].Id, percentage, false, 0);
							} else {
								counter++;
							}
							
							if (tempOrder != null && !doesOrderListCOntainsOrderForThisProdcutID (olist, tempOrder.ProductID)) {
								olist.Add (tempOrder);
							}
						}
						
						if (counter >= productsAvailableToSale.Count) {
							newTime = DemandRecieptTimerID.DEMAND_6;
							counter = 0;
						}
					} while(percentage == 0);
				}
				
				// If every order has quantity 1 or less, all of them are removed and the orders
				// are drawn again the same way. The scan stops at the first order above 1, and
				// then the list is kept. The redrawn list is not checked again.
				bool avoidAddingMultiPleOrders = true;
				List<Order> orderToRemove = new List<Order> ();
				for (int i = 0; i < olist.Count; i++) {
					if (olist [i].Qty > 1) {
						avoidAddingMultiPleOrders = false;
						break;
					} else {
						orderToRemove.Add (olist [i]);
					}
				}
				
				if (avoidAddingMultiPleOrders) {
					
					olist.RemoveAll ((Order x) => orderToRemove.Contains (x));
				}
				if (avoidAddingMultiPleOrders) {
					olist.Clear ();
					for (int i=0; i<numberOfOrders; i++) {
						
						int percentage=0;
						int counter=0;
						long timeForDemand = 0;
						
						do {
							int selectedProduct=0;
							do{
								selectedProduct = UnityEngine.Random.Range (0, productsAvailableToSale.Count);
							}while(doesOrderListCOntainsOrderForThisProdcutID(olist,productsAvailableToSale[selectedProduct].Id));
							if (!checkWhtherOrderAlreadyTakenForProduct (olist, (PRODUCT_IDS)productsAvailableToSale [selectedProduct].Id)) {
								Order tempOrder=null;
								
								timeForDemand = DemandGenerationDetails.getTimeForDemandNotAvaibleSystem (newTime, type);
								int orderCount = DemandGenerationDetails.getInstance().getOrderCountForTime (timeForDemand, (PRODUCT_IDS)productsAvailableToSale [selectedProduct].Id);
								
								percentage = orderCount;
								if(singleProductGenerationFlag){
									percentage=(productsAvailableToSale[selectedProduct].OrganicCount*DemandGenerationDetails.percentForMaxDemandForPerticlularDemand)/100;
								}
								if(percentage<1){
									percentage=1;
								}
								if (percentage > 0) {
									tempOrder = new Order (productsAvailableToSale [selectedProduct].Id, percentage, false, 0);
								} else {
									counter++;
								}
								
								if (tempOrder != null && !doesOrderListCOntainsOrderForThisProdcutID (olist, tempOrder.ProductID)) {
									olist.Add (tempOrder);
								}
							}
							
							if (counter >= productsAvailableToSale.Count) {
								newTime = DemandRecieptTimerID.DEMAND_6;
								counter = 0;
							}
							
						} while(percentage == 0);
						
					}
					
					
				}
				
				
				// Quantities are randomized as in the single path only when the organic flag is
				// off. With the flag set, the organic-based quantities are kept exactly.
				for (int i = 0; i < olist.Count; i++) {
					if (olist [i].Qty > 10 && !singleProductGenerationFlag) {
						olist [i].Qty = UnityEngine.Random.Range (60 * olist [i].Qty / 100, olist [i].Qty);
					} else if (!singleProductGenerationFlag){
						olist [i].Qty = UnityEngine.Random.Range (1, olist [i].Qty);
					}
				}
				tempActualDemand.id = demandId;
				tempActualDemand.timerID = newTime;
				tempActualDemand.type = type;
				tempActualDemand.order = olist;
				DemandGenerationDetails.getInstance().addMultipleActualDemand(tempActualDemand);
				
			} else {
				
				// Reached when no candidates were found above, and the consumables are added
				// again. If that still finds nothing, numberOfOrders is 0, no orders are drawn,
				// and the demand is added with an empty order list.
				for (int i=0; i<DemandGenerationDetails.getInstance().TempConsumableList.Count; i++) {
					ProductInfo info = Inventory.getProduct(DemandGenerationDetails.getInstance().TempConsumableList[i]);
					if(!DoesListContainProduct(productsAvailableToSale,info.Id))
					{
						productsAvailableToSale.Add(info);
					}
					
				}
				for (int i=0; i < productsAvailableToSale.Count; i++) {
					LoggerController.getInstance().logDebugMessage("DemandReciept","FINAL SINCGLE DEMAND ARRAY HAS: "+productsAvailableToSale[i].Id);
					
				}
				int numberOfProductToIncludeForMultipleDemand = UnityEngine.Random.Range (2, 4);
				
				int numberOfOrders = UnityEngine.Mathf.Min (numberOfProductToIncludeForMultipleDemand,productsAvailableToSale.Count);
				
				List<Order> olist = new List<Order> ();
				ActualDemand tempActualDemand = new ActualDemand ();
				for (int i=0; i<numberOfOrders; i++) {
					
					int percentage=0;
					int counter=0;
					long timeForDemand = 0;
					
					do {
						int selectedProduct=0;
						do{
							selectedProduct = UnityEngine.Random.Range (0, productsAvailableToSale.Count);
						}while(doesOrderListCOntainsOrderForThisProdcutID(olist,productsAvailableToSale[selectedProduct].Id));
						if (!checkWhtherOrderAlreadyTakenForProduct (olist, (PRODUCT_IDS)productsAvailableToSale [selectedProduct].Id)) {
							Order tempOrder=null;
							
							timeForDemand = DemandGenerationDetails.getTimeForDemandNotAvaibleSystem (newTime, type);
							int orderCount = DemandGenerationDetails.getInstance().getOrderCountForTime (timeForDemand, (PRODUCT_IDS)productsAvailableToSale [selectedProduct].Id);
							
							percentage = orderCount;
							if(singleProductGenerationFlag){
								percentage=(productsAvailableToSale[selectedProduct].OrganicCount*DemandGenerationDetails.percentForMaxDemandForPerticlularDemand)/100;
							}
							if(percentage<1){
								percentage=1;
							}
							if (percentage > 0) {
								tempOrder = new Order (productsAvailableToSale [selectedProduct].Id, percentage, false, 0);
							} else {
								counter++;
							}
							
							if (tempOrder != null && !doesOrderListCOntainsOrderForThisProdcutID (olist, tempOrder.ProductID)) {
								olist.Add (tempOrder);
							}
							
						}
						
						if (counter >= productsAvailableToSale.Count) {
							newTime = DemandRecieptTimerID.DEMAND_6;
							counter = 0;
						}
						
					} while(percentage == 0);
					
				}

				// Same quantity-1 check and redraw as in the branch above, with each order logged.
				bool avoidAddingMultiPleOrders = true;
				List<Order> orderToRemove = new List<Order> ();
				for (int i = 0; i < olist.Count; i++) {
					LoggerController.getInstance().logDebugMessage("DemandReciept","SIZE OF orders is "+olist[i].ProductID+" AND QTY IS :"+olist[i].Qty);
					if (olist [i].Qty > 1) {
						avoidAddingMultiPleOrders = false;
						break;
					} else {
						orderToRemove.Add (olist [i]);
					}
				}
				if (avoidAddingMultiPleOrders) {
					olist.RemoveAll ((Order x) => orderToRemove.Contains (x));
				}
				if (avoidAddingMultiPleOrders) {
					olist.Clear ();
					for (int i=0; i<numberOfOrders; i++) {
						
						int percentage=0;
						int counter=0;
						long timeForDemand = 0;
						
						do {
							int selectedProduct=0;
							do{
								selectedProduct = UnityEngine.Random.Range (0, productsAvailableToSale.Count);
							}while(doesOrderListCOntainsOrderForThisProdcutID(olist,productsAvailableToSale[selectedProduct].Id));
							if (!checkWhtherOrderAlreadyTakenForProduct (olist, (PRODUCT_IDS)productsAvailableToSale [selectedProduct].Id)) {
								Order tempOrder=null;
								
								timeForDemand = DemandGenerationDetails.getTimeForDemandNotAvaibleSystem (newTime, type);
								int orderCount = DemandGenerationDetails.getInstance().getOrderCountForTime (timeForDemand, (PRODUCT_IDS)productsAvailableToSale [selectedProduct].Id);
							
								percentage = orderCount;

								if(singleProductGenerationFlag){
									percentage=(productsAvailableToSale[selectedProduct].OrganicCount*DemandGenerationDetails.percentForMaxDemandForPerticlularDemand)/100;
								}
								if(percentage<1){
									percentage=1;
								}
								if (percentage > 0) {
									tempOrder = new Order (productsAvailableToSale [selectedProduct].Id, percentage, false, 0);
								} else {
									counter++;
								}
								
								if (tempOrder != null && !doesOrderListCOntainsOrderForThisProdcutID (olist, tempOrder.ProductID)) {
									olist.Add (tempOrder);
								}
							}
							
							if (counter >= productsAvailableToSale.Count) {
								newTime = DemandRecieptTimerID.DEMAND_6;
								counter = 0;
							}
							
						} while(percentage == 0);
						
					}
					
				}
				
				
				// Same randomizing rule as above, skipped when the organic flag is set.
				for (int i = 0; i < olist.Count; i++) {
					if (olist [i].Qty > 10 && !singleProductGenerationFlag) {
						olist [i].Qty = UnityEngine.Random.Range (60 * olist [i].Qty / 100, olist [i].Qty);
					} else if (!singleProductGenerationFlag){
						olist [i].Qty = UnityEngine.Random.Range (1, olist [i].Qty);
					}
				}
				tempActualDemand.id = demandId;
				tempActualDemand.timerID = newTime;
				tempActualDemand.type = type;
				tempActualDemand.order = olist;
				DemandGenerationDetails.getInstance().addMultipleActualDemand(tempActualDemand);
				
			}
			
		}
	}
	
	/// <summary>
	/// Linear search by product id, like doesOrderListCOntainsOrderForThisProdcutID but taking a
	/// PRODUCT_IDS value; returns false for an empty list.
	/// </summary>
	public bool checkWhtherOrderAlreadyTakenForProduct(List<Order> orderList,PRODUCT_IDS id)
	{
		for (int i=0; i<orderList.Count; i++) {
			if (orderList [i].ProductID == (int)id) {
				
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Linear search of candidate products by id; returns false for an empty list.
	/// </summary>
	public bool DoesListContainProduct(List<ProductInfo> productsAvailableToSale,int id)
	{
		for (int i=0; i<productsAvailableToSale.Count; i++) {
			if (productsAvailableToSale [i].Id == id) {
				
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Linear search of orders by product id, used to keep each product at most once per order
	/// list.
	/// </summary>
	public bool doesOrderListCOntainsOrderForThisProdcutID(List<Order> listOfOrder,int ptoductID)
	{
		for (int i=0; i<listOfOrder.Count; i++) {
			if (listOfOrder [i].ProductID == ptoductID) {
				
				return true;
			}
		}
		return false;
	}
	
	
	
	
	
	/// <summary>
	/// Builds a demand from stock on hand, with quantities taken from each product's organic count.
	/// This happens only while the handler's DemandsToBeGenerated for this type is below 1.
	/// Otherwise, and when no product has organic stock, the method falls back to
	/// handleNotAvalbleSystem.
	/// </summary>
	public void handleAvalbleSystem()
	{
		if (DemandGenerationDetails.getInstance().getDemandRecieptHandlerForType(type).DemandsToBeGenerated < 1) {
			List<ProductInfo> productsAvailableToSale = new List<ProductInfo> ();
			
			for (int i=0; i<DemandGenerationDetails.getInstance().TempConsumableList.Count; i++) {
				ProductInfo info = Inventory.getProduct(DemandGenerationDetails.getInstance().TempConsumableList[i]);
				// Only products with a positive organic count qualify, and single demands also
				// skip products that already have an actual demand.
				if(type == DemandRecieptType.SINGLE_DEMAND){
					if(info.OrganicCount>0 && !DoesListContainProduct(productsAvailableToSale,info.Id) && !DemandGenerationDetails.getInstance().hasActualDemandForProdcutID(info.Id) )
					{
						productsAvailableToSale.Add(info);
					}
				}
				else{
					if(info.OrganicCount>0 && !DoesListContainProduct(productsAvailableToSale,info.Id) )
					{
						productsAvailableToSale.Add(info);
					}
				}
			}
			
			for(int i = 0; i < productsAvailableToSale.Count; i++)
			{
				LoggerController.getInstance().logDebugMessage("DemandReciept","PRODUCT NAME IS :"+productsAvailableToSale[i].Name);
			}
			if (productsAvailableToSale.Count > 0) {
			
				if (type == DemandRecieptType.SINGLE_DEMAND) {
					ActualDemand demand = new ActualDemand ();
					demand.type = type;
					demand.id = demandId;
					// Stock-based demands carry DEMAND_NONE as their timer id, unlike the ones
					// built by handleNotAvalbleSystem.
					demand.timerID = DemandRecieptTimerID.DEMAND_NONE;
					
					List< Order > orderList = new List<Order> ();
					
					
					int selectedProductIndex = UnityEngine.Random.Range (0, productsAvailableToSale.Count);
					
					// Above 10, the quantity is drawn from 60 percent up to one below the organic
					// count, so 15 gives 9 to 14. Otherwise it is 1 up to one below, or 1 for a
					// count of 1. Candidates have a positive organic count, so the result is at
					// least 1.
					int value = productsAvailableToSale[selectedProductIndex].OrganicCount;
					
					if (productsAvailableToSale[selectedProductIndex].OrganicCount > 10) {
						value = UnityEngine.Random.Range (60 * value / 100, value);
					} else {
						value = UnityEngine.Random.Range (1, value);						
					}
					Order order=null;
					if (value >0) {
						order = new Order (productsAvailableToSale [selectedProductIndex].Id, value, false, 0);
					} else {
						order = new Order (productsAvailableToSale [selectedProductIndex].Id, productsAvailableToSale [selectedProductIndex].OrganicCount, false, 0);
					}
					if (order != null && !doesOrderListCOntainsOrderForThisProdcutID (orderList, order.ProductID)) {
						orderList.Add (order);
					}
					demand.order = orderList;
					DemandGenerationDetails.getInstance().addSinlgeActualDemand(demand);

				} else {
					
					// A multi-product demand needs at least two candidates. With only one, the
					// method falls back to handleNotAvalbleSystem and returns before the counter
					// update below.
					if (productsAvailableToSale.Count > 1) {
						ActualDemand demand = new ActualDemand ();
						demand.type = type;
						demand.timerID = DemandRecieptTimerID.DEMAND_NONE;
						demand.id = demandId;
						List< Order > orderList = new List<Order> ();
						
						
						
						int numberOfProductToIncludeForMultipleDemand = UnityEngine.Random.Range (2, 4);
						
						int numberOfOrders = UnityEngine.Mathf.Min (productsAvailableToSale.Count, numberOfProductToIncludeForMultipleDemand);
						
						
						for (int i=0; i< numberOfOrders; i++) {
							
							int selectedProductIndex =0;
							// Redraws until a product not already in the list comes up. Candidates
							// are unique by id and numberOfOrders never exceeds their count, so a
							// free product always exists.
							do{
								selectedProductIndex = UnityEngine.Random.Range (0, productsAvailableToSale.Count);
							}while(doesOrderListCOntainsOrderForThisProdcutID(orderList,productsAvailableToSale[selectedProductIndex].Id));
							
							int value = productsAvailableToSale[selectedProductIndex].OrganicCount;
							
							if (productsAvailableToSale[selectedProductIndex].OrganicCount > 10) {
								value = UnityEngine.Random.Range (60 * value / 100, value);
							} else {
								value = UnityEngine.Random.Range (1, value);						
							}
							Order order=null;
							if (value >0) {
								order = new Order (productsAvailableToSale [selectedProductIndex].Id, value, false, 0);
							} else {
								order = new Order (productsAvailableToSale [selectedProductIndex].Id, productsAvailableToSale [i].OrganicCount, false, 0);
							}
							if (order != null && !doesOrderListCOntainsOrderForThisProdcutID (orderList, order.ProductID)) {
								orderList.Add (order);
							}
							
						}
						demand.order = orderList;
						DemandGenerationDetails.getInstance().addMultipleActualDemand(demand);
						
					} else {
						
						
						handleNotAvalbleSystem();
						return;
						
					}
				}
			} else {
				handleNotAvalbleSystem ();
			}
			// Counts this call toward the handler's DemandsToBeGenerated. Above 1, the handler
			// stops requesting available-system demands and the count goes back to 0. Entry
			// requires a count below 1, so starting from 0 this step leaves 1.
			DemandGenerationDetails.getInstance().getDemandRecieptHandlerForType(type).DemandsToBeGenerated+=1;

			if (DemandGenerationDetails.getInstance().getDemandRecieptHandlerForType(type).DemandsToBeGenerated > 1) {
				DemandGenerationDetails.getInstance().getDemandRecieptHandlerForType(type).GenerateAvailableSystemDemand= false;
				DemandGenerationDetails.getInstance().getDemandRecieptHandlerForType(type).DemandsToBeGenerated=0;
			}
			
			
		} else {
			handleNotAvalbleSystem ();
		}
	}
	
	
	/// <summary>
	/// Job callback, which returns true when there is no job, the job has no callback, or no
	/// handler exists for the type. Off the map scene it returns false. On the map scene, a missing
	/// demand is built and the next job scheduled, a pending single demand only gets its customer
	/// spawned, and a pending multiple demand just gets the next job.
	/// </summary>
	public bool jobCompleted()
	{
		if (job == null || (job != null && job.Callback == null) || DemandGenerationDetails.getInstance().getDemandRecieptHandlerForType(type) == null) {
			return true;
		}
		
		if (Util.getCurrentSceneName ().Equals(SupermallConstants.MAP_SCENE_NAME)) {
			state= DEMAND_STATE.DEMAND_COMPLETED;
			
			if (!DemandGenerationDetails.getInstance().isDemandPresent(type, demandId)) {
				
				
				
					// For multiple demands, available-system generation is switched on while fewer
					// than 3 multiple demands exist. Otherwise the handler's current flag decides
					// which builder runs.
					if (type == DemandRecieptType.MULTIPLE_DEMAND) {
						if (DemandGenerationDetails.getInstance ().getMultipleDemandsCount () < 3) {
							DemandGenerationDetails.getInstance ().getDemandRecieptHandlerForType (type).GenerateAvailableSystemDemand = true;
						}
						
					}
				
				
				
				if(DemandGenerationDetails.getInstance().getDemandRecieptHandlerForType(type).GenerateAvailableSystemDemand)
				{
					handleAvalbleSystem();
				}else{
				
					handleNotAvalbleSystem();
				
				}
			}else if(type==DemandRecieptType.SINGLE_DEMAND){
				
				//demand is not null.
				if(LoadingGame.Instance.Percent>=90f){
					
					ActualDemand tempActualDemand=DemandGenerationDetails.getInstance().getActualDemandForDemandID(demandId);
					if(tempActualDemand!=null){
						if(! (DemandGenerationDetails.getInstance().isCustomerAvailbaleWithCustomerID(tempActualDemand.customerID))){
							MapDemandGenerationUnit.Instance.generateCustomer(tempActualDemand,false);
							return true;
						}else{
							return false;
						}
						
					}
					
				}
				return false;
			}
			
			
			state= DEMAND_STATE.DEMAND_IS_WORKING;
			
			long timeForDemandReciept = DemandGenerationDetails.getTimeForDemandReciept (demandId, type);
			
			// A zero receipt time returns false without a new job, so the state stays working and
			// the finished job stays in place.
			if (timeForDemandReciept == 0) {
				return false;
			}
			if(job != null)
			{
				// The finished job's callback is cleared before it is replaced, so the old Job
				// object no longer refers to this receipt.
				job.Callback = null;	
			}
			job = new Job (Util.getCurrentMillis(true), DemandGenerationDetails.getTimeForDemandReciept (demandId, type),this);
			JobController.getInstance ().addJob (job);
			
			
			return true;
		} else {
			// Off the map scene the result is false whatever the state, and the state is not
			// changed.
			if(state==DEMAND_STATE.DEMAND_IS_WORKING){
				return false;
			}		
			
		}
		return false;
	}
	
	
	
	
	/// <summary>
	/// Rebuilds the fields from JSON, parsing the job through Job.set_JSON_Object_Job. This method
	/// neither points the job's callback at the receipt nor registers the job with JobController;
	/// OnAfterDeserialize does both.
	/// </summary>
	public static DemandReciept set_DemandRecieptJsonObject (string str_json)
	{
		DemandReciept demandReciept = new DemandReciept ();

		
		JSONNode Jnode = JSON.Parse(str_json);
		JSONNode dummyJsonString = Jnode ["job"];				
		Job job = new Job ();
		demandReciept.job = job.set_JSON_Object_Job (dummyJsonString.ToString ());
		int tempdummmyInt = Jnode ["DemandRecieptID"].AsInt;
		demandReciept.demandId = (DemandRecieptID)tempdummmyInt;

		tempdummmyInt = Jnode ["DemandRecieptType"].AsInt;
		demandReciept.type = (DemandRecieptType)tempdummmyInt;
		
		tempdummmyInt = Jnode ["DEMAND_STATE"].AsInt;
		demandReciept.state = (DEMAND_STATE)tempdummmyInt;
		
		
		return demandReciept;
	}
	
	/// <summary>
	/// Writes the job only when one exists, then the id, type and state as integers under the keys
	/// set_DemandRecieptJsonObject reads.
	/// </summary>
	public JSONObject get_DemandRecieptJsonObject ()
	{		
		JSONObject convert = new JSONObject();
		if (job != null) {
			convert.Add ("job", job.getJson ());
		}
	
		convert.Add ("DemandRecieptID", new JSONNumber ((int)demandId));
		
		
		convert.Add ("DemandRecieptType", new JSONNumber ((int)type));
		
		
		convert.Add ("DEMAND_STATE", new JSONNumber ((int)state));
		return convert;
	}
	
}

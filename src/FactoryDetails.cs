/*
 * Builds the fixed description of one building type: its display name, construction time, price
 * list and an XP-gated schedule of how many of that type may exist. The constructor fills the
 * name, time and prices from a switch on FACTORY_TYPE, and takes the schedule from
 * getNumberOFFactories. The unlock and limit queries compare XP.CurrentXP with each schedule
 * entry's Level. The price lookups index priceArray by the count of this type held in
 * Inventory.Instance.alreadyPlantedFactories, clamping to the last entry. setPrice can replace the
 * price list after construction.
 */
using UnityEngine;
using System;
[System.Serializable]
public struct NoOfFactories {
	private int pLevel;
	private int pCount;
	public NoOfFactories(int level, int count) {
		pLevel = level;
		pCount = count;
	}
	public int Level {
		get {
			return pLevel;
		}
	}
	public int Count {
		get {
			return pCount;
		}
	}
}
[System.Serializable]
public class FactoryDetails {
	public const int STATE_FACTORYBUILDING_UNDER_CONSTRUCTION = 0;
	public const int STATE_FACTORYBUILDING_CONSTRUCTION_OVER = 1;
	public const int STATE_WORKING_ON = 2;
	public const int STATE_FACTORYBUILDING_WORKING = 3;
	public const int STATE_ITEM_READY = 4;
	public const int STATE_ITEM_READY_FOR_COLLECT = 5;
	public const int STATE_NEW_BUILDING_FOR_TO_DO_HELP = 6;
	private FACTORY_TYPE pTYPE;
	private PRODUCT_IDS[] pFactoryItems;
	private long pConstructionTime;
	private int pAnimalCount;
	private int pMaxAnimalCount;
	// Level And Count
	private NoOfFactories[] pNoOfFactories;
	private string factoryName;
	private int pricePerFactory;
	/// <summary>
	/// Price of each successive building of this type, indexed by how many are already placed; once
	/// that count passes the end, the last price repeats.
	/// </summary>
	private int[] priceArray;
	
	public FactoryDetails (FACTORY_TYPE type, PRODUCT_IDS[] factoryItems, int animalCount,int maxAnimalCount) {
		pTYPE                       = type;
		pFactoryItems               = factoryItems;
		pAnimalCount                = animalCount;
		pMaxAnimalCount             = maxAnimalCount;
		// The schedule depends only on the type, so it is filled before the switch and is not
		// touched by it.
		pNoOfFactories              = getNumberOFFactories(type);
		switch(pTYPE) {
		case FACTORY_TYPE.CAT_HOUSE :
			factoryName         = "Cat House";
			pricePerFactory     = 10;
			pConstructionTime   = 0;
			priceArray          = new int[] {1500,1500,1500,1500};
			break;
		case FACTORY_TYPE.DOG_HOUSE :
			factoryName         = "Dog House";
			pricePerFactory     = 10;
			pConstructionTime   = 0;
			priceArray          = new int[] {100,100,100,100};
			break;
		case FACTORY_TYPE.APPLE_TREE :
			factoryName         = "Apple Tree";
			pricePerFactory     = 10;
			pConstructionTime   = 0;
			priceArray          = new int[] {0,0,50,500,1000,2000};
			break;
		case FACTORY_TYPE.FARM :
			factoryName         = "Farm";
			pricePerFactory     = 5;
			pConstructionTime   = 0;
			priceArray          = new int[] {0,0,0,0,25,25,50,50,75,75,150,150,250,250,500,500,550,550,500,500,500,500,700,700,800,800,900,900,900,900,1000,1000,1250,1250,1250,1250,1250,1250,1250,1250,1500,1500};
			break;
		case FACTORY_TYPE.COWSHED :
			factoryName         = "Cowshed";
			pricePerFactory     = 15;
			pConstructionTime   = 1000;
			priceArray          = new int[] {50,100,200,200,1000,1000,5000,5000,10000,40000};
			break;
		case FACTORY_TYPE.BAKERY :
			factoryName         = "Bakery";
			pricePerFactory     = 100;
			pConstructionTime   = 10000;
			priceArray          = new int[] {375,500,4000,20000,40000};
			break;
		case FACTORY_TYPE.HENCOOP :
			factoryName         = "Hencoop";
			pricePerFactory     = 150;
			pConstructionTime   = 10800000;
			priceArray          = new int[] {375,600,1500,10000,40000};
			break;
		case FACTORY_TYPE.DAIRY :
			factoryName         = "Dairy";
			pricePerFactory     = 50;
			pConstructionTime   = 2000;
			priceArray          = new int[] {250,500,1000,30000};
			break;
		case FACTORY_TYPE.MARKET:
			pConstructionTime   = 0;
			factoryName         = "Market";
			pricePerFactory     = 0;
			priceArray          = new int[] {20};
			break;
		case FACTORY_TYPE.TEXTILE:
			pConstructionTime   = 43200000;
			factoryName         = "Textile";
			pricePerFactory     = 120;
			priceArray          = new int[] {1500,25000,35000,45000,60000,75000};
			break;
		case FACTORY_TYPE.ICECREAM:
			pConstructionTime   = 86400000;
			factoryName         = "Icecream Parlor";
			pricePerFactory     = 180;
			priceArray          = new int[] {4500,5000,30000,40000,50000};
			break;
		case FACTORY_TYPE.TAILOR:
			pConstructionTime   = 57600000;
			factoryName         = "Tailor Shop";
			pricePerFactory     = 240;
			priceArray          = new int[] {2500,25000,40000,50000};
			break;
		case FACTORY_TYPE.SNACK:
			factoryName         = "Snack Center";
			pricePerFactory     = 200;
			pConstructionTime   = 21600000;
			priceArray          = new int[] {1000,5000,8000,33000,100000};
			break;
		case FACTORY_TYPE.PASTRY:
			factoryName         = "Pastry Factory";
			pricePerFactory     = 200;
			pConstructionTime   = 172800000;
			priceArray          = new int[] {10000,30000,30000,32000,35000};
			break;
		case FACTORY_TYPE.DECORATIVE:
			pricePerFactory = 0;
			factoryName         = "Decorative";
			pConstructionTime   = 0;
			priceArray          = new int[] {20};
			break;
		case FACTORY_TYPE.SALE_FACTORY:
			pricePerFactory = 0;
			factoryName         = "Global Totay Press";
			pConstructionTime   = 0;
			priceArray          = new int[] {20};
			break;
		// Any type without its own case gets one price entry, so every building of it costs 20.
		default:
			priceArray          = new int[] {20};
			pConstructionTime   = 0;
			pricePerFactory     = 20;
			factoryName         = "Factory";
			break;
		} 
	} 
	
	public  FACTORY_TYPE TYPE {
		get {
			return pTYPE;
		}
	}
	public  PRODUCT_IDS[] FactoryItems {
		get { 
			return pFactoryItems;
		}
		
	}
	public  long ConstructionTime {
		get { 
			return pConstructionTime;
		}
	}
	/// <summary>
	/// Only the first schedule entry is checked, so the entries must be in ascending Level order.
	/// getNumberOFFactories never returns an empty array. Example: DOG_HOUSE unlocks at 4, so XP 4
	/// gives true and XP 3 gives false.
	/// </summary>
	public bool isReadyToUnlock() {
		if(XP.CurrentXP >= NumberOfFactories[0].Level)
			return true;
		else
			return false;
	}
	public int getFirstUnlockXpLevel() {
		int nextLevel               = NumberOfFactories[0].Level;
		return nextLevel;
	}
	/// <summary>
	/// Scans in array order and returns the first Level still above the current XP, or -1 once
	/// every entry has been reached. This relies on ascending order. Example: BAKERY at XP 10 skips
	/// 3 and 9 and returns 23.
	/// </summary>
	public int getNextUnlockXpLevel() {
		int nextLevel               = -1;
		for(int count = 0; count < NumberOfFactories.Length; count++) {
			if(NumberOfFactories[count].Level > XP.CurrentXP) {
				nextLevel           = NumberOfFactories[count].Level;
				break;
			}
		}
		return nextLevel;
	}
	/// <summary>
	/// Sums Count over every entry whose Level the current XP has reached, giving the allowed
	/// total. Example: APPLE_TREE at XP 17 counts 2 + 1 + 1 = 4. Below the first level the result
	/// is 0.
	/// </summary>
	public int MaxFactories {
		get {
			int currentCount = 0;
			for(int count = 0; count < NumberOfFactories.Length; count++) {
				if(XP.CurrentXP >=  NumberOfFactories[count].Level) {
					currentCount += NumberOfFactories[count].Count;
				}
			}
			return currentCount;
		}
	}
	public int AnimalCount {
		get {
			return pAnimalCount;
		}
	}
	public int MaxAnimalCount {
		get {
			return pMaxAnimalCount;
		}
	}
	public NoOfFactories[] NumberOfFactories {
		get {
			return pNoOfFactories;
		}
	}
	public string FactoryName {
		get {
			return factoryName;
		}
	}
	public int PricePerFactory {
		get
		{
			return pricePerFactory;
		}
	}
	/// <summary>
	/// Replaces the whole price list with one entry per comma-separated item. An item int.TryParse
	/// cannot read becomes 0, so "100,200,x" gives {100,200,0}. An empty string gives a single 0
	/// entry.
	/// </summary>
	public void setPrice(string data) {
		string[] items = data.Split(',');
		priceArray = new int[items.Length];
		for(int count = 0; count < items.Length; count++) {
			int.TryParse(items[count],out priceArray[count]);
		}
	}

	/// <summary>
	/// Index starts as the number of this type already planted. When the type has no key in the
	/// dictionary, TryGetValue sets the index to 0, so the first price applies. Example: a BAKERY
	/// with 7 planted clamps index 7 to 4 and returns 40000.
	/// </summary>
	public int getFactoryPrice() {
		int index = 0;
		Inventory.Instance.alreadyPlantedFactories.TryGetValue(TYPE,out index);
		if(index >= priceArray.Length) {
			index = priceArray.Length -1;
		}
		return priceArray[index];
	}
	
	/// <summary>
	/// Same lookup one position lower, giving the price at the count just below the current one.
	/// Example: a DAIRY with 2 planted uses index 1 and returns 500. Clamping happens after the
	/// decrement, so counts far past the end still return the last price.
	/// </summary>
	public int getFactoryPriceAtConfirm() {
		int index = 0;
		Inventory.Instance.alreadyPlantedFactories.TryGetValue(TYPE,out index);
		index--;
		if(index >= priceArray.Length) {
			index = priceArray.Length -1;
		}
		return priceArray[index];
	}
	
	// Number Of Factories and Count Set in Each Factory 
	public NoOfFactories[] getNumberOFFactories(FACTORY_TYPE factoryType) {
		switch(factoryType)  {
		case FACTORY_TYPE.CAT_HOUSE :
			return      new NoOfFactories [] {new NoOfFactories(15,1)};
		case FACTORY_TYPE.DOG_HOUSE :
			return      new NoOfFactories [] {new NoOfFactories(4,1)};
		case FACTORY_TYPE.APPLE_TREE :
			return      new NoOfFactories [] {new NoOfFactories(1,2),new NoOfFactories(3,1),new NoOfFactories(17,1),new NoOfFactories(28,1),new NoOfFactories(41,1)};
		case FACTORY_TYPE.FARM :
			return      new NoOfFactories [] {new NoOfFactories(1,4),new NoOfFactories(4,2),new NoOfFactories(8,2),new NoOfFactories(9,2),new NoOfFactories(10,2),new NoOfFactories(11,2),new NoOfFactories(13,2),new NoOfFactories(15,2),new NoOfFactories(17,2),new NoOfFactories(20,2),new NoOfFactories(22,2),new NoOfFactories(24,2),new NoOfFactories(26,2),new NoOfFactories(27,2),new NoOfFactories(30,2),new NoOfFactories(40,2),new NoOfFactories(42,2),new NoOfFactories(43,2),new NoOfFactories(44,2),new NoOfFactories(46,2)};
		case FACTORY_TYPE.COWSHED :
			return      new NoOfFactories [] {new NoOfFactories(1,1),new NoOfFactories(4,1),new NoOfFactories(6,1),new NoOfFactories(11,1),new NoOfFactories(15,1),new NoOfFactories(20,1),new NoOfFactories(22,1),new NoOfFactories(24,1),new NoOfFactories(26,1),new NoOfFactories(42,1)};
		case FACTORY_TYPE.BAKERY :
			return      new NoOfFactories [] {new NoOfFactories(3,1),new NoOfFactories(9,1),new NoOfFactories(23,1),new NoOfFactories(32,1),new NoOfFactories(45,1)};
		case FACTORY_TYPE.HENCOOP :
			return      new NoOfFactories [] {new NoOfFactories(5,1),new NoOfFactories(8,1),new NoOfFactories(12,1),new NoOfFactories(27,1),new NoOfFactories(44,1)};
		case FACTORY_TYPE.DAIRY :
			return      new NoOfFactories [] {new NoOfFactories(2,1),new NoOfFactories(7,1),new NoOfFactories(22,1),new NoOfFactories(43,1)};
		case FACTORY_TYPE.DECORATIVE :
			return      new NoOfFactories [] {new NoOfFactories(1,1)};
		case FACTORY_TYPE.MARKET :
			return      new NoOfFactories [] {new NoOfFactories(1,1)};
		case FACTORY_TYPE.TEXTILE :
			return      new NoOfFactories [] {new NoOfFactories(13,1),new NoOfFactories(30,1),new NoOfFactories(34,1),new NoOfFactories(36,1),new NoOfFactories(41,1),new NoOfFactories(50,1)};
		case FACTORY_TYPE.ICECREAM :
			return      new NoOfFactories [] {new NoOfFactories(16,1),new NoOfFactories(21,1),new NoOfFactories(35,1),new NoOfFactories(39,1),new NoOfFactories(48,1)};
		case FACTORY_TYPE.TAILOR :
			return      new NoOfFactories [] {new NoOfFactories(14,1),new NoOfFactories(31,1),new NoOfFactories(38,1),new NoOfFactories(49,1)};
		case FACTORY_TYPE.SNACK :
			return      new NoOfFactories [] {new NoOfFactories(10,1),new NoOfFactories(18,1),new NoOfFactories(19,1),new NoOfFactories(37,1),new NoOfFactories(47,1)};
		case FACTORY_TYPE.PASTRY :
			return      new NoOfFactories [] {new NoOfFactories(25,1),new NoOfFactories(29,1),new NoOfFactories(33,1),new NoOfFactories(40,1),new NoOfFactories(50,1)};
		};
		// Reached by every type without a case above, including SALE_FACTORY: one building allowed
		// from level 1.
		return          new NoOfFactories [] {new NoOfFactories(1,1)};
	}
}

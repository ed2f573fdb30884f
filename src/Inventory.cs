/*
 * Keeps the game's product stock as a lazily created singleton: a fixed table with one ProductInfo
 * per product, plus owned pets, unlock lists and placement maps. Static helpers find a table entry
 * by id and change its counts in place, so every caller works on the same objects. List builders
 * filter that table by category, unlock level, stock, organic count and shelf assignment, usually
 * sorting and then reversing the result. Name lookups map ids to localized or plain English text,
 * with a fallback for ids they do not list. getJsonData writes products, total farm xp,
 * decoratives and pets for saving, and SetInstanceToNull discards the object so the next Instance
 * access starts a fresh table.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[System.Serializable]
public class Inventory {
	/// <summary>
	/// Written to saved data as "t_fXp" by getJsonData; being static, it belongs to no particular
	/// Inventory and keeps its value across SetInstanceToNull.
	/// </summary>
	public static float totalFarmXp;
	/// <summary>
	/// Backing field for the lazily built singleton; null until the first Instance access and again
	/// after SetInstanceToNull.
	/// </summary>
	private static Inventory instance;
	public const int DEFAULT_PRODUCT_QTY = 3;
	public static float farmXp = 0.25f;
	/// <summary>
	/// Defaults of 5 that stay in force until resetBladeBlocksCost parses a replacement; being
	/// static, they are shared by every Inventory and are not reset by SetInstanceToNull.
	/// </summary>
	public static int BladeCost = 5;
	public static int BlocksCost = 5;
	

	/// <summary>
	/// Owned pets; getJsonData writes them under "pets" in list order, and isPetAvailable returns
	/// the first one whose PetType matches.
	/// </summary>
	public List<PetData> pets = new List<PetData> ();
	public List<FACTORY_TYPE> unlockedFactoryList = new List<FACTORY_TYPE>();
	public List<Decorative_type> unlockedDecorativeList = new List<Decorative_type>();
	/** list of placed decorative or facilities*/
	public Dictionary<FACTORY_TYPE,int> alreadyPlantedFactories = new Dictionary<FACTORY_TYPE, int>();
	public Dictionary<Decorative_type, int> alreadyPlantedDecoratives = new Dictionary<Decorative_type, int>();

	/// <summary>
	/// The product table: each entry's mutable counts are the inventory itself, and every lookup,
	/// filter and total in this class walks this array in order. GetProduct returns the first entry
	/// with a matching Id, so a repeated id would hide the later entry. Field and tool entries list
	/// their own id as their single Ingredient, and APPLE passes null there. Entries are serialized
	/// in array order, so inserting or moving one shifts every later product in the saved "pdts"
	/// array. As an instance field initializer, it is rebuilt for each new Inventory, reading
	/// colours from ProductColor.Instance at that moment.
	/// </summary>
	private ProductInfo[] productInfo = {
			new ProductInfo (PRODUCT_IDS.APPLE,"Apple",0,1,1,ProductColor.Instance.APPLE_COLOR,2,CATEGORY.Grocery,true,50,null, 1 , 5,2,false,1),
			new ProductInfo (PRODUCT_IDS.CREAM,"Cream",0 ,2,1,ProductColor.Instance.CREAM_COLOR,1,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.MILK,1)}, 8 , 15,1,false,5),
			new ProductInfo (PRODUCT_IDS.CHEESE,"Cheese",0,6,1,ProductColor.Instance.CHEESE_COLOR,1,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.MILK,2)},15,30,1,false,11),
			new ProductInfo (PRODUCT_IDS.EGG,"Egg",0,5,1,ProductColor.Instance.EGGS_COLOR,2,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.CORN,3)},10,60,3,false,4),
			new ProductInfo (PRODUCT_IDS.MILK,"Milk",0,1,0,ProductColor.Instance.MILK_COLOR,1,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.WHEAT,2)},5,20,2,false,3),
			new ProductInfo (PRODUCT_IDS.BREAD,"Bread",0,3,3,ProductColor.Instance.BREAD_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.WHEAT,2)},4,15,1,false,2),
			new ProductInfo (PRODUCT_IDS.CORN,"Corn",3,5,5,ProductColor.Instance.CORN_COLOR,3,CATEGORY.Field,false,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.CORN,1)},2,5,1,false,1),
			new ProductInfo (PRODUCT_IDS.COOKIES,"Cookies",0,7,2,ProductColor.Instance.COOKIE_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.WHEAT,2),new Ingredient(PRODUCT_IDS.EGG,2)},25,15,1,false,19),
			new ProductInfo (PRODUCT_IDS.BUTTER,"Butter",0,9,2,ProductColor.Instance.BUTTER_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.MILK,2)},20,60,1,false,17),
			new ProductInfo (PRODUCT_IDS.STRAWBERRY,"Strawberry",0,15,10,ProductColor.Instance.STRWABERRY_COLOR,2,CATEGORY.Field,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.STRAWBERRY,1)},9,60,1,false,5),
			new ProductInfo (PRODUCT_IDS.YOGURT,"Yogurt",0,22,22,ProductColor.Instance.YOGURT_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.MILK,4)},35,90,1,false,23),
			new ProductInfo (PRODUCT_IDS.TOMATO,"Tomato",0,17,17,ProductColor.Instance.TOMATO_COLOR,4,CATEGORY.Field,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.TOMATO,1)},14,120,1,false,6),
			new ProductInfo (PRODUCT_IDS.POTATO,"Potato",0,26,26,ProductColor.Instance.POTATO_COLOR,0,CATEGORY.Field,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.POTATO,1)},18,240,1,false,8),
			new ProductInfo (PRODUCT_IDS.WHEAT,"Wheat",0,1,1,ProductColor.Instance.WHEET_COLOR,0,CATEGORY.Field,false,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.WHEAT,1)},1,2,1,false,1),
			new ProductInfo (PRODUCT_IDS.COTTON,"Cotton",0,13,13,ProductColor.Instance.COTTON_COLOR,0,CATEGORY.Field,false,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.COTTON,1)},5,30,1,false,4),
			new ProductInfo (PRODUCT_IDS.SILK,"Silk",0,30,30,ProductColor.Instance.SILK_COLOR,0,CATEGORY.Field,false,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.SILK,1)},30,900,1,false,14),
			new ProductInfo (PRODUCT_IDS.SHIRT,"Shirt",0,14,10,ProductColor.Instance.SHIRT_COLOR,0,CATEGORY.Textile,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.COTTON_FABRIC,1)},25,60,1,false,19),
			new ProductInfo (PRODUCT_IDS.DRESS,"Dress",0,32,32,ProductColor.Instance.DRESS_COLOR,1,CATEGORY.Textile,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.SILK_FABRIC,2)},150,180,1,false,115),
			new ProductInfo (PRODUCT_IDS.HAT,"Hat",0,31,31,ProductColor.Instance.HAT_COLOR,0,CATEGORY.Textile,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.SILK_FABRIC,1),new Ingredient(PRODUCT_IDS.COTTON_FABRIC,1)},120,150,1,false,99),
			new ProductInfo (PRODUCT_IDS.SUIT,"Suit",0,34,34,ProductColor.Instance.SUIT_COLOR,0,CATEGORY.Textile,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.SILK_FABRIC,2),new Ingredient(PRODUCT_IDS.COTTON_FABRIC,2)},170,240,1,false,141),
			new ProductInfo (PRODUCT_IDS.COTTON_FABRIC,"Cotton fabric",0,13,13,ProductColor.Instance.COTTON_FABRIC_COLOR,0,CATEGORY.Textile,false,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.COTTON,2)},15,30,1,false,16),
			new ProductInfo (PRODUCT_IDS.SILK_FABRIC,"Silk fabrik",0,30,30,ProductColor.Instance.SILK_FABRIC_COLOR,0,CATEGORY.Textile,false,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.SILK,2)},80,90,1,false,60),
			new ProductInfo (PRODUCT_IDS.MUFFIN,"Muffin",0,25,25,ProductColor.Instance.MAFFIN_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.EGG,4),new Ingredient(PRODUCT_IDS.WHEAT,3)},50,30,1,false,29),
			new ProductInfo (PRODUCT_IDS.PASTERY,"Pastry",0,29,29,ProductColor.Instance.PASTERY_COLOR,1,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.EGG,5),new Ingredient(PRODUCT_IDS.CREAM,1)},70,60,1,false,40),
			new ProductInfo (PRODUCT_IDS.CHEESE_CAKE,"Cheese Cake",0,33,33,ProductColor.Instance.CHEESE_CAKE_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.CHEESE,1),new Ingredient(PRODUCT_IDS.COOKIES,1),new Ingredient(PRODUCT_IDS.STRAWBERRY,2)},100,180,1,false,69),
			new ProductInfo (PRODUCT_IDS.Apple_PIE,"Apple Pie",0,36,36,ProductColor.Instance.APPLE_PIE_COLOR,1,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.WHEAT,3),new Ingredient(PRODUCT_IDS.CREAM,1),new Ingredient(PRODUCT_IDS.APPLE,1)},50,120,1,false,122),
			new ProductInfo (PRODUCT_IDS.BAKED_POTATO_WRAP,"Baked Potato Wrap",0,26,26,ProductColor.Instance.BAKED_POTATO_WRAP_COLOR,1,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.POTATO,2),new Ingredient(PRODUCT_IDS.CHEESE,1)},100,50,1,false,48),
			new ProductInfo (PRODUCT_IDS.BAGEL,"Bagel",0,12,0,ProductColor.Instance.BAGEL_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.WHEAT,2),new Ingredient(PRODUCT_IDS.EGG,3)},40,30,1,false,24),
			new ProductInfo (PRODUCT_IDS.POPCORN,"Popcorn",0,10,0,ProductColor.Instance.POPCORN_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.CORN,2)},9,30,1,false,5),
			new ProductInfo (PRODUCT_IDS.STRAWBERRY_JAM,"Strawbery jam",0,27,27,ProductColor.Instance.STRAWBERRY_JAM_COLOR,1,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.STRAWBERRY,3)},40,90,1,false,18),
			new ProductInfo (PRODUCT_IDS.CHEESE_BURGER,"Cheese Burger",0,17,17,ProductColor.Instance.CHEESE_BURGER_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.BREAD,2),new Ingredient(PRODUCT_IDS.CHEESE,1),new Ingredient(PRODUCT_IDS.TOMATO,1)},45,30,1,false,24),
			new ProductInfo (PRODUCT_IDS.FRIES,"Fries",0,28,28,ProductColor.Instance.FRIES_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.POTATO,2),new Ingredient(PRODUCT_IDS.CREAM,1),new Ingredient(PRODUCT_IDS.TOMATO,2)},100,60,1,false,38),
			new ProductInfo (PRODUCT_IDS.NACHOS,"Nachos",0,19,19,ProductColor.Instance.NACHOS_COLOR,4,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.CORN,3)},15,60,1,false,8),
			new ProductInfo (PRODUCT_IDS.BAKED_POTATO,"Baked Potato",0,37,37,ProductColor.Instance.BAKED_POTATO_COLOR,1,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.POTATO,2),new Ingredient(PRODUCT_IDS.CHEESE,1)},60,50,1,false,48),
			new ProductInfo (PRODUCT_IDS.SANDWICH,"Sandwich",0,18,18,ProductColor.Instance.SANDWICH_COLOR,1,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.BREAD,1),new Ingredient(PRODUCT_IDS.BUTTER,1),new Ingredient(PRODUCT_IDS.STRAWBERRY,2)},50,40,1,false,34),
			new ProductInfo (PRODUCT_IDS.APPLE_JUICE,"Apple Juice",0,39,39,ProductColor.Instance.PINEPLE_JUICE_COLOR,1,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.APPLE,2)},50,150,1,false,147),
			new ProductInfo (PRODUCT_IDS.PIZZA,"Pizza",0,23,23,ProductColor.Instance.PIZZA_COLOR,3,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.WHEAT,2),new Ingredient(PRODUCT_IDS.CHEESE,1),new Ingredient(PRODUCT_IDS.TOMATO,2)},60,120,1,false,29),
			new ProductInfo (PRODUCT_IDS.POPSICLE,"Popsicle",0,21,21,ProductColor.Instance.POPCORN_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.STRAWBERRY,2)},30,90,1,false,19),
			new ProductInfo (PRODUCT_IDS.FROZEN_YOGURT,"Frozon Yogurt",0,24,24,ProductColor.Instance.STRAWBERRY_JAM_COLOR,1,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.YOGURT,1),new Ingredient(PRODUCT_IDS.CREAM,1)},80,180,1,false,37),
			new ProductInfo (PRODUCT_IDS.ICECREAM,"Icecream",0,20,20,ProductColor.Instance.CHEESE_BURGER_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.MILK,1),new Ingredient(PRODUCT_IDS.CREAM,1)},20,30,1,false,17),
			new ProductInfo (PRODUCT_IDS.STRAWBERY_MILK_SHAKE,"Strawberry Shake",0,16,16,ProductColor.Instance.STRAWBERY_MILK_SHAKE_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.MILK,1),new Ingredient(PRODUCT_IDS.STRAWBERRY,1)},20,15,1,false,13),
			new ProductInfo (PRODUCT_IDS.STRABERRY_YOGURT,"Strawberry Yogurt",0,38,38,ProductColor.Instance.STRABERRY_YOGURT_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.MILK,2),new Ingredient(PRODUCT_IDS.STRAWBERRY,2)},60,120,1,false,67),
			new ProductInfo (PRODUCT_IDS.Blade,"Blade",3,6,3,ProductColor.Instance.ToolColor,0,CATEGORY.Tools,false,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.Blade, 1) },1,1,1,false,1),
			new ProductInfo (PRODUCT_IDS.STRAWBERY_ROLL,"Strawberry Roll",0,35,35,ProductColor.Instance.ToolColor,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.WHEAT,2),new Ingredient(PRODUCT_IDS.STRAWBERRY,3),new Ingredient(PRODUCT_IDS.EGG,2),new Ingredient(PRODUCT_IDS.BUTTER,1)},294,180,1,false,126),
			new ProductInfo (PRODUCT_IDS.Blocks,"Blocks",2,7,7,ProductColor.Instance.ToolColor,0,CATEGORY.Tools,false,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.Blocks, 1) },1,5,1,false,1),
			new ProductInfo (PRODUCT_IDS.ENVELOPE_COLLECTTOR,"Envelope Collector",0,1,1,ProductColor.Instance.ToolColor,0,CATEGORY.Tools,false,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.ENVELOPE_COLLECTTOR, 1) },1,1,1,false,1),
			new ProductInfo (PRODUCT_IDS.BUILDING_PAPER_BOX,"Building Paper Box",0,1,1,ProductColor.Instance.ToolColor,0,CATEGORY.Tools,false,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.BUILDING_PAPER_BOX, 1) },1,1,1,false,1),
		new ProductInfo (PRODUCT_IDS.CARROT,"Carrot",0,1,1,ProductColor.Instance.CARROT_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.CARROT, 1) },1,5,1,false,1),
		new ProductInfo (PRODUCT_IDS.Pineapple,"Pineapple",0,1,1,ProductColor.Instance.PINEAPPLE_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.Pineapple, 1) },15,30,1,false,11),
		new ProductInfo (PRODUCT_IDS.Fish,"Fish",0,6,6,ProductColor.Instance.FISH_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.Fish, 1) },20,60,1,false,17),
		new ProductInfo (PRODUCT_IDS.Chocolate,"Chocolate",0,1,1,ProductColor.Instance.CHOCOLATE_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.Chocolate, 1) },25,15,1,false,19),
		new ProductInfo (PRODUCT_IDS.Chocolate_Cake,"Chocolate Cake",0,1,1,ProductColor.Instance.CHOCOLATE_CAKE_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.Chocolate_Cake, 1) },15,30,1,false,11),
		new ProductInfo (PRODUCT_IDS.Peanut_butter,"Peanut Butter",0,1,1,ProductColor.Instance.PEANUT_BUTTER_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.Peanut_butter, 1) },10,60,3,false,4),
		new ProductInfo (PRODUCT_IDS.Bread_slices,"Bread Slices",0,1,1,ProductColor.Instance.BREAD_SLICES_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.Bread_slices, 1) },4,15,1,false,2),
		new ProductInfo (PRODUCT_IDS.Coke,"Coke",0,6,6,ProductColor.Instance.COKE_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.Coke, 1) },20,60,1,false,17),
		new ProductInfo (PRODUCT_IDS.Orange_Juice,"Orange Juice",0,1,1,ProductColor.Instance.ORANGE_JUICE_COLOR,0,CATEGORY.Grocery,true,50,new Ingredient[] { new Ingredient(PRODUCT_IDS.Orange_Juice, 1) },10,60,3,false,1),
		};
	

	/// <summary>
	/// Linear search over pets; returns the first PetData whose PetType equals pet, or null when
	/// none matches or the list is empty, so callers must check for null before using the result.
	/// </summary>
	public PetData isPetAvailable(Pet pet){
		for (int i = 0; i < pets.Count; i++) {
			if(pets[i].PetType == pet){
				return pets [i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Builds the save object in a fixed key order: "pdts" with one entry per table product from
	/// ProductInfo.getJson, "t_fXp" with the static total farm xp, "iGDec" from
	/// InGameDecoratives.Instance, then "pets". A new JSONObject is returned on each call, and the
	/// counts are only read, never changed.
	/// </summary>
	public SimpleJSON.JSONObject getJsonData() {
		SimpleJSON.JSONObject jsonObjInventory = new SimpleJSON.JSONObject ();
		SimpleJSON.JSONArray jsonArrayProducts = new SimpleJSON.JSONArray ();
		SimpleJSON.JSONObject jsonProducts = new SimpleJSON.JSONObject ();
		foreach (ProductInfo pInfo in productInfo) {
			jsonProducts = new SimpleJSON.JSONObject ();
			jsonArrayProducts.Add (pInfo.getJson());
		}
		jsonObjInventory.Add ("pdts", jsonArrayProducts);
		jsonObjInventory.Add ("t_fXp",new SimpleJSON.JSONNumber(totalFarmXp));
		jsonObjInventory.Add ("iGDec",InGameDecoratives.Instance.getJsonObject());

		// The array variable is replaced before collecting pets; adding pets through the old
		// reference would append them to the array already stored under "pdts" instead of a
		// separate one.
		jsonArrayProducts = new SimpleJSON.JSONArray ();
		foreach (PetData pInfo in  pets) {
			jsonProducts = new SimpleJSON.JSONObject ();
			jsonArrayProducts.Add (pInfo.getJson());
		}
		jsonObjInventory.Add ("pets", jsonArrayProducts);

		return jsonObjInventory;
	}

	/// <summary>
	/// Each string is parsed on its own with int.TryParse, so a value that is null, empty or not an
	/// integer leaves that cost unchanged. Example: ("8", "x") sets BladeCost to 8 and keeps
	/// BlocksCost at its previous value.
	/// </summary>
	public static void resetBladeBlocksCost(string bladecost,string blockscost){
		int parsed;
		if (int.TryParse (bladecost,out parsed))
			BladeCost = parsed;
		if (int.TryParse (blockscost,out parsed))
			BlocksCost = parsed;
	}
	
	/// <summary>
	/// Creates the Inventory on first access, which also builds a fresh product table; every static
	/// helper below goes through this property, so any of them can trigger that creation.
	/// </summary>
	public static Inventory Instance {
		get { 
			if (instance == null) {
				instance = new Inventory ();
			}
			return instance;
		}
	}
	/// <summary>
	/// After this call the next Instance access makes a new Inventory whose product counts and pet
	/// list start from their initial values, while static fields such as totalFarmXp and the tool
	/// costs keep theirs.
	/// </summary>
	public static void SetInstanceToNull() {
		instance = null;
	}
	/// <summary>
	/// Works on the table of the object held in the static instance field, calling ResetCount on
	/// each entry in array order.
	/// </summary>
	public void resetInventory(){
		for(int i=0;i<instance.productInfo.Length;i++){
			instance.productInfo[i].ResetCount();
		}
	}
	/// <summary>
	/// Returns the live array, not a copy, so changing an element's counts through it changes the
	/// inventory directly.
	/// </summary>
	public ProductInfo[] ProductInfo {
		get {
			return productInfo;
		}
	}

	
	/// <summary>
	/// Casts without a range check; an integer that matches no listed case falls to the default
	/// branch and yields the Blocks text.
	/// </summary>
	public static string getProductNameLocalised(int id){
		PRODUCT_IDS pId = (PRODUCT_IDS)id;
		return getProductNameLocalised (pId);
	}

	/// <summary>
	/// Maps each id to its localized string. NONE, BANANA and CHOCKLATE_COOKIE share the generic
	/// Product text, and any id without a case, such as ENVELOPE_COLLECTTOR or BUILDING_PAPER_BOX,
	/// gets the Blocks text through the default branch.
	/// </summary>
	public static string getProductNameLocalised(PRODUCT_IDS id){
		switch (id) {
		case PRODUCT_IDS.NONE:
			return SupermallConstants.Product;
		case PRODUCT_IDS.APPLE:
			return SupermallConstants.Apple;
		case PRODUCT_IDS.EGG:
			return SupermallConstants.Egg;
		case PRODUCT_IDS.STRAWBERRY:
			return SupermallConstants.Strawberry;
		case PRODUCT_IDS.MILK:
			return SupermallConstants.Milk;

		case PRODUCT_IDS.BANANA:
			return SupermallConstants.Product;

		case PRODUCT_IDS.TOMATO:
			return SupermallConstants.Tomato;

		case PRODUCT_IDS.POTATO:
			return SupermallConstants.Potato;

		case PRODUCT_IDS.WHEAT:
			return SupermallConstants.Wheat;

		case PRODUCT_IDS.CORN:
			return SupermallConstants.Corn;

		case PRODUCT_IDS.COTTON:
			return SupermallConstants.Cotton;

		case PRODUCT_IDS.SILK:
			return SupermallConstants.Silk;

		case PRODUCT_IDS.SHIRT:
			return SupermallConstants.Shirt;

		case PRODUCT_IDS.DRESS:
			return SupermallConstants.Dress;

		case PRODUCT_IDS.HAT:
			return SupermallConstants.Hat;

		case PRODUCT_IDS.SUIT:
			return SupermallConstants.Suit;

		case PRODUCT_IDS.COTTON_FABRIC:
			return SupermallConstants.Cotton_fabric;

		case PRODUCT_IDS.SILK_FABRIC:
			return SupermallConstants.Silk_fabrik;

		case PRODUCT_IDS.MUFFIN:
			return SupermallConstants.Muffin;

		case PRODUCT_IDS.PASTERY:
			return SupermallConstants.Pastry;

		case PRODUCT_IDS.BROWNIE:
			return SupermallConstants.Brownie;

		case PRODUCT_IDS.CHEESE_CAKE:
			return SupermallConstants.Cheese_Cake;

		case PRODUCT_IDS.DONUT:
			return SupermallConstants.Donut;

		case PRODUCT_IDS.Apple_PIE:
			return SupermallConstants.Apple_Pie;

		case PRODUCT_IDS.BREAD:
			return SupermallConstants.Bread;

		case PRODUCT_IDS.BAKED_POTATO_WRAP:
			return SupermallConstants.Baked_Potato_Wrap;

		case PRODUCT_IDS.COOKIES:
			return SupermallConstants.Cookies;

		case PRODUCT_IDS.CHOCKLATE_COOKIE:
			return SupermallConstants.Product;

		case PRODUCT_IDS.BAGEL:
			return SupermallConstants.Bagel;

		case PRODUCT_IDS.STRAWBERY_ROLL:
			return SupermallConstants.Strawberry_Roll;

		case PRODUCT_IDS.POPCORN:
			return SupermallConstants.Popcorn;

		case PRODUCT_IDS.STRAWBERRY_JAM:
			return SupermallConstants.Strawbery_jam;

		case PRODUCT_IDS.CHEESE_BURGER:
			return SupermallConstants.Cheese_Burger;

		case PRODUCT_IDS.FRIES:
			return SupermallConstants.Fries;

		case PRODUCT_IDS.NACHOS:
			return SupermallConstants.Nachos;

		case PRODUCT_IDS.BAKED_POTATO:
			return SupermallConstants.Baked_Potato;

		case PRODUCT_IDS.SANDWICH:
			return SupermallConstants.Sandwich;

		case PRODUCT_IDS.APPLE_JUICE:
			return SupermallConstants.Apple_Juice;

		case PRODUCT_IDS.PIZZA:
			return SupermallConstants.Pizza;

		case PRODUCT_IDS.POPSICLE:
			return SupermallConstants.Popsicle;

		case PRODUCT_IDS.FROZEN_YOGURT:
			return SupermallConstants.Frozon_Yogurt;

		case PRODUCT_IDS.ICECREAM:
			return SupermallConstants.Icecream;

		case PRODUCT_IDS.CREAM:
			return SupermallConstants.Cream;

		case PRODUCT_IDS.CHEESE:
			return SupermallConstants.Cheese;

		case PRODUCT_IDS.STRAWBERY_MILK_SHAKE:
			return SupermallConstants.Strawberry_Shake;

		case PRODUCT_IDS.YOGURT:
			return SupermallConstants.Yogurt;

		case PRODUCT_IDS.BUTTER:
			return SupermallConstants.Butter;

		case PRODUCT_IDS.STRABERRY_YOGURT:
			return SupermallConstants.Strawberry_Yogurt;

		case PRODUCT_IDS.Blade:
			return SupermallConstants.Blade;
		case PRODUCT_IDS.Blocks:
			return SupermallConstants.Blocks;

		case PRODUCT_IDS.CARROT:
			return SupermallConstants.Carrot;

		case PRODUCT_IDS.Pineapple:
			return SupermallConstants.Pineapple;

		case PRODUCT_IDS.Fish:
			return SupermallConstants.Fish;

		case PRODUCT_IDS.Chocolate:
			return SupermallConstants.Chocolate;

		case PRODUCT_IDS.Chocolate_Cake:
			return SupermallConstants.Chocolate_Cake;

		case PRODUCT_IDS.Peanut_butter:
			return SupermallConstants.Peanut_butter;

		case PRODUCT_IDS.Bread_slices:
			return SupermallConstants.Bread_slices;

		case PRODUCT_IDS.Coke:
			return SupermallConstants.Coke;

		case PRODUCT_IDS.Orange_Juice:
			return SupermallConstants.Orange_Juice;

		// Blocks also has its own case above, so this branch serves only the ids that are not
		// listed.
		default:
			return SupermallConstants.Blocks;
		}
	}

	/// <summary>
	/// Plain English names for the same ids. NONE still returns the SupermallConstants.Product
	/// value, and BANANA gets "Banana" here, unlike the localized version. Blocks has no case in
	/// this switch, so it reaches the default along with every other unlisted id.
	/// </summary>
	public static string getProductNameNonLocalised(PRODUCT_IDS id){
		switch (id) {
		case PRODUCT_IDS.NONE:
			return SupermallConstants.Product;
		case PRODUCT_IDS.APPLE:
			return "Apple";
		case PRODUCT_IDS.EGG:
			return "Egg";
		case PRODUCT_IDS.STRAWBERRY:
			return "Strawberry";
		case PRODUCT_IDS.MILK:
			return "Milk";

		case PRODUCT_IDS.BANANA:
			return "Banana";

		case PRODUCT_IDS.TOMATO:
			return "Tomato";

		case PRODUCT_IDS.POTATO:
			return "Potato";

		case PRODUCT_IDS.WHEAT:
			return "Wheat";

		case PRODUCT_IDS.CORN:
			return "Corn";

		case PRODUCT_IDS.COTTON:
			return "Cotton";

		case PRODUCT_IDS.SILK:
			return "Silk";

		case PRODUCT_IDS.SHIRT:
			return "Shirt";

		case PRODUCT_IDS.DRESS:
			return "Dress";

		case PRODUCT_IDS.HAT:
			return "Hat";

		case PRODUCT_IDS.SUIT:
			return "Suit";

		case PRODUCT_IDS.COTTON_FABRIC:
			return "Cotton fabric";

		case PRODUCT_IDS.SILK_FABRIC:
			return "Silk fabrik";

		case PRODUCT_IDS.MUFFIN:
			return "Muffin";

		case PRODUCT_IDS.PASTERY:
			return "Pastry";

		case PRODUCT_IDS.BROWNIE:
			return "Brownie";

		case PRODUCT_IDS.CHEESE_CAKE:
			return "Cheese Cake";

		case PRODUCT_IDS.DONUT:
			return "Donut";

		case PRODUCT_IDS.Apple_PIE:
			return "Apple Pie";

		case PRODUCT_IDS.BREAD:
			return "Bread";

		case PRODUCT_IDS.BAKED_POTATO_WRAP:
			return "Baked Potato Wrap";

		case PRODUCT_IDS.COOKIES:
			return "Cookies";

		case PRODUCT_IDS.CHOCKLATE_COOKIE:
			return "Product";

		case PRODUCT_IDS.BAGEL:
			return "Bagel";

		case PRODUCT_IDS.STRAWBERY_ROLL:
			return "Strawberry Roll";

		case PRODUCT_IDS.POPCORN:
			return "Popcorn";

		case PRODUCT_IDS.STRAWBERRY_JAM:
			return "Strawbery jam";

		case PRODUCT_IDS.CHEESE_BURGER:
			return "Cheese Burger";

		case PRODUCT_IDS.FRIES:
			return "Fries";

		case PRODUCT_IDS.NACHOS:
			return "Nachos";

		case PRODUCT_IDS.BAKED_POTATO:
			return "Baked Potato";

		case PRODUCT_IDS.SANDWICH:
			return "Sandwich";

		case PRODUCT_IDS.APPLE_JUICE:
			return "Apple Juice";

		case PRODUCT_IDS.PIZZA:
			return "Pizza";

		case PRODUCT_IDS.POPSICLE:
			return "Popsicle";

		case PRODUCT_IDS.FROZEN_YOGURT:
			return "Frozon Yogurt";

		case PRODUCT_IDS.ICECREAM:
			return "Icecream";

		case PRODUCT_IDS.CREAM:
			return "Cream";

		case PRODUCT_IDS.CHEESE:
			return "Cheese";

		case PRODUCT_IDS.STRAWBERY_MILK_SHAKE:
			return "Strawberry Shake";

		case PRODUCT_IDS.YOGURT:
			return "Yogurt";

		case PRODUCT_IDS.BUTTER:
			return "Butter";

		case PRODUCT_IDS.STRABERRY_YOGURT:
			return "Strawberry Yogurt";

		case PRODUCT_IDS.Blade:
			return "Blade";

		case PRODUCT_IDS.CARROT:
			return "Carrot";

		case PRODUCT_IDS.Pineapple:
			return "Pineapple";

		case PRODUCT_IDS.Fish:
			return "Fish";

		case PRODUCT_IDS.Chocolate:
			return "Chocolate";

		case PRODUCT_IDS.Chocolate_Cake:
			return "Chocolate Cake";

		case PRODUCT_IDS.Peanut_butter:
			return "Peanut Butter";

		case PRODUCT_IDS.Bread_slices:
			return "Bread Slices";

		case PRODUCT_IDS.Coke:
			return "Coke";

		case PRODUCT_IDS.Orange_Juice:
			return "Orange Juice";
			
		default:
			return "Blocks";
		}
	}
	
	
	/// <summary>
	/// Sums Qty over every table entry, tools and unsaleable items included; when all counts are 0
	/// the result is 0.
	/// </summary>
	public int totalItems(){
		int total = 0;
		for (int i = 0; i < productInfo.Length; i++) {
			total = total + productInfo [i].Qty;
		}
		return total;
	}

	/// <summary>
	/// Sums OrganicCount only over the products GetAllAvailableOrganinProduct returns. Blade,
	/// Blocks, products with no organic stock, and products below their AvailableLevelForMall that
	/// lack BFromSeller add nothing.
	/// </summary>
	public int totalItemsOrganic(){
		int total = 0;
		List<ProductInfo> products = GetAllAvailableOrganinProduct ();
		for (int i = 0; i < products.Count; i++) {
			total = total + products[i].OrganicCount;
		}
		return total;
	}

	/// <summary>
	/// For each distinct product id that SupermallEngine reports as assigned, adds that product's
	/// inventory Qty. An id missing from the table makes getProduct return null, and the Qty access
	/// then throws.
	/// </summary>
	public int totalItemAssignShelf(){
		int total = 0;
		List<int> productDistinct =  Singleton<SupermallEngine>.Instance.GetAssignProductsDistinct();
		for (int i = 0; i < productDistinct.Count; i++) {
			total = total +  getProduct((PRODUCT_IDS)productDistinct[i]).Qty;
		}
		return total;
	}
	
	/// <summary>
	/// Linear scan of the singleton's table by integer id; returns the first match, or null when
	/// none matches.
	/// </summary>
	public static ProductInfo GetProduct(int id){
		for (int i = 0; i < Instance.productInfo.Length; i++) {
			ProductInfo pinfo = Instance.productInfo[i];
			if(pinfo.Id == id){
				return pinfo;
			}
		}

		return null;
	}


	
	/// <summary>
	/// The same lookup by enum value, done through List.Find, which returns null when no entry
	/// matches. ToList builds a new list on every call, but the ProductInfo objects it finds are
	/// the table's own.
	/// </summary>
	public static ProductInfo GetProduct(PRODUCT_IDS id){
		return Instance.productInfo.ToList().Find(x => x.Id == (int)id);
	}
	
	
	/// <summary>
	/// Length of the whole table, tools and unsaleable entries included.
	/// </summary>
	public static int ProductCount(){
		return Instance.productInfo.Length;
	}
	
	
	
	/// <summary>
	/// Looks the product up and delegates to RemoveCount; an id absent from the table gives null,
	/// and the call throws a NullReferenceException.
	/// </summary>
	public static void RemoveProductQty(PRODUCT_IDS id,int qty){
		ProductInfo product = GetProduct (id);
		product.RemoveCount (qty);
	}
	
	/// <summary>
	/// Returns stock taken back from a shelf through AddCountClosingMall, passing the total and
	/// organic quantities separately.
	/// </summary>
	public static void addFromShelfRemainingItems(PRODUCT_IDS id,int qty,int organicQty){
		ProductInfo product = GetProduct (id);
		product.AddCountClosingMall (qty,organicQty);
	}
	
	/// <summary>
	/// Adds one production batch, whose size comes from the product's own ProductionUnit.
	/// </summary>
	public static void AddProductUnitQty(PRODUCT_IDS id){
		ProductInfo product = GetProduct (id);
		product.AddCount (product.ProductionUnit);
	}

	public static void AddProductUnitQty(PRODUCT_IDS id,int count){
		ProductInfo product = GetProduct (id);
		product.AddCount (count);
	}

	/// <summary>
	/// Passes the flag pair (true, false), the same pair getAllProductsForBarn uses when building
	/// its OrganicCount row.
	/// </summary>
	public static void AddProductUnitQtyOrganic(PRODUCT_IDS id,int count){
		ProductInfo product = GetProduct (id);
		product.AddCount (count,true,false);
	}
	
	/// <summary>
	/// Lower-case wrapper around GetProduct(PRODUCT_IDS) with the same null behaviour.
	/// </summary>
	public static ProductInfo getProduct(PRODUCT_IDS id){
		ProductInfo product = GetProduct (id);
		return product;
	}
	
	/// <summary>
	/// Scans every shelf without stopping early; returns true when any shelf's CurrentItemId equals
	/// the product's Id, and false when there are no shelves.
	/// </summary>
	private static bool isAlreadyAssigned(ProductInfo pinfo){
		bool returnValue = false;
		for (int i =0; i <Singleton<SupermallEngine>.Instance.Info.Shelves.Count; i++) {
			if(Singleton<SupermallEngine>.Instance.Info.Shelves[i].CurrentItemId==pinfo.Id){
				returnValue =true;
			}
		}
		return returnValue;
	}

	/// <summary>
	/// Because &amp;&amp; binds tighter than ||, an entry passes when it is saleable and either the
	/// requested category has integer value 0 and the entry is not a tool, or its category equals
	/// the requested one. It must then have Qty above 0 and sit on no shelf. Sort followed by
	/// Reverse returns the list in descending order of ProductInfo's own comparison.
	/// </summary>
	public static List<ProductInfo> GetProductsForCategory(CATEGORY category){
		List<ProductInfo> productlist = new List<ProductInfo>();
		for (int i = 0; i < Instance.productInfo.Length; i++) {
			ProductInfo pinfo = Instance.productInfo[i];
			if(pinfo.Saleable && (int)category==0 && pinfo.Category !=(int)CATEGORY.Tools ||  pinfo.Saleable &&(int)category==pinfo.Category){
			if(pinfo.Qty>0 && !isAlreadyAssigned(pinfo)){
					productlist.Add(pinfo);
				}
			}
		}
		productlist.Sort ();
		productlist.Reverse ();
		return productlist;
	}

	/// <summary>
	/// Same filter as the other overload, except stock must reach referenceQty instead of exceeding
	/// 0. For example, with referenceQty 3 a product holding 2 is left out, and with referenceQty 0
	/// empty products not on a shelf are included.
	/// </summary>
	public static List<ProductInfo> GetProductsForCategory(CATEGORY category,int referenceQty){
		List<ProductInfo> productlist = new List<ProductInfo>();
		for (int i = 0; i < Instance.productInfo.Length; i++) {
			ProductInfo pinfo = Instance.productInfo[i];
			if(pinfo.Saleable && (int)category==0 && pinfo.Category !=(int)CATEGORY.Tools ||  pinfo.Saleable &&(int)category==pinfo.Category){
				if(pinfo.Qty >=referenceQty && !isAlreadyAssigned(pinfo)){
					productlist.Add(pinfo);
				}
			}
		}
		productlist.Sort ();
		productlist.Reverse ();
		return productlist;
	}

	/// <summary>
	/// Field products unlocked by GameEngine.xpDetails.CURRENT_XP, regardless of stock, in table
	/// order without sorting; the other unlock checks in this class read XP.CurrentXP instead.
	/// </summary>
	public  static List<ProductInfo> GetFieldProduct(){
		List<ProductInfo> productlist = new List<ProductInfo>();
		for (int i = 0; i < Instance.productInfo.Length; i++) {
			ProductInfo pinfo = Instance.productInfo[i];
			if(pinfo.Category == (int)CATEGORY.Field && GameEngine.xpDetails.CURRENT_XP >=pinfo.LevelForUnlock){
				productlist.Add(pinfo);
			}
		}
		return productlist;
	}

	/// <summary>
	/// Grants 3 units once per field product. An entry whose LevelForUnlock is at most xp and whose
	/// Locked is false gets Locked set to true and 3 added, so a later call with the same or higher
	/// xp skips it. Example: two calls with xp 10 add 3 to each qualifying field product only on
	/// the first call. SetBarnCount runs once after the loop, even when nothing was added.
	/// </summary>
	public void AddQtyForNewProduct(int xp){
		for (int i = 0; i < Instance.productInfo.Length; i++) {
			ProductInfo pinfo = Instance.productInfo[i];
			if(xp >=pinfo.LevelForUnlock && !pinfo.Locked && pinfo.Category == (int)CATEGORY.Field){
				pinfo.Locked =true;
				pinfo.AddCount(3);
			}
		}
		UpdateBarn.SetBarnCount ();
	}


	/// <summary>
	/// True only for Id 5 and for Ids 51 through 58; the unlock lists below use it to leave those
	/// entries out.
	/// </summary>
	public bool isNewSamProduct(ProductInfo info){
		if (info.Id == 5 ||info.Id == 51 ||info.Id == 52 ||info.Id == 53 ||info.Id == 54 ||info.Id == 55 ||info.Id == 56 ||info.Id == 57 ||info.Id == 58) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Requires the unlock level to be reached, an id outside isNewSamProduct, and OrganicCreated
	/// false. Since &amp;&amp; binds tighter than ||, the inner test then keeps field products
	/// whose Locked is still false and every non-field product. A field product already granted by
	/// AddQtyForNewProduct is therefore dropped.
	/// </summary>
	public List<ProductInfo> getNewProductsUnlocked(){
		List<ProductInfo> productlist = new List<ProductInfo>();
		for (int i = 0; i < Instance.productInfo.Length; i++) {
			ProductInfo pinfo = Instance.productInfo[i];
			if(XP.CurrentXP >=pinfo.LevelForUnlock && !isNewSamProduct(pinfo) && !pinfo.OrganicCreated){
				if((!pinfo.Locked && pinfo.Category == (int)CATEGORY.Field) || (!(pinfo.Category == (int)CATEGORY.Field))&& !pinfo.OrganicCreated){
				productlist.Add(pinfo);
				}
			}
		}
		return productlist;
	}
	
	
	/// <summary>
	/// Saleable products whose unlock level is still above XP.CurrentXP. By the same precedence,
	/// field products pass when Locked is false, while non-field products also need Qty equal to 0
	/// and OrganicCreated false. The result stays in table order.
	/// </summary>
	public List<ProductInfo> getFutureUnlockingProducts(){
		List<ProductInfo> productlist = new List<ProductInfo>();
		for (int i = 0; i < Instance.productInfo.Length; i++) {
			ProductInfo pinfo = Instance.productInfo[i];
			if(pinfo.Saleable && XP.CurrentXP < pinfo.LevelForUnlock && !pinfo.OrganicCreated && pinfo.Id !=(int)PRODUCT_IDS.NONE){
				if((!pinfo.Locked && pinfo.Category == (int)CATEGORY.Field) || (!(pinfo.Category == (int)CATEGORY.Field))&& pinfo.Qty==0 && !pinfo.OrganicCreated){
				productlist.Add(pinfo);
				}
			}
		}
		return productlist;
	}
	
	
	
	
	/// <summary>
	/// Every non-field entry, tools and unsaleable ones included, with no stock or level check, in
	/// table order.
	/// </summary>
	public List<ProductInfo> getAllProducts(){
		List<ProductInfo> productlist = new List<ProductInfo>();
		for (int i = 0; i < Instance.productInfo.Length; i++) {
			ProductInfo pinfo = Instance.productInfo[i];
			if(pinfo.Category != (int)CATEGORY.Field){
				productlist.Add(pinfo);
			}
		}
		return productlist;
	}
	
	/// <summary>
	/// Builds separate rows for display: each stocked product yields a new ProductInfo holding its
	/// OrganicCount and another holding its NonOrganic count, skipping whichever is 0. Example: 2
	/// organic and 5 non-organic give two rows. These are new objects, so changing them leaves the
	/// table untouched.
	/// </summary>
	public List<ProductInfo> getAllProductsForBarn(){
		List<ProductInfo> productlist = new List<ProductInfo>();
		List<ProductInfo> products =  GetAllAvailableProduct();
		products.Sort ();
		products.Reverse ();
		for (int i = 0; i < products.Count; i++) {
			ProductInfo pinfo = products[i];
			if(pinfo.Qty >0){
				if((int)pinfo.OrganicCount > 0){
					ProductInfo NewPinfo = new ProductInfo(pinfo.Id,0,0);
					NewPinfo.AddCount(pinfo.OrganicCount,true,false);
					productlist.Add(NewPinfo);
				}
				if((int)pinfo.NonOrganic > 0){
					ProductInfo NewPinfo = new ProductInfo(pinfo.Id,0,0);
					NewPinfo.AddCount(pinfo.NonOrganic,false,false);
					productlist.Add(NewPinfo);
				}
			}
		}
		
		return productlist;
	}
	/// <summary>
	/// Unlocked, saleable products outside isNewSamProduct with an OrganicCount of at least 0, in
	/// table order and without a stock check.
	/// </summary>
	public List<ProductInfo> getAllProductsUnlocked(){
		List<ProductInfo> productlist = new List<ProductInfo>();
		for (int i = 0; i < Instance.productInfo.Length; i++) {
			ProductInfo pinfo = Instance.productInfo[i];
			if(XP.CurrentXP >=pinfo.LevelForUnlock && !isNewSamProduct(pinfo) && pinfo.Saleable && pinfo.OrganicCount >=0){
				productlist.Add(pinfo);
			}
		}
		return productlist;
	}

	/// <summary>
	/// Any entry with Qty above 0, tools and unsaleable items included, in descending order of
	/// ProductInfo's comparison; getAllProductsForBarn builds on this list.
	/// </summary>
	public static List<ProductInfo> GetAllAvailableProduct(){
		List<ProductInfo> productlist = new List<ProductInfo>();
		for (int i = 0; i < Instance.productInfo.Length; i++) {
			ProductInfo pinfo = Instance.productInfo[i];
			if(pinfo.Qty >0){
				productlist.Add(pinfo);
			}
		}
		productlist.Sort ();
		productlist.Reverse ();
		return productlist;
	}

	/// <summary>
	/// Candidates use the getAllProductsUnlocked filter, minus NONE, WHEAT and CORN. Random.Range
	/// with int arguments excludes the upper bound, so the index runs from 0 to Count - 1. With no
	/// candidates it returns 0, and indexing the empty list throws ArgumentOutOfRangeException.
	/// </summary>
	public int GetRandomAvailableProduct()
	{
		List<ProductInfo> productlist = new List<ProductInfo>();
		for (int i = 0; i < Instance.productInfo.Length; i++) {
			ProductInfo pinfo = Instance.productInfo[i];
			if(XP.CurrentXP >= pinfo.LevelForUnlock && !isNewSamProduct(pinfo) && pinfo.Saleable && pinfo.OrganicCount >= 0 && pinfo.Id != (int)PRODUCT_IDS.NONE && pinfo.Id != (int)PRODUCT_IDS.WHEAT && pinfo.Id != (int)PRODUCT_IDS.CORN)
			{
				productlist.Add(pinfo);
			}
		}
		return productlist[Random.Range(0,productlist.Count)].Id;
	}
	
	/// <summary>
	/// Blade and Blocks are excluded. Every other entry needs XP.CurrentXP at or above
	/// AvailableLevelForMall, or BFromSeller set, plus an OrganicCount above 0. The result is
	/// sorted descending and also feeds totalItemsOrganic.
	/// </summary>
	public  static List<ProductInfo> GetAllAvailableOrganinProduct(){
		List<ProductInfo> productlist = new List<ProductInfo>();
		for (int i = 0; i < Instance.productInfo.Length; i++) {
			ProductInfo pinfo = Instance.productInfo[i];
			if(pinfo.Id != (int)PRODUCT_IDS.Blade &&pinfo.Id != (int)PRODUCT_IDS.Blocks){
			if(XP.CurrentXP >= pinfo.AvailableLevelForMall || pinfo.BFromSeller){
			if(pinfo.OrganicCount>0){
				productlist.Add(pinfo);
			}
			}
			}
		}
		productlist.Sort ();
		productlist.Reverse ();
		return productlist;
	}

	/// <summary>
	/// Checks only that NonOrganic is above 0, with no level, tool or saleable filter, unlike the
	/// organic version above.
	/// </summary>
	public static List<ProductInfo> GetAllAvailableNonOrganinProduct(){
		List<ProductInfo> productlist = new List<ProductInfo>();
		for (int i = 0; i < Instance.productInfo.Length; i++) {
			ProductInfo pinfo = Instance.productInfo[i];
				if(pinfo.NonOrganic>0){
					productlist.Add(pinfo);
				}
		}
		productlist.Sort ();
		productlist.Reverse ();
		return productlist;
	}
	
	/// <summary>
	/// Every saleable entry, whether or not it has stock, sorted descending.
	/// </summary>
	public  List<ProductInfo> GetProductForMall(){
		List<ProductInfo> productlist = new List<ProductInfo>();
		for (int i = 0; i < Instance.productInfo.Length; i++) {
			ProductInfo pinfo = Instance.productInfo[i];
			if(pinfo.Saleable){
				productlist.Add(pinfo);
			}
		}
		productlist.Sort ();
		productlist.Reverse ();
		return productlist;
	}

	/// <summary>
	/// Saleable entries with OrganicCount above 0. There is no AvailableLevelForMall or BFromSeller
	/// check here, so products below their mall level that hold organic stock are listed too.
	/// </summary>
	public  List<ProductInfo> GetOrganicProducts(){
		List<ProductInfo> productlist = new List<ProductInfo>();
		for (int i = 0; i < Instance.productInfo.Length; i++) {
			ProductInfo pinfo = Instance.productInfo[i];
			if(pinfo.Saleable && pinfo.OrganicCount > 0){
				productlist.Add(pinfo);
			}
		}
		productlist.Sort ();
		productlist.Reverse ();
		return productlist;
	}
	

	
}

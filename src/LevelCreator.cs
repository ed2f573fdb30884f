/*
 * Holds static per-building configuration tables, each indexed first by a factory row. Every table
 * has exactly two rows, 0 and 1, so valid factory indexes are 0 and 1, and all tables must gain a
 * row together when a building is added.
 */
using UnityEngine;

public class LevelCreator {
	public const int ID_FOR_APPLE_TREE = 0;
	public const int ID_FOR_MILK_FACTORY = 1;
	public const int ID_FOR_EGG_FACTORY = 2;

	//which production is unlocked at various level of upgrades
	public static int[,] MAX_AND_DEFAULT_UNLOACKED_PRODUCRION_ITEMS_FOR_FACTORY = {
		{ 5,2},//APPLE TREE
		{5,2} //bread factory      //FIRST VALUE AS INDEX STARTS FROM ZERO.
	};
    /// <summary>
    /// One upgrade maximum per factory row. Each row of FACTORY_UPGRADE_TIME_PER_UPGRADE holds that
    /// many values, five, one per upgrade level.
    /// </summary>
    public static int[] MAX_UPGRADES_OF_FACORIES = { 5, 5 };
	public static int[] FACTORY_CONSTRUCTION_TIME = { 0,10000};// how much time required to contruct the building in milliesconds at each level 0 is when this biuilt

	//here factory 1 or applltree has two upgrades
	public static int[,,] FACTORY_PRODUCTION_TIME_PER_UPGRADE = {
		{ {10,3000},{11,3000} }, //apple tree
		{ { 10,3000},{ 11,3000} } // default bread factory 
	};
	public static int[,] FACTORY_UPGRADE_TIME_PER_UPGRADE = {
		{10000,10000,10000,10000,10000 }, //apple tree //for each upgrade level value
		{10000,10000 ,10000,10000,10000 } // default bread factory  
	};
	/// <summary>
	/// Each row lists the product numbers a factory makes, here 10 and 11. These match
	/// ProductsDesigne.PRODUCT_STRWBERRY and PRODUCT_MILK.
	/// </summary>
	public static int[,] PRODUCTS_PRODUCED_BY_FACTORY = {
		{ 10 }, //appletree produces
		{ 11}, // bread factory product
    };
    public static int[,] MAX_ROWS_COLS_REQUIRED = {
        {3,3},
        {3,3}, // default bread factory  
    };
    public static string[,] IMAGES_REQUIRED_AS_PER_STATES = {
        {"3","3"},
        {"3","3"}, // default bread factory  
    };
}

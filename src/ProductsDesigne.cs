/*
 * Defines integer product ids and a recipe table built from them.
 */
using UnityEngine;

public class ProductsDesigne {
	public const int PRODUCT_WHEAT = 0;
	public const int PRODUCT_TOMATO = 1;
	public const int PRODUCT_CORN = 2;
	public const int PRODUCT_PINEAPPLE = 3;
	public const int PRODUCT_CARROT = 4;
	public const int PRODUCT_POTATO = 5;
	public const int PRODUCT_BANANA = 6;
	public const int PRODUCT_CACAO = 7;
	public const int PRODUCT_COTTON = 8;
	public const int PRODUCT_SILK = 9;
    public const int PRODUCT_STRWBERRY = 10;
    public const int PRODUCT_MILK = 11;
    public const int PRODUCT_EGG = 12;

    /// <summary>
    /// Instance field holding one recipe per row as {product id, quantity} pairs; for example, row
    /// 0 needs 2 wheat and 1 corn.
    /// </summary>
    public int[,,] PRODUCT_REQUIRED_INGREDIENTS = {
	{ {PRODUCT_WHEAT,2}, {PRODUCT_CORN,1} },
	{ {PRODUCT_WHEAT,2}, {PRODUCT_CARROT,1} }
    };

}

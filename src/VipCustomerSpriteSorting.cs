/*
 * Sets the draw order of every body-part sprite of a two-sided customer figure (a front set, a
 * back set and a shadow) each frame, and also in the editor because of ExecuteInEditMode. Update
 * first picks a base order from the figure's position. In the map and friends scenes that base
 * comes from the map tile's layer value; elsewhere it comes from world height. Update then adds a
 * fixed offset per part, so the parts keep the same stacking relative to each other. behindLift
 * moves all the same renderers together onto the background or default sorting layer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VipCustomerSpriteSorting : CustomerSpriteSorting
{

	/// <summary>
	/// Supplies the position and map details; Update reads it in the map and friends scenes, so it
	/// must be assigned there.
	/// </summary>
	public MapCustomer customer;

	/// <summary>
	/// Recomputed on every Update, so any value entered by hand is overwritten on the next frame.
	/// </summary>
	public int SortingOrder;
	[Header("Front")]
	public SpriteRenderer Front_Vip_Custmer_Head;
	public SpriteRenderer Front_Vip_Custmer_Body; 
	public SpriteRenderer Front_Vip_Custmer_R_leg_U; 
	public SpriteRenderer Front_Vip_Custmer_R_leg_L; 
	public SpriteRenderer Front_Vip_Custmer_R_leg_Feet; 
	public SpriteRenderer Front_Vip_Custmer_L_leg_U; 
	public SpriteRenderer Front_Vip_Custmer_L_leg_L; 
	public SpriteRenderer Front_Vip_Custmer_L_leg_Feet; 
	public SpriteRenderer Front_Vip_Custmer_L_hand_U; 
	public SpriteRenderer Front_Vip_Custmer_L_hand_L; 
	public SpriteRenderer Front_Vip_Custmer_R_hand_U; 
	public SpriteRenderer Front_Vip_Custmer_R_hand_L; 
	public SpriteRenderer Front_Vip_Custmer_R_hand_Palm; 
	public SpriteRenderer Front_Vip_Custmer_L_hand_Palm; 
	public SpriteRenderer Front_Vip_Custmer_Basket; 
	/// <summary>
	/// Offsets added to the base for the front parts. The head sits at the base itself; negative
	/// offsets draw behind it and positive ones over it. For example, with base 100 the body is 85
	/// and the left upper hand is 119.
	/// </summary>
	const int c_Front_Vip_Custmer_Head = 0;
	const int c_Front_Vip_Custmer_Body = -15;
	const int c_Front_Vip_Custmer_R_leg_U = -17;
	const int c_Front_Vip_Custmer_R_leg_L = -20;
	const int c_Front_Vip_Custmer_R_leg_Feet = 0;
	const int c_Front_Vip_Custmer_L_leg_U = -16;
	const int c_Front_Vip_Custmer_L_leg_L = 12;
	const int c_Front_Vip_Custmer_L_leg_Feet =8;
	const int c_Front_Vip_Custmer_L_hand_U = 19;
	const int c_Front_Vip_Custmer_L_hand_L = 18;
	const int c_Front_Vip_Custmer_R_hand_U = -18;
	const int c_Front_Vip_Custmer_R_hand_L = -19;
	const int c_Front_Vip_Custmer_R_hand_Palm = -20;
	const int c_Front_Vip_Custmer_L_hand_Palm = 13;
	const int c_Front_Vip_Custmer_Basket = 12;

	[Header("Back")]
	const int c_Back_Vip_Custmer_Head = -2;
	const int c_Back_Vip_Custmer_Body = 0;
	const int c_Back_Vip_Custmer_L_leg_U = -11;
	const int c_Back_Vip_Custmer_L_leg_L = -9;
	const int c_Back_Vip_Custmer_L_leg_Feet = -3;
	const int c_Back_Vip_Custmer_R_leg_U = -4;
	const int c_Back_Vip_Custmer_R_leg_L = 0;
	const int c_Back_Vip_Custmer_R_leg_Feet = 0;

	const int c_Back_Vip_Custmer_R_hand_U = -13;
	const int c_Back_Vip_Custmer_R_hand_L = -36;
	const int c_Back_Vip_Custmer_L_hand_U = 6;
	const int c_Back_Vip_Custmer_L_hand_L = 6;
	const int c_Back_Vip_Custmer_R_hand_Palm = 1;
	const int c_Back_Vip_Custmer_Basket = 0;
	const int c_Back_Vip_Custmer_R_hand_Palm_02 = -5;
	const int c_Shaddow = -40;
	public SpriteRenderer Back_Vip_Custmer_Head; 
	public SpriteRenderer Back_Vip_Custmer_Body; 
	public SpriteRenderer Back_Vip_Custmer_L_leg_U; 
	public SpriteRenderer Back_Vip_Custmer_L_leg_L; 
	public SpriteRenderer Back_Vip_Custmer_L_leg_Feet; 
	public SpriteRenderer Back_Vip_Custmer_R_leg_U; 
	public SpriteRenderer Back_Vip_Custmer_R_leg_L; 
	public SpriteRenderer Back_Vip_Custmer_R_leg_Feet; 
	public SpriteRenderer Back_Vip_Custmer_R_hand_U; 
	public SpriteRenderer Back_Vip_Custmer_R_hand_L; 
	public SpriteRenderer Back_Vip_Custmer_L_hand_U; 
	public SpriteRenderer Back_Vip_Custmer_L_hand_L; 
	public SpriteRenderer Back_Vip_Custmer_R_hand_Palm; 
	public SpriteRenderer Back_Vip_Custmer_Basket; 
	public SpriteRenderer Back_Vip_Custmer_R_hand_Palm_02; 
	public SpriteRenderer SHADDOW; 

	void Update()
	{
		// In the map and friends scenes the base depends on the customer's details; every other
		// scene uses the world-height rule below.
		if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) ||Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME)) { 
			if (customer.MapCustomerDetails != null) {
				Vector3 raycasPos = Vector3.zero;
				// Samples the point 0.5 units below the customer, converts it from screen to
				// isometric coordinates, and rounds each axis to the nearest tile index.
				raycasPos = IsoTools.IsoWorld.Instance.ScreenToIso ((Vector2)(customer.transform.position - new Vector3 (0f, 0.5f, 0f)));
				Vector3 newPos = Vector3.zero;

				int posX = Mathf.RoundToInt (raycasPos.x);
				int posY = Mathf.RoundToInt (raycasPos.y);
				// The tile's layer value is scaled by 4 and truncated; for example, a layer value
				// of 12.6 gives 50.4, which becomes base 50.
				newPos.y = Util.getLayerValue (MapInfo.tileIndex [posX, posY], 1);
				SortingOrder = (int)(newPos.y * 4);
			} else {
				// Without map details the base is y times 1000, so a higher position gives a
				// higher order, the reverse of the rule used outside these scenes.
				SortingOrder = Mathf.RoundToInt (transform.position.y * 1000);
			}
          }
           else {
		// Here y = -2.3 gives 2300 and y = 1.5 gives -1500, so figures lower on screen receive
		// higher orders and draw over those above them.
		SortingOrder =Mathf.RoundToInt(transform.position.y*-1000);
          }
		// Each part gets the base plus its offset; with base 2300 the body is 2285, the back head
		// 2298 and the shadow 2260.
		Front_Vip_Custmer_Head.sortingOrder = SortingOrder;
		Front_Vip_Custmer_Body.sortingOrder = SortingOrder+c_Front_Vip_Custmer_Body;
		Front_Vip_Custmer_R_leg_U.sortingOrder = SortingOrder+c_Front_Vip_Custmer_R_leg_U;
		Front_Vip_Custmer_R_leg_L.sortingOrder = SortingOrder+c_Front_Vip_Custmer_R_leg_L;
		// The right feet, front here and back below, take the base directly; both of their offsets
		// are 0.
		Front_Vip_Custmer_R_leg_Feet.sortingOrder = SortingOrder;
		Front_Vip_Custmer_L_leg_U.sortingOrder = SortingOrder+c_Front_Vip_Custmer_L_leg_U;
		Front_Vip_Custmer_L_leg_L.sortingOrder = SortingOrder+c_Front_Vip_Custmer_L_leg_L;
		Front_Vip_Custmer_L_leg_Feet.sortingOrder = SortingOrder+c_Front_Vip_Custmer_L_leg_Feet;
		Front_Vip_Custmer_L_hand_U.sortingOrder = SortingOrder+c_Front_Vip_Custmer_L_hand_U;
		Front_Vip_Custmer_L_hand_L.sortingOrder = SortingOrder+c_Front_Vip_Custmer_L_hand_L;
		Front_Vip_Custmer_R_hand_U.sortingOrder = SortingOrder+c_Front_Vip_Custmer_R_hand_U;
		Front_Vip_Custmer_R_hand_L.sortingOrder = SortingOrder+c_Front_Vip_Custmer_R_hand_L;
		Front_Vip_Custmer_R_hand_Palm.sortingOrder = SortingOrder+c_Front_Vip_Custmer_R_hand_Palm;
		Front_Vip_Custmer_L_hand_Palm.sortingOrder = SortingOrder+c_Front_Vip_Custmer_L_hand_Palm;
		Front_Vip_Custmer_Basket.sortingOrder = SortingOrder+c_Front_Vip_Custmer_Basket;
		Back_Vip_Custmer_Head.sortingOrder = SortingOrder+c_Back_Vip_Custmer_Head;
		Back_Vip_Custmer_Body.sortingOrder = SortingOrder+c_Back_Vip_Custmer_Body;
		Back_Vip_Custmer_R_leg_U.sortingOrder = SortingOrder+c_Back_Vip_Custmer_R_leg_U;
		Back_Vip_Custmer_R_leg_L.sortingOrder = SortingOrder+c_Back_Vip_Custmer_R_leg_L;
		Back_Vip_Custmer_R_leg_Feet.sortingOrder = SortingOrder;
		Back_Vip_Custmer_L_leg_U.sortingOrder = SortingOrder+c_Back_Vip_Custmer_L_leg_U;
		Back_Vip_Custmer_L_leg_L.sortingOrder = SortingOrder+c_Back_Vip_Custmer_L_leg_L;
		Back_Vip_Custmer_L_leg_Feet.sortingOrder = SortingOrder+c_Back_Vip_Custmer_L_leg_Feet;
		Back_Vip_Custmer_L_hand_U.sortingOrder = SortingOrder+c_Back_Vip_Custmer_L_hand_U;
		Back_Vip_Custmer_L_hand_L.sortingOrder = SortingOrder+c_Back_Vip_Custmer_L_hand_L;
		Back_Vip_Custmer_R_hand_U.sortingOrder = SortingOrder+c_Back_Vip_Custmer_R_hand_U;
		Back_Vip_Custmer_R_hand_L.sortingOrder = SortingOrder+c_Back_Vip_Custmer_R_hand_L;
		Back_Vip_Custmer_R_hand_Palm.sortingOrder = SortingOrder+c_Back_Vip_Custmer_R_hand_Palm;
		Back_Vip_Custmer_R_hand_Palm_02.sortingOrder = SortingOrder+c_Back_Vip_Custmer_R_hand_Palm_02;
		Back_Vip_Custmer_Basket.sortingOrder = SortingOrder+c_Back_Vip_Custmer_Basket;
		SHADDOW.sortingOrder = SortingOrder+c_Shaddow;
	}

	public override void behindLift(bool behind) {
		// Runs the base handling first, then moves every renderer to the chosen layer. The order
		// values are left unchanged, so the parts keep their stacking within the new layer.
		base.behindLift (behind);
		string layerName = SupermallConstants.bgLayer;
		if (behind) {
			layerName = SupermallConstants.bgLayer;
		} else {
			layerName = SupermallConstants.defaultLayer;
		}
		Front_Vip_Custmer_Head.sortingLayerName = layerName;
		Front_Vip_Custmer_Body.sortingLayerName = layerName;
		Front_Vip_Custmer_R_leg_U.sortingLayerName = layerName;
		Front_Vip_Custmer_R_leg_L.sortingLayerName = layerName;
		Front_Vip_Custmer_R_leg_Feet.sortingLayerName = layerName;
		Front_Vip_Custmer_L_leg_U.sortingLayerName = layerName;
		Front_Vip_Custmer_L_leg_L.sortingLayerName = layerName;
		Front_Vip_Custmer_L_leg_Feet.sortingLayerName = layerName;
		Front_Vip_Custmer_L_hand_U.sortingLayerName = layerName;
		Front_Vip_Custmer_L_hand_L.sortingLayerName = layerName;
		Front_Vip_Custmer_R_hand_U.sortingLayerName = layerName;
		Front_Vip_Custmer_R_hand_L.sortingLayerName = layerName;
		Front_Vip_Custmer_R_hand_Palm.sortingLayerName = layerName;
		Front_Vip_Custmer_L_hand_Palm.sortingLayerName = layerName;
		Front_Vip_Custmer_Basket.sortingLayerName = layerName;
		Back_Vip_Custmer_Head.sortingLayerName = layerName;
		Back_Vip_Custmer_Body.sortingLayerName = layerName;
		Back_Vip_Custmer_R_leg_U.sortingLayerName = layerName;
		Back_Vip_Custmer_R_leg_L.sortingLayerName = layerName;
		Back_Vip_Custmer_R_leg_Feet.sortingLayerName = layerName;
		Back_Vip_Custmer_L_leg_U.sortingLayerName = layerName;
		Back_Vip_Custmer_L_leg_L.sortingLayerName = layerName;
		Back_Vip_Custmer_L_leg_Feet.sortingLayerName = layerName;
		Back_Vip_Custmer_L_hand_U.sortingLayerName = layerName;
		Back_Vip_Custmer_L_hand_L.sortingLayerName = layerName;
		Back_Vip_Custmer_R_hand_U.sortingLayerName = layerName;
		Back_Vip_Custmer_R_hand_L.sortingLayerName = layerName;
		Back_Vip_Custmer_R_hand_Palm.sortingLayerName = layerName;
		Back_Vip_Custmer_R_hand_Palm_02.sortingLayerName = layerName;
		Back_Vip_Custmer_Basket.sortingLayerName = layerName;
		SHADDOW.sortingLayerName = layerName;


	}
		
}

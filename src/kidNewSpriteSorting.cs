/*
 * Sets the draw order of every body-part sprite of a two-sided kid figure (front set, back set and
 * shadow) each frame, also in the editor. Update picks a base order, then adds a fixed offset per
 * part. In the map and friends scenes the base comes from the layer value of the map tile under
 * the figure; without map details it is the height times -10, and in other scenes the height times
 * -1000. behindLift moves all the renderers together onto the background or default sorting layer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class kidNewSpriteSorting : CustomerSpriteSorting
{
	/// <summary>
	/// Supplies the position and map details read by Update in the map and friends scenes, so it
	/// must be assigned there.
	/// </summary>
	public MapCustomer customer;

	/// <summary>
	/// Overwritten by every Update, so a value entered by hand does not persist.
	/// </summary>
	public int SortingOrder;
	[Header("Front")]
	public SpriteRenderer Front_Body;
	public SpriteRenderer Front_Head;
	public SpriteRenderer Front_RU_LEG;
	public SpriteRenderer Front_RL_LEG;
	public SpriteRenderer Front_R_FEET;
	public SpriteRenderer Front_LU_LEG;
	public SpriteRenderer Front_LL_LEG;
	public SpriteRenderer Front_L_FEET;
	public SpriteRenderer Front_LU_Hand;
	public SpriteRenderer Front_LL_hand;
	public SpriteRenderer Front_L_palm1;
	public SpriteRenderer Front_L_palm;
	public SpriteRenderer Front_RU_Hand;
	public SpriteRenderer Front_RL_hand;
	public SpriteRenderer Front_R_palm;
	/// <summary>
	/// No front offset is negative, so the base is the lowest front value. With base 40, the right
	/// foot is 40, the body 50 and the left palm 54, so the left palms draw over the body and head.
	/// </summary>
	const int c_Front_Body = 10;
	const int c_Front_Head = 11;
	const int c_Front_RU_LEG = 6;
	const int c_Front_RL_LEG = 0;
	const int c_Front_R_FEET = 0;
	const int c_Front_LU_LEG = 9;
	const int c_Front_LL_LEG = 0;
	const int c_Front_L_FEET = 0;
	const int c_Front_LU_Hand = 12;
	const int c_Front_LL_hand = 11;
	const int c_Front_L_palm1 = 13;
	const int c_Front_L_palm = 14;
	const int c_Front_RU_Hand = 0;
	const int c_Front_RL_hand = 0;
	const int c_Front_R_palm = 0;


	[Header("Back")]
	public SpriteRenderer Back_Body;
	public SpriteRenderer Back_Head;
	public SpriteRenderer Back_RU_LEG;
	public SpriteRenderer Back_RL_LEG;
	public SpriteRenderer Back_R_FEET;
	public SpriteRenderer Back_LU_LEG;
	public SpriteRenderer Back_LL_LEG;
	public SpriteRenderer Back_L_FEET;
	public SpriteRenderer Back_LU_Hand;
	public SpriteRenderer Back_LL_hand;
	public SpriteRenderer Back_L_palm;
	public SpriteRenderer Back_RU_Hand;
	public SpriteRenderer Back_RL_hand;
	public SpriteRenderer Back_R_palm1;
	public SpriteRenderer Back_R_palm;
	public SpriteRenderer Shaddow;
	/// <summary>
	/// Among the back parts, the right upper hand at 14 is the highest and the head at 0 sits under
	/// the body at 10.
	/// </summary>
	const int c_Back_Body = 10;
	const int c_Back_Head = 0;
	const int c_Back_RU_LEG = 9;
	const int c_Back_RL_LEG = 8;
	const int c_Back_R_FEET = 0;
	const int c_Back_LU_LEG = 7;
	const int c_Back_LL_LEG = 0;
	const int c_Back_L_FEET = 0;
	const int c_Back_LU_Hand = 0;
	const int c_Back_LL_hand = 0;
	const int c_Back_L_palm = 0;
	const int c_Back_RU_Hand = 14;
	const int c_Back_RL_hand = 13;
	const int c_Back_R_palm1 = 13;
	const int c_Back_R_palm = 12;
	void Update()
	{	if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) ||Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME)) { 
			if (customer.MapCustomerDetails != null) {
				Vector3 raycasPos = Vector3.zero;
				// Setting y to 0.5 makes the sampled point half a unit below the customer before
				// conversion to isometric coordinates and rounding to tile indices.
				raycasPos.y = 0.5f;
				raycasPos = IsoTools.IsoWorld.Instance.ScreenToIso ((Vector2)(customer.transform.position - raycasPos));
				Vector3 newPos = Vector3.zero;

				int posX = Mathf.RoundToInt (raycasPos.x);
				int posY = Mathf.RoundToInt (raycasPos.y);
				// The layer value is scaled by 4 and truncated; for example, 7.3 gives 29.2, which
				// becomes 29.
				newPos.y = Util.getLayerValue (MapInfo.tileIndex [posX, posY], 1);
				SortingOrder = (int)(newPos.y * 4);
			} else {
				// This rule is coarser than the -1000 scale used outside these scenes; y = 2.26
				// gives -22.6, which rounds to -23.
				SortingOrder = Mathf.RoundToInt (transform.position.y * -10);
			}
		} else {
			// Outside the map and friends scenes, y = -0.35 gives a base of 350.
			SortingOrder =Mathf.RoundToInt(transform.position.y*-1000);
		}

		Front_Body.sortingOrder = SortingOrder + c_Front_Body;
		Front_Head.sortingOrder = SortingOrder + c_Front_Head;
		Front_RU_LEG.sortingOrder = SortingOrder + c_Front_RU_LEG;
		Front_RL_LEG.sortingOrder = SortingOrder + c_Front_RL_LEG;
		Front_R_FEET.sortingOrder = SortingOrder + c_Front_R_FEET;
		Front_LU_LEG.sortingOrder = SortingOrder + c_Front_LU_LEG;
		Front_LL_LEG.sortingOrder = SortingOrder + c_Front_LL_LEG;
		Front_L_FEET.sortingOrder = SortingOrder + c_Front_L_FEET;
		Front_LU_Hand.sortingOrder = SortingOrder + c_Front_LU_Hand;
		Front_LL_hand.sortingOrder = SortingOrder + c_Front_LL_hand;
		Front_L_palm1.sortingOrder = SortingOrder + c_Front_L_palm1;
		Front_L_palm.sortingOrder = SortingOrder + c_Front_L_palm;
		Front_RU_Hand.sortingOrder = SortingOrder + c_Front_RU_Hand;
		Front_RL_hand.sortingOrder = SortingOrder + c_Front_RL_hand;
		Front_R_palm.sortingOrder = SortingOrder + c_Front_R_palm;
		Back_Body.sortingOrder = SortingOrder + c_Back_Body;
		Back_Head.sortingOrder = SortingOrder + c_Back_Head;
		Back_RU_LEG.sortingOrder = SortingOrder + c_Back_RU_LEG;
		Back_RL_LEG.sortingOrder = SortingOrder + c_Back_RL_LEG;
		Back_R_FEET.sortingOrder = SortingOrder + c_Back_R_FEET;
		Back_LU_LEG.sortingOrder = SortingOrder + c_Back_LU_LEG;
		Back_LL_LEG.sortingOrder = SortingOrder + c_Back_LL_LEG;
		Back_L_FEET.sortingOrder = SortingOrder + c_Back_L_FEET;
		Back_LU_Hand.sortingOrder = SortingOrder + c_Back_LU_Hand;
		Back_LL_hand.sortingOrder = SortingOrder + c_Back_LL_hand;
		Back_L_palm.sortingOrder = SortingOrder + c_Back_L_palm;
		Back_RU_Hand.sortingOrder = SortingOrder + c_Back_RU_Hand;
		Back_RL_hand.sortingOrder = SortingOrder + c_Back_RL_hand;
		Back_R_palm.sortingOrder = SortingOrder + c_Back_R_palm;
		Back_R_palm1.sortingOrder = SortingOrder + c_Back_R_palm1;
		// The shadow sits one below the base, which is under every part, since no offset in this
		// class is negative.
		Shaddow.sortingOrder = SortingOrder + -1;
		
	
	}

	public override void behindLift(bool behind) {
		// Runs the base handling first, then puts every renderer, including the shadow, on the
		// background layer when behind is true and on the default layer otherwise.
		base.behindLift (behind);
		string layerName = SupermallConstants.bgLayer;
		if (behind) {
			layerName = SupermallConstants.bgLayer;
		} else {
			layerName = SupermallConstants.defaultLayer;
		}
		Front_Body.sortingLayerName = layerName;
		Front_Head.sortingLayerName = layerName;
		Front_RU_LEG.sortingLayerName = layerName;
		Front_RL_LEG.sortingLayerName = layerName;
		Front_R_FEET.sortingLayerName = layerName;
		Front_LU_LEG.sortingLayerName = layerName;
		Front_LL_LEG.sortingLayerName = layerName;
		Front_L_FEET.sortingLayerName = layerName;
		Front_LU_Hand.sortingLayerName = layerName;
		Front_LL_hand.sortingLayerName = layerName;
		Front_L_palm1.sortingLayerName = layerName;
		Front_L_palm.sortingLayerName = layerName;
		Front_RU_Hand.sortingLayerName = layerName;
		Front_RL_hand.sortingLayerName = layerName;
		Front_R_palm.sortingLayerName = layerName;
		Back_Body.sortingLayerName = layerName;
		Back_Head.sortingLayerName = layerName;
		Back_RU_LEG.sortingLayerName = layerName;
		Back_RL_LEG.sortingLayerName = layerName;
		Back_R_FEET.sortingLayerName = layerName;
		Back_LU_LEG.sortingLayerName = layerName;
		Back_LL_LEG.sortingLayerName = layerName;
		Back_L_FEET.sortingLayerName = layerName;
		Back_LU_Hand.sortingLayerName = layerName;
		Back_LL_hand.sortingLayerName = layerName;
		Back_L_palm.sortingLayerName = layerName;
		Back_RU_Hand.sortingLayerName = layerName;
		Back_RL_hand.sortingLayerName = layerName;
		Back_R_palm.sortingLayerName = layerName;
		Back_R_palm1.sortingLayerName = layerName;
		Shaddow.sortingLayerName = layerName;
	}
}

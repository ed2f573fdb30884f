/*
 * Sets the draw order of a grandmother customer's sprite parts so she layers by position and her
 * limbs stack in a fixed order. Update turns the scene and position into one base sorting order.
 * It then writes base plus a constant offset into all thirty-one renderers: fifteen back-view,
 * fifteen front-view and the shadow. behindLift separately moves every renderer to a background or
 * default sorting layer. Update never touches layer names, so that choice lasts until the next
 * behindLift call.
 */
using UnityEngine;

/// <summary>
/// With this attribute Update also runs in the editor, so part orders are rewritten while editing,
/// not only in play.
/// </summary>
[ExecuteInEditMode]
public class GrandmaSpriteSorting : CustomerSpriteSorting
{
	/// <summary>
	/// Must be assigned for the map and friends scenes, where Update reads its map details and
	/// transform.
	/// </summary>
	public MapCustomer customer;

	/// <summary>
	/// Recomputed at the start of every Update, so a value typed into the inspector is overwritten
	/// on the next frame.
	/// </summary>
	public int SortingOrder;

	[Header("Back")]
	//left hand
	public SpriteRenderer Back_Left_hand;
	/// <summary>
	/// Offsets are added to SortingOrder, and within one sorting layer a higher order draws on top.
	/// With base 100 the back view stacks head 101, torso 100, lower body 99, left hand 98 and its
	/// segments 95.
	/// </summary>
	const int c_Back_Left_hand = -2;
	public SpriteRenderer Back_Lower_body;
	const int c_Back_Lower_body = -1;
	public SpriteRenderer Back_Torso;
	const int c_Back_Torso = 0;
	public SpriteRenderer Back_Head;
	const int c_Back_Head = 1;
	//left Hand1
	public SpriteRenderer Back_Left_Hand1;
	const int c_Back_Left_Hand1 = -5;
	public SpriteRenderer Back_Left_Hand2;
	const int c_Back_Left_Hand2 = -5;
	public SpriteRenderer Back_Left_Hand4;
	const int c_Back_Left_Hand4 = -5;
	//Right Hand
	public SpriteRenderer Back_Right_Hand1;
	const int c_Back_Right_Hand1 = 1;
	public SpriteRenderer Back_Right_Hand2;
	const int c_Back_Right_Hand2 = 1;
	public SpriteRenderer Back_Right_Hand3;
	const int c_Back_Right_Hand3 = 0;
	public SpriteRenderer Back_Right_Hand4;
	const int c_Back_Right_Hand4 = 0;
	//leg
	public SpriteRenderer Back_leg_Right_1;
	const int c_Back_leg_Right_1 = -2;
	public SpriteRenderer Back_leg_Right_2;
	const int c_Back_leg_Right_2 = -2;
	public SpriteRenderer Back_leg_left_1;
	const int c_Back_leg_left_1 = -2;
	public SpriteRenderer Back_leg_left_2;
	const int c_Back_leg_left_2 = -2;



	/// <summary>
	/// Front offsets follow the same scheme with small changes: the right leg at -3 sits under the
	/// left leg at -2, and one left hand segment drops to -6, the lowest in this class.
	/// </summary>
	const int c_Front_Hand_left = -2;
	const int c_Front_Torso = 0;
	const int c_Front_Head = 1;
	const int c_Front_Lower_body = -1;

	const int c_Front_leg_left_1 = -2;

	const int c_Front_leg_left_2 = -2;

	const int c_Front_leg_Right_1 = -3;

	const int c_Front_leg_Right_2 = -3;

	const int c_Front_Hand_Rigt3 = 0;
	const int c_Front_Hand_Rigt2 = 1;
	const int c_Front_Hand_Rigt1 = 1;
	const int c_Front_Hand_Rigt4 = 0;
	const int c_Front_Hand_Left2 = -5;
	const int c_Front_Hand_Left1 = -5;
	const int c_Front_Hand_Left4 = -6;
	[Header("Front")]

	public SpriteRenderer Front_Hand_left;

	public SpriteRenderer Front_Torso;

	public SpriteRenderer Front_Head;

	public SpriteRenderer Front_Lower_body;

	public SpriteRenderer Front_leg_left_1;

	public SpriteRenderer Front_leg_left_2;

	public SpriteRenderer Front_leg_Right_1;

	public SpriteRenderer Front_leg_Right_2;

	public SpriteRenderer Front_Hand_Rigt3;
	public SpriteRenderer Front_Hand_Rigt2;
	public SpriteRenderer Front_Hand_Rigt1;
	public SpriteRenderer Front_Hand_Rigt4;
	public SpriteRenderer Front_Hand_Left2;
	public SpriteRenderer Front_Hand_Left1;
	public SpriteRenderer Front_Hand_Left4;

	/// <summary>
	/// Drawn at base minus 3, so it is under the torso, head, lower body and left legs but above
	/// the hand segments at -5 and -6.
	/// </summary>
	public SpriteRenderer Shadow;


	// Update is called once per frame
	void Update()
	{
		// Map and friends scenes order by tile when the customer has map details, and otherwise by
		// 10 per world unit; other scenes use 1000 per unit, so y = 2.345 gives -2345. Negating y
		// makes lower characters draw in front.
		if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) || Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
		{
			if (customer.MapCustomerDetails != null)
			{
				// Takes a point half a unit below the customer, converts it to iso coordinates and
				// rounds to a tile, so iso (3.4, 6.6) picks tile [3, 7].
				Vector3 pointerPos = Vector3.zero;
				pointerPos.y = 0.5f;
				pointerPos = IsoTools.IsoWorld.Instance.ScreenToIso((Vector2)(customer.transform.position - pointerPos));
				Vector3 InstanceTilePos = Vector3.zero;
				int x = Mathf.RoundToInt(pointerPos.x), y = Mathf.RoundToInt(pointerPos.y);
				InstanceTilePos.y = Util.getLayerValue(MapInfo.tileIndex[x, y], 1);
				// The cast truncates: a layer value of 2.9 gives 11.6, which becomes 11, not 12.
				SortingOrder = (int)(InstanceTilePos.y * 4f);
			}
			else
			{
				// y = 1.26 gives -12.6, rounded to -13.
				SortingOrder = Mathf.RoundToInt(transform.position.y * -10f);
			}
		}
		else
		{
			SortingOrder = Mathf.RoundToInt(transform.position.y * -1000f);
		}

		// Every renderer must be assigned in the inspector; a missing one throws here and skips
		// the remaining assignments that frame. Back and front sets are both written
		// unconditionally.
		Back_Left_hand.sortingOrder = SortingOrder + c_Back_Left_hand;
		Back_Lower_body.sortingOrder = SortingOrder + c_Back_Lower_body;
		Back_Torso.sortingOrder = SortingOrder + c_Back_Torso;
		Back_Head.sortingOrder = SortingOrder + c_Back_Head;
		Back_Left_Hand1.sortingOrder = SortingOrder + c_Back_Left_Hand1;
		Back_Left_Hand2.sortingOrder = SortingOrder + c_Back_Left_Hand2;
		Back_Left_Hand4.sortingOrder = SortingOrder + c_Back_Left_Hand4;
		Back_Right_Hand1.sortingOrder = SortingOrder + c_Back_Right_Hand1;
		Back_Right_Hand2.sortingOrder = SortingOrder + c_Back_Right_Hand2;
		Back_Right_Hand3.sortingOrder = SortingOrder + c_Back_Right_Hand3;
		Back_Right_Hand4.sortingOrder = SortingOrder + c_Back_Right_Hand4;
		Back_leg_Right_1.sortingOrder = SortingOrder + c_Back_leg_Right_1;
		Back_leg_Right_2.sortingOrder = SortingOrder + c_Back_leg_Right_2;
		Back_leg_left_1.sortingOrder = SortingOrder + c_Back_leg_left_1;
		Back_leg_left_2.sortingOrder = SortingOrder + c_Back_leg_left_2;

		Front_Hand_left.sortingOrder = SortingOrder + c_Front_Hand_left;
		Front_Torso.sortingOrder = SortingOrder + c_Front_Torso;
		Front_Head.sortingOrder = SortingOrder + c_Front_Head;
		Front_Lower_body.sortingOrder = SortingOrder + c_Front_Lower_body;
		Front_leg_left_1.sortingOrder = SortingOrder + c_Front_leg_left_1;
		Front_leg_left_2.sortingOrder = SortingOrder + c_Front_leg_left_2;
		Front_leg_Right_1.sortingOrder = SortingOrder + c_Front_leg_Right_1;
		Front_leg_Right_2.sortingOrder = SortingOrder + c_Front_leg_Right_2;
		Front_Hand_Rigt3.sortingOrder = SortingOrder + c_Front_Hand_Rigt3;
		Front_Hand_Rigt2.sortingOrder = SortingOrder + c_Front_Hand_Rigt2;
		Front_Hand_Rigt1.sortingOrder = SortingOrder + c_Front_Hand_Rigt1;
		Front_Hand_Rigt4.sortingOrder = SortingOrder + c_Front_Hand_Rigt4;
		Front_Hand_Left2.sortingOrder = SortingOrder + c_Front_Hand_Left2;
		Front_Hand_Left1.sortingOrder = SortingOrder + c_Front_Hand_Left1;
		Front_Hand_Left4.sortingOrder = SortingOrder + c_Front_Hand_Left4;
		Shadow.sortingOrder = SortingOrder - 3;
	}

	/// <summary>
	/// Calls the base version first, then gives every part, shadow included, the background layer
	/// when behind is true and the default layer otherwise. Only the layer changes and the orders
	/// from Update stay, so the relative stacking holds in either layer.
	/// </summary>
	public override void behindLift(bool behind)
	{
		base.behindLift(behind);
		string m_layerName = SupermallConstants.bgLayer;
		if (behind)
		{
			m_layerName = SupermallConstants.bgLayer;
		}
		else
		{
			m_layerName = SupermallConstants.defaultLayer;
		}

		Back_Left_hand.sortingLayerName = m_layerName;
		Back_Lower_body.sortingLayerName = m_layerName;
		Back_Torso.sortingLayerName = m_layerName;
		Back_Head.sortingLayerName = m_layerName;
		Back_Left_Hand1.sortingLayerName = m_layerName;
		Back_Left_Hand2.sortingLayerName = m_layerName;
		Back_Left_Hand4.sortingLayerName = m_layerName;
		Back_Right_Hand1.sortingLayerName = m_layerName;
		Back_Right_Hand2.sortingLayerName = m_layerName;
		Back_Right_Hand3.sortingLayerName = m_layerName;
		Back_Right_Hand4.sortingLayerName = m_layerName;
		Back_leg_Right_1.sortingLayerName = m_layerName;
		Back_leg_Right_2.sortingLayerName = m_layerName;
		Back_leg_left_1.sortingLayerName = m_layerName;
		Back_leg_left_2.sortingLayerName = m_layerName;

		Front_Hand_left.sortingLayerName = m_layerName;
		Front_Torso.sortingLayerName = m_layerName;
		Front_Head.sortingLayerName = m_layerName;
		Front_Lower_body.sortingLayerName = m_layerName;
		Front_leg_left_1.sortingLayerName = m_layerName;
		Front_leg_left_2.sortingLayerName = m_layerName;
		Front_leg_Right_1.sortingLayerName = m_layerName;
		Front_leg_Right_2.sortingLayerName = m_layerName;
		Front_Hand_Rigt3.sortingLayerName = m_layerName;
		Front_Hand_Rigt2.sortingLayerName = m_layerName;
		Front_Hand_Rigt1.sortingLayerName = m_layerName;
		Front_Hand_Rigt4.sortingLayerName = m_layerName;
		Front_Hand_Left2.sortingLayerName = m_layerName;
		Front_Hand_Left1.sortingLayerName = m_layerName;
		Front_Hand_Left4.sortingLayerName = m_layerName;
		Shadow.sortingLayerName = m_layerName;
	}
}

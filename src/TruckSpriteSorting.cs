/*
 * Keeps the sortingOrder of a truck's front and back sprite renderers in step with the map each
 * frame. Update converts four reference transforms from screen to isometric coordinates, rounds
 * each to a tile and reads that tile's layer value. It stores the value, scaled by four, in the
 * four public base fields. Each renderer's order is then one base plus a fixed per-part offset, so
 * every transform and renderer must be assigned.
 */
using UnityEngine;
using IsoTools;

public class TruckSpriteSorting : MonoBehaviour
{
	public MapTransport transport;

	/// <summary>
	/// Base orders, one per reference point; Update overwrites them every frame, so values set in
	/// the Inspector do not last.
	/// </summary>
	public int frontSpriteSorting;
	public int frontbackSpriteSorting;
	public int backFrontSpriteSorting;
	public int backSpriteSorting;

	/// <summary>
	/// Per-part offsets added to a base: wheels and body sit at -9 to -11, boxes at 6 to 9, so
	/// boxes always draw above the body parts that share the same base.
	/// </summary>
	const int cBack_Car_part_1 = -9;
	const int cBack_Car_part_2 = -10;
	const int cBack_Front_Car_Wheel = -11;
	const int cBack_Front_Car_Wheel1 = -11;
	const int cBack_Boxes_4 = 9;
	const int cBack_Boxes_3 = 6;
	const int cBack_Boxes = 7;
	const int cBack_Boxes_2 = 7;

	const int cFront_Car_part_1 = -10;
	const int cFront_Car_part_2 = -11;
	const int cFront_Front_Car_Wheel = -11;
	const int cFront_Front_Car_Wheel1 = -11;
	const int cFront_Boxes_4 = 9;
	const int cFront_Boxes_3 = 7;
	const int cFront_Boxes = 8;
	const int cFront_Boxes_2 = 8;

	/// <summary>
	/// Shadows get the lowest offsets, so each shadow stays under every other part read from its
	/// own base.
	/// </summary>
	const int cFront_SHADDOW = -12;
	const int cBACK_SHADDOW = -13;

	//Back
	[Header ("Back")]
	public SpriteRenderer Back_Car_part_1;
	public SpriteRenderer Back_Car_part_2;
	public SpriteRenderer Back_Front_Car_Wheel;
	public SpriteRenderer Back_Front_Car_Wheel1;
	public SpriteRenderer Back_Boxes_4;
	public SpriteRenderer Back_Boxes_3;
	public SpriteRenderer Back_Boxes;
	public SpriteRenderer Back_Boxes_2;
	public SpriteRenderer BACK_SHADDOW;

	//Front
	[Header ("Back")]
	public SpriteRenderer Front_Car_part_1;
	public SpriteRenderer Front_Car_part_2;
	public SpriteRenderer Front_Front_Car_Wheel;
	public SpriteRenderer Front_Front_Car_Wheel1;
	public SpriteRenderer Front_Boxes_4;
	public SpriteRenderer Front_Boxes_3;
	public SpriteRenderer Front_Boxes;
	public SpriteRenderer Front_Boxes_2;
	public SpriteRenderer FRONT_SHADDOW;





	/// <summary>
	/// Reference points sampled by Update; each must lie over the map so its rounded tile indexes
	/// MapInfo.tileIndex.
	/// </summary>
	public Transform frontSorting;
	public Transform frontBackSorting;
	public Transform BackFrontSorting;
	public Transform BackSorting;
		



	private void Update(){
		
		Vector3 pos = new Vector3 ();
		pos = IsoWorld.Instance.ScreenToIso (frontBackSorting.position);

		Vector3 posSpriteSorting = new Vector3 ();
		// Mathf.RoundToInt rounds halves to even, so an iso x of 2.5 picks tile 2 and 3.5 picks
		// tile 4.
		int tileX = Mathf.RoundToInt (pos.x);
		int tileY = Mathf.RoundToInt (pos.y);


		posSpriteSorting.y = Util.getLayerValue (MapInfo.tileIndex[tileX, tileY], 1);
		// Scaling by four then casting truncates toward zero: a layer value of 3 gives 12, while
		// 2.9 gives 11.6 and becomes 11.
		frontbackSpriteSorting = (int)(posSpriteSorting.y*4f);

		pos = IsoWorld.Instance.ScreenToIso (frontSorting.position);

		posSpriteSorting = new Vector3 ();
		tileX = Mathf.RoundToInt (pos.x);
		tileY = Mathf.RoundToInt (pos.y);


		posSpriteSorting.y = Util.getLayerValue (MapInfo.tileIndex[tileX, tileY], 1);
		frontSpriteSorting = (int)(posSpriteSorting.y*4f);

		pos = IsoWorld.Instance.ScreenToIso (BackFrontSorting.position);

		posSpriteSorting = new Vector3 ();
		tileX = Mathf.RoundToInt (pos.x);
		tileY = Mathf.RoundToInt (pos.y);


		posSpriteSorting.y = Util.getLayerValue (MapInfo.tileIndex[tileX, tileY], 1);
		backFrontSpriteSorting = (int)(posSpriteSorting.y*4f);


		pos = IsoWorld.Instance.ScreenToIso (BackSorting.position);

		posSpriteSorting = new Vector3 ();
		tileX = Mathf.RoundToInt (pos.x);
		tileY = Mathf.RoundToInt (pos.y);


		posSpriteSorting.y = Util.getLayerValue (MapInfo.tileIndex[tileX, tileY], 1);
		backSpriteSorting = (int)(posSpriteSorting.y*4f);






		// The front half mixes two bases: with front base 12, part 1 gets 12 - 10 = 2, while part
		// 2, the second wheel and the boxes follow the front-back point.
		Front_Car_part_1.sortingOrder 		= frontSpriteSorting + cFront_Car_part_1;
		Front_Car_part_2.sortingOrder 		= frontbackSpriteSorting + cFront_Car_part_2;
		Front_Front_Car_Wheel.sortingOrder 		= frontSpriteSorting + cFront_Front_Car_Wheel;
		Front_Front_Car_Wheel1.sortingOrder	= frontbackSpriteSorting + cFront_Front_Car_Wheel1;
		Front_Boxes_4.sortingOrder 		= frontbackSpriteSorting + cFront_Boxes_4;
		Front_Boxes_3.sortingOrder		= frontbackSpriteSorting + cFront_Boxes_3;
		Front_Boxes.sortingOrder 			= frontbackSpriteSorting + cFront_Boxes;
		Front_Boxes_2.sortingOrder 	= frontbackSpriteSorting + cFront_Boxes_2;


		FRONT_SHADDOW.sortingOrder 			= frontSpriteSorting + cFront_SHADDOW;












		// The back body, wheels and shadow follow the back point, while the boxes below follow the
		// back-front point.
		Back_Car_part_1.sortingOrder 		= backSpriteSorting + cBack_Car_part_1;
		Back_Car_part_2.sortingOrder 		= backSpriteSorting + cBack_Car_part_2;
		Back_Front_Car_Wheel.sortingOrder 		= backSpriteSorting + cBack_Front_Car_Wheel;
		Back_Front_Car_Wheel1.sortingOrder	= backSpriteSorting + cBack_Front_Car_Wheel1;
		Back_Boxes_4.sortingOrder 		= backFrontSpriteSorting + cBack_Boxes_4;
		Back_Boxes_3.sortingOrder		= backFrontSpriteSorting + cBack_Boxes_3;
		Back_Boxes.sortingOrder 			= backFrontSpriteSorting + cBack_Boxes;
		Back_Boxes_2.sortingOrder 	= backFrontSpriteSorting + cBack_Boxes_2;


		BACK_SHADDOW.sortingOrder 			= backSpriteSorting + cBACK_SHADDOW;



	}


}

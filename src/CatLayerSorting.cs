/*
 * Each frame, while the current scene is the map or friends scene, this finds the map tile under
 * the pet and turns that tile's layer value into a base sorting order. It then gives every cat
 * part renderer that base plus its own fixed offset. The offsets are private constants paired by
 * name with the public SpriteRenderer fields. Update writes to every one of those fields and reads
 * controller, so all of them must be assigned. In any other scene nothing is touched, and the
 * renderers keep whatever order they were last given.
 */
using UnityEngine;

public class CatLayerSorting : MonoBehaviour {
	/// <summary>
	/// Base order of the pet's current tile, recomputed every frame in the map and friends scenes:
	/// the tile's layer value times four, truncated to an int.
	/// </summary>
	public int SortingOrder;

	public PetController controller;

	void Update(){

		// Both names are compared with exact, case-sensitive string equality; in every other scene
		// the whole update is skipped.
		if (Util.getCurrentSceneName ().Equals(SupermallConstants.MAP_SCENE_NAME) || Util.getCurrentSceneName ().Equals (SupermallConstants.FRIENDS_SCENE_NAME)) {
			// Builds a (0, 0.5, 0) offset, so the tile lookup uses a point half a unit below the
			// pet's transform in world y before converting to isometric coordinates.
			var pos = Vector3.zero;
			pos.y = 0.5f;
			pos = IsoTools.IsoWorld.Instance.ScreenToIso (controller.transform.position - pos);

			var tile = Vector3.zero;
			// Rounds the iso coordinates to the nearest tile; Mathf.RoundToInt sends halves to the
			// even integer, so 2.5 becomes 2 and 3.5 becomes 4.
			var x = Mathf.RoundToInt (pos.x);
			var y = Mathf.RoundToInt (pos.y);
			// Only the layer value is kept, stored in tile.y; tile.x and tile.z stay zero and are
			// never read.
			tile.y = Util.getLayerValue(MapInfo.tileIndex [x, y], 1);
			// Multiplying by four puts the bases of successive layer values four apart, so a layer
			// value of 3 gives 12. The cast truncates toward zero, so 2.6 gives 10 (2.6 × 4 =
			// 10.4).
			SortingOrder = (int)(tile.y * 4);
			// Each part gets the base plus its constant, and a higher sortingOrder draws on top
			// within the same sorting layer. With base 12, the head gets 12, front_Cat_L_Leg_1
			// gets 22 and front_CatFront_R_B_LEG_2 gets -17.
			front_Cat_head.sortingOrder = SortingOrder + c_front_cat_head;
			front_Cat_3.sortingOrder = SortingOrder + c_front_Cat_3;
			front_Cat_9.sortingOrder = SortingOrder + c_front_Cat_9;
			front_Cat_Neck.sortingOrder = SortingOrder + c_front_Cat_Neck;
			front_Cat_Bell.sortingOrder = SortingOrder + c_front_Cat_Bell;
			front_Cat_Body.sortingOrder = SortingOrder + c_front_Cat_Body;
			front_Cat_Body_1.sortingOrder = SortingOrder + c_front_Cat_Body_1;
			front_Cat_L_Leg_1.sortingOrder = SortingOrder + c_front_Cat_L_Leg_1;
			front_Cat_L_Leg_2.sortingOrder = SortingOrder + c_front_Cat_L_Leg_2;
			front_Cat_L_Leg_3.sortingOrder = SortingOrder + c_front_Cat_L_Leg_3;
			front_CatFront_R_Leg_1.sortingOrder = SortingOrder + c_front_CatFront_R_Leg_1;
			front_CatFront_R_Leg_2.sortingOrder = SortingOrder + c_front_CatFront_R_Leg_2;
			front_CatFront_R_Leg_3.sortingOrder = SortingOrder + c_front_CatFront_R_Leg_3;
			front_CatFront_L_B_LEG_1.sortingOrder = SortingOrder + c_front_CatFront_L_B_LEG_1;
			front_CatFront_L_B_LEG_2.sortingOrder = SortingOrder + c_front_CatFront_L_B_LEG_2;
			front_CatFront_L_B_LEG_3.sortingOrder = SortingOrder + c_front_CatFront_L_B_LEG_3;
			front_CatFront_L_B_LEG_4.sortingOrder = SortingOrder + c_front_CatFront_L_B_LEG_4;
			front_CatFront_R_B_LEG_1.sortingOrder = SortingOrder + c_front_CatFront_R_B_LEG_1;
			front_CatFront_R_B_LEG_2.sortingOrder = SortingOrder + c_front_CatFront_R_B_LEG_2;
			front_CatFront_R_B_LEG_3.sortingOrder = SortingOrder + c_front_CatFront_R_B_LEG_3;
			front_CatFront_Tail.sortingOrder = SortingOrder + c_front_CatFront_Tail;
			front_CatFront_ball.sortingOrder = SortingOrder + c_front_CatFront_ball;
			// The back-view parts are updated in the same pass, so both sets of renderers carry
			// current orders whichever set is shown. Some back parts use front_-prefixed names and
			// constants.
			back_Cat_head.sortingOrder = SortingOrder + c_back_cat_head;
			back_Cat_Body.sortingOrder = SortingOrder + c_back_Cat_Body;
			back_Cat_Body_1.sortingOrder = SortingOrder + c_back_Cat_Body_1;
			front_Catback_Tail.sortingOrder = SortingOrder + c_front_Catback_Tail;
			back_Front_Cat_L_Leg_1.sortingOrder = SortingOrder + c_back_Front_Cat_L_Leg_1;
			back_Front_Cat_L_Leg_2.sortingOrder = SortingOrder + c_back_Front_Cat_L_Leg_2;
			back_Front_Cat_L_Leg_3.sortingOrder = SortingOrder + c_back_Front_Cat_L_Leg_3;
			front_Catback_belt.sortingOrder = SortingOrder + c_front_Catback_belt;
			back_Cat_L_Leg_1.sortingOrder = SortingOrder + c_back_Cat_L_Leg_1;
			back_Cat_L_Leg_2.sortingOrder = SortingOrder + c_back_Cat_L_Leg_2;
			back_Cat_L_Leg_3.sortingOrder = SortingOrder + c_back_Cat_L_Leg_3;
			back_back_Cat_R_Leg_1.sortingOrder = SortingOrder + c_back_back_Cat_R_Leg_1;
			back_back_Cat_R_Leg_2.sortingOrder = SortingOrder + c_back_back_Cat_R_Leg_2;
			back_back_Cat_R_Leg_3.sortingOrder = SortingOrder + c_back_back_Cat_R_Leg_3;
			back_Cat_R_Leg_1.sortingOrder = SortingOrder + c_back_Cat_R_Leg_1;
			back_Cat_R_Leg_2.sortingOrder = SortingOrder + c_back_Cat_R_Leg_2;
			front_Catback_Tail_1.sortingOrder = SortingOrder + c_front_Catback_Tail_1;
			front_CatFront_hungry.sortingOrder = SortingOrder + c_front_CatFront_hungry;
			front_CatFront_Tail_1.sortingOrder = SortingOrder + c_front_CatFront_Tail_1;
		 }
	}
	//FRONT CAT
	private const int c_front_cat_head = 0;
	/// <summary>
	/// Front-view offsets range from -29 to 10. Parts sharing a value, such as head, bell and ball
	/// at 0, get no order among themselves from this script.
	/// </summary>
	private const int c_front_Cat_3 = 6;
	private const int c_front_Cat_9 = 4;
	private const int c_front_Cat_Neck = -4;
	private const int c_front_Cat_Bell = 0;
	private const int c_front_Cat_Body = -5;
	private const int c_front_Cat_Body_1 = -6;
	private const int c_front_Cat_L_Leg_1 = 10;
	private const int c_front_Cat_L_Leg_2 = 9;
	private const int c_front_Cat_L_Leg_3 = 8;
	private const int c_front_CatFront_R_Leg_1 = -10;
	private const int c_front_CatFront_R_Leg_2 = -15;
	private const int c_front_CatFront_R_Leg_3 = -9;
	private const int c_front_CatFront_L_B_LEG_1 = 8;
	private const int c_front_CatFront_L_B_LEG_2 = 0;
	private const int c_front_CatFront_L_B_LEG_3 = -12;
	private const int c_front_CatFront_L_B_LEG_4 = -18;
	private const int c_front_CatFront_R_B_LEG_1 = -19;
	private const int c_front_CatFront_R_B_LEG_2 = -29;
	private const int c_front_CatFront_R_B_LEG_3 = -9;
	private const int c_front_CatFront_Tail = -9;
	private const int c_front_CatFront_Tail_1 = -9;
	private const int c_front_CatFront_ball = 0;
	private const int c_front_CatFront_hungry = -19;
   	//BACK CAT
	private const int c_back_cat_head = 0;
	/// <summary>
	/// Back-view offsets range from -29 to 15, with the two back tail pieces highest at 15.
	/// </summary>
	private const int c_back_Cat_Body=-9;
	private const int c_back_Cat_Body_1=0;
	private const int c_front_Catback_Tail=15;
	private const int c_front_Catback_Tail_1=15;
	private const int c_back_Front_Cat_L_Leg_1=0;
	private const int c_back_Front_Cat_L_Leg_2=-7;
	private const int c_back_Front_Cat_L_Leg_3=-14;
	private const int c_front_Catback_belt=4;
	private const int c_back_Cat_L_Leg_1=9;
	private const int c_back_Cat_L_Leg_2=0;
	private const int c_back_Cat_L_Leg_3=-5;
	private const int c_back_back_Cat_R_Leg_1=-21;
	private const int c_back_back_Cat_R_Leg_2=-20;
	private const int c_back_back_Cat_R_Leg_3=-29;
	private const int c_back_Cat_R_Leg_1=-29;
	private const int c_back_Cat_R_Leg_2=-24;

	//FRONT CAT
	public SpriteRenderer front_Cat_head;
	/// <summary>
	/// Each renderer pairs by name with a c_ constant, so adding a part needs a field, a constant
	/// and a line in Update.
	/// </summary>
	public SpriteRenderer front_Cat_3;
	public SpriteRenderer front_Cat_9;
	public SpriteRenderer front_Cat_Neck;
	public SpriteRenderer front_Cat_Bell;
	public SpriteRenderer front_Cat_Body;
	public SpriteRenderer front_Cat_Body_1;
	public SpriteRenderer front_Cat_L_Leg_1;
	public SpriteRenderer front_Cat_L_Leg_2;
	public SpriteRenderer front_Cat_L_Leg_3;
	public SpriteRenderer front_CatFront_R_Leg_1;
	public SpriteRenderer front_CatFront_R_Leg_2;
	public SpriteRenderer front_CatFront_R_Leg_3;
	public SpriteRenderer front_CatFront_L_B_LEG_1;
	public SpriteRenderer front_CatFront_L_B_LEG_2;
	public SpriteRenderer front_CatFront_L_B_LEG_3;
	public SpriteRenderer front_CatFront_L_B_LEG_4;
	public SpriteRenderer front_CatFront_R_B_LEG_1;
	public SpriteRenderer front_CatFront_R_B_LEG_2;
	public SpriteRenderer front_CatFront_R_B_LEG_3;
	public SpriteRenderer front_CatFront_Tail;
	public SpriteRenderer front_CatFront_Tail_1;
	public SpriteRenderer front_CatFront_ball;
	public SpriteRenderer front_CatFront_hungry;
 	//BACK CAT
	public SpriteRenderer back_Cat_head;
	public SpriteRenderer back_Cat_Body;
	public SpriteRenderer back_Cat_Body_1;
	public SpriteRenderer front_Catback_Tail;
	public SpriteRenderer front_Catback_Tail_1;
	public SpriteRenderer back_Front_Cat_L_Leg_1;
	public SpriteRenderer back_Front_Cat_L_Leg_2;
	public SpriteRenderer back_Front_Cat_L_Leg_3;
	public SpriteRenderer front_Catback_belt;
	public SpriteRenderer back_Cat_L_Leg_1;
	public SpriteRenderer back_Cat_L_Leg_2;
	public SpriteRenderer back_Cat_L_Leg_3;
	public SpriteRenderer back_back_Cat_R_Leg_1;
	public SpriteRenderer back_back_Cat_R_Leg_2;
	public SpriteRenderer back_back_Cat_R_Leg_3;
	public SpriteRenderer back_Cat_R_Leg_1;
	public SpriteRenderer back_Cat_R_Leg_2;

}

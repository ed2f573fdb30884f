/*
 * Places the rewarded-video character and its effects in the isometric draw order. Each frame it
 * finds the map tile under the object and reads that tile's layer value. From this it gets a base
 * sorting order, then sets every part's order to the base plus a fixed offset, so the parts keep
 * their order relative to each other. Parts with larger offsets draw on top of those with smaller
 * ones.
 */
using UnityEngine;
using IsoTools;

public class RewardedVideoUnitSpriteSorting : MonoBehaviour
{
	public SpriteRenderer Unit;
	public SpriteRenderer Story_Body;
	public SpriteRenderer Story_Head;
	public SpriteRenderer Story_eye;
	public SpriteRenderer Story_eyebrow;
	public SpriteRenderer Story_lips;
	public SpriteRenderer Story_left_u_leg;
	public SpriteRenderer Story_left_l_leg;
	public SpriteRenderer Story_12;
	public SpriteRenderer Story_right_u_leg;
	public SpriteRenderer Story_right_l_leg;
	public SpriteRenderer Story_11;
	public SpriteRenderer Story_4;
	public SpriteRenderer Story_6;
	public SpriteRenderer Story_18;
	public SpriteRenderer Story_5;
	public SpriteRenderer Story_TV;
	public SpriteRenderer Story_gem;
	public SpriteRenderer Story_star;
	public SpriteRenderer FX_1;
	public SpriteRenderer FX_1_1;
	public SpriteRenderer FX_1_2;
	public SpriteRenderer FX_1_3;
	public SpriteRenderer FX_1_4;
	public SpriteRenderer FX_1_5;
	public SpriteRenderer FX_1_6;
	public SpriteRenderer FX_1_7;
	public SpriteRenderer Story_R_palm;
	public SpriteRenderer Story_L_palm;
	public SpriteRenderer shaddow;
	/// <summary>
	/// SortingOrder is public and is written here every frame while the object is on screen.
	/// </summary>
	public int SortingOrder;

	/// <summary>
	/// These offsets are relative to SortingOrder. The ground pieces sit below it (Unit -30, shadow
	/// -10), the body parts sit near 0, and the effects, gem and star sit above it (10 to 21).
	/// </summary>
	const int c_Unit = -30;
	const int c_Story_Body = 0;
	const int c_Story_Head = 0;
	const int c_Story_eye = 2;
	const int c_Story_eyebrow = 3;
	const int c_Story_lips = 4;
	const int c_Story_left_u_leg = -5;
	const int c_Story_left_l_leg = -8;
	const int c_Story_12 = 0;
	const int c_Story_right_u_leg = -4;
	const int c_Story_right_l_leg = -6;
	const int c_Story_11 = -6;
	const int c_Story_4 = 3;
	const int c_Story_6 = 2;
	const int c_Story_18 = -6;
	const int c_Story_5 = -5;
	const int c_Story_TV = 5;
	const int c_Story_gem = 20;
	const int c_Story_star = 21;
	const int c_FX_1 = 10;
	const int c_FX_1_1 = 11;
	const int c_FX_1_2 = 12;
	const int c_FX_1_3 = 13;
	const int c_FX_1_4 = 14;
	const int c_FX_1_5 = 15;
	const int c_FX_1_6 = 16;
	const int c_FX_1_7 = 16;
	const int c_Story_R_palm = 6;
	const int c_Story_L_palm = 7;
	const int c_Shaddow = -10;

	void Update () {
		var positionIsOnScreen = Util.isOnScreen(gameObject.transform.position);
		// Off screen, nothing is updated, so every part keeps its last sorting orders.
		if (positionIsOnScreen)
		{
			
			var isoCoord = Vector3.zero;
			// Moves the sample point 0.5 units down before turning it into isometric coordinates.
			isoCoord = IsoWorld.Instance.ScreenToIso(transform.position - new Vector3(0, 0.5f, 0));

			var isoLayerCoord = Vector3.zero;
			// The isometric position is rounded to whole numbers so it can index the map's tile
			// array.
			var x = Mathf.RoundToInt(isoCoord.x);
			var y = Mathf.RoundToInt(isoCoord.y);
			isoLayerCoord.y = Util.getLayerValue(MapInfo.tileIndex[x, y], 3);
			// Negative layer values are clamped to 0, then multiplied by 4. For example, a layer
			// value of 12 gives a base of 48, which puts Unit at 18 and the gem at 68.
			SortingOrder = (int)(Mathf.Max(0,isoLayerCoord.y) * 4);

			Unit.sortingOrder = SortingOrder + c_Unit;
			Story_Body.sortingOrder = SortingOrder + c_Story_Body;
			Story_Head.sortingOrder = SortingOrder + c_Story_Head;
			Story_eye.sortingOrder = SortingOrder + c_Story_eye;
			Story_eyebrow.sortingOrder = SortingOrder + c_Story_eyebrow;
			Story_lips.sortingOrder = SortingOrder + c_Story_lips;
			Story_left_u_leg.sortingOrder = SortingOrder + c_Story_left_u_leg;
			Story_left_l_leg.sortingOrder = SortingOrder + c_Story_left_l_leg;
			Story_12.sortingOrder = SortingOrder + c_Story_12;
			Story_right_u_leg.sortingOrder = SortingOrder + c_Story_right_u_leg;
			Story_right_l_leg.sortingOrder = SortingOrder + c_Story_right_l_leg;
			Story_11.sortingOrder = SortingOrder + c_Story_11;
			Story_4.sortingOrder = SortingOrder + c_Story_4;
			Story_6.sortingOrder = SortingOrder + c_Story_6;
			Story_18.sortingOrder = SortingOrder + c_Story_18;
			Story_5.sortingOrder = SortingOrder + c_Story_5;
			Story_TV.sortingOrder = SortingOrder + c_Story_TV;
			Story_gem.sortingOrder = SortingOrder + c_Story_gem;
			Story_star.sortingOrder = SortingOrder + c_Story_star;
			FX_1.sortingOrder = SortingOrder + c_FX_1;
			FX_1_1.sortingOrder = SortingOrder + c_FX_1_1;
			FX_1_2.sortingOrder = SortingOrder + c_FX_1_2;
			FX_1_3.sortingOrder = SortingOrder + c_FX_1_3;
			FX_1_4.sortingOrder = SortingOrder + c_FX_1_4;
			FX_1_5.sortingOrder = SortingOrder + c_FX_1_5;
			FX_1_6.sortingOrder = SortingOrder + c_FX_1_6;
			FX_1_7.sortingOrder = SortingOrder + c_FX_1_7;
			Story_R_palm.sortingOrder = SortingOrder + c_Story_R_palm;
			Story_L_palm.sortingOrder = SortingOrder + c_Story_L_palm;
			shaddow.sortingOrder = SortingOrder + c_Shaddow;
		}
	}
}

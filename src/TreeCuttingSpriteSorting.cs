/*
 * Sets the draw order of every sprite in a tree-clearing construction site so the site sits
 * correctly among other isometric objects. Each frame, Update reads the map position of the linked
 * TreeSetController's iso object and rounds it to a tile. It turns that tile's layer value into a
 * base order and adds a fixed offset from the constants to each SpriteRenderer. The offsets decide
 * which piece covers which, while the base moves the whole group relative to the rest of the map.
 */
using UnityEngine;

public class TreeCuttingSpriteSorting : MonoBehaviour
{

    /// <summary>
    /// Base order for the group, rewritten on every Update, so any value set in the inspector is
    /// lost after the first frame.
    /// </summary>
    public int SortingOrder;

    	/// <summary>
    	/// Offsets added to the base; a larger sum draws on top within the same sorting layer.
    	/// Example with a base of 40: Border_2 gets 34, ground 41, JCB_2 46 and DUST_3 48, so
    	/// DUST_3 covers JCB_2, which covers the ground. Equal sums, such as ground and JCB_1 both
    	/// at +1, leave their order to Unity's other rules rather than to these numbers.
    	/// </summary>
    	private const int c_constraction_treecutting_Border = +5;
		private const int c_constraction_treecutting_Border_1 = -5;
		private const int c_constraction_treecutting_Border_2 = -6;
		private const int c_constraction_treecutting_Border_3 = -4;
		private const int c_constraction_treecutting_Border_4 = -5;
		private const int c_constraction_treecutting_Border_5 = -6;
		private const int c_constraction_treecutting_Border_6 = +5;
		private const int c_constraction_treecutting_Border_7 = +5;
		private const int c_constraction_treecutting_Border_8 = +5;
		private const int c_constraction_treecutting_Border_9 = +5;
		private const int c_constraction_treecutting_Border_10 = +7;
		private const int c_constraction_treecutting_Border_11 = +7;
		private const int c_constraction_treecutting_ground = +1;
		private const int c_constraction_treecutting_tree = +4;
		private const int c_constraction_BASE = -10;
		private const int c_constraction_JCB_1 = +1;
		private const int c_constraction_JCB_4 = +5;
		private const int c_constraction_JCB_2 = +6;
		private const int c_constraction_JCB_3 = +6;
		private const int c_constraction_DUST_1 = +6;
		private const int c_constraction_DUST_2 = +7;
		private const int c_constraction_DUST_3 = +8;
		private const int c_constraction_SMOKE_1 = +7;
		private const int c_constraction_SMOKE_2 = +8;
		private const int c_constraction_SMOKE_3 = +5;
		private const int c_constraction_Tree_1 = +6;
		private const int c_constraction_Tree_2 = +5;
		private const int c_constraction_Tree_Aary = +7;
		private const int c_constraction_Tree_1_2 = +4;

	/// <summary>
	/// Every renderer must be assigned in the inspector; a missing one throws in Update and skips
	/// the assignments after it for that frame.
	/// </summary>
	public SpriteRenderer constraction_treecutting_Border;
	public SpriteRenderer constraction_treecutting_Border_1;
	public SpriteRenderer constraction_treecutting_Border_2;
	public SpriteRenderer constraction_treecutting_Border_3;
	public SpriteRenderer constraction_treecutting_Border_4;
	public SpriteRenderer constraction_treecutting_Border_5;
	public SpriteRenderer constraction_treecutting_Border_6;
	public SpriteRenderer constraction_treecutting_Border_7;
	public SpriteRenderer constraction_treecutting_Border_8;
	public SpriteRenderer constraction_treecutting_Border_9;
	public SpriteRenderer constraction_treecutting_Border_10;
	public SpriteRenderer constraction_treecutting_Border_11;
	public SpriteRenderer constraction_treecutting_ground;
	public SpriteRenderer constraction_treecutting_tree;
	public SpriteRenderer constraction_JCB_1;
	public SpriteRenderer constraction_JCB_4;
	public SpriteRenderer constraction_JCB_2;
	public SpriteRenderer constraction_JCB_3;
	public SpriteRenderer constraction_DUST_1;
	public SpriteRenderer constraction_DUST_2;
	public SpriteRenderer constraction_DUST_3;
	public SpriteRenderer constraction_SMOKE_1;
	public SpriteRenderer constraction_SMOKE_2;
	public SpriteRenderer constraction_SMOKE_3;
	public SpriteRenderer constraction_Tree_1;
	public SpriteRenderer constraction_Tree_2;
	public SpriteRenderer constraction_Tree_Aary;
	public SpriteRenderer constraction_Tree_1_2;

	/// <summary>
	/// Supplies the map position through isoObj; it must be assigned, since Update reads it every
	/// frame without a check.
	/// </summary>
	public TreeSetController treeSetController;
	void Update()
	{
		Vector3 screenPosition = Vector3.zero;
		// Mathf.RoundToInt picks the nearest tile and sends halves to the even neighbour (2.5
		// gives 2, 3.5 gives 4); the result must lie inside MapInfo.tileIndex or the lookup throws
		// IndexOutOfRangeException.
		int posX = Mathf.RoundToInt(treeSetController.isoObj.positionX);
		int posY = Mathf.RoundToInt(Mathf.RoundToInt(treeSetController.isoObj.positionY));
		// Only the y of screenPosition is used, as a holder for that tile's layer value.
		screenPosition.y = Util.getLayerValue(MapInfo.tileIndex[posX, posY], 3);
		// The cast truncates toward zero: a layer value of 12.6 gives 50.4 and a base of 50, and
		// -1.3 gives -5.2 and a base of -5.
		SortingOrder = (int)(screenPosition.y * 4);

		constraction_treecutting_Border.sortingOrder = SortingOrder + c_constraction_treecutting_Border;
		constraction_treecutting_Border_1.sortingOrder = SortingOrder + c_constraction_treecutting_Border_1;
		constraction_treecutting_Border_2.sortingOrder = SortingOrder + c_constraction_treecutting_Border_2;
		constraction_treecutting_Border_3.sortingOrder = SortingOrder + c_constraction_treecutting_Border_3;
		constraction_treecutting_Border_4.sortingOrder = SortingOrder + c_constraction_treecutting_Border_4;
		constraction_treecutting_Border_5.sortingOrder = SortingOrder + c_constraction_treecutting_Border_5;
		constraction_treecutting_Border_6.sortingOrder = SortingOrder + c_constraction_treecutting_Border_6;
		constraction_treecutting_Border_7.sortingOrder = SortingOrder + c_constraction_treecutting_Border_7;
		constraction_treecutting_Border_8.sortingOrder = SortingOrder + c_constraction_treecutting_Border_8;
		constraction_treecutting_Border_9.sortingOrder = SortingOrder + c_constraction_treecutting_Border_9;
		constraction_treecutting_Border_10.sortingOrder = SortingOrder + c_constraction_treecutting_Border_10;
		constraction_treecutting_Border_11.sortingOrder = SortingOrder + c_constraction_treecutting_Border_11;
		constraction_treecutting_ground.sortingOrder = SortingOrder + c_constraction_treecutting_ground;
		constraction_treecutting_tree.sortingOrder = SortingOrder + c_constraction_treecutting_tree;
		constraction_JCB_1.sortingOrder = SortingOrder + c_constraction_JCB_1;
		constraction_JCB_4.sortingOrder = SortingOrder + c_constraction_JCB_4;
		constraction_JCB_2.sortingOrder = SortingOrder + c_constraction_JCB_2;
		constraction_JCB_3.sortingOrder = SortingOrder + c_constraction_JCB_3;
		constraction_DUST_1.sortingOrder = SortingOrder + c_constraction_DUST_1;
		constraction_DUST_2.sortingOrder = SortingOrder + c_constraction_DUST_2;
		constraction_DUST_3.sortingOrder = SortingOrder + c_constraction_DUST_3;
		constraction_SMOKE_1.sortingOrder = SortingOrder + c_constraction_SMOKE_1;
		constraction_SMOKE_2.sortingOrder = SortingOrder + c_constraction_SMOKE_2;
		constraction_SMOKE_3.sortingOrder = SortingOrder + c_constraction_SMOKE_3;
		constraction_Tree_1.sortingOrder = SortingOrder + c_constraction_Tree_1;
		constraction_Tree_2.sortingOrder = SortingOrder + c_constraction_Tree_2;
		constraction_Tree_Aary.sortingOrder = SortingOrder + c_constraction_Tree_Aary;
		constraction_Tree_1_2.sortingOrder = SortingOrder + c_constraction_Tree_1_2;
	}
}

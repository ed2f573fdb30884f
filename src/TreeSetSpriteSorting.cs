/*
 * Gives each sprite of a palm-tree group with a pond its draw order from the group's map tile.
 * OnEnable caches the TreeSetController on the same GameObject. LateUpdate runs only while the
 * group is on screen: it rounds that controller's iso position to a tile, scales the tile's layer
 * value by 4 into a base order and adds a fixed offset per sprite.
 */
using UnityEngine;


public class TreeSetSpriteSorting : MonoBehaviour
{

    public int SortingOrder;

    /// <summary>
    /// At the same base, the tree2 sprites (-6 to -4) always draw below the tree1 sprites (0 to
    /// +2). Within each tree the order is coconut_base1, then coconut_t1, then coconut1 on top. The
    /// pond at +2 ties with tree1's coconut1.
    /// </summary>
    private const int c_tree1_bg_trees_objects_coconut_base1 = +0;
	private const int c_tree1_bg_trees_objects_coconut_t1 = +1;
	private const int c_tree1_bg_trees_objects_coconut1 = +2;
	private const int c_tree2_bg_trees_objects_coconut_base1 = -6;
	private const int c_tree2_bg_trees_objects_coconut_t1 = -5;
	private const int c_tree2_bg_trees_objects_coconut1 = -4;
	private const int c_bg_trees_objects_27 = +4;
	private const int c_bg_trees_objects_22 = +5;
	private const int c_bg_trees_objects_pond = +2;

    public SpriteRenderer tree1_bg_trees_objects_coconut_base1;
	public SpriteRenderer tree1_bg_trees_objects_coconut_t1;
	public SpriteRenderer tree1_bg_trees_objects_coconut1;
	public SpriteRenderer tree2_bg_trees_objects_coconut_base1;
	public SpriteRenderer tree2_bg_trees_objects_coconut_t1;
	public SpriteRenderer tree2_bg_trees_objects_coconut1;
	public SpriteRenderer bg_trees_objects_27;
	public SpriteRenderer bg_trees_objects_22;
	public SpriteRenderer bg_trees_objects_pond;

    private TreeSetController treeSetController;

    private int posX;
    private int posY;
    
    void OnEnable()
    {
        // Requires a TreeSetController on this GameObject; without one, LateUpdate throws on its
        // first on-screen frame.
        treeSetController = gameObject.GetComponent<TreeSetController>();
        posX = Mathf.RoundToInt(treeSetController.isoObj.positionX);
        posY = Mathf.RoundToInt(treeSetController.isoObj.positionY);
    }

    void LateUpdate()
    {
        // Off-screen groups keep the orders from their last visible frame.
        if(!Util.isOnScreen(transform.position))
        {
            return;
        }
        Vector3 screenPosition = Vector3.zero;
		// Reads the position again each frame, so a moved group gets its new tile.
		int posX = Mathf.RoundToInt(treeSetController.isoObj.positionX);
		int posY = Mathf.RoundToInt(Mathf.RoundToInt(treeSetController.isoObj.positionY));
		screenPosition.y = Util.getLayerValue(MapInfo.tileIndex[posX, posY], 3);
		SortingOrder = (int)(screenPosition.y * 4);

		tree1_bg_trees_objects_coconut_base1.sortingOrder = SortingOrder + c_tree1_bg_trees_objects_coconut_base1;
		tree1_bg_trees_objects_coconut_t1.sortingOrder = SortingOrder + c_tree1_bg_trees_objects_coconut_t1;
		tree1_bg_trees_objects_coconut1.sortingOrder = SortingOrder + c_tree1_bg_trees_objects_coconut1;
		tree2_bg_trees_objects_coconut_base1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut_base1;
		tree2_bg_trees_objects_coconut_t1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut_t1;
		tree2_bg_trees_objects_coconut1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut1;
		bg_trees_objects_27.sortingOrder = SortingOrder + c_bg_trees_objects_27;
		bg_trees_objects_22.sortingOrder = SortingOrder + c_bg_trees_objects_22;
		bg_trees_objects_pond.sortingOrder = SortingOrder + c_bg_trees_objects_pond;
    }
}

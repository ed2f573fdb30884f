/*
 * Sets the draw order of three trees, a pond and two other scenery sprites on each on-screen
 * LateUpdate. The TreeSetController cached in OnEnable supplies the board position, and that
 * tile's layer value, scaled by four, becomes the base. Each renderer adds its constant offset, so
 * depth follows the tile while the set's internal layering stays fixed.
 */
using UnityEngine;

public class TreeSetSpriteSorting_8 : MonoBehaviour{

    public int SortingOrder = 0;

    public SpriteRenderer tree1_bg_trees_objects_coconut_base1;
    /// <summary>
    /// Within each tree the offsets rise by one from base1 to t1 to coconut1, which keeps that
    /// stacking inside the tree; tree1 (-10 to -8) draws behind tree2 (-6 to -4).
    /// </summary>
    const int c_tree1_bg_trees_objects_coconut_base1 = -10;	
    public SpriteRenderer tree1_bg_trees_objects_coconut_t1;
    const int c_tree1_bg_trees_objects_coconut_t1 = -9;	
    public SpriteRenderer tree1_bg_trees_objects_coconut1;
    const int c_tree1_bg_trees_objects_coconut1 = -8;	
    public SpriteRenderer tree2_bg_trees_objects_coconut_base1;
    const int c_tree2_bg_trees_objects_coconut_base1 = -6;	
    public SpriteRenderer tree2_bg_trees_objects_coconut_t1;
    const int c_tree2_bg_trees_objects_coconut_t1 = -5;	
    public SpriteRenderer tree2_bg_trees_objects_coconut1;
    const int c_tree2_bg_trees_objects_coconut1 = -4;	
    public SpriteRenderer tree3_bg_trees_objects_coconut_base1;
    /// <summary>
    /// tree3 has only two renderers and sits at 8 and 9, above _27 at 7, so it is the frontmost
    /// part of this set.
    /// </summary>
    const int c_tree3_bg_trees_objects_coconut_base1 = 8;	
    public SpriteRenderer tree3_bg_trees_objects_coconut_t1;
    const int c_tree3_bg_trees_objects_coconut_t1 = 9;	

    public SpriteRenderer bg_trees_objects_27;
    const int c_bg_trees_objects_27 = 7;	
    public SpriteRenderer bg_trees_objects_22;
    const int c_bg_trees_objects_22 = -1;	
    public SpriteRenderer bg_trees_objects_pond;
    const int c_bg_trees_objects_pond = -2;	

    TreeSetController treeSetController;
    int posX;
    int posY;

    void OnEnable () {
        treeSetController = gameObject.GetComponent<TreeSetController>(); 
        posX = Mathf.RoundToInt(treeSetController.isoObj.positionX);
        posY = Mathf.RoundToInt(treeSetController.isoObj.positionY);		
    }

    void LateUpdate() {

        if (!Util.isOnScreen(transform.position)){ return; }

        // Mathf.RoundToInt sends halves to the even integer (2.5 to 2, 3.5 to 4); the rounded pair
        // must lie inside the bounds of MapInfo.tileIndex.
        int r_boardPosX = Mathf.RoundToInt(treeSetController.isoObj.positionX);
        int r_boardPosY = Mathf.RoundToInt(Mathf.RoundToInt(treeSetController.isoObj.positionY));
        Vector3 returnPos = Vector3.zero;
        returnPos.y = Util.getLayerValue(MapInfo.tileIndex[r_boardPosX, r_boardPosY], 3);
        // A layer value of 5 gives a base of 20, so tree1 gets 10 to 12, the pond 18, _22 19, _27
        // 27 and tree3 28 and 29.
        SortingOrder = (int) (returnPos.y * 4);

        tree1_bg_trees_objects_coconut_base1.sortingOrder = SortingOrder + c_tree1_bg_trees_objects_coconut_base1;
        tree1_bg_trees_objects_coconut_t1.sortingOrder = SortingOrder + c_tree1_bg_trees_objects_coconut_t1;
        tree1_bg_trees_objects_coconut1.sortingOrder = SortingOrder + c_tree1_bg_trees_objects_coconut1;
        tree2_bg_trees_objects_coconut_base1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut_base1;
        tree2_bg_trees_objects_coconut_t1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut_t1;
        tree2_bg_trees_objects_coconut1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut1;
        tree3_bg_trees_objects_coconut_base1.sortingOrder = SortingOrder + c_tree3_bg_trees_objects_coconut_base1;
        tree3_bg_trees_objects_coconut_t1.sortingOrder = SortingOrder + c_tree3_bg_trees_objects_coconut_t1;
        bg_trees_objects_27.sortingOrder = SortingOrder + c_bg_trees_objects_27;
        bg_trees_objects_22.sortingOrder = SortingOrder + c_bg_trees_objects_22;
        bg_trees_objects_pond.sortingOrder = SortingOrder + c_bg_trees_objects_pond;
    }
}

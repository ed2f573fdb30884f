/*
 * Recomputes the sorting orders of two trees and several scenery sprites on every LateUpdate while
 * the set is on screen, so the group moves through the map's depth as one block. The base comes
 * from the layer value of the tile at the TreeSetController's rounded board position, multiplied
 * by four and truncated. Each renderer then gets the base plus its own constant, which keeps the
 * overlap inside the group unchanged.
 */
using UnityEngine;

public class TreeSetSpriteSorting_5 : MonoBehaviour{

    public int SortingOrder = 0;

    public SpriteRenderer tree1_bg_trees_objects_coconut_base1;
    const int c_tree1_bg_trees_objects_coconut_base1 = 0;	
    public SpriteRenderer tree1_bg_trees_objects_coconut_t1;
    const int c_tree1_bg_trees_objects_coconut_t1 = 1;	
    public SpriteRenderer tree1_bg_trees_objects_coconut1;
    const int c_tree1_bg_trees_objects_coconut1 = 2;	
    public SpriteRenderer tree2_bg_trees_objects_coconut_base1;
    /// <summary>
    /// The second tree's three sprites sit at -6 to -4, below everything else in this set, so it is
    /// always drawn behind the first tree, whose sprites use 0 to 2.
    /// </summary>
    const int c_tree2_bg_trees_objects_coconut_base1 = -6;	
    public SpriteRenderer tree2_bg_trees_objects_coconut_t1;
    const int c_tree2_bg_trees_objects_coconut_t1 = -5;	
    public SpriteRenderer tree2_bg_trees_objects_coconut1;
    const int c_tree2_bg_trees_objects_coconut1 = -4;	

    public SpriteRenderer bg_trees_objects_27;
    const int c_bg_trees_objects_27 = 4;	
    public SpriteRenderer bg_trees_objects_22;
    const int c_bg_trees_objects_22 = 5;	
    public SpriteRenderer bg_trees_objects_pond;
    /// <summary>
    /// The pond shares offset 2 with tree1_..._coconut1. _27 and _27_1 also share 4, and _22 and _3
    /// share 5; this script does not rank renderers that end up with the same order.
    /// </summary>
    const int c_bg_trees_objects_pond = 2;
    public SpriteRenderer bg_trees_objects_27_1;
    const int c_bg_trees_objects_27_1 = 4;
    public SpriteRenderer bg_trees_objects_3;
    const int c_bg_trees_objects_3 = 5;	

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

        int r_boardPosX = Mathf.RoundToInt(treeSetController.isoObj.positionX);
        int r_boardPosY = Mathf.RoundToInt(Mathf.RoundToInt(treeSetController.isoObj.positionY));
        Vector3 returnPos = Vector3.zero;
        returnPos.y = Util.getLayerValue(MapInfo.tileIndex[r_boardPosX, r_boardPosY], 3);
        // A layer value of 7.5 gives a base of 30, so tree2's sprites land on 24 to 26 and _22 and
        // _3 both land on 35.
        SortingOrder = (int) (returnPos.y * 4);

        tree1_bg_trees_objects_coconut_base1.sortingOrder = SortingOrder + c_tree1_bg_trees_objects_coconut_base1;
        tree1_bg_trees_objects_coconut_t1.sortingOrder = SortingOrder + c_tree1_bg_trees_objects_coconut_t1;
        tree1_bg_trees_objects_coconut1.sortingOrder = SortingOrder + c_tree1_bg_trees_objects_coconut1;
        tree2_bg_trees_objects_coconut_base1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut_base1;
        tree2_bg_trees_objects_coconut_t1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut_t1;
        tree2_bg_trees_objects_coconut1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut1;
        bg_trees_objects_27.sortingOrder = SortingOrder + c_bg_trees_objects_27;
        bg_trees_objects_22.sortingOrder = SortingOrder + c_bg_trees_objects_22;
        bg_trees_objects_pond.sortingOrder = SortingOrder + c_bg_trees_objects_pond;
        bg_trees_objects_27_1.sortingOrder = SortingOrder + c_bg_trees_objects_27_1;
        bg_trees_objects_3.sortingOrder = SortingOrder + c_bg_trees_objects_3;
    }
}

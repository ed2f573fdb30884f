/*
 * Orders the sprites of four trees, three renderers each, against the rest of the map. OnEnable
 * caches the TreeSetController found on this GameObject. Every LateUpdate with the object on
 * screen then takes the tile at the controller's rounded board position, converts its layer value
 * to a base order and writes base plus a per-renderer constant to all twelve SpriteRenderers. The
 * trees' relative stacking therefore never changes while the whole set follows the tile's depth.
 */
using UnityEngine;

/// <summary>
/// 木のオブジェクトに貼り付ける
/// </summary>
public class TreeSetSpriteSorting_7 : MonoBehaviour {

    public int SortingOrder = 0;

    public SpriteRenderer tree1_bg_trees_objects_coconut_base1;
    /// <summary>
    /// tree1 and tree4 use identical offsets (-5, -3, -2), so their matching sprites always receive
    /// the same sorting order, and their overlap is left to Unity's other tie-breaking rules.
    /// </summary>
    const int c_tree1_bg_trees_objects_coconut_base1 = -5;
    public SpriteRenderer tree1_bg_trees_objects_coconut_t1;
    const int c_tree1_bg_trees_objects_coconut_t1 = -3;	
    public SpriteRenderer tree1_bg_trees_objects_coconut1;
    const int c_tree1_bg_trees_objects_coconut1 = -2;	
    public SpriteRenderer tree2_bg_trees_objects_coconut_base1;
    const int c_tree2_bg_trees_objects_coconut_base1 = 0;	
    public SpriteRenderer tree2_bg_trees_objects_coconut_t1;
    const int c_tree2_bg_trees_objects_coconut_t1 = 1;	
    public SpriteRenderer tree2_bg_trees_objects_coconut1;
    const int c_tree2_bg_trees_objects_coconut1 = 2;	
    public SpriteRenderer tree3_bg_trees_objects_coconut_base1;
    /// <summary>
    /// tree3 takes the lowest offsets, -9 to -7, and tree2 the highest, 0 to 2, so tree3 draws
    /// behind every other tree here and tree2 in front.
    /// </summary>
    const int c_tree3_bg_trees_objects_coconut_base1 = -9;	
    public SpriteRenderer tree3_bg_trees_objects_coconut_t1;
    const int c_tree3_bg_trees_objects_coconut_t1 = -8;	
    public SpriteRenderer tree3_bg_trees_objects_coconut1;
    const int c_tree3_bg_trees_objects_coconut1 = -7;	
    public SpriteRenderer tree4_bg_trees_objects_coconut_base1;
    const int c_tree4_bg_trees_objects_coconut_base1 = -5;	
    public SpriteRenderer tree4_bg_trees_objects_coconut_t1;
    const int c_tree4_bg_trees_objects_coconut_t1 = -3;	
    public SpriteRenderer tree4_bg_trees_objects_coconut1;
    const int c_tree4_bg_trees_objects_coconut1 = -2;	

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
        // A layer value of 10.3 yields a base of 41, giving tree3 32 to 34, tree1 and tree4 36, 38
        // and 39, and tree2 41 to 43.
        SortingOrder = (int) (returnPos.y * 4);

        tree1_bg_trees_objects_coconut_base1.sortingOrder = SortingOrder + c_tree1_bg_trees_objects_coconut_base1;
        tree1_bg_trees_objects_coconut_t1.sortingOrder = SortingOrder + c_tree1_bg_trees_objects_coconut_t1;
        tree1_bg_trees_objects_coconut1.sortingOrder = SortingOrder + c_tree1_bg_trees_objects_coconut1;
        tree2_bg_trees_objects_coconut_base1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut_base1;
        tree2_bg_trees_objects_coconut_t1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut_t1;
        tree2_bg_trees_objects_coconut1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut1;
        tree3_bg_trees_objects_coconut_base1.sortingOrder = SortingOrder + c_tree3_bg_trees_objects_coconut_base1;
        tree3_bg_trees_objects_coconut_t1.sortingOrder = SortingOrder + c_tree3_bg_trees_objects_coconut_t1;
        tree3_bg_trees_objects_coconut1.sortingOrder = SortingOrder + c_tree3_bg_trees_objects_coconut1;
        tree4_bg_trees_objects_coconut_base1.sortingOrder = SortingOrder + c_tree4_bg_trees_objects_coconut_base1;
        tree4_bg_trees_objects_coconut_t1.sortingOrder = SortingOrder + c_tree4_bg_trees_objects_coconut_t1;
        tree4_bg_trees_objects_coconut1.sortingOrder = SortingOrder + c_tree4_bg_trees_objects_coconut1;

    }
}

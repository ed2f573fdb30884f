/*
 * Keeps one tree set's sprites layered consistently with the map tile beneath it. OnEnable fetches
 * the TreeSetController on the same GameObject. Each LateUpdate, only while the object is on
 * screen, rounds the controller's board position, reads that tile's layer value through
 * Util.getLayerValue, turns it into a base sorting order and gives every renderer the base plus
 * its fixed offset.
 */
using UnityEngine;

public class TreeSetSpriteSorting_4 : MonoBehaviour{

    /// <summary>
    /// Overwritten on each on-screen LateUpdate, so a value typed in the Inspector lasts only until
    /// the first visible frame.
    /// </summary>
    public int SortingOrder = 0;

    public SpriteRenderer tree2_bg_trees_objects_coconut_base1;
    /// <summary>
    /// Added to the base order; within one sorting layer a higher result draws in front, so these
    /// constants alone fix how the sprites overlap each other.
    /// </summary>
    const int c_tree2_bg_trees_objects_coconut_base1 = -1;
    public SpriteRenderer tree2_bg_trees_objects_coconut_t1;
    const int c_tree2_bg_trees_objects_coconut_t1 = 1;
    public SpriteRenderer tree2_bg_trees_objects_coconut1;
    const int c_tree2_bg_trees_objects_coconut1 = 2;	

    public SpriteRenderer bg_trees_objects_f4;
    const int c_bg_trees_objects_f4 = -1;	
    public SpriteRenderer bg_trees_objects_16;
    const int c_bg_trees_objects_16 = 5;	
    public SpriteRenderer bg_trees_objects_22;
    const int c_bg_trees_objects_22 = -2;	
    public SpriteRenderer bg_trees_objects_24;
    const int c_bg_trees_objects_24 = 4;	
    public SpriteRenderer bg_trees_objects_f1;
    const int c_bg_trees_objects_f1 = 3;	
    public SpriteRenderer bg_trees_objects_38;
    const int c_bg_trees_objects_38 = -3;	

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
        // The layer value is scaled by 4 and the cast truncates toward zero: 10.3 gives 41.2 and
        // then 41, so _16 gets 46 and _38 gets 38.
        SortingOrder = (int) (returnPos.y * 4);

        // Every renderer field must be assigned in the Inspector; an empty one throws here and
        // skips the rest of this frame's assignments.
        tree2_bg_trees_objects_coconut_base1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut_base1;
        tree2_bg_trees_objects_coconut_t1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut_t1;
        tree2_bg_trees_objects_coconut1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut1;
        bg_trees_objects_f4.sortingOrder = SortingOrder + c_bg_trees_objects_f4;
        bg_trees_objects_16.sortingOrder = SortingOrder + c_bg_trees_objects_16;
        bg_trees_objects_22.sortingOrder = SortingOrder + c_bg_trees_objects_22;
        bg_trees_objects_24.sortingOrder = SortingOrder + c_bg_trees_objects_24;
        bg_trees_objects_f1.sortingOrder = SortingOrder + c_bg_trees_objects_f1;
        bg_trees_objects_38.sortingOrder = SortingOrder + c_bg_trees_objects_38;
    }
}

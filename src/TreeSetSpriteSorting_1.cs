/*
 * Sets per-frame draw order for one tree set, with tighter offsets than the wider layout. When the
 * object is on screen, the TreeSetController's IsoObject position on the same GameObject is
 * rounded to a tile. That tile's BUILDINGS_IN_FRONT_PLAYER layer value is scaled by 4 into a base
 * order. Each sprite's order is that base plus its constant. The controller is looked up in
 * OnEnable, so it must exist before the first LateUpdate.
 */
using UnityEngine;

public class TreeSetSpriteSorting_1 : MonoBehaviour
{
    //drag from editor
    public SpriteRenderer tree1_bg_trees_objects_coconut_base1;
    public SpriteRenderer tree1_bg_trees_objects_coconut_t1;
    public SpriteRenderer tree2_bg_trees_objects_coconut_base1;
    public SpriteRenderer tree2_bg_trees_objects_coconut_t1;
    public SpriteRenderer tree2_bg_trees_objects_coconut1;
    public SpriteRenderer bg_trees_objects_27;
    public SpriteRenderer bg_trees_objects_22;
    public SpriteRenderer bg_trees_objects_pond;

    public int SortingOrder;

    /// <summary>
    /// The tree2 parts take -3 to -1, tree1 takes 0 and 1, and objects 27 and 22 take 2 and 3. The
    /// pond and tree1's top both get offset 1, so sortingOrder alone does not fix which of them
    /// draws first.
    /// </summary>
    private const int c_tree1_bg_trees_objects_coconut_base1 = 0;
    private const int c_tree1_bg_trees_objects_coconut_t1 = 1;
    private const int c_tree2_bg_trees_objects_coconut_base1 = -3;
    private const int c_tree2_bg_trees_objects_coconut_t1 = -2;
    private const int c_tree2_bg_trees_objects_coconut1 = -1;
    private const int c_bg_trees_objects_27 = 2;
    private const int c_bg_trees_objects_22 = 3;
    private const int c_bg_trees_objects_pond = 1;


    private TreeSetController treeSetController;
    void OnEnable()
    {
        treeSetController = gameObject.GetComponent<TreeSetController>();
    }
    void LateUpdate()
    {
        // When off screen, the sprites keep their previous orders.
        if(!Util.isOnScreen(transform.position))
        {
            return;
        }
            

        int x = Mathf.RoundToInt(treeSetController.isoObj.positionX);
        int y = Mathf.RoundToInt(Mathf.RoundToInt(treeSetController.isoObj.positionY));
        Vector3 beginPos = Vector3.zero;
        // The rounded coordinates index MapInfo.tileIndex directly and must lie inside it.
        beginPos.y = Util.getLayerValue(MapInfo.tileIndex[x, y], IsoRenderLayers.BUILDINGS_IN_FRONT_PLAYER);
        // A layer value of 7.6 gives (int)30.4 = 30, so tree2's base gets 27 and object 22 gets
        // 33.
        SortingOrder = ((int)(beginPos.y * 4f));

        tree1_bg_trees_objects_coconut_base1.sortingOrder = SortingOrder + c_tree1_bg_trees_objects_coconut_base1;
        tree1_bg_trees_objects_coconut_t1.sortingOrder = SortingOrder + c_tree1_bg_trees_objects_coconut_t1;
        tree2_bg_trees_objects_coconut_base1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut_base1;
        tree2_bg_trees_objects_coconut_t1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut_t1;
        tree2_bg_trees_objects_coconut1.sortingOrder = SortingOrder + c_tree2_bg_trees_objects_coconut1;
        bg_trees_objects_27.sortingOrder = SortingOrder + c_bg_trees_objects_27;
        bg_trees_objects_22.sortingOrder = SortingOrder + c_bg_trees_objects_22;
        bg_trees_objects_pond.sortingOrder = SortingOrder + c_bg_trees_objects_pond;
    }
}

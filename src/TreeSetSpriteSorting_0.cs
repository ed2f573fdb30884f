/*
 * Keeps the sprites of one tree set in the right draw order on an isometric map. Each LateUpdate,
 * while the object is on screen, it rounds the IsoObject position of the TreeSetController on the
 * same GameObject to a tile. It reads that tile's BUILDINGS_IN_FRONT_PLAYER layer value through
 * Util.getLayerValue and scales it by 4 into a base sorting order. Each sprite then gets a fixed
 * offset from that base. OnEnable must have found the controller before LateUpdate runs.
 */
using UnityEngine;

public class TreeSetSpriteSorting_0 : MonoBehaviour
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
    /// Offsets from SortingOrder. The tree2 parts (-6 to -4) draw behind tree1 (0 and 1), and the
    /// pond (2) sits between tree1 and objects 27 and 22 (4 and 5).
    /// </summary>
    private const int c_tree1_bg_trees_objects_coconut_base1 = 0;
    private const int c_tree1_bg_trees_objects_coconut_t1 = 1;
    private const int c_tree2_bg_trees_objects_coconut_base1 = -6;
    private const int c_tree2_bg_trees_objects_coconut_t1 = -5;
    private const int c_tree2_bg_trees_objects_coconut1 = -4;
    private const int c_bg_trees_objects_27 = 4;
    private const int c_bg_trees_objects_22 = 5;
    private const int c_bg_trees_objects_pond = 2;


    private TreeSetController treeSetController;
    private int posX;
    private int posY;
    void OnEnable()
    {
        treeSetController = gameObject.GetComponent<TreeSetController>();
        this.posX = Mathf.RoundToInt(treeSetController.isoObj.positionX);
        this.posY = Mathf.RoundToInt(treeSetController.isoObj.positionY);
    }
    void LateUpdate()
    {
        // Off-screen objects keep their last sorting orders and skip the tile lookup.
        if(!Util.isOnScreen(transform.position))
        {
            return;
        }

        int x = Mathf.RoundToInt(treeSetController.isoObj.positionX);
        int y = Mathf.RoundToInt(treeSetController.isoObj.positionY);
        Vector3 beginPos = Vector3.zero;
        // The rounded position indexes MapInfo.tileIndex directly, so it must fall within that
        // array.
        beginPos.y = Util.getLayerValue(MapInfo.tileIndex[x, y], IsoRenderLayers.BUILDINGS_IN_FRONT_PLAYER);
        // The cast truncates toward zero. A layer value of 10.3 gives 41, so tree2's base gets 35
        // and object 22 gets 46.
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

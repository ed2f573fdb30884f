/*
 * Keeps the layered sprite renderers of one character drawn in a fixed stack. Each frame, Update
 * works out one base sorting order from the current scene and the character's position. It then
 * sets every renderer to that base plus a fixed per-part offset from the constants. In the map or
 * friends scene the base comes from an isometric tile layer when the customer has details, and
 * from y times 1000 when it does not. In other scenes it is y times -1000. behindLift moves all
 * the same renderers between the background and default sorting layers and leaves their orders
 * alone.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GuySpriteSorting : CustomerSpriteSorting
{
    /// <summary>
    /// Read only in the map and friends scenes, where whether its MapCustomerDetails is null picks
    /// how the base order is found.
    /// </summary>
    public MapCustomer customer;

    /// <summary>
    /// Base order that every part offset is added to. Update overwrites it each frame, so a value
    /// typed in the inspector does not last.
    /// </summary>
    public int SortingOrder;


    /// <summary>
    /// Back-group offsets: within one sorting layer a higher order draws on top. These stack back
    /// ahnd (-61 to -59) under Lag (-52 to -40), under Hade (-10), under torso (0), under front
    /// ahnd (19 to 21).
    /// </summary>
    private const int c_B_Torso = 0;
    private const int c_B_Hade = -10;
    private const int c_B_Front_ahnd_1 = 20;
    private const int c_B_Front_ahnd_2 = 21;
    private const int c_B_Front_ahnd_3 = 19;
    private const int c_B_Front_ahnd_basket = 19;
    private const int c_B_Back_ahnd_1 = -60;
    private const int c_B_Back_ahnd_2 = -59;
    private const int c_B_Back_ahnd_3 = -61;
    private const int c_B_Back_ahnd_basket = -61;
    private const int c_B_Back_Lag_1 = -40;
    private const int c_B_Back_Lag_2 = -41;
    private const int c_B_Back_Lag_3 = -42;
    private const int c_B_Front_Lag_1 = -50;
    private const int c_B_Front_Lag_2 = -51;
    private const int c_B_Front_Lag_3 = -52;

    /// <summary>
    /// Update and behindLift write to every renderer below without a check, so each one must be
    /// assigned in the inspector.
    /// </summary>
    [Header("Back")]
    public SpriteRenderer B_Torso;
    public SpriteRenderer B_Hade;
    public SpriteRenderer B_Front_ahnd_1;
    public SpriteRenderer B_Front_ahnd_2;
    public SpriteRenderer B_Front_ahnd_3;
    public SpriteRenderer B_Front_ahnd_basket;
    public SpriteRenderer B_Back_ahnd_1;
    public SpriteRenderer B_Back_ahnd_2;
    public SpriteRenderer B_Back_ahnd_3;
    public SpriteRenderer B_Back_Lag_1;
    public SpriteRenderer B_Back_Lag_2;
    public SpriteRenderer B_Back_Lag_3;
    public SpriteRenderer B_Front_Lag_1;
    public SpriteRenderer B_Front_Lag_2;
    public SpriteRenderer B_Front_Lag_3;

    /// <summary>
    /// Front-group offsets on the same base, stacked differently; for example, Jak at 10 and 11
    /// draw above torso and Hade at 0.
    /// </summary>
    private const int c_new_boy_0 = -10;
    private const int c_F_torso = 0;
    private const int c_F_Hade = 0;
    private const int c_F_Jak_1 = 11;
    private const int c_F_Jak_2 = 10;
    private const int c_F_Back_ahnd_1 = -60;
    private const int c_F_Back_ahnd_2 = -59;
    private const int c_F_Back_ahnd_3 = -58;
    private const int c_F_Front_ahnd_1 = 20;
    private const int c_F_Front_ahnd_2 = 19;
    private const int c_F_Front_ahnd_3 = 18;
    private const int c_F_Front_Lag_1 = -40;
    private const int c_F_Front_Lag_2 = -39;
    private const int c_F_Front_Lag_3 = -38;
    private const int c_F_Back_Lag_1 = -50;
    private const int c_F_Back_Lag_2 = -51;
    private const int c_F_Back_Lag_3 = -48;

    [Header("Front")]
    public SpriteRenderer new_boy_0;
    public SpriteRenderer F_torso;
    public SpriteRenderer F_Hade;
    public SpriteRenderer F_Jak_1;
    public SpriteRenderer F_Jak_2;
    public SpriteRenderer F_Back_ahnd_1;
    public SpriteRenderer F_Back_ahnd_2;
    public SpriteRenderer F_Back_ahnd_3;
    public SpriteRenderer F_Front_ahnd_1;
    public SpriteRenderer F_Front_ahnd_2;
    public SpriteRenderer F_Front_ahnd_3;
    public SpriteRenderer F_Front_ahnd_basket;
    public SpriteRenderer F_Front_Lag_1;
    public SpriteRenderer F_Front_Lag_2;
    public SpriteRenderer F_Front_Lag_3;
    public SpriteRenderer F_Back_Lag_1;
    public SpriteRenderer F_Back_Lag_2;
    public SpriteRenderer F_Back_Lag_3;

    /// <summary>
    /// Drawn at base minus 50: c_F_Back_Lag_3 (-48) less 2.
    /// </summary>
    public SpriteRenderer Shadow;

    /// <summary>
    /// With ExecuteInEditMode this also runs in the editor, so the stacking updates while the scene
    /// is edited.
    /// </summary>
    void Update()
    {
        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) || Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
        {
            // posisiin
            if (customer.MapCustomerDetails != null)
            {
                // The world position is shifted down by 0.5 before conversion, so the tile lookup
                // uses a point just below the transform.
                Vector3 basePos = Vector3.zero;
                basePos.y = 0.5f;
                basePos = IsoTools.IsoWorld.Instance.ScreenToIso(customer.transform.position - basePos);
                Vector3 modTile = Vector3.zero;
                // The iso coordinates are rounded to whole numbers to index MapInfo.tileIndex.
                int tempx = Mathf.RoundToInt(basePos.x);
                int tempy = Mathf.RoundToInt(basePos.y);
                modTile.y = Util.getLayerValue(MapInfo.tileIndex[tempx, tempy], 1);
                // Example: a layer value of 7 gives a base of 28, leaving room between layers for
                // the per-part offsets.
                SortingOrder = (int)(modTile.y * 4f);
            }
            else
            {
                // Here a higher y gives a higher order; for example, y = 2.5 gives 2500.
                SortingOrder = Mathf.RoundToInt(transform.position.y * 1000);
            }

        }
        else
        {
            // The sign is flipped, so lower characters draw over higher ones: y = 1 gives -1000,
            // which draws above y = 2.5 at -2500.
            SortingOrder = Mathf.RoundToInt(transform.position.y * -1000);
        }

        // Every part is base plus a constant, so the whole character moves as one block against
        // other sprites while its own stacking stays fixed.
        B_Torso.sortingOrder = SortingOrder + c_B_Torso;
        B_Hade.sortingOrder = SortingOrder + c_B_Hade;
        B_Front_ahnd_1.sortingOrder = SortingOrder + c_B_Front_ahnd_1;
        B_Front_ahnd_2.sortingOrder = SortingOrder + c_B_Front_ahnd_2;
        B_Front_ahnd_3.sortingOrder = SortingOrder + c_B_Front_ahnd_3;
        B_Front_ahnd_basket.sortingOrder = SortingOrder + c_B_Front_ahnd_basket;
        B_Back_ahnd_1.sortingOrder = SortingOrder + c_B_Back_ahnd_1;
        B_Back_ahnd_2.sortingOrder = SortingOrder + c_B_Back_ahnd_2;
        B_Back_ahnd_3.sortingOrder = SortingOrder + c_B_Back_ahnd_3;
        B_Back_Lag_1.sortingOrder = SortingOrder + c_B_Back_Lag_1;
        B_Back_Lag_2.sortingOrder = SortingOrder + c_B_Back_Lag_2;
        B_Back_Lag_3.sortingOrder = SortingOrder + c_B_Back_Lag_3;
        B_Front_Lag_1.sortingOrder = SortingOrder + c_B_Front_Lag_1;
        B_Front_Lag_2.sortingOrder = SortingOrder + c_B_Front_Lag_2;
        B_Front_Lag_3.sortingOrder = SortingOrder + c_B_Front_Lag_3;

        F_Back_ahnd_1.sortingOrder = SortingOrder + c_F_Back_ahnd_1;
        F_Back_ahnd_2.sortingOrder = SortingOrder + c_F_Back_ahnd_2;
        F_Back_ahnd_3.sortingOrder = SortingOrder + c_F_Back_ahnd_3;
        F_Front_ahnd_1.sortingOrder = SortingOrder + c_F_Front_ahnd_1;
        F_Front_ahnd_2.sortingOrder = SortingOrder + c_F_Front_ahnd_2;
        F_Front_ahnd_3.sortingOrder = SortingOrder + c_F_Front_ahnd_3;
        F_Front_ahnd_basket.sortingOrder = SortingOrder + c_F_Front_ahnd_3;
        F_Front_Lag_1.sortingOrder = SortingOrder + c_F_Front_Lag_1;
        F_Front_Lag_2.sortingOrder = SortingOrder + c_F_Front_Lag_2;
        F_Front_Lag_3.sortingOrder = SortingOrder + c_F_Front_Lag_3;
        F_Back_Lag_1.sortingOrder = SortingOrder + c_F_Back_Lag_1;
        F_Back_Lag_2.sortingOrder = SortingOrder + c_F_Back_Lag_2;
        F_Back_Lag_3.sortingOrder = SortingOrder + c_F_Back_Lag_3;

        F_Jak_2.sortingOrder = SortingOrder + c_F_Jak_2;
        F_Jak_1.sortingOrder = SortingOrder + c_F_Jak_1;
        F_Hade.sortingOrder = SortingOrder + c_F_Hade;
        F_torso.sortingOrder = SortingOrder + c_F_torso;
        new_boy_0.sortingOrder = SortingOrder + c_new_boy_0;

        // For example, a base of 28 puts the shadow at -22.
        Shadow.sortingOrder = SortingOrder + c_F_Back_Lag_3 - 2;
    }

    /// <summary>
    /// Sends the character behind or in front by changing sorting layer rather than order.
    /// </summary>
    public override void behindLift(bool behind)
    {
        // The base class runs its own handling first; the renderer changes below follow it.
        base.behindLift(behind);
        string behindLayer = SupermallConstants.bgLayer;
        if (behind)
        {
            behindLayer = SupermallConstants.bgLayer;
        }
        else
        {
            behindLayer = SupermallConstants.defaultLayer;
        }

        // Every renderer, shadow included, gets the same layer, so the offsets set in Update still
        // order the parts against each other.
        B_Torso.sortingLayerName = behindLayer;
        B_Hade.sortingLayerName = behindLayer;
        B_Front_ahnd_1.sortingLayerName = behindLayer;
        B_Front_ahnd_2.sortingLayerName = behindLayer;
        B_Front_ahnd_3.sortingLayerName = behindLayer;
        B_Front_ahnd_basket.sortingLayerName = behindLayer;
        B_Back_ahnd_1.sortingLayerName = behindLayer;
        B_Back_ahnd_2.sortingLayerName = behindLayer;
        B_Back_ahnd_3.sortingLayerName = behindLayer;
        B_Back_Lag_1.sortingLayerName = behindLayer;
        B_Back_Lag_2.sortingLayerName = behindLayer;
        B_Back_Lag_3.sortingLayerName = behindLayer;
        B_Front_Lag_1.sortingLayerName = behindLayer;
        B_Front_Lag_2.sortingLayerName = behindLayer;
        B_Front_Lag_3.sortingLayerName = behindLayer;

        F_Back_ahnd_1.sortingLayerName = behindLayer;
        F_Back_ahnd_2.sortingLayerName = behindLayer;
        F_Back_ahnd_3.sortingLayerName = behindLayer;
        F_Front_ahnd_1.sortingLayerName = behindLayer;
        F_Front_ahnd_2.sortingLayerName = behindLayer;
        F_Front_ahnd_3.sortingLayerName = behindLayer;
        F_Front_ahnd_basket.sortingLayerName = behindLayer;
        F_Front_Lag_1.sortingLayerName = behindLayer;
        F_Front_Lag_2.sortingLayerName = behindLayer;
        F_Front_Lag_3.sortingLayerName = behindLayer;
        F_Back_Lag_1.sortingLayerName = behindLayer;
        F_Back_Lag_2.sortingLayerName = behindLayer;
        F_Back_Lag_3.sortingLayerName = behindLayer;

        F_Jak_2.sortingLayerName = behindLayer;
        F_Jak_1.sortingLayerName = behindLayer;
        F_Hade.sortingLayerName = behindLayer;
        F_torso.sortingLayerName = behindLayer;
        new_boy_0.sortingLayerName = behindLayer;

        Shadow.sortingLayerName = behindLayer;
    }
}

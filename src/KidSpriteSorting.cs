/*
 * Keeps a kid character's body-part sprites layered correctly, every frame and also in edit mode
 * because of ExecuteInEditMode. Update computes a base SortingOrder from position: on the map and
 * friends scenes it comes from the tile under the customer when MapCustomerDetails is set,
 * otherwise from the y position. It then adds a fixed per-part offset, so the parts keep their
 * stacking relative to each other while the whole figure sorts against other objects. behindLift
 * calls the base implementation, then moves every part and the shadow to the background or default
 * sorting layer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class KidSpriteSorting : CustomerSpriteSorting
{
    /// <summary>
    /// Read only on the map and friends scenes, where it must be assigned.
    /// </summary>
    public MapCustomer customer;
    /// <summary>
    /// Public, but Update overwrites it every frame.
    /// </summary>
    public int SortingOrder = 0;

    /// <summary>
    /// Per-part offsets added to SortingOrder. A higher value draws in front, so the head (+10)
    /// covers the torso (0).
    /// </summary>
    private const int c_F_Head = 10;
    [Header("Front")]
    public SpriteRenderer F_Head;
    private const int c_F_Torso = 0;
    public SpriteRenderer F_Torso;
    
    private const int c_F_Torso_Low = 0;
    public SpriteRenderer F_Torso_Low;
    
    private const int c_F_Lent_hand_1 = 20;
    public SpriteRenderer F_Lent_hand_1;
    private const int c_F_Lent_hand_2 = 19;
    public SpriteRenderer F_Lent_hand_2;
    private const int c_F_Lent_hand_3 = 18;
    public SpriteRenderer F_Lent_hand_3;
    

    /// <summary>
    /// The front right hand sits far below the torso and legs (-70 to -68), so it draws behind the
    /// body.
    /// </summary>
    private const int c_F_right_Hand_1 = -70;
    public SpriteRenderer F_right_Hand_1;
    private const int c_F_right_Hand_2 = -69;
    public SpriteRenderer F_right_Hand_2;
    private const int c_F_right_Hand_3 = -68;
    public SpriteRenderer F_right_Hand_3;
    /// <summary>
    /// This renderer has no constant of its own. Update gives it the F_right_Hand_3 offset.
    /// </summary>
    public SpriteRenderer F_right_Hand_basket;
    
    private const int c_F_lag_1 = -51;
    public SpriteRenderer F_lag_1;
    private const int c_F_lag_2 = -50;
    public SpriteRenderer F_lag_2;

    /// <summary>
    /// Both back legs share -1, just behind the front torso.
    /// </summary>
    private const int c_F_Back_lag_1 = -1;
    public SpriteRenderer F_Back_lag_1;
    private const int c_F_Back_lag_2 = -1;
    public SpriteRenderer F_Back_lag_2;

    private const int c_B_Torso = 0;
    [Header("Back")]
    public SpriteRenderer B_Torso;
    private const int c_B_Torso_Low = -20;
    public SpriteRenderer B_Torso_Low;
    private const int c_B_Head = 10;
    public SpriteRenderer B_Head;

    private const int c_B_Left_Hand_1 = -50;
    public SpriteRenderer B_Left_Hand_1;
    private const int c_B_Left_Hand_2 = -49;
    public SpriteRenderer B_Left_Hand_2;
    private const int c_B_Left_Hand_3 = -48;
    public SpriteRenderer B_Left_Hand_3;

    private const int c_B_right_Hand_1 = 20;
    public SpriteRenderer B_right_Hand_1;
    private const int c_B_right_Hand_2 = 19;
    public SpriteRenderer B_right_Hand_2;
    private const int c_B_right_Hand_3 = 21;
    public SpriteRenderer B_right_Hand_3;
    /// <summary>
    /// The back-view basket sits at +2, just above the torso and below the head.
    /// </summary>
    private const int c_B_rightHandBasket = 2;
    public SpriteRenderer B_right_Hand_basket;

    private const int c_B_lag_R_1 = -50;
    public SpriteRenderer B_lag_R_1;
    private const int c_B_lag_R_2 = -49;
    public SpriteRenderer B_lag_R_2;

    /// <summary>
    /// Unlike the other pairs, segment 2 here sits below segment 1 (-60 versus -59).
    /// </summary>
    private const int c_B_lag_L_1 = -59;
    public SpriteRenderer B_lag_L_1;
    private const int c_B_lag_L_2 = -60;
    public SpriteRenderer B_lag_L_2;

    public SpriteRenderer Shadow;

    void Update()
    {
        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) || Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
        {
            if (customer.MapCustomerDetails != null)
            {
                // Shifting half a unit down before the iso conversion samples the tile under the
                // figure's feet rather than its pivot.
                Vector3 offset = Vector3.zero;
                offset.y = 0.5f;
                Vector3 isoPos = IsoTools.IsoWorld.Instance.ScreenToIso(customer.transform.position - offset);
                Vector3 zIndex = Vector3.zero;
                // The rounded coordinates index MapInfo.tileIndex directly, so the customer must
                // stand within the grid's bounds.
                int roundedX = Mathf.RoundToInt(isoPos.x);
                int roundedY = Mathf.RoundToInt(isoPos.y);
                zIndex.y = Util.getLayerValue(MapInfo.tileIndex[roundedX, roundedY], 1);
                // For example, a layer value of 12 gives a base of 48, which puts the head at 58
                // and the front right hand at -22.
                SortingOrder = (int)(zIndex.y * 4);
            }
            else
            {
                // A lower screen position gives a higher order: y = 2.3 yields -23, and y = -1.0
                // yields 10.
                SortingOrder = Mathf.RoundToInt(transform.position.y * -10);
            }
        }
        else
        {
            // The factor of 1000 separates figures whose y differs by only a thousandth. For
            // example, y = 1.234 gives -1234.
            SortingOrder = Mathf.RoundToInt(transform.position.y * -1000);
        }

        F_Head.sortingOrder = SortingOrder + c_F_Head;
        F_Torso.sortingOrder = SortingOrder + c_F_Torso;
        F_Torso_Low.sortingOrder = SortingOrder + c_F_Torso_Low;
        F_Lent_hand_1.sortingOrder = SortingOrder + c_F_Lent_hand_1;
        F_Lent_hand_2.sortingOrder = SortingOrder + c_F_Lent_hand_2;
        F_Lent_hand_3.sortingOrder = SortingOrder + c_F_Lent_hand_3;
        F_right_Hand_1.sortingOrder = SortingOrder + c_F_right_Hand_1;
        F_right_Hand_2.sortingOrder = SortingOrder + c_F_right_Hand_2;
        F_right_Hand_3.sortingOrder = SortingOrder + c_F_right_Hand_3;
        // This shares F_right_Hand_3's order (base - 68).
        F_right_Hand_basket.sortingOrder = SortingOrder + c_F_right_Hand_3;
        F_lag_1.sortingOrder = SortingOrder + c_F_lag_1;
        F_lag_2.sortingOrder = SortingOrder + c_F_lag_2;

        F_Back_lag_1.sortingOrder = SortingOrder + c_F_Back_lag_1;
        F_Back_lag_2.sortingOrder = SortingOrder + c_F_Back_lag_2;

        B_Torso.sortingOrder = SortingOrder + c_B_Torso;
        B_Torso_Low.sortingOrder = SortingOrder + c_B_Torso_Low;
        B_Head.sortingOrder = SortingOrder + c_B_Head;

        B_Left_Hand_1.sortingOrder = SortingOrder + c_B_Left_Hand_1;
        B_Left_Hand_2.sortingOrder = SortingOrder + c_B_Left_Hand_2;
        B_Left_Hand_3.sortingOrder = SortingOrder + c_B_Left_Hand_3;

        B_right_Hand_1.sortingOrder = SortingOrder + c_B_right_Hand_1;
        B_right_Hand_2.sortingOrder = SortingOrder + c_B_right_Hand_2;
        B_right_Hand_3.sortingOrder = SortingOrder + c_B_right_Hand_3;
        B_right_Hand_basket.sortingOrder = SortingOrder + c_B_rightHandBasket;

        B_lag_R_1.sortingOrder = SortingOrder + c_B_lag_R_1;
        B_lag_R_2.sortingOrder = SortingOrder + c_B_lag_R_2;

        B_lag_L_1.sortingOrder = SortingOrder + c_B_lag_L_1;
        B_lag_L_2.sortingOrder = SortingOrder + c_B_lag_L_2;

        // The shadow goes two steps below c_B_lag_L_2, at base - 62.
        Shadow.sortingOrder = SortingOrder + c_B_lag_L_2 - 2;
    }

    public override void behindLift(bool behind)
    {
        base.behindLift(behind);

        // This starting value is replaced in both branches below.
        string sortingLayer = SupermallConstants.bgLayer;
        if (behind)
        {
            sortingLayer = SupermallConstants.bgLayer;
        }
        else
        {
            sortingLayer = SupermallConstants.defaultLayer;
        }

        // Every part and the shadow move together, so the per-part offsets still order them within
        // the new layer.
        F_Head.sortingLayerName = sortingLayer;
        F_Torso.sortingLayerName = sortingLayer;
        F_Torso_Low.sortingLayerName = sortingLayer;
        F_Lent_hand_1.sortingLayerName = sortingLayer;
        F_Lent_hand_2.sortingLayerName = sortingLayer;
        F_Lent_hand_3.sortingLayerName = sortingLayer;
        F_right_Hand_1.sortingLayerName = sortingLayer;
        F_right_Hand_2.sortingLayerName = sortingLayer;
        F_right_Hand_3.sortingLayerName = sortingLayer;
        F_right_Hand_basket.sortingLayerName = sortingLayer;
        F_lag_1.sortingLayerName = sortingLayer;
        F_lag_2.sortingLayerName = sortingLayer;

        F_Back_lag_1.sortingLayerName = sortingLayer;
        F_Back_lag_2.sortingLayerName = sortingLayer;

        B_Torso.sortingLayerName = sortingLayer;
        B_Torso_Low.sortingLayerName = sortingLayer;
        B_Head.sortingLayerName = sortingLayer;

        B_Left_Hand_1.sortingLayerName = sortingLayer;
        B_Left_Hand_2.sortingLayerName = sortingLayer;
        B_Left_Hand_3.sortingLayerName = sortingLayer;

        B_right_Hand_1.sortingLayerName = sortingLayer;
        B_right_Hand_2.sortingLayerName = sortingLayer;
        B_right_Hand_3.sortingLayerName = sortingLayer;
        B_right_Hand_basket.sortingLayerName = sortingLayer;

        B_lag_R_1.sortingLayerName = sortingLayer;
        B_lag_R_2.sortingLayerName = sortingLayer;

        B_lag_L_1.sortingLayerName = sortingLayer;
        B_lag_L_2.sortingLayerName = sortingLayer;

        Shadow.sortingLayerName = sortingLayer;
    }
}

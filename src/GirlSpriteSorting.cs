/*
 * Every frame, and in the editor too, this computes one base sorting order for a character drawn
 * from many body-part sprites. It then gives each part that base plus a fixed per-part offset, so
 * the limbs stack the same way around the torso wherever the character stands. On the map and
 * friends scenes the base comes from a tile layer lookup under the customer's isometric position,
 * or from the transform's height when the customer has no details. In every other scene it comes
 * from the height at a finer scale. behindLift moves all parts and the shadow between two sorting
 * layers and leaves these orders unchanged.
 */
using UnityEngine;

/// <summary>
/// Because Update also runs in edit mode, every renderer field below must be assigned, or the
/// assignments in Update throw a NullReferenceException in the editor as well.
/// </summary>
[ExecuteInEditMode]
public class GirlSpriteSorting : CustomerSpriteSorting {
	/// <summary>
	/// Read only in Update on the map and friends scenes, where it must be assigned: its
	/// MapCustomerDetails chooses between the tile lookup and the height fallback, and its
	/// transform gives the point projected into iso space.
	/// </summary>
	public MapCustomer customer;

    // initialised by script
    public int SortingOrder;

    public GirlSpriteSorting() { }

    /// <summary>
    /// Offsets are added to SortingOrder, and a higher order draws on top. In the front view, right
    /// hand 1 is highest at +2, then the head and the other right-hand parts at +1. The torso and
    /// lower body sit at 0, then the right leg at -1 and the left leg at -2, with the left hand
    /// lowest at -3. With a base of 40, the head gets 41 and each left hand part gets 37.
    /// </summary>
    private const int c_Front_torso = 0;
    private const int c_Front_lower_body = 0;
    private const int c_Front_Head = 1;

    private const int c_Front_Left_hand_1 = -3;
    private const int c_Front_Left_hand_2 = -3;
    private const int c_Front_Left_hand_3 = -3;

    private const int c_Front_Right_hand_1 = 2;
    private const int c_Front_Right_hand_2 = 1;
    private const int c_Front_Right_hand_3 = 1;
    private const int c_Front_Right_hand_3_1 = 1;
    
    private const int c_Front_left_leg_1 = -2;
    private const int c_Front_left_leg_2 = -2;
    private const int c_Front_left_leg_3 = -2;

    private const int c_Front_Right_leg_1 = -1;
    private const int c_Front_Right_leg_2 = -1;
    private const int c_Front_Right_leg_3 = -1;

    [Header ("Front")]
    public SpriteRenderer Front_torso;
    public SpriteRenderer Front_lower_body;
    public SpriteRenderer Front_Head;

    public SpriteRenderer Front_Left_hand_1;
    public SpriteRenderer Front_Left_hand_2;
    public SpriteRenderer Front_Left_hand_3;

    public SpriteRenderer Front_Right_hand_1;
    public SpriteRenderer Front_Right_hand_2;
    public SpriteRenderer Front_Right_hand_3;
    public SpriteRenderer Front_Right_hand_3_1;
    
    public SpriteRenderer Front_left_leg_1;
    public SpriteRenderer Front_left_leg_2;
    public SpriteRenderer Front_left_leg_3;

    public SpriteRenderer Front_Right_leg_1;
    public SpriteRenderer Front_Right_leg_2;
    public SpriteRenderer Front_Right_leg_3;

    /// <summary>
    /// Back-view offsets run from the left hand at -4, through the left leg at -3 and the right leg
    /// at -2, to the torso at 0 and the head at +1. The right hand is highest at +2.
    /// </summary>
    private const int c_Back_torso = 0;
    private const int c_Back_lower_body = 0;
    private const int c_Back_head = 1;

    private const int c_Back_Left_hand_1 = -4;
    private const int c_Back_Left_hand_2 = -4;
    private const int c_Back_Left_hand_3 = -4;

    private const int c_Back_Right_hand_1 = 2;
    private const int c_Back_Right_hand_2 = 2;
    private const int c_Back_Right_hand_3 = 2;

    private const int c_Back_Left_leg_1 = -3;
    private const int c_Back_Left_leg_2 = -3;
    private const int c_Back_Left_leg_3 = -3;

    private const int c_Back_right_leg_1 = -2;
    private const int c_Back_right_leg_2 = -2;
    private const int c_Back_right_leg_3 = -2;

    [Header ("Back")]
    public SpriteRenderer Back_torso;
    public SpriteRenderer Back_lower_body;
    public SpriteRenderer Back_head;

    public SpriteRenderer Back_Left_hand_1;
    public SpriteRenderer Back_Left_hand_2;
    public SpriteRenderer Back_Left_hand_3;

    public SpriteRenderer Back_Right_hand_1;
    public SpriteRenderer Back_Right_hand_2;
    public SpriteRenderer Back_Right_hand_3;
    public SpriteRenderer Back_Right_hand_3_1;

    public SpriteRenderer Back_Left_leg_1;
    public SpriteRenderer Back_Left_leg_2;
    public SpriteRenderer Back_Left_leg_3;

    public SpriteRenderer Back_right_leg_1;
    public SpriteRenderer Back_right_leg_2;
    public SpriteRenderer Back_right_leg_3;

    /// <summary>
    /// Receives the base plus c_Back_Left_leg_3, which puts it three below the base in both views.
    /// </summary>
    public SpriteRenderer Shadow;

    private void Update () {
        // The scene name is fetched and compared on every frame, so the sorting source switches as
        // soon as the active scene changes.
        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) || Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME)) {
            if (customer.MapCustomerDetails != null) {
                // The sample point is the customer's position shifted half a unit down in y,
                // converted from screen to iso coordinates through the IsoWorld singleton.
                Vector3 vec3IsoPos = Vector3.zero;
                vec3IsoPos.y = 0.5f;
                vec3IsoPos = IsoTools.IsoWorld.Instance.ScreenToIso(customer.transform.position - vec3IsoPos);

                Vector3 tmp = Vector3.zero;
                // Rounding to the nearest integer picks the tile, so iso (3.4, 7.6) reads
                // tileIndex[3, 8]. Mathf.RoundToInt sends a .5 to the even neighbour, so 2.5
                // becomes 2.
                int indexX = Mathf.RoundToInt(vec3IsoPos.x);
                int indexY = Mathf.RoundToInt(vec3IsoPos.y);

                // tmp serves only to carry this layer value into the multiplication below.
                tmp.y = Util.getLayerValue(MapInfo.tileIndex[indexX, indexY], 1);

                // The cast truncates toward zero, so a layer value of 2.6 gives 10.4 and then 10.
                SortingOrder = (int)(tmp.y * 4f);
            }
            else {
                // Higher positions get lower orders and draw behind. For example, y = 1.23 gives
                // -12.3, which rounds to -12.
                SortingOrder = Mathf.RoundToInt(this.transform.position.y * -10.0f);
            }
        }
        else {
            // The finer scale turns y = 1.23 into -1230. Two characters whose y differs by 0.01
            // are 10 steps apart, which is more than the 6-step spread of the part offsets, so
            // their parts do not interleave.
            SortingOrder = Mathf.RoundToInt(this.transform.position.y * -1000.0f);
        }

        // Both the front and the back sets are written on every frame, whichever one is showing,
        // so switching views needs no extra update.
        Front_torso.sortingOrder = SortingOrder + c_Front_torso;
        Front_lower_body.sortingOrder = SortingOrder + c_Front_lower_body;
        Front_Head.sortingOrder = SortingOrder + c_Front_Head;

        Front_Left_hand_1.sortingOrder = SortingOrder + c_Front_Left_hand_1;
        Front_Left_hand_2.sortingOrder = SortingOrder + c_Front_Left_hand_2;
        Front_Left_hand_3.sortingOrder = SortingOrder + c_Front_Left_hand_3;

        Front_Right_hand_1.sortingOrder = SortingOrder + c_Front_Right_hand_1;
        Front_Right_hand_2.sortingOrder = SortingOrder + c_Front_Right_hand_2;
        Front_Right_hand_3.sortingOrder = SortingOrder + c_Front_Right_hand_3;
        Front_Right_hand_3_1.sortingOrder = SortingOrder + c_Front_Right_hand_3_1;

        Front_left_leg_1.sortingOrder = SortingOrder + c_Front_left_leg_1;
        Front_left_leg_2.sortingOrder = SortingOrder + c_Front_left_leg_2;
        Front_left_leg_3.sortingOrder = SortingOrder + c_Front_left_leg_3;

        Front_Right_leg_1.sortingOrder = SortingOrder + c_Front_Right_leg_1;
        Front_Right_leg_2.sortingOrder = SortingOrder + c_Front_Right_leg_2;
        Front_Right_leg_3.sortingOrder = SortingOrder + c_Front_Right_leg_3;

        Back_torso.sortingOrder = SortingOrder + c_Back_torso;
        Back_lower_body.sortingOrder = SortingOrder + c_Back_lower_body;
        Back_head.sortingOrder = SortingOrder + c_Back_head;

        Back_Left_hand_1.sortingOrder = SortingOrder + c_Back_Left_hand_1;
        Back_Left_hand_2.sortingOrder = SortingOrder + c_Back_Left_hand_2;
        Back_Left_hand_3.sortingOrder = SortingOrder + c_Back_Left_hand_3;

        Back_Right_hand_1.sortingOrder = SortingOrder + c_Back_Right_hand_1;
        Back_Right_hand_2.sortingOrder = SortingOrder + c_Back_Right_hand_2;
        Back_Right_hand_3.sortingOrder = SortingOrder + c_Back_Right_hand_3;
        Back_Right_hand_3_1.sortingOrder = SortingOrder + c_Back_Right_hand_3;

        Back_Left_leg_1.sortingOrder = SortingOrder + c_Back_Left_leg_1;
        Back_Left_leg_2.sortingOrder = SortingOrder + c_Back_Left_leg_2;
        Back_Left_leg_3.sortingOrder = SortingOrder + c_Back_Left_leg_3;

        Back_right_leg_1.sortingOrder = SortingOrder + c_Back_right_leg_1;
        Back_right_leg_2.sortingOrder = SortingOrder + c_Back_right_leg_2;
        Back_right_leg_3.sortingOrder = SortingOrder + c_Back_right_leg_3;
        
        Shadow.sortingOrder = SortingOrder + c_Back_Left_leg_3;
    }

    /// <summary>
    /// This changes only sortingLayerName; the sortingOrder values Update wrote stay as they are,
    /// so the parts keep their stacking inside the new layer.
    /// </summary>
    public override void behindLift (bool behind) {
        // The base class handles its own part first, then every renderer here, shadow included, is
        // moved to the chosen layer.
        base.behindLift(behind);
        string sortingLayer = SupermallConstants.defaultLayer;

        // True selects the background layer and false the default layer.
        if (behind) {
            sortingLayer = SupermallConstants.bgLayer;
        } else {
            sortingLayer = SupermallConstants.defaultLayer;
        }

        Front_torso.sortingLayerName = sortingLayer;
        Front_lower_body.sortingLayerName = sortingLayer;
        Front_Head.sortingLayerName = sortingLayer;
        
        Front_Left_hand_1.sortingLayerName = sortingLayer;
        Front_Left_hand_2.sortingLayerName = sortingLayer;
        Front_Left_hand_3.sortingLayerName = sortingLayer;
        
        Front_Right_hand_1.sortingLayerName = sortingLayer;
        Front_Right_hand_2.sortingLayerName = sortingLayer;
        Front_Right_hand_3.sortingLayerName = sortingLayer;
        Front_Right_hand_3_1.sortingLayerName = sortingLayer;

        Front_left_leg_1.sortingLayerName = sortingLayer;
        Front_left_leg_2.sortingLayerName = sortingLayer;
        Front_left_leg_3.sortingLayerName = sortingLayer;
        
        Front_Right_leg_1.sortingLayerName = sortingLayer;
        Front_Right_leg_2.sortingLayerName = sortingLayer;
        Front_Right_leg_3.sortingLayerName = sortingLayer;

        Back_torso.sortingLayerName = sortingLayer;
        Back_lower_body.sortingLayerName = sortingLayer;
        Back_head.sortingLayerName = sortingLayer;
        
        Back_Left_hand_1.sortingLayerName = sortingLayer;
        Back_Left_hand_2.sortingLayerName = sortingLayer;
        Back_Left_hand_3.sortingLayerName = sortingLayer;
        
        Back_Right_hand_1.sortingLayerName = sortingLayer;
        Back_Right_hand_2.sortingLayerName = sortingLayer;
        Back_Right_hand_3.sortingLayerName = sortingLayer;
        Back_Right_hand_3_1.sortingLayerName = sortingLayer;

        Back_Left_leg_1.sortingLayerName = sortingLayer;
        Back_Left_leg_2.sortingLayerName = sortingLayer;
        Back_Left_leg_3.sortingLayerName = sortingLayer;
        
        Back_right_leg_1.sortingLayerName = sortingLayer;
        Back_right_leg_2.sortingLayerName = sortingLayer;
        Back_right_leg_3.sortingLayerName = sortingLayer;

        Shadow.sortingLayerName = sortingLayer;
    }
}

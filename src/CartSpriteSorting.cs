/*
 * Keeps the draw order of a multi-part sprite rig in step with the isometric map, with a Front set
 * and a Back set of renderers. Each frame, Update maps four anchor transforms to map cells and
 * turns each cell's layer value into a base order. It then sets each listed SpriteRenderer's
 * sortingOrder to one of those bases plus a fixed per-part offset held in a matching constant. The
 * constants fix the stacking inside the rig, while the bases shift the whole rig against other map
 * content as it moves. Update writes to every renderer field without checks, so each one must be
 * assigned.
 */
using UnityEngine;
using IsoTools;
public class CartSpriteSorting : MonoBehaviour
{
    /// <summary>
    /// These four base orders are recomputed in every Update from the cell under the matching
    /// anchor transform, so any value typed into the Inspector is overwritten on the next frame.
    /// </summary>
    public int SortingOrderFrontCart;
    public int SortingOrderFrontHorse;
    public int SortingOrderBackCart;
    public int SortingOrderBackHorse;
    public MapTransport transport;
    
	/// <summary>
	/// Each renderer below is paired with a const offset only by name, and Update adds that offset
	/// to one of the four bases. Adding a part therefore needs a field, a const and an assignment
	/// line in Update.
	/// </summary>
	[Header("Front")]
	public SpriteRenderer Front_Body_1;
	/// <summary>
	/// Front horse parts stack by offset. With a front horse base of 20, this part draws at 9,
	/// Front_Head at 21 and Front_Neck at 10, so the head covers the neck and this part.
	/// </summary>
	const int c_Front_Body_1 = -11;	
	public SpriteRenderer Front_Head;
	const int c_Front_Head = 1;
    public SpriteRenderer Front_Neck;
    const int c_Front_Neck = -10;
    public SpriteRenderer Front_Hairs;
    const int c_Front_Hairs= -9;

    public SpriteRenderer Front_Body_2;
    const int c_Front_Body_2 = -12;

	public SpriteRenderer FrontF_leg_upper;
	const int c_FrontF_leg_upper = 1;
    public SpriteRenderer FrontF_leg_Lower;
	const int c_FrontF_leg_Lower = 0;
	public SpriteRenderer FrontF_leg_Feet;
    const int c_FrontF_leg_Feet = 0;

    public SpriteRenderer FrontF_Back_Leg_Upper;
    const int c_FrontF_Back_Leg_Upper = 0;
    public SpriteRenderer FrontF_Back_Leg_Lower;
    const int c_FrontF_Back_Leg_Lower = -6;
    public SpriteRenderer FrontF_Back_Leg_Feet;
    const int c_FrontF_Back_Leg_Feet = -7;

    public SpriteRenderer Front_leg_upper;
	const int c_Front_leg_upper = -14;
    public SpriteRenderer Front_leg_Lower;
	const int c_Front_leg_Lower = -12;
    public SpriteRenderer Front_eg_Feet;
    const int c_Front_eg_Feet = 0;

    public SpriteRenderer Front_Back_Leg_Feet;
    /// <summary>
    /// This group's offsets (-18 to -15) sit below both body parts (-12 and -11). With a base of 20
    /// they land at 2 to 5, under the body at 8 and 9.
    /// </summary>
    const int c_Front_Back_Leg_Feet = -18;
    public SpriteRenderer Front_Back_Leg_Lower;
    const int c_Front_Back_Leg_Lower = -16;
    public SpriteRenderer Front_Back_Leg_Upper;
    const int c_Front_Back_Leg_Upper = -15;

    public SpriteRenderer Front_Tail;
	/// <summary>
	/// The tail has the lowest horse-part offset in the Front set, so only the shadow and
	/// Front_cart_Part_2b draw below it on the same base.
	/// </summary>
	const int c_Front_Tail = -19;



    //cart Sprite Layer
    public SpriteRenderer Front_cart_Part_2;
    /// <summary>
    /// In Update this part, both belts and Front_cart_Part_2b are added to the front horse base,
    /// not the front cart base. They therefore shift with the cell under frontHorseSorting.
    /// </summary>
    const int c_Front_cart_Part_2 = 6;
    public SpriteRenderer Front_Belt_2;
    const int c_Front_Belt_2 = 3;
    public SpriteRenderer Front_Belt_1;
    const int c_Front_Belt_1 = 7;

	public SpriteRenderer Front_cart_Part_2b;
	const int c_Front_cart_Part_2b = -21;
    public SpriteRenderer Front_Cart;
    const int c_Front_Cart = 8;
    public SpriteRenderer Front_cart_Wheel_1;
    const int c_Front_cart_Wheel_1 = 12;
    public SpriteRenderer Back_cart_Part_2;
    const int c_Back_cart_Part_2 = 11;
    public SpriteRenderer Front_cart_Part_1;
    const int c_Front_cart_Part_1 = 10;
	public SpriteRenderer Front_cart_Part_1a;
	/// <summary>
	/// Front_cart_Part_1 and Front_cart_Part_1a end up with the same sortingOrder, so this value
	/// does not decide which of the two draws on top.
	/// </summary>
	const int c_Front_cart_Part_1a = 10;

    public SpriteRenderer Boxes;
    const int c_Boxes = 9;
    public SpriteRenderer Boxes_2;
    const int c_Boxes_2 = 10;
    public SpriteRenderer Boxes_3;
    const int c_Boxes_3 = 11;

    //final character sorting layer
    public SpriteRenderer FRONT_cowboy_body;
    /// <summary>
    /// The front cowboy offsets are added to the front horse base in Update, so the rider's
    /// layering follows the horse's cell rather than the cart's.
    /// </summary>
    const int c_FRONT_cowboy_body = 13;
    public SpriteRenderer FRONT_cowboy_Head;
    const int c_FRONT_cowboy_Head = 20;
    public SpriteRenderer FRONT_cowboy_L_U_leg_1;
    const int c_FRONT_cowboy_L_U_leg_1 = 10;
    public SpriteRenderer FRONT_cowboy_R_U_leg_1;
    const int c_FRONT_cowboy_R_U_leg_1 = 9;
    public SpriteRenderer FRONT_cowboy_R_L_leg_1;
    const int c_FRONT_cowboy_R_L_leg_1 = 10;
    public SpriteRenderer FRONT_cowboy_R_Feet;
    const int c_FRONT_cowboy_R_Feet = 0;
    public SpriteRenderer FRONT_cowboy_L_L_leg_1;
    const int c_FRONT_cowboy_L_L_leg_1 = 9;
    public SpriteRenderer FRONT_cowboy_L_Feet;
    const int c_FRONT_cowboy_L_Feet = 0;
    public SpriteRenderer FRONT_cowboy_R_U_hand;
    const int c_FRONT_cowboy_R_U_hand = 12;
    public SpriteRenderer FRONT_cowboy_R_L_hand;
    const int c_FRONT_cowboy_R_L_hand = 10;
    public SpriteRenderer FRONT_cowboy_R_Palm1;
    const int c_FRONT_cowboy_R_Palm1 = 11;
    public SpriteRenderer FRONT_cowboy_Stick;
    const int c_FRONT_cowboy_Stick = 14;
    public SpriteRenderer FRONT_cowboy_L_U_hand;
    const int c_FRONT_cowboy_L_U_hand = 15;
    public SpriteRenderer FRONT_cowboy_L_L_hand;
    const int c_FRONT_cowboy_L_L_hand = 16;
    public SpriteRenderer FRONT_cowboy_L_Palm;
    const int c_FRONT_cowboy_L_Palm = 18;


    public SpriteRenderer FRONT_cowboy_CART_SHADDOW;
    /// <summary>
    /// The shadow offset of -50 keeps the shadow below every other part on the same base. With a
    /// base of 20 it draws at -30, under Front_Tail at 1.
    /// </summary>
    const int c_Front_cart_Part_SHADDOW = -50;





    /// <summary>
    /// The jewel, star and sparkle parts use the front cart base. The last six offsets are all 11,
    /// the same as Boxes_3, so these renderers share one sortingOrder.
    /// </summary>
    public SpriteRenderer Jewel_box1;
    const int c_Jewel_box1 = 9;

    public SpriteRenderer Jewel_box2;
    const int c_Jewel_box2 = 10;

    public SpriteRenderer Star_33;
    const int c_Star_33 = 11;

    public SpriteRenderer Star_34;
    const int c_Star_34 = 11;

    public SpriteRenderer Sparcle;
    const int c_Sparcle = 11;


    public SpriteRenderer Sparcle_1;
    const int c_Sparcle_1 = 11;

    public SpriteRenderer Sparcle_2;
    const int c_Sparcle_2 = 11;

    public SpriteRenderer Sparc2_3;
    const int c_Sparc2_3 = 11;
    //--Back
    [Header("Back")]
	public SpriteRenderer Back_Hairs;
	/// <summary>
	/// In the Back set, horse parts use the back horse base, while most cart, load and cowboy parts
	/// use the back cart base.
	/// </summary>
	const int c_Back_Hairs = 11;
	public SpriteRenderer Back_Head;
	/// <summary>
	/// 49 is the highest offset applied to the back horse base, so the head draws over every other
	/// part sharing that base.
	/// </summary>
	const int c_Back_Head = 49;
	public SpriteRenderer Back_Neck;
	const int c_Back_Neck = -1;

	public SpriteRenderer Back_Body_1;
	const int c_Back_Body_1 = 6;
    public SpriteRenderer Back_Body_2;
    const int c_Back_Body_2 = 0;

    public SpriteRenderer Back_Tail;
    const int c_Back_Tail = 7;

    public SpriteRenderer Back_Front_Belt_3;
    const int c_Back_Front_Belt_3 = 4;

    public SpriteRenderer Back_Front_Belt_2;
    const int c_Back_Front_Belt_2 = 14;
    public SpriteRenderer Back_Front_upper_Leg;
    const int c_Back_Front_upper_Leg = 20;
    public SpriteRenderer Back_Front_Lower_Leg;
    const int c_Back_Front_Lower_Leg = 2;
    public SpriteRenderer Back_Front_Feet;
    const int c_Back_Front_Feet = 12;

    public SpriteRenderer BackB_Front_upper_Leg;
    const int c_BackB_Front_upper_Leg = -11;
    public SpriteRenderer BackB_Front_Lower_Leg;
    const int c_BackB_Front_Lower_Leg = 0;
    public SpriteRenderer BackB_Front_Feet;
    const int c_BackB_Front_Feet = 0;


    public SpriteRenderer Back_Back_Feet;
    const int c_Back_Back_Feet = 0;
    public SpriteRenderer Back_Back_Lower_Leg;
    const int c_Back_Back_Lower_Leg = 0;
    public SpriteRenderer Back_Back_upper_Leg;
    const int c_Back_Back_upper_Leg = 9;

    public SpriteRenderer BackB_Back_upper_Leg;
    const int c_BackB_Back_upper_Leg = -10;
    public SpriteRenderer BackB_Back_Lower_Leg;
    const int c_BackB_Back_Lower_Leg = -9;
    public SpriteRenderer BackB_Back_Feet;
    const int c_BackB_Back_Feet = -8;

    public SpriteRenderer Back_cart_Part_1;
    /// <summary>
    /// Like Back_Front_cart_Part_2, this cart part is added to the back horse base in Update, not
    /// the back cart base.
    /// </summary>
    const int c_Back_cart_Part_1 = 28;
    public SpriteRenderer Back_Front_cart_Part_2;
    const int c_Back_Front_cart_Part_2 = -20;
    public SpriteRenderer Back_Cart;
    const int c_Back_Cart = 29;
    public SpriteRenderer BackB_cart_Part_2;
    const int c_BackB_cart_Part_2 = 40;

    public SpriteRenderer BACK_Front_cart_Wheel_1;
    const int c_BACK_Front_cart_Wheel_1 = 41;

	public SpriteRenderer Back_Front_cart_Part_A;
    const int c_Back_Front_cart_Part_A = 32;

    public SpriteRenderer Back_Front_cart_Part_B;
    const int c_Back_Front_cart_Part_B = 31;

    public SpriteRenderer Back_Boxes;
    const int c_Back_Boxes = 30;
    public SpriteRenderer Back_Boxes1;
    const int c_Back_Boxes1 = 29;
    public SpriteRenderer Back_Boxes_2;
    const int c_Back_Boxes_2 = 34;


    /// <summary>
    /// Unlike the front cowboy, which uses the horse base, the back cowboy parts are added to the
    /// back cart base in Update.
    /// </summary>
    public SpriteRenderer Back_cowboy_Back_Head;
    const int c_Back_cowboy_Back_Head = 10;
    public SpriteRenderer Back_cowboy_Back_Body;
    const int c_Back_cowboy_Back_Body = 40;
    public SpriteRenderer Back_cowboy_Back_L_u_leg;
    const int c_Back_cowboy_Back_L_u_leg = 30;
    public SpriteRenderer Back_cowboy_Back_R_u_leg;
    const int c_Back_cowboy_Back_R_u_leg = 33;
    public SpriteRenderer Back_cowboy_Back_R_L_leg;
    const int c_Back_cowboy_Back_R_L_leg = 11;

    public SpriteRenderer Back_cowboy_Back_R_U_hand;
    const int c_Back_cowboy_Back_R_U_hand = 47;
    public SpriteRenderer Back_cowboy_Back_R_L_hand;
    const int c_Back_cowboy_Back_R_L_hand = 42;
    public SpriteRenderer Back_cowboy_Back_R_Palm;
    const int c_Back_cowboy_Back_R_Palm = 46;
    public SpriteRenderer Back_cowboy_Back_L_U_hand;
    const int c_Back_cowboy_Back_L_U_hand = 31;
    public SpriteRenderer Back_cowboy_Back_L_L_hand;
    const int c_Back_cowboy_Back_L_L_hand = 32;
    public SpriteRenderer Back_cowboy_Stick;
    const int c_Back_cowboy_Stick = 35;

    public SpriteRenderer BAck_cart_Part_SHADDOW;
    /// <summary>
    /// The same -50 shadow offset as the Front set, here applied to the back cart base.
    /// </summary>
    const int c_back_cart_Part_SHADDOW = -50;





    public SpriteRenderer Jewel_box9;
    /// <summary>
    /// These effect offsets are all 29, the same as Back_Cart and Back_Boxes1, so all these
    /// renderers share one sortingOrder.
    /// </summary>
    const int c_Jewel_box9 = 29;

    public SpriteRenderer Jewel_box10;
    const int c_Jewel_box10 = 29;

    public SpriteRenderer Sparcle12;
    const int c_Sparcle12 = 29;


    public SpriteRenderer Sparcle_13;
    const int c_Sparcle_13 = 29;

    public SpriteRenderer Sparcle_14;
    const int c_Sparcle_14 = 29;

    public SpriteRenderer Sparc2_15;
    const int c_Sparc2_15 = 29;

    /// <summary>
    /// Anchors whose positions are converted to map cells each frame. Each one must stay over a
    /// cell inside MapInfo.tileIndex's bounds, or the array lookup throws.
    /// </summary>
    public Transform frontHorseSorting;
    public Transform frontCartSorting;
    public Transform BackHorseSorting;
    public Transform BackCartSorting;
    /// <summary>
    /// Runs in four index-then-scale blocks, one per anchor, and only then assigns every renderer.
    /// All four bases are therefore ready before any part uses them.
    /// </summary>
    void Update ()
    {
		Vector3 v=Vector3.zero;
		// Converts the anchor's position to isometric coordinates. Only x and y are used, to pick
		// the map cell.
		v=IsoWorld.Instance.ScreenToIso(frontCartSorting.position);	
		Vector3 v5=Vector3.zero;
		// RoundToInt picks the nearest cell and rounds exact halves to the even integer: 2.5 gives
		// 2 and 3.5 gives 4. A coordinate outside the tileIndex array throws
		// IndexOutOfRangeException, which ends the frame's Update before any sortingOrder is
		// written.
		int x=Mathf.RoundToInt(v.x);
		int y=Mathf.RoundToInt(v.y);
		// The cell's entry is passed to Util.getLayerValue with a second argument of 1. v5 serves
		// only as a float holder for that result.
		v5.y = Util.getLayerValue(MapInfo.tileIndex[x,y],1);
		// The cast truncates toward zero after scaling by 4. A layer value of 5 gives 20, 2.6
		// gives 10 (from 10.4) and -0.3 gives -1 (from -1.2). Adjacent layer values are 4 apart
		// while the offsets span -50 to 49, so parts on neighbouring bases can interleave.
		SortingOrderFrontCart=(int)(v5.y*4);

		// The horse anchor gets its own lookup, so the horse and cart bases of one set differ
		// whenever their anchors fall in cells with different layer values.
		v=IsoWorld.Instance.ScreenToIso(frontHorseSorting.position);	
		x=Mathf.RoundToInt(v.x);
		y=Mathf.RoundToInt(v.y);
		v5.y = Util.getLayerValue(MapInfo.tileIndex[x,y],1);
		SortingOrderFrontHorse=(int)(v5.y*4);

		// Back-set bases are computed the same way from their own anchors and do not depend on the
		// front results.
		v=IsoWorld.Instance.ScreenToIso(BackCartSorting.position);	
		x=Mathf.RoundToInt(v.x);
		y=Mathf.RoundToInt(v.y);
		v5.y = Util.getLayerValue(MapInfo.tileIndex[x,y],1);
		SortingOrderBackCart=(int)(v5.y*4);

		v=IsoWorld.Instance.ScreenToIso(BackHorseSorting.position);	
		x=Mathf.RoundToInt(v.x);
		y=Mathf.RoundToInt(v.y);
		v5.y = Util.getLayerValue(MapInfo.tileIndex[x,y],1);
		SortingOrderBackHorse=(int)(v5.y*4);



		// A single unassigned renderer throws at its line and stops Update there. Every renderer
		// after it keeps the order from the previous frame.
		Front_Body_1.sortingOrder = SortingOrderFrontHorse + c_Front_Body_1;
		Front_Head.sortingOrder = SortingOrderFrontHorse + c_Front_Head;
        Front_Neck.sortingOrder = SortingOrderFrontHorse + c_Front_Neck;
        Front_Hairs.sortingOrder = SortingOrderFrontHorse + c_Front_Hairs;
        Front_Body_2.sortingOrder = SortingOrderFrontHorse + c_Front_Body_2;

        FrontF_leg_upper.sortingOrder = SortingOrderFrontHorse + c_FrontF_leg_upper;
        FrontF_leg_Lower.sortingOrder = SortingOrderFrontHorse +  c_FrontF_leg_Lower;
        FrontF_leg_Feet.sortingOrder = SortingOrderFrontHorse + c_FrontF_leg_Feet;
        FrontF_Back_Leg_Upper.sortingOrder = SortingOrderFrontHorse + c_FrontF_Back_Leg_Upper;
        FrontF_Back_Leg_Lower.sortingOrder = SortingOrderFrontHorse + c_FrontF_Back_Leg_Lower;
        FrontF_Back_Leg_Feet.sortingOrder = SortingOrderFrontHorse + c_FrontF_Back_Leg_Feet;

        Front_leg_upper.sortingOrder = SortingOrderFrontHorse + c_Front_leg_upper;
        Front_leg_Lower.sortingOrder = SortingOrderFrontHorse + c_Front_leg_Lower;
        Front_eg_Feet.sortingOrder = SortingOrderFrontHorse + c_Front_eg_Feet;

        Front_Back_Leg_Feet.sortingOrder = SortingOrderFrontHorse + c_Front_Back_Leg_Feet;
        Front_Back_Leg_Lower.sortingOrder = SortingOrderFrontHorse + c_Front_Back_Leg_Lower;
        Front_Back_Leg_Upper.sortingOrder = SortingOrderFrontHorse + c_Front_Back_Leg_Upper;


        Front_Tail.sortingOrder = SortingOrderFrontHorse +c_Front_Tail;


        // These cart-named parts take the horse base, so their order against Front_Cart can change
        // when the two front anchors fall in different cells.
        Front_cart_Part_2.sortingOrder = SortingOrderFrontHorse + c_Front_cart_Part_2;
        Front_Belt_2.sortingOrder = SortingOrderFrontHorse + c_Front_Belt_2;
        Front_Belt_1.sortingOrder = SortingOrderFrontHorse + c_Front_Belt_1;

        Front_cart_Part_2b.sortingOrder = SortingOrderFrontHorse + c_Front_cart_Part_2b;
        // From here on, the cart body, wheel and loads use the front cart base.
        Front_Cart.sortingOrder = SortingOrderFrontCart + c_Front_Cart;
        Front_cart_Wheel_1.sortingOrder =SortingOrderFrontCart+ c_Front_cart_Wheel_1;
        Back_cart_Part_2.sortingOrder = SortingOrderFrontCart + c_Back_cart_Part_2;
        Front_cart_Part_1.sortingOrder = SortingOrderFrontCart + c_Front_cart_Part_1;
        Front_cart_Part_1a.sortingOrder =SortingOrderFrontCart+ c_Front_cart_Part_1a;

        Boxes.sortingOrder = SortingOrderFrontCart + c_Boxes;
        Boxes_2.sortingOrder = SortingOrderFrontCart + c_Boxes_2;
        Boxes_3.sortingOrder = SortingOrderFrontCart + c_Boxes_3;



        // The rider offsets (0 to 20) sit above most front horse parts, so on one base the rider
        // draws over the horse body.
        FRONT_cowboy_body.sortingOrder = SortingOrderFrontHorse +  c_FRONT_cowboy_body;
        FRONT_cowboy_Head.sortingOrder = SortingOrderFrontHorse + c_FRONT_cowboy_Head;
        FRONT_cowboy_L_U_leg_1.sortingOrder = SortingOrderFrontHorse + c_FRONT_cowboy_L_U_leg_1;
        FRONT_cowboy_R_U_leg_1.sortingOrder =SortingOrderFrontHorse + c_FRONT_cowboy_R_U_leg_1;
        FRONT_cowboy_R_L_leg_1.sortingOrder = SortingOrderFrontHorse + c_FRONT_cowboy_R_L_leg_1;
        FRONT_cowboy_R_Feet.sortingOrder = SortingOrderFrontHorse + c_FRONT_cowboy_R_Feet;
        FRONT_cowboy_L_L_leg_1.sortingOrder = SortingOrderFrontHorse + c_FRONT_cowboy_L_L_leg_1;
        FRONT_cowboy_L_Feet.sortingOrder = SortingOrderFrontHorse + c_FRONT_cowboy_L_Feet;
        FRONT_cowboy_R_U_hand.sortingOrder = SortingOrderFrontHorse + c_FRONT_cowboy_R_U_hand;
        FRONT_cowboy_R_L_hand.sortingOrder = SortingOrderFrontHorse + c_FRONT_cowboy_R_L_hand;
        FRONT_cowboy_R_Palm1.sortingOrder = SortingOrderFrontHorse + c_FRONT_cowboy_R_Palm1;
        FRONT_cowboy_Stick.sortingOrder = SortingOrderFrontHorse + c_FRONT_cowboy_Stick;
        FRONT_cowboy_L_U_hand.sortingOrder = SortingOrderFrontHorse + c_FRONT_cowboy_L_U_hand;
        FRONT_cowboy_L_L_hand.sortingOrder = SortingOrderFrontHorse + c_FRONT_cowboy_L_L_hand;
        FRONT_cowboy_L_Palm.sortingOrder = SortingOrderFrontHorse + c_FRONT_cowboy_L_Palm;
        // The shadow is tied to the horse base even though its name refers to the cart.
        FRONT_cowboy_CART_SHADDOW.sortingOrder = SortingOrderFrontHorse + c_Front_cart_Part_SHADDOW;



        // The effects ride on the cart base, so they keep their place above Boxes and Boxes_2 as
        // the cart's cell changes.
        Jewel_box1.sortingOrder = SortingOrderFrontCart + c_Jewel_box1;
        Jewel_box2.sortingOrder = SortingOrderFrontCart + c_Jewel_box2;
        Star_33.sortingOrder = SortingOrderFrontCart + c_Star_33;
        Star_34.sortingOrder = SortingOrderFrontCart + c_Star_34;
        Sparcle.sortingOrder = SortingOrderFrontCart + c_Sparcle;
        Sparcle_1.sortingOrder = SortingOrderFrontCart + c_Sparcle_1;
        Sparcle_2.sortingOrder = SortingOrderFrontCart + c_Sparcle_2;
        Sparc2_3.sortingOrder = SortingOrderFrontCart + c_Sparc2_3;

        //--Back


        Back_Hairs.sortingOrder = SortingOrderBackHorse + c_Back_Hairs;
		// Back horse parts use the back horse base. The Back set's offsets differ from the Front
		// set's, so its stacking is tuned separately.
		Back_Head.sortingOrder = SortingOrderBackHorse + c_Back_Head;
		Back_Neck.sortingOrder = SortingOrderBackHorse + c_Back_Neck;

		Back_Body_1.sortingOrder = SortingOrderBackHorse + c_Back_Body_1;
		Back_Body_2.sortingOrder = SortingOrderBackHorse + c_Back_Body_2;

		Back_Tail.sortingOrder = SortingOrderBackHorse + c_Back_Tail;


        Back_Front_Belt_3.sortingOrder = SortingOrderBackHorse + c_Back_Front_Belt_3;
        Back_Front_Belt_2.sortingOrder = SortingOrderBackHorse + c_Back_Front_Belt_2;

        Back_Front_upper_Leg.sortingOrder = SortingOrderBackHorse + c_Back_Front_upper_Leg;
        Back_Front_Lower_Leg.sortingOrder = SortingOrderBackHorse + c_Back_Front_Lower_Leg;
        Back_Front_Feet.sortingOrder = SortingOrderBackHorse + c_Back_Front_Feet;
        BackB_Front_upper_Leg.sortingOrder = SortingOrderBackHorse + c_BackB_Front_upper_Leg;
        BackB_Front_Lower_Leg.sortingOrder = SortingOrderBackHorse + c_BackB_Front_Lower_Leg;
        BackB_Front_Feet.sortingOrder = SortingOrderBackHorse + c_BackB_Front_Feet;

        Back_Back_Feet.sortingOrder = SortingOrderBackHorse + c_Back_Back_Feet;
        Back_Back_Lower_Leg.sortingOrder = SortingOrderBackHorse + c_Back_Back_Lower_Leg;
        Back_Back_upper_Leg.sortingOrder = SortingOrderBackHorse + c_Back_Back_upper_Leg;

        BackB_Back_upper_Leg.sortingOrder = SortingOrderBackHorse + c_BackB_Back_upper_Leg;
        BackB_Back_Lower_Leg.sortingOrder = SortingOrderBackHorse + c_BackB_Back_Lower_Leg;
        BackB_Back_Feet.sortingOrder = SortingOrderBackHorse + c_BackB_Back_Feet;

        // These two cart parts take the horse base. With a base of 20, Back_cart_Part_1 lands at
        // 48, while Back_Front_cart_Part_2 lands at 0.
        Back_cart_Part_1.sortingOrder = SortingOrderBackHorse + c_Back_cart_Part_1;
        Back_Front_cart_Part_2.sortingOrder = SortingOrderBackHorse + c_Back_Front_cart_Part_2;
        // From here on, the cart body, wheel, loads, cowboy and effects use the back cart base.
        Back_Cart.sortingOrder = SortingOrderBackCart + c_Back_Cart;
        BackB_cart_Part_2.sortingOrder = SortingOrderBackCart + c_BackB_cart_Part_2;

        BACK_Front_cart_Wheel_1.sortingOrder = SortingOrderBackCart + c_BACK_Front_cart_Wheel_1;

        Back_Front_cart_Part_A.sortingOrder = SortingOrderBackCart + c_Back_Front_cart_Part_A;
        Back_Front_cart_Part_B.sortingOrder = SortingOrderBackCart + c_Back_Front_cart_Part_B;
        Back_Boxes.sortingOrder = SortingOrderBackCart + c_Back_Boxes;
        Back_Boxes1.sortingOrder = SortingOrderBackCart + c_Back_Boxes1;
        Back_Boxes_2.sortingOrder = SortingOrderBackCart + c_Back_Boxes_2;


        // With a back cart base of 20, the head lands at 30, below the body at 60 and the right
        // upper hand at 67.
        Back_cowboy_Back_Head.sortingOrder = SortingOrderBackCart + c_Back_cowboy_Back_Head;
        Back_cowboy_Back_Body.sortingOrder = SortingOrderBackCart + c_Back_cowboy_Back_Body;
        Back_cowboy_Back_L_u_leg.sortingOrder = SortingOrderBackCart + c_Back_cowboy_Back_L_u_leg;
        Back_cowboy_Back_R_u_leg.sortingOrder = SortingOrderBackCart + c_Back_cowboy_Back_R_u_leg;
        Back_cowboy_Back_R_L_leg.sortingOrder = SortingOrderBackCart + c_Back_cowboy_Back_R_L_leg;

        Back_cowboy_Back_R_U_hand.sortingOrder = SortingOrderBackCart + c_Back_cowboy_Back_R_U_hand;
        Back_cowboy_Back_R_L_hand.sortingOrder = SortingOrderBackCart + c_Back_cowboy_Back_R_L_hand;
        Back_cowboy_Back_R_Palm.sortingOrder = SortingOrderBackCart + c_Back_cowboy_Back_R_Palm;
        Back_cowboy_Back_L_U_hand.sortingOrder = SortingOrderBackCart + c_Back_cowboy_Back_L_U_hand;
        Back_cowboy_Back_L_L_hand.sortingOrder = SortingOrderBackCart + c_Back_cowboy_Back_L_L_hand;
        Back_cowboy_Stick.sortingOrder = SortingOrderBackCart + c_Back_cowboy_Stick;
        // At -50, the back shadow stays under every back cart part on the same base.
        BAck_cart_Part_SHADDOW.sortingOrder = SortingOrderBackCart + c_back_cart_Part_SHADDOW;





        // All six effects land on the same sortingOrder as Back_Cart and Back_Boxes1, so this
        // value does not order them against each other.
        Jewel_box9.sortingOrder = SortingOrderBackCart + c_Jewel_box9;
        Jewel_box10.sortingOrder = SortingOrderBackCart + c_Jewel_box10;
        Sparcle12.sortingOrder = SortingOrderBackCart + c_Sparcle12;
        Sparcle_13.sortingOrder = SortingOrderBackCart + c_Sparcle_13;
        Sparcle_14.sortingOrder = SortingOrderBackCart + c_Sparcle_14;
        Sparc2_15.sortingOrder = SortingOrderBackCart + c_Sparc2_15;










    }
}

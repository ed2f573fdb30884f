/*
 * Depth-sorts a 2D character built from many sprite pieces so that it overlaps other scene objects
 * by how high it stands on screen. Each frame Update turns the transform's world y into a base
 * sorting order and puts Shadow at that base. It then sets every body part, trolley, effect and
 * box renderer of the active avatar to base plus a fixed offset, so the pieces keep their stacking
 * while the whole character moves as one block. GameData.AvtarID picks the set: 0 drives the girl
 * renderers, any other value drives the boy ("Hero") renderers, and the other set is not touched.
 * putHeroBehindLift moves the same chosen set to one of two sorting layers; Update writes only
 * orders, so that layer choice lasts until the next call. Every renderer of the active set must be
 * assigned, because the first unassigned one throws and stops the rest of that method.
 */
using UnityEngine;
using Game;
public class HeroSpriteSorting : MonoBehaviour
{

    //Trolley_back
    private const int c_trolley_Back = -8;
    /// <summary>
    /// The c_ constants are offsets added to the per-frame base order, and a larger value draws on
    /// top. In this girl back group, c_trolley_Back at -8 is the lowest, so the back trolley sits
    /// under every girl piece placed here. head_tell at +1 is the highest.
    /// </summary>
    private const int c_girl_B_head = -1;
    private const int c_girl_B_lowerbody = 0;
    private const int c_girl_B_torso = 0;
    private const int c_girl_back_head_tell = 1;
    /// <summary>
    /// Every renderer in the girl groups is written on each frame while GameData.AvtarID is 0, so
    /// all of them must be set in the Inspector for that avatar even if a piece is hidden.
    /// </summary>
    [Header("Girl Back Body Parts")]
    public SpriteRenderer trolley_Back;
    public SpriteRenderer trolly_Back_half_fill;
    public SpriteRenderer trolly_Back_full_fill;
    public Canvas trolly_UI_Back;
    public SpriteRenderer girl_B_head;
    public SpriteRenderer girl_B_lowerbody;
    public SpriteRenderer girl_B_torso;
    public SpriteRenderer girl_back_head_tell;

    /// <summary>
    /// The right back leg steps -2, -2, -3, so its third piece sits one below the first two. The
    /// skate sprite reuses the third piece's offset, which makes those two tie.
    /// </summary>
    private const int c_girl_B_R_lag_1 = -2;
    private const int c_girl_B_R_lag_2 = -2;
    private const int c_girl_B_R_lag_3 = -3;
     [Header("Girl Back Leg")]    
    public SpriteRenderer girl_B_R_lag_1;
    public SpriteRenderer girl_B_R_lag_2;
    public SpriteRenderer girl_B_R_lag_3;
    public SpriteRenderer girl_B_R_lag_Skate;

    /// <summary>
    /// Each left back leg offset is one above the matching right one (-1, -1, -2 against -2, -2,
    /// -3), so where the legs cross, the left leg covers the right.
    /// </summary>
    private const int c_girl_B_L_lag_1 = -1;
    private const int c_girl_B_L_lag_2 = -1;
    private const int c_girl_B_L_lag_3 = -2;
    [Header("Girl Front Leg")]
    public SpriteRenderer girl_B_L_lag_1;
    public SpriteRenderer girl_B_L_lag_2;
    public SpriteRenderer girl_B_L_lag_3;
    public SpriteRenderer girl_B_L_lag_Skate;

    /// <summary>
    /// The back hands range from -7 for the left palm to -1 for the upper left hand. With a base of
    /// -1000 the palm draws at -1007, just over the back trolley at -1008, and the right lower hand
    /// at -1004.
    /// </summary>
    private const int c_girl_B_R_hand_1 = -2;
    private const int c_girl_B_L_hand_1 = -1;
    private const int c_girl_B_R_hand_2 = -4;
    private const int c_girl_B_L_hand_Plam = -7;
    [Header("Girl Back Hand")]
    public SpriteRenderer girl_B_R_hand_1;
    public SpriteRenderer girl_B_L_hand_1;
    public SpriteRenderer girl_B_R_hand_2;
    public SpriteRenderer girl_B_L_hand_Plam;

    /// <summary>
    /// At +1, +1 and 0, these front-hand pieces sit over the back torso and lower body, which are
    /// both at 0. The palm ties with those two.
    /// </summary>
    private const int c_girl_B_R_hand_1_F = 1;
    private const int c_girl_B_R_hand_2_F = 1;
    private const int c_girl_B_R_hand_Plam = 0;
    [Header("Girl Front Hand")]
    public SpriteRenderer girl_B_R_hand_1_F;
    public SpriteRenderer girl_B_R_hand_2_F;
    public SpriteRenderer girl_B_R_hand_Plam;

    /// <summary>
    /// The front body, head and trolley renderers take their offsets from HeroLayerConstant rather
    /// than from constants of this class. The four head variants and girl_head all share one
    /// offset.
    /// </summary>
    [Header("Girl Front Body Parts")]
    public SpriteRenderer girl_lowerbody;
    public SpriteRenderer girl_torso;
    public SpriteRenderer girl_head_tell;
    public SpriteRenderer girl_head_1;
    public SpriteRenderer girl_head_2;
    public SpriteRenderer girl_head_3;
    public SpriteRenderer girl_head_4;
    public SpriteRenderer girl_head;
    public SpriteRenderer trolley;
    public Canvas trolly_UI_Front;
    public SpriteRenderer trolly_half_fill;
    public SpriteRenderer trolly_full_fill;

    [Header("Girl L_Hand")]
    public SpriteRenderer girl_L_hand_1;
    public SpriteRenderer girl_R_hand_2;
    public SpriteRenderer girl_R_hand_Plam;
    public SpriteRenderer girl_L_hand_Plam;

    [Header("Girl R_Hand")]
    public SpriteRenderer girl_R_hand_1;
    public SpriteRenderer girl_R_hand_2_R;
    public SpriteRenderer girl_R_hand_Plam_R;
    public SpriteRenderer girl_R_hand_Plam_2;

    /// <summary>
    /// The girl's right leg steps down -2, -3, -4. The skate and the three girl_Effect renderers
    /// below also use -4.
    /// </summary>
    private const int c_girl_R_lag_1 = -2;
    private const int c_girl_R_lag_2 = -3;
    private const int c_girl_R_lag_3 = -4;
    [Header("Girl R_Leg")]
    public SpriteRenderer girl_R_lag_1;
    public SpriteRenderer girl_R_lag_2;
    public SpriteRenderer girl_R_lag_3;
    public SpriteRenderer girl_R_lag_Skate;
    public SpriteRenderer girl_Effect_1;
    public SpriteRenderer girl_Effect_2;
    public SpriteRenderer girl_Effect_3;

    /// <summary>
    /// All three left leg pieces and the left skate sit at -5, one under the lowest right-leg
    /// piece. Because they tie with each other, sorting order alone does not fix their mutual
    /// stacking.
    /// </summary>
    private const int c_girl_L_lag_1 = -5;
    private const int c_girl_L_lag_2 = -5;
    private const int c_girl_L_lag_3 = -5;
    [Header("Girl L_Leg")]
    public SpriteRenderer girl_L_lag_1;
    public SpriteRenderer girl_L_lag_2;
    public SpriteRenderer girl_L_lag_3;
    public SpriteRenderer girl_L_lag_Skate;
    public SpriteRenderer Shadow;
    public SpriteRenderer girl_Box;

    /// <summary>
    /// For the boy, the offsets defined in this class span -3 to 30. So against another character
    /// sorted this way, the pieces stay fully in front or fully behind only when the two bases
    /// differ by more than 33, meaning their y values are more than 0.033 apart.
    /// </summary>
    [Header("Hero Back R_Leg")]
    public SpriteRenderer Hero_Boy_Back_Right_Upper_Leg;
    public SpriteRenderer Hero_Boy_Back_Right_Lower_Leg;
    public SpriteRenderer Hero_Boy_Back_Right_Feet;
    /// <summary>
    /// The back right leg's lower piece (19) sits over its upper piece (18), and both sit over the
    /// foot (15).
    /// </summary>
    private const int c_Hero_Boy_Back_Right_Upper_Leg = 18;
    private const int c_Hero_Boy_Back_Right_Lower_Leg = 19;
    private const int c_Hero_Boy_Back_Right_Feet = 15;

    [Header("Hero Back L_Leg")]
    public SpriteRenderer Hero_Boy_Back_Left_Upper_Leg;
    public SpriteRenderer Hero_Boy_Back_Left_Lower_Leg;
    public SpriteRenderer Hero_Boy_Back_Left_Feet;
    /// <summary>
    /// The back left leg puts its upper piece at the base (0) and its lower piece and foot at 15
    /// and 14. So the whole left leg sits well under the right leg's 18 and 19.
    /// </summary>
    private const int c_Hero_Boy_Back_Left_Upper_Leg = 0;
    private const int c_Hero_Boy_Back_Left_Lower_Leg = 15;
    private const int c_Hero_Boy_Back_Left_Feet = 14;

    [Header("Hero Back R_Hand")]
    public SpriteRenderer Hero_Boy_Back_Right_Upper_Hand;
    public SpriteRenderer Hero_Boy_Back_Right_Lower_Hand;
    public SpriteRenderer Hero_Boy_Back_Right_Lower_Palm;
    /// <summary>
    /// The back right arm at 30, 29 and 28 holds the highest offsets in the boy's back view, above
    /// the back body at 20, so this arm draws over the torso.
    /// </summary>
    private const int c_Hero_Boy_Back_Right_Upper_Hand = 30;
    private const int c_Hero_Boy_Back_Right_Lower_Hand = 29;
    private const int c_Hero_Boy_Back_Right_Lower_Palm = 28;

    [Header("Hero Back L_Hand")]
    public SpriteRenderer Hero_Boy_Back_Left_Upper_Hand;
    public SpriteRenderer Hero_Boy_Back_Left_Lower_Hand;
    public SpriteRenderer Hero_Boy_Back_Left_Lower_Palm;
    /// <summary>
    /// The back left arm at 9, 8 and 1 stays under the back body at 20, so the torso covers it.
    /// </summary>
    private const int c_Hero_Boy_Back_Left_Upper_Hand = 9;
    private const int c_Hero_Boy_Back_Left_Lower_Hand = 8;
    private const int c_Hero_Boy_Back_Left_Lower_Palm = 1;

    [Header("Hero Back Body Parts")]
    public SpriteRenderer Hero_Back_head;
    public SpriteRenderer Hero_Back_body;
    public SpriteRenderer Hero_CleaningTool;
    public SpriteRenderer Hero_Empty_Trolly;
    public SpriteRenderer Hero_HalfFill_Trolly;
    public SpriteRenderer Hero_FullFill_Trolly;
    /// <summary>
    /// In the back view the head at -1 is placed under the body at 20. With a base of -1000 that
    /// gives -1001 for the head and -980 for the body. The half and full trolley sprites sit one
    /// above the empty trolley, as in the girl's set.
    /// </summary>
    private const int c_Hero_Back_head = -1;
    private const int c_Hero_Back_body = 20;
    private const int c_Hero_CleaningTool = 0;
    private const int c_Hero_Empty_Trolly = 0;
    private const int c_Hero_HalfFill_Trolly = 1;
    private const int c_Hero_FullFill_Trolly = 1;

    [Header("Hero Back Effects")]
    public SpriteRenderer Hero_Back_Effect1;
    public SpriteRenderer Hero_Back_Effect2;
    public SpriteRenderer Hero_Back_Effect3;
    public SpriteRenderer Hero_Back_Effect4;
    public SpriteRenderer Hero_Back_Effect1_1;
    public SpriteRenderer Hero_Back_Effect2_1;
    public SpriteRenderer Hero_Back_Effect3_1;
    public SpriteRenderer Hero_Back_Effect4_1;
    public SpriteRenderer Hero_Back_Effect5;
    public SpriteRenderer Hero_Back_Effect5_1;
    /// <summary>
    /// Most back effect offsets are 0, so those effects tie with the base, Shadow and the empty
    /// trolley. Effect5 alone is lifted to 18.
    /// </summary>
    private const int c_Hero_Back_Effect1 = 0;
    private const int c_Hero_Back_Effect2 = 0;
    private const int c_Hero_Back_Effect3 = 0;
    private const int c_Hero_Back_Effect4 = 0;
    private const int c_Hero_Back_Effect1_1 = 0;
    private const int c_Hero_Back_Effect2_1 = 0;
    private const int c_Hero_Back_Effect3_1 = 0;
    private const int c_Hero_Back_Effect4_1 = 0;
    private const int c_Hero_Back_Effect5 = 18;
    private const int c_Hero_Back_Effect5_1 = 0;
    /// <summary>
    /// c_Box is shared by girl_Box and boy_Box. At 0 each box ties with Shadow at the base order.
    /// </summary>
    private const int c_Box = 0;


    [Header("Hero Front Effects")]
    public SpriteRenderer Hero_Front_Effect1;
    public SpriteRenderer Hero_Front_Effect2;
    public SpriteRenderer Hero_Front_Effect3;
    public SpriteRenderer Hero_Front_Effect4;
    public SpriteRenderer Hero_Front_Effect1_1;
    public SpriteRenderer Hero_Front_Effect2_1;
    public SpriteRenderer Hero_Front_Effect3_1;
    public SpriteRenderer Hero_Front_Effect4_1;
    public SpriteRenderer Hero_Front_Effect5;
    public SpriteRenderer Hero_Front_Effect5_1;
    /// <summary>
    /// The front effects follow the back pattern, with Effect5 raised to 7 and the rest at 0.
    /// </summary>
    private const int c_Hero_Front_Effect1 = 0;
    private const int c_Hero_Front_Effect2 = 0;
    private const int c_Hero_Front_Effect3 = 0;
    private const int c_Hero_Front_Effect4 = 0;
    private const int c_Hero_Front_Effect1_1 = 0;
    private const int c_Hero_Front_Effect2_1 = 0;
    private const int c_Hero_Front_Effect3_1 = 0;
    private const int c_Hero_Front_Effect4_1 = 0;
    private const int c_Hero_Front_Effect5 = 7;
    private const int c_Hero_Front_Effect5_1 = 0;

    [Header("Hero Front L_Leg")]
    public SpriteRenderer Hero_Boy_Front_Left_back;
    public SpriteRenderer Hero_Boy_Front_Left_front;
    public SpriteRenderer Hero_Boy_Front_Left_Feet;
    /// <summary>
    /// The front left leg stacks 9, 6, 5 from the back piece down to the foot. The front right
    /// leg's three pieces are all 0, tying with the base.
    /// </summary>
    private const int c_Hero_Boy_Front_Left_back = 9;
    private const int c_Hero_Boy_Front_Left_front = 6;
    private const int c_Hero_Boy_Front_Left_Feet = 5;

    [Header("Hero Front R_Leg")]
    public SpriteRenderer Hero_Boy_Front_Right_back;
    public SpriteRenderer Hero_Boy_Front_Right_front;
    public SpriteRenderer Hero_Boy_Front_Right_Feet;
    private const int c_Hero_Boy_Front_Right_back = 0;
    private const int c_Hero_Boy_Front_Right_front = 0;
    private const int c_Hero_Boy_Front_Right_Feet = 0;


    [Header("Hero Front R_Hand")]
    public SpriteRenderer Hero_Boy_Front_Right_Hand_Back;
    public SpriteRenderer Hero_Boy_Front_Right_Hand_Front;
    public SpriteRenderer Hero_Boy_Front_Right_Hand_Palm;
    public SpriteRenderer Hero_Boy_Front_Right_Hand_Palm1;
    public SpriteRenderer Hero_Boy_Front_Right_Hand_Palm2;
    public SpriteRenderer Hero_Boy_Front_Right_Hand_Palm5;
    /// <summary>
    /// Front right and left hand offsets, used from the right-hand back piece onward.
    /// </summary>
    private const int c_Hero_Boy_Front_Right_Hand_Back = -3;
    private const int c_Hero_Boy_Front_Right_Hand_Front = -2;
    private const int c_Hero_Boy_Front_Right_Hand_Palm = -3;
    private const int c_Hero_Boy_Front_Right_Hand_Palm1 = 0;
    private const int c_Hero_Boy_Front_Right_Hand_Palm2 = 0;
    private const int c_Hero_Boy_Front_Right_Hand_Palm5 = 30;

    [Header("Hero Front L_Hand")]
    public SpriteRenderer Hero_Boy_Front_Left_Hand_Back;
    public SpriteRenderer Hero_Boy_Front_Left_Hand_Front;
    public SpriteRenderer Hero_Boy_Front_Left_Hand_Palm;
    public SpriteRenderer Hero_Boy_Front_Left_Hand_Palm1;
    public SpriteRenderer Hero_Boy_Front_Left_Hand_Palm1_1;
    public SpriteRenderer Hero_Boy_Front_Left_Hand_Palm3;
    public SpriteRenderer Hero_Boy_Front_Left_Hand_Palm4;
    private const int c_Hero_Boy_Front_Left_Hand_Back = 11;
    private const int c_Hero_Boy_Front_Left_Hand_Front = 12;
    private const int c_Hero_Boy_Front_Left_Hand_Palm = 12;
    private const int c_Hero_Boy_Front_Left_Hand_Palm1 = 13;
    private const int c_Hero_Boy_Front_Left_Hand_Palm1_1 = 14;
    private const int c_Hero_Boy_Front_Left_Hand_Palm3 = 11;
    private const int c_Hero_Boy_Front_Left_Hand_Palm4 = 16;

    [Header("Hero Front Body Parts")]
    public SpriteRenderer Hero_Front_head1;
    public SpriteRenderer Hero_Front_Left_Eye1;
    public SpriteRenderer Hero_Front_Left_Eye2;
    public SpriteRenderer Hero_Front_Left_Eye3;
    public SpriteRenderer Hero_Front_Left_Eye4;
    public SpriteRenderer Hero_Front_Right_Eye1;
    public SpriteRenderer Hero_Front_Right_Eye2;
    public SpriteRenderer Hero_Front_Right_Eye3;
    public SpriteRenderer Hero_Front_Right_Eye4;

    public SpriteRenderer Hero_Front_Body;
    public SpriteRenderer Hero_Front_Basket;
    public SpriteRenderer Hero_Front_CleaningTool;
    public SpriteRenderer Hero_Front_head2;
    public SpriteRenderer Hero_Front_head3;
    public SpriteRenderer Hero_Front_head4;
    public SpriteRenderer Hero_Front_Empty_Trolly;
    public SpriteRenderer Hero_Front_HalfFill_Trolly;
    public SpriteRenderer Hero_Front_FullFill_Trolly;
    public SpriteRenderer boy_Box;
    /// <summary>
    /// The front eyes at 21 to 26 all sit above head1 at 20, and head3 and head4 at 27 and 28 cover
    /// them. Left_Eye4 and Right_Eye2 both use 25 and tie. The body at 10 lies under the basket at
    /// 17.
    /// </summary>
    private const int c_Hero_Front_head1 = 20;
    private const int c_Hero_Front_Left_Eye1 = 21;
    private const int c_Hero_Front_Left_Eye2 = 23;
    private const int c_Hero_Front_Left_Eye3 = 24;
    private const int c_Hero_Front_Left_Eye4 = 25;
    private const int c_Hero_Front_Right_Eye1 = 22;
    private const int c_Hero_Front_Right_Eye2 = 25;
    private const int c_Hero_Front_Right_Eye3 = 23;
    private const int c_Hero_Front_Right_Eye4 = 26;
    private const int c_Hero_Front_Body = 10;
    private const int c_Hero_Front_Basket = 17;
    private const int c_Hero_Front_CleaningTool = 0;
    private const int c_Hero_Front_head2 = 15;
    private const int c_Hero_Front_head3 = 27;
    private const int c_Hero_Front_head4 = 28;
    /// <summary>
    /// The front trolley's empty sprite at 11 sits one over the body at 10. Both fill sprites share
    /// 12, so they tie with each other.
    /// </summary>
    private const int c_Hero_Front_Empty_Trolly = 11;
    private const int c_Hero_Front_HalfFill_Trolly = 12;
    private const int c_Hero_Front_FullFill_Trolly = 12;

    /// <summary>
    /// SortingOrder is overwritten on every Update, so any value typed in the Inspector lasts only
    /// until the first frame. Other components can read it to learn this frame's base.
    /// </summary>
    public int SortingOrder = 0;

    /// <summary>
    /// Runs once per frame and rewrites only sortingOrder values. The sorting layers set by
    /// putHeroBehindLift are left as they are.
    /// </summary>
    private void Update()
    {

        // Scaling the world y by -1000 makes a lower position give a higher order, which draws in
        // front. For example, y = 0.8 gives -800 and y = 1.2 gives -1200, so the character at 0.8
        // covers the one at 1.2. Mathf.RoundToInt sends halves to the even integer, so y = 0.0025
        // gives -2.5, which becomes -2. Unity keeps sorting orders in the 16-bit range -32768 to
        // 32767, so with this scale only y within about ±32.7, less the part offsets, maps without
        // leaving it.
        SortingOrder = Mathf.RoundToInt(this.transform.position.y * -1000);
        // Shadow is set before the avatar branch, so it follows the base for both avatars.
        Shadow.sortingOrder = SortingOrder;
        // AvtarID 0 takes the girl branch; any other value takes the boy branch. The renderers of
        // the avatar not chosen keep whatever orders they last had.
        if (GameData.AvtarID == 0)
        {
            //Trolley_back
            trolley_Back.sortingOrder = SortingOrder + c_trolley_Back;
            trolly_Back_half_fill.sortingOrder = SortingOrder + c_trolley_Back+1;
            trolly_Back_full_fill.sortingOrder = SortingOrder + c_trolley_Back + 1;
            // The canvas order is read back from trolley_Back, so this line must stay after the
            // one that sets trolley_Back. With a base of -1000 the trolley lands at -1008, and the
            // canvas and both fill sprites at -1007.
            trolly_UI_Back.sortingOrder = trolley_Back.sortingOrder + 1;
            girl_B_head.sortingOrder = SortingOrder + c_girl_B_head;
            girl_B_lowerbody.sortingOrder = SortingOrder + c_girl_B_lowerbody;
            girl_B_torso.sortingOrder = SortingOrder + c_girl_B_torso;
            girl_back_head_tell.sortingOrder = SortingOrder + c_girl_back_head_tell;


            //Girl_R_lag
            girl_B_R_lag_1.sortingOrder = SortingOrder + c_girl_B_R_lag_1;
            girl_B_R_lag_2.sortingOrder = SortingOrder + c_girl_B_R_lag_2;
            girl_B_R_lag_3.sortingOrder = SortingOrder + c_girl_B_R_lag_3;
            // The skate sprite copies the third leg piece's offset, so the two tie.
            girl_B_R_lag_Skate.sortingOrder = SortingOrder + c_girl_B_R_lag_3;



            //Girl_L_lag
            girl_B_L_lag_1.sortingOrder = SortingOrder + c_girl_B_L_lag_1;
            girl_B_L_lag_2.sortingOrder = SortingOrder + c_girl_B_L_lag_2;
            girl_B_L_lag_3.sortingOrder = SortingOrder + c_girl_B_L_lag_3;
            girl_B_L_lag_Skate.sortingOrder = SortingOrder + c_girl_B_L_lag_3;


            //Girl_R_hand
            //back
            girl_B_R_hand_1.sortingOrder = SortingOrder + c_girl_B_R_hand_1;
            girl_B_L_hand_1.sortingOrder = SortingOrder + c_girl_B_L_hand_1;
            girl_B_R_hand_2.sortingOrder = SortingOrder + c_girl_B_R_hand_2;
            girl_B_L_hand_Plam.sortingOrder = SortingOrder + c_girl_B_L_hand_Plam;
            //front
            girl_B_R_hand_1_F.sortingOrder = SortingOrder + c_girl_B_R_hand_1_F;
            girl_B_R_hand_2_F.sortingOrder = SortingOrder + c_girl_B_R_hand_2_F;
            girl_B_R_hand_Plam.sortingOrder = SortingOrder + c_girl_B_R_hand_Plam;


            //Girl_torso
            girl_lowerbody.sortingOrder = SortingOrder + HeroLayerConstant.c_girl_lowerbody;
            girl_torso.sortingOrder = SortingOrder + HeroLayerConstant.c_girl_torso;

            girl_head_tell.sortingOrder = SortingOrder + HeroLayerConstant.c_girl_head_tell;
            girl_head_1.sortingOrder = SortingOrder + HeroLayerConstant.c_girl_head_1;
            // head_2 to head_4 and girl_head reuse c_girl_head_1, so they share one order.
            girl_head_2.sortingOrder = SortingOrder + HeroLayerConstant.c_girl_head_1;
            girl_head_3.sortingOrder = SortingOrder + HeroLayerConstant.c_girl_head_1;
            girl_head_4.sortingOrder = SortingOrder + HeroLayerConstant.c_girl_head_1;
            girl_head.sortingOrder = SortingOrder + HeroLayerConstant.c_girl_head_1;

            //Trolley
            trolley.sortingOrder = SortingOrder + HeroLayerConstant.c_trolley;
            trolly_full_fill.sortingOrder = SortingOrder + HeroLayerConstant.c_trolley + 1;
            trolly_half_fill.sortingOrder = SortingOrder + HeroLayerConstant.c_trolley + 1;
            // As with the back trolley, the canvas is read from trolley after it is set and ends
            // up level with both fill sprites.
            trolly_UI_Front.sortingOrder = trolley.sortingOrder + 1;

            //Girl_R_hand
            //front
            girl_L_hand_1.sortingOrder = SortingOrder + HeroLayerConstant.c_girl_L_hand_1_L;
            girl_R_hand_2.sortingOrder = SortingOrder + HeroLayerConstant.c_girl_R_hand_2_L;
            girl_R_hand_Plam.sortingOrder = SortingOrder + HeroLayerConstant.c_girl_R_hand_Plam_L;
            girl_L_hand_Plam.sortingOrder = SortingOrder + HeroLayerConstant.c_girl_L_hand_Plam_L;
            //back
            girl_R_hand_1.sortingOrder = SortingOrder + HeroLayerConstant.c_1girl_R_hand_1_R;
            girl_R_hand_2_R.sortingOrder = SortingOrder + HeroLayerConstant.c_girl_R_hand_2_R;
            girl_R_hand_Plam_R.sortingOrder = SortingOrder + HeroLayerConstant.c_girl_R_hand_Plam_R;
            girl_R_hand_Plam_2.sortingOrder = SortingOrder + HeroLayerConstant.c_girl_R_hand_Plam_2_R;

            //Girl_R_lag
            girl_R_lag_1.sortingOrder = SortingOrder + c_girl_R_lag_1;
            girl_R_lag_2.sortingOrder = SortingOrder + c_girl_R_lag_2;
            girl_R_lag_3.sortingOrder = SortingOrder + c_girl_R_lag_3;
            girl_R_lag_Skate.sortingOrder = SortingOrder + c_girl_R_lag_3;
            // The three girl effects reuse the right leg's lowest offset, -4, so they tie with
            // that leg's third piece and skate.
            girl_Effect_1.sortingOrder = SortingOrder + c_girl_R_lag_3;
            girl_Effect_2.sortingOrder = SortingOrder + c_girl_R_lag_3;
            girl_Effect_3.sortingOrder = SortingOrder + c_girl_R_lag_3;

            //Girl_L_lag
            girl_L_lag_1.sortingOrder = SortingOrder + c_girl_L_lag_1;
            girl_L_lag_2.sortingOrder = SortingOrder + c_girl_L_lag_2;
            girl_L_lag_3.sortingOrder = SortingOrder + c_girl_L_lag_3;
            girl_L_lag_Skate.sortingOrder = SortingOrder + c_girl_L_lag_3;
            // girl_Box lands on the base order itself, the same value as Shadow.
            girl_Box.sortingOrder = SortingOrder + c_Box;


        }
       else
        {
            // Each boy piece is set to base plus its offset. With a base of -1000, the back right
            // upper leg becomes -982, the lower leg -981 and the foot -985.
            Hero_Boy_Back_Right_Upper_Leg.sortingOrder = SortingOrder +  c_Hero_Boy_Back_Right_Upper_Leg;
            Hero_Boy_Back_Right_Lower_Leg.sortingOrder = SortingOrder +  c_Hero_Boy_Back_Right_Lower_Leg;
            Hero_Boy_Back_Right_Feet.sortingOrder = SortingOrder +  c_Hero_Boy_Back_Right_Feet;

            Hero_Boy_Back_Left_Upper_Leg.sortingOrder = SortingOrder +  c_Hero_Boy_Back_Left_Upper_Leg;
            Hero_Boy_Back_Left_Lower_Leg.sortingOrder = SortingOrder +  c_Hero_Boy_Back_Left_Lower_Leg;
            Hero_Boy_Back_Left_Feet.sortingOrder = SortingOrder +  c_Hero_Boy_Back_Left_Feet;

            Hero_Boy_Back_Right_Upper_Hand.sortingOrder = SortingOrder +  c_Hero_Boy_Back_Right_Upper_Hand;
            Hero_Boy_Back_Right_Lower_Hand.sortingOrder = SortingOrder +  c_Hero_Boy_Back_Right_Lower_Hand;
            Hero_Boy_Back_Right_Lower_Palm.sortingOrder = SortingOrder +  c_Hero_Boy_Back_Right_Lower_Palm;

            Hero_Boy_Back_Left_Upper_Hand.sortingOrder = SortingOrder +  c_Hero_Boy_Back_Left_Upper_Hand;
            Hero_Boy_Back_Left_Lower_Hand.sortingOrder = SortingOrder +  c_Hero_Boy_Back_Left_Lower_Hand;
            Hero_Boy_Back_Left_Lower_Palm.sortingOrder = SortingOrder +  c_Hero_Boy_Back_Left_Lower_Palm;


            // With a base of -1000 the back head lands at -1001 and the back body at -980, so the
            // body covers the head.
            Hero_Back_head.sortingOrder = SortingOrder +  c_Hero_Back_head;
            Hero_Back_body.sortingOrder = SortingOrder +  c_Hero_Back_body;
            Hero_CleaningTool.sortingOrder = SortingOrder + c_Hero_CleaningTool;
            Hero_Empty_Trolly.sortingOrder = SortingOrder + c_Hero_Empty_Trolly;
            Hero_HalfFill_Trolly.sortingOrder = SortingOrder + c_Hero_HalfFill_Trolly;
            Hero_FullFill_Trolly.sortingOrder = SortingOrder + c_Hero_FullFill_Trolly;

            Hero_Back_Effect1.sortingOrder = SortingOrder + c_Hero_Back_Effect1;
            Hero_Back_Effect2.sortingOrder = SortingOrder + c_Hero_Back_Effect2;
            Hero_Back_Effect3.sortingOrder = SortingOrder + c_Hero_Back_Effect3;
            Hero_Back_Effect4.sortingOrder = SortingOrder + c_Hero_Back_Effect4;
            Hero_Back_Effect1_1.sortingOrder = SortingOrder + c_Hero_Back_Effect1_1;
            Hero_Back_Effect2_1.sortingOrder = SortingOrder + c_Hero_Back_Effect2_1;
            Hero_Back_Effect3_1.sortingOrder = SortingOrder + c_Hero_Back_Effect3_1;
            Hero_Back_Effect4_1.sortingOrder = SortingOrder + c_Hero_Back_Effect4_1;
            // Back Effect5 is the only back effect lifted above the base, to base + 18.
            Hero_Back_Effect5.sortingOrder = SortingOrder + c_Hero_Back_Effect5;
            Hero_Back_Effect5_1.sortingOrder = SortingOrder + c_Hero_Back_Effect5_1;


            Hero_Front_Effect1.sortingOrder = SortingOrder + c_Hero_Front_Effect1;
            Hero_Front_Effect2.sortingOrder = SortingOrder + c_Hero_Front_Effect2;
            Hero_Front_Effect3.sortingOrder = SortingOrder + c_Hero_Front_Effect3;
            Hero_Front_Effect4.sortingOrder = SortingOrder + c_Hero_Front_Effect4;
            Hero_Front_Effect1_1.sortingOrder = SortingOrder + c_Hero_Front_Effect1_1;
            Hero_Front_Effect2_1.sortingOrder = SortingOrder + c_Hero_Front_Effect2_1;
            Hero_Front_Effect3_1.sortingOrder = SortingOrder + c_Hero_Front_Effect3_1;
            Hero_Front_Effect4_1.sortingOrder = SortingOrder + c_Hero_Front_Effect4_1;
            // Front Effect5 goes to base + 7, while the other front effects stay on the base.
            Hero_Front_Effect5.sortingOrder = SortingOrder + c_Hero_Front_Effect5;
            Hero_Front_Effect5_1.sortingOrder = SortingOrder + c_Hero_Front_Effect5_1;

            Hero_Boy_Front_Left_back.sortingOrder = SortingOrder +  c_Hero_Boy_Front_Left_back;
            Hero_Boy_Front_Left_front.sortingOrder = SortingOrder +  c_Hero_Boy_Front_Left_front;
            Hero_Boy_Front_Left_Feet.sortingOrder = SortingOrder +  c_Hero_Boy_Front_Left_Feet;

            Hero_Boy_Front_Right_back.sortingOrder = SortingOrder +  c_Hero_Boy_Front_Right_back;
            Hero_Boy_Front_Right_front.sortingOrder = SortingOrder +  c_Hero_Boy_Front_Right_front;
            Hero_Boy_Front_Right_Feet.sortingOrder = SortingOrder +  c_Hero_Boy_Front_Right_Feet;


            Hero_Boy_Front_Right_Hand_Back.sortingOrder = SortingOrder +  c_Hero_Boy_Front_Right_Hand_Back;
            // These five right-hand offsets, and the seven left-hand ones below, are read from
            // HeroLayerConstant, so their values are set there and not in this class.
            Hero_Boy_Front_Right_Hand_Front.sortingOrder = SortingOrder + HeroLayerConstant.c_Hero_Boy_Front_Right_Hand_Front;
            Hero_Boy_Front_Right_Hand_Palm.sortingOrder = SortingOrder + HeroLayerConstant.c_Hero_Boy_Front_Right_Hand_Palm;
            Hero_Boy_Front_Right_Hand_Palm1.sortingOrder = SortingOrder + HeroLayerConstant.c_Hero_Boy_Front_Right_Hand_Palm1;
            Hero_Boy_Front_Right_Hand_Palm2.sortingOrder = SortingOrder + HeroLayerConstant.c_Hero_Boy_Front_Right_Hand_Palm2;
            Hero_Boy_Front_Right_Hand_Palm5.sortingOrder = SortingOrder + HeroLayerConstant.c_Hero_Boy_Front_Right_Hand_Palm5;

            Hero_Boy_Front_Left_Hand_Back.sortingOrder = SortingOrder +  HeroLayerConstant.c_Hero_Boy_Front_Left_Hand_Back;
            Hero_Boy_Front_Left_Hand_Front.sortingOrder = SortingOrder +  HeroLayerConstant.c_Hero_Boy_Front_Left_Hand_Front;
            Hero_Boy_Front_Left_Hand_Palm.sortingOrder = SortingOrder +  HeroLayerConstant.c_Hero_Boy_Front_Left_Hand_Palm;
            Hero_Boy_Front_Left_Hand_Palm1.sortingOrder = SortingOrder +  HeroLayerConstant.c_Hero_Boy_Front_Left_Hand_Palm1;
            Hero_Boy_Front_Left_Hand_Palm1_1.sortingOrder = SortingOrder +  HeroLayerConstant.c_Hero_Boy_Front_Left_Hand_Palm1_1;
            Hero_Boy_Front_Left_Hand_Palm3.sortingOrder = SortingOrder +  HeroLayerConstant.c_Hero_Boy_Front_Left_Hand_Palm3;
            Hero_Boy_Front_Left_Hand_Palm4.sortingOrder = SortingOrder +  HeroLayerConstant.c_Hero_Boy_Front_Left_Hand_Palm4;

            // With a base of -1000, head1 goes to -980 and the eyes to -979 through -974, so they
            // show over the head.
            Hero_Front_head1.sortingOrder = SortingOrder +  c_Hero_Front_head1;
            Hero_Front_Left_Eye1.sortingOrder = SortingOrder +  c_Hero_Front_Left_Eye1;
            Hero_Front_Left_Eye2.sortingOrder = SortingOrder +  c_Hero_Front_Left_Eye2;
            Hero_Front_Left_Eye3.sortingOrder = SortingOrder +  c_Hero_Front_Left_Eye3;
            Hero_Front_Left_Eye4.sortingOrder = SortingOrder +  c_Hero_Front_Left_Eye4;
            Hero_Front_Right_Eye1.sortingOrder = SortingOrder +  c_Hero_Front_Right_Eye1;
            Hero_Front_Right_Eye2.sortingOrder = SortingOrder +  c_Hero_Front_Right_Eye2;
            Hero_Front_Right_Eye3.sortingOrder = SortingOrder +  c_Hero_Front_Right_Eye3;
            Hero_Front_Right_Eye4.sortingOrder = SortingOrder +  c_Hero_Front_Right_Eye4;

            Hero_Front_Body.sortingOrder = SortingOrder +  c_Hero_Front_Body;
            Hero_Front_Basket.sortingOrder = SortingOrder +  c_Hero_Front_Basket;
            Hero_Front_CleaningTool.sortingOrder = SortingOrder + c_Hero_Front_CleaningTool;
            Hero_Front_head2.sortingOrder = SortingOrder +  c_Hero_Front_head2;
            Hero_Front_head3.sortingOrder = SortingOrder +  c_Hero_Front_head3;
            Hero_Front_head4.sortingOrder = SortingOrder +  c_Hero_Front_head4;
            Hero_Front_Empty_Trolly.sortingOrder = SortingOrder + c_Hero_Front_Empty_Trolly;
            Hero_Front_HalfFill_Trolly.sortingOrder = SortingOrder + c_Hero_Front_HalfFill_Trolly;
            Hero_Front_FullFill_Trolly.sortingOrder = SortingOrder + c_Hero_Front_FullFill_Trolly;
            // boy_Box ties with Shadow at the base, since c_Box is 0.
            boy_Box.sortingOrder = SortingOrder + c_Box;
        }

        
    }

    /// <summary>
    /// Moves every renderer of the active avatar to one sorting layer: true picks
    /// SupermallConstants.bgLayer and false picks SupermallConstants.defaultLayer. Unity compares
    /// sorting layers before sorting orders, so switching layers moves the whole character against
    /// everything on the other layer regardless of y. The per-part orders written by Update are
    /// kept.
    /// </summary>
    public void putHeroBehindLift(bool behind)
    {
       
        // Both branches below assign layer, so the layer used depends only on behind.
        string layer = SupermallConstants.bgLayer;

        if (behind)
        {
            layer = SupermallConstants.bgLayer;
        }
        else
        {
            layer = SupermallConstants.defaultLayer;
        }
        // The same AvtarID test as Update picks the set. If the avatar changes after this call,
        // the newly active set keeps whatever layers it had before. Shadow is not among the
        // renderers moved here, so it stays on its current layer.
        if (GameData.AvtarID == 0) { 
        trolley_Back.sortingLayerName = layer;
        trolly_Back_half_fill.sortingLayerName = layer;
            trolly_Back_full_fill.sortingLayerName = layer;
        // The back trolley canvas also gets the layer, so its UI stays with the back trolley. Its
        // order, trolley_Back's order plus one, only ranks it within one layer.
        trolly_UI_Back.sortingLayerName = layer; 
        girl_B_head.sortingLayerName = layer;
        girl_B_lowerbody.sortingLayerName = layer;
        girl_B_torso.sortingLayerName = layer;
        girl_back_head_tell.sortingLayerName = layer;

        //Girl_R_lag
        girl_B_R_lag_1.sortingLayerName = layer;
        girl_B_R_lag_2.sortingLayerName = layer;
        girl_B_R_lag_3.sortingLayerName = layer;
        girl_B_R_lag_Skate.sortingLayerName = layer;

        //Girl_L_lag
        girl_B_L_lag_1.sortingLayerName = layer;
        girl_B_L_lag_2.sortingLayerName = layer;
        girl_B_L_lag_3.sortingLayerName = layer;
        girl_B_L_lag_Skate.sortingLayerName = layer;

        //Girl_R_hand
        //back
        girl_B_R_hand_1.sortingLayerName = layer;
        girl_B_L_hand_1.sortingLayerName = layer;
        girl_B_R_hand_2.sortingLayerName = layer;
        girl_B_L_hand_Plam.sortingLayerName = layer;
        //front
        girl_B_R_hand_1_F.sortingLayerName = layer;
        girl_B_R_hand_2_F.sortingLayerName = layer;
        girl_B_R_hand_Plam.sortingLayerName = layer;

        //Girl_torso
        girl_lowerbody.sortingLayerName = layer;
        girl_torso.sortingLayerName = layer;

        girl_head_tell.sortingLayerName = layer;
        girl_head_1.sortingLayerName = layer;
        girl_head_2.sortingLayerName = layer;
        girl_head_3.sortingLayerName = layer;
        girl_head_4.sortingLayerName = layer;
        girl_head.sortingLayerName = layer;

        //Trolley
        trolley.sortingLayerName = layer;
        trolly_full_fill.sortingLayerName = layer;
        trolly_half_fill.sortingLayerName = layer;
        // The front trolley canvas changes layer along with the front trolley sprites, so the
        // trolley UI keeps drawing against those sprites.
        trolly_UI_Front.sortingLayerName = layer;

        //Girl_R_hand
        //front
        girl_L_hand_1.sortingLayerName = layer;
        girl_R_hand_2.sortingLayerName = layer;
        girl_R_hand_Plam.sortingLayerName = layer;
        girl_L_hand_Plam.sortingLayerName = layer;
        //back
        girl_R_hand_1.sortingLayerName = layer;
        girl_R_hand_2_R.sortingLayerName = layer;
        girl_R_hand_Plam_R.sortingLayerName = layer;
        girl_R_hand_Plam_2.sortingLayerName = layer;

        //Girl_R_lag
        girl_R_lag_1.sortingLayerName = layer;
        girl_R_lag_2.sortingLayerName = layer;
        girl_R_lag_3.sortingLayerName = layer;
        girl_R_lag_Skate.sortingLayerName = layer;
        girl_Effect_1.sortingLayerName = layer;
        girl_Effect_2.sortingLayerName = layer;
        girl_Effect_3.sortingLayerName = layer;

        //Girl_L_lag
        girl_L_lag_1.sortingLayerName = layer;
        girl_L_lag_2.sortingLayerName = layer;
        girl_L_lag_3.sortingLayerName = layer;
            girl_L_lag_Skate.sortingLayerName = layer;
            // girl_Box is the last girl renderer moved; it changes layer along with the girl's
            // other pieces.
            girl_Box.sortingLayerName = layer;
    }
        else
        {
            // The boy branch applies the layer to every boy renderer that Update sorts, so the
            // pieces share one layer and keep their offset stacking.
            Hero_Boy_Back_Right_Upper_Leg.sortingLayerName = layer;
            Hero_Boy_Back_Right_Lower_Leg.sortingLayerName = layer;
            Hero_Boy_Back_Right_Feet.sortingLayerName = layer;

            Hero_Boy_Back_Left_Upper_Leg.sortingLayerName = layer;
            Hero_Boy_Back_Left_Lower_Leg.sortingLayerName = layer;
            Hero_Boy_Back_Left_Feet.sortingLayerName = layer;

            Hero_Boy_Back_Right_Upper_Hand.sortingLayerName = layer;
            Hero_Boy_Back_Right_Lower_Hand.sortingLayerName = layer;
            Hero_Boy_Back_Right_Lower_Palm.sortingLayerName = layer;

            Hero_Boy_Back_Left_Upper_Hand.sortingLayerName = layer;
            Hero_Boy_Back_Left_Lower_Hand.sortingLayerName = layer;
            Hero_Boy_Back_Left_Lower_Palm.sortingLayerName = layer;


            Hero_Back_head.sortingLayerName = layer;
            Hero_Back_body.sortingLayerName = layer;
            Hero_CleaningTool.sortingLayerName = layer;
            Hero_Empty_Trolly.sortingLayerName = layer;
            Hero_HalfFill_Trolly.sortingLayerName = layer;
            Hero_FullFill_Trolly.sortingLayerName = layer;

            Hero_Back_Effect1.sortingLayerName = layer;
            Hero_Back_Effect2.sortingLayerName = layer;
            Hero_Back_Effect3.sortingLayerName = layer;
            Hero_Back_Effect4.sortingLayerName = layer;
            Hero_Back_Effect1_1.sortingLayerName = layer;
            Hero_Back_Effect2_1.sortingLayerName = layer;
            Hero_Back_Effect3_1.sortingLayerName = layer;
            Hero_Back_Effect4_1.sortingLayerName = layer;
            Hero_Back_Effect5.sortingLayerName = layer;
            Hero_Back_Effect5_1.sortingLayerName = layer;


            Hero_Front_Effect1.sortingLayerName = layer;
            Hero_Front_Effect2.sortingLayerName = layer;
            Hero_Front_Effect3.sortingLayerName = layer;
            Hero_Front_Effect4.sortingLayerName = layer;
            Hero_Front_Effect1_1.sortingLayerName = layer;
            Hero_Front_Effect2_1.sortingLayerName = layer;
            Hero_Front_Effect3_1.sortingLayerName = layer;
            Hero_Front_Effect4_1.sortingLayerName = layer;
            Hero_Front_Effect5.sortingLayerName = layer;
            Hero_Front_Effect5_1.sortingLayerName = layer;

            Hero_Boy_Front_Left_back.sortingLayerName = layer;
            Hero_Boy_Front_Left_front.sortingLayerName = layer;
            Hero_Boy_Front_Left_Feet.sortingLayerName = layer;

            Hero_Boy_Front_Right_back.sortingLayerName = layer;
            Hero_Boy_Front_Right_front.sortingLayerName = layer;
            Hero_Boy_Front_Right_Feet.sortingLayerName = layer;


            Hero_Boy_Front_Right_Hand_Back.sortingLayerName = layer;
            Hero_Boy_Front_Right_Hand_Front.sortingLayerName = layer;
            Hero_Boy_Front_Right_Hand_Palm.sortingLayerName = layer;
            Hero_Boy_Front_Right_Hand_Palm1.sortingLayerName = layer;
            Hero_Boy_Front_Right_Hand_Palm2.sortingLayerName = layer;
            Hero_Boy_Front_Right_Hand_Palm5.sortingLayerName = layer;

            Hero_Boy_Front_Left_Hand_Back.sortingLayerName = layer;
            Hero_Boy_Front_Left_Hand_Front.sortingLayerName = layer;
            Hero_Boy_Front_Left_Hand_Palm.sortingLayerName = layer;
            Hero_Boy_Front_Left_Hand_Palm1.sortingLayerName = layer;
            Hero_Boy_Front_Left_Hand_Palm1_1.sortingLayerName = layer;
            Hero_Boy_Front_Left_Hand_Palm3.sortingLayerName = layer;
            Hero_Boy_Front_Left_Hand_Palm4.sortingLayerName = layer;

            Hero_Front_head1.sortingLayerName = layer;
            Hero_Front_Left_Eye1.sortingLayerName = layer;
            Hero_Front_Left_Eye2.sortingLayerName = layer;
            Hero_Front_Left_Eye3.sortingLayerName = layer;
            Hero_Front_Left_Eye4.sortingLayerName = layer;
            Hero_Front_Right_Eye1.sortingLayerName = layer;
            Hero_Front_Right_Eye2.sortingLayerName = layer;
            Hero_Front_Right_Eye3.sortingLayerName = layer;
            Hero_Front_Right_Eye4.sortingLayerName = layer;

            Hero_Front_Body.sortingLayerName = layer;
            Hero_Front_Basket.sortingLayerName = layer;
            Hero_Front_CleaningTool.sortingLayerName = layer;
            Hero_Front_head2.sortingLayerName = layer;
            Hero_Front_head3.sortingLayerName = layer;
            Hero_Front_head4.sortingLayerName = layer;
            Hero_Front_Empty_Trolly.sortingLayerName = layer;
            Hero_Front_HalfFill_Trolly.sortingLayerName = layer;
            Hero_Front_FullFill_Trolly.sortingLayerName = layer;
            // boy_Box is the last renderer moved and shares the layer chosen for the boy's other
            // pieces.
            boy_Box.sortingLayerName = layer;
        }
    }
   
}

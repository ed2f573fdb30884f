/*
 * Keeps a shelf's sprites layered correctly by turning the object's vertical world position into a
 * base sorting order each frame, then adding a fixed per-sprite offset to every assigned
 * SpriteRenderer and, if present, to a Canvas. The base value is computed first and every later
 * assignment reads it, so it is the only state shared across the frame's writes. The nine
 * Milk_bottle renderers take one of three offset sets, chosen by the shelf type of the item that
 * the linked ShelfView's Shelf currently holds. Every other renderer has a single fixed offset.
 * Offsets run from -23 to 101 for sprites and 110 for the canvas, so one shelf's layers stay
 * packed in a narrow band around its base.
 */
using UnityEngine;

/// <summary>
/// Holds one serialized SpriteRenderer reference and one compile-time offset constant per sprite.
/// Because the offsets are const, changing one means recompiling rather than editing in the
/// Inspector. Adding a sprite needs three matching pieces: the field, its constant and an
/// assignment line in Update.
/// </summary>
public class ShelfSpriteSorting : MonoBehaviour {

    /// <summary>
    /// Optional: this is the only reference that Update checks for null, so a shelf without a
    /// Canvas still sorts its sprites.
    /// </summary>
    public Canvas canvas;
    /// <summary>
    /// Overwritten at the start of every Update, so any value typed into this public field in the
    /// Inspector is replaced on the next frame. It holds the base order that every offset below is
    /// added to.
    /// </summary>
    public int SortingOrder;
    /// <summary>
    /// At 110 the canvas sits nine above the highest sprite offset (101, used by icon and soldOUt).
    /// When the canvas sorts together with the sprites, its content therefore lands above every
    /// sprite of this shelf.
    /// </summary>
    const int canvasSortingOrder = 110;

    /// <summary>
    /// Required: Update reads shelf.Shelf without checking shelf itself for null. The current item
    /// ID on that Shelf decides which offset set the Milk_bottle renderers use.
    /// </summary>
    public ShelfView shelf;

	/// <summary>
	/// Runs once per frame while the component is enabled, so a shelf that moves vertically is
	/// re-layered at once. The only ordering need inside the method is that SortingOrder is set
	/// before any renderer reads it; the renderer writes are independent of one another. Every
	/// SpriteRenderer field is dereferenced without a null check, so an unassigned one throws and
	/// the rest of that frame's assignments are skipped.
	/// </summary>
	void Update()
    {

        // A higher world y gives a lower base, so objects lower on screen draw over the ones
        // behind them. Example: y = 1.25 gives -1250 and y = -0.5 gives 500, so the second shelf
        // is in front. One world unit equals 1000 steps, and this shelf's offsets span 133 steps
        // (-23 to 110). Two shelves less than about 0.133 units apart vertically can therefore
        // have their layers interleave. Unity keeps sorting orders in the 16-bit range -32768 to
        // 32767, which this scale reaches near |y| = 32.
        SortingOrder = Mathf.RoundToInt(transform.position.y * -1000);

        // When the ShelfView has no Shelf, this block is skipped. The nine Milk_bottle renderers
        // then keep whatever order they were last given, while every renderer below still follows
        // the position.
        if (shelf.Shelf != null)
        {
            // The shelf type comes from the current item ID cast to PRODUCT_IDS, and the lookup is
            // repeated in each condition rather than stored. Normal and fridge shelves share one
            // offset set and clothes shelves get a second. Any other type falls through to the
            // third.
            if (ShelvesInfo.getShelfTypeForProductID((PRODUCT_IDS)shelf.Shelf.CurrentItemId) == ShelvesInfo.SHELF_TYPE_NORMAL
                || ShelvesInfo.getShelfTypeForProductID((PRODUCT_IDS)shelf.Shelf.CurrentItemId) == ShelvesInfo.SHELF_TYPE_FRIDGE)
            {
                #region HeaderAttribute_Icons

                //Milk_bottle_shelf
                Milk_bottle1.sortingOrder = SortingOrder + c_Milk_bottle1;
                // Normal and fridge offsets for bottles 1 to 9 are -3, -2, -1, 0, +3, -1, -1, -2,
                // -3, so bottle 5 draws over the rest and bottles 1 and 9 sit lowest. Example: at
                // base -2000, bottle 5 gets -1997 and bottle 1 gets -2003.
                Milk_bottle2.sortingOrder = SortingOrder + c_Milk_bottle2;
                Milk_bottle3.sortingOrder = SortingOrder + c_Milk_bottle3;
                Milk_bottle4.sortingOrder = SortingOrder + c_Milk_bottle4;
                Milk_bottle5.sortingOrder = SortingOrder + c_Milk_bottle5;
                Milk_bottle6.sortingOrder = SortingOrder + c_Milk_bottle6;
                Milk_bottle7.sortingOrder = SortingOrder + c_Milk_bottle7;
                
                // Bottles 8 and 9 reuse the offsets of bottles 2 and 1 (-2 and -3), so each pair
                // ties within this shelf.
                Milk_bottle8.sortingOrder = SortingOrder + c_Milk_bottle8;
                Milk_bottle9.sortingOrder = SortingOrder + c_Milk_bottle9;
                #endregion
            }
            else if (ShelvesInfo.getShelfTypeForProductID((PRODUCT_IDS)shelf.Shelf.CurrentItemId) == ShelvesInfo.SHELF_TYPE_CLOTHES)
            {
                //Cloth_Shelf
                Milk_bottle1.sortingOrder = SortingOrder + c_Milk_bottle1_Cloth;
                // Clothes offsets fall by one per bottle, from -3 at bottle 1 to -11 at bottle 9,
                // so each lower-numbered bottle draws over the next. Example: at base 500, bottle
                // 1 gets 497 and bottle 9 gets 489.
                Milk_bottle2.sortingOrder = SortingOrder + c_Milk_bottle2_Cloth;
                Milk_bottle3.sortingOrder = SortingOrder + c_Milk_bottle3_Cloth;
                Milk_bottle4.sortingOrder = SortingOrder + c_Milk_bottle4_Cloth;
                Milk_bottle5.sortingOrder = SortingOrder + c_Milk_bottle5_Cloth;
                Milk_bottle6.sortingOrder = SortingOrder + c_Milk_bottle6_Cloth;
                Milk_bottle7.sortingOrder = SortingOrder + c_Milk_bottle7_Cloth;
                Milk_bottle8.sortingOrder = SortingOrder + c_Milk_bottle8_Cloth;
                Milk_bottle9.sortingOrder = SortingOrder + c_Milk_bottle9_Cloth;
            }
            else
            {
                // Any shelf type that is not normal, fridge or clothes uses the constants with the
                // _bakery suffix. Bottles 1 to 3 sit just behind the base, at -1 to -3.
                Milk_bottle1.sortingOrder = SortingOrder + c_Milk_bottle1_bakery;
                Milk_bottle2.sortingOrder = SortingOrder + c_Milk_bottle2_bakery;
                Milk_bottle3.sortingOrder = SortingOrder + c_Milk_bottle3_bakery;

                Milk_bottle4.sortingOrder = SortingOrder + c_Milk_bottle4_bakery; // 22
                Milk_bottle5.sortingOrder = SortingOrder + c_Milk_bottle5_bakery;
                Milk_bottle6.sortingOrder = SortingOrder + c_Milk_bottle6_bakery;

                // Bottles 4 to 6 (22 to 24) sit above Bakery_rack_5 to 16 (19) and Bakery_rack_2
                // (21), but below Bakery_rack_2_1 (25). Bottles 7 to 9 (26 to 28) skip 25 and so
                // draw over Bakery_rack_2_1, while staying under Bakery_rack_2_3 (29).
                Milk_bottle7.sortingOrder = SortingOrder + c_Milk_bottle7_bakery;
                Milk_bottle8.sortingOrder = SortingOrder + c_Milk_bottle8_bakery;
                Milk_bottle9.sortingOrder = SortingOrder + c_Milk_bottle9_bakery;
            }
        }

        #region HeaderAttribute_Wooden

        // This runs whatever the Shelf state is, so every Wood_rack renderer tracks the position
        // each frame even when the bottles are skipped. Wood_rack_1 and Wood_rack_2 add 0 and
        // share the base exactly; this script leaves such ties to Unity's other sorting criteria.
        Wood_rack_1.sortingOrder = SortingOrder + c_Wood_rack_1;
        Wood_rack_2.sortingOrder = SortingOrder + c_Wood_rack_2;

        // Within group 3, Wood_rack_3_2 at +40 rises well above its siblings (+1, +3, 0).
        // Wood_rack_4, set next, sits at +36, just under it.
        Wood_rack_3.sortingOrder = SortingOrder + c_Wood_rack_3;
        Wood_rack_3_1.sortingOrder = SortingOrder + c_Wood_rack_3_1;
        Wood_rack_3_2.sortingOrder = SortingOrder + c_Wood_rack_3_2;
        Wood_rack_3_3.sortingOrder = SortingOrder + c_Wood_rack_3_3;

        Wood_rack_4.sortingOrder = SortingOrder + c_Wood_rack_4;

        // Wood_rack_5 and 5_1 (+8, +10) sit in front of 5_2 and 5_3, which stay on the base with
        // 0.
        Wood_rack_5.sortingOrder = SortingOrder + c_Wood_rack_5;
        Wood_rack_5_1.sortingOrder = SortingOrder + c_Wood_rack_5_1;
        Wood_rack_5_2.sortingOrder = SortingOrder + c_Wood_rack_5_2;
        Wood_rack_5_3.sortingOrder = SortingOrder + c_Wood_rack_5_3;

        // Wood_rack_6 and Wood_rack_9 both add 0, so they tie with Wood_rack_1 and Wood_rack_2.
        Wood_rack_6.sortingOrder = SortingOrder + c_Wood_rack_6;
        Wood_rack_9.sortingOrder = SortingOrder + c_Wood_rack_9;

        // The Wood_rack_7 group and Wood_rack_10 sit 7 below the base. The exception is
        // Wood_rack_7_4 at -6, which draws one step over the rest of the group.
        Wood_rack_7.sortingOrder = SortingOrder + c_Wood_rack_7;
        Wood_rack_7_1.sortingOrder = SortingOrder + c_Wood_rack_7_1;
        Wood_rack_7_2.sortingOrder = SortingOrder + c_Wood_rack_7_2;
        Wood_rack_7_3.sortingOrder = SortingOrder + c_Wood_rack_7_3;
        Wood_rack_7_4.sortingOrder = SortingOrder + c_Wood_rack_7_4;
        Wood_rack_7_5.sortingOrder = SortingOrder + c_Wood_rack_7_5;
        Wood_rack_10.sortingOrder = SortingOrder + c_Wood_rack_10;


        // The whole Wood_rack_8 group is at -20, behind every other Wood_rack sprite on this
        // shelf.
        Wood_rack_8.sortingOrder = SortingOrder + c_Wood_rack_8;
        Wood_rack_8_1.sortingOrder = SortingOrder + c_Wood_rack_8_1;
        Wood_rack_8_2.sortingOrder = SortingOrder + c_Wood_rack_8_2;
        Wood_rack_8_3.sortingOrder = SortingOrder + c_Wood_rack_8_3;
        Wood_rack_8_4.sortingOrder = SortingOrder + c_Wood_rack_8_4;
        Wood_rack_8_5.sortingOrder = SortingOrder + c_Wood_rack_8_5;

        // Group 11 shares +21. Wood_rack_1_4 is set within this group but takes +45, so it draws
        // over all of it.
        Wood_rack_11.sortingOrder = SortingOrder + c_Wood_rack_11;
        Wood_rack_11_1.sortingOrder = SortingOrder + c_Wood_rack_11_1;
        Wood_rack_11_2.sortingOrder = SortingOrder + c_Wood_rack_11_2;
        Wood_rack_11_3.sortingOrder = SortingOrder + c_Wood_rack_11_3;
        Wood_rack_1_4.sortingOrder = SortingOrder + c_Wood_rack_1_4;
        Wood_rack_11_5.sortingOrder = SortingOrder + c_Wood_rack_11_5;

        // Wood_rack_12 itself is at +50 while its five sub-sprites share +11, which puts the
        // parent sprite in front of them.
        Wood_rack_12.sortingOrder = SortingOrder + c_Wood_rack_12;
        Wood_rack_12_1.sortingOrder = SortingOrder + c_Wood_rack_12_1;
        Wood_rack_12_2.sortingOrder = SortingOrder + c_Wood_rack_12_2;
        Wood_rack_12_3.sortingOrder = SortingOrder + c_Wood_rack_12_3;
        Wood_rack_12_4.sortingOrder = SortingOrder + c_Wood_rack_12_4;
        Wood_rack_12_5.sortingOrder = SortingOrder + c_Wood_rack_12_5;

        // Most of group 13 uses +33, with 13_1 at +45, 13_5 at +53 and 13_7 at +50 in front.
        // Wood_rack_18 (+18) and 18_1 (+21) are set inside this block and sit below the +33
        // sprites.
        Wood_rack_13.sortingOrder = SortingOrder + c_Wood_rack_13;
        Wood_rack_13_1.sortingOrder = SortingOrder + c_Wood_rack_13_1;
        Wood_rack_13_2.sortingOrder = SortingOrder + c_Wood_rack_13_2;
        Wood_rack_13_3.sortingOrder = SortingOrder + c_Wood_rack_13_3;
        Wood_rack_13_4.sortingOrder = SortingOrder + c_Wood_rack_13_4;
        Wood_rack_18.sortingOrder = SortingOrder + c_Wood_rack_18;
        Wood_rack_13_5.sortingOrder = SortingOrder + c_Wood_rack_13_5;
        Wood_rack_13_6.sortingOrder = SortingOrder + c_Wood_rack_13_6;
        Wood_rack_13_7.sortingOrder = SortingOrder + c_Wood_rack_13_7;
        Wood_rack_13_8.sortingOrder = SortingOrder + c_Wood_rack_13_8;
        Wood_rack_13_9.sortingOrder = SortingOrder + c_Wood_rack_13_9;
        Wood_rack_18_1.sortingOrder = SortingOrder + c_Wood_rack_18_1;
        
        // Every sprite in group 14 shares +53, so they tie with each other and with group 16. This
        // script does not order any of them relative to the others.
        Wood_rack_14.sortingOrder = SortingOrder + c_Wood_rack_14;
        Wood_rack_14_1.sortingOrder = SortingOrder + c_Wood_rack_14_1;
        Wood_rack_14_2.sortingOrder = SortingOrder + c_Wood_rack_14_2;
        Wood_rack_14_3.sortingOrder = SortingOrder + c_Wood_rack_14_3;
        Wood_rack_14_4.sortingOrder = SortingOrder + c_Wood_rack_14_4;
        Wood_rack_14_5.sortingOrder = SortingOrder + c_Wood_rack_14_5;
        Wood_rack_14_6.sortingOrder = SortingOrder + c_Wood_rack_14_6;
        Wood_rack_14_7.sortingOrder = SortingOrder + c_Wood_rack_14_7;
        Wood_rack_14_8.sortingOrder = SortingOrder + c_Wood_rack_14_8;
        Wood_rack_14_9.sortingOrder = SortingOrder + c_Wood_rack_14_9;

        // Group 15 is the most spread, running from +19 (15_3, 15_4) up to +67 (15_7), the highest
        // Wood_rack offset. Wood_rack_19 and 19_1 at +11 are set among them and sit behind all of
        // group 15.
        Wood_rack_15.sortingOrder = SortingOrder + c_Wood_rack_15;
        Wood_rack_15_1.sortingOrder = SortingOrder + c_Wood_rack_15_1;
        Wood_rack_15_2.sortingOrder = SortingOrder + c_Wood_rack_15_2;
        Wood_rack_15_3.sortingOrder = SortingOrder + c_Wood_rack_15_3;
        Wood_rack_15_4.sortingOrder = SortingOrder + c_Wood_rack_15_4;
        Wood_rack_19.sortingOrder = SortingOrder + c_Wood_rack_19;
        Wood_rack_15_5.sortingOrder = SortingOrder + c_Wood_rack_15_5;
        Wood_rack_15_6.sortingOrder = SortingOrder + c_Wood_rack_15_6;
        Wood_rack_15_7.sortingOrder = SortingOrder + c_Wood_rack_15_7;
        Wood_rack_15_8.sortingOrder = SortingOrder + c_Wood_rack_15_8;
        Wood_rack_15_9.sortingOrder = SortingOrder + c_Wood_rack_15_9;
        Wood_rack_19_1.sortingOrder = SortingOrder + c_Wood_rack_19_1;

        // Group 16 repeats group 14's +53 for all ten sprites.
        Wood_rack_16.sortingOrder = SortingOrder + c_Wood_rack_16;
        Wood_rack_16_1.sortingOrder = SortingOrder + c_Wood_rack_16_1;
        Wood_rack_16_2.sortingOrder = SortingOrder + c_Wood_rack_16_2;
        Wood_rack_16_3.sortingOrder = SortingOrder + c_Wood_rack_16_3;
        Wood_rack_16_4.sortingOrder = SortingOrder + c_Wood_rack_16_4;
        Wood_rack_16_5.sortingOrder = SortingOrder + c_Wood_rack_16_5;
        Wood_rack_16_6.sortingOrder = SortingOrder + c_Wood_rack_16_6;
        Wood_rack_16_7.sortingOrder = SortingOrder + c_Wood_rack_16_7;
        Wood_rack_16_8.sortingOrder = SortingOrder + c_Wood_rack_16_8;
        Wood_rack_16_9.sortingOrder = SortingOrder + c_Wood_rack_16_9;

        #endregion

        #region HeaderAttribute_Wooden

        // Each Bakery_rack_N renderer reads c_Bakery_rack_1_N; for example, Bakery_rack_2_1 uses
        // c_Bakery_rack_1_2_1. A new bakery sprite therefore needs a constant named with that
        // extra 1_ prefix. Bakery_rack_1 at -9 is the rearmost sprite of the group.
        Bakery_rack_1.sortingOrder = SortingOrder + c_Bakery_rack_1_1;
        Bakery_rack_2.sortingOrder = SortingOrder + c_Bakery_rack_1_2;
        Bakery_rack_2_1.sortingOrder = SortingOrder + c_Bakery_rack_1_2_1;
        Bakery_rack_2_3.sortingOrder = SortingOrder + c_Bakery_rack_1_2_3;
        // Bakery_rack_5 through Bakery_rack_16 all share +19 and tie with each other.
        Bakery_rack_5.sortingOrder = SortingOrder + c_Bakery_rack_1_5;
        Bakery_rack_6.sortingOrder = SortingOrder + c_Bakery_rack_1_6;
        Bakery_rack_7.sortingOrder = SortingOrder + c_Bakery_rack_1_7;
        Bakery_rack_8.sortingOrder = SortingOrder + c_Bakery_rack_1_8;
        Bakery_rack_9.sortingOrder = SortingOrder + c_Bakery_rack_1_9;
        Bakery_rack_10.sortingOrder = SortingOrder + c_Bakery_rack_1_10;
        Bakery_rack_11.sortingOrder = SortingOrder + c_Bakery_rack_1_11;
        Bakery_rack_12.sortingOrder = SortingOrder + c_Bakery_rack_1_12;
        Bakery_rack_13.sortingOrder = SortingOrder + c_Bakery_rack_1_13;
        Bakery_rack_14.sortingOrder = SortingOrder + c_Bakery_rack_1_14;
        Bakery_rack_15.sortingOrder = SortingOrder + c_Bakery_rack_1_15;
        Bakery_rack_16.sortingOrder = SortingOrder + c_Bakery_rack_1_16;
        // Bakery_rack_17 and its two sub-sprites sit at -7, just in front of Bakery_rack_1 (-9)
        // and still behind the base.
        Bakery_rack_17.sortingOrder = SortingOrder + c_Bakery_rack_1_17;
        Bakery_rack_17_1.sortingOrder = SortingOrder + c_Bakery_rack_1_17_1;
        Bakery_rack_17_2.sortingOrder = SortingOrder + c_Bakery_rack_1_17_2;
        // In group 18 the parent is at +36, 18_1 at +48 and 18_2 to 18_6 at +43, so the parent is
        // drawn behind its sub-sprites.
        Bakery_rack_18.sortingOrder = SortingOrder + c_Bakery_rack_1_18;
        Bakery_rack_18_1.sortingOrder = SortingOrder + c_Bakery_rack_1_18_1;
        Bakery_rack_18_2.sortingOrder = SortingOrder + c_Bakery_rack_1_18_2;
        Bakery_rack_18_3.sortingOrder = SortingOrder + c_Bakery_rack_1_18_3;
        Bakery_rack_18_4.sortingOrder = SortingOrder + c_Bakery_rack_1_18_4;
        Bakery_rack_18_5.sortingOrder = SortingOrder + c_Bakery_rack_1_18_5;
        Bakery_rack_18_6.sortingOrder = SortingOrder + c_Bakery_rack_1_18_6;
        // In group 19 the parent is at +43 and its sub-sprites at +46. The parent ties with
        // Bakery_rack_18_2 to 18_6.
        Bakery_rack_19.sortingOrder = SortingOrder + c_Bakery_rack_1_19;
        Bakery_rack_19_1.sortingOrder = SortingOrder + c_Bakery_rack_1_19_1;
        Bakery_rack_19_2.sortingOrder = SortingOrder + c_Bakery_rack_1_19_2;
        Bakery_rack_19_3.sortingOrder = SortingOrder + c_Bakery_rack_1_19_3;
        Bakery_rack_19_4.sortingOrder = SortingOrder + c_Bakery_rack_1_19_4;
        Bakery_rack_19_5.sortingOrder = SortingOrder + c_Bakery_rack_1_19_5;

        // Groups 20 and 21 are interleaved here. 20, 20_1 and 20_2 at +50 are the frontmost bakery
        // sprites, followed by 20_3 and 20_4 at +49, 21 at +48, 21_1 at +47 and 20_5 at +40.
        Bakery_rack_20.sortingOrder = SortingOrder + c_Bakery_rack_1_20;
        Bakery_rack_20_1.sortingOrder = SortingOrder + c_Bakery_rack_1_20_1;
        Bakery_rack_20_2.sortingOrder = SortingOrder + c_Bakery_rack_1_20_2;
        Bakery_rack_21.sortingOrder = SortingOrder + c_Bakery_rack_1_21;
        Bakery_rack_20_3.sortingOrder = SortingOrder + c_Bakery_rack_1_20_3;
        Bakery_rack_20_4.sortingOrder = SortingOrder + c_Bakery_rack_1_20_4;
        Bakery_rack_20_5.sortingOrder = SortingOrder + c_Bakery_rack_1_20_5;
        Bakery_rack_21_1.sortingOrder = SortingOrder + c_Bakery_rack_1_21_1;
        // Group 22 adds 0, so it shares the base with Wood_rack_1 and the other zero-offset
        // sprites.
        Bakery_rack_22.sortingOrder = SortingOrder + c_Bakery_rack_1_22;
        Bakery_rack_22_1.sortingOrder = SortingOrder + c_Bakery_rack_1_22_1;
        Bakery_rack_22_2.sortingOrder = SortingOrder + c_Bakery_rack_1_22_2;

        #endregion
        #region HeaderAttribute_Cold

        // Cold renderers are assigned in declaration order, not sorted by offset. Their offsets
        // run from -23 (Cold_Rack7_4) to +68 (Cold_Rack1), the widest spread of the rack groups.
        Cold_Rack4.sortingOrder = SortingOrder + c_Cold_Rack4;
        Cold_Rack3.sortingOrder = SortingOrder + c_Cold_Rack3;
        Cold_Rack4_1.sortingOrder = SortingOrder + c_Cold_Rack4_1;
        Cold_Rack5.sortingOrder = SortingOrder + c_Cold_Rack5;
        Cold_Rack5_1.sortingOrder = SortingOrder + c_Cold_Rack5_1;
        Cold_Rack2.sortingOrder = SortingOrder + c_Cold_Rack2;
        Cold_Rack6.sortingOrder = SortingOrder + c_Cold_Rack6;
        Cold_Rack7.sortingOrder = SortingOrder + c_Cold_Rack7;
        Cold_Rack7_1.sortingOrder = SortingOrder + c_Cold_Rack7_1;
        Cold_Rack7_2.sortingOrder = SortingOrder + c_Cold_Rack7_2;
        // Cold_Rack8 and the first four Cold_Rack9 sprites share -12, in front of the Cold_Rack7
        // sprites at -16.
        Cold_Rack8.sortingOrder = SortingOrder + c_Cold_Rack8;
        Cold_Rack9.sortingOrder = SortingOrder + c_Cold_Rack9;
        Cold_Rack9_1.sortingOrder = SortingOrder + c_Cold_Rack9_1;
        Cold_Rack9_2.sortingOrder = SortingOrder + c_Cold_Rack9_2;
        Cold_Rack9_3.sortingOrder = SortingOrder + c_Cold_Rack9_3;
        Cold_Rack10.sortingOrder = SortingOrder + c_Cold_Rack10;
        Cold_Rack11.sortingOrder = SortingOrder + c_Cold_Rack11;
        Cold_Rack11_1.sortingOrder = SortingOrder + c_Cold_Rack11_1;
        Cold_Rack11_2.sortingOrder = SortingOrder + c_Cold_Rack11_2;
        Cold_Rack12.sortingOrder = SortingOrder + c_Cold_Rack12;
        Cold_Rack12_1.sortingOrder = SortingOrder + c_Cold_Rack12_1;
        Cold_Rack12_2.sortingOrder = SortingOrder + c_Cold_Rack12_2;
        Cold_Rack12_3.sortingOrder = SortingOrder + c_Cold_Rack12_3;
        Cold_Rack12_4.sortingOrder = SortingOrder + c_Cold_Rack12_4;
        Cold_Rack12_5.sortingOrder = SortingOrder + c_Cold_Rack12_5;
        // Cold_Rack11_3 and 11_4 (-6) sit behind the base, while 11_1 and 11_2 (+32, +33) sit well
        // in front. One numbered group can therefore straddle the layers of other groups.
        Cold_Rack11_3.sortingOrder = SortingOrder + c_Cold_Rack11_3;
        Cold_Rack11_4.sortingOrder = SortingOrder + c_Cold_Rack11_4;
        Cold_Rack11_5.sortingOrder = SortingOrder + c_Cold_Rack11_5;
        Cold_Rack10_1.sortingOrder = SortingOrder + c_Cold_Rack10_1;
        Cold_Rack13_1.sortingOrder = SortingOrder + c_Cold_Rack13_1;
        Cold_Rack13.sortingOrder = SortingOrder + c_Cold_Rack13;
        Cold_Rack5_2.sortingOrder = SortingOrder + c_Cold_Rack5_2;
        Cold_Rack11_6.sortingOrder = SortingOrder + c_Cold_Rack11_6;
        Cold_Rack13_3.sortingOrder = SortingOrder + c_Cold_Rack13_3;
        // Cold_Rack9_5 and 9_6 at -17 sit one step behind the Cold_Rack7 sprites and five steps
        // behind the rest of group 9.
        Cold_Rack9_5.sortingOrder = SortingOrder + c_Cold_Rack9_5;
        Cold_Rack9_6.sortingOrder = SortingOrder + c_Cold_Rack9_6;
        Cold_Rack4_3.sortingOrder = SortingOrder + c_Cold_Rack4_3;
        Cold_Rack12_6.sortingOrder = SortingOrder + c_Cold_Rack12_6;
        Cold_Rack7_3.sortingOrder = SortingOrder + c_Cold_Rack7_3;
        Cold_Rack7_4.sortingOrder = SortingOrder + c_Cold_Rack7_4;
        // Cold_Rack1 at +68 is the frontmost rack sprite of the shelf; only the +100 and +101
        // overlays and the canvas sit above it.
        Cold_Rack1.sortingOrder = SortingOrder + c_Cold_Rack1;

        #endregion

        #region HeaderAttribute_Cloth

        // Cloth renderers are assigned in an order unrelated to their names. Offsets range from
        // -23 (Cloth_Shelf_3_25) to +20. Most Cloth_Hanger sprites are at +1 or +19, with
        // Cloth_Hanger_9 at +9 and Cloth_Hanger_2_1 alone at -21.
        Cloth_Shelf_1_12.sortingOrder = SortingOrder + c_Cloth_Shelf_1_12;
        Cloth_Hanger_18.sortingOrder = SortingOrder + c_Cloth_Hanger_18;
        Cloth_Shelf_2_2.sortingOrder = SortingOrder + c_Cloth_Shelf_2_2;
        Cloth_Shelf_2_17.sortingOrder = SortingOrder + c_Cloth_Shelf_2_17;
        Cloth_Shelf_3_19.sortingOrder = SortingOrder + c_Cloth_Shelf_3_19;
        Cloth_Shelf_3_9.sortingOrder = SortingOrder + c_Cloth_Shelf_3_9;
        
        Cloth_Shelf_2_11.sortingOrder = SortingOrder + c_Cloth_Shelf_2_11;
        Cloth_Shelf_3_20.sortingOrder = SortingOrder + c_Cloth_Shelf_3_20;
        Cloth_Shelf_3_23.sortingOrder = SortingOrder + c_Cloth_Shelf_3_23;
        Cloth_Hanger_9.sortingOrder = SortingOrder + c_Cloth_Hanger_9;
        Cloth_Shelf_1_3.sortingOrder = SortingOrder + c_Cloth_Shelf_1_3;
        Cloth_Shelf_2_5.sortingOrder = SortingOrder + c_Cloth_Shelf_2_5;
        Cloth_Hanger_3.sortingOrder = SortingOrder + c_Cloth_Hanger_3;
        Cloth_Shelf_3_24.sortingOrder = SortingOrder + c_Cloth_Shelf_3_24;
        Cloth_Shelf_2_6.sortingOrder = SortingOrder + c_Cloth_Shelf_2_6;
        Cloth_Shelf_2_17_1.sortingOrder = SortingOrder + c_Cloth_Shelf_2_17_1;
        Cloth_Shelf_1_18.sortingOrder = SortingOrder + c_Cloth_Shelf_1_18;
        Cloth_Shelf_3_25.sortingOrder = SortingOrder + c_Cloth_Shelf_3_25;
        Cloth_Shelf_2_26.sortingOrder = SortingOrder + c_Cloth_Shelf_2_26;
        Cloth_Shelf_3_15.sortingOrder = SortingOrder + c_Cloth_Shelf_3_15;
        Cloth_Shelf_1_13.sortingOrder = SortingOrder + c_Cloth_Shelf_1_13;
        Cloth_Shelf_2_10.sortingOrder = SortingOrder + c_Cloth_Shelf_2_10;
        Cloth_Shelf_3_22.sortingOrder = SortingOrder + c_Cloth_Shelf_3_22;
        Cloth_Shelf_3_14.sortingOrder = SortingOrder + c_Cloth_Shelf_3_14;
        Cloth_Shelf_3_20_1.sortingOrder = SortingOrder + c_Cloth_Shelf_3_20_1;
        Cloth_Shelf_1_8_1.sortingOrder = SortingOrder + c_Cloth_Shelf_1_8_1;
        Cloth_Shelf_1_4.sortingOrder = SortingOrder + c_Cloth_Shelf_1_4;
        Cloth_Hanger_10.sortingOrder = SortingOrder + c_Cloth_Hanger_10;
        Cloth_Shelf_2_16.sortingOrder = SortingOrder + c_Cloth_Shelf_2_16;
        Cloth_Shelf_1_8.sortingOrder = SortingOrder + c_Cloth_Shelf_1_8;
        Cloth_Shelf_3_0.sortingOrder = SortingOrder + c_Cloth_Shelf_3_0;
        Cloth_Shelf_1_7.sortingOrder = SortingOrder + c_Cloth_Shelf_1_7;
        Cloth_Hanger_2.sortingOrder = SortingOrder + c_Cloth_Hanger_2;
        Cloth_Hanger_17.sortingOrder = SortingOrder + c_Cloth_Hanger_17;
        Cloth_Hanger_2_1.sortingOrder = SortingOrder + c_Cloth_Hanger_2_1;
        Cloth_Hanger_4.sortingOrder = SortingOrder + c_Cloth_Hanger_4;
        Cloth_Shelf_3_27.sortingOrder = SortingOrder + c_Cloth_Shelf_3_27;
        Cloth_Hanger_1.sortingOrder = SortingOrder + c_Cloth_Hanger_1;
        Cloth_Shelf_3_27_1.sortingOrder = SortingOrder + c_Cloth_Shelf_3_27_1;
        Cloth_Hanger_19.sortingOrder = SortingOrder + c_Cloth_Hanger_19;
        Cloth_Shelf_1_21.sortingOrder = SortingOrder + c_Cloth_Shelf_1_21;

        #endregion

        // The canvas follows the same base, so it moves in step with the sprites and lands 110
        // above it. Without a canvas this step is simply skipped.
        if (canvas != null)
        {
            canvas.sortingOrder = SortingOrder + canvasSortingOrder;
        }

        // These overlay renderers use +100 and +101, above every rack, bottle and cloth offset
        // (the highest of those is +68). They therefore stay in front of the shelf's contents.
        upper.sortingOrder = SortingOrder + c_upper;
        table_rack_1_2.sortingOrder = SortingOrder + c_table_rack_1_2;

        // icon and soldOUt at +101 draw one step over Bottom, Lock, exlamation, upper and
        // table_rack_1_2, which all tie at +100.
        icon.sortingOrder = SortingOrder + c_icon;
        soldOUt.sortingOrder = SortingOrder + c_soldOUt;
        Bottom.sortingOrder = SortingOrder + c_Bottom;
        Lock.sortingOrder = SortingOrder + c_Lock;
        exlamation.sortingOrder = SortingOrder + c_exlamation;

    }


    #region HeaderAttribute_Icons

    /// <summary>
    /// Header labels this Inspector section. The nine Milk_bottle renderers here are the only ones
    /// whose offsets change with the shelf type.
    /// </summary>
    [Header("Icons")]
    //Milk_bottle_
    public SpriteRenderer Milk_bottle1;
    public SpriteRenderer Milk_bottle2;
    public SpriteRenderer Milk_bottle3;
    public SpriteRenderer Milk_bottle4;
    public SpriteRenderer Milk_bottle5;
    public SpriteRenderer Milk_bottle6;
    public SpriteRenderer Milk_bottle7;
    public SpriteRenderer Milk_bottle8;
    public SpriteRenderer Milk_bottle9;

    /// <summary>
    /// Offsets for normal and fridge shelves, one per bottle number. Values are relative to the
    /// base, so a negative value draws behind sprites that add 0.
    /// </summary>
    const int c_Milk_bottle1 = -3;
    const int c_Milk_bottle2 = -2;
    const int c_Milk_bottle3 = -1;
    const int c_Milk_bottle4 = 0;
    const int c_Milk_bottle5 = 3;
    const int c_Milk_bottle6 = -1;
    const int c_Milk_bottle7 = -1;
    const int c_Milk_bottle8 = -2;
    const int c_Milk_bottle9 = -3;

    //BAKERY
    const int c_Milk_bottle1_bakery = -1;
    /// <summary>
    /// Offsets for any shelf type other than normal, fridge or clothes; the final else branch in
    /// Update uses them.
    /// </summary>
    const int c_Milk_bottle2_bakery = -2;
    const int c_Milk_bottle3_bakery = -3;

    const int c_Milk_bottle4_bakery = 22;
    const int c_Milk_bottle5_bakery = 23;
    const int c_Milk_bottle6_bakery = 24;

    const int c_Milk_bottle7_bakery = 26;
    const int c_Milk_bottle8_bakery = 27;
    const int c_Milk_bottle9_bakery = 28;

    //Cloth
    const int c_Milk_bottle1_Cloth = -3;
    /// <summary>
    /// Offsets for clothes shelves, used only by the clothes branch of Update.
    /// </summary>
    const int c_Milk_bottle2_Cloth = -4;
    const int c_Milk_bottle3_Cloth = -5;
    const int c_Milk_bottle4_Cloth = -6;
    const int c_Milk_bottle5_Cloth = -7;
    const int c_Milk_bottle6_Cloth = -8;
    const int c_Milk_bottle7_Cloth = -9;
    const int c_Milk_bottle8_Cloth = -10;
    const int c_Milk_bottle9_Cloth = -11;

    /// <summary>
    /// These two renderers sit outside the shelf-type switch and take +100 in every frame.
    /// </summary>
    public SpriteRenderer upper;
    public SpriteRenderer table_rack_1_2;
    const int c_upper = 100;
    const int c_table_rack_1_2 = 100;

    //icons
    public SpriteRenderer icon;
    /// <summary>
    /// icon and soldOUt (+101) rank above the other three (+100). Lowering any of these to 68 or
    /// less could place it behind Cold_Rack1.
    /// </summary>
    public SpriteRenderer soldOUt;
    public SpriteRenderer Bottom;
    public SpriteRenderer Lock;
    public SpriteRenderer exlamation;
    const int c_icon = 101;
    const int c_soldOUt = 101;
    const int c_Bottom = 100;
    const int c_Lock = 100;
    const int c_exlamation = 100;

    #endregion

    #region HeaderAttribute_Wooden

    [Header("Wooden")]
    //rack_
    public SpriteRenderer Wood_rack_1;
    public SpriteRenderer Wood_rack_2;
    public SpriteRenderer Wood_rack_3;
    public SpriteRenderer Wood_rack_3_1;
    public SpriteRenderer Wood_rack_3_2;
    public SpriteRenderer Wood_rack_3_3;
    public SpriteRenderer Wood_rack_4;
    public SpriteRenderer Wood_rack_5;
    public SpriteRenderer Wood_rack_5_1;
    public SpriteRenderer Wood_rack_5_2;
    public SpriteRenderer Wood_rack_5_3;
    public SpriteRenderer Wood_rack_6;
    public SpriteRenderer Wood_rack_9;
    public SpriteRenderer Wood_rack_7;
    public SpriteRenderer Wood_rack_7_1;
    public SpriteRenderer Wood_rack_7_2;
    public SpriteRenderer Wood_rack_7_3;
    public SpriteRenderer Wood_rack_7_4;
    public SpriteRenderer Wood_rack_7_5;
    public SpriteRenderer Wood_rack_10;
    public SpriteRenderer Wood_rack_8;
    public SpriteRenderer Wood_rack_8_1;
    public SpriteRenderer Wood_rack_8_2;
    public SpriteRenderer Wood_rack_8_3;
    public SpriteRenderer Wood_rack_8_4;
    public SpriteRenderer Wood_rack_8_5;
    public SpriteRenderer Wood_rack_11;
    public SpriteRenderer Wood_rack_11_1;
    public SpriteRenderer Wood_rack_11_2;
    public SpriteRenderer Wood_rack_11_3;
    public SpriteRenderer Wood_rack_1_4;
    public SpriteRenderer Wood_rack_11_5;
    public SpriteRenderer Wood_rack_12;
    public SpriteRenderer Wood_rack_12_1;
    public SpriteRenderer Wood_rack_12_2;
    public SpriteRenderer Wood_rack_12_3;
    public SpriteRenderer Wood_rack_12_4;
    public SpriteRenderer Wood_rack_12_5;
    public SpriteRenderer Wood_rack_13;
    public SpriteRenderer Wood_rack_13_1;
    public SpriteRenderer Wood_rack_13_2;
    public SpriteRenderer Wood_rack_13_3;
    public SpriteRenderer Wood_rack_13_4;
    public SpriteRenderer Wood_rack_18;
    public SpriteRenderer Wood_rack_13_5;
    public SpriteRenderer Wood_rack_13_6;
    public SpriteRenderer Wood_rack_13_7;
    public SpriteRenderer Wood_rack_13_8;
    public SpriteRenderer Wood_rack_13_9;
    public SpriteRenderer Wood_rack_18_1;
    public SpriteRenderer Wood_rack_14;
    public SpriteRenderer Wood_rack_14_1;
    public SpriteRenderer Wood_rack_14_2;
    public SpriteRenderer Wood_rack_14_3;
    public SpriteRenderer Wood_rack_14_4;
    public SpriteRenderer Wood_rack_14_5;
    public SpriteRenderer Wood_rack_14_6;
    public SpriteRenderer Wood_rack_14_7;
    public SpriteRenderer Wood_rack_14_8;
    public SpriteRenderer Wood_rack_14_9;
    public SpriteRenderer Wood_rack_15;
    public SpriteRenderer Wood_rack_15_1;
    public SpriteRenderer Wood_rack_15_2;
    public SpriteRenderer Wood_rack_15_3;
    public SpriteRenderer Wood_rack_15_4;
    public SpriteRenderer Wood_rack_19;
    public SpriteRenderer Wood_rack_15_5;
    public SpriteRenderer Wood_rack_15_6;
    public SpriteRenderer Wood_rack_15_7;
    public SpriteRenderer Wood_rack_15_8;
    public SpriteRenderer Wood_rack_15_9;
    public SpriteRenderer Wood_rack_19_1;
    public SpriteRenderer Wood_rack_16;
    public SpriteRenderer Wood_rack_16_1;
    public SpriteRenderer Wood_rack_16_2;
    public SpriteRenderer Wood_rack_16_3;
    public SpriteRenderer Wood_rack_16_4;
    public SpriteRenderer Wood_rack_16_5;
    public SpriteRenderer Wood_rack_16_6;
    public SpriteRenderer Wood_rack_16_7;
    public SpriteRenderer Wood_rack_16_8;
    public SpriteRenderer Wood_rack_16_9;

    /// <summary>
    /// Zero means the sprite shares the base exactly with every other zero-offset sprite on the
    /// shelf.
    /// </summary>
    const int c_Wood_rack_1 = 0;
    const int c_Wood_rack_2 = 0;
    
    const int c_Wood_rack_3 = 1;
    const int c_Wood_rack_3_1 = 3;
    const int c_Wood_rack_3_2 = 40;
    const int c_Wood_rack_3_3 = 0;

    const int c_Wood_rack_4 = 36;

    const int c_Wood_rack_5 = 8;
    const int c_Wood_rack_5_1 = 10;
    const int c_Wood_rack_5_2 = 0;
    const int c_Wood_rack_5_3 = 0;

    const int c_Wood_rack_6 = 0;
    const int c_Wood_rack_9 = 0;

    const int c_Wood_rack_7 = -7;
    const int c_Wood_rack_7_1 = -7;
    const int c_Wood_rack_7_2 = -7;
    const int c_Wood_rack_7_3 = -7;
    const int c_Wood_rack_7_4 = -6;
    const int c_Wood_rack_7_5 = -7;
    const int c_Wood_rack_10 = -7;

    /// <summary>
    /// Raising any of these to -7 or above would make that sprite tie with, or pass, the
    /// Wood_rack_7 group.
    /// </summary>
    const int c_Wood_rack_8 = -20;
    const int c_Wood_rack_8_1 = -20;
    const int c_Wood_rack_8_2 = -20;
    const int c_Wood_rack_8_3 = -20;
    const int c_Wood_rack_8_4 = -20;
    const int c_Wood_rack_8_5 = -20;

    const int c_Wood_rack_17_sh1 = 0;
    const int c_Wood_rack_17_sh2 = 0;
    const int c_Wood_rack_17_sh3 = 0;
    const int c_Wood_rack_17_sh4 = 0;
    const int c_Wood_rack_17_sh5 = 0;
    const int c_Wood_rack_17_sh5_1 = 0;
    const int c_Wood_rack_17_sh6 = 0;
    const int c_Wood_rack_17_sh6_1 = 0;
    const int c_Wood_rack_17_sh7 = 0;
    const int c_Wood_rack_17_sh8 = 0;
    const int c_Wood_rack_17_sh9 = 0;
    const int c_Wood_rack_17_sh10 = 0;

    const int c_Wood_rack_11 = 21;
    const int c_Wood_rack_11_1 = 21;
    const int c_Wood_rack_11_2 = 21;
    const int c_Wood_rack_11_3 = 21;
    const int c_Wood_rack_1_4 = 45;
    const int c_Wood_rack_11_5 = 21;

    /// <summary>
    /// Lowering c_Wood_rack_12 below 11 would put the parent behind its sub-sprites.
    /// </summary>
    const int c_Wood_rack_12 = 50;
    const int c_Wood_rack_12_1 = 11;
    const int c_Wood_rack_12_2 = 11;
    const int c_Wood_rack_12_3 = 11;
    const int c_Wood_rack_12_4 = 11;
    const int c_Wood_rack_12_5 = 11;

    const int c_Wood_rack_13 = 33;
    const int c_Wood_rack_13_1 = 45;
    const int c_Wood_rack_13_2 = 33;
    const int c_Wood_rack_13_3 = 33;
    const int c_Wood_rack_13_4 = 33;
    const int c_Wood_rack_18 = 18;
    const int c_Wood_rack_13_5 = 53;
    const int c_Wood_rack_13_6 = 33;
    const int c_Wood_rack_13_7 = 50;
    const int c_Wood_rack_13_8 = 33;
    const int c_Wood_rack_13_9 = 33;
    const int c_Wood_rack_18_1 = 21;
    /// <summary>
    /// Groups 14 and 16 both use 53 throughout, so editing one group's value is what separates the
    /// two in depth.
    /// </summary>
    const int c_Wood_rack_14 = 53;
    const int c_Wood_rack_14_1 = 53;
    const int c_Wood_rack_14_2 = 53;
    const int c_Wood_rack_14_3 = 53;
    const int c_Wood_rack_14_4 = 53;
    const int c_Wood_rack_14_5 = 53;
    const int c_Wood_rack_14_6 = 53;
    const int c_Wood_rack_14_7 = 53;
    const int c_Wood_rack_14_8 = 53;
    const int c_Wood_rack_14_9 = 53;
    /// <summary>
    /// c_Wood_rack_15_7 at 67 is the largest Wood_rack offset. Raising it past 68 would lift it
    /// over Cold_Rack1, and at 100 or more it would tie with or pass the overlays.
    /// </summary>
    const int c_Wood_rack_15 = 53;
    const int c_Wood_rack_15_1 = 50;
    const int c_Wood_rack_15_2 = 43;
    const int c_Wood_rack_15_3 = 19;
    const int c_Wood_rack_15_4 = 19;
    const int c_Wood_rack_19 = 11;
    const int c_Wood_rack_15_5 = 48;
    const int c_Wood_rack_15_6 = 39;
    const int c_Wood_rack_15_7 = 67;
    const int c_Wood_rack_15_8 = 30;
    const int c_Wood_rack_15_9 = 29;
    const int c_Wood_rack_19_1 = 11;
    const int c_Wood_rack_16 = 53;
    const int c_Wood_rack_16_1 = 53;
    const int c_Wood_rack_16_2 = 53;
    const int c_Wood_rack_16_3 = 53;
    const int c_Wood_rack_16_4 = 53;
    const int c_Wood_rack_16_5 = 53;
    const int c_Wood_rack_16_6 = 53;
    const int c_Wood_rack_16_7 = 53;
    const int c_Wood_rack_16_8 = 53;
    const int c_Wood_rack_16_9 = 53;

    #endregion

    #region HeaderAttribute_Wooden

    /// <summary>
    /// This second section also carries the Wooden header, so the Inspector shows two Wooden
    /// sections; this one lists the Bakery_rack renderers.
    /// </summary>
    [Header("Wooden")]
    public SpriteRenderer Bakery_rack_1;
    public SpriteRenderer Bakery_rack_2;
    public SpriteRenderer Bakery_rack_2_1;
    public SpriteRenderer Bakery_rack_2_3;
    public SpriteRenderer Bakery_rack_5;
    public SpriteRenderer Bakery_rack_6;
    public SpriteRenderer Bakery_rack_7;
    public SpriteRenderer Bakery_rack_8;
    public SpriteRenderer Bakery_rack_9;
    public SpriteRenderer Bakery_rack_10;
    public SpriteRenderer Bakery_rack_11;
    public SpriteRenderer Bakery_rack_12;
    public SpriteRenderer Bakery_rack_13;
    public SpriteRenderer Bakery_rack_14;
    public SpriteRenderer Bakery_rack_15;
    public SpriteRenderer Bakery_rack_16;
    public SpriteRenderer Bakery_rack_17;
    public SpriteRenderer Bakery_rack_17_1;
    public SpriteRenderer Bakery_rack_17_2;
    public SpriteRenderer Bakery_rack_18;
    public SpriteRenderer Bakery_rack_18_1;
    public SpriteRenderer Bakery_rack_18_2;
    public SpriteRenderer Bakery_rack_18_3;
    public SpriteRenderer Bakery_rack_18_4;
    public SpriteRenderer Bakery_rack_18_5;
    public SpriteRenderer Bakery_rack_18_6;
    public SpriteRenderer Bakery_rack_19;
    public SpriteRenderer Bakery_rack_19_1;
    public SpriteRenderer Bakery_rack_19_2;
    public SpriteRenderer Bakery_rack_19_3;
    public SpriteRenderer Bakery_rack_19_4;
    public SpriteRenderer Bakery_rack_19_5;

    public SpriteRenderer Bakery_rack_20;
    public SpriteRenderer Bakery_rack_20_1;
    public SpriteRenderer Bakery_rack_20_2;
    public SpriteRenderer Bakery_rack_21;
    public SpriteRenderer Bakery_rack_20_3;
    public SpriteRenderer Bakery_rack_20_4;
    public SpriteRenderer Bakery_rack_20_5;
    public SpriteRenderer Bakery_rack_21_1;
    public SpriteRenderer Bakery_rack_22;
    public SpriteRenderer Bakery_rack_22_1;
    public SpriteRenderer Bakery_rack_22_2;

    /// <summary>
    /// These offsets are named c_Bakery_rack_1_ followed by the matching field's suffix, as Update
    /// pairs them.
    /// </summary>
    const int c_Bakery_rack_1_1 = -9;
    const int c_Bakery_rack_1_2 = 21;
    const int c_Bakery_rack_1_2_1 = 25;
    const int c_Bakery_rack_1_2_3 = 29;
    const int c_Bakery_rack_1_4 = 0;
    const int c_Bakery_rack_1_5 = 19;
    const int c_Bakery_rack_1_6 = 19;
    const int c_Bakery_rack_1_7 = 19;
    const int c_Bakery_rack_1_8 = 19;
    const int c_Bakery_rack_1_9 = 19;

    const int c_Bakery_rack_1_10 = 19;
    const int c_Bakery_rack_1_11 = 19;
    const int c_Bakery_rack_1_12 = 19;
    const int c_Bakery_rack_1_13 = 19;
    const int c_Bakery_rack_1_14 = 19;
    const int c_Bakery_rack_1_15 = 19;
    const int c_Bakery_rack_1_16 = 19;

    /// <summary>
    /// Apart from Bakery_rack_1, the Bakery_rack_17 group is the only bakery group below the base.
    /// </summary>
    const int c_Bakery_rack_1_17 = -7;
    const int c_Bakery_rack_1_17_1 = -7;
    const int c_Bakery_rack_1_17_2 = -7;

    const int c_Bakery_rack_1_18 = 36;
    const int c_Bakery_rack_1_18_1 = 48;
    const int c_Bakery_rack_1_18_2 = 43;
    const int c_Bakery_rack_1_18_3 = 43;
    const int c_Bakery_rack_1_18_4 = 43;
    const int c_Bakery_rack_1_18_5 = 43;
    const int c_Bakery_rack_1_18_6 = 43;

    const int c_Bakery_rack_1_19 = 43;
    const int c_Bakery_rack_1_19_1 = 46;
    const int c_Bakery_rack_1_19_2 = 46;
    const int c_Bakery_rack_1_19_3 = 46;
    const int c_Bakery_rack_1_19_4 = 46;
    const int c_Bakery_rack_1_19_5 = 46;

    /// <summary>
    /// +50 is the highest bakery offset. The bakery-branch Milk_bottle offsets (up to 28) stay
    /// below groups 18 to 21, whose lowest value is 36.
    /// </summary>
    const int c_Bakery_rack_1_20 = 50;
    const int c_Bakery_rack_1_20_1 = 50;
    const int c_Bakery_rack_1_20_2 = 50;

    const int c_Bakery_rack_1_21 = 48;
    const int c_Bakery_rack_1_20_3 = 49;
    const int c_Bakery_rack_1_20_4 = 49;
    const int c_Bakery_rack_1_20_5 = 40;
    const int c_Bakery_rack_1_21_1 = 47;

    /// <summary>
    /// Group 22 sits exactly on the base, behind bakery-branch bottles 4 to 9 (22 to 28).
    /// </summary>
    const int c_Bakery_rack_1_22 = 0;
    const int c_Bakery_rack_1_22_1 = 0;
    const int c_Bakery_rack_1_22_2 = 0;
    #endregion

    #region HeaderAttribute_Cold

    //HeaderAttribute_Cold

    //Cold_
    [Header("Cold")]
    public SpriteRenderer Cold_Rack4;
    /// <summary>
    /// Cold_Rack fields are declared in the same order in which Update assigns them.
    /// </summary>
    public SpriteRenderer Cold_Rack3;
    public SpriteRenderer Cold_Rack4_1;
    public SpriteRenderer Cold_Rack5;
    public SpriteRenderer Cold_Rack5_1;
    public SpriteRenderer Cold_Rack2;
    public SpriteRenderer Cold_Rack6;
    public SpriteRenderer Cold_Rack7;
    public SpriteRenderer Cold_Rack7_1;
    public SpriteRenderer Cold_Rack7_2;
    public SpriteRenderer Cold_Rack8;
    public SpriteRenderer Cold_Rack9;
    public SpriteRenderer Cold_Rack9_1;
    public SpriteRenderer Cold_Rack9_2;
    public SpriteRenderer Cold_Rack9_3;
    public SpriteRenderer Cold_Rack10;
    public SpriteRenderer Cold_Rack11;
    public SpriteRenderer Cold_Rack11_1;
    public SpriteRenderer Cold_Rack11_2;
    public SpriteRenderer Cold_Rack12;
    public SpriteRenderer Cold_Rack12_1;
    public SpriteRenderer Cold_Rack12_2;
    public SpriteRenderer Cold_Rack12_3;
    public SpriteRenderer Cold_Rack12_4;
    public SpriteRenderer Cold_Rack12_5;
    public SpriteRenderer Cold_Rack11_3;
    public SpriteRenderer Cold_Rack11_4;
    public SpriteRenderer Cold_Rack11_5;
    public SpriteRenderer Cold_Rack10_1;
    public SpriteRenderer Cold_Rack13_1;
    public SpriteRenderer Cold_Rack13;
    public SpriteRenderer Cold_Rack5_2;
    public SpriteRenderer Cold_Rack11_6;
    public SpriteRenderer Cold_Rack13_3;
    public SpriteRenderer Cold_Rack9_5;
    public SpriteRenderer Cold_Rack9_6;
    public SpriteRenderer Cold_Rack4_3;
    public SpriteRenderer Cold_Rack12_6;
    public SpriteRenderer Cold_Rack7_3;
    public SpriteRenderer Cold_Rack7_4;
    public SpriteRenderer Cold_Rack1;

    /// <summary>
    /// Group 4 spans +31, +48 and +66 (Cold_Rack4_3), so its sprites land in widely separated
    /// layers.
    /// </summary>
    const int c_Cold_Rack4 = 31;
    const int c_Cold_Rack3 = 46;
    const int c_Cold_Rack4_1 = 48;
    const int c_Cold_Rack5 = 11;
    const int c_Cold_Rack5_1 = 5;
    const int c_Cold_Rack2 = -1;
    const int c_Cold_Rack6 = 0;

    /// <summary>
    /// Cold_Rack7_4, defined further down at -23, is the rearmost cold sprite, seven steps behind
    /// the rest of group 7 at -16.
    /// </summary>
    const int c_Cold_Rack7 = -16;
    const int c_Cold_Rack7_1 = -16;
    const int c_Cold_Rack7_2 = -16;
    const int c_Cold_Rack8 = -12;

    const int c_Cold_Rack9 = -12;
    const int c_Cold_Rack9_1 = -12;
    const int c_Cold_Rack9_2 = -12;
    const int c_Cold_Rack9_3 = -12;
    const int c_Cold_Rack10 = 33;

    const int c_Cold_Rack11 = -3;
    const int c_Cold_Rack11_1 = 32;
    const int c_Cold_Rack11_2 = 33;

    /// <summary>
    /// Cold_Rack12 and 12_1 (+49, +50) sit in front of sub-sprites 12_2 to 12_5, which range from
    /// +4 down to -9. Cold_Rack12_6 adds +47.
    /// </summary>
    const int c_Cold_Rack12 = 49;
    const int c_Cold_Rack12_1 = 50;
    const int c_Cold_Rack12_2 = 4;
    const int c_Cold_Rack12_3 = -3;
    const int c_Cold_Rack12_4 = -9;
    const int c_Cold_Rack12_5 = 0;

    const int c_Cold_Rack11_3 = -6;
    const int c_Cold_Rack11_4 = -6;
    const int c_Cold_Rack11_5 = 0;
    const int c_Cold_Rack10_1 = 28;
    const int c_Cold_Rack13_1 = 28;
    const int c_Cold_Rack13 = 32;
    const int c_Cold_Rack5_2 = 0;
    const int c_Cold_Rack11_6 = 0;
    const int c_Cold_Rack13_3 = 10;
    const int c_Cold_Rack9_5 = -17;
    const int c_Cold_Rack9_6 = -17;
    /// <summary>
    /// c_Cold_Rack4_3 (66) and c_Cold_Rack1 (68) are the two largest cold offsets. Keeping them
    /// below 100 leaves them under the overlays.
    /// </summary>
    const int c_Cold_Rack4_3 = 66;
    const int c_Cold_Rack12_6 = 47;
    const int c_Cold_Rack7_3 = -16;
    const int c_Cold_Rack7_4 = -23;
    const int c_Cold_Rack1 = 68;

    #endregion

    #region HeaderAttribute_Cloth

    //HeaderAttribute_Cloth

    //Cloth_
    [Header("Cloth")]
    public SpriteRenderer Cloth_Shelf_1_12;
    /// <summary>
    /// Cloth renderers for the Cloth section of the Inspector, each paired in Update with the c_
    /// constant of the same suffix.
    /// </summary>
    public SpriteRenderer Cloth_Hanger_18;
    public SpriteRenderer Cloth_Shelf_2_2;
    public SpriteRenderer Cloth_Shelf_2_17;
    public SpriteRenderer Cloth_Shelf_3_19;
    public SpriteRenderer Cloth_Shelf_3_9;
    public SpriteRenderer Cloth_Shelf_3_20;
    public SpriteRenderer Cloth_Shelf_2_11;
    public SpriteRenderer Cloth_Shelf_3_23;
    public SpriteRenderer Cloth_Hanger_9;
    public SpriteRenderer Cloth_Shelf_1_3;
    public SpriteRenderer Cloth_Shelf_2_5;
    public SpriteRenderer Cloth_Hanger_3;
    public SpriteRenderer Cloth_Shelf_3_24;
    public SpriteRenderer Cloth_Shelf_2_6;
    public SpriteRenderer Cloth_Shelf_2_17_1;
    public SpriteRenderer Cloth_Shelf_1_18;
    public SpriteRenderer Cloth_Shelf_3_25;
    public SpriteRenderer Cloth_Shelf_2_26;
    public SpriteRenderer Cloth_Shelf_3_15;
    public SpriteRenderer Cloth_Shelf_1_13;
    public SpriteRenderer Cloth_Shelf_2_10;
    public SpriteRenderer Cloth_Shelf_3_22;
    public SpriteRenderer Cloth_Shelf_3_14;
    public SpriteRenderer Cloth_Shelf_3_20_1;
    public SpriteRenderer Cloth_Shelf_1_8_1;
    public SpriteRenderer Cloth_Shelf_1_4;
    public SpriteRenderer Cloth_Hanger_10;
    public SpriteRenderer Cloth_Shelf_2_16;
    public SpriteRenderer Cloth_Shelf_1_8;
    public SpriteRenderer Cloth_Shelf_3_0;
    public SpriteRenderer Cloth_Shelf_1_7;
    public SpriteRenderer Cloth_Hanger_2;
    public SpriteRenderer Cloth_Hanger_17;
    public SpriteRenderer Cloth_Hanger_2_1;
    public SpriteRenderer Cloth_Hanger_4;
    public SpriteRenderer Cloth_Shelf_3_27;
    public SpriteRenderer Cloth_Hanger_1;
    public SpriteRenderer Cloth_Shelf_3_27_1;
    public SpriteRenderer Cloth_Hanger_19;
    public SpriteRenderer Cloth_Shelf_1_21;

    /// <summary>
    /// Cloth_Shelf_3_20 (-20) and Cloth_Shelf_3_20_1 (+3) differ by 23, so the _1 sprite draws in
    /// front of its namesake. Cloth_Shelf_2_17 and 2_17_1 both add 0 and tie.
    /// </summary>
    const int c_Cloth_Shelf_1_12 = -20;
    const int c_Cloth_Hanger_18 = 19;
    const int c_Cloth_Shelf_2_2 = 20;
    const int c_Cloth_Shelf_2_17 = 0;
    const int c_Cloth_Shelf_3_19 = -1;
    const int c_Cloth_Shelf_3_9 = 20;
    const int c_Cloth_Shelf_3_20 = -20;
    const int c_Cloth_Shelf_2_11 = 0;
    const int c_Cloth_Shelf_3_23 = -3;
    const int c_Cloth_Hanger_9 = 9;
    const int c_Cloth_Shelf_1_3 = 18;
    const int c_Cloth_Shelf_2_5 = 0;
    const int c_Cloth_Hanger_3 = 1;
    const int c_Cloth_Shelf_3_24 = 10;
    const int c_Cloth_Shelf_2_6 = 0;
    const int c_Cloth_Shelf_2_17_1 = 0;
    const int c_Cloth_Shelf_1_18 = -10;
    const int c_Cloth_Shelf_3_25 = -23;
    const int c_Cloth_Shelf_2_26 = -20;
    const int c_Cloth_Shelf_3_15 = -10;
    const int c_Cloth_Shelf_1_13 = 0;
    const int c_Cloth_Shelf_2_10 = 10;
    const int c_Cloth_Shelf_3_22 = 10;
    const int c_Cloth_Shelf_3_14 = -22;
    const int c_Cloth_Shelf_3_20_1 = 3;
    const int c_Cloth_Shelf_1_8_1 = 0;
    const int c_Cloth_Shelf_1_4 = 20;
    const int c_Cloth_Hanger_10 = 19;
    const int c_Cloth_Shelf_2_16 = -19;
    const int c_Cloth_Shelf_1_8 = 18;
    const int c_Cloth_Shelf_3_0 = -20;
    const int c_Cloth_Shelf_1_7 = 0;
    const int c_Cloth_Hanger_2 = 1;
    const int c_Cloth_Hanger_17 = 19;
    const int c_Cloth_Hanger_2_1 = -21;
    const int c_Cloth_Hanger_4 = 1;
    const int c_Cloth_Shelf_3_27 = -1;
    const int c_Cloth_Hanger_1 = 1;
    const int c_Cloth_Shelf_3_27_1 = -1;
    const int c_Cloth_Hanger_19 = 19;
    const int c_Cloth_Shelf_1_21 = -19;

    #endregion
}

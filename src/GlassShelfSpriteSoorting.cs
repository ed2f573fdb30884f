/*
 * Every frame this component turns the shelf's world height into a base sorting order, then sets
 * each part's renderer to that base plus a fixed per-part offset. The result is that shelves lower
 * on screen draw in front of higher ones, while the parts of one shelf keep their own stacking.
 * The nine bottle renderers get one of several offset sets, chosen by the shelf type of the
 * current product and by the upgrade level. Rack parts, the optional canvas and the overlay
 * sprites always use the same offsets. The offsets run from -2 to 101, so all parts of one shelf
 * fall in a band about 100 orders wide above its base.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This attribute makes Update run in the editor as well as in play mode, whenever the scene
/// changes. Sorting is therefore applied while editing, and every renderer reference that Update
/// writes to must be assigned even outside play mode.
/// </summary>
[ExecuteInEditMode]
public class GlassShelfSpriteSoorting : MonoBehaviour
{
    /// <summary>
    /// Unlike every other reference here, the canvas may be left empty: it is the only one checked
    /// for null before use.
    /// </summary>
    public Canvas canvas;
    /// <summary>
    /// Update overwrites this every frame, so a value typed into the inspector does not last.
    /// </summary>
    public int SortingOrder = 0;
    /// <summary>
    /// At 80 the canvas sits above every bottle and rack offset, whose highest is 36, and below the
    /// overlay sprites at 100 and 101.
    /// </summary>
    const int canvasSortingOrder = 80;
    /// <summary>
    /// Only its Shelf data is read: the current item id picks the shelf type, and the upgrade id
    /// picks the bottle layout.
    /// </summary>
    public ShelfView shelf;
    public SpriteRenderer upper;
    public SpriteRenderer table_rack_1_2;
    public SpriteRenderer icon;
    public SpriteRenderer soldOUt;
    public SpriteRenderer Bottom;
    public SpriteRenderer Lock;
    public SpriteRenderer exlamation;

    /// <summary>
    /// Overlay offsets of 100 and 101 put these sprites above every other part of the same shelf.
    /// The icon and sold-out sprites sit one order above the rest.
    /// </summary>
    const int c_upper = 100;
    const int c_table_rack_1_2 = 100;
    const int c_icon = 101;
    const int c_soldOUt = 101;
    const int c_Bottom = 100;
    const int c_Lock = 100;
    const int c_exlamation = 100;

    /// <summary>
    /// These nine slots are the only renderers whose offsets change with shelf type and upgrade.
    /// When no branch in Update matches, they keep whatever order they last had.
    /// </summary>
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
    /// The offsets fall from 16 to 7 and skip 13, so each slot draws over the slot numbered after
    /// it.
    /// </summary>
    const int c_Milk_bottle1_normal = 16;
    const int c_Milk_bottle2_normal = 15;
    const int c_Milk_bottle3_normal = 14;
    const int c_Milk_bottle4_normal = 12;
    const int c_Milk_bottle5_normal = 11;
    const int c_Milk_bottle6_normal = 10;
    const int c_Milk_bottle7_normal = 9;
    const int c_Milk_bottle8_normal = 8;
    const int c_Milk_bottle9_normal = 7;

    /// <summary>
    /// This upgrade-0 fridge set has exactly the same values as the normal set.
    /// </summary>
    const int c_Milk_bottle1_Cold_0 = 16;
    const int c_Milk_bottle2_Cold_0 = 15;
    const int c_Milk_bottle3_Cold_0 = 14;
    const int c_Milk_bottle4_Cold_0 = 12;
    const int c_Milk_bottle5_Cold_0 = 11;
    const int c_Milk_bottle6_Cold_0 = 10;
    const int c_Milk_bottle7_Cold_0 = 9;
    const int c_Milk_bottle8_Cold_0 = 8;
    const int c_Milk_bottle9_Cold_0 = 7;

    /// <summary>
    /// At upgrade 1, slots 4 to 6 move up to 25. That puts them above rack_refridgerator_2 at 24
    /// and level with rack_refridgerator_3, while the other slots keep their normal values.
    /// </summary>
    const int c_Milk_bottle1_Cold_1 = 16;
    const int c_Milk_bottle2_Cold_1 = 15;
    const int c_Milk_bottle3_Cold_1 = 14;
    const int c_Milk_bottle4_Cold_1 = 25;
    const int c_Milk_bottle5_Cold_1 = 25;
    const int c_Milk_bottle6_Cold_1 = 25;
    const int c_Milk_bottle7_Cold_1 = 9;
    const int c_Milk_bottle8_Cold_1 = 8;
    const int c_Milk_bottle9_Cold_1 = 7;

    /// <summary>
    /// At upgrade 2, slots 6 to 8 share 25 and slot 9 goes to 26, level with
    /// rack_refridgerator_2_1. Slot 4 drops to 21 and slot 5 to 10.
    /// </summary>
    const int c_Milk_bottle1_Cold_2 = 16;
    const int c_Milk_bottle2_Cold_2 = 15;
    const int c_Milk_bottle3_Cold_2 = 14;
    const int c_Milk_bottle4_Cold_2 = 21;
    const int c_Milk_bottle5_Cold_2 = 10;
    const int c_Milk_bottle6_Cold_2 = 25;
    const int c_Milk_bottle7_Cold_2 = 25;
    const int c_Milk_bottle8_Cold_2 = 25;
    const int c_Milk_bottle9_Cold_2 = 26;

    /// <summary>
    /// In this bakery set, slot 2 (16) draws below slot 3 (17), which reverses the usual descending
    /// order. Slots 4 and 6 share 10.
    /// </summary>
    const int c_Milk_bottle1_Bakery_0 = 22;
    const int c_Milk_bottle2_Bakery_0 = 16;
    const int c_Milk_bottle3_Bakery_0 = 17;
    const int c_Milk_bottle4_Bakery_0 = 10;
    const int c_Milk_bottle5_Bakery_0 = 11;
    const int c_Milk_bottle6_Bakery_0 = 10;
    const int c_Milk_bottle7_Bakery_0 = 9;
    const int c_Milk_bottle8_Bakery_0 = 8;
    const int c_Milk_bottle9_Bakery_0 = 7;

    /// <summary>
    /// At bakery upgrade 1, slots 4 to 6 rise to 28, 27 and 26. They now draw above rack_bakery_2
    /// at 25 and below rack_bakery_2_1 at 30, and slots 2 and 3 swap back to descending order.
    /// </summary>
    const int c_Milk_bottle1_Bakery_1 = 22;
    const int c_Milk_bottle2_Bakery_1 = 17;
    const int c_Milk_bottle3_Bakery_1 = 16;
    const int c_Milk_bottle4_Bakery_1 = 28;
    const int c_Milk_bottle5_Bakery_1 = 27;
    const int c_Milk_bottle6_Bakery_1 = 26;
    const int c_Milk_bottle7_Bakery_1 = 9;
    const int c_Milk_bottle8_Bakery_1 = 8;
    const int c_Milk_bottle9_Bakery_1 = 7;

    /// <summary>
    /// Upgrade 2 also lifts slots 7 to 9 to 34, 33 and 32. That places them above rack_bakery_2_1
    /// at 30 and just below rack_bakery_3 at 36.
    /// </summary>
    const int c_Milk_bottle1_Bakery_2 = 22;
    const int c_Milk_bottle2_Bakery_2 = 17;
    const int c_Milk_bottle3_Bakery_2 = 16;
    const int c_Milk_bottle4_Bakery_2 = 28;
    const int c_Milk_bottle5_Bakery_2 = 27;
    const int c_Milk_bottle6_Bakery_2 = 26;
    const int c_Milk_bottle7_Bakery_2 = 34;
    const int c_Milk_bottle8_Bakery_2 = 33;
    const int c_Milk_bottle9_Bakery_2 = 32;

    /// <summary>
    /// The clothes set falls evenly from 22 to 14, and Update applies it at every upgrade level.
    /// </summary>
    const int c_Milk_bottle1_Cloth = 22;
    const int c_Milk_bottle2_Cloth = 21;
    const int c_Milk_bottle3_Cloth = 20;
    const int c_Milk_bottle4_Cloth = 19;
    const int c_Milk_bottle5_Cloth = 18;
    const int c_Milk_bottle6_Cloth = 17;
    const int c_Milk_bottle7_Cloth = 16;
    const int c_Milk_bottle8_Cloth = 15;
    const int c_Milk_bottle9_Cloth = 14;

    /// <summary>
    /// Update sets every rack renderer in every frame, whatever the shelf type. Each of these must
    /// therefore be assigned even when its rack is not the one in use.
    /// </summary>
    public SpriteRenderer rack_vegitable_1;
    public SpriteRenderer rack_vegitable_2;
    public SpriteRenderer rack_vegitable_2_1;
    public SpriteRenderer rack_vegitable_2_2;
    public SpriteRenderer rack_vegitable_2_3;
    public SpriteRenderer rack_vegitable_2_4;
    public SpriteRenderer rack_vegitable_3;
    public SpriteRenderer rack_vegitable_4;
    public SpriteRenderer rack_vegitable_5;
    public SpriteRenderer rack_vegitable_5_1;
    public SpriteRenderer rack_vegitable_5_2;
    public SpriteRenderer rack_vegitable_5_3;
    public SpriteRenderer rack_vegitable_5_4;
    public SpriteRenderer rack_vegitable_6;
    public SpriteRenderer rack_vegitable_7;

    /// <summary>
    /// Parts 2_3 (15) and 2_4 (16) are in reverse order, so 2_4 draws over 2_3. Racks 4, 5, 5_1 to
    /// 5_4 and 6 all sit at offset 0, on the base order itself.
    /// </summary>
    const int c_rack_vegitable_1 = 20;
    const int c_rack_vegitable_2 = 19;
    const int c_rack_vegitable_2_1 = 18;
    const int c_rack_vegitable_2_2 = 17;
    const int c_rack_vegitable_2_3 = 15;
    const int c_rack_vegitable_2_4 = 16;
    const int c_rack_vegitable_3 = 17;
    const int c_rack_vegitable_4 = 0;
    const int c_rack_vegitable_5 = 0;
    const int c_rack_vegitable_5_1 = 0;
    const int c_rack_vegitable_5_2 = 0;
    const int c_rack_vegitable_5_3 = 0;
    const int c_rack_vegitable_5_4 = 0;
    const int c_rack_vegitable_6 = 0;
    const int c_rack_vegitable_7 = 21;

    public SpriteRenderer rack_refridgerator_1;
    public SpriteRenderer rack_refridgerator_2;
    public SpriteRenderer rack_refridgerator_2_1;
    public SpriteRenderer rack_refridgerator_3;
    public SpriteRenderer rack_refridgerator_4;
    /// <summary>
    /// These constants are not listed in the same order as the fields above. Part 2_1 at 26 draws
    /// over part 3 at 25, which draws over part 2 at 24.
    /// </summary>
    const int c_rack_refridgerator_1 = 0;
    const int c_rack_refridgerator_2 = 24;
    const int c_rack_refridgerator_3 = 25;
    const int c_rack_refridgerator_2_1 = 26;
    const int c_rack_refridgerator_4 = 2;

    public SpriteRenderer rack_bakery_1;
    public SpriteRenderer rack_bakery_2;
    public SpriteRenderer rack_bakery_2_1;
    public SpriteRenderer rack_bakery_3;
    public SpriteRenderer rack_bakery_0;
    public SpriteRenderer rack_bakery_0_1;
    public SpriteRenderer rack_bakery_0_2;

    /// <summary>
    /// The three rack_bakery_0 parts share offset 9. Bakery bottles with offset 9 tie with them,
    /// and bottles above 9 draw over them.
    /// </summary>
    const int c_rack_bakery_1 = 1;
    const int c_rack_bakery_2 = 25;
    const int c_rack_bakery_3 = 36;
    const int c_rack_bakery_2_1 = 30;
    const int c_rack_bakery_0 = 9;
    const int c_rack_bakery_0_1 = 9;
    const int c_rack_bakery_0_2 = 9;

    /// <summary>
    /// These fields are declared in the same non-sequential order as their offset constants below.
    /// </summary>
    public SpriteRenderer rack_cloth_1_1;
    public SpriteRenderer rack_cloth_1_3;
    public SpriteRenderer rack_cloth_1_5;
    public SpriteRenderer rack_cloth_1_6;
    public SpriteRenderer rack_cloth_1_4;
    public SpriteRenderer rack_cloth_1_2;

    public SpriteRenderer rack_cloth_hanger;
    public SpriteRenderer rack_cloth_hanger_1;
    public SpriteRenderer rack_cloth_hanger_2;
    public SpriteRenderer rack_cloth_hanger_3;

    public SpriteRenderer rack_cloth_2_1;
    public SpriteRenderer rack_cloth_2_2;
    public SpriteRenderer rack_cloth_2_3;
    public SpriteRenderer rack_cloth_2_6;
    public SpriteRenderer rack_cloth_2_5;
    public SpriteRenderer rack_cloth_2_4;

    public SpriteRenderer rack_cloth_hanger_5;
    public SpriteRenderer rack_cloth_hanger_6;

    public SpriteRenderer rack_cloth_3_1;
    public SpriteRenderer rack_cloth_3_6;
    public SpriteRenderer rack_cloth_3_3;
    public SpriteRenderer rack_cloth_3_4;
    public SpriteRenderer rack_cloth_3_5;
    public SpriteRenderer rack_cloth_3_2;

    public SpriteRenderer rack_cloth_hanger_7;
    public SpriteRenderer rack_cloth_hanger_8;
    public SpriteRenderer rack_cloth_hanger_9;

    /// <summary>
    /// The negative offsets put parts 1_3, 2_2 and 3_6 behind the base order, and so behind every
    /// part at offset 0.
    /// </summary>
    const int c_rack_cloth_1_1 = 0;
    const int c_rack_cloth_1_3 = -1;
    const int c_rack_cloth_1_5 = 24;
    const int c_rack_cloth_1_6 = 0;
    const int c_rack_cloth_1_4 = 25;
    const int c_rack_cloth_1_2 = 0;

    /// <summary>
    /// All cloth hangers share 23. They draw above the clothes bottle slots, whose offsets top out
    /// at 22, and below the rack parts at 24 and above.
    /// </summary>
    const int c_rack_cloth_hanger = 23;
    const int c_rack_cloth_hanger_1 = 23;
    const int c_rack_cloth_hanger_2 = 23;
    const int c_rack_cloth_hanger_3 = 23;

    const int c_rack_cloth_2_1 = 0;
    const int c_rack_cloth_2_2 = -1;
    const int c_rack_cloth_2_3 = 24;
    const int c_rack_cloth_2_6 = 0;
    const int c_rack_cloth_2_5 = 25;
    const int c_rack_cloth_2_4 = 0;

    const int c_rack_cloth_hanger_5 = 23;
    const int c_rack_cloth_hanger_6 = 23;

    const int c_rack_cloth_3_1 = 0;
    const int c_rack_cloth_3_6 = -2;
    const int c_rack_cloth_3_3 = 24;
    const int c_rack_cloth_3_4 = 2;
    const int c_rack_cloth_3_5 = 27;
    const int c_rack_cloth_3_2 = 0;

    const int c_rack_cloth_hanger_7 = 23;
    const int c_rack_cloth_hanger_8 = 23;
    const int c_rack_cloth_hanger_9 = 23;

    /// <summary>
    /// Steps run in a fixed order: compute the base, set the bottles only when shelf data exists,
    /// then the racks, then the canvas, then the overlays. The Milk_bottle, rack and overlay
    /// renderers are set without a null check. The base is recomputed from scratch each frame, so
    /// moving the shelf takes effect on the next frame.
    /// </summary>
    void Update()
    {
        // Negating y means a higher position gives a lower order, so a shelf further down the
        // screen draws on top. For example, y = 2.5 gives -2500 and y = -0.75 gives 750. Since one
        // shelf's offsets span -2 to 101, two shelves whose y differ by less than about 0.1 can
        // have their parts interleave.
        SortingOrder = Mathf.RoundToInt(transform.position.y * -1000);
        // With no shelf data, the whole bottle block is skipped, and the bottles keep the orders
        // from the last frame that had data. If the shelf has moved since then, those orders are
        // stale for its new height.
        if (shelf.Shelf != null)
        {
            // The shelf type comes from the product id held on the shelf, cast to PRODUCT_IDS,
            // rather than from anything stored on this component.
            int shelfType = ShelvesInfo.getShelfTypeForProductID((PRODUCT_IDS)shelf.Shelf.CurrentItemId);
            int upgradeId = shelf.Shelf.CurrentUpgradeId;

            // A shelf type that matches none of the four branches leaves the bottle orders
            // unchanged.
            if (shelfType == ShelvesInfo.SHELF_TYPE_NORMAL)
            {
                // Example for a normal shelf at y = 1: the base is -1000, so slot 1 gets -984 and
                // slot 9 gets -993.
                Milk_bottle1.sortingOrder = SortingOrder + c_Milk_bottle1_normal;
                Milk_bottle2.sortingOrder = SortingOrder + c_Milk_bottle2_normal;
                Milk_bottle3.sortingOrder = SortingOrder + c_Milk_bottle3_normal;
                Milk_bottle4.sortingOrder = SortingOrder + c_Milk_bottle4_normal;
                Milk_bottle5.sortingOrder = SortingOrder + c_Milk_bottle5_normal;
                Milk_bottle6.sortingOrder = SortingOrder + c_Milk_bottle6_normal;
                Milk_bottle7.sortingOrder = SortingOrder + c_Milk_bottle7_normal;
                Milk_bottle8.sortingOrder = SortingOrder + c_Milk_bottle8_normal;
                Milk_bottle9.sortingOrder = SortingOrder + c_Milk_bottle9_normal;
            }
            else if (shelfType == ShelvesInfo.SHELF_TYPE_CLOTHES)
            {
                Milk_bottle1.sortingOrder = SortingOrder + c_Milk_bottle1_Cloth;
                Milk_bottle2.sortingOrder = SortingOrder + c_Milk_bottle2_Cloth;
                Milk_bottle3.sortingOrder = SortingOrder + c_Milk_bottle3_Cloth;
                Milk_bottle4.sortingOrder = SortingOrder + c_Milk_bottle4_Cloth;
                Milk_bottle5.sortingOrder = SortingOrder + c_Milk_bottle5_Cloth;
                Milk_bottle6.sortingOrder = SortingOrder + c_Milk_bottle6_Cloth;
                Milk_bottle7.sortingOrder = SortingOrder + c_Milk_bottle7_Cloth;
                Milk_bottle8.sortingOrder = SortingOrder + c_Milk_bottle8_Cloth;
                Milk_bottle9.sortingOrder = SortingOrder + c_Milk_bottle9_Cloth;
            }
            else if (shelfType == ShelvesInfo.SHELF_TYPE_FRIDGE)
            {
                // Only 0 and 1 are matched exactly. Any other upgrade id, including negative
                // values or anything above 2, falls through to the Cold_2 set.
                if (upgradeId == 0)
                {
                    Milk_bottle1.sortingOrder = SortingOrder + c_Milk_bottle1_Cold_0;
                    Milk_bottle2.sortingOrder = SortingOrder + c_Milk_bottle2_Cold_0;
                    Milk_bottle3.sortingOrder = SortingOrder + c_Milk_bottle3_Cold_0;
                    Milk_bottle4.sortingOrder = SortingOrder + c_Milk_bottle4_Cold_0;
                    Milk_bottle5.sortingOrder = SortingOrder + c_Milk_bottle5_Cold_0;
                    Milk_bottle6.sortingOrder = SortingOrder + c_Milk_bottle6_Cold_0;
                    Milk_bottle7.sortingOrder = SortingOrder + c_Milk_bottle7_Cold_0;
                    Milk_bottle8.sortingOrder = SortingOrder + c_Milk_bottle8_Cold_0;
                    Milk_bottle9.sortingOrder = SortingOrder + c_Milk_bottle9_Cold_0;
                }
                else if (upgradeId == 1)
                {
                    Milk_bottle1.sortingOrder = SortingOrder + c_Milk_bottle1_Cold_1;
                    Milk_bottle2.sortingOrder = SortingOrder + c_Milk_bottle2_Cold_1;
                    Milk_bottle3.sortingOrder = SortingOrder + c_Milk_bottle3_Cold_1;
                    Milk_bottle4.sortingOrder = SortingOrder + c_Milk_bottle4_Cold_1;
                    Milk_bottle5.sortingOrder = SortingOrder + c_Milk_bottle5_Cold_1;
                    Milk_bottle6.sortingOrder = SortingOrder + c_Milk_bottle6_Cold_1;
                    Milk_bottle7.sortingOrder = SortingOrder + c_Milk_bottle7_Cold_1;
                    Milk_bottle8.sortingOrder = SortingOrder + c_Milk_bottle8_Cold_1;
                    Milk_bottle9.sortingOrder = SortingOrder + c_Milk_bottle9_Cold_1;
                }
                else
                {
                    Milk_bottle1.sortingOrder = SortingOrder + c_Milk_bottle1_Cold_2;
                    Milk_bottle2.sortingOrder = SortingOrder + c_Milk_bottle2_Cold_2;
                    Milk_bottle3.sortingOrder = SortingOrder + c_Milk_bottle3_Cold_2;
                    Milk_bottle4.sortingOrder = SortingOrder + c_Milk_bottle4_Cold_2;
                    Milk_bottle5.sortingOrder = SortingOrder + c_Milk_bottle5_Cold_2;
                    Milk_bottle6.sortingOrder = SortingOrder + c_Milk_bottle6_Cold_2;
                    Milk_bottle7.sortingOrder = SortingOrder + c_Milk_bottle7_Cold_2;
                    Milk_bottle8.sortingOrder = SortingOrder + c_Milk_bottle8_Cold_2;
                    Milk_bottle9.sortingOrder = SortingOrder + c_Milk_bottle9_Cold_2;
                }
            }
            else if (shelfType == ShelvesInfo.SHELF_TYPE_BAKERY)
            {

                // Bakery shelves follow the same rule: upgrade 0 and 1 have their own sets, and
                // every other value uses the Bakery_2 set.
                if (upgradeId == 0)
                {
                    Milk_bottle1.sortingOrder = SortingOrder + c_Milk_bottle1_Bakery_0;
                    Milk_bottle2.sortingOrder = SortingOrder + c_Milk_bottle2_Bakery_0;
                    Milk_bottle3.sortingOrder = SortingOrder + c_Milk_bottle3_Bakery_0;
                    Milk_bottle4.sortingOrder = SortingOrder + c_Milk_bottle4_Bakery_0;
                    Milk_bottle5.sortingOrder = SortingOrder + c_Milk_bottle5_Bakery_0;
                    Milk_bottle6.sortingOrder = SortingOrder + c_Milk_bottle6_Bakery_0;
                    Milk_bottle7.sortingOrder = SortingOrder + c_Milk_bottle7_Bakery_0;
                    Milk_bottle8.sortingOrder = SortingOrder + c_Milk_bottle8_Bakery_0;
                    Milk_bottle9.sortingOrder = SortingOrder + c_Milk_bottle9_Bakery_0;
                }
                else if (upgradeId == 1)
                {
                    Milk_bottle1.sortingOrder = SortingOrder + c_Milk_bottle1_Bakery_1;
                    Milk_bottle2.sortingOrder = SortingOrder + c_Milk_bottle2_Bakery_1;
                    Milk_bottle3.sortingOrder = SortingOrder + c_Milk_bottle3_Bakery_1;
                    Milk_bottle4.sortingOrder = SortingOrder + c_Milk_bottle4_Bakery_1;
                    Milk_bottle5.sortingOrder = SortingOrder + c_Milk_bottle5_Bakery_1;
                    Milk_bottle6.sortingOrder = SortingOrder + c_Milk_bottle6_Bakery_1;
                    Milk_bottle7.sortingOrder = SortingOrder + c_Milk_bottle7_Bakery_1;
                    Milk_bottle8.sortingOrder = SortingOrder + c_Milk_bottle8_Bakery_1;
                    Milk_bottle9.sortingOrder = SortingOrder + c_Milk_bottle9_Bakery_1;
                }
                else
                {
                    // Example at y = 1 with upgrade 2: slot 7 gets -1000 + 34 = -966, which is
                    // just under rack_bakery_3 at -964.
                    Milk_bottle1.sortingOrder = SortingOrder + c_Milk_bottle1_Bakery_2;
                    Milk_bottle2.sortingOrder = SortingOrder + c_Milk_bottle2_Bakery_2;
                    Milk_bottle3.sortingOrder = SortingOrder + c_Milk_bottle3_Bakery_2;
                    Milk_bottle4.sortingOrder = SortingOrder + c_Milk_bottle4_Bakery_2;
                    Milk_bottle5.sortingOrder = SortingOrder + c_Milk_bottle5_Bakery_2;
                    Milk_bottle6.sortingOrder = SortingOrder + c_Milk_bottle6_Bakery_2;
                    Milk_bottle7.sortingOrder = SortingOrder + c_Milk_bottle7_Bakery_2;
                    Milk_bottle8.sortingOrder = SortingOrder + c_Milk_bottle8_Bakery_2;
                    Milk_bottle9.sortingOrder = SortingOrder + c_Milk_bottle9_Bakery_2;
                }
            }
        }

        // Each rack part is placed at base plus its constant. With y = 1, rack_vegitable_7 gets
        // -979 and rack_vegitable_4 gets -1000.
        rack_vegitable_1.sortingOrder = SortingOrder + c_rack_vegitable_1;
        rack_vegitable_2.sortingOrder = SortingOrder + c_rack_vegitable_2;
        rack_vegitable_2_1.sortingOrder = SortingOrder + c_rack_vegitable_2_1;
        rack_vegitable_2_2.sortingOrder = SortingOrder + c_rack_vegitable_2_2;
        rack_vegitable_2_3.sortingOrder = SortingOrder + c_rack_vegitable_2_3;
        rack_vegitable_2_4.sortingOrder = SortingOrder + c_rack_vegitable_2_4;
        rack_vegitable_3.sortingOrder = SortingOrder + c_rack_vegitable_3;
        rack_vegitable_4.sortingOrder = SortingOrder + c_rack_vegitable_4;
        rack_vegitable_5.sortingOrder = SortingOrder + c_rack_vegitable_5;
        rack_vegitable_5_1.sortingOrder = SortingOrder + c_rack_vegitable_5_1;
        rack_vegitable_5_2.sortingOrder = SortingOrder + c_rack_vegitable_5_2;
        rack_vegitable_5_3.sortingOrder = SortingOrder + c_rack_vegitable_5_3;
        rack_vegitable_5_4.sortingOrder = SortingOrder + c_rack_vegitable_5_4;
        rack_vegitable_6.sortingOrder = SortingOrder + c_rack_vegitable_6;
        rack_vegitable_7.sortingOrder = SortingOrder + c_rack_vegitable_7;

        // Fridge rack parts are set here for every shelf type, not only fridge shelves.
        rack_refridgerator_1.sortingOrder = SortingOrder + c_rack_refridgerator_1;
        rack_refridgerator_2.sortingOrder = SortingOrder + c_rack_refridgerator_2;
        rack_refridgerator_2_1.sortingOrder = SortingOrder + c_rack_refridgerator_2_1;
        rack_refridgerator_3.sortingOrder = SortingOrder + c_rack_refridgerator_3;
        rack_refridgerator_4.sortingOrder = SortingOrder + c_rack_refridgerator_4;

        rack_bakery_1.sortingOrder = SortingOrder + c_rack_bakery_1;
        rack_bakery_2.sortingOrder = SortingOrder + c_rack_bakery_2;
        rack_bakery_2_1.sortingOrder = SortingOrder + c_rack_bakery_2_1;
        rack_bakery_3.sortingOrder = SortingOrder + c_rack_bakery_3;
        rack_bakery_0.sortingOrder = SortingOrder + c_rack_bakery_0;
        rack_bakery_0_1.sortingOrder = SortingOrder + c_rack_bakery_0_1;
        rack_bakery_0_2.sortingOrder = SortingOrder + c_rack_bakery_0_2;

        // With y = 1, rack_cloth_1_3 gets -1001, one order behind the parts at offset 0.
        rack_cloth_1_1.sortingOrder = SortingOrder + c_rack_cloth_1_1;
        rack_cloth_1_3.sortingOrder = SortingOrder + c_rack_cloth_1_3;
        rack_cloth_1_5.sortingOrder = SortingOrder + c_rack_cloth_1_5;
        rack_cloth_1_6.sortingOrder = SortingOrder + c_rack_cloth_1_6;
        rack_cloth_1_4.sortingOrder = SortingOrder + c_rack_cloth_1_4;
        rack_cloth_1_2.sortingOrder = SortingOrder + c_rack_cloth_1_2;

        rack_cloth_hanger.sortingOrder = SortingOrder + c_rack_cloth_hanger;
        rack_cloth_hanger_1.sortingOrder = SortingOrder + c_rack_cloth_hanger_1;
        rack_cloth_hanger_2.sortingOrder = SortingOrder + c_rack_cloth_hanger_2;
        rack_cloth_hanger_3.sortingOrder = SortingOrder + c_rack_cloth_hanger_3;

        rack_cloth_2_1.sortingOrder = SortingOrder + c_rack_cloth_2_1;
        rack_cloth_2_2.sortingOrder = SortingOrder + c_rack_cloth_2_2;
        rack_cloth_2_3.sortingOrder = SortingOrder + c_rack_cloth_2_3;
        rack_cloth_2_6.sortingOrder = SortingOrder + c_rack_cloth_2_6;
        rack_cloth_2_5.sortingOrder = SortingOrder + c_rack_cloth_2_5;
        rack_cloth_2_4.sortingOrder = SortingOrder + c_rack_cloth_2_4;

        rack_cloth_hanger_5.sortingOrder = SortingOrder + c_rack_cloth_hanger_5;
        rack_cloth_hanger_6.sortingOrder = SortingOrder + c_rack_cloth_hanger_6;

        // Part 3_6 at -2 is the lowest offset in the component, and part 3_5 at 27 is the highest
        // in this cloth group.
        rack_cloth_3_1.sortingOrder = SortingOrder + c_rack_cloth_3_1;
        rack_cloth_3_6.sortingOrder = SortingOrder + c_rack_cloth_3_6;
        rack_cloth_3_3.sortingOrder = SortingOrder + c_rack_cloth_3_3;
        rack_cloth_3_4.sortingOrder = SortingOrder + c_rack_cloth_3_4;
        rack_cloth_3_5.sortingOrder = SortingOrder + c_rack_cloth_3_5;
        rack_cloth_3_2.sortingOrder = SortingOrder + c_rack_cloth_3_2;

        rack_cloth_hanger_7.sortingOrder = SortingOrder + c_rack_cloth_hanger_7;
        rack_cloth_hanger_8.sortingOrder = SortingOrder + c_rack_cloth_hanger_8;
        rack_cloth_hanger_9.sortingOrder = SortingOrder + c_rack_cloth_hanger_9;

        // This is the only null check in Update, so a shelf may have no canvas while every sprite
        // reference stays required.
        if (canvas != null)
        {
            // At y = 1 the canvas order is -920. The canvas therefore draws over bottles and racks
            // of the same shelf but under its overlay sprites.
            canvas.sortingOrder = SortingOrder + canvasSortingOrder;
        }

        // The overlays are set last, each at base plus 100 or 101. At y = 1, upper,
        // table_rack_1_2, Bottom, Lock and exlamation get -900, while icon and soldOUt get -899.
        upper.sortingOrder = SortingOrder + c_upper;
        table_rack_1_2.sortingOrder = SortingOrder + c_table_rack_1_2;
        icon.sortingOrder = SortingOrder + c_icon;
        soldOUt.sortingOrder = SortingOrder + c_soldOUt;
        Bottom.sortingOrder = SortingOrder + c_Bottom;
        Lock.sortingOrder = SortingOrder + c_Lock;
        exlamation.sortingOrder = SortingOrder + c_exlamation;
    }
}

/*
 * Keeps the stacked sprites of an in-mall power-up drawing in the right depth order against the
 * rest of the scene. Each frame, Update works out one base sorting order from the object's
 * position. On the map scene that base comes from the layer value of the tile under the object. In
 * any other scene it comes from the world y coordinate. Every renderer then gets that base plus
 * its own fixed offset, so the parts keep their order relative to each other as the object moves.
 * Once ChangeSortingLayer is set, which InGamePowerUp.MoveToCenter does, all parts are also moved
 * onto the FrontUI sorting layer.
 */
using UnityEngine;

public class InGamePOwerUpSpriteSorting : MonoBehaviour
{
   /// <summary>
   /// Update recomputes this every frame, so any value set in the Inspector or by another script is
   /// overwritten before it is used.
   /// </summary>
   public int SortingOrder ;
    public SpriteRenderer Blue_box_1;
	public SpriteRenderer Blue_box_2;
	public SpriteRenderer Blue_box_3;
	public SpriteRenderer Blue_box_4;
    public SpriteRenderer FX_2;
	public SpriteRenderer FX_2_1;
	public SpriteRenderer FX_2_2;
	public SpriteRenderer FX_2_3;
	public SpriteRenderer FX_2_4;
	public SpriteRenderer FX_2_5;
	public SpriteRenderer FX_2_6;
	public SpriteRenderer FX_2_7;
	public SpriteRenderer FX_2_8;
	public SpriteRenderer FX_2_9;
	public SpriteRenderer FX_2_10;
	public SpriteRenderer FX_2_11;
	public SpriteRenderer FX_2_12;
	public SpriteRenderer FX_2_13;
	public SpriteRenderer FX_2_14;
	public SpriteRenderer FX_2_15;
	public SpriteRenderer FX_2_16;
	public SpriteRenderer FX_2_17;
	public SpriteRenderer FX_2_18;
	public SpriteRenderer FX_2_19;
	public SpriteRenderer FX_2_20;
	public SpriteRenderer FX_2_21;
	public SpriteRenderer FX_3;
	public SpriteRenderer FX_3_1;
	public SpriteRenderer FX_3_2;
	public SpriteRenderer FX_3_3;
	public SpriteRenderer FX_4;
	public SpriteRenderer FX_1_5;
	public SpriteRenderer FX_1_6;
	public SpriteRenderer FX_1_7;
	public SpriteRenderer FX_1_8;
	public SpriteRenderer FX_1_9;
	public SpriteRenderer Star;
	public SpriteRenderer Star_1;
	public SpriteRenderer Star_2;
	public SpriteRenderer Star_3;
	public SpriteRenderer Red_Box_1;
	public SpriteRenderer Red_Box_2;
	public SpriteRenderer Red_Box_3;
	public SpriteRenderer Red_Box_4;
	public SpriteRenderer Red_Box_5;
	public SpriteRenderer Red_Box_RIBBEN;
	public SpriteRenderer Ribben_1;
	public SpriteRenderer Ribben_2;
	public SpriteRenderer Ribben_3;
	public SpriteRenderer FX1;
	public SpriteRenderer FX1_1;
	public SpriteRenderer FX1_2;
	public SpriteRenderer FX1_3;
	public SpriteRenderer FX1_4;
	public SpriteRenderer shaddow;
	/// <summary>
	/// Per-part offsets added to the base order; a part with a larger offset draws above one with a
	/// smaller offset. With a base of 100, Blue_box_4 gets 145 and Blue_box_3 gets 70, so
	/// Blue_box_4 draws over Blue_box_3.
	/// </summary>
	const int c_Blue_box_1 = 0;const int c_Blue_box_2 = -29;	const int c_Blue_box_3 = -30;	const int c_Blue_box_4 = 45;
	const int c_FX_2 = 54;
	const int c_FX_2_1 = 54;
	const int c_FX_2_2 = 54;
	const int c_FX_2_3 = 54;
	const int c_FX_2_4 = 54;
	const int c_FX_2_5 =54;
	const int c_FX_2_6 = 54;
	const int c_FX_2_7 = 54;
	const int c_FX_2_8 = 54;
	const int c_FX_2_9 = 54;
	const int c_FX_2_10 =54 ;
	const int c_FX_2_11 = 54;
	const int c_FX_2_12 =54 ;
	const int c_FX_2_13 = 54;
	const int c_FX_2_14 = 54;
	const int c_FX_2_15 = 54;
	const int c_FX_2_16 = 54;
	const int c_FX_2_17 = 54;
	const int c_FX_2_18 = 54;
	const int c_FX_2_19 = 54;
	const int c_FX_2_20 = 54;
	const int c_FX_2_21 = 54;
	const int c_FX_3 = 22;const int c_FX_3_1 = -42;	const int c_FX_3_2 = 30;	const int c_FX_3_3= -42;
	const int c_FX_4=0;
	const int c_FX_1_5=0;
	const int c_FX_1_6=0;
	const int c_FX_1_7=0;
	const int c_FX_1_8=0;
	const int c_FX_1_9=0;
	const int  c_Star =105;	const int c_Star_1 =     75;
	const int  c_Star_2 =   142;	const int c_Star_3 =       94;
	const int c_Red_Box_1 = 0; 	const int c_Red_Box_2 = 0; 	const int c_Red_Box_3 = 0; 	const int c_Red_Box_4 = 0; 	const int c_Red_Box_5 = 0;
	const int c_Red_Box_RIBBEN=0;	const int c_Ribben_1 =   -36;	const int c_Ribben_2 =  -36;const int c_Ribben_3 = 62;
	const int c_FX1 = 0;const int c_FX1_1 =0;const int c_FX1_2 = 0;const int c_FX1_3 = 0;const int c_FX1_4 = 0;
	
	/// <summary>
	/// An offset of -1 puts the shadow directly under every part whose offset is 0, such as the red
	/// boxes, FX_4 and the FX1 group.
	/// </summary>
	const int c_shaddow = -1;
	/// <summary>
	/// Only the ChangeSortingLayer setter changes this flag, and Update only acts when it is true,
	/// so nothing in this class moves the renderers back off FrontUI.
	/// </summary>
	bool changeSortingLayer = false;

	public bool ChangeSortingLayer {
		get {
			return changeSortingLayer;
		}
		set {
			changeSortingLayer = value;
		}
	}
	
    /// <summary>
    /// Runs every frame, and every renderer field is used without a null check, so each must be
    /// assigned or Update throws a NullReferenceException.
    /// </summary>
    void Update()
    {
		if(Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME)){// map
			Vector3 pos = Vector3.zero;
			// Samples the point half a unit below the object's pivot and converts it to isometric
			// tile coordinates, so the tile lookup uses a point below the pivot rather than the
			// pivot itself.
			pos =IsoTools.IsoWorld.Instance.ScreenToIso(transform.position - new Vector3(0f, 0.5f, 0));
			Vector3 tempPos = Vector3.zero;
			// The rounded coordinates index MapInfo.tileIndex directly, so they must fall inside
			// the array's bounds or the lookup throws.
			int i = Mathf.RoundToInt(pos.x);
			int j = Mathf.RoundToInt(pos.y);
			tempPos.y =Util.getLayerValue(MapInfo.tileIndex[i,j],1);
			// for map
			
			SortingOrder = (int)( tempPos.y *4f) ;
		}else{
			// Lower objects get larger orders and draw in front. At y = 1.25 the base is -1250; at
			// y = -0.5 it is 500.
			SortingOrder = Mathf.RoundToInt(transform.position.y * -1000);

		}

        // Each renderer's order is the shared base plus its own constant, so the parts keep the
        // same relative stacking wherever the object is.
        Blue_box_1.sortingOrder =   SortingOrder + c_Blue_box_1;
        Blue_box_2.sortingOrder = SortingOrder +    c_Blue_box_2;
        Blue_box_3.sortingOrder = SortingOrder +	 	c_Blue_box_3;
        Blue_box_4.sortingOrder = SortingOrder +	 	c_Blue_box_4;
        FX_2.sortingOrder=SortingOrder +c_FX_2;
        FX_2_1.sortingOrder=SortingOrder +c_FX_2_1;
        FX_2_2.sortingOrder=SortingOrder +c_FX_2_2;
        FX_2_3.sortingOrder=SortingOrder +c_FX_2_3;
        FX_2_4.sortingOrder=SortingOrder +c_FX_2_4;
        FX_2_5.sortingOrder=SortingOrder +c_FX_2_5;
        FX_2_6.sortingOrder=SortingOrder +c_FX_2_6;
        FX_2_7.sortingOrder=SortingOrder +c_FX_2_7;
        FX_2_8.sortingOrder=SortingOrder +c_FX_2_8;
        FX_2_9.sortingOrder=SortingOrder +c_FX_2_9;
        FX_2_10.sortingOrder=SortingOrder +c_FX_2_10;
        FX_2_11.sortingOrder=SortingOrder +c_FX_2_11;
        FX_2_12.sortingOrder=SortingOrder +c_FX_2_12;
        FX_2_13.sortingOrder=SortingOrder +c_FX_2_13;
        FX_2_14.sortingOrder=SortingOrder +c_FX_2_14;
        FX_2_15.sortingOrder=SortingOrder +c_FX_2_15;
        FX_2_16.sortingOrder=SortingOrder +c_FX_2_16;
        FX_2_17.sortingOrder=SortingOrder +c_FX_2_17;
        FX_2_18.sortingOrder=SortingOrder +c_FX_2_18;
        FX_2_19.sortingOrder=SortingOrder +c_FX_2_19;
        FX_2_20.sortingOrder=SortingOrder +c_FX_2_20;
        FX_2_21.sortingOrder=SortingOrder +c_FX_2_21;
        FX_3.sortingOrder=SortingOrder +c_FX_3;
        FX_3_1.sortingOrder=SortingOrder +c_FX_3_1;
        FX_3_2.sortingOrder=SortingOrder +c_FX_3_2;
        FX_3_3.sortingOrder=SortingOrder +c_FX_3_3;
        FX_4.sortingOrder=SortingOrder +c_FX_4;
        FX_1_5.sortingOrder=SortingOrder +c_FX_1_5;
        FX_1_6.sortingOrder=SortingOrder +c_FX_1_6;
        FX_1_7.sortingOrder=SortingOrder +c_FX_1_7;
        FX_1_8.sortingOrder=SortingOrder +c_FX_1_8;
        FX_1_9.sortingOrder=SortingOrder +c_FX_1_9;
        // The stars carry the largest offsets, from 75 up to 142, so they draw above the FX_2
        // group at 54 and the boxes.
        Star.sortingOrder=SortingOrder +c_Star;
        Star_1.sortingOrder=SortingOrder +c_Star_1;
		Star_2.sortingOrder=SortingOrder +c_Star_2;
        Star_3.sortingOrder=SortingOrder +c_Star_3;
        Red_Box_1.sortingOrder=SortingOrder +c_Red_Box_1;
        Red_Box_2.sortingOrder=SortingOrder +c_Red_Box_2;
        Red_Box_3.sortingOrder=SortingOrder +c_Red_Box_3;
        Red_Box_4.sortingOrder=SortingOrder +c_Red_Box_4;
        Red_Box_5.sortingOrder=SortingOrder +c_Red_Box_5;
        Red_Box_RIBBEN.sortingOrder=SortingOrder +c_Red_Box_RIBBEN;
        Ribben_1.sortingOrder=SortingOrder +c_Ribben_1;
        Ribben_2.sortingOrder=SortingOrder +c_Ribben_2;
        Ribben_3.sortingOrder=SortingOrder +c_Ribben_3;
        FX1.sortingOrder=SortingOrder +c_FX1;
        FX1_1.sortingOrder=SortingOrder +c_FX1_1;
        FX1_2.sortingOrder=SortingOrder +c_FX1_2;
        FX1_3.sortingOrder=SortingOrder +c_FX1_3;
        FX1_4.sortingOrder=SortingOrder +c_FX1_4;
        shaddow.sortingOrder=SortingOrder +c_shaddow;

		// This runs every frame while the flag is set, so the FrontUI layer is reapplied even
		// after another script changes a renderer's layer.
		if (changeSortingLayer) {
			Blue_box_1.sortingLayerName = SupermallConstants.FrontUI;
			Blue_box_2.sortingLayerName = SupermallConstants.FrontUI;
			Blue_box_3.sortingLayerName = SupermallConstants.FrontUI;
			Blue_box_4.sortingLayerName = SupermallConstants.FrontUI;
			FX_2.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_1.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_2.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_3.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_4.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_5.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_6.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_7.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_8.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_9.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_10.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_11.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_12.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_13.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_14.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_15.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_16.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_17.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_18.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_19.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_20.sortingLayerName = SupermallConstants.FrontUI;
			FX_2_21.sortingLayerName = SupermallConstants.FrontUI;
			FX_3.sortingLayerName = SupermallConstants.FrontUI;
			FX_3_1.sortingLayerName = SupermallConstants.FrontUI;
			FX_3_2.sortingLayerName = SupermallConstants.FrontUI;
			FX_3_3.sortingLayerName = SupermallConstants.FrontUI;
			FX_4.sortingLayerName = SupermallConstants.FrontUI;
			FX_1_5.sortingLayerName = SupermallConstants.FrontUI;
			FX_1_6.sortingLayerName = SupermallConstants.FrontUI;
			FX_1_7.sortingLayerName = SupermallConstants.FrontUI;
			FX_1_8.sortingLayerName = SupermallConstants.FrontUI;
			FX_1_9.sortingLayerName = SupermallConstants.FrontUI;
			Star.sortingLayerName = SupermallConstants.FrontUI;
			Star_1.sortingLayerName = SupermallConstants.FrontUI;
			Star_2.sortingLayerName = SupermallConstants.FrontUI;
			Star_3.sortingLayerName = SupermallConstants.FrontUI;
			Red_Box_1.sortingLayerName = SupermallConstants.FrontUI;
			Red_Box_2.sortingLayerName = SupermallConstants.FrontUI;
			Red_Box_3.sortingLayerName = SupermallConstants.FrontUI;
			Red_Box_4.sortingLayerName = SupermallConstants.FrontUI;
			Red_Box_5.sortingLayerName = SupermallConstants.FrontUI;
			Red_Box_RIBBEN.sortingLayerName = SupermallConstants.FrontUI;
			Ribben_1.sortingLayerName = SupermallConstants.FrontUI;
			Ribben_2.sortingLayerName = SupermallConstants.FrontUI;
			Ribben_3.sortingLayerName = SupermallConstants.FrontUI;
			FX1.sortingLayerName = SupermallConstants.FrontUI;
			FX1_1.sortingLayerName = SupermallConstants.FrontUI;
			FX1_2.sortingLayerName = SupermallConstants.FrontUI;
			FX1_3.sortingLayerName = SupermallConstants.FrontUI;
			FX1_4.sortingLayerName = SupermallConstants.FrontUI;
			shaddow.sortingLayerName = SupermallConstants.FrontUI;
		}

    }
}

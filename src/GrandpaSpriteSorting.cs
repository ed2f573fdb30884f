/*
 * Keeps a grandfather customer's sprite parts layered by position, with a fixed stacking inside
 * the body. Each Update turns the scene and position into one base sorting order and writes base
 * plus a constant offset into all thirty-one renderers: fifteen back-view, fifteen front-view and
 * the shadow. behindLift separately switches every renderer between the background and default
 * sorting layers without touching the orders. Without ExecuteInEditMode, Update runs only in play
 * mode, so orders in the editor stay as saved until play starts.
 */
using UnityEngine;

public class GrandpaSpriteSorting : CustomerSpriteSorting
{
	/// <summary>
	/// Must be assigned for the map and friends scenes, where Update reads its map details and
	/// transform.
	/// </summary>
	public MapCustomer customer;
	/// <summary>
	/// Overwritten at the start of every Update, so inspector edits do not persist while playing.
	/// </summary>
	public int SortingOrder;
	/// <summary>
	/// Offsets add to SortingOrder, and a higher order draws on top. With base 50 the back view
	/// puts the right hand at 52 over the upper body at 50, the head at 49 beneath the body, and
	/// the left hand segments at 45 to 47 lowest.
	/// </summary>
	const int c_Old_Man_Back_Head = -1;
	const int c_Old_Man_Back_Upper_body = 0;
	const int c_Old_Man_Back_L_Hand1 = -4;
	const int c_Old_Man_Back_L_Hand2 = -3;
	const int c_Old_Man_Back_L_Hand3 = -5;
	const int c_Old_Man_Back_R_Hand1 = 2;
	const int c_Old_Man_Back_R_Hand2 = 2;
	const int c_Old_Man_Back_R_Hand3 = 2;
	const int c_Old_Man_Back_R_Hand4 = 2;
	const int c_Old_Man_Back_L_Lag1 = -2;
	const int c_Old_Man_Back_L_Lag2 = -2;
	const int c_Old_Man_Back_L_Lag3 = -2;
	const int c_Old_Man_Back_R_Lag1 = -1;
	const int c_Old_Man_Back_R_Lag2 = -1;
	const int c_Old_Man_Back_R_Lag3 = -1;

	[Header("Back")]
	public SpriteRenderer Old_Man_Back_Head;
	public SpriteRenderer Old_Man_Back_Upper_body;
	public SpriteRenderer Old_Man_Back_L_Hand1;
	public SpriteRenderer Old_Man_Back_L_Hand2;
	public SpriteRenderer Old_Man_Back_L_Hand3;
	public SpriteRenderer Old_Man_Back_R_Hand1;
	public SpriteRenderer Old_Man_Back_R_Hand2;
	public SpriteRenderer Old_Man_Back_R_Hand3;
	public SpriteRenderer Old_Man_Back_R_Hand4;
	public SpriteRenderer Old_Man_Back_L_Lag1;
	public SpriteRenderer Old_Man_Back_L_Lag2;
	public SpriteRenderer Old_Man_Back_L_Lag3;
	public SpriteRenderer Old_Man_Back_R_Lag1;
	public SpriteRenderer Old_Man_Back_R_Lag2;
	public SpriteRenderer Old_Man_Back_R_Lag3;


	/// <summary>
	/// Front offsets lift the core: upper body at +2 and head at +3, so the head draws over the
	/// body, opposite to the back view. Legs at 0 and +1 sit under the body, and left hand segments
	/// at -5 and -6 sit under everything.
	/// </summary>
	const int c_Old_Man_Front_Upper_body = 2;
	const int c_Old_Man_Front_Head = 3;
	const int c_Old_Man_Front_L_Hand1 = -5;
	const int c_Old_Man_Front_L_Hand2 = -5;
	const int c_Old_Man_Front_L_Hand3 = -6;
	const int c_Old_Man_Front_R_Hand1 = 3;
	const int c_Old_Man_Front_R_Hand2 = 3;
	const int c_Old_Man_Front_R_Hand3 = 3;
	const int c_Old_Man_Front_R_Hand4 = 3;
	const int c_Old_Man_Front_L_Lag1 = 0;
	const int c_Old_Man_Front_L_Lag2 = 0;
	const int c_Old_Man_Front_L_Lag3 = 0;
	const int c_Old_Man_Front_R_Lag1 = 1;
	const int c_Old_Man_Front_R_Lag2 = 1;
	const int c_Old_Man_Front_R_Lag3 = 1;

	[Header("Front")]
	public SpriteRenderer Old_Man_Front_Upper_body;
	public SpriteRenderer Old_Man_Front_Head;
	public SpriteRenderer Old_Man_Front_L_Hand1;
	public SpriteRenderer Old_Man_Front_L_Hand2;
	public SpriteRenderer Old_Man_Front_L_Hand3;
	public SpriteRenderer Old_Man_Front_R_Hand1;
	public SpriteRenderer Old_Man_Front_R_Hand2;
	public SpriteRenderer Old_Man_Front_R_Hand3;
	public SpriteRenderer Old_Man_Front_R_Hand4;
	public SpriteRenderer Old_Man_Front_L_Lag1;
	public SpriteRenderer Old_Man_Front_L_Lag2;
	public SpriteRenderer Old_Man_Front_L_Lag3;
	public SpriteRenderer Old_Man_Front_R_Lag1;
	public SpriteRenderer Old_Man_Front_R_Lag2;
	public SpriteRenderer Old_Man_Front_R_Lag3;

	/// <summary>
	/// Set at base minus 2, tying with the back-view left legs. It sits above the left hand
	/// segments and below the front-view legs at 0 and +1.
	/// </summary>
	public SpriteRenderer Shadow;


    private void Update()
    {
        // Picks the base in three ways: by tile in map and friends scenes when the customer has
        // map details, by -10 per unit of y otherwise in those scenes, and by -1000 per unit
        // elsewhere. Negating y puts lower characters in front.
        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) || Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
        {
            if (customer.MapCustomerDetails != null)
            {
                Vector3 pointerPos = Vector3.zero;
                pointerPos.y = 0.5f;
                // Samples half a unit below the customer, converts to iso coordinates and rounds
                // to a tile index. RoundToInt sends halves to the even integer, so iso (2.5, 6.6)
                // picks tile [2, 7].
                pointerPos = IsoTools.IsoWorld.Instance.ScreenToIso((Vector2)(customer.transform.position - pointerPos));
                Vector3 InstanceTilePos = Vector3.zero;
                int x = Mathf.RoundToInt(pointerPos.x), y = Mathf.RoundToInt(pointerPos.y);
                InstanceTilePos.y = Util.getLayerValue(MapInfo.tileIndex[x, y], 1);
                // Truncating cast: a layer value of 2.9 scales to 11.6 and becomes 11.
                SortingOrder = (int)(InstanceTilePos.y * 4f);
            }
            else
            {
                // y = 1.26 gives -12.6, rounded to -13.
                SortingOrder = Mathf.RoundToInt(transform.position.y * -10f);
            }
        }
        else
        {
            // y = 2.345 gives -2345 and y = -0.5 gives 500.
            SortingOrder = Mathf.RoundToInt(transform.position.y * -1000f);
        }

        // Each renderer must be assigned; a null one throws here and skips the rest of the
        // assignments that frame. Both view sets are written every frame unconditionally.
        Old_Man_Back_Head.sortingOrder = SortingOrder + c_Old_Man_Back_Head;
		Old_Man_Back_Upper_body.sortingOrder = SortingOrder + c_Old_Man_Back_Upper_body;
		Old_Man_Back_L_Hand1.sortingOrder = SortingOrder + c_Old_Man_Back_L_Hand1;
		Old_Man_Back_L_Hand2.sortingOrder = SortingOrder + c_Old_Man_Back_L_Hand2;
		Old_Man_Back_L_Hand3.sortingOrder = SortingOrder + c_Old_Man_Back_L_Hand3;
		Old_Man_Back_R_Hand1.sortingOrder = SortingOrder + c_Old_Man_Back_R_Hand1;
		Old_Man_Back_R_Hand2.sortingOrder = SortingOrder + c_Old_Man_Back_R_Hand2;
		Old_Man_Back_R_Hand3.sortingOrder = SortingOrder + c_Old_Man_Back_R_Hand3;
		Old_Man_Back_R_Hand4.sortingOrder = SortingOrder + c_Old_Man_Back_R_Hand4;
		Old_Man_Back_L_Lag1.sortingOrder = SortingOrder + c_Old_Man_Back_L_Lag1;
		Old_Man_Back_L_Lag2.sortingOrder = SortingOrder + c_Old_Man_Back_L_Lag2;
		Old_Man_Back_L_Lag3.sortingOrder = SortingOrder + c_Old_Man_Back_L_Lag3;
		Old_Man_Back_R_Lag1.sortingOrder = SortingOrder + c_Old_Man_Back_R_Lag1;
		Old_Man_Back_R_Lag2.sortingOrder = SortingOrder + c_Old_Man_Back_R_Lag2;
		Old_Man_Back_R_Lag3.sortingOrder = SortingOrder + c_Old_Man_Back_R_Lag3;


		Old_Man_Front_Upper_body.sortingOrder = SortingOrder + c_Old_Man_Front_Upper_body;
		Old_Man_Front_Head.sortingOrder = SortingOrder + c_Old_Man_Front_Head;
		Old_Man_Front_L_Hand1.sortingOrder = SortingOrder + c_Old_Man_Front_L_Hand1;
		Old_Man_Front_L_Hand2.sortingOrder = SortingOrder + c_Old_Man_Front_L_Hand2;
		Old_Man_Front_L_Hand3.sortingOrder = SortingOrder + c_Old_Man_Front_L_Hand3;
		Old_Man_Front_R_Hand1.sortingOrder = SortingOrder + c_Old_Man_Front_R_Hand1;
		Old_Man_Front_R_Hand2.sortingOrder = SortingOrder + c_Old_Man_Front_R_Hand2;
		Old_Man_Front_R_Hand3.sortingOrder = SortingOrder + c_Old_Man_Front_R_Hand3;
		Old_Man_Front_R_Hand4.sortingOrder = SortingOrder + c_Old_Man_Front_R_Hand4;
		Old_Man_Front_L_Lag1.sortingOrder = SortingOrder + c_Old_Man_Front_L_Lag1;
		Old_Man_Front_L_Lag2.sortingOrder = SortingOrder + c_Old_Man_Front_L_Lag2;
		Old_Man_Front_L_Lag3.sortingOrder = SortingOrder + c_Old_Man_Front_L_Lag3;
		Old_Man_Front_R_Lag1.sortingOrder = SortingOrder + c_Old_Man_Front_R_Lag1;
		Old_Man_Front_R_Lag2.sortingOrder = SortingOrder + c_Old_Man_Front_R_Lag2;
		Old_Man_Front_R_Lag3.sortingOrder = SortingOrder + c_Old_Man_Front_R_Lag3;

		Shadow.sortingOrder = SortingOrder - 2;
    }

    /// <summary>
    /// Calls the base version first, then sets one sorting layer on every part and the shadow:
    /// background when behind is true, default otherwise. Orders from Update are left alone, so the
    /// relative stacking carries over to the new layer.
    /// </summary>
    public override void behindLift(bool behind)
	{
		base.behindLift(behind);
		string m_layerName = SupermallConstants.bgLayer;
		if (behind)
		{
			m_layerName = SupermallConstants.bgLayer;
		}
		else
		{
			m_layerName = SupermallConstants.defaultLayer;
		}

		Old_Man_Back_Head.sortingLayerName = m_layerName;
		Old_Man_Back_Upper_body.sortingLayerName = m_layerName;
		Old_Man_Back_L_Hand1.sortingLayerName = m_layerName;
		Old_Man_Back_L_Hand2.sortingLayerName = m_layerName;
		Old_Man_Back_L_Hand3.sortingLayerName = m_layerName;
		Old_Man_Back_R_Hand1.sortingLayerName = m_layerName;
		Old_Man_Back_R_Hand2.sortingLayerName = m_layerName;
		Old_Man_Back_R_Hand3.sortingLayerName = m_layerName;
		Old_Man_Back_R_Hand4.sortingLayerName = m_layerName;
		Old_Man_Back_L_Lag1.sortingLayerName = m_layerName;
		Old_Man_Back_L_Lag2.sortingLayerName = m_layerName;
		Old_Man_Back_L_Lag3.sortingLayerName = m_layerName;
		Old_Man_Back_R_Lag1.sortingLayerName = m_layerName;
		Old_Man_Back_R_Lag2.sortingLayerName = m_layerName;
		Old_Man_Back_R_Lag3.sortingLayerName = m_layerName;


		Old_Man_Front_Upper_body.sortingLayerName = m_layerName;
		Old_Man_Front_Head.sortingLayerName = m_layerName;
		Old_Man_Front_L_Hand1.sortingLayerName = m_layerName;
		Old_Man_Front_L_Hand2.sortingLayerName = m_layerName;
		Old_Man_Front_L_Hand3.sortingLayerName = m_layerName;
		Old_Man_Front_R_Hand1.sortingLayerName = m_layerName;
		Old_Man_Front_R_Hand2.sortingLayerName = m_layerName;
		Old_Man_Front_R_Hand3.sortingLayerName = m_layerName;
		Old_Man_Front_R_Hand4.sortingLayerName = m_layerName;
		Old_Man_Front_L_Lag1.sortingLayerName = m_layerName;
		Old_Man_Front_L_Lag2.sortingLayerName = m_layerName;
		Old_Man_Front_L_Lag3.sortingLayerName = m_layerName;
		Old_Man_Front_R_Lag1.sortingLayerName = m_layerName;
		Old_Man_Front_R_Lag2.sortingLayerName = m_layerName;
		Old_Man_Front_R_Lag3.sortingLayerName = m_layerName;
		Shadow.sortingLayerName = m_layerName;
	}
}

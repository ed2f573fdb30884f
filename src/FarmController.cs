using UnityEngine;

/// <summary>
/// A field on the map: the crop planted under parent grows through the stages of its job, its
/// sprites are drawn in the field's tile order, and harvesting clears it.
/// </summary>
public class FarmController : MonoBehaviour
{
    public PRODUCT_IDS plantId = PRODUCT_IDS.NONE;
    public Transform parent;
    /// <summary>
    /// The soil: State 0 bare, 1 sown.
    /// </summary>
    public Animator fieldAnimator;

    private Job job;
    private int prevState = -1;
    private MapItemView mapItemView;
    private SpriteRenderer[] plantSprites;
    private int[] arraybackup;

    public void SetAnim(Job job)
    {
        this.job = job;
        prevState = -1;
    }

    public void SetField(PRODUCT_IDS id)
    {
        plantId = id;
        plantSprites = null;
        fieldAnimator.SetInteger(SupermallConstants.State, id == PRODUCT_IDS.NONE ? 0 : 1);
    }

    public void DestoryPlant()
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
        job = null;
        prevState = -1;
        plantSprites = null;
        SetField(PRODUCT_IDS.NONE);
    }

    public void layerSorting(bool onScreen, bool isMapItemNotNull, bool isMenuItemNotNull, bool isMenuItemEqualsCurrent)
    {
        if (!onScreen || !isMapItemNotNull || plantId == PRODUCT_IDS.NONE)
        {
            return;
        }
        if (mapItemView == null)
        {
            mapItemView = GetComponentInParent<MapItemView>();
        }
        if (plantSprites == null)
        {
            plantSprites = parent.GetComponentsInChildren<SpriteRenderer>();
            arraybackup = new int[plantSprites.Length];
            for (int i = 0; i < plantSprites.Length; i++)
            {
                arraybackup[i] = plantSprites[i].sortingOrder;
            }
        }
        MapItem item = mapItemView.Item;
        int order = (int)(Util.getLayerValue(MapInfo.tileIndex[item.MapItemPositionRow, item.MapItemPositionCol], 1) * 4f);
        string layerName = (isMenuItemNotNull && isMenuItemEqualsCurrent) ? SupermallConstants.FrontUI : SupermallConstants.defaultLayer;
        for (int i = 0; i < plantSprites.Length; i++)
        {
            plantSprites[i].sortingOrder = arraybackup[i] + order;
            plantSprites[i].sortingLayerName = layerName;
        }
    }

    /// <summary>
    /// Shows the crop's growth stage (its job's progression) on the plant's animators.
    /// </summary>
    public void CustomLateUpdate(bool onScreen)
    {
        if (job == null || !onScreen || prevState == job.ProgressionState)
        {
            return;
        }
        Animator[] anims = parent.GetComponentsInChildren<Animator>();
        for (int i = 0; i < anims.Length; i++)
        {
            anims[i].SetInteger(SupermallConstants.State, job.ProgressionState);
        }
        prevState = job.ProgressionState;
    }
}

/*
 * Draws one shelf on the isometric grid. It binds a Shelf record, places itself at its tile's
 * node, and shows the stocked product's icon, the item sprites, the count, the sold-out board, the
 * upgrade animation and the high/low demand indicators. SetValue binds the shelf and must run
 * before any method that reads shelf. SetShelfView loads product from Inventory, and SetShelfData,
 * SetShelfProduct and the Percent setter need that product. Item counts are read from
 * SupermallEngine.Info.Shelves[shelfID] as well as from the bound shelf, so shelfID must index
 * that same shelf. Every frame, LateUpdate refreshes the demand bar visibility and the icon.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class ShelfView : MonoBehaviour
{
    /// <summary>
    /// Index into SupermallEngine.Info.Shelves, used for the item counts and sprites.
    /// </summary>
    public int shelfID;
    public Shelf Shelf
    {
        get
        {
            return shelf;
        }
    }

    public Animator shelfAnimator;
    public Color lockedColor;
    public Text Count;
    public GameObject ExlamationIcon;
    public GameObject LockIcon;
    public SpriteRenderer ShlefIcon;
   
    public SpriteRenderer ShelfIconBoard;
    public SpriteRenderer ShelfIconSoldOut;
    [SerializeField]
    private Shelf shelf;
    public Tile tile;
    /// <summary>
    /// One sprite per displayable item; the array length caps how many items are drawn.
    /// </summary>
    public SpriteRenderer[] products;
    public Image ProgressBar;
    public GameObject EditMode_Shadow;
    public GameObject EditMode_Shelf;
    public GameObject UI;
    /// <summary>
    /// Four queue anchors, one per facing direction; the active children of the chosen anchor
    /// become shelf.ActiveQueue.
    /// </summary>
    public Transform[] queue;
    public GameObject ShelfCount;
    public bool isDirty;
    public bool throwable = false;
    public Image loadingsprite;
    public Image parentBoundsSprite;
    public GameObject highLowBar;
    public Text ProductCount;
    public Animator shelfHighLowAnimator;
    public Text lowShelfHighlow;
    /// <summary>
    /// Set only by SetShelfView; LateUpdate checks it for null before use.
    /// </summary>
    private ProductInfo product;
    

    /// <summary>
    /// Resets the throw flag and the progress bar first. Only when the SupermallEngine singleton
    /// exists does it store the shelf, overwrite the shelf's NodeID with the current tile's node,
    /// move to that node's iso position and redraw.
    /// </summary>
    public void SetValue(Shelf _shelf)
    {
        throwable = false;
        ProgressBar.fillAmount = 0;
        if (Singleton<SupermallEngine>.Instance != null)
        {
            shelf = _shelf;
            shelf.NodeID = tile.node.Id;
            transform.position = Grid.Instance.ScreenToIsoPoints(shelf.NodeID);
            SetShelfView();
        }

        if (EditMode_Shadow != null)
            EditMode_Shadow.SetActive(false);
    }

    /// <summary>
    /// Marks the shelf unlocked and shows its UI. When product.Qty is zero or less, the sold-out
    /// icon replaces the product icon.
    /// </summary>
    public void SetShelfData()
    {
        shelf.Locked = false;
        ShlefIcon.gameObject.SetActive(true);
        if (product.Qty <= 0)
        {
            ShelfIconSoldOut.gameObject.SetActive(true);
            ShlefIcon.gameObject.SetActive(false);
        }
        else
            ShelfIconSoldOut.gameObject.SetActive(false);
        UI.SetActive(true);
        if (LockIcon != null)
            LockIcon.SetActive(false);
    }

    /// <summary>
    /// Picks one of four queue anchors from the direction toward the target node: 0 uses queue[2],
    /// 1 uses queue[3], 2 uses queue[1] and 3 uses queue[0]. The other three are hidden.
    /// ActiveQueue is then rebuilt from the chosen anchor's children that are active themselves, in
    /// child order.
    /// </summary>
    public void SetTargetShelf(ANode targetNode)
    {
        shelf.TargetNode = targetNode;

        // All four anchors are enabled first, so the chosen one is visible whatever an earlier
        // direction hid.
        queue[0].gameObject.SetActive(true);
        queue[1].gameObject.SetActive(true);
        queue[2].gameObject.SetActive(true);
        queue[3].gameObject.SetActive(true);

        int direction = Grid.Instance.GetDirection(transform.position, targetNode.position);
        Transform tempQueue = null;
        if (direction == 0)
        {
            tempQueue = queue[2];
            queue[0].gameObject.SetActive(false);
            queue[1].gameObject.SetActive(false);
            queue[3].gameObject.SetActive(false);
        }
        else if (direction == 1)
        {
            tempQueue = queue[3];
            queue[0].gameObject.SetActive(false);
            queue[1].gameObject.SetActive(false);
            queue[2].gameObject.SetActive(false);
        }
        else if (direction == 2)
        {
            tempQueue = queue[1];
            queue[2].gameObject.SetActive(false);
            queue[0].gameObject.SetActive(false);
            queue[3].gameObject.SetActive(false);
        }
        else if (direction == 3)
        {
            tempQueue = queue[0];
            queue[1].gameObject.SetActive(false);
            queue[2].gameObject.SetActive(false);
            queue[3].gameObject.SetActive(false);
        }

        shelf.ActiveQueue = new List<Transform>();
        for (int i = 0; i < tempQueue.childCount; i++)
        {
            if (tempQueue.GetChild(i).gameObject.activeSelf)
                shelf.ActiveQueue.Add(tempQueue.GetChild(i));
        }
    }

    /// <summary>
    /// Runs only if the gems cover the cost of the current upgrade level. Every cost lookup happens
    /// before CurrentUpgradeId is incremented, so the charge is for the level being left.
    /// Afterwards it redraws, plays the effect and sounds, recalculates capacity and queues a save
    /// request.
    /// </summary>
    public void Upgrade()
    {
        if (XP.Gems >= ShelvesInfo.getGemsRequiredForThisUpgrade(shelf.CurrentUpgradeId))
        {
            ProductInfo productiinfo = Inventory.getProduct(PRODUCT_IDS.Blocks);
            productiinfo.RemoveCount(ShelvesInfo.getBlcksRequiredForThisUpgrade(shelf.CurrentUpgradeId));
            XP.Gems -= ShelvesInfo.getGemsRequiredForThisUpgrade(shelf.CurrentUpgradeId);
            Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Gems_Key, ShelvesInfo.getGemsRequiredForThisUpgrade(shelf.CurrentUpgradeId), "Shelf upgrade");
            shelf.CurrentUpgradeId++;
            SetShelfView();
            Singleton<SupermallEngine>.Instance.showUIEffect(transform.position, 0);
            SoundManager.Stop(SOUND.BTN_CLICK);
            SoundManager.Play(SOUND.ITEM_READY);
            StoreCapacityBarControl.notiffyCapacityCalculater();
            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);
        }
    }

    /// <summary>
    /// The animator's upgrade level is capped at 2; for example, CurrentUpgradeId 4 plays upgrade
    /// state 2.
    /// </summary>
    public void changeUpgrade()
    {
        int shelfType = ShelvesInfo.getShelfTypeForProductID((PRODUCT_IDS)shelf.CurrentItemId);
        int shelfUpgradeType = shelf.CurrentUpgradeId;
        if (shelfUpgradeType > 2)
            shelfUpgradeType = 2;
        shelfAnimator.SetInteger(SupermallConstants.Type, shelfType);
        shelfAnimator.SetInteger(SupermallConstants.UpgradeD, shelfUpgradeType);
    }

    /// <summary>
    /// Returns early, leaving product unchanged, when there is no icon renderer or CurrentItemId is
    /// negative. The organic icon is used whenever any organic stock exists.
    /// </summary>
    public void SetShelfView(bool doNotHandleIcon = false)
    {
        int shelfProductID = shelf.CurrentItemId;
        if (ShlefIcon == null || shelfProductID < 0)
            return;
        
        product=Inventory.GetProduct(shelfProductID);
                
        Sprite sprite=null;
        if (product.OrganicCount > 0)
        {
            sprite= LoadAllAssets.GetProductIconO(product.OrganincProductIconName);
        }
        else
        {
             sprite = LoadAllAssets.GetProductIcon(product.Name,true);
        }

        
        ShlefIcon.sprite = sprite;
        ShlefIcon.gameObject.SetActive(true);
        // doNotHandleIcon skips both the sold-out swap here and the empty-shelf board handling
        // below.
        if (product.Qty <= 0 && !doNotHandleIcon)
        {
            ShelfIconSoldOut.gameObject.SetActive(true);
            ShlefIcon.gameObject.SetActive(false);
        }
        else
            ShelfIconSoldOut.gameObject.SetActive(false);
        int shelfType = ShelvesInfo.getShelfTypeForProductID((PRODUCT_IDS)shelfProductID);
        int shelfUpgradeType = shelf.CurrentUpgradeId;
        if (shelfUpgradeType > 2)
            shelfUpgradeType = 2;
        shelfAnimator.SetInteger(SupermallConstants.Type, shelfType);
        shelfAnimator.SetInteger(SupermallConstants.UpgradeD, shelfUpgradeType);

        LockIcon.SetActive(false);
        // One item sprite is shown per stocked item, up to products.Length; for example, 2 items
        // on a 4-sprite shelf shows sprites 0 and 1. Hidden sprites still get the icon, so they
        // are correct when shown later.
        int productCount = Singleton<SupermallEngine>.Instance.Info.Shelves[shelfID].CurrentItemsCount;
        for (int i = 0; i < products.Length; i++)
        {
            if (productCount > i)
            {
                products[i].sprite = ShlefIcon.sprite;
                products[i].gameObject.SetActive(true);
            }
            else
            {
                products[i].sprite = ShlefIcon.sprite;
                products[i].gameObject.SetActive(false);
            }
        }
        Count.text = Singleton<SupermallEngine>.Instance.Info.Shelves[shelfID].CurrentItemsCount.ToString();
        Count.font = Assets.SimpleLocalization.Localise.getFont();
        // An empty shelf shows the board with the product icon, or the sold-out icon when
        // Inventory holds none. Otherwise the numeric count replaces the board.
        if (shelf.CurrentItemsCount <= 0 && !doNotHandleIcon)
        {
            this.Count.gameObject.SetActive(false);
            ShelfIconBoard.gameObject.SetActive(true);
            ShlefIcon.gameObject.SetActive(true);
            if (product.Qty <= 0)
            {
                ShelfIconSoldOut.gameObject.SetActive(true);
                ShlefIcon.gameObject.SetActive(false);
            }
            else
                ShelfIconSoldOut.gameObject.SetActive(false);
            ShelfCount.SetActive(false);
            
        }
        else
        {
            this.Count.gameObject.SetActive(true);
            ShelfIconBoard.gameObject.SetActive(false);
            ShlefIcon.gameObject.SetActive(false);
            ShelfCount.SetActive(true);   
        }
    }

    public void ResetShelfView()
    {
        if (ShlefIcon == null)
            return;
        ShlefIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds the old tile to thinkingNodes and frees its node for walking, then takes the new tile,
    /// blocks its node and removes it from thinkingNodes. NodeID follows the new tile. Because the
    /// new tile is blocked last, the shelf's node ends non-walkable even when both tiles are the
    /// same.
    /// </summary>
    public void ChangeShelfNode(Tile _tile)
    {
        Singleton<SupermallEngine>.Instance.thinkingNodes.Add(tile);
        this.tile.node.Walkable = true;
        this.tile = _tile;
        this.shelf.NodeID = this.tile.node.Id;
        this.tile.node.Walkable = false;
        Singleton<SupermallEngine>.Instance.thinkingNodes.Remove(this.tile);       
    }

    /// <summary>
    /// Needs product from SetShelfView, since it reads its icon names. Organic items fill the first
    /// sprite slots; for example, with 5 items of which 2 are organic, sprites 0 and 1 use the
    /// organic icon and sprites 2 to 4 the regular one.
    /// </summary>
    public void SetShelfProduct(bool doNothandleIcon=false)
    {
        if (Count != null && Singleton<SupermallEngine>.Instance != null)
        {
           int productCount= Singleton<SupermallEngine>.Instance.Info.Shelves[shelfID].CurrentItemsCount;
            int orgProductCount = Singleton<SupermallEngine>.Instance.Info.Shelves[shelfID].OrgacnicItemCount;
            Sprite orgSprite = LoadAllAssets.GetProductIconO(product.OrganincProductIconName);

            Count.text = shelf.CurrentItemsCount.ToString();
            Count.font = Assets.SimpleLocalization.Localise.getFont();
            for (int i = 0; i < products.Length; i++)
            {
                if (productCount > i)
                {
                    
                    
                            if (orgProductCount > 0)
                            {
                                products[i].sprite = orgSprite;
                                products[i].gameObject.SetActive(true);
                                orgProductCount--;
                            }
                            else
                            {
                                products[i].sprite = LoadAllAssets.GetProductIcon(product.Name, true);
                                products[i].gameObject.SetActive(true);
                            }
                        
                    
                }
                else
                {
                    products[i].gameObject.SetActive(false);
                }
            }

            // On a dirty shelf, the first item sprite is hidden after the fill.
            if (isDirty)
            {
                SetDirtProduct(false);
            }

            if (shelf.CurrentItemsCount <= 0 && !doNothandleIcon)
            {

                this.Count.gameObject.SetActive(false);
                ShelfIconBoard.gameObject.SetActive(true);
                ShlefIcon.gameObject.SetActive(true);
                if (product.Qty <= 0)
                {
                    ShlefIcon.gameObject.SetActive(false);
                    ShelfIconSoldOut.gameObject.SetActive(true);
                }
                else
                    ShelfIconSoldOut.gameObject.SetActive(false);
                ShelfCount.SetActive(false);
            }
            else
            {

                this.Count.gameObject.SetActive(true);
                ShelfIconBoard.gameObject.SetActive(false);
                ShlefIcon.gameObject.SetActive(false);
                ShelfCount.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Toggles only the first item sprite.
    /// </summary>
    public void SetDirtProduct(bool enable)
    {
        products[0].gameObject.SetActive(enable);
    }

    float percent;
    /// <summary>
    /// Below 100, the count turns RedLite; otherwise it turns black. The text shows the product's
    /// inventory Qty rather than the shelf count. The loading bar width is the parent width times
    /// percent / 100; for example, a parent 200 wide at 30 percent gives 60. The value is not
    /// clamped, so percent over 100 makes the bar wider than its parent.
    /// </summary>
    public float Percent
    {
        get
        {
            return percent;
        }
        set
        {
            percent = value;
            if (percent < 100)
            {
                lowShelfHighlow.gameObject.SetActive(false);
                
                ProductCount.color = LoadAllAssets.Instance.RedLite;
            }
            else
            {
                ProductCount.color = new Color(0f,0f,0f);
                lowShelfHighlow.gameObject.SetActive(false);
            }
            ProductCount.text = product.Qty.ToString();
            ProductCount.font = Assets.SimpleLocalization.Localise.getFont();
            
            loadingsprite.rectTransform.sizeDelta = new Vector2((parentBoundsSprite.rectTransform.sizeDelta.x * percent) / 100, loadingsprite.rectTransform.sizeDelta.y);
        }
    }
    float demandPerncetage;
    /// <summary>
    /// Below 100, shows the low indicator in red and sets both animators to state 1. At 100 or
    /// above, hides it, sets it yellow and sets both animators to state 0.
    /// </summary>
    public float DemandPercentage
    {
        get
        {
            return demandPerncetage;
        }
        set
        {
            demandPerncetage = value;
            if (demandPerncetage < 100)
            {
                lowShelfHighlow.gameObject.SetActive(true);
                lowShelfHighlow.color = Color.red;
                lowShelfHighlow.GetComponent<Animator>().SetInteger(SupermallConstants.State, 1);
                shelfHighLowAnimator.SetInteger(SupermallConstants.State, 1);
            }
            else
            {
                lowShelfHighlow.gameObject.SetActive(false);
                lowShelfHighlow.color = Color.yellow;
                lowShelfHighlow.GetComponent<Animator>().SetInteger(SupermallConstants.State, 0);
                shelfHighLowAnimator.SetInteger(SupermallConstants.State, 0);
            }
        }
    }
    /// <summary>
    /// In IDLE or ASSIGN_SHELF the high/low bar is shown; in any other state it is hidden. The
    /// animator's object is reactivated in every branch if something had deactivated it.
    /// </summary>
    void LateUpdate()
    {
        if (SupermallEngine.State == SupermallEngine.STATE.IDLE || SupermallEngine.State == SupermallEngine.STATE.ASSIGN_SHELF)
        {
			if (percent < 100)
            {
                if (!shelfHighLowAnimator.gameObject.activeSelf)
                {
                    shelfHighLowAnimator.gameObject.SetActive(true);
                }
				highLowBar.SetActive(true);
            }
            else
            {
                highLowBar.SetActive(true);
                if (!shelfHighLowAnimator.gameObject.activeSelf)
                {
                    shelfHighLowAnimator.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            highLowBar.SetActive(false);
            if (!shelfHighLowAnimator.gameObject.activeSelf)
            {
                shelfHighLowAnimator.gameObject.SetActive(true);
            }
        }
        // The icon is re-picked every frame, so it switches to the organic icon as soon as
        // OrganicCount rises above zero.
        if (product != null)
        {
            if (product.OrganicCount > 0)
            {
                ShlefIcon.sprite = LoadAllAssets.GetProductIconO(product.OrganincProductIconName);
            }
            else
            {
                ShlefIcon.sprite = LoadAllAssets.GetProductIcon(product.Name, true);
            }
        }
    }
}

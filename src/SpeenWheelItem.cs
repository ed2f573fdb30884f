/*
 * Holds one wheel slot's reward type, product id and quantity, and shows a sprite matching that
 * type. SpinWheelHandler fills slots through setData during its reset, and GiftItemUI reads them
 * back when granting the prize. A slot marks itself as the wheel's selected item while it stays in
 * contact with another collider.
 */
using UnityEngine;
using UnityEngine.UI;




public class SpeenWheelItem : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public SPIN_ITEM_TYPE type;
    /// <summary>
    /// -1 means no product is assigned; reset restores it and isAlreadyAssinged compares against
    /// it.
    /// </summary>
    private int prodcutID = -1;
    private ProductInfo pInfo = null;
    private int Qty = 0;

    public int ProdcutID { get { return prodcutID; } }
    public int rewardQty { get { return Qty; } }
    /// <summary>
    /// Only the product link is cleared; quantity and sprite keep their last values until setData
    /// runs.
    /// </summary>
    public void reset()
    {
        pInfo = null;
        prodcutID = -1;
    }
    public ProductInfo Pinfo { get { return pInfo; } }
    public void setData(int _prodcutID, int _Qty)
    {
        prodcutID = _prodcutID;
        // The product lookup runs for every type, including the -1 id that non-product slots
        // receive.
        pInfo = Inventory.GetProduct(prodcutID);
        Qty = _Qty;
        switch (type)
        {
            case SPIN_ITEM_TYPE.SPIN_ITEM_COINS:
                {
                    spriteRenderer.sprite = LoadAllAssets.Coins;
                }
                break;
            case SPIN_ITEM_TYPE.SPIN_ITEM_GEMS:
                {
                    spriteRenderer.sprite = LoadAllAssets.Gems;
                }
                break;
            case SPIN_ITEM_TYPE.SPIN_ITEM_STAR:
                {
                    spriteRenderer.sprite = LoadAllAssets.Star;
                }
                break;
            case SPIN_ITEM_TYPE.SPIN_ITEM_NONE:
                {
                    spriteRenderer.sprite = null;
                }
                break;
            case SPIN_ITEM_TYPE.SPIN_ITEM_REPLAY:
                {
                    spriteRenderer.sprite = LoadAllAssets.Replay;
                }
                break;

            case SPIN_ITEM_TYPE.SPIN_ITEM_PRODCUT:
                {
                    // This depends on pInfo from the lookup above, so a product slot needs an id
                    // that Inventory.GetProduct resolves.
                    spriteRenderer.sprite = LoadAllAssets.GetProductIconO(pInfo.OrganincProductIconName);
                }
                break;
        }
    }

    /// <summary>
    /// This runs on every physics step of contact, so the last slot still touching when the wheel
    /// settles becomes the reward.
    /// </summary>
    void OnCollisionStay2D(Collision2D col)
    {
        SpinWheelHandler.Instance.currentItemSelected = this;


    }
}

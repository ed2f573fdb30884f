/*
 * Fills one product line of a seller package. It shows the localised name, the quantity as "xN"
 * for the given package id, and the product icon. Products that unlock at a level are shown as
 * coming soon.
 */
using UnityEngine;
using UnityEngine.UI;
public class SellerPakagesProductUI : MonoBehaviour
{
    public Text Name;
    public Text Price;
    public Text Qty;
    public Image Icon;
    public GameObject coin;

    public void SetData(SellerProduct _prouduct, int packId)
    {
        ProductInfo productInfo = Inventory.GetProduct(_prouduct.getProductID);
        Name.text   = Inventory.getProductNameLocalised(productInfo.Id);  
        Name.font   = Assets.SimpleLocalization.Localise.getFont();
        // Russian text uses a smaller font size, 19 instead of 24.
        if (Assets.SimpleLocalization.LocalizationManager.Language.Equals("Russian"))
            Name.fontSize = 19;
        else
            Name.fontSize = 24;
        Qty.text    = Util.AppendString("x", _prouduct.getQty(packId).ToString());
        Icon.sprite = LoadAllAssets.GetProductIcon(productInfo.Name, true);
        // A product with a positive UnlockLevel shows Coming Soon and "Level N". Its icon and
        // texts turn translucent black, and the coin and price are hidden.
        if (_prouduct.UnlockLevel > 0)
        {
            Name.text = SupermallConstants.Coming_Soon;
            Qty.text = Util.AppendString(SupermallConstants.Level," ", _prouduct.UnlockLevel.ToString());
            Icon.color = new Color(0,0,0,0.5f);
            Name.color = Icon.color;
            Qty.color = Icon.color;
            coin.SetActive(false);
            Price.gameObject.SetActive(false);
        }
    }
}

/*
 * Fills one sold-product row with earnings prefixed by a localized plus sign, a count shown as "x"
 * plus the number (for example "x5"), and the product icon.
 */
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

public class ProductSold : MonoBehaviour
{
    public Text earningsFromProduct;
    public Text soldCount;
    public Image Icon;

    public void setData(int earnings, int _soldCount, Sprite sp)
    {
        earningsFromProduct.text = Util.AppendString(LocalizationManager.getKritidevString("+"), earnings.ToString());
        soldCount.text = Util.AppendString("x", _soldCount.ToString());
        earningsFromProduct.font = Localise.getFont();
        Icon.sprite = sp;
    }
}

/*
 * One reward row of the special deal popup: it sets the icon sprite, the product name and the
 * original and new count texts, then gives all three texts the current localized font.
 */
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

public class SpecialDealProdcutUi : MonoBehaviour
{
    public Image icon;
    public Text prodcutName, originalCount, newCount;

    public void setData( Sprite sp, string _prodcutName, string _prodcutCount, string _newCount)
    {
        icon.sprite = sp;
        prodcutName.text = _prodcutName;
        originalCount.text = _prodcutCount;
        newCount.text = _newCount;
        prodcutName.font = Localise.getFont();
        originalCount.font = Localise.getFont();
        newCount.font = Localise.getFont();
    }
}

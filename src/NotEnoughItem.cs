/*
 * Fills one row of a shortage list with a product sprite, a count and a title, and applies the
 * current localisation font to both text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughItem : MonoBehaviour
{
    public Image icon;
    public Text contText;
    public Text Title;

    public void setData(Sprite sp, int count, string title)
    {
        icon.sprite = sp;
        contText.text = count.ToString();
        Title.text = title;
        Title.font = Assets.SimpleLocalization.Localise.getFont();
        contText.font = Assets.SimpleLocalization.Localise.getFont();
    }
}

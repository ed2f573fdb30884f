/*
 * Fills one gift slot of a deal panel with an icon, name, count and optional XP label. It also
 * keeps the raw count and the product name, which SurpriseDealUI reads later to play the
 * fly-to-barn effect after a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;

public class SurpriseDealProduct : MonoBehaviour {

    public Image icon;
    public Text prodcutName;
    public Text prodcutCcount;
    public string iconName;
    public string valueToadd;
    public Text extraXp;

    public string IconName
    {
        get
        {
            return iconName;
        }
    }

    public void setData(Sprite sp,string _prodcutName, string _prodcutCount,string iName,string _extraXp = null)
    {
        valueToadd = _prodcutCount;
        icon.sprite = sp;
        prodcutName.text = _prodcutName;
        prodcutCcount.text = "x" + _prodcutCount;
        iconName = iName;
        prodcutName.font = Localise.getFont();
        if(_extraXp != null && extraXp != null)
            extraXp.text = "+" + _extraXp + SupermallConstants.XP;
    }
      
}

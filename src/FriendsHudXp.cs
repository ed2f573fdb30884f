/*
 * Fills an XP panel once on enable, with no later refresh. It shows currentXp and currentsubXp
 * over the SubXp that XP.Instance returns for currentXp, sets localised fonts, and sizes a
 * progress bar from that ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendsHudXp : MonoBehaviour
{
    public Text txtCurrentXP;
    public Text txtSubXp;
    public RectTransform ProgressBar;
    public Image mainImage, coinIcon, xpBarImage;
    float percentage;

    void OnEnable()
    {
        txtCurrentXP.text = FriendsMapInfo.currentXp.ToString();
        txtSubXp.text = Util.AppendString(FriendsMapInfo.currentsubXp.ToString(), Assets.SimpleLocalization.LocalizationManager.getKritidevString("/"), XP.Instance.GetXPDetails(FriendsMapInfo.currentXp).SubXp.ToString());
        txtCurrentXP.font = Assets.SimpleLocalization.Localise.getFont();
        txtSubXp.font = Assets.SimpleLocalization.Localise.getFont();
        percentage = (FriendsMapInfo.currentsubXp * 100) / XP.Instance.GetXPDetails(FriendsMapInfo.currentXp).SubXp;
        // The percentage is capped at 100 so the bar stays within 170 units. For example, 50 of
        // 200 gives 25, which makes a width of 42.5.
        if (percentage >= 100)
        {
            percentage = 100;
        }
        ProgressBar.sizeDelta = new Vector2(170 * percentage / 100, ProgressBar.sizeDelta.y);
    }
}

/*
 * Mirrors the coin display for XP.Gems: OnEnable sets the localised font and the count, and Update
 * rewrites the count every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;

public class FriendsGemHud : MonoBehaviour
{
    public Text txtGems;
    public Image mainImage, plusIcon, coinIcon;
    void OnEnable()
    {
        txtGems.text = XP.Gems.ToString();
        txtGems.font = Localise.getFont();
    }

    void Update()
    {
        txtGems.text = XP.Gems.ToString();
    }
}

/*
 * Keeps a UI text showing XP.Coins: OnEnable sets the localised font and the value, and Update
 * rewrites the value every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;

public class FriendsCoinHud : MonoBehaviour
{
    public Text txtCoins;
    public Image mainImage, plusIcon, coinIcon;

    void OnEnable()
    {
        txtCoins.text = XP.Coins.ToString();
        txtCoins.font = Localise.getFont();
    }

    void Update()
    {
        txtCoins.text = XP.Coins.ToString();
    }
}

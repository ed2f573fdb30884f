/*
 * Fills one seller row in the marketplace list and opens that seller's shop when the row is
 * tapped. SetData writes the seller name and deal count, then greys out and disables the row when
 * the seller's unlock level is above the current XP, and decides whether to show the tutorial
 * hand. It keeps the seller and the map item view so that OnClick can pass them on to the seller
 * shop page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MarketSellerUI : Singleton<MarketSellerUI>
{
    public GameObject hand;
    public Text    SellerName;
    public GameObject    Lock;
    public Image   SellerIcon;
    public Image   ProductsIcon;
    public Color   Green;
    public Color   Red;
    public Text    Bottomtxt;
    public GameObject   ShipmentIcon;
    public Button  button;

    Seller     Seller;
    MapItemView itemview;

    public void SetData(Seller _seller, MapItemView _itemView)
    {
        Seller          = _seller;
        SellerName.text = _seller.SellerName;
        Bottomtxt.color = Green;
        // A positive deal count shows text such as "3 Deal available" in green, with the shipment
        // icon visible.
        if (_seller.getDealsAvailable() > 0)
        {
            Bottomtxt.text = Util.AppendString(_seller.getDealsAvailable().ToString(), " ", SupermallConstants.Deal, " ", SupermallConstants.availbale);
            Bottomtxt.font = Assets.SimpleLocalization.Localise.getFont();
            ShipmentIcon.SetActive(true);
        }
        else
        {
            Bottomtxt.text = string.Empty;
            // With no deals the text is empty and its colour is set to dark grey.
            Bottomtxt.color = new Color(0.3f,0.3f,0.3f,1.0f);
            ShipmentIcon.SetActive(false);
            Bottomtxt.font = Assets.SimpleLocalization.Localise.getFont();

        }
        // This check runs after the deal branch, so its red "Unlocks at Lvl N" text replaces any
        // deal text. For example, LevelForUnlcok 5 with CurrentXP 3 locks the row.
        if (Seller.LevelForUnlcok > XP.CurrentXP)
        {
            Lock.SetActive(true);
            SellerIcon.color = new Color(0.5f, 0.5f, 0.5f);
            ProductsIcon.color = new Color(0, 0, 0, 0.5f);
            Bottomtxt.color = Red;
            Bottomtxt.text = Util.AppendString(SupermallConstants.Unlocks_at_Lvl," ", Seller.LevelForUnlcok.ToString());
            Bottomtxt.font = Assets.SimpleLocalization.Localise.getFont();
            ShipmentIcon.SetActive(false);
            button.enabled=false;
        }
        itemview = _itemView;
        // The hand only appears on the seller with SellerID 0. It shows before the first deal is
        // bought, or outside the map scene until BuyDealInGameShown is set.
        if (!Singleton<FtueManager>.Instance.BaughtFirstDeal && _seller.SellerID == 0)
        {
            hand.SetActive(true);
        }
        else if (!Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && !Singleton<FtueManager>.Instance.BuyDealInGameShown && _seller.SellerID == 0)
        {
            hand.SetActive(true);
        }
        else
        {
            hand.SetActive(false);
        }
    }
    public void OnClick()
    {
        // The page is shown now and again one frame later by NextScreen. The shop's SetData runs
        // after the page is shown.
        StartCoroutine(NextScreen());
        UIManager.ShowPage(UI_PAGES_ID.SELLER_SHOP);
        SoundManager.Play(SOUND.BTN_CLICK);
        Singleton<SellerShopUI>.Instance.SetData(Seller, itemview);
    }

    System.Collections.IEnumerator NextScreen()
    {
        yield return null;
        UIManager.ShowPage(UI_PAGES_ID.SELLER_SHOP);
    }
}

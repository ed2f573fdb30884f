/*
 * Controls the seller shop page. SetData binds the seller's packages to a fixed array of row
 * widgets and remembers the map item view. TaskComplete broadcasts a finished package through a
 * static event and resets the market deal counter shown on screen. Close and Back hide the page,
 * but both do nothing while isAddingEffect is set. Outside the map scene, both also do nothing
 * until FtueManager's BuyDealInGameShown flag is true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SellerShopUI : Singleton<SellerShopUI>
{
    /// <summary>
    /// Static event that TaskComplete raises with the finished package; it is skipped while nobody
    /// is subscribed.
    /// </summary>
    public static event Action<SellerPackages >updateSellerPackage = null;

    public SellerShipmentPackagesUI[] Pakages;

    public Text samText;

    /// <summary>
    /// Static flag read by Close and Back. While it is true, neither of them hides the page.
    /// </summary>
    public static bool isAddingEffect = false;

    private MapItemView itemView;

    public void TaskComplete(SellerPackages sellerpkg) {
        if (updateSellerPackage != null)
            updateSellerPackage(sellerpkg);
        // The deal count is reset on the map item view captured by SetData when there is one.
        // Otherwise it is reset on the UiTest singleton, but only in one of the two gameplay
        // scenes.
        if(itemView != null)
        {
            itemView.setMarketDealCount(0);
        }
        else if(Util.getCurrentSceneName().Equals(SupermallConstants.GAMEPLAY_SCENE_NAME)||Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
        {
            Singleton<UiTest>.Instance.setMarketDealCount(0);
        }
    }

    public void SetData(Seller _Seller, MapItemView _itemView)
    {
        samText.text = SupermallConstants.Sam;
        samText.font = Assets.SimpleLocalization.Localise.getFont();
        // Only as many packages as there are row widgets are bound, and any extra packages are
        // ignored. Each package has its Parent set to this seller before its row receives it.
        for (int i = 0; i < _Seller.Packages.Count && i < Pakages.Length; i++)
        {
            SellerPackages pkgs = _Seller.Packages[i];
            pkgs.Parent = _Seller;
            Pakages[i].SetData(pkgs , _itemView);
        }
        this.itemView = _itemView;
    }
    
    public void Close()
    {
        if(isAddingEffect)
        {
            UnityEngine.Debug.Log("back pressed ");
            return;
        }
        UnityEngine.Debug.Log("back pressed ");
        // Outside the map scene, closing waits for BuyDealInGameShown. It then calls
        // notiffyCapacityCalculater, so every enabled capacity bar recalculates before the page
        // hides.
        if (!Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            if (!Singleton<FtueManager>.Instance.BuyDealInGameShown)
                return;
            StoreCapacityBarControl.notiffyCapacityCalculater();
        }
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BTN_CLICK);
        SoundManager.Stop(SOUND.MARKET);
        UIManager.HidePage(UI_PAGES_ID.SELLER_SHOP);
    }

    public void Back()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if (isAddingEffect)
            return;
        // Back applies the same scene and flag gate as Close, but it plays the click sound even
        // when the close is refused.
        if (!Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME)&&!Singleton<FtueManager>.Instance.BuyDealInGameShown)
            return;
        isAddingEffect = false;
        UIManager.HidePage(UI_PAGES_ID.SELLER_SHOP);
    }
}

/*
 * Builds the marketplace seller list. SetData clears the rows under MarketSellerParent and creates
 * one MarketSellerUI for each entry in Market.Sellers, taking seller data from the map item in the
 * map scene. Close stops the market sound and hides the page, but outside the map scene it stays
 * open until the in-game buy-deal tutorial flag is set. Awake publishes the instance through the
 * static Insatnce field.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MarketUI : MonoBehaviour
{
    public MarketSellerUI MarketSeller;
    public Transform      MarketSellerParent;
    public static MarketUI Insatnce;
    public static event Action<SellerPackages> updateSellerPackage;

    MapItemView view;

    void Awake()
    {
        Insatnce = this;
    }
    public string Test() { return string.Empty; }
    public void SetData(MapItemView _view)
    {
        SoundManager.Play(SOUND.MARKET);
        view = _view;
        // Destroy takes effect at the end of the frame, so childCount and GetChild(i) stay valid
        // while this loop runs.
        for (int i = 0; i < MarketSellerParent.childCount; i++)
        {
            Destroy(MarketSellerParent.GetChild(i).gameObject);
        }
        // The row count comes from Market.Sellers. In the map scene the data comes from
        // view.Item.Seller at the same index, so that list needs at least as many entries.
        for (int i = 0; i < Market.Sellers.Count; i++)
        {
            MarketSellerUI obj_seller = Instantiate(MarketSeller);
            obj_seller.transform.SetParent(MarketSellerParent);
            // SetParent keeps world scale by default, so the scale is reset to one under the new
            // parent.
            obj_seller.transform.localScale = Vector3.one;
            if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME)) {
                obj_seller.SetData(view.Item.Seller[i], _view);
            }else
                obj_seller.SetData(Market.Sellers[i], _view);
        }
    }
    public void Close()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        SoundManager.Stop(SOUND.MARKET);
        if (!Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            // Returns before HidePage, so the marketplace stays open.
            if (!Singleton<FtueManager>.Instance.BuyDealInGameShown)
                return;
            StoreCapacityBarControl.notiffyCapacityCalculater();
        }
        UIManager.HidePage(UI_PAGES_ID.MARKETPLACE);
    }
    public void TaskComplete(SellerPackages sellerpkg)
    {

    }
}

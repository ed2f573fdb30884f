/*
 * Shows one discounted product offer and sells it for gems. setData prices the product's quantity
 * from its production time, converts that to gems and takes about 30 percent off. dailyDealsBuy
 * checks gems and barn space, grants the items, removes this entry and asks AdvertisementManager
 * to refresh the deal list.
 */
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

public class DailyDealsUI : MonoBehaviour
{
	/// <summary>
	/// Percent taken off the gem price in setData.
	/// </summary>
	private static int percentInForGemsSale = 30;

	public Image productIcon;
	public Text productCountText;
    public Text productGemCostPrev;
    public Text productGemCost;
    public Text DailyDealsText;

	private ProductInfo pinfo;
	private int gemsToDeduct;
    private int count;

    public void setData(ProductInfo _pinfo)
    {
        pinfo = Inventory.GetProduct(_pinfo.Id);
        productIcon.sprite = LoadAllAssets.GetProductIconO(pinfo.OrganincProductIconName);
        count = _pinfo.Qty;
        // Uses integer division. A quantity of 10 with a production unit of 3 counts as 3 batches,
        // so with a time of 60 this gives 180.
        long time = ((long)_pinfo.Qty / pinfo.ProductionUnit) * pinfo.Time;
        int GemsAmountRequired = Util.CalculateGems(time);
        if (GemsAmountRequired == 1)
        {
			count = 6;
			count = _pinfo.Qty;
			time = ((long)count / pinfo.ProductionUnit) * pinfo.Time;
            GemsAmountRequired = Util.CalculateGems(time);
        }
		// For a gem price of 10, 30 percent is 3, leaving 7. The next two checks keep the deal at
		// least one gem cheaper and never below 1. A price of 1 rounds its discount to 0, is
		// dropped to 0, then raised back to 1.
		gemsToDeduct = GemsAmountRequired - Mathf.RoundToInt((float)(percentInForGemsSale * GemsAmountRequired) / 100f);
        if (gemsToDeduct == GemsAmountRequired)
        {
            gemsToDeduct = GemsAmountRequired - 1;
        }
        if (gemsToDeduct < 1)
        {
            gemsToDeduct = 1;
        }
        productCountText.text = count.ToString();
        productGemCostPrev.text = GemsAmountRequired.ToString();
        productGemCost.text = gemsToDeduct.ToString();
        DailyDealsText.text = SupermallConstants.Daily_deals;
        DailyDealsText.font = Localise.getFont();
    }
	public void dailyDealsBuy()
	{
        SoundManager.Play(SOUND.BTN_CLICK);
        if (XP.Gems >= gemsToDeduct)
        {
            // The barn must hold the current total plus the whole deal quantity; otherwise a
            // storage pop-up is shown and no gems are spent.
            if (GameEngine.xpDetails.BARN_CAPACITY >= Inventory.Instance.totalItems() + count)
            {
                Inventory.AddProductUnitQty((PRODUCT_IDS)pinfo.Id, count);
                XP.Gems -= gemsToDeduct;
                Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Gems_Key, gemsToDeduct, "DailyDeals");
                Sprite sprt = LoadAllAssets.GetProductIconO(pinfo.OrganincProductIconName);
                HudEffect.Insatnce.Effect(this.transform.position, EFFECT_TYPE.BARN, count.ToString(), sprt);
                // Destroy takes effect at the end of the frame, so the refresh call below still
                // runs.
                Destroy(this.gameObject);
                AdvertisementManager.Instance.updateText();
            }
            else
            {
                UIManager.ShowPage(UI_PAGES_ID.POP_UP);
                Singleton<PopUp>.Instance.SetData(this, SupermallConstants.Barn_Capacity, SupermallConstants.You_dont_have_enough_storage_to_continue, PopUp.PopUpType.ITEMS_SHORTAGE, PopUp.Type.CONFIRMATION);
            }
        }
        else
        {
            // With too few gems the shop opens instead.
            UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
            ShopScreen.Instance.setData(0);
        }
	}
}

/*
 * Fills the market renovation popup with its message, profit text, wooden-block and gem costs, and
 * the number of blocks the player holds, and handles Buy and Cancel. Every cost comes from the
 * MallUpgrader singleton, so the figures shown match those charged in Buy unless MallUpgrader
 * changes in between. Buy charges only when both gems and blocks are sufficient, then asks
 * MallUpgrader to upgrade.
 */
using Assets.SimpleLocalization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MalllUpgradePopupHandler : MonoBehaviour
{
    public Text Title, messege, profitMessege, woodsCountText, gemsCountText, woodsCurrentCountText, cancelText, buyText;

    private void OnEnable()
    {
        this.setData();
    }

    private void setData()
    {
        buyText.text = SupermallConstants.Buy;
        cancelText.text = SupermallConstants.Cancel;

        messege.text = MallUpgrader.getMessegeForUpgrade();
        profitMessege.text = MallUpgrader.getProfitMessegeForUpgrade();

        woodsCountText.text = Singleton<MallUpgrader>.Instance.woodenBlocksRequired.ToString();
        gemsCountText.text = Singleton<MallUpgrader>.Instance.gemsBlocksRequired.ToString();

        ProductInfo temp = Inventory.getProduct(PRODUCT_IDS.Blocks);
        woodsCurrentCountText.text = temp.Qty.ToString();
        Title.text = SupermallConstants.Market_Renovation;

        buyText.font = Assets.SimpleLocalization.Localise.getFont();
        cancelText.font = Assets.SimpleLocalization.Localise.getFont();
        messege.font = Assets.SimpleLocalization.Localise.getFont();

        profitMessege.font = Assets.SimpleLocalization.Localise.getFont();
        woodsCountText.font = Assets.SimpleLocalization.Localise.getFont();
        gemsCountText.font = Assets.SimpleLocalization.Localise.getFont();
        woodsCurrentCountText.font = Assets.SimpleLocalization.Localise.getFont();
        Title.font = Assets.SimpleLocalization.Localise.getFont();

        // The held count shows red when it is below the blocks required and green otherwise; for
        // example, 8 held against 10 required shows red.
        if (temp.Qty < Singleton<MallUpgrader>.Instance.woodenBlocksRequired)
        {
            woodsCurrentCountText.color = LoadAllAssets.Instance.RedDark;
        }
        else
        {
            woodsCurrentCountText.color = LoadAllAssets.Instance.greenDark;
        }
    }

    public void Buy()
    {
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.ITEM_CLICK);
        bool canBuy = false;
        // The popup is hidden before any check, so every outcome leaves it closed, whether or not
        // the upgrade goes through.
        UIManager.HidePage(UI_PAGES_ID.MallUpGradePopup);

        ProductInfo temp = Inventory.GetProduct(PRODUCT_IDS.Blocks);

        // Gems are checked first, and too few gems opens the shop page whatever the block count.
        // With enough gems but too few blocks, the missing-resource page opens and lists the full
        // block requirement rather than the shortfall.
        if (XP.Gems >= Singleton<MallUpgrader>.Instance.gemsBlocksRequired)
        {
            if (temp.Qty >= Singleton<MallUpgrader>.Instance.woodenBlocksRequired)
            {
                 canBuy = true;
            }
            else
            {
                UIManager.ShowPage(UI_PAGES_ID.MISSING_RESOURCE);
                List<ProductInfo> productInfo = new List<ProductInfo>();
                productInfo.Add(new ProductInfo(temp.Id, Singleton<MallUpgrader>.Instance.woodenBlocksRequired, temp.Name));

                Singleton<NotEnoughResourceHandler>.Instance.setData(productInfo, NOT_ENOUGH_RESOURCE_TYPE.TYPE_MALL_UPGRADE);
            }
        }
        else
        {
             UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
             ShopScreen.Instance.setData(0);
        }

        // Both charges happen only on success. Gems are removed and logged, blocks are removed
        // from the inventory, and then the upgrade is applied and logged.
        if (canBuy)
        {
            XP.Gems -= Singleton<MallUpgrader>.Instance.gemsBlocksRequired;
            Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Gems_Key, Singleton<MallUpgrader>.Instance.gemsBlocksRequired, CustomAnalytics.event_Red_Gift_Box_Purchased);

            Inventory.GetProduct(PRODUCT_IDS.Blocks).RemoveCount(Singleton<MallUpgrader>.Instance.woodenBlocksRequired);

            Singleton<MallUpgrader>.Instance.updgrade();

            Singleton<CustomAnalytics>.Instance.logRedGiftBoxPurchased();
        }
    }

    public void Cancel()
    {
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.ITEM_CLICK);
        UIManager.HidePage(UI_PAGES_ID.MallUpGradePopup);
    }
}

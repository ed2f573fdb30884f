/*
 * Shows the one-time special deal popup. Each enable refills the localized labels, one reward row
 * per gift item of SellerManagement's current deal, and the store price from Purchaser, and
 * LateUpdate keeps the countdown current. Buy only hands the purchase to Purchaser with this
 * component as callback. actualBuy grants the gem and coin rewards, marks the deal bought, closes
 * the page and queues a storage save.
 */
using Assets.SimpleLocalization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpecialDealOneTimeUI : MonoBehaviour {
    public Text titleText, messegeText;
    public Text CancelText;
    /// <summary>
    /// Rows are filled by gift-item index, so there must be at least as many rows as gift items.
    /// </summary>
    public List<SpecialDealProdcutUi> prodcutsUI;
    public Sprite coinSprite, gemsSprite;
    public Text totalCoinsRequired;
    public Text timeRemaining, timeText;

    void OnEnable () {
        setData();
	}

    public void setData()
    {
        titleText.text = SupermallConstants.Special_Deal;
        CancelText.text = SupermallConstants.Cancel;
        messegeText.text = SupermallConstants.You_are_Selected_for_a_Major_Discount;

        titleText.font = Localise.getFont();
        CancelText.font = Localise.getFont();
        messegeText.font = Localise.getFont();

        // Assumes a current deal exists; in this class only LateUpdate checks it for null.
        Deal deal = SellerManagement.getInstance().currentDeal;
        // Row i shows half the reward as the original count and the full reward as the new count,
        // using integer division: 50 shows 25 and 50, and 51 shows 25 and 51. Gift types other
        // than coins and gems leave their row unchanged.
        for (int i = 0; i < deal.actualDeal.dealItemsToGift.Count; i++)
        {
            if (deal.actualDeal.dealItemsToGift[i].type == DealItemType.Item_coins)
            {
                prodcutsUI[i].setData(coinSprite, SupermallConstants.Coins, (deal.actualDeal.dealItemsToGift[i].countToReward/2).ToString(), deal.actualDeal.dealItemsToGift[i].countToReward.ToString());
            }
            else if (deal.actualDeal.dealItemsToGift[i].type == DealItemType.Item_gems)
            {
                prodcutsUI[i].setData(gemsSprite, SupermallConstants.Gems, (deal.actualDeal.dealItemsToGift[i].countToReward / 2).ToString(), deal.actualDeal.dealItemsToGift[i].countToReward.ToString());
            }
        }
        totalCoinsRequired.text = Purchaser.Instance.getProdcut(PURCHASE_ID.DEAL_SPECIAL_ONE_TIME).Price;
    }

    public void Close()
    {
        // Stopping first makes the click restart when it is already playing.
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BTN_CLICK);
        UIManager.HidePage(UI_PAGES_ID.SpecialDealsOneTime);
    }

    /// <summary>
    /// Grants each gem or coin gift, with an analytics source event and a HUD effect at the popup's
    /// position.
    /// </summary>
    public void actualBuy()
    {
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BUY_ITEM);
        Deal deal = SellerManagement.getInstance().currentDeal;
        for (int i = 0; i < deal.actualDeal.dealItemsToGift.Count; i++)
        {
            if (deal.actualDeal.dealItemsToGift[i].type == DealItemType.Item_gems)
            {
                XP.Gems += deal.actualDeal.dealItemsToGift[i].countToReward;
                Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Gems_Key, deal.actualDeal.dealItemsToGift[i].countToReward, "Special Deal");
                HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.GEMS, deal.actualDeal.dealItemsToGift[i].countToReward.ToString());
            }
            else if (deal.actualDeal.dealItemsToGift[i].type == DealItemType.Item_coins)
            {
                XP.Coins += deal.actualDeal.dealItemsToGift[i].countToReward;
                Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Coins_Key, deal.actualDeal.dealItemsToGift[i].countToReward, "Special Deal");
                HudEffect.Insatnce.Effect(transform.position, EFFECT_TYPE.COINS, deal.actualDeal.dealItemsToGift[i].countToReward.ToString());
            }
        }
        // isBaught is set before the page closes and before the save request is queued.
        SellerManagement.getInstance().currentDeal.isBaught = true;
        Close();
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);
    }

    /// <summary>
    /// Grants nothing itself; it registers this component as Purchaser's callback and starts the
    /// purchase.
    /// </summary>
    public void Buy()
    {
        Purchaser.Instance.purchaseCallBack = this;
        Purchaser.Instance.purchase(PURCHASE_ID.DEAL_SPECIAL_ONE_TIME);
    }

    /// <summary>
    /// While a deal is pending, the label and remaining time are shown every frame; once time runs
    /// out, both texts are hidden. Visibility changes only when it differs, and nothing happens
    /// when there is no current deal.
    /// </summary>
    void LateUpdate()
    {
        Deal actualDeal = SellerManagement.getInstance().currentDeal;

        if (actualDeal != null)
        {
            if (actualDeal.getRemainingTime() > 0)
            {
                if (!timeRemaining.gameObject.active)
                {
                    timeRemaining.gameObject.SetActive(true);
                    timeText.gameObject.SetActive(true);
                }
                timeRemaining.text = SupermallConstants.Time_left;
                timeRemaining.font = Localise.getFont();
                timeText.text = Util.GetTimeStringfromMilliseconnds(actualDeal.getRemainingTime());
            }
            else
            {
                if (timeRemaining.gameObject.active)
                {                
                    timeRemaining.gameObject.SetActive(false);
                    timeText.gameObject.SetActive(false);
                }
            }
        }
    }
}

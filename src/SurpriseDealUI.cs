/*
 * Shows and settles the seller's current deal. On every enable, setData rebuilds the gift slots
 * from the deal. Plain DEAL offers are priced in coins from the items' selling costs minus a
 * discount and are paid in Buy. The other deal types show a store price and go through Purchaser,
 * which gets this object as its callback. After a grant, the AddEffect coroutine plays one effect
 * per gift, marks the deal bought and closes the page. The static isAddingEffect flag blocks Close
 * until that finishes, and LateUpdate keeps the countdown current.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Assets.SimpleLocalization;

public class SurpriseDealUI : MonoBehaviour
{
    public Text titleText;
    public Text messegeText;
    public Text dontneedText;
    public Text laterText;
    public List<SurpriseDealProduct> prodcutsUI;
    
    public Sprite coinSprite;
    public Sprite gemsSprite;
    public Text totalCoinsRequired;
    public Text timeRequired;
    public Text timeText;
    public Text xpText;

    private static int PROFIT_TO_CONSIDER = 25;
   
    /// <summary>
    /// The coin price set in setData and checked and deducted in Buy; it is meaningful only for
    /// DEAL offers.
    /// </summary>
    private int totalCoins;
    /// <summary>
    /// Set in setData and read later by Buy to choose which XP amount to grant.
    /// </summary>
    private bool isShortDeal = false;

    /// <summary>
    /// Static, so it is shared by every deal page; it is true from the start of AddEffect until
    /// that coroutine ends.
    /// </summary>
    public static bool isAddingEffect;

    

    void OnEnable()
    {
        setData();
    }

    public void setData()
    {
        

        // The XP panel is shown only for DEAL offers. A first gift count of exactly 6 marks a
        // short deal, which shows shortDeal_Xp; any other count shows longDeal_Xp.
        SellerManagement.isShowingSellerHelp = false;
        dontneedText.text = SupermallConstants.Dont_Need;
        laterText.text = SupermallConstants.Later;
        
        dontneedText.font = Localise.getFont();
        laterText.font = Localise.getFont();

        // Every slot is reset and hidden first, so slots left over from a previously shown deal do
        // not stay visible.
        totalCoins = 0;
        for (int i = 0; i < prodcutsUI.Count; i++)    
            prodcutsUI[i].gameObject.SetActive(false);

        isShortDeal = false;
        Deal deal = SellerManagement.getInstance().currentDeal;
        if (deal != null && deal.dealID == Deal_Type.DEAL_SURPRISE)
        {            
            xpText.transform.parent.gameObject.SetActive(true);
            if (deal.actualDeal.dealItemsToGift[0].countToReward == 6)
                isShortDeal = true;
            else
                isShortDeal = false;

            if (isShortDeal)            
                xpText.text = "+" + SellerManagement.shortDeal_Xp  + SupermallConstants.XP;
            
            else           
                xpText.text = "+" + SellerManagement.longDeal_Xp  + SupermallConstants.XP ;
            
        }
        else 
        {
            if (xpText != null)
                 xpText.transform.parent.gameObject.SetActive(false);
        }

        if (deal != null)
        {
            if (deal.dealID == Deal_Type.DEAL_SURPRISE || deal.dealID == Deal_Type.DEAL_SURPRISE_ONE_TIME || deal.dealID == Deal_Type.DEAL_SPECIAL_OFFER_1 || deal.dealID == Deal_Type.DEAL_SPECIAL_OFFER_2)
            {
                for (int i = 0; i < deal.actualDeal.dealItemsToGift.Count; i++)
                {
                    // Gifts beyond the number of slots are not displayed.
                    if (i >= prodcutsUI.Count)
                        break;
                    if (deal.actualDeal.dealItemsToGift[i].type == DealItemType.Item_Product)
                    {
                        prodcutsUI[i].gameObject.SetActive(true);
                        // If the product lookup returns null, the slot is hidden again and adds
                        // nothing to the price.
                        ProductInfo _prodcut = Inventory.GetProduct(deal.actualDeal.dealItemsToGift[i].prodcutID);
                        if (_prodcut != null)
                        {
                            // Example: 10 items with a selling cost of 12.5 add 125 coins to the
                            // price.
                            totalCoins += Mathf.RoundToInt(deal.actualDeal.dealItemsToGift[i].countToReward * _prodcut.SellingCost);
                            // The production time is the number of production batches the reward
                            // covers times the time per batch.
                            long time = (deal.actualDeal.dealItemsToGift[i].countToReward / _prodcut.ProductionUnit) * _prodcut.Time;
                         
                            int xpPerDeal = Util.CalculateXp(time);
                            // The per-item XP is half the calculated value, floored by integer
                            // division and raised to at least 1. A calculated 3 gives 1, and a
                            // calculated 1 gives 0, which becomes 1.
                            xpPerDeal = xpPerDeal / 2;
                            if (xpPerDeal < 1)
                                xpPerDeal = 1;
                            prodcutsUI[i].setData(LoadAllAssets.GetProductIconO(_prodcut.OrganincProductIconName), Inventory.getProductNameLocalised(_prodcut.Id), deal.actualDeal.dealItemsToGift[i].countToReward.ToString(), _prodcut.Name, xpPerDeal.ToString());
                        }
                        else prodcutsUI[i].gameObject.SetActive(false);


                    }
                    else if (deal.actualDeal.dealItemsToGift[i].type == DealItemType.Item_coins)
                    {
                        prodcutsUI[i].gameObject.SetActive(true);
                        prodcutsUI[i].setData(coinSprite, SupermallConstants.Coins, deal.actualDeal.dealItemsToGift[i].countToReward.ToString(), SupermallConstants.Coins);
                        
                    }
                    else if (deal.actualDeal.dealItemsToGift[i].type == DealItemType.Item_gems)
                    {
                        prodcutsUI[i].gameObject.SetActive(true);
                        prodcutsUI[i].setData(gemsSprite, SupermallConstants.Gems, deal.actualDeal.dealItemsToGift[i].countToReward.ToString(), SupermallConstants.Gems);
                    }                     

                }

            }
        }

        // The discount depends on the sum. Example: a sum of 300 becomes a price of 200, and a sum
        // of 150 becomes 100.
        if (totalCoins > 200)
            totalCoins -= 100;
        else
            totalCoins -= 50;
        titleText.font = Localise.getFont();
        messegeText.font = Localise.getFont();

        // The three store-paid types show the store's price string for their own product;
        // everything else shows the coin total.
        if (deal.dealID == Deal_Type.DEAL_SURPRISE_ONE_TIME || deal.dealID == Deal_Type.DEAL_SPECIAL_OFFER_1 || deal.dealID == Deal_Type.DEAL_SPECIAL_OFFER_2)
        {
            switch (deal.dealID)
            {
                case Deal_Type.DEAL_SURPRISE_ONE_TIME:
                    titleText.text = SupermallConstants.Surprise_Deal;
                    messegeText.text = SupermallConstants.Get_these_unique_items;
                    totalCoinsRequired.text = Purchaser.Instance.getProdcut(PURCHASE_ID.DEAL_SURPRISE_ONE_TIME).Price;
                    break;
                case Deal_Type.DEAL_SPECIAL_OFFER_1:
                    titleText.text = SupermallConstants.Surprise_Deal;
                    messegeText.text = SupermallConstants.Get_these_unique_items;
                    totalCoinsRequired.text = Purchaser.Instance.getProdcut(PURCHASE_ID.DEAL_SPECIAL_OFFER_1).Price;
                    break;
                case Deal_Type.DEAL_SPECIAL_OFFER_2:
                    titleText.text = SupermallConstants.Surprise_Deal;
                    messegeText.text = SupermallConstants.Get_these_unique_items;
                    totalCoinsRequired.text = Purchaser.Instance.getProdcut(PURCHASE_ID.DEAL_SPECIAL_OFFER_2).Price;
                    break;
            }
        }
        else
        {
            titleText.text = SupermallConstants.Surprise_Deal;
            messegeText.text = SupermallConstants.Would_you_like_to_sell_this_new_unique_items_in_your_market;
            totalCoinsRequired.text = totalCoins.ToString();
        }
    }

    /// <summary>
    /// Returns while the effects are still running, so the page stays up until AddEffect closes it.
    /// </summary>
    public void Close()
    {
        if (isAddingEffect)
            return;
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BTN_CLICK);

        // The same component serves two pages, so the GameObject name decides which page is
        // hidden. Renaming the object changes which page this call hides.
        if (gameObject.name.Equals("SupriseDealsOneTime"))
            UIManager.HidePage(UI_PAGES_ID.SupriseDealsOneTime);
        else
            UIManager.HidePage(UI_PAGES_ID.SupriseDeals);

        SellerManagement.isShowingSellerHelp = false;
    }

    public void NotNow()
    {
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BTN_CLICK);
        if (gameObject.name.Equals("SupriseDealsOneTime"))
            UIManager.HidePage(UI_PAGES_ID.SupriseDealsOneTime);
        else
            UIManager.HidePage(UI_PAGES_ID.SupriseDeals);

        SellerManagement.isShowingSellerHelp = false;
        // Declining also marks the deal as bought, so it is used up, and then the state is saved.
        SellerManagement.getInstance().currentDeal.isBaught = true;
        HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);



    }

    /// <summary>
    /// Grants a deal without charging coins. Only barn items count toward the capacity check, while
    /// coins and gems are added straight to XP with an analytics event and a HUD effect.
    /// </summary>
    public void actualPurchase()
    {
        Deal deal = SellerManagement.getInstance().currentDeal;

        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BUY_ITEM);
        int totalCount = 0;
        for (int i = 0; i < deal.actualDeal.dealItemsToGift.Count; i++)
        {
            if (deal.actualDeal.dealItemsToGift[i].type == DealItemType.Item_Product)
                totalCount += deal.actualDeal.dealItemsToGift[i].countToReward;
        }

        // If capacity is short, a popup opens and the method returns before anything is granted.
        if (GameEngine.xpDetails.BARN_CAPACITY < Inventory.Instance.totalItems() + totalCount)
        {
            UIManager.ShowPage(UI_PAGES_ID.POP_UP);
            PopUp.Instance.SetData<SurpriseDealUI>(this, SupermallConstants.Barn_Capacity, SupermallConstants.You_dont_have_enough_storage_to_continue, PopUp.PopUpType.ITEMS_SHORTAGE, PopUp.Type.CONFIRMATION);
            return;
        }

        for (int i = 0; i < deal.actualDeal.dealItemsToGift.Count; i++)
        {
            if (deal.actualDeal.dealItemsToGift[i].type == DealItemType.Item_Product)
            {
                ProductInfo _prodcut = Inventory.GetProduct(deal.actualDeal.dealItemsToGift[i].prodcutID);
                _prodcut.AddCount(deal.actualDeal.dealItemsToGift[i].countToReward, true, true);
            }
            else if (deal.actualDeal.dealItemsToGift[i].type == DealItemType.Item_gems)
            {
                XP.Gems += deal.actualDeal.dealItemsToGift[i].countToReward;
                CustomAnalytics.Instance.logSourceEvent(CustomAnalytics.Gems_Key, deal.actualDeal.dealItemsToGift[i].countToReward, "Surprise Deal one time");
                HudEffect.Insatnce.Effect(this.transform.position,EFFECT_TYPE.GEMS, deal.actualDeal.dealItemsToGift[i].countToReward.ToString());
            }
            else if (deal.actualDeal.dealItemsToGift[i].type == DealItemType.Item_coins)
            {
                XP.Coins += deal.actualDeal.dealItemsToGift[i].countToReward;
                CustomAnalytics.Instance.logSourceEvent(CustomAnalytics.Coins_Key, deal.actualDeal.dealItemsToGift[i].countToReward, "Surprise Deal one time");
                HudEffect.Insatnce.Effect(this.transform.position,EFFECT_TYPE.COINS, deal.actualDeal.dealItemsToGift[i].countToReward.ToString());
            }
        }

        // The flag is raised before the coroutine starts, so Close is blocked while the effects
        // run.
        isAddingEffect = true;
        StartCoroutine("AddEffect");

        HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);



    }

    /// <summary>
    /// Store-paid deal types register this object as Purchaser's callback and start the store
    /// purchase. DEAL offers are paid from coins here; if there are not enough coins, the shop
    /// screen opens instead.
    /// </summary>
    public void Buy()
    {
        Deal deal = SellerManagement.getInstance().currentDeal;
        if (deal.dealID == Deal_Type.DEAL_SURPRISE_ONE_TIME || deal.dealID == Deal_Type.DEAL_SPECIAL_OFFER_1 || deal.dealID == Deal_Type.DEAL_SPECIAL_OFFER_2)
        {
            Purchaser.Instance.purchaseCallBack = this;
            switch (deal.dealID)
            {
                case Deal_Type.DEAL_SURPRISE_ONE_TIME:
                    Purchaser.Instance.purchase(PURCHASE_ID.DEAL_SURPRISE_ONE_TIME);
                    break;
                case Deal_Type.DEAL_SPECIAL_OFFER_1:
                    Purchaser.Instance.purchase(PURCHASE_ID.DEAL_SPECIAL_OFFER_1);
                    break;
                case Deal_Type.DEAL_SPECIAL_OFFER_2:
                    Purchaser.Instance.purchase(PURCHASE_ID.DEAL_SPECIAL_OFFER_2);
                    break;
            }
        }
        else
        {
            if (totalCoins <= XP.Coins)
            {
                CustomAnalytics.Instance.SellerDealBaught(deal.dealID.ToString(), CustomAnalytics.Coins_Key);
                SoundManager.Stop(SOUND.BTN_CLICK);
                SoundManager.Play(SOUND.BUY_ITEM);


                int totalCount = 0;
                // Every gift entry counts toward capacity on this path, whatever its type.
                for (int i = 0; i < deal.actualDeal.dealItemsToGift.Count; i++)
                    totalCount += deal.actualDeal.dealItemsToGift[i].countToReward;



                // The capacity check comes before the deduction, so a failed check leaves the
                // player's coins untouched.
                if (GameEngine.xpDetails.BARN_CAPACITY < Inventory.Instance.totalItems() + totalCount) {
                    UIManager.ShowPage(UI_PAGES_ID.POP_UP);
                    PopUp.Instance.SetData<SurpriseDealUI>(this, SupermallConstants.Barn_Capacity, SupermallConstants.You_dont_have_enough_storage_to_continue, PopUp.PopUpType.ITEMS_SHORTAGE, PopUp.Type.CONFIRMATION);
                    return;
                }


                XP.Coins -= totalCoins;
                CustomAnalytics.Instance.logSinkEvent(CustomAnalytics.Coins_Key, totalCoins, "Surprise future item deal");

                for (int i = 0; i < deal.actualDeal.dealItemsToGift.Count; i++)
                {
                    ProductInfo _prodcut = Inventory.GetProduct(deal.actualDeal.dealItemsToGift[i].prodcutID);
                    // A gift that is no product, which setData left out of the price, is skipped.
                    if (_prodcut == null)
                        continue;
                    _prodcut.AddCount(deal.actualDeal.dealItemsToGift[i].countToReward, true, true);
                    // Marks each product as coming from the seller after its count is added.
                    _prodcut.BFromSeller = true;
                }
                isAddingEffect = true;
                
                StartCoroutine("AddEffect");
                if (isShortDeal)
                {
                    XP.CurrentSubXP += SellerManagement.shortDeal_Xp;
                    // The XP label's position is converted from world to viewport to screen
                    // coordinates so that the HUD effect starts where the label is.
                    Vector3 pos = CameraController.mainCamera.WorldToViewportPoint(xpText.transform.position);
                    pos = CameraController.mainCamera.ViewportToScreenPoint(pos);
                    HudEffect.Insatnce.Effect(pos, EFFECT_TYPE.XP, SellerManagement.shortDeal_Xp.ToString());
                }
                else
                {
                    XP.CurrentSubXP += SellerManagement.longDeal_Xp;
                    Vector3 pos = CameraController.mainCamera.WorldToViewportPoint(xpText.transform.position);
                    pos = CameraController.mainCamera.ViewportToScreenPoint(pos);
                    HudEffect.Insatnce.Effect(pos, EFFECT_TYPE.XP, SellerManagement.longDeal_Xp.ToString());
                }

                HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);

            }
            else
            {
                UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
                ShopScreen.Instance.setData(1);
            }
        }

    }

    /// <summary>
    /// Runs one gift per 0.1 seconds, including the waits for gifts that play no effect. It flies
    /// each visible barn item to the barn using the product name with "_o" added as the icon.
    /// </summary>
    IEnumerator AddEffect()
    {
        Deal deal = SellerManagement.getInstance().currentDeal;
        for (int i = 0; i < deal.actualDeal.dealItemsToGift.Count; i++)
        {
            if (i < prodcutsUI.Count && prodcutsUI[i].gameObject.activeSelf && deal.actualDeal.dealItemsToGift[i].type == DealItemType.Item_Product)
            {
                Sprite _sprite = LoadAllAssets.GetProductIconO(prodcutsUI[i].IconName + "_o");
                // On the map scene the icon's position is converted through the main camera to
                // screen coordinates; on other scenes it is passed unchanged.
                if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                {
                    Vector3 pos = CameraController.mainCamera.WorldToViewportPoint(prodcutsUI[i].icon.transform.position);
                    pos = CameraController.mainCamera.ViewportToScreenPoint(pos);
                    HudEffect.Insatnce.Effect(pos, EFFECT_TYPE.BARN, "" + prodcutsUI[i].valueToadd, _sprite);
                }
                else
                {
                    HudEffect.Insatnce.Effect(prodcutsUI[i].icon.transform.position, EFFECT_TYPE.BARN, "" + prodcutsUI[i].valueToadd, _sprite);
                }
            }
             yield return new WaitForSeconds(0.1f);
        }
        // The flag must be cleared before Close, because Close returns early while the flag is
        // still set.
        isAddingEffect = false;
        SellerManagement.getInstance().currentDeal.isBaught = true;
        Close();
    }

    /// <summary>
    /// Runs every frame while the page is active. The remaining time is in milliseconds. The labels
    /// are switched on or off only when their visibility needs to change, and the text is rewritten
    /// on every frame while time remains.
    /// </summary>
    void LateUpdate()
    {
        Deal deal = SellerManagement.getInstance().currentDeal;
        if (deal != null)
        {
            if (deal.getRemainingTime() > 0)
            {
                if (!(timeRequired.gameObject.active))
                {
                    timeRequired.gameObject.SetActive(true);
                    timeText.gameObject.SetActive(true);
                }
                timeRequired.text = SupermallConstants.Time_left;
                timeRequired.font = Localise.getFont();
                timeText.text = Util.GetTimeStringfromMilliseconnds(deal.getRemainingTime());
            }
            else
            {
                if (timeRequired.gameObject.active)
                {

                    timeRequired.gameObject.SetActive(false);
                    timeText.gameObject.SetActive(false);
                }
            }

        }


    }
}

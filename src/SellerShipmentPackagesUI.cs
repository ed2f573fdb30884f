/*
 * Shows one seller deal card in the seller shop and handles buying the deal and skipping its
 * cooldown. SetData fills the card from a SellerPackages: offer or buy label, tutorial hand,
 * locked or open state, product rows, and a coin price equal to the items' summed selling value
 * minus a fixed profit. BuyPackages checks tutorial gates, coins and barn capacity, takes the
 * coins and adds the items to the inventory. It then starts AddEffect, which plays item effects
 * and starts a cooldown Job by setting State to 0. While State is 0, LateUpdate refreshes the
 * timer and gem cost, and Skip spends gems to finish the Job. AvaliableNow, subscribed only while
 * the card is enabled, restores the card when its package becomes available again.
 */
using System.Collections;
 
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;
 
public class SellerShipmentPackagesUI : MonoBehaviour
{
    public     Animator 						profitAnimator;
    /// <summary>
    /// Shared by all cards. In every state it decides whether the Timer's first child (the skip
    /// control) is active.
    /// </summary>
    public static bool  EnableSkip = false;
    public     GameObject                       newGameOBject;
    public     GameObject                       hand;
    public     GameObject[]                     Icons;
    public     Text                             GemPrice;
    public     Text                             ShipmentName;
    public     Text                             PackagePrice;
    public     GameObject                       Lock;
    public     Image                            Bg;
    public     Button                           Btn;
    public     Text                             Timer;
    public     SellerPakagesProductUI[]         PakagesProduct;
    public     Color                            tintColor;
    public     Text 							profitText;
    public     Text                             OffetText;
    /// <summary>
    /// Below this XP the last product of a package is left out everywhere: display, price, capacity
    /// check and inventory add. Its row is hidden too.
    /// </summary>
    public     static int ADD_APPLE_TO_PACKAGE = 5;
    /// <summary>
    /// Coin cost, written by SetData and AvaliableNow and read by BuyPackages. Each item's value is
    /// truncated to int before adding, so it holds whole numbers.
    /// </summary>
    private    float                            price = 0;

    public     Text                             buyText;
    public     Text                             profitTxt;
    public     Text                             newText;
    /// <summary>
    /// Subtracted from the summed selling value for PackageId 0; package2_Profit is used for every
    /// other id.
    /// </summary>
    private static int package1_Profit  = 20;
    private static int package2_Profit = 35;
    SellerPackages PakageProduct;
    MapItemView itemView;

    /// <summary>
    /// Subscribing only while enabled keeps inactive cards from reacting to availability events.
    /// </summary>
    void OnEnable()
    {
        SellerShopUI.updateSellerPackage += AvaliableNow;
    }

    void OnDisable()
    {
        SellerShopUI.updateSellerPackage -= AvaliableNow;
    }

    public void SetData(SellerPackages pakage, MapItemView _itemView)
    {
        OffetText.font = Localise.getFont();
        // The Offer label needs a first purchase below XP 5 and a state of UNLOCKED or AVAILABLE.
        // The same test makes the price Free here and the purchase free in BuyPackages.
        if (XP.CurrentXP < 5 && pakage.baughtFirstTime == 0)
        {
            if (pakage.State == (int) ITEM_STATE.UNLOCKED || pakage.State == (int) ITEM_STATE.AVAILABLE)
            {
                OffetText.text = SupermallConstants.Offer;
                OffetText.gameObject.SetActive(true);
                buyText.gameObject.SetActive(false);
            }
            else
            {
                OffetText.gameObject.SetActive(false);
                buyText.gameObject.SetActive(true);
                buyText.text = SupermallConstants.Buy;
            }
        }
        else
        {
            OffetText.gameObject.SetActive(false);
            buyText.gameObject.SetActive(true);
            buyText.text = SupermallConstants.Buy;
        }
       
        profitTxt.text = Util.AppendString(SupermallConstants.Sell," ", SupermallConstants.and," ", SupermallConstants.Get);
        newText.text = SupermallConstants.New;
        buyText.font = Localise.getFont();
        profitTxt.font = Localise.getFont();
        newText.font = Localise.getFont();
        
        // Package 0 gets the hand before the first deal. Package 1 gets it outside the map scene
        // until BuyDealInGameShown is set, matching the gates in BuyPackages.
        if (!Singleton<FtueManager>.Instance.BaughtFirstDeal && pakage.PackageId == 0)
        {
            hand.SetActive(true);
        }
        else if (!Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && !Singleton<FtueManager>.Instance.BuyDealInGameShown && pakage.PackageId == 1)
        {
            if (hand != null)
                hand.SetActive(true);
        }
        else
        {
            if (hand != null)
                hand.SetActive(false);
        }
			    
        itemView = _itemView;
        // The price is reset before summing because SetData runs again on the same card from
        // AvaliableNow.
        price = 0;
        PakageProduct       = pakage;
        // The deal number is PackageId plus one, so id 0 shows "Deal 1".
        ShipmentName.text   = Util.AppendString(SupermallConstants.Deal , " ",(pakage.PackageId + 1).ToString());
        ShipmentName.font   = Localise.getFont();
        // The card is locked when the level is too high or State is 0 (cooling down after a
        // purchase). The timer and gem cost set here from the full interval are overwritten every
        // frame by LateUpdate while State is 0.
        if (pakage.LevelForUnlock >  XP.CurrentXP || PakageProduct.State == 0)
        {   
            profitText.transform.parent.gameObject.SetActive(false);
            Bg.color                = tintColor ;
            Lock.SetActive(true);
            newGameOBject.SetActive(false);
            Btn.gameObject.SetActive(false);
            Timer.gameObject.SetActive(true);
            if (EnableSkip)
                Timer.transform.GetChild(0).gameObject.SetActive(true);
            else
                Timer.transform.GetChild(0).gameObject.SetActive(false);
            Timer.text              = pakage.PackageBuyTimeInterval.ToString();
            GemPrice.font           = Localise.getFont();
            GemPrice.text           = Util.CalculateGems(pakage.PackageBuyTimeInterval).ToString();
        }
        else {
            profitText.transform.parent.gameObject.SetActive(true);
            if (PakageProduct.baughtFirstTime == 0)
            {
                newGameOBject.SetActive(true);
            }else
                newGameOBject.SetActive(false);
            Bg.color        = new Color(1, 1, 1);
            Lock.SetActive(false);
            Btn.gameObject.SetActive(true);
            Timer.gameObject.SetActive(false);
            if (EnableSkip)
                Timer.transform.GetChild(0).gameObject.SetActive(true);
            else
                Timer.transform.GetChild(0).gameObject.SetActive(false);
        }


        // Below the threshold the timer sits higher (y 50), rows are 74 high and the loop stops
        // before the last product. Otherwise y is 35 and rows are 70 high.
        if (XP.CurrentXP < ADD_APPLE_TO_PACKAGE)
        {
            Vector3 v = new Vector3(0, 50.0f, 0);
            Timer.GetComponent<RectTransform>().anchoredPosition3D = v;
            PakagesProduct[0].transform.parent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(PakagesProduct[0].transform.parent.GetComponent<GridLayoutGroup>().cellSize.x, 74f);
            for (int i = 0; i < pakage.SellerPackageProudctsInfo.Count - 1; i++)
            {
                PakagesProduct[i].SetData(pakage.SellerPackageProudctsInfo[i],pakage.PackageId);
                ProductInfo _product = Inventory.GetProduct(PakageProduct.SellerPackageProudctsInfo[i].getProductID);
                PakagesProduct[i].Price.gameObject.SetActive(false);
                PakagesProduct[i].coin.gameObject.SetActive(false);
                // Adds SellingCost times quantity, truncated to int. Example: costs 10 for qty 3
                // and 5 for qty 4 give 30 + 20 = 50.
                price += (int) (_product.SellingCost * PakageProduct.SellerPackageProudctsInfo[i].getQty(pakage.PackageId));
            }

        }
        else
        {
            Vector3 v = new Vector3(0, 35.0f, 0);
            Timer.GetComponent<RectTransform>().anchoredPosition3D = v;
            PakagesProduct[0].transform.parent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(PakagesProduct[0].transform.parent.GetComponent<GridLayoutGroup>().cellSize.x, 70f);
            for (int i = 0; i < pakage.SellerPackageProudctsInfo.Count; i++)
            {
                PakagesProduct[i].SetData(pakage.SellerPackageProudctsInfo[i], pakage.PackageId);
                ProductInfo _product = Inventory.GetProduct(PakageProduct.SellerPackageProudctsInfo[i].getProductID);
                PakagesProduct[i].Price.gameObject.SetActive(false);
                PakagesProduct[i].coin.gameObject.SetActive(false);
                price += (int)(_product.SellingCost * PakageProduct.SellerPackageProudctsInfo[i].getQty(pakage.PackageId));
            }

        }

        // Keeps NumberOFTimesBought at most the last index of ProfitValues. This writes back to
        // the package object.
        if(pakage.NumberOFTimesBought >= pakage.ProfitValues.Length)
        {
            pakage.NumberOFTimesBought = pakage.ProfitValues.Length - 1;
        }
        profitText.font = Localise.getFont();
        // The profit text set here is replaced below by price plus profit. Example: a sum of 50
        // for package 0 gives a price of 30 and a profit text of 50.
        if (pakage.PackageId == 0)
        {
            profitText.text = package1_Profit.ToString();
            price = (int)(price - package1_Profit);
        }
        else {
            profitText.text = package2_Profit.ToString();
            price = (int)(price - package2_Profit);
        }
	    
        // The last row is hidden below the threshold, matching the loops that skip the last
        // product.
        if (XP.CurrentXP < ADD_APPLE_TO_PACKAGE)
        {
            PakagesProduct[PakagesProduct.Length-1].gameObject.SetActive(false);
        }
        else
        {
            PakagesProduct[PakagesProduct.Length - 1].gameObject.SetActive(true);
        }

        // Only the label says Free here; BuyPackages repeats this test as offset to skip the coin
        // charge.
        if (XP.CurrentXP < 5 && pakage.baughtFirstTime == 0)
        {
            if (pakage.State == (int) ITEM_STATE.UNLOCKED || pakage.State == (int) ITEM_STATE.AVAILABLE)
            {
                PackagePrice.text = SupermallConstants.Free;
            }
            else
            {
                PackagePrice.text = price.ToString();
            }
        }
        else
        {
            PackagePrice.text = price.ToString();
        }


        // Price plus profit adds back the subtraction, so this shows the items' full summed
        // selling value.
        if (pakage.PackageId == 0)
        {
            profitText.text =((int) (price + package1_Profit)).ToString();
        }
        else
        {
            profitText.text = ((int) (price + package2_Profit)).ToString();
        }
        PackagePrice.font = Localise.getFont();
    }

    /// <summary>
    /// For each included product it spawns a HUD effect at the matching Icons entry, 0.1 seconds
    /// apart. Icons needs as many entries as products. In the map scene the icon's world position
    /// is converted to screen space through the main camera.
    /// </summary>
    IEnumerator AddEffect()
    {
        if (XP.CurrentXP < ADD_APPLE_TO_PACKAGE)
        {
            for (int i = 0; i < PakageProduct.SellerPackageProudctsInfo.Count - 1; i++)
            {
                ProductInfo _product    = Inventory.GetProduct(PakageProduct.SellerPackageProudctsInfo[i].getProductID); 
                Sprite      sp          = LoadAllAssets.GetProductIcon(_product.Name, true);
                if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME)) {
                    Vector3 viewportPosition;
                    viewportPosition = CameraController.mainCamera.WorldToViewportPoint(Icons[i].transform.position);
                    viewportPosition = CameraController.mainCamera.ViewportToScreenPoint(viewportPosition);
                    HudEffect.Insatnce.Effect(viewportPosition, EFFECT_TYPE.BARN, string.Empty + PakageProduct.SellerPackageProudctsInfo[i].getQty(PakageProduct.PackageId), sp, false);
                }
                else
                    HudEffect.Insatnce.Effect(Icons[i].transform.position,  EFFECT_TYPE.BARN, string.Empty + PakageProduct.SellerPackageProudctsInfo[i].getQty(PakageProduct.PackageId), sp, false);
                // TimeForLoop is stamped with the current time only while it is still zero, in
                // effect on the first item.
                if (PakageProduct.TimeForLoop == 0)
                {
                    PakageProduct.TimeForLoop = Util.getCurrentMillis(true);
                }
                yield return new WaitForSeconds(0.1f);
            }
        }
        else {
            for (int i = 0; i < PakageProduct.SellerPackageProudctsInfo.Count; i++)
            {
                ProductInfo _product = Inventory.GetProduct(PakageProduct.SellerPackageProudctsInfo[i].getProductID);
                Sprite sp = LoadAllAssets.GetProductIcon(_product.Name, true);
                if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                {
                    Vector3 viewportPosition;
                    viewportPosition = CameraController.mainCamera.WorldToViewportPoint(Icons[i].transform.position);
                    viewportPosition = CameraController.mainCamera.ViewportToScreenPoint(viewportPosition);
                    HudEffect.Insatnce.Effect(viewportPosition, EFFECT_TYPE.BARN, string.Empty + PakageProduct.SellerPackageProudctsInfo[i].getQty(PakageProduct.PackageId), sp, false);
                }
                else
                    HudEffect.Insatnce.Effect(Icons[i].transform.position, EFFECT_TYPE.BARN, string.Empty + PakageProduct.SellerPackageProudctsInfo[i].getQty(PakageProduct.PackageId), sp, false);
                if (PakageProduct.TimeForLoop == 0)
                {
                    PakageProduct.TimeForLoop = Util.getCurrentMillis(true);
                }
                yield return new WaitForSeconds(0.1f);
            }
        }

        // State 0 marks the cooldown. The Job starts now with PackageBuyTimeInterval and is
        // registered with JobController, and LateUpdate reads its RemainingTime from then on.
        PakageProduct.State = 0;
        PakageProduct.Job             = new Job(Util.getCurrentMillis(true), PakageProduct.PackageBuyTimeInterval, PakageProduct);
        JobController.getInstance().addJob(PakageProduct.Job);
        Timer.gameObject.SetActive(true);
        if (EnableSkip)
            Timer.transform.GetChild(0).gameObject.SetActive(true);
        else
            Timer.transform.GetChild(0).gameObject.SetActive(false);
        Bg.color = tintColor;
        Lock.SetActive(true);
        Btn.gameObject.SetActive(false);
        // Clears the flag that BuyPackages set before starting this coroutine.
        SellerShopUI.isAddingEffect = false;
        // Without an item view the capacity bar is recalculated here as well as by the delayed
        // callNotifier from BuyPackages.
        if (itemView == null)
        {
            callNotifier();
        }
          UIManager.HidePage(UI_PAGES_ID.SELLER_SHOP);
        yield return null;
    }

    /// <summary>
    /// Works only after the first deal is bought. The gem cost is read back from GemPrice, which
    /// LateUpdate keeps in step with the Job. SkipForBuyPackageDone is set even when the player
    /// cannot afford the skip.
    /// </summary>
    public void Skip()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if (Singleton<FtueManager>.Instance.BaughtFirstDeal)
        {
            int Gems = 0;
            Gems = int.Parse(GemPrice.text);
            Singleton<FtueManager>.Instance.SkipForBuyPackageDone = true;
            if (Gems <= XP.Gems)
            {
                SoundManager.Stop(SOUND.BTN_CLICK);
                SoundManager.Play(SOUND.BUY_ITEM);
                XP.Gems -= Gems;
                Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Gems_Key, Gems, "Sam deal time Skipped");
                // Finishing the Job ends the cooldown early; enough gems are required, otherwise
                // the shop screen opens at tab 0.
                PakageProduct.Job.FinishThisTask();
            }
            else
            {
                UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
                ShopScreen.Instance.setData(0);
            }
        }
    }

    public void BuyPackages()
    {
        
        // Tutorial gates: before the first deal only package 0 can be bought. Outside the map
        // scene, before BuyDealInGameShown is set, only package 1 can be bought.
        if (!Singleton<FtueManager>.Instance.BaughtFirstDeal && PakageProduct.PackageId == 1)
        {
            return;
        }
        else if (!Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && !Singleton<FtueManager>.Instance.BuyDealInGameShown && PakageProduct.PackageId == 0)
        {
            return;
        }
        SoundManager.Play(SOUND.BTN_CLICK);
        bool offset = false;
        // offset marks a free first purchase and lets the buy go ahead whatever the coin balance.
        if (XP.CurrentXP < 5 && PakageProduct.baughtFirstTime == 0)
        {
            if (PakageProduct.State == (int)ITEM_STATE.UNLOCKED || PakageProduct.State == (int)ITEM_STATE.AVAILABLE)
            {
                offset = true;
            }
        }
        if (price <= XP.Coins || offset)
        {
            Btn.gameObject.SetActive(false);
            SoundManager.Stop(SOUND.MARKET);
            SoundManager.Stop(SOUND.BTN_CLICK);
            SoundManager.Play(SOUND.BUY_ITEM);
            // loop holds the inventory total from before the items are added, for the analytics
            // call at the end.
            Game.GameData.TotalShipenetsPurchased++;
            int loop = Inventory.Instance.totalItems();
            Singleton<CustomAnalytics>.Instance.ShipmentPurchased(PakageProduct.PackageId);
            int totalItems = 0;
            int action = 0;
            if (XP.CurrentXP < ADD_APPLE_TO_PACKAGE)
            {
                action = 1;
            }
            // Adds the quantities of the included products for the capacity check. Example:
            // capacity 100, inventory 90 and a 15-item deal gives 105, so the pop-up shows and
            // nothing is charged or added.
            for (int i = 0; i < PakageProduct.SellerPackageProudctsInfo.Count - action; i++)
            {
                totalItems += PakageProduct.SellerPackageProudctsInfo[i].getQty(PakageProduct.PackageId);
            }
            if (GameEngine.xpDetails.BARN_CAPACITY < Inventory.Instance.totalItems() + totalItems)
            {
					        UIManager.ShowPage (UI_PAGES_ID.POP_UP);
					        Singleton <PopUp>.Instance.SetData (this, SupermallConstants.Barn_Capacity,SupermallConstants.You_dont_have_enough_storage_to_continue, PopUp.PopUpType.ITEMS_SHORTAGE, PopUp.Type.CONFIRMATION);
                return;
            }
            // Coins are charged only for non-free purchases, but the sink event below logs price
            // either way.
            if (!offset)
            {
                XP.Coins -= price;
            }
            Singleton<FtueManager>.Instance.BuyDealDone();
            Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Coins_Key, price, CustomAnalytics.event_ShipmentPurchased);
            for (int i = 0; i < PakageProduct.SellerPackageProudctsInfo.Count - action; i++)
            {
                ProductInfo _product = Inventory.GetProduct(PakageProduct.SellerPackageProudctsInfo[i].getProductID);
                _product.AddCount(PakageProduct.SellerPackageProudctsInfo[i].getQty(PakageProduct.PackageId), false, true);
            }
            // Incrementing baughtFirstTime ends the Offer and free conditions for this package.
            PakageProduct.baughtFirstTime++;
            PakageProduct.NumberOFTimesBought++;
            SellerShopUI.isAddingEffect = true;
            // The coroutine is started by name, so the string has to match the AddEffect method.
            StartCoroutine("AddEffect");

            // The map path lowers the deal count on the item view and sets BuyDealInGameShown only
            // after day 1. The other path sets the flag, recalculates capacity after one second
            // and lowers the count on UiTest.
            if (itemView != null)
            {
                if (XP.CurrentDAY > 1)
                {
                    Singleton<FtueManager>.Instance.BuyDealInGameShown = true;
                }
                itemView.setMarketDealCount(-1);
            }else
            {
                Singleton<FtueManager>.Instance.BuyDealInGameShown = true;
                Invoke("callNotifier", 1);
                Singleton<UiTest>.Instance.setMarketDealCount(-1);
            }
            Singleton<CustomAnalytics>.Instance.ShipmentPurchasedUpdated(PakageProduct.PackageId, loop, Inventory.Instance.totalItems());
        }
        else
        {
            UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
            ShopScreen.Instance.setData(1);
        }
    }

    void callNotifier()
    {
        StoreCapacityBarControl.notiffyCapacityCalculater();
    }
    /// <summary>
    /// Reacts only to this card's own package. It unlocks the visuals and recomputes the price with
    /// row heights 86 or 72, and in gameplay scenes resets the map button animator. It then calls
    /// SetData, which recomputes price and layout again, so SetData's values are the ones left
    /// showing.
    /// </summary>
    public void AvaliableNow(SellerPackages pkg)
    {
        if (pkg == PakageProduct)
        {
            Bg.color = new Color(1, 1, 1);
            Lock.SetActive(false);
            Btn.gameObject.SetActive(true);
            Timer.gameObject.SetActive(false);

            if (EnableSkip)
                Timer.transform.GetChild(0).gameObject.SetActive(true);
            else
                Timer.transform.GetChild(0).gameObject.SetActive(false);
            price = 0;
            int action = 0;
            if (XP.CurrentXP < ADD_APPLE_TO_PACKAGE)
            {
                action = 1;
            }

            if (action == 1)
            {
                PakagesProduct[0].transform.parent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(PakagesProduct[0].transform.parent.GetComponent<GridLayoutGroup>().cellSize.x, 86f);

            }
            else {
                PakagesProduct[0].transform.parent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(PakagesProduct[0].transform.parent.GetComponent<GridLayoutGroup>().cellSize.x, 72);
            }
            for (int i = 0; i < pkg.SellerPackageProudctsInfo.Count - action; i++)
            {
                PakagesProduct[i].SetData(pkg.SellerPackageProudctsInfo[i], pkg.PackageId);
                ProductInfo _product = Inventory.GetProduct(PakageProduct.SellerPackageProudctsInfo[i].getProductID);
                PakagesProduct[i].Price.gameObject.SetActive(false);
                PakagesProduct[i].coin.gameObject.SetActive(false);
                price += (int)(_product.SellingCost * PakageProduct.SellerPackageProudctsInfo[i].getQty(PakageProduct.PackageId));
            }

            if (pkg.PackageId == 0)
                price = (int)(price - package1_Profit);
            else
                price = (int)(price - package2_Profit);
            PackagePrice.text = price.ToString();
            PackagePrice.font = Localise.getFont();
            if (Util.getCurrentSceneName().Equals(SupermallConstants.GAMEPLAY_SCENE_NAME) || Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
            {
                Singleton<UiTest>.Instance.mainMenuMapButton.GetComponent<Animator>().SetInteger(SupermallConstants.State, 0);
            }
            SetData(PakageProduct, itemView);
        }
    }

    /// <summary>
    /// While State is 0 it rewrites the timer and gem cost every frame from Job.RemainingTime, so
    /// Job has to be set whenever State is 0.
    /// </summary>
    void LateUpdate()
    {
        if (PakageProduct != null)
        {
            if (PakageProduct.State == 0)
            {
                Timer.text = Util.GetTimeStringfromMilliseconnds(PakageProduct.Job.RemainingTime);
                GemPrice.text = Util.CalculateGems(PakageProduct.Job.RemainingTime).ToString();
            }
        }
    }
}

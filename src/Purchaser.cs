/*
 * Sells the game's consumable in-app products through Unity IAP and grants what they contain. The
 * serialized prodcuts list drives the whole flow. InitializePurchasing registers each entry's
 * purchaseKey with the store, OnInitialized copies the store's localized prices back, and the two
 * getProdcut overloads map a PURCHASE_ID or a key to its entry. A call to purchase either grants
 * at once in debug mode or starts a store purchase whose result arrives later in ProcessPurchase
 * or OnPurchaseFailed. ProcessPurchase checks the receipt and passes the key to
 * acutalConsumePurchase, which updates purchase counters, grants gems, coins, a hire or a deal,
 * and logs analytics. The store references are static and shared by every instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

[Serializable]
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set in Awake, so Instance returns whichever Purchaser ran Awake most recently.
    /// </summary>
    private static Purchaser instance;
    [SerializeField]
    public List<PRODUCT> prodcuts;
    /// <summary>
    /// The screen that asked for the current purchase. HIRE_ME and the deal products grant their
    /// content only when this holds an object whose exact runtime type matches the one their case
    /// expects.
    /// </summary>
    public MonoBehaviour purchaseCallBack;
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    /// <summary>
    /// Linear search that returns the first entry with the given purchaseID. When nothing matches
    /// it returns a freshly constructed PRODUCT rather than null, so callers must inspect its
    /// fields; purchase, for example, compares purchaseID with NONE.
    /// </summary>
    public PRODUCT getProdcut(PURCHASE_ID id)
    {
        PRODUCT pRODUCT = new PRODUCT();
        for (int i = 0; i < this.prodcuts.Count; i++)
        {
            if (id == this.prodcuts[i].purchaseID)
            {
                pRODUCT = this.prodcuts[i];
                break;
            }
        }
        return pRODUCT;
    }

    /// <summary>
    /// Same search keyed by purchaseKey and compared with string.Equals. ProcessPurchase and
    /// OnInitialized pass the store-specific id here, so keys must equal those ids exactly. A miss
    /// again yields a new default PRODUCT, and a null purchaseKey throws.
    /// </summary>
    public PRODUCT getProdcut(string purchaseKey)
    {
        PRODUCT pRODUCT = new PRODUCT();
        for (int i = 0; i < this.prodcuts.Count; i++)
        {
            if (purchaseKey.Equals(this.prodcuts[i].purchaseKey))
            {
                pRODUCT = this.prodcuts[i];
                break;
            }
        }
        return pRODUCT;
    }

    /// <summary>
    /// Entry point for buy buttons. In debug mode no store is contacted: the debug price is
    /// recorded through SaveShopScreen and the content is granted immediately. Otherwise, an entry
    /// whose purchaseID is NONE is logged and dropped, and any other entry goes to the store by its
    /// purchaseKey.
    /// </summary>
    public void purchase(PURCHASE_ID id)
    {
        PRODUCT product = this.getProdcut(id);
        if (Game.GameData.isDebugOn)
        {
            SaveShopScreen.addPrice(product.debugPrice);
            this.acutalConsumePurchase(product.purchaseKey);
        }
        else if ((product.purchaseID != PURCHASE_ID.NONE))
        {
            BuyProductID(product.purchaseKey);
        }
        else
        {
            Debug.Log("InValid Purchase");
        }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// m_StoreController is static, so a Purchaser that starts after a successful initialization
    /// skips setting up the store again.
    /// </summary>
    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Every catalog entry is registered as Consumable, so the store lets it be bought repeatedly.
    /// UnityPurchasing.Initialize returns at once and reports its outcome later in OnInitialized or
    /// OnInitializeFailed. Until then IsInitialized stays false and BuyProductID only logs.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        for (int i = 0; i < this.prodcuts.Count; i++)
        {
            builder.AddProduct(prodcuts[i].purchaseKey, ProductType.Consumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }
    /// <summary>
    /// Returns the last Purchaser that ran Awake, or null if none has.
    /// </summary>
    public static Purchaser Instance
    {
        get
        {
            return instance;
        }
    }
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// productId is a catalog purchaseKey. Nothing is granted here; content is granted only when
    /// the store later calls ProcessPurchase.
    /// </summary>
    private void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }

            // Otherwise ...
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Restoring is attempted only on Apple players. Restored items come back through
    /// ProcessPurchase, which grants them the same way as new purchases.
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    // --- IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
        // For each store product, the localized price string is assigned to the PRODUCT that
        // getProdcut returns for its store-specific id. An id with no catalog entry gets a
        // throwaway default PRODUCT instead.
        Product[] arr = m_StoreController.products.all;
        for(int i=0;i<arr.Length;i++)
        {
            PRODUCT p = this.getProdcut(arr[i].definition.storeSpecificId);
            p.Price = arr[i].metadata.localizedPriceString;
        }
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Unity IAP calls this for each completed transaction, restores included. The receipt is
    /// validated locally with CrossPlatformValidator against the app's identifier. If validation
    /// raises IAPSecurityException, nothing is granted and only an invalid-IAP analytics event is
    /// logged. Complete is returned in both cases, which tells the store the transaction is
    /// finished so it will not deliver it again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        bool validPurchase = true;
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
                    null, Application.identifier);
        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(e.purchasedProduct.receipt);
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        // Unlock the appropriate content here.
        if (validPurchase)
        {
            Debug.Log("valid receipt, unlocking content " + e.purchasedProduct.definition.storeSpecificId);
            // The store-specific id is used as the catalog key, so it must equal some entry's
            // purchaseKey for anything to be granted.
            this.acutalConsumePurchase(e.purchasedProduct.definition.storeSpecificId);
        }
        else
        {
            Singleton<CustomAnalytics>.Instance.InValidIap();
        }
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Grants a purchase by key and is shared by the debug path in purchase and by ProcessPurchase.
    /// The sale percentage stays 0 unless SellerManagement has a current sale. PurchaseCount is
    /// incremented before the switch, so a key that is unknown or unhandled, or whose callback type
    /// does not match, still counts as a purchase.
    /// </summary>
    void acutalConsumePurchase(string purchaseKey)
    {
        PRODUCT product = this.getProdcut(purchaseKey);
        Debug.Log("valid receipt, unlocking content " + product.purchaseID);
        int percent = 0;
        if(SellerManagement.getInstance().currentSale!=null)
        {
            percent = SellerManagement.getInstance().currentSale.SalePercentage;
        }
        // A PurchaseCount of 0 means this is the player's first purchase, so it is logged once and
        // the XP at that moment is recorded.
        if (Game.GameData.PurchaseCount == 0)
        {
            Singleton<CustomAnalytics>.Instance.FirstPurchase(product.purchaseID.ToString());
            Game.GameData.FirstPurchasedXpLevel = XP.CurrentXP;
        }
        Game.GameData.PurchaseCount++;
        // Pack ids map to zero-based ShopScreen indexes: GEM_1 to GEM_6 use 0 to 5 and GEM_7 uses
        // 6, and coins follow the same pattern, so COIN_3 calls actualCoinsPurchase(2). debugPrice
        // is added to the running spend total and sent to analytics along with the sale percent.
        // Ids without a case fall through and grant nothing.
        switch (product.purchaseID)
        {
            case PURCHASE_ID.GEM_7:
                ShopScreen.Instance.actualGemsPurchase(6);
                Game.GameData.TotalGemsBaughtFor += product.debugPrice;
                Singleton<CustomAnalytics>.Instance.logGemsPurchasedEvent(product.purchaseID.ToString(), percent, product.debugPrice);
                break;
            case PURCHASE_ID.GEM_1:
                ShopScreen.Instance.actualGemsPurchase(0);
                Game.GameData.TotalGemsBaughtFor += product.debugPrice;
                Singleton<CustomAnalytics>.Instance.logGemsPurchasedEvent(product.purchaseID.ToString(), percent, product.debugPrice);
                break;
            case PURCHASE_ID.GEM_2:
                ShopScreen.Instance.actualGemsPurchase(1);
                Game.GameData.TotalGemsBaughtFor += product.debugPrice;
                Singleton<CustomAnalytics>.Instance.logGemsPurchasedEvent(product.purchaseID.ToString(), percent, product.debugPrice);
                break;
            case PURCHASE_ID.GEM_3:
                ShopScreen.Instance.actualGemsPurchase(2);
                Game.GameData.TotalGemsBaughtFor += product.debugPrice;
                Singleton<CustomAnalytics>.Instance.logGemsPurchasedEvent(product.purchaseID.ToString(), percent, product.debugPrice);
                break;
            case PURCHASE_ID.GEM_4:
                ShopScreen.Instance.actualGemsPurchase(3);
                Game.GameData.TotalGemsBaughtFor += product.debugPrice;
                Singleton<CustomAnalytics>.Instance.logGemsPurchasedEvent(product.purchaseID.ToString(), percent, product.debugPrice);
                break;
            case PURCHASE_ID.GEM_5:
                ShopScreen.Instance.actualGemsPurchase(4);
                Game.GameData.TotalGemsBaughtFor += product.debugPrice;
                Singleton<CustomAnalytics>.Instance.logGemsPurchasedEvent(product.purchaseID.ToString(), percent, product.debugPrice);
                break;
            case PURCHASE_ID.GEM_6:
                ShopScreen.Instance.actualGemsPurchase(5);
                Game.GameData.TotalGemsBaughtFor += product.debugPrice;
                Singleton<CustomAnalytics>.Instance.logGemsPurchasedEvent(product.purchaseID.ToString(), percent, product.debugPrice);
                break;
            case PURCHASE_ID.COINS_7:
                ShopScreen.Instance.actualCoinsPurchase(6);
                Game.GameData.TotalCoinsBaughtFor += product.debugPrice;
                Singleton<CustomAnalytics>.Instance.logCoinsPurchasedEvent(product.purchaseID.ToString(), percent, product.debugPrice);
                break;
            case PURCHASE_ID.COIN_1:
                ShopScreen.Instance.actualCoinsPurchase(0);
                Game.GameData.TotalCoinsBaughtFor += product.debugPrice;
                Singleton<CustomAnalytics>.Instance.logCoinsPurchasedEvent(product.purchaseID.ToString(), percent, product.debugPrice);
                break;
            case PURCHASE_ID.COIN_2:
                ShopScreen.Instance.actualCoinsPurchase(1);
                Game.GameData.TotalCoinsBaughtFor += product.debugPrice;
                Singleton<CustomAnalytics>.Instance.logCoinsPurchasedEvent(product.purchaseID.ToString(), percent, product.debugPrice);
                break;
            case PURCHASE_ID.COIN_3:
                ShopScreen.Instance.actualCoinsPurchase(2);
                Game.GameData.TotalCoinsBaughtFor += product.debugPrice;
                Singleton<CustomAnalytics>.Instance.logCoinsPurchasedEvent(product.purchaseID.ToString(), percent, product.debugPrice);
                break;
            case PURCHASE_ID.COIN_4:
                ShopScreen.Instance.actualCoinsPurchase(3);
                Game.GameData.TotalCoinsBaughtFor += product.debugPrice;
                Singleton<CustomAnalytics>.Instance.logCoinsPurchasedEvent(product.purchaseID.ToString(), percent, product.debugPrice);
                break;
            case PURCHASE_ID.COIN_5:
                ShopScreen.Instance.actualCoinsPurchase(4);
                Game.GameData.TotalCoinsBaughtFor += product.debugPrice;
                Singleton<CustomAnalytics>.Instance.logCoinsPurchasedEvent(product.purchaseID.ToString(), percent, product.debugPrice);
                break;
            case PURCHASE_ID.COIN_6:
                ShopScreen.Instance.actualCoinsPurchase(5);
                Game.GameData.TotalCoinsBaughtFor += product.debugPrice;
                Singleton<CustomAnalytics>.Instance.logCoinsPurchasedEvent(product.purchaseID.ToString(), percent, product.debugPrice);
                break;
            case PURCHASE_ID.HIRE_ME:
                // GetType equality requires the exact class, so an instance of a subclass of
                // HIremePopupHandler would not receive the hire. SellerManagement is told the IAP
                // finished before the popup completes the hire.
                if (this.purchaseCallBack != null && this.purchaseCallBack.GetType() == typeof(HIremePopupHandler))
                {
                    SellerManagement.getInstance().IapDone();
                    ((HIremePopupHandler)this.purchaseCallBack).acutalHIreMe();
                    Singleton<CustomAnalytics>.Instance.CashierHired("Un-Limited");
                }
                break;
            case PURCHASE_ID.DEAL_SURPRISE_ONE_TIME:
                // The one-time surprise deal and both special offers share this path, and each is
                // granted through SurpriseDealUI.actualPurchase only when that screen made the
                // request.
                if (this.purchaseCallBack != null && (this.purchaseCallBack.GetType()==typeof(SurpriseDealUI)))
                {
                    SellerManagement.getInstance().IapDone();
                    ((SurpriseDealUI)this.purchaseCallBack).actualPurchase();
                    Singleton<CustomAnalytics>.Instance.SellerDealBaught(product.purchaseID.ToString(), "IAP");

                }
                break;
            case PURCHASE_ID.DEAL_SPECIAL_OFFER_1:
                if (this.purchaseCallBack != null && (this.purchaseCallBack.GetType() == typeof(SurpriseDealUI)))
                {
                    SellerManagement.getInstance().IapDone();
                    ((SurpriseDealUI)this.purchaseCallBack).actualPurchase();
                    Singleton<CustomAnalytics>.Instance.SellerDealBaught(product.purchaseID.ToString(), "IAP");
                }
                break;
            case PURCHASE_ID.DEAL_SPECIAL_OFFER_2:
                if (this.purchaseCallBack != null && (this.purchaseCallBack.GetType() == typeof(SurpriseDealUI)))
                {
                    SellerManagement.getInstance().IapDone();
                    ((SurpriseDealUI)this.purchaseCallBack).actualPurchase();
                    Singleton<CustomAnalytics>.Instance.SellerDealBaught(product.purchaseID.ToString(), "IAP");
                }
                break;
            case PURCHASE_ID.DEAL_SPECIAL_ONE_TIME:
                // The one-time special deal instead requires the request to have come from a
                // SpecialDealOneTimeUI.
                if (this.purchaseCallBack != null && this.purchaseCallBack.GetType() == typeof(SpecialDealOneTimeUI))
                {
                    SellerManagement.getInstance().IapDone();
                    ((SpecialDealOneTimeUI)this.purchaseCallBack).actualBuy();
                    Singleton<CustomAnalytics>.Instance.SellerDealBaught(product.purchaseID.ToString(), "IAP");
                }
                break;
            // An entry marked NONE grants nothing and is reported as an invalid purchase.
            case PURCHASE_ID.NONE:
                Singleton<CustomAnalytics>.Instance.InValidIap();
                break;
        }
    }

    /// <summary>
    /// The store reports cancellations and errors here. Nothing has been granted, so only a log
    /// line is written.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}

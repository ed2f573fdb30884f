/*
 * Builds and drives the roadside sale-slot screen. RoadsideShopUi empties its content container
 * and creates one RoadsideShop_Item_UI row per sale slot: the selected friend's slots in the
 * friends scene, or the player's own slots plus a buy-slot tile otherwise. Each row shows its slot
 * as empty, listed or bought. Its click handler buys from a friend, opens storage or the edit
 * panel, or claims coins and queues server updates. Profile pictures come from the PlayerProfile
 * photo cache, then a default boy/girl sprite, then an HTTP download whose callback fills the
 * image and caches it. SaleProfileUI, ShopItemBuy, ShopProductUi and ProductDetails support a
 * seller's listing card, buying slots with gems, and per-product quantities against StroageUI's
 * selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using SimpleJSON;
using Assets.SimpleLocalization;
using Game;

public class RoadsideShopUi : Singleton <RoadsideShopUi>
{

    /// <summary>
    /// Set true in OnEnable and false in close, so other code can tell whether this page is open.
    /// </summary>
    public static bool isActive = false;

    public Text titleText;

    public ScrollRect scrollrect;

    public GameObject slotObj;
    public GameObject buySlotObj;

    public Transform contentParent;

    public RoadSideSlotDeleteUI deleteUI;


    List<RoadsideShop_Item_UI> slots = new List<RoadsideShop_Item_UI>();

	/// <summary>
	/// Rebuilds every row each time the page is enabled, so the list always reflects the current
	/// profile data before the title is set.
	/// </summary>
	void OnEnable () {

        isActive = true;
        setData();
        this.titleText.text = SupermallConstants.Global_Today_Press;
        titleText.font = Localise.getFont();

	}
	
    /// <summary>
    /// Full rebuild of the row list. Scrolling is switched off while children are destroyed and
    /// created and switched back on at the end. The delete panel is hidden so it never shows over a
    /// fresh list.
    /// </summary>
    public void setData()
    {
        scrollrect.enabled = false;

        if (deleteUI != null)
        {
            deleteUI.gameObject.SetActive(false);
        }


        // Destroy only takes effect at the end of the frame, so childCount does not shrink inside
        // this loop and every old child is visited by index.
        slots.Clear();
        for (int i = 0; i < contentParent.childCount; i++)
        {

            Destroy(contentParent.GetChild(i).gameObject);
        }


        // In a friend's shop only that friend's slots are listed, with no buy tile.
        if(Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
        {
            for (int i = 0; i < PlayerProfile.SelectedFriend.saleSlots.Count; i++)
            {
                GameObject g = Instantiate(slotObj);

                RoadsideShop_Item_UI info = g.GetComponent<RoadsideShop_Item_UI>();


                info.setData(PlayerProfile.SelectedFriend.saleSlots[i]);
                // Reparenting through transform.parent keeps the world scale, so localScale is
                // reset to one right after.
                info.transform.parent = contentParent;
                info.transform.localScale = Vector3.one;
                slots.Add(info);
            }
        }
        else
        {


            for (int i = 0; i < PlayerProfile.getInstance().SaleSlots.Count; i++)
            {
                GameObject g = Instantiate(slotObj);

                RoadsideShop_Item_UI info = g.GetComponent<RoadsideShop_Item_UI>();


                info.setData(PlayerProfile.getInstance().SaleSlots[i]);
                info.transform.parent = contentParent;
                info.transform.localScale = Vector3.one;
                slots.Add(info);
            }

            // The buy tile is added only below the slot cap, and its price is indexed by the
            // current slot count. With 2 slots it shows slotPrices[2], the price of the third. It
            // is not added to slots, so list positions keep matching row order.
            if(PlayerProfile.getInstance().SaleSlots.Count < PlayerProfile.MAX_SALE_SLOTS)
            {
                GameObject g = Instantiate(buySlotObj);

                ShopItemBuy info = g.GetComponent<ShopItemBuy>();


                info.setData(PlayerProfile.slotPrices[PlayerProfile.getInstance().SaleSlots.Count]);
                info.transform.parent = contentParent;
                info.transform.localScale = Vector3.one;
            }

        }
        scrollrect.enabled = true;


    }

    /// <summary>
    /// Rebuilds the whole list rather than a single row.
    /// </summary>
    public void updateUi()
    {
        setData();
    }
    /// <summary>
    /// Re-renders the row at list position slotID from its own slot; an index outside the list
    /// matches nothing and does nothing.
    /// </summary>
    public void updateSlotUI(int slotID)
    {
        for (int i = 0; i < slots.Count; i++)
        {
            if (i == slotID)
            {
                slots[i].setData(slots[i].slot);
            }
        }
    }
    /// <summary>
    /// Unlike updateSlotUI this matches rows by SaleID, not position, and refreshes every row that
    /// matches.
    /// </summary>
    public void updateSlotUIWithSlaeSlotID(int saleSlotID)
    {
        for (int i = 0; i < slots.Count; i++)
        {
            if (slots[i].slot.SaleID == saleSlotID)
            {
                slots[i].setData(slots[i].slot);
            }
        }
    }

    /// <summary>
    /// Shows or hides the loading overlay on every row whose SaleID matches, for example while a
    /// purchase request is pending.
    /// </summary>
    public void enableLoadingObject(int saleSlotID,bool enableLoadingObject)
    {
        for (int i = 0; i < slots.Count; i++)
        {
            if (slots[i].slot.SaleID == saleSlotID)
            {
                slots[i].enableLoadingObject(enableLoadingObject);
            }
        }
    }

    /// <summary>
    /// saleID is used directly as a list index here, not compared to SaleID; a value outside
    /// 0..Count-1 throws ArgumentOutOfRangeException.
    /// </summary>
    public void addEffectAtSaleID( int saleID,int Qty,Sprite sp)
    {

        HudEffect.Insatnce.Effect(slots[saleID].transform.position, EFFECT_TYPE.BARN, Qty.ToString(), sp);
    }

    /// <summary>
    /// Clears isActive first. In the friends scene closing is handed to the friends UI handler;
    /// otherwise the page is hidden and app help starts when the popup handler's isActive flag is
    /// set.
    /// </summary>
    public void close()
    {
        isActive = false;
        
        if(Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
        {
           FriendsUIhandler.Instance.closedShopUI();
        }
        else
        {
            SoundManager.Play(SOUND.BTN_CLICK);
            UIManager.HidePage(UI_PAGES_ID.RoadsideShopUI);

            if (DavidPopupHandler.isActive)
            {
                MapEngine.Instance.startAppHelp();
            }
        }

    }
    /// <summary>
    /// Returns the world position of the matching row's price text, or this object's own position
    /// when no row has that SaleID.
    /// </summary>
    public Vector3 getPostionForEffect(int saleID)
    {
        for (int i = 0; i < slots.Count; i++)
        {
            if (slots[i].slot.SaleID == saleID)
            {
                return slots[i].price.transform.position;
            }
        }

        return this.transform.position;
    }

    /// <summary>
    /// The rebuild runs only when a delete panel is assigned, since the edit may have changed the
    /// slot list.
    /// </summary>
    public void editSaleClose()
    {
        if (deleteUI != null)
        {
            deleteUI.gameObject.SetActive(false);
            updateUi();
        }

    }

    /// <summary>
    /// Fills the delete panel with the slot before showing it; does nothing when no panel is
    /// assigned.
    /// </summary>
    public void enableDeleteUI(SaleSlot slot)
    {
        if (deleteUI != null)
        {
            deleteUI.setData(slot);
            deleteUI.gameObject.SetActive(true);
        }
    }
}


/// <summary>
/// Receives the buyer's downloaded photo for a row. defaultImage is not set by the constructor;
/// downloadImage assigns it before the request is queued.
/// </summary>
public class RoadSideItemCallback : HttpRequestCallback
{

    SaleSlot slot;
    Image img;
    public GameObject loadingObj;
    public Sprite defaultImage;
    public RoadSideItemCallback(Image _item, SaleSlot _slot, GameObject _loadingObj)
    {
        img = _item;
        slot = _slot;
        loadingObj = _loadingObj;
    }
    /// <summary>
    /// A downloaded sprite replaces the image only if the Image still exists, but it is cached
    /// under slot.baughtBy either way. A null sprite falls back to defaultImage.
    /// </summary>
    public override void ImageDownloaded(Sprite sp)
    {
        if (sp != null)
        {
            if (img != null)
            {
                img.sprite = sp;
                loadingObj.SetActive(false);
            }
            PlayerProfile.addUserPhoto(slot.baughtBy, sp);
        }
        else
        {
            img.sprite = defaultImage;
            loadingObj.SetActive(false);
        }
    }

    /// <summary>
    /// On failure the row shows the default picture and drops its loading overlay, if the Image
    /// still exists.
    /// </summary>
    public override void Failed()
    {
        if (img != null)
        {
            img.sprite = defaultImage;
            loadingObj.SetActive(false);
        }
    }
}

/// <summary>
/// One row of the roadside shop. setData renders a SaleSlot in one of three states: empty
/// (ItemToBeSold == -1), listed, or bought. onClicked acts on whichever state the slot is in.
/// </summary>
public class RoadsideShop_Item_UI : MonoBehaviour
{
    public GameObject vistitButton;
    public Button button;
    public SaleSlot slot;
    public Text claimText;
    public Text price;
    public Text qty;
    public Image icon;
    public Image baughProdcutIcon;
    public Text createNewText;
    RoadSideItemCallback callback;

    public GameObject loadingObj;

    public GameObject hand;
    /// <summary>
    /// One-shot flag shared by all rows: the next setData call of any row clears it, whether or not
    /// that row starts the hand hint.
    /// </summary>
    public static bool showfinger = false;

    public Text visitText;


    /// <summary>
    /// Shows the hand for 2 seconds, then hides it for 4, repeating while the object exists and is
    /// active.
    /// </summary>
    IEnumerator enableHand()
    {
        while(this.gameObject && this.gameObject.activeSelf)
        {
            hand.SetActive(true);
            yield return new WaitForSeconds(2f);
            hand.SetActive(false);
            yield return new WaitForSeconds(4f);
        }

        yield return null;
    }
    public void enableLoadingObject(bool enable)
    {
        loadingObj.SetActive(enable);
    }

    /// <summary>
    /// Every optional element is reset first because the same row is re-rendered in place by
    /// updateSlotUI and the update methods.
    /// </summary>
    public void setData(SaleSlot _slot)
    {
        claimText.gameObject.SetActive(false);

        claimText.font = Assets.SimpleLocalization.Localise.getFont();

        visitText.text = SupermallConstants.Visit;
        visitText.font = Assets.SimpleLocalization.Localise.getFont();

        vistitButton.SetActive(false);
        baughProdcutIcon.gameObject.SetActive(false);

       // The pointing hand appears only on an empty slot whose SaleID is 0, and only when
       // showfinger is set.
       if (_slot.SaleID == 0 && _slot.ItemToBeSold == -1 && showfinger)
        {
            StartCoroutine("enableHand");
        }
        else
        {
            hand.SetActive(false);
        }
       showfinger = false;

        icon.material = Image.defaultGraphicMaterial;
        loadingObj.SetActive(false);
        slot = _slot;
        // A fresh callback is made on each render so any photo download targets the slot just
        // assigned.
        callback = new RoadSideItemCallback(icon, slot, loadingObj);
        createNewText.text = SupermallConstants.Create_new_sale;
        createNewText.font = Assets.SimpleLocalization.Localise.getFont();
        
        button.interactable = true;
        // Empty slot: shows the create-new prompt with quantity and price hidden. In a friend's
        // shop it is also made non-interactive and the prompt is hidden.
        if (_slot.ItemToBeSold == -1)
        {
            icon.gameObject.SetActive(false);
            createNewText.gameObject.SetActive(true);
            qty.gameObject.SetActive(false);
            price.transform.parent.gameObject.SetActive(false);


            if(Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
            {
                button.interactable = false;
                createNewText.gameObject.SetActive(false);
            }
        }
        else
        {
          
                icon.gameObject.SetActive(true);
                createNewText.gameObject.SetActive(false);

                price.text = slot.Price.ToString();
                price.font = Localise.getFont();

                qty.text = Util.AppendString(slot.Qty.ToString(), "x");
                qty.gameObject.SetActive(true);
                price.transform.parent.gameObject.SetActive(true);

            // ItemToBeSold is cast to PRODUCT_IDS to look up the product shown on the main icon.
            ProductInfo info = Inventory.getProduct((PRODUCT_IDS)_slot.ItemToBeSold);


            icon.sprite = LoadAllAssets.GetProductIconO(info.OrganincProductIconName);
           

            // Own shop, bought slot: the main icon is replaced by the buyer's picture and the
            // product moves to the small icon. The quantity field shows the buyer's name in the
            // English font, with the claim label and visit button shown.
            if (!Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
            {
                if (slot.isBaught)
                {
                    vistitButton.SetActive(true);

                    downloadImage();

                    baughProdcutIcon.gameObject.SetActive(true);
                    baughProdcutIcon.sprite = LoadAllAssets.GetProductIconO(info.OrganincProductIconName);
                    string name = Util.getUserName(slot.baughtByName, slot.baughtBy);
                    qty.text = name;

                    claimText.gameObject.SetActive(true);
                    claimText.text = SupermallConstants.Claim;
                    qty.font = Localise.getEnglishFont();
                }
            }
            else
            {
                // Friend's shop, bought slot: the label reads bought if the current player was the
                // buyer, otherwise sold. The row is greyed with DefaultMaterial, made
                // non-interactive and its price hidden.
                if (slot.isBaught)
                {
                    if (slot.baughtBy.Equals(PlayerProfile.getInstance().UserID))
                    {
                        vistitButton.SetActive(false);
                        qty.text = SupermallConstants.baught;
                    }
                    else
                    {
                        vistitButton.SetActive(false);
                        qty.text =  SupermallConstants.SOLD;
                    }
                    qty.font = Localise.getFont();
                    qty.color = Color.gray;
                    if (!Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
                    {
                        button.interactable = false;
                    }
                    else
                    {

                        button.interactable = false;
                    }
                    icon.material = LoadAllAssets.DefaultMaterial;
                    price.transform.parent.gameObject.SetActive(false);

                }
                else
                {

                    // Friend's shop, unsold slot: it is locked with an unlock-level label when the
                    // product's AvailableLevelForMall exceeds XP.CurrentXP and the friend-map
                    // entry for it is not BFromSeller.
                    icon.material = Image.defaultGraphicMaterial;
                    if (info.AvailableLevelForMall > XP.CurrentXP && (!FriendsMapInfo.GetProduct(info.Id).BFromSeller))
                    {
                        button.interactable = false;
                        qty.text = Util.AppendString(SupermallConstants.Unlocks_at_Lvl, " ", info.AvailableLevelForMall.ToString());
                        qty.font = Localise.getFont();
                    }

                }
            }
            }
    }

    /// <summary>
    /// Chooses the buyer picture for the main icon. NONE and FACEBOOK avatars try the photo cache
    /// first. A missing or "None" URL gives the boy or girl default, chosen by baughtByAvtarId.
    /// Otherwise a transparent placeholder and loading overlay are shown while the download is
    /// queued. Other avatar types use built-in avatar art.
    /// </summary>
    public void downloadImage()
    {
        if (slot.baughtByGameAvtarId == Game_Avatar.NONE || slot.baughtByGameAvtarId == Game_Avatar.FACEBOOK)
        {
            Sprite sp = PlayerProfile.getUserPhoto(slot.baughtBy);

            if (sp != null)
            {
                icon.sprite = sp;
            }
            else
            {
                if (slot.baughtByGameAvtarId == Game_Avatar.FACEBOOK)
                {
                    if (slot.baughtByPicUrl == null || (slot.baughtByPicUrl != null && slot.baughtByPicUrl.Equals("None")))
                    {
                        if (slot.baughtByAvtarId == AVTAR_ID.BOY)
                        {
                            icon.sprite = LoadAllAssets.DefaultProfileImageBoy;
                        }
                        else
                        {
                            icon.sprite = LoadAllAssets.DefaultProfileImageGirl;
                        }
                    }
                    else
                    {
                        if (slot.baughtByAvtarId == AVTAR_ID.BOY)
                        {
                            // The callback falls back to this sprite if the download fails or
                            // returns no sprite.
                            callback.defaultImage = LoadAllAssets.DefaultProfileImageBoy;
                        }
                        else
                        {
                            callback.defaultImage = LoadAllAssets.DefaultProfileImageGirl;
                        }
                        loadingObj.SetActive(true);
                        icon.sprite = LoadAllAssets.TransparantImage;
                        HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE, callback, slot.baughtByPicUrl);
                    }
                }
                else
                {
                    if (slot.baughtByPicUrl == null || (slot.baughtByPicUrl != null && slot.baughtByPicUrl.Equals("None")))
                    {
                        if (slot.baughtByAvtarId == AVTAR_ID.BOY)
                        {
                            icon.sprite = LoadAllAssets.DefaultProfileImageBoy;
                        }
                        else
                        {
                            icon.sprite = LoadAllAssets.DefaultProfileImageGirl;
                        }
                    }
                    else
                    {
                        if (slot.baughtByAvtarId == AVTAR_ID.BOY)
                        {
                            callback.defaultImage = LoadAllAssets.DefaultProfileImageBoy;
                        }
                        else
                        {
                            callback.defaultImage = LoadAllAssets.DefaultProfileImageGirl;
                        }
                        loadingObj.SetActive(true);
                        icon.sprite = LoadAllAssets.TransparantImage;
                        HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE, callback, slot.baughtByPicUrl);
                    }
                }
            }
        }
        else
        {
            loadingObj.SetActive(false);
            icon.sprite = LoadAllAssets.getAvatarImage(slot.baughtByGameAvtarId, slot.baughtByAvtarId);
        }
    }

    /// <summary>
    /// In a friend's shop an unsold slot the player can afford is bought only if the barn can hold
    /// it. With capacity 50 and 45 items held, a 5-item slot passes (50 &gt;= 50) but a 6-item slot
    /// opens the storage popup. Coins are not deducted here; the request is registered with the
    /// friend's profile and sent.
    /// </summary>
    public void onClicked()
    {
       
        
        if(Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
        {
            if(!slot.isBaught && XP.Coins >= slot.Price)
            {
                if (GameEngine.xpDetails.BARN_CAPACITY >= (Inventory.Instance.totalItems() + slot.Qty))
                {
                    saleIDRequest r = new saleIDRequest(slot.SaleID);

                    PlayerProfile.SelectedFriend.addSaleRequest(r);
                    
                    HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.PURCHASE_SALE, r, null, new JSONObject());
                    enableLoadingObject(true);
                }
                else
                {
                    
                    FriendsUIhandler.Instance.closedShopUI();
                    FriendsUIhandler.Instance.popUP.gameObject.SetActive(true);
                    PopUp.Instance.SetData<RoadsideShop_Item_UI>(this, SupermallConstants.Barn_Capacity, SupermallConstants.You_dont_have_enough_storage_to_continue, PopUp.PopUpType.ITEMS_SHORTAGE, PopUp.Type.CONFIRMATION);
                }
            }
            else
            {
                FriendsUIhandler.Instance.closedShopUI();
                FriendsUIhandler.Instance.shopScreen.gameObject.SetActive(true);
            }
            return;
        }
        

        // Own shop: an empty slot opens storage to create a sale, a listed slot opens the
        // edit/delete panel, and a bought slot is claimed.
        if (slot.isBaught == false)
        {
            if (slot.ItemToBeSold == -1)
            {

                UIManager.HidePage(UI_PAGES_ID.RoadsideShopUI);
                UIManager.ShowPage(UI_PAGES_ID.StorageUI);
                StroageUI.Instance.setData(slot);
            }
            else
            {
                RoadsideShopUi.Instance.enableDeleteUI(slot);
            }
        }
        else
        {
            // Claiming credits the sale price to coins and to CoinsMadeCount, logs it, and plays a
            // coin effect at the price text.
            XP.Coins += slot.Price;
            Game.GameData.CoinsMadeCount += slot.Price;

            CustomAnalytics.Instance.logSourceEvent(CustomAnalytics.Coins_Key, slot.Price, "Sale Slot Sold");
          
                            HudEffect.Insatnce.Effect(price.transform.position, EFFECT_TYPE.COINS, slot.Price.ToString());
            // The slot is reset before the row refresh so the row re-renders as empty. The sibling
            // index works as a list position because rows are added in slot order and the buy tile
            // is last.
            slot.reset();
            PlayerProfile.getInstance().handleAllSlotsSoldVariable();




            RoadsideShopUi.Instance.updateSlotUI(transform.GetSiblingIndex());

            // Queues the slot upload. It then sends a notification whose additionalData holds the
            // user id, the slot JSON and NotificationType 1.
            HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.UPDATE_SALE_SLOTS);


            JSONObject json = new JSONObject();

            JSONObject additionalData = new JSONObject();

            additionalData.Add(MiveRiaConstants.ATTRIBUTE_USER_ID, PlayerProfile.getInstance().UserID);
            additionalData.Add("sale_slots", PlayerProfile.getInstance().getJson());
            additionalData.Add("NotificationType", 1);




            json.Add(MiveRiaConstants.ATTRIBUTE_additionalData, additionalData);


            HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SEND_NOTIFICATION_FOR_UPDATE_SALE, null, null, json);
        }
    }

    /// <summary>
    /// Needs internet: sets visitFriendId to the buyer and queues the profile fetch after hiding
    /// this page; offline only shows a toast.
    /// </summary>
    public void Visit()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if (Util.InternetAvailbale())
        {
            UIManager.HidePage(UI_PAGES_ID.RoadsideShopUI);
            PlayerProfile.visitFriendId = slot.baughtBy;
            HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.GET_VISIT_FIRENDS_PROFILE);
        }
        else
        {
            ToastManager.Instance.addToast(TOST_TYPE.INTERNET_CHECK);
        }
    }
}

/// <summary>
/// Same download handling as RoadSideItemCallback, but it caches under the user id it is given and
/// takes its fallback sprite in the constructor.
/// </summary>
public class SaleProfileUICallback : HttpRequestCallback
{

    SaleSlot slot;
    Image img;
    GameObject loadingObj;
    String userID;
    Sprite defaultImage;
    public SaleProfileUICallback(Image _item, SaleSlot _slot, GameObject _loadingObj, String _userID,Sprite _defaultImage)
    {
        img = _item;
        slot = _slot;
        loadingObj = _loadingObj;
        userID = _userID;
        defaultImage = _defaultImage;
    }
    public override void ImageDownloaded(Sprite sp)
    {
        if (sp != null)
        {
            if (img != null)
            {
                img.sprite = sp;
                PlayerProfile.addUserPhoto(userID, sp);
                loadingObj.SetActive(false);
            }
            PlayerProfile.addUserPhoto(userID, sp);
        }
        else
        {
            img.sprite = defaultImage;
            loadingObj.SetActive(false);
        }
    }

    public override void Failed()
    {
        if (img != null)
        {
            img.sprite = defaultImage;
            loadingObj.SetActive(false);
        }
    }
}

/// <summary>
/// Card for one seller's listing: product, quantity, price, seller name, level and picture, plus
/// small tiles for the seller's other listings.
/// </summary>
public class SaleProfileUI : MonoBehaviour
{


    public Image icon;

    public Text productName;

    public Text profileName;

    public Text productCountText;

    public Text priceText;

    public Text xpText;

    SaleSlot slot;

    public Image profileImage;

    FriendsProfile profile;

    public GameObject loadingObjct;


    public GameObject otherSellingItems;


    public List<ShopProductUi> otherProducts;

    /// <summary>
    /// All tiles are hidden first, then the first min(tile count, otherSlots.Count) are filled.
    /// With 3 tiles and 5 other slots, only the first 3 slots are shown; an empty list hides the
    /// whole section.
    /// </summary>
    public void setData(FriendsProfile _profile, SaleSlot _slot, List<SaleSlot> otherSlots)
    {
        for (int i = 0; i < otherProducts.Count; i++)
        {
            otherProducts[i].gameObject.SetActive(false);
        }

        if (otherSlots.Count > 0)
        {
            for (int i = 0; i < otherProducts.Count && i < otherSlots.Count; i++)
            {
                ProductInfo p = Inventory.GetProduct(otherSlots[i].ItemToBeSold);
                otherProducts[i].gameObject.SetActive(true);
                otherProducts[i].setData(LoadAllAssets.GetProductIconO(p.OrganincProductIconName), otherSlots[i].Qty.ToString());

            }
            otherSellingItems.SetActive(true);
        }
        else
        {
            otherSellingItems.SetActive(false);
        }

        profileImage.material = Image.defaultGraphicMaterial;
        profile = _profile;
        slot = _slot;

        if (profile.UserID.Equals("301"))
        {
            Debug.Log(string.Empty);

        }

        profileName.text = profile.UserName;
        ProductInfo info = Inventory.GetProduct(slot.ItemToBeSold);
        productName.text = Inventory.getProductNameLocalised((PRODUCT_IDS)info.Id);
        productName.font = Localise.getFont();
        productCountText.text = Util.AppendString(slot.Qty.ToString(), "x");
        priceText.text = slot.Price.ToString();
        xpText.text = profile.XP_Lvl;
        icon.sprite = LoadAllAssets.GetProductIconO(info.OrganincProductIconName);

        // Picture selection follows the same order as downloadImage. The download callback hides
        // loadingObjct when it finishes or fails.
        if (profile.GameAvatar == Game_Avatar.NONE || profile.GameAvatar == Game_Avatar.FACEBOOK)
        {
            Sprite profImg = PlayerProfile.getUserPhoto(profile.UserID);
            if (profImg != null)
            {
                profileImage.sprite = profImg;
                loadingObjct.SetActive(false);
            }
            else
            {
                if (profile.PicUrl == null || (profile.PicUrl != null && profile.PicUrl.Equals("None")))
                {
                    if (profile.AvtarId == AVTAR_ID.BOY)
                    {
                        profileImage.sprite = LoadAllAssets.DefaultProfileImageBoy;
                    }
                    else
                    {
                        profileImage.sprite = LoadAllAssets.DefaultProfileImageGirl;
                    }
                    loadingObjct.SetActive(false);
                }
                else
                {
                    Sprite s = LoadAllAssets.DefaultProfileImageBoy;
                    if (profile.AvtarId == AVTAR_ID.BOY)
                    {
                        s = LoadAllAssets.DefaultProfileImageBoy;
                    }
                    else
                    {
                        s = LoadAllAssets.DefaultProfileImageGirl;
                    }
                    profileImage.sprite = LoadAllAssets.TransparantImage;
                    HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE, new SaleProfileUICallback(profileImage, slot, loadingObjct, profile.UserID,s), profile.PicUrl);
                }
            }
        }
        else
        {
            profileImage.sprite = LoadAllAssets.getAvatarImage(profile.GameAvatar, profile.AvtarId);
            loadingObjct.SetActive(false);
        }
    }

    /// <summary>
    /// Needs internet: selects this seller as the current friend and queues a friend-data fetch. A
    /// missing "firiendVisit" pref reads as -1, so the first-visit analytics step is logged once
    /// and the pref saved as 1.
    /// </summary>
    public void clicked()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if(Util.InternetAvailbale())
        {
            PlayerProfile.SelectedFriend = profile;
           
            HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.GET_FRIENDS_DATA);
			int visitFlag  = 0; 
			visitFlag  = PlayerPrefs.GetInt("firiendVisit",-1);
			if(visitFlag == -1)
			{
				visitFlag = 1;
				CustomAnalytics.Instance.FTUE_Step_Analytics(10, "First Visit to friends profile (Global Today Press App)");
				PlayerPrefs.SetInt("firiendVisit",1);
				PlayerPrefs.Save();
			}
        }
        else
        {
            ToastManager.Instance.addToast(TOST_TYPE.INTERNET_CHECK);
        }
    }
}
/// <summary>
/// The slot price lives only in the text set by setData, and buySlot parses it back. Text that does
/// not parse leaves _price at 0, which passes the gem check.
/// </summary>
public class ShopItemBuy : MonoBehaviour
{

    public Text price;

	public void setData(int _price)
    {
        price.text = _price.ToString();

        price.font = Localise.getFont();
    }

    public void buySlot()
    {
        // Buying slots is ignored in the friends scene.
        if(Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
        {
            return;
        }
        int _price = 0;
        int.TryParse(price.text, out _price);

        // Gems are deducted and a slot added, then the list is rebuilt so the buy tile shows the
        // next slot's price or disappears at the cap.
        if(_price <= XP.Gems)
        {
            CustomAnalytics.Instance.logSinkEvent(CustomAnalytics.Gems_Key, _price, "Sale slot buy");
            XP.Gems -= _price;
            PlayerProfile.getInstance().addSlot();
            RoadsideShopUi.Instance.updateUi();
        }
        else
        {
            UIManager.Instance.openGemsPage();
        }


    }
}

/// <summary>
/// Product tile with two uses. setData(ProductDetails) binds a product whose count LateUpdate keeps
/// current; setData(Sprite, string) sets a fixed icon and quantity and leaves product null, so
/// LateUpdate skips it.
/// </summary>
public class ShopProductUi : MonoBehaviour
{
    public Text qty;


    ProductDetails product;

    public Image icon;

    public void setData(ProductDetails _product)
    {
        product = _product;
        // The organic icon name is the product Name with "_o" appended.
        icon.sprite = LoadAllAssets.GetProductIconO(_product.Name + "_o");
    }

    public void setData(Sprite sp,string _qty)
    {
        icon.sprite = sp;
        qty.text = Util.AppendString("x",_qty);
    }

	/// <summary>
	/// Skipped while the Advertisements page is current. The product selected in StroageUI shows
	/// its remaining count; every other product shows its original count.
	/// </summary>
	void LateUpdate ()
    {
		if(UIManager.CurrentPage != UI_PAGES_ID.Advertisements)
		{
			if(product == null)
				return;
			
			if(StroageUI.Instance.SelectedProdcut != null && product.Id  == StroageUI.Instance.SelectedProdcut.Id)
			{
				qty.text = StroageUI.Instance.SelectedProdcut.getRmeainingCount().ToString();
				qty.font = Localise.getFont();
			}
			else
			{
				qty.text = product.OriginalQty.ToString();
				qty.font = Localise.getFont();
			}
		}
	}

    public void selectProduct()
    {
        StroageUI.Instance.selectProdcut(product);
    }
}
/// <summary>
/// Quantities for one product while a sale is being set up: the organic count at creation, the
/// amount sold before, and the amount now chosen.
/// </summary>
public class ProductDetails
{
    int id;

    string name;

    int originalQty;

    int sellingQty;

    int prevSellingQty;

    ProductInfo info;

    public int PrevSellingQty
    {
        get { return prevSellingQty; }
        set { prevSellingQty = value; }
    }

    public ProductInfo pInfo
    {
        get { return info; }
    }
    public int SellingQty
    {
        get { return sellingQty; }
        set { sellingQty = value; }
    }
    public int OriginalQty
    {
        get { return originalQty; }
    }
    public int Id
    {
        get { return id; }
    }

    public string Name
    {
        get { return name; }
    }

    /// <summary>
    /// Organic count plus previously listed minus now listed. With 10 organic, 2 before and 5 now,
    /// it returns 7.
    /// </summary>
    public int getRmeainingCount()
    {
        return OriginalQty + prevSellingQty - sellingQty;
    }

    /// <summary>
    /// Previous minus current selling quantity: 2 before and 5 now gives -3, and 5 before and 2 now
    /// gives 3.
    /// </summary>
    public int getItemsToUpdate()
    {
        return prevSellingQty - sellingQty;
    }

    /// <summary>
    /// Id, name and original quantity are copied from the ProductInfo (OrganicCount) and cannot be
    /// changed afterwards.
    /// </summary>
    public ProductDetails(ProductInfo _info,int _sellingQty,int prevSelling)
    {
        id = _info.Id;
        name = _info.Name;
        originalQty = _info.OrganicCount;
        sellingQty = _sellingQty;
        prevSellingQty = prevSelling;
        info = _info;
    }
}

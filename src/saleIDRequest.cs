/*
 * Handles the server's answer to one purchase of a sale slot. The request sits in the friend's
 * list of pending requests until PurchaseResponce or Failed runs, and each of them removes it
 * first. Both end in updateShop, which refreshes that slot in the shop UI by its sale id when the
 * shop is open. The friend is Friend when it is set, otherwise the currently selected friend.
 */
using UnityEngine;
using SimpleJSON;

/// <summary>
/// A purchase from a friend's roadside shop (PURCHASE_SALE), made with the id of the slot bought.
/// On the server's yes the item comes into the barn, its price is paid and the seller is told; on a
/// no (sold meanwhile) the slot shows the server's state.
/// </summary>
public class saleIDRequest : HttpRequestCallback
{
    int saleID;
    /// <summary>
    /// The market the slot belongs to, set by FriendsProfile.addSaleRequest.
    /// </summary>
    public FriendsProfile Friend;

    public saleIDRequest(int _saleID)
    {
        saleID = _saleID;
    }

    public int SaleID
    {
        get { return saleID; }
    }

    public override void PurchaseResponce(JSONNode root)
    {
        FriendsProfile friend = Friend != null ? Friend : PlayerProfile.SelectedFriend;
        friend.removeSaleRequest(this);
        SaleSlot slot = friend.getSaleSlot(saleID);
        string result = (string)root["Result"];
        // Only the exact string "OK" counts as success; a missing Result is null and takes the
        // refusal branch.
        if (result != null && result.Equals("OK"))
        {
            // Coins are taken only here, after the server has confirmed the purchase.
            XP.Coins -= slot.Price;
            Inventory.AddProductUnitQtyOrganic((PRODUCT_IDS)slot.ItemToBeSold, slot.Qty);
            Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Coins_Key, slot.Price, "Sale Slot Purchased");

            PlayerProfile me = PlayerProfile.getInstance();
            // The local copy of the slot records the local player as buyer before updateShop
            // redraws it.
            slot.isBaught = true;
            slot.baughtBy = me.UserID;
            slot.baughtByName = XP.Name;
            slot.baughtByGameAvtarId = me.GameAvatar;
            slot.baughtByAvtarId = me.AvtarId;
            slot.baughtByPicUrl = me.Picture_url;

            JSONObject notification = new JSONObject();
            JSONObject additionalData = new JSONObject();
            additionalData.Add(MiveRiaConstants.ATTRIBUTE_USER_ID, me.UserID);
            additionalData.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, friend.UserID);
            additionalData.Add("SaleID", saleID);
            additionalData.Add("NotificationType", (int)NOTIFICATION_TYPE.NOTIFICATION_ITEMS_SOLD);
            notification.Add(MiveRiaConstants.ATTRIBUTE_additionalData, additionalData);
            // The notification title goes through the static HttpRequestHandler.title, set just
            // before the request is queued, as "<own name> bought your <localised product name>".
            HttpRequestHandler.title = Util.AppendString(me.UserName, " bought your ", Inventory.getProductNameLocalised((PRODUCT_IDS)slot.ItemToBeSold));
            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SEND_NOTIFICATION_FOR_BUY_PRODUCT, null, null, notification);

            if (RoadsideShopUi.isActive && RoadsideShopUi.Instance != null)
            {
                ProductInfo info = Inventory.GetProduct(slot.ItemToBeSold);
                // The bought-item effect plays only while the shop UI is open.
                RoadsideShopUi.Instance.addEffectAtSaleID(saleID, slot.Qty, LoadAllAssets.GetProductIconO(info.OrganincProductIconName));
            }
        }
        else
        {
            Debug.Log("Sale " + saleID + " not bought: " + (string)root["Error"]);
            // A refusal may carry the slot as the server holds it in Data, and that overwrites the
            // local slot.
            if (root["Data"] != null)
            {
                slot.setJson(root["Data"]);
            }
        }
        updateShop();
    }

    public override void Failed()
    {
        FriendsProfile friend = Friend != null ? Friend : PlayerProfile.SelectedFriend;
        friend.removeSaleRequest(this);
        // A failed request changes no coins or items; the player only sees a connection toast.
        ToastManager.Instance.addToast(TOST_TYPE.INTERNET_CHECK);
        updateShop();
    }

    void updateShop()
    {
        if (RoadsideShopUi.isActive && RoadsideShopUi.Instance != null)
        {
            // This clears the slot's loading object and redraws the slot by its sale id.
            RoadsideShopUi.Instance.enableLoadingObject(saleID, false);
            RoadsideShopUi.Instance.updateSlotUIWithSlaeSlotID(saleID);
        }
    }
}

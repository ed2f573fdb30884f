/*
 * Displays one roadside sale slot and lets the player cancel it for one gem. deleteSlot returns
 * the slot's items to the barn, resets the slot, queues a sale-slot update, closes the edit view
 * and sends a notification request that carries the player's slots.
 */
using Assets.SimpleLocalization;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class RoadSideSlotDeleteUI : MonoBehaviour
{
	public SaleSlot saleSlot;
	public Image iconImage;
	public Text qtyText;
	public Text priceText;
    public Text advertiseNowText;
    public Text editSaleText;

    public void setData(SaleSlot slot)
    {
        this.saleSlot = slot;
        editSaleText.text = SupermallConstants.Edit_Sale;
        editSaleText.font = Localise.getFont();
        advertiseNowText.text = SupermallConstants.AdvertiseNow;
        advertiseNowText.font = Localise.getFont();
        // Quantity is shown as, for example, 5x.
        qtyText.text = Util.AppendString(saleSlot.Qty.ToString(), "x");
		priceText.text = saleSlot.Price.ToString();
		iconImage.sprite = LoadAllAssets.GetProductIconO(Inventory.GetProduct(saleSlot.ItemToBeSold).OrganincProductIconName);
    }

	public void deleteSlot()
	{
        if (XP.Gems >= 1)
		{
			// There must be barn room for the returned quantity; without it a storage pop-up shows
			// and no gem is spent.
			if (GameEngine.xpDetails.BARN_CAPACITY >= Inventory.Instance.totalItems() + saleSlot.Qty)
			{
				XP.Gems--;
				Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Gems_Key, 1, "Edit Sale Slot");
				Singleton<CustomAnalytics>.Instance.SaleDeleted();
                // The item id and quantity are read before reset() below.
                ProductInfo temp = Inventory.GetProduct(saleSlot.ItemToBeSold);
                Inventory.AddProductUnitQty((PRODUCT_IDS)saleSlot.ItemToBeSold, saleSlot.Qty);
				Sprite sprt = LoadAllAssets.GetProductIconO(temp.OrganincProductIconName);
                HudEffect.Insatnce.Effect(this.iconImage.transform.position, EFFECT_TYPE.BARN, this.saleSlot.Qty.ToString(), sprt);
				saleSlot.reset();
                PlayerProfile.getInstance().handleAllSlotsSoldVariable();
				Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_SALE_SLOTS);
				Singleton<RoadsideShopUi>.Instance.editSaleClose();
				// Built after reset() and the all-sold update, so the serialised sale slots are in
				// their post-deletion state. The payload sits under the additional-data key with
				// NotificationType 1.
				JSONObject request = new JSONObject();
				JSONObject dataObject = new JSONObject();
				dataObject.Add(MiveRiaConstants.ATTRIBUTE_USER_ID, PlayerProfile.getInstance().UserID);
				dataObject.Add("sale_slots", PlayerProfile.getInstance().getJson());
				dataObject.Add("NotificationType", 1);
				request.Add(MiveRiaConstants.ATTRIBUTE_additionalData, dataObject);
				Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SEND_NOTIFICATION_FOR_UPDATE_SALE, null, null, request);
			}
			else
			{	
				UIManager.ShowPage(UI_PAGES_ID.POP_UP);
				Singleton<PopUp>.Instance.SetData(this, SupermallConstants.Barn_Capacity, SupermallConstants.You_dont_have_enough_storage_to_continue, PopUp.PopUpType.ITEMS_SHORTAGE, PopUp.Type.CONFIRMATION);
			}
		}
        else
        {
            // With fewer than one gem the shop opens instead.
            UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
            ShopScreen.Instance.setData(0);
        }
    }
}

/*
 * Lets the player choose an organic product, quantity and price for one sale slot and submit it.
 * setData stores the slot, rebuilds the product list and picks an initial product; selectProdcut
 * and updateUi derive the shown quantity, price and icon, and updateButtons enables the step
 * buttons within the quantity and price bounds. The slot and selectedProdcut are the shared state
 * every handler reads and changes. PutOnSale writes the choice into the slot and inventory,
 * close(false) queues the server update, and PurchaseResponce either sends a notification and
 * switches pages or returns the items to inventory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using Assets.SimpleLocalization;


public class StroageUI : Singleton<StroageUI> {

	/// <summary>
	/// Percent of the base value, quantity times SellingCost, that caps the asking price; 250
	/// allows up to two and a half times that value.
	/// </summary>
	public static int maxPercentForProfit = 250;

	public LoadingRotator loadingRotater;

    public ScrollRect scrollrect;

	/// <summary>
	/// The slot being edited, assigned only in setData; the other handlers read or write it, so
	/// setData must run first.
	/// </summary>
	private SaleSlot saleSot;

	public Text currentbarnCount;
	public Text barnCapacity;

	public GameObject ShopProdcutPrefeb;
	public GameObject ShopProdcutNotAvaiable;

    public Text sellingCount;
	public Text sellingPrice;
	public Transform conteintParent;
	public Sprite defaultSprite;

	private ProductDetails selectedProdcut ;
	public ProductDetails SelectedProdcut
	{
		get{ return selectedProdcut ;}
	}


	public GridLayoutGroup layout;
	public Button putOnSale;

	public Button minusQtyBtn;
	public Button plusQtyBtn;

	public Button minusPriceBtn;
	public Button plusPriceBtn;

	public Button leftDirectSettingBtn;
	public Button rightDirectSettingBtn;

	public Image selectedIcon;
	public Text  putOnSaleText;

	public void selectProdcut(ProductDetails pinfo)
	{
		// A different item, or an empty slot, falls through to reselection; reselecting the item
		// the slot already holds returns without touching price or quantity.
		if(saleSot.ItemToBeSold != pinfo.Id && saleSot.ItemToBeSold != -1)
		{	
		}
		else if(saleSot.ItemToBeSold == pinfo.Id && saleSot.ItemToBeSold != -1)
		{
			return;
		}
		
		saleSot.ItemToBeSold = pinfo.Id ;
		updateUi(true);
	}

	void updateUi(bool fromSelect = false)
	{
		// -1 marks a slot with no item, and the display resets to zero with the default icon.
		if(saleSot.ItemToBeSold == -1)
		{
			sellingCount.text = Util.AppendString("0");
			sellingPrice.text = Util.AppendString("0");
			sellingPrice.font = Assets.SimpleLocalization.Localise.getFont();

			selectedProdcut = null;
			selectedIcon.sprite = defaultSprite;

		}
		else
		{
			int org = 0;
			ProductInfo pinfo = null;
		
			int price = 0;
			int previousSell = 0;
			if(fromSelect)
			{
				pinfo = Inventory.GetProduct(saleSot.ItemToBeSold);
				// Default quantity is half the organic stock, rounded down and at least 1, priced
				// at quantity times SellingCost; 7 in stock at a SellingCost of 10 gives 3 items
				// priced 30.
				org = pinfo.OrganicCount / 2 ;
				
				if(org < 1)
				{
					org = 1;
				}	


				previousSell = 0;
				price = (int)(org * pinfo.SellingCost);
				
				saleSot.Price = price;
			}
			else
			{
				pinfo = Inventory.GetProduct(saleSot.ItemToBeSold);
				// Needs selectedProdcut to exist already; the quantity the step buttons changed is
				// kept and the slot's stored price reused.
				if(selectedProdcut.SellingQty > 0)
				{
					price = saleSot.Price;
					org  = selectedProdcut.SellingQty;
					previousSell = selectedProdcut.PrevSellingQty;
				}
				else
				{
					price =  0;
					saleSot.Qty = 0;
					org = 0;
					previousSell = 0;
					// With no quantity the price and slot quantity are zeroed, yet the display
					// shows 1.
					if(org < 1)
					{
						org = 1;
					}
					
				}
			}
			selectedIcon.sprite = LoadAllAssets.GetProductIconO(pinfo.OrganincProductIconName);
			sellingCount.text = Util.AppendString(new string[]{org.ToString(),"x"});
			sellingPrice.text = (price).ToString();
			sellingPrice.font = Assets.SimpleLocalization.Localise.getFont();
			// Rebuilt from the inventory record each time, carrying the current and previous
			// selling quantities forward.
			selectedProdcut = new ProductDetails(pinfo, org,previousSell);
		}


		
		if(fromSelect)
		{
			if(selectedProdcut != null)
			{
				putOnSale.interactable = true;
				leftDirectSettingBtn.interactable = true;
				leftDirectSettingBtn.interactable = false;
			}
			else
			{
				putOnSale.interactable = false;
				leftDirectSettingBtn.interactable = false;
				rightDirectSettingBtn.interactable = false;
			}			
		}
		
		
		if(selectedProdcut != null)
		{
			updateButtons();
			// Shows the barn count as it would be after the pending change, adding
			// getItemsToUpdate() to the current organic total.
			currentbarnCount.text = (Inventory.Instance.totalItemsOrganic() + selectedProdcut.getItemsToUpdate() ).ToString();	
			
			currentbarnCount.font = Assets.SimpleLocalization.Localise.getFont();
		}
	}
	/// <summary>
	/// Returns the first product with the strictly highest OrganicCount, so ties keep the earlier
	/// entry; null for an empty list or when no count is above zero.
	/// </summary>
	public ProductInfo getMaxItemsProdcut(List<ProductInfo> list)
	{
		int max = 0;
		ProductInfo p = null;
		for(int i = 0 ; i < list.Count ; i++ )
		{
			if(list[i].OrganicCount > max)
			{
				p = list[i];
				max = list[i].OrganicCount;
			}
		}
		return p;
	}
	
	public void setData(SaleSlot slot)
	{
		loadingRotater.gameObject.SetActive(false);
        // Scrolling stays off while the list is rebuilt and is turned back on at the end.
        scrollrect.enabled = false;


		saleSot = slot;
		currentbarnCount.text = Inventory.Instance.totalItemsOrganic().ToString();
		barnCapacity.text = GameEngine.xpDetails.BARN_CAPACITY.ToString();
		
		currentbarnCount.font = Assets.SimpleLocalization.Localise.getFont();
		barnCapacity.font = Assets.SimpleLocalization.Localise.getFont();
		
		putOnSaleText.text = SupermallConstants.Put_on_sale;
		putOnSaleText.font = Assets.SimpleLocalization.Localise.getFont();

		
		// Destroy takes effect at the end of the frame, so childCount and GetChild stay stable
		// across this loop.
		for(int i = 0 ; i < conteintParent.childCount; i++)
		{
			Destroy(conteintParent.GetChild(i).gameObject);
		}
		
		
		List<ProductInfo> plist = Inventory.GetAllAvailableOrganinProduct();
		plist.Reverse();
		
		// With no stock a single 300-unit-wide cell holds the empty message; otherwise each
		// product gets a 135-unit card.
		if(plist.Count == 0)
		{
			Vector2 cellSize = layout.cellSize;
			cellSize.x = 300;
			layout.cellSize = cellSize;
			
			
			GameObject productUI = (GameObject)GameObject.Instantiate(ShopProdcutNotAvaiable);
			productUI.transform.GetChild(0).GetComponent<Text>().text = SupermallConstants.No_items_available_to_sell;
			productUI.transform.parent = conteintParent;
			productUI.transform.localScale = Vector3.one;
		}
		else
		{
			
			Vector2 cellSize = layout.cellSize;
			cellSize.x = 135;
			layout.cellSize = cellSize;
			
			for(int i = 0 ; i < plist.Count ; i++)
			{
				GameObject productUI = (GameObject)GameObject.Instantiate(ShopProdcutPrefeb);
				ShopProductUi script = productUI.GetComponent<ShopProductUi>();
				script.setData(new ProductDetails(plist[i],0,0));
				productUI.transform.parent = conteintParent;
				productUI.transform.localScale = Vector3.one;
			}
		}
		
		// An empty slot preselects the product with the most organic items and runs it through
		// selectProdcut, which sets the default quantity and price.
		if(saleSot.ItemToBeSold == -1)
		{
			sellingCount.text = Util.AppendString("0");
			sellingPrice.text = Util.AppendString("0");
			sellingPrice.font = Assets.SimpleLocalization.Localise.getFont();
			selectedProdcut = new ProductDetails(getMaxItemsProdcut(plist), saleSot.Qty,saleSot.Qty);
			selectedIcon.sprite = defaultSprite;
			selectProdcut(selectedProdcut);
		}
		else
		{
			ProductInfo pinfo = Inventory.GetProduct(saleSot.ItemToBeSold);
			selectedIcon.sprite = LoadAllAssets.GetProductIconO(pinfo.OrganincProductIconName);
			sellingPrice.text = saleSot.Price.ToString() ; 
			// A filled slot restores its stored item, price and quantity, passing Qty as both the
			// selling and the previous selling quantity.
			selectedProdcut = new ProductDetails(pinfo, saleSot.Qty,saleSot.Qty);
			sellingCount.text = Util.AppendString(new string[]{saleSot.Qty.ToString(),"x"});
			sellingCount.font = Assets.SimpleLocalization.Localise.getFont();
			sellingPrice.font = Assets.SimpleLocalization.Localise.getFont();
		}
				
		
		if(selectedProdcut != null)
		{
			putOnSale.interactable = true;

			minusQtyBtn.interactable = true;
			plusQtyBtn.interactable = true;

			minusPriceBtn.interactable = true;
			plusPriceBtn.interactable = true;

			leftDirectSettingBtn.interactable = true;
			rightDirectSettingBtn.interactable = true;
		}
		else
		{
			putOnSale.interactable = false;

			minusQtyBtn.interactable = false;
			plusQtyBtn.interactable = false;
			
			minusPriceBtn.interactable = false;
			plusPriceBtn.interactable = false;
			
			leftDirectSettingBtn.interactable = false;
			rightDirectSettingBtn.interactable = false;
		}
		
		
		if(selectedProdcut != null)
		{
			updateButtons();
		}


        scrollrect.enabled = true;
	}

	public void PutOnSale()
	{
		if(selectedProdcut != null)
		{	
			
			
			ProductInfo pinfo = Inventory.GetProduct(selectedProdcut.Id);
			
			// The chosen quantity goes into the slot and the inventory record is adjusted by
			// getItemsToUpdate() before the server request is queued.
			saleSot.Qty = selectedProdcut.SellingQty;
			pinfo.OrganicCount += selectedProdcut.getItemsToUpdate();

            // Sale Created:
            Singleton<CustomAnalytics>.Instance.SaleCreated();
            int value = 0;
            // The SaleCreated preference reads -1 until set, so the first-sale analytics step is
            // logged only while the key is unset.
            value = PlayerPrefs.GetInt("SaleCreated", -1);
            if (value == -1)
            {
                Singleton<CustomAnalytics>.Instance.FTUE_Step_Analytics(9, "First Sale Created (Global Today Press)");
                PlayerPrefs.SetInt("SaleCreated", 1);
                 PlayerPrefs.Save();
            }
		}

        // Runs whether or not a product is selected; close(false) shows the loader and queues the
        // slot update.
        close(false);
	}
	public void plusQty()
	{	
		
		// Quantity rises only while getRmeainingCount() is above zero; otherwise the plus button
		// is disabled.
		if(selectedProdcut.getRmeainingCount() > 0)
		{
			selectedProdcut.SellingQty++;
		}
		else
		{
			plusQtyBtn.interactable = false;
			minusQtyBtn.interactable = true;
		
		}
		
		
		updateUi();
	}

	public void minusQty()
	{
		// Quantity is floored at 1, and updateUi then calls updateButtons to settle the final
		// button states.
		selectedProdcut.SellingQty--;
		if(selectedProdcut.SellingQty  <= 0)
		{
			selectedProdcut.SellingQty = 1;
		}
		
		
		
		if(selectedProdcut.SellingQty < 1 && selectedProdcut.getRmeainingCount() <= 0	)
		{
			plusQtyBtn.interactable = false;
			minusQtyBtn.interactable =false;
		}
		else if(selectedProdcut.SellingQty < 1)
		{
			plusQtyBtn.interactable = true;
			minusQtyBtn.interactable = false;
		}
		
		updateUi();
	}

	void updateButtons()
	{
		// Plus is disabled when no stock remains or the quantity reaches OriginalQty plus
		// PrevSellingQty; minus is disabled when the quantity is 1 or less.
		if(selectedProdcut.getRmeainingCount() <= 0 && selectedProdcut.SellingQty <= 1)
		{
			plusQtyBtn.interactable = false;
			minusQtyBtn.interactable = false;
			
		}
		else if(selectedProdcut.SellingQty <= 1)
		{
			plusQtyBtn.interactable = true;
			minusQtyBtn.interactable = false;
		}
		else if(selectedProdcut.getRmeainingCount() <= 0)
		{
			plusQtyBtn.interactable = false;
			minusQtyBtn.interactable = true;
		}
		else if(selectedProdcut.SellingQty >= selectedProdcut.OriginalQty + selectedProdcut.PrevSellingQty)
		{
			plusQtyBtn.interactable = false;
			minusQtyBtn.interactable = true;
		}
		else
		{
			plusQtyBtn.interactable = true;
			minusQtyBtn.interactable = true;
		}

		// The cap truncates quantity times SellingCost before applying the percent; 3 items at
		// SellingCost 10 give 30 * 250 / 100 = 75, and a stored price above that is lowered to it.
		int maxPriceVal = (int)(selectedProdcut.SellingQty * selectedProdcut.pInfo.SellingCost) * maxPercentForProfit /100 ; 
		if(saleSot.Price > maxPriceVal) // Price correctio for Cart Items
		{
			saleSot.Price =maxPriceVal;
		}
		
		if(saleSot.Price == 1 && saleSot.Price == maxPriceVal)
		{
			sellingPrice.text ="1";
			plusPriceBtn.interactable = false;
			minusPriceBtn.interactable =false;
		}
		
		else if(saleSot.Price == 1)
		{
			sellingPrice.text = Util.AppendString("1");
			sellingPrice.font = Assets.SimpleLocalization.Localise.getFont();
			plusPriceBtn.interactable = true;
			minusPriceBtn.interactable = false;
		}
		else if(saleSot.Price < maxPriceVal)
		{
			plusPriceBtn.interactable = true;
			minusPriceBtn.interactable = true;
		}
		else if(saleSot.Price >= maxPriceVal)
		{
			sellingPrice.text = maxPriceVal.ToString();
			sellingPrice.font = Assets.SimpleLocalization.Localise.getFont();
			plusPriceBtn.interactable = false;
			minusPriceBtn.interactable =true;
		}
		
		// The direct buttons mirror the bounds: at the cap only the left one is usable, at a price
		// of 1 or less only the right one.
		if(saleSot.Price == maxPriceVal)
		{
			rightDirectSettingBtn.interactable = false;
			leftDirectSettingBtn.interactable = true;
		}
		else if(saleSot.Price <= 1 )
		{
			leftDirectSettingBtn.interactable = false;
			rightDirectSettingBtn.interactable = true;
		}
		else
		{
			leftDirectSettingBtn.interactable = true;
			rightDirectSettingBtn.interactable = true;
		}
		
	}

	public void plusPrice()
	{
		// Price steps up by 1 only while a quantity is set and the price is below the same cap
		// updateButtons uses.
		if(selectedProdcut.SellingQty > 0)
		{
			int  t =  (int)(selectedProdcut.SellingQty * selectedProdcut.pInfo.SellingCost) * maxPercentForProfit /100 ; 
			if(saleSot.Price < t)
			{	
				saleSot.Price ++;
			}
		}
		
		updateUi();
	}
	public void minusPrice()
	{
		if(selectedProdcut.SellingQty > 0)
		{
			// This button never takes the price below 1.
			int  minVal = 1; 
			if(saleSot.Price > minVal)
			{	
				saleSot.Price --;
			}
		}
		updateUi();
	}

	/// <summary>
	/// Jumps straight to the lowest price, 1.
	/// </summary>
	public void leftDirectBtn()
	{
		saleSot.Price = 1;
		updateUi();
	}

	public void rigtDirectBtn()
	{
		// Jumps straight to the cap, computed as in updateButtons.
		int  t =  (int)(selectedProdcut.SellingQty * selectedProdcut.pInfo.SellingCost) * maxPercentForProfit /100 ;
		saleSot.Price = t;
		updateUi();
	}

	public void close(bool closeFromButton = true)
	{
        SoundManager.Play(SOUND.BTN_CLICK);
	
		// The slot is cleared when nothing is selected, the ID is -1, or the slot, selling or
		// previous selling quantity is zero; otherwise the slot's quantity reverts to
		// PrevSellingQty.
		if(closeFromButton)
		{
			if(selectedProdcut == null || (selectedProdcut != null && (selectedProdcut.Id == -1 || saleSot.Qty == 0 || selectedProdcut.SellingQty == 0 || selectedProdcut.PrevSellingQty == 0)))
			{
				saleSot.ItemToBeSold = -1;
			}
			else
			{
				saleSot.Qty = selectedProdcut.PrevSellingQty;
			}
			
			PlayerProfile.getInstance().handleAllSlotsSoldVariable();
			UIManager.HidePage(UI_PAGES_ID.StorageUI);
			UIManager.ShowPage(UI_PAGES_ID.RoadsideShopUI);
		}
		else
		{
			// After PutOnSale the page stays open behind the loader until PurchaseResponce handles
			// the server reply.
			loadingRotater.gameObject.SetActive(true);
			PlayerProfile.getInstance().handleAllSlotsSoldVariable();

            // Make request and send sales slot data on close
			Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_SALE_SLOTS,null,null,null);
		}		
	}

	public void PurchaseResponce(JSONNode jsonString)
	{
		loadingRotater.gameObject.SetActive(false);
		
		// Only a Result of "OK" counts as success; anything else takes the failure path.
		string result = (string)jsonString["Result"];
		
		if(result != null && result.Equals("OK"))
			{		
			
			// The notification carries the user ID, the serialized sale slots and the sale-updated
			// type, and is queued before returning to the roadside shop page.
			JSONObject notification = new JSONObject();

			JSONObject additionalData = new JSONObject();
			additionalData.Add(MiveRiaConstants.ATTRIBUTE_USER_ID, PlayerProfile.getInstance().UserID);
			additionalData.Add("sale_slots", PlayerProfile.getInstance().getJson());
			additionalData.Add("NotificationType",(int)NOTIFICATION_TYPE.NOTIFICATION_SALE_UPDATED);
			notification.Add(MiveRiaConstants.ATTRIBUTE_additionalData, additionalData);
			Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SEND_NOTIFICATION_FOR_UPDATE_SALE,null,null,notification);	
			
			PlayerProfile.getInstance().handleAllSlotsSoldVariable();
			
			UIManager.HidePage(UI_PAGES_ID.StorageUI);
			UIManager.ShowPage(UI_PAGES_ID.RoadsideShopUI);
		}
		else
		{
			// The selling quantity is added back to the product's organic count and the
			// INTERNET_CHECK toast is shown.
			ProductInfo pinfo = Inventory.GetProduct(selectedProdcut.Id);
			pinfo.OrganicCount += selectedProdcut.SellingQty;
			selectProdcut(selectedProdcut);
			
			ToastManager.Instance.addToast(TOST_TYPE.INTERNET_CHECK);
		}
	}
}

/*
 * Runs the popup in which a map customer asks to buy a number of one product, and settles the
 * answer through three buttons. setData must run first: it fills texts and icons, shows the
 * customer's face, blocks map input and stores the product, count and customer that the button
 * handlers read. YesSure sells when stock covers the request and otherwise opens the
 * missing-resource page; NoSorry marks the customer served, drops its demand, sends it away and
 * queues a save; NotNow only closes the popup. The static Instance is set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Assets.SimpleLocalization;

public class CustomerPopup: MonoBehaviour
{
	public Text titleText;
	public Text nosorry;
	public Text notnow;
	public Text yesSure;
	public Text youhave;

	private static CustomerPopup instance;
	public GameObject popup;
	public Image icon1;
	public Image icon2;
	public Text countText;
	public Text priceText;
	public Text YouHaveText;

	private ProductInfo product;
	private int requiredCount;
	private MapCustomer customer;

	public Button yesButton;
	public Button NOButton;
	public Button NotNowButton;

	public GameObject handObject;

	public GameObject grandpaFaceui;
	public GameObject grandmaFaceui;
	public GameObject girlFaceui;
	public GameObject boyFaceui;
	public GameObject kidFaceui;
	public GameObject girlNewFaceui;
	public GameObject boyNewFaceui;
	public GameObject kidNewFaceui;

	/// <summary>
	/// Hides all eight faces before showing one, so a face from an earlier customer never stays
	/// visible; UNCLE uses the grandpa face, GUY the boy face, and unlisted types fall back to
	/// grandma.
	/// </summary>
	private void enableCustomerFaceUI(CUSTOMER_TYPE type)
	{
		grandmaFaceui.SetActive (false);
		grandpaFaceui.SetActive (false);
		girlFaceui.SetActive (false);
		boyFaceui.SetActive (false);
		kidFaceui.SetActive (false);
		girlNewFaceui.SetActive (false);
		boyNewFaceui.SetActive (false);
		kidNewFaceui.SetActive (false);

		switch (type) {
		case CUSTOMER_TYPE.GRANDMA:
			grandmaFaceui.SetActive (true);
			break;
		case CUSTOMER_TYPE.UNCLE:
			grandpaFaceui.SetActive (true);
			break;
		case CUSTOMER_TYPE.GIRL:
			girlFaceui.SetActive (true);
			break;
		case CUSTOMER_TYPE.GUY:
			boyFaceui.SetActive (true);
			break;
		case CUSTOMER_TYPE.KID:
			kidFaceui.SetActive (true);
			break;
		case CUSTOMER_TYPE.NEW_GIRL:
			girlNewFaceui.SetActive (true);
			break;
		case CUSTOMER_TYPE.NEW_GUY:
			boyNewFaceui.SetActive (true);
			break;
		case CUSTOMER_TYPE.NEW_KID:
			kidNewFaceui.SetActive (true);
			break;
		default:
			grandmaFaceui.SetActive (true);
			break;
		}
	}

	private void localise()
	{
		titleText.text = SupermallConstants.Could_you_sell_me_this;
		nosorry.text = SupermallConstants.NO_SORRY;
		notnow.text = SupermallConstants.NOT_NOW;
		yesSure.text = SupermallConstants.YES_SURE;
		youhave.text = Util.AppendString(LocalizationManager.getKritidevString ("( "), SupermallConstants.You_have, LocalizationManager.getKritidevString (" :"));

		titleText.font = Localise.getFont ();
		nosorry.font = Localise.getFont ();
		notnow.font = Localise.getFont ();
		yesSure.font = Localise.getFont ();
		youhave.font = Localise.getFont ();
	}

	public void setData(CUSTOMER_TYPE customerType, int requiredCount, int productID, MapCustomer customer)
	{
		localise ();
		if (customer.MapCustomerDetails.IsFirstCustomer) {
			handObject.SetActive (true);
		} else {
			handObject.SetActive (false);
		}

		MapEngine.Instance.disableINputAndTimeUi ();
		SoundManager.Play (SOUND.GAME_POP_OPEN_CLOSE);
		UIManager.isUIActive = true;
		yesButton.interactable = true;
		NOButton.interactable = true;
		NotNowButton.interactable = true;
		popup.SetActive (true);
		enableCustomerFaceUI (customerType);
		product = Inventory.GetProduct (productID);
		Sprite icon = LoadAllAssets.GetProductIconO (product.OrganincProductIconName);
		// For the first customer, whose popup also shows the pointing hand and cannot be refused
		// or postponed, one unit is added before the stock label is filled.
		if (customer.MapCustomerDetails.IsFirstCustomer) {
			product.AddCount (1, true, true);
		}
		icon1.sprite = icon;
		icon2.sprite = icon;
		this.requiredCount = requiredCount;
		countText.text = requiredCount.ToString ();
		countText.font = Localise.getFont ();
		priceText.text = (product.SellingCost * requiredCount).ToString ();
		priceText.font = Localise.getFont ();
		YouHaveText.text = product.OrganicCount.ToString ();
		YouHaveText.font = Localise.getFont ();
		// Red shows the player holds fewer than requested, the case in which YesSure opens the
		// missing-resource page instead of selling.
		if (requiredCount > product.OrganicCount) {
			YouHaveText.color = Color.red;
		} else {
			YouHaveText.color = Color.white;
		}
		this.customer = customer;
	}
	
	public static CustomerPopup Instance
	{
		get {return instance;}
	}

	/// <summary>
	/// Each Awake overwrites the static field, so Instance returns the most recently awakened
	/// popup.
	/// </summary>
	void Awake()
	{
		instance = this;
	}
	
	public bool isActive()
	{
		return popup.activeSelf;
	}
	
	public void NoSorry()
	{
		SoundManager.Stop (SOUND.BTN_CLICK);
		SoundManager.Play (SOUND.BTN_CLICK);
		// The first customer cannot be refused: the click plays but the popup and the stored
		// customer stay.
		if (customer.MapCustomerDetails.IsFirstCustomer) {
			return;
		}
		MapDemandGenerationUnit.isMapDemandHelpActive = false;
		UIManager.isUIActive = false;
		customer.MapCustomerDetails.Served = true;
		DemandGenerationDetails.getInstance().removeSingleActualDemand (customer.MapCustomerDetails.CustomerId);
		popup.SetActive(false);
		customer.exit(false);
		UIManager.enablePlayButton (true);
		customer = null;
		Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);
	}
	
	/// <summary>
	/// Closes without marking the customer served or removing its demand, so the request stays
	/// open; only the stored reference is dropped.
	/// </summary>
	public void NotNow()
	{
		SoundManager.Stop (SOUND.BTN_CLICK);
		SoundManager.Play (SOUND.BTN_CLICK);
		if (customer.MapCustomerDetails.IsFirstCustomer) {
			return;
		}
		MapDemandGenerationUnit.isMapDemandHelpActive = false;
		UIManager.isUIActive = false;
		popup.SetActive(false);
		UIManager.enablePlayButton (true);
		customer = null;
	}
	
	public void YesSure()
	{
		SoundManager.Stop (SOUND.BTN_CLICK);
		SoundManager.Play (SOUND.BTN_CLICK);
		if(requiredCount <= product.OrganicCount)
		{
			MapDemandGenerationUnit.isMapDemandHelpActive = false;
			UIManager.isUIActive = false;
			XP.Coins += requiredCount*product.SellingCost;
			Game.GameData.CoinsMadeCount += Mathf.RoundToInt( requiredCount*product.SellingCost);
			Singleton<CustomAnalytics>.Instance.logSourceEvent (CustomAnalytics.Coins_Key, requiredCount*product.SellingCost, "Map Customer");
			HudEffect.Insatnce.Effect (transform.position, EFFECT_TYPE.COINS, (requiredCount*product.SellingCost).ToString (), null, false);
			int xp = 0;
			// XP scales with the batches sold: base XP from the product's time (1 for category 3)
			// times requiredCount over ProductionUnit, truncated, at least 1; e.g. 3 units, batch
			// 2, base 5 give 7.5, hence 7, while 1 unit of a batch of 4 at base 2 gives 0, raised
			// to 1.
			int _xp = Util.CalculateXp (product.Time);
			if (product.Category == 3) {
				_xp = 1;
			}
			float valuetttt = (float)requiredCount / (float)product.ProductionUnit;
			int _xpp = (int)(valuetttt * _xp);
			if (_xpp < 1) {
				_xpp = 1;
			}
			xp = _xpp;
			// Seller-flagged products give half by integer division, again at least 1: 7 becomes
			// 3.
			if (product.BFromSeller) {
				xp = xp / 2;
			}
			if (xp < 1) {
				xp = 1;
			}
			Singleton<CustomAnalytics>.Instance.MapDemandSupplied (null, xp, (int)(requiredCount * product.SellingCost));
			HudEffect.Insatnce.addXpEffect (customer.transform.position, xp);
			product.RemoveCount (requiredCount);
			ProductsCountMaintainer.getInstance().addSoldProductsCount(requiredCount, (PRODUCT_IDS)product.Id);
			popup.SetActive(false);
			customer.MapCustomerDetails.Served = true;
			customer.exit (true);
			DemandGenerationDetails.getInstance().removeSingleActualDemand (customer.MapCustomerDetails.CustomerId);
			UIManager.enablePlayButton (true);
		}
		else
		{
			MapDemandGenerationUnit.isMapDemandHelpActive = false;
			UIManager.isUIActive = false;
			// Short on stock: the popup closes and a one-item list with the product ID, requested
			// count and name goes with this customer to the missing-resource handler.
			popup.SetActive(false);
			UIManager.ShowPage(UI_PAGES_ID.MISSING_RESOURCE);
			List<ProductInfo> list = new List<ProductInfo>();
			list.Add(new ProductInfo(product.Id, requiredCount, product.Name));
			Singleton<NotEnoughResourceHandler>.Instance.setData(list, NOT_ENOUGH_RESOURCE_TYPE.TYPE_MAP_CUSTOMER, null, product, customer, null, null, null, null);
		}
		// Both branches drop the stored customer, so Customer reads null until the next setData.
		customer = null;
	}

	public MapCustomer Customer {
		get {
			return customer;
		}
	}
}

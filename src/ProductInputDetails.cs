/*
 * Shows a tooltip panel for a product: its name, production time and stock, and for each
 * ingredient the required count against the owned count. SetData stores the product and fills the
 * panel. updateUI repeats the fill from the stored product so the counts can be refreshed. Resale
 * products hide the panel instead. changePostion and resetPostion move the panel, and
 * changePostion pulls it back inside the top and right screen edges.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductInputDetails : Singleton<ProductInputDetails> {
	public GameObject detailObject;
	public IngredientDetails[] details;
	public Text productName;
	public Text requiredTime;
	public Text currentItems;
	/// <summary>
	/// Position that resetPostion restores.
	/// </summary>
	public Vector3 originalPos;
	/// <summary>
	/// Size source for the on-screen clamp. It is taken from this component in OnEnable, so
	/// changePostion needs the object to have been enabled at least once.
	/// </summary>
	RectTransform recttra;
	/// <summary>
	/// Product last passed to SetData. It stays null until then, which makes updateUI return
	/// immediately.
	/// </summary>
	ProductInfo info = null;

	void OnEnable(){
		recttra = this.GetComponent<RectTransform> ();

	}

	/// <summary>
	/// Offsets the point by multiplier on both axes, then pushes it back so the panel plus a
	/// quarter of its size fits. Example: screen height 1080, y 1000, rect height 100 gives a
	/// margin height of 125; 1000+125 exceeds 1080 by 45, so y becomes 955. Only the top and right
	/// edges are checked.
	/// </summary>
	public void changePostion(Vector3 postionToSet,int multiplier){
		Vector3 offset = Vector3.zero;
		offset.x = multiplier;
		offset.y = multiplier;
		postionToSet += offset;
		detailObject.transform.position = postionToSet;
		float height = recttra.rect.height + recttra.rect.height/4;
		float width = recttra.rect.width + recttra.rect.width/4;
		if (Screen.height < detailObject.transform.position.y + height) {
			postionToSet.y -= (detailObject.transform.position.y + height) - Screen.height;
			detailObject.transform.position = postionToSet ;
	
		} 
		if (Screen.width < detailObject.transform.position.x + width) {
			postionToSet.x -= (detailObject.transform.position.x + width) - Screen.width;
			detailObject.transform.position = postionToSet ;

		}
	}

	public void resetPostion()
	{
		detailObject.transform.position = originalPos;
	}

	/// <summary>
	/// Same fill as SetData, but from the stored info. It leaves detailObject's active state alone,
	/// so a hidden panel stays hidden.
	/// </summary>
	public void updateUI(){

		if (info == null) {
			return;
		}
		requiredTime.text = Util.GetTimeStringfromMilliseconnds (info.Time);
		productName.text = Inventory.getProductNameLocalised(info.Id);
		currentItems.text = info.Qty.ToString();
		productName.font = Assets.SimpleLocalization.Localise.getFont();
		currentItems.font = Assets.SimpleLocalization.Localise.getFont();
		if (info.Category == (int)PRODUCT_CATEGORY.RESALE) {
			detailObject.SetActive (false);
			return;
		}
		// Every row is hidden first, so rows left over from a product with more ingredients do not
		// stay visible.
		for (int i = 0; i < details.Length; i++) {
			details[i].gameObject.SetActive (false);
		}
		// Ingredients beyond the number of rows are skipped.
		for (int i = 0; i < info.Ingredient.Length; i++) {
			if (i < details.Length) {
				details [i].gameObject.SetActive (true);
				details[i].requredIcon.sprite = LoadAllAssets.GetProductIcon (info.Ingredient[i].Id);

				// Fallback: when no icon exists for the ingredient ID, the icon is looked up by
				// the inventory product's organic icon name.
				if(details[i].requredIcon.sprite == null){
					ProductInfo temp=Inventory.getProduct(info.Ingredient[i].Id);
					details[i].requredIcon.sprite=LoadAllAssets.GetProductIconO (temp.OrganincProductIconName);
				}

				int required = info.Ingredient [i].Qty ;
				int current = Inventory.getProduct (info.Ingredient [i].Id).Qty;
				details[i].requredCount.text = required.ToString ();
				details[i].requredCount.font = Assets.SimpleLocalization.Localise.getFont();
				details[i].currentItemsInInventory.text = current.ToString () ;
				details[i].currentItemsInInventory.font = Assets.SimpleLocalization.Localise.getFont();

				details[i].productionIcon.sprite=LoadAllAssets.GetProductIcon ((PRODUCT_IDS)info.Id);
				details[i].productionUnit.text = info.ProductionUnit.ToString();
				details[i].productionUnit.font = Assets.SimpleLocalization.Localise.getFont();

				details[i].requredCount.color = new Color (0.25f, 0.25f, 0.25f, 1.0f);
				details[i].requredCount.font = Assets.SimpleLocalization.Localise.getFont();
				// The owned count turns green when it covers the requirement and red otherwise;
				// for example, 3 required with 2 owned shows red.
				if (required <= current) {
					details[i].currentItemsInInventory.color = LoadAllAssets.Instance.greenDark;
				} else {
					details[i].currentItemsInInventory.color = LoadAllAssets.Instance.RedDark;
				}
				// The arrow, output icon and production unit appear only for milk and cheese.
				if (info.Id == (int)PRODUCT_IDS.MILK || info.Id == (int)PRODUCT_IDS.CHEESE) {
					details [i].productionUnit.gameObject.SetActive (true);
					details [i].ArraowImage.gameObject.SetActive (true);
					details [i].productionIcon.gameObject.SetActive (true);
				} 
				else {
					details [i].productionUnit.gameObject.SetActive (false);
					details [i].ArraowImage.gameObject.SetActive (false);
					details [i].productionIcon.gameObject.SetActive (false);
				}
			}
		}


	}
	/// <summary>
	/// Ignores null. info is set before anything else, so later updateUI calls use this product.
	/// Unlike updateUI, this re-activates the panel for non-resale products.
	/// </summary>
	public void SetData (ProductInfo product) {
		if (product == null) {
			return;
		}
		info = product;
		requiredTime.text = Util.GetTimeStringfromMilliseconnds (product.Time);
		productName.text = Inventory.getProductNameLocalised(product.Id);
		currentItems.text = product.Qty.ToString();
		currentItems.font = Assets.SimpleLocalization.Localise.getFont();
		productName.font = Assets.SimpleLocalization.Localise.getFont();
		if (product.Category == (int)PRODUCT_CATEGORY.RESALE) {
			detailObject.SetActive (false);
			return;
		}
		detailObject.SetActive (true);
		for (int i = 0; i < details.Length; i++) {
			details [i].gameObject.SetActive (false);
		}
		for (int i = 0; i < product.Ingredient.Length; i++) {
			if (i < details.Length) {
				details[i].gameObject.SetActive(true);
				details[i].requredIcon.sprite = LoadAllAssets.GetProductIcon (product.Ingredient[i].Id);
				if(details[i].requredIcon.sprite == null){
					ProductInfo temp=Inventory.getProduct(product.Ingredient[i].Id);
					details[i].requredIcon.sprite=LoadAllAssets.GetProductIconO (temp.OrganincProductIconName);
				}
				int required = product.Ingredient [i].Qty;
				int current = Inventory.getProduct (product.Ingredient [i].Id).Qty;
				details[i].requredCount.text = required.ToString();
				details[i].requredCount.font = Assets.SimpleLocalization.Localise.getFont();
				details[i].currentItemsInInventory.text = current.ToString();
				details[i].currentItemsInInventory.font = Assets.SimpleLocalization.Localise.getFont();

				details[i].productionIcon.sprite=LoadAllAssets.GetProductIcon ((PRODUCT_IDS)product.Id);
				details[i].productionUnit.text = product.ProductionUnit.ToString();
				details[i].productionUnit.font = Assets.SimpleLocalization.Localise.getFont();
				details[i].requredCount.color = new Color (0.25f, 0.25f, 0.25f, 1.0f);
				if (required <= current) {
					details[i].currentItemsInInventory.color = LoadAllAssets.Instance.greenDark;
				} else {
					details[i].currentItemsInInventory.color = LoadAllAssets.Instance.RedDark;
				}
				if (product.Id == (int)PRODUCT_IDS.MILK || product.Id == (int)PRODUCT_IDS.CHEESE) {
					details [i].productionUnit.gameObject.SetActive (true);
					details [i].ArraowImage.gameObject.SetActive (true);
					details [i].productionIcon.gameObject.SetActive (true);
				}
				else{
					details [i].productionUnit.gameObject.SetActive (false);
					details [i].ArraowImage.gameObject.SetActive (false);
					details [i].productionIcon.gameObject.SetActive (false);
				}
			}
		}

	}

	/// <summary>
	/// Hides the panel without clearing info, so a later updateUI still rewrites the hidden panel's
	/// text.
	/// </summary>
	public void disableUi(){
		detailObject.SetActive (false);
	}
}

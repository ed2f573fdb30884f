/*
 * Each time the panel is enabled, it rebuilds the sold-products list. It first clears the old
 * rows. It then walks the served products in descending order of sales value. For each product it
 * adds one row for plain sales and one for organic sales, skipping any count of zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class Summary : MonoBehaviour {
	public Text title;
	public GameObject productSoldPrefeb;
	public Transform productSoldParent;

	void OnEnable(){
		setData();
	}

	public void closeSumary(){
		SoundManager.Stop (SOUND.BTN_CLICK);
		SoundManager.Play (SOUND.BTN_CLICK);
		gameObject.SetActive(false);
	}

	public void setData(){
		title.text =SupermallConstants.DETAILED_SUMMARY;
		title.font = Assets.SimpleLocalization.Localise.getFont ();
		SoundManager.Play (SOUND.GAME_POP_OPEN_CLOSE);
		try{
			// Destroy is deferred to the end of the frame, so childCount and the indices stay
			// stable during this loop.
			for(int i = 0; i <productSoldParent.childCount; i++){
				Destroy(productSoldParent.GetChild(i).gameObject);
			}
		}catch(UnityException e){
			Debug.Log(e.Message);
		}



		// Ranking uses cost cast to int times count, so cost 4 with 3 sold (12) comes before cost
		// 10 with 1 sold (10).
		foreach (KeyValuePair<PRODUCT_IDS, int> pair in ObjectiveHandler.getInstance().ItemsServedDetails.OrderByDescending(i=>((int)Inventory.getProduct(i.Key).SellingCost*i.Value))) {
			int organicItemSold =0;

			ObjectiveHandler.getInstance().OrganicItemsServedDetails.TryGetValue(pair.Key,out organicItemSold);

			// For example, 5 served with 2 organic gives 3 plain and 2 organic rows' counts.
			int simpleItemSold =pair.Value-organicItemSold;
			ProductInfo product = Inventory.getProduct(pair.Key);
			if(simpleItemSold >0){
				GameObject item = Instantiate(productSoldPrefeb);
				item.transform.parent = productSoldParent;
				// Reparenting keeps the world scale, so local scale is reset to 1 here.
				item.transform.localScale = new Vector3(1,1,1);
				item.GetComponent<ProductSold>().setData((int)product.SellingCost*simpleItemSold,simpleItemSold,LoadAllAssets.GetProductIcon(product.Name,true));
			}
			if(organicItemSold >0){
				GameObject item = Instantiate(productSoldPrefeb);
				item.transform.parent = productSoldParent;
				item.transform.localScale = new Vector3(1,1,1);
				item.GetComponent<ProductSold>().setData((int)product.SellingCost*organicItemSold,organicItemSold,LoadAllAssets.GetProductIconO(product.OrganincProductIconName));
			}
		}
	}

}

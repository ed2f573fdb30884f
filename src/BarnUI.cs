/*
 * Drives the storehouse screen. SetData rebuilds the product grid from Inventory and fills in the
 * capacity figures, the fill bar and the upgrade cost panel. updateBarnCountTextUI refreshes only
 * the count, the bar and the upgrade label. barnUpgrade spends gems and blocks, raises
 * XP.BarnUpgradeIndex and then calls SetData so the panel shows the new level. It also plays an
 * effect in whichever scene is loaded and queues a save request. closeTrashUI refreshes the counts
 * before hiding the trash panel, since trashing changes the inventory total.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BarnUI : Singleton<BarnUI>
{

	public TrashUI trashUI;
	public Transform BarnProductParent;
	public BarnProductUI BarnProduct;
	public Text limit;
	public Text currentCount;
	public Text gemsRequiredText;
	public Text blocksRequiredText;
	public Text currentBlocksText;
	public GameObject barnUPgradeButton;
	public Text titleText;
	public Text upgradeText;
	public RectTransform rectToFill;
	public static bool isTrashEnabled =true;

	
	public void Close ()
	{
		// Stopping before playing restarts a click that is still sounding.
		SoundManager.Stop(SOUND.BTN_CLICK);
		SoundManager.Play (SOUND.BTN_CLICK);
		// The friends scene hosts its own copy of this screen, so that copy is hidden directly
		// rather than through UIManager.
		if(Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
		{
			FriendsUIhandler.Instance.barnUI.gameObject.SetActive (false);
		}
		else
			UIManager.HidePage (UI_PAGES_ID.BARN);
	}

	public void updateBarnCountTextUI()
	{
		int total =Inventory.Instance.totalItems ();
		currentCount.text = total.ToString ();
		currentCount.font = Assets.SimpleLocalization.Localise.getFont();
		
		int capacity = XP.getCurrentBarnCapacity();
		Vector2 tmpSize = rectToFill.sizeDelta;
		// Fill width scales linearly to a 272-unit bar using integer math: 50 items in a capacity
		// of 100 gives 136. Totals above capacity are clamped to 272 below.
		tmpSize.x = (272 * total) / capacity;
		if(tmpSize.x > 272)
			tmpSize.x = 272;
		rectToFill.sizeDelta = tmpSize;
		
		upgradeText.text = Util.AppendString(SupermallConstants.Upgrade_capacity_to, " ", XP.getnextBarnCapacity().ToString());
		upgradeText.font = Assets.SimpleLocalization.Localise.getFont();

	}

	public void SetData (bool openFromClick=false,bool openTrashUI=false)
	{

		titleText.text = SupermallConstants.Store_House;
		titleText.font = Assets.SimpleLocalization.Localise.getFont();

		upgradeText.text = Util.AppendString(SupermallConstants.Upgrade_capacity_to, " ", XP.getnextBarnCapacity().ToString());
		upgradeText.font = Assets.SimpleLocalization.Localise.getFont();

		if(openFromClick)
		{
			SoundManager.Play (SOUND.GAME_POP_OPEN_CLOSE);
		}
		
		

		XPSystemDetail details = GameEngine.xpDetails;
		limit.text = XP.getCurrentBarnCapacity ().ToString ();
		limit.font = Assets.SimpleLocalization.Localise.getFont();
		
		int total =Inventory.Instance.totalItems ();
		currentCount.text = total.ToString ();
		currentCount.font = Assets.SimpleLocalization.Localise.getFont();
		
		int capacity = XP.getCurrentBarnCapacity();
		Vector2 tmpSize = rectToFill.sizeDelta;
		tmpSize.x = (272 * total) / capacity;
		if(tmpSize.x > 272)
			tmpSize.x = 272;
		rectToFill.sizeDelta = tmpSize;
		
		// Destroy takes effect at end of frame, so the children keep their indices while this loop
		// runs and every old row is removed.
		for(int i = 0; i < BarnProductParent.childCount; i++)
			Destroy(BarnProductParent.GetChild(i).gameObject);

			List<ProductInfo> products = Inventory.Instance.getAllProductsForBarn ();
			
			int j =0;
			// Each instantiated row holds barn.products.Length slots. The inner loop fills them in
			// order and breaks when products run out, so the last row may be partly filled.
			while ( j < products.Count )
			{
				BarnProductUI barn = Instantiate( BarnProduct ) as BarnProductUI;
				barn.transform.parent = BarnProductParent;
				barn.transform.localScale = Vector3.one;
				
				for( int i = 0; i < barn.products.Length; i++)
				{
					if ( j < products.Count )
					{
						ProductInfo info = products[j];
						// Only the first product gets the trash-open flag. The third argument is
						// true when the product has at least one organic unit.
						if(j==0 && openTrashUI)
						{
							if(info.OrganicCount >=1 )
								barn.SetData(i, Inventory.GetProduct(info.Id),true,true);
							else
								barn.SetData(i, Inventory.GetProduct(info.Id),false,true);
						}
						
						else
						{
							if(info.OrganicCount >=1 )
								barn.SetData(i, Inventory.GetProduct(info.Id),true,false);
							else
								barn.SetData(i, Inventory.GetProduct(info.Id),false,false);
						}
						
						j++;
					}
					else
						break;
				}
				// The suffix is the running product count after this row; for example, the second
				// of two four-slot rows ends in _8.
				barn.transform.name = barn.transform.name + SupermallConstants.UNDERSCORE + j ;
			}
		// At the top upgrade index the button is hidden and the cost texts are left unchanged.
		if(XP.BarnUpgradeIndex >= XP.maxBarnUpgradeIndex)
		{
			barnUPgradeButton.SetActive(false);
		}
		else
		{
			barnUPgradeButton.SetActive(true);
			gemsRequiredText.text = XP.getGemsRequiredForUpgrade().ToString();
			blocksRequiredText.text = XP.getBlocksRequiredForUpgrade().ToString();
			
			gemsRequiredText.font = Assets.SimpleLocalization.Localise.getFont();
			blocksRequiredText.font = Assets.SimpleLocalization.Localise.getFont();
			
			ProductInfo currentResourceInfo=Inventory.GetProduct (PRODUCT_IDS.Blocks);
			currentBlocksText.text = currentResourceInfo.Qty.ToString ();
			currentBlocksText.font = Assets.SimpleLocalization.Localise.getFont();
			
			// The block count turns red when it is below the upgrade's block cost, and green
			// otherwise.
			if (XP.getBlocksRequiredForUpgrade() > currentResourceInfo.Qty)
			{
				currentBlocksText.color = LoadAllAssets.Instance.RedLite;		

			}
			else
			{
				currentBlocksText.color = LoadAllAssets.Instance.greenLite;	
			}
		}
	}
	
	public void barnUpgrade()
	{
		SoundManager.Play (SOUND.BTN_CLICK);		
		// Gems are checked before blocks. Without enough gems the gems page opens and nothing is
		// spent.
		if (XP.Gems >= XP.getGemsRequiredForUpgrade())
		{
			ProductInfo blockCountProduct =Inventory.getProduct(PRODUCT_IDS.Blocks);
			if(blockCountProduct.Qty >= XP.getBlocksRequiredForUpgrade())
			{
				blockCountProduct.RemoveCount(XP.getBlocksRequiredForUpgrade());
				// Costs are read before BarnUpgradeIndex rises, so the deducted and logged amounts
				// match the current level.
				XP.Gems -= XP.getGemsRequiredForUpgrade();
				Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Gems_Key, XP.getGemsRequiredForUpgrade(), "Barn upgrade");
				XP.BarnUpgradeIndex++;
				// SetData runs after the index rises, so capacity and the next costs reflect the
				// new level.
				SetData();
				SoundManager.Play (SOUND.ITEM_READY);
				if(Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
				{
					// The effect sits 50 units below the capacity label, and each scene has its
					// own engine to show it.
					FriendsMapEngine.Instance.showUIEffect(limit.transform.position - new Vector3(0, 50, 0),Vector3.one,SupermallConstants.Ui_Effect_Unlock);
				}
				else
				{
					if(Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
					{
						MapEngine.Instance.showUIEffect (limit.transform.position - new Vector3(0, 50, 0), Vector3.one, SupermallConstants.Ui_Effect_Unlock);
					}
					else
					{
						SupermallEngine.Instance.showUIEffect (limit.transform.position - new Vector3(0, 50, 0), SupermallConstants.Ui_Effect_Unlock);
					}
				}
				HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA);
			}
			else
			{
				List<ProductInfo> resources = new List<ProductInfo>();
				// The shortfall is the number of blocks still needed: 30 required with 12 held
				// passes 18 to the missing-resource page.
				resources.Add(new ProductInfo(blockCountProduct.Id, Mathf.Abs(XP.getBlocksRequiredForUpgrade() - blockCountProduct.Qty), blockCountProduct.Name));
				
				UIManager.ShowPage(UI_PAGES_ID.MISSING_RESOURCE);
				NotEnoughResourceHandler.Instance.setData(resources,NOT_ENOUGH_RESOURCE_TYPE.TYPE_BARN_UPGRADE);
			}
		}
		else
			UIManager.Instance.openGemsPage();
	}

	public void closeTrashUI()
	{
		updateBarnCountTextUI ();
		trashUI.gameObject.SetActive (false);
	}
}

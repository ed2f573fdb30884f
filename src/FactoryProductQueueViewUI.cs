/*
 * One row in a factory's production queue. SetData shows the product's unit count, full production
 * time and gem cost. Skip pays gems to finish the item immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class FactoryProductQueueViewUI : MonoBehaviour 
{

	public Image productIcon;
	public Text Qty;
	public Text Time;
	public Text gems;
	
	private ProductionItem productItem;
	private ProductInfo productInfo;

	public void SetData(ProductionItem _productItem, ProductInfo _productInfo,Sprite _productIcon)
	{
		productItem = _productItem;
		productInfo = _productInfo;
		productIcon.sprite = _productIcon;

		Qty.text = Util.AppendString(Assets.SimpleLocalization.LocalizationManager.getKritidevString("x"),productInfo.ProductionUnit.ToString());
		Time.text =  Util.GetTimeStringfromMilliseconnds(productInfo.Time);
		gems.text = Util.CalculateGems(productInfo.Time).ToString();

	}
	
	/// <summary>
	/// This overload looks up the icon by the item's ID.
	/// </summary>
	public void SetData(ProductionItem _productItem, ProductInfo _productInfo)
	{
		SetData (_productItem, _productInfo, LoadAllAssets.GetProductIcon(_productItem.ItemID));

	}



	public void Skip()
	{
		int requiredGems = 0;
		SoundManager.Play (SOUND.BTN_CLICK);
		// Having a job means this item is already running, so the cost comes from its remaining
		// time and the top panel is cleared after finishing.
		if(productItem.Job != null)
		{
			requiredGems = Util.CalculateGems( productItem.Job.RemainingTime);
			
			if (XP.Gems >= requiredGems)
			{
				XP.Gems -= requiredGems ;
				Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Gems_Key, requiredGems, "Skip Prodcution");
				productItem.Job.FinishThisTask();
				FactoryCurrentProductionItemUI.Insatance.ResetValue();
			}
			else
			{
				// Without enough gems the shop opens and nothing is spent.
				UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
				ShopScreen.Instance.setData(0);
			}
		}
		else
		{
			// A waiting item has no job yet. One is started now for the full time, registered with
			// JobController and finished straight away, and then this row is removed.
			requiredGems = Util.CalculateGems( productInfo.Time);
			
			if (XP.Gems >= requiredGems)
			{
				XP.Gems -= requiredGems ;
				Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Gems_Key, requiredGems, "Skip Prodcution");
				productItem.Job = new Job (Util.getCurrentMillis (true), productInfo.Time, productItem);
				productItem.State = ProductionState.Started;
				JobController.getInstance ().addJob (productItem.Job);
				productItem.Job.FinishThisTask();
				Destroy(gameObject);
				Debug.Log("Skip");
			}
			else
			{
				UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
				ShopScreen.Instance.setData(0);
			}

		}
	}

}

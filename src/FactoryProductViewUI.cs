/*
 * Recipe card in a factory screen. SetData shows the product as locked or unlocked. When unlocked,
 * it colours each ingredient by whether stock covers the chosen batch size. Plus and Minus change
 * that batch size and recheck stock, setting the available flag that Process requires. Process
 * queues one production item per unit and deducts ingredients. It starts a job for the queue head
 * when the station is running or ready, then asks the production screen to refresh quantities.
 */
using UnityEngine;
using UnityEngine.UI;

public class FactoryProductViewUI : MonoBehaviour 
{
	public Text name;
	public Text time;

	public Text productCount;
	public Image ProductIcon;
	public Transform[] Ingredient;
	bool available;
	private ProductInfo productInfo;
	private ProductionItem productItem;

	public GameObject Lock;
	public GameObject Unlock;
	public Image LockProductIcon;

	/// <summary>
	/// Batch size, changed by Plus and Minus. Locals named qty inside the loops shadow this field
	/// and hold the per-ingredient need.
	/// </summary>
	private int qty = 1;

	public void SetData(ProductionItem _productItem)
	{

		productItem = _productItem;
		productInfo = _productItem.ProductInfo;

		name.text = productInfo.Name;
		// The product unlocks once XP.CurrentXP reaches its LevelForUnlock.
		if(XP.CurrentXP >= productItem.ProductInfo.LevelForUnlock)
		{
			Unlock.SetActive(true);
			ProductIcon.sprite = LoadAllAssets.GetProductIcon(productInfo.Name, true);

			available = true;

			for (int i = 0; i < Ingredient.Length; i++)
			{
				if(i < productInfo.Ingredient.Length)
				{
					ProductInfo info = Inventory.GetProduct(productInfo.Ingredient[i].Id);
					Ingredient[i].GetChild(0).GetComponent<Image>().sprite = LoadAllAssets.GetProductIcon(info.Name, true);
					string color = "<color=green>" + info.Qty + "/</color>";
					// Need scales with the batch: 2 per unit at a batch of 3 needs 6. Holding 5
					// then shows a red 5/6 and clears available.
					int qty = productInfo.Ingredient[i].Qty * this.qty;

						if(info.Qty < qty)
						{
							available = false;
							color = "<color=red>" + info.Qty + "/</color>";
						}
					Ingredient[i].GetChild(1).GetComponent<Text>().text = color + qty;
				}
				else
				{
					// Slots beyond the recipe's ingredient count are hidden.
					Ingredient[i].gameObject.SetActive(false);
				}
			}


			time.text = Util.GetTimeStringfromMilliseconnds(productInfo.Time);
			// The batch is shown with two digits, so 3 appears as 03.
			productCount.text = string.Format("{0:00}" , qty);
		}
		else
		{
			Lock.SetActive(true);
			LockProductIcon.sprite = LoadAllAssets.GetProductIcon(productInfo.Name, true);
		}

	

	}

	public void Process()
	{
		// available reflects the last check made by SetData, Plus or Minus, and a zero batch is
		// refused.
		if(available && qty >0 )
		{
		
			for (int i = 0; i < qty; i++)
			{
				SoundManager.Play(SOUND.ITEM_DROP_IN_QUEUE);
				FactoryProductQueueViewUI productQueue = Instantiate(FactoryProductionViewScreen.Instance.QueueItem) as FactoryProductQueueViewUI;
				productQueue.transform.parent = FactoryProductionViewScreen.Instance.QueueItemParent;
				productQueue.transform.localScale = Vector3.one;
				
				// Each unit gets its own ProductionItem from the station. It is added to the
				// station's queue, and one unit's worth of ingredients is deducted per pass.
				ProductionItem queued = productItem.Parent.getProductionItem(productItem.ItemID);
				productQueue.SetData(queued,productInfo,ProductIcon.sprite);
				
				productItem.Parent.QueueForProduction.Add(queued);
				FactoryCurrentProductionItemUI.Insatance.SetQueueLength(productItem.Parent.QueueForProduction.Count);
				
				for (int j = 0; j < productInfo.Ingredient.Length; j++) {
					Inventory.RemoveProductQty(productInfo.Ingredient [j].Id,productInfo.Ingredient [j].Qty);
				}
			}
			
			if(productItem.Parent.QueueForProduction.Count > 0)
			{
				
				// Only a running or ready station starts the queue head. Its job begins now for
				// the full time and the station turns IN_PROCESS, so a station already in process
				// leaves new items waiting.
				if(productItem.Parent.State == ProducionStationState.RUNNING || productItem.Parent.State == ProducionStationState.READY )
				{
					FactoryProductionViewScreen.Instance.CurrentWorkingQueueItem = FactoryProductionViewScreen.Instance.QueueItemParent.GetChild(0).GetComponent<FactoryProductQueueViewUI>();
					
					ProductionItem itemTobeManageMent = productItem.Parent.QueueForProduction[0];
					
					itemTobeManageMent.Job = new Job (Util.getCurrentMillis (true), productInfo.Time, itemTobeManageMent);
					JobController.getInstance ().addJob (itemTobeManageMent.Job);
					
					itemTobeManageMent.State = ProductionState.InQueue;
					itemTobeManageMent.Parent.State = ProducionStationState.IN_PROCESS;
					
					// The 10 gems passed here are replaced on the next frame by the cost
					// LateUpdate computes.
					FactoryCurrentProductionItemUI.Insatance.SetData (ProductIcon.sprite, productInfo.ProductionUnit, 10, itemTobeManageMent.Job);
				}
				
			}
			FactoryProductionViewScreen.Instance.SetProductQty();
		}
		else
		{
			Debug.Log("can't Start");
		}
	}

	public void Plus()
	{
		qty++;
		available = true;
		for (int i = 0; i < Ingredient.Length; i++)
		{
			if(i < productInfo.Ingredient.Length)
			{
					ProductInfo info = Inventory.GetProduct(productInfo.Ingredient[i].Id);

					string color = "<color=green>" + info.Qty + "/</color>";
					int qty = productInfo.Ingredient[i].Qty * this.qty;
				
					if(info.Qty < qty)
			   		{
						available = false;
						color = "<color=red>" + info.Qty + "/</color>";
					}
					Ingredient[i].GetChild(1).GetComponent<Text>().text = color + qty;
			}
			else
			{
				Ingredient[i].gameObject.SetActive(false);
			}
		}

		productCount.text = string.Format("{0:00}" , qty);
		SoundManager.Play(SOUND.BTN_CLICK);
	}
	public void Minus()
	{
		qty--;
		// The batch floors at 0. Process refuses a zero batch even though every ingredient then
		// shows green.
		if(qty <=0)
		{
			qty = 0;
		}

		available = true;
		for (int i = 0; i < Ingredient.Length; i++)
		{
			if(i < productInfo.Ingredient.Length)
			{
					ProductInfo info = Inventory.GetProduct(productInfo.Ingredient[i].Id);
					string color = "<color=green>" + info.Qty + "/</color>";
					int qty = productInfo.Ingredient[i].Qty * this.qty;
				
					if(info.Qty < qty)
			   		{
						available = false;
						color = "<color=red>" + info.Qty + "/</color>";
					}
					Ingredient[i].GetChild(1).GetComponent<Text>().text = color + qty;
			}
			else
			{
				Ingredient[i].gameObject.SetActive(false);
			}
		}


		productCount.text = string.Format("{0:00}" , qty);
		SoundManager.Play(SOUND.BTN_CLICK);
	}

}

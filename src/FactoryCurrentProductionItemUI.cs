/*
 * Top panel for the job a factory is running now. SetData binds a Job, and LateUpdate then
 * refreshes its timer, gem skip cost and queue count every frame, mirroring them onto the working
 * queue row. Skip spends those gems to finish the job at once. Other scripts reach this panel
 * through the static Insatance field.
 */
using UnityEngine;
using UnityEngine.UI;

public class FactoryCurrentProductionItemUI : MonoBehaviour 
{
	public  Image Icon;
	public Text UnitCount;
	public Text Timer;
	public Text Gems;
	public Text QueueLength;
	public static FactoryCurrentProductionItemUI Insatance;
	private Job Job;
	private int requiredGems;
	public FACTORY_TYPE factoryType;

	void Awake()
	{
		// The last instance to wake is the one other scripts update.
		Insatance = this;
	}

	public void ResetValue()
	{

		Icon.sprite = FactoryProductionViewScreen.Instance.Transparent;
		UnitCount.text = "x0";
		Gems.text = "0";
		// The queue is always shown against a fixed maximum of 10.
		QueueLength.text = "0/10";
		Job = null;
		Timer.text = "00:00";

	}

	
	public void SetData(Sprite icon,int unitCount,int gems, Job job)
	{
		Icon.sprite = icon;
		UnitCount.text = "x" + unitCount;
		Gems.text = gems.ToString();
		QueueLength.text = "0/10";
		Job = job;
	}

	public void SetQueueLength(int length)
	{
		QueueLength.text = length + "/10";
	}

	public void DestroyCurrentQueueObj()
	{
		if(FactoryProductionViewScreen.Instance.QueueItemParent.transform.childCount > 0)
		{
			Debug.Log("Destroy :" + FactoryProductionViewScreen.Instance.QueueItemParent.transform.GetChild(0).gameObject.name);
			// DestroyImmediate lowers childCount at once, so queue counts read later in the same
			// frame already exclude this row.
			DestroyImmediate(FactoryProductionViewScreen.Instance.QueueItemParent.transform.GetChild(0).gameObject);
		
		}
	}

	void LateUpdate()
	{
		if(Job != null &&  FactoryProductionViewScreen.Instance.CurrentWorkingQueueItem != null)
		{
				Timer.text = Util.GetTimeStringfromMilliseconnds(Job.RemainingTime);
				QueueLength.text = FactoryProductionViewScreen.Instance.QueueItemParent.transform.childCount + "/10";

				FactoryProductionViewScreen.Instance.CurrentWorkingQueueItem.Time.text = Timer.text;

				// The cost is cached for Skip, which charges the value computed on the last frame.
				requiredGems =Util.CalculateGems( Job.RemainingTime);

				FactoryProductionViewScreen.Instance.CurrentWorkingQueueItem.gems.text = requiredGems.ToString();
				Gems.text =FactoryProductionViewScreen.Instance.CurrentWorkingQueueItem.gems.text;

		}
	
	}

	public void Skip()
	{
		SoundManager.Play (SOUND.BTN_CLICK);
		if (Job == null)
			return;
		if (XP.Gems >= requiredGems)
		{
			XP.Gems -= requiredGems ;
			Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Gems_Key, requiredGems, "Prodcution Skipped");
			Job.FinishThisTask();
			ResetValue();
		}
		else
		{
			UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
			ShopScreen.Instance.setData(0);
		}
	}

}

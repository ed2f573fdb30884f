/*
 * Shows a countdown and progress bar for the job of a demand receipt, along with the gem cost to
 * finish it now. setData must supply the receipt and the popup. The gem cost is worked out again
 * every frame, and skip spends it to complete the job at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;

public class NextOrderGanaItem : MonoBehaviour
{

	#region Variable Declaration
	private DemandPopUp popup;
	private DemandReciept demandRecipet;

	public Text Time;
	public Text Gems;
	public Text nextOrderText;
	public RectTransform ProgressBar;

	private int requiredGems;

	#endregion Variable Declaration

	#region Private Method

	public void setData(DemandReciept reciept,DemandPopUp _popup)
	{
		demandRecipet = reciept;
		popup = _popup;
	}
	void LateUpdate()
	{
		if (demandRecipet == null || (demandRecipet!=null && demandRecipet.Job == null))
		{
			return;
		}

		Time.text = Util.GetTimeStringfromMilliseconnds(demandRecipet.Job.RemainingTime);
		// The bar is 190 units wide when full and always 29 high; for example, 50 percent gives a
		// width of 95.
		ProgressBar.sizeDelta = new Vector2((190 * demandRecipet.Job.Percentage) / 100.0f, 29);

		// skip spends the value stored here on the last frame; until a frame with a job has run,
		// it stays 0.
		requiredGems = Util.CalculateGems(demandRecipet.Job.RemainingTime);
		Gems.text = requiredGems.ToString();
		Gems.font = Localise.getFont();
		nextOrderText.text = SupermallConstants.Next_Order;
		nextOrderText.font = Localise.getFont();
	}
	#endregion Private Method

	#region MyRegion
	public void skip()
	{
		SoundManager.Play(SOUND.BTN_CLICK);
		if (XP.Gems >= requiredGems)
		{
			XP.Gems -= requiredGems;
			Singleton<CustomAnalytics>.Instance.logSinkEvent(CustomAnalytics.Gems_Key, requiredGems, "Gana Next order Skipped");

			// The job is finished before the popup is enabled again, and this item then destroys
			// its own object.
			demandRecipet.Job.FinishThisTask();
			popup.CustomEnable();
			Destroy(this.transform.gameObject);
		}
		else
		{
			// Without enough gems, nothing is spent and the shop page opens instead.
			UIManager.ShowPage(UI_PAGES_ID.SHOP_SCREEN);
			ShopScreen.Instance.setData(0);
		}
	}
	#endregion

}

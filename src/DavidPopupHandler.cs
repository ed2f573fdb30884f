/*
 * Runs a two-step helper dialog. Each enable writes the line and button text for saraTextIndex,
 * and SureButton advances the step. The first press hides and reshows the page so that OnEnable
 * redraws at step 1. The second press opens the roadside shop with the pointer finger enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class DavidPopupHandler : MonoBehaviour 
{
	public static string nameOfProduct=null;

	/// <summary>
	/// The step is not reset on enable, so a reused instance keeps its step.
	/// </summary>
	private int saraTextIndex=0;
	public Text mikeText;
	public Text buttonText;
	public static bool isActive=false;

	void OnEnable()
	{
		FtueManager.Instance.IsDavidHelpShown = true;
		setMikeText();
		setButtonText();
		isActive=true;
	}

	public void SureButton()
	{
		SoundManager.Play (SOUND.ITEM_CLICK);
		saraTextIndex++;
		if(saraTextIndex > 1)
		{
			RoadsideShop_Item_UI.showfinger=true;
			UIManager.HidePage(UI_PAGES_ID.DAVID_POPUP);
			UIManager.ShowPage(UI_PAGES_ID.RoadsideShopUI);
		}
		else
		{
			UIManager.HidePage(UI_PAGES_ID.DAVID_POPUP);
			UIManager.ShowPage(UI_PAGES_ID.DAVID_POPUP);
		}
	}

	public void setMikeText()
	{
		mikeText.font = Assets.SimpleLocalization.Localise.getFont();

		// Indices above 1 fall back to the step-1 text.
		switch(saraTextIndex)
		{
			case 0: mikeText.text = Util.AppendString(SupermallConstants.Hello_I_am_David,"\n",SupermallConstants.David_HELP1);break;
			case 1: mikeText.text = ( SupermallConstants.David_HELP2);break;
			default: mikeText.text = (SupermallConstants.David_HELP2);break;
		}
	}

	public void setButtonText()
	{
		buttonText.font = Assets.SimpleLocalization.Localise.getFont();
		
		switch(saraTextIndex)
		{
		case 0: buttonText.text = (SupermallConstants.Ok);break;
		case 1: buttonText.text = (SupermallConstants.Sure);break;
		default: buttonText.text = (SupermallConstants.Sure);break;
		}
	}
	

}

/*
 * Runs a two-step customer dialogue: a greeting with a Thanks button, then an offer to buy
 * nameOfProduct with a Sure button. The step index lives on the component and is advanced by
 * SureButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaraPopupHandler : MonoBehaviour {

	public Text mikeText;
	public Text buttonText;
	private int saraTextIndex = 0;
	/// <summary>
	/// Must be set before step 1 is displayed, since setMikeText reads it.
	/// </summary>
	public static string nameOfProduct;

	void OnEnable(){
		MapDemandGenerationUnit.firstCustomerPopupShown = true ;
		setMikeText ();
		setButtonText ();

	}

	/// <summary>
	/// The first press moves to step 1 and hides then re-shows the page; setMikeText and
	/// setButtonText run from OnEnable. The second press pushes the index past 1 and only closes
	/// the page. The index is never reset here, so later openings show the offer text.
	/// </summary>
	public void SureButton(){
		SoundManager.Play (SOUND.ITEM_CLICK);
		saraTextIndex++;
		if (saraTextIndex > 1) {
			UIManager.HidePage(UI_PAGES_ID.SARA_POPUP);
			return;
		}
		UIManager.HidePage (UI_PAGES_ID.SARA_POPUP);
		UIManager.ShowPage (UI_PAGES_ID.SARA_POPUP);
	}

	/// <summary>
	/// Indices past 1 reuse the offer text.
	/// </summary>
	public void setMikeText(){
		mikeText.font = Assets.SimpleLocalization.Localise.getFont ();
		switch (saraTextIndex) {
		case 0:
			mikeText.text = Util.AppendString(SupermallConstants.Hay_You_are_doing_amazing_job,"\n",SupermallConstants.I_really_liked_your_products);
			break;
		case 1:
			mikeText.text =Util.AppendString(SupermallConstants.Would_you_like_to_sell_me_some," ",nameOfProduct,Assets.SimpleLocalization.LocalizationManager.getKritidevString("?"));
			break;
		default:
			mikeText.text =Util.AppendString(SupermallConstants.Would_you_like_to_sell_me_some," ",nameOfProduct,Assets.SimpleLocalization.LocalizationManager.getKritidevString("?"));
			break;
		}
	}

	public void setButtonText(){
		buttonText.font = Assets.SimpleLocalization.Localise.getFont ();
		switch (saraTextIndex) {
		case 0:
			buttonText.text = SupermallConstants.Thanks;
			break;
		case 1:
			buttonText.text =SupermallConstants.Sure;
			break;
		default:
			buttonText.text =SupermallConstants.Sure;
			break;
		}
	}

}

/*
 * Shows the pop-up that announces ads, with localised text and fonts. It hides the map hand while
 * open and shows it again on OK, then shows an interstitial ad and closes the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsPopUPHandler : MonoBehaviour {

	public Animator expression;
	public Text text;
	public Text okText;
	public Text ShopText;
	/// <summary>
	/// Remembers whether the map hand was visible when the pop-up opened, so okPressed restores it
	/// only in that case.
	/// </summary>
	private bool mapHandEnable;
	private void OnEnable() {

		mapHandEnable = GameOverScreen.Instance.mapHandObject.activeSelf;

		if(mapHandEnable)
		{
			GameOverScreen.Instance.mapHandObject.SetActive(false);
		}


		text.text =  Util.AppendString(SupermallConstants.Hi,"\n",SupermallConstants.ADS_TEXT_1,"\n",SupermallConstants.ADS_TEXT_2);

		text.font = Assets.SimpleLocalization.Localise.getFont();
		okText.text = SupermallConstants.Ok;
		okText.font = Assets.SimpleLocalization.Localise.getFont();

		ShopText.text = SupermallConstants.Shop;
		ShopText.font = Assets.SimpleLocalization.Localise.getFont();

	}
	
	/// <summary>
	/// The hand is restored before the ad is requested and the pop-up is closed.
	/// </summary>
	public void okPressed()
	{
		if(mapHandEnable)
		{
			GameOverScreen.Instance.mapHandObject.SetActive(true);
		}
		SoundManager.Play(SOUND.BTN_CLICK);
		AdsManager.Instance.ShowInterestialAd ();
		UIManager.Instance.closeAdsPopUp();
	}
}

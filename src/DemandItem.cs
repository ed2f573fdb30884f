/*
 * Fills one demand row with a localized separator and the required count, the current count, the
 * icon and the fonts, then compares the two counts to colour the current count and toggle the
 * tick.
 */
using UnityEngine;
using UnityEngine.UI;
public class DemandItem : MonoBehaviour {

	public Text requiredText;
	public Text currentCountText;

	public Image icon;

	public Color greenColor;
	public Color redColor;

	public Image tick;
	public void setData(int requiredCount,int currentCOunt,Sprite sp)
	{
		requiredText.text = Util.AppendString(Assets.SimpleLocalization.LocalizationManager.getCyratixString("/"),requiredCount.ToString());
		currentCountText.text = currentCOunt.ToString ();

		requiredText.font = Assets.SimpleLocalization.Localise.getFont();
		currentCountText.font = Assets.SimpleLocalization.Localise.getFont();


		icon.sprite = sp;
		// Meeting the count exactly counts as met, so 3 required and 3 current shows green with
		// the tick.
		if (requiredCount > currentCOunt) {
			currentCountText.color = redColor;
			tick.gameObject.SetActive (false);
		} else 
		{
			currentCountText.color = greenColor;
			tick.gameObject.SetActive (true);
		}
		requiredText.color = Color.black;
	}
}

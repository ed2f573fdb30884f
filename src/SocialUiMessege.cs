/*
 * Fills one message row in the social to-do list, as either a spin-wheel prompt or a market
 * prompt. setData sets the texts and icon and stores which kind it is. Play hides the social page,
 * then either calls enableHandObject or points the camera at the lucky wheel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialUiMessege : MonoBehaviour
{
	bool isSpinWheel = false;
	public Text TitleText;
	public Text messegeText;
	public Text playText;
	public Image Icon;

	public void  setData(string title, string messege, bool _isSpinWheel = false)
	{
		TitleText.text = title;
		TitleText.font = Assets.SimpleLocalization.Localise.getFont();
		messegeText.text = messege;
		messegeText.font = Assets.SimpleLocalization.Localise.getFont();
		isSpinWheel = _isSpinWheel;
		if (isSpinWheel) {
			playText.text = SupermallConstants.DO_IT;
			playText.font = Assets.SimpleLocalization.Localise.getFont ();
			Icon.sprite = Singleton<FtueManager>.Instance.spinWheelImage;
		} else {
			playText.text = SupermallConstants.Play;
			playText.font = Assets.SimpleLocalization.Localise.getFont ();
		
			// A SupermMallIndex of 0 picks the old market image, and any other value picks the new
			// one.
			if (Singleton<FtueManager>.Instance.SupermMallIndex == 0) {
				Icon.sprite = Singleton<FtueManager>.Instance.oldMarketImage;
			} else {
				Icon.sprite = Singleton<FtueManager>.Instance.newMarketImage;
			}
		}
	}

	public void Play()
	{
		SoundManager.Play(SOUND.BTN_CLICK);
		UIManager.HidePage(UI_PAGES_ID.SocialUi);
		if (!isSpinWheel) {
			UIManager.Instance.enableHandObject ();
		} else {
			CameraController.clickedItemView = MapEngine.Instance.luckyWheelObject.GetComponent<MapItemView> ();
			CameraController.moveCameraToDest (MapEngine.Instance.luckyWheelObject, true);
		}
	}
}

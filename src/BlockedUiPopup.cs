/*
 * Shows an account-blocked notice with the hero or girl figure matching the player's avatar,
 * refills its texts on each enable, and quits the application when Exit is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockedUiPopup : MonoBehaviour
{

	public GameObject popup;
	public GameObject HeroObject;
	public GameObject GirlObject;
	public Animator henAnimator;

	public Text title;
	public Text messege;
	public Text exitText;

	public static string blockedMessege = "Due to un appropriate use of applcation ,Your account has been blocked.";

	void OnEnable()
	{
		// Any avatar other than BOY shows the girl figure.
		if (Game.GameData.AvtarID == AVTAR_ID.BOY) {
			HeroObject.SetActive (true);
			GirlObject.SetActive (false);
		} else {
			HeroObject.SetActive (false);
			GirlObject.SetActive (true);
		}

		title.text = SupermallConstants.Blocked;
		messege.text = blockedMessege;
		exitText.text = SupermallConstants.Exit;
	}

	public void Exit()
	{
		SoundManager.Play(SOUND.BTN_CLICK);
		
		
		Application.Quit();
	}


}

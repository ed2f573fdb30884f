using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown when the server reports a newer version than this build: the game does not go on, the
/// player can only open the store page to update or leave.
/// </summary>
public class ForceUpdatePopUp : MonoBehaviour
{
	public GameObject HeroObject;
	public GameObject GirlObject;

	public Text title;
	public Text messege;
	public Text updateText;

	void OnEnable()
	{
		if (Game.GameData.AvtarID == AVTAR_ID.BOY) {
			HeroObject.SetActive (true);
			GirlObject.SetActive (false);
		} else {
			HeroObject.SetActive (false);
			GirlObject.SetActive (true);
		}

		title.text = SupermallConstants.Update;
		messege.text = SupermallConstants.Update_messege;
		updateText.text = SupermallConstants.Update;
	}

	public void UpdateGame()
	{
		SoundManager.Play(SOUND.BTN_CLICK);
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
	}

	public void Exit()
	{
		SoundManager.Play(SOUND.BTN_CLICK);
		Application.Quit();
	}
}

/*
 * Fills a Facebook-connect panel offering a fixed 10-gem reward, with its button disabled and
 * labelled connected when already logged in. ConnectToFacebook starts the login and closes the
 * social page only when not logged in; otherwise it just plays the click.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Assets.SimpleLocalization;

public class FacebookMessegeSocialHandler : MonoBehaviour
{
	public Text title;
	public Text msg;
	public Text rewardText;
	public Text gemReward;
	public Text connectBtnText;
	public Button button;
	private int gems = 10;
	
	/// <summary>
	/// Texts refresh on every enable, so the login state is rechecked each time the panel appears.
	/// </summary>
	void OnEnable()
	{
		gemReward.text = gems.ToString (); 
		if (FB.IsLoggedIn) {
			connectBtnText.text = SupermallConstants.Connected;
			button.interactable = false;
		} else {
			button.interactable = true;
			connectBtnText.text = SupermallConstants.Connect;	
		}
		title.text = SupermallConstants.Connect_To_Facebook;
		msg.text = SupermallConstants.Connect_To_Facebook_Messege;
		rewardText.text = SupermallConstants.Reward;
		connectBtnText.font = Localise.getFont ();
		title.font = Localise.getFont ();
		msg.font = Localise.getFont ();
		rewardText.font = Localise.getFont ();
		gemReward.font = Localise.getFont ();

	}
	
	public void ConnectToFacebook()
	{
		SoundManager.Play (SOUND.BTN_CLICK);
		if (!FB.IsLoggedIn) {
			Singleton<FacebookManager>.Instance.CallFBLogin();
			UIManager.HidePage(UI_PAGES_ID.SocialUi);
		}
	}
}

/*
 * Shows a connection or maintenance error and handles retries. On enable it shows the popup, or,
 * when the network is back outside the storyboard scene, hides it and retries at once through
 * OkClicked. OkClicked and Exit branch on whether the storyboard scene is loaded. There they close
 * the popup and complete or quit the story; elsewhere they request the welcome API or reshow the
 * error page.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ConnectionErrorPopup : MonoBehaviour
{
	public bool InternetLost;
	public GameObject popup;
	public GameObject HeroObject;
	public GameObject GirlObject;
	public Animator henAnimator;

	public Text title;
	public Text messege;
	public Text okText;
	public Text exitText;

	/// <summary>
	/// This is the wait shown in the maintenance message. resetMaintainanceTime leaves it unchanged
	/// when the string does not parse as an integer.
	/// </summary>
	public static int serverUndermainainanceTime = 10; // this is in minutes

	bool eventTaken;


	public static void resetMaintainanceTime(string time)
	{
		int parsed;
		if (int.TryParse (time, out parsed))
			serverUndermainainanceTime = parsed;
	}

	void OnEnable()
	{

		eventTaken = false;
		// The storyboard scene always shows the popup, even when a network is reachable.
		if(Util.getCurrentSceneName().Equals(SupermallConstants.StoryBoard_SCENE_NAME))
		{
			popup.SetActive (true);
		}
		else if (Application.internetReachability != NetworkReachability.NotReachable) {
			popup.SetActive (false);
			OkClicked ();
		} else
			popup.SetActive(true);

		if (Game.GameData.AvtarID == AVTAR_ID.BOY) {
			HeroObject.SetActive (true);
			GirlObject.SetActive (false);
		} else {
			HeroObject.SetActive (false);
			GirlObject.SetActive (true);
		}

		title.text = SupermallConstants.Connection_Error;
		
		if (InternetLost) {
			// InternetLost selects the offline text. Otherwise the maintenance text includes the
			// wait, with 10 minutes passed to the formatter as 600000 ms.
			messege.text = Util.AppendString (SupermallConstants.Connection_Error_msg_1 , "\n" ,SupermallConstants.Connection_Error_msg_2);
		} else {
			messege.text = Util.AppendString (SupermallConstants.Server_under_maintenance , "\n" ,SupermallConstants.Connection_Error_msg_1 ," ",SupermallConstants.Please_wait," : ",Util.GetTimeStringfromMilliseconnds( serverUndermainainanceTime * 60000));
		}

		title.font = Assets.SimpleLocalization.Localise.getFont();
		messege.font = Assets.SimpleLocalization.Localise.getFont();

		okText.text = SupermallConstants.Ok;
		exitText.text = SupermallConstants.Exit_Localised;
		
		okText.font = Assets.SimpleLocalization.Localise.getFont();
		exitText.font = Assets.SimpleLocalization.Localise.getFont();

	}
	public void OkClicked()
	{
		// Without a reachable network, scenes other than the storyboard show the error page again.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			SoundManager.Play (SOUND.BTN_CLICK);
			if (Util.getCurrentSceneName ().Equals (SupermallConstants.StoryBoard_SCENE_NAME)) {
				StoryHandler.Instance.EnableConnectionErrorPopUP (false, false);
				StoryHandler.Instance.storyCompleted ();
			} else {
				HttpRequestHandler.Instance.addHttpRequest (HTTP_STATE.WELCOME_API);
			}
		}
		else
		{
			if(!Util.getCurrentSceneName().Equals(SupermallConstants.StoryBoard_SCENE_NAME))
			{
				UIManager.ShowPage(UI_PAGES_ID.ConnectionErrorPopup);
			}
		}
	}

	public void Exit()
	{
		SoundManager.Play(SOUND.BTN_CLICK);

		popup.SetActive(false);

		// Only the storyboard scene quits; elsewhere Exit reshows the error page instead.
		if(Util.getCurrentSceneName().Equals(SupermallConstants.StoryBoard_SCENE_NAME))
		{
			StoryHandler.Instance.EnableConnectionErrorPopUP (false,false);
			Application.Quit ();
		}
		else
		{
			UIManager.ShowPage(UI_PAGES_ID.ConnectionErrorPopup);
		}
	}

	public void HenClicked()
	{
		SoundManager.Play (SOUND.BTN_CLICK);
		SoundManager.AnimalSoundOnClick (FACTORY_TYPE.HENCOOP);
		henAnimator.SetTrigger ("Fly");
	}
	

}

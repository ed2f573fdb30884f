/*
 * Fills the panel's four labels with localised text and fonts each time it is enabled. The button
 * handler either swaps the social page for the rewarded-ad popup or shows a no-ads message.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;

public class WatchVideoSocialUI : MonoBehaviour
{
	public Text title;
	public Text messege;
	public Text orText;
	public Text watchText;

	private void OnEnable()
	{
		// This runs on every enable rather than once, so a change of language shows the next time
		// the panel opens.
		this.title.text = SupermallConstants.Watch_Video;
		this.title.font = Localise.getFont ();
		this.messege.text = Util.AppendString(SupermallConstants.After_Watching_a_video, " ", SupermallConstants.you_can_recieve);
		this.messege.font = Localise.getFont ();
		this.orText.text = SupermallConstants.Or;
		this.orText.font = Localise.getFont ();
		this.watchText.text = SupermallConstants.Watch;
		this.watchText.font = Localise.getFont ();
	}

	public void watchVideo()
	{
		if (AdsManager.Instance.canUserPlayVideo ()) {
			UIManager.HidePage (UI_PAGES_ID.SocialUi);
			UIManager.ShowPage (UI_PAGES_ID.RewardedAdPopUP);
		} else {
			// Shows the message on this panel's object instead of opening the popup.
			Singleton<TextManager>.Instance.addText (gameObject, TextManager.TEXTS.ADS_NO_AVAILABLE, string.Empty);
		}
	}
}

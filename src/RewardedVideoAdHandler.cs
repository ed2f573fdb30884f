/*
 * Drives the rewarded-video popup, which offers one ad for gems and one for coins. OnEnable writes
 * the localized labels. LateUpdate then decides each frame whether each button can be pressed,
 * using the next-ad strings from AdsManager. The click handlers check AdsManager again before
 * showing an ad, then record the reward type, count and timestamp for that reward, save them and
 * close the popup. Gems and coins use separate counters, timestamps and next-ad strings, so each
 * button's availability is tracked on its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardedVideoAdHandler : MonoBehaviour {

	public Animator animator;
	public Button WatchVideo;
	public Button WatchVideoCoins;
	public Text nextAd;
	public Text nextAdTime;
	public Text titleText;
	public Text messegeText;
	public Text Or1;
	public Text Or2;
	public Text buttonText;
	public Text buttonTextCoins;

	void OnEnable(){
		// Sets the animator's UI flag each time the popup opens.
		animator.SetBool(SupermallConstants.UI,true);

		titleText.text = SupermallConstants.Watch_Video;
		buttonText.text = Util.AppendString(SupermallConstants.Watch," ",SupermallConstants.and," ",SupermallConstants.Earn);
		buttonTextCoins.text = Util.AppendString(SupermallConstants.Watch," ",SupermallConstants.and," ",SupermallConstants.Earn);
		Or1.text = SupermallConstants.Or;
		Or2.text = SupermallConstants.Or;
		messegeText.text =Util.AppendString( SupermallConstants.After_Watching_a_video,"\n",SupermallConstants.you_can_recieve);
		titleText.font = Assets.SimpleLocalization.Localise.getFont();
		buttonText.font = Assets.SimpleLocalization.Localise.getFont();
		buttonTextCoins.font = Assets.SimpleLocalization.Localise.getFont();
		Or1.font = Assets.SimpleLocalization.Localise.getFont();
		Or2.font = Assets.SimpleLocalization.Localise.getFont();
		messegeText.font = Assets.SimpleLocalization.Localise.getFont();

	}


	/// <summary>
	/// A button is enabled only when its next-ad string equals "Not". Any other value is shown
	/// after the next-ad label, and the button is disabled. Both branches set the buttons the same
	/// way, so a button can stay enabled while no ad is loaded; the click handler then shows the
	/// not-available message. Only the loaded branch hides nextAdTime.
	/// </summary>
	void LateUpdate(){
		if (AdsManager.Instance.canUserPlayVideo () && AdsManager.Instance.isAdLoaded ()) {
			nextAd.gameObject.SetActive (false);
			if (AdsManager.Instance.getNextAdTimeGemsString ().Equals ("Not")) {
				WatchVideo.interactable = true;
				buttonText.text = Util.AppendString (SupermallConstants.Watch, " ", SupermallConstants.and, " ", SupermallConstants.Earn);
			} else {
				WatchVideo.interactable = false;
				buttonText.text = Util.AppendString (SupermallConstants.Next_ad_in, " : ", AdsManager.Instance.getNextAdTimeGemsString ());
			}

			if (AdsManager.Instance.getNextAdTimeForCoinsString ().Equals ("Not")) {
				WatchVideoCoins.interactable = true;
				buttonTextCoins.text = Util.AppendString (SupermallConstants.Watch, " ", SupermallConstants.and, " ", SupermallConstants.Earn);
			} else {
				WatchVideoCoins.interactable = false;
				buttonTextCoins.text = Util.AppendString (SupermallConstants.Next_ad_in, " : ", AdsManager.Instance.getNextAdTimeForCoinsString ());
			}
			nextAdTime.gameObject.SetActive (false);
		} else {
			nextAd.gameObject.SetActive (false);
			if (AdsManager.Instance.getNextAdTimeGemsString ().Equals ("Not")) {
				WatchVideo.interactable = true;
				buttonText.text = Util.AppendString (SupermallConstants.Watch, " ", SupermallConstants.and, " ", SupermallConstants.Earn);
			} else {
				WatchVideo.interactable = false;
				buttonText.text = Util.AppendString (SupermallConstants.Next_ad_in, " : ", AdsManager.Instance.getNextAdTimeGemsString ());
			}

			if (AdsManager.Instance.getNextAdTimeForCoinsString ().Equals ("Not")) {
				WatchVideoCoins.interactable = true;
				buttonTextCoins.text = Util.AppendString (SupermallConstants.Watch, " ", SupermallConstants.and, " ", SupermallConstants.Earn);
			} else {
				WatchVideoCoins.interactable = false;
				buttonTextCoins.text = Util.AppendString (SupermallConstants.Next_ad_in, " : ", AdsManager.Instance.getNextAdTimeForCoinsString ());
			}
		}
	}

	/// <summary>
	/// Analytics records the click even when no ad plays.
	/// </summary>
	public void WathcVideoGems(){
		CustomAnalytics.Instance.VideoAdsClickeGems ();
		if (AdsManager.Instance.canUserPlayVideo ()) {
			if (AdsManager.Instance.isAdLoaded ()) {
				CustomAnalytics.Instance.VideoAdsShown();
				// The reward type, shown count and timestamp are set before the ad is shown, and
				// savePrefs persists them right after.
				AdsManager.Instance.generateRewardType (ADS_REWARD.GEM);
				AdsManager.Instance.AdsShownCount++;
				AdsManager.Instance.LastVideoAdsShownTime = Util.getCurrentMillis (true);
				AdsManager.Instance.ShowRewardBasedVideo ();
				AdsManager.Instance.savePrefs ();
				UIManager.HidePage (UI_PAGES_ID.RewardedAdPopUP);
			} else {
				// The not-available message is anchored at nextAd's object.
				TextManager.Instance.addText (nextAd.gameObject,TextManager.TEXTS.ADS_NO_AVAILABLE);
			}
		} else {
			TextManager.Instance.addText (nextAd.gameObject,TextManager.TEXTS.ADS_NO_AVAILABLE);
		}
	}

	/// <summary>
	/// Mirror of WathcVideoGems for coins. It uses AdsCoinsShownCount and
	/// LastVideoAdsShownTimeCoins, so the gem counters are left untouched.
	/// </summary>
	public void WathcVideoCoins(){
		CustomAnalytics.Instance.VideoAdsClickeCoins ();
		if (AdsManager.Instance.canUserPlayVideo ()) {
			if (AdsManager.Instance.isAdLoaded ()) {
				CustomAnalytics.Instance.VideoAdsShown();
				AdsManager.Instance.generateRewardType (ADS_REWARD.Coins);
				AdsManager.Instance.AdsCoinsShownCount++;
				AdsManager.Instance.LastVideoAdsShownTimeCoins = Util.getCurrentMillis (true);
				AdsManager.Instance.ShowRewardBasedVideo ();
				AdsManager.Instance.savePrefs ();
				UIManager.HidePage (UI_PAGES_ID.RewardedAdPopUP);
			} else {
				TextManager.Instance.addText (nextAd.gameObject,TextManager.TEXTS.ADS_NO_AVAILABLE);
			}
		} else {
			TextManager.Instance.addText (nextAd.gameObject,TextManager.TEXTS.ADS_NO_AVAILABLE);
		}
	}

	/// <summary>
	/// Closes the popup without showing an ad or touching AdsManager.
	/// </summary>
	public void Close(){
		UIManager.HidePage (UI_PAGES_ID.RewardedAdPopUP);
	}
}

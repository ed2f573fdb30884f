/*
 * Shows "please wait" on enable; once animationOver switches to a green tap-to-continue prompt and
 * animator state 1, a click hides the farm feed UI through FtueManager.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;

public class FarmHelpUIHandler : MonoBehaviour {

	public Text text;
	public GameObject loadingImage;
	public Animator textAnimator;
	public bool isanimationOver = false;

	void OnEnable()
	{
		text.gameObject.SetActive (true);
		text.text = SupermallConstants.Please_wait;
		text.font = Localise.getFont ();
	}

	void OnMouseUpAsButton()
	{
		if (isanimationOver) {
			Singleton<FtueManager>.Instance.HideFarmFeedUI();
		}
	}

	public void animationOver()
	{
		isanimationOver = true;
		text.text = SupermallConstants.TAP_TO_CONTINUE;
		text.color = LoadAllAssets.Instance.greenLite;
		text.gameObject.SetActive (true);
		loadingImage.SetActive (false);
		textAnimator.SetInteger (SupermallConstants.State, 1);
	}
}

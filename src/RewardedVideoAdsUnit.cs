/*
 * Marks the map object that offers a rewarded video; tapping it opens the rewarded-ad popup.
 */
using UnityEngine;
using IsoTools;

public class RewardedVideoAdsUnit : MonoBehaviour
{
	public Animator animator;
	private static RewardedVideoAdsUnit instance;

	public static RewardedVideoAdsUnit Instance
	{
		get { return instance; }
	}

	private void Awake()
	{
		// The static Instance points to whichever unit ran Awake most recently.
		instance = this;
	}

	void Start ()
	{
		animator.SetBool(SupermallConstants.UI, false);
	}

	void OnMouseUpAsButton()
	{
		// Taps are ignored while UI is open, the camera is moving or the map is not in Normal
		// mode.
		if (UIManager.isUIActive || CameraController.Scrolling || CameraController.isMoving || CameraController.moveCamera || MapEngine.Instance.MapMode != MapEngine.MAP_MODE.NORMAL)
		{
			return;
		}
		UIManager.ShowPage(UI_PAGES_ID.RewardedAdPopUP);
	}

	void LateUpdate()
	{
		// The animator is switched off while the unit is off screen, and switched on again once it
		// comes back into view.
		var positionIsOnScreen = Util.isOnScreen(gameObject.transform.position);
		if (positionIsOnScreen)
		{
			if (!animator.enabled)
			{
				animator.enabled = true;
			}
		}
		else
		{
			if (animator.enabled)
			{
				animator.enabled = false;
			}
		}
	}
}

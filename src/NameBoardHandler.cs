/*
 * Shows a mall name above the map and keeps it on top of the map's layer ordering. Two static
 * events link outside callers to every enabled board. EnableNameUI plays the board's show
 * animation, and Change plays an effect and sound. Each frame the board works out its canvas
 * sorting order from the map layer data. It also picks the text to show from the current scene:
 * the player's own name on the map scene, and the selected friend's name anywhere else. A tap
 * opens a help prompt for renaming the mall, but only when no camera movement, UI or tutorial is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class NameBoardHandler : MonoBehaviour
{

	#region Variable Declaration
	public Text name;
	public Canvas canvas;
	public Transform postion;
	public Animator animator;
	private Vector3 layerToSet = Vector3.zero;

	/// <summary>
	/// These events are static, so one call reaches every board that is enabled at that moment;
	/// boards join in OnEnable and leave in OnDisable.
	/// </summary>
	public static event Action nameChanged,enableNameCanvas;

	#endregion End of Variable Declaration

	#region Unity Methods

	private void OnEnable()
	{
		name.text = XP.Name;
		nameChanged += NameChanged;
		enableNameCanvas += EnableNameCanvas;
		// Resets the animator's Enable value to 0 each time the board is enabled; EnableNameCanvas
		// later moves it to 1 or 2.
		animator.SetInteger(SupermallConstants.Enable, 0);
	}

	private void OnDisable()
	{

		enableNameCanvas -= EnableNameCanvas;
		nameChanged -= NameChanged;
	}
	#endregion Unity Methods

	#region Private Methods

	public static void EnableNameUI()
    {
		if (enableNameCanvas != null)
			enableNameCanvas();
	}

	public static void Change()
	{
		if (nameChanged != null)
			nameChanged();
	}

	void EnableNameCanvas()
    {
		if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
		{
			// Value 1 is used only on the map scene during the first load; every other case sets
			// 2.
			if (FtueManager.isLoadingForTheFirstTime)
			{
				animator.SetInteger(SupermallConstants.Enable, 1);
				
                 // The extra effect and sound play only while the tutorial help is not yet
                 // complete.
                 if(!Singleton<FtueManager>.Instance.isHelpComplete())
                 {
					MapEngine.Instance.showEffect(transform.position, 3, 1.5f);
					SoundManager.Play(SOUND.ITEM_READY);
				 }
				
				
			}
			else
			{
				animator.SetInteger(SupermallConstants.Enable, 2);
			}
		}
		else
		{
			animator.SetInteger(SupermallConstants.Enable, 2);
		}
	}

	void NameChanged()
	{
		MapEngine.Instance.showEffect(transform.position, 3, 1.5f);
		SoundManager.Play(SOUND.ITEM_READY);
	}

	#endregion Private Methods

	#region Protected Methods

	void LateUpdate () 
	{
		layerToSet = Vector3.zero;
		// layerToSet is computed here, but the sorting below reads only the fixed tile index.
		layerToSet = IsoTools.IsoWorld.Instance.ScreenToIso(transform.position - layerToSet);

		var isoLayerCoord = Vector3.zero;
		var x = Mathf.RoundToInt(49.0f);
		var y = Mathf.RoundToInt(47.0f);
		// The layer value of tile [49, 47] times 4 becomes the canvas order; for example, a layer
		// value of 10 gives order 40.
		isoLayerCoord.y = Util.getLayerValue(MapInfo.tileIndex[x, y], 1);
		canvas.sortingOrder = (int)(isoLayerCoord.y*4);

		// The name is set again every frame, so a rename or a change of friend shows up without
		// any event.
		if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
		{
			name.text = XP.Name;
		}
		else
		{
			name.text = PlayerProfile.SelectedFriend.UserName;
		}
	}

	void OnMouseUpAsButton()
	{
		// The tap is ignored while any UI, camera motion, tutorial or help flow is active.
		if (UIManager.isUIActive || CameraController.Scrolling || CameraController.moveCamera || CameraController.isMoving || Util.IsPointerOverUIObject() || (CameraController.moveCamera && !CameraController.moveCameraTouchEnabled) || MapEngine.Instance.MapMode != MapEngine.MAP_MODE.NORMAL || !Singleton<FtueManager>.Instance.isHelpComplete()
			|| MapEngine.Instance.isShowingHelpForToDo() || MapDemandGenerationUnit.isMapDemandHelpActive || MapDemandGenerationUnit.isMikeHelpActive || SellerManagement.isShowingSellerHelp || MallUpgrader.isShowingHelp || (DavidPopupHandler.isActive && Singleton<FtueManager>.Instance.IsDavidHelpShown))
		{
			return;
		}

		// The help prompt is placed at the screen centre, at the board's own z depth.
		Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height/2, transform.position.z));
		Singleton<CharactorHelpUIHandler>.Instance.setData(pos, SupermallConstants.CHANGE_MARKET_NAME, HELP_EMOTIONS.THINKING, true);
	}

	#endregion
}

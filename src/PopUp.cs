/*
 * Shows one shared popup whose heading, message and visible buttons are chosen by SetData, then
 * routes the player's answer through Yes, Cancel or Upgrade according to the stored PopUpType.
 * SetData must run before any button handler, because the handlers read PopupType and, for shelf
 * popups, the stored payload. Behaviour also depends on the current scene. In the friends scene
 * the handlers close FriendsUIhandler's own popup instead of the UIManager page.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class PopUp:Singleton<PopUp>{

	public Text Heading;
	public Text Msg;
	public Text YesTxt;
	public Text NoTxt;
	public Text OkTxt;
	public Text UpgradeText;
	public Text BarnOkText;

	public PopUpType PopupType;

	public GameObject YesObj;
	public GameObject NoObj;
	public GameObject OkObj;
	public GameObject upgradeObj;
	public GameObject okBarn;

	/// <summary>
	/// Payload passed to SetData. Yes casts it back to ShelfView for SHELF_VIEW_POPUP, so any other
	/// object stored with that type throws InvalidCastException there.
	/// </summary>
	private object PopUpObj;



	/// <summary>
	/// type picks the action the buttons take later, and othertype picks which buttons are visible.
	/// Labels and fonts are rewritten on every call, so the popup always shows the current
	/// localized strings and font.
	/// </summary>
	public void SetData<T>(T param, string heading, string msg, PopUpType type, Type othertype) {

		UpgradeText.text = SupermallConstants.Upgrade;
		BarnOkText.text = SupermallConstants.Ok;
		YesTxt.text = SupermallConstants.Yes;
		NoTxt.text = SupermallConstants.No;
		OkTxt.text = SupermallConstants.Ok;
		Heading.text = heading;
		Msg.text = msg;

		YesTxt.font = Assets.SimpleLocalization.Localise.getFont ();
		NoTxt.font = Assets.SimpleLocalization.Localise.getFont ();
		OkTxt.font = Assets.SimpleLocalization.Localise.getFont ();
		Heading.font = Assets.SimpleLocalization.Localise.getFont ();
		UpgradeText.font = Assets.SimpleLocalization.Localise.getFont ();
		BarnOkText.font = Assets.SimpleLocalization.Localise.getFont ();
		Msg.font = Assets.SimpleLocalization.Localise.getFont ();

		PopUpObj = param;
		PopupType = type;
		switch(othertype)
		{
		// A shortage confirmation swaps Yes and No for Upgrade and a barn Ok button. Every other
		// confirmation shows Yes and No.
		case Type.CONFIRMATION:
			if (type.Equals (PopUpType.ITEMS_SHORTAGE) && othertype.Equals (Type.CONFIRMATION)) {
				upgradeObj.SetActive (true);
				okBarn.SetActive (true);
				YesObj.SetActive (false);
				NoObj.SetActive (false);
				OkObj.SetActive (false);
			} else {
				upgradeObj.SetActive (false);
				okBarn.SetActive (false);
				YesObj.SetActive (true);
				NoObj.SetActive (true);
				OkObj.SetActive (false);
			}
			break;
		case Type.INFORMATION:
			if (type.Equals (PopUpType.ITEMS_SHORTAGE) && othertype.Equals (Type.CONFIRMATION)) {
				if (Util.getCurrentSceneName ().Equals (SupermallConstants.MAP_SCENE_NAME)) {
					upgradeObj.SetActive (true);
					okBarn.SetActive (true);
					YesObj.SetActive (false);
					NoObj.SetActive (false);
					OkObj.SetActive (false);
				} else {
					upgradeObj.SetActive (false);
					okBarn.SetActive (false);
					YesObj.SetActive (false);
					NoObj.SetActive (false);
					OkObj.SetActive (true);
				}
			} else {
				// The information fallback leaves Ok as the only visible button.
				upgradeObj.SetActive (false);
				okBarn.SetActive (false);
				YesObj.SetActive (false);
				NoObj.SetActive (false);
				OkObj.SetActive (true);
			}
			break;
		}
	}
	
	/// <summary>
	/// Hides the popup page first, then acts on PopupType. PET_UNLOCK and ITEMS_SHORTAGE do nothing
	/// beyond closing and playing the click sound.
	/// </summary>
	public void Yes() {
		UIManager.HidePage (UI_PAGES_ID.POP_UP);
		switch (PopupType) {
		case PopUpType.UNFIREND:
			if (Util.getCurrentSceneName ().Equals (SupermallConstants.FRIENDS_SCENE_NAME)) {
				FriendsUIhandler.Instance.unfirend ();
				FriendsUIhandler.Instance.popUP.gameObject.SetActive (false);
			}
			break;
			case PopUpType.PET_UNLOCK:
				break;

		case PopUpType.SHELF_VIEW_POPUP:
			// Relies on SetData having stored a ShelfView. The shelf data is filled before the
			// SHELF page is shown and populated, and the pointing finger and hole highlight are
			// cleared.
			ShelfView temp = (ShelfView)PopUpObj;
			temp.SetShelfData ();
			UIManager.ShowPage (UI_PAGES_ID.SHELF);
			SupermallEngine.Instance.pointingFingure.SetActive (false);
			HoleInImage.Instance.setHoleAt (HOLE_AT.NONE);
			ShelfViewUI.Instance.SetData (temp, false);
			break;

		case PopUpType.ITEMS_SHORTAGE:
			break;

		case PopUpType.FB_LOGIN_RESTORE:
			// Sets the profile's UserID to MiveRiaConstants.deleteUserID before queuing the
			// storage-data request.
			PlayerProfile.getInstance().UserID = MiveRiaConstants.deleteUserID;
			HttpRequestHandler.Instance.addHttpRequest (HTTP_STATE.GET_STORAGE_DATA);
			break;
		}
		SoundManager.Play (SOUND.BTN_CLICK);
	}

	/// <summary>
	/// Returns its argument unchanged and touches no popup state.
	/// </summary>
	public T GenericMethod<T>(T param) {
		return param;
	}
	
	/// <summary>
	/// In the friends scene, a shortage popup also sends the player home. Elsewhere, cancelling a
	/// FB_LOGIN_RESTORE popup queues a profile deletion request, while Yes on the same popup
	/// requests storage data.
	/// </summary>
	public void Cancel() {
		SoundManager.Play (SOUND.BTN_CLICK);
		if (Util.getCurrentSceneName ().Equals (SupermallConstants.FRIENDS_SCENE_NAME)) {
			FriendsUIhandler.Instance.popUP.gameObject.SetActive (false);
			if(PopupType == PopUpType.ITEMS_SHORTAGE){
				FriendsUIhandler.Instance.homeClicked ();
			}
		} else {
			UIManager.HidePage (UI_PAGES_ID.POP_UP);
			if (PopupType == PopUpType.PET_UNLOCK) {

			} else if (this.PopupType == PopUpType.FB_LOGIN_RESTORE) {
				HttpRequestHandler.Instance.addHttpRequest (HTTP_STATE.DELETE_PROFILE);
			}
		}
	}
	
	/// <summary>
	/// The back button behaves exactly like Cancel, including the requests Cancel queues.
	/// </summary>
	public void OnBackPressed()
	{
		Cancel ();
	}

	/// <summary>
	/// In the map scene, the camera moves to the first barn returned by MapEngine, and that barn
	/// becomes the clicked item; if there is no barn, nothing further happens. The friends scene
	/// sends the player home, and other scenes open the Barn page.
	/// </summary>
	public void Upgrade() {
		SoundManager.Play (SOUND.BTN_CLICK);
		if (!Util.getCurrentSceneName ().Equals (SupermallConstants.FRIENDS_SCENE_NAME)) {
			UIManager.HidePage (UI_PAGES_ID.POP_UP);
		} 
		if (Util.getCurrentSceneName ().Equals (SupermallConstants.MAP_SCENE_NAME)) {
			Dictionary<string, MapItemView>  allBillboards=MapEngine.Instance.getItemsOfType((int)FACTORY_TYPE.BARN);
			MapItemView barnBillboard=null;
			// Only the first dictionary entry is taken, because the loop breaks right after it.
			foreach (var itemview in allBillboards) {
				barnBillboard=itemview.Value;
				break;
			}
			if(barnBillboard!=null){
				CameraController.moveCameraToDest(barnBillboard.gameObject,false);
				CameraController.clickedItemView = barnBillboard;
			}
			return;
		} else if (Util.getCurrentSceneName ().Equals (SupermallConstants.FRIENDS_SCENE_NAME)) {
			FriendsUIhandler.Instance.popUP.gameObject.SetActive (false);
			FriendsUIhandler.Instance.homeClicked ();
		} else {
			UIManager.ShowPage (UI_PAGES_ID.BARN);
			BarnUI.Instance.SetData (true,true);
		}
	}

	public enum PopUpType {
		SHELF_VIEW_POPUP,
		ITEMS_SHORTAGE,
		FB_LOGIN_RESTORE,
		PET_UNLOCK,
		UNFIREND,
	}

	public enum Type {
		CONFIRMATION,
		INFORMATION
	}
}

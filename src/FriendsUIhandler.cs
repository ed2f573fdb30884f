/*
 * Runs the HUD shown while visiting a friend's market: like, add or unfriend, the roadside shop
 * and going home. Update redraws the like count and button states every frame from
 * PlayerProfile.SelectedFriend. Each action changes that friend's state where needed and queues a
 * request on HttpRequestHandler; friend and like actions send no payload beyond what PlayerProfile
 * holds. Escape closes the shop if it is open, otherwise it returns to the map.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;


public class FriendsUIhandler : Singleton<FriendsUIhandler> {



	public Sprite plusImage;

	public Sprite minusImage;

	public PopUp popUP;




	public ShopScreen shopScreen;

	public BarnUI barnUI;



	public RoadsideShopUi shopUI;

	public GameObject likeButton;

	public GameObject likeDetails;

	public Text likesCountText;

	public Text totalLikes;

	public Button addButton;

	public Image addButtonImage;


	public Image addButtonImageICon;

	public Image removeButtonImageICon;

	public Animator homeBUttonAnimator;




	/// <summary>
	/// The key checked in Update for back navigation.
	/// </summary>
	public KeyCode toggleKey = KeyCode.Escape;

	private void Start() {
		updateLikeButtonUi();
	}

	/// <summary>
	/// Redraws the like state, shows the add or remove icon, sets the friend's avatar and sets the
	/// home button animator state to 1.
	/// </summary>
	public void updateLikeButtonUi() {
		if(PlayerProfile.SelectedFriend!=null && PlayerProfile.SelectedFriend.IsLiked)
		{
			likeButton.SetActive(false);
			likeDetails.SetActive(true);
		}
		else
		{
			likeButton.SetActive(true);
			likeDetails.SetActive(false);

		}




		addButtonImageICon.enabled = false;
		removeButtonImageICon.enabled = false;
		// A friend, an unapproved friend or a pending request all show the remove icon, and
		// tapping it then asks for confirmation to unfriend.
		if(PlayerProfile.isAlreadyAFriend(PlayerProfile.SelectedFriend) ||  PlayerProfile.isAlreadyAFriendUnapproved(PlayerProfile.SelectedFriend) || PlayerProfile.SelectedFriend.IsFriendRequestSent)
		{
			removeButtonImageICon.enabled = true;
		}
		else
		{
			addButtonImageICon.enabled = true;
		}




		addButtonImage.sprite = LoadAllAssets.getAvatarImage(Game_Avatar.NONE,PlayerProfile.SelectedFriend.AvtarId);


		homeBUttonAnimator.SetInteger(SupermallConstants.State,1);





	}


	public void homeClicked() {
		UIManager.isUIActive = false;
		Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.MAP_SCENE_NAME);
		Singleton<DummyLoading>.Instance.startLoadingObject(false, true);
	}

	public void clickedShop() {
		SoundManager.Play(SOUND.BTN_CLICK);
		shopUI.gameObject.SetActive(true);
	}

	public void closedShopUI()
	{
		SoundManager.Play(SOUND.BTN_CLICK);
		RoadsideShopUi.isActive = false;
		shopUI.gameObject.SetActive(false);
	}

	/// <summary>
	/// The like count text, its label font and the button state are refreshed every frame, so
	/// changes made in Like or addFriend appear in the next frame.
	/// </summary>
	private void Update() {
		if (Input.GetKeyDown(toggleKey)) {
			OnBackPressed();
		}

		likesCountText.text = PlayerProfile.SelectedFriend.LikesCount.ToString();
		totalLikes.text = SupermallConstants.Total_Likes;
		totalLikes.font = Assets.SimpleLocalization.Localise.getFont();
		updateLikeButtonUi();

	}

	private void OnBackPressed() {
		if (shopUI.gameObject.activeSelf) {
			closedShopUI();
		} else {
			homeClicked();
		}
	}


	/// <summary>
	/// For someone who is already linked, this opens a confirmation pop-up of type UNFIREND.
	/// Otherwise it queues a friend request and marks it as sent, so the icon switches to remove.
	/// </summary>
	public void addFriend()
	{
		SoundManager.Play(SOUND.BTN_CLICK);
		if(PlayerProfile.isAlreadyAFriend(PlayerProfile.SelectedFriend) ||  PlayerProfile.isAlreadyAFriendUnapproved(PlayerProfile.SelectedFriend) || PlayerProfile.SelectedFriend.IsFriendRequestSent)
		{

			popUP.gameObject.SetActive(true);


			// Hindi puts the unfriend word after the friend-list phrase; other languages put it
			// before.
			if(Assets.SimpleLocalization.LocalizationManager.Language.Equals("Hindi"))
			{

				popUP.SetData<FriendsUIhandler>(
					this,
					SupermallConstants.UnFriend,
					Util.AppendString(SupermallConstants.Would_you_like_to," ", SupermallConstants.from_your_firiend_list," ",SupermallConstants.UnFriend_small),
					PopUp.PopUpType.UNFIREND,
					PopUp.Type.CONFIRMATION
				);

			}
			else
			{
				popUP.SetData<FriendsUIhandler>(
					this,
					SupermallConstants.UnFriend,
					Util.AppendString(SupermallConstants.Would_you_like_to," ",SupermallConstants.UnFriend_small," ",SupermallConstants.from_your_firiend_list),
					PopUp.PopUpType.UNFIREND,
					PopUp.Type.CONFIRMATION
				);
			}


		}
		else
		{
			Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.ADD_CUSTOM_FRIEND, null, null, null);

			PlayerProfile.SelectedFriend.IsFriendRequestSent = true;
		}
	}

	/// <summary>
	/// The request is queued with null arguments, so the friend's ID travels only through
	/// PlayerProfile.removeFriendId, which must be set first.
	/// </summary>
	public void unfirend()
	{
		SoundManager.Play(SOUND.BTN_CLICK);
		PlayerProfile.removeFriendId = PlayerProfile.SelectedFriend.UserID;
		Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UN_FRIEND,null, null, null);
	}

	/// <summary>
	/// A like counts only once: the count is raised and IsLiked is set locally before the server
	/// request. A notification request is then built for the liked user.
	/// </summary>
	public void Like()
	{
		SoundManager.Play(SOUND.BTN_CLICK);
		if(PlayerProfile.SelectedFriend.IsLiked ==false)
		{
			PlayerProfile.SelectedFriend.LikesCount ++;
			PlayerProfile.SelectedFriend.IsLiked = true;

			if(PlayerProfile.SelectedFriend!=null && PlayerProfile.SelectedFriend.IsLiked)
			{
				likeButton.SetActive(false);
				likeDetails.SetActive(true);
			}
			else
			{
				likeButton.SetActive(true);
				likeDetails.SetActive(false);

			}

			Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.LIKE_USER,null, null, null);
			//Add Notification
			JSONObject notificationParam = new JSONObject ();
            JSONObject notificationMessage = new JSONObject ();
            notificationMessage.Add(MiveRiaConstants.ATTRIBUTE_USER_ID, PlayerProfile.getInstance().UserID);
            notificationMessage.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, PlayerProfile.SelectedFriend.UserID );
			notificationMessage.Add("NotificationType", (int)NOTIFICATION_TYPE.NOTIFICATION_LIKE);
            // The message holds the sender ID, the recipient ID and the like notification type,
            // wrapped under additionalData.
            notificationParam.Add(MiveRiaConstants.ATTRIBUTE_additionalData, notificationMessage);
            // The notification title is passed through a static field on HttpRequestHandler, set
            // just before the request is queued.
            HttpRequestHandler.title = Util.AppendString(PlayerProfile.getInstance().UserName, " liked your Market");
            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SEND_NOTIFICATION_FOR_LIKES,null, null, notificationParam);


		}


	}



}

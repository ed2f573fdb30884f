/*
 * Fills a friend-request row from a FriendsProfile and lets the player approve or decline it. The
 * avatar comes from defaults, the photo cache or a queued download whose FriendRequestUICallback
 * swaps in the image, stores it in the cache and hides the loading indicator. Approve and decline
 * store the friend's ID on PlayerProfile, queue the matching request and close the social page.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleLocalization;

public class FriendRequestUI : MonoBehaviour
{
	public Image iconImage;
	public Text title;
	public Text userName;
	public Text msg;
	public GameObject loadingObj;
	FriendRequestUICallback callback;
	FriendsProfile firend;
	public void setData(FriendsProfile profile)
	{
		this.firend = profile;
		callback =  new FriendRequestUICallback(iconImage, profile, loadingObj);
		title.text = SupermallConstants.Friend_Request;
		string temp = profile.UserName;
		userName.text = temp;
		temp = Util.getUserName(profile.UserName, profile.UserID);
		msg.text = Util.AppendString(SupermallConstants.Friend_Request_Msg);
		title.font = Localise.getFont ();
		msg.font = Localise.getFont ();

		loadingObj.SetActive (false);
		// Only KOKILA and FACEBOOK avatars use a photo; a missing URL or "None" means the default
		// boy or girl image, any non-BOY avatar ID getting the girl.
		if (profile.GameAvatar == Game_Avatar.KOKILA || profile.GameAvatar == Game_Avatar.FACEBOOK) {
			if(profile.PicUrl == null || (profile.PicUrl !=null && profile.PicUrl.Equals("None")))
			{
				if (profile.AvtarId == AVTAR_ID.BOY) {
					iconImage.sprite = LoadAllAssets.DefaultProfileImageBoy;
				} else {
					iconImage.sprite = LoadAllAssets.DefaultProfileImageGirl;
				}
			}
			else
			{
				Sprite sp =  PlayerProfile.getUserPhoto(profile.UserID);
				// Not cached yet: a default image and the loading indicator show until the
				// download callback replaces them.
				if(sp == null)
				{
					loadingObj.SetActive (true);
					if (profile.AvtarId == AVTAR_ID.BOY) {
						iconImage.sprite = LoadAllAssets.DefaultProfileImageBoy;
					} else {
						iconImage.sprite = LoadAllAssets.DefaultProfileImageGirl;
					}
					Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE, callback, profile.PicUrl, null);
				}
				else
				{
					iconImage.sprite = sp;
				}
			}
		} else {
			iconImage.sprite = LoadAllAssets.getAvatarImage(profile.GameAvatar, profile.AvtarId);
		}

	}

	public void approveFriend()
	{
		SoundManager.Play (SOUND.BTN_CLICK);
		PlayerProfile.apporveFriendId = firend.UserID;
		// The request itself gets no ID; the friend's ID is set on PlayerProfile.apporveFriendId
		// just before queuing.
		Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.APPROVE_FRIEND, null, null, null);
		UIManager.HidePage(UI_PAGES_ID.SocialUi);
	}
	
	public void unFriend()
	{
		SoundManager.Play (SOUND.BTN_CLICK);
		PlayerProfile.declineRequest(firend.UserID);
		PlayerProfile.removeFriendId = firend.UserID;
		Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UN_FRIEND, null, null, null);
		UIManager.HidePage(UI_PAGES_ID.SocialUi);
	}
}

public class FriendRequestUICallback : HttpRequestCallback
{
	FriendsProfile p;
	public GameObject loadingObj;
	Image img;
	
	public FriendRequestUICallback(Image imgae, FriendsProfile _item, GameObject _loadingObj)
	{
		img = imgae;
		p = _item;
		loadingObj = _loadingObj;
	}
	
	public override void ImageDownloaded (Sprite sp)
	{
		// A null sprite only hides the indicator; a valid one is cached even when the target image
		// is gone.
		if(sp!=null)
		{
			if(img != null)
			{
				img.sprite = sp;
				loadingObj.SetActive(false);
			}
			PlayerProfile.addUserPhoto(p.UserID,sp);
		}
		else
		{
			loadingObj.SetActive (false);
		}
	}
	
	public override void Failed ()
	{
		if (loadingObj != null)
		{
			loadingObj.SetActive (false);
		}
	}
}

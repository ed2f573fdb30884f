/*
 * Fills a fixed set of friend row slots with profile data and handles taps on them. SetData writes
 * one FriendsProfile into slot item: it picks the avatar sprite, queues a picture download when no
 * cached photo exists, and chooses which gift-button child is visible. Downloads report back to
 * the slot's Friend object, which caches the sprite in PlayerProfile. SendFriendGift and clicked
 * both do nothing while SocialManager.GiftSelectedIndex is not -1. A send sets that index; a click
 * plays a short pulse, hides the social page and queues a friend data request.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FriendsHorizontalHandler : MonoBehaviour
{


    /// <summary>
    /// One row's UI references plus the profile shown in it; the object is passed as the callback
    /// for its own picture download, so ImageDownloaded and Failed act on this row.
    /// </summary>
    [Serializable]
    public class Friend : HttpRequestCallback
    {

        public GameObject gameobject;
        public Image Icon;
        public Text xp;
        public Text Name;
        [HideInInspector]
        public FriendsProfile friend;
        public GameObject loadingObject;
        public GameObject GiftButton;
		public Sprite defaultImage;
        /// <summary>
        /// Value given to SetData, separate from the slot index; SendGift copies it into
        /// SocialManager.GiftSelectedIndex.
        /// </summary>
        private int actualIndex = 0;

        /// <summary>
        /// A non-null sprite goes into PlayerProfile's photo cache, so later SetData calls reuse it
        /// without a new request; the spinner is hidden unless the sprite is non-null and Icon is
        /// null.
        /// </summary>
        public override void ImageDownloaded(Sprite sp)
        {
            if (sp != null)
            {
                if (this.Icon != null)
                {
                    this.Icon.sprite = sp;
                    PlayerProfile.addUserPhoto(friend.UserID, sp);
                    loadingObject.SetActive(false);
                }
                PlayerProfile.addUserPhoto(friend.UserID, sp);
            }
            else 
            {
                loadingObject.SetActive(false);
            }

        }
        /// <summary>
        /// A failed download only hides the spinner and keeps the placeholder sprite that SetData
        /// set.
        /// </summary>
        public override void Failed()
        {
            loadingObject.SetActive(false);
        }

        public int ActualIndex
        {
            get
            {
                return actualIndex;
            }
            set
            {
                actualIndex = value;
            }
        }
    }
    
    
    public Friend[] friends;

    
    /// <summary>
    /// Set by clicked and cleared at the end of ClickedRoutine, so taps during the pulse are
    /// ignored.
    /// </summary>
    private bool isFriendSelected = false;
    private float duration = 0.2f;
    private float speed = 1.0f;


    /// <summary>
    /// Runs each time this object becomes active, not only on first load.
    /// </summary>
    void OnEnable(){
        SocialManager.Instance.SetGiftText();
    }

    /// <summary>
    /// The slot is activated and its spinner hidden first, so a reused slot starts clean before a
    /// download may show the spinner again.
    /// </summary>
    public void SetData ( int item, FriendsProfile friend, int actualIndex)
    {
        
        friends[item].ActualIndex = actualIndex;
        friends[item].gameobject.SetActive(true);
		friends[item].loadingObject.SetActive(false);
        friends[item].friend = friend;
        
        friends[item].Name.text = friend.UserName;
        friends[item].xp.text = Util.AppendString(new string[] { "x", friend.XP_Lvl });

        // App and Facebook avatars follow the same rules. A null or "None" URL gives the boy
        // sprite for AVTAR_ID.BOY and the girl sprite for any other id. A cached photo is used
        // directly. Otherwise a placeholder is shown while a download is queued with this slot as
        // callback.
        if (friend.GameAvatar == Game_Avatar.APP_AVATAR)
        {
            if (friend.PicUrl == null || (friend.PicUrl != null && friend.PicUrl.Equals("None")))
            {
				if(friend.AvtarId == AVTAR_ID.BOY)
				{
					friends[item].Icon.sprite = LoadAllAssets.DefaultProfileImageBoy;
				}
				else
				{
					friends[item].Icon.sprite = LoadAllAssets.DefaultProfileImageGirl;
				}
                
            }
            else {

                friends[item].Icon.material = Image.defaultGraphicMaterial;
                Sprite _sprite = PlayerProfile.getUserPhoto(friend.UserID);
                if (_sprite != null)
                {
                    friends[item].Icon.sprite = _sprite;
                }
                else
                {
                    friends[item].loadingObject.SetActive(true);
					Sprite defaultImage =  LoadAllAssets.DefaultProfileImageBoy;
					if(friend.AvtarId == AVTAR_ID.BOY)
					{
						defaultImage = LoadAllAssets.DefaultProfileImageBoy;
					}
					else
					{
						defaultImage =  LoadAllAssets.DefaultProfileImageGirl;
					}
					friends[item].Icon.sprite = defaultImage;
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE, friends[item], friend.PicUrl, null);
                }
            }


        }
        else if (friend.GameAvatar == Game_Avatar.FACEBOOK)
        {
            if (friend.PicUrl == null || (friend.PicUrl != null && friend.PicUrl.Equals("None")))
            {
				if(friend.AvtarId == AVTAR_ID.BOY)
				{
					friends[item].Icon.sprite = LoadAllAssets.DefaultProfileImageBoy;
				}
				else
				{
					friends[item].Icon.sprite = LoadAllAssets.DefaultProfileImageGirl;
				}

            }
            else
            {
                friends[item].Icon.material = Image.defaultGraphicMaterial;
                Sprite _sprite = PlayerProfile.getUserPhoto(friend.UserID);

                if (_sprite != null)
                {
                    friends[item].Icon.sprite = _sprite;
                }
                else
                {
                    friends[item].loadingObject.SetActive(true); //send request
					friends[item].defaultImage = LoadAllAssets.DefaultProfileImageBoy;
					if(friend.AvtarId == AVTAR_ID.BOY)
					{
						friends[item].defaultImage = LoadAllAssets.DefaultProfileImageBoy;
					}
					else
					{
						friends[item].defaultImage = LoadAllAssets.DefaultProfileImageGirl;
					}
					friends[item].Icon.sprite = friends[item].defaultImage;
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE, friends[item], friend.PicUrl, null);
                }
            }
        }

        else 
        {
            // Any other avatar type gets a built-in sprite chosen from GameAvatar and AvtarId,
            // with no download.
            friends[item].Icon.sprite = LoadAllAssets.getAvatarImage(friend.GameAvatar,friend.AvtarId);
        }

        // The flag is reset before the scan so a reused slot doesn't keep the previous friend's
        // flag; the scan stops at the first UserID match.
        friends[item].friend.IsRecievedGift = false;
        for (int i=0;i< PlayerProfile.GiftSentToFriends.Count; i++)
        {
            if(PlayerProfile.GiftSentToFriends[i].Equals(friend.UserID))
            {
                friends[item].friend.IsRecievedGift = true;
                break;
            }
        }

        // GiftButton children 0, 1 and 2: a friend already in the sent list shows only child 2;
        // otherwise child 0 shows when IsSendGiftActive is false and child 1 when it is true.
        if (!PlayerProfile.IsSendGiftActive())
        {
            if (friends[item].friend.IsRecievedGift)
            {
                friends[item].GiftButton.transform.GetChild(0).gameObject.SetActive(false); // Send Button
                friends[item].GiftButton.transform.GetChild(1).gameObject.SetActive(false); // No Gift Text
                friends[item].GiftButton.transform.GetChild(2).gameObject.SetActive(true); // You didnt get a gift Text
            }
            else
            {
                friends[item].GiftButton.transform.GetChild(0).gameObject.SetActive(true); 
                friends[item].GiftButton.transform.GetChild(1).gameObject.SetActive(false);
                friends[item].GiftButton.transform.GetChild(2).gameObject.SetActive(false);
            }
        }
        else
        {
            if (friends[item].friend.IsRecievedGift)
            {
                friends[item].GiftButton.transform.GetChild(0).gameObject.SetActive(false);
                friends[item].GiftButton.transform.GetChild(1).gameObject.SetActive(false);
                friends[item].GiftButton.transform.GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                friends[item].GiftButton.transform.GetChild(0).gameObject.SetActive(false);
                friends[item].GiftButton.transform.GetChild(1).gameObject.SetActive(true);
                friends[item].GiftButton.transform.GetChild(2).gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Sends only when no gift is pending, sending is active and this friend isn't already marked
    /// as gifted.
    /// </summary>
    public void SendFriendGift(int itemId)
    {
        if (SocialManager.GiftSelectedIndex == -1 && PlayerProfile.IsSendGiftActive())
        {
            if (!friends[itemId].friend.IsRecievedGift)
            {
                StartCoroutine(SendGift(itemId));
            }
        }
    }

    /// <summary>
    /// All work happens in the first frame. Setting GiftSelectedIndex blocks SendFriendGift and
    /// clicked until it is reset to -1. The default friend skips the network and is reported as
    /// sent at once; any other friend gets a SEND_GIFT_API request queued with no callback or data.
    /// </summary>
    IEnumerator SendGift(int itemId)
    {
        if (Util.InternetAvailbale())
        {
            PlayerProfile.SelectedFriend = friends[itemId].friend;
            SocialManager.GiftSelectedIndex = friends[itemId].ActualIndex;
            if (PlayerProfile.defaultFriendId.Equals(friends[itemId].friend.UserID))
            {
                SocialManager.Instance.GiftSucessFullySend();
            }
            else
            {
                Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SEND_GIFT_API, null, null, null);
            }
        }
        else
        {
            ToastManager.Instance.addToast(TOST_TYPE.INTERNET_CHECK);
        }
        yield return null;
    }

    /// <summary>
    /// Ignored while a gift is pending or an earlier click is still running.
    /// </summary>
    public void clicked(int itemId)
    {
        if (SocialManager.GiftSelectedIndex == -1 && !isFriendSelected)
        {
            PlayerProfile.SelectedFriend = friends[itemId].friend;
            StartCoroutine(ClickedRoutine(friends[itemId].gameobject.transform, PlayerProfile.SelectedFriend.UserID));
            isFriendSelected = true;
        }
    }

    /// <summary>
    /// Scales the row from 1 to 1.02 and back, then hides the social page and queues
    /// GET_FRIENDS_DATA when online; the flag is cleared last, so clicks stay blocked for the whole
    /// routine.
    /// </summary>
    IEnumerator ClickedRoutine(Transform transorm, string userID)
    {
        Vector3 startScale = Vector3.one;
        Vector3 endScale = startScale * 1.02f;
        yield return reapeatLearp(startScale, endScale, duration, transorm, 2);
        yield return reapeatLearp(endScale, startScale, duration, transorm, 2);
        UIManager.HidePage(UI_PAGES_ID.SocialUi);
        if(Util.InternetAvailbale())
        {
            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_FRIENDS_DATA, null, null, null);
        }
        else
        {
            ToastManager.Instance.addToast(TOST_TYPE.INTERNET_CHECK);
        }
        isFriendSelected = false;

       
    }

    /// <summary>
    /// Adds deltaTime times rate to i each frame until i reaches 1, and Vector3.Lerp clamps i so
    /// the last frame lands on b. Example: duration 0.2, speed 1 and multiplier 2 give rate 10, so
    /// at 60 fps i grows by about 0.167 per frame and each leg takes about six frames.
    /// </summary>
    IEnumerator reapeatLearp(Vector3 a, Vector3 b, float duration, Transform t, int speedMultiplier = 1)
    {
        float i = 0.0f;
        float rate = (1.0f / duration) * (speed * speedMultiplier);
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            t.localScale = Vector3.Lerp(a, b, i);
            yield return null;
        }
    }
}

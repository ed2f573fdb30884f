/*
 * Shows one received friend gift and lets the player accept or decline it. setData fills the name,
 * message and picture, choosing a cached photo, a default boy or girl image, or a game avatar
 * image, or else queueing a download whose result GiftRecievedUICallback writes into the icon and
 * caches. Accepting approves the gift, grants a product and any gems with a HUD effect, queues the
 * consume request and hides the social page after a short delay. Declining records and reports the
 * gift the same way but grants nothing and hides the page at once.
 */
using Game;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Receives the result of one friend picture download for a gift row, holding that row's image,
/// loading spinner and fallback sprite.
/// </summary>
public class GiftRecievedUICallback : HttpRequestCallback
{
    public GameObject loadingObj;
    FriendsProfile p;
    Image img;
    private Sprite defaultImage;

    public GiftRecievedUICallback(Image imgae, FriendsProfile _item , GameObject _loadingObj , Sprite _defaultImage)
    {
        img = imgae;
        p = _item;
        this.loadingObj = _loadingObj;
        this.defaultImage = _defaultImage;
    }

    /// <summary>
    /// A non-null sprite is cached under the friend's user ID even when the row's image is gone, so
    /// later rows for the same friend can use the cache; a null sprite shows the fallback instead.
    /// </summary>
    public override void ImageDownloaded(Sprite sp)
    {
        if (sp != null)
        {
            if (img != null)
            {
                img.sprite = sp;
                loadingObj.SetActive(false);
            }
            PlayerProfile.addUserPhoto(p.UserID, sp);
        }
        else
        {
            img.sprite = defaultImage;
            loadingObj.SetActive(false);
        }
    }
    /// <summary>
    /// On failure only the spinner is hidden, so the icon keeps the default image that setData set.
    /// </summary>
    public override void Failed()
    {
        if (loadingObj != null)
        {
            loadingObj.SetActive(false);
        }
    }
}
public class GiftRecieved : MonoBehaviour
{
    public Image iconImage;
    public Text title, userName, msg;
    public GameObject loadingObj;
    GiftRecievedUICallback callback;
    /// <summary>
    /// Must run before approveFriend or unFriend, because it stores the profile they read.
    /// </summary>
    public void setData(FriendsProfile profile)
    {
        firend = profile;
        Sprite defaultImage = null;
        if (profile.AvtarId == AVTAR_ID.BOY)
        {
            defaultImage = LoadAllAssets.DefaultProfileImageBoy;
        }
        else
        {
            defaultImage = LoadAllAssets.DefaultProfileImageGirl;
        }
        callback = new GiftRecievedUICallback(iconImage, profile, loadingObj, defaultImage);
        title.text = SupermallConstants.Friend_Gift;
        string temp = profile.UserName;
        userName.text = temp;
        temp = Util.getUserName(profile.UserName, profile.UserID);
        msg.text = Util.AppendString(SupermallConstants.Friend_Gift_Msg);
        loadingObj.SetActive(false);
        // Avatar value 0 or Facebook uses the friend's Facebook picture; any other value maps
        // straight to a built-in image for that avatar and AvtarId.
        if ((int)profile.GameAvatar == 0 || profile.GameAvatar==Game_Avatar.FACEBOOK)
        {
            // A null URL or the literal "None" means there is no picture to fetch, so the default
            // image is shown.
            if (profile.PicUrl == null || profile.PicUrl!=null && profile.PicUrl.Equals("None"))
            {
                if (profile.AvtarId == AVTAR_ID.BOY)
                {
                    iconImage.sprite = LoadAllAssets.DefaultProfileImageBoy;
                }
                else
                {
                    iconImage.sprite = LoadAllAssets.DefaultProfileImageGirl;
                }
            }
            else
            {
                Sprite sp = PlayerProfile.getUserPhoto(profile.UserID);
                if (sp == null)
                {
                    // During the download, the spinner shows over the default image until the
                    // callback replaces it.
                    loadingObj.SetActive(true);
                    if (profile.AvtarId == AVTAR_ID.BOY)
                    {
                        iconImage.sprite = LoadAllAssets.DefaultProfileImageBoy;
                    }
                    else
                    {
                        iconImage.sprite = LoadAllAssets.DefaultProfileImageGirl;
                    }
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE, callback, profile.PicUrl, null);
                }
                else
                {
                    iconImage.sprite = sp;
                }
            }
        }
        else
        {
            iconImage.sprite = LoadAllAssets.getAvatarImage(profile.GameAvatar, profile.AvtarId);
        }
    }
    FriendsProfile firend;
    public void approveFriend() {
        SoundManager.Play(SOUND.BTN_CLICK);
        // The gift ID is stored on PlayerProfile before the consume request is queued, in the same
        // order as in unFriend.
        PlayerProfile.RemoveGiftAutoId = firend.GiftAutoId;
      
        PlayerProfile.approveGift(firend.UserID, firend.GiftAutoId);
        addProduct(firend.GiftProductId , firend.GiftGemsCount);
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.CONSUME_GIFT_API, null, null, null);
      // Invoke finds HidePage by its name string after 0.2 seconds, so renaming that method stops
      // the page from hiding.
      base.Invoke("HidePage", 0.2f);
    }
    private void HidePage() {
        UIManager.HidePage(UI_PAGES_ID.SocialUi);
    }
    /// <summary>
    /// giftProductId only decides whether a product is given; the product added is a random
    /// available one from the inventory, with a count of one.
    /// </summary>
    private void addProduct(PRODUCT_IDS giftProductId , int gems)
    {
        if (giftProductId != PRODUCT_IDS.NONE)
        {
            ProductInfo info = Inventory.GetProduct((PRODUCT_IDS)Inventory.Instance.GetRandomAvailableProduct());

            info.AddCount(1, true, false);
            Sprite sp = LoadAllAssets.GetProductIconO(info.OrganincProductIconName);

            // On the map scene, the icon's position is converted through the main camera's
            // viewport into screen space for the HUD effect; other scenes pass the position
            // unchanged.
            if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
            {
                Vector3 pos = CameraController.mainCamera.WorldToViewportPoint(iconImage.transform.position);
                pos = CameraController.mainCamera.ViewportToScreenPoint(pos);
                HudEffect.Insatnce.Effect(pos, EFFECT_TYPE.BARN, "" + 1, sp, false);
            }
            else
            {
                HudEffect.Insatnce.Effect(iconImage.transform.position, EFFECT_TYPE.BARN, "" + 1, sp, false);
            }
        }
        if (gems != 0)
        {
            // Gems are added to the balance before the effect plays.
            XP.Gems += gems;
            if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
            {
                Vector3 pos = CameraController.mainCamera.WorldToViewportPoint(iconImage.transform.position);
                pos = CameraController.mainCamera.ViewportToScreenPoint(pos);
                HudEffect.Insatnce.Effect(pos, EFFECT_TYPE.GEMS, "" + gems, LoadAllAssets.Gems,false);
            }
            else
            {
                HudEffect.Insatnce.Effect(iconImage.transform.position, EFFECT_TYPE.GEMS, "" + gems, LoadAllAssets.Gems, false);
            }
        }
    }

    public void unFriend() {
        SoundManager.Play(SOUND.BTN_CLICK);
        PlayerProfile.RemoveGiftAutoId = firend.GiftAutoId;
        PlayerProfile.declineGift(firend.UserID , firend.GiftAutoId); 
        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.CONSUME_GIFT_API, null, null, null);
        UIManager.HidePage(UI_PAGES_ID.SocialUi);
    }
}

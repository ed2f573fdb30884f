/*
 * Shows one avatar choice in the avatar picker, or the final chosen avatar when finalSelected is
 * set. OnEnable and ChangeAvatar both fill the icon from LoadAllAssets. The exception is the final
 * item on the Facebook avatar, which shows the cached profile picture or a NONE placeholder, or
 * else queues a download. OnEnable also shows the plus badge only while Facebook is not logged in.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameAvatarItem : MonoBehaviour
{
    /// <summary>
    /// When true, this item previews the chosen avatar and gets the Facebook picture handling; when
    /// false, it is a plain grid entry.
    /// </summary>
    public bool finalSelected;
    public Image selecttionImage;
    public Game_Avatar avatar;
    public Image icon;

    public Image plusImage;

    void OnEnable()
    {


        // The final item on the Facebook avatar keeps whatever sprite it already shows here;
        // ChangeAvatar is what fills it.
        if (finalSelected)
        {
            if (avatar ==Game_Avatar.FACEBOOK)
            {
            }
            else
            {
                icon.sprite = LoadAllAssets.getAvatarImage(avatar);
            }

        }
        else
        {
            icon.sprite = LoadAllAssets.getAvatarImage(avatar);
        }
        // With no badge assigned, neither branch runs.
        if (Facebook.Unity.FB.IsLoggedIn && plusImage != null)
        {
            plusImage.gameObject.SetActive(false);
        }
        else if (!Facebook.Unity.FB.IsLoggedIn && plusImage != null)
        {
            plusImage.gameObject.SetActive(true);
        }
  
       
    }

    public void ChangeAvatar(Game_Avatar _avatar)
    {
        avatar = _avatar;
        if (finalSelected)
        {
            if (avatar == Game_Avatar.FACEBOOK)
            {
                if (PlayerProfile.ProfileImage != null)
                {
                    icon.sprite = PlayerProfile.ProfileImage;
                }
               else if (PlayerProfile.getInstance().Picture_url == null || PlayerProfile.getInstance().Picture_url != null && PlayerProfile.getInstance().Picture_url.Equals("None"))
                {
                    icon.sprite = LoadAllAssets.getAvatarImage(Game_Avatar.NONE);
                }
               else
                {
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_PROFILE_IMAGE, null, null, null);
                }

            }
            else
            {
                icon.sprite = LoadAllAssets.getAvatarImage(avatar);
            }
        }
        else
        {
            icon.sprite = LoadAllAssets.getAvatarImage(avatar);
        }
    }
    public void selectAvatar(bool selected)
    {
        selecttionImage.enabled = selected;
    }
}

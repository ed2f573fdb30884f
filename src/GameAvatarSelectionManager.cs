/*
 * Runs the avatar picker panel. On enable it localises its texts, reads the player's saved avatar
 * and highlights the matching grid item, and each pick refreshes the preview item through
 * ChangeAvatar. Use writes the pick to the player profile, queues a server update and hides the
 * panel, while close only hides it. Both then ask SocialManager to refresh the shown profile
 * image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameAvatarSelectionManager : MonoBehaviour
{
    public Text titleText;
    public Text buttonText;
     public List<GameAvatarItem> avatarItems;
    public Game_Avatar selected;
    public GameAvatarItem finalAvatrSelected;
    void OnEnable()
    {
        titleText.text=SupermallConstants.Select_Avatar;
        buttonText.text = SupermallConstants.Use;
 

        titleText.font = Assets.SimpleLocalization.Localise.getFont();
        buttonText.font = Assets.SimpleLocalization.Localise.getFont();
        // The saved avatar's enum value becomes the id that selectAvatarItem compares with each
        // item's avatar.
        selected = PlayerProfile.getInstance().GameAvatar;
        selectAvatarItem((int)selected);
        // selectAvatarItem has already called ChangeAvatar when an item matched. This line only
        // sets the preview's field, so with no matching item the preview sprite is not refreshed.
        finalAvatrSelected.avatar = selected;
    }

    public void selectAvatarItem(int id)
    {
        // Highlights every item whose avatar equals id and clears the rest; if several match, the
        // last one decides selected and the preview.
        for (int i = 0; i < avatarItems.Count; i++)
        {
            if ((int)avatarItems[i].avatar == id)
            {
                avatarItems[i].selectAvatar(true);
                selected = avatarItems[i].avatar;

                finalAvatrSelected.ChangeAvatar(avatarItems[i].avatar);

            }
            else
            {
                avatarItems[i].selectAvatar(false);
            }
        }
    }
    public void Use()
    {
        SoundManager.Play(SOUND.BTN_CLICK);

        // Picking Facebook starts a login when not logged in, but the profile is saved and the
        // update queued straight away without waiting for that login.
        if (selected==Game_Avatar.FACEBOOK)
        {
            if (!Facebook.Unity.FB.IsLoggedIn)
            {
                Singleton<FacebookManager>.Instance.CallFBLogin();
            }
            gameObject.SetActive(false);

            PlayerProfile.getInstance().GameAvatar = selected;

            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_GAME_AVATAR, null, null, null);

        }
        else
        {
            PlayerProfile.getInstance().GameAvatar = selected;
            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_GAME_AVATAR, null, null, null);
            gameObject.SetActive(false);
        }

        SocialManager.Instance.setProfileImage();
    }
    public void close()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        gameObject.SetActive(false);
        SocialManager.Instance.setProfileImage();
    }
}

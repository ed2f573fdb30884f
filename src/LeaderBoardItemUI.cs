/*
 * Renders one leaderboard row from a LeaderBoardItem: name, rank, xp, an extra value for
 * non-normal boards, a visit button and a profile picture. The signed-in user's row is detected by
 * user id and highlighted. That row takes its picture, and on the richest board its xp, from the
 * local player profile instead of the entry. Pictures come from a placeholder or avatar sprite, a
 * cached photo, or an HTTP download whose LeadBoardItemCallback later sets the image. Visit stores
 * the entry's user id and queues a profile request.
 */
using UnityEngine;
using UnityEngine.UI;
public class LeaderBoardItemUI : MonoBehaviour
{
    public Color normalColor;
    public Color currentUserColor;
    public Image rankBackgroundImage;
    public Image backgroundImage;
    public Image profileImage;

    public Text NameText;
    public Text rankText;
    public Text xpText;
    public Text visitText;
    public Text extraText;

    public Image extraImage;
    public GameObject loadingObj;

    private LeaderBoardItem item;

    LeadBoardItemCallback callback;

    public GameObject VisitObject;

    bool isCurrentUser;
    /// <summary>
    /// Fills every widget from the entry. It must run before Visit, which reads the stored item.
    /// </summary>
    public void setData(LeaderBoardItem _item)
    {
        item = _item;
        if (item.UserId.Equals(PlayerProfile.getInstance().UserID))
        {
            isCurrentUser = true;
        }


        // The callback is created before any branch that may queue a download, so each request
        // carries this row's image and spinner.
        callback = new LeadBoardItemCallback(profileImage, item, loadingObj);

        xpText.text = item.Xp;
        // Normal rows leave the extra text and image in whatever state the prefab has.
        if (item.Type == LeaderboardItemType.Normal)
        {

        }
        else
        {
            extraText.gameObject.SetActive(true);
            extraImage.gameObject.SetActive(true);
            extraText.text = item.Value;
            // On the richest board, the own row shows the local XP value instead of the one in the
            // entry.
            if (item.Type == LeaderboardItemType.Richest && isCurrentUser)
            {
                xpText.text = XP.CurrentXP.ToString();
            }
        }

        NameText.text = item.Name;
        rankText.text = item.Rank;
        visitText.text = SupermallConstants.Visit;
        visitText.font = Assets.SimpleLocalization.Localise.getFont();
        if (isCurrentUser)
        {
            if (PlayerProfile.getInstance().GameAvatar == Game_Avatar.SELFIE || PlayerProfile.getInstance().GameAvatar == Game_Avatar.FACEBOOK)
            {
                // A null url or the literal "None" means there is no uploaded photo. The own row
                // then falls back to the avatar sprite for its game avatar.
                if (PlayerProfile.getInstance().Picture_url == null || (PlayerProfile.getInstance().Picture_url != null && PlayerProfile.getInstance().Picture_url.Equals("None")))
                {
                    //P_URL is none
                    profileImage.sprite = LoadAllAssets.getAvatarImage(PlayerProfile.getInstance().GameAvatar);
                }
                else
                {

                    // The own photo comes from the profile's cached image. If that is absent, a
                    // boy or girl placeholder shows with the spinner until the download callback
                    // replaces it.
                    Sprite profilePic = PlayerProfile.ProfileImage;
                    if (profilePic == null)
                    {
                        //download image
                        loadingObj.SetActive(true);
                        if (PlayerProfile.getInstance().AvtarId == AVTAR_ID.BOY)
                        {
                            profileImage.sprite = LoadAllAssets.DefaultProfileImageBoy;
                        }
                        else
                        {
                            profileImage.sprite = LoadAllAssets.DefaultProfileImageGirl;
                        }
                        HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE, callback, item.ProfilePicUrl);
                    }
                    else
                    {
                        profileImage.sprite = profilePic;
                    }
                }
            }
            else
            {
                loadingObj.SetActive(false);
                profileImage.sprite = LoadAllAssets.getAvatarImage(PlayerProfile.getInstance().GameAvatar);
            }

        }
        else
        {
            if (item.GameAvatar == Game_Avatar.SELFIE || item.GameAvatar == Game_Avatar.FACEBOOK)
            {
                // For other users with no photo url, a boy or girl placeholder is chosen from the
                // entry's avatar id.
                if (item.ProfilePicUrl == null || (item.ProfilePicUrl != null && item.ProfilePicUrl.Equals("None")))
                {
                    //P_URL is none
                    if (item.AvtarId == AVTAR_ID.BOY)
                    {
                        profileImage.sprite = LoadAllAssets.DefaultProfileImageBoy;
                    }
                    else
                    {
                        profileImage.sprite = LoadAllAssets.DefaultProfileImageGirl;
                    }
                }
                else
                {
                    // Photos downloaded for earlier rows are cached by user id, so a repeated user
                    // skips the request.
                    Sprite profilePic = PlayerProfile.getUserPhoto(item.UserId);
                    if (profilePic == null)
                    {
                        //download image
                        loadingObj.SetActive(true);
                        if (item.AvtarId == AVTAR_ID.BOY)
                        {
                            profileImage.sprite = LoadAllAssets.DefaultProfileImageBoy;
                        }
                        else
                        {
                            profileImage.sprite = LoadAllAssets.DefaultProfileImageGirl;
                        }
                        HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE, callback, item.ProfilePicUrl);
                    }
                    else
                    {
                        profileImage.sprite = profilePic;
                    }

                }
            }
            else
            {
                loadingObj.SetActive(false);

                // For other users, non-photo avatars pass both game avatar and avatar id, unlike
                // the own row.
                profileImage.sprite = LoadAllAssets.getAvatarImage(item.GameAvatar, item.AvtarId);
            }


        }

        // The own row is tinted with currentUserColor and its visit button is hidden. Every other
        // row is tinted with normalColor and shows the button.
        if (isCurrentUser)
        {
            VisitObject.SetActive(false);
            rankBackgroundImage.color = currentUserColor;
            backgroundImage.color = currentUserColor;
        }
        else
        {
            VisitObject.SetActive(true);
            rankBackgroundImage.color = normalColor;
            backgroundImage.color = normalColor;
        }
    }

    /// <summary>
    /// The target id is stored in PlayerProfile.visitFriendId before the request is queued, since
    /// the request itself is given no id. The social page is then hidden. When offline, only a
    /// toast shows.
    /// </summary>
    public void Visit()
    {
        if (Util.InternetAvailbale())
        {
            PlayerProfile.visitFriendId = item.UserId;
            HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.GET_VISIT_FIRENDS_PROFILE);
            UIManager.HidePage(UI_PAGES_ID.SocialUi);
        }
        else
        {
            ToastManager.Instance.addToast(TOST_TYPE.INTERNET_CHECK);
        }
    }
}

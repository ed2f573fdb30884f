/*
 * Drives the social page: enables the Facebook connect button only while logged out, shares a
 * preset title and message through the native share sheet, or starts Facebook login.
 */
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

public class SocialExtraHandler : MonoBehaviour
{
    public Text facebookConnect, Share;

    public Button facebookConnectBtn;

    public void setData()
    {
        // The connect button can be pressed only when Facebook reports no logged-in user.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            facebookConnectBtn.interactable = false;
        }
        else
        {
            facebookConnectBtn.interactable = true;
        }

        facebookConnect.text = SupermallConstants.Facebook_Connect;
        Share.text = SupermallConstants.Share;
        facebookConnect.font = Localise.getFont();
       Share.font = Localise.getFont();
    }

    public void ShareText()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        // Shares only the preset title and text; the file slot gets null values.
        new NativeShare()
            .AddFile(null, null)
            .SetTitle(SupermallConstants.SHARE_TITLE)
            .SetText(SupermallConstants.SHARE_MSG)
            .Share();
        // Logs the share to analytics and closes the social page right after opening the share
        // sheet.
        Singleton<CustomAnalytics>.Instance.AppShared();
        UIManager.HidePage(UI_PAGES_ID.SocialUi);
    }

    public void facebookLogin() {
        SoundManager.Play(SOUND.BTN_CLICK);
        // Starts the login and closes the page without waiting for the result.
        Singleton<FacebookManager>.Instance.CallFBLogin();
        UIManager.HidePage(UI_PAGES_ID.SocialUi);
    }
}

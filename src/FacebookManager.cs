using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Facebook sign-in and sign-out. A sign-in puts the Facebook id, token and picture into the
/// player's profile and sends them on: the picture is downloaded, then the profile is updated,
/// the token set and the Facebook friends fetched (HttpRequest chains these).
/// </summary>
public class FacebookManager : Singleton<FacebookManager>
{
    static readonly List<string> permissions = new List<string>() { "public_profile", "user_friends" };

    void Awake()
    {
        if (!FB.IsInitialized)
        {
            FB.Init();
        }
    }

    public void CallFBLogin()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(login);
        }
        else
        {
            login();
        }
    }

    void login()
    {
        FB.ActivateApp();
        FB.LogInWithReadPermissions(permissions, AuthCallback);
    }

    void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn && result.AccessToken != null)
        {
            PlayerProfile profile = PlayerProfile.getInstance();
            profile.resetAllIdsAtFacebook(result.AccessToken.UserId);
            profile.AccessToken = result.AccessToken.TokenString;
            profile.Mode = "Facebook";
            profile.Picture_url = "https://graph.facebook.com/" + result.AccessToken.UserId + "/picture?type=large";
            profile.saveData();
            Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_PROFILE_IMAGE);
        }
        else
        {
            Debug.Log("Facebook login failed: " + (result.Cancelled ? "cancelled" : result.Error));
        }
    }

    public void CallFBLogout()
    {
        FB.LogOut();
        PlayerProfile profile = PlayerProfile.getInstance();
        profile.AccessToken = "None";
        profile.Mode = "Guest";
        profile.saveData();
    }
}

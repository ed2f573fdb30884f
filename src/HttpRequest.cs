/*
 * A pooled Unity component that runs one game-server call or image download per use and feeds the
 * result into the game's static and singleton state. request uses the HTTP_STATE value to pick a
 * coroutine: downloadImage for image states and apiRequest for the rest, which sends a JSON POST
 * or a plain GET and passes the body text to responce. responce branches on the reply's Result
 * field and the stored state, and often adds follow-up requests through HttpRequestHandler, so
 * calls form chains. The static sessionID cookie is shared by every instance, and each coroutine
 * ends by returning the instance to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using System.Timers;
using Ionic.Zlib;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityFx.Async.Helpers;

/// <summary>
/// Http request.
/// </summary>
 public class HttpRequest : MonoBehaviour
 {
    /// <summary>
    /// The state.
    /// </summary>
    private HTTP_STATE state;
    /// <summary>
    /// The image callback.
    /// </summary>
	private HttpRequestCallback imageCallback;
    /// <summary>
    /// The global version.
    /// </summary>
    public static int GlobalVersion;

    /// <summary>
    /// Initializes a new instance of the <see cref="HttpRequest"/> class.
    /// </summary>
    public HttpRequest ()
	{
    }

    /// <summary>
    /// Gets or sets the image callback.
    /// </summary>
    /// <value>The image callback.</value>
    public HttpRequestCallback ImageCallback {
        // request replaces this value on every call, so a callback set through the setter lasts
        // only until the instance's next use. Besides image results, it also receives Failed
        // notices and purchase replies for API calls.
        get {
            return imageCallback;
        }
        set {
            imageCallback = value;
        }
    }

    /// <summary>
    /// Requests the specified url, _state and jc.
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="_state">State.</param>
    /// <param name="jc">Jc.</param>
	public void request(string url,HTTP_STATE _state,JSONObject jc = null,HttpRequestCallback callback = null)
	{
        // Assigned before the branch so both coroutines and responce see this request's listener.
        // Passing none clears any listener left from the instance's previous use in the pool.
        imageCallback = callback;
		// The stored state decides every later branch in downloadImage, apiRequest and responce.
		// Starting a second request on this instance before it returns to the pool would redirect
		// the first one's response handling.
		state = _state;
        // Only these three image states take the texture download path; every other state is
        // treated as a server API call.
        if (state == HTTP_STATE.DOWNLOAD_PROFILE_IMAGE || state == HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE || state == HTTP_STATE.DOWNLOAD_PROFILE_IMAGE_AGAIN)
        {
            StartCoroutine(downloadImage(url));
        }
        else
        {
            // API states need a non-null jc because ToString is called on it. apiRequest uses the
            // serialized text to decide between a POST with a body and a plain GET.
            StartCoroutine(apiRequest(jc.ToString(),url));
            // Clearing the local only drops this method's reference; the string already passed to
            // the coroutine is unaffected.
            jc = null;
        }
    }

    /// <summary>
    /// Downloads the image.
    /// </summary>
    /// <param name="url">URL.</param>
	private IEnumerator downloadImage(string url)
	{
		// GetTexture sets up a GET whose download handler decodes the body into a texture. The
		// using block disposes the request once the branches below have built their sprites.
		using (UnityWebRequest www = UnityWebRequest.GetTexture(url))
		{
            // The timeout is in seconds; a download still running after 15 seconds is aborted and
            // handled in the failure branch below.
            www.timeout = 15;
            // Yielding the send operation suspends the coroutine until the transfer ends, so the
            // code below runs on a later frame.
            yield return www.Send();
			if (www.isError)
			{
                Debug.Log("Intenet error  :  "+www.error);
                // On failure, the first profile-image download still adds an UPDATE_PROFILE
                // request, so the profile update goes ahead without a picture. The other image
                // states only notify the listener, if one was given.
                switch (state)
                {
                    
                    //Request facebook state
                    case HTTP_STATE.DOWNLOAD_PROFILE_IMAGE:
                        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_PROFILE);
                        break;
                    default:
                        if (imageCallback != null)
                        {
                            imageCallback.Failed();
                        }
                        break;
                }  
            }
			else
			{
                // On success, each state builds a sprite that covers the whole texture and has a
                // centred pivot, since Vector2.one/2 is (0.5, 0.5). For example, a 256 by 256
                // texture gives Rect(0, 0, 256, 256).
                switch (state)
                {
                    
                    // Friend images go only to the listener, which is called here without a null
                    // check, so callers must pass one for this state.
                    case HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE:
                        DownloadHandlerTexture texture = (DownloadHandlerTexture)www.downloadHandler;
                        imageCallback.ImageDownloaded(Sprite.Create(texture.texture, new Rect(0, 0, texture.texture.width, texture.texture.height), Vector2.one/2));
                        break;
                    // A repeat profile download refreshes the shared profile sprite and its raw
                    // bytes but adds no request and touches no UI.
                    case HTTP_STATE.DOWNLOAD_PROFILE_IMAGE_AGAIN:
                        texture = (DownloadHandlerTexture)www.downloadHandler;
                        PlayerProfile.ProfileImage = Sprite.Create(texture.texture, new Rect(0, 0, texture.texture.width, texture.texture.height), Vector2.one / 2);
                        // The raw bytes are read back from the sprite's own texture, so they
                        // always match the image just assigned.
                        PlayerProfile.getInstance().RawProfileImageData = PlayerProfile.ProfileImage.texture.GetRawTextureData();
                        break;
                    // The first profile download adds UPDATE_PROFILE before storing the image,
                    // then stores the sprite and its raw bytes the same way as the repeat case.
                    case HTTP_STATE.DOWNLOAD_PROFILE_IMAGE:
                        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_PROFILE);
                        texture = (DownloadHandlerTexture)www.downloadHandler;
                        PlayerProfile.ProfileImage = Sprite.Create(texture.texture, new Rect(0, 0, texture.texture.width, texture.texture.height), Vector2.one / 2);
                        PlayerProfile.getInstance().RawProfileImageData = PlayerProfile.ProfileImage.texture.GetRawTextureData();
                        // The social page is refreshed only when the map scene is loaded and that
                        // page is the current one; otherwise only PlayerProfile is updated.
                        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME)&&UIManager.CurrentPage==UI_PAGES_ID.SocialUi)
                        {
                            SocialManager.Instance.setProfileImage();
                        }


                        break;
                }

            }
        }
        // Reached after every outcome, success or failure, and hands the component back to the
        // handler's pool. Fields set for this request stay until the next request call overwrites
        // them.
        Singleton<HttpRequestHandler>.Instance.addHttpRequestbackToPool(this);
    }

    /// <summary>
    /// Session cookie shared by all instances. It is null until the first successful API reply with
    /// a PHPSESSID Set-Cookie header, and is then sent as the Cookie header on every later POST and
    /// GET.
    /// </summary>
    public static string sessionID = null;
    /// <summary>
    /// Apis the request.
    /// </summary>
    /// <returns>The request.</returns>
    /// <param name="json">Json.</param>
    /// <param name="url">URL.</param>
	private IEnumerator apiRequest(string jsonString,string url)
	{
        // Extra logging of the request body for the two most-liked leaderboard states only.
        if (state == HTTP_STATE.UPDATE_LEADER_BOARD_MOST_LIKED || state == HTTP_STATE.GET_LEADER_BOARD_MOST_LIKED)
        {
            Debug.Log(state + " "+jsonString);
        }
        // A non-empty body selects a JSON POST; a null or empty string falls through to the plain
        // GET branch further down.
        if (jsonString != null && !jsonString.Equals(string.Empty))
		{
			var www = new UnityWebRequest(url);
            // The body is encoded as UTF-8 and labelled application/json, so the server receives
            // it as JSON text.
            var customUploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(jsonString));

            customUploadHandler.contentType = "application/json";
            www.uploadHandler = customUploadHandler;
			www.downloadHandler = new DownloadHandlerBuffer();
			// The method is set explicitly because a UnityWebRequest built from a URL alone
			// defaults to GET.
			www.method = UnityWebRequest.kHttpVerbPOST;
            www.timeout = 15;
            // The cookie is attached only once a session ID has been captured, so the first calls
            // of a run go out without it.
            if (sessionID!=null)
            {
                www.SetRequestHeader("Cookie", sessionID);
            }
            // Send starts the transfer, and yielding the returned operation resumes this coroutine
            // once it has finished.
            AsyncOperation op1 = www.Send();
            yield return op1;
            Debug.Log(state + " Completed");
            // Transport errors are handled here per state, and responce is not called for them.
            if (www.isError)
			{
                Debug.Log("Intenet error  :  " + www.error);
                switch (state)
                {
                    // A failed gift send resets the selected gift index to -1, so no gift stays
                    // selected.
                    case HTTP_STATE.SEND_GIFT_API:
                        SocialManager.GiftSelectedIndex = -1;
                        break;
                    // Gift receive and consume failures are listed so that they do nothing, rather
                    // than reaching default, which would call the listener's Failed.
                    case HTTP_STATE.RECEIVE_GIFT_API:
                        
                        break;
                    case HTTP_STATE.CONSUME_GIFT_API:
                        
                        break;
                    case HTTP_STATE.UN_FRIEND:
                        ToastManager.Instance.addToast(TOST_TYPE.INTERNET_CHECK);
                        break;
                    // The storage page is given a small object with Result set to Error, the same
                    // shape it receives on success, but only while that page is open.
                    case HTTP_STATE.UPDATE_SALE_SLOTS:
                        if (UIManager.CurrentPage == UI_PAGES_ID.StorageUI)
                        {
                            var jc = new JSONObject();
                            jc.Add("Result","Error");
                            Singleton<StroageUI>.Instance.PurchaseResponce(jc);
                        }
                        break;
                    // Storage-data failures show a connection-error popup: through StoryHandler in
                    // the storyboard scene, and through UIManager in any other scene.
                    case HTTP_STATE.GET_STORAGE_DATA:
                        if (Util.getCurrentSceneName().Equals(SupermallConstants.StoryBoard_SCENE_NAME))
                        {
                            StoryHandler.Instance.EnableConnectionErrorPopUP(true, false);
                        }
                        else
                        {
                            UIManager.ShowPage(UI_PAGES_ID.ConnectionErrorPopup);

                        }
                        break;
                    // Welcome failures always use StoryHandler's popup with both flags true,
                    // whereas the storage case above passes false as the second flag.
                    case HTTP_STATE.WELCOME_API:
                        StoryHandler.Instance.EnableConnectionErrorPopUP(true, true);
                        break;
                    
                    // Each leaderboard failure passes a null list with that board's index: 0 for
                    // global, 1 for richest and 2 for most liked. These are the same indices the
                    // success branch uses, and the call is made only when the map scene is loaded
                    // and SocialManager exists.
                    case HTTP_STATE.GET_LEADER_BOARD_GLOBAL:
                        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                        {
                            SocialManager.Instance.UpdateList(null, 0);
                        }
                        break;
                    case HTTP_STATE.GET_LEADER_BOARD_RICHEST:
                        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                        {
                            SocialManager.Instance.UpdateList(null, 1);
                        }
                        break;
                    case HTTP_STATE.GET_LEADER_BOARD_MOST_LIKED:
                        if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                        {
                            SocialManager.Instance.UpdateList(null, 2);
                        }
                        break;
                    // Even when the friends fetch fails, GET_CUSTOM_FRIENDS is still requested, so
                    // the in-game friend list loads either way.
                    case HTTP_STATE.FRIENDS_FETCH:
                        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_CUSTOM_FRIENDS);
                        break;
                    // Every other state calls the listener's Failed, if a listener was passed to
                    // request.
                    default:
                        if (imageCallback != null)
                        {
                            imageCallback.Failed();
                        }
                        break;
                }  
            }
			else
			{
                
                // The session is captured only while sessionID is null. For example, the header
                // 'x=1; PHPSESSID=abc; path=/' gives the substring 'PHPSESSID=abc; path=/', and
                // splitting on ';' keeps 'PHPSESSID=abc', which is the exact Cookie value sent
                // later.
                try
                {
                    if (sessionID == null)
                    {
                        string setCookie = www.GetResponseHeader("Set-Cookie");
                        sessionID = setCookie.Substring(setCookie.LastIndexOf("PHPSESSID")).Split(new char[] { ';' })[0];
                    }
                }catch(Exception e)
                {
                    // A missing header, or one without PHPSESSID, throws on the null string or on
                    // the -1 start index. The exception is only logged, sessionID stays null, and
                    // the next successful reply tries again.
                    Debug.Log("sessionId : Exception ");
                }
                // The body goes to responce whether or not the cookie was captured.
                responce(www.downloadHandler.text);

            }
            // This branch has no using block, so the request is disposed here explicitly, after
            // responce has read its text.
            www.Dispose();
        }
        else
        {
            // The GET branch wraps the request in WebRequestResult and reacts to its Completed
            // event instead of yielding the send operation directly.
            using (UnityWebRequest www = UnityWebRequest.Get(url))
            {
                www.timeout = 15;
                WebRequestResult<UnityWebRequest> command = new WebRequestResult<UnityWebRequest>(www);
                if (sessionID != null)
                {
                    www.SetRequestHeader("Cookie", sessionID);
                }
                // Start begins the transfer, so the timeout and the cookie header must be set
                // before this call.
                command.Start();
                // This flag is shared with the Completed handler. The loop below polls it each
                // frame, so the coroutine, and the using block that owns www, stay alive until the
                // handler has run.
                bool requestDone = false;

                command.Completed += (sender, e) =>
                {
                    requestDone = true;
                    // On a GET failure only SEND_GIFT_API gets special handling. Other states do
                    // nothing, and the listener's Failed is not called on this path.
                    if (command.WebRequest.isError)
                    {
                        Debug.Log("Intenet error  :  " + www.error);
                        switch (state)
                        {
                            case HTTP_STATE.SEND_GIFT_API:
                                SocialManager.GiftSelectedIndex = -1;
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // Same PHPSESSID capture as in the POST branch, done only while sessionID
                        // is still null.
                        try
                        {
                            if (sessionID == null)
                            {
                                string setCookie = www.GetResponseHeader("Set-Cookie");
                                sessionID = setCookie.Substring(setCookie.LastIndexOf("PHPSESSID")).Split(new char[] { ';' })[0];
                            }
                        }
                        catch (Exception err)
                        {
                            Debug.Log("sessionId : Exception ");
                        }
                        responce(command.WebRequest.downloadHandler.text);

                    }
                };
                // Yields one frame at a time until the handler sets the flag. Only then does the
                // using block dispose www, so the handler can still read its headers and body.
                while (!requestDone)
                {
                    yield return null;
                }
            }
        }
        // Both branches end here, returning this instance to the pool after responce, and any
        // requests it added, has run.
        Singleton<HttpRequestHandler>.Instance.addHttpRequestbackToPool(this);
    }

    /// <summary>
    /// Does a linear scan, comparing UserId with Equals, so each item already in the list must have
    /// a non-null UserId. For example, with ids [a, b] in the list, item b returns true and item c
    /// returns false after checking both. Merging n rows therefore takes about n squared
    /// comparisons.
    /// </summary>
    public static bool IsUserAlreadyAdded(List<LeaderBoardItem> list, LeaderBoardItem item)
    {
        // Early exit for an empty list; the loop below would return the same false.
        if (list.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].UserId.Equals(item.UserId))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Responce the specified json.
    /// </summary>
    /// <param name="json">Json.</param>
    public void responce(string json)
    {
        // If Parse returns null, an empty object is used in its place, so Result reads as missing
        // and the error switch runs.
        var root = JSON.Parse(json) ?? new JSONObject();
        string result = (string)root["Result"];
        // Only the exact string OK counts as success. Anything else, including a missing Result,
        // goes to the error switch at the end.
        if(result!=null&&result.Equals("OK"))
        {
            switch (state)
            {
                //response Notificatio for gift sent to friend
                case HTTP_STATE.SEND_NOTIFICATION_FOR_FRIEND_GIFT:
                    break;
                // After a gift is accepted, a notification payload is built whose additionalData
                // holds the sender's id, the selected friend's id and NotificationType 2. The
                // shared title is then set, SocialManager is told, and the notification request is
                // added with the payload as its fourth argument.
                case HTTP_STATE.SEND_GIFT_API:
                    var notificationJson = new JSONObject();
                    var additionalNotification = new JSONObject();
                    additionalNotification.Add(MiveRiaConstants.ATTRIBUTE_USER_ID, PlayerProfile.getInstance().UserID);
                    additionalNotification.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, PlayerProfile.SelectedFriend.UserID);
                    additionalNotification.Add("NotificationType", 2);
                    notificationJson.Add(MiveRiaConstants.ATTRIBUTE_additionalData, additionalNotification);
                    HttpRequestHandler.title = Util.AppendString(new string[] { PlayerProfile.getInstance().UserName, SupermallConstants.NotificationGift_tittle });
                    SocialManager.Instance.GiftSucessFullySend();
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SEND_NOTIFICATION_FOR_FRIEND_GIFT, null, null, notificationJson);
                    break;
                // The server's gifts array is stored on PlayerProfile.
                case HTTP_STATE.RECEIVE_GIFT_API:
                    JSONArray giftList = root[MiveRiaConstants.ATTRIBUTE_gifts].AsArray;
                    PlayerProfile.addGiftSendFriends(giftList);
                    break;
                case HTTP_STATE.CONSUME_GIFT_API:
                    Debug.Log(json+" : "+state);
                    break;
                // A successful un-friend clears whichever link exists with the selected friend,
                // checked in order: an approved friend is removed, a pending request is declined,
                // and otherwise the sent-request flag is cleared.
                case HTTP_STATE.UN_FRIEND:
                    if (PlayerProfile.isAlreadyAFriend(PlayerProfile.SelectedFriend))
                    {
                        PlayerProfile.removeFriend(PlayerProfile.SelectedFriend.UserID);
                    }
                    else if (PlayerProfile.isAlreadyAFriendUnapproved(PlayerProfile.SelectedFriend))
                    {
                        PlayerProfile.declineRequest(PlayerProfile.SelectedFriend.UserID);
                    }
                    else if (PlayerProfile.SelectedFriend.IsFriendRequestSent==true)
                {
                    PlayerProfile.SelectedFriend.IsFriendRequestSent = false;
                }
                    // The like button on the friends scene is refreshed, but only while that scene
                    // is loaded.
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
                    {
                        Singleton<FriendsUIhandler>.Instance.updateLikeButtonUi();
                    }
                    
                    break;
                // Same Result shape as the error branches, here set to OK, so the storage page
                // always reads one format.
                case HTTP_STATE.UPDATE_SALE_SLOTS:
                    if (UIManager.CurrentPage == UI_PAGES_ID.StorageUI)
                    {
                        var jc = new JSONObject();
                        jc.Add("Result", "OK");
                        Singleton<StroageUI>.Instance.PurchaseResponce(jc);
                    }
                    break;
                // The listener gets the whole reply here and, further down, on error too, so it
                // must be non-null and must read Result itself.
                case HTTP_STATE.PURCHASE_SALE:
                    imageCallback.PurchaseResponce(root);
                    break;
                // Start-up config handler. It reads the server time, GlobalVersion and
                // Data.Config.Data, then applies settings in a fixed order with three early exits:
                // server maintenance, a newer server version and a blocked account. Settings
                // applied before an exit stay applied; everything after it, including the
                // follow-up requests, is skipped.
                case HTTP_STATE.WELCOME_API:
                    long time = root["time"].AsLong;
                    GlobalVersion = root["GlobalVersion"].AsInt;
                    JSONNode data = root["Data"];
                    JSONNode config = data["Config"]["Data"];
                    string time_between_rvideo = string.Empty;
                    string gems_time_between_rvideo = string.Empty;
                    // These are initial values. Only keys read behind a presence check further
                    // down keep these values when the config omits them.
                    string maximumAds = "2";
                    string maximumAdsCoins = "2";
                    string coins_purchase_reward = string.Empty;
                    string ads_gems_reward = "1";
                    string ads_coins_reward = "100";
                    string sale_discount_lvl3 = "20";
                    string sale_discount_lvl7 = "30";
                    string sale_discount_lvl17 = "35";
                    string version = Application.version;
                    version = (string)config["Version"];
                    double serverVersion;
                    double thisVersion;
                    // TryParse with the invariant culture reads '1.5' the same way on every device
                    // locale, and a version that cannot be parsed leaves 0.
                    Double.TryParse(version, NumberStyles.Float, CultureInfo.InvariantCulture, out serverVersion);
                    // The app version's parse result is kept, so a local version that cannot be
                    // read never triggers a forced update.
                    bool thisVersionRead = Double.TryParse(Application.version, NumberStyles.Float, CultureInfo.InvariantCulture, out thisVersion);
                    bool serverMaintainance = false;
                    // Each optional key is applied only when present, so a config without it
                    // leaves the current setting alone.
                    if(config["subXp"]!=null)
                    {
                        XP.Instance.updateXpDetails((string)config["subXp"]);
                    }
                    
                    if (config["serverMaintainanceTime"]!=null)
                    {
                        ConnectionErrorPopup.resetMaintainanceTime((string)config["serverMaintainanceTime"]);
                    }
                    
                    if (config["serverMaintainance"] != null)
                    {
                        serverMaintainance =(bool)config["serverMaintainance"].AsBool;
                    }
                    // Maintenance ends handling here, before the game settings, version check and
                    // profile are touched, and shows the connection-error popup.
                    if (serverMaintainance)
                    {
                        StoryHandler.Instance.EnableConnectionErrorPopUP(true, false);
                        return;
                    }
                    if (config["InGameSettings"] != null)
                    {
                        CustomerGenerationLogic.setServerSettings(config["InGameSettings"]);
                    }
                    if (config["InGameSettingsGlass"] != null)
                    {
                        CustomerGenerationLogic.setServerSettingsGlass(config["InGameSettingsGlass"]);
                    }
                    if (config["CashierUnlockLevel"]!=null)
                    {
                        CashierHandler.resetCashierUnlockLevel((string)config["CashierUnlockLevel"]);
                    }
                    
                    // Versions are compared as numbers. For example, server '1.5' against app
                    // '1.4' gives 1.5 > 1.4, which shows the force-update popup and ends handling.
                    if (thisVersionRead && serverVersion > thisVersion)
                    {
                        StoryHandler.Instance.EnableForceUpdatePopUP(true);
                        return;
                    }
                    // These five keys are read without a presence check, so the config value
                    // replaces each one's initial value. maxAdsPerDayCoins alone keeps its initial
                    // 2 when missing.
                    ads_gems_reward = (string)config["adsGemsReward"];
                    ads_coins_reward = (string)config["adsCoinsReward"];
                    time_between_rvideo=(string)config["time_between_rvideo"];
                    gems_time_between_rvideo = (string)config["gems_purchase_reward"];
                    maximumAds = (string)config["maxAdsPerDay"];
                    if (config["maxAdsPerDayCoins"] != null)
                    {
                        maximumAdsCoins= (string)config["maxAdsPerDayCoins"];
                    }
                    coins_purchase_reward = (string)config["coins_purchase_reward"];
                    // Profile data comes from Data.Profile.Data: the user id, wallet, picture URL
                    // and the optional linked ids.
                    JSONNode profiledata = data["Profile"];
                    JSONNode walletJC = profiledata["Data"];
                    PlayerProfile.getInstance().UserID = (string)walletJC[MiveRiaConstants.ATTRIBUTE_USER_ID];
                    // -1 marks an absent server save time, and the comparison below treats it
                    // specially.
                    long lastTime = -1;
                    if(walletJC[MiveRiaConstants.ATTRIBUTE_lastsavedTime]!=null)
                    {
                        lastTime = (long)walletJC[MiveRiaConstants.ATTRIBUTE_lastsavedTime];
                    }
                    PlayerProfile.getInstance().setJson(walletJC["Wallet"],true);
                    PlayerProfile.getInstance().Picture_url = (string)walletJC["picUrl"];
                    if(walletJC[MiveRiaConstants.FB_ID_ATTRIBUTE_STRING]!=null)
                    {
                        PlayerProfile.getInstance().Fbid=(string)walletJC[MiveRiaConstants.FB_ID_ATTRIBUTE_STRING];
                    }
                    if (walletJC[MiveRiaConstants.GOOGLE_ID_ATTRIBUTE_STRING]!=null)
                    {
                        PlayerProfile.getInstance().Googleid = (string)walletJC[MiveRiaConstants.GOOGLE_ID_ATTRIBUTE_STRING];
                    }
                    bool isBlocked = false;
                    // The block flag and its message are read first, so the popup text is set
                    // before the popup is shown. A blocked account stops here, before the default
                    // friend, storage or likes are requested.
                    if (walletJC[MiveRiaConstants.Blocked_Attribute]!=null)
                    {
                        isBlocked = walletJC[MiveRiaConstants.Blocked_Attribute].AsBool;
                    }
                    if (walletJC[MiveRiaConstants.Blocked_Messege_Attribute]!=null)
                    {
                        BlockedUiPopup.blockedMessege= (string)walletJC[MiveRiaConstants.Blocked_Messege_Attribute];
                    }
                    if (isBlocked)
                    {
                        StoryHandler.Instance.EnableBlockedPopUP(true);
                        return;
                    }
                    // The default friend id is stored before its profile request is added.
                    PlayerProfile.defaultFriendId = (string)config["Friend"];
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_DEFAULT_FIRENDS_PROFILE);
                    // The server time in milliseconds becomes a clock offset kept on Util.
                    var ServerTimeInMilliSeconds = time;
                    Util.ServerTimeDiffernceInSeconds = Util.getDiffernceFromServerTime(ServerTimeInMilliSeconds);
                    // Chooses where game data comes from. If the server save time is missing or
                    // older than the local LastSavedTime, the map scene loads from local data;
                    // otherwise GET_STORAGE_DATA downloads the server copy first. For example,
                    // server 1000 with local 2000 loads locally, while server 3000 with local 2000
                    // fetches.
                    if (lastTime == -1 || lastTime < PlayerProfile.getInstance().LastSavedTime)
                    {
                        Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.MAP_SCENE_NAME);
                        AdsManager.Instance.reset();
                    }
                    else
                    {
                        StoryHandler.Instance.setConnectingText();
                        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_STORAGE_DATA);
                    }
                    // The notification-id update and the price and ads settings below run
                    // whichever data source was chosen.
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_NOTIFICATION_ID);
                    ShopScreen.resetGemsPacks(gems_time_between_rvideo, coins_purchase_reward);
                    AdsManager.Instance.resetAdsConstraints(maximumAds, time_between_rvideo, ads_gems_reward, ads_coins_reward,maximumAdsCoins);
                    // Decorative prices and all factory prices are read without presence checks.
                    Decoratives.Instance.setDecorativePrices(config["DecorativePrice"].AsArray);
                    InGameDecoratives.Instance.setDecorativePrices(config["InGameDecorativePrice"].AsArray);
                    Factory.Instance.setFarmPrices((string)config["FarmPrice"]);
                    Factory.Instance.setAppleTreePrice((string)config["AppleTreePrice"]);
                    Factory.Instance.setBakeryPrice((string)config["BakeryPrice"]);
                    Factory.Instance.setDAIRYPrice((string)config["DairyPrice"]);
                    Factory.Instance.setCowShedPrice((string)config["CowShedPrice"]);
                    Factory.Instance.setHenCoopPrice((string)config["HencoopPrice"]);
                    Factory.Instance.setIceCreamPrice((string)config["IcecreamPrice"]);
                    Factory.Instance.setPastryPrice((string)config["PastryPrice"]);
                    Factory.Instance.setSnacksPrice((string)config["SnackPrice"]);
                    Factory.Instance.setTailorPrice((string)config["TailorPrice"]);
                    Factory.Instance.setTextilePrice((string)config["TextilePrice"]);
                    // Seller pack quantities default to 13 each when their keys are absent.
                    string firstdQty = "13";
                    string secondQty = "13";
                    if(config["FIRST_SELLER_PACK_QTY"]!=null)
                    {
                        firstdQty =(string)config["FIRST_SELLER_PACK_QTY"];
                    }
                    if (config["SECOND_SELLER_PACK_QTY"]!=null)
                    {
                        secondQty= (string)config["SECOND_SELLER_PACK_QTY"];
                    }
                    SellerProduct.resetSellerQty(firstdQty, secondQty);
                    if (config["enableSkipSam"]!=null)
                    {
                        bool allowSkip = config["enableSkipSam"].AsBool;
                        SellerShipmentPackagesUI.EnableSkip = allowSkip;
                    }
                    if (config["enableInterestialAd"]!=null)
                    {
                        bool enableInterest= config["enableInterestialAd"].AsBool;
                        // 3 days is used when the day-count key is missing. If the key is present
                        // but not a whole number, TryParse sets the value to 0.
                        int considerNOfDays = 3;
                        if (config["daysToConsideForInterestials"]!=null)
                        {
                            int.TryParse((string)config["daysToConsideForInterestials"],out considerNOfDays);
                        }
                        AdsManager.Instance.initInterestialAds(enableInterest,considerNOfDays);
                    }
                    if (config["CatPrice"] != null)
                    {
                        Factory.Instance.setCatHousePrices((string)config["CatPrice"]);
                    }
                    if (config["DogPrice"]!=null)
                    {
                        Factory.Instance.setDogHousePrices((string)config["DogPrice"]);
                    }
                    if (config["saleDiscountLvl3"] != null)
                    {
                        sale_discount_lvl3 =(string)config["saleDiscountLvl3"];
                    }
                    if (config["saleDiscountLvl7"] != null)
                    {
                        sale_discount_lvl7 = (string)config["saleDiscountLvl7"];
                    }

                    if (config["saleDiscountLvl17"] != null)
                    {
                        sale_discount_lvl17 = (string)config["saleDiscountLvl17"];
                    }
                    // The reward factor defaults to 50 and is used only when a bonus value is
                    // present; without ingameResultBuonus, neither value is applied.
                    string rewardFactor = "50";
                    if(config["ingameResultReward"]!=null)
                    {
                        rewardFactor = (string)config["ingameResultReward"];
                    }
                    if(config["ingameResultBuonus"]!=null)
                    {
                        ObjectiveHandler.resetBonusReward((string)config["ingameResultBuonus"],rewardFactor);
                    }
                    if(config["isTrashEnabled"]!=null)
                    {
                        BarnUI.isTrashEnabled =config["isTrashEnabled"].AsBool;
                    }
                    SellerManagement.resetDiscounts(sale_discount_lvl3, sale_discount_lvl7, sale_discount_lvl17);
                    string holdTimeSpin = "1";
                    if(config["spinHoldTimeInHours"] != null)
                    {
                        holdTimeSpin = (string)config["spinHoldTimeInHours"];
                    }
                    // Daily reward tracking in PlayerPrefs: app_StartTime holds the last counted
                    // start in milliseconds as a string, defaulting to -1, and physcialDay holds
                    // the streak day.
                    long previousTime = long.Parse(PlayerPrefs.GetString("app_StartTime", "-1"));
                    int physicalDay = PlayerPrefs.GetInt("physcialDay", -1);
                    long currentMillies = Util.getCurrentMillis(true);
                    // First run gives day 0. If 24 hours or more have passed since the stored
                    // start, the day advances, but past 10 it becomes -1; under 24 hours also
                    // gives -1. For example, day 4 stored and 30 hours later gives day 5, while
                    // day 10 stored and 26 hours later gives 11 and then -1.
                    if (previousTime!=-1)
                    {
                        
                        var diff = TimeSpan.FromMilliseconds((double)(currentMillies - previousTime));
                        if(diff.Days>=1)
                        {
                            physicalDay++;
                            if(physicalDay>10)
                            {
                                physicalDay = -1;
                            }
                            
                        }
                        else
                        {
                            physicalDay = -1;
                        }
                    }
                    else
                    {
                        physicalDay = 0;
                    }
                    DayRewardsUiHandler.setDay(physicalDay);
                    Debug.Log("physicalDay for rewards "+ physicalDay);
                    previousTime = currentMillies;
                    // Only a counted day is saved; a -1 result keeps the earlier start and day.
                    // For example, with day 3 stored at time T, a launch at T+5h gives -1 without
                    // saving, and a later launch at T+25h gives day 4.
                    if(physicalDay!=-1)
                    {
                        PlayerPrefs.SetString("app_StartTime", previousTime.ToString());
                        PlayerPrefs.SetInt("physcialDay", physicalDay);
                    }
                   
                    // Save writes PlayerPrefs to disk now rather than waiting for the app to quit.
                    PlayerPrefs.Save();
                    if(config["dayRewards"]!=null)
                    {
                        // Day rewards receive the computed day, including -1.
                        DayRewardsUiHandler.setRewardsJson((config["dayRewards"].AsArray),physicalDay);
                    }
                    if(config["enableFenvotroAnalytics"]!=null)
                    {
                        CustomAnalytics.enableFenvotroAnalytics =config["enableFenvotroAnalytics"].AsBool;
                    }
                    if(config["default_slots"]!=null)
                    {
                        
                        PlayerProfile.resetSlotContrains((string)config["default_slots"]);

                    }
                    // Blade and block costs default to 5; a present key is converted from its JSON
                    // node to a string.
                    string bladeCost = "5";
                    string blocksCost = "5";
                    if(config["bladeCost"]!=null)
                    {
                        bladeCost =config["bladeCost"];
                    }
                    if (config["blocksCost"] != null)
                    {
                        blocksCost = config["blocksCost"];
                    }
                    Inventory.resetBladeBlocksCost(bladeCost,blocksCost);
                    //Anaytics
                    
                    Singleton<CustomAnalytics>.Instance.startAnalytics();
                    // Spin hold time defaults to 1 hour and half-time mode to true when their keys
                    // are missing.
                    bool isResetTimeInHalf = true;
                    if(config["spinHoldTimeconsiderHalf"]!=null)
                    {
                        isResetTimeInHalf =config["spinHoldTimeconsiderHalf"].AsBool;
                    }
                    SpinWheelHandler.resetHoldTime(holdTimeSpin, isResetTimeInHalf);
                    // The locally stored likes count, default 1, is used until GET_LIKES replies.
                    // That request is the last one this handler adds.
                    PlayerProfile.LikesCount= PlayerPrefs.GetInt(MiveRiaConstants.ATTRIBUTE_likes, 1);
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_LIKES);
                    break;
                // Likes go to the selected friend while the friends scene is open, and to the
                // player otherwise. The gift count and hold time are then reloaded from
                // PlayerPrefs and gifts are requested.
                case HTTP_STATE.GET_LIKES:
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
                    {
                        if(PlayerProfile.SelectedFriend!=null)
                        {
                            PlayerProfile.SelectedFriend.LikesCount = root["Stats"]["count"].AsInt;
                        }
                       
                    }
                    else
                    {
                        PlayerProfile.LikesCount = root["Stats"]["count"].AsInt;
                    }
                    PlayerProfile.GiftItemSendCount = PlayerPrefs.GetInt(MiveRiaConstants.ATTRIBUTE_GiftSentCount, 0);
                    if (PlayerPrefs.HasKey(MiveRiaConstants.ATTRIBUTE_GiftHoldTime))
                    {
                        // The hold time is stored as a string and parsed with long.Parse, and only
                        // when the key exists.
                        PlayerProfile.GiftHoldTime = long.Parse(PlayerPrefs.GetString(MiveRiaConstants.ATTRIBUTE_GiftHoldTime));
                    }
                    PlayerProfile.loadGiftUserList();
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.RECEIVE_GIFT_API);
                    break;
                case HTTP_STATE.LIKE_USER_STATUS:
                    // Any Data node in the reply counts as liked; a missing one means not liked.
                    if(root["Data"]==null)
                    {
                        PlayerProfile.SelectedFriend.IsLiked = false;
                    }
                    else
                    {
                        PlayerProfile.SelectedFriend.IsLiked = true;
                    }
                    break;
                
                // Builds one board from the top, higher, mine and lower arrays. Top rows go in as
                // they come; higher and lower rows are skipped when their UserId is already
                // listed; mine is added only if the player was not seen in top or higher. For
                // example, top [A, B], higher [B, C] with the player as C, and lower [D] gives A,
                // B, C, D, with mine left out.
                case HTTP_STATE.GET_LEADER_BOARD_GLOBAL:
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                    {
                        var list = new List<LeaderBoardItem>();
                        bool isUserInTop = false;
                        var jctop = root["top"].AsArray;
                        for (int i = 0; i < jctop.Count; i++)
                        {
                            var item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.global, jctop[i]);
                            if (item.UserId.Equals(PlayerProfile.getInstance().UserID))
                            {
                                isUserInTop = true;
                            }
                        
                            list.Add(item);
                        }
                        var jchigher = root["higher"].AsArray;
                        for (int i = 0; i < jchigher.Count; i++)
                        {
                            var item = new LeaderBoardItem();
                            
                            item.setJson(LeaderboardItemType.global, jchigher[i]);
                            if (item.UserId.Equals(PlayerProfile.getInstance().UserID))
                            {
                                isUserInTop = true;
                            }
                            if(!IsUserAlreadyAdded(list,item))
                            {
                                list.Add(item);
                            }
                            
                        }
                        // Mine is placed after the higher rows and before the lower ones, so the
                        // player's row sits between the two neighbour groups.
                        if (!isUserInTop)
                        {
                            var item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.global, root["mine"]);
                            list.Add(item);
                        }
                        
                        var jclower = root["lower"].AsArray;
                        for (int i = 0; i < jclower.Count; i++)
                        {
                            var item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.global, jclower[i]);
                            if (!IsUserAlreadyAdded(list, item))
                            {
                                list.Add(item);
                            }
                        }
                        // This is board index 0; the richest board uses 1 and most liked uses 2.
                        SocialManager.Instance.UpdateList(list, 0);
                    }
                    break;
                // Same merge as the global board, using the Richest item type.
                case HTTP_STATE.GET_LEADER_BOARD_RICHEST:
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                    {
                        var list = new List<LeaderBoardItem>();
                        var jctop = root["top"].AsArray;
                        bool isUserInTop = false;
                        for (int i = 0; i < jctop.Count; i++)
                        {
                            var item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.Richest, jctop[i]);
                            if (item.UserId.Equals(PlayerProfile.getInstance().UserID))
                            {
                                isUserInTop = true;
                            }
                            list.Add(item);
                        }
                        var jchigher = root["higher"].AsArray;
                        for (int i = 0; i < jchigher.Count; i++)
                        {
                            var item = new LeaderBoardItem();

                            item.setJson(LeaderboardItemType.Richest, jchigher[i]);
                            if (item.UserId.Equals(PlayerProfile.getInstance().UserID))
                            {
                                isUserInTop = true;
                            }
                            if (!IsUserAlreadyAdded(list, item))
                            {
                                list.Add(item);
                            }

                        }
                        if (!isUserInTop)
                        {
                            var item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.Richest, root["mine"]);
                            list.Add(item);
                        }
                        
                        var jclower = root["lower"].AsArray;
                        for (int i = 0; i < jclower.Count; i++)
                        {
                            var item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.Richest, jclower[i]);
                            if (!IsUserAlreadyAdded(list, item))
                            {
                                list.Add(item);
                            }
                        }
                        SocialManager.Instance.UpdateList(list, 1);
                    }
                    break;
                // Same merge as the global board, using the MostLiked item type.
                case HTTP_STATE.GET_LEADER_BOARD_MOST_LIKED:
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                    {
                        var list = new List<LeaderBoardItem>();
                        var jctop = root["top"].AsArray;
                        bool isUserInTop = false;
                        for (int i = 0; i < jctop.Count; i++)
                        {
                            var item = new LeaderBoardItem();
                            
                            item.setJson(LeaderboardItemType.MostLiked, jctop[i]);
                            if (item.UserId.Equals(PlayerProfile.getInstance().UserID))
                            {
                                isUserInTop = true;
                            }
                            list.Add(item);
                        }
                        var jchigher = root["higher"].AsArray;
                        for (int i = 0; i < jchigher.Count; i++)
                        {
                            var item = new LeaderBoardItem();

                            item.setJson(LeaderboardItemType.MostLiked, jchigher[i]);
                            if (item.UserId.Equals(PlayerProfile.getInstance().UserID))
                            {
                                isUserInTop = true;
                            }
                            if (!IsUserAlreadyAdded(list, item))
                            {
                                list.Add(item);
                            }
                        }
                        if (!isUserInTop)
                        {
                            var item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.MostLiked, root["mine"]);
                            list.Add(item);
                        }
                        
                        var jclower = root["lower"].AsArray;
                        for (int i = 0; i < jclower.Count; i++)
                        {
                            var item = new LeaderBoardItem();
                            item.setJson(LeaderboardItemType.MostLiked, jclower[i]);
                            if (!IsUserAlreadyAdded(list, item))
                            {
                                list.Add(item);
                            }
                        }
                        SocialManager.Instance.UpdateList(list, 2);
                    }
                    break;
                case HTTP_STATE.UPDATE_XP_IN_PROFILE:
                    break;
                // With an FB login, a profile update leads to SET_ACCESS_TOKEN, then
                // FRIENDS_FETCH, then GET_CUSTOM_FRIENDS.
                case HTTP_STATE.UPDATE_PROFILE:
                    if(Facebook.Unity.FB.IsLoggedIn)
                    {
                        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SET_ACCESS_TOKEN);
                    }
                    break;
                // The request-sent flag is set first. Then a notification payload with
                // NotificationType 4 is added for the selected friend, carrying the player's id,
                // XP level, wallet JSON, picture URL, name and avatar ids.
                case HTTP_STATE.ADD_CUSTOM_FRIEND:
                    PlayerProfile.SelectedFriend.IsFriendRequestSent = true;
                    var addFriendNotification = new JSONObject();
                    var addFriendNotificationAdditional = new JSONObject();
                    addFriendNotificationAdditional.Add(MiveRiaConstants.ATTRIBUTE_USER_ID, PlayerProfile.getInstance().UserID);
                    addFriendNotificationAdditional.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, PlayerProfile.SelectedFriend.UserID);
                    addFriendNotificationAdditional.Add(MiveRiaConstants.ATTRIBUTE_XP_LVL, XP.CurrentXP);
                    addFriendNotificationAdditional.Add("NotificationType", 4);
                    addFriendNotificationAdditional.Add("Wallet", PlayerProfile.getInstance().getJson());
                    addFriendNotificationAdditional.Add("picUrl", PlayerProfile.getInstance().Picture_url);
                    addFriendNotificationAdditional.Add(MiveRiaConstants.ATTRIBUTE_USER_NAME, Util.getUserName(XP.Name, PlayerProfile.getInstance().UserID));
                    addFriendNotificationAdditional.Add("AvtarId", (int)PlayerProfile.getInstance().AvtarId);
                    addFriendNotificationAdditional.Add(MiveRiaConstants.ATTRIBUTE_GAME_AVTAR,(int)PlayerProfile.getInstance().GameAvatar);
                    addFriendNotification.Add(MiveRiaConstants.ATTRIBUTE_additionalData, addFriendNotificationAdditional);
                    HttpRequestHandler.title = Util.AppendString(new string[] { PlayerProfile.getInstance().UserName, " Sent friend request." });
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SEND_NOTIFICATION_FOR_FRIEND_REQUEST, null, null, addFriendNotification);
                    break;
                // The friend is approved locally first, then a notification with NotificationType
                // 5 is added. Unlike the add case, the name here is XP.Name as it stands.
                case HTTP_STATE.APPROVE_FRIEND:
                    PlayerProfile.approveFriend(PlayerProfile.apporveFriendId);
                    var approveFriendNotification = new JSONObject();
                    var approveFriendNotificationAdditional = new JSONObject();
                    approveFriendNotificationAdditional.Add(MiveRiaConstants.ATTRIBUTE_USER_ID, PlayerProfile.getInstance().UserID);
                    approveFriendNotificationAdditional.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, PlayerProfile.apporveFriendId);
                    approveFriendNotificationAdditional.Add(MiveRiaConstants.ATTRIBUTE_XP_LVL, XP.CurrentXP);
                    approveFriendNotificationAdditional.Add("NotificationType", 5);
                    approveFriendNotificationAdditional.Add("Wallet", PlayerProfile.getInstance().getJson());
                    approveFriendNotificationAdditional.Add("picUrl", PlayerProfile.getInstance().Picture_url);
                    approveFriendNotificationAdditional.Add(MiveRiaConstants.ATTRIBUTE_USER_NAME, XP.Name);
                    approveFriendNotificationAdditional.Add("AvtarId", (int)PlayerProfile.getInstance().AvtarId);
                    approveFriendNotificationAdditional.Add(MiveRiaConstants.ATTRIBUTE_GAME_AVTAR, (int)PlayerProfile.getInstance().GameAvatar);
                    approveFriendNotification.Add(MiveRiaConstants.ATTRIBUTE_additionalData, approveFriendNotificationAdditional);
                    HttpRequestHandler.title = Util.AppendString(new string[] { PlayerProfile.getInstance().UserName, " approved friend request." });
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.SEND_NOTIFICATION_FOR_FRIEND_REQUEST_APPROVE, null, null, approveFriendNotification);
                    break;
                // The approved and pending arrays are handed to PlayerProfile separately.
                case HTTP_STATE.GET_CUSTOM_FRIENDS:
                    JSONArray approvedList = root[MiveRiaConstants.ATTRIBUTE_apporoved].AsArray;
                    PlayerProfile.addCustomFriends(approvedList);
                    JSONArray unApprovedList = root[MiveRiaConstants.ATTRIBUTE_unapporoved].AsArray;
                    PlayerProfile.addunApprovedFriends(unApprovedList);
                    break;
                // The friend counts as already requested when the player's own id appears in that
                // friend's pending list.
                case HTTP_STATE.GET_CUSTOM_FRIENDS_FOR_USER:
                    JSONArray unApprovedListForUser = root[MiveRiaConstants.ATTRIBUTE_unapporoved].AsArray;
                    PlayerProfile.SelectedFriend.IsFriendRequestSent = PlayerProfile.isAlreadyFriendRequestSent(unApprovedListForUser, PlayerProfile.getInstance().UserID);
                    break;
                // SET_ACCESS_TOKEN leads to FRIENDS_FETCH on both success and error, so the fetch
                // runs either way.
                case HTTP_STATE.SET_ACCESS_TOKEN:
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.FRIENDS_FETCH);
                    break;
                case HTTP_STATE.FRIENDS_FETCH:
                    JSONArray friendsJson = root["Data"].AsArray;
                    PlayerProfile.addFriends(friendsJson);
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_CUSTOM_FRIENDS);
                    break;
                case HTTP_STATE.FETCH_ADVERTISEMENTS:
                    JSONArray ads = root["Data"].AsArray;
                    PlayerProfile.addAdvertisedFriends(ads);
                    break;
                case HTTP_STATE.SAVE_STORAGE_DATA:
                    break;
                // Loads the friend's saved world into FriendsMapInfo, then closes the social or
                // advertisements page, shows the loading overlay, loads the friends scene and adds
                // a REGISTER_NOTIFICATION_FOR_USER request.
                case HTTP_STATE.GET_FRIENDS_DATA:
                    JSONNode byteDataActualActual = root["Data"];
                    loadFriendsData(byteDataActualActual);
                    if (UIManager.CurrentPage == UI_PAGES_ID.SocialUi)
                    {
                        UIManager.HidePage(UI_PAGES_ID.SocialUi);
                    }
                    else if (UIManager.CurrentPage == UI_PAGES_ID.Advertisements)
                    {
                        UIManager.HidePage(UI_PAGES_ID.Advertisements);
                    }
                    Singleton<DummyLoading>.Instance.startLoadingObject(true, true);
                    Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.FRIENDS_SCENE_NAME);
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.REGISTER_NOTIFICATION_FOR_USER);
                    break;
                //get  storageData in Main Scene
                case HTTP_STATE.GET_STORAGE_DATA_DEBUG:
                    bool isMapScene1 = false;
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                    {
                        isMapScene1 = true;
                    }
                    byteDataActualActual = root["Data"];
                    loadData(isMapScene1, byteDataActualActual,SaveShopScreen.inputFieldText);
                    processAfterResult(isMapScene1);
                    break;
                // The current scene decides both how loadData applies the data and which path
                // processAfterResult takes next.
                case HTTP_STATE.GET_STORAGE_DATA:
                    bool isMapScene = false;
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
                    {
                        isMapScene = true;
                    }
                    byteDataActualActual = root["Data"];
                    loadData(isMapScene, byteDataActualActual);
                    processAfterResult(isMapScene);
                    break;
                // The selected friend is replaced by a new profile built from Data. The friend's
                // world is then requested only when Util reports internet; otherwise a toast is
                // shown.
                case HTTP_STATE.GET_VISIT_FIRENDS_PROFILE:
                    PlayerProfile.SelectedFriend = new FriendsProfile();
                    PlayerProfile.SelectedFriend.setData(root["Data"]);
                    if (Util.InternetAvailbale())
                    {
                        Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_FRIENDS_DATA);
                    }
                    else
                    {
                        ToastManager.Instance.addToast(TOST_TYPE.INTERNET_CHECK);
                    }
                    break;
                // The old default friend is removed before the field is replaced, so the removal
                // acts on the previous profile.
                case HTTP_STATE.GET_DEFAULT_FIRENDS_PROFILE:
                    PlayerProfile.removeDefaultFriend();
                    PlayerProfile.defaultFriend = new FriendsProfile();
                    PlayerProfile.defaultFriend.setData(root["Data"]);
                    PlayerProfile.addDefaultFriend();
                    break;
                // A deleted profile is followed by a fresh UPDATE_PROFILE request.
                case HTTP_STATE.DELETE_PROFILE:
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.UPDATE_PROFILE);
                    break;

            }
        }
        else
        {
            string errorString = (string)root["Error"];
            // Server-side failures: a few states react, and any state not listed does nothing,
            // with no Failed call to the listener on this path.
            switch (state)
            {
                case HTTP_STATE.UN_FRIEND:
                    ToastManager.Instance.addToast(TOST_TYPE.INTERNET_CHECK);
                    break;
                case HTTP_STATE.UPDATE_SALE_SLOTS:
                    if (UIManager.CurrentPage == UI_PAGES_ID.StorageUI)
                    {
                        var jc = new JSONObject();
                        jc.Add("Result", "Error");
                        Singleton<StroageUI>.Instance.PurchaseResponce(jc);
                    }
                    break;
                case HTTP_STATE.GET_LEADER_BOARD_GLOBAL:
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                    {
                        SocialManager.Instance.UpdateList(null, 0);
                    }
                    break;
                case HTTP_STATE.GET_LEADER_BOARD_RICHEST:
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                    {
                        SocialManager.Instance.UpdateList(null, 1);
                    }
                    break;
                case HTTP_STATE.GET_LEADER_BOARD_MOST_LIKED:
                    if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME) && SocialManager.Instance != null)
                    {
                        SocialManager.Instance.UpdateList(null, 2);
                    }
                    break;
                case HTTP_STATE.FRIENDS_FETCH:
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.GET_CUSTOM_FRIENDS);
                    break;
                case HTTP_STATE.FETCH_ADVERTISEMENTS:
                    if (UIManager.CurrentPage == UI_PAGES_ID.Advertisements)
                    {
                        AdvertisementManager.Instance.updateUI();
                    }
                    break;
                case HTTP_STATE.PURCHASE_SALE:
                    imageCallback.PurchaseResponce(root);
                    break;
                case HTTP_STATE.SET_ACCESS_TOKEN:
                    Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.FRIENDS_FETCH);
                    break;
                case HTTP_STATE.WELCOME_API:
                    StoryHandler.Instance.EnableConnectionErrorPopUP(true, false);
                    break;
                case HTTP_STATE.UPDATE_XP_IN_PROFILE:
                    break;
                case HTTP_STATE.UPDATE_PROFILE:
                    // Code 208 stores the User Id Found field in MiveRiaConstants.deleteUserID and
                    // opens a confirmation popup, passing this instance to SetData. Other codes
                    // are ignored.
                    if ((int)root["Code"].AsInt == 208)
                    {
                        MiveRiaConstants.deleteUserID = (string)root["User Id Found"];

                        UIManager.ShowPage(UI_PAGES_ID.POP_UP);
                        Singleton<PopUp>.Instance.SetData(this, SupermallConstants.USER_ALREAY_EXIST, SupermallConstants.USER_ALREAY_MESSEGE, PopUp.PopUpType.FB_LOGIN_RESTORE, PopUp.Type.CONFIRMATION);
                    }
                    break;
            }

        }


        }

    /// <summary>
    /// Next step after saved data is applied. When loadedFriendsData is true, nothing happens.
    /// Outside the map scene, it sets the loading text, loads the map and resets ads. Inside the
    /// map scene, it resets the loading flags and loads the map scene again.
    /// </summary>
    public void processAfterResult(bool isMapscene,bool loadedFriendsData=false)
    {
        
        if(loadedFriendsData)
        {
           
        }
        else
        {
            if (isMapscene==false)
            {
                StoryHandler.Instance.setLoadingText();
                Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.MAP_SCENE_NAME);
                AdsManager.Instance.reset();
            }
            else
            {
                
                FtueManager.isLoadingForTheFirstTime = true;
                LoadingGame.Instance.Percent = 0;
                LoadingGame.loadingComplete = false;
                Singleton<SceneLoader>.Instance.LoadScene(SupermallConstants.MAP_SCENE_NAME);
            }
        }
        

    }

    /// <summary>
    /// Applies a server save snapshot to local storage. actualDebug holds base64 blobs under
    /// gameData, procutCount, glassSupermall, supermall, demandGeneration, treeSet and sellerMgmt,
    /// each key suffixed with appender and read from its data field. gameData is JSON; the other
    /// blobs go through Util.Deserialize and are then saved or written.
    /// </summary>
    public void loadData(bool isMapSceneDebug, JSONNode actualDebug,string appender="")
    {
        bool compressed = false;
        // Compression is flagged by the key's presence, whatever its value. When it is set,
        // gameData is unzipped through HttpRequestHandler.UnzipData; otherwise it is read as
        // UTF-8. The other blobs are handled the same way in both branches.
        if (actualDebug["compressed"]!=null)
        {
            compressed = true;
        }
        if (compressed)
        {
            //gameData
            string gameData = (string)actualDebug["gameData"+ appender]["data"];
            byte[] gameDataBytes = System.Convert.FromBase64String(gameData);
            string realData = HttpRequestHandler.UnzipData(gameDataBytes);
            Debug.Log("realData " + realData);
            var reaLJSON = JSON.Parse(realData);
                 
            // Outside the map scene, the JSON is only written to the game-data file path.
            if (isMapSceneDebug == false)
            {
                Util.WriteJsonFile(reaLJSON, AdsManager.FilePath+ Game.GameData.CurrentfilePath);
            }
            else
            {
                // In the map scene, the live singletons are cleared in order: GameData and MapInfo
                // before a new GameData is created, and Inventory after. ReadJsonFile then fills
                // the fresh instance, and WriteJsonFile saves it.
                Game.GameData.setInstance(null);
                MapInfo.setInstanceToNull();
                Game.GameData.CreateNewinstance();
                Inventory.SetInstanceToNull();
                LoadingGame.Instance.Percent = 0;
                Game.GameData.Instance.ReadJsonFile(reaLJSON);
                Game.GameData.Instance.WriteJsonFile();

            }

            // Product counts are decoded from base64, deserialized and saved the same way in both
            // scene branches.
            if (isMapSceneDebug == false)
            {
                string productsCount = (string)actualDebug["procutCount" + appender]["data"];
                byte[] productsCountBytes = System.Convert.FromBase64String(productsCount);
                productsCountBytes = System.Convert.FromBase64String(productsCount);
                ProductsCountMaintainer pd = Util.Deserialize<ProductsCountMaintainer>(productsCountBytes);
                pd.saveData();
            }
            else
            {
                string productsCount = (string)actualDebug["procutCount" + appender]["data"];
                byte[] productsCountBytes = System.Convert.FromBase64String(productsCount);
                productsCountBytes = System.Convert.FromBase64String(productsCount);
                ProductsCountMaintainer pd = Util.Deserialize<ProductsCountMaintainer>(productsCountBytes);
                pd.saveData();

            }
            // The two shelf snapshots are read inside try blocks, so a lookup that throws is only
            // logged. A null or empty string skips the write and leaves any existing file in
            // place.
            string glassSuperMall = string.Empty;
            try
            {
                glassSuperMall = (string)actualDebug["glassSupermall" + appender]["data"];

            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            if (glassSuperMall!=null && glassSuperMall.Length > 0)
            {
                byte[] glassSuperMallBytes = System.Convert.FromBase64String(glassSuperMall);
                glassSuperMallBytes = System.Convert.FromBase64String(glassSuperMall);
                ShelvesInfo popupGlass = Util.Deserialize<ShelvesInfo>(glassSuperMallBytes);
                // Written to a path built from AdsManager.FilePath and the scene-name constant.
                Util.WriteToBinaryFile<ShelvesInfo>(AdsManager.FilePath + SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME, popupGlass,false);
            }
            string superMall = string.Empty;
            try
            {
                superMall = (string)actualDebug["supermall" + appender]["data"];

            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            if (superMall != null && superMall.Length > 0)
            {
                byte[] superMallBytes = System.Convert.FromBase64String(superMall);
                superMallBytes = System.Convert.FromBase64String(superMall);
                ShelvesInfo superMallGlass = Util.Deserialize<ShelvesInfo>(superMallBytes);
                Util.WriteToBinaryFile<ShelvesInfo>(AdsManager.FilePath + SupermallConstants.GAMEPLAY_SCENE_NAME , superMallGlass, false);
            }


            string demandGeneration = (string)actualDebug["demandGeneration" + appender]["data"];
            // The demand singleton is cleared even when no data arrives.
            DemandGenerationDetails.setNull();
            if (demandGeneration != null && demandGeneration.Length > 0)
            {
                byte[] demandGenerationBytes = System.Convert.FromBase64String(demandGeneration);
                demandGenerationBytes = System.Convert.FromBase64String(demandGeneration);
                DemandGenerationDetails popupGlass = Util.Deserialize<DemandGenerationDetails>(demandGenerationBytes);
                popupGlass.saveData();

            }

            // The tree-set data is deserialized and saved, then the current singleton is reset and
            // cleared.
            string tressetData = (string)actualDebug["treeSet" + appender]["data"];
            if (tressetData != null && tressetData.Length > 0)
            {
                byte[] tressetDataBytes = System.Convert.FromBase64String(tressetData);
                TreeSetDataController tc = Util.Deserialize<TreeSetDataController>(tressetDataBytes);
                TreeSetData tcSelected =null;
                string getTreesetCutting  = tc.getTreesetCutting();
                if (getTreesetCutting !=null)
                {
                    tc.ListOfTreeSet.TryGetValue(getTreesetCutting, out tcSelected);
                }
                TreeSetDataController.saveData(tc);
                tc = null;
                TreeSetDataController.getInstacne().reset();
                TreeSetDataController.setNull();

            }
            // SellerManagement is cleared only when seller data is present; without it, the
            // current seller state stays.
            string sellerMgmt = (string)actualDebug["sellerMgmt" + appender]["data"];
            if (sellerMgmt != null && sellerMgmt.Length != 0)
            {
                SellerManagement.setNull();
                byte[] sellerMgmttBytes = System.Convert.FromBase64String(sellerMgmt);
                SellerManagement sellermanagementdata = Util.Deserialize<SellerManagement>(sellerMgmttBytes);
                sellermanagementdata.saveData();
            }
           
        }
        else
        {
            // Uncompressed branch: the same steps, with gameData read as plain UTF-8 text after
            // base64 decoding.
            string gameData = (string)actualDebug["gameData" + appender]["data"];
            byte[] gameDataBytes = System.Convert.FromBase64String(gameData);
            string realData = System.Text.Encoding.UTF8.GetString(gameDataBytes);
            var reaLJSON = JSON.Parse(realData);

            if (isMapSceneDebug == false)
            {
                Util.WriteJsonFile(reaLJSON, AdsManager.FilePath + Game.GameData.CurrentfilePath);
            }
            else
            {
                Game.GameData.setInstance(null);
                MapInfo.setInstanceToNull();
                Game.GameData.CreateNewinstance();
                Inventory.SetInstanceToNull();
                LoadingGame.Instance.Percent = 0;
                Game.GameData.Instance.ReadJsonFile(reaLJSON);
                Game.GameData.Instance.WriteJsonFile();

            }

            if (isMapSceneDebug == false)
            {
                string productsCount = (string)actualDebug["procutCount" + appender]["data"];
                byte[] productsCountBytes = System.Convert.FromBase64String(productsCount);
                ProductsCountMaintainer pd = Util.Deserialize<ProductsCountMaintainer>(productsCountBytes);
                pd.saveData();
            }
            else
            {
                string productsCount = (string)actualDebug["procutCount"+ appender]["data"];
                byte[] productsCountBytes = System.Convert.FromBase64String(productsCount);
                ProductsCountMaintainer pd = Util.Deserialize<ProductsCountMaintainer>(productsCountBytes);
                pd.saveData();

            }
            string glassSuperMall = string.Empty;
            try
            {
                glassSuperMall = (string)actualDebug["glassSupermall" + appender]["data"];

            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            if (glassSuperMall != null && glassSuperMall.Length > 0)
            {
                byte[] glassSuperMallBytes = System.Convert.FromBase64String(glassSuperMall);
                ShelvesInfo popupGlass = Util.Deserialize<ShelvesInfo>(glassSuperMallBytes);
                Util.WriteToBinaryFile<ShelvesInfo>(AdsManager.FilePath + SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME, popupGlass, false);
            }
            string superMall = string.Empty;
            try
            {
                superMall = (string)actualDebug["supermall" + appender]["data"];

            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            if (superMall != null && superMall.Length > 0)
            {
                byte[] superMallBytes = System.Convert.FromBase64String(superMall);
                ShelvesInfo superMallGlass = Util.Deserialize<ShelvesInfo>(superMallBytes);
                Util.WriteToBinaryFile<ShelvesInfo>(AdsManager.FilePath + SupermallConstants.GAMEPLAY_SCENE_NAME , superMallGlass, false);
            }

            string demandGeneration = (string)actualDebug["demandGeneration" + appender]["data"];
            DemandGenerationDetails.setNull();
            if (demandGeneration != null && demandGeneration.Length > 0)
            {
                byte[] demandGenerationBytes = System.Convert.FromBase64String(demandGeneration);
                DemandGenerationDetails popupGlass = Util.Deserialize<DemandGenerationDetails>(demandGenerationBytes);
                popupGlass.saveData();

            }

            string tressetData = (string)actualDebug["treeSet" + appender]["data"];
            if (tressetData != null && tressetData.Length > 0)
            {
                byte[] tressetDataBytes = System.Convert.FromBase64String(tressetData);
                TreeSetDataController tc = Util.Deserialize<TreeSetDataController>(tressetDataBytes);
                TreeSetData tcSelected = null;
                string getTreesetCutting = tc.getTreesetCutting();
                if (getTreesetCutting != null)
                {
                    tc.ListOfTreeSet.TryGetValue(getTreesetCutting, out tcSelected);
                }
                TreeSetDataController.saveData(tc);
                tc = null;
                TreeSetDataController.getInstacne().reset();
                TreeSetDataController.setNull();

            }
            string sellerMgmt = (string)actualDebug["sellerMgmt" + appender]["data"];
            if (sellerMgmt != null && sellerMgmt.Length != 0)
            {
                SellerManagement.setNull();
                byte[] sellerMgmttBytes = System.Convert.FromBase64String(sellerMgmt);
                SellerManagement sellermanagementdata = Util.Deserialize<SellerManagement>(sellerMgmttBytes);
                sellermanagementdata.saveData();
            }
        }

    }
    /// <summary>
    /// Loads a visited friend's snapshot into FriendsMapInfo only and writes no files. The keys are
    /// fixed, without a suffix. gameData becomes the friend map JSON, and the demand, tree-set and
    /// seller blobs are deserialized and attached to it when non-empty.
    /// </summary>
    public void loadFriendsData(JSONNode actualDebug)
    {
        bool compressed = false;
        if (actualDebug["compressed"] != null)
        {
            compressed = true;
        }
        if (compressed)
        {
            //gameData
            string gameData = (string)actualDebug["gameData"]["data"];
            byte[] gameDataBytes = System.Convert.FromBase64String(gameData);

            string realData = HttpRequestHandler.UnzipData(gameDataBytes);
            var reaLJSON = JSON.Parse(realData);
            // The friend map is cleared before Instance is used, so data from a previous visit
            // does not carry over.
            FriendsMapInfo.setNull();

            FriendsMapInfo.Instance.setJson(reaLJSON);
            
            string demandGeneration = (string)actualDebug["demandGeneration"]["data"];
            if (demandGeneration != null && demandGeneration.Length > 0)
            {
                byte[] demandGenerationBytes = System.Convert.FromBase64String(demandGeneration);
                demandGenerationBytes = System.Convert.FromBase64String(demandGeneration);
                DemandGenerationDetails popupGlass = Util.Deserialize<DemandGenerationDetails>(demandGenerationBytes);
                FriendsMapInfo.Instance.setDemandGenerationDetails(popupGlass);
            }
            string tressetData = (string)actualDebug["treeSet"]["data"];
            if (tressetData != null && tressetData.Length > 0)
            {
                byte[] tressetDataBytes = System.Convert.FromBase64String(tressetData);
                tressetDataBytes = System.Convert.FromBase64String(tressetData);
                TreeSetDataController tresetdata = Util.Deserialize<TreeSetDataController>(tressetDataBytes);
                FriendsMapInfo.Instance.setTresetData(tresetdata);
            }
            string sellerMgmt = (string)actualDebug["sellerMgmt"]["data"];
            if (sellerMgmt != null && sellerMgmt.Length != 0)
            {
                // The player's own SellerManagement singleton is cleared before the friend's
                // seller data is attached.
                SellerManagement.setNull();
                byte[] sellerMgmttBytes = System.Convert.FromBase64String(sellerMgmt);
                sellerMgmttBytes = System.Convert.FromBase64String(sellerMgmt);
                SellerManagement sellermanagementdata = Util.Deserialize<SellerManagement>(sellerMgmttBytes);
                FriendsMapInfo.Instance.setSelelrmanagementData(sellermanagementdata);
            }

        }
        else
        {
            // Uncompressed branch: the same steps, with gameData read as UTF-8 text after base64
            // decoding.
            string gameData = (string)actualDebug["gameData"]["data"];
            byte[] gameDataBytes = System.Convert.FromBase64String(gameData);
            string realData = System.Text.Encoding.UTF8.GetString(gameDataBytes);
            var reaLJSON = JSON.Parse(realData);
            FriendsMapInfo.setNull();
            FriendsMapInfo.Instance.setJson(reaLJSON);

            string demandGeneration = (string)actualDebug["demandGeneration"]["data"];
            if (demandGeneration != null && demandGeneration.Length > 0)
            {
                byte[] demandGenerationBytes = System.Convert.FromBase64String(demandGeneration);
                DemandGenerationDetails popupGlass = Util.Deserialize<DemandGenerationDetails>(demandGenerationBytes);
                FriendsMapInfo.Instance.setDemandGenerationDetails(popupGlass);
            }
            string tressetData = (string)actualDebug["treeSet"]["data"];
            if (tressetData != null && tressetData.Length > 0)
            {
                byte[] tressetDataBytes = System.Convert.FromBase64String(tressetData);
                TreeSetDataController tresetdata = Util.Deserialize<TreeSetDataController>(tressetDataBytes);
                FriendsMapInfo.Instance.setTresetData(tresetdata);
            }
            string sellerMgmt = (string)actualDebug["sellerMgmt"]["data"];
            if (sellerMgmt != null && sellerMgmt.Length != 0)
            {
                SellerManagement.setNull();
                byte[] sellerMgmttBytes = System.Convert.FromBase64String(sellerMgmt);
                SellerManagement sellermanagementdata = Util.Deserialize<SellerManagement>(sellerMgmttBytes);
                FriendsMapInfo.Instance.setSelelrmanagementData(sellermanagementdata);
            }
        }
        

    }
}

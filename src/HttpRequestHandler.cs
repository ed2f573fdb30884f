using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SimpleJSON;
using Assets.SimpleZip;

/// <summary>
/// Sends the game's requests to its server: for each HTTP_STATE it builds the body the server
/// needs (from the player's profile, XP, the save game and the friend in hand), posts it to
/// GAME_SERVER_URL/api/STATE through an HttpRequest taken from its pool, and HttpRequest handles
/// the answer. Picture downloads go to the picture's own address.
/// </summary>
public class HttpRequestHandler : Singleton<HttpRequestHandler>
{
    public const string DefaultServerUrl = "http://127.0.0.1:5080/";

    /// <summary>
    /// The title of the next push notification the game asks the server to send.
    /// </summary>
    public static string title = string.Empty;

    Stack<HttpRequest> pool = new Stack<HttpRequest>();

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The server's base address: the environment variable GAME_SERVER_URL, else the local server.
    /// </summary>
    public static string getServerUrl()
    {
        string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        if (string.IsNullOrEmpty(url))
        {
            url = DefaultServerUrl;
        }
        if (!url.EndsWith("/"))
        {
            url += "/";
        }
        return url;
    }

    public void addHttpRequest(HTTP_STATE state, HttpRequestCallback callback = null, string url = null, JSONObject jc = null)
    {
        if (state == HTTP_STATE.DOWNLOAD_PROFILE_IMAGE || state == HTTP_STATE.DOWNLOAD_PROFILE_IMAGE_AGAIN || state == HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE)
        {
            if (url == null && state != HTTP_STATE.DOWNLOAD_FRIENDS_IMAGE)
            {
                url = PlayerProfile.getInstance().Picture_url;
            }
            if (url == null || url.Equals("None"))
            {
                if (callback != null)
                {
                    callback.Failed();
                }
                return;
            }
            getRequest().request(url, state, null, callback);
            return;
        }
        if (jc == null)
        {
            jc = new JSONObject();
        }
        buildRequest(state, jc, callback);
        getRequest().request(getServerUrl() + "api/" + state.ToString(), state, jc, callback);
    }

    public void addHttpRequestbackToPool(HttpRequest request)
    {
        pool.Push(request);
    }

    HttpRequest getRequest()
    {
        if (pool.Count > 0)
        {
            return pool.Pop();
        }
        GameObject obj = new GameObject("HttpRequest");
        obj.transform.SetParent(transform);
        return obj.AddComponent<HttpRequest>();
    }

    /// <summary>
    /// Every request names the player (UserID); the rest is what the server needs for the state.
    /// A friend the request is about goes as Sent_For.
    /// </summary>
    void buildRequest(HTTP_STATE state, JSONObject jc, HttpRequestCallback callback)
    {
        PlayerProfile profile = PlayerProfile.getInstance();
        jc.Add(MiveRiaConstants.ATTRIBUTE_USER_ID, profile.UserID);
        switch (state)
        {
            case HTTP_STATE.WELCOME_API:
                addProfile(jc);
                jc.Add("Wallet", profile.getJson());
                jc.Add("version", Application.version);
                jc.Add("platform", Application.platform.ToString());
                break;
            case HTTP_STATE.UPDATE_PROFILE:
                addProfile(jc);
                jc.Add("Mode", profile.Mode);
                break;
            case HTTP_STATE.SET_ACCESS_TOKEN:
            case HTTP_STATE.FRIENDS_FETCH:
                jc.Add(MiveRiaConstants.FB_ID_ATTRIBUTE_STRING, profile.Fbid);
                jc.Add("accessToken", profile.AccessToken);
                break;
            case HTTP_STATE.SAVE_STORAGE_DATA:
                addStorageData(jc, string.Empty);
                break;
            case HTTP_STATE.SAVE_STORAGE_DATA_DEBUG:
                jc.Add("tag", SaveShopScreen.inputFieldText);
                addStorageData(jc, SaveShopScreen.inputFieldText);
                break;
            case HTTP_STATE.GET_STORAGE_DATA_DEBUG:
                jc.Add("tag", SaveShopScreen.inputFieldText);
                break;
            case HTTP_STATE.DELETE_PROFILE:
                jc.Add("deleteUserID", MiveRiaConstants.deleteUserID);
                break;
            case HTTP_STATE.UPDATE_XP_IN_PROFILE:
                jc.Add(MiveRiaConstants.ATTRIBUTE_XP_LVL, XP.CurrentXP);
                jc.Add("subXp", XP.CurrentSubXP);
                break;
            case HTTP_STATE.UPDATE_FARM_NAME:
                jc.Add(MiveRiaConstants.ATTRIBUTE_USER_NAME, XP.Name);
                break;
            case HTTP_STATE.UPDATE_SALE_SLOTS:
                addProfile(jc);
                jc.Add("Wallet", profile.getJson());
                break;
            case HTTP_STATE.PURCHASE_SALE:
                addProfile(jc);
                saleIDRequest sale = (saleIDRequest)callback;
                jc.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, (sale.Friend != null ? sale.Friend : PlayerProfile.SelectedFriend).UserID);
                jc.Add("SaleID", sale.SaleID);
                break;
            case HTTP_STATE.UPDATE_NOTIFICATION_ID:
                // No push service runs in this build, so the device has no push id.
                jc.Add("notificationId", "None");
                break;
            case HTTP_STATE.SEND_NOTIFICATION_FOR_BUY_PRODUCT:
            case HTTP_STATE.SEND_NOTIFICATION_FOR_UPDATE_SALE:
            case HTTP_STATE.SEND_NOTIFICATION_FOR_LIKES:
            case HTTP_STATE.SEND_NOTIFICATION_FOR_FRIEND_REQUEST:
            case HTTP_STATE.SEND_NOTIFICATION_FOR_FRIEND_REQUEST_APPROVE:
            case HTTP_STATE.SEND_NOTIFICATION_FOR_FRIEND_GIFT:
                jc.Add("title", title);
                break;
            case HTTP_STATE.UPDATE_SAVE_TIME:
                jc.Add(MiveRiaConstants.ATTRIBUTE_lastsavedTime, profile.LastSavedTime);
                break;
            case HTTP_STATE.GET_DEFAULT_FIRENDS_PROFILE:
                jc.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, PlayerProfile.defaultFriendId);
                break;
            case HTTP_STATE.GET_VISIT_FIRENDS_PROFILE:
                jc.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, PlayerProfile.visitFriendId);
                break;
            case HTTP_STATE.GET_LIKES:
                // In a friend's market the likes asked for are the friend's.
                if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME) && PlayerProfile.SelectedFriend != null)
                {
                    jc.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, PlayerProfile.SelectedFriend.UserID);
                }
                else
                {
                    jc.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, profile.UserID);
                }
                break;
            case HTTP_STATE.GET_FRIENDS_DATA:
            case HTTP_STATE.REGISTER_NOTIFICATION_FOR_USER:
            case HTTP_STATE.GET_CUSTOM_FRIENDS_FOR_USER:
            case HTTP_STATE.ADD_CUSTOM_FRIEND:
            case HTTP_STATE.LIKE_USER:
            case HTTP_STATE.LIKE_USER_STATUS:
            case HTTP_STATE.REQUEST_GIFT_API:
                jc.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, PlayerProfile.SelectedFriend.UserID);
                break;
            case HTTP_STATE.APPROVE_FRIEND:
                jc.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, PlayerProfile.apporveFriendId);
                break;
            case HTTP_STATE.UN_FRIEND:
                jc.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, PlayerProfile.removeFriendId);
                break;
            case HTTP_STATE.UPDATE_LEADER_BOARD_GLOBAL:
                addProfile(jc);
                jc.Add(MiveRiaConstants.ATTRIBUTE_value, XP.CurrentXP);
                break;
            case HTTP_STATE.UPDATE_LEADER_BOARD_RICHEST:
                addProfile(jc);
                jc.Add(MiveRiaConstants.ATTRIBUTE_value, XP.Coins);
                break;
            case HTTP_STATE.UPDATE_LEADER_BOARD_MOST_LIKED:
                addProfile(jc);
                jc.Add(MiveRiaConstants.ATTRIBUTE_value, PlayerProfile.LikesCount);
                break;
            case HTTP_STATE.UPDATE_GAME_AVATAR:
                jc.Add("AvtarId", (int)profile.AvtarId);
                jc.Add(MiveRiaConstants.ATTRIBUTE_GAME_AVTAR, (int)profile.GameAvatar);
                break;
            case HTTP_STATE.SEND_GIFT_API:
                addProfile(jc);
                jc.Add(MiveRiaConstants.ATTRIBUTE_Sent_For, PlayerProfile.SelectedFriend.UserID);
                jc.Add("GiftProductId", Inventory.Instance.GetRandomAvailableProduct());
                jc.Add("GiftGemsCount", 0);
                break;
            case HTTP_STATE.CONSUME_GIFT_API:
                jc.Add("GiftAutoId", PlayerProfile.RemoveGiftAutoId);
                break;
        }
    }

    /// <summary>
    /// The player as other players see them (the keys FriendsProfile.setData and LeaderBoardItem read).
    /// </summary>
    void addProfile(JSONObject jc)
    {
        PlayerProfile profile = PlayerProfile.getInstance();
        jc.Add(MiveRiaConstants.ATTRIBUTE_USER_NAME, XP.Name);
        jc.Add(MiveRiaConstants.ATTRIBUTE_XP_LVL, XP.CurrentXP);
        jc.Add("picUrl", profile.Picture_url);
        jc.Add("AvtarId", (int)profile.AvtarId);
        jc.Add(MiveRiaConstants.ATTRIBUTE_GAME_AVTAR, (int)profile.GameAvatar);
        jc.Add(MiveRiaConstants.FB_ID_ATTRIBUTE_STRING, profile.Fbid);
        jc.Add(MiveRiaConstants.GOOGLE_ID_ATTRIBUTE_STRING, profile.Googleid);
    }

    /// <summary>
    /// The save game as the blobs HttpRequest.loadData reads back: the saves are written first,
    /// then gameData goes zlib-compressed and Base64, the binary saves Base64, each as {"data": ...}
    /// under its name (plus appender for a debug save).
    /// </summary>
    void addStorageData(JSONObject jc, string appender)
    {
        Game.GameData.Instance.SaveData();
        DemandGenerationDetails.getInstance().saveData();
        SellerManagement.getInstance().saveData();
        PlayerProfile.getInstance().saveData();
        ProductsCountMaintainer.getInstance().saveData();
        TreeSetDataController.getInstacne().saveData();

        jc.Add(MiveRiaConstants.ATTRIBUTE_lastsavedTime, PlayerProfile.getInstance().LastSavedTime);
        jc.Add("compressed", true);
        jc.Add("gameData" + appender, blob(Zip.CompressToString(File.ReadAllText(AdsManager.FilePath + Game.GameData.CurrentfilePath))));
        jc.Add("procutCount" + appender, blob(readSave(ProductsCountMaintainer.CurrentfilePath)));
        jc.Add("glassSupermall" + appender, blob(readSave(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME)));
        jc.Add("supermall" + appender, blob(readSave(SupermallConstants.GAMEPLAY_SCENE_NAME)));
        jc.Add("demandGeneration" + appender, blob(readSave(DemandGenerationDetails.CurrentfilePath)));
        jc.Add("treeSet" + appender, blob(readSave(TreeSetDataController.CurrentfilePath)));
        jc.Add("sellerMgmt" + appender, blob(readSave(SellerManagement.CurrentfilePath)));
    }

    /// <summary>
    /// A binary save file as Base64, empty when the game has not written it.
    /// </summary>
    static string readSave(string fileName)
    {
        string path = AdsManager.FilePath + fileName;
        if (!File.Exists(path))
        {
            return string.Empty;
        }
        return Convert.ToBase64String(File.ReadAllBytes(path));
    }

    static JSONObject blob(string data)
    {
        JSONObject obj = new JSONObject();
        obj.Add("data", data);
        return obj;
    }

    /// <summary>
    /// The inverse of the gameData blob's compression: zlib bytes back to the JSON text.
    /// </summary>
    public static string UnzipData(byte[] data)
    {
        return Zip.Decompress(data);
    }
}

/*
 * Shows three leaderboards in a scroll list: tab 0 is global, tab 1 is richest, and any other id
 * is most liked. Each fetched list is cached with its fetch time, so a tab is refetched only after
 * a one-minute threshold. selectTab clears the rows, then either queues an HTTP request and shows
 * a loading object or builds rows from the cache at once. UpdateList stores a fetched list and
 * builds rows if that tab is still selected and the panel is active. LeadBoardItemCallback fills a
 * row's photo after a download and caches it per user, and LeaderBoardItem holds one parsed entry.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class LeaderBoardHandler : MonoBehaviour
{
    public Sprite normalTabImage;
    public Sprite selectedTabImage;
    public Image[] tabImages;
    /// <summary>
    /// Current tab index. It also indexes tabImages, so it must stay within that array. It is kept
    /// across disables, so reopening returns to the last tab.
    /// </summary>
    public int tabSelected;

    public GameObject loadingObject;
    public Transform contentParent;
    public ScrollRect scrollrect;

    public LeaderBoardItemUI globalItem;
    public LeaderBoardItemUI RichestItem;
    public LeaderBoardItemUI mostLikedItem;

    public LeaderBoardMessegeUi messegeui;
    private List<LeaderBoardItem> globalLeaderBoardList = null;
    private List<LeaderBoardItem> RichestLeaderBoardList = null;
    private List<LeaderBoardItem> MostLikedLeaderBoardList = null;
    public Text currentXpText;

    public Text globalText;
    public Text richest;
    public Text mostLiked;

    /// <summary>
    /// Tab currently shown, or -1 after the rows were cleared. selectTab uses it to skip a
    /// redundant reload, and OnDisable resets it so the next selectTab always rebuilds.
    /// </summary>
    private int prevTabId = -1;

    /// <summary>
    /// Per-tab fetch time from Util.getCurrentMillis(true), -1 until a non-empty list arrives. A
    /// value other than -1 means the matching list is set and non-empty, which addItems relies on.
    /// </summary>
    private long globalLeaderBoardListFetchTime = -1;
    private long RichestLeaderBoardListFetchTime = -1;
    private long MostLikedLeaderBoardListFetchTime = -1;

    /// <summary>
    /// 60,000, one minute in milliseconds. Example: a list fetched at T and reopened at T+30,000
    /// gives 30,000 &lt; 60,000, so rows come from the cache. At T+90,000 the difference reaches
    /// the threshold and a new request is queued.
    /// </summary>
    private static long ThresholdTimeToFetchLeaderBoard = 1 * 60 * 1000;


    /// <summary>
    /// Switches tab and refills the list. Reselecting the tab already shown returns early and
    /// leaves the rows intact.
    /// </summary>
    public void selectTab(int tabId)
    {
        if(prevTabId == tabId)
        {
            Debug.Log("prevTabId is equal");
            return;
        }
        // Reuses the disable cleanup to destroy existing rows and reset prevTabId before deciding
        // how to refill.
        OnDisable();
        scrollrect.enabled = false;
        // Loading is hidden first and turned on only by a branch that queues a request. Its state
        // at the end of the method tells whether rows must wait for UpdateList.
        loadingObject.SetActive(false);
        if (tabId == 0)
        {
            if (globalLeaderBoardListFetchTime == -1 || (Util.getCurrentMillis(true) - globalLeaderBoardListFetchTime) >= ThresholdTimeToFetchLeaderBoard)
            {
                loadingObject.SetActive(true);
                HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.GET_LEADER_BOARD_GLOBAL);
            }
        }
        else if (tabId == 1)
        {
            if (RichestLeaderBoardListFetchTime == -1 || (Util.getCurrentMillis(true) - RichestLeaderBoardListFetchTime) >= ThresholdTimeToFetchLeaderBoard)
            {
                loadingObject.SetActive(true);
                HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.GET_LEADER_BOARD_RICHEST);
            }
        }
        else
        {
            if (MostLikedLeaderBoardListFetchTime == -1 || (Util.getCurrentMillis(true) - MostLikedLeaderBoardListFetchTime) >= ThresholdTimeToFetchLeaderBoard)
            {
                loadingObject.SetActive(true);
                HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.GET_LEADER_BOARD_MOST_LIKED);
            }
        }

        prevTabId = tabId;
        tabSelected = tabId;
        for (int a = 0; a < tabImages.Length; a++)
        {
            tabImages[a].sprite = normalTabImage;
        }
        // tabId must be a valid tabImages index. Any id other than 0 or 1 loads most-liked data
        // but highlights whichever image that index names.
        tabImages[tabId].sprite = selectedTabImage;

        // When a request was queued, UpdateList builds the rows later, and scrolling stays off
        // until then.
        if (loadingObject.activeSelf)
        {
            scrollrect.enabled = false;
        }
        else
        {
            addItems();
        }
    }

    /// <summary>
    /// Receives a finished leaderboard request; tabId says which list it carries (0 global, 1
    /// richest, anything else most liked).
    /// </summary>
    public void UpdateList(List<LeaderBoardItem> list, int tabId)
    {
        // A null or empty result is treated as a network failure: a toast shows and loading hides.
        // The cached list and fetch time are left as they were, so a later selection of that tab
        // requests again.
        if (list == null || (list != null && list.Count == 0))
        {
            ToastManager.Instance.addToast(TOST_TYPE.INTERNET_CHECK);
            if (loadingObject.activeSelf)
            {
                loadingObject.SetActive(false);
            }
            return;
        }

        if (tabId == 0)
        {
            globalLeaderBoardListFetchTime = Util.getCurrentMillis(true);
            globalLeaderBoardList = list;
        }
        else if (tabId == 1)
        {
            RichestLeaderBoardListFetchTime = Util.getCurrentMillis(true);
            RichestLeaderBoardList = list;
        }
        else
        {
            MostLikedLeaderBoardListFetchTime = Util.getCurrentMillis(true);
            MostLikedLeaderBoardList = list;
        }

        // Data is cached even when the panel is inactive or another tab is showing. Rows are
        // rebuilt only for the tab still selected, after clearing any rows already present.
        if (this.gameObject.activeSelf)
        {
            if (loadingObject.activeSelf)
            {
                loadingObject.SetActive(false);
            }
            if (tabId == tabSelected)
            {
                OnDisable();
                addItems();
            }
        }
    }


    /// <summary>
    /// Builds the header message row, then one row per cached entry of the selected tab, each from
    /// a tab-specific prefab. It expects that tab's list to be non-null, which holds whenever a
    /// fetch time has been recorded.
    /// </summary>
    public void addItems()
    {
       
        if (tabSelected == 0)
        {
            LeaderBoardMessegeUi item = Instantiate(messegeui);
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position under the scroll content.
            item.transform.SetParent(contentParent, false);
            item.transform.localScale = Vector3.one;
            item.setData(tabSelected);
            for (int a = 0; a < globalLeaderBoardList.Count; a++)
            {
                LeaderBoardItemUI item2 = Instantiate(globalItem);
                item2.transform.SetParent(contentParent, false);
                item2.transform.localScale = Vector3.one;
                item2.setData(globalLeaderBoardList[a]);
            }
        }
        else if (tabSelected == 1)
        {
            LeaderBoardMessegeUi item = Instantiate(messegeui);
            item.transform.SetParent(contentParent, false);
            item.transform.localScale = Vector3.one;
            item.setData(tabSelected);
            for (int a = 0; a < RichestLeaderBoardList.Count; a++)
            {
                LeaderBoardItemUI item2 = Instantiate(RichestItem);
                item2.transform.SetParent(contentParent, false);
                item2.transform.localScale = Vector3.one;
                item2.setData(RichestLeaderBoardList[a]);
            }
        }
        else
        {
            LeaderBoardMessegeUi item = Instantiate(messegeui);
            item.transform.SetParent(contentParent, false);
            item.transform.localScale = Vector3.one;
            item.setData(tabSelected);
            for (int a = 0; a < MostLikedLeaderBoardList.Count; a++)
            {
                LeaderBoardItemUI item2 = Instantiate(mostLikedItem);
                item2.transform.SetParent(contentParent, false);
                item2.transform.localScale = Vector3.one;
                item2.setData(MostLikedLeaderBoardList[a]);
            }
        }

        // Scrolling is turned back on only once the rows exist.
        scrollrect.enabled = true;
    }


    /// <summary>
    /// Refreshes the tab labels and their fonts for the current language each time the panel opens,
    /// then reloads the remembered tab. OnDisable has reset prevTabId, so that selectTab call is
    /// not skipped.
    /// </summary>
    void OnEnable()
    {

        currentXpText.text = XP.CurrentXP.ToString();
        globalText.text = SupermallConstants.Global;
        richest.text = SupermallConstants.Richest;
        mostLiked.text = SupermallConstants.Most_Liked;
        richest.font = Assets.SimpleLocalization.Localise.getFont();
        globalText.font = Assets.SimpleLocalization.Localise.getFont();
        mostLiked.font = Assets.SimpleLocalization.Localise.getFont();
        selectTab(tabSelected);
    }

    /// <summary>
    /// Also called directly to clear rows. Destroy is deferred to the end of the frame, so
    /// childCount does not shrink inside the loop and every child is visited.
    /// </summary>
    void OnDisable()
    {
        for (int a = 0; a < contentParent.childCount; a++)
        {
            Destroy(contentParent.GetChild(a).gameObject);
        }
        prevTabId = -1;
    }
}

/// <summary>
/// Receives the result of one row's profile photo download and updates that row's image and
/// spinner.
/// </summary>
public class LeadBoardItemCallback : HttpRequestCallback
{

    LeaderBoardItem item;
    Image img;
    public GameObject loadingObj;
    public LeadBoardItemCallback(Image imgae, LeaderBoardItem _item, GameObject _loadingObj)
    {
        img = imgae;
        item = _item;
        loadingObj = _loadingObj;
    }
    /// <summary>
    /// A downloaded sprite is cached under the entry's user id, so later rows for that user skip
    /// the download. It is shown if the row's image still exists. The spinner hides whether or not
    /// a sprite came back.
    /// </summary>
    public override void ImageDownloaded(Sprite sp)
    {
        if (sp != null)
        {
            PlayerProfile.addUserPhoto(item.UserId, sp);
            if (img != null)
            {
                img.sprite = sp;
            }
        }
        if (loadingObj != null)
        {
            loadingObj.SetActive(false);
        }
    }

    /// <summary>
    /// On failure, the placeholder image set by the row stays and only the spinner hides.
    /// </summary>
    public override void Failed()
    {
        if (loadingObj != null)
        {
            loadingObj.SetActive(false);
        }
    }
}


/// <summary>
/// One leaderboard entry, built either by the full constructor or by the empty constructor followed
/// by setJson. Its fields are exposed only through read-only properties.
/// </summary>
public class LeaderBoardItem
{
    LeaderboardItemType type;
    string profilePicUrl;
    string name;
    string xp;
    string rank;
    AVTAR_ID avtarId;
    Game_Avatar gameAvatar;
    string value; // for taking that such as like or number of person visited or trophy
    string userId;
    /// <summary>
    /// gameAvatar is not set here, so entries built this way keep the enum's default value.
    /// </summary>
    public LeaderBoardItem(LeaderboardItemType _type, string _profilePicUrl, string _Name, string _xp, string _rank, AVTAR_ID _avtarId, string _value, string _userID)
    {
        userId = _userID;
        value = _value;
        type = _type;
        profilePicUrl = _profilePicUrl;
        name = _Name;
        xp = _xp;
        rank = _rank;
        avtarId = _avtarId;
    }

    public LeaderBoardItem()
    {

    }


    /// <summary>
    /// Fills the entry from one JSON node of a leaderboard response. Avatar ids are read as ints
    /// and cast to their enums. Rank and value are read as ints and stored as decimal strings. Xp,
    /// picture url and user id are kept as read.
    /// </summary>
    public void setJson(LeaderboardItemType _type, JSONNode node)
    {
        type = _type;
        userId = node[MiveRiaConstants.ATTRIBUTE_USER_ID];
        xp = node[MiveRiaConstants.ATTRIBUTE_XP_LVL];
        profilePicUrl = node["picUrl"];
        avtarId = (AVTAR_ID)node["AvtarId"].AsInt;
        gameAvatar = (Game_Avatar)node[MiveRiaConstants.ATTRIBUTE_GAME_AVTAR].AsInt;
        name = node[MiveRiaConstants.ATTRIBUTE_USER_NAME];
        // The displayed name is whatever Util.getUserName returns for the raw name and user id, so
        // userId must be assigned first, as it is above.
        name = Util.getUserName(name, userId);
        rank = node[MiveRiaConstants.ATTRIBUTE_rank].AsInt.ToString();
         value = node[MiveRiaConstants.ATTRIBUTE_value].AsInt.ToString();
    }

    public string UserId
    {
        get { return userId; }
    }
    public string Value
    {
        get { return value; }
    }
    public string ProfilePicUrl
    {
        get { return profilePicUrl; }
    }

    public string Name
    {
        get { return name; }
    }
    public string Xp
    {
        get { return xp; }
    }
    public string Rank
    {
        get { return rank; }
    }
    public AVTAR_ID AvtarId
    {
        get { return avtarId; }
    }

    public Game_Avatar GameAvatar
    {
        get { return gameAvatar; }
    }
    public LeaderboardItemType Type
    {
        get { return type; }
    }
}

using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;
#if UNITY_IOS
using UnityEngine.iOS;
#endif
[System.Serializable]
public class PlayerProfile {
	//FROM BACKEnD
	static public FriendsProfile defaultFriend;
	static public string removeFriendId;
	static public string apporveFriendId;
	static public string visitFriendId;
	static public string defaultFriendId;


/// <summary>
/// /////////////////////////////// NEW DATA (Oct 30, 2019)
/// </summary>
	static private int likesCount = 1;
	public static int LikesCount {
		get {
			return likesCount;
		}
		set {
			likesCount = value;
			if (likesCount == 0) {
				likesCount = 1;
			}
			PlayerPrefs.SetInt (MiveRiaConstants.ATTRIBUTE_likes, likesCount);
			PlayerPrefs.Save ();
		}
	}

/// <summary>
/// /All User to User functionalities
/// </summary>
	static private List<FriendsProfile>friends = new List<FriendsProfile>();
	static private List<FriendsProfile>advertisedFriends = new List<FriendsProfile> ();
	static private Dictionary<string,Sprite>userPhotos = new Dictionary<string, Sprite>();
	static private List<FriendsProfile>unApporovedFriends = new List<FriendsProfile>();
	static private List<FriendsProfile>GiftFromFriends = new List<FriendsProfile>();
	static public List<string> GiftSentToFriends = new List<string> ();
	static Sprite profileImage;

	///New Data for Gifting and upgrading trolley
	private const int MaxGiftItemSendCount = 5;
	static private int giftItemSendCount = 0;
	static public int RemoveGiftAutoId;
	static public int MaxGiftItemCount { get  { 
			return ((MaxGiftItemSendCount * (Singleton<FtueManager>.Instance.TrolyUpgradeIndex + 1))-giftItemSendCount); 
		} 
	}
	static public int getMaxGiftCount() {
		return (MaxGiftItemSendCount * (Singleton<FtueManager>.Instance.TrolyUpgradeIndex + 1));
	}

	static public int getMaxGiftCountNext() {
		return (MaxGiftItemSendCount * (Singleton<FtueManager>.Instance.TrolyUpgradeIndex + 2));
	}

	static public int GiftItemSendCount {
		get {
			return giftItemSendCount;
		}
		set {
			giftItemSendCount = value;
			if (giftItemSendCount == 0) {
				GiftSentToFriends.Clear ();
				SaveGiftUserList ();
			}
			PlayerPrefs.SetInt (MiveRiaConstants.ATTRIBUTE_GiftSentCount, giftItemSendCount);
			PlayerPrefs.Save ();
		}
	}
	/// <summary>
	/// The gift hold time.
	/// </summary>
	static private long giftHoldTime = 0;
	static public long GiftHoldTime {
		get {
			return giftHoldTime;
		} set {
			giftHoldTime = value;
			PlayerPrefs.SetString (MiveRiaConstants.ATTRIBUTE_GiftHoldTime, giftHoldTime.ToString ());
			PlayerPrefs.Save ();
		}
	}
	static public void IncrementGiftItemSendCount() {
		giftItemSendCount++;
		if (GiftItemSendCount == 1) {
			GiftHoldTime = Util.getCurrentMillis (true);
		}
		PlayerPrefs.SetInt (MiveRiaConstants.ATTRIBUTE_GiftSentCount, giftItemSendCount);
		PlayerPrefs.Save ();
	}
	static public bool IsSendGiftActive() {
		if (giftItemSendCount < getMaxGiftCount ()) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Saves the gift user list.
	/// </summary>
	static public void SaveGiftUserList () {
		JSONObject jsonGiftUserList = new JSONObject ();
		JSONArray giftUserList = new JSONArray ();
		for (int i = 0; i < GiftSentToFriends.Count; i++) {
			giftUserList.Add (GiftSentToFriends [i]);
		}
		jsonGiftUserList.Add (MiveRiaConstants.ATTRIBUTE_IsGiftReceivedList, giftUserList);
		PlayerPrefs.SetString (MiveRiaConstants.ATTRIBUTE_IsGiftReceivedString, jsonGiftUserList.ToString ());
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Loads the gift user list.
	/// </summary>
	static public void loadGiftUserList () {
		GiftSentToFriends.Clear ();
		if (PlayerPrefs.HasKey (MiveRiaConstants.ATTRIBUTE_IsGiftReceivedString)) {
			JSONNode jsonGiftUserList = JSONNode.Parse (PlayerPrefs.GetString (MiveRiaConstants.ATTRIBUTE_IsGiftReceivedString));
			JSONArray giftUserList = jsonGiftUserList [MiveRiaConstants.ATTRIBUTE_IsGiftReceivedList].AsArray;
			for (int i = 0; i < giftUserList.Count; i++) {
				GiftSentToFriends.Add (giftUserList [i]);
			}
		}
	}

	//PLAYER
	AVTAR_ID avtarId;
	/// <summary>
	/// The game avatar.
	/// </summary>
	public Game_Avatar gameAvatar;
	public Game_Avatar GameAvatar {
		get { return gameAvatar; }
		set { gameAvatar = value; }
	}

	public AVTAR_ID AvtarId {
		get { return avtarId; }
		set { avtarId = value; }
	}
	/// <summary>
	/// Gets the friend for user I.
	/// </summary>
	/// <returns>The friend for user I.</returns>
	/// <param name="userID">User I.</param>
	static public FriendsProfile getFriendForUserID(string userID) {
		for (int i = 0; i < friends.Count; i++) {
			if (friends [i].UserID.Equals (userID)) {
				return friends [i];
			}
		}
		return null;
	}

	/// <summary>
	/// Gets the friend UNAPPORVEDFOR user I.
	/// </summary>
	/// <returns>The friend for user I.</returns>
	/// <param name="userID">User I.</param>
	static public FriendsProfile getFriendUnApporvedForUserID(string userID) {
		for (int i = 0; i < unApporovedFriends.Count; i++) {
			if (unApporovedFriends [i].UserID.Equals (userID)) {
				return unApporovedFriends [i];
			}
		}
		return null;
	}

	/// <summary>
	/// Removes the friend.
	/// </summary>
	/// <param name="userID">User I.</param>
	static public void removeFriend( string userID) {
		FriendsProfile p= getFriendForUserID (userID);
		if (p != null) {
			friends.Remove (p);
		}
	}

	/// <summary>
	/// Declines the request.
	/// </summary>
	/// <param name="userID">User I.</param>
	static public void declineRequest( string userID) {
		FriendsProfile p= getFriendUnApporvedForUserID (userID);
		if (p != null) {
			unApporovedFriends.Remove (p);
		}
	}

	/// <summary>
	/// Decline the specified userID.
	/// </summary>
	/// <param name="userID">User I.</param>
	static public void decline(string userID) {
		FriendsProfile p = getFriendForUserID (userID);
		if (p != null) {
			friends.Remove (p);
		}
	}

	
	/// <summary>
	/// Gets the user photo.
	/// </summary>
	/// <returns>The user photo.</returns>
	/// <param name="userID">User I.</param>
	static public Sprite getUserPhoto( string userID) {
		Sprite sp = null;
		userPhotos.TryGetValue (userID, out sp);
		return sp;
	}
	/// <summary>
	/// Adds the user photo.
	/// </summary>
	/// <param name="userID">User I.</param>
	/// <param name="sp">Sp.</param>
	static public void addUserPhoto(string userID,Sprite sp) {
		Sprite temp = null;
		bool isSuccess = userPhotos.TryGetValue (userID,out temp);
		if (isSuccess == false) { // add new image
			userPhotos.Add (userID, sp);
		} else { //overide
			if (sp == null) {
				sp = LoadAllAssets.DefaultProfileImageBoy;
			}
			userPhotos.Remove (userID);
			userPhotos.Add (userID, sp);
		}
	}
	/// <summary>
	/// Gets the friends.
	/// </summary>
	/// <value>The friends.</value>
	static public List<FriendsProfile> Friends {
		get {
			return friends;
		}
	}

	/// <summary>
	/// Gets the friends.
	/// </summary>
	/// <value>The friends.</value>
	static public List<FriendsProfile> UnApporvedFriends {
		get {
			return unApporovedFriends;
		}
	}
	/// <summary>
	/// Gets the friends.
	/// </summary>
	/// <value>The friends.</value>
	static public List<FriendsProfile> AdvertisedFriends {
		get {
			return advertisedFriends;
		}
	}
	static public void addAdvertisedFriends(JSONArray array) {
		advertisedFriends.Clear ();
		for (int i = 0; i < array.Count; i++) {
			FriendsProfile pp = new FriendsProfile ();
			pp.setData (array [i]);
			advertisedFriends.Add (pp);
		}
		if (UIManager.CurrentPage == UI_PAGES_ID.Advertisements) {
			AdvertisementManager.Instance.updateUI ();
		}
	}
	/// <summary>
	/// Adds the friends from the specified array.
	/// </summary>
	/// <param name="array">Array.</param>
	static public void addFriends(JSONArray array) {
		friends.Clear ();
		if(defaultFriend!=null)
			friends.Add (defaultFriend);
		for (int i = 0; i < array.Count; i++) {
			FriendsProfile pp = new FriendsProfile ();
			pp.setData (array [i]);
			if(defaultFriend!=null && pp.UserID.Equals(defaultFriend.UserID))
				continue;
			friends.Add (pp);
		}
	}
	static public void addunApprovedFriends(JSONArray array) {
		unApporovedFriends.Clear ();
		for (int i = 0; i < array.Count; i++) {
			FriendsProfile pp = new FriendsProfile ();
			pp.setData (array [i]);
			unApporovedFriends.Add (pp);
		}
	}
	/// <summary>
	/// Isbes the already friend request sent.
	/// </summary>
	/// <returns><c>true</c>, if already friend request sent was ised, <c>false</c> otherwise.</returns>
	/// <param name="array">Array.</param>
	static public bool isAlreadyFriendRequestSent(JSONArray array , string userId) {
		for (int i = 0; i < array.Count; i++) {
			if (array [i][MiveRiaConstants.ATTRIBUTE_USER_ID].Value.Equals (userId)) {
				return true;
			}
		}
		return false;
	}
	static public void addunApprovedFriend(FriendsProfile friend) {
		if (!isAlreadyAFriendUnapproved (friend)) {
			unApporovedFriends.Add (friend);
		}
	}
	/// <summary>
	/// Approves the friend.
	/// </summary>
	/// <param name="acceptFriendId">Accept friend identifier.</param>
	static public void approveFriend(string acceptFriendId) {
		if (unApporovedFriends.Count == 0) {
			return;
		}
		for(int i=0;i<unApporovedFriends.Count;i++){
			if(unApporovedFriends[i].UserID.Equals(acceptFriendId)){
				addApporvedFriend(unApporovedFriends[i]);
				unApporovedFriends.RemoveAt (i);
				break;
			}
		}
	}

	static public bool isAlreadyAFriendUnapproved(FriendsProfile p) {
		if (unApporovedFriends.Count == 0 || p == null) {
			return false;
		}
		for(int i=0;i<unApporovedFriends.Count;i++){
			if(unApporovedFriends[i].UserID.Equals(p.UserID)){
				return true;
			}
		}
		return false;
	}
	static public bool isAlreadyAFriend(FriendsProfile p) {
		if (friends.Count == 0 || p == null) {
			return false;
		}
		for(int i=0;i<friends.Count;i++){
			if(friends[i].UserID.Equals(p.UserID)){
				return true;
			}
		}
		return false;
	}

	static public void addCustomFriends(JSONArray array) {
		for (int i = 0; i < array.Count; i++) {
			FriendsProfile pp = new FriendsProfile ();
			pp.setData (array [i]);
			if (isAlreadyAFriend (pp)) {
				continue;
			}
			friends.Add (pp);
		}
	}

	static public void addApporvedFriend(FriendsProfile friend) {
		if (isAlreadyAFriend (friend)) {
			return;
		}
		friends.Add (friend);
	}
	static public void addDefaultFriend() {
		if(defaultFriend!=null)
			friends.Add (defaultFriend);
	}
	static public void removeDefaultFriend() {
		if(defaultFriend!=null)
			friends.Remove (defaultFriend);
	}
	static FriendsProfile selectedFriend;
	static public FriendsProfile SelectedFriend {
		get {
			return selectedFriend;
		}
		set {
			selectedFriend = value;
		}
	}
	static public Sprite ProfileImage {
		get {
			return profileImage;
		}
		set {
			profileImage = value;
		}
	}
	/// <summary>
	/// The raw profile image data.
	/// </summary>
	[SerializeField]
	byte[] rawProfileImageData;
	public byte[] RawProfileImageData {
		get {
			return rawProfileImageData;
		}
		set {
			rawProfileImageData = value;
		}
	}

	static public void resetSlotContrains(string slots) {
		int parsed;
		if (int.TryParse (slots, out parsed))
			DEFAULT_SLOTS = parsed;
	}
	//EVERY USER HAS ONLY LOCAL
	[SerializeField]
	List<SaleSlot>saleSlots = new List<SaleSlot> ();
	bool all_slots_sold = true;
	public bool All_Slots_Sold {
		get {
			return all_slots_sold;
		}
		set {
			all_slots_sold = value;
		}
	}
	int dataGlobalVersion;
	public int DataGlobalVersion {
		get {
			return dataGlobalVersion;
		}
		set {
			dataGlobalVersion = value;
		}
	}

	public static int MAX_SALE_SLOTS = 10;
	public static int DEFAULT_SLOTS = 5;
	/// <summary>
	/// The slot prices. It is used for adding new slots and how much is cost
	/// </summary>
	static public int[] slotPrices = new int[]{ 0, 0, 20, 20, 20, 20, 40, 60, 80, 100 }; 

	public List<SaleSlot> SaleSlots {
		get {
			return saleSlots;
		}
	}
	private PlayerProfile() {
		init ();
	}

	private void init(){
		saleSlots.Clear ();
		for (int i = 0; i < DEFAULT_SLOTS; i++) {
			saleSlots.Add(new SaleSlot (i, -1,0,0));
		}
	}

	static private string fileName="PlayerProfile.txt";
	static private PlayerProfile instance;
	public static PlayerProfile getInstance(){
		loadData ();
		return instance;
	}
	/// <summary>
	/// Loads the data.
	/// </summary>
	public static void loadData() {
		if (instance == null) {
			PlayerProfile temp = Util.ReadFromBinaryFile<PlayerProfile> (AdsManager.FilePath + fileName);
			if (temp == null) {
				instance = new PlayerProfile ();
			} else {
				instance = temp;
			}
			loadSpriteFromRawData(instance.RawProfileImageData);
		}
	}
	/// <summary>
	/// Loads the sprite from raw data.
	/// </summary>
	/// <param name="raw">Raw.</param>
	private static void loadSpriteFromRawData(byte[] raw) {
		if (raw != null) {
			Texture2D tex = new Texture2D (16, 16, TextureFormat.PVRTC_RGBA4, false);
			tex.LoadRawTextureData (raw);
			tex.Apply ();
			ProfileImage = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), Vector2.one / 2);
		}
	}
	long lastSavedTime=-1;
	/// <summary>
	/// Gets the last saved time.
	/// </summary>
	/// <value>The last saved time.</value>
	public long LastSavedTime {
		get {
			return lastSavedTime;
		}
	}
	///<sumary>
	///Saves the data.
	///</summary>
	public void saveData() {
		if (!Util.getCurrentSceneName ().Equals (SupermallConstants.StoryBoard_SCENE_NAME)) {
			lastSavedTime = Util.getCurrentMillis (true);
		}
		Util.WriteToBinaryFile<PlayerProfile> (AdsManager.FilePath + fileName, this, false);
	}
	/*
	*
	* *
	* 
	* PLAYER DETAIL handling
	*/
	string accessToken = "None";
	string picture_url =  "None";
	string userName = "None";
	string fbid = string.Empty;
	string googleid = string.Empty;
	string userid = "-1";
	string country = "None";
	string mode="Guest";
	public string Mode {
		get {
			return mode;
		}
		set {
			mode = value;
		}
	}
	public bool isUserPresent() {
		if (userid != null && !userid.Equals ("-1")) {
			return true;
		}
		return false;
	}

	public string Country {
		get {
			return country;
		}
		set {
			country = value;
		}
	}

	public string UserID {
		get {
			return userid;
		}
		set {
			userid = value;
		}
	}

	public string UserName {
		get {
			return userName;
		}
		set {
			userName = value;
		}
	}

	public string Googleid {
		get {
			return googleid;
		}
		set {
			googleid = value;
		}
	}

	public string Fbid {
		get {
			return fbid;
		}
		set {
			fbid = value;
		}
	}

	public string Picture_url {
		get {
			if (picture_url == null) {
				picture_url = "None";
			}
			return picture_url;
		}
		set {
			if (value == null) {
				picture_url = "None";
			}
			picture_url = value;
		}
	}

	public string AccessToken {
		get {
			return accessToken;
		}
		set {
			accessToken = value;
		}
	}

	public void initAtCreateGuest(string id,string name) {
		userName = name;
	}
	/// <summary>
	/// Resets all identifiers at guest.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void resetAllIdsAtGuest(string id) {
		userid = id;
	}
	/// <summary>
	/// Resets all identifiers at facebook.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void resetAllIdsAtFacebook(string id) {
		//facebook id
		fbid = id;
	}
	public JSONObject getJson() {
		JSONObject obj = new JSONObject();
		JSONArray array = new JSONArray ();
		for (int i = 0; i < saleSlots.Count; i++) {
			array.Add (saleSlots [i].getJson ());
		}
		obj.Add("all_items_sold",new JSONBool(All_Slots_Sold));
        obj.Add("sale_slots", array);
        obj.Add("AvtarId", new JSONNumber((int)avtarId));
		obj.Add (MiveRiaConstants.ATTRIBUTE_GAME_AVTAR, new JSONNumber (((int)gameAvatar)));
        return obj;
    }
	/// <summary>
	/// Handles all slots sold variable.
	/// </summary>
	public void handleAllSlotsSoldVariable() {
		bool all_sold_flag = true;
		for (int i = 0; i < saleSlots.Count; i++) {
			if ((saleSlots [i].ItemToBeSold != -1) && (!saleSlots [i].isBaught)) {
				all_sold_flag = false;
				break;
			}
		}
		All_Slots_Sold = all_sold_flag;
	}

	/// <summary>
	/// Sets the json.
	/// </summary>
	/// <param name="node">Node.</param>
	/// <param name="addNotification">If set to <c>true</c> add notification.</param>
	public void setJson(JSONNode node, bool addNotification = true) {
		if (node != null) {
			JSONArray array = node ["sale_slots"].AsArray;
			saleSlots.Clear ();
			for (int i = 0; i < array.Count; i++) {
				SaleSlot slot = new SaleSlot ();
				slot.setJson (array [i].AsObject, addNotification);
				saleSlots.Add (slot);
			}
            if(node["all_items_sold"]!=null) {
				All_Slots_Sold = node ["all_items_sold"].AsBool;
			}
			if (node ["AvtarId"] != null) {
				AvtarId = (AVTAR_ID)node ["AvtarId"].AsInt;
            }
			if (node [MiveRiaConstants.ATTRIBUTE_GAME_AVTAR] != null) {
				GameAvatar = (Game_Avatar)node [MiveRiaConstants.ATTRIBUTE_GAME_AVTAR].AsInt;;
			}
        }
    }
	public void setSaleSlot(JSONObject ja) {
		if (ja != null) {
			for (int i = 0; i < saleSlots.Count; i++) {
				SaleSlot slot = saleSlots [i];
				if (slot.SaleID == ja ["SaleID"].AsInt) {
					slot.setJson (ja, true);
				}
			}
		}
	}

	/// <summary>
	/// Adds new Slot No adDs
	/// </summary>
	public void addSlot() {
		saleSlots.Add (new SaleSlot (saleSlots.Count, -1,0,0));
		Singleton<HttpRequestHandler>.Instance.addHttpRequest (HTTP_STATE.UPDATE_SALE_SLOTS, null, null, null);
		JSONObject broadcastMsg =new JSONObject();
		JSONObject additionalData = new JSONObject ();
		additionalData.Add (MiveRiaConstants.ATTRIBUTE_USER_ID, PlayerProfile.getInstance().UserID);
		additionalData.Add ("sale_slots", PlayerProfile.getInstance().getJson());
		additionalData.Add ("NotificationType", (int)NOTIFICATION_TYPE.NOTIFICATION_SALE_UPDATED);
		broadcastMsg.Add (MiveRiaConstants.ATTRIBUTE_additionalData, additionalData);
		Singleton<HttpRequestHandler>.Instance.addHttpRequest (HTTP_STATE.SEND_NOTIFICATION_FOR_UPDATE_SALE, null, null, broadcastMsg);
		Singleton<CustomAnalytics>.Instance.SaleSlotIncremeneted();
	}

	/// <summary>
	/// Gets the sold count Item count that are sold
	/// </summary>
	/// <returns>The sold count.</returns>
	public int getSoldCount() {
		int count = 0;
		for (int i = 0; i < saleSlots.Count; i++) {
			if (saleSlots [i].isBaught)
				count++;
		}
		return count;
	}
	/// <summary>
	/// Gets the sold price.
	/// </summary>
	/// <returns>The sold price.</returns>
	public int getSoldPrice() {
		int count = 0;
		for (int i = 0; i < saleSlots.Count; i++) {
			if (saleSlots [i].isBaught)
				count+=saleSlots[i].Price;
		}
		return count;
	}
	/// <summary>
	/// Gets the item sale count. Item that are not sold
	/// </summary>
	/// <returns>The item sale count.</returns>
	public int getItemSaleCount() {
		int count = 0;
		for (int i = 0; i < saleSlots.Count; i++) {
			if (!saleSlots [i].isBaught && saleSlots [i].ItemToBeSold!=-1)
				count++;
		}
		return count;
	}

	/// <summary>
	/// The get gift from friends property.
	/// </summary>
	static public List<FriendsProfile> GiftFromFriendsList {
		get {
			return GiftFromFriends;
		}
	}

	/// <summary>
	/// Gets the friend for user I.
	/// </summary>
	/// <returns>The friend for user I.</returns>
	/// <param name="userID">User I.</param>
	static public FriendsProfile getGiftFromFriendsOfUserID(string userID, int giftAutoId) {
		for (int i = 0; i < GiftFromFriends.Count; i++) {
			if (GiftFromFriends [i].UserID.Equals (userID) && GiftFromFriends [i].GiftAutoId == giftAutoId) {
				return GiftFromFriends [i];
			}
		}
		return null;
	}
	/// <summary>
	/// Adds the gift send friends.
	/// </summary>
	/// <param name="array">Array.</param>
	static public void addGiftSendFriends(JSONArray array) {
		GiftFromFriends.Clear ();
		for (int i = 0; i < array.Count; i++) {
			if (i == 0) {
				ToastManager.Instance.addToast (TOST_TYPE.GIFT_RECIEVED);
			}
			FriendsProfile pp = new FriendsProfile ();
			pp.setGiftData (array [i]);
            GiftFromFriends.Add (pp);
		}
	}
    /// <summary>
    /// Adds the gift send friend.
    /// </summary>
    /// <param name="friend">Friend.</param>
    static public void addGiftSendFriend(FriendsProfile friend) {
        GiftFromFriends.Add (friend);
    }
	/// <summary>
	/// Approves the gift.
	/// </summary>
	/// <param name="acceptFriendId">Accept friend identifier.</param>
	/// <param name="giftAutoId">Gift auto identifier.</param>
	static public void approveGift(string acceptFriendId, int giftAutoId) {
		if (GiftFromFriends.Count == 0) {
			return;
		}
		for(int i=0;i<GiftFromFriends.Count;i++){
			if(GiftFromFriends[i].UserID.Equals(acceptFriendId) && GiftFromFriends[i].GiftAutoId == giftAutoId ){
				GiftFromFriends.RemoveAt (i);
				break;
			}
		}
	}

	/// <summary>
	/// Declines the gift.
	/// </summary>
	/// <param name="userID">User I.</param>
	/// <param name="giftAutoId">Gift auto identifier.</param>
	static public void declineGift( string userID, int giftAutoId) {
		FriendsProfile p= getGiftFromFriendsOfUserID (userID, giftAutoId);
		if (p != null) {
			GiftFromFriends.Remove (p);
		}
	}
}

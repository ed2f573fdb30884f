/*
 * Runs a tabbed social panel (tabs 0 to 3: to-do tasks, achievements, friends, leaderboards) whose
 * rows all go into one shared scroll content parent. A tab switch goes SelectTab, then the select
 * coroutine, then OnDisable to clear the old content, a one-frame wait, and actualSelectTab to
 * build the new tab. selectedTab carries the request between these steps and returns to -1
 * afterwards. The to-do tab shows only four pooled task rows when there are more than ten tasks,
 * and scrollChanged adds the rest one at a time. The friends tab records each friend slot in
 * addedFriendList, which the gift methods and Update index into.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Facebook.Unity;

public class SocialManager : MonoBehaviour
{
	public GameAvatarSelectionManager avatarManager;
	public Image plusImage;
	public Image profileImage;
	/// <summary>
	/// Awake sets this to the most recently awakened component, so Instance is null before any
	/// Awake has run.
	/// </summary>
	static SocialManager instance;

	public static SocialManager Instance{ get { return instance; } }

	public Color selectedTabBgColor;
	public Color normalTabBgColor;
	public GameObject confetti;
	public Sprite defaultSprite;
    public Sprite selectedSprite;
	public Image[] tabBgImages;
	public Image[] tabArrowImages;
	public Text[] tabTexts;
	public Text titleText;
	public GameObject taskItem;
	public AchivementUI achivementItem;
	public GameObject SocialUiMessege;

	public Transform contentParent;
	public ScrollRect scrollRect;
	public LeaderBoardHandler leaderBoardHandler;
	/// <summary>
	/// Update resets the sent-gift count once the time since PlayerProfile.GiftHoldTime reaches
	/// this many milliseconds.
	/// </summary>
	const long GIFT_ACTIVATION_MAX_TIME = 43200000; //1000L * 60 * 60 * 12;
	string animationParameter = "MallUpgradeIndex";

	public GameObject todoObject;
	public GameObject achivementsObject;
	public GameObject watchVideoItem;

	public FacebookMessegeSocialHandler facebookMessege;

	public  FriendsHorizontalHandler friends;
	public SocialExtraHandler socialExtraItem;
	public FriendRequestUI freindsRequest;
	public GiftRecieved giftRecieved;
	public Text likesCountText;
	public Text GiftCount;
	public GameObject GiftCountGameObject;
	/// <summary>
	/// Position in addedFriendList of the friend being gifted, or -1 for none; GiftSucessFullySend
	/// uses it and then sets it back to -1.
	/// </summary>
	public static int GiftSelectedIndex = -1;
	public static bool isAchivementHelpenabled = false;
	public static bool isTodoTaskHelpActivated = false;

	private int	selectedTab;
	/// <summary>
	/// Last tab actually built; scrollChanged loads more tasks only while this is 0.
	/// </summary>
	private int tabActual = -1;
	int itemsCreated;
	/// <summary>
	/// Pooled rows currently in use; OnDisable hands each one back to the pool.
	/// </summary>
	public List<TaskItemUI> taskItemsFromPool = new List<TaskItemUI>();
	Vector3 positionToSet = Vector3.zero;

    /// <summary>
    /// Friend slots in the order the friends tab filled them, so a slot's position equals the
    /// addedIndex given to SetData.
    /// </summary>
    private List<FriendsHorizontalHandler.Friend> addedFriendList = new List<FriendsHorizontalHandler.Friend>();

	void Awake()
	{
		instance = this;
	}

	/*
	 * Update gifts Sent Count
	 */
	public void SetGiftText ()
	{
		GiftCount.text = String.Empty + PlayerProfile.MaxGiftItemCount;
	}

	/// <summary>
	/// Switching off first makes the re-enable count even when confetti is already active, because
	/// SetActive(true) on an active object does nothing.
	/// </summary>
	public void EnabledConfetti()
	{
		if (confetti.activeSelf)
		{
			confetti.SetActive (false);
		}
		confetti.SetActive (true);
	}

	/// <summary>
	/// Labels the tabs and the likes count, leaves the tab choice to a coroutine that runs a frame
	/// later, then refreshes the profile image and gift count.
	/// </summary>
	void OnEnable () 
	{
		plusImage.gameObject.SetActive (true);
		tabTexts [0].text =  SupermallConstants.To_do;
		tabTexts [1].text = SupermallConstants.Achievements;
		tabTexts [2].text = SupermallConstants.Friends;
		tabTexts [3].text = SupermallConstants.Leaderboards;
		tabTexts [0].font = Assets.SimpleLocalization.Localise.getFont();
		tabTexts [1].font = Assets.SimpleLocalization.Localise.getFont();
		tabTexts [2].font = Assets.SimpleLocalization.Localise.getFont();
		tabTexts [3].font = Assets.SimpleLocalization.Localise.getFont();

		// Zero likes shows placeholder text instead of the number 0.
		if (PlayerProfile.LikesCount == 0) {
			likesCountText.text = SupermallConstants.No_Likes_yet;
			likesCountText.font = Assets.SimpleLocalization.Localise.getFont ();
		} else {
			likesCountText.text = PlayerProfile.LikesCount.ToString ();
			likesCountText.font = Assets.SimpleLocalization.Localise.getFont ();
		}
			StartCoroutine(OnEnableCoroutine());
		setProfileImage ();
		SetGiftText ();
	}

	/// <summary>
	/// A Facebook avatar uses the cached profile sprite. Without one, a null URL or the text "None"
	/// falls back to the NONE avatar, and any other URL queues a profile image download. Any other
	/// avatar shows its own sprite.
	/// </summary>
	public void setProfileImage ()
	{
		if (PlayerProfile.getInstance ().GameAvatar == Game_Avatar.FACEBOOK) {
			if (PlayerProfile.ProfileImage != null) {
				profileImage.sprite = PlayerProfile.ProfileImage;
			} else {
				if (PlayerProfile.getInstance ().Picture_url == null || (PlayerProfile.getInstance ().Picture_url != null && PlayerProfile.getInstance ().Picture_url.Equals ("None"))) {
					profileImage.sprite = LoadAllAssets.getAvatarImage (Game_Avatar.NONE);
				} else {
					Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.DOWNLOAD_PROFILE_IMAGE, null, null, null);
				}
			}
		} else {
			profileImage.sprite = LoadAllAssets.getAvatarImage (PlayerProfile.getInstance ().GameAvatar);
		}
	}

	/// <summary>
	/// Waits one frame, sorts achievements, then picks tab 1 when achievement help is on or only
	/// achievements can be collected. Every other case picks tab 0, whether or not there are tasks.
	/// </summary>
	IEnumerator OnEnableCoroutine()
	{
		yield return null;
		ToDoHandler.getInstance ().Achivements.Sort ();
		confetti.SetActive (false);
		if (isAchivementHelpenabled) {
			SelectTab (1);
		} else if (ToDoHandler.getInstance ().IsOnlyAchivementAvailableToCollect ()) {
			SelectTab (1);
		}
		else if (ToDoHandler.getInstance().Tasks.Count > 0)
		{
			SelectTab (0);
		}
		else {
			SelectTab (0);
		} 
		yield return null;
	}

	/// <summary>
	/// Does nothing unless a tab request is pending. The frame after OnDisable lets the deferred
	/// Destroy calls finish before actualSelectTab fills contentParent again.
	/// </summary>
	IEnumerator select()
	{
		if (selectedTab != -1) {
			OnDisable ();
			yield return null;
			tabActual = selectedTab;
			actualSelectTab ();
			selectedTab = -1;
			yield return null;
		}
	}

	/// <summary>
	/// Ignored while either help flag is set; with the avatar chooser open, the click closes only
	/// the chooser.
	/// </summary>
	public void close()
	{
		SoundManager.Stop(SOUND.BTN_CLICK);
		SoundManager.Play(SOUND.BTN_CLICK);
		if (isAchivementHelpenabled || isTodoTaskHelpActivated)
			return;
		
		if (avatarManager.gameObject.activeSelf) {
			avatarManager.close ();
		} else {
			MapEngine.Instance.disableSocialUiCount(-1);
			UIManager.HidePage (UI_PAGES_ID.SocialUi);
		}
	}

	public void SelectTab(int i)
	{
		selectedTab = i;
		StartCoroutine (select ());
	}

	/// <summary>
	/// select also calls this directly to clear the current tab. Index-based destruction works
	/// because Destroy is deferred to the end of the frame, so childCount does not shrink during
	/// the loop. Every child still under contentParent at that point is destroyed.
	/// </summary>
	void OnDisable()
	{
		leaderBoardHandler.gameObject.SetActive(false);
		achivementsObject.SetActive (false);
		scrollRect.enabled = false;
		for(int i =0;i<taskItemsFromPool.Count;i++)
		{
			Singleton<GameObjectPooling>.Instance.addBackToTaskPool(taskItemsFromPool[i] );
		}

		for (int i = 0; i < contentParent.childCount; i++) {
			Destroy (contentParent.GetChild(i).gameObject );
		}
		todoObject.SetActive (false);
		taskItemsFromPool.Clear();
	}

	/// <summary>
	/// A y of 0 or below is the bottom of the scroll range. Each such event on tab 0 adds one more
	/// task. For example, with 15 tasks and 4 shown, reaching the bottom adds the fifth, then the
	/// sixth, and so on.
	/// </summary>
	public void scrollChanged(Vector2 scrollChanged)
	{
		if (scrollChanged.y <= 0 && itemsCreated < ToDoHandler.getInstance().Tasks.Count && tabActual == 0)
		{
			addTask();
		}
	}
	/// <summary>
	/// Shows Tasks[itemsCreated] in a pooled row and picks the icon by task type. A type outside
	/// the four handled gets no setData call but is still activated and counted.
	/// </summary>
	void addTask()
	{

		if (itemsCreated < ToDoHandler.getInstance().Tasks.Count)
		{
			TodoTask tt = ToDoHandler.getInstance().Tasks[itemsCreated];
			TaskItemUI ti = Singleton<GameObjectPooling>.Instance.getTodoTaskObject();
			taskItemsFromPool.Add(ti);
			ti.transform.SetParent(contentParent, false);
			Vector3 t = ti.transform.localPosition;
			// Only z is zeroed; the layout keeps control of x and y.
			t.z = 0;
			ti.transform.localPosition = t;
			ti.transform.localScale = Vector3.one;

			if ((int)tt.Type == (int)TaskType.Create_Factory)
			{
				ti.setData(LoadAllAssets.GetFactoryIcon((FACTORY_TYPE)tt.ItemID), tt.Title, tt.Msg, tt.Type, tt.ItemID, tt.Target);

			}
			else if (tt.Type == TaskType.Create_Product)
			{
				ti.setData(LoadAllAssets.GetProductIconO(Inventory.GetProduct(tt.ItemID).OrganincProductIconName), tt.Title, tt.Msg, tt.Type, tt.ItemID, tt.Target);
			}
			else if (tt.Type == TaskType.Collect_Product)
			{
				ti.setData(LoadAllAssets.GetProductIconO(Inventory.GetProduct(tt.ItemID).OrganincProductIconName), tt.Title, tt.Msg, tt.Type, tt.ItemID, tt.Target);
			}
			else if (tt.Type == TaskType.Create_DeCoratve)
			{
				ti.setData(LoadAllAssets.GetDecorativeIcon((Decorative_type)tt.ItemID), tt.Title, tt.Msg, tt.Type, tt.ItemID, tt.Target);
			}
			ti.gameObject.SetActive(true);
			itemsCreated += 1;
		}
	}
	/// <summary>
	/// Once at least one gift has been sent and the hold time has elapsed, clears the count and
	/// each recorded friend's received flag and shows child 1 on every gift button.
	/// </summary>
	void Update()
	{
		if (PlayerProfile.GiftItemSendCount > 0 && Util.getCurrentMillis (true) - PlayerProfile.GiftHoldTime >= GIFT_ACTIVATION_MAX_TIME) {
			PlayerProfile.GiftItemSendCount = 0;
			for (int i = 0; i < addedFriendList.Count; i++) {
				addedFriendList [i].friend.IsRecievedGift = false;
				addedFriendList [i].GiftButton.transform.GetChild (0).gameObject.SetActive (false);
				addedFriendList [i].GiftButton.transform.GetChild (1).gameObject.SetActive (true);
				addedFriendList [i].GiftButton.transform.GetChild (2).gameObject.SetActive (false);
			}
			Instance.SetGiftText ();
		}
	}

	/*
	 * Check Friends Availability/Gift Sent 
	 */
	public void CheckFriendGiftItem ()
	{
		for (int i = 0; i < addedFriendList.Count; i++) {
			if (addedFriendList [i].friend.IsRecievedGift) {
				addedFriendList [i].GiftButton.transform.GetChild (0).gameObject.SetActive (false);
				addedFriendList [i].GiftButton.transform.GetChild (1).gameObject.SetActive (false);
				addedFriendList [i].GiftButton.transform.GetChild (2).gameObject.SetActive (true);
			} else {
				addedFriendList [i].GiftButton.transform.GetChild (0).gameObject.SetActive (true);
				addedFriendList [i].GiftButton.transform.GetChild (1).gameObject.SetActive (false);
				addedFriendList [i].GiftButton.transform.GetChild (2).gameObject.SetActive (false);
			}
		}
	}

	/*
	 * Notes - Updates the Gift/friends tab items after sucessfully sending the gift
	 */
	public void GiftSucessFullySend ()
	{
		// Works only when a friend is selected. It marks that slot as gifted, stores the UserID
		// and saves the list, then counts the send. If IsSendGiftActive is now false, every slot
		// is refreshed; otherwise only the selected one switches to child 2.
		if (GiftSelectedIndex != -1) {
			addedFriendList [GiftSelectedIndex].friend.IsRecievedGift = true;
			PlayerProfile.GiftSentToFriends.Add (addedFriendList [GiftSelectedIndex].friend.UserID);
			PlayerProfile.SaveGiftUserList ();
			PlayerProfile.IncrementGiftItemSendCount ();
			if (!PlayerProfile.IsSendGiftActive ()) {
				Instance.CheckFriendGiftItem ();
			} else {
				addedFriendList [GiftSelectedIndex].GiftButton.transform.GetChild (0).gameObject.SetActive (false);
				addedFriendList [GiftSelectedIndex].GiftButton.transform.GetChild (1).gameObject.SetActive (false);
				addedFriendList [GiftSelectedIndex].GiftButton.transform.GetChild (2).gameObject.SetActive (true);
			}

			Instance.SetGiftText ();
			// Clearing the index makes a repeated call do nothing.
			GiftSelectedIndex = -1;
		}
	}

	/// <summary>
	/// Resets every tab to its unselected look, then builds the tab in selectedTab. The chosen
	/// tab's text gets normalTabBgColor while the others get selectedTabBgColor.
	/// </summary>
	void actualSelectTab()
	{
		itemsCreated = 0;
		for (int i = 0; i < tabBgImages.Length; i++) {
			Image tabBgImage = tabBgImages [i];
			tabBgImage.sprite = defaultSprite;
			tabArrowImages [i].enabled = false;
			tabTexts [i].color = selectedTabBgColor;

		}
		GiftCountGameObject.SetActive (false);
		switch (selectedTab) {
		case 0:
			tabArrowImages [0].enabled = true;
			tabBgImages [0].sprite = selectedSprite;
			titleText.text = tabTexts [0].text;
			titleText.font = Assets.SimpleLocalization.Localise.getFont ();
			tabTexts [0].color = normalTabBgColor;
			ToDoHandler.getInstance().Tasks.Sort();
			// Placed after the sort so the sort cannot undo this reordering.
			ToDoHandler.getInstance().MoveTaskToLast(TaskType.Create_Factory, 20);
			todoObject.SetActive (true);
			// At XP 2, if a Create_Factory task with item 5 exists, it is moved to the front of
			// the list.
			if (XP.CurrentXP == 2 && ToDoHandler.getInstance().Contains(5, TaskType.Create_Factory))
			{
				TodoTask task = ToDoHandler.getInstance().getTask(5, TaskType.Create_Factory);
				bool isRemove = ToDoHandler.getInstance().Tasks.Remove(task);
				if (isRemove)
				{
					ToDoHandler.getInstance().Tasks.Insert(0, task);
				}
			}
			// Create_Product tasks whose product is already OrganicCreated are removed from the
			// Tasks list itself. They are collected first so the indexed loop does not change the
			// list it is walking.
			List<TodoTask> temp = new List<TodoTask>();
			for (int i = 0; i < ToDoHandler.getInstance().Tasks.Count; i++)
			{
				TodoTask tasks = ToDoHandler.getInstance().Tasks[i];
				if (tasks.Type == TaskType.Create_Product)
				{
					ProductInfo product = Inventory.GetProduct(tasks.ItemID);
					if (product.OrganicCreated)
					{
						temp.Add(tasks);
					}
				}
			}
			for (int i = 0; i < temp.Count; i++)
			{
				ToDoHandler.getInstance().Tasks.Remove(temp[i]);
			}
			temp.Clear();
			temp = null;
			itemsCreated = 0;
			// Friend requests and received gifts are added before any task row, so they appear
			// above the tasks.
			for (int i = 0; i < PlayerProfile.UnApporvedFriends.Count; i++)
			{
				var frndRequest = Instantiate(freindsRequest);
				frndRequest.transform.SetParent (contentParent, false);
				frndRequest.transform.localScale = Vector3.one;
				frndRequest.setData (PlayerProfile.UnApporvedFriends [i]);
				frndRequest.gameObject.SetActive (true);
			}

			for(int i=0;i<PlayerProfile.GiftFromFriendsList.Count;i++){
				var gift=Instantiate (giftRecieved);
				gift.transform.SetParent (contentParent, false);
				gift.transform.localScale = Vector3.one;
				gift.setData (PlayerProfile.GiftFromFriendsList [i]);
				gift.gameObject.SetActive (true);
			}
			// More than ten tasks gives only the first four rows, and scrollChanged adds the rest
			// starting at itemsCreated 4. Ten or fewer are all built now. For example, 11 tasks
			// show 4 at first, while 10 show all 10.
			if (ToDoHandler.getInstance().Tasks.Count > 10)
			{
				for (int i = 0; i < 4; i++)
				{
					itemsCreated += 1;
					TodoTask tt = ToDoHandler.getInstance().Tasks[i];
					TaskItemUI ti = Singleton<GameObjectPooling>.Instance.getTodoTaskObject();
					taskItemsFromPool.Add(ti);
					ti.transform.SetParent(contentParent, false);
					Vector3 t = ti.transform.localPosition;
					t.z = 0;
					ti.transform.localPosition = t;
					ti.transform.localScale = Vector3.one;
					if ((int)tt.Type == (int)TaskType.Create_Factory)
					{
						ti.setData(LoadAllAssets.GetFactoryIcon((FACTORY_TYPE)tt.ItemID), tt.Title, tt.Msg, tt.Type, tt.ItemID, tt.Target);

					}
					else if (tt.Type == TaskType.Create_Product)
					{
						ti.setData(LoadAllAssets.GetProductIconO(Inventory.GetProduct(tt.ItemID).OrganincProductIconName), tt.Title, tt.Msg, tt.Type, tt.ItemID, tt.Target);
					}
					else if (tt.Type == TaskType.Collect_Product)
					{
						ti.setData(LoadAllAssets.GetProductIconO(Inventory.GetProduct(tt.ItemID).OrganincProductIconName), tt.Title, tt.Msg, tt.Type, tt.ItemID, tt.Target);
					}
					else if (tt.Type == TaskType.Create_DeCoratve)
					{
						ti.setData(LoadAllAssets.GetDecorativeIcon((Decorative_type)tt.ItemID), tt.Title, tt.Msg, tt.Type, tt.ItemID, tt.Target);
					}
					ti.gameObject.SetActive(true);
					scrollRect.verticalNormalizedPosition = 1;
				}
			}
			else {
				for (int i = 0; i < ToDoHandler.getInstance().Tasks.Count; i++)
				{
					itemsCreated += 1;
					TodoTask tt = ToDoHandler.getInstance().Tasks[i];
					TaskItemUI ti = Singleton<GameObjectPooling>.Instance.getTodoTaskObject();
					taskItemsFromPool.Add(ti);
					ti.transform.SetParent(contentParent, false);
					Vector3 t = ti.transform.localPosition;
					t.z = 0;
					ti.transform.localPosition = t;
					ti.transform.localScale = Vector3.one;
					if ((int)tt.Type == (int)TaskType.Create_Factory)
					{
						ti.setData(LoadAllAssets.GetFactoryIcon((FACTORY_TYPE)tt.ItemID), tt.Title, tt.Msg, tt.Type, tt.ItemID, tt.Target);

					}
					else if (tt.Type == TaskType.Create_Product)
					{
						ti.setData(LoadAllAssets.GetProductIconO(Inventory.GetProduct(tt.ItemID).OrganincProductIconName), tt.Title, tt.Msg, tt.Type, tt.ItemID, tt.Target);
					}
					else if (tt.Type == TaskType.Collect_Product)
					{
						ti.setData(LoadAllAssets.GetProductIconO(Inventory.GetProduct(tt.ItemID).OrganincProductIconName), tt.Title, tt.Msg, tt.Type, tt.ItemID, tt.Target);
					}
					else if (tt.Type == TaskType.Create_DeCoratve)
					{
						ti.setData(LoadAllAssets.GetDecorativeIcon((Decorative_type)tt.ItemID), tt.Title, tt.Msg, tt.Type, tt.ItemID, tt.Target);
					}
					ti.gameObject.SetActive(true);
					scrollRect.verticalNormalizedPosition = 1;
				}
			}

			// With zero or one task left, filler rows follow: a spin wheel prompt when it is
			// available, a sell-items prompt, and a watch-video item when an ad can play and is
			// loaded.
			if (ToDoHandler.getInstance().Tasks.Count <= 1)
			{
				if (SpinWheelUIHandler.isSpinWheelAvaible()) {
					var data = Instantiate (this.SocialUiMessege);
					data.transform.SetParent (contentParent, false);
					data.transform.localScale = Vector3.one;
					SocialUiMessege msg = data.GetComponent <SocialUiMessege> ();
					msg.setData (Util.AppendString (SupermallConstants.Spin_Wheel), SupermallConstants.Spin_Wheel_Msg, true);

				}

				var bg = Instantiate (this.SocialUiMessege);
				bg.transform.SetParent (contentParent, false);
				bg.transform.localScale = Vector3.one;
				SocialUiMessege tt = bg.GetComponent <SocialUiMessege> ();
				// For Hindi, the Items word goes before Sell.
				if (Assets.SimpleLocalization.LocalizationManager.Language.Equals ("Hindi")) {
					tt.setData (Util.AppendString (SupermallConstants.Items + " " + SupermallConstants.Sell), SupermallConstants.Try_selling_items);
				} else {
					tt.setData (Util.AppendString (SupermallConstants.Sell + " " + SupermallConstants.Items), SupermallConstants.Try_selling_items);
				}


				if (AdsManager.Instance.canUserPlayVideo () && AdsManager.Instance.isAdLoaded ()) {
					var variable = Instantiate (watchVideoItem);
					variable.transform.SetParent (contentParent, false);
					variable.transform.localScale = Vector3.one;
				}

			}

			// OnDisable switched scrolling off, so it is turned back on here and scrolled to the
			// top.
			scrollRect.enabled = true;
			scrollRect.verticalNormalizedPosition = 1;
			break;
		case 1:
			tabArrowImages [1].enabled = true;
			tabBgImages [1].sprite = selectedSprite;
			titleText.text = tabTexts [1].text;
			titleText.font = Assets.SimpleLocalization.Localise.getFont ();
			tabTexts [1].color =  normalTabBgColor;
			AchivementUI.alreadyhandActivated = false;
			achivementsObject.SetActive (true);
			break;
		case 2:
		{
			GiftCountGameObject.SetActive (true);
			// Clearing the list keeps its positions in step with addedIndex, which restarts at 0.
			addedFriendList.Clear ();
			todoObject.SetActive (true);
			tabArrowImages [2].enabled = true;
			tabBgImages [2].sprite = selectedSprite;
			titleText.text = tabTexts [2].text;
			titleText.font = Assets.SimpleLocalization.Localise.getFont ();
			tabTexts [2].color = normalTabBgColor;
			var sData = Instantiate (this.socialExtraItem);
			sData.transform.SetParent (contentParent, false);
			sData.transform.localScale = Vector3.one;
			sData.setData ();
			int addedIndex = 0;
			int i = 0;
			// Friends are packed into rows of frnd.friends.Length slots, and i carries on across
			// rows. With 7 friends and 3 slots the rows hold 3, 3 and 1, and the last row's spare
			// slots get no data.
			while (i < PlayerProfile.Friends.Count)
			{
				var frnd = Instantiate (friends);
				// Setting parent directly keeps the world position, unlike the SetParent(...,
				// false) calls elsewhere.
				frnd.transform.parent = contentParent;
				frnd.transform.localScale = Vector3.one;
				int j = 0;
				while (j < frnd.friends.Length)
				{
					if (i < PlayerProfile.Friends.Count) {
						frnd.SetData (j, PlayerProfile.Friends [i], addedIndex);
						addedFriendList.Add (frnd.friends [j]);
						addedIndex++;
						j++;
						i++;
					} else {
						break;
					}

				}
				// The row name is suffixed with the number of friends placed so far, so 7 friends
				// in rows of 3 give suffixes 3, 6 and 7.
				frnd.transform.name = Util.AppendString (frnd.transform.name, SupermallConstants.UNDERSCORE, i.ToString ());
			}

			scrollRect.enabled = true;
			scrollRect.verticalNormalizedPosition = 1;
			break;
		}
		// Only activates the leaderboard handler; its rows arrive through UpdateList.
		case 3:
			leaderBoardHandler.gameObject.SetActive(true);

			tabArrowImages [3].enabled = true;
			tabBgImages [3].sprite = selectedSprite;
			titleText.text = tabTexts[3].text;
			titleText.font = Assets.SimpleLocalization.Localise.getFont();
			tabTexts [3].color = normalTabBgColor;
			break;
		}
		// Clears the request so select will not rebuild the tab again.
		selectedTab = -1;
	}

	public void updateLikesCount() {
		if (PlayerProfile.LikesCount == 0) {
			likesCountText.text = SupermallConstants.No_Likes_yet;
			likesCountText.font = Assets.SimpleLocalization.Localise.getFont ();
		} else {
			likesCountText.text = PlayerProfile.LikesCount.ToString ();
			likesCountText.font = Assets.SimpleLocalization.Localise.getFont ();
		}
	}

	public void UpdateList(List<LeaderBoardItem> list,int tabId) {
		leaderBoardHandler.UpdateList (list,tabId);
	}

	/// <summary>
	/// Ignored while either help flag is set.
	/// </summary>
	public void profileImageClicked()
	{
		SoundManager.Play(SOUND.BTN_CLICK);
		if (isAchivementHelpenabled || isTodoTaskHelpActivated)
			return;
		
		avatarManager.gameObject.SetActive (true);
	}
}

/*
 * Offers direct player-data actions on one screen: saving or loading storage keyed by an input
 * field, loading a friend profile, adding XP and bumping AdsManager's time counter. It also keeps
 * a purchase total in static state, mirrored to PlayerPrefs and loaded in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveShopScreen : MonoBehaviour {
	public static string inputFieldText="tester";
	private static SaveShopScreen instance;
	public Text physicalDay;
	public Text purchaseText;
	public InputField ifield;
	/// <summary>
	/// Shared by all instances and written to PlayerPrefs on every change.
	/// </summary>
	static float purchased = 0f;
	public static SaveShopScreen Instance
	{
		get 
		{
			return instance;
		}
	}

	public static void addPrice(float price){
		purchased += price;
		PlayerPrefs.SetFloat ("purchased", purchased);
		PlayerPrefs.Save ();
	}

	public static void resetData(){
		purchased = 0f;
		PlayerPrefs.SetFloat ("purchased", purchased);
		PlayerPrefs.Save ();
	}

	void Awake()
	{
		purchased = PlayerPrefs.GetFloat ("purchased",0f);
		instance = this;
	}

	void OnEnable(){
		purchaseText.text = "Purchased :"+purchased+"$";
		physicalDay.text = "Day : "+Game.GameData.PysicalDay;
	}

	/// <summary>
	/// A screen value of 1 loads storage and 0 saves it. Both need non-empty text, and any other
	/// value does nothing. The text is copied into the static field before the request is queued.
	/// </summary>
	public void setData(int screen){
		inputFieldText = ifield.text;
		if ( screen== 1 && inputFieldText.Length>0)
		{
			HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.GET_STORAGE_DATA_DEBUG);
			UIManager.HidePage (UI_PAGES_ID.SAVE_SHOP_SCREEN);
		}else if( screen==0 && inputFieldText.Length>0)
		{
			HttpRequestHandler.Instance.addHttpRequest (HTTP_STATE.SAVE_STORAGE_DATA_DEBUG);
			UIManager.HidePage (UI_PAGES_ID.SAVE_SHOP_SCREEN);
		}
	}

	public void close(){
		UIManager.HidePage (UI_PAGES_ID.SAVE_SHOP_SCREEN);
	}

	public void AddXP(int xpToAdd)
	{
		XP.CurrentSubXP += xpToAdd;
		HudEffect.Insatnce.Effect (transform.position, EFFECT_TYPE.XP, xpToAdd.ToString());
	}

	public void resetInventory(){
		PlayerProfile.defaultFriendId = ifield.text;
		HttpRequestHandler.Instance.addHttpRequest (HTTP_STATE.GET_DEFAULT_FIRENDS_PROFILE);
	}

	/// <summary>
	/// Runs only when debug is on. The counter is written to PlayerPrefs after each increment.
	/// </summary>
	public void addTime(){
		if (Game.GameData.isDebugOn) {
			AdsManager.timeIncrementer++;
			PlayerPrefs.SetInt ("timeIncrementer", AdsManager.timeIncrementer);
			PlayerPrefs.Save ();
		}
	}

	public void simulateInput(){
		UIManager.HidePage (UI_PAGES_ID.SAVE_SHOP_SCREEN);
		UIManager.ShowPage (UI_PAGES_ID.DailyRewards);
	}

	public void simulteOutput(){
		GooglePlaySericesHandler.Instance.getUserStats ();
	}

	/// <summary>
	/// The day label is refreshed every frame, not only in OnEnable.
	/// </summary>
	void Update(){
		physicalDay.text = "Day : "+Game.GameData.PysicalDay;
	}
}

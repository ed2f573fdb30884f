/*
 * Controls the gift box that lets the player upgrade the market's look. The box shows only once XP
 * reaches XP_LEVEL_TO_ULCOK while the mall is still at upgrade index 0. The first time, after the
 * seller help, the camera moves to the box as a guided help step. Tapping the box plays an opening
 * animation, and one second later the upgrade popup opens. updgrade then raises
 * FtueManager.Instance.SupermMallIndex, refreshes the box and queues a save of storage data.
 */
using System.Collections;
using Assets.SimpleLocalization;
using UnityEngine;

public class MallUpgrader : Singleton<MallUpgrader>
{
	/// <summary>
	/// Set when the guided camera move to the gift box starts.
	/// </summary>
	public static bool isShowingHelp;
	/// <summary>
	/// Compared with XP.CurrentXP using &gt;=, so the box can appear at exactly 7.
	/// </summary>
	public static int XP_LEVEL_TO_ULCOK = 7;
	public GameObject giftBox;
	public Animator giftBoxAnimation;
	public int woodenBlocksRequired = 3;
	public int gemsBlocksRequired = 3;

	void Start()
	{
		StartCoroutine(OnStartRoutine(1f));

	}

	IEnumerator OnStartRoutine(float time)
	{
		while(!LoadingGame.loadingComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		UpdateUi();
	}

	/// <summary>
	/// The index is raised before UpdateUi, so the box is already hidden (index no longer 0) before
	/// the mall image is updated and the save request is queued.
	/// </summary>
	public void updgrade()
	{
		SoundManager.Play(SOUND.BUY_ITEM);
		FtueManager.Instance.SupermMallIndex ++;
		UpdateUi();
		FtueManager.Instance.upgrademallImage();
		HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA, null, null, null);

	}

	public void UpdateUi()
	{
		if(XP.CurrentXP >= XP_LEVEL_TO_ULCOK)
		{
			if(FtueManager.Instance.SupermMallIndex == 0)
			{
				giftBox.SetActive(true);

				giftBoxAnimation.SetBool(SupermallConstants.IsBlue,false);
				giftBoxAnimation.SetInteger(SupermallConstants.State, 0);
				// The help step runs once: it needs the seller help to have been shown, and it
				// sets MallUpgraderHelpShown so later calls skip it.
				if(SellerManagement.getInstance().SellerHelpShown && !FtueManager.Instance.MallUpgraderHelpShown)
                {
					
                    FtueManager.Instance.MallUpgraderHelpShown = true;
					isShowingHelp = true;

					CameraController.moveCameraTouchEnabled = true;
				    if (CameraController.clickedItemView != null && CameraController.clickedItemView.FactoryType == FACTORY_TYPE.LUCKY_WHEEL)
				    {
				        CameraController.clickedItemView = null;
				    }
				    CameraController.moveCameraToDest(gameObject, true);
					// Hidden during the camera move; the next UpdateUi call shows it again while
					// the index is still 0.
					giftBox.SetActive(false);
				} 
			}
			else
			{
				giftBox.SetActive(false);
			}
		}
		else
		{
			giftBox.SetActive(false);
		}
	}
	void OnMouseUpAsButton()
	{
		if (Util.getCurrentSceneName().Equals(SupermallConstants.FRIENDS_SCENE_NAME))
			return;

		if(!giftBox.activeSelf)
			return;

		SoundManager.Play(SOUND.BTN_CLICK);
		
		if( SellerManagement.isShowingSellerHelp ||SellerManagement.isShowingSellerHelp || UIManager.isUIActive || 
			CameraController.Scrolling ||CameraController.isMoving || CameraController.moveCamera ||
			MapEngine.Instance.MapMode != MapEngine.MAP_MODE.NORMAL)
		{
			return;
		}

		giftBoxAnimation.SetInteger(SupermallConstants.State, 1);
		// openGiftBox is called by name one second later, which gives the state 1 animation time
		// to play before the popup opens.
		Invoke("openGiftBox",1f);
	}

	void openGiftBox()
	{
		giftBoxAnimation.SetInteger(SupermallConstants.State, 0);
		UIManager.ShowPage(UI_PAGES_ID.MallUpGradePopup);

	}

	/// <summary>
	/// Index 0 yields 0 percent; any other index, including a negative one, yields 10.
	/// </summary>
	public static int getProfitPercentage(int index)
	{
		switch (index)
		{
			case 0 :
				return 0;
			default :
				return 10;
		}    
	}
	
	public static string getMessegeForUpgrade()
	{
		return SupermallConstants.Get_this_awesome_new_look_for_your_Market;
	}

	public static string getProfitMessegeForUpgrade()
	{
		// Looks one level ahead: at index 0 it asks for index 1, gets 10, and joins it with a
		// localized "+" and the profit text.
		return Util.AppendString(LocalizationManager.getCyratixString("+"), getProfitPercentage(FtueManager.Instance.SupermMallIndex + 1).ToString(), SupermallConstants.Profit_on_all_Sales);

	}



}

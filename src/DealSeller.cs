/*
 * Shows or hides the seller character on the map depending on whether SellerManagement holds an
 * unbought deal, and opens the matching deal page when the character is tapped. Start waits for
 * loading; after that, Start and each LateUpdate recompute dealSellerActive and pass it to the
 * animator through UpdateUI. Taps arrive either from Unity's collider click or from
 * customOnMouseUpAsButton, and both take the same path.
 */
using System.Collections;
using UnityEngine;

public class DealSeller : MonoBehaviour
{

	/// <summary>
	/// Set in Awake; when several DealSellers exist, Instance returns the one that awoke last.
	/// </summary>
	private static DealSeller instance;
	public Animator sellerAnim;
	public GameObject SelelrArrowHelp;
	public UnityEngine.UI.Text helpText;

	/// <summary>
	/// True only while a current deal exists and is not bought; it gates both the animation and tap
	/// handling.
	/// </summary>
	bool dealSellerActive =false;
	/// <summary>
	/// Runs as a coroutine that polls at the end of each frame until LoadingGame.loadingComplete,
	/// so SellerManagement data is ready before it is read.
	/// </summary>
	IEnumerator Start()
	{
		while(!LoadingGame.loadingComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		
		helpText.text = SupermallConstants.TaponSamuelstoseetheoffer;
		helpText.font = Assets.SimpleLocalization.Localise.getFont();

		if( SellerManagement.getInstance().currentDeal == null || 
			(SellerManagement.getInstance().currentDeal!= null && SellerManagement.getInstance().currentDeal.isBaught ))
		{
			dealSellerActive = false;
		}
		else
		{
			dealSellerActive = true;
		}
		UpdateUI();
	}


	// Use this for initialization
	void Awake()
	{
		instance = this;
	}

	public static DealSeller Instance
	{
		get
		{
			return instance;
		}
	}

	// Update is called once per frame
	void LateUpdate()
	{

		// Before loading finishes the seller state is left alone; after that it is recomputed
		// every frame, so a purchase or a new deal shows at once.
		if(!LoadingGame.loadingComplete)
			return;

		if( SellerManagement.getInstance().currentDeal == null || 
			(SellerManagement.getInstance().currentDeal!= null && SellerManagement.getInstance().currentDeal.isBaught ))
		{
			dealSellerActive = false;
		}
		else
		{
			dealSellerActive = true;
		}
		UpdateUI();
	}

	/// <summary>
	/// Sets the animator's disApear flag to the inverse of dealSellerActive, and reapplies the help
	/// text and its font on every call.
	/// </summary>
	public void UpdateUI()
	{
		if(!dealSellerActive)
		{
			sellerAnim.SetBool(SupermallConstants.disApear,true);
		}
		else
		{
			sellerAnim.SetBool(SupermallConstants.disApear,false);
		}
		helpText.text = SupermallConstants.TaponSamuelstoseetheoffer;
		helpText.font = Assets.SimpleLocalization.Localise.getFont();

	}

	/// <summary>
	/// Public entry point so other code can trigger the same handling as a direct click.
	/// </summary>
	public void customOnMouseUpAsButton()
	{
		OnMouseUpAsButton();
	}

	void OnMouseUpAsButton()
	{
		if(!dealSellerActive)
			return;

		if (Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
		{
			// Taps are ignored while the pointer is over UI, seller help or another page is
			// showing, the camera is moving, or the map is in a mode other than NORMAL.
			if( Util.IsPointerOverUIObject() || SellerManagement.isShowingSellerHelp || UIManager.isUIActive || 
				CameraController.Scrolling ||CameraController.isMoving || CameraController.moveCamera ||
				MapEngine.Instance.MapMode != MapEngine.MAP_MODE.NORMAL)
			{
				return;
			}
			SelelrArrowHelp.SetActive(false);
			
			if( SellerManagement.getInstance().currentDeal != null)
			{

				// Each deal type maps to one page; a current deal of any other type opens nothing,
				// although the arrow has already been hidden.
				if (SellerManagement.getInstance().currentDeal.dealID == Deal_Type.DEAL_SURPRISE)
				{
					UIManager.ShowPage(UI_PAGES_ID.SupriseDeals);
				}
				else if (SellerManagement.getInstance().currentDeal.dealID == Deal_Type.DEAL_SURPRISE_ONE_TIME || SellerManagement.getInstance().currentDeal.dealID == Deal_Type.DEAL_SPECIAL_OFFER_1 || SellerManagement.getInstance().currentDeal.dealID == Deal_Type.DEAL_SPECIAL_OFFER_2)
				{
					UIManager.ShowPage(UI_PAGES_ID.SupriseDealsOneTime);
				}
				else if (SellerManagement.getInstance().currentDeal.dealID == Deal_Type.DEAL_SPECIAL_OFFER_ONE_TIME)
				{
					UIManager.ShowPage(UI_PAGES_ID.SpecialDealsOneTime);
				}
				

			}

		}
	}

}

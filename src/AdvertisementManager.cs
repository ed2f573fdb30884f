/*
 * Builds the advertisements page. On enable it clears earlier entries, may add a Facebook-like
 * entry and a daily-deal entry, queues a fetch of advertised friends, and shows either the claim
 * button or the create-sale button, each with a pointing hand the first time. updateUI then hides
 * the loading object and starts addAdvertisers, which fills the scroll content with pooled sale
 * profiles, one per advertised friend that has a highest sold sale slot. Every entry is parented
 * under contentParent, and pooled entries are also kept in saleProfiles so OnDisable can return
 * them to the pool before destroying the children. The static instance lets a bought daily deal
 * ask for a refresh through updateText.
 */
using Assets.SimpleLocalization;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AdvertisementManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and read through Instance, so whichever manager ran Awake last is the one
    /// returned.
    /// </summary>
    private static AdvertisementManager instance;
	public FacebookLikeUI facebookPrefeb;
    public DailyDealsUI dealsUI;
    public SaleProfileUI saleProfileUI;
    public Transform contentParent;
	public GameObject loadingObject;
    public GameObject CreateButtonHand;
    public GameObject ClaimButtonHand;
    public Text itemsNotAvailablText;
    public ScrollRect scrollRect;
    public GameObject claimButton;
    public Text claimPriceText;
    public Text claimText;
    public Text createnewSale;
    public GameObject CreateButton;
    /// <summary>
    /// When true, OnEnable hides both the create button and the claim button instead of choosing
    /// one of them.
    /// </summary>
    public static bool isFirstTimeOPen = false;

	/// <summary>
	/// Records whether the extra entries were already added while the page is open, so
	/// addAdvertisers does not add them again; OnDisable resets it.
	/// </summary>
	private bool isAdded = false;
	public List<SaleProfileUI> saleProfiles = new List<SaleProfileUI>();

    private void Awake()
    {
        instance = this;
    }

    public static AdvertisementManager Instance
    {
        get { return instance; }
    }

    private void OnEnable()
    {
		itemsNotAvailablText.gameObject.SetActive(false);
        itemsNotAvailablText.text = Util.AppendString(SupermallConstants.No," ", SupermallConstants.Deal," ", SupermallConstants.availbale);
        itemsNotAvailablText.font = Localise.getFont();

        scrollRect.enabled = false;
		loadingObject.SetActive(true);

        // Clears entries from an earlier opening before anything new is added: it returns pooled
        // profiles and destroys the content children.
        OnDisable();

		// With 4 or more XP the extras are added here, without the empty-list check. Below that
		// they are added only in addAdvertisers, and only when there are no advertised friends.
		if (XP.CurrentXP >= 4)
		{
			addExtra();
			isAdded = true;
		}
		Singleton<HttpRequestHandler>.Instance.addHttpRequest(HTTP_STATE.FETCH_ADVERTISEMENTS);

        if (!isFirstTimeOPen)
        {
            int soldPrice = PlayerProfile.getInstance().getSoldPrice();
            if (soldPrice > 0)
            {
                // The hand shows only while the key is still unset (default -1). The key is then
                // written as 1, so the hint appears once until that stored key is cleared, and
                // disableHand hides it after 2 seconds.
                int isTrue = PlayerPrefs.GetInt("priceToClaim", -1);
                if (isTrue == -1)
                {
                    ClaimButtonHand.SetActive(true);
                    Invoke("disableHand", 2f);
                }
                isTrue = 1;
                PlayerPrefs.SetInt("priceToClaim", isTrue);
                PlayerPrefs.Save();
                claimText.text = SupermallConstants.Claim;
                claimText.font = Localise.getFont();
                claimPriceText.text = soldPrice.ToString();
                claimButton.SetActive(true);
                CreateButton.SetActive(false);
            }
            else
            {
                claimButton.SetActive(false);
                CreateButton.SetActive(true);
                // Same one-time hint rule as the claim hand, under its own key.
                int isTrueForShow = PlayerPrefs.GetInt("CreateButton", -1);
                if (isTrueForShow == -1)
                {
                    CreateButtonHand.SetActive(true);
                    Invoke("disableHand", 2f);
                }
                isTrueForShow = 1;
                PlayerPrefs.SetInt("CreateButton", isTrueForShow);
                PlayerPrefs.Save();
            }
        }
        else
        {
            CreateButton.SetActive(false);
            claimButton.SetActive(false);
        }
        createnewSale.text = SupermallConstants.Create_new_sale;
        createnewSale.font = Localise.getFont();
    }

	/// <summary>
	/// Adds a Facebook-like entry while the like flag is unset, and a daily-deal entry for the most
	/// demanded product if there is one. With considerFriendSize true and neither entry added, the
	/// empty-list text is shown; the one caller that passes true does so only when there are no
	/// advertised friends.
	/// </summary>
	private void addExtra(bool considerFriendSize = false)
	{
		bool isSomethingToShow = false;

		if (!Singleton<FtueManager>.Instance.IsFacebookLiked)
		{
			FacebookLikeUI obj = Instantiate(facebookPrefeb);
			obj.transform.SetParent(contentParent, false);
			obj.transform.localScale = Vector3.one;
			isSomethingToShow = true;
		}
		var info = DemandGenerationDetails.getInstance().getMaxDemandedProduct();
		if (info != null)
		{
			DailyDealsUI obj = Instantiate(dealsUI);
			obj.transform.SetParent(contentParent, false);
			obj.transform.localScale = Vector3.one;
			obj.setData(info);
			isSomethingToShow = true;
		}
		else
		{
			Debug.Log("info daily deal");
		}

		if (considerFriendSize && !isSomethingToShow)
		{
            itemsNotAvailablText.gameObject.SetActive(true);
        }
	}

    /// <summary>
    /// Called through updateText after a deal is bought. It re-adds only the daily deal, and shows
    /// the empty text only when there are also no advertised friends.
    /// </summary>
    private void addExtra1(bool considerFriendSize = false)
    {
        bool isSomethingToShow = false;

        var info = DemandGenerationDetails.getInstance().getMaxDemandedProduct();
        if (info != null)
        {
            DailyDealsUI obj = Instantiate(dealsUI);
            obj.transform.SetParent(contentParent, false);
            obj.transform.localScale = Vector3.one;
            obj.setData(info);
            isSomethingToShow = true;
        }
        else
        {
            Debug.Log("info daily deal");
        }

        if (considerFriendSize && PlayerProfile.AdvertisedFriends.Count == 0 && !isSomethingToShow)
        {
            itemsNotAvailablText.gameObject.SetActive(true);
		}
    }

    /// <summary>
    /// Scrolling is off while entries are added. Each added profile resets the normalized position
    /// to 1 (top), and scrolling is turned back on after a 0.1 s wait. A friend whose
    /// getHighestSoldSaleSlot returns null gets no entry.
    /// </summary>
    IEnumerator addAdvertisers()
	{
		scrollRect.enabled = false;
		scrollRect.verticalNormalizedPosition = 0.0f;
		if (!isAdded && PlayerProfile.AdvertisedFriends.Count == 0)
		{
			isAdded = true;
			addExtra(true);
        }
		for (int i = 0; i < PlayerProfile.AdvertisedFriends.Count; i++)
		{
			var saleSlot = PlayerProfile.AdvertisedFriends[i].getHighestSoldSaleSlot();
			if (saleSlot != null)
			{
				SaleProfileUI sprofile = Singleton<GameObjectPooling>.Instance.getSaleProfileUIObject();
				sprofile.transform.SetParent(contentParent, false);
				// Only z is zeroed; the local x and y kept by SetParent(..., false) stay as they
				// are.
				Vector3 pos = sprofile.transform.localPosition;
				pos.z = 0;
				sprofile.transform.localPosition = pos;
				sprofile.transform.localScale = Vector3.one;
				sprofile.setData(PlayerProfile.AdvertisedFriends[i], saleSlot, PlayerProfile.AdvertisedFriends[i].getOtherSaleSlots(saleSlot));
				sprofile.gameObject.SetActive(true);
				// Tracked so OnDisable returns it to the pool.
				saleProfiles.Add(sprofile);
				scrollRect.verticalNormalizedPosition = 1f;
			}
		}
		yield return new WaitForSeconds(0.1f);
		scrollRect.enabled = true;
	}

    public void close()
    {
        SoundManager.Stop(SOUND.BTN_CLICK);
        SoundManager.Play(SOUND.BTN_CLICK);
        UIManager.HidePage(UI_PAGES_ID.Advertisements);
	}

	/// <summary>
	/// Hides the loading indicator and lays out whatever PlayerProfile.AdvertisedFriends currently
	/// holds.
	/// </summary>
	public void updateUI()
	{
		loadingObject.SetActive(false);
		StartCoroutine(addAdvertisers());
	}

    public void updateText()
    {
        addExtra1(true);
    }

    private void disableHand()
    {
        CreateButtonHand.SetActive(false);
        ClaimButtonHand.SetActive(false);
    }

    /// <summary>
    /// Runs from OnEnable and refressUI as well as when Unity disables the object. Destroy is
    /// deferred until the end of the frame, so childCount does not drop during the loop and every
    /// child is scheduled for destruction.
    /// </summary>
    private void OnDisable()
    {
        CreateButtonHand.SetActive(false);
        ClaimButtonHand.SetActive(false);
        isAdded = false;
		for (int i = 0; i < saleProfiles.Count; i++)
		{
			Singleton<GameObjectPooling>.Instance.addSalePRofileUIbacktoPool(saleProfiles[i]);
        }
		saleProfiles.Clear();

		for (int i = 0; i < contentParent.childCount; i++)
		{
			Destroy(contentParent.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// OnEnable calls OnDisable itself, so the content is cleared twice before it is rebuilt.
    /// </summary>
    public void refressUI()
    {
        OnDisable();
        OnEnable();
    }

    /// <summary>
    /// Uses the first sale factory found on the map. With none, nothing happens and the page stays
    /// open.
    /// </summary>
    public void CreateNewSale()
    {
        Dictionary<string, MapItemView> mapItems = MapEngine.Instance.getItemsOfType((int)FACTORY_TYPE.SALE_FACTORY);
        MapItemView[] v = mapItems.Values.ToArray();
        MapItemView mapItemView = null;
        if (v.Length > 0)
        {
            mapItemView = v[0]; 
        }
        if ((mapItemView != null) && (mapItemView.FactoryType == FACTORY_TYPE.SALE_FACTORY))
        {
            UIManager.HidePage(UI_PAGES_ID.Advertisements);
            CameraController.clickedItemView = mapItemView;
            CameraController.moveCameraToDest(mapItemView.gameObject);
        }
    }
}

/*
 * Builds a summary popup of the organic products served, and rebuilds it each time the popup is
 * enabled. It localises the title, message, profit label and button, removes the previous rows,
 * then adds one ProductSold row per served organic product, ordered by profit, and shows the
 * summed profit. Hindi uses a different separator after the profit label. Closing hides the popup
 * and, one second later, applies the XP upgrade, which may trigger an interstitial ad.
 */
using System;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
public class OrganicPopup : MonoBehaviour
{
	public ScrollRect rect;
	public GameObject productSoldPrefeb;
	public Transform productSoldParent;
	public Text earnedTotal;
	public Text TitleTxt, messegeTxt, ProfitsTxt, buttonTxt;

    /// <summary>
    /// Enabling the popup always refreshes its content, so the data shown matches the current
    /// served details.
    /// </summary>
    void OnEnable()
    {
        setData();
    }
    public void setData()
    {
        TitleTxt.text = SupermallConstants.HIGH_QUALITY;
        messegeTxt.text = SupermallConstants.These_high_quality_and_organic_products_generated_maximum_profit_for_you;
        if (Assets.SimpleLocalization.LocalizationManager.Language.Equals("Hindi"))
        {
            ProfitsTxt.text = Util.AppendString(SupermallConstants.Profit, Assets.SimpleLocalization.LocalizationManager.getKritidevString(" "));
        }
        else
        {
            ProfitsTxt.text = Util.AppendString(SupermallConstants.Profit, Assets.SimpleLocalization.LocalizationManager.getKritidevString(" :"));
        }
        buttonTxt.text = SupermallConstants.Ok;

        TitleTxt.font = Assets.SimpleLocalization.Localise.getFont();
        messegeTxt.font = Assets.SimpleLocalization.Localise.getFont();
        ProfitsTxt.font = Assets.SimpleLocalization.Localise.getFont();
        buttonTxt.font = Assets.SimpleLocalization.Localise.getFont();

        SoundManager.Play(SOUND.GAME_POP_OPEN_CLOSE);
        // destroying all children if any
        try
        {
            // Object.Destroy takes effect at the end of the frame, so childCount stays fixed
            // during this loop and every old row is visited.
            for (int i = 0; i < productSoldParent.childCount; i++)
            {
                UnityEngine.Object.Destroy(productSoldParent.GetChild(i).gameObject);
            }
        }
        catch (UnityException e)
        {
            Debug.Log(e.Message);
        }

        // sorting by profits
        int total = 0;
        // Each entry maps a product id to a served quantity. Profit is the truncated selling cost
        // times the quantity; for example, cost 12.5 with 4 served gives 12 * 4 = 48. Rows are
        // created from the largest profit down.
        foreach (var item in ObjectiveHandler.getInstance().OrganicItemsServedDetails.OrderByDescending(r=> (int)Inventory.getProduct(r.Key).SellingCost*r.Value))
        {
            GameObject go = Instantiate(productSoldPrefeb) as GameObject;
            go.transform.parent = productSoldParent;
            go.transform.localScale= new Vector3(1f,1f,1f);

            ProductInfo Info = Inventory.getProduct(item.Key);
            go.GetComponent<ProductSold>().setData((int)Info.SellingCost * item.Value, item.Value, LoadAllAssets.GetProductIconO(Info.OrganincProductIconName));

            // The total is built from the same per-row profit values, so it equals the sum of the
            // amounts shown in the rows.
            total += (int)Info.SellingCost * item.Value;
        }

        earnedTotal.text = total.ToString();
        earnedTotal.font = Assets.SimpleLocalization.Localise.getFont();

        GameOverScreen.Instance.mapHandObject.SetActive(false);
        GameOverScreen.Instance.dummyImage.gameObject.SetActive(false);
    }
	
    public void closeOrganicPopup()
    {
        
        Invoke("upgradeXpCall", 1f);
        transform.gameObject.SetActive(false);
        
    }
    public void upgradeXpCall()
    {
        bool hasLeveledUp = true;
        // An ad shows only when UpgradeXP reports a level-up, the current day is past the ads
        // threshold, no in-app purchase has been made, and shownAdsPopup returns false. The
        // initial true is always overwritten.
        hasLeveledUp = XP.Instance.UpgradeXP();
        if (hasLeveledUp && XP.CurrentDAY > AdsManager.Instance.DaysToConsideForInterestials && !(SellerManagement.getInstance().HasDoneIAp) && !UIManager.Instance.shownAdsPopup())
        {
            AdsManager.Instance.ShowInterestialAd();
        }
        
    }
}

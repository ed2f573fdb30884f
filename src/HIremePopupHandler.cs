/*
 * Runs the hire-cashier popup: fills its texts and prices once at start, then handles the three
 * choices. A hire saves purchase flags in FtueManager, in the gameplay-scene set or the Glass set,
 * then calls CashierHandler.setDetails so the cashier moves to its billing spot. It then closes
 * the page, plays feedback and queues a storage save. The permanent option starts a Purchaser
 * purchase with this popup as callback, and acutalHIreMe records a permanent hire.
 */
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

public class HIremePopupHandler : MonoBehaviour
{
    // Ui items
    public Text for_7_daysTxt, permanantTxt, messegeTxt, titleTxt, notNowTxt, days_7_Price, unlimitedPrice;

    private static HIremePopupHandler instance;

    public static HIremePopupHandler Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The time-limited price is the gem constant and the permanent price is the store
        // product's price string. unlimitedPrice keeps its own font.
        days_7_Price.text = CashierHandler.COST_FOR_7_DAYS.ToString();
        unlimitedPrice.text = Purchaser.Instance.getProdcut(PURCHASE_ID.HIRE_ME).Price;
        for_7_daysTxt.text = SupermallConstants.For_7_days;
        permanantTxt.text = SupermallConstants.Permanant;
        messegeTxt.text = Util.AppendString(SupermallConstants.Would_you_like_to_hire_me, "\n", SupermallConstants.for_billing);
        titleTxt.text = SupermallConstants.HIRE_ME;
        notNowTxt.text = SupermallConstants.NOT_NOW;

        days_7_Price.font = Localise.getFont();
        for_7_daysTxt.font = Localise.getFont();
        permanantTxt.font = Localise.getFont();
        messegeTxt.font = Localise.getFont();
        titleTxt.font = Localise.getFont();
        notNowTxt.font = Localise.getFont();
    }



    public void notNow()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        // Refreshes the cashier and the capacity bar without changing any purchase flag.
        CashierHandler.Instance.setDetails();
        UIManager.HidePage(UI_PAGES_ID.HireMeCashierUI);
        StoreCapacityBarControl.notiffyCapacityCalculater();
    }

    public void hireFor7Days()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        // Only the gameplay scene writes the plain flags; every other scene writes the Glass
        // flags, although isCashierBaught reads the Glass flags only in the glass scene.
        if (Util.getCurrentSceneName().Equals(SupermallConstants.GAMEPLAY_SCENE_NAME))
        {
            // With too few gems the gems page opens and nothing is saved. For example, 30 gems
            // against a cost of 25 leaves 5.
            if (XP.Gems >= CashierHandler.COST_FOR_7_DAYS)
            {
                XP.Gems = XP.Gems - CashierHandler.COST_FOR_7_DAYS;
                CustomAnalytics.Instance.logSinkEvent(CustomAnalytics.Gems_Key, CashierHandler.COST_FOR_7_DAYS, "Cashier 7 days");
                // The start time is set before the flags and before setDetails because setDetails
                // calls isCashierBaught, whose expiry check measures from this time. A stale time
                // could clear the new hire at once.
                FtueManager.Instance.CashierBaughtTime = Util.getCurrentMillis(true);
                FtueManager.Instance.CashierBaught = true;
                FtueManager.Instance.CashierBaughtFor_7_Days = true;
                CashierHandler.Instance.setDetails();
                UIManager.HidePage(UI_PAGES_ID.HireMeCashierUI);
                HoleInImage.Instance.setHoleAt(HOLE_AT.NONE);
                SupermallEngine.Instance.showUIEffect(CashierHandler.Instance.transform.position, 0);
                // Stops the click sound started above so the reward sound plays alone.
                SoundManager.Stop(SOUND.BTN_CLICK);
                SoundManager.Play(SOUND.ITEM_READY);
                HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA);
            }
            else
            {
                UIManager.Instance.openGemsPage();
            }
        }
        else
        {
            if (XP.Gems >= CashierHandler.COST_FOR_7_DAYS)
            {
                XP.Gems = XP.Gems - CashierHandler.COST_FOR_7_DAYS;
                CustomAnalytics.Instance.logSinkEvent(CustomAnalytics.Gems_Key, CashierHandler.COST_FOR_7_DAYS, "Cashier 7 days");
                FtueManager.Instance.CashierBaughtTimeGlass = Util.getCurrentMillis(true);
                FtueManager.Instance.CashierBaughtGlass = true;
                FtueManager.Instance.CashierBaughtFor_7_DaysGlass = true;
                CashierHandler.Instance.setDetails();
                UIManager.HidePage(UI_PAGES_ID.HireMeCashierUI);
                HoleInImage.Instance.setHoleAt(HOLE_AT.NONE);
                SupermallEngine.Instance.showUIEffect(CashierHandler.Instance.transform.position, 0);
                SoundManager.Stop(SOUND.BTN_CLICK);
                SoundManager.Play(SOUND.ITEM_READY);
                HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA);
            }
            else
            {
                UIManager.Instance.openGemsPage();
            }
        }
        // Runs whether or not the gems were enough.
        StoreCapacityBarControl.notiffyCapacityCalculater();
    }

    public void acutalHIreMe()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if (Util.getCurrentSceneName().Equals(SupermallConstants.GAMEPLAY_SCENE_NAME))
        {
            FtueManager.Instance.CashierBaught = true;
            // With For_7_Days false, isCashierBaught returns CashierBaught directly, so this hire
            // never expires. The time is stored after setDetails and is not used by the expiry
            // check in that case.
            FtueManager.Instance.CashierBaughtFor_7_Days = false;
            CashierHandler.Instance.setDetails();
            HoleInImage.Instance.setHoleAt(HOLE_AT.NONE);
            UIManager.HidePage(UI_PAGES_ID.HireMeCashierUI);
            SupermallEngine.Instance.showUIEffect(CashierHandler.Instance.transform.position, 0);
            SoundManager.Stop(SOUND.BTN_CLICK);
            SoundManager.Play(SOUND.ITEM_READY);
            FtueManager.Instance.CashierBaughtTime = Util.getCurrentMillis(true);
            StoreCapacityBarControl.notiffyCapacityCalculater();
            HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA);
        }
        else
        {
            FtueManager.Instance.CashierBaughtGlass = true;
            FtueManager.Instance.CashierBaughtFor_7_DaysGlass = false;
            CashierHandler.Instance.setDetails();
            HoleInImage.Instance.setHoleAt(HOLE_AT.NONE);
            UIManager.HidePage(UI_PAGES_ID.HireMeCashierUI);
            SupermallEngine.Instance.showUIEffect(CashierHandler.Instance.transform.position, 0);
            SoundManager.Stop(SOUND.BTN_CLICK);
            SoundManager.Play(SOUND.ITEM_READY);
            FtueManager.Instance.CashierBaughtTimeGlass = Util.getCurrentMillis(true);
            StoreCapacityBarControl.notiffyCapacityCalculater();
            HttpRequestHandler.Instance.addHttpRequest(HTTP_STATE.SAVE_STORAGE_DATA);
        }
    }

    public void hireForUnlimitedDays()
    {
        // Registers this popup as the purchase callback before starting the HIRE_ME purchase; no
        // flags change here.
        Purchaser.Instance.purchaseCallBack = this;
        Purchaser.Instance.purchase(PURCHASE_ID.HIRE_ME);
    }
}

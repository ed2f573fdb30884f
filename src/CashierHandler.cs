/*
 * Places and animates the cashier and decides when the hire prompt shows. setDetails chooses
 * visibility, position and animation from XP.CurrentXP against CashierUnlockLevel, from
 * isCashierBaught and from the engine state; the hire popup calls it again after each choice.
 * isCashierBaught reads per-scene FtueManager flags and clears expired time-limited hires, so
 * calling it can change saved state. Direct clicks, and clicks forwarded from the counter, open
 * the hire page.
 */
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

public class CashierHandler : Singleton<CashierHandler>
{

    public static int BILLING = 1;
    public static int IDLE = 2;
    public static int HAND_WAVE = 1;

    /// <summary>
    /// COST_FOR_7_DAYS is the gem price charged by the hire popup. CashierUnlockLevel is compared
    /// with XP.CurrentXP here and in CashierSpriteSorting.
    /// </summary>
    public static int COST_FOR_7_DAYS = 25;
    public static int CashierUnlockLevel = 8;

    public Vector3 buyPostion;
    public Vector3 billingPostion;
    public Animator cashierAnimator;
    public GameObject hireHi;
    /// <summary>
    /// The greeting object is switched on only while this is still 0, so it appears once per
    /// component lifetime even though setDetails runs repeatedly.
    /// </summary>
    int count = 0;

    public Text hireMeText;

    /// <summary>
    /// A non-integer value keeps the current level: "12" sets 12, while "abc" or null leaves it
    /// unchanged.
    /// </summary>
    public static void resetCashierUnlockLevel(string _CashierUnlockLevel)
    {
        int parsedLevel;
        if (int.TryParse(_CashierUnlockLevel, out parsedLevel))
        {
            CashierUnlockLevel = parsedLevel;
        }
    }

    public void setDetails()
    {
        hireMeText.text = SupermallConstants.Hire_me_for_Billing;
        hireMeText.font = Assets.SimpleLocalization.Localise.getFont();
        // Unlocked: a bought cashier idles at the billing spot. Otherwise, during ASSIGN_SHELF it
        // waves at the hire spot, and in any other state it is hidden.
        if (XP.CurrentXP >= CashierUnlockLevel)
        {
            if (isCashierBaught())
            {
                cashierAnimator.gameObject.SetActive(true);
                this.transform.position = billingPostion;
                setAnimatorState(IDLE);
                hireHi.SetActive(false);
            }
            else if (SupermallEngine.State == SupermallEngine.STATE.ASSIGN_SHELF)
            {
                cashierAnimator.gameObject.SetActive(true);
                this.transform.position = buyPostion;
                setAnimatorState(HAND_WAVE);

                // The highlight hole and greeting appear only when no pointing finger or UI page
                // is showing; otherwise the greeting is hidden.
                if (SupermallEngine.Instance.pointingFingure.activeSelf == false && !UIManager.isUIActive)
                {
                    HoleInImage.Instance.setHoleAt(HOLE_AT.CASHIER);
                    if (count == 0)
                    {
                        hireHi.SetActive(true);
                    }
                    count++;
                }
                else
                {
                    hireHi.SetActive(false);
                }
            }
            else
            {
                cashierAnimator.gameObject.SetActive(false);
                hireHi.SetActive(false);
            }
        }
        else
        {
            // Locked: the cashier is first hidden at the hire spot, then shown idling at the
            // billing spot if a hire is still active.
            cashierAnimator.gameObject.SetActive(false);
            this.transform.position = buyPostion;
            hireHi.SetActive(false);
            if (isCashierBaught())
            {
                cashierAnimator.gameObject.SetActive(true);
                this.transform.position = billingPostion;
                setAnimatorState(IDLE);
                hireHi.SetActive(false);
            }
            else if (XP.CurrentXP >= CashierUnlockLevel)
            {

                if (SupermallEngine.State == SupermallEngine.STATE.ASSIGN_SHELF)
                {
                    cashierAnimator.gameObject.SetActive(true);
                    this.transform.position = buyPostion;
                    setAnimatorState(HAND_WAVE);
                    if (SupermallEngine.Instance.pointingFingure.activeSelf == false && !UIManager.isUIActive)
                    {
                        HoleInImage.Instance.setHoleAt(HOLE_AT.CASHIER);
                        if (count == 0)
                        {
                            hireHi.SetActive(true);
                        }
                        count++;
                    }
                    else
                    {
                        hireHi.SetActive(false);
                    }
                }
                else
                {
                    cashierAnimator.gameObject.SetActive(false);
                    hireHi.SetActive(false);
                }
            }
            else
            {
                cashierAnimator.gameObject.SetActive(false);
                this.transform.position = buyPostion;
                hireHi.SetActive(false);
            }
        }
    }

    public bool isCashierBaught()
    {
        // The gameplay scene uses the plain flags and the glass scene the Glass flags. Any other
        // scene reports the plain CashierBaught.
        if (Util.getCurrentSceneName().Equals(SupermallConstants.GAMEPLAY_SCENE_NAME))
        {
            if (FtueManager.Instance.CashierBaughtFor_7_Days
                && FtueManager.Instance.CashierBaught)
            {
                // Once the elapsed time reaches the threshold, both flags are cleared, so later
                // calls report not bought. A permanent hire has For_7_Days false and skips this
                // check.
                if (Util.getCurrentMillis(true) - FtueManager.Instance.CashierBaughtTime >= 604800000)
                {
                    FtueManager.Instance.CashierBaughtFor_7_Days = false;
                    FtueManager.Instance.CashierBaught = false;
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return FtueManager.Instance.CashierBaught;
            }
        }
        else if (Util.getCurrentSceneName().Equals(SupermallConstants.GLASS_GAMEPLAY_SCENE_NAME))
        {
            if (FtueManager.Instance.CashierBaughtFor_7_DaysGlass
              && FtueManager.Instance.CashierBaughtGlass)
            {
                if (Util.getCurrentMillis(true) - FtueManager.Instance.CashierBaughtTimeGlass >= 604800000)
                {
                    FtueManager.Instance.CashierBaughtFor_7_DaysGlass = false;
                    FtueManager.Instance.CashierBaughtGlass = false;
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return FtueManager.Instance.CashierBaughtGlass;
            }
        }
        else
        {
            return FtueManager.Instance.CashierBaught;
        }
    }

    /// <summary>
    /// Written only by setAnimatorState: true while the last state passed equals BILLING (value 1).
    /// CashierSpriteSorting reads it.
    /// </summary>
    bool billing;
    public bool isBilling
    {
        get
        {
            return this.billing;
        }
    }
    public void setAnimatorState(int state)
    {
        if (state == CashierHandler.BILLING)
        {
            billing = true;
        }
        else
        {
            billing = false;
        }
        cashierAnimator.SetInteger(SupermallConstants.State, state);

    }

    /// <summary>
    /// BillingCounter calls this, so clicks on the counter act as clicks on the cashier.
    /// </summary>
    public void customMouseUP()
    {
        OnMouseUpAsButton();
    }

    void OnMouseUpAsButton()
    {
        // The hint finger, greeting and highlight hole are cleared before the hire page opens, so
        // none of them overlay it.
        if (!UIManager.isUIActive
            && XP.CurrentXP >= CashierUnlockLevel
            && !CashierHandler.Instance.isCashierBaught()
            && SupermallEngine.State == SupermallEngine.STATE.ASSIGN_SHELF)
        {
            hireHi.SetActive(false);
            SupermallEngine.Instance.pointingFingure.SetActive(false);
            HoleInImage.Instance.setHoleAt(HOLE_AT.NONE);
            UIManager.ShowPage(UI_PAGES_ID.HireMeCashierUI);
        }
    }
}

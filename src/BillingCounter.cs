/*
 * Forwards clicks on the counter to the cashier's hire handler, but only in ASSIGN_SHELF state. It
 * also drives the animator's State integer, which Awake resets to 0.
 */
using UnityEngine;

public class BillingCounter : MonoBehaviour
{
    private static BillingCounter instance;
    public static BillingCounter Instance
    {
        get
        {
            return instance;
        }
    }

    public Animator autoBillingAnimator;

    void OnMouseUpAsButton()
    {
        if (SupermallEngine.state == SupermallEngine.STATE.ASSIGN_SHELF)
        {
            CashierHandler.Instance.customMouseUP();
        }
    }

    void Awake()
    {
        instance = this;
        autoBillingAnimator.SetInteger(SupermallConstants.State, 0);

    }

    public void setAnimatorState(BILLING_STATE state)
    {
        autoBillingAnimator.SetInteger(SupermallConstants.State, (int)state);
    }
}

/*
 * Drives one power-up button. OnEnable resets its progress bar and label and, when cooldown
 * applies, shows the cooldown from a millisecond start time kept on FtueManager. startPowerUP can
 * spend gems to skip an active cooldown, or it activates the power-up. Types with time 0 run
 * doCorrespondingJob at once, while timed types run the disablePowerUP coroutine, which drains the
 * bar during unpaused play and then resets the UI. Update keeps the cooldown bar, timer text,
 * skip-cost object and highlight in step with elapsed time. The private enabled flag, read through
 * Enabled, is set while the coroutine runs and cleared by stopPowerUP.
 */
using Assets.SimpleLocalization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class powerUP : MonoBehaviour
{
    /// <summary>
    /// Multiplies the drain rate; at 1 a timed power-up lasts exactly time seconds of unpaused
    /// play.
    /// </summary>
    int SPEED_CHANGE = 1;

    [SerializeField]
    public bool considerCoolDown;

    public Text coolDownTimeText;
    public Text helpText;
    public GameObject helpUi;

    [SerializeField]
    public  long  coolDownTime = 120 * 1000;   // 2 minutes

    public POWERUP_TYPE type;
    /// <summary>
    /// Length of the timed effect in seconds; 0 makes the power-up an instant job with no draining
    /// bar.
    /// </summary>
    public float time;

    public Image ProgressBar;
    public Animator animator;
    public Text powerUpText;
    public Image icon;
    public Image CoolDownProgressBar;
    public GameObject SkipCostObject;
    public Animator highlightAnimator;

    private bool enabled = false;

    /// <summary>
    /// Used by the collect-item job: the whole list goes to ItemsAddeerCollectItem, and its first
    /// entry is the product whose stock grows, so it needs at least one entry before that job runs.
    /// </summary>
    public List<ProductInfo> ProductToGift
    {
        get
        {
            return prodcutToGift;
        }
        set
        {
            prodcutToGift = value;
        }
    }

    public bool Enabled
    {
        get
        {
            return enabled;
        }
    }

    private List<ProductInfo> prodcutToGift;
    private float timeRequired;

    private void OnEnable()
    {
        if (helpText != null)
        {
            helpText.text = SupermallConstants.Tapheretousespeedshoes;
            helpText.font = Assets.SimpleLocalization.Localise.getFont();
        }

        

        

        if (considerCoolDown)
        {
            // Milliseconds since the booster cooldown started.
            long millisDiff = Util.getCurrentMillis(true) - Singleton<FtueManager>.Instance.ShoeBosterStartTime;
            if (millisDiff < coolDownTime)
            {
                // coolDownTime - (coolDownTime - millisDiff) reduces to millisDiff, so the bar
                // shows elapsed time. For example, with 120000 ms and 30000 ms elapsed, amount is
                // 25 and the fill is 0.25.
                float timeRemaining = coolDownTime - (coolDownTime - millisDiff);
                float amount = (100 * timeRemaining) / coolDownTime;
                Debug.Log("FillAmount " + amount);
                CoolDownProgressBar.fillAmount = amount / 100;
                // Highlight state 0 while cooling down, 1 when ready. During cooldown the icon is
                // dimmed to half alpha, and the timer and skip-cost objects are shown.
                highlightAnimator.SetInteger(SupermallConstants.State, 0);
                icon.color = new Color(1f, 1f, 1f, 0.5f);
                coolDownTimeText.gameObject.SetActive(true);
                SkipCostObject.gameObject.SetActive(true);

            }
            else
            {
                highlightAnimator.SetInteger(SupermallConstants.State, 1);
                CoolDownProgressBar.fillAmount = 1f;
                icon.color = new Color(1f, 1f, 1f, 1f);
                coolDownTimeText.gameObject.SetActive(false);
                SkipCostObject.gameObject.SetActive(false);
            }
        }

        // Every enable starts with a full bar and the animator's Enabled flag cleared.
        ProgressBar.fillAmount = 1f;
        animator.SetBool(SupermallConstants.Enabled, false);

        if (powerUpText != null)
        {
            powerUpText.font = Assets.SimpleLocalization.Localise.getFont();
            switch (type)
            {
                case POWERUP_TYPE.TYPE_2XPORFIT:
                    powerUpText.text = SupermallConstants.TWO_X_PROFIT;
                    break;
                case POWERUP_TYPE.TYPE_AUTOCOLLECT:
                    // An auto-collect button also switches the billing counter animation and plays
                    // a UI effect there each time it is enabled.
                    BillingCounter.Instance.setAnimatorState(BILLING_STATE.AUTO_BILLING_APPEAR);
                    powerUpText.text = SupermallConstants.AUTO_MONEY_COLLECTION;
                    SupermallEngine.Instance.showUIEffect(BillingCounter.Instance.transform.position, 0);
                    break;
                case POWERUP_TYPE.TYPE_COLLECT_GEM:
                    powerUpText.text = SupermallConstants.GEM_COLLECT;
                    break;
                case POWERUP_TYPE.TYPE_COLLECT_ITEM:
                    powerUpText.text = SupermallConstants.ITEM_COLLECT;
                    break;
                case POWERUP_TYPE.TYPE_GAME_BOOST:
                    powerUpText.text = SupermallConstants.Game_Boost;
                    break;
            }
        }

        if (type == POWERUP_TYPE.TYPE_SKATE)
        {
            // Invoke finds the method by name, so this string must stay equal to
            // startSpeedShoeHelp. The prompt appears after 6 seconds.
            Invoke("startSpeedShoeHelp", 6f);
        }
    }

   /// <summary>
   /// Static, so it is shared by every instance; it is true while the speed-shoe help UI is
   /// showing.
   /// </summary>
   public static bool speedShoeHelpIsOn = false;
    public void startSpeedShoeHelp()
    {
        // Shows the help only while FtueManager has not yet recorded it as shown, and only if a
        // helpUi is assigned.
        if (!Singleton<FtueManager>.Instance.HelpShownForSpeedShoe && helpUi)
        {
            speedShoeHelpIsOn = true;
            helpUi.SetActive(true);

        }
    }

    /// <summary>
    /// The cooldown check runs only for a null _transform; a call with a transform goes straight to
    /// activation.
    /// </summary>
    public void startPowerUP(Transform _transform)
    {
        if(_transform == null)
        {
            if (considerCoolDown && Util.getCurrentMillis(true) - Singleton<FtueManager>.Instance.ShoeBosterStartTime < coolDownTime)
            {
                // With enough gems, BoosterCost is spent and the start time is moved back one full
                // cooldown, so millisDiff reaches coolDownTime and the booster reads as ready.
                // Without enough gems nothing changes. Either way the visuals are refreshed and
                // nothing is activated.
                if (XP.Gems >= PowerUpHandler.BoosterCost)
                {
                    XP.Gems -= PowerUpHandler.BoosterCost;

                    Singleton<FtueManager>.Instance.ShoeBosterStartTime = Util.getCurrentMillis(true) - coolDownTime;
                }

                OnEnable(); //refresh
                return;
            }
        }
        // The first skate activation hides the help and records it as shown, so the help never
        // appears again.
        if (type == POWERUP_TYPE.TYPE_SKATE)
        {
            if (!Singleton<FtueManager>.Instance.HelpShownForSpeedShoe && helpUi)
            {
                helpUi.SetActive(false);
                speedShoeHelpIsOn = false;
                Singleton<FtueManager>.Instance.HelpShownForSpeedShoe = true;

            }

            SupermallEngine.Instance.showUIEffect(transform.position, 0);

        }
        else if (type == POWERUP_TYPE.TYPE_HAPPYHOUR)
        {
            SupermallEngine.Instance.showUIEffect(transform.position, 0);
        }
        else if (type == POWERUP_TYPE.TYPE_AUTOFILL)
        {
            SupermallEngine.Instance.showUIEffect(transform.position, 0);
        }
        SoundManager.Play(SOUND.POWER_UP_ENABLED);
        // Timed types reveal the bar's parent, happy hour reveals the shared happy-hour UI, and
        // collect types hide the bar itself.
        if (type == POWERUP_TYPE.TYPE_2XPORFIT || type == POWERUP_TYPE.TYPE_AUTOCOLLECT || type == POWERUP_TYPE.TYPE_GAME_BOOST)
        {
            ProgressBar.transform.parent.gameObject.SetActive(true);
        }
        else if (type == POWERUP_TYPE.TYPE_HAPPYHOUR)
        {
            PowerUpHandler.Instance.happyHourUI.SetActive(true);
        }
        else if (type == POWERUP_TYPE.TYPE_COLLECT_GEM || type == POWERUP_TYPE.TYPE_COLLECT_ITEM)
        {
            ProgressBar.gameObject.SetActive(false);
        }
        ProgressBar.fillAmount = 1f;
        // The coroutine is started by name so that StopCoroutine with the same string in
        // stopPowerUP can stop it; stopping by string only affects coroutines started this way.
        if (time == 0)
        {
            doCorrespondingJob(_transform);

        }
        else
        {
            StartCoroutine("disablePowerUP");
        }
    }

    /// <summary>
    /// Runs the instant effect for the current type, then calls stopPowerUP. The autofill branch
    /// skips that call when no shelf was filled, returning early after adding gems.
    /// </summary>
    void doCorrespondingJob(Transform _transform)
    {
        SoundManager.Play(SOUND.POWER_UP_DISBALED);
        if (type == POWERUP_TYPE.TYPE_VIP_CUSTOMER)
        {
            CustomerDetails.CustomerAttributes attr = CustomerGenerationDetails.Instance.customerDetails.GetCustomerDetails(CUSTOMER_TYPE.Vip);
            CustomerOrderDetails customerOrderDetails = new CustomerOrderDetails();
            customerOrderDetails.customerType = CUSTOMER_TYPE.Vip;
            customerOrderDetails.qty = attr.qty;
            customerOrderDetails.XP_RewardFor_Customer = 1;
            List<Order> orders = new List<Order>();
            int orderCount = 0;
            // Keeps drawing random mall products at the VIP quantity until three orders pass the
            // Contains check. Each order carries XP reward 1.
            while (orderCount < 3)   // make 3 orders for distinct products
            {
                Order tempOrder = new Order(SupermallEngine.Instance.ProductItemAvailableInMall[Random.Range(0, SupermallEngine.Instance.ProductItemAvailableInMall.Count)], customerOrderDetails.qty, false, 0);
                if (!orders.Contains(tempOrder))  // avoid double product
                {
                    orders.Add(tempOrder);
                    orderCount++;
                }
            }
            customerOrderDetails.order = orders;
            // The flag is set before the VIP customer is generated.
            PowerUpHandler.Instance.VIPCUSTOMER_Generated = true;
            SupermallEngine.Instance.generateVipCustomer(customerOrderDetails);
        }
        else if (type == POWERUP_TYPE.TYPE_COLLECT_GEM)
        {
            // Adds one gem to the balance and to the lifetime counter and logs it. The HUD effect
            // starts at _transform, so this path needs a non-null transform.
            XP.Gems++;
            Game.GameData.GemsMadeCount++;
            Singleton<CustomAnalytics>.Instance.logSourceEvent(CustomAnalytics.Gems_Key, 1, "POWERUP_TYPE.TYPE_COLLECT_GEM");
            HudEffect.Insatnce.Effect(_transform.position, EFFECT_TYPE.GEMS, "1", LoadAllAssets.Gems);
        }
        else if (type == POWERUP_TYPE.TYPE_COLLECT_ITEM)
        {
            ProductInfo product = ProductToGift[0];
            // Random.Range with int arguments excludes the maximum, so this gives 2 or 3 units.
            int currentCount = UnityEngine.Random.Range(2,4);
            ItemsAddeerCollectItem.Instance.Fill(_transform, ProductToGift);
            // The same count is added through one of two inventory paths, chosen by
            // isNewSamProduct.
            if (Inventory.Instance.isNewSamProduct(product))
            {
                Inventory.addFromShelfRemainingItems((PRODUCT_IDS)product.Id, currentCount, 0);
            }
            else
            {
                Inventory.AddProductUnitQtyOrganic((PRODUCT_IDS)product.Id, currentCount);
            }
        }
        else if (type == POWERUP_TYPE.TYPE_AUTOFILL) //refill 
        {
            // The trolley is filled once before the loop and again before each eligible shelf.
            Trolley.getInstance().fillTrolley();
            bool currentShowStatus = false;
            for (int index = 0; index < SupermallEngine.Instance.Shelves.Length; index++)
            {
                ShelfView shelf = SupermallEngine.Instance.Shelves[index];

                // SKIP shelf if it is heros one
                Shelf fillingShelf = HeroController.Instance.FillingShelfView;
                // Skips the shelf the hero is filling right now, so autofill does not compete with
                // it.
                if (HeroController.Instance.State == HeroController.STATE.FILLING_SHELF && fillingShelf != null && shelf.shelfID == fillingShelf.ShelfID)
                    continue; //skip it

                if (!SupermallEngine.Instance.Shelves[index].Shelf.Locked && SupermallEngine.Instance.Shelves[index].gameObject.activeSelf)
                {
                    Trolley.getInstance().fillTrolley();

                    if (Trolley.getInstance().CurrentItemsCount > 0)
                    {
                        // Free space is capacity minus current count; for example, capacity 12
                        // holding 7 leaves 5.
                        int currentShelfCount = SupermallEngine.Instance.GetShelfCapacity(SupermallEngine.Instance.Shelves[index].Shelf)
                            - SupermallEngine.Instance.Shelves[index].Shelf.CurrentItemsCount;
                        if (currentShelfCount > 0)
                        {
                            int trolleyRwmainingItems = Trolley.getInstance().fillFromTrolley(currentShelfCount, shelf.Shelf.CurrentItemId);
                            ProductInfo product = Inventory.GetProduct(shelf.Shelf.CurrentItemId);
                            // A result below 1 shows floating text. If the shelf is at capacity,
                            // it says the limit is reached. If the trolley still holds items, it
                            // says this item is missing. If the trolley is empty, it says the
                            // inventory is empty and highlights the inventory when a customer can
                            // order.
                            if (trolleyRwmainingItems < 1)
                            {
                                if (shelf.Shelf.CurrentItemsCount == SupermallEngine.Instance.GetShelfCapacity(shelf.Shelf))
                                {
                                    // show shelf limit reached
                                    TextManager.Instance.addText(shelf.gameObject, TextManager.TEXTS.SHELF_LIMIT_REACHED,
                                       Inventory.getProductNameLocalised(product.Id), false);
                                }
                                else if (Trolley.getInstance().CurrentItemsCount > 0)   // if item is not in stock
                                {
                                    TextManager.Instance.addText(shelf.gameObject, TextManager.TEXTS.DONT_HAVE_THIS_ITEM,
                                    Inventory.getProductNameLocalised(product.Id), false);
                                }
                                else  // show inventory is empty
                                {
                                    TextManager.Instance.addText(InvetoryView.Instance.gameObject, TextManager.TEXTS.INVENTORY_IS_EMPTY,
                                        string.Empty, false);
                                    if (Trolley.getInstance().CurrentItemsCount <= 0 && SupermallEngine.Instance.isCustomerAvailableForOrder())
                                    {
                                        InvetoryView.Instance.highlight();
                                    }
                                }
                            }
                            else
                            {
                                // At least one shelf got items, so the job counts as done; the
                                // fill animation uses the free-space count.
                                currentShowStatus = true;
                                Sprite icon = LoadAllAssets.GetProductIconO(Inventory.GetProduct(shelf.Shelf.CurrentItemId).OrganincProductIconName);
                                AutoFiller.Instance.Fill(icon, currentShelfCount, shelf);
                            }
                        }
                    }
                }


            }
            // When no shelf was filled, BoosterCost gems are added back and the power-up stays
            // unstopped.
            if (!currentShowStatus)
            {
                XP.Gems += PowerUpHandler.BoosterCost;
                return;
            }
        }
        stopPowerUP();
    }

    /// <summary>
    /// Stops the coroutine by name and resets the bar, the flag and the animator. Calling it with
    /// no coroutine running only resets the state.
    /// </summary>
    public void stopPowerUP()
    {
        StopCoroutine("disablePowerUP");
        ProgressBar.fillAmount = 1f;
        enabled = false;
        animator.SetBool(SupermallConstants.Enabled, false);
    }

    /// <summary>
    /// Each unpaused frame removes deltaTime / time from the fill; for example, time 20 drains 0.05
    /// per second and empties after 20 s. While paused or while help is showing, it yields without
    /// draining.
    /// </summary>
    IEnumerator disablePowerUP()
    {
        enabled = true;
        animator.SetBool(SupermallConstants.Enabled, true);
        while (true)
        {

            if (!SupermallEngine.Pause && !Singleton<FtueManager>.Instance.isHelpShowing())
            {
                ProgressBar.fillAmount -= (1 / time) * Time.deltaTime * SPEED_CHANGE;
                if (ProgressBar.fillAmount <= 0)
                {
                    enabled = false;

                    // On expiry, timed types hide the bar's parent, and auto-collect also returns
                    // the billing counter to its computer state with an effect and sound.
                    if (type == POWERUP_TYPE.TYPE_2XPORFIT || type == POWERUP_TYPE.TYPE_AUTOCOLLECT || type == POWERUP_TYPE.TYPE_GAME_BOOST)
                    {
                        if (type == POWERUP_TYPE.TYPE_AUTOCOLLECT)
                        {
                            BillingCounter.Instance.setAnimatorState(BILLING_STATE.COMPUTER);

                            SupermallEngine.Instance.showUIEffect(BillingCounter.Instance.transform.position, 2);
                            SoundManager.Play(SOUND.POWER_UP_DISBALED);
                        }

                        ProgressBar.transform.parent.gameObject.SetActive(false);
                    }
                    else if (type == POWERUP_TYPE.TYPE_HAPPYHOUR)
                    {
                        PowerUpHandler.Instance.happyHourUI.SetActive(false);
                    }
                    enabled = false;
                    animator.SetBool(SupermallConstants.Enabled, false);
                    ProgressBar.fillAmount = 1f;
                    if (considerCoolDown && type == POWERUP_TYPE.TYPE_SKATE)
                    {
                        CoolDownProgressBar.fillAmount = 0;
                        // Stamping the current time starts the cooldown that OnEnable, Update and
                        // startPowerUP measure.
                        Singleton<FtueManager>.Instance.ShoeBosterStartTime = Util.getCurrentMillis(true);
                        icon.color = new Color(1f, 1f, 1f, 0.5f);
                    }
                    break;
                }
                yield return null;
            }
            else
            {
                yield return null;
            }

        }
        yield return null;
    }

    /// <summary>
    /// Has three branches. When running and cooling, it shows progress, the remaining time and the
    /// highlight. When paused or help is showing during cooldown, it shows a full bar, a bright
    /// icon and the skip cost. After the cooldown, it shows the ready state. When millisDiff equals
    /// coolDownTime exactly, no branch matches and that frame changes nothing.
    /// </summary>
    private void Update()
    {
        if (considerCoolDown)
        {
            long millisDiff = Util.getCurrentMillis(true) - Singleton<FtueManager>.Instance.ShoeBosterStartTime;
            if (!SupermallEngine.Pause && !Singleton<FtueManager>.Instance.isHelpShowing() && millisDiff < coolDownTime)
            {
                coolDownTimeText.gameObject.SetActive(true);
                SkipCostObject.gameObject.SetActive(true);
                float timeRemaining = coolDownTime - (coolDownTime - millisDiff);
                float amount = (100 * timeRemaining) / coolDownTime;
                CoolDownProgressBar.fillAmount = amount / 100;
                // The fill reaches 1 only as elapsed time meets coolDownTime, which switches to
                // the ready visuals.
                if (CoolDownProgressBar.fillAmount >= 1)
                {
                    CoolDownProgressBar.fillAmount = 1;
                    icon.color = new Color(1f, 1f, 1f, 1f);
                    highlightAnimator.SetInteger(SupermallConstants.State, 1);
                    coolDownTimeText.gameObject.SetActive(false);
                    SkipCostObject.gameObject.SetActive(false);
                }
                else
                {
                    highlightAnimator.SetInteger(SupermallConstants.State, 0);
                }

                // Remaining milliseconds; for example, 120000 - 30000 = 90000.
                coolDownTimeText.text = Util.GetTimeStringfromMilliseconnds(coolDownTime - millisDiff);
            } else if(millisDiff < coolDownTime)
            {
                CoolDownProgressBar.fillAmount = 1;
                icon.color = new Color(1f, 1f, 1f, 1f);
                SkipCostObject.gameObject.SetActive(true);
                highlightAnimator.SetInteger(SupermallConstants.State, 0);
            }else if(millisDiff> coolDownTime)
            {
                icon.color = new Color(1f, 1f, 1f, 1f);
                SkipCostObject.gameObject.SetActive(false);
                coolDownTimeText.gameObject.SetActive(false);
                highlightAnimator.SetInteger(SupermallConstants.State, 1);
            }

        }
    }

 

}

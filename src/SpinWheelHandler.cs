/*
 * Drives the physics prize wheel: it fills the slots with rewards, spins a Rigidbody2D with random
 * torque, and hands the landed slot to the gift UI once the wheel nearly stops. CustomStart must
 * run first because it caches the Rigidbody2D that reset and FixedUpdate use. spin only raises a
 * request flag, and the next FixedUpdate applies torque and sets spinning. A later step that sees
 * the wheel slow with a selected slot shows the gift and does a partial reset. Static fields hold
 * the jackpot amounts and the cooldown length that other classes read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpinWheelHandler : MonoBehaviour
{
    /// <summary>
    /// These are indexed by jackPotIndex through getJackpotReward.
    /// </summary>
    public static int JACKPOT_1 = 100;
    public static int JACKPOT_2 = 500;
    public static int JACKPOT_3 = 1000;

    public static int holdTimeConst = 2;
    /// <summary>
    /// Hours converted to milliseconds: 2 hours gives 2 * 3600000 = 7,200,000 ms.
    /// </summary>
    public static long SPINNER_HOLD_TIME = holdTimeConst * 3600000;
    public static int SPINNER_EXTRA_COST = 1;

    public List<ProductInfo> defaultItems;

    /// <summary>
    /// An unparsable string keeps the previous hour count; for example "3" with considerHalf gives
    /// 10,800,000 / 2 = 5,400,000 ms.
    /// </summary>
    public static void resetHoldTime(string holdTime, bool considerHalf)
    {
        int parsed;
        if (int.TryParse(holdTime, out parsed))
            holdTimeConst = parsed;
        SpinWheelHandler.SPINNER_HOLD_TIME = holdTimeConst * 3600000;
        if (considerHalf)
            SpinWheelHandler.SPINNER_HOLD_TIME /= 2;
    }

    /// <summary>
    /// Reads the static instance, so Awake must have run; index 1 gives 500, and -1 or anything
    /// above 2 falls to JACKPOT_3.
    /// </summary>
    public static int getJackpotReward() {
        switch (instance.jackPotIndex) {
            case 0:
                return SpinWheelHandler.JACKPOT_1;
            case 1:
                return SpinWheelHandler.JACKPOT_2;
            case 2:
                return SpinWheelHandler.JACKPOT_3;
            default:
                return SpinWheelHandler.JACKPOT_3;
        }
    }

    public UnityEngine.Animator knobAnimator;

    public int JackPotIndex
    {
        get { return jackPotIndex; }
        set
        {
            jackPotIndex = value;
        }
    }
    /// <summary>
    /// The mass is restored on every reset and before each torque push.
    /// </summary>
    public float ActualMass = 50;
    private static SpinWheelHandler instance;
    /// <summary>
    /// The static instance is whichever handler woke last.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }
    public static SpinWheelHandler Instance
    {
        get
        {
            return instance;
        }
    }
    public SpeenWheelItem[] items;
    public GiftItemUI giftUi;
    public Animator lightAnimator;
    public SpeenWheelItem currentItemSelected = null;
    public float torqueSpeed = 0;

    private Rigidbody2D rigid2d;
    private HingeJoint2D hinjJoint2d;
    public Rigidbody2D stopperRigidBody;
    public HingeJoint2D stopperHinge;
    int starCount = 0;
    private bool spinning = false;
    /// <summary>
    /// A pending spin request that FixedUpdate consumes once, keeping the torque inside the physics
    /// step.
    /// </summary>
    private bool spinActual = false;

    private bool checkCollision = false;
    int jackPotIndex = -1;
    public void CustomStart()
    {

        rigid2d = this.GetComponent<Rigidbody2D>();
        currentItemSelected = null;
        giftUi.disableUI();
        reset();
        jackPotIndex = -1;
    }

    /// <summary>
    /// With resetAll false only spin state is cleared, so the wheel keeps its landed angle and the
    /// slots keep their rewards.
    /// </summary>
    private void reset(bool resetAll = true)
    {
        rigid2d.freezeRotation = false
            ;
        if (resetAll)
        {
            this.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 23));
        }
        stopperRigidBody.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        knobAnimator.SetBool("spining", false);
        lightAnimator.SetBool(SupermallConstants.light, false);
        starCount = 0;
        spinning = false;
        rigid2d.mass = ActualMass;
        checkCollision = false;

        if (resetAll)
        {
            currentItemSelected = null;

            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].type == SPIN_ITEM_TYPE.SPIN_ITEM_PRODCUT)
                {
                    items[i].reset();
                }
            }

            // The fallback pool is the products of the first seller's first package.
            defaultItems = new List<ProductInfo>();

            defaultItems.Clear();
            for (int i = 0; i < Market.Sellers[0].Packages[0].SellerPackageProudctsInfo.Count; i++)
            {
                defaultItems.Add(Inventory.GetProduct(Market.Sellers[0].Packages[0].SellerPackageProudctsInfo[i].ProductId));
            }


            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].type == SPIN_ITEM_TYPE.SPIN_ITEM_PRODCUT)
                {
                        int proID = -1;
                        List<ProductInfo> unlockedProdcutList = Inventory.Instance.getAllProductsUnlocked();
                        // When fewer products are unlocked than the fallback pool holds, the
                        // fallback pool is used instead.
                        if (unlockedProdcutList.Count < defaultItems.Count)
                        {
                            unlockedProdcutList.Clear();
                            unlockedProdcutList = defaultItems;
                        }
                    // Rerolls until the id is on no other product slot; the earlier reset set all
                    // product ids to -1, so only slots filled earlier in this loop count. The pool
                    // needs at least as many distinct products as there are product slots, or this
                    // loop cannot end.
                    do
                    {
                        int ranIndex = UnityEngine.Random.Range(0, unlockedProdcutList.Count);
                        proID = unlockedProdcutList[ranIndex].Id;
                    } while (isAlreadyAssinged(proID));
                    items[i].setData(proID, 1);
                }
                else if (items[i].type == SPIN_ITEM_TYPE.SPIN_ITEM_COINS)
                {
                    // Coins pay 50, while gems, replay and star pay 1 and any other type pays 0.
                    items[i].setData(-1, 50);
                }
                else if (items[i].type == SPIN_ITEM_TYPE.SPIN_ITEM_GEMS)
                {
                    items[i].setData(-1, 1);
                }
                else if (items[i].type == SPIN_ITEM_TYPE.SPIN_ITEM_REPLAY)
                {
                    items[i].setData(-1, 1);
                }
                else if (items[i].type == SPIN_ITEM_TYPE.SPIN_ITEM_STAR)
                {
                    items[i].setData(-1, 1);
                }
                else
                {
                    items[i].setData(-1, 0);
                }
            }

        }
    }

    /// <summary>
    /// Only product slots are compared, since every other slot carries id -1.
    /// </summary>
    private bool isAlreadyAssinged(int pId)
    {

        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].type == SPIN_ITEM_TYPE.SPIN_ITEM_PRODCUT)
                if (items[i].ProdcutID == pId)
                    return true;
        }
        return false;
    }

    /// <summary>
    /// With overrideTime false the spin happens without stamping LastSpinnTime, so the cooldown is
    /// not restarted.
    /// </summary>
    public void spin(bool overrideTime = true)
    {
        spinActual = true;
        if (overrideTime)
        {
            Singleton<FtueManager>.Instance.LastSpinnTime = Util.getCurrentMillis(true);
        }
    }

    public bool canSpin()
    {
        return !Spinning;
    }

    public bool CheckCollision { get { return checkCollision; } set { checkCollision = value; } }
    public bool Spinning
    {
        get { return spinning; }
        set { spinning = value; }
    }

    public void animateKnob()
    {
        knobAnimator.SetBool("spining", true);
    }

    void FixedUpdate()
    {
        // A spin ends when the body sleeps or turns slower than 0.6 degrees per second; until some
        // slot is selected, spinning stays true.
        if (spinning && (rigid2d.IsSleeping() || System.Math.Abs(rigid2d.angularVelocity) < .6f))
        {
            if (currentItemSelected != null)
            {
                spinning = false;
                enableGit();
                reset(false);
            }
        }
        else if (spinActual)
        {
            spinActual = false;
            stopperRigidBody.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            rigid2d.freezeRotation = false;
            spinning = true;

            // With int arguments Range returns 7 to 10, so the torque is -7 to -10 times
            // torqueSpeed, and the negative sign turns the wheel clockwise.
            float r = UnityEngine.Random.Range(7, 11);

            rigid2d.mass = ActualMass;
            rigid2d.AddTorque(-r * torqueSpeed);
        }

        // The lights follow the spinning flag on every physics step.
        if (spinning)
        {
            lightAnimator.SetBool(SupermallConstants.light, true);
        }
        else
        {
            lightAnimator.SetBool(SupermallConstants.light, false);
        }

        // The selected slot's sprite is copied every step, so the gift shows whatever slot is
        // touching when it appears.
        Gift();
    }

    public void enableGit()
    {
        giftUi.enableGift();
    }

    /// <summary>
    /// Copies the selected slot's sprite to the gift UI whenever a slot is selected, and does
    /// nothing when none is.
    /// </summary>
    public void Gift()
    {

        if (currentItemSelected != null && currentItemSelected.ProdcutID != -1)
        {
            giftUi.setGift(currentItemSelected.spriteRenderer.sprite);
        }
        else if (currentItemSelected != null)
        {
            giftUi.setGift(currentItemSelected.spriteRenderer.sprite);
        }
    }
}

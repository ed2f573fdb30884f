/*
 * Tracks the customers waiting at the outgoing bucket stand in an ordered list, and mirrors
 * bucketsAvailableCount onto up to six bucket sprites every frame. It also runs a repeating hint
 * hand. EnableSuggestiveHand starts one coroutine, guarded by isSuggesionActive. The coroutine
 * flashes the hand while this stand has buckets, the in-bucket stand has none, the engine has
 * customers waiting and the inventory view is not already pointing with a finger.
 * disableSuggestiveHelp stops it and resets the guard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OutBucketStandController : Singleton<OutBucketStandController>
{
    /// <summary>
    /// Order is preserved, so IndexOfCustomer gives a customer's position in line.
    /// </summary>
    private List<CustomerController> customersWaiting = new List<CustomerController>();

    public int bucketsAvailableCount = 0;
    public GameObject suggestiveHand;
    public GameObject[] buckets = new GameObject[6]; 
    public Sprite FullBasket;
    public Sprite CutBasket;
    Coroutine routine;
    bool isSuggesionActive = false;
    public List<CustomerController> CustomerWaiting
    {
        get { return customersWaiting; }
    }

    public void addCustomerWaitingToQueue(CustomerController controller)
    {
        customersWaiting.Add(controller);
    }

    public void removeCustomerWaitingToQueue(CustomerController controller)
    {
        customersWaiting.Remove(controller);
    }

    /// <summary>
    /// Returns -1 when the controller is not in the queue.
    /// </summary>
    public int IndexOfCustomer(CustomerController controller)
    {
        return customersWaiting.IndexOf(controller);
    }
    public int BucketsAvailableCount
    {
        get { return bucketsAvailableCount; }
        set
        {
            bucketsAvailableCount = value;           
        }
    }
    /// <summary>
    /// Shows the first bucketsAvailableCount buckets and hides the rest. The topmost visible bucket
    /// uses FullBasket and those below it use CutBasket. For example, a count of 3 shows buckets 0
    /// and 1 cut, bucket 2 full, and hides buckets 3 to 5. If the count exceeds the array length,
    /// every bucket shows as cut.
    /// </summary>
    void Update()
    {
        
        for (int t = 0; t < buckets.Length; t++)
        {
            if (t < bucketsAvailableCount)
            {
                if (t == (bucketsAvailableCount - 1))
                {
                    buckets[t].GetComponent<SpriteRenderer>().sprite = FullBasket;
                    
                }
                else
                {
                    buckets[t].GetComponent<SpriteRenderer>().sprite = CutBasket;
                    
                }
                buckets[t].SetActive(true);
            }
            else
            {
                buckets[t].SetActive(false);
            }
        }
    }
    public void EnableSuggestiveHand()
    {
        // The guard keeps a second coroutine from starting while one is running.
        if (isSuggesionActive) return;
        routine= StartCoroutine(startHandAnimation());
    }

    IEnumerator startHandAnimation()
    {
        if (isSuggesionActive == false)
        {
            isSuggesionActive = true;
            // The conditions are re-checked after each full 2-second-shown, 4-second-hidden cycle,
            // and the hand is hidden once any of them fails.
            while (Singleton<InBucketStandController>.Instance.BucketsAvailableCount <= 0 && Singleton<SupermallEngine>.Instance.getListOfCustomersWaitingForQue().Count > 0 && bucketsAvailableCount > 0 && (Singleton<InvetoryView>.Instance.isHIghlightingWithFinger == false))
            {
                suggestiveHand.SetActive(true);
                yield return new WaitForSeconds(2f);
                suggestiveHand.SetActive(false);
                yield return new WaitForSeconds(4f);
            }
            isSuggesionActive = false;
            suggestiveHand.SetActive(false);
        }
    }

    public void disableSuggestiveHelp()
    {
        // Only resets the state when a coroutine was started, so calling this with no coroutine
        // started changes nothing.
        if (routine != null)
        {
            StopCoroutine(routine);
            routine = null;
            isSuggesionActive = false;
            suggestiveHand.SetActive(false);
        }
    }
}

/*
 * Tracks how many baskets the stand shows and which customers are waiting. The basket count starts
 * as a default plus the decorative bonus and can be recomputed or set directly. Every frame,
 * Update shows that many basket objects, drawing the last one shown as full and the others as cut.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class InBucketStandController : Singleton<InBucketStandController> {

	private int bucketsAvailableCount;
	public Sprite FullBasket;
	public Sprite CutBasket;
	public GameObject[] buckets = new GameObject[6];
	public int defaultAvailableBaskets = 4;
	List<CustomerController> customersWaiting = new List<CustomerController>();

	void Awake () {
		bucketsAvailableCount = defaultAvailableBaskets +InGameDecoratives.Instance.AdditionalBaskets;
	}
    public void updateBucketsAvailable()
    {
		// Same sum as in Awake; the count only changes again through this call or the setter.
		bucketsAvailableCount = defaultAvailableBaskets + InGameDecoratives.Instance.AdditionalBaskets;
    }

	public List<CustomerController> CustomerWaiting {
		get {
			return customersWaiting;
		}
	}

	public void addCustomerWaitingToQueue (CustomerController controller) {
		customersWaiting.Add (controller);
	}

	public void removeCustomerWaitingToQueue (CustomerController controller) {
		customersWaiting.Remove (controller);
	}

	public int IndexOfCustomer (CustomerController controller) {
		return customersWaiting.IndexOf (controller);
	}

	public int BucketsAvailableCount {
		get { 
			return bucketsAvailableCount;
		}
		set { 
			bucketsAvailableCount = value; 
		}
	}

	void Update(){
		for (int i = 0; i < buckets.Length; i++) {
			// Example with count 4 and six slots: slots 0 to 2 are cut, slot 3 is full, and slots
			// 4 and 5 are hidden. A count of 0 hides all six, and a count above six shows all six
			// as cut, since no slot then equals count - 1.
			if (i < bucketsAvailableCount) {
				if (i == bucketsAvailableCount - 1) {
					(buckets[i].GetComponent<SpriteRenderer>()).sprite = FullBasket;
                }
                else
                {
                    (buckets[i].GetComponent<SpriteRenderer>()).sprite = CutBasket;
                }
				buckets [i].SetActive (true);
			} else {
				buckets [i].SetActive (false);
			}
		}
	}

}

/*
 * Stores a serializable list of tuning values for each customer type and finds one entry by its
 * CUSTOMER_TYPE id with a linear scan. The nested attributes struct holds the timings, walk speed,
 * quantities and category for one customer type, and its constructor copies each argument into the
 * matching field.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public struct CustomerDetails
{
    public List<CustomerAttributes> customers;

    /// <summary>
    /// Returns the first entry whose id matches. If none matches, it logs an error and returns the
    /// first list entry instead, so the list needs at least one element or the fallback index
    /// throws.
    /// </summary>
    public CustomerAttributes GetCustomerDetails(CUSTOMER_TYPE id)
    {
        for(int i = 0; i < customers.Count; i++)
        {
            if(customers[i].id == id)
            {
                return customers[i];
            }
        }
        Debug.LogError("customer not found returning default customer");
        return customers[0];
    }

    [System.Serializable]
    public struct CustomerAttributes
    {
        public CUSTOMER_TYPE id;
        public float TimeGetOrder;                        // Get A New Order After Time
        public float Time_ShelfEmpty;                     // Wait if Shelf Empty
        public float PatienceLevel;                       // Wait if order not fulfilled
        public float Time_Thinking;                       // Thought Time
        public float Time_Billing;                        // For Billing after order
        public float walkSpeed;
        public float Time_BucketWait;
        public int qty;
        public bool dirt;
        public CUSTOMER_CATEGORY category;
        /// <summary>
        /// CategoryOrderDetails sorts by this value, looked up through the customer type.
        /// </summary>
        public int newQty;



        public CustomerAttributes (CUSTOMER_TYPE _id, float _timeGetOrder, float _time_ShelfEmpty, float _patienceLevel,
            float _thinkingTime, float _billingTime, float _walkSpeed, float _bucketWaitTime,int _qty,bool _dirt,
            CUSTOMER_CATEGORY _category,int _newQty)
        {
            id = _id;
            TimeGetOrder = _timeGetOrder;
            Time_ShelfEmpty = _time_ShelfEmpty;
            PatienceLevel = _patienceLevel;
            Time_Thinking = _thinkingTime;
            Time_Billing = _billingTime;
            walkSpeed = _walkSpeed;
            Time_BucketWait = _bucketWaitTime;
            qty = _qty;
            dirt = _dirt;
            category = _category;
            newQty = _newQty;
        }

    }
}

/*
 * Ties a demand customer id to its scene object and its location pin.
 */
using UnityEngine;
[System.Serializable]
public struct CUSTOMERS
{
   
    public DEMAND_CUSTOMERS customerID;
    public GameObject customerObj;
    public GameObject locationPin;
}

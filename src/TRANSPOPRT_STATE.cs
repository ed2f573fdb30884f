/*
 * Transport vehicle kinds, and their states for leaving, waiting and coming back.
 */
using UnityEngine;
public enum TRANSPOPRT_TYPE
{
    CART,
    TRUCK
}
public enum TRANSPOPRT_STATE
{
    EXIT_FROM_MAP,
    WAITING_FOR_ORDER,
     COME_BACK
    
}

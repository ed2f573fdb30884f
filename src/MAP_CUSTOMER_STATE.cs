/*
 * States of a customer on the map. EXIT_FROM_MAP is 0, so it is the default.
 */
using UnityEngine;

public enum MAP_CUSTOMER_STATE
{
    EXIT_FROM_MAP,
    GO_FOR_ORDER,
    WAITING_FOR_ORDER,
     THINKING,
     GO_FOR_THINKING
}

/*
 * Two demand slot enums with identical values: DEMAND_NONE is -1 and DEMAND_1 to DEMAND_7 are 0 to
 * 6. A third enum marks a demand as single or multiple.
 */
using UnityEngine;

public enum DemandRecieptTimerID
{
    DEMAND_NONE = -1,
    DEMAND_1 = 0,
    DEMAND_2 = 1,
    DEMAND_3 = 2,
    DEMAND_4 = 3,
    DEMAND_5 = 4,
    DEMAND_6 = 5,
    DEMAND_7 = 6

}
public enum DemandRecieptType
{
    SINGLE_DEMAND,
    MULTIPLE_DEMAND
}
public enum DemandRecieptID
{
    DEMAND_NONE =-1,
    DEMAND_1=0,
    DEMAND_2 =1,
    DEMAND_3 =2,
    DEMAND_4=3,
    DEMAND_5=4,
    DEMAND_6=5,
    DEMAND_7=6

}

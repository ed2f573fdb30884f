/*
 * A tree set is either normal (0) or being cut (1).
 */
using UnityEngine;

public enum TREE_SET_STATE {
       TREESET_NORMAL,
       TREESET_CUTTING,

}

/*
 * Two behaviour states for a fish: walking or jumping.
 */
using UnityEngine;

public enum FISH_STATE
{
    WALKING,
    JUMPING
}

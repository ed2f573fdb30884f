/*
 * Three behaviour states for a crab: walking, standing or playing.
 */
using UnityEngine;

public enum CRAB_STATE
{
    WALKING,
    STANDING,
    PLAYING

}

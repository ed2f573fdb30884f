/*
 * Pairs a power-up type with a powerUP value, or with an icon sprite.
 */
using UnityEngine;

[System.Serializable]
public struct PowerUPDetail
{
    public POWERUP_TYPE type;
    public powerUP powerup;
}
[System.Serializable]
public struct PowerUPIconData
{
    public POWERUP_TYPE type;
    public Sprite sp;
}

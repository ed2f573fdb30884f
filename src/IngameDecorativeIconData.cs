/*
 * Pairs an in-game decoration kind with its icon sprite.
 */
using UnityEngine;

[System.Serializable]
public struct IngameDecorativeIconData
{
    public INGAME_DECORATIVE_TYPE type;
    public Sprite sp;
}

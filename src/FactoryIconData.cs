/*
 * Pairs a factory type with the sprite shown as its icon.
 */
using UnityEngine;

[System.Serializable]
public struct FactoryIconData
{
    public FACTORY_TYPE type;
    public Sprite sp;
}

/*
 * Maps a product id to the seed GameObject used for it.
 */
using UnityEngine;

[System.Serializable]
public struct Crops
{
    public PRODUCT_IDS Id;
    public GameObject Seed;
}

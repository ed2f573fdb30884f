/*
 * Holds the back and front sprites for an inventory graphic.
 */
using UnityEngine;

[System.Serializable]
public struct InventorySprites
{
   
   
    public Sprite back;
    public Sprite front;

}

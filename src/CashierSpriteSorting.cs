/*
 * Once the cashier is unlocked or bought, re-sorts its sprites by vertical position every frame
 * after movement, keeping each sprite's original relative order.
 */
using System.Collections.Generic;
using UnityEngine;

public class CashierSpriteSorting : MonoBehaviour
{

    public List<SpriteRenderer> sprites;

    int[] backUPArray;
    int SortingOrder;

    void LateUpdate()
    {
        if (XP.CurrentXP >= CashierHandler.CashierUnlockLevel || CashierHandler.Instance.isCashierBaught())
        {
            // Original orders are captured once, on the first qualifying frame, and then reused as
            // offsets. For example, y = -2 with an original order of 3 gives 2000 + 3 = 2003.
            if (backUPArray == null)
            {
                backUPArray = new int[sprites.Count];
                for (int i = 0; i < backUPArray.Length; i++)
                {
                    backUPArray[i] = sprites[i].sortingOrder;
                }
            }

            SortingOrder = Mathf.RoundToInt(this.transform.position.y * -1000);

            for (int i = 0; i < sprites.Count; i++)
            {
                sprites[i].sortingOrder = SortingOrder + backUPArray[i];
                // While billing, four sprites matched by name are raised a further 1000 so they
                // draw above nearby sprites.
                if (CashierHandler.Instance.isBilling)
                {
                    if (sprites[i].name.Equals("Casher-Girl_8") ||
                        sprites[i].name.Equals("Casher-Girl_16") ||
                         sprites[i].name.Equals("Casher-Girl_11") ||
                         sprites[i].name.Equals("Casher-Girl_20"))
                    {
                        sprites[i].sortingOrder = sprites[i].sortingOrder + 1000;
                    }
                }
                sprites[i].sortingLayerName = SupermallConstants.defaultLayer;
            }
        }
    }
}

/*
 * Shifts a set of sprites to a given sorting layer, and moves their sorting orders by an offset
 * added to each sprite's original order.
 */
using UnityEngine;

public class PlantLayer : MonoBehaviour
{
	public SpriteRenderer[] sprites;

	private int[] arraybackup;

	public void setLayer(int layerToSet, string layerName)
	{
		// The original orders are saved only on the first call. Later offsets add to those saved
		// values, so repeated calls do not pile up: a sprite saved at 2 and set with 40 gets 42
		// every time.
		if (arraybackup == null)
		{
			arraybackup = new int[sprites.Length];
			for (int i = 0; i < sprites.Length; i++)
			{
				arraybackup[i] = sprites[i].sortingOrder;
			}
		}

		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i].sortingOrder = arraybackup[i] + layerToSet;
			sprites[i].sortingLayerName = layerName;
		}
	}
}

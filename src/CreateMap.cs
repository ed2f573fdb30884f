using UnityEngine;

using System;

[ExecuteInEditMode]
public class CreateMap : MonoBehaviour
{
	/// <summary>
	/// Iso Object representing the map tile.
	/// </summary>
	public IsoTools.IsoObject Tile;
	public int size;

	void Start()
	{
		// Remove existing children
		for (int i = transform.childCount - 1; i >= 0; i--)
		{
			if (Application.isPlaying)
				Destroy(transform.GetChild(i).gameObject);
			else
				DestroyImmediate(transform.GetChild(i).gameObject);
		}

		// spawn tiles in iso map
		for (int x = 0; x < size; x++)
			for (int y = 0; y < size; y++)
			{
				var obj = Instantiate(Tile) as IsoTools.IsoObject;
				obj.name = "[" + x + "," + y + "]";
				obj.transform.parent = transform;
				obj.positionX = x;
				obj.positionY = y;
			}
	}
}

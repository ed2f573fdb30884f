/*
 * Stores a tile's x and y grid position and its ANode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Tile : MonoBehaviour {

	public int x;
	public int y;
	public ANode node;

	[SerializeField] bool executeInEditor = false;

}

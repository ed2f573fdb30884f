/*
 * Stores imported tile map data in a ScriptableObject with a name, a pixels-per-unit scale and a
 * layer depth step. Layer and tileset components each reference that asset and keep their own
 * properties.
 */
using UnityEngine;

namespace IsoTools.Tiled
{
	public class TiledMapAsset : ScriptableObject
	{
		public TiledMapData Data = new TiledMapData();
		public string Name = string.Empty;
		public float PixelsPerUnit = 100f;
		public float LayersDepthStep = IsoWorld.DefStepDepth;
	}

	[ExecuteInEditMode]
	[DisallowMultipleComponent]
	public class TiledMapLayer : MonoBehaviour
	{
		public TiledMapAsset Asset;
		public TiledMapProperties Properties;
	}

	[ExecuteInEditMode]
	[DisallowMultipleComponent]
	public class TiledMapTileset : MonoBehaviour
	{
		public TiledMapAsset Asset;
		public TiledMapProperties Properties;
	}
}

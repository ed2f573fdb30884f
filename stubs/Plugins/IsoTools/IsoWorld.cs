// Stands in for the IsoTools plug-in: the isometric world, converting between iso coordinates and world (screen) points.
using UnityEngine;

namespace IsoTools
{
    /// <summary>
    /// A 2:1 isometric grid with its origin at the world origin: iso (x, y, z) sits at world
    /// ((x - y) * TileWidth / 2, (x + y) * TileHeight / 2 + z * TileHeight). The tile is the farm
    /// map's, 1.58 by 0.79 world units, as the map's factory grid lays it out.
    /// </summary>
    public class IsoWorld : MonoBehaviour
    {
        public const float DefStepDepth = 0.1f;

        const float TileWidth = 1.58f;
        const float TileHeight = 0.79f;

        static IsoWorld instance;

        /// <summary>
        /// The scene's IsoWorld; one is made when the scene has none.
        /// </summary>
        public static IsoWorld Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = (IsoWorld)FindObjectOfType(typeof(IsoWorld));
                    if (instance == null)
                    {
                        instance = new GameObject("IsoWorld").AddComponent<IsoWorld>();
                    }
                }
                return instance;
            }
        }

        public Vector2 IsoToScreen(Vector3 iso)
        {
            return new Vector2(
                (iso.x - iso.y) * TileWidth / 2f,
                (iso.x + iso.y) * TileHeight / 2f + iso.z * TileHeight);
        }

        /// <summary>
        /// The iso point on the ground (z = 0) under a world point.
        /// </summary>
        public Vector3 ScreenToIso(Vector2 pos)
        {
            float a = pos.x / (TileWidth / 2f);
            float b = pos.y / (TileHeight / 2f);
            return new Vector3((a + b) / 2f, (b - a) / 2f, 0f);
        }

        /// <summary>
        /// As ScreenToIso, counted in half tiles (a grid at 50% of the tile size).
        /// </summary>
        public Vector3 ScreenToIso50(Vector2 pos)
        {
            return ScreenToIso(pos) * 2f;
        }
    }
}

// Stands in for the Unity engine: layer masks and layer names.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 }
        };

        private int mask;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.mask = intVal;
            return m;
        }

        // The project's own layers take the user slots from 8 up, in the order they are first named.
        public static int NameToLayer(string layerName)
        {
            int layer;
            if (layerName == null)
            {
                return -1;
            }
            if (!layers.TryGetValue(layerName, out layer))
            {
                layer = 8 + layers.Count - 5;
                if (layer > 31)
                {
                    return -1;
                }
                layers[layerName] = layer;
            }
            return layer;
        }
    }
}

// Stands in for the IsoTools plug-in: the data of an imported Tiled map, held by TiledMapAsset.
using System;

namespace IsoTools.Tiled
{
    [Serializable]
    public class TiledMapData
    {
    }
}

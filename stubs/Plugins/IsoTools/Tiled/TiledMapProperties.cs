// Stands in for the IsoTools plug-in: the properties of an imported Tiled map layer or tileset.
using System;

namespace IsoTools.Tiled
{
    [Serializable]
    public class TiledMapProperties
    {
    }
}

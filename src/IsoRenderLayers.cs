/// <summary>
/// The layer numbers sprite sorting passes to Util.getLayerValue with a tile's index: the map's
/// characters use 1, buildings and trees that stand in front of them 3.
/// </summary>
public static class IsoRenderLayers
{
    public const int BUILDINGS_IN_FRONT_PLAYER = 3;
}

using UnityEngine;

/// <summary>
/// One tile of the farm map's walk grid (GridMap): its world position, whether characters may walk
/// on it (a building's tiles are not walkable), and the A* search state.
/// </summary>
public class ANodeMap : PathNode<ANodeMap>
{
    public bool walkable;

    public ANodeMap(bool _walkable, Vector3 _position, int _gridX, int _gridY)
        : base(_position, _gridX, _gridY)
    {
        walkable = _walkable;
    }
}

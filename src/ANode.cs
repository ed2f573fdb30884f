using UnityEngine;

/// <summary>
/// One cell of the mall's walk grid, kept by its Tile and by Grid.grid; also the A* search item.
/// </summary>
[System.Serializable]
public class ANode : PathNode<ANode>
{
    public enum Floor
    {
        GROUND_FLOOR,
        FIRST_FLOOR
    }

    public enum PLACE_SHELF
    {
        NONE,
        ALLOWED
    }

    public bool Walkable;
    public Floor floor;
    public PLACE_SHELF placeShelf;

    public ANode(bool _walkable, Vector3 _position, int _gridX, int _gridY)
        : base(_position, _gridX, _gridY)
    {
        Walkable = _walkable;
    }

    public int[] Id
    {
        get
        {
            return new int[] { gridX, gridY };
        }
    }

    public bool Equals(int[] id)
    {
        return id[0] == gridX && id[1] == gridY;
    }
}

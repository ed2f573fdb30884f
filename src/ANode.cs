using UnityEngine;

/// <summary>
/// One cell of the mall's walk grid, kept by its Tile and by Grid.grid; also the A* search item.
/// </summary>
[System.Serializable]
public class ANode : IHeapItem<ANode>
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
    public Vector3 position;
    public int gridX;
    public int gridY;
    public Floor floor;
    public PLACE_SHELF placeShelf;

    // search state
    public int gCost;
    public int hCost;
    public ANode parent;
    int heapIndex;

    public ANode(bool _walkable, Vector3 _position, int _gridX, int _gridY)
    {
        Walkable = _walkable;
        position = _position;
        gridX = _gridX;
        gridY = _gridY;
    }

    public int[] Id
    {
        get
        {
            return new int[] { gridX, gridY };
        }
    }

    public int fCost
    {
        get
        {
            return gCost + hCost;
        }
    }

    public int HeapIndex
    {
        get
        {
            return heapIndex;
        }
        set
        {
            heapIndex = value;
        }
    }

    /// <summary>
    /// Positive when this node comes first: the lower fCost, then the lower hCost.
    /// </summary>
    public int CompareTo(ANode nodeToCompare)
    {
        int compare = fCost.CompareTo(nodeToCompare.fCost);
        if (compare == 0)
        {
            compare = hCost.CompareTo(nodeToCompare.hCost);
        }
        return -compare;
    }

    public bool Equals(int[] id)
    {
        return id[0] == gridX && id[1] == gridY;
    }

    public override string ToString()
    {
        return "[" + gridX + "," + gridY + "]";
    }
}

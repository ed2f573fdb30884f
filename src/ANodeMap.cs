using UnityEngine;

/// <summary>
/// One tile of the farm map's walk grid (GridMap): its world position, whether characters may walk
/// on it (a building's tiles are not walkable), and the A* search state.
/// </summary>
public class ANodeMap : IHeapItem<ANodeMap>
{
    public bool walkable;
    public Vector3 position;
    public int gridX;
    public int gridY;

    public int gCost;
    public int hCost;
    public ANodeMap parent;
    int heapIndex;

    public ANodeMap(bool _walkable, Vector3 _position, int _gridX, int _gridY)
    {
        walkable = _walkable;
        position = _position;
        gridX = _gridX;
        gridY = _gridY;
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
    public int CompareTo(ANodeMap nodeToCompare)
    {
        int compare = fCost.CompareTo(nodeToCompare.fCost);
        if (compare == 0)
        {
            compare = hCost.CompareTo(nodeToCompare.hCost);
        }
        return -compare;
    }

    public override string ToString()
    {
        return "[" + gridX + "," + gridY + "]";
    }
}

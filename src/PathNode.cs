using UnityEngine;

/// <summary>
/// What a cell of a walk grid (ANode in the mall, ANodeMap on the farm map) holds for the A* search:
/// its world position, its grid point, the search state and its slot in the open set.
/// </summary>
[System.Serializable]
public abstract class PathNode<T> : IHeapItem<T> where T : PathNode<T>
{
    public Vector3 position;
    public int gridX;
    public int gridY;

    // search state
    public int gCost;
    public int hCost;
    public T parent;
    int heapIndex;

    protected PathNode(Vector3 _position, int _gridX, int _gridY)
    {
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
    public int CompareTo(T nodeToCompare)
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

using UnityEngine;

/// <summary>
/// What both walk grids share (Grid in the mall, GridMap on the farm map): the one instance of the
/// scene, reached by TGrid.Instance, its nodes by grid point, built on Awake by CreateGrid, and the
/// walk direction between two world points.
/// </summary>
public abstract class WalkGrid<TGrid, TNode> : MonoBehaviour where TGrid : WalkGrid<TGrid, TNode>
{
    public static TGrid Instance;

    [System.NonSerialized]
    public TNode[,] grid;

    void Awake()
    {
        Instance = (TGrid)this;
        CreateGrid();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    protected abstract void CreateGrid();

    /// <summary>
    /// World point to grid point (unrounded).
    /// </summary>
    protected abstract Vector2 GridPoint(Vector3 worldPoint);

    /// <summary>
    /// Walk direction between two world points: 0 toward +x, 2 toward -x, 3 toward +y, 1 toward -y
    /// on the grid, by the larger move; -1 when they share a spot.
    /// </summary>
    public int GetDirection(Vector3 from, Vector3 to)
    {
        Vector2 curr = GridPoint(from);
        Vector2 next = GridPoint(to);
        float dx = next.x - curr.x;
        float dy = next.y - curr.y;
        if (Mathf.Abs(dx) < 0.01f && Mathf.Abs(dy) < 0.01f)
        {
            return -1;
        }
        if (Mathf.Abs(dx) >= Mathf.Abs(dy))
        {
            return dx > 0 ? 0 : 2;
        }
        return dy > 0 ? 3 : 1;
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queues path requests on the mall's Grid and answers them on its next Update with an A* search
/// over the walkable side neighbours. A found path leaves out the start node and ends at the target.
/// </summary>
public class PathRequestManager : MonoBehaviour
{
    public delegate void Action<T1, T2, T3, T4, T5>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5);

    struct PathRequest
    {
        public string name;
        public Vector3 pathStart;
        public Vector3[] targets;
        public ANode shelfNode;
        public int qty;
        public bool targetsAreShelves;
        public System.Action<ANode, ANode, List<ANode>, bool> callback;
        public Action<ANode, ANode, ANode, List<ANode>, bool> targetCallback;
    }

    static PathRequestManager instance;
    Queue<PathRequest> pathRequestQueue = new Queue<PathRequest>();

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static void RequestPath(Vector3 pathStart, Vector3 pathEnd, System.Action<ANode, ANode, List<ANode>, bool> callback)
    {
        RequestPath(string.Empty, pathStart, pathEnd, callback);
    }

    /// <summary>
    /// name only labels the request in the log when no path is found.
    /// </summary>
    public static void RequestPath(string name, Vector3 pathStart, Vector3 pathEnd, System.Action<ANode, ANode, List<ANode>, bool> callback)
    {
        PathRequest request = new PathRequest();
        request.name = name;
        request.pathStart = pathStart;
        request.targets = new Vector3[] { pathEnd };
        request.callback = callback;
        instance.pathRequestQueue.Enqueue(request);
    }

    /// <summary>
    /// Finds the nearest reachable of the targets (the spots around the shelf) and answers with it,
    /// the shelf's node and the path.
    /// </summary>
    public static void RequestNodeFromTargets(Vector3 pathStart, Vector3[] targets, Shelf shelf, Action<ANode, ANode, ANode, List<ANode>, bool> callback)
    {
        PathRequest request = new PathRequest();
        request.name = string.Empty;
        request.pathStart = pathStart;
        request.targets = targets;
        request.shelfNode = shelf.ShelfView.tile.node;
        request.targetCallback = callback;
        instance.pathRequestQueue.Enqueue(request);
    }

    /// <summary>
    /// The targets are shelf nodes; answers with the nearest reachable shelf holding at least qty
    /// items, else the nearest reachable one. The shelf node is given as target and as shelf.
    /// </summary>
    public static void RequestNodeFromTargets(Vector3 pathStart, Vector3[] targets, int qty, Action<ANode, ANode, ANode, List<ANode>, bool> callback)
    {
        PathRequest request = new PathRequest();
        request.name = string.Empty;
        request.pathStart = pathStart;
        request.targets = targets;
        request.qty = qty;
        request.targetsAreShelves = true;
        request.targetCallback = callback;
        instance.pathRequestQueue.Enqueue(request);
    }

    void Update()
    {
        int count = pathRequestQueue.Count;
        for (int i = 0; i < count; i++)
        {
            ProcessRequest(pathRequestQueue.Dequeue());
        }
    }

    void ProcessRequest(PathRequest request)
    {
        Grid grid = Grid.Instance;
        ANode startNode = grid.NodeFromWorldPointToIsoPoint(request.pathStart);
        ANode bestTarget = null;
        List<ANode> bestPath = null;
        bool bestHasQty = false;
        for (int i = 0; i < request.targets.Length; i++)
        {
            ANode targetNode = grid.NodeFromWorldPointToIsoPoint(request.targets[i]);
            List<ANode> path = FindPath(grid, startNode, targetNode, request.targetsAreShelves);
            if (path == null)
            {
                continue;
            }
            bool hasQty = false;
            if (request.targetsAreShelves)
            {
                Shelf shelf = ShelvesInfo.Instance.getShelfForNodeId(targetNode.Id);
                hasQty = shelf != null && shelf.CurrentItemsCount >= request.qty;
            }
            if (bestPath == null || (hasQty && !bestHasQty) || (hasQty == bestHasQty && path.Count < bestPath.Count))
            {
                bestTarget = targetNode;
                bestPath = path;
                bestHasQty = hasQty;
            }
        }
        bool success = bestPath != null;
        if (!success)
        {
            bestTarget = request.targets.Length > 0 ? grid.NodeFromWorldPointToIsoPoint(request.targets[0]) : null;
            bestPath = new List<ANode>();
            if (!string.IsNullOrEmpty(request.name))
            {
                Debug.Log("No path for " + request.name + " from " + startNode + " to " + bestTarget);
            }
        }
        if (request.callback != null)
        {
            request.callback(startNode, bestTarget, bestPath, success);
        }
        else
        {
            ANode shelfNode = request.targetsAreShelves ? bestTarget : request.shelfNode;
            request.targetCallback(startNode, bestTarget, shelfNode, bestPath, success);
        }
    }

    /// <summary>
    /// A* from start to target over walkable nodes, one step costing 1; null when the target can
    /// not be reached. A blocked target is entered as the last step only when allowBlockedTarget.
    /// </summary>
    static List<ANode> FindPath(Grid grid, ANode startNode, ANode targetNode, bool allowBlockedTarget)
    {
        if (startNode == null || targetNode == null || (!targetNode.Walkable && !allowBlockedTarget))
        {
            return null;
        }
        return AStar.FindPath(startNode, targetNode, grid.GetNeighbours, neighbour => !neighbour.Walkable && neighbour != targetNode);
    }
}

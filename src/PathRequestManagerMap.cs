using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queues path requests on the farm map's GridMap and answers them on its next Update with an A*
/// search over walkable side neighbours. A found path leaves out the start node and ends at the
/// target; an empty one means the walker already stands there.
/// </summary>
public class PathRequestManagerMap : MonoBehaviour
{
    struct PathRequest
    {
        public string name;
        public Vector3 pathStart;
        public Vector3 pathEnd;
        public System.Action<ANodeMap, ANodeMap, List<ANodeMap>, bool> callback;
    }

    static Queue<PathRequest> pathRequestQueue = new Queue<PathRequest>();

    /// <summary>
    /// name only labels the request in the log when no path is found.
    /// </summary>
    public static void RequestPath(string name, Vector3 pathStart, Vector3 pathEnd, System.Action<ANodeMap, ANodeMap, List<ANodeMap>, bool> callback)
    {
        PathRequest request = new PathRequest();
        request.name = name;
        request.pathStart = pathStart;
        request.pathEnd = pathEnd;
        request.callback = callback;
        pathRequestQueue.Enqueue(request);
    }

    void OnDestroy()
    {
        pathRequestQueue.Clear();
    }

    void Update()
    {
        if (GridMap.Instance == null)
        {
            return;
        }
        // Answers the requests made so far; one made by a callback waits for the next frame.
        int count = pathRequestQueue.Count;
        for (int i = 0; i < count; i++)
        {
            process(pathRequestQueue.Dequeue());
        }
    }

    void process(PathRequest request)
    {
        GridMap grid = GridMap.Instance;
        ANodeMap startNode = grid.NodeFromWorldPointToIsoPoint(request.pathStart);
        ANodeMap targetNode = grid.NodeFromWorldPointToIsoPoint(request.pathEnd);
        List<ANodeMap> path = FindPath(grid, startNode, targetNode);
        bool success = path != null;
        if (!success)
        {
            path = new List<ANodeMap>();
            Debug.Log("No path for " + request.name + " from " + startNode + " to " + targetNode);
        }
        request.callback(startNode, targetNode, path, success);
    }

    /// <summary>
    /// A* from start to target over walkable nodes, one step costing 1; null when the target can
    /// not be reached.
    /// </summary>
    static List<ANodeMap> FindPath(GridMap grid, ANodeMap startNode, ANodeMap targetNode)
    {
        if (!targetNode.walkable)
        {
            return null;
        }
        return AStar.FindPath(startNode, targetNode, grid.GetNeighbours, neighbour => !neighbour.walkable);
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The A* search both walk grids use (PathRequestManager on the mall's Grid, PathRequestManagerMap
/// on the farm map's GridMap): side steps costing 1, the grid distance as estimate.
/// </summary>
public static class AStar
{
    /// <summary>
    /// A* from start to target over the nodes getNeighbours gives that isBlocked lets in; the path
    /// leaves out the start node and ends at the target; null when the target can not be reached.
    /// </summary>
    public static List<T> FindPath<T>(T startNode, T targetNode, System.Func<T, List<T>> getNeighbours, System.Func<T, bool> isBlocked) where T : PathNode<T>
    {
        Heap<T> openSet = new Heap<T>();
        HashSet<T> closedSet = new HashSet<T>();
        startNode.gCost = 0;
        startNode.hCost = GetDistance(startNode, targetNode);
        startNode.parent = null;
        openSet.Add(startNode);
        while (openSet.Count > 0)
        {
            T currentNode = openSet.RemoveFirst();
            closedSet.Add(currentNode);
            if (currentNode == targetNode)
            {
                return RetracePath(startNode, targetNode);
            }
            List<T> neighbours = getNeighbours(currentNode);
            for (int i = 0; i < neighbours.Count; i++)
            {
                T neighbour = neighbours[i];
                if (isBlocked(neighbour) || closedSet.Contains(neighbour))
                {
                    continue;
                }
                int newCostToNeighbour = currentNode.gCost + 1;
                bool inOpenSet = openSet.Contains(neighbour);
                if (newCostToNeighbour < neighbour.gCost || !inOpenSet)
                {
                    neighbour.gCost = newCostToNeighbour;
                    neighbour.hCost = GetDistance(neighbour, targetNode);
                    neighbour.parent = currentNode;
                    if (!inOpenSet)
                    {
                        openSet.Add(neighbour);
                    }
                    else
                    {
                        openSet.UpdateItem(neighbour);
                    }
                }
            }
        }
        return null;
    }

    static List<T> RetracePath<T>(T startNode, T endNode) where T : PathNode<T>
    {
        List<T> path = new List<T>();
        T currentNode = endNode;
        while (currentNode != startNode)
        {
            path.Add(currentNode);
            currentNode = currentNode.parent;
        }
        path.Reverse();
        return path;
    }

    static int GetDistance<T>(T nodeA, T nodeB) where T : PathNode<T>
    {
        return Mathf.Abs(nodeA.gridX - nodeB.gridX) + Mathf.Abs(nodeA.gridY - nodeB.gridY);
    }
}
